using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Galrono;
using TableValidator.Data;
using TableValidator.General;
using TableValidator.Exceptions;
using TableValidator.Events;
using TableValidator.Properties;

namespace TableValidator.Data
{
	public class DataEntryValidation : IDataEntryValidation, IDisposable
	{
		#region Private Fields

		private const string DISCOVER_MBX = "Discover.mbx";
		private const string GLOBAL_DELETED_ROWS = "g_DELETED_ROWIDS";
		private const string GLOBAL_ACTIVE_TABLE = "lastSelectionTarget";
		private const string GLOBAL_ACTIVE_TABLE_ROWID = "lastSelectionTargetRowID";
		private const string GLOBAL_IS_SAME = "g_IS_UNPACKED_ROWS_SAME";
		private const string RM_FIND_UNPACKED_IDS = "FindUnpackedRowIds";
		private const string RM_CHECK_VISIBLE_ROWS = "CheckVisibleRows";
		private const string RM_CHECK_UNPACKED_IDS = "CheckUnpackedRowIds";
		private const string RM_SET_SELECTED_TABLE_ROW = "SetSelectedTableRow;";
		private const string RM_SET_SELECTION_POLLING = "SetTVSelHandler";
		private const string GLOBAL_ERROR_RETURN = "error";
		private const string CALCULATION_TEMP_TABLE = "_tempCalculationTable";
		private const int PRO_MAX_ARRAY_ELEMENTS = 32767; // Maximum elements in fixed size array is 2^15 - 1
		private const int PRO_ARRAY_ELEMENT_WARNING = 32700;  // WARN when Unpacked Row count reaches this number.  
		private const int PRO_MAX_CLAUSE_ELEMENTS = 254; // maximum number of things in optimisable OR clause
		private const int PRO_MAX_CHAR_COUNT = 32700; // Maximum Cell Length

		#endregion Private Fields

		#region Private Members

		private readonly string RowId = Settings.Default.RowId; // Expected to be there in the table
		private readonly string RowInError = Settings.Default.RowInError; // Our Table Validators column to show Row Error
		private List<int> _deletedRowIds;
		private List<DataColumn> userDefinedColumns;
		private bool warnOnRowCount = true;

		/// <summary>
		/// Deleted rows have to be stored in another datatable to allow change tracking of
		/// inserted rows.  Otherwise a new / existing saved row is incorrectly identified.
		/// </summary>
		private Dictionary<int, DataRow> deletedRows = new Dictionary<int, DataRow>();
		private Dictionary<string, ColumnType> colTypes = new Dictionary<string, ColumnType>();

		private TableMapStyle _tableMapStyle;

		private int _deletedRowCount;
		private string _activeTableName;
		private string _tabFilePath;
		private MIConnection _mapInfoConnect;
		private DataTable _mapInfoTable;
		private MetadataRulesCollection _metadataRules;
		private int initialDeletedCount;

		#endregion Private Members

		#region Public Properties
		/// <summary>
		/// Gets the map style.
		/// </summary>
		/// <value>The map style.</value>
		public TableMapStyle TableMapStyle { get { return _tableMapStyle; } }

		/// <summary>
		/// Gets or sets the deleted row ids.
		/// </summary>
		private List<int> DeletedRowIds
		{
			get
			{
				// Any get when contents are changed and DeletedRowIds is reset to null - re-populate it!
				if (_deletedRowIds == null)
				{
					// The list is rebuilt on first read after being reset to null, so any code
					// that nulls it causes a fresh macro query.
					_deletedRowIds = GetUnpackedRowIds(DeletedRowCount);
				}
				return _deletedRowIds;
			}
			set
			{
				_deletedRowIds = value;
			}
		}

		private int DeletedRowCount
		{
			get
			{
				// If any change is commited to the table in pro - we need to refresh the deleted row count.
				_deletedRowCount = GetUnpackedRowCount();
				return _deletedRowCount;
			}
		}

		#endregion

		#region Constructor

		public DataEntryValidation(string tabFilePath)
		{
			_tabFilePath = tabFilePath;

			_mapInfoConnect = new MIConnection(/*useText*/true, /*useRaw*/true);
			_activeTableName = _mapInfoConnect.GetTablePathTableName(_tabFilePath);

			_mapInfoTable = new DataTable();
			_metadataRules = new MetadataRulesCollection();
		}

		public string ActiveTableName { get { return _activeTableName; } }

		public DataTable MapInfoTable { get { return _mapInfoTable; } }

		public MetadataRulesCollection Rules { get { return _metadataRules; } }



		private void UserDefinedColumns()
		{
			userDefinedColumns = new List<DataColumn>();

			DataColumn RowIdColumn = new DataColumn(RowId, typeof(Int32));
			DataColumn RowInErrorColumn = new DataColumn(RowInError, typeof(Boolean));
			RowInErrorColumn.DefaultValue = false;

			userDefinedColumns.Add(RowIdColumn);
			userDefinedColumns.Add(RowInErrorColumn);
		}

		/// <summary>
		/// Determines if the specified column name represents a user defined column.
		/// User defined columns are those created by this program, and are not from
		/// the table being edited.
		/// </summary>
		/// <param name="columnName">Column name to check.</param>
		/// <returns><c>true</c> if the column name is a user defined column name; otherwise, <c>false</c>.</returns>
		public bool IsUserDefinedColumn(string columnName)
		{
			// Ordinal, case-sensitive match on the column name.
			return userDefinedColumns.Where(udc => (string.Compare(udc.ColumnName, columnName) == 0)).Any();
		}

		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Gets the table file data.
		/// </summary>
		/// <returns>The table from 'TableFilePath'</returns>
		public DataTable GetTabFileData()
		{
			// dispose of it, it's been before
			if (_mapInfoTable != null)
			{
				_mapInfoTable.Dispose();
			}

			warnOnRowCount = true;
			deletedRows.Clear();
			_deletedRowIds = null;
			colTypes.Clear();

			UserDefinedColumns();

			// table type and connectivity will know what to and which to map info to fetch the actual data.
			if (_mapInfoConnect.IsNativeTable(_tabFilePath))
			{
				_mapInfoTable = Galrono.MapInfoTable.ReadAll(_tabFilePath, null);
			}
			else
			{
				_mapInfoTable = _mapInfoConnect.CreateDataTableBasedOnTable(_activeTableName);
				_mapInfoConnect.GetTable(_activeTableName, _mapInfoTable);
			}
			// Add user defined columns.
			try
			{
				// These columns are appended after the table's own columns so that the table
				// columns keep the GIS field order UpdateRow relies on.
				_mapInfoTable.Columns.Add(userDefinedColumns[0]); //Row ID
				_mapInfoTable.Columns.Add(userDefinedColumns[1]); //Row in error
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}



			if (_mapInfoTable != null)
			{
				// Initial count of deleted rows (plus our baseline id) so we don't propose to create rows we don't need
				initialDeletedCount = DeletedRowIds.Count;

				ParseMetadataRules(_tabFilePath);

				if (_mapInfoTable.Rows.Count > 0)
				{
					if (_mapInfoTable.Rows.Count > Settings.Default.RowCountWarning)
					{
						// The row count warning is only raised on load.
						RaiseRowWarning(string.Format(Resources.RowCountWarning, Settings.Default.RowCountWarning));
					}
					// Just dump everything int he row id column. This column
					// can not be entered by the user.
					SetUpRowId();
				}

				// So we can use the find method to update the MapObject
				_mapInfoTable.PrimaryKey = new DataColumn[] { _mapInfoTable.Columns[RowId] };
				_tableMapStyle = new TableMapStyle(_activeTableName, _mapInfoConnect, _metadataRules);
			}

			// The user hasn't "changed" these vanilla columns yet.
			UpdateMapInfoTableState();

			return _mapInfoTable;
		}

		public bool RefreshServerData()
		{
			return _mapInfoConnect.DoRaw(string.Format("Server Refresh {0}", ActiveTableName));
		}

		/// <summary>
		/// Gets the discover code.
		/// </summary>
		/// <param name="styleName">Name of the style.</param>
		/// <param name="discoverCode">The discover code.</param>
		/// <returns></returns>
		public bool GetDiscoverCode(string styleName, out int discoverCode)
		{
			return _tableMapStyle.GetDiscoverCode(styleName, out discoverCode);
		}

		/// <summary>
		/// Sets up the row id.
		/// </summary>
		private void SetUpRowId()
		{
			// Row ids are numbered from 1 and skip every id the desktop GIS still holds as a
			// deleted row, so each grid row carries the same id the GIS uses. For example, with
			// deleted ids {2, 3}, three rows get ids 1, 4 and 5.
			Int32 key = 1;

			foreach (DataRow row in _mapInfoTable.Rows)
			{
				while (DeletedRowIds.Contains(key))
				{
					key++;
				}
				row[RowId] = key;
				key++;
			}
		}

		public void ReOpenTable()
		{
			_mapInfoConnect.OpenTable(_tabFilePath);
		}

		/// <summary>
		/// Rows have been added by pro, but NOT to MapInfoTable
		/// </summary>
		/// <returns></returns>
		public bool RowCountChanged()
		{
			// Grid rows plus deleted rows at load should equal the GIS row count. For example, 8
			// grid rows + 2 deleted = 10; a GIS count of 11 means one row was added outside the
			// grid.
			int tableRowCount = _mapInfoTable.Rows.Count + initialDeletedCount;
			int proRowCount = _mapInfoConnect.GetTableRowCount(_activeTableName);
			bool result = false;

			if (tableRowCount < proRowCount)
			{
				result = true;
			}

			return result;
		}


		/// <summary>
		/// Visibles the changed.
		/// </summary>
		/// <param name="rowIds">The row ids.</param>
		/// <returns></returns>
		public bool VisibleChanged(List<int> rowIds)
		{
			StringBuilder builder = new StringBuilder();
			bool firstTime = true;

			foreach (int rowid in rowIds)
			{
				if (!firstTime)
				{
					builder.Append(",");
				}
				else
				{
					firstTime = false;
				}
				builder.Append(rowid.ToString());
			}

			return GetVisibleChanged(builder.ToString());
		}

