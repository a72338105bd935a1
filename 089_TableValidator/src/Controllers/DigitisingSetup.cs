/*
 * Sets up the validation rules a user attaches to each field of a chosen vector table, shown as
 * rows of a DataGridView, and decides whether those rules can be saved. A caller builds the object
 * with the table access layer, picks a table through LoadMapInfoTable, and then, as cells are
 * selected and edited, calls SetupCellEditState, SetupDefaultColumn, ToggleCellsParameterField and
 * SetupEditingControls to lock, colour and fill the grid's editing controls. validateRow and
 * validateTable apply type, bound, picklist and Dip/DipDirection/DiscoverCode rules, reporting
 * problems through each cell's ErrorText. The loaded picklists, the selected table's details and
 * the cell under a groups menu edit are kept in fields that these methods share.
 */
#region Using

using Galrono;
using Galrono.StructureSymbols;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.General;
using Galrono.StylesLibrary.Picklists;
using Galrono.Windows;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TableValidator.Data;
using TableValidator.General;
using TableValidator.Properties;
using TableValidator.UI;
using PicklistBaseStyle = Galrono.StylesLibrary.BaseLibrary.PicklistBaseStyle;
using BasePicklist = Galrono.StylesLibrary.BaseLibrary.PicklistBaseStyle;
#endregion

namespace TableValidator.Controllers
{
    /// <summary>
    /// Drives one rule-editing session over a single table: it holds the table access object, the
    /// project's non-empty picklists and the pop-up groups menu, and it reads and writes grid cells
    /// by the column names kept in Settings.Default.
    /// </summary>
    internal class DigitisingSetup
    {
        #region Members

        /// <summary>
        /// Table access layer supplied by the caller; every metadata, projection, open-table,
        /// dirty-state and save call is passed on to it.
        /// </summary>
        private ISetupTableFields _digitiseTable;

        /// <summary>
        /// Picklists loaded once in the constructor; it stays null when no table access object was
        /// given, and the lookup combos then get no data source.
        /// </summary>
        private IList<PicklistBaseStyle> _pickLists;

        /// <summary>
        /// Cell that a value picked in the groups menu is written back to; set in
        /// SetupEditingControls just before the menu is shown.
        /// </summary>
        private DataGridViewCell _dgvCell;

        /// <summary>
        /// Pop-up used instead of the values combo when an exclusive picklist with groups supplies
        /// the default value.
        /// </summary>
        private GroupsMenu _groupsMenu;

        internal string TableName { get { return _tableName; } }
        internal string TablePath { get { return _tablePath; } }
        internal string TableProjection { get { return _tableProjection; } }
        /// <summary>
        /// Copied from the table chosen in LoadMapInfoTable; starts true until a table has been
        /// chosen.
        /// </summary>
        internal bool IsValidated { get { return _isValidated; } }
        internal bool IsMappable { get { return _isMappable; } }

        /// <summary>
        /// Read and written by the groups menu path; GroupsMenu_SaveSelectedValue needs it to be
        /// non-null.
        /// </summary>
        internal DataGridViewCell ActiveCell { get { return _dgvCell; } set { _dgvCell = value; } }

        #endregion Members

        #region Defines

