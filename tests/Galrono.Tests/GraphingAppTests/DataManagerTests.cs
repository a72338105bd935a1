using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Galrono.Graph.PointData;
using Graphing;
using Graphing.Dialogs;
using Xunit;

namespace Galrono.Tests.GraphingAppTests
{
    // The graphing program's data jobs, without its window.
    [Collection("GraphingForm")]
    public class DataManagerTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder, so files never carry over between tests.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "GraphingAppTests" + Guid.NewGuid().ToString("N"));

        public DataManagerTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // DataManager.Instance is one per process and shared with the other GraphingForm
            // tests, so every table a test opened is closed here. ToArray takes the names first
            // because closing changes Items.
            foreach (string name in DataManager.Instance.Items.Select(i => i.Table.Name).ToArray())
                DataManager.Instance.CloseDataTable(name);
            Directory.Delete(_dir, true);
        }

        private string WriteCsv(string name, string text)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void CsvOpensAsTypedTableWithAPointPerRow()
        {
            // Row 2 has an empty Au value, and row 3 has a quoted field holding a comma.
            string csv = WriteCsv("Soils.csv", "Id,Au,Rock\n1,0.5,granite\n2,,basalt\n3,1.25,\"granite, weathered\"\n");

            Assert.True(DataManager.Instance.OpenFile(csv, false));

            // The table is named after the file, without its extension.
            DataManagerItem item = DataManager.Instance["Soils"];
            Assert.Same(item, DataManager.Instance.CurrentTable);
            Assert.Equal(3, item.Points.Count);
            // Au is typed double even though one cell is empty.
            Assert.Equal(typeof(double), item.Table.Columns["Au"].DataType);
            Assert.Equal(typeof(string), item.Table.Columns["Rock"].DataType);
            // The quoted field keeps its comma; the cell is row 3, column Rock.
            Assert.Equal("granite, weathered", item.Table[2, 2]);
            // The empty Au cell becomes NaN in its point.
            Assert.True(float.IsNaN(item.Points[1][1]));
            Assert.Equal(1.25f, item.Points[2][1]);

            DataManager.Instance.CloseDataTable("Soils");
            Assert.Null(DataManager.Instance["Soils"]);
        }

        [Fact]
        public void TableLookupWaitsForTheTableListLock()
        {
            // a file is added on a worker thread under this lock
            System.Threading.Tasks.Task<int> find;
            // While Items is locked, IndexOf must block. The 200 ms wait times out to show it is
            // waiting.
            lock (DataManager.Instance.Items)
            {
                find = System.Threading.Tasks.Task.Run(() => DataManager.Instance.IndexOf("Soils"));
                Assert.False(find.Wait(200));
            }
            // Once the lock is released, the lookup ends and finds no table named Soils.
            Assert.Equal(-1, find.Result);
        }

        [Fact]
        public void WorkspaceListReopensTablesWithTheirMapColumns()
        {
            string csv = WriteCsv("Holes.csv", "East,North\n10,20\n30,40\n");
            DataManager.Instance.OpenFile(csv, false);
            DataManager.Instance["Holes"].MapX = "East";
            DataManager.Instance["Holes"].MapY = "North";
            string list = Path.Combine(_dir, "DataManager.xml");

            Assert.True(DataManager.Instance.SaveTo(list, false, null));
            DataManager.Instance.CloseDataTable("Holes");
            // The file is moved away from the path saved in the list, so loading can succeed only
            // through the search path.
            File.Move(csv, Path.Combine(_dir, "moved.csv"));
            Directory.CreateDirectory(Path.Combine(_dir, "data"));
            File.Move(Path.Combine(_dir, "moved.csv"), Path.Combine(_dir, "data", "Holes.csv"));
            DataManager.Instance.FileSearchPaths.Add(Path.Combine(_dir, "data"));
            try
            {
                Assert.True(DataManager.Instance.LoadFrom(list));
            }
            finally
            {
                // The search path is removed again because DataManager is shared by later tests.
                DataManager.Instance.FileSearchPaths.Remove(Path.Combine(_dir, "data"));
            }

            DataManagerItem item = DataManager.Instance["Holes"];
            Assert.Equal(2, item.Points.Count);
            Assert.Equal("East", item.MapX);
            Assert.Equal("North", item.MapY);
        }

        [Fact]
        public void TimeSpansFallInEveryBinTheyCover()
        {
            // 15 January to 2 March touches three months, each binned on its first day.
            BinResult months = (BinResult)BinningMethods.BinDateTimeAoristic(new DateTime(2020, 1, 15), new DateTime(2020, 3, 2), DateTimeGrouping.Months);
            Assert.Equal(new object[] { new DateTime(2020, 1, 1), new DateTime(2020, 2, 1), new DateTime(2020, 3, 1) }, months.Items);

            // cyclic bins use 1901; a span past midnight runs on into the next day's hours
            BinResult hours = (BinResult)BinningMethods.BinDateTimeAoristic(new DateTime(2020, 5, 1, 23, 30, 0), new DateTime(2020, 5, 2, 1, 10, 0), DateTimeGrouping.Hour);
            // 23:30 to 01:10 the next day covers hours 23, 0 and 1. The step to 2 January 1901
            // keeps them in order.
            Assert.Equal(new object[] { new DateTime(1901, 1, 1, 23, 0, 0), new DateTime(1901, 1, 2, 0, 0, 0), new DateTime(1901, 1, 2, 1, 0, 0) }, hours.Items);

            // 2 June 2024 and 6 January 1901 are both Sundays, so day-of-week bins fall in the
            // first week of 1901.
            Assert.Equal(new DateTime(1901, 1, 6), BinningMethods.BinDateTime(new DateTime(2024, 6, 2), DateTimeGrouping.DayOfWeek));
            // A missing start gives a string bin rather than a date.
            Assert.IsType<string>(BinningMethods.BinDateTimeAoristic(DBNull.Value, null, DateTimeGrouping.Days));
            // 10 February lies within the February bin; 1 March does not.
            Assert.True(BinningMethods.IsInRange(new DateTime(2020, 2, 10), DateTimeGrouping.Days, new DateTime(2020, 2, 1), DateTimeGrouping.Months));
            Assert.False(BinningMethods.IsInRange(new DateTime(2020, 3, 1), DateTimeGrouping.Days, new DateTime(2020, 2, 1), DateTimeGrouping.Months));
        }

        [Fact]
        public void AoristicGroupsCountARecordInEachOfItsBins()
        {
            DataTable table = new DataTable("Incidents");
            table.Columns.Add("From", typeof(DateTime));
            table.Columns.Add("To", typeof(DateTime));
            table.Columns.Add("Span", typeof(DateTime));
            // The first record spans 5 January to 5 February, and the second spans 7 to 8
            // February.
            table.Rows.Add(new DateTime(2020, 1, 5), new DateTime(2020, 2, 5), new DateTime(2020, 1, 5));
            table.Rows.Add(new DateTime(2020, 2, 7), new DateTime(2020, 2, 8), new DateTime(2020, 2, 7));
            // These properties name the columns holding the start and end of each Span record.
            table.Columns["Span"].ExtendedProperties[Key.AoristicGroupFromKey] = "From";
            table.Columns["Span"].ExtendedProperties[Key.AoristicGroupToKey] = "To";
            DataManagerItem item = DataManager.Instance.OpenDataTable(table, null);

            var groups = DataOperations.GetDateTimeAoristicGroups(item.Points, "Span", DateTimeGrouping.Months, false).ToList();

            Assert.Equal(2, groups.Count());
            Assert.Single(groups.Single(g => g.Key.Equals(AoristicGroupedPlot.GetDescripton(new DateTime(2020, 1, 1), DateTimeGrouping.Months))));
            // February holds both records: the first through its span, and the second wholly.
            Assert.Equal(2, groups.Single(g => g.Key.Equals(AoristicGroupedPlot.GetDescripton(new DateTime(2020, 2, 1), DateTimeGrouping.Months))).Count());
        }

        [Fact]
        public void ClassesStartWhereTheOrderedValuesCrossTheirBounds()
        {
            DataTable table = new DataTable("Grades");
            table.Columns.Add("Cu", typeof(double));
            foreach (double v in new double[] { 8, 1, 6, 3, 5, 2, 7, 4 })
                table.Rows.Add(v);
            // The null row is left out of the ordered points, which keeps eight.
            table.Rows.Add(DBNull.Value);
            DataManagerItem item = DataManager.Instance.OpenDataTable(table, null);
            List<int> counts = new List<int>();
            IEnumerable<IPointData> ordered;

            int[] breaks = AdvCalcEngine.GroupPercentile(item, item.Points, "Cu", "", 4, out ordered, (d, lo, hi, pc, n) => counts.Add(n));

            // Four classes of two values each start at ordered positions 0, 2, 4 and 6.
            Assert.Equal(new[] { 0, 2, 4, 6 }, breaks);
            Assert.Equal(new[] { 2, 2, 2, 2 }, counts);
            Assert.Equal(new float[] { 1, 2, 3, 4, 5, 6, 7, 8 }, ordered.Select(p => p[0]).ToArray());

            counts.Clear();
            // The filter keeps 3..8. Two equal value ranges, 3–5.5 and 5.5–8, hold three values
            // each and start at positions 0 and 3.
            breaks = AdvCalcEngine.GroupLinear(item, item.Points, "Cu", "[Cu] > 2", 2, LinearSizeType.Value, out ordered, (d, lo, hi, pc, n) => counts.Add(n));
            Assert.Equal(new[] { 0, 3 }, breaks);
            Assert.Equal(new[] { 3, 3 }, counts);
        }

        [Fact]
        public void ACacheReadsBackEachEditedColumn()
        {
            DataTable table = new DataTable("Edited");
            table.Columns.Add("Au", typeof(double));
            table.Columns.Add("Cu", typeof(double));
            table.Rows.Add(1.0, 10.0);
            string file = Path.Combine(_dir, "Edited.gCache");
            SQLCEDataRetriever.CreateCache(table, file);
            SQLCEDataRetriever retriever = new SQLCEDataRetriever(file);
            SQLCEDatabaseCache cache = new SQLCEDatabaseCache(retriever, 1000, 2);
            int au = retriever.Columns.IndexOf("Au"), cu = retriever.Columns.IndexOf("Cu");
            // Only Cu is cached, so the edits below are read back through both the cached and the
            // uncached path.
            cache.SetColumnCacheWanted(cu);
            Assert.Equal(10f, cache.RetrieveElementAsFloat(0, cu));

            cache.SetElement(0, au, 2.0);
            cache.SetElement(0, cu, 20.0);

            Assert.Equal(2.0, Convert.ToDouble(cache.RetrieveElement(0, au)));
            Assert.Equal(20f, cache.RetrieveElementAsFloat(0, cu));
            // Closes the cache file before Dispose deletes the folder.
            retriever.Close();
        }
    }
}
