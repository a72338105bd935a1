using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace Galrono.Export.ProcessTables.UI
{
    public partial class TableList : UserControl
    {
        /// <summary>
        /// Select ticks every table in range, while Unselect and UnselectAllInvalid never untick a
        /// Required table.
        /// </summary>
        public enum Selection
        {
            Select,
            Unselect,
            UnselectAllInvalid
        }

        public enum Mode
        {
            CAEVector,
            CAEDrillhole
        }

        public Mode ExportMode { get; set; }

        private MIConnection _mapInfo = null;
        private List<TableInfo> _tables = null;
        private List<TableInfoRaster> _rasters = null;


        public List<TableInfo> Tables
        {
            get
            {
                // The getter creates an empty list on first use, but the methods below read
                // _tables directly and treat null as having no tables.
                if (_tables == null)
                    _tables = new List<TableInfo>();

                return _tables;
            }

            set { _tables = value; }
        }

        /// <summary>
        /// Affects only the tables already loaded; a later load replaces _tables with entries this
        /// call has not touched.
        /// </summary>
        public void SetExportDoublePrecision(bool b)
        {
            if (_tables != null)
            {
                foreach (TableInfo t in _tables)
                {
                    t.DoublePrecision = b;
                }
            }
        }

        public bool AnySelected()
        {
            if (_tables != null && _tables.Count() > 0)
                return _tables.Where(x => x.Selected == true).Any();

            return false;
        }

        public IEnumerable<TableInfo> GetSelected()
        {
            // Returns null rather than an empty sequence when nothing is ticked. The query is
            // lazy, so it reflects Selected at the time it is enumerated.
            if (!AnySelected())
                return null;

            return _tables.Where(x => x.Selected == true);
        }


        public TableList(MIConnection mapInfo, Mode exportMode)
        {
            this.ExportMode = exportMode;
            _mapInfo = mapInfo;
            InitializeComponent();

            // Without this, the ToolTipText set on cells in CellFormatting would not show.
            this.dgTableList.ShowCellToolTips = true;
        }

        /// <summary>
        /// Sets up the state of a cell for editing. 
        /// We are only allow the Selected checkbox column to be edited.
        /// A cell that is Required (i.e. most likely the displayed checkbox is ticked 
        /// due to it being a drillhole's collar or a raster's designated drillhole Z) 
        /// cannot be edited by the user.
        /// </summary>
        private void SetupCellEditState()
        { 
            // now determine if a cell is read only or not
            foreach (DataGridViewRow row in dgTableList.Rows)
            {
                TableInfoBaseExport tib = (row.DataBoundItem as TableInfoBaseExport);

                DataGridViewCell cell = row.Cells[Properties.Resources.COL_HEADER_SELECTED];
                // Required tables are ticked by the loader and may not be unticked; every other
                // row's checkbox stays editable.
                if (tib.Required)
                    cell.ReadOnly = true;                
                else
                    cell.ReadOnly = false;

                Utils.FormatCell(cell);

                // set this up just in case the user first selects 'Use Raster Data' to Yes
                if (dgTableList.Columns.Contains(Properties.Resources.COL_HEADER_METHOD))
                {
                    row.Cells[Properties.Resources.COL_HEADER_METHOD].ReadOnly = false;
                    Utils.FormatCell(row.Cells[Properties.Resources.COL_HEADER_METHOD]);
                }
            }
        }

        public void SelectTabs(Selection mode)
        {
            if (_tables == null || _tables.Count == 0)
                return;

            SelectTabs(mode, 0, _tables.Count() - 1);
        }

        public void SelectTabs(Selection mode, int startSel, int endSel)
        {
            if (_tables == null || _tables.Count() == 0)
                return;

            int selectCount = _tables.Count() - 1;

            if (startSel >= 0 && endSel <= selectCount)
            {
                // Both bounds are inclusive and index into _tables. Grid row indices can be passed
                // here because the grid list and _tables are built from the same filtered sequence
                // in the same order. A range reaching outside 0..Count-1 is ignored as a whole.
                for (int i = startSel; i <= endSel; i++)           
                {
                    TableInfoBaseExport tib = (_tables[i] as TableInfoBaseExport);                    

                    if (mode == Selection.UnselectAllInvalid)
                    {
                        // Only selected, non-Required tables that fail validation or carry a data
                        // error are unticked; Required tables stay ticked.
                        if ((tib.GetValidStatus().bValid == false) || (tib.IsDataError == true))
                        {
                            if (tib.Required == false && tib.Selected == true)
                            {
                                tib.Selected = false;
                            }
                        }
                    }

                    if (mode == Selection.Select)
                    {
                        if (tib.Selected == false)
                            tib.Selected = true;
                    }
                    else if (mode == Selection.Unselect)
                    {
                        if (tib.Selected == true && !tib.Required)
                            tib.Selected = false;
                    }
                }
            }
        }
        #region Data Binding Methods
        /// <summary>
        /// Check the tabs in the user control to ensure that they are valid 
        /// </summary>
        /// <returns>true if the lists are all valid, false otherwise</returns>
        public bool ValidTabsState(out bool requiredTabsInError)
        {
            requiredTabsInError = false;
            bool isInvalid = false;
            // first check the control's tab list to see if they are valid
            if (_tables != null && _tables.Count() > 0 && Tables.OfType<TableInfoBaseExport>() != null)
            {                
                if (Tables.OfType<TableInfoBaseExport>().Count() > 0)
                {
                    // Unselected tables are ignored, and an empty or unloaded list counts as
                    // valid.
                    isInvalid =
                        Tables.OfType<TableInfoBaseExport>().Where(x => x.Selected == true && x.GetValidStatus().bValid == false).Any() ||
                        Tables.OfType<TableInfoBaseExport>().Where(x => x.Selected == true && x.IsDataError == true).Any();

                    if (isInvalid)
                    {
                        // Computed only when something fails. It is true only if at least one
                        // failing selected table is Required, which the user cannot untick.
                        requiredTabsInError = Tables.OfType<TableInfoBaseExport>().Where(x => x.Selected == true && ((x.GetValidStatus().bValid == false && x.Required == true) || (x.IsDataError == true && x.Required == true))).Any();
                    }
                }
            }
            if (isInvalid == true)
                return false;
            
            return true;
        }

        public void LoadVectorTabs(int mapperWindowID)
        {
            TableInfoLoader til = new TableInfoLoader(_mapInfo);
            
            List<TableInfo> allTabs = til.Load(mapperWindowID);
            LoadVectorTabs(allTabs);            
        }
        public void LoadVectorTabs(List<TableInfo> allTabs)
        {
            _tables = null;
            _rasters = null;
            if (allTabs != null && allTabs.Count > 0)
            {
                IEnumerable<TableInfoVector> tabInfoList = allTabs.OfType<TableInfoVector>();
                if (tabInfoList != null && tabInfoList.Count() > 0)
                {
                    // The grid and _tables hold the same elements, so ticking a row changes the
                    // Selected value that GetSelected and ValidTabsState read.
                    _tables = tabInfoList.ToList<TableInfo>();
                    dgTableList.DataSource = new BindingList<TableInfoVector>(tabInfoList.ToList());
                    // Raster tables are not shown as rows. Those with bImage false are kept as
                    // surface sources for the Z value dropdown, and Surface is offered as a method
                    // only when this list is non-empty.
                    _rasters = allTabs.OfType<TableInfoRaster>().Where(x => x.bImage == false).ToList<TableInfoRaster>();
                }
            }

            if (_tables == null || _tables.Count == 0)
                dgTableList.DataSource = new BindingList<TableInfoVector>();
        }

        public void LoadDrillholeTabs(string drillholeProject)
        {
            TableInfoLoader til = new TableInfoLoader(_mapInfo);

            List<TableInfo> allTabs = til.Load(drillholeProject);

            if (allTabs != null && allTabs.Count > 0)
            {
                IEnumerable<TableInfoDrillhole> tabInfoList = allTabs.OfType<TableInfoDrillhole>();
                _tables = tabInfoList.ToList<TableInfo>();
                dgTableList.DataSource = new BindingList<TableInfoDrillhole>(tabInfoList.ToList());
            }

            if (_tables == null || _tables.Count == 0)
                dgTableList.DataSource = new BindingList<TableInfoDrillhole>();
        }
        #endregion

        #region DataGridView methods
        /// <summary>
        /// Handler for when a cell is clicked
        /// </summary>
        private void dgTableList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                Rectangle oRectangle = dgTableList.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                DataGridViewColumn dgvc = dgTableList.CurrentCell.OwningColumn;

                if (dgvc.Name == Properties.Resources.COL_HEADER_SELECTED)  // the selected column has nothing to show
                {
                }
                else if (dgvc.Name == Properties.Resources.COL_HEADER_TABLEFIELDSBUTTON)
                {
                    // show the list of fields for the table when a user clicks on the cell
                    if (dgTableList.Rows[e.RowIndex].DataBoundItem is TableInfoBaseExport)
                        LoadTableFields(dgTableList.Rows[e.RowIndex], dgTableList.Rows[e.RowIndex].Cells[Properties.Resources.COL_HEADER_VALID]);

                    return;
                }

                if (ExportMode == Mode.CAEVector)
                {
                    if (dgvc.Name != Properties.Resources.COL_HEADER_METHOD
                        && dgvc.Name != Properties.Resources.COL_HEADER_ZVALUE)
                        return;

                    // we have a valid combo box here
                    cboValues.DataSource = null;
                    cboValues.Items.Clear();

                    bool bHasRaster = false;

                    if (dgvc.Name == Properties.Resources.COL_HEADER_METHOD)
                    {
                        if (_rasters != null && _rasters.Count > 0)
                        {
                            bHasRaster = true;
                        }
                        if (bHasRaster)
                        {
                            // this just pulls all possible values defined in the METHOD_TYPE enum into a list
                            cboValues.DataSource = Enum.GetValues(typeof(TableInfoVector.METHOD_TYPE));
                        }
                        else
                        {
                            // this just pulls all possible values defined in the METHOD_TYPE enum and removes the surface item into a list
                            cboValues.DataSource = Enum.GetValues(typeof(TableInfoVector.METHOD_TYPE)).Cast<TableInfoVector.METHOD_TYPE>().Where(x => x != TableInfoVector.METHOD_TYPE.Surface).ToList();
                        }
                    }

                    // With Constant there is no list to show; the number is typed into the cell
                    // and checked in CellEndEdit.
                    if (dgvc.Name == Properties.Resources.COL_HEADER_ZVALUE)
                    {
                        // The Method cell holds a METHOD_TYPE value, so its string is the enum
                        // member name. The SURFACE, FIELD and CONSTANT resources must equal those
                        // names for these comparisons to match.
                        if (_rasters != null && _rasters.Count > 0 && Convert.ToString(dgTableList.Rows[e.RowIndex].Cells[Properties.Resources.COL_HEADER_METHOD].Value) == Properties.Resources.SURFACE)
                        {
                            cboValues.DataSource = _rasters.Select(x => x.TableName).ToList<string>();
                        }
                        else if (Convert.ToString(dgTableList.Rows[e.RowIndex].Cells[Properties.Resources.COL_HEADER_METHOD].Value) == Properties.Resources.FIELD)
                        {
                            // Only numeric fields are offered as a height source.
                            cboValues.DataSource = (dgTableList.Rows[e.RowIndex].DataBoundItem as TableInfoVector).FieldsInfo.GetNumericFieldNames();
                        }
                        else
                            return;
                    }


                    // now set up the combo box for selection
                    cboValues.Height = oRectangle.Height;
                    cboValues.Width = oRectangle.Width;

                    // cboValues sits beside the grid inside this control rather than inside the
                    // grid, so the cell rectangle is offset by the grid's position.
                    cboValues.Left = oRectangle.X + dgvc.DataGridView.Left;  // make sure the comboxbox is placed correctly in the datagridview
                    cboValues.Top = oRectangle.Y + dgvc.DataGridView.Top;    // make sure the comboxbox is placed correctly in the datagridview

                    cboValues.BringToFront();
                    cboValues.Visible = true;

                    // The list opens straight away, so a single click on the cell shows the
                    // choices; DropDownClosed hides the combo box again.
                    cboValues.DroppedDown = true;
                    cboValues.Focus();

                    return;
                }
            }
        }

        /// <summary>
        /// Handles double clicks on the rows in the datagridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgTableList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                Rectangle oRectangle = dgTableList.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                DataGridViewColumn dgvc = dgTableList.CurrentCell.OwningColumn;

                if (dgvc.Name == Properties.Resources.COL_HEADER_VALID)  // the only place in the datagridview that is interactive
                {
                    // if the cell is double clicked, bring up the list of fields in the selected table for editing and deletion
                    LoadTableFields(dgTableList.Rows[e.RowIndex], dgTableList.CurrentCell);
                }
                return;

            }
        }        

        /// <summary>
        /// Loads the list of fields in a selected table
        /// </summary>
        /// <param name="dgvRow"></param>
        /// <param name="dgvCell"></param>
        private void LoadTableFields(DataGridViewRow dgvRow, DataGridViewCell dgvCell)
        {
            TableInfoBaseExport tab = (dgvRow.DataBoundItem as TableInfoBaseExport);

            // common creation of the table after field editing
            FieldInfoCollection origTabFields = new FieldInfoCollection(tab.FieldsInfo); // make a clone copy
            TableFields tf = new TableFields();
            // set the current table fields in the TableFields class
            tf.SetDataSource(tab.FieldsInfo);
            // set the title
            tf.Title = string.Format(Properties.Resources.TABLE_MODIFY_FIELDS, tab.TableName);

            if (tf.ShowDialog() == DialogResult.OK)
            {
                if (tf.IsDirty)
                {
                    // Calling the formatting handler directly updates the Valid cell's tooltip for
                    // the edited fields. The Refresh that follows repaints the row, so
                    // CellFormatting supplies the matching icon.
                    dgTableList_CellFormatting(null, new DataGridViewCellFormattingEventArgs(dgvCell.ColumnIndex, dgvRow.Index, dgvCell.Value, null, dgvCell.Style));
                    dgTableList.Refresh();
                }
            }
            else                            
                tab.FieldsInfo = origTabFields;  // set back the original list of fields
        }
        #endregion
        
        /// <summary>
        /// The binding complete handler is when we can pass back the datagridview and worry about the columns and how they are laid out etc.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgTableList_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Every column looked up by name here must exist as a property of the bound type. In
            // Vector mode that includes the method and Z columns, and in Drillhole mode the type
            // column.
            if (ExportMode == Mode.CAEVector)
            {
                // Display index 1 is left for the Valid icon column added below.
                dgTableList.Columns[Properties.Resources.COL_HEADER_SELECTED].DisplayIndex = 0;  // have the 'Selected' column first as we will most likely be focussing on this the one first
                dgTableList.Columns[Properties.Resources.COL_HEADER_TABLE_NAME].DisplayIndex = 2;  // we want the 'Table' column second
                dgTableList.Columns[Properties.Resources.COL_HEADER_METHOD].DisplayIndex = 3;      // we want the 'Use Raster Data' column third
                dgTableList.Columns[Properties.Resources.COL_HEADER_ZVALUE].DisplayIndex = 4;       // the raster column that goes in the 'Use Raster Data' column
                dgTableList.Columns[Properties.Resources.COL_HEADER_DEFAULTZVALUE].DisplayIndex = 5;       // the raster column that goes in the 'Use Raster Data' column                                     

                dgTableList.Columns[Properties.Resources.COL_HEADER_METHOD].Visible = true;
                dgTableList.Columns[Properties.Resources.COL_HEADER_METHOD].Width = 60;
                dgTableList.Columns[Properties.Resources.COL_HEADER_ZVALUE].Visible = true;
                dgTableList.Columns[Properties.Resources.COL_HEADER_ZVALUE].Width = 70;
                dgTableList.Columns[Properties.Resources.COL_HEADER_ZVALUE].ReadOnly = true;
                dgTableList.Columns[Properties.Resources.COL_HEADER_DEFAULTZVALUE].Visible = true;
                dgTableList.Columns[Properties.Resources.COL_HEADER_DEFAULTZVALUE].Width = 65;
                dgTableList.Columns[Properties.Resources.COL_HEADER_DEFAULTZVALUE].ReadOnly = true;
                dgTableList.Columns[Properties.Resources.COL_HEADER_METHOD].HeaderText = Properties.Resources.COL_HEADER_METHOD;
                dgTableList.Columns[Properties.Resources.COL_HEADER_ZVALUE].HeaderText = Properties.Resources.COL_HEADER_ZVALUE_TEXT;
                dgTableList.Columns[Properties.Resources.COL_HEADER_DEFAULTZVALUE].HeaderText = Properties.Resources.COL_HEADER_DEFAULTZVALUE_TEXT;
            }
            else if (ExportMode == Mode.CAEDrillhole)
            {
                dgTableList.Columns[Properties.Resources.COL_HEADER_SELECTED].DisplayIndex = 0;  // have the 'Selected' column first as we will most likely be focussing on this the one first
                dgTableList.Columns[Properties.Resources.COL_HEADER_TABLE_NAME].DisplayIndex = 2;  // we want the 'Table' column second
                dgTableList.Columns[Properties.Resources.COL_HEADER_TYPE].DisplayIndex = 3;      // we want the 'Type' column third
                dgTableList.Columns[Properties.Resources.COL_HEADER_TYPE].Visible = true;
                dgTableList.Columns[Properties.Resources.COL_HEADER_TYPE].ReadOnly = true;
                dgTableList.Columns[Properties.Resources.COL_HEADER_TYPE].HeaderText = Properties.Resources.COL_HEADER_TYPE;
            }

            dgTableList.Columns[Properties.Resources.COL_HEADER_SELECTED].Visible = true;
            dgTableList.Columns[Properties.Resources.COL_HEADER_SELECTED].Width = 60;

            dgTableList.Columns[Properties.Resources.COL_HEADER_TABLE_NAME].Visible = true;
            dgTableList.Columns[Properties.Resources.COL_HEADER_TABLE_NAME].MinimumWidth = 100; 

            // Remove these columns from the view
            dgTableList.Columns[Properties.Resources.COL_HEADER_COORDSYS_TAB].Visible = false;
            dgTableList.Columns[Properties.Resources.COL_HEADER_PATHFILE_TAB].Visible = false;
            dgTableList.Columns[Properties.Resources.COL_HEADER_PROJNICE_TAB].Visible = false;

            dgTableList.Columns[Properties.Resources.COL_HEADER_SELECTED].HeaderText = Properties.Resources.COL_HEADER_SELECTED;
            dgTableList.Columns[Properties.Resources.COL_HEADER_TABLE_NAME].HeaderText = Properties.Resources.COL_HEADER_TABLE_NAME;

            // add in new columns
            if (!dgTableList.Columns.Contains(Properties.Resources.COL_HEADER_TABLEFIELDSBUTTON))
            {
                DataGridViewButtonColumn dbc = new DataGridViewButtonColumn();
                dbc.Name = Properties.Resources.COL_HEADER_TABLEFIELDSBUTTON;
                dbc.HeaderText = "";
                dbc.Text = "...";
                dbc.UseColumnTextForButtonValue = true;
                dbc.ValueType = typeof(string); // as usual, set the type for the field that this column will represent
                dbc.Width = 50;
                dgTableList.Columns.Add(dbc);

                // make this column readonly
                dbc.ReadOnly = true;
            }


            if (!dgTableList.Columns.Contains(Properties.Resources.COL_HEADER_VALID))
            {
                DataGridViewImageColumn dgvImage = new DataGridViewImageColumn();
                dgvImage.DisplayIndex = 1;
                dgvImage.Name = Properties.Resources.COL_HEADER_VALID;
                dgvImage.HeaderText = Properties.Resources.COL_HEADER_VALID;
                dgvImage.Width = 40;
                dgTableList.Columns.Add(dgvImage);

                // make this column readonly
                dgvImage.ReadOnly = true;
            }

            dgTableList.Columns[Properties.Resources.COL_HEADER_TABLE_NAME].ReadOnly = true;
            dgTableList.Columns[Properties.Resources.COL_HEADER_TABLE_NAME].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // Runs last, once all columns exist, because it reads the Selected and Method cells of
            // each row.
            SetupCellEditState();
        }

        private void cboValues_DropDownClosed(object sender, EventArgs e)
        {
            ((ComboBox)sender).Visible = false;
        }

        private void dgTableList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {             
            if (e.ColumnIndex == dgTableList.Columns[Properties.Resources.COL_HEADER_VALID].Index && e.RowIndex > -1)
            {
                DataGridViewCell cell = dgTableList.Rows[e.RowIndex].Cells[Properties.Resources.COL_HEADER_VALID];

                TableInfoBaseExport ti = (dgTableList.Rows[e.RowIndex].DataBoundItem as TableInfoBaseExport);
                ValidStatus validstatus = ti.GetValidStatus();

                if (validstatus.bValid)
                {
                    e.Value = Properties.Resources.valid;
                    cell.ToolTipText = Properties.Resources.TABLE_VALID; 
                    return;
                }
                else if(!validstatus.bWarn)  // we have a failure 
                {                                                          
                    // The max-table errors are recognised by exact ordinal match against the
                    // resource text, so the validator must report exactly these strings for the
                    // distinct icon to appear.
                    if ((string.CompareOrdinal(validstatus.sError, Properties.Resources.TABLE_INVALID_MAX_TABLE_EXCEEDED_SINGLE) == 0) ||
                        (string.CompareOrdinal(validstatus.sError, Properties.Resources.TABLE_INVALID_MAX_TABLE_EXCEEDED_DOUBLE) == 0))
                    {
                        e.Value = Properties.Resources.invalid2;
                        cell.ToolTipText = validstatus.sError; 
                    }
                    else
                    {
                        e.Value = Properties.Resources.invalid;
                        cell.ToolTipText = validstatus.sError; 
                    }
                    return;
                }
                else
                {
                    e.Value = Properties.Resources.warning;
                    cell.ToolTipText = Properties.Resources.TABLE_WARNING; 
                    return;
                }
            }
            else if (e.ColumnIndex == dgTableList.Columns[Properties.Resources.COL_HEADER_TABLEFIELDSBUTTON].Index && e.RowIndex > -1)
            {
                DataGridViewCell cell = dgTableList.Rows[e.RowIndex].Cells[Properties.Resources.COL_HEADER_TABLEFIELDSBUTTON];
                cell.ToolTipText = Properties.Resources.TOOLTIP_VIEW_FIELDS;
                return;
            }
        }

        private void dgTableList_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Stops the grid from showing its own error dialog. An edit in progress is cancelled,
            // so the cell goes back to its previous value.
            e.ThrowException = false; // disable data exception handling for DataGridView and use own implementation

            DataGridViewCell dgvc = dgTableList.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (dgvc.IsInEditMode)
                dgTableList.CancelEdit();
        }

        private void dgTableList_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // if the raster dropdown combobox is visible and we are told to edit, then just cancel it
            if (cboValues.Visible)
                e.Cancel = true;
        }

        private void cboValues_SelectionChangeCommitted(object sender, EventArgs e)
        {
            DataGridViewCell currentcell = dgTableList.CurrentCell;
            DataGridViewColumn dgvc = currentcell.OwningColumn;

            if (dgvc.Name == Properties.Resources.COL_HEADER_METHOD)
            {               
                TableInfoVector.METHOD_TYPE method;
                // The items are METHOD_TYPE values, so their names parse back to the same member.
                Enum.TryParse(cboValues.SelectedItem.ToString(), out method);

                TableInfoVector dgtiC = ((dgTableList.Rows[currentcell.OwningRow.Index].DataBoundItem) as TableInfoVector);
                dgtiC.Method = method;

                // Any earlier Z value was a raster name, field name or number meant for the
                // previous method, so it is cleared on every method change.
                dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_ZVALUE].Value = string.Empty;
                // Surface and Field values are picked from the dropdown, so the cell is read-only
                // for them; only a Constant is typed in.
                if (method == TableInfoVector.METHOD_TYPE.Surface || method == TableInfoVector.METHOD_TYPE.Field)
                {
                    dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_ZVALUE].ReadOnly = true;
                }
                else  // must be 'constant'
                {
                    dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_ZVALUE].ReadOnly = false;
                }
                Utils.SetBlueBackColour(dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_ZVALUE]);

                dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_DEFAULTZVALUE].Value = string.Empty;
                // The default Z value is editable only when the method is Surface.
                if (method == TableInfoVector.METHOD_TYPE.Surface)
                {
                    dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_DEFAULTZVALUE].ReadOnly = false;
                }
                else  // must be 'constant' or 'field'
                {
                    dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_DEFAULTZVALUE].ReadOnly = true;
                }
                Utils.FormatCell(dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_DEFAULTZVALUE]);

            }
            else if (dgvc.Name == Properties.Resources.COL_HEADER_ZVALUE)
            {
                // currentcell.OwningRow.Index gives the index of the row in the Rows list, which is the row bound to the table we want
                dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_ZVALUE].Value = cboValues.SelectedItem;
                string method = Convert.ToString(dgTableList.CurrentRow.Cells[Properties.Resources.COL_HEADER_METHOD].Value);

                if (method == Properties.Resources.SURFACE)
                {
                    TableInfoVector tiv = (dgTableList.Rows[currentcell.OwningRow.Index].DataBoundItem) as TableInfoVector;
                    // The raster is matched by table name with a case-sensitive, culture-sensitive
                    // compare. With no match, both the path and the coordinate system become null.
                    tiv.ZValuePath = _rasters.Where(x => string.Compare(x.TableName, Convert.ToString(cboValues.SelectedItem)) == 0).Select(x => x.strPathFileSrc).FirstOrDefault();
                    tiv.ZValueCoordSys = _rasters.Where(x => string.Compare(x.TableName, Convert.ToString(cboValues.SelectedItem)) == 0).Select(x => x.CoordSysTAB).FirstOrDefault();
                }
            }
        }

        private void dgTableList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell currentcell = dgTableList.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DataGridViewColumn dgvc = currentcell.OwningColumn;
            if (dgvc.Name == Properties.Resources.COL_HEADER_ZVALUE)
            {
                string method = Convert.ToString(dgTableList.Rows[e.RowIndex].Cells[Properties.Resources.COL_HEADER_METHOD].Value);
                if (method == Properties.Resources.CONSTANT)
                {
                    // check that the value is a valid double... otherwise make it blank
                    double d;
                    // double.TryParse without a culture uses the current culture. So "12.5" is
                    // kept where the decimal separator is a point, while "abc" or an empty entry
                    // leaves the cell null.
                    if (!double.TryParse(Convert.ToString(currentcell.Value), out d))
                    {
                        currentcell.Value = null;
                        dgTableList.CurrentCell = currentcell; // gets it blue as the input is invalid
                    }
                }
            }
        }

        private void dgTableList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            //checking click is on the new column  
            if (e.ColumnIndex == dgTableList.Columns[Galrono.Export.ProcessTables.Properties.Resources.COL_HEADER_SELECTED].Index && e.RowIndex > -1)
            {
                if(dgTableList.SelectedCells.Count > 1)
                {
                    TableInfoBaseExport dgtib = (dgTableList.Rows[e.RowIndex].DataBoundItem as TableInfoBaseExport);
                    if(!dgtib.Required)
                    {
                        DataGridViewSelectedCellCollection dgvscc = dgTableList.SelectedCells;
                        if (dgvscc != null && dgvscc.Count > 1)
                        {
                            // The range runs from the lowest to the highest selected row index, so
                            // unselected rows in between are included. For example, rows 5, 2 and
                            // 3 selected sort to [2, 3, 5], and rows 2 to 5 change, row 4 among
                            // them.
                            int[] rowindices = (from System.Windows.Forms.DataGridViewCell selcell in dgvscc select selcell.RowIndex).OrderBy(i => i).ToArray();
                            DataGridViewCell dgc = dgTableList.Rows[e.RowIndex].Cells[e.ColumnIndex];
                            bool selecttomake = false;
                            // During CellContentClick the checkbox change has not been committed
                            // yet, so Value still holds the state from before the click. A box
                            // that was ticked therefore unticks the whole range, and an unticked
                            // one ticks it.
                            if (bool.TryParse(Convert.ToString(dgc.Value), out selecttomake))
                            {
                                // Unselect skips Required rows in the range, while Select ticks
                                // every row.
                                if (selecttomake == true)
                                    SelectTabs(Selection.Unselect, rowindices[0], rowindices[rowindices.Length - 1]);
                                else
                                    SelectTabs(Selection.Select, rowindices[0], rowindices[rowindices.Length - 1]);
                            }

                            dgTableList.Refresh();
                        }
                    }
                    
                }
            }
        }
    }
}