		/// <summary>
		/// Synchronizes the TAB file data.
		/// </summary>
		/// <exception cref="InconsistentStateException">The table is not open.</exception>
		/// <exception cref="DSPSException">The table can not be synchronised.</exception>
		public void SynchroniseTable()
		{
			if (!(_mapInfoConnect.GetTableOpen(_activeTableName)))
				throw new InconsistentStateException("Table is not open in Pro");

			/// after performing checks it may be proven that the operation is 
			/// safe, but has caused us to lose track and we should recreate our warning pop up.
			var visibleOrSelected = false;

			// Rows have been deleted somehow :(
			int tableRowCount = _mapInfoTable.Rows.Count + initialDeletedCount;
			int proRowCount = _mapInfoConnect.GetTableRowCount(_activeTableName);

			// More local rows than the GIS holds means rows disappeared at the GIS level. They are
			// reconciled here before the deleted-row comparison below.
			if (tableRowCount > proRowCount)
			{
				int maxId;
				try
				{
					// Compute can throw here; when it does, maxId falls back to 0 and the deleted
					// ids alone decide maxKnownId.
					maxId = Convert.ToInt32(_mapInfoTable.Compute(string.Format("max({0})", RowId), string.Empty));
				}
				catch
				{
					// if we are in here, is because we are using Pro > 12.5, and because
					// Pro Indexes Row ID's it does not allow normal indexing to occur, therefore
					// we need to recalibrate due to subversion via Pro.
					maxId = 0;
				}
				int maxKnownId = maxId;
				int maxDeletedRowId = (DeletedRowIds != null && DeletedRowIds.Count > 0) ? DeletedRowIds.Max() : 0;

				if (maxDeletedRowId > maxId)
				{
					maxKnownId = maxDeletedRowId;
				}

				// Supposedly these rows are deleted. But by whom?? We are the only thing deleting?
				var deletedRowIds = DeletedRowIds;   // deleted rows known to TV
				var unpackedRowIds = GetUnpackedRowIds(DeletedRowCount); // deleted rows in table
				var cleanRowIds = deletedRowIds.Except(unpackedRowIds).OrderByDescending(e => e).ToList(); // deleted rows known to user, descending.
				bool cleantoRemove = true; // remove Table Validator supplementary rows if True

				// The local rows can be dropped only when the tracked-but-not-unpacked ids are the
				// contiguous top ids directly above the largest known id. For example, with
				// maxDeletedRowId 12 and clean ids 12 and 11, maxKnownId starts at 13; 13-12 = 1
				// and 12-11 = 1, so the rows are removable. A gap leaves cleantoRemove false and
				// the sync throws.
				if (maxDeletedRowId > maxId)
				{
					maxKnownId += 1;
					foreach (var deletedId in cleanRowIds)
					{
						cleantoRemove &= ((maxKnownId) - deletedId) == 1;
						maxKnownId--;
					}
	
					if (cleantoRemove)
					{
						FindAndRemoveRows(cleanRowIds.ToList());
					}
				}
				else if (cleanRowIds != null && cleanRowIds.Count >0 )
				{
					cleantoRemove = false;
				}
				else
				{
					List<int> deletedRows = new List<int>();
					// Rows at grid index proRowCount - initialDeletedCount and above are the
					// surplus. For example, with 10 GIS rows, 2 of them deleted at load and 9 grid
					// rows, index 8 is removed.
					for (int i = proRowCount - initialDeletedCount;
						i < _mapInfoTable.Rows.Count; i++)
					{
						deletedRows.Add(Convert.ToInt32(_mapInfoTable.Rows[i][RowId].ToString()));
					}

					FindAndRemoveRows(deletedRows.ToList());
				}


				if (!cleantoRemove)
				{
					// oh no! we don't know what it is. Easiest thing to do is freak out and throw context away.
					throw new DSPSException("Table has been packed between syncs");
				}
				else
				{
					tableRowCount = _mapInfoTable.Rows.Count + initialDeletedCount;
				}
			}

			int deletedRowCount = DeletedRowCount;

			// The GIS reporting fewer deleted rows than at load means the table was packed, so
			// local ids no longer line up.
			if (deletedRowCount < this.initialDeletedCount)
			{
				throw new DSPSException();
			}

			// Deleted rows counted by the GIS but not yet in DeletedRowIds. A nonzero value means
			// deletions or restores happened outside this class.
			int unknownDeletedCount = deletedRowCount - DeletedRowIds.Count;

			if (unknownDeletedCount == 0)
			{
				// Even when the counts agree, the GIS may have swapped which ids are deleted. The
				// macro reports whether the set is unchanged.
				var rowIdsSame = CheckUnpackedRowIds();
				if (!rowIdsSame)
				{
					visibleOrSelected = true;
				}
			}

			if (unknownDeletedCount != 0 || visibleOrSelected)
			{
				// hey! the count changed! its fine - record the new ones and sync
				var curList = DeletedRowIds;
				// This must run before the Except calls below, because curList keeps the previous
				// set while DeletedRowIds now holds the fresh one.
				DeletedRowIds = GetUnpackedRowIds(deletedRowCount);  // new deleted rows
				// Ids that were deleted before but are no longer unpacked have been restored in
				// the GIS, so their local rows are undeleted.
				var foundAtProLevel = curList.Except(DeletedRowIds);
				
				try
				{
					foreach (int i in foundAtProLevel)
					{
						UnDeleteRow(i);
					}
				}
				catch (DSPSException ex)
				{
					throw ex;
				}

				var newRowIds = DeletedRowIds.Except(curList);
				FindAndDeleteRows(newRowIds.ToList());
			}

			tableRowCount = _mapInfoTable.Rows.Count + initialDeletedCount;
			// Same same
			var disparity = proRowCount - deletedRowCount;
			var ourDisparity = tableRowCount - DeletedRowIds.Count;
			int difference = disparity - ourDisparity;

			if (difference == 0)
			{
				// cool!
				return;
			}
			else if (difference > 0)
			{
				// yikes. we'll have to add some
				for (int i = 0; i < difference; i++)
				{
					CreateNewRow(false, deletedRowCount);
				}

				return;
			}
			else
			{
				// We have more rows than the pro level...?	
				// This should be an impossible case.
				throw new DSPSException();
			}
		}

		private string GetRowIdFilter(List<int> rowIds)
		{
			// With ids 3, 7 and 9 this gives "<row id column> in (3,7,9)". With no ids it gives an
			// empty filter.
			if (rowIds == null || rowIds.Count() == 0)
				return string.Empty;

			StringBuilder clause = new StringBuilder();
			clause.Append("(");
			var identEnum = rowIds.GetEnumerator();

			identEnum.MoveNext(); // ignore the first one becuase we append a loop
			clause.Append(identEnum.Current);

			while (identEnum.MoveNext())
			{
				clause.Append(",");
				clause.Append(identEnum.Current);
			}
			clause.Append(")");

			return string.Format("{0} in {1}", RowId, clause.ToString());
		}

		/// <summary>
		/// Finds and deletes the rows.
		/// </summary>
		/// <param name="rowIds">The row ids.</param>
		private void FindAndDeleteRows(List<int> rowIds)
		{
			if (rowIds == null || rowIds.Count() == 0)
				return;

			List<DataRow> rows = new List<DataRow>();

			foreach (int rowId in rowIds)
			{
				DataRow match = _mapInfoTable.Rows.Find(rowId);
				if (match != null)
				{
					rows.Add(match);
				}
			}

			// Proxy rows are added only for the entries past the number of rows found, and only
			// when the id is not already tracked. They give the GIS-side deletion a local row to
			// hold the deleted state.
			for (int id = rows.Count(); id < rowIds.Count(); id++)
			{
				if (!deletedRows.ContainsKey(rowIds[id]))
				{
					DataRow proxy = _mapInfoTable.NewRow();
					proxy[RowId] = rowIds[id];
					_mapInfoTable.Rows.Add(proxy);
					rows.Add(proxy);
				}
			}

			foreach (DataRow row in rows)
			{
				// The row is accepted before Delete so that a row still in the Added state ends up
				// Deleted rather than Detached, and can later be restored with RejectChanges in
				// UnDeleteRow.
				row.AcceptChanges();
				// Adding to the dictionary throws if the id is already tracked. Every id passed
				// here must be new to deletedRows.
				deletedRows.Add(Convert.ToInt32(row[RowId]), row);
				row.Delete();
			}
		}

		public void UpdateRow(int rowID)
		{
			UpdateRow(rowID, true);
		}

