/*
 * Checks the two file-level maintenance calls of the SqlCompact helper against a desurvey cache
 * database. Compact must shrink the file once most rows are deleted, and Upgrade must leave the
 * existing rows readable. Each test closes the cache's connection before handing the file path to
 * the helper, then reopens it to read the rows back.
 */
using System.Data.Common;
using System.IO;
using Galrono.Tests.DesurveyTests;
using Xunit;

namespace Galrono.Tests.SqlCompactTests
{
    public class SqlCompactTests
    {
        [Fact]
        public void CompactingACacheGivesBackTheSpaceOfDeletedRowsAndKeepsTheRest()
        {
            using (var cache = new DesurveyCache())
            {
                // 500 collars are written so that deleting all but one frees enough space for the
                // compacted file to be measurably smaller; row i has X = 10 * i and Y = 20 * i.
                var rows = new object[500][];
                for (int i = 0; i < rows.Length; i++)
                    rows[i] = new object[] { "H" + i, 10.0 * i, 20.0 * i, 0.0, -60.0, 90.0, 100.0 };
                cache.Collars("Collar", rows);
                using (DbCommand command = cache.Connection.CreateCommand())
                {
                    // Only H7 is kept, and its X is 10 * 7 = 70, the value read back after
                    // compacting.
                    command.CommandText = "DELETE FROM Collar WHERE CollarID_DB <> 'H7'";
                    command.ExecuteNonQuery();
                }
                cache.Connection.Close();
                string path = Path.Combine(cache.Directory, "cache.sdf");
                // The size is taken after the connection is closed, so the comparison is between
                // the same file before and after Compact.
                long before = new FileInfo(path).Length;

                Galrono.IO.SqlCompact.SqlCompact.Compact(Galrono.IO.SqlCompact.SqlCompact.DefaultConnectionString(path));

                Assert.True(new FileInfo(path).Length < before);
                cache.Connection.Open();
                using (DbCommand command = cache.Connection.CreateCommand())
                {
                    command.CommandText = "SELECT CollarX_DB FROM Collar";
                    Assert.Equal(70.0, (double)command.ExecuteScalar());
                }
            }
        }

        [Fact]
        public void UpgradingAnExistingCacheUpgradesItInPlaceAndKeepsItsRows()
        {
            using (var cache = new DesurveyCache())
            {
                // A single collar with X 10.0, which must still be readable after the upgrade.
                cache.Collars("Collar", new object[] { "H1", 10.0, 20.0, 0.0, -60.0, 90.0, 100.0 });
                cache.Connection.Close();
                string path = Path.Combine(cache.Directory, "cache.sdf");

                Galrono.IO.SqlCompact.SqlCompact.Upgrade(Galrono.IO.SqlCompact.SqlCompact.DefaultConnectionString(path));

                cache.Connection.Open();
                using (DbCommand command = cache.Connection.CreateCommand())
                {
                    command.CommandText = "SELECT CollarX_DB FROM Collar";
                    Assert.Equal(10.0, (double)command.ExecuteScalar());
                }
            }
        }
    }
}
