using System.Data;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// A DataRow as an IRowStore. Without a table store the columns come from the row's own table.
    /// </summary>
    public class DataRowBackingStore : IRowStore
    {
        private DataRow _row;
        private ITableStore _table;

        public DataRow Row
        {
            get { return _row; }
            // The setter lets one wrapper be moved from row to row.
            set { _row = value; }
        }

        public ITableStore Table { get { return _table; } }

        public IColumnInfoCollection Columns
        {
            // Without a table store, each read builds a new column wrapper over the row's table.
            get { return _table != null ? _table.Columns : new DataColumnCollectionBackingStore(_row.Table.Columns); }
        }

        public object this[int index]
        {
            // DataRow rules apply: a bad index throws, and reading a deleted row throws. Empty
            // cells come back as DBNull, not null.
            get { return _row[index]; }
            set { _row[index] = value; }
        }

        public object this[string name]
        {
            get { return _row[name]; }
            // An unknown column name throws rather than giving null.
            set { _row[name] = value; }
        }

        public DataRowBackingStore(DataRow row, ITableStore table)
        {
            _row = row;
            _table = table;
        }
    }
}
