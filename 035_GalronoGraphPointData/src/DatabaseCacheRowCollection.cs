/*
 * Presents an ITableStore as an IRowCollection without holding any rows. Each indexer access and
 * each enumeration step builds a DatabaseCacheRowBackingStore bound to the store and a row index.
 * Count and both enumerators read the store's RowCount as it stands at that moment.
 */
using System.Collections.Generic;

namespace Galrono.Graph.PointData {
    public class DatabaseCacheRowCollection: IRowCollection {
        #region Fields
        private ITableStore _store;
        #endregion
        #region Properties
        /// <summary>
        /// Returns a new row object on every access, so two reads of the same index give two
        /// distinct objects.
        /// </summary>
        public IRowStore this[int rowIndex] {
            get {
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
            // Each index gets its own row object, so yielded rows stay apart when collected.
            for (int rowIndex = 0; rowIndex < _store.RowCount; ++rowIndex) {
                DatabaseCacheRowBackingStore row = new DatabaseCacheRowBackingStore(_store, 0);
                row.RowIndex = rowIndex;
                yield return row;
            }
        }
        #endregion
        #region IEnumerable Members
        /// <summary>
        /// Repeats the generic enumerator for non-generic callers and reads RowCount again at each
        /// step.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            for (int rowIndex = 0; rowIndex < _store.RowCount; ++rowIndex) {
                DatabaseCacheRowBackingStore row = new DatabaseCacheRowBackingStore(_store, 0);
                row.RowIndex = rowIndex;
                yield return row;
            }
        }
        #endregion
    }
}
