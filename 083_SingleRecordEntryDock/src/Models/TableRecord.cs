/*
 * Mirrors one Galrono MITable in an ADO.NET DataTable for a single-record editing view, and writes
 * edits back to that table. The constructor fills the grid with row ids only, in its last column.
 * MoveNextRecord and RefreshCurrentRecord fill a row's other fields from the table when it is
 * reached, while UpdateRecord, DeleteRecord, AddRecord and AddMapRecords first change the MITable
 * and then the grid. CurrentRowId is the shared cursor: the grid stores the controller's RowId,
 * while ROWID clauses and the Discover.mbx globals use that value plus one. _allRowCount snapshots
 * AllRowCount so that RecordsAdded and RecordsInSync can detect rows added or removed elsewhere,
 * which AddMapRecords and SyncAllRecords then reconcile.
 */
using Galrono;
using Galrono.Core.MIController;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Data;

namespace SingleRecordEntryDock.Models
{
    using ColumnType = Galrono.Core.MIController.ColumnType;
    using ObjectType = Galrono.Core.MIController.ObjectType;
    using WindowType = Galrono.Core.Enum.WindowType;
    /// <summary>
    /// Owns the grid DataTable and is the only place here that disposes it; the MITable, picklist
    /// manager and map style are held but not disposed.
    /// </summary>
    public class TableRecord:IDisposable
    {
        #region Construction
        /// <summary>
        /// The order matters: the DataTable must exist before LoadUseMIPro fills it, and MapStyle
        /// is built last, when it receives this instance with every other field already set.
        /// </summary>
        public TableRecord(string tableName)
        {
            _miTable = new Galrono.Core.MIController.MITable(GalronoConnection.Instance, tableName);
            MIDataTableReader tableReader = new MIDataTableReader(_miTable);
            // The grid's last column is used as the row id column by LoadUseMIPro, so the created
            // table's layout must keep that column last.
            _table = tableReader.CreateDataTableBasedOnTable(true);

            var rowIds = GetTableRowIds(_miTable.Rows.Count);
            LoadUseMIPro(ref _table, rowIds);
            _tableMetadata = new TableMetadata(_miTable);
            SetTableLayerEditable();
            _allRowCount = _miTable.AllRowCount;
            _tableName = _miTable.Name;
            // Registers a handler inside Discover.mbx before the first selection is pushed to it
            // by GetCurrentRecord.
            GalronoConnection.Instance.DoMbxQuery(DISCOVER_MBX,
                "SetTVSelHandler;T");
            _picklistManager = new PicklistManager(GalronoConnection.Instance.GetDiscoverPickListDirectory());

            _mapStyle = new MapStyle(this);
        }
        #endregion //Construction

        #region Public Methods
        /// <summary>
        /// Rebuilds the grid with one row per id, setting only the last column; every other field
        /// stays empty until GetCurrentRecord copies that row from the MITable.
        /// </summary>
        public void LoadUseMIPro(ref DataTable dataTable, List<int> rowIds)
        {
            // A null table is left untouched and no rows are built.
            if (dataTable == null) return;
            dataTable.Rows.Clear();
            // BeginLoadData suspends notifications and constraint checks while many rows are
            // added; EndLoadData turns them back on.
            dataTable.BeginLoadData();
            for (int index = 0; index < rowIds.Count; index++)
            {
                var dr = dataTable.NewRow();
                dr[dataTable.Columns.Count - 1] = rowIds[index];
                dataTable.Rows.Add(dr);
            }

            dataTable.EndLoadData();
        }
        #endregion //Public Methods

        #region Public Properties

        public TableMetadata TableMetadata
        {
            get { return _tableMetadata; }
            set { _tableMetadata = value; }
        }

        internal Galrono.Core.MIController.MITable MITable
        {
            get { return _miTable; }
            set { _miTable = value; }
        }

        public bool IsTableOpen()
        {
            if (_miTable == null || _miTable.IsOpen == false) return false;

            return true;
        }

        /// <summary>
        /// GetDefaultView returns the same view for the same DataView, so every binding that uses
        /// this property shares one current item.
        /// </summary>
        public CollectionView TableView
        {
            get
            {
                return CollectionViewSource.GetDefaultView(Table.DefaultView) as CollectionView;
            }
        }

