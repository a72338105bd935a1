/*
 * Tests for graph point data. RowPointData reads numbers, dates and bad cells from a table row
 * through a backing store. Setting colour or size moves a point between the process-wide
 * BinManager bins, and those bins can be saved to a file and loaded back. Points tracks selection,
 * AoristicPoints sums fractional weights, and GroupPointData passes selection to its members and
 * can take its position from them. A DataTable-backed fake cache drives DatabaseCacheBackingStore.
 * MakeTable supplies three rows whose third X is null, and MakePoints keys each row from firstKey
 * upward.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Galrono.Graph.PointData;
using Xunit;

namespace Galrono.Tests.PointData
{
    public class PointDataTests
    {
        private static DataTable MakeTable(string name)
        {
            // The three columns are a double, a DateTime and a string. The third row's X is
            // DBNull, to exercise the NaN path.
            DataTable table = new DataTable(name);
            table.Columns.Add("X", typeof(double));
            table.Columns.Add("When", typeof(DateTime));
            table.Columns.Add("Label", typeof(string));
            table.Rows.Add(1.5, new DateTime(1900, 1, 1), "a");
            table.Rows.Add(2.5, new DateTime(2000, 1, 1), "b");
            table.Rows.Add(DBNull.Value, new DateTime(2000, 1, 2), "c");
            return table;
        }

        // BinManager is shared by the whole process, so each test uses its own tables.
        private static Points MakePoints(DataTable table, ITableStore store, int firstKey = 0)
        {
            // The table name becomes the set's name, and the first argument is left null.
            Points points = new Points(null, table.TableName);
            // Keys run from firstKey up to firstKey + Count - 1. For example, firstKey 100 gives
            // 100, 101 and 102.
            for (int i = 0; i < table.Rows.Count; i++)
                points.Add(new RowPointData(firstKey + i, table.Rows[i], store));
            return points;
        }

        [Fact]
        public void RowPoints_ReadNumbersDatesAndBadCellsFromTheirRow()
        {
            DataTable table = MakeTable("rows");
            Points points = MakePoints(table, new DataTableBackingStore(table));

            Assert.Equal(1.5f, points.GetKey(0).X);
            // Dates become spreadsheet day numbers: 1 Jan 2000 is day 36526.
            Assert.Equal(36526f, points.GetKey(1)[1]);
            // The third row's DBNull X reads as NaN rather than throwing.
            Assert.True(float.IsNaN(points.GetKey(2).X));
            // A column index of -1 reads as NaN.
            Assert.True(float.IsNaN(points.GetKey(0)[-1]));
            // Text columns need initialising; the backing store describes the row's columns.
            Assert.True(points.GetKey(0).NeedInit(2));
            // Column 0 is numeric, so it needs no initialising.
            Assert.False(points.GetKey(0).NeedInit(0));
        }

        [Fact]
        public void Colouring_MovesPointsIntoSharedBinsPerTable()
        {
            DataTable table = MakeTable("binning");
            ITableStore store = new DataTableBackingStore(table);
            Points points = MakePoints(table, store);
            // The default bin is kept to check that it loses the two recoloured points.
            BinData defaultBin = points.GetKey(0).Bin;

            // Setting a colour moves the point into the bin for that colour and store. Two red
            // points then share one bin with a count of 2, and the default bin keeps only the
            // third row, so its count is 1.
            points.GetKey(0).Color = Color.Red;
            points.GetKey(1).Color = Color.Red;

            BinData red = points.GetKey(0).Bin;
            Assert.Same(red, points.GetKey(1).Bin);
            Assert.NotSame(defaultBin, red);
            Assert.Equal(2, red.PointCount);
            Assert.Equal(1, defaultBin.PointCount);
            // Bins are looked up by colour and by the store's hash code, so the hash identifies
            // which table's bins are meant.
            Assert.Same(red, BinManager.GetBin(Color.Red, store.GetHashCode()));

            // A table whose name hashes below zero shares its bins all the same.
            table = MakeTable("sizing");
            // This checks the premise of the second half: if the name stopped hashing below zero,
            // this fails rather than the test passing without checking anything.
            Assert.True(table.TableName.GetHashCode() < 0);
            points = MakePoints(table, new DataTableBackingStore(table));
            points.GetKey(0).Color = Color.Red;
            points.GetKey(1).Color = Color.Red;
            Assert.Same(points.GetKey(0).Bin, points.GetKey(1).Bin);
        }

        [Fact]
        public void Sizing_GivesPointsOfDifferentFractionalSizesTheirOwnBins()
        {
            DataTable table = MakeTable("sized");
            Points points = MakePoints(table, new DataTableBackingStore(table));

            // If both sizes shared one bin, one point would read back the other's size. Reading
            // both back exactly shows each kept a bin of its own.
            points.GetKey(0).Size = 1.2f;
            points.GetKey(1).Size = 1.9f;

            Assert.Equal(1.2f, points.GetKey(0).Size);
            Assert.Equal(1.9f, points.GetKey(1).Size);
        }

        [Fact]
        public void BinFile_SavedAndLoaded_RecoloursThePoints()
        {
            DataTable table = MakeTable("saved");
            ITableStore store = new DataTableBackingStore(table);
            // Starting at 100 gives keys 100 to 102, so 102 is the third row.
            Points points = MakePoints(table, store, 100);
            points.GetKey(102).Color = Color.Green;
            // GetTempFileName creates an empty file, and the finally block removes it whatever the
            // outcome.
            string file = Path.GetTempFileName();
            try
            {
                // LastError becomes the failure message, so a failed save shows why.
                Assert.True(BinManager.Instance.SaveTo(file), BinManager.Instance.LastError);

                // A different table name gives the copy its own store and bins, so its colour can
                // only come from the file.
                DataTable copy = MakeTable("reloaded");
                ITableStore copyStore = new DataTableBackingStore(copy);
                Points copyPoints = MakePoints(copy, copyStore, 100);
                int errors;
                // Every saved source is applied to the one point set given; keys it lacks only count
                // as errors.
                Assert.True(BinManager.Instance.LoadFrom(file, new[] { copyPoints }, new[] { copyStore.GetHashCode() }, out errors), BinManager.Instance.LastError);

                // Colours are compared as ARGB integers, since Color equality also compares names.
                Assert.Equal(Color.Green.ToArgb(), copyPoints.GetKey(102).Color.ToArgb());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Selection_IsTrackedByTheCollection()
        {
            DataTable table = MakeTable("selection");
            Points points = MakePoints(table, new DataTableBackingStore(table));
            bool started = false;
            // The flag records that the collection announced a new selection starting.
            points.OnNewSelectionStarted += (o, e) => started = true;

            // Selecting one point raises the start event and adds the point to the collection's
            // Selected list.
            points.GetKey(1).Selected = true;
            Assert.True(started);
            Assert.Equal(1, points.Selected.Count);

            points.SelectAll();
            Assert.Equal(3, points.Selected.Count);
            // SelectClear returns true when it cleared something. The second call finds nothing
            // selected and returns false.
            Assert.True(points.SelectClear());
            Assert.False(points.GetKey(1).Selected);
            Assert.False(points.SelectClear());
        }

        [Fact]
        public void AoristicPoints_WeighEventsSpreadOverSeveralBins()
        {
            DataTable table = MakeTable("aoristic");
            Points source = MakePoints(table, new DataTableBackingStore(table));
            AoristicPoints bin = new AoristicPoints(null, "bin");

            // Two events spread over four bins each count a quarter here; a whole event counts 1.
            Assert.Equal(0.5f, bin.AddAoristicWeightedRange(source.Take(2), 0.25f));
            bin.AddAoristicWeightedRange(source.Skip(2), 1f);
            // The total is 0.5 + 1 × 1 = 1.5.
            Assert.Equal(1.5f, bin.AoristicWeight);

            bin.SelectAll();
            // With every point selected, the selection weight equals the full weight, 1.5.
            Assert.Equal(1.5f, bin.AoristicSelectionWeight);
        }

        [Fact]
        public void GroupPoint_SelectsItsMembersAndHasItsOwnBinWhenIndependent()
        {
            DataTable table = MakeTable("groups");
            Points members = MakePoints(table, new DataTableBackingStore(table));
            // Both groups are built with the same flags, so the colour test below shows whether
            // each keeps a bin of its own.
            GroupPointData group = new GroupPointData(0, members, "All", true, false, true);
            GroupPointData other = new GroupPointData(1, new Points(null, "none"), "None", true, false, true);

            group.Selected = true;
            // Selecting the group selects all three member rows, and deselecting it clears them
            // again.
            Assert.Equal(3, members.Selected.Count);
            group.Selected = false;
            Assert.Equal(0, members.Selected.Count);

            group.Color = Color.Yellow;
            // The other group keeps its colour, so recolouring one group did not change a bin
            // shared with the other.
            Assert.NotEqual(Color.Yellow.ToArgb(), other.Color.ToArgb());
            // Y starts at 0, so after += 2 it reads back 2, which shows a group's position can be
            // set.
            group.Y += 2;
            Assert.Equal(2f, group.Y);
        }

        [Fact]
        public void GroupPoint_PositionCanFollowItsMembers()
        {
            DataTable table = MakeTable("mean");
            Points members = new Points(null, "members");
            // These points read straight from their rows, so no store is needed.
            members.Add(new RowPointData(0, table.Rows[0], null));
            members.Add(new RowPointData(1, table.Rows[1], null));
            // With these flags the group sits at its members' mean X: (1.5 + 2.5) / 2 = 2.
            GroupPointData group = new GroupPointData(0, members, "Mean", false, true, false);

            Assert.Equal(2f, group.X);
            Assert.False(group.Drawable);
        }

        // A cache held in a DataTable, as the graphing program's database cache serves one.
        private class TableCache : IDatabaseCache, IDataRetriever
        {
            /// <summary>
            /// The cache's rows and columns live in this table, and the store reads and writes
            /// through the methods below.
            /// </summary>
            public readonly DataTable Table = new DataTable("cached");
            /// <summary>
            /// This records each column marked as wanted, and HasColumnCache answers true only for
            /// those.
            /// </summary>
            public readonly List<int> Wanted = new List<int>();
            public IDataRetriever DataPageRetriever { get { return this; } }
            public string Name { get { return Table.TableName; } }
            public int RowCount { get { return Table.Rows.Count; } }
            public object RetrieveElement(int row, int column) { return Table.Rows[row][column]; }
            public float RetrieveElementAsFloat(int row, int column) { return Convert.ToSingle(Table.Rows[row][column]); }
            public void SetColumnCacheWanted(int column) { Wanted.Add(column); }
            public bool HasColumnCache(int column) { return Wanted.Contains(column); }
            public bool AddColumn(string name, Type type) { Table.Columns.Add(name, type); return true; }
            /// <summary>
            /// Removal always fails, so store.Columns.Remove reports false.
            /// </summary>
            public bool RemoveColumn(string name) { return false; }
            public bool SetElement(int row, int column, object value) { Table.Rows[row][column] = value; return true; }
            /// <summary>
            /// No rows are ever selected from the cache itself.
            /// </summary>
            public IEnumerable<IRowStore> Select(string where) { yield break; }
            /// <summary>
            /// The page bounds are ignored and the whole table is returned.
            /// </summary>
            public DataTable SupplyPageOfData(int lower, int rows) { return Table; }
            public bool IsNumeric(int column) { return true; }
            /// <summary>
            /// The column suppliers give the caller's buffer back unchanged.
            /// </summary>
            public float[] SupplyNumericColumnOfData(int column, ref float[] buffer) { return buffer; }
            public T[] SupplyColumnOfData<T>(int column, ref T[] buffer) { return buffer; }
            public object[] SupplyColumnOfData(int column, ref object[] buffer) { return buffer; }
            public void Close() { }
        }

        [Fact]
        public void CachedTable_PointsReadAndWriteThroughTheCacheAndBatchNotices()
        {
            TableCache cache = new TableCache();
            cache.Table.Columns.Add("X", typeof(float));
            cache.Table.Columns.Add("Y", typeof(float));
            cache.Table.Rows.Add(1f, 2f);
            cache.Table.Rows.Add(3f, 4f);
            // The store gets a row-less copy of the schema. Its column list is kept apart from the
            // cache's table, and both must grow when a column is added.
            DatabaseCacheBackingStore store = new DatabaseCacheBackingStore(cache, cache.Table.Clone().Columns);
            List<int> notices = new List<int>();
            store.ColumnChanged += (o, e) => notices.Add(e.Column);

            // The point is for row 1, so Y reads 4 through the cache.
            DirectDBPointData point = new DirectDBPointData(1, store, BinManager.GetBin(store));
            Assert.Equal(4f, point.Y);
            Assert.True(point.NeedInit(0));
            // Once the field is initialised, column 0 no longer needs it, and the row reads X = 3
            // from the cache.
            Assert.True(point.InitRowField(0));
            Assert.False(point.NeedInit(0));
            Assert.Equal(3f, store.Rows[1]["X"]);

            // Between BeginUpdate and EndUpdate, the two writes to column 1 produce a single
            // notice for column 1 when the batch ends.
            store.BeginUpdate();
            store[0, 1] = 5f;
            store[1, 1] = 6f;
            store.EndUpdate();
            Assert.Equal(new[] { 1 }, notices.ToArray());
            // The point reads the value just written through the store.
            Assert.Equal(6f, point.Y);

            // Columns are added to the cache first, then to the table's schema.
            store.Columns.Add("Z", typeof(float));
            // The new column comes after X and Y in the store at index 2, and the cache table
            // grows to three columns.
            Assert.Equal(2, store.Columns.IndexOf("Z"));
            Assert.Equal(3, cache.Table.Columns.Count);
            // The removal is refused because the cache's RemoveColumn returns false.
            Assert.False(store.Columns.Remove("Z"));
        }

        [Fact]
        public void SelectedAndCachedRows_CollectedEachKeepTheirOwnRow()
        {
            DataTable table = MakeTable("selected");
            // The filter uses DataTable expression syntax. The third row's null X does not pass,
            // which leaves rows a and b.
            List<IRowStore> rows = new DataTableBackingStore(table).Select("X > 0").ToList();

            Assert.Equal(new object[] { "a", "b" }, rows.Select(row => row["Label"]).ToArray());

            // The rows of a cached table, collected the same way.
            TableCache cache = new TableCache();
            cache.Table.Columns.Add("X", typeof(float));
            cache.Table.Rows.Add(1f);
            cache.Table.Rows.Add(3f);
            rows = new DatabaseCacheBackingStore(cache, cache.Table.Clone().Columns).Rows.ToList();

            // Each collected row still reads its own X, 1 then 3, not the last row's value.
            Assert.Equal(new object[] { 1f, 3f }, rows.Select(row => row[0]).ToArray());
        }
    }
}