		/// <summary>
		/// Updates the specified row identifier.
		/// </summary>
		/// <param name="rowID">The row identifier.</param>
		private void UpdateRow(int rowID, bool validate)
		{
			/// No need for 1-indexing.
			if (_mapInfoConnect.SetTableCurrentRec(ActiveTableName, rowID - 1))
			{
				// Get all values while the record is selected - this array includes the row ID at end of array.
				string[] values = _mapInfoConnect.GetTableFieldValueArray(ActiveTableName, true);

				// Enter the new data into the PRO table.
				DataRow row = _mapInfoTable.Rows.Find(rowID);

				// Value index i is used as the grid column ordinal. This relies on the table's own
				// columns coming first, with the two user-defined columns appended after them.
				for (int i = 0; i < values.Count(); i++)
				{
					Type pcolType = _mapInfoTable.Columns[i].DataType;
					GetColumnType(_activeTableName, _mapInfoTable.Columns[i].ColumnName);
					object value = null;
					bool isDirty = true;

					if (string.IsNullOrEmpty(values[i]))
					{
						// Empty text becomes an empty string for string columns and DBNull for
						// every other type.
						value = (pcolType.Equals(typeof(string))) ? string.Empty as object : DBNull.Value;
					}
					else if (pcolType.Equals(typeof(DateTime)))
					{
						DateTime newValue;

						if (DateTime.TryParse(values[i], out newValue))
						{
							ColumnType maptype = GetColumnType(_activeTableName, _mapInfoTable.Columns[i].ColumnName);
							if (!(row[i] is DBNull))
							{
								DateTime rowValue = (DateTime)row[i];
								switch (maptype)
								{
									case ColumnType.Date:
										// DATE columns compare only the date part and TIME columns
										// only the time of day, so reparsed values that differ in
										// the unused part are not treated as edits.
										isDirty = !rowValue.Date.Equals(newValue.Date);
										break;
									case ColumnType.DateTime:
										isDirty = !rowValue.Equals(newValue);
										break;
									case ColumnType.Time:
										isDirty = !rowValue.TimeOfDay.Equals(newValue.TimeOfDay);
										break;
									default:
										isDirty = false;
										break;
								}
							}

							if (isDirty)
							{
								value = newValue;
							}
						}
						else
						{
							// Text that does not parse as a date leaves the cell untouched.
							isDirty = false;
						}
					}
					else if (pcolType.Equals(typeof(bool)))
					{
						// Only the exact text "T" reads as true; any other non-empty text is
						// false.
						value = values[i].Equals("T");
					}
					else
					{
						try
						{
							value = Convert.ChangeType(values[i], pcolType);
						}
						catch (Exception)
						{
							isDirty = false;
						}
					}

					if (isDirty && (!value.Equals(row[i])))
					{
						// Gleefully update without triggering events because the DataRow is now in a state of inconsistency
						row[i] = value;

						if (validate)
						{
							// Invoke map updates pass the whole datarow - NOT JUST THE ROWID
							UpdateMapObjectForCell(rowID, i);
							ApplyValidationRulesCell(rowID, i);
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds and removes the rows.
		/// </summary>
		/// <param name="rowIds">The row ids.</param>
		private void FindAndRemoveRows(List<int> rowIds)
		{
			if (rowIds == null || rowIds.Count() == 0)
				return;

			List<DataRow> rows = new List<DataRow>();

			foreach (int rowId in rowIds)
			{
				DataRow match = _mapInfoTable.Rows.Find(rowId);
				if (match != null)
				{
					rows.Add(match);
				}
			}
			
			for (int count = 0; count < rowIds.Count(); count++)
			{
				if (deletedRows.ContainsKey(rowIds[count]))
				{
					try
					{
						// Removing the tracked row takes it out of the grid; any failure is only
						// logged and the loop goes on.
						_mapInfoTable.Rows.Remove(deletedRows[rowIds[count]]);
						deletedRows.Remove(rowIds[count]);
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex.ToString());
					}
				}
				// Dont need it since we found the row and deleted it.
				DeletedRowIds.Remove(rowIds[count]);
			}


			foreach(DataRow row in rows )
			{
				_mapInfoTable.Rows.Remove(row);
			}
		}

		/// <summary>
		/// Undeletes the row.
		/// </summary>
		/// <param name="rowId">The row id.</param>
		/// <exception cref="DSPSException">Attempt to restore a non existent row</exception>
		private void UnDeleteRow(int rowId)
		{
			// Only rows tracked in deletedRows can be restored; any other id throws.
			if (!deletedRows.ContainsKey(rowId))
			{
				// Should never happen... but just in case for an easy bug fix
				throw new DSPSException("Trying to restore non-existent row");
			}

			// RejectChanges returns the accepted row to Unchanged with its values before the
			// delete.
			deletedRows[rowId].RejectChanges();
			deletedRows.Remove(rowId);
		}

		/// <summary>
		/// Finds and deletes the row.
		/// </summary>
		/// <param name="rowId">The row id.</param>
		private void FindAndDeleteRow(int rowId)
		{
			FindAndDeleteRows(new List<int> { rowId });
		}


		/// <summary>
		/// Creates a new row.
		/// </summary>
		public void CreateNewRow()
		{
			CreateNewRow(true, DeletedRowCount);
		}

		/// <summary>
		/// Creates a new row.
		/// </summary>
		/// <param name="createInPro">if set to <c>true</c> [create in pro].</param>
		public void CreateNewRow(bool createInPro, int deletedRowCount)
		{
			try
			{
				Dictionary<string, string> fieldValues = new Dictionary<string, string>();
				DataRow newRow = _mapInfoTable.NewRow();
				bool styleIsStructural = false;

				/// This will add new rows correctly if there are no deleted rows.
				/// Disaster when we have deleted rows. Hence nature of MapInfo colum
				/// structure, DataRow.Row["RowID"] != Table.Row[ActiveTableName].RowID
				/// unless of course, that particular table has never had or currently
				/// does not have any deleted rows.
				bool notDeleted = _mapInfoTable.AsEnumerable().Where(e => (e.RowState != DataRowState.Deleted)).Any();


				int maxId = notDeleted
					? Convert.ToInt32(_mapInfoTable.Compute(string.Format("max({0})", RowId), string.Empty))
					: 0;

				// Temporary row ID
				int nextRowID = -1;

				// This does NOT create a new row YET
				newRow[RowId] = nextRowID;

				// We only know what the largest row id is in Pro, we have to add something to it.
				_mapInfoTable.Rows.Add(newRow);

				if (!createInPro)
				{
					// if the deleted row has become a physical row.
					// mark it as not deleted and move to the next non physical and non deleted.
					// this set also uses mi local values that are current.
					
					int candidateRowId = maxId; 

					// More deleted rows than currently cached means the cached list is stale, so
					// it is refreshed before the skip loop below.
					if (deletedRowCount > DeletedRowIds.Count)
					{
						DeletedRowIds = GetUnpackedRowIds(deletedRowCount);
					}

					candidateRowId += 1; // one past the largest row id.

					// compare the upper boundaries and skip if a
					// conflict
					while (DeletedRowIds.Contains(candidateRowId))
					{
						candidateRowId += 1;
					}

					nextRowID = candidateRowId;
					
					// The new row was added last, so the last index addresses it.
					_mapInfoTable.Rows[_mapInfoTable.Rows.Count -1][RowId] = nextRowID;
						
					// The GIS row already exists in this path, so its current values are pulled
					// into the grid without validation or map updates.
					UpdateRow(nextRowID, false);
				}

				// We need a row to compare to previous row functions and 
				// default values.
				DataRow lastKnownRow = GetLargestKnownRow(maxId);

				foreach (DataColumn col in _mapInfoTable.Columns)
				{
					// we do not need to do anything with Row id or row in error as this should be null anyway.
					if (!IsUserDefinedColumn(col.ColumnName))
					{
						// Only the first default-value or increment rule for a column is applied,
						// so a column never gets both.
						MetadataRule increment = _metadataRules[col.ColumnName]
							.Where(
								r =>
									(string.Compare(r.RuleName, Settings.Default.MetadataRuleDefaultValue) == 0)
									||
									(string.Compare(r.RuleName, Settings.Default.MetadataRuleIncrement) == 0)
							)
							.FirstOrDefault();

						// sets up the styling columns that we will need in another pass since we need them to
						// validate discover code.
						if (increment != null)
						{
							if (increment.RuleName == Settings.Default.MetadataRuleDefaultValue)
							{
								if (col.DataType == typeof(DateTime))
								{
									DateTime date = Convert.ToDateTime(increment.Value);
									newRow[col] = date;
									string fieldValue = string.Empty;

									switch (ColumnTypeHelper.GetMapInfoTableColumnType(_activeTableName, col.ColumnName))
									{
										case ColumnType.Date:
											// Each date kind is converted to its own GIS number
											// format. Any other column type adds no field value,
											// so the GIS default is kept.
											fieldValue = MIConnection.ToMapInfoDateNumber(date);
											break;
										case ColumnType.DateTime:
											fieldValue = MIConnection.ToMapInfoDateTimeNumber(date);
											break;
										case ColumnType.Time:
											fieldValue = MIConnection.ToMapInfoTimeNumber(date);
											break;
									}
									
									if (!string.IsNullOrEmpty(fieldValue))
									{
										fieldValues.Add(col.ColumnName, fieldValue);
									}
								}
								else
								{
									if (col.DataType == typeof(string))
									{
										string value = Convert.ToString(increment.Value);
										newRow[col] = value;
									}
									else if (col.DataType == typeof(int))
									{
										newRow[col] = Convert.ToInt32(increment.Value);
									}
									else if (col.DataType == typeof(Int16))
									{
										newRow[col] = Convert.ToInt16(increment.Value);
									}
									else if (col.DataType == typeof(double))
									{
										newRow[col] = Convert.ToDouble(increment.Value);
									}
									else if (col.DataType == typeof(bool))
									{
										newRow[col] = Convert.ToBoolean(increment.Value);
									}
									else if (col.DataType == typeof(decimal))
									{
										newRow[col] = Convert.ToDecimal(increment.Value);
									}

									// The US culture keeps decimal separators as points whatever
									// the machine's locale is.
									fieldValues.Add(col.ColumnName, Convert.ToString(increment.Value, MIConnection.US_CULTURE));
								}
							}
							else if (increment.RuleName == Settings.Default.MetadataRuleIncrement)
							{
								if (col.DataType == typeof(string))
								{
									int number = Convert.ToInt32(increment.Value);

									if (lastKnownRow != null && !DBNull.Value.Equals(lastKnownRow[col]))
									{
										// The new text is set only if it fits the column's
										// MaxLength. Otherwise the cell keeps its current value.
										string alphaNum = AlphaNumericIncrement.GetAlphaNumericToken(lastKnownRow[col].ToString(), number);

										if (alphaNum.Length <= col.MaxLength)
										{
											newRow[col] = alphaNum;
										}
									}
								}
								else if (col.DataType == typeof(int))
								{
									var incrementBy = Convert.ToInt32(increment.Value);

									if (lastKnownRow != null && !DBNull.Value.Equals(lastKnownRow[col]))
									{
										// The sum is computed in 64 bits so it cannot wrap. A
										// result outside the Int32 range becomes 0, for example
										// 2147483647 + 1 gives 0, and is caught later by
										// validation.
										long preCheck = Convert.ToInt64(lastKnownRow[col]) + incrementBy;

										// pos as unsigned =  2x the amt of bits, and pro doenst use unsigned. overflow  = -ve
										// therefore we check for overflow and replace with 0 - it will be validated when user attempts to save.
										if (preCheck < int.MinValue || preCheck > int.MaxValue)
										{
											preCheck = 0;
										}

										newRow[col] = Convert.ToInt32(preCheck);
									}
									else
									{
										// Without a previous value, the first row starts at the
										// increment itself.
										newRow[col] = incrementBy;
									}
								}
								else if (col.DataType == typeof(Int16))
								{
									var incrementBy = Convert.ToInt16(increment.Value);

									if (lastKnownRow != null && !DBNull.Value.Equals(lastKnownRow[col]))
									{
										// The Int16 sum is widened to int before the range check.
										// For example, 32767 + 1 = 32768 gives 0.
										int preCheck = Convert.ToInt32(Convert.ToInt16(lastKnownRow[col]) + incrementBy);

										// overflow check
										if (preCheck < Int16.MinValue || preCheck > Int16.MaxValue)
										{
											preCheck = 0;
										}
										newRow[col] = Convert.ToInt16(preCheck);
									}
									else
									{
										newRow[col] = incrementBy;
									}
								}
								else if (col.DataType == typeof(double))
								{
									double incrementBy = Convert.ToDouble(increment.Value);

									if (lastKnownRow != null && !DBNull.Value.Equals(lastKnownRow[col]))
									{
										newRow[col] = Convert.ToDouble(lastKnownRow[col]) + incrementBy;
									}
									else
									{
										newRow[col] = incrementBy;
									}
								}
								else if (col.DataType == typeof(decimal))
								{
									var incrementBy = Convert.ToDecimal(increment.Value);

									if (lastKnownRow != null && !DBNull.Value.Equals(lastKnownRow[col]))
									{
										decimal preCheck = Convert.ToDecimal(lastKnownRow[col]) + incrementBy;

										// Check to see if we are overflowing
										if (preCheck < Decimal.MinValue || preCheck > Decimal.MaxValue)
										{
											preCheck = 0;
										}

										newRow[col] = preCheck;
									}
									else
									{
										newRow[col] = incrementBy;
									}
								}

								// The value is read back from the new row so the GIS insert gets
								// exactly what the grid shows.
								fieldValues.Add(col.ColumnName, Convert.ToString(newRow[col], MIConnection.US_CULTURE));
							}
						}
						else
						{
							string defaultValue = string.Empty;

							if (col.DataType == typeof(int)
								|| col.DataType == typeof(short)
								|| col.DataType == typeof(double))
							{
								// Numeric and logical columns without a rule get 0, 0.0 or F so
								// that the GIS insert carries a concrete value. Other types send
								// an empty string.
								if (DBNull.Value.Equals(newRow[col]))
								{
									newRow[col] = 0;
									defaultValue = "0";
								}
								else
								{
									defaultValue = Convert.ToString(newRow[col]);
								}
							}
							else if (col.DataType == typeof(decimal))
							{
								if (DBNull.Value.Equals(newRow[col]))
								{
									newRow[col] = 0;
									defaultValue = "0.0";
								}
								else
								{
									defaultValue = Convert.ToString(newRow[col]);
								}
							}
							else if (col.DataType == typeof(bool))
							{
								if (DBNull.Value.Equals(newRow[col]))
								{
									newRow[col] = false;
									defaultValue = "F";
								}
								else
								{
									defaultValue = Convert.ToString(newRow[col]);
								}
							}

							fieldValues.Add(col.ColumnName, defaultValue);
						}
					}
				}


				// Create a new row in our table as well as with Mapinfo pro table.
				if (createInPro)
				{
					// Synchronize NEW ROW ADDITION with PRO now, so that we can have REAL row ids instead of silly
					// -1 then a sync issue at the first sync because we have "added" the row as -1 then removed it 
					// as -1.

					// New Row ID is real from pro
					string rowId = InsertRecordMiProTable(fieldValues);

					// Without a returned row id, the grid row cannot be tied to the GIS record, so
					// creation stops here with the -1 row still in the grid.
					if (string.IsNullOrEmpty(rowId))
					{
						throw new Exception(
							string.Format(TableValidator.Properties.Resources.UnableToRetrieveRowId,
								_activeTableName));
					}
					nextRowID = Convert.ToInt32(rowId);
					_mapInfoTable.Rows[_mapInfoTable.Rows.Count -1][RowId] = nextRowID;
				}
				
				// Function rules run after the real id is known, because the centroid lookup
				// addresses the GIS record by id - 1.
				RunMiProFunctionsRulesForRow(newRow, lastKnownRow, nextRowID);

				// NOTE: This always checks a pair wise dependancy - dip / dip direction. If you suply the map style 
				// name to dip / dip direction - you will be silently punished.
				// This is no different from the current behavior of table validator
				if (_tableMapStyle.MapStyleRuleValid && _tableMapStyle.IsStructural)
				{
					// From here on, deletedRowCount holds the discover code returned for the
					// style.
					if (_tableMapStyle.GetDiscoverCode(Convert.ToString(newRow[_tableMapStyle.MapStyleColumnName]), out deletedRowCount))
					{
						newRow[_tableMapStyle.DiscoverCodeColumnName] = deletedRowCount;
						styleIsStructural = true;
					}

					if (_tableMapStyle.NullDip(Convert.ToString(newRow[_tableMapStyle.MapStyleColumnName])))
					{
						// -99 is the dip marker for styles that take no dip. Validation exempts it
						// from the 0 to 90 range.
						newRow[_tableMapStyle.DipColumnName] = -99;
					}					
				}

				// Every column is written back. User-defined columns return null from
				// GetValueForUpdate and are skipped.
				for (int i = 0; i < _mapInfoTable.Columns.Count; i++)
				{
					UpdateRecordMiProTable(nextRowID, i);
				}

				// Update the map table with the new row.
				// Try to avoid updating map objects directly because this starts
				// the re-validation process all over again and checks discover.mbx
				// !!! Order of re-validation is as yet unspecified.
				// We can not rely on 'previous row' rules.
				if (_tableMapStyle.MapStyleRuleValid)
				{
					// Structural styles need dip, dip direction and discover code; otherwise only
					// the style name is sent.
					if (styleIsStructural)
					{
						_tableMapStyle.UpdateMapObjectStyle(nextRowID,
							Convert.ToString(newRow[_tableMapStyle.MapStyleColumnName]),
							Convert.ToDouble(newRow[_tableMapStyle.DipColumnName]),
							Convert.ToDouble(newRow[_tableMapStyle.DipDirectionColumnName]),
							Convert.ToInt32(newRow[_tableMapStyle.DiscoverCodeColumnName]));
					}
					else // just contains a name.
					{
						_tableMapStyle.UpdateMapObjectStyle(nextRowID,
							Convert.ToString(newRow[_tableMapStyle.MapStyleColumnName]));
					}
				}

				// Validation runs last, so it sees the defaults, increments, function values and
				// the style-driven dip.
				ApplyValidationRulesRow(nextRowID);
			}
			catch (Exception)
			{
				// Don't clean up after ourselves. throw it out.
				throw;
			}
		}


		private DataRow GetLargestKnownRow(int rowId)
		{
			DataRow lastKnownRow = null;
			if (_mapInfoTable.Rows.Count > 0)
			{
				// This can match a deleted row as well as a live one.
				DataRow[] lastKnownRows = _mapInfoTable.Select(string.Format("{0}={1}", RowId, rowId));

				if (lastKnownRows.Count() > 0)
				{
					lastKnownRow = lastKnownRows[0];
				}
			}

			return lastKnownRow;
		}


		private void RunMiProFunctionsRulesForRow(DataRow newRow, DataRow previousRow, int mapInfoRowID)
		{
			bool workingCentroid = false;
			double centX = 0, centY = 0;
			string function = string.Empty;

			// call with current date / time, yyyymmdd / or current date time
			DateTime now = DateTime.Now;

			foreach (DataColumn col in _mapInfoTable.Columns)
			{
				if (!IsUserDefinedColumn(col.ColumnName))
				{
					var functionRule = _metadataRules[col.ColumnName]
						.Where(
							r =>
								(string.Compare(r.RuleName, Settings.Default.MetadataRuleFunction) == 0))
							.FirstOrDefault();

					if (functionRule != null)
					{
						function = functionRule.Value.ToString();

						if ((string.Compare(function, Convert.ToString(MiProFunction.FunctionName.MapX)) == 0)
							|| (string.Compare(function, Convert.ToString(MiProFunction.FunctionName.MapY)) == 0))
						{
							// The GIS record index is zero-based. When no centroid is found, the
							// MapX and MapY columns keep their earlier values.
							workingCentroid = _mapInfoConnect.GetCenterObjectLocation(true, true, true, _activeTableName,
								mapInfoRowID - 1, ref centX, ref centY);

							if (workingCentroid)
							{
								if (string.Compare(function, Convert.ToString(MiProFunction.FunctionName.MapX)) == 0)
								{
									newRow[col] = centX;
								}
								else
								{
									newRow[col] = centY;
								}
							}
						}
						else if ((string.Compare(function, Convert.ToString(MiProFunction.FunctionName.CurrentDate)) == 0)
								|| (string.Compare(function, Convert.ToString(MiProFunction.FunctionName.CurrentDateTime)) == 0)
								|| (string.Compare(function, Convert.ToString(MiProFunction.FunctionName.CurrentTime)) == 0)
								)
						{
							newRow[col] = now;
						}
						else if ((string.Compare(function, Convert.ToString(MiProFunction.FunctionName.RepeatValue)) == 0)
								&& previousRow != null) // can't repeat from nowhere (because we didnt find right one)
						{
							newRow[col] = previousRow[col];
						}
					}
				}
			}
		}

		/// <summary>
		/// Batch delete. Splits to cope with the Optimal "OR" Limit, which is 254. 
		/// NOTE: there may be a "word length" limit (32766 char available for a table filter) 
		/// which is more than likely not going to be hit.
		/// </summary>
		/// <param name="rows"></param>
		public void BatchDeleteRows(List<int> rows)
		{
			if (rows != null && rows.Count > 0)
			{
				// Local deletions run from the highest id down. The GIS deletes below use the list
				// in its given order.
				var orderByRowId = rows.OrderByDescending(index => index);

				// do our data storage for each delete row.
				foreach (var row in orderByRowId)
				{
					// deleteInPro is false because the GIS rows are removed together by DeleteRows
					// below.
					DeleteRow(row, /*deleteInPro*/false);
				}
	
				// Deletes go in chunks of at most 254 ids, the optimisable OR clause limit. For
				// example, 600 ids make chunks of 254, 254 and 92.
				for (var lower = 0; (lower < rows.Count); lower += PRO_MAX_CLAUSE_ELEMENTS)
				{
					var interval = rows.Skip(lower).Take(PRO_MAX_CLAUSE_ELEMENTS).ToList();
					DeleteRows(interval);
				}
			}
		}

		/// <summary>
		/// Deletes the rows.
		/// </summary>
		/// <param name="rows">The rows to delete</param>
		private void DeleteRows(List<int> rows)
		{
			var filter = GetRowIdFilter(rows);
			_mapInfoConnect.DeleteTableRowsWhere(_activeTableName, filter);
		}

		/// <summary>
		/// Deletes the row.
		/// </summary>
		/// <param name="rowId">The row id.</param>
		public bool DeleteRow(int rowId, bool deleteInPro)
		{
			bool deleteIt = false;

			if (_mapInfoTable != null && _mapInfoTable.Rows.Count > 0)
			{
				// The id is quoted in the filter, so the comparison relies on the DataTable
				// expression converting it to the column type.
				DataRow[] delRows = _mapInfoTable.Select(String.Format("{0} = '{1}'", RowId, rowId));

				if (delRows != null && delRows.Length == 1)
				{
					// make sure we don't mark it as having changes - 
					// its no more part of the table than it ever was...
					delRows[0].AcceptChanges();
					deletedRows.Add(Convert.ToInt32(delRows[0][RowId]), delRows[0]);
					delRows[0].Delete();
					DeletedRowIds.Add(rowId);
					// This can throw SizeConstraintException after the row has already been
					// deleted locally.
					checkDeletedRowSize(DeletedRowIds.Count());
					if (deleteInPro)
					{
						// The GIS record index is zero-based.
						deleteIt = DeleteRecordMiProTable(rowId - 1);
					}
					else
					{
						deleteIt = true;
					}
				}
			}

			return deleteIt;
		}


		/// <summary>
		/// Gets the type of the table field.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <returns></returns>
		private ColumnType GetTableFieldType(string tableName, string columnName)
		{
			ColumnType field;
			// put col type against new row rather than iterate and find new row (alittle bit of cache)
			if (colTypes.ContainsKey(columnName))
			{
				field = colTypes[columnName];
			}
			else
			{
				field = _mapInfoConnect.GetTableFieldType(tableName, columnName);
			}

			return field;
		}

		/// <summary>
		/// Edits the record mi pro table.
		/// </summary>
		/// <param name="rowId">The row id.</param>
		/// <param name="colOrdinal">The col ordinal.</param>
		/// <returns></returns>
		public bool UpdateRecordMiProTable(int rowId, int colOrdinal)
		{
			Boolean isSet = false;
			// A null value means there is nothing to send (a user-defined column, no match or an
			// empty table), so no GIS call is made.
			string fieldValue = GetValueForUpdate(rowId, colOrdinal);

			if (fieldValue != null)
			{
				isSet = _mapInfoConnect.SetTableFieldValue(_activeTableName,
					_mapInfoTable.Columns[colOrdinal].ColumnName,
					string.Format(MIConnection.US_CULTURE, "\"{0}\"", fieldValue),
					rowId - 1);
			}

			return isSet;
		}

		/// <summary>
		/// Updates the map object for modified map styles.
		/// </summary>
		/// <param name="rowId">The row id.</param>
		/// <param name="colOrdinal">The col ordinal.</param>
		public void UpdateMapObjectForCell(int rowId, int colOrdinal)
		{
			if (_mapInfoTable != null && _mapInfoTable.Rows.Count > 0)
			{
				if (colOrdinal < 0 || colOrdinal >= _mapInfoTable.Columns.Count)
				{
					throw new IndexOutOfRangeException();
				}

				DataColumn col = _mapInfoTable.Columns[colOrdinal];
				DataRow[] rows = _mapInfoTable.Select(String.Format("{0} = '{1}'", RowId, rowId));

				if (!IsUserDefinedColumn(col.ColumnName) && rows != null && rows.Length == 1)
				{
					DataRow row = rows[0];

					if (_tableMapStyle.MapStyleRuleValid)
					{
						string mapStyleName = string.Empty;
						double dip, dipDirection;
						int discoverCode;
						bool updateDiscoverCode = false;
						bool updateDip = false;

						// Structural styles recompute the discover code from the style name
						// whenever dip, dip direction, style or discover code changes.
						if (_tableMapStyle.IsStructural)
						{
							// setup defaults or use current values
							if (col.ColumnName == _tableMapStyle.DipColumnName)
							{
								dip = Convert.ToDouble(row[col]);
								dipDirection = Convert.ToDouble(row[_tableMapStyle.DipDirectionColumnName]);
								mapStyleName = Convert.ToString(row[_tableMapStyle.MapStyleColumnName]);
							}
							else if (col.ColumnName == _tableMapStyle.DipDirectionColumnName)
							{
								dipDirection = Convert.ToDouble(row[col]);
								dip = Convert.ToDouble(row[_tableMapStyle.DipColumnName]);
								mapStyleName = Convert.ToString(row[_tableMapStyle.MapStyleColumnName]);
							}
							else if (col.ColumnName == _tableMapStyle.MapStyleColumnName)
							{
								mapStyleName = Convert.ToString(row[col]);
								dipDirection = Convert.ToDouble(row[_tableMapStyle.DipDirectionColumnName]);
								// Switching to a style that takes no dip forces -99. Switching
								// away from one while dip is -99 resets dip to 0. Otherwise the
								// current dip is kept.
								dip = 0;

								// override dip default value for certain likely null style vallues.
								if (_tableMapStyle.NullDip(mapStyleName))
								{
									updateDip = true;
									dip = -99;
								}
								else if (Convert.ToDouble(row[_tableMapStyle.DipColumnName]) == -99)
								{
									updateDip = true;
								}

								if (updateDip)
								{
									// The dip change is written to the GIS table at once, so the
									// map object update below and the saved record agree.
									row[_tableMapStyle.DipColumnName] = dip;
									_mapInfoConnect.SetTableFieldValue(_activeTableName,
										_mapInfoTable.Columns[_tableMapStyle.DipColumnName].ColumnName,
										string.Format(MIConnection.US_CULTURE, "\"{0}\"", dip), rowId - 1);
								}
								else
								{
									dip = Convert.ToDouble(row[_tableMapStyle.DipColumnName]);
								}
							}
							else if (col.ColumnName == _tableMapStyle.DiscoverCodeColumnName)
							{
								dipDirection = Convert.ToDouble(row[_tableMapStyle.DipDirectionColumnName]);
								dip = Convert.ToDouble(row[_tableMapStyle.DipColumnName]);
								mapStyleName = Convert.ToString(row[_tableMapStyle.MapStyleColumnName]);
								updateDiscoverCode = true;
							}
							else // ignore.
							{
								// Other columns do not affect the map style.
								return;
							}

							if (
								_tableMapStyle.GetDiscoverCode(mapStyleName,
									out discoverCode))
							{
								// make the changes.
								row[_tableMapStyle.DiscoverCodeColumnName] = discoverCode;

								// Update it in the TAB file
								if (updateDiscoverCode)
								{
									_mapInfoConnect.SetTableFieldValue(_activeTableName,
										_mapInfoTable.Columns[_tableMapStyle.DiscoverCodeColumnName].ColumnName,
										string.Format(MIConnection.US_CULTURE, "\"{0}\"", discoverCode), rowId - 1);
								}


								_tableMapStyle.UpdateMapObjectStyle(rowId, mapStyleName, dip, dipDirection,
									discoverCode);
							}

						}
							// no rules that define what to do map object wise, just update the style
						else if (col.ColumnName == _tableMapStyle.MapStyleColumnName)
						{
							_tableMapStyle.UpdateMapObjectStyle(rowId, Convert.ToString(row[col]));
						}
					}
				}
			}
		}


		/// <summary>
		/// token to be single quoted returned or null if there is no value to update / pass to pro
		/// </summary>
		/// <param name="rowId"></param>
		/// <param name="colOrdinal"></param>
		/// <returns></returns>
		public string GetValueForUpdate(int rowId, int colOrdinal)
		{
			string valueForUpdate = null;

			if (_mapInfoTable != null && _mapInfoTable.Rows.Count > 0)
			{
				if (colOrdinal < 0 || colOrdinal >= _mapInfoTable.Columns.Count)
				{
					throw new IndexOutOfRangeException();
				}

				DataColumn col = _mapInfoTable.Columns[colOrdinal];
				DataRow[] rows = _mapInfoTable.Select(String.Format("{0} = '{1}'", RowId, rowId));

				// Needs exactly one row with the id. Otherwise the result stays null.
				if (!IsUserDefinedColumn(col.ColumnName) && rows != null && rows.Length == 1)
				{
					DataRow row = rows[0];
					ColumnType colType = GetTableFieldType(_activeTableName, col.ColumnName);

					switch (colType)
					{
						case ColumnType.Char:
							// A null string cell becomes an empty string here and is replaced by
							// the default below.
							valueForUpdate = Convert.ToString(row[col]);
							break;
						case ColumnType.Date:
							if (!(row[col] is DBNull))
							{
								var mapInfoDate = MIConnection.ToMapInfoDateNumber((DateTime)row[col]);
								valueForUpdate = mapInfoDate;
							}
							break;
						case ColumnType.DateTime:
							if (!(row[col] is DBNull))
							{
								var mapInfoDateTime = MIConnection.ToMapInfoDateTimeNumber((DateTime)row[col]);
								valueForUpdate = mapInfoDateTime;
							}
							break;
						case ColumnType.Time:
							if (!(row[col] is DBNull))
							{
								var mapInfoTime = MIConnection.ToMapInfoTimeNumber((DateTime)row[col]);
								valueForUpdate = mapInfoTime;
							}
							break;
						case ColumnType.SmallInt:
							{
								short sValue;
								// Values are reparsed from text so that a cell holding an
								// out-of-range or malformed value yields null, and the column
								// default is used instead.
								if (short.TryParse(Convert.ToString(row[col]), out sValue))
								{
									valueForUpdate = sValue.ToString(MIConnection.US_CULTURE);
								}
							}
							break;
						case ColumnType.Integer:
							{
								int iValue;
								if (int.TryParse(Convert.ToString(row[col]), out iValue))
								{
									valueForUpdate = iValue.ToString(MIConnection.US_CULTURE);
								}
							}
							break;
						case ColumnType.Float:
							if (!(row[col] is DBNull))
							{
								double dValue;
								if (double.TryParse(Convert.ToString(row[col]), out dValue))
								{
									// "R" formatting keeps the full double precision when the text
									// is parsed back in the GIS.
									valueForUpdate = dValue.ToString("R", MIConnection.US_CULTURE);
								}
							}
							break;
						case ColumnType.Decimal:
							{
								decimal decValue;
								if (decimal.TryParse(Convert.ToString(row[col]), out decValue))
								{
									valueForUpdate = decValue.ToString(MIConnection.US_CULTURE);
								}
							}
							break;
						case ColumnType.Logical:
							{
								bool bValue;
								if (bool.TryParse(Convert.ToString(row[col]), out bValue))
								{
									// The GIS logical format is T or F.
									valueForUpdate = bValue ? "T" : "F";
								}
							}
							break;
					}

					// Null and empty values fall back to the type default, for example "0" for
					// numbers, "F" for logical, and "" for strings and dates.
					if (string.IsNullOrEmpty(valueForUpdate))
					{
						valueForUpdate = GetDefaultValueForField(colType);
					}

					// escape double quotes
					valueForUpdate = valueForUpdate.Replace("\"", "\"\"");
				}
			}
			return valueForUpdate;
		}

		private bool DeleteRecordMiProTable(int rowId)
		{
			return _mapInfoConnect.DeleteTableRow(_activeTableName, rowId);
		}

		/// <summary>
		/// Inserts the record into the pro table
		/// </summary>
		/// <param name="fieldValues"></param>
		/// <returns></returns>
		private string InsertRecordMiProTable(Dictionary<string, string> fieldValues)
		{
			string fieldsToInsert = string.Empty, newValues = string.Empty;
			bool inserted = false;
			string fetchLastCommand = string.Empty;
			string nextRowId = string.Empty;

			// With no field values, nothing is inserted and an empty id is returned, which
			// CreateNewRow treats as a failure.
			if (fieldValues.Keys.Count > 0)
			{
				fieldsToInsert = string.Join(",", fieldValues.Select(x =>
				{
					return string.Format("{0}", x.Key);
				}));

				newValues = string.Join(",", fieldValues.Select(x =>
				{
					// Each value is double-quoted with inner quotes doubled; the column names are
					// joined as given.
					return string.Format("\"{0}\"", (!string.IsNullOrEmpty(x.Value)) ? x.Value.Replace("\"", "\"\"") : x.Value);
				}));

				inserted = _mapInfoConnect.InsertTableFieldValue(_activeTableName, fieldsToInsert, newValues);

				// Fetch the row id that was just created.
				if (inserted)
				{
					// Fetching the last record positions the cursor on the new row so its RowId
					// can be read back.
					fetchLastCommand = string.Format(MIConnection.US_CULTURE, "Fetch last from {0}", _activeTableName);
					inserted = _mapInfoConnect.DoRaw(fetchLastCommand);
					if (inserted)
					{
						nextRowId = _mapInfoConnect.EvalRaw(string.Format("{0}.RowId", _activeTableName));
					}
				}
			}

			return nextRowId;
		}

		/// <summary>
		/// Gets the default value for field.
		/// </summary>
		/// <param name="col">The col.</param>
		/// <returns></returns>
		public string GetDefaultValueForField(ColumnType col)
		{
			string value = string.Empty;

			switch (col)
			{
				case ColumnType.Date:
				case ColumnType.DateTime:
				case ColumnType.Time:
				case ColumnType.Char:
					value = string.Empty;
					break;
				case ColumnType.Float:
				case ColumnType.SmallInt:
				case ColumnType.Integer:
					value = "0";
					break;
				case ColumnType.Decimal:
					value = "0.0";
					break;
				case ColumnType.Logical:
					value = "F";
					break;
			}

			return value;
		}


		/// <summary>
		/// Applies the validation rules. Row by row.
		/// </summary>
		public void ApplyValidationRulesRow(int rowId)
		{
			if (_mapInfoTable != null)
			{
				DataRow rowFound = _mapInfoTable.Rows.Find(rowId);
				if (rowFound != null)
				{
					for (int i = 0; i < _mapInfoTable.Columns.Count; i++)
					{
						DataColumn col = _mapInfoTable.Columns[i];
						ApplyRules(rowFound, col);
					}

					// The row error summary is rebuilt after all columns so it lists every failing
					// column.
					SetRowError(rowFound);
				}
			}
		}

		/// <summary>
		/// Applies the validation rules cell.
		/// </summary>
		public bool ApplyValidationRulesCell(int rowId, int colOrdinal)
		{
			bool errorFound = false;

			if (_mapInfoTable != null)
			{
				if (colOrdinal < 0 || colOrdinal >= _mapInfoTable.Columns.Count)
				{
					throw new IndexOutOfRangeException();
				}

				DataColumn col = _mapInfoTable.Columns[colOrdinal];
				DataRow[] rows = _mapInfoTable.Select(String.Format("{0} = '{1}'", RowId, rowId));

				if (rows != null && rows.Length == 1)
				{
					DataRow row = rows[0];
					// Only this column is re-checked, but the row summary reflects all columns
					// currently in error.
					errorFound = ApplyRules(row, col);
					SetRowError(row);
				}
			}

			return errorFound;
		}

		/// <summary>
		/// Applies the validation rules table.
		/// </summary>
		public void ApplyValidationRulesTable()
		{
			if (_mapInfoTable != null)
			{
				for (int i = 0; i < _mapInfoTable.Rows.Count; i++)
				{
					// Deleted rows are skipped, since reading their fields throws.
					if (_mapInfoTable.Rows[i].RowState != DataRowState.Deleted)
					{
						for (int j = 0; j < _mapInfoTable.Columns.Count; j++)
						{
							ApplyRules(_mapInfoTable.Rows[i], _mapInfoTable.Columns[j]);
						}

						SetRowError(_mapInfoTable.Rows[i]);
					}
				}
			}
		}

		/// <summary>
		/// Sets the column error.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="colOrdinal">The col ordinal.</param>
		/// <param name="errorDescription">The error description.</param>
		protected void SetColumnError(DataRow row, int colOrdinal, string errorDescription)
		{
			row.SetColumnError(colOrdinal, errorDescription);
		}

		/// <summary>
		/// Sets the row error.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="errorDescription">The error description.</param>
		protected void SetRowError(DataRow row, string errorDescription, bool inError = false)
		{
			// RowInError mirrors whether the row has any column errors, so the grid can show it as
			// a column.
			row.RowError = errorDescription;
			if (inError)
				row[RowInError] = true;
			else
				row[RowInError] = false;


		}

		private void SetRowError(DataRow row)
		{
			DataColumn[] columnsInError = row.GetColumnsInError();

			// A row with no column errors gets its message and the RowInError flag cleared.
			if (columnsInError != null && columnsInError.Length > 0)
			{
				IEnumerable<string> per_cell_errors = columnsInError.Cast<DataColumn>()
																					.Select(col => col.ColumnName);

				if (per_cell_errors != null && per_cell_errors.Any())
				{
					string[] errCols = per_cell_errors.ToArray();
					string error_string = String.Join(", ", errCols);

					SetRowError(row, String.Format(Resources.ColumnErrors, error_string), inError: true);
				}
			}
			else
			{
				SetRowError(row, string.Empty, false);
			}
		}


		/// <summary>
		/// Returns false when there is error
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="col">The column.</param>
		private bool ApplyRules(DataRow row, DataColumn col)
		{
			bool noError = true;

			if (row != null && col != null)
			{
				if (!IsUserDefinedColumn(col.ColumnName))
				{
					IEnumerable<MetadataRule> validationRules = _metadataRules[col.ColumnName]
						.Where(
							r =>
								(string.Compare(r.RuleName, Settings.Default.MetadataRuleIncrement) != 0)
								||
								(string.Compare(r.RuleName, Settings.Default.MetadataRuleDefaultValue) != 0)
							);

					if (validationRules != null && validationRules.Any())
					{
						foreach (MetadataRule rule in validationRules)
						{
							// start true
							noError = true;

							// just get to this rule
							if (rule.RuleName == Settings.Default.MetadataRuleNullable)
							{
								// Nullable false means an empty value or DBNull is an error.
								if (!(Convert.ToBoolean(rule.Value))
									&& string.IsNullOrEmpty(Convert.ToString(row[col])))
								{
									noError = false;
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleExclusive)
							{
								var lookup = _metadataRules[col.ColumnName].Where(r =>
									(string.Compare(r.RuleName, Settings.Default.MetadataRuleLookuptable) == 0)
									).FirstOrDefault();

								if (lookup != null)
								{
									// Check value exists
									if (!ColumnTypeHelper.IsValidValue(Convert.ToString(lookup.Value),
											Convert.ToString(true), Convert.ToString(row[col]), true))
									{
										noError = false;
									}

									if (_tableMapStyle != null && _tableMapStyle.IsStructural)
									{
										bool shouldNullDip = _tableMapStyle.NullDip(Convert.ToString(row[col]));

										if (shouldNullDip && _mapInfoTable.Columns.Contains(_tableMapStyle.DipColumnName))
										{
											var dipColumn = _mapInfoTable.Columns[_tableMapStyle.DipColumnName];
											if (dipColumn != null)
											{
												// A style that takes no dip forces dip to -99 and
												// clears any error on the dip cell.
												row[dipColumn] = -99;
												SetColumnError(row, dipColumn.Ordinal, string.Empty);
											}
										}
									}
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleMaxDateValue)
							{
								// Date range rules count a null cell as a failure. The date rules
								// compare only the date part, the time rules only the time of day,
								// and the date-time rules the full value.
								if ((DBNull.Value.Equals(row[col]))
									|| ((Convert.ToDateTime(row[col]).Date > Convert.ToDateTime(rule.Value).Date))
									)
								{
									noError = false;
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleMinDateValue)
							{
								if ((DBNull.Value.Equals(row[col]))
									|| ((Convert.ToDateTime(row[col]) < Convert.ToDateTime(rule.Value)))
									)
								{
									noError = false;
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleMaxDateTimeValue)
							{
								if ((DBNull.Value.Equals(row[col]))
									|| ((Convert.ToDateTime(row[col]) > Convert.ToDateTime(rule.Value)))
									)
								{
									noError = false;
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleMinDateTimeValue)
							{
								if ((DBNull.Value.Equals(row[col]))
									|| ((Convert.ToDateTime(row[col]) < Convert.ToDateTime(rule.Value)))
									)
								{
									noError = false;
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleMaxTimeValue)
							{
								if ((DBNull.Value.Equals(row[col]))
									|| ((Convert.ToDateTime(row[col]).TimeOfDay > Convert.ToDateTime(rule.Value).TimeOfDay))
									)
								{
									noError = false;
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleMinTimeValue)
							{
								if ((DBNull.Value.Equals(row[col]))
									|| ((Convert.ToDateTime(row[col]).TimeOfDay < Convert.ToDateTime(rule.Value).TimeOfDay))
									)
								{
									noError = false;
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleMaxNumericValue)
							{
								// A null cell fails numeric range rules. Column types other than
								// Int16, int, decimal and double are not checked.
								if (DBNull.Value.Equals(row[col]))
								{
									noError = false;
								}
								else if (col.DataType == typeof(Int16))
								{
									if (Convert.ToInt16(row[col]) > Convert.ToInt16(rule.Value))
									{
										noError = false;
									}
								}
								else if (col.DataType == typeof(int))
								{
									if (Convert.ToInt32(row[col]) > Convert.ToInt32(rule.Value))
									{
										noError = false;
									}
								}
								else if (col.DataType == typeof(decimal))
								{
									if (Convert.ToDecimal(row[col]) > Convert.ToDecimal(rule.Value))
									{
										noError = false;
									}
								}
								else
								{
									if (col.DataType == typeof(double))
									{
										if (Convert.ToDouble(row[col]) > Convert.ToDouble(rule.Value))
										{
											noError = false;
										}
									}
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleMinNumericValue)
							{
								if (DBNull.Value.Equals(row[col]))
								{
									noError = false;
								}
								else if (col.DataType == typeof(Int16))
								{
									if (Convert.ToInt16(row[col]) < Convert.ToInt16(rule.Value))
									{
										noError = false;
									}
								}
								else if (col.DataType == typeof(int))
								{
									if (Convert.ToInt32(row[col]) < Convert.ToInt32(rule.Value))
									{
										noError = false;
									}
								}
								else if (col.DataType == typeof(decimal))
								{
									if (Convert.ToDecimal(row[col]) < Convert.ToDecimal(rule.Value))
									{
										noError = false;
									}
								}
								else
								{
									if (col.DataType == typeof(double))
									{
										if (Convert.ToDouble(row[col]) < Convert.ToDouble(rule.Value))
										{
											noError = false;
										}
									}
								}
							}
							else if (rule.RuleName == Settings.Default.MetadataRuleFunction)
							{
								string functionCol = Convert.ToString(rule.Value);
								if (functionCol == "Dip")
								{
									// Dip must be from 0 to 90 unless it is the -99 marker; dip
									// direction must be from 0 to 360.
									if (DBNull.Value.Equals(row[col]) || (Convert.ToDouble(row[col]) != -99)
										&&
										((Convert.ToDouble(row[col]) < 0) || (Convert.ToDouble(row[col]) > 90)))
									{
										noError = false;
									}
								}
								else if (functionCol == "DipDirection")
								{
									if (DBNull.Value.Equals(row[col]) || (Convert.ToDouble(row[col]) < 0) || (Convert.ToDouble(row[col]) > 360))
									{
										noError = false;
									}
								}
								if (!noError)
								{
									// The specific dip message is set, then the loop ends.
									SetColumnError(row, col.Ordinal, "Dip or Dip direction not within bounds.");
									break;
								}
							}

							if (!noError)
							{
								SetColumnError(row, col.Ordinal, rule.ErrorDescription);
								break;
							}
							else
							{
								SetColumnError(row, col.Ordinal, string.Empty);
							}
						}
					}
				}
			}

			return noError;
		}


		/// <summary>
		/// Parses the metadata rules.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		protected void ParseMetadataRules(string tableName)
		{
			// get all the table fields, for checking fields in rules to make sure they are hidden rules associated with existing columns
			// we only want "good" metadata rules
			string[] tableFields = _mapInfoConnect.GetTableFieldArray(_activeTableName);
			_mapInfoConnect.GetTableFieldTypeArray(_activeTableName);
			Hashtable tableFileMetaData = _mapInfoConnect.GetTableFileMetadata(tableName);

			if (tableFileMetaData != null)
			{
				var md = from de in tableFileMetaData.Cast<DictionaryEntry>()
						 where ((string)de.Key).StartsWith(Settings.Default.MetadataRuleRootNode)
						 select de;

				foreach (DictionaryEntry data in md)
				{
					String tableDataKey = (string)data.Key;
					if ((Settings.Default.MetadataRuleRootNode).Length.ToString().Length < tableDataKey.Length)
					{
						// A metadata key is the root node followed by a field and a rule name,
						// separated by backslashes. Only keys that split into exactly two
						// non-empty parts are used.
						string field = tableDataKey.Substring(Settings.Default.MetadataRuleRootNode.Length);
						string[] fieldPieces = field.Split(new char[] { '\\' });
						string[] matches = fieldPieces.Where(s => (!string.IsNullOrEmpty(s))).ToArray();

						if (matches != null && matches.Length == 2)
						{
							// Field names match case-insensitively, so rules for columns not in
							// the table are dropped.
							bool fieldIsValid = tableFields.Any(tableField => (string.Compare(tableField, matches[0], true) == 0));

							if (fieldIsValid)
							{
								ColumnType colType = GetTableFieldType(_activeTableName, matches[0]);

								// Each rule value is parsed to the column's own type. Rules whose
								// value does not parse, or that do not fit the column type, are
								// silently not added.
								if (ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleFunction))
								{
									_metadataRules.Add(matches[0], new MetadataRule(matches[1], data.Value));
								}

								if (
									ColumnTypeHelper.KeyComparer(matches[1],
										Settings.Default.MetadataRuleMapStyle) &&
									bool.TryParse(Convert.ToString(data.Value), out bool isMapStyleColumn))
								{
									_metadataRules.Add(matches[0], new MetadataRule(matches[1], isMapStyleColumn));
								}

								if (ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleLookuptable) &&
									colType == ColumnType.Char)
								{
									_metadataRules.Add(matches[0], new MetadataRule(matches[1], data.Value));
								}

								// default value can be anything
								if (ColumnTypeHelper.KeyComparer(matches[1],
									Settings.Default.MetadataRuleDefaultValue))
								{
									if (colType == ColumnType.SmallInt)
									{
										if (short.TryParse(Convert.ToString(data.Value), out short defaultValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], defaultValue));
										}
									}
									else if (colType == ColumnType.Integer)
									{
										if (Conversions.TryParseInt32(Convert.ToString(data.Value), out int defaultValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], defaultValue));
										}
									}
									else if (colType == ColumnType.Decimal)
									{
										if (Conversions.TryParseDecimal(Convert.ToString(data.Value), out decimal defaultValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], defaultValue));
										}
									}
									else if (colType == ColumnType.Float)
									{
										if (Conversions.TryParseDouble(Convert.ToString(data.Value), out double defaultValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], defaultValue));
										}
										
									}
									else if(colType == ColumnType.DateTime || colType== ColumnType.Date || colType == ColumnType.Time)
									{
										// need to do this because we have no way of knowing type at the other end.
										if (Conversions.TryParseDate(data.Value.ToString(), out DateTime defaultValue))
										{
											string stringDate = data.Value.ToString();
											Conversions.TryFormatDateTimeDisplayValue(colType, defaultValue, out stringDate);
											
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], defaultValue, stringDate));
										}
									}
									else if (colType == ColumnType.Char)
									{
										_metadataRules.Add(matches[0], new MetadataRule(matches[1], data.Value));
									}
									else if (colType == ColumnType.Logical)
									{
										if (bool.TryParse(Convert.ToString(data.Value), out bool defaultValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], defaultValue));
										}
									}
								}

								bool boolValue = false;

								if (ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleExclusive) &&
									bool.TryParse(Convert.ToString(data.Value), out boolValue))
								{
									_metadataRules.Add(matches[0], new MetadataRule(matches[1], boolValue));
								}

								if (ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleNullable) &&
									bool.TryParse(Convert.ToString(data.Value), out boolValue))
								{
									_metadataRules.Add(matches[0], new MetadataRule(matches[1], boolValue));
								}

								if (ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleIncrement))
								{
									// String columns take an integer increment, which is applied
									// to the alphanumeric token.
									if ((colType == ColumnType.Integer) || (colType == ColumnType.Char))
									{
										if (Conversions.TryParseInt32(Convert.ToString(data.Value), out int intValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], intValue));
										}
									}
									else if (colType == ColumnType.SmallInt)
									{
										if (Conversions.TryParseInt16(Convert.ToString(data.Value), out Int16 intValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], intValue));
										}

									}
									else if (colType == ColumnType.Float)
									{
										if (Conversions.TryParseDouble(Convert.ToString(data.Value), out double dValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], dValue));
										}
									}
									else if (colType == ColumnType.Decimal)
									{
										if (Conversions.TryParseDecimal(Convert.ToString(data.Value), out decimal dValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], dValue));
										}
									}
								}

								if ((ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleMaxDateTimeValue)) ||
									(ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleMinDateTimeValue)) ||
									(ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleMaxDateValue)) ||
									(ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleMinDateValue)) ||
									(ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleMinTimeValue)) ||
									(ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleMaxTimeValue)))
								{
									if (colType == ColumnType.DateTime || colType == ColumnType.Date || colType == ColumnType.Time)
									{
										if (Conversions.TryParseDate(data.Value.ToString(), out DateTime dValue))
										{
											string stringDate = data.Value.ToString();
											Conversions.TryFormatDateTimeDisplayValue(colType, dValue, out stringDate);
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], dValue, stringDate));
										}
									}
								}
								if ((ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleMaxNumericValue)))
								{
									if (colType == ColumnType.Integer)
									{
										if (Conversions.TryParseInt32(Convert.ToString(data.Value), out int maxInt))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], maxInt));
										}
									}
									else if (colType == ColumnType.SmallInt)
									{
										if (Conversions.TryParseInt16(Convert.ToString(data.Value), out Int16 maxInt))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], maxInt));
										}
									}
									else if (colType == ColumnType.Decimal)
									{
										if (Conversions.TryParseDecimal(Convert.ToString(data.Value), out decimal dValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], dValue));
										}
									}
									else if (colType == ColumnType.Float)
									{
										if (Conversions.TryParseDouble(Convert.ToString(data.Value), out double dValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], dValue));
										}
									}
								}

								if ((ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleMinNumericValue)))
								{
									if (colType == ColumnType.Integer)
									{
										if (Conversions.TryParseInt32(Convert.ToString(data.Value), out int minInt))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], minInt));
										}
									}
									else if (colType == ColumnType.SmallInt)
									{
										if (Conversions.TryParseInt16(Convert.ToString(data.Value), out Int16 minInt))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], minInt));
										}
									}
									else if (colType == ColumnType.Decimal)
									{
										if (Conversions.TryParseDecimal(Convert.ToString(data.Value), out decimal dValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], dValue));
										}
									}
									else if (colType == ColumnType.Float)
									{
										if (Conversions.TryParseDouble(Convert.ToString(data.Value), out double dValue))
										{
											_metadataRules.Add(matches[0], new MetadataRule(matches[1], dValue));
										}

									}
								}

								bool visible = true;
								if (ColumnTypeHelper.KeyComparer(matches[1], Settings.Default.MetadataRuleVisible) &&
									bool.TryParse(Convert.ToString(data.Value), out visible))
								{
									_metadataRules.Add(matches[0], new MetadataRule(matches[1], visible));
								}

							}
						}
					}
				}

				PostProcessRules(_metadataRules);
			}
		}

		/// <summary>
		/// Removes rules that do not make sense, and normalises the data types contained in the rule values.
		/// </summary>
		/// <param name="metadataRules">The metadata rules.</param>
		private void PostProcessRules(MetadataRulesCollection metadataRules)
		{
			if (metadataRules != null && metadataRules.Keys.Count() > 0)
			{
				foreach (string column in metadataRules.Keys)
				{
					var rules = metadataRules[column];
					var lookuptable = rules.Where(x => string.Compare(x.RuleName, Settings.Default.MetadataRuleLookuptable, true) == 0)
						.FirstOrDefault();

					if (lookuptable != null)
					{
						// A lookup table that fails validation is removed, and the rules below
						// treat the column as having none.
						var lookupIsValid = ColumnTypeHelper.IsValidLookupTable(Convert.ToString(lookuptable.Value));
						if (!lookupIsValid)
						{
							rules.Remove(lookuptable);
							lookuptable = null;
						}
					}

					var exclusive = rules.Where(x => string.Compare(x.RuleName, Settings.Default.MetadataRuleExclusive, true) == 0)
						.FirstOrDefault();

					// no lookuptable - its false. Otherwise, nulllable rules with (null = False) will be created by the categorise program
					if (exclusive != null)
					{
						if (lookuptable != null)
						{
							// Exclusive is only meaningful with a valid lookup table; without one
							// it is forced false.
							exclusive.Value = ColumnTypeHelper.IsValidExclusive(Convert.ToString(exclusive.Value), Convert.ToString(lookuptable.Value));
						}
						else
						{
							exclusive.Value = false;
						}

						// An exclusive column with no nullable rule gets nullable = false, so an
						// empty value fails validation.
						if (!rules.Any(rule => rule.RuleName == Settings.Default.MetadataRuleNullable))
						{
							// nullable is the default initialiser -- safest.
							metadataRules[column].Add(new MetadataRule(Settings.Default.MetadataRuleNullable, false));
						}
					}

					var defaultv = rules.Where(x => string.Compare(x.RuleName, Settings.Default.MetadataRuleDefaultValue, true) == 0)
						.FirstOrDefault();

					// remove the rule if the default value is not in the lookup table
					if ((defaultv != null) && (lookuptable != null) && (exclusive != null))
					{
						bool validRule = ColumnTypeHelper.IsValidDefaultValue(Convert.ToString(lookuptable.Value),
						Convert.ToString(exclusive.Value), Convert.ToString(defaultv.Value));

						if (!validRule)
						{
							rules.Remove(defaultv);
						}
					}
				}
			}
		}


		/// <summary>
		/// Saves the TAB file data.
		/// </summary>
		/// <returns>True if the data saved successfully, false if not.</returns>
		public bool SaveTabFileData()
		{
			bool isSaved = false;
			// Saves only when the GIS reports edits and no new row is in error.
			if (IsDirty() && !(NewRecordsContainErrors()))
			{
				isSaved = _mapInfoConnect.SaveTable(_activeTableName);
				// Things will now be reflected accurately
				UpdateMapInfoTableState();
				// The current deleted ids become the baseline for later row count comparisons.
				initialDeletedCount = DeletedRowIds.Count;
			}
			return isSaved;
		}

		/// <summary>
		/// Updates the state of the map info table.
		/// </summary>
		private void UpdateMapInfoTableState()
		{
			// This stops the gui from showing the record as being edited 
			// (which normally occurs when a new row is added
			// to the table or the values of the record changed.
			// The validations still run however.
			if (_mapInfoTable != null)
			{
				// AcceptChanges removes rows in the Deleted state, so the restore map is cleared
				// with them.
				_mapInfoTable.AcceptChanges();

				deletedRows.Clear();
			}
		}

		/// <summary>
		/// Gets the unpacked row count in the current dataset.
		/// </summary>
		/// <returns></returns>
		private int GetUnpackedRowCount()
		{
			int unpackedRowCount = 0;
			try
			{
				int proRowCount = _mapInfoConnect.GetTableRowCount(_activeTableName);

				// A table with no rows has no deleted rows; this also keeps the count right just
				// after a pack.
				if (proRowCount == 0)
				{
					// a table with 0 rows does not have unpacked rows.
					// Maintains correct state of recently packed tables.
					return 0;
				}
				// count(*) counts only live rows, so the gap to the total is the deleted count.
				// For example, 100 rows with 93 live gives 7.
				_mapInfoConnect.Select(string.Format("Select count(*) from {0} into {1} Noselect", _activeTableName, CALCULATION_TEMP_TABLE));
				string count = _mapInfoConnect.GetTableFieldValue(CALCULATION_TEMP_TABLE, "Count");
				int packedRowCount;
				if (!int.TryParse(count, out packedRowCount))
				{
					throw new InvalidCastException("Cannot determine extant row count");
				}
				unpackedRowCount = proRowCount - packedRowCount;
			}
			finally
			{
				// The temporary selection is closed even when the count fails to parse.
				_mapInfoConnect.CloseTable(CALCULATION_TEMP_TABLE); // deletes
			}

			// This can throw SizeConstraintException before the count is returned.
			checkDeletedRowSize(unpackedRowCount);

			return unpackedRowCount;
		}

		/// <summary>
		/// Checks the unpacked size of the deleted row.
		/// </summary>
		/// <param name="unpackedCount">The unpacked count.</param>
		/// <exception cref="TableValidator.Exceptions.SizeConstraintException">Too many unpacked rows in table.  Pack table to continue editing.</exception>
		private void checkDeletedRowSize(int unpackedCount)
		{
			// 32767 is the largest fixed array the macro can hold; above it, editing stops until
			// the table is packed.
			if (unpackedCount > PRO_MAX_ARRAY_ELEMENTS)
			{
				throw new SizeConstraintException(@"Too many unpacked rows in table.  Pack table to continue editing.");
			}

			// WARN near boundary
			if (warnOnRowCount && unpackedCount > PRO_ARRAY_ELEMENT_WARNING)
			{
				var message = string.Format(Resources.DeletedRowCountWarning, unpackedCount, PRO_MAX_ARRAY_ELEMENTS);
				RaiseRowWarning(message);
				warnOnRowCount = false;
			}
		}

		/// <summary>
		/// Gets the unpacked row ids in the current dataset.
		/// </summary>
		/// <returns></returns>
		private List<int> GetUnpackedRowIds(int expectedCount)
		{
			List<int> deletedRows = null;

			deletedRows = new List<int>();
			// Zero expected deleted rows skips the macro call entirely.
			if (expectedCount == 0)
			{
				// no deleted rows at all, shortcut :)
				return deletedRows;
			}

			int compensatingStartIndex = 0;
			bool lastRun = false;
			while (!lastRun)
			{
				// intialize, so we dont need to call the empty constructor at the end of the loop
				string unpackedRowIDs = _mapInfoConnect.DoMBXQuery(DISCOVER_MBX, 
					string.Format("{0};{1};{2};{3}",
					RM_FIND_UNPACKED_IDS,
					_activeTableName,
					expectedCount,
					compensatingStartIndex));

				// Replies are paged by a start index. A reply shorter than 32700 characters, or
				// one starting with "0", is the last page.
				if (unpackedRowIDs.Count() < PRO_MAX_CHAR_COUNT || unpackedRowIDs.StartsWith("0"))
				{
					lastRun = true;
				}

				if (unpackedRowIDs.Equals(GLOBAL_ERROR_RETURN, StringComparison.CurrentCultureIgnoreCase))
				{
					throw new Exception("DoMBXQuery returned null");
				}
				string[] arrayOfIntegersStr = unpackedRowIDs.Split(new Char[] { ',' });

				if (arrayOfIntegersStr.Count() == 0)
				{
					throw new Exception("Unknown failure in DoMBXQuery");
				}

				// perform col to row integration
				foreach (var rowId in arrayOfIntegersStr)
				{
					// sanity check
					var isInt = int.TryParse(rowId, out var intRowId);
					if (!isInt)
					{
						throw new Exception("RowId could not be converted to int");
					}

					// Zero entries are not row ids and are skipped.
					if (intRowId != 0)
					{
						deletedRows.Add(intRowId);
					}
				}

				// The next call asks the macro for the following page.
				compensatingStartIndex++;
			}

			return deletedRows;
		}

		private bool GetVisibleChanged(string rowIds)
		{
			string result = _mapInfoConnect.DoMBXQuery(DISCOVER_MBX, string.Format("{0};{1};{2}", RM_CHECK_VISIBLE_ROWS,
				_activeTableName,
				rowIds));
			// The macro replies "T" when the visible rows changed; any other reply means
			// unchanged.
			return result.ToUpper().Equals("T");
		}

		/// <summary>
		/// Deletes the new rows that contain errors.
		/// </summary>
		public void DeleteInvalidNewRows()
		{
			// Manually identify failing rows without any TV locals or context.
			List<int> proxy = new List<int>();

			// get List<DataRow> of current unsaved rows
			if (_mapInfoTable != null)
			{
				DataTable added = _mapInfoTable.GetChanges(DataRowState.Added);
				if (added != null)
				{
					// identify those rows that are in error
					DataRow[] errored = added.GetErrors();
					if (errored != null && errored.Length > 0)
					{
						foreach (DataRow failure in errored)
						{
							proxy.Add(Convert.ToInt32(failure[RowId]));
						}
						// Batch remove does not save table or anything - this is in "transient state"
						// Fine because we will call the Deleteinvalidnewrows before continuing and final commit.
						BatchDeleteRows(proxy);
					}
				}
			}
		}

		/// <summary>
		/// Gets the state of the unpacked row ids.
		/// </summary>
		/// <returns></returns>
		private bool CheckUnpackedRowIds()
		{
			bool isSame = false;
			string result = _mapInfoConnect.DoMBXQuery(DISCOVER_MBX, string.Format("{0};{1}", RM_CHECK_UNPACKED_IDS,
				_activeTableName));
			// The macro replies "T" when the deleted id set is unchanged.
			isSame = (result.ToUpper().Equals("T") ? true : false);
			return isSame;
		}

		public bool NewRecordsContainErrors()
		{
			bool containsErrors = false;
			if (_mapInfoTable != null)
			{
				DataTable added = _mapInfoTable.GetChanges(DataRowState.Added);
				if (added != null)
				{
					// Only rows added since the last accept are checked for errors.
					containsErrors = (added.GetErrors() != null && added.GetErrors().Length > 0) ? true : false;
				}
			}
			return containsErrors;
		}

		/// <summary>
		/// Determines whether the specified table is dirty.
		/// </summary>
		/// <returns>
		///                 <c>true</c> if the specified table is dirty; otherwise, <c>false</c>.
		/// </returns>
		public bool IsDirty()
		{
			bool dirty = false;

			if (_mapInfoTable != null)
			{
				// The edit state comes from the GIS, not from the grid's own row states.
				dirty = _mapInfoConnect.GetTableEdited(_activeTableName);
			}

			return dirty;
		}



		public void Dispose()
		{
			// Cleanup of used resources
			if (_mapInfoTable != null)
			{
				_mapInfoTable.Dispose();
			}

			if (_mapInfoConnect != null)
			{
				_mapInfoConnect = null;
			}
		}


		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (!String.IsNullOrEmpty(_activeTableName))
			{
				sb.AppendLine(string.Format(@"Table: {0}", _activeTableName));

				if (_metadataRules.Keys.Count() > 0)
				{
					foreach (string key in _metadataRules.Keys)
					{
						string _field = key;
						string _rule = string.Empty;
						object _val = string.Empty;

						foreach (var _x in _metadataRules[key])
						{
							_rule = _x.RuleName;
							_val = _x.Value;
						}
						// Only the last rule of each field is printed.
						sb.AppendLine(string.Format("Field: {0}; Rule: \"{1}\" = \"{2}\"", _field, _rule, Convert.ToString(_val)));
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Gets the type of the column.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <returns></returns>
		public ColumnType GetColumnType(string tableName, string columnName)
		{
			ColumnType colType;

			if (string.IsNullOrWhiteSpace(tableName) ||
				string.IsNullOrWhiteSpace(columnName))
			{
				colType = ColumnType.None;
			}
			else
			{
				try
				{
					colType = GetTableFieldType(tableName, columnName);
				}
				catch
				{
					colType = ColumnType.None;
				}
			}
			return colType;
		}
		public void ListenForChanges(bool listen)
		{
			string shouldListen = "T";

			if (!(listen))
			{
				shouldListen = "F";
			}

			// "T" turns selection polling in the macro on and "F" turns it off.
			_mapInfoConnect.DoMBXQuery(DISCOVER_MBX, string.Format("{0};{1}", RM_SET_SELECTION_POLLING, shouldListen));
		}

		/// <summary>
		/// Sets the table to editable in all the Mappers.
		/// </summary>
		public void SetTableEditable(bool isEdit)
		{
			string[] mappers = _mapInfoConnect.GetMapperArray();

			// The edit state is applied to this table's layer in every open map window.
			foreach (string mapper in mappers)
			{
				// set edit state to selected table
				int mapperWindowID = _mapInfoConnect.GetMapperWindowID(mapper);
				_mapInfoConnect.SetMapperLayerEditable(mapperWindowID, _activeTableName, isEdit);
			}
		}

		/// <summary>
		/// Determines if mapper editable.
		/// </summary>
		/// <returns>True if mapper editable, false otherwise</returns>
		public bool GetMapperTableEditable()
		{
			bool editable = false;
			string[] mappers = _mapInfoConnect.GetMapperArray();

			foreach (string mapper in mappers)
			{
				// check edit state of selected table
				int mapperWindowID = _mapInfoConnect.GetMapperWindowID(mapper);
				// True as soon as any map window has this layer editable.
				if (_mapInfoConnect.GetMapperLayerEditable(mapperWindowID, _activeTableName))
				{
					editable = true;
					break;
				}
			}

			return editable;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Occurs when user is nearing paranoid level on deleted rows.
		/// </summary>
		public event EventHandler<RowWarningArgs> RowWarning;

		protected void RaiseRowWarning(string message)
		{
			if (RowWarning != null)
				RowWarning(this, new RowWarningArgs(message));
		}

		/// <summary>
		/// Gets the last selected row ID in Pro.
		/// </summary>
		/// <returns></returns>
		public int GetSelectedTableRow()
		{
			int rowID = -1;

			string activeTableName = _mapInfoConnect.GetRunningMBXVariable(DISCOVER_MBX, GLOBAL_ACTIVE_TABLE);

			// The table names are compared case-insensitively. When another table holds the
			// selection, -1 is returned, and it is also -1 if the row id does not parse.
			if (activeTableName.ToUpper().Equals(ActiveTableName.ToUpper()))
			{
				// if table selected is our table - then its safe to look for a corresponding row id
				int.TryParse(_mapInfoConnect.GetRunningMBXVariable(DISCOVER_MBX, GLOBAL_ACTIVE_TABLE_ROWID), out rowID);
			}
			// else return default (-1)
			return rowID;
		}

		/// <summary>
		/// Sets the selected table row.
		/// </summary>
		/// <param name="rowID">The row ID.</param>
		public void SetSelectedTableRow(int rowID)
		{
			// The macro command name already ends with its separator, so the table name follows it
			// directly.
			_mapInfoConnect.DoMBXCommand(DISCOVER_MBX,
				string.Format("{0}{1};{2}",
				RM_SET_SELECTED_TABLE_ROW,
				_activeTableName,
				rowID));
			// The GIS row is also selected so the map shows the same record.
			_mapInfoConnect.Select(string.Format("SELECT * From {0} where ROWID = {1}",
				ActiveTableName,
				rowID));
		}

		#endregion
	}
}