        /// <summary>
        /// These five values change only when LoadMapInfoTable accepts a selection, so they keep
        /// the previous table's values if the dialog is cancelled.
        /// </summary>
        private string _tableName = string.Empty;
        private string _tablePath = string.Empty;
        private string _tableProjection = string.Empty;
        private bool _isValidated = true;
        /// <summary>
        /// Starts true; it is passed to the function list so that function choices depend on
        /// whether the table is mappable, and it also gates the Map Style column.
        /// </summary>
        private bool _isMappable = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Picklists are read only when a table access object is present; the groups menu is
        /// created and hooked up in every case, so its selection event always reaches
        /// GroupsMenu_SaveSelectedValue.
        /// </summary>
        internal DigitisingSetup(ISetupTableFields tableFields)
        {
            _digitiseTable = tableFields;
            if (_digitiseTable != null)
            {
                _pickLists = PicklistHelper.GetAllNonEmptyPicklists();
            }

            _groupsMenu = new General.GroupsMenu();
            _groupsMenu.SaveSelectedValue += GroupsMenu_SaveSelectedValue;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases the table access object by casting it to IDisposable, so the object passed in
        /// must implement that interface or the cast throws.
        /// </summary>
        internal void Dispose()
        {
            ((IDisposable)_digitiseTable).Dispose();
        }

        /// <summary>
        /// Hands back the open vector tables as the table layer reports them, with no filtering
        /// here.
        /// </summary>
        internal IList<string> GetOpenTables()
        {
            return _digitiseTable.GetOpenVectorTables();
        }

        internal string GetWorkingDirectory()
        {
            return _digitiseTable.WorkingDirectory;
        }

        internal string GetProjectionName()
        {
            return _digitiseTable.Projection;
        }

        /// <summary>
        /// Shows the table-selection dialog modally, passing in the current table name, and copies
        /// the first selected table's path, name, mappable flag, projection and validated flag into
        /// the fields. Returns true only when the dialog closes with OK, at least one table is
        /// selected and that table has a non-empty name. Any exception inside the dialog flow makes
        /// it return false.
        /// </summary>
        internal bool LoadMapInfoTable(Form setupForm)
        {
            bool useAssigned = false;

            try
            {
                using (var table = new UI.SelectTables(_tableName))
                {
                    if (table != null)
                    {
                        DialogResult dlgResult = table.ShowDialog(setupForm);
                        if (dlgResult == DialogResult.OK)
                        {
                            // Only the first entry is used, even when the dialog returns several
                            // selected tables.
                            IList<SelectedTable> selectedTables = table.Selectedtables;
                            if (selectedTables != null && selectedTables.Count > 0)
                            {
                                _tablePath = selectedTables[0].Path;
                                _tableName = selectedTables[0].TableName;
                                _isMappable = selectedTables[0].IsMappable;
                                _tableProjection = selectedTables[0].TableProjection;
                                _isValidated = selectedTables[0].IsValidated;
                                // An OK with a blank table name still overwrites the fields but
                                // reports false.
                                useAssigned = !string.IsNullOrEmpty(_tableName);
                            }
                        }
                        table.Close();
                        table.Dispose();
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions are swallowed and reported only as a false result, so fields may
                // already hold partly copied values.
                useAssigned = false;
            }

            return useAssigned;
        }

        internal DataTable GetTableMetadata(string tableName)
        {
            return _digitiseTable.GetTableMetadata(tableName);
        }

        internal IList<PicklistBaseStyle> GetLookupTables()
        {
            return _pickLists;
        }

        /// <summary>
        /// Fills the function combo with the functions for the given column type and the table's
        /// mappable flag, leaving out the functions in toExclude. Both value and display come from
        /// each item's Name.
        /// </summary>
        internal void PopulateMiProFunctionsCombo(ComboBox cboMiProFunctions, ColumnType colType, List<MiProFunction> toExclude)
        {
            // Detaching the old list first lets ValueMember and DisplayMember be changed before
            // the new list is bound.
            cboMiProFunctions.DataSource = null;
            cboMiProFunctions.ValueMember = "Name";
            cboMiProFunctions.DisplayMember = "Name";
            cboMiProFunctions.DataSource = MiProFunctions.GetMiProFunctionListByType(colType, _isMappable, toExclude);
        }

        /// <summary>
        /// Binds every loaded picklist to the combo by Name; with no picklists loaded the combo is
        /// left without a data source.
        /// </summary>
        internal void PopulateLookupCombo(ComboBox cboPicklist)
        {
            cboPicklist.DataSource = null;
            cboPicklist.ValueMember = "Name";
            cboPicklist.DisplayMember = "Name";

            IList<PicklistBaseStyle> returnLists = GetLookupTables();
            if (returnLists == null)
            {
                cboPicklist.DataSource = null;
                return;
            }

            cboPicklist.DataSource = returnLists;
        }

        /// <summary>
        /// Same as the overload above, but when excludeStructuralPicklist is true only picklists
        /// whose exact runtime type is not StructurePicklist are offered. SetupEditingControls uses
        /// this to stop a second structural picklist from being chosen.
        /// </summary>
        internal void PopulateLookupCombo(ComboBox cboPicklist, bool excludeStructuralPicklist)
        {
            cboPicklist.DataSource = null;
            cboPicklist.ValueMember = "Name";
            cboPicklist.DisplayMember = "Name";

            IList<PicklistBaseStyle> returnLists = GetLookupTables();
            if (returnLists == null)
            {
                cboPicklist.DataSource = null;
                return;
            }

            if (excludeStructuralPicklist)
            {
                // The type test is exact, so a class derived from StructurePicklist would still be
                // listed.
                cboPicklist.DataSource = returnLists.Where(p => p.GetType() != typeof(StructurePicklist)).ToList();
            }
            else
            {
                cboPicklist.DataSource = returnLists;
            }
        }

        /// <summary>
        /// Fills the values combo with the styles of the picklist whose name exactly matches
        /// selectedPicklist. Each item stores the style Description as its value and shows the
        /// item's Display text.
        /// </summary>
        internal void PopulateValuesCombo(string selectedPicklist, ComboBox cboValues)
        {
            cboValues.DataSource = null;
            cboValues.ValueMember = "Description";
            cboValues.DisplayMember = "Display";

            // Null styles are dropped before each remaining style is turned into a display item
            // built from its Description and Comment.
            var displayValues = PicklistHelper.GetPicklistStyles(_pickLists.Where(pl => pl.Name == selectedPicklist).FirstOrDefault()).Where(value => value != null).Select(value => new DisplayableValueItem(value.Description, value.Comment));
            // An empty result leaves the combo with no data source rather than an empty list.
            cboValues.DataSource = displayValues.Count() > 0 ? displayValues.ToList<DisplayableValueItem>() : null;
        }

        /// <summary>
        /// Opens the right editor for the clicked rule cell. Date and time bound cells, and default
        /// cells on date/time fields, are edited in place; lookup, function and default cells get
        /// the shared combo, or the groups menu, laid over the cell. rect is the cell's rectangle
        /// inside the grid, and the combo is moved by the grid's own Left and Top so it lands on
        /// the cell within the parent.
        /// </summary>
        internal void SetupEditingControls(Rectangle rect, DataGridViewCell currentCell, ComboBox cboValues)
        {
            int intWidth = 0;
            DataGridViewColumn dgvColumn = currentCell.OwningColumn;
            DataGridViewCell dgvCell = null;

            // selected cell and column enum data type.
            var columnTypeHelper = new TableValidator.Data.ColumnTypeHelper(currentCell.OwningRow.Cells[Settings.Default.FieldColumnDataType].Value.ToString());

            // Any click in the default value column replaces that column's cell template with
            // GeneralCell before any other test is made.
            if (dgvColumn.Name == Settings.Default.MetadataRuleDefaultValue)
            {
                dgvColumn.CellTemplate = new GeneralCell();
            }

            // if we are dealing with Data time type and it is a default value, turn on editing
            if (columnTypeHelper.IsDateTimeField() && dgvColumn.Name == Settings.Default.MetadataRuleDefaultValue)
            {
                // In-place editing, with the edit text selected, is used for date/time defaults,
                // so no combo is shown for them.
                currentCell.DataGridView.BeginEdit(true);
                return;
            }

            // The six min/max date, date-time and time columns also edit in place, but only on
            // date/time fields; on other field types these columns fall through and get no editor
            // here.
            if (columnTypeHelper.IsDateTimeField())
            {
                if (dgvColumn.Name == Settings.Default.MetadataRuleMaxDateTimeValue || dgvColumn.Name == Settings.Default.MetadataRuleMaxDateValue
                    || dgvColumn.Name == Settings.Default.MetadataRuleMaxTimeValue || dgvColumn.Name == Settings.Default.MetadataRuleMinDateTimeValue
                    || dgvColumn.Name == Settings.Default.MetadataRuleMinDateValue || dgvColumn.Name == Settings.Default.MetadataRuleMinTimeValue)
                {
                    currentCell.DataGridView.BeginEdit(true);
                    return;
                }
            }

            // Column names are matched without regard to case here, unlike the exact matches
            // above.
            if (dgvColumn.Name.ToLower() == Settings.Default.MetadataRuleLookuptable.ToLower() ||
                dgvColumn.Name.ToLower() == Settings.Default.MetadataRuleDefaultValue.ToLower() ||
                dgvColumn.Name.ToLower() == Settings.Default.MetadataRuleFunction.ToLower())
            {
                //check to see the cell is readonly.
                if (!currentCell.ReadOnly)
                {
                    bool showEditingControl = false;

                    // The combo takes the cell's size and position before its contents are chosen,
                    // so every branch below shows it in the same place.
                    cboValues.Height = rect.Height;
                    cboValues.Width = rect.Width;
                    cboValues.Left = rect.X + dgvColumn.DataGridView.Left;
                    cboValues.Top = rect.Y + dgvColumn.DataGridView.Top;

                    if (dgvColumn.Name.ToLower() == Settings.Default.MetadataRuleLookuptable.ToLower())
                    {
                        // selected value in the cell
                        string selectedLookupTable = Convert.ToString(currentCell.Value);

                        // Looks across the whole grid for a row whose lookup is a structural
                        // picklist; dgvCell is set to that row's lookup cell when one is found.
                        bool structPicklistDefined = validStructPicklistDefined(currentCell.OwningRow, ref dgvCell);

                        if (structPicklistDefined)
                        {
                            // Structural picklists are hidden only when one is already used and
                            // this cell does not hold that same picklist name. For example, if
                            // another row uses the structural picklist, this cell's list leaves
                            // structural picklists out; if this cell is the one holding it, they
                            // stay listed so the value can still be shown.
                            structPicklistDefined = string.Compare(selectedLookupTable, Convert.ToString(dgvCell.Value)) != 0;
                        }

                        PopulateLookupCombo(cboValues, structPicklistDefined);

                        showEditingControl = true;

                        if (selectedLookupTable != null)
                        {
                            cboValues.SelectedValue = selectedLookupTable;
                        }
                        cboValues.DropDownStyle = ComboBoxStyle.DropDownList;
                        // Only the lookup column adds this allowance, so the other branches size
                        // the combo with a width of zero.
                        intWidth = 25; // width of the down arrow
                    }
                    else if (dgvColumn.Name.ToLower() == Settings.Default.MetadataRuleFunction.ToLower())
                    {
                        // The function combo opens only when the field type allows functions;
                        // otherwise showEditingControl stays false and nothing is shown.
                        if (columnTypeHelper.CanEditMiProFunction)
                        {
                            string selectedMiProFunction = Convert.ToString(currentCell.Value);
                            // Functions already in use in any row are left out, so Dip,
                            // DipDirection and DiscoverCode can each be picked once in the grid.
                            PopulateMiProFunctionsCombo(cboValues, ColumnTypeHelper.ParseColumnTypeValueToEnum(currentCell.OwningRow.Cells[Settings.Default.FieldColumnDataType].Value.ToString()), GetFunctionNames(currentCell));

                            showEditingControl = true;
                            if (selectedMiProFunction != null)
                            {
                                cboValues.SelectedValue = selectedMiProFunction;
                            }
                            cboValues.DropDownStyle = ComboBoxStyle.DropDownList;
                        }
                    }
                    else if (dgvColumn.Name.ToLower() == Settings.Default.MetadataRuleDefaultValue.ToLower())
                    {
                        // Without a lookup table the default value is a picklist choice only for
                        // Logical fields, which get a fixed True/False list; every other type gets
                        // no combo here.
                        if (currentCell.OwningRow.Cells[Settings.Default.MetadataRuleLookuptable].Value is DBNull)
                        {
                            if (currentCell.OwningRow.Cells[Settings.Default.FieldColumnDataType].Value.ToString().Equals(Galrono.ColumnType.Logical.ToString()))
                            {
                                cboValues.DataSource = null;
                                cboValues.Items.Clear();
                                cboValues.Items.Add(true);
                                cboValues.Items.Add(false);
                                showEditingControl = true;
                            }
                            else
                            {
                                showEditingControl = false;
                            }
                        }
                        else
                        {
                            // selected value in the cell
                            string selectedValue = Convert.ToString(currentCell.Value);
                            showEditingControl = true;

                            // The lookup cell is known to be non-DBNull in this branch, so it is
                            // read directly as a string.
                            string pickList = (string)currentCell.OwningRow.Cells[Settings.Default.MetadataRuleLookuptable].Value;
                            object ie = currentCell.OwningRow.Cells[Settings.Default.MetadataRuleExclusive].Value;
                            // A DBNull Exclusive cell counts as not exclusive.
                            bool isExclusive = ie != DBNull.Value && (bool)ie;

                            // Recorded before the menu is shown because the menu's selection event
                            // writes into this cell later.
                            ActiveCell = dgvColumn.DataGridView.CurrentCell;
                            var selectedPickList = _pickLists.Where(e => e.Name.Equals(pickList)).FirstOrDefault();
                            // The groups menu is used only when the picklist is both exclusive and
                            // has at least one group; other cases fall through to the flat values
                            // combo.
                            if (selectedPickList != null && selectedPickList.Groups.Count > 0)
                            {
                                if (isExclusive)
                                {
                                    _groupsMenu.MaximumWidth = rect.Width;
                                    _groupsMenu.LoadDataContent(selectedPickList.Groups.Order());
                                    // The menu is drawn one pixel up and left of the cell so it
                                    // covers the cell's border, and the method returns without
                                    // showing the combo.
                                    _groupsMenu.Show(dgvColumn.DataGridView, rect.X - 1, rect.Y - 1); //cell location
                                    return;
                                }
                            }

                            // The combo is filled from the picklist named in this row's lookup
                            // cell, and the current value is then selected and typed in so a
                            // free-text value is still shown.
                            PopulateValuesCombo(pickList, cboValues);
                            if (selectedValue != null)
                            {
                                cboValues.SelectedValue = selectedValue;
                                cboValues.Text = selectedValue;
                            }

                            // Exclusive picklists limit the default to listed values, so the combo
                            // is made non-editable.
                            if (isExclusive)
                            {
                                cboValues.DropDownStyle = ComboBoxStyle.DropDownList;
                            }
                            else
                            {
                                cboValues.DropDownStyle = ComboBoxStyle.DropDown; //Ok to use the combo as a drop down control. This way you can type a value in it.
                            }
                        }
                    }

                    // A non-null cell value is also set as the selected item, which here applies
                    // to the True/False list as well.
                    if (!(currentCell.Value is DBNull))
                    {
                        cboValues.SelectedItem = currentCell.Value;
                    }

                    // The combo is shown, dropped open and focused only when a branch above chose
                    // to; the read-only test earlier keeps locked cells from getting an editor.
                    if (showEditingControl)
                    {
                        // The width allowance chosen above is passed in here; it is 25 for the
                        // lookup column and 0 otherwise.
                        cboValues.CalculateWidth(intWidth);
                        cboValues.BringToFront();
                        cboValues.Visible = true;
                        cboValues.DroppedDown = true;
                        cboValues.Focus();
                    }                
                }
            }
        }

        /// <summary>
        /// Look at rows and decide what functions are in use.
        /// </summary>
        /// <param name="currentCell"></param>
        /// <returns></returns>
        private List<MiProFunction> GetFunctionNames(DataGridViewCell currentCell)
        {
            // Returns one entry for each of Dip, DipDirection and DiscoverCode found in the
            // function column of any row, the current row included, with no repeats.
            List<MiProFunction> toExclude = new List<MiProFunction>();

            // Each of the three checks reads every row's function cell with ToString, so these
            // cells are expected to hold a value rather than null.
            if (currentCell.DataGridView.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.DipDirection.ToString())).Any())
            {
                toExclude.Add(new MiProFunction(MiProFunction.FunctionName.DipDirection));
            }

            if (currentCell.DataGridView.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.Dip.ToString())).Any())
            {
                toExclude.Add(new MiProFunction(MiProFunction.FunctionName.Dip));
            }

