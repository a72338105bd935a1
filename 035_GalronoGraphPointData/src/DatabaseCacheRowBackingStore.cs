/*
 * Acts as a movable cursor over one row: it keeps only the store and a row index and passes every
 * read and write to the store's row-and-column indexer, so it holds no values itself.
 */
namespace Galrono.Graph.PointData
{
    /// <summary>
    /// One row of a cached table store; values are read and written through the store by row index.
    /// </summary>
    public class DatabaseCacheRowBackingStore : IRowStore
    {
        private ITableStore _store;
        private int _rowIndex;

        /// <summary>
        /// Setting this moves the same object to another row; the index is not range-checked here.
        /// </summary>
        public int RowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public ITableStore Table { get { return _store; } }

        public IColumnInfoCollection Columns { get { return _store.Columns; } }

        public object this[int index]
        {
            get { return _store[_rowIndex, index]; }
            set { _store[_rowIndex, index] = value; }
        }

        /// <summary>
        /// Each access looks the column up again by name, and whatever index IndexOf returns is
        /// passed to the store unchecked.
        /// </summary>
        public object this[string name]
        {
            get { return _store[_rowIndex, _store.Columns.IndexOf(name)]; }
            set { _store[_rowIndex, _store.Columns.IndexOf(name)] = value; }
        }

        public DatabaseCacheRowBackingStore(ITableStore store, int rowIndex)
        {
            _store = store;
            _rowIndex = rowIndex;
        }
    }
}
