/*
 * Tests the cache import engine, which copies a CSV file, an .sdf database, a table reached
 * through an ADO.NET provider, or a host table into an .sdf cache with a key column. When
 * CalculateStatistics is set, it also stores column statistics. Each test sets Input and Output
 * (plus provider settings for a database), calls ImportFile, and reads the result back with SqlCe
 * commands or GetStatistics. The host test places SitesHost in a connection's private fields and
 * restores the static connection instance afterwards. All tests write into one shared folder under
 * the temp path, so those that build a source database delete the old file first.
 */
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Graphing.Cache;
using Interop.MapInfo;
using Xunit;

namespace Galrono.Tests.GraphingCacheTests
{
    public class GraphingImportEngineTests
    {
        // Plays the host for a mappable table "Sites" of two records and no columns: the object
        // of record 1 is centred on (100, 1000) in the table's coordinate system (on (0.5, 0.5) in
        // the host's own until that is set), and record 2 has no object to load.
        private class SitesHost : DMapInfo
        {
            /// <summary>
            /// Record number from the last Fetch command; Do uses it to fail the object lookup of
            /// record 2.
            /// </summary>
            private int _row;
            /// <summary>
            /// Set once the table's coordinate system is selected and never cleared, so every
            /// centroid asked for afterwards comes in the table's units.
            /// </summary>
            private bool _tableCoordSys;

            public string Eval(string expression)
            {
                // Fixed answers for the table-listing queries; anything unmatched falls through to
                // the centroid checks and then to an empty string.
                switch (expression)
                {
                    case "TableInfo(0, 1)": case "TableInfo(1, 1)": return "Sites";
                    case "NumTables()": return "1";
                    case "TableInfo(Sites, 8)": return "2";
                    case "TableInfo(Sites, 5)": return "T";
                }
                if (expression.StartsWith("Format$(CentroidX"))
                    return _tableCoordSys ? "100" : "0.5";
                if (expression.StartsWith("Format$(CentroidY"))
                    return _tableCoordSys ? "1000" : "0.5";
                return "";
            }

            public void Do(string command)
            {
                // Only fetches by record number from Sites are recognised; any other command
                // leaves _row as it was.
                Match m = Regex.Match(command, @"^Fetch Rec (\d+) From Sites$");
                if (m.Success)
                    _row = int.Parse(m.Groups[1].Value);
                _tableCoordSys |= command == "Set CoordSys Table Sites";
                // Copying the object of record 2 throws a COMException, and the engine must then
                // leave that row's coordinates empty.
                if (command == "_CombinedObjName = Sites.Obj" && _row == 2)
                    throw new COMException("No object");
            }

            public object MBApplications { get { return null; } }
        }