        DataTable Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Returns whatever MITable.Save reports; the grid is not touched.
        /// </summary>
        public bool CommitChanges()
        {
            return _miTable.Save();
        }

        public string TableName
        {
            get { return _tableName; }
        }

        /// <summary>
        /// A filter-expression lookup on the grid only; rows that exist in the MITable but not yet
        /// in the grid give false.
        /// </summary>
        public bool RowExists(int rowId)
        {
            if (_table==null) return false;

            DataRow[] rows = _table.Select("ROWID = " + rowId);
            return rows.Any();
        }

        /// <summary>
        /// Walks the MITable cursor from first to EndOfTable and records each RowId in order. The
        /// array has rowCount slots, so the count passed in must match the number of rows the walk
        /// visits. This moves the table's cursor, so any earlier MoveAbsolute position is lost.
        /// </summary>
        public List<int> GetTableRowIds(int rowCount)
        {
            int[] rowIds = new int[rowCount];
            int index = 0;
            _miTable.Rows.MoveFirst();
            while (_miTable.Rows.EndOfTable == false)
            {
                MICurrentRow row = _miTable.Rows.CurrentRow;
                rowIds[index] = row.RowId;
                index++;
                _miTable.Rows.MoveNext();
            }

            return new List<int>(rowIds);
        }

