using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// The columns of a DataTable as an IColumnInfoCollection.
    /// </summary>
    public class DataColumnCollectionBackingStore : IColumnInfoCollection
    {
        protected DataColumnCollection _columns;

        private EventHandler _collectionChanged;

        /// <summary>
        /// Passes on the DataTable's own column notices; the table is only hooked while someone
        /// listens, so short-lived wrappers leave nothing attached to it.
        /// </summary>
        public event EventHandler CollectionChanged
        {
            add
            {
                // The table is hooked before the first handler is stored, and unhooked once the
                // last is gone.
                if (_collectionChanged == null)
                    _columns.CollectionChanged += columns_CollectionChanged;
                _collectionChanged += value;
            }
            remove
            {
                _collectionChanged -= value;
                if (_collectionChanged == null)
                    _columns.CollectionChanged -= columns_CollectionChanged;
            }
        }

        public IColumnInfo this[int index]
        {
            // A new wrapper is made on every read, so two reads of one index are never the same
            // object.
            get { return new DataColumnBackingStore(_columns[index]); }
        }

        /// <summary>
        /// An unknown name gives null.
        /// </summary>
        public IColumnInfo this[string name]
        {
            get
            {
                // DataColumnCollection's name indexer gives null for an unknown name.
                DataColumn column = _columns[name];
                return column == null ? null : new DataColumnBackingStore(column);
            }
        }

        public int Count { get { return _columns.Count; } }

        public DataColumnCollectionBackingStore(DataColumnCollection columns)
        {
            _columns = columns;
        }

        public int IndexOf(string columnName)
        {
            // -1 when there is no such column.
            return _columns.IndexOf(columnName);
        }

        public virtual IColumnInfo Add(string columnName, Type type)
        {
            // DataColumnCollection.Add throws on a duplicate name.
            return new DataColumnBackingStore(_columns.Add(columnName, type));
        }

        public virtual bool Remove(string columnName)
        {
            // A missing column, or one that constraints, relations or expressions depend on, gives
            // false instead of an exception.
            if (!_columns.Contains(columnName) || !_columns.CanRemove(_columns[columnName]))
                return false;
            _columns.Remove(columnName);
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            // Wrapped lazily; changing the columns during the loop makes the enumeration throw.
            foreach (DataColumn column in _columns)
                yield return new DataColumnBackingStore(column);
        }

        private void columns_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (_collectionChanged != null)
                _collectionChanged(this, EventArgs.Empty);
        }
    }
}