        [Fact]
        public void CsvIsCachedWithKeyAndColumnStatistics()
        {
            string dir = Path.Combine(Path.GetTempPath(), "GraphingCacheTests");
            Directory.CreateDirectory(dir);
            string csv = Path.Combine(dir, "assays.csv"), sdf = Path.Combine(dir, "assays.sdf");
            // Three rows with a text HOLE column and AU values, which are text in the file as
            // well.
            File.WriteAllText(csv, "HOLE,AU\nA1,1.5\nA2,3.5\nA3,2\n");

            GraphingImportEngine engine = new GraphingImportEngine();
            engine.Input = csv;
            engine.Output = sdf;
            engine.CalculateStatistics = true;
            // LastError is passed as the assertion message, so a failed import reports why.
            Assert.True(engine.ImportFile(null), engine.LastError);

            using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + sdf + "'"))
            {
                connection.Open();
                SqlCeCommand command = connection.CreateCommand();
                // Ordered by key, the first row read is the first data row of the file.
                command.CommandText = "SELECT [__Key], [HOLE], [AU] FROM [assays] ORDER BY [__Key]";
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("A1", reader.GetString(1));
                    // AU is read back through ToString because the CSV column is cached as text.
                    Assert.Equal("1.5", reader.GetValue(2).ToString());
                }
                // CSV columns are text: they get sorted-text statistics; the numeric key gets numeric ones.
                string first, last;
                int unique;
                Assert.True(GraphingImportEngine.GetStatistics(connection, "assays", "AU", out first, out last, out unique));
                // As text, 1.5 sorts first and 3.5 last, and all three values differ.
                Assert.Equal(new object[] { "1.5", "3.5", 3 }, new object[] { first, last, unique });
                double max, invalid;
                Assert.True(GraphingImportEngine.GetStatistics(connection, "assays", GraphingImportEngine.KEY_FIELD, GraphingImportEngine.StatisticType.Max, out max));
                // The three rows give a largest key of 2.
                Assert.Equal(2, max);
                Assert.True(GraphingImportEngine.GetStatistics(connection, "assays", GraphingImportEngine.KEY_FIELD, GraphingImportEngine.StatisticType.CountInvalid, out invalid));
                Assert.Equal(0, invalid);
            }
        }

        [Fact]
        public void SdfIsCopiedAndTheCopyGetsTheStatistics()
        {
            string dir = Path.Combine(Path.GetTempPath(), "GraphingCacheTests");
            Directory.CreateDirectory(dir);
            string source = Path.Combine(dir, "logged.sdf"), cache = Path.Combine(dir, "logged_cache.sdf");
            // The folder is shared and kept between runs, so an earlier source file is removed
            // before CreateDatabase.
            File.Delete(source);
            new SqlCeEngine("Data Source='" + source + "'").CreateDatabase();
            using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + source + "'"))
            {
                connection.Open();
                SqlCeCommand command = connection.CreateCommand();
                command.CommandText = "CREATE TABLE [logged] ([DEPTH] FLOAT)";
                command.ExecuteNonQuery();
                // NULL is inserted as the SQL keyword, leaving one missing depth and three numeric
                // ones.
                foreach (string depth in new[] { "1.5", "NULL", "4", "2" })
                {
                    command.CommandText = "INSERT INTO [logged] ([DEPTH]) VALUES (" + depth + ")";
                    command.ExecuteNonQuery();
                }
            }

            GraphingImportEngine engine = new GraphingImportEngine();
            engine.Input = source;
            engine.Output = cache;
            engine.CalculateStatistics = true;
            Assert.True(engine.ImportFile(null), engine.LastError);

            double valid, invalid;
            using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + cache + "'"))
            {
                connection.Open();
                Assert.True(GraphingImportEngine.GetStatistics(connection, "logged", "DEPTH", GraphingImportEngine.StatisticType.CountValid, out valid));
                Assert.True(GraphingImportEngine.GetStatistics(connection, "logged", "DEPTH", GraphingImportEngine.StatisticType.CountInvalid, out invalid));
                // Three valid depths, and the one NULL counted as invalid.
                Assert.Equal(new double[] { 3, 1 }, new[] { valid, invalid });
            }
            using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + source + "'"))
            {
                connection.Open();
                // The source was copied, not changed: it holds no statistics, so the call returns
                // false.
                Assert.False(GraphingImportEngine.GetStatistics(connection, "logged", "DEPTH", GraphingImportEngine.StatisticType.CountValid, out valid));
            }
        }

        [Fact]
        public void ATableOfAProviderDatabaseIsCached()
        {
            string dir = Path.Combine(Path.GetTempPath(), "GraphingCacheTests");
            Directory.CreateDirectory(dir);
            string source = Path.Combine(dir, "collars.db"), sdf = Path.Combine(dir, "collars.sdf");
            File.Delete(source);
            // Needs the SQLite provider to be registered with DbProviderFactories under this
            // invariant name.
            DbProviderFactory sqlite = DbProviderFactories.GetFactory("Mono.Data.Sqlite");
            using (DbConnection connection = sqlite.CreateConnection())
            {
                connection.ConnectionString = "Data Source=" + source;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                // The second row has NULL in every column except HOLE.
                command.CommandText = "CREATE TABLE collars (HOLE TEXT, DEPTH REAL, RUN INT, CORED BOOLEAN); INSERT INTO collars VALUES ('A1', 12.5, 3, 1); INSERT INTO collars VALUES ('A2', NULL, NULL, NULL)";
                command.ExecuteNonQuery();
            }

            GraphingImportEngine engine = new GraphingImportEngine();
            engine.InputDatbaseProvider = "Mono.Data.Sqlite";
            engine.InputDatbaseConnectionString = "Data Source=" + source;
            // With a provider set, Input names the table in that database rather than a file.
            engine.Input = "collars";
            engine.Output = sdf;
            Assert.True(engine.ImportFile(null), engine.LastError);

            using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + sdf + "'"))
            {
                connection.Open();
                SqlCeCommand command = connection.CreateCommand();
                command.CommandText = "SELECT [HOLE], [DEPTH], [RUN], [CORED] FROM [collars] ORDER BY [__Key]";
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    // Values go through Convert because the cached column types need not match the
                    // source's; 3L and true check the integer and logical columns.
                    Assert.Equal(new object[] { "A1", 12.5, 3L, true }, new object[] { reader.GetString(0), System.Convert.ToDouble(reader.GetValue(1)), System.Convert.ToInt64(reader.GetValue(2)), System.Convert.ToBoolean(reader.GetValue(3)) });
                    // Null numbers, integers and logicals are cached as null.
                    Assert.True(reader.Read());
                    Assert.True(reader.IsDBNull(1) && reader.IsDBNull(2) && reader.IsDBNull(3));
                }
            }
        }

        [Fact]
        public void AHostTableIsCachedInItsCoordinatesAndARecordWithoutAnObjectWithoutThem()
        {
            string dir = Path.Combine(Path.GetTempPath(), "GraphingCacheTests");
            Directory.CreateDirectory(dir);
            string tab = Path.Combine(dir, "Sites.tab"), sdf = Path.Combine(dir, "Sites.sdf");
            // A one-line .tab file is enough for Input; its records come from SitesHost.
            File.WriteAllText(tab, "!table\n");
            // The static connection instance is saved now and restored in finally, so later tests
            // see the same one even if the import throws.
            object saved = Reflect.Static(typeof(MIConnection), "_instance").GetValue(null);
            MIConnection mapInfo = new MIConnection(false);
            // The new connection's private host and thread-id fields are set so its calls reach
            // SitesHost.
            Reflect.Set(mapInfo, "_mapInfoApp", new SitesHost());
            Reflect.Set(mapInfo, "_threadID", -2);
            try
            {
                GraphingImportEngine engine = new GraphingImportEngine();
                engine.Input = tab;
                engine.Output = sdf;
                Assert.True(engine.ImportFile(null), engine.LastError);
            }
            finally
            {
                Reflect.Static(typeof(MIConnection), "_instance").SetValue(null, saved);
            }

            using (SqlCeConnection connection = new SqlCeConnection("Data Source='" + sdf + "'"))
            {
                connection.Open();
                SqlCeCommand command = connection.CreateCommand();
                command.CommandText = "SELECT [Obj_X], [Obj_Y] FROM [Sites] ORDER BY [__Key]";
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    // 100 and 1000 rather than 0.5 show that the engine set the table's coordinate
                    // system before reading the centroid.
                    Assert.Equal(new[] { 100.0, 1000.0 }, new[] { System.Convert.ToDouble(reader.GetValue(0)), System.Convert.ToDouble(reader.GetValue(1)) });
                    Assert.True(reader.Read());
                    // Record 2's object lookup threw, so its coordinates are null while the row
                    // itself is kept.
                    Assert.True(reader.IsDBNull(0) && reader.IsDBNull(1));
                }
            }
        }
    }
}
