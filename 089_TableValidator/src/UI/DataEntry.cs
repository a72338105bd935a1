using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using TableValidator.Data;
using TableValidator.Events;
using TableValidator.General;

namespace TableValidator.UI
{
    /// <summary>
    /// Data entry form: one tab per opened table, a grid of its rows checked against the table's
    /// validation rules, and a drop-down for picklist columns. The work is done by
    /// Controllers.DataEntry.
    /// </summary>
    public class DataEntry : UtilityForm
    {
        private Controllers.DataEntry _myController;

        private ToolStrip toolStrip;
        private ToolStripButton btnOpen;
        private ToolStripButton btnCloseTable;
        private ToolStripButton btnSave;
        private ToolStripButton btnNewRow;
        private ToolStripButton btnDelete;
        private ToolStripButton btnValidate;
        private ToolStripButton btnErrorsOnly;
        private ToolStripButton btnEditable;
        private ToolStripButton btnAutoLabel;
        private ToolStripButton btnRefresh;
        private ToolStripDropDownButton btnColumns;
        private SelectionControl tabTables;
        private DataGridView dgvData;
        private ComboBox cboValues;
        private BindingSource _gridBindingSource;
        private Dictionary<string, TableStateInfo> _tableStates = new Dictionary<string, TableStateInfo>();
        private string _shownTab;

        public DataEntry()
        {
            InitializeComponent();

            _mapInfo = new Galrono.MIConnection(true, true);

            ConnectMapInfo(true);

            // The controller is created with this form. It must exist before SetupHandlers, which
            // subscribes to its RowWarning event.
            _myController = new Controllers.DataEntry(this);

            SetupHandlers();
            dgvData.DoubleBuffered(true);
            EnableButtons();
        }

        internal BindingSource GridBindingSource
        {
            get { return _gridBindingSource; }
        }

        /// <summary>
        /// Turns the errors-only filter off.
        /// </summary>
        internal void ClearFilter()
        {
            btnErrorsOnly.Checked = false;
            // A null filter shows every row again.
            _gridBindingSource.Filter = null;
        }

        private void InitializeComponent()
        {
            toolStrip = new ToolStrip();
            btnOpen = new ToolStripButton("Open Tables...", Properties.Resources.FileOpen_16);
            btnCloseTable = new ToolStripButton("Close Table");
            btnSave = new ToolStripButton(Properties.Resources.ButtonSave);
            btnNewRow = new ToolStripButton("New Row");
            btnDelete = new ToolStripButton("Delete Rows", Properties.Resources.DELETE_16);
            btnValidate = new ToolStripButton("Validate");
            btnErrorsOnly = new ToolStripButton("Errors Only") { CheckOnClick = true };
            btnEditable = new ToolStripButton("Editable in Map") { CheckOnClick = true };
            btnAutoLabel = new ToolStripButton("Auto Label...");
            btnRefresh = new ToolStripButton("Refresh");
            btnColumns = new ToolStripDropDownButton("Columns");
            toolStrip.Items.AddRange(new ToolStripItem[] { btnOpen, btnCloseTable, btnSave, new ToolStripSeparator(),
                btnNewRow, btnDelete, btnValidate, btnErrorsOnly, new ToolStripSeparator(),
                btnEditable, btnAutoLabel, btnRefresh, btnColumns });
            toolStrip.Renderer = new ToolStripBarRenderer();

            tabTables = new SelectionControl();
            tabTables.Dock = DockStyle.Top;

            _gridBindingSource = new BindingSource();
            dgvData = new DataGridView();
            dgvData.Dock = DockStyle.Fill;
            dgvData.DataSource = _gridBindingSource;
            dgvData.AllowUserToAddRows = false;
            dgvData.AllowUserToDeleteRows = false;
            dgvData.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

            cboValues = new ComboBox();
            cboValues.Visible = false;

            Controls.Add(cboValues);
            Controls.Add(dgvData);
            Controls.Add(tabTables);
            Controls.Add(toolStrip);
            Text = "Data Entry";
            Size = new Size(980, 560);
        }

        #region Handlers

