/*
 * Shows a set of field definitions in an editable grid and writes the edits back to the caller's
 * collection only when OK is clicked. SetDataSource keeps the caller's collection and binds a copy
 * to the grid. Each time binding completes, columns are hidden, reordered or added and per-row
 * read-only rules are applied. Cell edits mark the dialog dirty, normalise widths and refresh the
 * validity tooltip. A click in the Selected column can set a whole range of rows via SelectFields,
 * and the OK button's enabled state is recomputed from whether any field is selected.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Galrono.Export.ProcessTables.Properties;

namespace Galrono.Export.ProcessTables.UI
{
    public class TableFields : Form
    {
        /// <summary>
        /// Set to true by any grid value change and reset only by SetDataSource, so it stays true
        /// after Cancel.
        /// </summary>
        private bool _isDirty = false;
        public bool IsDirty { get { return _isDirty; } }
        public string Title { get { return this.Text; } set { this.Text = value; } }

        /// <summary>
        /// The caller's collection; it is written only in btnOK_Click, by copying m_work into it.
        /// </summary>
        private FieldInfoCollection m_orig;
        /// <summary>
        /// The working copy bound to the grid; every edit, range selection and validity check runs
        /// against it.
        /// </summary>
        private FieldInfoCollection m_work;

        /// <summary>
        /// When false, the width, valid and alias columns are hidden and OK is enabled only while
        /// at least one field is selected.
        /// </summary>
        private bool showDMExportFields = true;

        private System.ComponentModel.IContainer components = null;
        private DataGridView dgFields;
        private Button btnCancel;
        private Button btnOK;
        private Panel panelBody;
        private Panel panelFooter;


        public TableFields()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The flag is set after InitializeComponent, but it is first read during binding in
        /// SetDataSource, so it takes effect there. The designer's minimum of 500x300 is narrowed
        /// to 350 wide, and the form is shrunk to that size.
        /// </summary>
        public TableFields(bool showDMExportFields)
        {
            InitializeComponent();
            this.showDMExportFields = showDMExportFields;
            this.MinimumSize = new System.Drawing.Size(350, this.MinimumSize.Height);
            this.Size = this.MinimumSize;
        }

        /// <summary>
        /// Binding a copy keeps grid edits out of fiC until OK. Setting DataSource raises
        /// DataBindingComplete, which sets up the columns and the read-only state.
        /// </summary>
        public void SetDataSource(FieldInfoCollection fiC)
        {
            m_orig = fiC;
            m_work = new FieldInfoCollection(fiC);
            dgFields.DataSource = m_work;
            _isDirty = false;
        }

        /// <summary>
        /// Runs after every binding, so each step must tolerate being repeated. The Contains check
        /// is what keeps the image column from being added twice.
        /// </summary>
        private void dgFields_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgFields.Columns[Resources.COL_HEADER_REQUIRED].Visible = false;

            int colCount = dgFields.Columns.Count;
            // On the first binding this is the last bound column, because the image column is only
            // added further down.
            DataGridViewColumn lastCol = dgFields.Columns[colCount -1];
            lastCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            dgFields.Columns[Resources.COL_HEADER_SELECTED].DisplayIndex = 0;

            // Add Valid Image Column
            if (!dgFields.Columns.Contains(Properties.Resources.COL_HEADER_VALIDIMAGE))
            {
                DataGridViewImageColumn validColImage = new DataGridViewImageColumn();
                // DisplayIndex 1 places the image column right after the Selected column, which
                // was just moved to position 0.
                validColImage.DisplayIndex = 1;
                validColImage.Name = Properties.Resources.COL_HEADER_VALIDIMAGE;
                validColImage.HeaderText = Properties.Resources.COL_HEADER_VALIDIMAGE;
                validColImage.Width = 50;
                validColImage.ReadOnly = true;
                dgFields.Columns.Add(validColImage);
            }

            if (!showDMExportFields)
            {
                dgFields.Columns[Resources.COL_HEADER_WIDTH].Visible = false;
                dgFields.Columns[Resources.COL_HEADER_VALID].Visible = false;
                dgFields.Columns[Resources.COL_HEADER_ALIAS].Visible = false;
                dgFields.Columns[Resources.COL_HEADER_TYPE].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            

            // Per-row read-only state depends on each bound FieldInfo, so it is applied only once
            // the rows exist.
            SetupCellEditState();
        }

        /// <summary>
        /// Required fields lock both Alias and Selected, so they can be neither renamed nor
        /// deselected here. Width is editable only for Char fields, and Name and Type are always
        /// read-only. Each row's DataBoundItem is assumed to be a FieldInfo.
        /// </summary>
        private void SetupCellEditState()
        {
            foreach (DataGridViewRow row in dgFields.Rows)
            {
                FieldInfo fi = row.DataBoundItem as FieldInfo;

                DataGridViewCell cellAlias = row.Cells[Resources.COL_HEADER_ALIAS];
                DataGridViewCell cellSelected = row.Cells[Resources.COL_HEADER_SELECTED];

                if (fi.Required == true)
                {
                    cellAlias.ReadOnly = true;
                    cellSelected.ReadOnly = true;
                }
                else
                {
                    cellAlias.ReadOnly = false;
                    cellSelected.ReadOnly = false;
                }

                Utils.FormatCell(cellAlias);
                Utils.FormatCell(cellSelected);

                DataGridViewCell cellWidth = row.Cells[Resources.COL_HEADER_WIDTH];
                if (fi.ColType == ColumnType.Char)
                {
                    cellWidth.ReadOnly = false;
                }
                else
                {
                    cellWidth.ReadOnly = true;
                }

                Utils.FormatCell(cellWidth);

                DataGridViewCell cellName = row.Cells[Resources.COL_HEADER_NAME];
                cellName.ReadOnly = true;
                Utils.FormatCell(cellName);

                DataGridViewCell cellType = row.Cells[Resources.COL_HEADER_TYPE];
                cellType.ReadOnly = true;
                Utils.FormatCell(cellType);
            }
        }

        private void dgFields_CellClick(object sender, DataGridViewCellEventArgs e)  {
        }

        /// <summary>
        /// Only this path copies m_work into m_orig. The button's DialogResult of OK tells the
        /// caller that changes were applied.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {

            m_orig.copy(m_work);

            Close();
        }

        /// <summary>
        /// Discards the edits by never copying m_work; Esc reaches this handler too, because
        /// btnCancel is the form's CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Width and Alias edits both end in a validity refresh. A negative width is flipped, so
        /// -12 becomes 12, and a null width is left as it is. Editing an alias clears
        /// ForceAliasRename on that field.
        /// </summary>
        private void dgFields_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            _isDirty = true;
            bool isReValid = false;

            // Check width cell
            if ( e.ColumnIndex == dgFields.Columns[Resources.COL_HEADER_WIDTH].Index)
            {
                FieldInfo fi = dgFields.Rows[e.RowIndex].DataBoundItem as FieldInfo;
                if (fi.Width != null)
                {
                    if (fi.Width < 0)
                    {
                        fi.Width = (fi.Width * -1);
                    }
                }
                isReValid = true; 
            }

            // Check Alias cell
            if (e.ColumnIndex == dgFields.Columns[Resources.COL_HEADER_ALIAS].Index)
            {
                FieldInfo fi = dgFields.Rows[e.RowIndex].DataBoundItem as FieldInfo;
                fi.ForceAliasRename = false;    // Switch off forcing 
                isReValid = true;
            }

            if (isReValid) {
                // Refresh valid cell
                DataGridViewCell validateCell = dgFields.Rows[e.RowIndex].Cells[Resources.COL_HEADER_VALID];
                // Calls the formatting handler directly with built arguments so that the Valid
                // cell's ToolTipText updates at once. The icon written into these arguments is
                // discarded; Refresh then repaints the grid, so real CellFormatting calls
                // recompute every row, including rows whose duplicate status has just changed.
                dgFields_CellFormatting(null, new DataGridViewCellFormattingEventArgs(
                    validateCell.ColumnIndex
                    , validateCell.RowIndex
                    , validateCell.Value
                    , null
                    , validateCell.Style));

                dgFields.Refresh();
            }
        }

        /// <summary>
        /// Works only on the Valid column. A duplicate in m_work takes priority over the field's
        /// own status. The icon is valid or invalid, and bWarn then overrides it: bValid true with
        /// bWarn true shows the warning icon. The tooltip always shows sError.
        /// </summary>
        private void dgFields_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == dgFields.Columns[Resources.COL_HEADER_VALID].Index)
            {
                DataGridViewCell dgc = dgFields.Rows[e.RowIndex].Cells[Resources.COL_HEADER_VALID];
                FieldInfo fi = dgFields.Rows[e.RowIndex].DataBoundItem as FieldInfo;
                ValidStatus rc = null;

                // Get validation state for each field, checking for duplicates first
                if (m_work.IsDuplicate(fi))
                    rc = new ValidStatus { bValid = false, bWarn = false, sError = Properties.Resources.RULE_FIELD_DUPLICATED };
                else
                    rc = fi.GetValidStatus();

                // Set dgc icon
                if (rc.bValid)
                {
                    e.Value = Properties.Resources.valid;
                }
                else
                {
                    e.Value = Properties.Resources.invalid;
                }

                if (rc.bWarn)
                {
                    e.Value = Properties.Resources.warning;
                }

                // Set dgc tooltipText
                dgc.ToolTipText = rc.sError;

            }
        }

        /// <summary>
        /// Suppresses the grid's exception for a value that fails to convert, such as letters typed
        /// into the Width cell. Cancelling the edit restores the previous value.
        /// </summary>
        private void dgFields_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;   // Don't throw exceptions if edit not valid
            DataGridViewCell dgc = dgFields.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (dgc.IsInEditMode)
            {
                // Cancel any in-flight changes
                dgFields.CancelEdit();
            }
        }

        public enum Selection { Select, Unselect };

        /// <summary>
        /// startSel and endSel are inclusive indices into m_work, which are taken to match the
        /// grid's row order. An out-of-range span is ignored rather than clamped: with 5 fields, an
        /// endSel of 5 changes nothing. Required fields are skipped.
        /// </summary>
        public void SelectFields(Selection mode, int startSel, int endSel)
        {
            if (m_work == null || m_work.Count() == 0)
                return; 
           
            // Quietly filter...
            if (startSel < 0 || endSel > m_work.Count() - 1)
                return;

            // Loop over work collection
            for (int i = startSel; i <= endSel; i++)
            {
                FieldInfo fi = m_work[i];

                if (!fi.Required)
                {
                    if (mode == Selection.Select)
                    {
                        if (!fi.Selected)
                        {
                            fi.Selected = true;
                        }
                    }
                    else
                    {
                        if (fi.Selected)
                        {
                            fi.Selected = false;
                        }
                    }                  
                }
            }
        }

        /// <summary>
        /// With several cells selected and a non-required row clicked, every row from the lowest to
        /// the highest selected row is set to the opposite of the clicked cell's Value. For
        /// example, selected rows 5, 2 and 3 sort to 2, 3, 5, and rows 2 through 5 change,
        /// including unselected row 4. A null or non-boolean Value leaves the range untouched.
        /// </summary>
        private void dgFields_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            if (e.ColumnIndex == dgFields.Columns[Resources.COL_HEADER_SELECTED].Index)
            {
                // Check for valid row index
                if (e.RowIndex > -1)
                {
                    // Check for multi cells selected   
                    if (dgFields.SelectedCells.Count > 1)
                    {
                        // Test for allowed cells to select
                        FieldInfo fi = dgFields.Rows[e.RowIndex].DataBoundItem as FieldInfo;

                        if (!fi.Required)
                        {   // Sort Select cells by row index
                            DataGridViewSelectedCellCollection sc = dgFields.SelectedCells;

                            if (sc != null && sc.Count > 1)
                            {
                                int[] indices = (from DataGridViewCell dgc in sc
                                                 select dgc.RowIndex).OrderBy(i => i).ToArray();

                                // Is current cell selected?
                                DataGridViewCell cellSelected = dgFields.Rows[e.RowIndex].Cells[e.ColumnIndex];

                                bool value;
                                if (Boolean.TryParse(Convert.ToString(cellSelected.Value), out value))
                                {
                                    if (value)
                                    {
                                        SelectFields(Selection.Unselect, indices[0], indices[indices.Length - 1]);
                                    }
                                    else
                                    {
                                        SelectFields(Selection.Select, indices[0], indices[indices.Length - 1]);
                                    }
                                }
                            }
                        }
                    }
                }

                if (!showDMExportFields)
                {
                    // Commits the pending checkbox edit so that the count below includes the
                    // click.
                    dgFields.EndEdit();

                    // Get dg source
                    FieldInfoCollection fic = dgFields.DataSource as FieldInfoCollection;
                    int SelectedCount = fic.Where(f => f.Selected == true).Count();
                    bool buttonEnable = SelectedCount > 0;

                    btnOK.Enabled = buttonEnable;
                }


                dgFields.Refresh();
            }
        }

        private void dgFields_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Recounts the selected fields in the bound m_work after every edit, and enables OK only
        /// if at least one is selected.
        /// </summary>
        private void dgFields_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Get dg source
            FieldInfoCollection fic = dgFields.DataSource as FieldInfoCollection;
            bool buttonEnable = fic.Count(f => f.Selected) > 0;

            btnOK.Enabled = buttonEnable;
        }

        /// <summary>
        /// Disposes the designer's component container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the grid fills the body panel, and OK and Cancel sit top-right in a
        /// 52-pixel footer docked at the bottom. Wires the grid events used above. The 500x300
        /// minimum size set here is the one the bool constructor narrows.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgFields = new System.Windows.Forms.DataGridView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panelBody = new System.Windows.Forms.Panel();
            this.panelFooter = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgFields)).BeginInit();
            this.panelBody.SuspendLayout();
            this.panelFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgFields
            // 
            this.dgFields.AllowUserToAddRows = false;
            this.dgFields.AllowUserToDeleteRows = false;
            this.dgFields.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dgFields.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.dgFields.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgFields.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgFields.Location = new System.Drawing.Point(0, 0);
            this.dgFields.Name = "dgFields";
            this.dgFields.RowHeadersVisible = false;
            this.dgFields.Size = new System.Drawing.Size(561, 210);
            this.dgFields.TabIndex = 1;
            this.dgFields.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFields_CellClick);
            this.dgFields.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFields_CellContentClick);
            this.dgFields.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFields_CellEndEdit);
            this.dgFields.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgFields_CellFormatting);
            this.dgFields.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFields_CellValueChanged);
            this.dgFields.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgFields_DataBindingComplete);
            this.dgFields.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgFields_DataError);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(463, 14);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(91, 26);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(366, 14);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(91, 26);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panelBody
            // 
            this.panelBody.Controls.Add(this.dgFields);
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBody.Location = new System.Drawing.Point(0, 0);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new System.Drawing.Size(561, 210);
            this.panelBody.TabIndex = 5;
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.btnCancel);
            this.panelFooter.Controls.Add(this.btnOK);
            this.panelFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFooter.Location = new System.Drawing.Point(0, 210);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(561, 52);
            this.panelFooter.TabIndex = 6;
            // 
            // TableFields
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(561, 262);
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.panelFooter);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "TableFields";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Modify Fields";
            ((System.ComponentModel.ISupportInitialize)(this.dgFields)).EndInit();
            this.panelBody.ResumeLayout(false);
            this.panelFooter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
