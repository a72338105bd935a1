/*
 * Wraps a System.Data DataTable behind the ITableStore interface and exposes cells through a row
 * and column indexer, column and row wrappers, and lazy column enumerators. A cell write raises
 * ColumnChanged at once, unless BeginUpdate has opened a batch. During a batch, writes only mark
 * their column, and EndUpdate raises one event per marked column. The constructor that takes an
 * ITablesStore adds the wrapper to that database's table list. GetHashCode gives a stable,
 * non-negative value taken from the table name.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Galrono.Graph.PointData {
    public class DataTableBackingStore: ITableStore {
        #region Fields
        private bool _batchUpdate;
        /// <summary>
        /// Holds one flag per column, sized from the column count when BeginUpdate runs; the
        /// indexer setter sets flags and EndUpdate reads them.
        /// </summary>
        private bool[] _batchUpdateColumns;
        private DataTable _dataTable;
        private IColumnInfoCollection _columns;
        private ITablesStore _tableStore;
        private PropertyCollection _extendedProperties;
        private int _hashCode;
        #endregion
        #region Properties
        public event EventHandler<EventArgsTableChanged> ColumnChanged;
        public DataTable Table {
            get {
                return _dataTable;
            }
        }
        public string Name {
            get {
                return _dataTable.TableName;
            }
        }
        /// <summary>
        /// The wrapper is built on first access and then reused, so every caller gets the same
        /// column wrapper.
        /// </summary>
        public IColumnInfoCollection Columns {
            get {
                if (_columns == null) {
                    _columns = new DataColumnCollectionBackingStore(_dataTable.Columns);
                }
                return _columns;
            }
        }
        /// <summary>
        /// Unlike Columns, a new wrapper is built on every access, each handed the table's own
        /// DataRowCollection.
        /// </summary>
        public IRowCollection Rows {
            get {
                return new DataRowCollectionBackingStore(_dataTable.Rows, this);
            }
        }
        public object this[int rowIndex, int colIndex] {
            get {
                return _dataTable.Rows[rowIndex][colIndex];
            }
            // The value is stored before anyone is notified. Writing [0,2] and then [5,2] during a
            // batch leaves one flag, which later gives a single event for column 2 with no row
            // index.
            set {
                _dataTable.Rows[rowIndex][colIndex] = value;
                if (_batchUpdate) {
                    _batchUpdateColumns[colIndex] = true;
                } else if (ColumnChanged != null) {
                    ColumnChanged(this, new EventArgsTableChanged(rowIndex, colIndex));
                }
            }
        }
        public int RowCount {
            get {
                return _dataTable.Rows.Count;
            }
        }
        public ITablesStore Database {
            get {
                return _tableStore;
            }
            set {
                _tableStore = value;
            }
        }
        public PropertyCollection ExtendedProperties {
            get {
                if (_extendedProperties == null) {
                    _extendedProperties = new PropertyCollection();
                }
                return _extendedProperties;
            }
        }
        #endregion
        public DataTableBackingStore(DataTable dataTable) {
            _dataTable = dataTable;
        }
        public DataTableBackingStore(ITablesStore database, DataTable dataTable) {
            _tableStore = database;
            _tableStore.Tables.Add(this);
            _dataTable = dataTable;
        }
        /// <summary>
        /// Calling it again drops any flags recorded so far, because a new array replaces the old
        /// one.
        /// </summary>
        public void BeginUpdate() {
            _batchUpdate = true;
            _batchUpdateColumns = new bool[_dataTable.Columns.Count];
        }
        /// <summary>
        /// BeginUpdate must run first, because this reads the array it allocates. The batch flag is
        /// cleared before events fire, so a write made by a handler notifies at once.
        /// </summary>
        public void EndUpdate() {
            _batchUpdate = false;
            if (ColumnChanged != null) {
                for (int i = 0; i < _batchUpdateColumns.Length; ++i) {
                    if (_batchUpdateColumns[i]) {
                        ColumnChanged(this, new EventArgsTableChanged(i));
                    }
                }
            }
        }
        public void Close() {
            _dataTable = null;
        }
        #region ITableStore Members
        /// <summary>
        /// The row count is read again at every step, so rows added while iterating are also
        /// yielded.
        /// </summary>
        public IEnumerable<object> ColumnValues(int columnIndex) {
            for (int rowIndex = 0; rowIndex < _dataTable.Rows.Count; ++rowIndex) {
                yield return _dataTable.Rows[rowIndex][columnIndex];
            }
        }
        /// <summary>
        /// Each cell passes through Convert.ChangeType, so a string cell "3" can come back as the
        /// int 3.
        /// </summary>
        public IEnumerable<T> ColumnValues<T>(int columnIndex) {
            for (int rowIndex = 0; rowIndex < _dataTable.Rows.Count; ++rowIndex) {
                yield return (T)Convert.ChangeType(_dataTable.Rows[rowIndex][columnIndex], typeof(T));
            }
        }
        /// <summary>
        /// The filter uses DataTable.Select expression syntax and is run once, when enumeration
        /// starts, so later table changes do not alter the matched set.
        /// </summary>
        public IEnumerable<IRowStore> Select(string whereClause) {
            DataRow[] rows = _dataTable.Select(whereClause);
            // Each matched row gets its own wrapper, so yielded rows stay apart when collected.
            for (int rowIndex = 0; rowIndex < rows.Length; ++rowIndex) {
                DataRowBackingStore dataRow = new DataRowBackingStore(null, this);
                dataRow.Row = rows[rowIndex];
                yield return dataRow;
            }
        }
        #endregion
        public override int GetHashCode() {
            // The hash is fixed from the name at first call, so a later rename does not change it.
            // A name hashing to 0 is rehashed every call. It is kept positive, as a negative table
            // ID gives each point a bin of its own that no collection records.
            if (_hashCode == 0) {
                _hashCode = Math.Abs(Name.GetHashCode());
            }
            return _hashCode;
        }
    }
}