        private void SetupHandlers()
        {
            btnOpen.Click += OpenTables;
            btnCloseTable.Click += CloseTable;
            btnSave.Click += (s, e) => SaveTable();
            btnNewRow.Click += NewRow;
            btnDelete.Click += DeleteRows;
            // Refresh repaints the grid so the new rule results show.
            btnValidate.Click += (s, e) => { _myController.ApplyValidationRulesTable(); dgvData.Refresh(); };
            btnErrorsOnly.Click += (s, e) => _myController.ApplyFilter(btnErrorsOnly.Checked);
            btnEditable.Click += (s, e) => _myController.MakeTableEditable(btnEditable.Checked);
            btnAutoLabel.Click += (s, e) => _myController.SetupAutoLabelling();
            // The table is bound again because the refresh replaces the grid's data.
            btnRefresh.Click += (s, e) => { _myController.RefreshServerTable(); BindTable(); };
            btnColumns.DropDownOpening += ColumnsOpening;

            tabTables.TabClickSelect += TabSelected;

            dgvData.CellClick += dgvData_CellClick;
            dgvData.CellEndEdit += dgvData_CellEndEdit;
            // This suppresses the grid's exception dialog and drops the bad edit, so the cell
            // keeps its last good value.
            dgvData.DataError += (s, e) => { e.ThrowException = false; dgvData.CancelEdit(); };
            dgvData.KeyDown += dgvData_KeyDown;
            dgvData.SelectionChanged += dgvData_SelectionChanged;

            cboValues.SelectionChangeCommitted += cboValues_SelectionChangeCommitted;
            cboValues.Leave += cboValues_Leave;

            _myController.RowWarning += (s, e) => MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            Activated += DataEntry_Activated;
            Deactivate += (s, e) => _myController.Deactivated();
            FormClosing += DataEntry_FormClosing;
        }

        private void OpenTables(object sender, EventArgs e)
        {
            List<SelectedTable> tables = _myController.LoadMapInfoTable();
            foreach (SelectedTable table in tables)
            {
                tabTables.Add(table);
            }
            if (tables.Count > 0)
            {
                // The last table opened becomes the shown tab.
                tabTables.Select(tables.Last().TableName);
            }
        }

        private void TabSelected(object sender, TabButtonArgs e)
        {
            // The grid state of the table left is kept and given back when its tab is chosen again.
            if (_shownTab != null && tabTables.ContainsKey(_shownTab))
            {
                // -1 marks that there was no current cell.
                _tableStates[_shownTab] = new TableStateInfo(dgvData.FirstDisplayedScrollingRowIndex,
                    dgvData.CurrentCell == null ? -1 : dgvData.CurrentCell.RowIndex,
                    dgvData.CurrentCell == null ? -1 : dgvData.CurrentCell.ColumnIndex,
                    _shownTab, btnErrorsOnly.Checked, -1, _myController.GetSelectedColumns(dgvData));
            }

            // The controller must switch tables first, because BindTable loads the controller's
            // selected table.
            _myController.SetTabSelected(e.Tab);
            _shownTab = e.Tab;
            BindTable();

            TableStateInfo state;
            if (_tableStates.TryGetValue(e.Tab, out state))
            {
                foreach (SelectedColumn column in state.Columns)
                    dgvData.Columns[column.Name].Visible = column.IsVisible;
                btnErrorsOnly.Checked = state.Filter;
                // The filter is applied before the current cell is restored, since filtering
                // changes the row count and the row indexes.
                _myController.ApplyFilter(state.Filter);
                // The indexes are checked against the rebound grid. WinForms throws when
                // CurrentCell is set to a hidden cell.
                if (state.CurrentRow >= 0 && state.CurrentRow < dgvData.Rows.Count && dgvData.Columns[state.CurrentCell].Visible)
                    dgvData.CurrentCell = dgvData.Rows[state.CurrentRow].Cells[state.CurrentCell];
                if (state.TopRow >= 0 && state.TopRow < dgvData.Rows.Count)
                    dgvData.FirstDisplayedScrollingRowIndex = state.TopRow;
            }
        }

        private void CloseTable(object sender, EventArgs e)
        {
            string active = tabTables.ActiveTab;
            // The save prompt covers the selected table. Cancel there leaves the table open.
            if (active == null || !PromptToSave())
                return;

            _myController.CloseTable(active);
            _tableStates.Remove(active);
            // Clearing this stops the next tab switch from storing state for the closed table.
            _shownTab = null;
            _gridBindingSource.DataSource = null;
            tabTables.closeTab(active);
            EnableButtons();
        }

        private void NewRow(object sender, EventArgs e)
        {
            _myController.CreateNewRow();
            if (dgvData.Rows.Count > 0)
                dgvData.CurrentCell = dgvData.Rows[dgvData.Rows.Count - 1].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        }

