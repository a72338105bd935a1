using System;
using System.Data;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>An open table: its store, the points made from its rows and where it came from.</summary>
    public class DataManagerItem
    {
        private string _mapX = string.Empty;
        private string _mapY = string.Empty;

        public DataManagerItem(ITableStore table, string filename)
        {
            Table = table;
            Filename = filename;
        }

        public ITableStore Table { get; private set; }
        /// <summary>The file the table was read from (a .TAB, text or cache file).</summary>
        public string Filename { get; set; }
        /// <summary>The host table name the file was opened for, or null for a plain file.</summary>
        public string BaseTable { get; set; }
        public Points Points { get; set; }
        /// <summary>False while the table is still being read.</summary>
        public bool Loaded { get; set; }
        /// <summary>The key of the table's points and bins.</summary>
        public int ID { get { return Table.GetHashCode(); } }
        /// <summary>The columns a map of this table takes as X and Y.</summary>
        public string MapX { get { return _mapX; } set { _mapX = value ?? string.Empty; } }
        public string MapY { get { return _mapY; } set { _mapY = value ?? string.Empty; } }

        public void CacheColumn(string columnName)
        {
            CacheColumn(Table, columnName);
        }

        /// <summary>Asks a cached table to keep the whole column in memory before it is read row by row.</summary>
        public static void CacheColumn(ITableStore table, string columnName)
        {
            IDatabaseCacheProvider provider = table as IDatabaseCacheProvider;
            int index = table.Columns.IndexOf(columnName);
            if (provider != null && index >= 0)
                provider.Cache.SetColumnCacheWanted(index);
        }

        /// <summary>Makes one point per row of the table.</summary>
        internal void CreatePoints(System.ComponentModel.ISynchronizeInvoke synchronizingObject)
        {
            Points points = new Points(synchronizingObject, Table.Name, Table.RowCount);
            points.AllowDispose = false;
            DataTableBackingStore store = Table as DataTableBackingStore;
            if (store != null)
            {
                for (int i = 0; i < store.Table.Rows.Count; i++)
                    points.Add(new RowPointData(i, store.Table.Rows[i], Table));
            }
            else
            {
                ICachedTableStore cached = (ICachedTableStore)Table;
                for (int i = 0; i < Table.RowCount; i++)
                    points.Add(new DirectDBPointData(i, cached, BinManager.GetBin(ID)));
            }
            Points = points;
        }
    }
}