        /// <summary>
        /// Deletes in the MITable first and changes the grid only if that succeeds. The grid id
        /// plus one is the ROWID used in the clause, so grid id 4 deletes ROWID 5.
        /// </summary>
        public bool DeleteRecord(object obj)
        {
            DataRowView dataRowView = obj as DataRowView;
            bool result = false;
            if (dataRowView != null)
            {
                int iRowID = Convert.ToInt32(dataRowView[ROW_ID]) + 1;
                bool isDeleted = _miTable.DeleteCommand($"WHERE ROWID = {iRowID}");

                if (isDeleted)
                {
                    dataRowView.Delete();

                    // After the deletion, CurrentRowId moves to the next remaining row at or after
                    // it, or to the last row; see GetMaxRowId.
                    int previousRowId = GetMaxRowId();
                    if (previousRowId > -1)
                    {
                        CurrentRowId = previousRowId;
                    }
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Acts only when the front window is a map and the current row has a spatial object. The
        /// zoom itself is done by Discover.mbx, which works from the selection that
        /// GetCurrentRecord set.
        /// </summary>
        public void ZoomToSelectedObject(object obj)
        {
            MIWindow FrontWindow = GalronoConnection.Instance.FrontWindow;
            if (FrontWindow != null && FrontWindow.WindowType == WindowType.MI_WINDOWTYPE_MAP)
            {
                MIObject selectedObject = null;
                if (_miTable.Rows.MoveAbsolute(CurrentRowId))
                {
                    selectedObject = _miTable.Rows.CurrentObject;
                }

                if (selectedObject != null && selectedObject.ObjectType != ObjectType.MI_OBJECT_NONE)
                {
                    GalronoConnection.Instance.DoMbxCommand(DISCOVER_MBX, "ZoomToSelectedObject");
                }
            }
        }
        /// <summary>
        /// Makes the given grid row current and fills its fields from the MITable. Nothing happens
        /// when the row view is missing or the table is closed.
        /// </summary>
        public void MoveNextRecord(object obj)
        {
            DataRowView dataRowView = obj as DataRowView;
            if (dataRowView != null && dataRowView.Row != null && _miTable.IsOpen == true)
            {
                CurrentRowId = Convert.ToInt32(dataRowView[ROW_ID]);
                GetCurrentRecord(CurrentRowId, dataRowView.Row);
            }
        }

        /// <summary>
        /// Re-reads the current row from the MITable; does nothing if CurrentRowId is not in the
        /// grid.
        /// </summary>
        public void RefreshCurrentRecord()
        {
            DataRow dataRow = GetRow(CurrentRowId);
            if (dataRow == null) return;
            GetCurrentRecord(CurrentRowId, dataRow);
        }

        /// <summary>
        /// Tells Discover.mbx and the application selection about the 1-based ROWID, then moves the
        /// cursor to the 0-based record and overwrites the whole DataRow. Example: record 6 selects
        /// ROWID 7, and MoveAbsolute(6) supplies the values.
        /// </summary>
        void GetCurrentRecord(int record, DataRow dr)
        {
            GalronoConnection.Instance.DoMbxCommand(DISCOVER_MBX, $"SetSelectedTableRow{_tableName};{record + 1}");
            GalronoConnection.Instance.Select($"SELECT * From {_tableName} where ROWID = {record + 1}");
            _miTable.Rows.MoveAbsolute(record);
            dr.ItemArray = _miTable.Rows.CurrentRow.GetItemArray();
        }

        /// <summary>
        /// Linear scan for the grid row whose id matches; returns null if there is none.
        /// </summary>
        DataRow GetRow(int rowIndex)
        {
            var matches = _table.Rows.Cast<DataRow>()
                                .Where(x => x.Field<int>(ROW_ID) == rowIndex);
            return matches.FirstOrDefault();
        }

        /// <summary>
        /// Gives the 1-based position of the current row in the grid, or -1 if it is absent.
        /// Example: with ids 0, 2, 5 and CurrentRowId 2, this returns 2.
        /// </summary>
        public int GetRowIndex()
        {
            int foundIndex = -1;
            DataRow dataRow = GetRow(CurrentRowId);
            if (dataRow != null)
            {
                foundIndex = _table.Rows.IndexOf(dataRow) + 1;
            }

            return foundIndex;
        }

        /// <summary>
        /// Runs the metadata rules on every field of the current row except the id column. Each
        /// column's error is set to whatever ApplyRules returns, so an empty message clears an
        /// earlier error.
        /// </summary>
        public void ValidateRow()
        {
            var row = GetRow(CurrentRowId);
            if (row != null)
            {
                foreach (DataColumn item in _table.Columns)
                {
                    if (item.ColumnName == ROW_ID) continue;
                    string errorMsg = TableMetadata.ApplyRules(_picklistManager, 
                        item.ColumnName, item.DataType, Convert.ToString(row[item.ColumnName]));
                    row.SetColumnError(item, errorMsg);
                }
            }
        }

        /// <summary>
        /// Makes a layer editable only if its name matches this table's name, ordinally and
        /// case-sensitively. Every other layer in every mapper is set to non-editable, not just
        /// left as it was.
        /// </summary>
        public void SetTableLayerEditable()
        {
            string[] mapperArray = GalronoConnection.Instance.GetMapperNameArray();
            if (mapperArray.Length > 0)
            {
                List<MIMapper> miMappers = new List<MIMapper>();
                foreach (string mapName in mapperArray)
                {
                    miMappers.Add(GalronoConnection.Instance.GetMapperByName(mapName));
                }

                if (miMappers.Count > 0)
                {
                    foreach (MIMapper miMapper in miMappers)
                    {
                        if (miMapper.LayerCount > 0)
                        {
                            foreach (MILayer miLayer in miMapper.Layers)
                            {
                                if (string.CompareOrdinal(miLayer.Name, _miTable.Name) == 0)
                                {
                                    miLayer.Editable = true;
                                }
                                else
                                {
                                    miLayer.Editable = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// fieldIndex is parsed and matched against MIColumn.Index, not against the grid's column
        /// order. The MITable is updated first; rules, map style and the column error are applied
        /// only after the update succeeds.
        /// </summary>
        public bool UpdateRecord(object obj, string fieldIndex, string newFieldValue, ColumnType type)
        {
            DataRowView dataRowView = obj as DataRowView;
            bool result = false;
            if (dataRowView != null)
            {
                var miColumns = _miTable.Columns;
                var columnMatch = miColumns.Where(x => x.Index == Convert.ToInt32(fieldIndex)).FirstOrDefault();
                if (columnMatch != null)
                {
                    int iRowID = Convert.ToInt32(dataRowView[ROW_ID]) + 1;

                    string sNewValue = null;

                    // Format the date fields for MapInfo.
                    if (string.IsNullOrEmpty(newFieldValue))
                    {
                        // An empty or null input is written as an empty quoted string, which
                        // clears the field.
                        sNewValue = string.Empty;
                    }
                    else if (type == ColumnType.MI_COLTYPE_DATE)
                    {
                        DateTime tmp = Convert.ToDateTime(newFieldValue);
                        sNewValue = string.Format("{0:0000}{1:00}{2:00}",
                                            tmp.Year, tmp.Month, tmp.Day);
                    }
                    else if (type == ColumnType.MI_COLTYPE_DATETIME)
                    {
                        DateTime tmp = Convert.ToDateTime(newFieldValue);
                        sNewValue = string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}",
                                            tmp.Year, tmp.Month, tmp.Day, tmp.Hour, tmp.Minute, tmp.Second, tmp.Millisecond);
                    }
                    else if (type == ColumnType.MI_COLTYPE_TIME)
                    {
                        DateTime tmp = Convert.ToDateTime(newFieldValue);
                        // Example: a time of 9:05:07.042 becomes "090507042". The date and
                        // datetime branches above use the same zero-padded order, from year down
                        // to milliseconds.
                        sNewValue = string.Format("{0:00}{1:00}{2:00}{3:000}", tmp.Hour, tmp.Minute, tmp.Second, tmp.Millisecond);
                    }
                    else
                    {
                        sNewValue = newFieldValue;
                    }
                    // Embedded double quotes are doubled, so that a value such as a"b stays inside
                    // the quoted literal as a""b.
                    result = _miTable.UpdateCommand($"{columnMatch.ColumnName} = \"{sNewValue.Replace("\"", "\"\"")}\" WHERE ROWID = {iRowID}");
                    if (result)
                    {
                        // Validation uses the raw input and the grid column's type, not the
                        // formatted value that was sent to the table.
                        string errorMsg = TableMetadata.ApplyRules(_picklistManager,
                            columnMatch.ColumnName,
                            dataRowView.Row.Table.Columns[columnMatch.ColumnName].DataType,
                            newFieldValue);

                        if (columnMatch.ColumnName == _mapStyle.MapStyleColumnName)
                        {
                            _mapStyle.UpdateMapObjectStyle(iRowID, newFieldValue);
                        }

                        dataRowView.Row.SetColumnError(columnMatch.ColumnName, errorMsg);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Brings in rows that were added to the MITable outside this class, for example by drawing
        /// on a map. It runs once for each row that AllRowCount has gained since the last snapshot.
        /// Each pass appends one grid row, so the next pass's max id starts after that row.
        /// </summary>
        public bool AddMapRecords()
        {
            bool isAdded = false;
            DataRow newRow = null;

            Dictionary<string, string> newValues = new Dictionary<string, string>();
            var newRecordCount = _miTable.AllRowCount - _allRowCount;
            for (int index = 0; index < newRecordCount; index++)
            {
                try
                {
                    newValues.Clear();
                    int previousRow = -1;
                    if (_table.Rows.Count > 0)
                    {
                        // Compute returns the highest grid id; an empty grid keeps -1, so the
                        // new-row search starts at id 0.
                        previousRow = Convert.ToInt32(_table.Compute($"max({ROW_ID})", string.Empty));
                    }

                    var rowNumber = previousRow;
                    // This steps back from the highest grid id until MoveAbsolute succeeds, to
                    // find the previous row's values. The loop stops below id 0, and the previous
                    // row's values are then skipped.
                    while (rowNumber >= 0 && !_miTable.Rows.MoveAbsolute(rowNumber))
                    {
                        rowNumber -= 1;
                    }

                    // When no earlier row can be reached, the previous-row defaults are skipped
                    // and only the new-row defaults apply.
                    if (rowNumber >= 0)
                    {
                        _tableMetadata.CreateDefaultValuesPreviousRow(newValues, _miTable.Rows.CurrentRow);
                    }

                    // Steps forward from the id after the grid's highest until the cursor lands on
                    // a row; that row is taken as the newly added one.
                    rowNumber = previousRow + 1;
                    while (!_miTable.Rows.MoveAbsolute(rowNumber))
                    {
                        rowNumber += 1;
                    }

                    // The coordinate system is set from this table before
                    // CreateDefaultValuesForNewRow reads the row's object.
                    GalronoConnection.Instance.SetCoordSysTable(_miTable);
                    _tableMetadata.CreateDefaultValuesForNewRow(newValues, _miTable.Rows.CurrentRow, _miTable.Rows.CurrentObject);

                    var columns = newValues.Select(x => x.Key).ToArray();
                    var values = newValues.Select(x => string.Format("\"{0}\"", (!string.IsNullOrEmpty(x.Value) ? x.Value.Replace("\"", "\"\"") : x.Value))).ToArray();

                    var isLinked = _miTable.Rows.CurrentRow.SetValues(columns, values);

                    if (isLinked)
                    {
                        // Moving to rowNumber again puts the cursor back on the new row after
                        // SetValues, before its RowId and values are read.
                        newRow = _table.NewRow();
                        _miTable.Rows.MoveAbsolute(rowNumber);
                        CurrentRowId = _miTable.Rows.CurrentRow.RowId;
                        newRow.ItemArray = _miTable.Rows.CurrentRow.GetItemArray();
                        newRow[ROW_ID] = CurrentRowId;
                        _table.Rows.Add(newRow);

                        if (!string.IsNullOrEmpty(_mapStyle.MapStyleColumnName))
                        {
                            // The style id is passed as a 1-based ROWID, matching the other ROWID
                            // uses.
                            _mapStyle.UpdateMapObjectStyle(CurrentRowId + 1, Convert.ToString(newRow[_mapStyle.MapStyleColumnName]));
                        }
                        // ValidateRow works on CurrentRowId, so the id must be set and the row
                        // added before this call.
                        ValidateRow();
                        // The snapshot grows only when a row is linked; a row that fails leaves
                        // RecordsAdded true.
                        _allRowCount++;
                        isAdded = true;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return isAdded;
        }

        /// <summary>
        /// Appends a row through the controller. Defaults come first from the last existing row,
        /// then from the empty slot after it. No spatial object is passed for the new row.
        /// </summary>
        public bool AddRecord()
        {
            bool isAdded = false;
            Dictionary<string, string> newValues = new Dictionary<string, string>();

            try
            {
                _miTable.Rows.MoveLast();
                MIObject currentObj = _miTable.Rows.CurrentObject;

                _tableMetadata.CreateDefaultValuesPreviousRow(newValues, _miTable.Rows.CurrentRow);

                // Moving past the last row positions the cursor where Rows.Add creates the new
                // row; CurrentRow below is read from there.
                _miTable.Rows.MoveNext();

                _tableMetadata.CreateDefaultValuesForNewRow(newValues, _miTable.Rows.CurrentRow, null);

                var columns = string.Join(",", newValues.Select(x => string.Format("{0}", x.Key)));
                // Values are quoted and their embedded quotes doubled; null or empty values become
                // an empty quoted string.
                var values = string.Join(",", newValues.Select(x => string.Format("\"{0}\"", (!string.IsNullOrEmpty(x.Value) ? x.Value.Replace("\"", "\"\"") : x.Value))));

                bool isLinked = _miTable.Rows.Add(columns, values);

                if (isLinked)
                {
                    DataRow newRow = _table.NewRow();

                    CurrentRowId = _miTable.Rows.CurrentRow.RowId;
                    newRow.ItemArray = _miTable.Rows.CurrentRow.GetItemArray();
                    newRow[ROW_ID] = CurrentRowId;

                    _table.Rows.Add(newRow);

                    ValidateRow();

                    _allRowCount++;
                    isAdded = true;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return isAdded;
        }

        /// <summary>
        /// Holds the controller's 0-based RowId; add 1 for a ROWID clause or the Discover.mbx
        /// globals.
        /// </summary>
        public int CurrentRowId
        {
            set;
            get;
        }

        /// <summary>
        /// Brings the grid row count back in line with the MITable. When the table has fewer rows,
        /// grid rows whose ids have gone are deleted; when it has more, the whole grid is rebuilt
        /// with ids only. Returns true at once if the counts already match, without refreshing the
        /// snapshot.
        /// </summary>
        public bool SyncAllRecords()
        {
            bool isInSync = false;
            try
            {
                int recordCount = _miTable.Rows.Count;
                if (recordCount == _table.Rows.Count)
                {
                    return true;
                }

                var rowIds = GetTableRowIds(recordCount);

                if (recordCount < _table.Rows.Count)
                {
                    var rowsToDelete = _table.Rows.Cast<DataRow>()
                                        .Where(row => !rowIds.Contains((int)row[ROW_ID]))
                                        .ToList();

                    if (rowsToDelete != null && rowsToDelete.Count > 0)
                    {
                        foreach (DataRow row in rowsToDelete)
                        {
                            row.Delete();
                        }
                    }
                }
                else
                {
                    LoadUseMIPro(ref _table, rowIds);
                    _miTable.Rows.MoveLast();
                    // After a rebuild the cursor moves to the last row; GetMaxRowId then keeps
                    // that row, because no later id exists.
                    CurrentRowId = _miTable.Rows.CurrentRow.RowId;
                }

                int previousRowId = GetMaxRowId();
                if (previousRowId > -1)
                {
                    CurrentRowId = previousRowId;
                }

                // Resetting the snapshot here makes RecordsInSync true until the table's
                // AllRowCount changes again.
                _allRowCount = _miTable.AllRowCount;
                isInSync = (_table.Rows.Count == _miTable.Rows.Count);
            }
            catch (Exception)
            {
                throw;
            }

            return isInSync;
        }

        /// <summary>
        /// Only compares the cached AllRowCount with the current one; rows added and then removed
        /// since the snapshot would net to zero.
        /// </summary>
        public bool RecordsInSync()
        {
            return (_allRowCount == _miTable.AllRowCount);
        }

        public bool RecordsAdded()
        {
            return (_allRowCount < _miTable.AllRowCount);
        }
        #endregion //Public Properties

        #region Private Properties
        /// <summary>
        /// Despite its name, returns the id of the first grid row whose id is at least
        /// CurrentRowId, or the last row's id when none qualifies, or -1 for an empty grid.
        /// Example: with ids 0, 1, 3, CurrentRowId 2 gives 3 and CurrentRowId 5 also gives 3.
        /// </summary>
        private int GetMaxRowId()
        {
            int maxRowId = -1;
            int numberOfRows = _table.Rows.Count;

            if (numberOfRows > 0)
            {
                var firstRow = _table.Rows.Cast<DataRow>()
                                    .Where(myRow => myRow.Field<int>(ROW_ID) >= CurrentRowId)
                                    .FirstOrDefault();
                if (firstRow != null)
                {
                    maxRowId = (int)firstRow[ROW_ID];
                }
                else
                {
                    maxRowId = (int)_table.Rows[numberOfRows - 1][ROW_ID];
                }
            }

            return maxRowId;
        }

        /// <summary>
        /// Follows selection changes made in Discover.mbx. It returns true and moves CurrentRowId
        /// only when the global target is this table and its 1-based row id differs from the
        /// current one. Example: a global id of 8 with CurrentRowId 3 sets CurrentRowId to 7.
        /// </summary>
        public bool SelectRecord()
        {
            bool result = false;
            int rowid = -1;
            string sTable = GalronoConnection.Instance.GetMbxVariable(DISCOVER_MBX, GLOBAL_ACTIVE_TABLE);
            if (string.CompareOrdinal(sTable, _tableName) == 0)
            {
                // A missing or non-positive row id leaves rowid at -1, so nothing changes below.
                int iRowID = Convert.ToInt32(GalronoConnection.Instance.GetMbxVariable(DISCOVER_MBX, GLOBAL_ACTIVE_TABLE_ROWID));
                if (iRowID > 0)
                {
                    rowid = iRowID;
                }
            }

            if (rowid > 0 && CurrentRowId + 1 != rowid)
            {
                CurrentRowId = --rowid;
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Builds one ColumnLookup per MITable column, merging picklist, exclusivity, visibility,
        /// rule and map-style information for the editor.
        /// </summary>
        public List<ColumnLookup> GetColumnLookups()
        {
            List<ColumnLookup> returnLookups = new List<ColumnLookup>();

            var columNames = _miTable.Columns;

            foreach (MIColumn column in columNames)
            {
                bool isMapStyle = false;

                IList<DisplayableValueItem> picklist = new List<DisplayableValueItem>();
                MetadataRule lookupRule = _tableMetadata.GetLookupTableRule(column.ColumnName);
                // The exclusive rule's Value is cast to bool here and below, so it must be a
                // boolean when it is present.
                MetadataRule exclusiveRule = _tableMetadata.GetExclusiveRule(column.ColumnName);

                if (exclusiveRule != null && exclusiveRule.Value != null)
                {
                    bool isEditable = (bool)exclusiveRule.Value;
                }

                bool optionalRule = _tableMetadata.GetOptionalValue(column.ColumnName);

                if (lookupRule != null)
                {
                    string picklistName = (string)lookupRule.Value;
                    if (!string.IsNullOrEmpty(picklistName))
                    {
                        picklist = _picklistManager.GetStyles(picklistName);
                        // The "(None)" entry is put first, ahead of the picklist's own entries;
                        // columns without a lookup rule get an empty list.
                        picklist.Insert(0, new DisplayableValueItem("(None)"));
                    }
                }

                if (!string.IsNullOrEmpty(_mapStyle.MapStyleColumnName))
                {
                    if (string.CompareOrdinal(_mapStyle.MapStyleColumnName, column.ColumnName) == 0)
                    {
                        isMapStyle = true;
                    }
                }

                string columnAttributes = string.Empty;
                if (column.DataType == ColumnType.MI_COLTYPE_FLOAT)
                {
                    // Float columns carry width and decimals, such as "10,2" for a maximum length
                    // of 10 with 2 decimal places.
                    columnAttributes = $"{column.MaxLength},{column.DecimalPlaces}";
                }
                else if (column.DataType == ColumnType.MI_COLTYPE_LOGICAL)
                {
                    columnAttributes = $"StringFormat=F{column.DecimalPlaces}";
                }

                returnLookups.Add(new ColumnLookup
                {
                    Column = column,
                    Lookup = picklist,
                    LookupIsEditable = (exclusiveRule != null && exclusiveRule.Value != null && (bool)exclusiveRule.Value ? false : true),
                    IsMetadataDefined = _tableMetadata.FieldHasRulesDefined(column.ColumnName),
                    IsVisible = !_tableMetadata.FieldIsHidden(column.ColumnName),
                    IsMapStyle = isMapStyle,
                    ColumnAttributes = columnAttributes
                });
            }

            return returnLookups;
        }
        #endregion //Private Properties

        #region Private Fields
        /// <summary>
        /// Name of the MapBasic application that receives the selection, zoom and handler commands.
        /// </summary>
        private const string DISCOVER_MBX = "Discover.mbx";
        /// <summary>
        /// Discover.mbx global variable names read by SelectRecord to find the last selected table
        /// and its 1-based row.
        /// </summary>
        private const string GLOBAL_ACTIVE_TABLE = "lastSelectionTarget";

        /// <summary>
        /// Grid column holding each row's controller RowId.
        /// </summary>
        private const string ROW_ID = "RowID";
        private const string GLOBAL_ACTIVE_TABLE_ROWID = "lastSelectionTargetRowID";
        /// <summary>
        /// AllRowCount at load or at the last sync, raised by one for each row that AddRecord or
        /// AddMapRecords adds.
        /// </summary>
        int _allRowCount;
        MapStyle _mapStyle;
        public PicklistManager _picklistManager;
        TableMetadata _tableMetadata;
        Galrono.Core.MIController.MITable _miTable;
        internal DataTable _table;
        string _tableName;
        #endregion
        #region IDisposable Support
        /// <summary>
        /// Disposes only the grid DataTable, if it was created.
        /// </summary>
        public void Dispose()
        {
            if(_table !=null)
            {
                _table.Dispose();
            }
        }
        #endregion
    }
}
