using System.Data.SqlServerCe;
using System.IO;
using Graphing.Cache;
using Xunit;

namespace Galrono.Tests.GraphingCacheTests
{
    public class GraphingImportEngineTests
    {
        [Fact]
        public void CsvIsCachedWithKeyAndColumnStatistics()
        {
            string dir = Path.Combine(Path.GetTempPath(), "GraphingCacheTests");
            Directory.CreateDirectory(dir);
            string csv = Path.Combine(dir, "assays.csv"), sdf = Path.Combine(dir, "assays.sdf");
            File.WriteAllText(csv, "HOLE,AU\nA1,1.5\nA2,3.5\nA3,2\n");

            GraphingImportEngine engine = new GraphingImportEngine();
            engine.Input = csv;
            engine.Output = sdf;
            engine.CalculateStatistics = true;
            Assert.True(engine.ImportFile(null), engine.LastError);

            using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + sdf + "'"))
            {
                connection.Open();
                SqlCeCommand command = connection.CreateCommand();
                command.CommandText = "SELECT [__Key], [HOLE], [AU] FROM [assays] ORDER BY [__Key]";
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("A1", reader.GetString(1));
                    Assert.Equal("1.5", reader.GetValue(2).ToString());
                }
                // CSV columns are text: they get sorted-text statistics; the numeric key gets numeric ones.
                string first, last;
                int unique;
                Assert.True(GraphingImportEngine.GetStatistics(connection, "assays", "AU", out first, out last, out unique));
                Assert.Equal(new object[] { "1.5", "3.5", 3 }, new object[] { first, last, unique });
                double max;
                Assert.True(GraphingImportEngine.GetStatistics(connection, "assays", GraphingImportEngine.KEY_FIELD, GraphingImportEngine.StatisticType.Max, out max));
                Assert.Equal(2, max);
            }
        }
    }
}
