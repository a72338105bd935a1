using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Runtime.Serialization;
using DownholeMerge;
using Galrono.Tests.DesurveyTests;
using Xunit;

namespace Galrono.Tests.DownholeMergeTests
{
    public class DownholeMergeTests
    {
        [Fact]
        public void TheMergedBoundariesSplitEachHoleIntoBackToBackIntervals()
        {
            // The sorted, distinct (hole, depth) boundaries of two tables: A 0-2 and 2-5 merged
            // with A 1-5, and B 3-4.
            var depths = new DataTable();
            // These are the column names CreateIntervals reads.
            depths.Columns.Add("CollarID_DB", typeof(string));
            depths.Columns.Add("FromDepth_DB", typeof(double));
            // Rows are sorted by hole, then depth, as a query ordering on both would deliver them.
            foreach (object[] row in new[] { new object[] { "A", 0.0 }, new object[] { "A", 1.0 }, new object[] { "A", 2.0 },
                new object[] { "A", 5.0 }, new object[] { "B", 3.0 }, new object[] { "B", 4.0 } })
                depths.Rows.Add(row);

            using (var cache = new DesurveyCache())
            using (DbCommand command = cache.Connection.CreateCommand())
            {
                // CreateIntervals writes into this table, so it must exist first.
                command.CommandText = "CREATE TABLE _MERGE_TEMP_ (CollarID_DB nvarchar(30),FromDepth_DB float,ToDepth_DB float)";
                command.ExecuteNonQuery();
                // The form's constructor connects to the host, so the form is made without it.
                object form = FormatterServices.GetUninitializedObject(typeof(DownholeMergeForm));
                typeof(DownholeMergeForm).GetMethod("CreateIntervals", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { cache.Connection, depths.CreateDataReader() });

                command.CommandText = "SELECT * FROM _MERGE_TEMP_ ORDER BY CollarID_DB, FromDepth_DB";
                var intervals = new DataTable();
                using (DbDataReader reader = command.ExecuteReader())
                    intervals.Load(reader);
                // Each pair of neighbouring depths within a hole gives one interval. None joins
                // A's 5 to B's 3.
                Assert.Equal(new[] { "A 0-1", "A 1-2", "A 2-5", "B 3-4" },
                    Array.ConvertAll(intervals.Select(), r => string.Format("{0} {1}-{2}", r[0], r[1], r[2])));
            }
        }
        [Fact]
        public void OnlyTextFieldsGetTheirOutputColumns()
        {
            using (var cache = new DesurveyCache())
            using (DbCommand command = cache.Connection.CreateCommand())
            {
                command.CommandText = "CREATE TABLE _MERGE_TEMP_ (CollarID_DB nvarchar(30),FromDepth_DB float,ToDepth_DB float)";
                command.ExecuteNonQuery();
                object form = FormatterServices.GetUninitializedObject(typeof(DownholeMergeForm));
                // One Char field of width 10 from table Lith.
                var fields = new List<TableFieldInfo> { new TableFieldInfo("Lith", "Code", 0, ColumnType.Char, 10) };

                typeof(DownholeMergeForm).GetMethod("AddOutputFieldsToTable", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { cache.Connection, "_MERGE_TEMP_", fields, null });

                command.CommandText = "SELECT COUNT(Lith_Code) FROM _MERGE_TEMP_";
                // The column is named table_field. The query only runs if Lith_Code was added, and
                // the count is 0 because the table has no rows.
                Assert.Equal(0, Convert.ToInt32(command.ExecuteScalar()));
            }
        }
    }
}
