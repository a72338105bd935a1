/*
 * Presents an IDatabaseCache as a table. Cell reads and writes go straight to the cache, and the
 * name and row count come from its page retriever. Outside a batch, each write raises
 * ColumnChanged for its cell. Between BeginUpdate and EndUpdate, writes only mark their column,
 * and EndUpdate then raises one column-level event for each marked column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Galrono.Graph.PointData
{
    public class DatabaseCacheBackingStore : ICachedTableStore, IDatabaseCacheProvider
    {
        public event EventHandler<EventArgsTableChanged> ColumnChanged;

        private IDatabaseCache _dataCache;
        private DatabaseCacheColumnCollection _columns;
        private IRowCollection _rows;
        private ITablesStore _tableStore;
        private PropertyCollection _extendedProperties;
        private bool _batchUpdate;
        /// <summary>
        /// One flag per column index, set by indexer writes made during a batch.
        /// </summary>
        private bool[] _batchUpdateColumns;

        public IDatabaseCache Cache { get { return _dataCache; } }
        public string Name { get { return _dataCache.DataPageRetriever.Name; } }
        public IColumnInfoCollection Columns { get { return _columns; } }
        public IRowCollection Rows { get { return _rows; } }

        public object this[int rowIndex, int colIndex]
        {
            get { return _dataCache.RetrieveElement(rowIndex, colIndex); }
            set
            {
                _dataCache.SetElement(rowIndex, colIndex, value);
                if (_batchUpdate)
                {
                    // colIndex must be below the column count captured by BeginUpdate.
                    _batchUpdateColumns[colIndex] = true;
                }
                else
                {
                    if (this.ColumnChanged != null)
                        ColumnChanged(this, new EventArgsTableChanged(rowIndex, colIndex));
                }
            }
        }

        public int RowCount
        {
            get
            {
                return _dataCache.DataPageRetriever.RowCount;
            }
        }

        public ITablesStore Database
        {
            get { return _tableStore; }
            set { _tableStore = value; }
        }

        public System.Data.PropertyCollection ExtendedProperties
        {
            get
            {
                // Created on first access, so stores whose properties are never read do not
                // allocate one.
                if (_extendedProperties == null)
                    _extendedProperties = new PropertyCollection();
                return _extendedProperties;
            }
        }

        public DatabaseCacheBackingStore(IDatabaseCache dataCache, DataColumnCollection columns)
        {
            _dataCache = dataCache;
            _columns = new DatabaseCacheColumnCollection(dataCache, columns);
            _rows = new DatabaseCacheRowCollection(this);
        }

        public DatabaseCacheBackingStore(ITablesStore database, IDatabaseCache dataCache, DataColumnCollection columns)
        {
            _tableStore = database;
            // Registers itself in the table store before its cache and columns are assigned, so
            // database must not be null.
            _tableStore.Tables.Add(this);
            _dataCache = dataCache;
            _columns = new DatabaseCacheColumnCollection(dataCache, columns);
            _rows = new DatabaseCacheRowCollection(this);
        }

        public void BeginUpdate()
        {
            _batchUpdate = true;
            // A fresh array on each call drops flags left from an earlier batch. Its size is the
            // column count at this moment.
            _batchUpdateColumns = new bool[_columns.Count];
        }

        /// <summary>
        /// Needs a prior BeginUpdate, since the flag array is null until then. For example, with
        /// three columns and batch writes to columns 0 and 2, it raises two events, for columns 0
        /// and 2, with no row index.
        /// </summary>
        public void EndUpdate()
        {
            _batchUpdate = false;
            if (this.ColumnChanged != null)
            {
                for (int i = 0; i < _batchUpdateColumns.Length; i++)
                {
                    if (_batchUpdateColumns[i])
                    {
                        ColumnChanged(this, new EventArgsTableChanged(i));
                    }
                }
            }
        }

        public void Close()
        {
            _dataCache.DataPageRetriever.Close();
        }

        public IEnumerable<object> ColumnValues(int columnIndex)
        {
            // RowCount is read again on every step, and values are fetched one at a time as the
            // caller enumerates.
            for (int rowIndex = 0; rowIndex < this.RowCount; rowIndex++)
                yield return _dataCache.RetrieveElement(rowIndex, columnIndex);
        }

        public IEnumerable<IRowStore> Select(string whereClause)
        {
            return _dataCache.Select(whereClause);
        }

        int _hashCode;
        public override int GetHashCode()
        {
            // Zero marks the hash as not yet computed, so a name whose hash is zero is hashed
            // again on every call.
            if (_hashCode == 0)
            {
                _hashCode = Math.Abs(Name.GetHashCode());
            }
            return _hashCode;
        }
    }
}
