/*
 * Sits between the data entry form and the per-table validation models. Every table opened through
 * LoadMapInfoTable is kept in m_tableList under its table name, together with its selection
 * details. SetTabSelected makes one of those models current, and most methods forward to that
 * current model, returning a neutral default when none is selected. A cell edit flows through
 * TrySaveValue, UpdateCellValue and UpdateCell into the model, and the cell's earlier value is put
 * back when that chain fails. Lookup columns are edited through a combo box or the groups menu,
 * whose choice comes back through GroupsMenu_SaveSelectedValue, and row warnings from every opened
 * model are raised again through the RowWarning event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.Windows;

using TableValidator.Data;
using TableValidator.Events;
using TableValidator.General;
using TableValidator.UI;


namespace TableValidator.Controllers
{
    class DataEntry
    {
        #region Fields
        /// <summary>
        /// The single quotes belong to the value because ApplyFilter inserts it into a binding
        /// source filter expression, where text literals are quoted.
        /// </summary>
        private const string RowInErrorValue = "'True'";

        /// <summary>
        /// Created on first use in SetupAutoLabelling and then reused, so the dialog keeps its last
        /// selection between calls; Dispose releases it.
        /// </summary>
        private StructureTextLabelsForm _LabelDialog;

        private GroupsMenu m_groupsMenu;
        /// <summary>
        /// The model of the table currently on show. It is null until SetTabSelected runs and again
        /// after CloseTable closes that table. Methods that use it without a null check need a
        /// table to be selected first.
        /// </summary>
        private IDataEntryValidation m_tableValidation;
        private UI.DataEntry m_dataEntryForm;
        private bool m_isTableLive;

        private string m_tableName = string.Empty;
        private string m_tablePath = string.Empty;
        private bool m_selectedTableMappable = true;
        /// <summary>
        /// Always the inverse of m_selectedTableMappable once SetupSelectedTable has run, so a
        /// mappable table takes no new records.
        /// </summary>
        private bool m_allowNewRecords = true;
        private bool m_isValidated = true;

        // Need to keep a list of open tables because we need to be able to trap for changes in other tables (generic)
        // not just the one on show and will need to keep the associated filter settings, etc.
        //
        private Dictionary<string, DataContext> m_tableList = new Dictionary<string, DataContext>();
        /// <summary>
        /// Name of the grid column that holds each row's record id, which is read from the grid
        /// rows when talking to the model.
        /// </summary>
        private readonly string ROWID = Properties.Settings.Default.RowId;

        /// <summary>
        /// Filled in LoadMapInfoTable each time the table dialog closes, whether it closed with OK
        /// or Cancel. SetupEditingControls searches it by picklist name, so that method needs a
        /// table to have been loaded first.
        /// </summary>
        private IList<PicklistBaseStyle> m_pickLists;

        /// <summary>
        /// False only while TrySaveValue is writing a cell; its finally block sets it back to true.
        /// </summary>
        public bool doUpdateCell = true;
        /// <summary>
        /// The cell that a choice from the groups menu is written into. SetupEditingControls sets
        /// it before the menu is shown.
        /// </summary>
        private DataGridViewCell m_dgvCell;
        #endregion
    
        #region ctor/dtor
        /// <summary>
        /// The groups menu is built once here and its save event is bound for the life of the
        /// controller; no table model exists until SetTabSelected is called.
        /// </summary>
        internal DataEntry(UI.DataEntry dataEntryForm)
        {
            m_dataEntryForm = dataEntryForm;
            m_groupsMenu = new GroupsMenu();
            m_groupsMenu.SaveSelectedValue += new GroupsMenu.Save(GroupsMenu_SaveSelectedValue);
        }

        /// <summary>
        /// Only the currently selected model is unhooked from RowWarning and disposed here; other
        /// entries in the table list are left as they are.
        /// </summary>
        internal void Dispose()
        {
            RemoveHandlers();
            if (this.m_tableValidation != null)
                this.m_tableValidation.Dispose();
            if (this._LabelDialog != null)
            {
                this._LabelDialog.Dispose();
            }
        }
        #endregion
        
        #region Properties

        internal string TableName
        {
            get { return m_tableName; }
        }

        internal string TablePath
        {
            get { return m_tablePath; }
        }

        internal bool IsTableLive
        {
            get { return m_isTableLive; }
        }

        internal bool SelectedTableMappable
        {
            get { return m_selectedTableMappable; }
        }

        internal bool AllowNewRecords
        {
            get { return m_allowNewRecords; }
        }

        internal bool IsValidated
        {
            get { return m_isValidated; }
        }

        internal DataGridViewCell ActiveCell
        {
            get { return m_dgvCell; }
            set { m_dgvCell = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Needs a selected table. Unlike IsStructural, it has no null check.
        /// </summary>
        internal bool MapStyleRulesValidForTable()
        {
            return m_tableValidation.TableMapStyle.MapStyleRuleValid;
        }

        /// <summary>
        /// Uses string.Compare, which is case-sensitive. A null colName matches only when the
        /// model's column name is also null.
        /// </summary>
        internal bool IsDipOrDipDirectionColumn(string colName)
        {
            return (string.Compare(GetDipColumnName(), colName) == 0 
                 || string.Compare(GetDipDirectionColumnName(), colName) == 0);
        }

        /// <summary>
        /// Only an OK result with a non-null Current selection replaces the model's AutoLabel; a
        /// cancelled dialog leaves the existing label setting in place.
        /// </summary>
        internal void SetupAutoLabelling()
        {
            if (this._LabelDialog == null)
                this._LabelDialog = new StructureTextLabelsForm(false);

            DialogResult labelResult = this._LabelDialog.ShowDialog();
            if (labelResult == DialogResult.OK)
            {
                if (this._LabelDialog.Current != null)
                {
                    this.m_tableValidation.TableMapStyle.AutoLabel = this._LabelDialog.Current;
                }
            }
        }
        
        /// <summary>
        /// Returns false when no table is selected, so callers can ask before any table is open.
        /// </summary>
        internal bool IsStructural()
        {
            if (m_tableValidation == null)
                return false;
            return m_tableValidation.TableMapStyle.IsStructural;
        }

        /// <summary>
        /// Gives an empty string when no table is selected, so IsMapStyleColumnName then matches
        /// only an empty column name.
        /// </summary>
        internal string GetMapStyleColumnName()
        {
            if (m_tableValidation == null)
                return string.Empty;
            return m_tableValidation.TableMapStyle.MapStyleColumnName;
        }

        internal string GetDipColumnName()
        {
            return m_tableValidation.TableMapStyle.DipColumnName;
            
        }

        internal string GetDipDirectionColumnName()
        {
            return m_tableValidation.TableMapStyle.DipDirectionColumnName;
        }

        internal bool IsMapStyleColumnName(string columnName)
        {
            return (string.Compare(GetMapStyleColumnName(),columnName) == 0);
        }

        internal string GetMapStyleTypeString()
        {
            return m_tableValidation.TableMapStyle.GetMapStyleString();
        }

        /// <summary>
        /// Returns false when no table is selected or when the model reports that it did not
        /// refresh.
        /// </summary>
        internal bool RefreshServerTable()
        {
            bool refreshed = false;
            if (m_tableValidation != null)
                refreshed = m_tableValidation.RefreshServerData();

            return refreshed;
        }

        /// <summary>
        /// A column is read-only in two cases. The first is when it is the discover-code column of
        /// a structural table, matched case-sensitively. The second is when it carries a
        /// lookup-table rule with a non-null value; such columns are edited through the combo or
        /// groups menu in SetupEditingControls.
        /// </summary>
        internal bool GetColumnReadOnly(string name)
        {
            if((string.Compare(name,m_tableValidation.TableMapStyle.DiscoverCodeColumnName,false) == 0 && m_tableValidation.TableMapStyle.IsStructural))
            {
                return true;
            }

            MetadataRule rule = m_tableValidation.Rules[name].Where(dv => dv.RuleName == Properties.Settings.Default.MetadataRuleLookuptable).FirstOrDefault();
            if (rule != null && rule.Value != null)
                return true;

            return false;
        }

        /// <summary>
        /// The clipboard is cleared first, so when nothing is copied (a null value, or a
        /// non-boolean cell in edit mode) it ends up empty. The result is still true in those
        /// cases; false comes only from an exception. Copy mode is switched on just for the copy
        /// and switched back to Disable afterwards.
        /// </summary>
        internal bool CopyCellValueToClipboard(DataGridViewCell currentCell)
        {
            bool copied = true;

            try
            {
                Clipboard.Clear();
                object ClipboardValue = null;
                if (currentCell.Value != null)
                {
                    currentCell.DataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

                    // A boolean cell is copied whether it is in edit mode or not. Any other cell
                    // is copied only while it is not being edited. DateTime values are formatted
                    // through GetDateTimeString rather than taken raw.
                    if (!currentCell.IsInEditMode || currentCell.ValueType == typeof(System.Boolean))
                    {
                        if (currentCell.ValueType == typeof(System.DateTime))
                        {
                            ClipboardValue = GetDateTimeString(currentCell);
                        }
                        else
                        {
                            ClipboardValue = currentCell.Value;
                        }
                    }

                    if (ClipboardValue != null)
                    {
                        Clipboard.SetText(ClipboardValue.ToString());
                    }

                    currentCell.DataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
                }
            }
            catch (Exception)
            {
                copied = false;
            }
            return copied;
        }


        /// <summary>
        /// Pastes only when text is on the clipboard, with the same edit-mode rule as the copy. The
        /// binding source edit is committed only when TrySaveValue succeeds. The result is true
        /// when nothing was pasted and false only when an exception was thrown.
        /// </summary>
        internal bool CopyClipboardToCellValue(DataGridViewCell currentCell)
        {
            bool copied = true;
            try
            {
                if (currentCell != null)
                {
                    IDataObject iData = Clipboard.GetDataObject();
                    if (iData.GetDataPresent(DataFormats.Text))
                    {
                        object Value = iData.GetData(DataFormats.Text);
                        if (Value != null)
                        {
                            if (!currentCell.IsInEditMode || currentCell.ValueType == typeof(System.Boolean))
                            {
                                bool inputValid;
                                if (TrySaveValue(currentCell, Value, out inputValid))
                                    m_dataEntryForm.GridBindingSource.EndEdit();
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
                copied = false;
            }

            return copied;
        }

        /// <summary>
        /// Writes the value into the cell and then pushes it to the model through UpdateCellValue.
        /// For decimal columns, IsDecimalCellValueInvalid may replace the written value with its
        /// corrected one. For string columns, text too long for the table column width is stored in
        /// its truncated form. As shown, inputValid is always set to true.
        /// </summary>
        internal bool TrySaveValue(DataGridViewCell cell, object value, out bool inputValid)
        {
            inputValid = true;
            bool valueSaved = true;
            object originalValue = cell.Value;
            try
            {
                doUpdateCell = false;
                if (cell.ValueType == typeof(decimal))
                {
                    // Try to save the value
                    cell.Value = value;
                    IsDecimalCellValueInvalid(cell);
                }
                else if(cell.ValueType == typeof(string))
                {
                    string truncated;
                    // The string check is run on the incoming value. When it is too long for the
                    // column width, the truncated value is written instead.
                    if (CellValueValidation.IsStringValueTruncated(cell.OwningColumn.Name, ColumnTypeHelper.GetMapInfoTableColumnWidth(this.m_tableName, cell.OwningColumn.DataPropertyName), Convert.ToString(value), out truncated))
                    {
                        cell.Value = truncated;
                    }
                    else
                    {
                        cell.Value = value;
                    }
                }
                else
                {
                    cell.Value = value;
                }

                // On a failed update or any exception, the cell's Tag takes priority over the
                // value it held before the call when the old value is put back.
                if (!UpdateCellValue(cell))
                {
                    valueSaved = false;
                    cell.Value = (cell.Tag == null ? originalValue : cell.Tag);
                }
            }
            catch (Exception)
            {
                valueSaved = false;
                cell.Value = (cell.Tag == null ? originalValue : cell.Tag);
            }
            finally
            {
                doUpdateCell = true;
            }
            return valueSaved;
        }
        
        /// <summary>
        /// Shows the table picker with the names already open and opens each newly chosen table: it
        /// loads the tab data, stores the model with its selection, and hooks RowWarning. Names
        /// already in m_tableList are skipped. The returned list holds only the tables opened by
        /// this call.
        /// </summary>
        internal List<SelectedTable> LoadMapInfoTable()
        { 
            List<SelectedTable> tableList = new List<SelectedTable>();
            try
            {
                UI.SelectTables selectTables = new UI.SelectTables(m_tableList.Keys.ToList(),SelectTables.Mode.Multiselect);
                if (selectTables != null)
                {
                    DialogResult result = selectTables.ShowDialog(m_dataEntryForm);
                    if (result == DialogResult.OK)
                    {
                        IList<SelectedTable> list = selectTables.Selectedtables.ToList();
                        if (list != null)
                        {
                            
                            for (int i = 0; i < list.Count; i++)
                            {
                                // Runs once for each chosen table, before that table is checked
                                // against the open list.
                                m_dataEntryForm.ClearFilter();
                                SelectedTable selected = list[i];
                                if (!m_tableList.ContainsKey(list[i].TableName))
                                {
                                    // Try to open the table
                                    DataEntryValidation tableValidation = new DataEntryValidation(selected.Path);
                                    // The data is loaded before the table is added, so if the load
                                    // throws, this table is not added. The catch below then
                                    // abandons the remaining selections and the picklist refresh,
                                    // returning the tables opened so far.
                                    tableValidation.GetTabFileData();
                                    m_tableList.Add(selected.TableName,new DataContext(tableValidation,selected));
                                    SetupHandlers(tableValidation);
                                    tableList.Add(selected);
                                }
                            }
                        }
                    }
                    m_pickLists = PicklistHelper.GetAllNonEmptyPicklists();
                    selectTables.Close();
                    selectTables.Dispose();
                }
            }
            catch (Exception)
            {
            }
            return tableList;
        }

        /// <summary>
        /// An unknown key makes the dictionary indexer throw KeyNotFoundException; the "Unknown
        /// table key" exception is thrown only when the entry exists but has no model. Switching
        /// tables copies the table's flags and turns off the error-only filter.
        /// </summary>
        internal void SetTabSelected(string key)
        {
            DataContext context = m_tableList[key];
            if (context.Model != null)
            {
                // Set the selected Model and setup the property gateway
                // (used to decouple the gui from the model, by providing access to only the properties -28.08.12
                m_tableValidation = context.Model;
                SetupSelectedTable(context.Table);
                ApplyFilter(false);
            }
            else
            {
                throw new Exception("Unknown table key");
            }
        }

        /// <summary>
        /// A column is reported hidden only when the lookup for the visibility rule key succeeds
        /// for it. With no table selected, every column is visible.
        /// </summary>
        internal bool GetColumnVisible(string columnName)
        {
            MetadataRule rule;
            return (m_tableValidation == null || !m_tableValidation.Rules.LookupRuleForKey(out rule, Properties.Settings.Default.MetadataRuleVisible, columnName));
        }

        /// <summary>
        /// Reads the record id from the owning row's ROWID cell and passes the grid column index as
        /// the model's column ordinal.
        /// </summary>
        internal bool UpdateCellValue(DataGridViewCell currentCell)
        {
            return UpdateCell(Convert.ToInt32(currentCell.OwningRow.Cells[ROWID].Value), currentCell.OwningColumn.Index);
        }

        /// <summary>
        /// Returns false when no table is selected; UpdateRecordForCellValue makes the same model
        /// call.
        /// </summary>
        internal bool UpdateCell(int rowId, int colOrdinal)
        {
            bool updated = false;
            if (m_tableValidation != null)
                updated = m_tableValidation.UpdateRecordMiProTable(rowId, colOrdinal);
            return updated;
        }
        #endregion
        #region Private Methods

        private void SetupSelectedTable(SelectedTable table)
        {
            m_isTableLive = table.IsTableLive;
            m_tablePath = table.Path;
            m_tableName = table.TableName;
            m_selectedTableMappable = table.IsMappable;
            m_allowNewRecords = !m_selectedTableMappable;
            m_isValidated = table.IsValidated;
        }

        /// <summary>
        /// Handlers are attached when a table is opened in LoadMapInfoTable, not when it is
        /// selected, so warnings from every open table are forwarded.
        /// </summary>
        private void SetupHandlers(IDataEntryValidation model)
        {
            if (model != null)
                model.RowWarning += new EventHandler<RowWarningArgs>(_tableValidation_RowWarning);
        }

        /// <summary>
        /// Passes on the model as sender, not this controller.
        /// </summary>
        protected void _tableValidation_RowWarning(object sender, RowWarningArgs e)
        {
            if (RowWarning != null)
            {
                RowWarning(sender, e);
            }
        }

        internal event EventHandler<RowWarningArgs> RowWarning;

        /// <summary>
        /// Unsubscribing with a new delegate works because delegates compare equal when their
        /// target and method are the same.
        /// </summary>
        private void RemoveHandlers()
        {
            if (m_tableValidation != null)
                m_tableValidation.RowWarning -= new EventHandler<RowWarningArgs>(_tableValidation_RowWarning);
        }

        /// <summary>
        /// Asks the current model to read its tab data again and returns null when no table is
        /// selected.
        /// </summary>
        internal DataTable GetTabFileData()
        {
            DataTable sourceData = null;
            if (m_tableValidation != null)
                sourceData = m_tableValidation.GetTabFileData();

            return sourceData;
        }
        internal DataTable GetMapInfoTable()
        {
            DataTable sourceData = null;
            if (m_tableValidation != null)
                sourceData = m_tableValidation.MapInfoTable;

            return sourceData;
        }

        /// <summary>
        /// Columns the model reports as user-defined are not processed; with no table selected,
        /// every column is.
        /// </summary>
        internal bool CanProcessColumn(string columnName)
        {
            bool canprocess = true;
            if (m_tableValidation != null)
                canprocess = !m_tableValidation.IsUserDefinedColumn(columnName);

            return canprocess;
        }

        internal void CreateNewRow()
        {
            if (m_tableValidation != null)
                m_tableValidation.CreateNewRow();
        }

        internal void Synchronise()
        {
            if (m_tableValidation != null)
                m_tableValidation.SynchroniseTable();
        }

        internal bool RowCountChanged()
        {
            return (m_tableValidation != null && m_tableValidation.RowCountChanged());
        }

        internal bool VisibleChanged(List<int> rowList)
        {
            return (m_tableValidation != null && m_tableValidation.VisibleChanged(rowList));
        }

        /// <summary>
        /// The id cell is unboxed directly to int, so it must hold a boxed int. Rows whose id is
        /// zero or negative are not sent to the model.
        /// </summary>
        internal void UpdateRow(DataGridViewRow dgvr)
        {
            if (m_tableValidation != null)
            {
                int rowid = (int)dgvr.Cells[Properties.Settings.Default.RowId].Value;
                if(rowid > 0)
                    m_tableValidation.UpdateRow(rowid);
            }
        }
        /// <summary>
        /// Activation turns the model's change listening off, and Deactivated turns it back on.
        /// </summary>
        internal void Activated()
        {
            if(m_tableValidation != null)
                m_tableValidation.ListenForChanges(false);
        }

        internal void Deactivated()
        {
            if(m_tableValidation != null)
                m_tableValidation.ListenForChanges(true);
        }

        /// <summary>
        /// Collects the record ids from the ROWID cells, not the grid row indexes, and deletes them
        /// in one batch. An empty or null selection returns true without deleting; any exception
        /// returns false.
        /// </summary>
        internal bool DeleteRecords(DataGridViewSelectedRowCollection selectedRows)
        {
            bool deleted = true;
            try
            {
                if (selectedRows != null && selectedRows.Count > 0)
                {
                    List<int> rowIndexes = new List<int>();
                    foreach (DataGridViewRow dgvr in selectedRows)
                    {
                        rowIndexes.Add(Convert.ToInt32(dgvr.Cells[ROWID].Value));
                    }
                    m_tableValidation.BatchDeleteRows(rowIndexes.ToList());
                }
            }
            catch (Exception)
            {
                deleted = false;
            }
            return deleted;
        }


        internal void ReOpenTable()
        {
            m_tableValidation.ReOpenTable();
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException. Closing the selected table clears the
        /// current model, so later calls fall back to the null-guarded defaults. Otherwise the
        /// result is always true.
        /// </summary>
        internal bool CloseTable(string table)
        {
            // Close the table
            DataContext dataContext = m_tableList[table];
            if (m_tableValidation == dataContext.Model)
                m_tableValidation = null;

            m_tableList.Remove(table);
            return true;
        }

        /// <summary>
        /// Looks the column up in the current table; before any table is selected, m_tableName is
        /// empty.
        /// </summary>
        internal int GetColumnDecimalPlaces(string columnName)
        {
            return ColumnTypeHelper.GetMapInfoTableColumnDecimals(this.m_tableName, columnName);
        }

        /// <summary>
        /// Looks up the column type by the grid column's Name, where other helpers here use
        /// DataPropertyName, and formats the cell value for that type.
        /// </summary>
        internal string GetDateTimeString(DataGridViewCell currentCell)
        {
            
            string strTime = string.Empty;
            ColumnType ColType = ColumnTypeHelper.GetMapInfoTableColumnType(this.m_tableName, currentCell.OwningColumn.Name);

            Conversions.TryFormatDateTimeDisplayValue(ColType, currentCell.Value, out strTime);
            return strTime;
        }

        /// <summary>
        /// DateTime columns are put straight into edit mode, and any exception from that is
        /// swallowed. Other columns hide the combo first and then act only when a lookup rule
        /// exists. An exclusive lookup whose picklist has groups shows the groups menu instead of
        /// the combo; otherwise the combo is bound to the picklist's styles, placed over the cell
        /// and dropped down.
        /// </summary>
        internal void SetupEditingControls(Rectangle rect, DataGridViewColumn theCol, ComboBox cboValues)
        {
            int comboboxWidth = 0;
            if (theCol.ValueType == typeof(System.DateTime))
            {
                try
                {
                    theCol.DataGridView.BeginEdit(true);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
            else
            {
                cboValues.Visible = false;
                MetadataRule lookupRule = m_tableValidation.Rules[theCol.Name].Where(dv => dv.RuleName == Properties.Settings.Default.MetadataRuleLookuptable).FirstOrDefault();
                MetadataRule exclusiveRule = m_tableValidation.Rules[theCol.Name].Where(dv => dv.RuleName == Properties.Settings.Default.MetadataRuleExclusive).FirstOrDefault();
                // Counts as exclusive only when the exclusive rule's value is set, and the value
                // is cast to bool, so it must hold a boolean.
                bool exclusive = (exclusiveRule != null && exclusiveRule.Value != null && (bool)exclusiveRule.Value);
                if (lookupRule != null)
                {
                    string pickList = string.Empty;
                    
                    pickList = (string)lookupRule.Value;
                    object tmpValue = theCol.DataGridView.CurrentCell.Value;
                    if (!string.IsNullOrEmpty(pickList))
                    {
                        this.ActiveCell = theCol.DataGridView.CurrentCell;
                        // Matches picklist names exactly, with case.
                        PicklistBaseStyle picklist = this.m_pickLists.FirstOrDefault(e => (e.Name.Equals(pickList)));
                        if (picklist != null && picklist.Groups.Count >0)
                        {
                            if (exclusive)
                            {
                                m_groupsMenu.MaximumWidth = rect.Width;
                                m_groupsMenu.LoadDataContent(picklist.Groups.Order());
                                // The menu opens one pixel up and left of the cell rectangle and
                                // returns at once, so the combo below is left hidden.
                                m_groupsMenu.Show(theCol.DataGridView, rect.X - 1, rect.Y - 1);
                                // Style Menu (with groups)
                                return;
                            }
                        }
                        cboValues.ValueMember = "Description";
                        cboValues.DisplayMember = "Display";
                        try
                        {
                            // CanDo is held false while the data source and the cleared selection
                            // are set, and the finally block restores it even if binding throws.
                            Semaphore.CanDo = false;
                            cboValues.DataSource = PicklistHelper.GetPicklistStyles(picklist);
                            cboValues.SelectedValue = DBNull.Value;
                        }
                        finally
                        {
                            Semaphore.CanDo = true;
                        }
                        // Restores the cell's previous value into the list. Null, DBNull and
                        // empty strings are not restored.
                        if (!DBNull.Value.Equals(tmpValue))
                        {
                            if (tmpValue != null && tmpValue.ToString() != string.Empty)
                            {
                                if (!DBNull.Value.Equals(tmpValue))
                                    cboValues.SelectedValue = tmpValue;
                            }
                        }
                    }

                    cboValues.Height = rect.Height;
                    cboValues.Width = rect.Width;
                    // The cell rectangle is relative to the grid, so the grid's Left and Top are
                    // added to it.
                    cboValues.Left = rect.X + theCol.DataGridView.Left;
                    cboValues.Top = rect.Y + theCol.DataGridView.Top;
                    // An exclusive column allows only listed entries. Otherwise the combo is
                    // editable and starts from the cell's current text.
                    if (exclusive)
                        cboValues.DropDownStyle = ComboBoxStyle.DropDownList;
                    else
                    {
                        // Editable if no list of style is provided
                        cboValues.DropDownStyle = ComboBoxStyle.DropDown;
                        if (tmpValue != null && !DBNull.Value.Equals(tmpValue))
                            cboValues.Text = tmpValue.ToString();
                    }
                    cboValues.BringToFront();
                    cboValues.Visible = true;
                    cboValues.CalculateWidth(comboboxWidth);
                    cboValues.DroppedDown = true;
                    cboValues.Focus();
                }
            }
        }

        /// <summary>
        /// Handles a choice from the groups menu for ActiveCell. On a successful save, a map-style
        /// column also updates the cell's map object, then the cell is validated and the edit
        /// committed. On failure, TrySaveValue has already put the old value back.
        /// </summary>
        private void GroupsMenu_SaveSelectedValue(string saveValue)
        {
            bool inputValid;
            if (TrySaveValue(ActiveCell, saveValue, out inputValid))
            {
                if (this.IsMapStyleColumnName(ActiveCell.OwningColumn.Name))
                {
                    this.UpdateMapObjectForCell(Convert.ToInt32(ActiveCell.OwningRow.Cells[Properties.Settings.Default.RowId].Value), ActiveCell.ColumnIndex);
                }
                this.ValidateCellValue(ActiveCell);
                m_dataEntryForm.GridBindingSource.EndEdit();
            }
        }

        internal ColumnType GetDateTimePickerType(DataGridViewColumn dateTimeCol)
        {
            return m_tableValidation.GetColumnType(m_tableName, dateTimeCol.Name);
        }

        /// <summary>
        /// Date and any unlisted column type both give a plain CalendarCell; DateTimeCell and
        /// TimeCell are returned as CalendarCell.
        /// </summary>
        internal CalendarCell GetDateTimeCellTemplate(DataGridViewColumn dateTimeCol)
        {
            CalendarCell cellContent;

            switch (GetDateTimePickerType(dateTimeCol))
            {
                case ColumnType.Date:
                    cellContent = new CalendarCell();
                    break;

                case ColumnType.DateTime:
                    cellContent = new DateTimeCell();
                    break;

                case ColumnType.Time:
                    cellContent = new TimeCell();
                    break;
                
                default:
                    cellContent = new CalendarCell();
                    break;
            }
            return cellContent;
        }

        /// <summary>
        /// Chooses a .NET standard format by matching the column name, without regard to case,
        /// against the min and max rule names. A column named like the max date-time rule gets "g"
        /// (short date and time), a time rule gets "t", and anything else gets the short date "d".
        /// </summary>
        internal string GetDateTimeCellFormat(DataGridViewColumn dateTimeCol)
        { 
            // Default:
            string strFormat = "d";

            if(dateTimeCol.Name.ToLower() == Properties.Settings.Default.MetadataRuleMaxDateTimeValue.ToLower() ||dateTimeCol.Name.ToLower() == Properties.Settings.Default.MetadataRuleMinDateTimeValue.ToLower())
            {
                strFormat = "g";
            }
            else if(dateTimeCol.Name.ToLower() == Properties.Settings.Default.MetadataRuleMaxTimeValue.ToLower() ||dateTimeCol.Name.ToLower() == Properties.Settings.Default.MetadataRuleMinTimeValue.ToLower())
            {
                strFormat = "t";
            }
            else if(dateTimeCol.Name.ToLower() == Properties.Settings.Default.MetadataRuleMaxDateValue.ToLower() ||dateTimeCol.Name.ToLower() == Properties.Settings.Default.MetadataRuleMinDateValue.ToLower())
            {
                strFormat = "d";
            }
            return strFormat;
        }

        void setError(DataGridViewCell cell, string error)
        {
            cell.ErrorText = error;
        }

        /// <summary>
        /// Skips user-defined columns. For other columns, it reads the column's limit attribute
        /// and, when the value breaks that limit, writes back the value returned by
        /// IsDecimalValueInvalid and returns true. A DBNull value makes Convert.ToDecimal throw,
        /// which TrySaveValue treats as a failed save.
        /// </summary>
        internal bool IsDecimalCellValueInvalid(DataGridViewCell currentCell)
        {
            bool isOverflow = false; 
            // Check if value has magnitude overflow - do for float columns only at this stage
            if (CanProcessColumn(currentCell.OwningColumn.DataPropertyName) && currentCell != null)
            {
                ColumnType dummy;
                decimal val;
                string limitString = ColumnTypeHelper.GetMapInfoTableColumnAttribute(m_tableName, currentCell.OwningColumn.DataPropertyName, out dummy);

                if (CellValueValidation.IsDecimalValueInvalid(limitString, Convert.ToDecimal(currentCell.Value), out val))
                {
                    currentCell.Value = val;
                    isOverflow = true;
                }
            }
            return isOverflow;
        }

        internal void UpdateMapObjectForCell(int rowId, int colOrdinal)
        {
            if (m_tableValidation != null)
                m_tableValidation.UpdateMapObjectForCell(rowId, colOrdinal);
        }

        /// <summary>
        /// Reads the record id the same way as UpdateCellValue. The result is false when no table
        /// is selected.
        /// </summary>
        internal bool ValidateCellValue(DataGridViewCell currentCell)
        {
            return ApplyValidationRulesCell(Convert.ToInt32(currentCell.OwningRow.Cells[ROWID].Value), currentCell.OwningColumn.Index);
        }

        internal void ApplyValidationRulesRow(int rowId)
        {
            if (m_tableValidation != null)
                m_tableValidation.ApplyValidationRulesRow(rowId);
        }

        internal bool ApplyValidationRulesCell(int rowId, int colOrdinal)
        {
            bool valid = false;
            if (m_tableValidation != null)
                valid = m_tableValidation.ApplyValidationRulesCell(rowId, colOrdinal);
            
            return valid;
        }

        internal bool UpdateRecordForCellValue(int rowId, int colOrdinal)
        {
            bool updated = false;
            if (m_tableValidation != null)
                updated = m_tableValidation.UpdateRecordMiProTable(rowId, colOrdinal);

            return updated;
        }

        internal void ApplyValidationRulesTable()
        {
            if (m_tableValidation != null)
                m_tableValidation.ApplyValidationRulesTable();
        }

        /// <summary>
        /// Does nothing until the form has a binding source. Passing false removes the filter, so
        /// every row shows.
        /// </summary>
        internal void ApplyFilter(bool showErrorOnly)
        {
            if (m_dataEntryForm.GridBindingSource != null)
            {
                if (showErrorOnly)
                {
                    m_dataEntryForm.GridBindingSource.Filter = string.Format(Properties.Resources.RowInError, RowInErrorValue);
                }
                else
                {
                    m_dataEntryForm.GridBindingSource.Filter = null;
                }
            }
        }

        internal bool NeedToSaveTableData()
        {
            bool dirty = false;
            if (m_tableValidation != null)
                dirty = m_tableValidation.IsDirty();

            return dirty;
        }

        /// <summary>
        /// Deletes the new rows that have errors and saves the tab data straight away, only when
        /// such rows exist.
        /// </summary>
        internal void DeleteInvalidNewRecords()
        {
            if (m_tableValidation != null && m_tableValidation.NewRecordsContainErrors())
            {
                m_tableValidation.DeleteInvalidNewRows();
                m_tableValidation.SaveTabFileData();
            }
        }

        internal bool NewRecordsContainErrors()
        {
            bool hasError = false;
            if (m_tableValidation != null)
                hasError = m_tableValidation.NewRecordsContainErrors();

            return hasError;
        }

        internal bool SaveTableData()
        {
            bool saved = false;
            if (m_tableValidation != null)
                saved = m_tableValidation.SaveTabFileData();
            
            return saved;
        }

        /// <summary>
        /// Needs a selected table, as GetTableEditable below also does.
        /// </summary>
        internal void MakeTableEditable(bool isEdit)
        {
            this.m_tableValidation.SetTableEditable(isEdit);
        }

        internal bool GetTableEditable()
        {
            return m_tableValidation.GetMapperTableEditable();
        }
        
        /// <summary>
        /// Returns -1 when no table is selected.
        /// </summary>
        internal int MatchSelection()
        {
            if (m_tableValidation == null)
                return -1;
            return m_tableValidation.GetSelectedTableRow();
        }

        internal void SetSelectedTableRow(int rowID)
        {
            if (m_tableValidation == null)
                return;
            m_tableValidation.SetSelectedTableRow(rowID);
        }

        /// <summary>
        /// Lists only columns the model does not treat as user-defined. A column can change
        /// visibility when it has a rule besides the visibility one. For example, two rules
        /// including visibility gives 2 - 1 = 1, which allows it, while a lone visibility rule
        /// gives 1 - 1 = 0 and no rules gives 0 - 0 = 0, which do not.
        /// </summary>
        internal List<SelectedColumn> GetSelectedColumns(DataGridView dgv)
        {
            List<SelectedColumn> columnNames = new List<SelectedColumn>();
            if (m_tableValidation == null)
                return columnNames;
            IEnumerable<string> columns = dgv.Columns.Cast<DataGridViewColumn>().Select(col => col.Name);
            IEnumerable<string> mapColumns = columns.Where(col => m_tableValidation.IsUserDefinedColumn(col));
            IEnumerable<string> tabColumns = columns.Except(mapColumns);

            foreach (string colName in tabColumns)
            {
                MetadataRule dummy;
                int visibilityOrdinal = (m_tableValidation.Rules.LookupRuleForKey(out dummy, Properties.Settings.Default.MetadataRuleVisible, colName) ? 1 : 0);
                bool canChangeVisibility = m_tableValidation.Rules[colName].Count - visibilityOrdinal > 0;
                columnNames.Add(new SelectedColumn(colName, dgv.Columns[colName].Visible, canChangeVisibility));
            }

            return columnNames;
        }
        #endregion
    }

    /// <summary>
    /// Pairs an open table's model with its selection details. It is the value type of m_tableList,
    /// read back by SetTabSelected and CloseTable.
    /// </summary>
    internal class DataContext
    {
        internal IDataEntryValidation Model { get; set; }
        internal SelectedTable Table { get; set; }

        public DataContext(IDataEntryValidation model, SelectedTable table)
        {
            Model = model;
            Table = table;
        }
    }
}
