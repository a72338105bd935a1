using System.Collections.Generic;

namespace Galrono.Graph.PointData {
    public class DatabaseCacheRowCollection: IRowCollection {
        #region Fields
        private ITableStore _store;
        #endregion
        #region Properties
        public IRowStore this[int rowIndex] {
            get {
                // Each access builds a new row view over the store.
                return new DatabaseCacheRowBackingStore(_store, rowIndex);
            }
        }
        public int Count {
            get {
                return _store.RowCount;
            }
        }
        #endregion
        public DatabaseCacheRowCollection(ITableStore store) {
            _store = store;
        }
        #region IEnumerable<IRowStore> Members
        public IEnumerator<IRowStore> GetEnumerator() {
            // One row object is reused and moved to each index, so a yielded row changes on the
            // next step; copy values out before advancing or use the indexer.
            DatabaseCacheRowBackingStore row = new DatabaseCacheRowBackingStore(_store, 0);
            for (int rowIndex = 0; rowIndex < _store.RowCount; ++rowIndex) {
                row.RowIndex = rowIndex;
                yield return row;
            }
        }
        #endregion
        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            DatabaseCacheRowBackingStore row = new DatabaseCacheRowBackingStore(_store, 0);
            for (int rowIndex = 0; rowIndex < _store.RowCount; ++rowIndex) {
                row.RowIndex = rowIndex;
                yield return row;
            }
        }
        #endregion
    }
}