        private void DeleteRows(object sender, EventArgs e)
        {
            // The prompt runs only when whole rows are selected, and it shows how many will go.
            if (dgvData.SelectedRows.Count > 0 &&
                MessageBox.Show(this, string.Format("Delete {0} row(s)?", dgvData.SelectedRows.Count), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _myController.DeleteRecords(dgvData.SelectedRows);
            }
        }

        private void ColumnsOpening(object sender, EventArgs e)
        {
            // The list is rebuilt on each opening so the checks match the current column
            // visibility.
            btnColumns.DropDownItems.Clear();
            foreach (SelectedColumn column in _myController.GetSelectedColumns(dgvData))
            {
                // Columns without rules can't be toggled.
                var item = new ToolStripMenuItem(column.Name) { Checked = column.IsVisible, CheckOnClick = true, Enabled = column.HasRules };
                // The item text is the column name, which the handler uses to find the column.
                item.CheckedChanged += (s, a) => dgvData.Columns[((ToolStripMenuItem)s).Text].Visible = ((ToolStripMenuItem)s).Checked;
                btnColumns.DropDownItems.Add(item);
            }
        }

        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks give an index of -1.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            DataGridViewColumn column = dgvData.Columns[e.ColumnIndex];
            // The controller's own editing controls are used only for read-only or date columns it
            // can process. They are placed over the cell's display rectangle.
            if (_myController.CanProcessColumn(column.Name) && (column.ReadOnly || column.ValueType == typeof(DateTime)))
            {
                Rectangle rect = dgvData.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                _myController.SetupEditingControls(rect, column, cboValues);
            }
        }

        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!_myController.doUpdateCell)
                return;

