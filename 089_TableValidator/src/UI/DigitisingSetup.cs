/*
 * Lets the user edit per-field rules for one table in a grid: the controller supplies a DataTable
 * of field metadata, AddColumns builds typed columns for it, and each row is then adjusted so
 * dependent cells follow the row's picklist choice. Editing goes through floating combo boxes that
 * CellClick hands to the controller to place over the clicked cell. The selection handlers write
 * through the bound row and then refresh the exclusive, map style, increment and optional cells.
 * `_myController` holds the table state and does all validation, formatting and saving. Switching
 * tables or closing with unsaved rules first asks the user to save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using DataGridViewCellStyle = System.Windows.Forms.DataGridViewCellStyle;
using DataGridViewCheckBoxColumn = System.Windows.Forms.DataGridViewCheckBoxColumn;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewContentAlignment = System.Windows.Forms.DataGridViewContentAlignment;
using DataGridViewTextBoxColumn = System.Windows.Forms.DataGridViewTextBoxColumn;
using DataGridViewTriState = System.Windows.Forms.DataGridViewTriState;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using TableValidator.Data;
using TableValidator.General;

namespace TableValidator.UI
{
	public partial class DigitisingSetup : UtilityForm
	{
		private enum TableFieldsExpandedState
		{
			Compact,
			Expanded
		}

	    /// <summary>
	    /// Created once in the constructor and used by every handler; it keeps the opened table's
	    /// name, path, projection and mappability, and decides whether unsaved changes exist.
	    /// </summary>
	    private Controllers.DigitisingSetup _myController;

	    /// <summary>
	    /// Order matters: the designer controls must exist before SetupUI and SetupHandlers touch
	    /// them, and the connection is created before the controller and before anything asks it
	    /// for a help path.
	    /// </summary>
	    public DigitisingSetup()
		{
	        InitializeComponent();

	        _mapInfo = new Galrono.MIConnection( true, true );

	        ConnectMapInfo( true );

	        _myController = new Controllers.DigitisingSetup( new SetupTableFields() );

	        SetupUI();

	        // These lines override the designer's DisplayedCells row sizing and 24 pixel row
	        // template with fixed 22 pixel rows.
	        dgvTableFields.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
	        dgvTableFields.RowTemplate.Height = 22;
	        // With generation off, the grid's columns come only from AddColumns, which picks
	        // checkbox, calendar, general or text columns per data type.
	        dgvTableFields.AutoGenerateColumns = false;

            SetupHandlers();
            // DataGridView's own DoubleBuffered property is protected, so this call goes through
            // an extension method.
            dgvTableFields.DoubleBuffered( true );
		}

		#region Populate

		/// <summary>
		/// Binds the table combo to the controller's list of open tables and loads the first one;
		/// an empty list leaves both the combo selection and the grid untouched.
		/// </summary>
		private void PopulateOpenTables()
		{
		    cboTableOptionsTable.DataSource = _myController.GetOpenTables();

			if (cboTableOptionsTable.Items.Count > 0)
			{
				cboTableOptionsTable.SelectedIndex = 0;
				PopulateTableFields(cboTableOptionsTable.SelectedItem.ToString());
			}
		}

		#endregion

		#region Handlers

        /// <summary>
        /// Adds the handlers that the designer file does not attach; calling this a second time
        /// would subscribe each handler again and run it twice per event.
        /// </summary>
        private void SetupHandlers()
	    {
            FormClosing += DigitisingSetup_FormClosing;
            Resize += DigitisingSetup_Resize;

            dgvTableFields.CellClick += dgvTableFields_CellClick;
            dgvTableFields.CellEndEdit += dgvTableFields_CellEndEdit;

            btnTableOptionsOpenTable.Click += TableOptionsOpenTable;
            btnSave.Click += SaveValidationRules;
            btnClose.Click += CloseWithoutSaving;

            brandedTitleBar.HelpClick += brandedTitleBar_HelpClick;

        }

	    /// <summary>
	    /// Keeps the form wide enough for the grid's key columns. Example: group box Left 8, column
	    /// widths 120, 80, 150 and 60 give 8+120+80+150+60+10 = 428, so a 400 pixel wide form grows
	    /// to 428.
	    /// </summary>
	    private void DigitisingSetup_Resize( object sender, EventArgs e )
		{
			if (WindowState != FormWindowState.Minimized)
			{
				// More than five columns means a table has been bound; before that, only the fixed
				// 500 pixel floor below applies.
				if( dgvTableFields != null && dgvTableFields.Columns != null && dgvTableFields.Columns.Count > 5 )
				{
					int width = gboxTableFields.Left;

                    width += dgvTableFields.Columns[Properties.Settings.Default.FieldColumnName].Width;
                    width += dgvTableFields.Columns[Properties.Settings.Default.FieldColumnType].Width;
                    width += dgvTableFields.Columns[Properties.Settings.Default.MetadataRuleLookuptable].Width;
                    width += dgvTableFields.Columns[Properties.Settings.Default.MetadataRuleExclusive].Width + 10; //additional padding

					Size size = this.Size;
					if (size.Width < width)
					{
						// Your window is now too small to contain your table so we'll make your form bigger.
						this.Size = new Size( width, Size.Height );
					}
				}
				else
				{
					Size size = this.Size;
					if (size.Width < 500)
					{
						// you can't get smaller than that and preserve your sanity.
						this.Size = new Size( 500, Size.Height );
					}
				}
			}
		}

		/// <summary>
		/// The close is cancelled only when the user chose to save and the save failed validation;
		/// answering No lets the form close and drops the edits.
		/// </summary>
		private void DigitisingSetup_FormClosing( object sender, FormClosingEventArgs e )
		{
            if( !handleClose() )
            {
                e.Cancel = true;
            }
		}

        private void cboTableOptionsTable_SelectionChangeCommitted( object sender, EventArgs e )
        {
            // SelectionChangeCommitted fires after the selection has changed, so when the save
            // below fails the combo shows the new table while the grid keeps the old one.
            var comboBox = (ComboBox)sender;

            if( comboBox != null && comboBox.SelectedItem != null )
            {
                // If the prompted save fails, the grid keeps the current table; otherwise it is
                // reloaded with the newly selected table.
                if ( dgvTableFields.DataSource != null && _myController.NeedToSaveValidationRules() )
                {
                    if( !PromptToSave() )
                    {
                        return;
                    }
                }

                PopulateTableFields( comboBox.SelectedItem.ToString() );
            }
        }

        /// <summary>
        /// Also called from the Load handler with null arguments, which it never reads; at that
        /// point the grid has no DataSource, so no save prompt appears.
        /// </summary>
        private void TableOptionsOpenTable( object sender, EventArgs e )
		{
            if( dgvTableFields.DataSource != null && _myController.NeedToSaveValidationRules() && !PromptToSave() )
            {
                return;
            }

            // When this returns false, the three read-only text boxes and the grid keep whatever
            // they showed before.
            bool tableOpened = _myController.LoadMapInfoTable( this );

            if( tableOpened )
            {
                // Set controls with the results.
                txtTableOptionsTable.Text = _myController.TableName;
                txtTableOptionsDirectory.Text = _myController.TablePath;
                txtTableOptionsProjection.Text = _myController.TableProjection;

                PopulateTableFields( _myController.TableName );
            }
        }

		/// <summary>
		/// A null table from the controller leaves the grid as it was. Columns are built before any
		/// per-row setup, because every later step looks cells up by the column names that
		/// AddColumns creates.
		/// </summary>
		private void PopulateTableFields( string tableName )
		{
            DataTable table = _myController.GetTableMetadata( tableName );

			if (table != null)
			{
                // Clearing the source first forces a full rebind even when the controller returns
                // the same DataTable instance.
                dgvTableFields.DataSource = null;
                dgvTableFields.DataSource = table;
				// Marks every loaded row as unchanged, so only edits made after loading show up as
				// row changes.
				table.AcceptChanges();

				dgvTableFields.SuspendLayout();

                AddColumns();

                // Edit state is set for all rows before any default column setup starts, and the
                // same two-pass order is repeated in SaveRules.
                foreach (DataGridViewRow row in dgvTableFields.Rows)
                {
                    _myController.SetupCellEditState( row );
                }

                foreach( DataGridViewRow row in dgvTableFields.Rows )
                {
                    _myController.SetupDefaultColumn( row );
                }

				foreach (DataGridViewRow row in dgvTableFields.Rows)
				{
					foreach (DataGridViewCell cell in row.Cells)
					{
                        if( cell.OwningColumn.Name == Properties.Resources.GridTableFieldsColumnParameter )
                        {
                            _myController.ToggleCellsParameterField( cell, true );
                        }
                    }

					_myController.SetUpVisibleColumn(row);

                    SetOptionalCell( row );
                    SetIncrementCell( row );
				}

				// Runs before SetupGridColumnVisibility, while every new column is still visible,
				// so columns hidden afterwards have already been sized.
				SizeColumns();

                _myController.SetupGridColumnVisibility( dgvTableFields );
                _myController.SetupGridColumnCaptions( dgvTableFields );

				dgvTableFields.ResumeLayout();
			}
		}

        /// <summary>
        /// The lookup table column is checked before the field type, so a logical field's lookup
        /// cell still gets the picklist combo; any other cell gets cboValues.
        /// </summary>
        private void dgvTableFields_CellClick( object sender, DataGridViewCellEventArgs e )
        {
            // The current row's data type cell is read here, before the index check below.
            var type = new ColumnTypeHelper( dgvTableFields.CurrentCell.OwningRow.Cells[Properties.Settings.Default.FieldColumnDataType].Value.ToString() );

            if( e.RowIndex >= 0 && e.ColumnIndex >= 0 )
            {
                dgvTableFields.CurrentCell = dgvTableFields.Rows[e.RowIndex].Cells[e.ColumnIndex];

                var cellRect = dgvTableFields.GetCellDisplayRectangle( e.ColumnIndex, e.RowIndex, false );

                ComboBox controlForVisibility = cboValues;

                if( dgvTableFields.CurrentCell.OwningColumn.Name.Equals( Properties.Settings.Default.MetadataRuleLookuptable ) )
                {
                    controlForVisibility = cboPicklists;
                }
                else if( type.isLogicalField() )
                {
                    controlForVisibility = cbLogical;
                }

                _myController.SetupEditingControls( cellRect, dgvTableFields.CurrentCell, controlForVisibility );
            }
        }

        /// <summary>
        /// The exclusive cell is only editable while the row has a non-blank picklist. Example: a
        /// DBNull picklist value gives "" from ToString, IsNullOrWhiteSpace is true, so exclusive
        /// becomes read-only and is set to false.
        /// </summary>
        private void dgvTableFields_CellEndEdit( object sender, DataGridViewCellEventArgs e )
        {
            var cell = dgvTableFields.Rows[e.RowIndex].Cells[e.ColumnIndex];

            _myController.validateRow( dgvTableFields.Rows[e.RowIndex] );

            DataGridViewCell exclusiveCell = dgvTableFields.Rows[e.RowIndex].Cells[Properties.Settings.Default.MetadataRuleExclusive];
            DataGridViewCell picklistCell = dgvTableFields.Rows[e.RowIndex].Cells[Properties.Settings.Default.MetadataRuleLookuptable];

            string picklistName = null;

            if (picklistCell.Value != null)
            {
                picklistName = picklistCell.Value.ToString();
            }

            exclusiveCell.ReadOnly = picklistCell.Value == null || String.IsNullOrWhiteSpace( picklistName );

            if (exclusiveCell.ReadOnly)
            {
                exclusiveCell.Value = false;
            }

            _myController.SetUpVisibleColumn( cell.OwningRow );
        }

        /// <summary>
        /// Suppresses the grid's exception dialog; cancelling the edit restores the cell's value
        /// from before the bad input.
        /// </summary>
        private void dgvTableFields_DataError( object sender, DataGridViewDataErrorEventArgs e )
        {
            e.ThrowException = false;

            DataGridViewCell cell = dgvTableFields.Rows[e.RowIndex].Cells[e.ColumnIndex];

            if( cell.IsInEditMode )
            {
                dgvTableFields.CancelEdit(); //there is an error with this cell, cancel the edit.
            }
        }

        /// <summary>
        /// For checkbox columns, EditedFormattedValue already holds the toggled state while Value
        /// does not yet; copying it commits the click at once so validateRow sees the new value.
        /// The handler acts on CurrentCell, the cell the click made current.
        /// </summary>
        private void dgvTableFields_CellContentClick( object sender, DataGridViewCellEventArgs e )
        {
            if (e.ColumnIndex == dgvTableFields.Columns[Properties.Settings.Default.MetadataRuleExclusive].Index)
            {
                dgvTableFields.CurrentCell.Value = dgvTableFields.CurrentCell.EditedFormattedValue;
                _myController.validateRow(dgvTableFields.CurrentRow);
            }
            else if (e.ColumnIndex == dgvTableFields.Columns[Properties.Settings.Default.MetadataRuleMapStyle].Index)
            {
                UpdateMapStyleColumn(dgvTableFields.CurrentCell);
                _myController.validateRow(dgvTableFields.CurrentRow);
            }
            else if( e.ColumnIndex == dgvTableFields.Columns[Properties.Settings.Default.MetadataRuleNullable].Index )
            {
                dgvTableFields.CurrentCell.Value = dgvTableFields.CurrentCell.EditedFormattedValue;
                _myController.validateRow(dgvTableFields.CurrentRow);
            }

            _myController.SetUpVisibleColumn(dgvTableFields.CurrentCell.OwningRow);
        }

        /// <summary>
        /// Makes map style behave like a radio column: after the clicked cell is committed, every
        /// other row with a true map style is set to false and revalidated. Example: rows 0 to 2
        /// with row 2 true; clicking row 0 leaves row 0 true and row 2 false. Read-only cells are
        /// ignored, and rows whose value does not parse as a bool, such as DBNull, are skipped.
        /// </summary>
        internal void UpdateMapStyleColumn(DataGridViewCell currentCell)
        {
            if (currentCell != null && !currentCell.ReadOnly)
            {
                currentCell.Value = currentCell.EditedFormattedValue;

                foreach (DataGridViewRow row in currentCell.DataGridView.Rows)
                {
                    bool currentValue;

                    if (row.Index != currentCell.RowIndex && Boolean.TryParse(row.Cells[currentCell.ColumnIndex].Value.ToString(), out currentValue))
                    {
                        if( currentValue )
                        {
                            row.Cells[currentCell.ColumnIndex].Value = false;
                            _myController.validateRow(row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// FormatCell runs on every paint of every body cell, so it must stay cheap; header cells
        /// with index -1 are skipped.
        /// </summary>
        private void dgvTableFields_CellPainting( object sender, DataGridViewCellPaintingEventArgs e )
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                _myController.FormatCell(dgvTableFields.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            }
        }

        /// <summary>
        /// Reapplies each row's edit state and column visibility after a sort.
        /// </summary>
        private void dgvTableFields_Sorted(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvTableFields.Rows)
            {
                _myController.SetupCellEditState(row);
                _myController.SetUpVisibleColumn(row);
            }
        }

        /// <summary>
        /// Blocks in-cell editing while the values or picklist overlay is showing, so the overlay's
        /// choice is the only edit for that cell.
        /// </summary>
        private void dgvTableFields_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (cboValues.Visible || cboPicklists.Visible)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A right-click on an unselected cell first makes it the only selection. The clear menu is
        /// offered only if at least one selected cell is editable; a selection of read-only cells
        /// gets no menu.
        /// </summary>
        private void dgvTableFields_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                var cell = dgvTableFields.Rows[e.RowIndex].Cells[e.ColumnIndex];

                if (!cell.Selected)
                {
                    dgvTableFields.ClearSelection();
                    cell.Selected = true;
                }

                bool enableMenu = false;

                foreach (DataGridViewCell selectedCell in dgvTableFields.SelectedCells)
                {
                    if (!selectedCell.ReadOnly)
                    {
                        enableMenu = true;
                    }
                }

                if (enableMenu)
                {
                    e.ContextMenuStrip = ctxClear;
                }
            }
        }

        #endregion

        #region Methods

	    /// <summary>
	    /// Fits each visible column to the cells currently on screen, so rows scrolled out of view
	    /// do not affect the width.
	    /// </summary>
	    private void SizeColumns()
		{
            foreach( DataGridViewColumn column in dgvTableFields.Columns )
            {
                if( column.Visible )
                {
                    column.Width = column.GetPreferredWidth( DataGridViewAutoSizeColumnMode.DisplayedCells, true );
                }
            }
		}

		/// <summary>
		/// Builds one column per DataTable column, in the table's order. Boolean columns become
		/// checkboxes and DateTime columns become calendar columns; this check comes before the
		/// default value name check, so a DateTime default value column still gets a calendar. The
		/// default value column gets GeneralCell cells and every other column is plain text.
		/// </summary>
		private void AddColumns()
		{
            dgvTableFields.Columns.Clear();
            var columns = new List<DataGridViewColumn>();

            foreach (DataColumn dataColumn in ((DataTable)dgvTableFields.DataSource).Columns)
            {
                DataGridViewColumn column;
                
                if (dataColumn.DataType == typeof(Boolean))
                {
                    column = new DataGridViewCheckBoxColumn();
                }
                else if (dataColumn.DataType == typeof(DateTime))
                {
                    column = new General.CalendarColumn();
                    // The name is set before the template call so the column handed to the
                    // controller already carries it.
                    column.Name = dataColumn.ColumnName;
                    column.CellTemplate = _myController.GetDateTimeCellTemplate( column );
                }
                else if (dataColumn.ColumnName.Equals(Properties.Settings.Default.MetadataRuleDefaultValue))
                {
                    column = new General.GeneralColumn(new General.GeneralCell());
                }
                else
                {
                    column = new DataGridViewTextBoxColumn();
                }

                column.Name = dataColumn.ColumnName;
                column.DataPropertyName = dataColumn.ColumnName;

                // Sorting is turned off for every column.
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

                columns.Add(column);
            }

			// Grid column indexes now match DataTable column indexes, which the combo handlers
			// rely on when they write through DataRowView by CurrentCell.ColumnIndex.
			dgvTableFields.Columns.AddRange(columns.ToArray());
		}

        /// <summary>
        /// Read-only cells are left alone. String cells become null and their old text is passed on
        /// to ToggleCellsParameterField. Nullable and visible checkboxes reset to true and other
        /// checkboxes to DBNull. Every other type becomes DBNull, and for those the text passed on
        /// stays empty.
        /// </summary>
        private void ClearCell(DataGridViewCell cell)
        {
            if (!cell.ReadOnly)
            {
                var value = string.Empty;

                if (cell.OwningColumn.ValueType == typeof(string))
                {
                    value = Convert.ToString(cell.Value);
                    cell.Value = null;
                }
                else if (cell.OwningColumn.ValueType == typeof(Boolean))
                {
                    if (cell.OwningColumn.Name == Properties.Settings.Default.MetadataRuleNullable || cell.OwningColumn.Name == Properties.Settings.Default.MetadataRuleVisible)
                    {
                        cell.Value = true;
                    }
                    else
                    {
                        cell.Value = DBNull.Value;
                    }

                    try
                    {
                        // Commits the checkbox change; any failure from the commit is swallowed
                        // and the clear carries on.
                        dgvTableFields.EndEdit();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    cell.Value = DBNull.Value;
                }

                _myController.validateRow(cell.OwningRow);
                _myController.ToggleCellsParameterField( cell, false, value );
            }
                    }

        /// <summary>
        /// Only acts when the controller reports the table as mappable. It reads the exclusive
        /// cell's ReadOnly, so it must run after SetExclusiveCell. When clearing the map style cell
        /// itself, its value is left as ClearCell set it and it is only reformatted.
        /// </summary>
        private void SetMapStyleCell(DataGridViewCell activeCell, bool clearCell)
        {
            var mapStyleCell = activeCell.OwningRow.Cells[Properties.Settings.Default.MetadataRuleMapStyle];
            var exclusiveCell = activeCell.OwningRow.Cells[Properties.Settings.Default.MetadataRuleExclusive];

            if (mapStyleCell != null && _myController.IsMappable )
            {
                if (exclusiveCell.ReadOnly)
                {
                    mapStyleCell.Value = false;
                    mapStyleCell.ReadOnly = true;
                }
                else if (activeCell.OwningColumn.Name != Properties.Settings.Default.MetadataRuleMapStyle || !clearCell)
                {
                    var picklistName = Convert.ToString( activeCell.OwningRow.Cells[Properties.Settings.Default.MetadataRuleLookuptable].Value );

                    if( PicklistHelper.StructuralPicklist( picklistName ) )
                    {
                        mapStyleCell.ReadOnly = false;
                        mapStyleCell.Value = true;
                    }
                    else if (PicklistHelper.GetObjectTypeForPicklist( picklistName ) == Galrono.ObjectType.Unknown)
                    {
                        mapStyleCell.ReadOnly = true;
                        mapStyleCell.Value = false;
                    }
                    else
                    {
                        mapStyleCell.ReadOnly = false;
                        mapStyleCell.Value = false;
                    }
                }

                _myController.FormatCell(mapStyleCell);
            }
        }

        /// <summary>
        /// The exclusive cell is locked to false without a non-blank picklist. With force set it
        /// becomes true, which only happens when it is editable.
        /// </summary>
        private void SetExclusiveCell( DataGridViewRow row, bool force )
        {
            DataGridViewCell exclusiveCell = row.Cells[Properties.Settings.Default.MetadataRuleExclusive];
            DataGridViewCell picklistCell = row.Cells[Properties.Settings.Default.MetadataRuleLookuptable];

            string picklistName = null;

            if (picklistCell.Value != null)
            {
                picklistName = picklistCell.Value.ToString();
            }

            exclusiveCell.ReadOnly = picklistCell.Value == null || String.IsNullOrWhiteSpace( picklistName );
            
            if( exclusiveCell.ReadOnly )
            {
                exclusiveCell.Value = false;
            }
            else if( force )
            {
                exclusiveCell.Value = true;
            }

            _myController.FormatCell(exclusiveCell);
        }

        /// <summary>
        /// isDefault is true only when the lookup cell was DBNull before this choice, so the first
        /// picklist given to a row turns exclusive on, while replacing an existing picklist leaves
        /// it as it was.
        /// </summary>
        private void cboPicklists_SelectionChangeCommitted( object sender, EventArgs e )
        {
            bool isDefault = dgvTableFields.CurrentCell.Value == DBNull.Value && dgvTableFields.CurrentCell.OwningColumn.Name.Equals( Properties.Settings.Default.MetadataRuleLookuptable );
            var currentRowView = (DataRowView)dgvTableFields.CurrentRow.DataBoundItem;
            currentRowView.BeginEdit();
            // Writing through the DataRowView puts the value straight into the bound DataTable,
            // and EndEdit commits it to the row.
            currentRowView[dgvTableFields.CurrentCell.ColumnIndex] = Convert.ToString( cboPicklists.SelectedValue );
            currentRowView.EndEdit();

            // Exclusive is updated first because SetMapStyleCell decides from the exclusive cell's
            // ReadOnly state.
            SetExclusiveCell( dgvTableFields.CurrentRow, isDefault );
            SetMapStyleCell( dgvTableFields.CurrentCell, false );
            SetIncrementCell( dgvTableFields.CurrentRow );
            SetOptionalCell( dgvTableFields.CurrentRow );
            
            _myController.validateRow( dgvTableFields.CurrentRow );
            _myController.SetUpVisibleColumn(dgvTableFields.CurrentRow);
        }

        /// <summary>
        /// A structural picklist locks the nullable cell to false, and any other picklist makes it
        /// editable. With no picklist, nullable is unlocked only when the picklist cell itself is
        /// editable; otherwise it is left unchanged.
        /// </summary>
        private void SetOptionalCell( DataGridViewRow row )
        {
            var nullCell = row.Cells[Properties.Settings.Default.MetadataRuleNullable];
            var picklistCell = row.Cells[Properties.Settings.Default.MetadataRuleLookuptable];

            string picklistName = null;
            bool structural = false;

            if (picklistCell.Value != null && picklistCell.Value != DBNull.Value)
            {
                picklistName = picklistCell.Value.ToString();
                structural = PicklistHelper.StructuralPicklist( picklistName );
                nullCell.ReadOnly = structural;

                if (nullCell.ReadOnly)
                {
                    nullCell.Value = false;
                }

                _myController.FormatCell(nullCell);
            }
            else if( !picklistCell.ReadOnly )
            {
                nullCell.ReadOnly = false;
                _myController.FormatCell(nullCell);
            }
        }

        /// <summary>
        /// Any non-blank picklist locks increment and clears it to DBNull. With no picklist, it is
        /// changed only when clearCell is set, and then the field's data type decides through
        /// CanEditIncrement. Load and save pass false, so the state set by SetupCellEditState
        /// stays.
        /// </summary>
        private void SetIncrementCell( DataGridViewRow row, bool clearCell = false )
        {
            var incrementCell = row.Cells[Properties.Settings.Default.MetadataRuleIncrement];
            var picklistCell = row.Cells[Properties.Settings.Default.MetadataRuleLookuptable];

            string picklistName = null;

            if( picklistCell.Value != null && picklistCell.Value != DBNull.Value )
            {
                picklistName = picklistCell.Value.ToString();

                incrementCell.ReadOnly = picklistCell.Value != null && !String.IsNullOrWhiteSpace( picklistName );

                if (incrementCell.ReadOnly)
                {
                    incrementCell.Value = DBNull.Value;
                }

                _myController.FormatCell(incrementCell);
            }
            else if( incrementCell != null )
            {
                if (clearCell)
                {
                    var type = new ColumnTypeHelper( row.Cells[Properties.Settings.Default.FieldColumnDataType].Value.ToString() );
                    row.Cells[Properties.Settings.Default.MetadataRuleIncrement].ReadOnly = !type.CanEditIncrement;

                    if( incrementCell.ReadOnly )
                    {
                        incrementCell.Value = DBNull.Value;
                    }

                    _myController.FormatCell( incrementCell );
                }
            }
        }

		/// <summary>
		/// The overlay is hidden whenever its list closes, whether or not a value was picked, which
		/// also lifts the CellBeginEdit block.
		/// </summary>
		void cboPicklists_DropDownClosed( object sender, EventArgs e )
		{
			ComboBox cb = (ComboBox)sender;
			cb.Visible = false;
		}

		/// <summary>
		/// Convert.ToString turns a null SelectedValue into an empty string, so the cell receives
		/// "" rather than null.
		/// </summary>
		void cboValues_SelectionChangeCommitted(object sender, EventArgs e)
		{
			var cb = (ComboBox)sender;

			if (cb.SelectedItem != null && dgvTableFields.CurrentCell != null)
			{
				var currentRowView = (DataRowView)dgvTableFields.CurrentRow.DataBoundItem;
				currentRowView.BeginEdit();
				currentRowView[dgvTableFields.CurrentCell.ColumnIndex] = Convert.ToString(cb.SelectedValue);
				currentRowView.EndEdit();

                _myController.ToggleCellsParameterField( dgvTableFields.CurrentCell, false );
                _myController.validateRow( dgvTableFields.CurrentRow );
                _myController.SetUpVisibleColumn( dgvTableFields.CurrentRow );
			}
		}

		void cboValues_DropDownClosed( object sender, EventArgs e )
		{
			ComboBox cb = (ComboBox)sender;
			cb.Visible = false;
		}

        /// <summary>
        /// Same hiding step as the other overlays.
        /// </summary>
        private void cbLogical_DropDownClosed( object sender, EventArgs e )
        {
            ComboBox cb = (ComboBox)sender;
            cb.Visible = false;
        }

        /// <summary>
        /// Unlike the other overlays, this one writes the selected text through the cell's Value,
        /// and it refreshes visibility before validating.
        /// </summary>
        private void cbLogical_SelectionChangeCommitted( object sender, EventArgs e )
        {
            dgvTableFields.CurrentCell.Value = cbLogical.SelectedItem != null ? cbLogical.SelectedItem.ToString() : null;
            _myController.ToggleCellsParameterField( dgvTableFields.CurrentCell, false );
            _myController.SetUpVisibleColumn( dgvTableFields.CurrentRow );
            _myController.validateRow( dgvTableFields.CurrentRow );
        }

        private void SaveValidationRules( object sender, EventArgs e )
        {
            SaveRules();
        }

        /// <summary>
        /// If table validation fails, an error box is shown, nothing is saved and false is
        /// returned. After a successful save the rows go through the same setup as in
        /// PopulateTableFields, except that the parameter toggle runs for every cell, not just the
        /// parameter column.
        /// </summary>
        private bool SaveRules()
        {
            if (!_myController.validateTable(dgvTableFields))
            {
                MessageBox.Show(Properties.Resources.MsgBoxBodyInvalidSetup, Properties.Resources.MsgBoxTitleInvalidSetup, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            _myController.SaveValidationRules();

            foreach (DataGridViewRow row in dgvTableFields.Rows)
            {
                _myController.SetupCellEditState(row);
            }

            foreach (DataGridViewRow row in dgvTableFields.Rows)
            {
                _myController.SetupDefaultColumn(row);
            }

            foreach( DataGridViewRow row in dgvTableFields.Rows )
            {
                foreach( DataGridViewCell cell in row.Cells )
                {
                    _myController.ToggleCellsParameterField( cell, true );
                }

                _myController.SetUpVisibleColumn( row );

                SetOptionalCell( row );
                SetIncrementCell( row );
            }

            return true;
        }

	    private void CloseWithoutSaving( object sender, EventArgs e )
		{
			Close();
		}

		/// <summary>
		/// Each selected cell is cleared, then its row's dependents are refreshed in order:
		/// exclusive without forcing, map style and increment in clearing mode, and then the
		/// optional cell.
		/// </summary>
		private void btnClear_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewCell cell in dgvTableFields.SelectedCells)
			{
			    ClearCell(cell);
				SetExclusiveCell( cell.OwningRow, false );
				SetMapStyleCell( cell, true);
				SetIncrementCell(cell.OwningRow, true);
				SetOptionalCell( cell.OwningRow );
				_myController.SetUpVisibleColumn(cell.OwningRow);
			}
		}

        /// <summary>
        /// Returns true when there is nothing to save, or when PromptToSave allows the close.
        /// </summary>
        private bool handleClose()
        {
            bool canClose = _myController.CanClose();
            return canClose || PromptToSave();
        }

        /// <summary>
        /// Answering No returns true without saving; answering Yes returns the result of SaveRules,
        /// so it is false only when validation fails.
        /// </summary>
        private bool PromptToSave()
        {
            DialogResult answer = MessageBox.Show( Properties.Resources.FormDigitisingSetupNeedToSaveText, Properties.Resources.FormDigitisingSetupNeedToSaveTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
            return answer != DialogResult.Yes || SaveRules();
        }

		#endregion

		/// <summary>
		/// Runs after InitializeComponent, so these resource strings replace the texts the designer
		/// applied.
		/// </summary>
		private void SetupUI()
		{
			// Form specific resources.
            this.Text = Properties.Resources.FormDigitisingSetupTitle;
			btnClose.Text = Properties.Resources.ButtonClose;
			btnSave.Text = Properties.Resources.ButtonSave;

			// BrandedTitleBar
            this.brandedTitleBar.Description = Properties.Resources.BrandedTitleBarDigitisingSetup;

			// Table Options
			gboxTableOptions.Text = Properties.Resources.LabelGBoxTableOptions;
			lblTableOptionsTable.Text = Properties.Resources.LabelLblTableOptionsTable;
			lblTableOptionsProjection.Text = Properties.Resources.LabelLblTableOptionsProjection;
			lblTableOptionsDirectory.Text = Properties.Resources.LabelLblTableOptionsDirectory;

			// Table Fields
			gboxTableFields.Text = Properties.Resources.LabelGBoxTableFields;
		}

		/// <summary>
		/// The form is shown without taking focus from the window that was active.
		/// </summary>
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

        private void brandedTitleBar_HelpClick( object sender, EventArgs e )
        {
            // Opens the help file at the path the connection reports, at a fixed topic id.
            Help.ShowHelp( this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601116" );
        }

        /// <summary>
        /// Opens the table dialog as soon as the form loads, so the user starts by choosing a
        /// table.
        /// </summary>
        private void DigitisingSetup_Load( object sender, EventArgs e )
        {
            TableOptionsOpenTable( null, null );
        }

    }

}