            if (currentCell.DataGridView.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.DiscoverCode.ToString())).Any())
            {
                toExclude.Add(new MiProFunction(MiProFunction.FunctionName.DiscoverCode));
            }

            return toExclude;
        }

        /// <summary>
        /// Sets the cell's error text; an empty string clears the error icon.
        /// </summary>
        internal void setError(DataGridViewCell cell, string error)
        {
            cell.ErrorText = error;
        }

        //
        // show error. Check if you have a structural picklist defined
        //
        internal bool validateStructSymbolRequirements(DataGridView dgvTableFields)
        {
            // Returns false only when some row uses Dip, DipDirection or DiscoverCode and no row
            // has any lookup table at all. Whether that lookup is structural is not checked here.
            bool result = true;

            // A single pass finds out whether any of the three structural functions is used
            // anywhere in the grid.
            bool miProFcnDefined = dgvTableFields.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.Dip.ToString()) || r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.DipDirection.ToString()) || r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.DiscoverCode.ToString())).Any();

            if (miProFcnDefined)
            {
                // Any lookup value other than DBNull counts, structural or not.
                bool structPicklistDefined = dgvTableFields.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[Settings.Default.MetadataRuleLookuptable].Value != DBNull.Value).Any();

                if (!structPicklistDefined)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs validateRow on each row in order and stops at the first failure. After a row
        /// passes, it also fails if any cell of that row still carries error text, such as a
        /// message that the function checks left on the row's lookup cell.
        /// </summary>
        internal bool validateTable(DataGridView dgvTableFields)
        {
            foreach (DataGridViewRow dgvRow in dgvTableFields.Rows)
            {
                if (!validateRow(dgvRow)) return false;

                foreach (DataGridViewCell dgvCell in dgvRow.Cells)
                {
                    if (dgvCell.ErrorText != string.Empty)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Locks, unlocks, clears and recolours the rule cells of a row after its Parameter
        /// (function) cell changes. It acts only when the cell's column name equals the Parameter
        /// resource text. loadOrSaveForm true keeps existing values and only changes read-only
        /// state; clearedCellValue holds the value that was just removed when the user clears the
        /// cell.
        /// </summary>
        internal void ToggleCellsParameterField(DataGridViewCell currentCell, bool loadOrSaveForm = false, string clearedCellValue = "")
        {
            if (currentCell != null && currentCell.OwningColumn.Name == Resources.GridTableFieldsColumnParameter)
            {
                DataGridViewRow dgvRow = currentCell.OwningRow;
                bool valueReady = false;
                // Field type decides which cells ResetReadOnly may unlock again.
                ColumnTypeHelper columnHelper = new ColumnTypeHelper(Convert.ToString(dgvRow.Cells[Settings.Default.FieldColumnDataType].Value));

                //
                // if it is null, then return the fields back to it original state
                //
                if (currentCell.Value == DBNull.Value || currentCell.Value == null)
                {
                    // A cleared function is undone only during live editing and only when a
                    // previous value is given; otherwise nothing changes and no cells are
                    // recoloured.
                    if (!loadOrSaveForm && !string.IsNullOrEmpty(clearedCellValue))
                    {
                        dgvRow.Cells[Settings.Default.MetadataRuleIncrement].Value = DBNull.Value;
                        dgvRow.Cells[Settings.Default.MetadataRuleDefaultValue].Value = null;

                        dgvRow.Cells[Settings.Default.MetadataRuleMinNumericValue].Value = DBNull.Value;
                        dgvRow.Cells[Settings.Default.MetadataRuleMaxNumericValue].Value = DBNull.Value;

                        ResetReadOnly(dgvRow, columnHelper);
                        valueReady = true;
                    }
                }
                else
                {
                    // A newly chosen function wipes the increment and default during live editing;
                    // on load or save they are kept so stored rules survive.
                    if (!loadOrSaveForm)
                    {
                        dgvRow.Cells[Settings.Default.MetadataRuleIncrement].Value = DBNull.Value;
                        dgvRow.Cells[Settings.Default.MetadataRuleDefaultValue].Value = null;
                    }

                    // Cells are first unlocked to what the field type allows, and the switch then
                    // locks the ones the chosen function takes over.
                    ResetReadOnly(dgvRow, columnHelper);

                    string selectedValue = Convert.ToString(currentCell.Value);

                    // Case labels are function names as stored in the cell; any other non-empty
                    // value takes the default branch.
                    switch (selectedValue)
                    {
                        case "Dip":
                        case "DipDirection":
                            dgvRow.Cells[Settings.Default.MetadataRuleIncrement].ReadOnly = true;
                            valueReady = true;
                            break;

                        // MapX, MapY and DiscoverCode fill the field themselves, so increment,
                        // default and numeric bounds are locked, and the bounds are emptied when
                        // not loading or saving.
                        case "MapX":
                        case "MapY":
                        case "DiscoverCode":
                            dgvRow.Cells[Settings.Default.MetadataRuleIncrement].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleDefaultValue].ReadOnly = true;
                            if (!loadOrSaveForm)
                            {
                                dgvRow.Cells[Settings.Default.MetadataRuleMinNumericValue].Value = DBNull.Value;
                            }
                            if (!loadOrSaveForm)
                            {
                                dgvRow.Cells[Settings.Default.MetadataRuleMaxNumericValue].Value = DBNull.Value;
                            }
                            dgvRow.Cells[Settings.Default.MetadataRuleMinNumericValue].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleMaxNumericValue].ReadOnly = true;
                            valueReady = true;
                            break;
                        // Current date or time functions supply the value, so all six date and
                        // time bounds are emptied (except on load or save) and locked, together
                        // with increment and default.
                        case "CurrentDate":
                        case "CurrentTime":
                        case "CurrentDateTime":
                            if (!loadOrSaveForm)
                            {
                                dgvRow.Cells[Settings.Default.MetadataRuleMaxDateTimeValue].Value = DBNull.Value;
                            }
                            if (!loadOrSaveForm)
                            {
                                dgvRow.Cells[Settings.Default.MetadataRuleMinDateTimeValue].Value = DBNull.Value;
                            }
                            if (!loadOrSaveForm)
                            {
                                dgvRow.Cells[Settings.Default.MetadataRuleMaxDateValue].Value = DBNull.Value;
                            }
                            if (!loadOrSaveForm)
                            {
                                dgvRow.Cells[Settings.Default.MetadataRuleMinDateValue].Value = DBNull.Value;
                            }
                            if (!loadOrSaveForm)
                            {
                                dgvRow.Cells[Settings.Default.MetadataRuleMaxTimeValue].Value = DBNull.Value;
                            }
                            if (!loadOrSaveForm)
                            {
                                dgvRow.Cells[Settings.Default.MetadataRuleMinTimeValue].Value = DBNull.Value;
                            }
                            dgvRow.Cells[Settings.Default.MetadataRuleMaxDateTimeValue].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleMinDateTimeValue].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleMaxDateValue].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleMinDateValue].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleMaxTimeValue].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleMinTimeValue].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleIncrement].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleDefaultValue].ReadOnly = true;
                            valueReady = true;
                            break;

                        // Dip and DipDirection leave the default and numeric bounds editable;
                        // every other value locks default and increment.
                        default:
                            dgvRow.Cells[Settings.Default.MetadataRuleIncrement].ReadOnly = true;
                            dgvRow.Cells[Settings.Default.MetadataRuleDefaultValue].ReadOnly = true;
                            valueReady = true;
                            break;
                    }
                }

                // Recolouring all ten cells after any change keeps the colours matching the
                // read-only flags set above.
                if (valueReady)
                {
                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleIncrement]);
                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleDefaultValue]);

                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleMinNumericValue]);
                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleMaxNumericValue]);

                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleMaxDateTimeValue]);
                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleMinDateTimeValue]);
                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleMaxDateValue]);
                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleMinDateValue]);
                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleMaxTimeValue]);
                    FormatCell(currentCell.OwningRow.Cells[Settings.Default.MetadataRuleMinTimeValue]);
                }
            }
        }

        /// <summary>
        /// Makes editable again each rule cell the field type allows. It never locks a cell, so
        /// cells the type does not allow keep whatever read-only state they already have.
        /// </summary>
        private static void ResetReadOnly(DataGridViewRow dgvr, ColumnTypeHelper columnHelper)
        {
            if (columnHelper.CanEditIncrement)
            {
                dgvr.Cells[Settings.Default.MetadataRuleIncrement].ReadOnly = false;
            }
            if (columnHelper.CanEditDefaultValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleDefaultValue].ReadOnly = false;
            }
            if (columnHelper.CanEditNumericValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleMinNumericValue].ReadOnly = false;
            }
            if (columnHelper.CanEditNumericValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleMaxNumericValue].ReadOnly = false;
            }
            if (columnHelper.CanEditDateTimeValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleMaxDateTimeValue].ReadOnly = false;
            }
            if (columnHelper.CanEditDateTimeValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleMinDateTimeValue].ReadOnly = false;
            }
            if (columnHelper.CanEditDateValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleMaxDateValue].ReadOnly = false;
            }
            if (columnHelper.CanEditDateValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleMinDateValue].ReadOnly = false;
            }
            if (columnHelper.CanEditTimeValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleMaxTimeValue].ReadOnly = false;
            }
            if (columnHelper.CanEditTimeValue)
            {
                dgvr.Cells[Settings.Default.MetadataRuleMinTimeValue].ReadOnly = false;
            }
        }

        /// <summary>
        /// Read-only cells take the grid's background colour so they look disabled; editable cells
        /// use the system GradientInactiveCaption colour.
        /// </summary>
        internal void FormatCell(DataGridViewCell cell)
        {
            if (cell.ReadOnly)
            {
                cell.Style.BackColor = cell.DataGridView.BackgroundColor;
            }
            else
            {
                cell.Style.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.GradientInactiveCaption);
            }
        }

        //
        // Check if you have a structural picklist defined
        //
        internal bool validStructPicklistDefined(DataGridViewRow dataRow, ref DataGridViewCell lookup)
        {
            // Scans the whole grid, not only dataRow, for the first row whose lookup names a
            // structural picklist. On a match lookup is set to that row's lookup cell and true is
            // returned; otherwise lookup is left unchanged.
            bool miProFuncDefined = false;

            // Rows with a null, DBNull or empty lookup are skipped before the structural test.
            List<DataGridViewRow> tempList = dataRow.DataGridView.Rows.Cast<DataGridViewRow>().Where(r => !string.IsNullOrEmpty(Convert.ToString(r.Cells[Settings.Default.MetadataRuleLookuptable].Value))).ToList();
            foreach (DataGridViewRow row in tempList)
            {
                if (PicklistHelper.StructuralPicklist(Convert.ToString(row.Cells[Settings.Default.MetadataRuleLookuptable].Value)))
                {
                    lookup = row.Cells[Settings.Default.MetadataRuleLookuptable];
                    miProFuncDefined = true;
                    break;
                }
            }

            return miProFuncDefined;
        }

        /// <summary>
        /// Checks the function rules for dataRow against the whole grid. MapX and MapY rows may
        /// hold no bounds, default or increment. Dip, DipDirection and DiscoverCode must all be
        /// present together with a structural picklist, and Dip and DipDirection rows get fixed
        /// numeric limits. A missing partner returns false at once.
        /// </summary>
        internal bool validateMiProFunction(DataGridViewRow dataRow)
        {
            bool result = true;

            // Only the first row using each of the three functions is found; later rows using the
            // same function are not looked at.
            DataGridViewRow dipDirection = dataRow.DataGridView.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.DipDirection.ToString())).FirstOrDefault();
            DataGridViewRow dip = dataRow.DataGridView.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.Dip.ToString())).FirstOrDefault();
            DataGridViewRow discovercode = dataRow.DataGridView.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[Settings.Default.MetadataRuleFunction].Value.ToString().Equals(MiProFunction.FunctionName.DiscoverCode.ToString())).FirstOrDefault();

            // Shared error setter for the structural functions: it first clears any error on
            // function cells holding Dip, DipDirection or DiscoverCode in every row, so only the
            // newest message stays on screen, and then places the given message.
            SetMiProErrorCell setMiProError = (currentRow, cell, errorMsg) =>
            {
                //
                // clear out all other errorTexts
                //
                string cellValue = string.Empty;
                foreach (DataGridViewRow drow in currentRow.DataGridView.Rows)
                {
                    foreach (DataGridViewCell dcell in drow.Cells)
                    {
                        if (dcell.OwningColumn.Name == Settings.Default.MetadataRuleFunction)
                        {
                            cellValue = Convert.ToString(dcell.Value);
                            if (cellValue == MiProFunction.FunctionName.Dip.ToString() || cellValue == MiProFunction.FunctionName.DipDirection.ToString() || cellValue == MiProFunction.FunctionName.DiscoverCode.ToString())
                            {
                                if (!string.IsNullOrEmpty(dcell.ErrorText))
                                {
                                    dcell.ErrorText = string.Empty;
                                }
                            }
                        }
                    }
                }

                string selectedValue = Convert.ToString(currentRow.Cells[Settings.Default.MetadataRuleFunction].Value);
                if (selectedValue != MiProFunction.FunctionName.Dip.ToString() || selectedValue != MiProFunction.FunctionName.DipDirection.ToString() || selectedValue != MiProFunction.FunctionName.DiscoverCode.ToString())
                {
                    setError(cell, errorMsg);
                }
                else
                {
                    setError(currentRow.Cells[Settings.Default.MetadataRuleFunction], errorMsg);
                }
            };

            //
            // standard error. Check if all parameters are empty.
            //
            string selectedMiPro = Convert.ToString(dataRow.Cells[Settings.Default.MetadataRuleFunction].Value);
            // Functions named MapX or MapY reject any numeric bound, default or increment on the
            // same row, with the error placed on the function cell.
            if (selectedMiPro == MiProFunction.FunctionName.MapX.ToString() || selectedMiPro == MiProFunction.FunctionName.MapY.ToString())
            {
                if (dataRow.Cells[Settings.Default.MetadataRuleMaxNumericValue].Value != DBNull.Value || dataRow.Cells[Settings.Default.MetadataRuleMinNumericValue].Value != DBNull.Value || dataRow.Cells[Settings.Default.MetadataRuleDefaultValue].Value != DBNull.Value || dataRow.Cells[Settings.Default.MetadataRuleIncrement].Value != DBNull.Value)
                {
                    setError(dataRow.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorParameter);
                    result = false;
                }
            }

            //
            // handle differences between Dip, DipDirection, and DiscoverCode
            //
            if (dip != null)
            {
                // The 0 to 90 limits apply only when the row being validated is itself the Dip
                // row.
                if (selectedMiPro == MiProFunction.FunctionName.Dip.ToString())
                {
                    //validate only 0-90
                    result = validateBounds(dataRow, dataRow.Cells[Settings.Default.MetadataRuleMaxNumericValue].Value, dataRow.Cells[Settings.Default.MetadataRuleMinNumericValue].Value, dataRow.Cells[Settings.Default.MetadataRuleDefaultValue].Value, (double)0, (double)90);
                }
                // The Dip row's own function error is cleared before its partners are checked, so
                // an old message does not linger once the partners exist.
                setError(dip.Cells[Settings.Default.MetadataRuleFunction], string.Empty);

                // Partners are checked in a fixed order (DipDirection, then DiscoverCode, then the
                // structural picklist), and only the first one missing is reported.
                if (dipDirection == null)
                {
                    setMiProError(dataRow, dip.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingDipDirection);
                    return false;
                }

                if (discovercode == null)
                {
                    setMiProError(dataRow, dip.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingDiscoverCode);
                    return false;
                }

                // lookupTable is filled only when a structural picklist is found, and is used only
                // after that check has passed.
                DataGridViewCell lookupTable = null;
                if (!validStructPicklistDefined(dataRow, ref lookupTable))
                {
                    setMiProError(dataRow, dip.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingStructuralLookup);
                    return false;
                }

                // With all three functions and the structural picklist present, a leftover error
                // on the picklist cell is cleared.
                if (dipDirection != null && discovercode != null)
                {
                    if (lookupTable.ErrorText.Length > 0)
                        setError(lookupTable, string.Empty);
                }
            }

            // Mirrors the Dip block for DipDirection, with limits of 0 to 360 when the validated
            // row is the DipDirection row.
            if (dipDirection != null)
            {
                if (selectedMiPro == MiProFunction.FunctionName.DipDirection.ToString())
                {
                    //validate only 0-360
                    result = validateBounds(dataRow, dataRow.Cells[Settings.Default.MetadataRuleMaxNumericValue].Value, dataRow.Cells[Settings.Default.MetadataRuleMinNumericValue].Value, dataRow.Cells[Settings.Default.MetadataRuleDefaultValue].Value, (double)0, (double)360);
                }
                setError(dipDirection.Cells[Settings.Default.MetadataRuleFunction], string.Empty);

                if (dip == null)
                {
                    setMiProError(dataRow, dipDirection.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingDip);
                    return false;
                }

                if (discovercode == null)
                {
                    setMiProError(dataRow, dipDirection.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingDiscoverCode);
                    return false;
                }

                DataGridViewCell lookupTable = null;
                if (!validStructPicklistDefined(dataRow, ref lookupTable))
                {
                    setMiProError(dataRow, dipDirection.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingStructuralLookup);
                    return false;
                }

                if (dip != null && discovercode != null)
                {
                    if (lookupTable.ErrorText.Length > 0)
                        setError(lookupTable, string.Empty);
                }
            }

            // Mirrors the same partner checks for DiscoverCode, which has no numeric limits of its
            // own.
            if (discovercode != null)
            {
                setError(discovercode.Cells[Settings.Default.MetadataRuleFunction], string.Empty);

                if (dip == null)
                {
                    setMiProError(dataRow, discovercode.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingDip);
                    return false;
                }

                if (dipDirection == null)
                {
                    setMiProError(dataRow, discovercode.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingDipDirection);
                    return false;
                }

                DataGridViewCell lookupTable = null;
                if (!validStructPicklistDefined(dataRow, ref lookupTable))
                {
                    setMiProError(dataRow, discovercode.Cells[Settings.Default.MetadataRuleFunction], Resources.ValidateRowErrorMissingStructuralLookup);
                    return false;
                }

                if (dip != null && dipDirection != null)
                {
                    if (lookupTable.ErrorText.Length > 0)
                        setError(lookupTable, string.Empty);
                }
            }

            //
            // part of standard validation. If all Parameters are empty and a Struct Picklist is defined,
            // show error on the structural picklist
            //
            if (dip == null && dipDirection == null && discovercode == null)
            {
                DataGridViewCell lookupTable = null;
                if (validStructPicklistDefined(dataRow, ref lookupTable))
                {
                    // A structural picklist with none of the three functions only marks the
                    // picklist cell; the returned result is left unchanged, so the message is
                    // carried by that cell's error text.
                    setError(lookupTable, "Dip, DipDirection, and DiscoverCode not defined");
                }
            }

            return result;
        }

        /// <summary>
        /// Checks one row, clearing its error texts first and then returning false at the first
        /// hard failure. The order is: quote check on the default, lookup existence and width,
        /// exclusive default membership, structural picklist flags, function rules, increment
        /// rules, numeric bounds, then date and time bounds and per-cell type checks. The last two
        /// stages combine with &amp;=, so every check in them runs and leaves its own message.
        /// </summary>
        internal bool validateRow(DataGridViewRow dataRow)
        {
            //
            // validate Row will call validateMiProFunction
            //

            //
            // Clear out the error texts
            //
            bool result = true;
            // Set to true once a lookup table has been accepted; the increment check below reads
            // it.
            bool Proceed = false;
            // Only this row's cells are cleared; errors that function checks placed on other rows
            // stay until those rows are validated.
            foreach (DataGridViewCell dcell in dataRow.Cells)
            {
                dcell.ErrorText = string.Empty;
            }

            //First get the row values
            object objList = dataRow.Cells[Settings.Default.MetadataRuleLookuptable].Value;
            object objExclusive = dataRow.Cells[Settings.Default.MetadataRuleExclusive].Value;
            object defaultValue = dataRow.Cells[Settings.Default.MetadataRuleDefaultValue].Value;
            object objMapStyle = dataRow.Cells[Settings.Default.MetadataRuleMapStyle].Value;
            object objNullable = dataRow.Cells[Settings.Default.MetadataRuleNullable].Value;

            //check that the default value holds no double quote
            if (defaultValue != DBNull.Value)
            {
                string defaultVal = Convert.ToString(defaultValue);
                if (defaultVal.Trim().Length > 0)
                {
                    // Any double quote in a non-blank default is refused, wherever it appears in
                    // the text.
                    if (defaultVal.Count(c => c == '"') > 0)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], Resources.ValidateRowErrorDefaultValueSingleDoubleQuote);
                        return false;
                    }
                }
            }

            //Lookup table is set
            if (objList != DBNull.Value && !string.IsNullOrEmpty(Convert.ToString(objList)))
            {
                // The lookup is known to be a non-empty, non-DBNull value here, so it is cast
                // straight to string.
                string lookupListValue = (string)objList;

                // Picklist names are compared without regard to case, and the first match is used.
                IEnumerable<BasePicklist> matchingLists = GetLookupTables()
                                                    .Where(list => list.Name.ToLower().Equals(lookupListValue.ToLower()));

                BasePicklist picklist = matchingLists.FirstOrDefault<BasePicklist>();

                //checks that the lookup table exists in the project
                if (picklist == null)
                {
                    setError(dataRow.Cells[Settings.Default.MetadataRuleLookuptable], Resources.ValidateRowErrorPicklistExist);
                    return false;
                }
                else
                {
                    //If the lookup table is a structural picklist, we need to do some other checks.
                    bool isStructural = picklist is StructurePicklist;

                    /*Added validation to check the length of each style definition and alert the user if a valid length is exceeded*/

                    double fieldWidth = double.Parse(dataRow.Cells[Settings.Default.FieldColumnWidth].Value.ToString());
                    // A picklist fails if any style description is longer than the field's width.
                    // For example, with a width of 10, a style described as "Sedimentary rock" (16
                    // characters) makes the row fail.
                    var lookupListStyles = picklist.Styles.Where(value => value.Description.Length > fieldWidth).ToList<StyleBase>();

                    // An accepted lookup clears its own error and sets Proceed.
                    if (!lookupListStyles.Any())
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleLookuptable], string.Empty);
                        Proceed = true;
                    }
                    else
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleLookuptable], Resources.ValidateRowErrorPicklistTooWide);
                        return false;
                    }

                    /*End lookup list value validation*/

                    bool valueExistsInPicklist = true;

                    // The membership test runs only for an exclusive lookup with a non-empty
                    // default; the default must then match a style description or appear in some
                    // group's style descriptions, both compared case-sensitively.
                    if (objExclusive != DBNull.Value && defaultValue != DBNull.Value && Convert.ToString(defaultValue) != string.Empty && (bool)objExclusive == true && picklist != null)
                    {
                        //check that the default value exists in the pl
                        if (!picklist.Styles.Any(t => t.Description.Equals((string)defaultValue)))
                        {
                            //****** DefaultValue is not a style in the picklist, now check if it exists in the Groups in the PL ******
                            if (!picklist.Groups.Any(a => a.StyleDescriptions.Any(b => b.Equals((string)defaultValue))))
                            {
                                setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], Resources.ValidateRowErrorPicklistExclusive);
                                return false; //If the value has been set but not in PL, gray out ok button, display red error msg.
                            }
                        }
                    }

                    if (valueExistsInPicklist)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], string.Empty);
                        Proceed = true;
                    }

                    //****** Finished checking defaultvalue ******
                    if (objList != DBNull.Value && !string.IsNullOrEmpty(Convert.ToString(objList)))
                    {
                        //Retrieve bool values and allow typeconversions to pass that checks for DBNull in DataGridView
                        Boolean.TryParse(Convert.ToString(objExclusive), out bool exclusive);
                        Boolean.TryParse(Convert.ToString(objMapStyle), out bool mapStyle);
                        Boolean.TryParse(Convert.ToString(objNullable), out bool nullable);

                        // A structural picklist needs Nullable false, Map Style true and Exclusive
                        // true, checked in that order with only the first failure reported. DBNull
                        // flags turn into false through the TryParse calls above.
                        if (isStructural)
                        {
                            if (nullable)
                            {
                                setError(dataRow.Cells[Settings.Default.MetadataRuleNullable], "Structural picklist fields are non nullable.");
                                return false;
                            }
                            if (!mapStyle)
                            {
                                setError(dataRow.Cells[Settings.Default.MetadataRuleMapStyle], "Map Style required for Structural picklist.");
                                return false;
                            }
                            if (!exclusive)
                            {
                                setError(dataRow.Cells[Settings.Default.MetadataRuleExclusive], "Exclusive required for Structural picklist.");
                                return false;
                            }
                        }
                    }
                } //end if picklist exists
            } //end if pl_name != dbnull...

            // Bounds and default are read again here, after the lookup checks, for the increment
            // and range checks that follow.
            object increment = dataRow.Cells[Settings.Default.MetadataRuleIncrement].Value;
            object max = dataRow.Cells[Settings.Default.MetadataRuleMaxNumericValue].Value;
            object min = dataRow.Cells[Settings.Default.MetadataRuleMinNumericValue].Value;
            defaultValue = dataRow.Cells[Settings.Default.MetadataRuleDefaultValue].Value;

            // Function rules run before the increment and bound checks, and a failure ends
            // validation for the row.
            result = validateMiProFunction(dataRow);

            if (!result) return false;

            // An increment rules out numeric bounds and a default on the same row, and the bound
            // error is reported before the default one.
            if (increment != DBNull.Value)
            {
                ColumnTypeHelper columnHelper = new ColumnTypeHelper(dataRow.Cells[Settings.Default.FieldColumnDataType].Value.ToString());

                if (max != DBNull.Value || min != DBNull.Value)
                {
                    setError(dataRow.Cells[Settings.Default.MetadataRuleIncrement], Resources.ValidateRowErrorIncrementBounds);
                    return false;
                }

                if (defaultValue != DBNull.Value)
                {
                    setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], Resources.ValidateRowErrorIncrementDefault);
                    return false;
                }

                //if its a number, the increment must be an int.
                if (columnHelper.GetFieldColumnType() == ColumnType.Char)
                {
                    // On a Char field, an increment is refused when a lookup table was accepted
                    // for the row.
                    if (Proceed)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleIncrement], Resources.ValidateRowErrorIncrementInvalid);
                        return false;
                    }

                    // Char-field increments must be whole numbers; parsing as long lets values
                    // above the Int32 range be caught separately. For example, "2147483648" parses
                    // but is above Int32.MaxValue and is refused.
                    if (!long.TryParse(increment.ToString(), out long newValue))
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleIncrement], Resources.ValidateRowErrorIncrementCharField);
                        return false;
                    }

                    if (newValue > Int32.MaxValue)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleIncrement], Resources.ValidateRowErrorIncrementMaxExceeded);
                        return false;
                    }
                    // Zero is accepted; only negative values are refused.
                    if (newValue < (long)0)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleIncrement], String.Format("Increment value must positive"));
                        return false;
                    }
                    setError(dataRow.Cells[Settings.Default.MetadataRuleIncrement], String.Empty);
                }
                else
                {
                    //datetime fields could add timespan
                    setError(dataRow.Cells[Settings.Default.MetadataRuleIncrement], String.Empty);
                }
            }

            //****** Checking that max >= min, def <= max and def >= min ******

            result = validateBounds(dataRow, max, min, defaultValue);
            //****** End checking boundary values ******
            if (!result) return false;

            //Split date/time fields and check bounds individually, dont use date time fields to check bounds.
            result &= validateDateTime(Settings.Default.MetadataRuleMinDateValue, Settings.Default.MetadataRuleMaxDateValue, dataRow);
            // The three date and time pairs are each checked, so an error in one pair does not
            // stop the others from being checked or marked.
            result &= validateDateTime(Settings.Default.MetadataRuleMinDateTimeValue, Settings.Default.MetadataRuleMaxDateTimeValue, dataRow);
            result &= validateDateTime(Settings.Default.MetadataRuleMinTimeValue, Settings.Default.MetadataRuleMaxTimeValue, dataRow);

            // Loops through cells in a data row for validation
            
            foreach (DataGridViewCell cell in dataRow.Cells)
            {
                //if there is a value in the cells that are active, then validate the values that are entered are valid
                if (!cell.ReadOnly)
                {
                    // Only editable cells are type-checked, so locked cells keep stale values
                    // without causing errors.
                    result &= IsValueEnteredValid(cell);
                }
            }


            return result;
        }

        /// <summary>
        /// Checks numeric bounds and the default against each other and, when both lowerLimit and
        /// upperLimit differ from -1, against those fixed limits. validateRow calls it without
        /// limits, while the Dip and DipDirection checks pass 0–90 and 0–360. Min and max are
        /// expected to be DBNull or boxed doubles. The limit checks return at the first failure;
        /// the cross-checks below mark every failing cell.
        /// </summary>
        private bool validateBounds(DataGridViewRow dataRow, object maxNumeric, object minNumeric, object defaultValue, double lowerLimit = -1, double upperLimit = -1)
        {
            bool result = true;
            // Both limits must be given; leaving either at -1 skips the fixed-limit checks.
            bool limitsSet = (lowerLimit != -1 && upperLimit != -1);

            // A DBNull or non-numeric default becomes an empty or unparsable string, so
            // defaultValueSet is false and the default checks are skipped.
            bool defaultValueSet = double.TryParse(Convert.ToString(defaultValue), out double defaultValueNum);

            //validate min
            if (limitsSet)
            {
                //validate bounds
                if (minNumeric != DBNull.Value)
                {
                    // For Dip, a minimum of 95 is outside 0–90, so the min cell is marked and the
                    // method returns false at once.
                    if ((double)minNumeric < lowerLimit || (double)minNumeric > upperLimit)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleMinNumericValue], Resources.ValidateRowErrorBoundsMin);
                        result = false;
                        return result;
                    }

                    setError(dataRow.Cells[Settings.Default.MetadataRuleMinNumericValue], string.Empty);
                }
                if (maxNumeric != DBNull.Value)
                {
                    if ((double)maxNumeric < lowerLimit || (double)maxNumeric > upperLimit)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleMaxNumericValue], Resources.ValidateRowErrorBoundsMax);
                        result = false;
                        return result;
                    }

                    setError(dataRow.Cells[Settings.Default.MetadataRuleMaxNumericValue], string.Empty);
                }

                if (defaultValueNum != -99)
                {
                    if (defaultValueSet)
                    {
                        if (defaultValueNum < lowerLimit || defaultValueNum > upperLimit)
                        {
                            setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], Resources.ValidateRowErrorBoundsMaxMin);
                            result = false;
                            return result;
                        }
                    }
                }

                setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], string.Empty);
            }

            //validate between max and min
            if (maxNumeric != DBNull.Value && minNumeric != DBNull.Value)
            {
                // A max smaller than min marks both cells; for example, max 10 and min 20 give a
                // difference of -10.
                double diffNumeric = (double)maxNumeric - (double)minNumeric;
                if (diffNumeric < 0)
                {
                    setError(dataRow.Cells[Settings.Default.MetadataRuleMaxNumericValue], Resources.ValidateRowErrorBoundsMax);
                    setError(dataRow.Cells[Settings.Default.MetadataRuleMinNumericValue], Resources.ValidateRowErrorBoundsMin);
                    result = false;
                    return result;
                }

                setError(dataRow.Cells[Settings.Default.MetadataRuleMaxNumericValue], string.Empty);
                setError(dataRow.Cells[Settings.Default.MetadataRuleMinNumericValue], string.Empty);
            }

            //validate default between max and min
            bool errorShown = false;
            // A default above the maximum is marked, and errorShown stops the min check from
            // clearing that message.
            if (maxNumeric != DBNull.Value && defaultValue != DBNull.Value)
            {
                if (defaultValueSet)
                {
                    double diffDefaultMax = (double)maxNumeric - defaultValueNum;
                    if (diffDefaultMax < 0)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], Resources.ValidateRowErrorBoundsMaxMin);
                        result = false;
                        errorShown = true;
                    }
                    else
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], string.Empty);
                    }
                }
            }

            // Without errorShown, max 3, min 1 and default 5 would first mark the default (3 − 5 <
            // 0), and the min check (1 − 5 ≤ 0) would then clear it again.
            if (!errorShown && minNumeric != DBNull.Value && defaultValue != DBNull.Value)
            {
                if (defaultValueSet)
                {
                    double diffDefaultMin = (double)minNumeric - defaultValueNum;
                    if (diffDefaultMin > 0)
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], Resources.ValidateRowErrorBoundsMaxMin);
                        result = false;
                    }
                    else
                    {
                        setError(dataRow.Cells[Settings.Default.MetadataRuleDefaultValue], string.Empty);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks one min/max pair of date, date-time or time cells and the row's default against
        /// them. Min and max are expected to be DBNull or boxed DateTime values. The default is
        /// compared only when it parses as a date in the current culture, so a non-date default is
        /// ignored here.
        /// </summary>
        internal bool validateDateTime(string minField, string maxField, DataGridViewRow dataRow)
        {
            //for the 6 date/time fields
            bool result = true;
            object minDate = dataRow.Cells[minField].Value;
            object maxDate = dataRow.Cells[maxField].Value;

            string tempField = Settings.Default.MetadataRuleDefaultValue;
            object defaultValue = dataRow.Cells[tempField].Value;

            bool errorShown = false; //dont check for default value comparisons if a bound has not been set correctly.

            // An inverted range marks both cells, but unlike validateBounds it does not return
            // early, so the default is still compared.
            if (maxDate != DBNull.Value && minDate != DBNull.Value)
            {
                TimeSpan difference = (DateTime)maxDate - (DateTime)minDate;

                if (difference < TimeSpan.Zero)
                {
                    setError(dataRow.Cells[maxField], Resources.ValidateRowErrorBoundsMax);
                    setError(dataRow.Cells[minField], Resources.ValidateRowErrorBoundsMin);
                    result = false;
                }
                else
                {
                    setError(dataRow.Cells[maxField], string.Empty);
                    setError(dataRow.Cells[minField], string.Empty);
                }
            }

            //*****  Default Value Comparisions ******
            if (maxDate != DBNull.Value && defaultValue != DBNull.Value)
            {
                // A default later than the maximum is marked, and errorShown keeps the min
                // comparison from clearing it.
                bool isDefaultDate = DateTime.TryParse(defaultValue.ToString(), out DateTime defaultDate);
                if (isDefaultDate)
                {
                    TimeSpan difference = (DateTime)maxDate - DateTime.Parse(defaultValue.ToString());

                    if (difference < TimeSpan.Zero)
                    {
                        setError(dataRow.Cells[tempField], Resources.ValidateRowErrorBoundsMaxMin);
                        errorShown = true;
                        result = false;
                    }
                    else
                    {
                        setError(dataRow.Cells[tempField], string.Empty);
                    }
                }
            }

            // A positive difference means the minimum is later than the default, so the default is
            // marked.
            if (!errorShown && minDate != DBNull.Value && defaultValue != DBNull.Value)
            {
                bool isDefaultDate = DateTime.TryParse(defaultValue.ToString(), out DateTime defaultDate);
                if (isDefaultDate)
                {
                    TimeSpan difference = (DateTime)minDate - defaultDate;

                    if (difference > TimeSpan.Zero)
                    {
                        setError(dataRow.Cells[tempField], Resources.ValidateRowErrorBoundsMaxMin);
                        result = false;
                    }
                    else
                    {
                        setError(dataRow.Cells[tempField], string.Empty);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Performs no checks and returns true for any row.
        /// </summary>
        internal bool validateDefaults(DataGridViewRow dataRow)
        {
            return true;
        }

        /// <summary>
        /// Type-checks one rule cell's value against the field's data type, not the rule column's
        /// own type, and sets a cell error on failure. DBNull values and the Visible, Function and
        /// Nullable columns always pass.
        /// </summary>
        internal bool IsValueEnteredValid(DataGridViewCell currentCell)
        {
            bool preSave = true;
            // Every check below is based on the field's data type read from the same row.
            if (!currentCell.OwningColumn.Name.Equals(Settings.Default.MetadataRuleVisible))
            {
                DataGridViewColumn dgvColumn = currentCell.OwningColumn;

                if (dgvColumn.Name == Settings.Default.MetadataRuleFunction)
                {
                    return true;
                }

                if (dgvColumn.Name == Settings.Default.MetadataRuleNullable)
                {
                    return true;
                }
               

                if (!DBNull.Value.Equals(currentCell.Value))
                {
                    ColumnTypeHelper columnHelper = new ColumnTypeHelper(currentCell.OwningRow.Cells[Settings.Default.FieldColumnDataType].Value.ToString());
                    if (columnHelper.IsNumericField())
                    {
                        if (currentCell.Value == DBNull.Value)
                        {
                            preSave = true;
                        }
                        else if (columnHelper.IsIntegerField())
                        {
                            //check for int too big
                            preSave = int.TryParse(currentCell.Value.ToString(), out int intValue);
                            if (!preSave)
                            {
                                setError(currentCell, Resources.ValidateRowErrorInteger);
                            }
                            else if (columnHelper.GetFieldColumnType() == ColumnType.SmallInt)
                            {
                                // SmallInt fields accept only values in the signed 16-bit range,
                                // −32768 to 32767.
                                preSave = (intValue >= -32768 && intValue <= 32767);
                                if (!preSave)
                                {
                                    setError(currentCell, Resources.ValidateRowErrorInvalidSmallInt);
                                }
                            }
                            else if (columnHelper.GetFieldColumnType() == ColumnType.Integer)
                            {
                                preSave = (intValue >= Int32.MinValue && intValue <= Int32.MaxValue);
                                if (!preSave)
                                {
                                    setError(currentCell, Resources.ValidateRowErrorInvalidInteger);
                                }
                            }
                        }
                        else if (columnHelper.GetFieldColumnType() == ColumnType.Float)
                        {
                            // Float values are parsed in the current culture with number style, so
                            // group separators and a sign are accepted.
                            preSave = Double.TryParse(currentCell.Value.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out double doubleValue);
                            if (!preSave)
                            {
                                setError(currentCell, Resources.ValidateRowErrorFloat);
                            }
                        }
                        else
                        {
                            //decimal
                            String decimalValue = currentCell.Value.ToString().Trim();
                            // The trimmed text is kept for the width and decimal-place checks
                            // below.
                            preSave = decimal.TryParse(decimalValue, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal decimalNum);
                            if (!preSave)
                            {
                                setError(currentCell, Resources.ValidateRowErrorDecimal);
                            }
                            else
                            {
                                // Width and decimal places come from hidden columns on the same
                                // row and must hold integer text.
                                int fieldWidth = int.Parse(currentCell.OwningRow.Cells[Settings.Default.FieldColumnWidth].Value.ToString());
                                int fieldDecimalPlaces = int.Parse(currentCell.OwningRow.Cells[Settings.Default.FieldColumnDecimalPlaces].Value.ToString());
                                String decimalSymbol = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                                // Width is compared with the whole typed text, so the sign and
                                // decimal separator count as characters.
                                preSave = decimalValue.Length <= fieldWidth;

                                if (!preSave)
                                {
                                    setError(currentCell, String.Format(Resources.ValidateRowErrorDecimalTooBig, fieldWidth, fieldDecimalPlaces));
                                }
                                else if (decimalValue.Contains(decimalSymbol) && decimalValue.Substring(decimalValue.IndexOf(decimalSymbol) + 1).Length > fieldDecimalPlaces)
                                {
                                    // Digits after the first decimal separator are counted against
                                    // the field's decimal places; for example, with 2 places
                                    // "1.234" is refused.
                                    preSave = false;
                                    setError(currentCell, String.Format(Resources.ValidateRowErrorDecimalTooBig, fieldWidth, fieldDecimalPlaces));
                                }
                                else
                                {
                                    decimal maxValue = new decimal(0);
                                    StringBuilder maxValueBuilder = new StringBuilder();
                                    StringBuilder tempValueBuilder = new StringBuilder();
                                    // Builds the largest value the field can hold as nines: the
                                    // fraction gets one nine for each decimal place, and the whole
                                    // part gets width minus places minus one for the separator.
                                    if (fieldDecimalPlaces > 0)
                                    {
                                        tempValueBuilder.Append(decimalSymbol);
                                        for (int i = 0; i < fieldDecimalPlaces; i++)
                                        {
                                            tempValueBuilder.Append('9');
                                        }
                                        Console.WriteLine(tempValueBuilder.ToString());
                                        // The loop below appends one nine for each unit of this
                                        // capacity, so the capacity decides how many whole-number
                                        // digits the maximum gets.
                                        maxValueBuilder.Capacity = fieldWidth - fieldDecimalPlaces - 1;
                                    }
                                    else
                                    {
                                        maxValueBuilder.Capacity = fieldWidth;
                                    }

                                    for (int i = 0; i < maxValueBuilder.Capacity; i++)
                                    {
                                        maxValueBuilder.Append('9');
                                    }
                                    // For example, width 6 with 2 places gives ".99" and "999", so
                                    // the maximum is 999.99.
                                    maxValue = Convert.ToDecimal(maxValueBuilder.ToString() + tempValueBuilder.ToString());
                                    decimal minValue = new decimal(0);
                                    // Larger maximums drop one whole digit for the minus sign,
                                    // giving a minimum of -99.99 in the example above; otherwise
                                    // the minimum is "-0" plus the fraction, so width 1 with no
                                    // places allows 0 to 9.
                                    if (maxValue > new decimal(10))
                                    {
                                        minValue = Convert.ToDecimal(maxValueBuilder.ToString().Substring(1) + tempValueBuilder.ToString()) * new decimal(-1);
                                    }
                                    else
                                    {
                                        minValue = Convert.ToDecimal("-0" + tempValueBuilder.ToString());
                                    }
                                    // The parsed value must fall inside the derived range, and the
                                    // message quotes both ends.
                                    preSave = (decimalNum >= minValue && decimalNum <= maxValue);
                                    if (!preSave)
                                    {
                                        setError(currentCell, String.Format(Resources.ValidateRowErrorInvalidDecimal, minValue, maxValue));
                                    }
                                }
                            }
                        }
                    }
                    else if (columnHelper.IsDateTimeField())
                    {
                        // Date and time rule values are parsed with the current culture's formats,
                        // taking local time when no zone is given.
                        preSave = DateTime.TryParse(currentCell.Value.ToString(), CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AssumeLocal, out DateTime dateValue);
                        if (!preSave)
                        {
                            setError(currentCell, Resources.ValidateRowErrorDate);
                        }
                    }
                    else if (columnHelper.isLogicalField())
                    {
                        // Logical fields accept only text that Boolean.TryParse reads, such as
                        // "True" or "false".
                        preSave = Boolean.TryParse(currentCell.Value.ToString(), out bool logicalValue);
                        if (!preSave)
                        {
                            setError(currentCell, Resources.ValidateRowErrorLogical);
                        }
                    }
                    else if (currentCell.OwningColumn.Name.Equals(Settings.Default.MetadataRuleDefaultValue))
                    {
                        // For other field types only the default cell is checked, and its text
                        // length may not exceed the field width; for example, width 5 refuses
                        // "abcdef".
                        int fieldWidth = int.Parse(currentCell.OwningRow.Cells[Settings.Default.FieldColumnWidth].Value.ToString());
                        if (currentCell.Value.ToString().Length > fieldWidth)
                        {
                            preSave = false;
                            setError(currentCell, String.Format(Resources.ValidateRowErrorTextTooLong, fieldWidth.ToString()));
                        }
                    }
                }
            }
            return preSave;
        }
        

        #endregion

        #region Grid UI Handlers

        /// <summary>
        /// Receives the value chosen in the groups menu and writes it into the bound row's data at
        /// ActiveCell's column index. It then re-validates the row while the cell is briefly made
        /// read-only.
        /// </summary>
        private void GroupsMenu_SaveSelectedValue(string saveValue)
        {
            // Requires the grid to be bound so that each row's DataBoundItem is a DataRowView.
            DataRowView dataRow = (DataRowView)ActiveCell.OwningRow.DataBoundItem;
            dataRow[ActiveCell.ColumnIndex] = saveValue;

            // Edit mode is entered, then the cell is locked for the validateRow call and unlocked
            // again afterwards.
            ActiveCell.DataGridView.BeginEdit(false);
            ActiveCell.ReadOnly = true;
            validateRow(ActiveCell.OwningRow);
            ActiveCell.ReadOnly = false;
        }

        /// <summary>
        /// Copies the picker's value into DateTime-typed cells only, as text formatted for the
        /// column, and gives the cell the same display format.
        /// </summary>
        internal void HandleDatePickerValue(DataGridViewCell currentCell, DateTimePicker dateTimePicker)
        {
            if (currentCell.ValueType == typeof(DateTime))
            {
                currentCell.Value = dateTimePicker.Value.ToString(GetDateTimeCellFormat(currentCell.OwningColumn));
                currentCell.Style.Format = GetDateTimeCellFormat(currentCell.OwningColumn);
            }
        }

        /// <summary>
        /// Makes the field name, type and hidden data type, width and decimal-place columns
        /// read-only, and keeps the name column frozen while scrolling. The hidden columns remain
        /// readable by the validators.
        /// </summary>
        internal void SetupGridColumnVisibility(DataGridView dgvTableFields)
        {
            dgvTableFields.Columns[Settings.Default.FieldColumnName].ReadOnly = true;
            dgvTableFields.Columns[Settings.Default.FieldColumnName].Frozen = true;
            dgvTableFields.Columns[Settings.Default.FieldColumnType].ReadOnly = true;

            dgvTableFields.Columns[Settings.Default.FieldColumnDataType].ReadOnly = true;
            dgvTableFields.Columns[Settings.Default.FieldColumnDataType].Visible = false;

            dgvTableFields.Columns[Settings.Default.FieldColumnWidth].ReadOnly = true;
            dgvTableFields.Columns[Settings.Default.FieldColumnWidth].Visible = false;

            dgvTableFields.Columns[Settings.Default.FieldColumnDecimalPlaces].Visible = false;
            dgvTableFields.Columns[Settings.Default.FieldColumnDecimalPlaces].ReadOnly = true;
        }

        /// <summary>
        /// Gives each known column its caption from resources by matching the column name without
        /// regard to case; columns not listed keep their header.
        /// </summary>
        internal void SetupGridColumnCaptions(DataGridView dgvTableFields)
        {
            foreach (DataGridViewColumn column in dgvTableFields.Columns)
            {
                if (column.Name.ToLower() == Settings.Default.FieldColumnName.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnName;
                }
                else if (column.Name.ToLower() == Settings.Default.FieldColumnType.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnType;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleFunction.ToLower())
                {
                    // The function column is captioned from the Parameter resource, which is also
                    // the column name ToggleCellsParameterField expects.
                    column.HeaderText = Resources.GridTableFieldsColumnParameter;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMapStyle.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMapStyle;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleNullable.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnNullable;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleLookuptable.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnLookuptable;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleExclusive.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnExclusive;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleIncrement.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnIncrement;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleDefaultValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnDefaultValue;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMinNumericValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMinNumericValue;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMaxNumericValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMaxNumericValue;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMinDateValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMinDateValue;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMaxDateValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMaxDateValue;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMinDateTimeValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMinDateTimeValue;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMaxDateTimeValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMaxDateTimeValue;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMinTimeValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMinTimeValue;
                }
                else if (column.Name.ToLower() == Settings.Default.MetadataRuleMaxTimeValue.ToLower())
                {
                    column.HeaderText = Resources.GridTableFieldsColumnMaxTimeValue;
                }
            }
        }

        /// <summary>
        /// Picks the editing cell for a date/time bound column: date-time columns get DateTimeCell,
        /// time columns get TimeCell, and date or any other column gets a plain CalendarCell.
        /// </summary>
        internal CalendarCell GetDateTimeCellTemplate(DataGridViewColumn dateTimeCol)
        {
            CalendarCell dateCell;

            if (dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMaxDateTimeValue.ToLower() || dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMinDateTimeValue.ToLower())
            {
                dateCell = new DateTimeCell();
            }
            else if (dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMaxTimeValue.ToLower() || dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMinTimeValue.ToLower())
            {
                dateCell = new TimeCell();
            }
            else if (dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMaxDateValue.ToLower() || dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMinDateValue.ToLower())
            {
                dateCell = new CalendarCell();
            }
            else
            {
                dateCell = new CalendarCell();
            }

            return dateCell;
        }

        /// <summary>
        /// Returns the standard .NET format for the column: "g" for date with short time, "t" for
        /// short time, and "d" for short date, which is also used for any other column.
        /// </summary>
        internal string GetDateTimeCellFormat(DataGridViewColumn dateTimeCol)
        {
            string dateFormat = "d";

            if (dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMaxDateTimeValue.ToLower() || dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMinDateTimeValue.ToLower())
            {
                dateFormat = "g"; //Date and Time
            }
            else if (dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMaxTimeValue.ToLower() || dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMinTimeValue.ToLower())
            {
                dateFormat = "t";
            }
            else if (dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMaxDateValue.ToLower() || dateTimeCol.Name.ToLower() == Settings.Default.MetadataRuleMinDateValue.ToLower())
            {
                dateFormat = "d";
            }

            return dateFormat;
        }
        #endregion Grid Handlers

        /// <summary>
        /// Sets each rule cell's read-only flag from what the field's data type allows. It is the
        /// starting state that ResetReadOnly and ToggleCellsParameterField later change.
        /// </summary>
        internal void SetupCellEditState(DataGridViewRow theRow)
        {
            ColumnTypeHelper columnTypeHelper = new ColumnTypeHelper(theRow.Cells[Settings.Default.FieldColumnDataType].Value.ToString());

            theRow.Cells[Settings.Default.MetadataRuleLookuptable].ReadOnly = !columnTypeHelper.CanEditLookupTable;
            // The function cell stays editable when either the data type allows functions or the
            // table is mappable; it is locked only when both are false.
            theRow.Cells[Settings.Default.MetadataRuleFunction].ReadOnly = !columnTypeHelper.CanEditMiProFunction && !IsMappable;
            theRow.Cells[Settings.Default.MetadataRuleIncrement].ReadOnly = !columnTypeHelper.CanEditIncrement;
            theRow.Cells[Settings.Default.MetadataRuleDefaultValue].ReadOnly = !columnTypeHelper.CanEditDefaultValue;

            theRow.Cells[Settings.Default.MetadataRuleNullable].ReadOnly = !columnTypeHelper.CanEditNullableField;

            theRow.Cells[Settings.Default.MetadataRuleMinNumericValue].ReadOnly = !columnTypeHelper.CanEditNumericValue;
            theRow.Cells[Settings.Default.MetadataRuleMaxNumericValue].ReadOnly = !columnTypeHelper.CanEditNumericValue;

            theRow.Cells[Settings.Default.MetadataRuleMinDateValue].ReadOnly = !columnTypeHelper.CanEditDateValue;
            theRow.Cells[Settings.Default.MetadataRuleMaxDateValue].ReadOnly = !columnTypeHelper.CanEditDateValue;

            theRow.Cells[Settings.Default.MetadataRuleMinDateTimeValue].ReadOnly = !columnTypeHelper.CanEditDateTimeValue;
            theRow.Cells[Settings.Default.MetadataRuleMaxDateTimeValue].ReadOnly = !columnTypeHelper.CanEditDateTimeValue;

            theRow.Cells[Settings.Default.MetadataRuleMinTimeValue].ReadOnly = !columnTypeHelper.CanEditTimeValue;
            theRow.Cells[Settings.Default.MetadataRuleMaxTimeValue].ReadOnly = !columnTypeHelper.CanEditTimeValue;

            columnTypeHelper = null;
        }

        /// <summary>
        /// Forces the Visible flag on and locks it when the row has any editable rule cell holding
        /// a value. A Nullable cell counts only when it is false. With no such value the Visible
        /// cell is unlocked again and keeps its current value.
        /// </summary>
        internal void SetUpVisibleColumn(DataGridViewRow theRow)
        {
            //Find at least one cell with a value. If there is a value, set the visible flag to true.
            bool markVisible = false;
            foreach(DataGridViewCell cell in theRow.Cells)
            {
                // Visible itself and the field information columns are left out, so only rule
                // values decide.
                if (!cell.ReadOnly && !cell.OwningColumn.Name.Equals(Settings.Default.MetadataRuleVisible) && !cell.OwningColumn.Name.Equals(Settings.Default.FieldColumnDataType) && !cell.OwningColumn.Name.Equals(Settings.Default.FieldColumnName) && !cell.OwningColumn.Name.Equals(Settings.Default.FieldColumnWidth) && !cell.OwningColumn.Name.Equals(Settings.Default.FieldColumnDecimalPlaces) && !cell.OwningColumn.Name.Equals(Settings.Default.FieldColumnType))
                {
                    if(cell.Value == DBNull.Value)
                    {
                        continue;
                    }
                    // A Nullable value of true is treated like no rule; false marks the field
                    // visible.
                    if (cell.OwningColumn.Name.Equals(Settings.Default.MetadataRuleNullable))
                    {
                        //If it's nullable, then leave the visible flag alone and go to the next field, if it's false then set markvisible to true
                        if (!(bool)cell.Value)
                        {
                            markVisible = true;
                        }
                    }
                    else
                    {
                        markVisible = true;
                    }
                }
            }

            DataGridViewCell visibleCell = theRow.Cells[Settings.Default.MetadataRuleVisible];
            bool formatCell = false;
            // If Visible is null or false it is set to true, and an existing true is left as it
            // is.
            if (markVisible)
            {
                if (!visibleCell.ReadOnly)
                {
                    visibleCell.ReadOnly = true;
                    formatCell = true;
                }
                object tempValueCheck = theRow.Cells[Settings.Default.MetadataRuleVisible].Value;
                if ( tempValueCheck == null || !(bool)tempValueCheck )
                {
                    theRow.Cells[Settings.Default.MetadataRuleVisible].Value = true;
                }
            }
            else
            {
                if (visibleCell.ReadOnly)
                {
                    theRow.Cells[Settings.Default.MetadataRuleVisible].ReadOnly = false;
                    formatCell = true;
                }
            }
            // Colour is refreshed only when the Visible cell's read-only flag actually changed.
            if (formatCell)
            {
                FormatCell(visibleCell);
            }
        }

        /// <summary>
        /// Decides whether Exclusive and Map Style can be edited and sets the default cell's
        /// editing mode from the field type. Exclusive needs a lookup attached; Map Style further
        /// needs Exclusive to be editable, a mappable table and a picklist whose object type is not
        /// Text.
        /// </summary>
        internal void SetupDefaultColumn(DataGridViewRow theRow)
        {
            ColumnTypeHelper columnTypeHelper = new ColumnTypeHelper(theRow.Cells[Settings.Default.FieldColumnDataType].Value.ToString());
            bool LookupAttached = false;
            string LookupPicklist = null;

            // Get the lookup table column to determine if a lookup table has already been attached.
            object lookupTableValue = theRow.Cells[Settings.Default.MetadataRuleLookuptable].Value;

            // A DBNull lookup turns into empty text and so counts as no lookup attached.
            if (lookupTableValue != null)
            {
               
                LookupPicklist = lookupTableValue.ToString();
                if (!string.IsNullOrWhiteSpace(LookupPicklist))
                {
                    LookupAttached = true;
                }
            }
            // Exclusive is locked when the type does not allow it or when no lookup is attached.
            theRow.Cells[Settings.Default.MetadataRuleExclusive].ReadOnly = !columnTypeHelper.canEditExclusive || !LookupAttached;
            // Because Exclusive is set on the line above, Map Style reads its new read-only state.
            theRow.Cells[Settings.Default.MetadataRuleMapStyle].ReadOnly = !columnTypeHelper.CanEditMapStyle 
                || theRow.Cells[Settings.Default.MetadataRuleExclusive].ReadOnly || !_isMappable
                || (LookupAttached && LookupPicklist != null && PicklistHelper.GetObjectTypeForPicklist(LookupPicklist) == ObjectType.Text);

            // Date, then date-time, then time are tested in that order, and the first allowed type
            // sets the mode; all other types use the general string mode.
            try
            {
                if (columnTypeHelper.CanEditDateValue)
                {
                    ((GeneralCell)theRow.Cells[Settings.Default.MetadataRuleDefaultValue]).mode = GeneralCell.CellMode.Date;
                }
                else if (columnTypeHelper.CanEditDateTimeValue)
                {
                    ((GeneralCell)theRow.Cells[Settings.Default.MetadataRuleDefaultValue]).mode = GeneralCell.CellMode.DateTime;
                }
                else if (columnTypeHelper.CanEditTimeValue)
                {
                    ((GeneralCell)theRow.Cells[Settings.Default.MetadataRuleDefaultValue]).mode = GeneralCell.CellMode.Time;
                }
                else
                {
                    ((GeneralCell)theRow.Cells[Settings.Default.MetadataRuleDefaultValue]).mode = GeneralCell.CellMode.GeneralString;
                }
            }
            catch (Exception ex)
            {
                // A default cell that is not a GeneralCell makes the cast throw, and the exception
                // is written to the console and otherwise ignored.
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Reports the table layer's dirty state.
        /// </summary>
        internal bool NeedToSaveValidationRules()
        {
            bool rulesDirty = true;
            rulesDirty = _digitiseTable.IsDirty();
            return rulesDirty;
        }

        /// <summary>
        /// Saves the metadata only when the table layer reports unsaved changes.
        /// </summary>
        internal void SaveValidationRules()
        {
            if (_digitiseTable.IsDirty())
            {
                _digitiseTable.SaveTableMetadata();
            }
        }

        /// <summary>
        /// Closing is allowed only when there are no unsaved rule changes.
        /// </summary>
        internal bool CanClose()
        {
            return !NeedToSaveValidationRules();
        }

        /// <summary>
        /// Signature of the error setter built in validateMiProFunction: the row being validated,
        /// the cell to mark and the message.
        /// </summary>
        public delegate void SetMiProErrorCell(DataGridViewRow drow, DataGridViewCell cell, string errorMsg);
    }
}