            DataGridViewCell cell = dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell.ValueType == typeof(decimal))
                _myController.IsDecimalCellValueInvalid(cell);

            // The grid's pending edit is committed to the bound row before the controller writes
            // the cell.
            _gridBindingSource.EndEdit();
            if (_myController.UpdateCellValue(cell))
            {
                // The map object is redrawn only after a successful write to a style, dip or
                // dip-direction column. The id column is named in the settings.
                if (_myController.IsMapStyleColumnName(cell.OwningColumn.Name) || _myController.IsDipOrDipDirectionColumn(cell.OwningColumn.Name))
                {
                    _myController.UpdateMapObjectForCell(Convert.ToInt32(cell.OwningRow.Cells[Properties.Settings.Default.RowId].Value), cell.ColumnIndex);
                }
            }
            // The value is validated even when the write did not succeed.
            _myController.ValidateCellValue(cell);
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                // If the controller does not handle the key, the grid's default copy still runs.
                e.Handled = _myController.CopyCellValueToClipboard(dgvData.CurrentCell);
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                e.Handled = _myController.CopyClipboardToCellValue(dgvData.CurrentCell);
            }
        }

        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            // Only the user's own picks in the grid are sent to the host selection.
            if (ContainsFocus && dgvData.Focused && dgvData.CurrentRow != null && _myController.SelectedTableMappable)
            {
                int rowId = Convert.ToInt32(dgvData.CurrentRow.Cells[Properties.Settings.Default.RowId].Value);
                if (rowId > 0)
                    _myController.SetSelectedTableRow(rowId);
            }
        }

        private void cboValues_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (Semaphore.CanDo && _myController.ActiveCell != null)
            {
                // The selected value is used when the list has one. Otherwise the shown text is
                // used.
                SaveComboValue(cboValues.SelectedValue ?? cboValues.Text);
            }
        }

        private void cboValues_Leave(object sender, EventArgs e)
        {
            // A typed value is kept for non-exclusive lists.
            if (cboValues.DropDownStyle == ComboBoxStyle.DropDown && _myController.ActiveCell != null
                && cboValues.SelectedValue == null && cboValues.Text != Convert.ToString(_myController.ActiveCell.Value))
            {
                SaveComboValue(cboValues.Text);
            }
            cboValues.Visible = false;
        }

        private void SaveComboValue(object value)
        {
            DataGridViewCell cell = _myController.ActiveCell;
            bool inputValid;
            // If the save fails, no update or validation runs, but the list is still hidden.
            if (_myController.TrySaveValue(cell, value, out inputValid))
            {
                // Here only style columns redraw the map object. Dip columns do not.
                if (_myController.IsMapStyleColumnName(cell.OwningColumn.Name))
                {
                    _myController.UpdateMapObjectForCell(Convert.ToInt32(cell.OwningRow.Cells[Properties.Settings.Default.RowId].Value), cell.ColumnIndex);
                }
                _myController.ValidateCellValue(cell);
                _gridBindingSource.EndEdit();
            }
            cboValues.Visible = false;
            dgvData.Focus();
        }

        private void DataEntry_Activated(object sender, EventArgs e)
        {
            // With no table open, there is nothing to sync.
            if (tabTables.ActiveTab == null)
                return;

            _myController.Activated();
            // Rows added or removed in the host while the form was inactive are reloaded.
            if (_myController.RowCountChanged())
            {
                _myController.Synchronise();
            }

            // Follow the row selected in the host.
            int rowId = _myController.MatchSelection();
            if (rowId > 0)
            {
                DataGridViewRow row = dgvData.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Convert.ToInt32(r.Cells[Properties.Settings.Default.RowId].Value) == rowId);
                // A row that is missing or hidden is skipped, because a hidden cell can't become
                // current.
                if (row != null && row.Visible)
                    dgvData.CurrentCell = row.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            }
        }

        private void DataEntry_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!PromptToSave())
            {
                // Cancel at the save prompt keeps the form open.
                e.Cancel = true;
                return;
            }
            // The controller is disposed only when a table is open.
            if (tabTables.ActiveTab != null)
                _myController.Dispose();
        }

        #endregion

        /// <summary>
        /// Binds the selected table to the grid and sets up its columns from the table's rules.
        /// </summary>
        private void BindTable()
        {
            // The list is hidden because it may sit over a cell of the previous table.
            cboValues.Visible = false;
            _gridBindingSource.DataSource = _myController.GetMapInfoTable();

            foreach (DataGridViewColumn column in dgvData.Columns)
            {
                // Columns the controller can't process are hidden and locked.
                if (!_myController.CanProcessColumn(column.Name))
                {
                    column.Visible = false;
                    column.ReadOnly = true;
                    continue;
                }
                column.Visible = _myController.GetColumnVisible(column.Name);
                column.ReadOnly = _myController.GetColumnReadOnly(column.Name);
                if (column.ValueType == typeof(DateTime))
                {
                    CalendarCell template = _myController.GetDateTimeCellTemplate(column);
                    // Date columns get a CalendarCell template, and its format is copied so the
                    // shown text matches.
                    column.CellTemplate = template;
                    column.DefaultCellStyle.Format = template.Style.Format;
                }
                else if (column.ValueType == typeof(decimal) || column.ValueType == typeof(double))
                {
                    // For example, 2 places gives "F2", which shows 3.14159 as 3.14.
                    column.DefaultCellStyle.Format = "F" + _myController.GetColumnDecimalPlaces(column.Name);
                }
            }

            // Rules are applied after the columns are set up.
            _myController.ApplyValidationRulesTable();
            btnEditable.Checked = _myController.SelectedTableMappable && _myController.GetTableEditable();
            EnableButtons();
        }

        private void EnableButtons()
        {
            bool open = tabTables.ActiveTab != null;
            // Each of these buttons needs only an open table.
            btnCloseTable.Enabled = btnSave.Enabled = btnDelete.Enabled = btnValidate.Enabled = btnErrorsOnly.Enabled = btnRefresh.Enabled = btnColumns.Enabled = open;
            btnNewRow.Enabled = open && _myController.AllowNewRecords;
            btnEditable.Enabled = open && _myController.SelectedTableMappable;
            btnAutoLabel.Enabled = open && _myController.IsStructural();
        }

        private bool SaveTable()
        {
            if (_myController.NewRecordsContainErrors())
            {
                // Yes deletes the faulty new rows, No saves them as they are, and Cancel saves
                // nothing.
                DialogResult answer = MessageBox.Show(this, "New rows have errors. Delete them before saving?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Cancel)
                    return false;
                if (answer == DialogResult.Yes)
                    _myController.DeleteInvalidNewRecords();
            }
            return _myController.SaveTableData();
        }

        /// <summary>
        /// Asks to save the selected table when it has changes. Returns false when the user cancels.
        /// </summary>
        private bool PromptToSave()
        {
            if (!_myController.NeedToSaveTableData())
                return true;

            DialogResult answer = MessageBox.Show(this, string.Format("Save the changes to {0}?", _myController.TableName), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (answer == DialogResult.Cancel)
                return false;
            if (answer == DialogResult.Yes)
                SaveTable();
            return true;
        }
    }
}
