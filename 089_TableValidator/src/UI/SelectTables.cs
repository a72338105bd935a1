/*
 * Shows a grid of tables that the user picks from, in either single-select mode with radio buttons
 * or multi-select mode with toggled check boxes, and acts as the view for a controller of the same
 * name. The controller is created in the constructor, gets the preselected table names and fills
 * the grid through Datasource. DataBindingComplete then orders, hides and labels the columns and
 * greys out rows that can't be chosen. Cell clicks change the IsSelected values, and
 * Selectedtables reads them back. OK and Open pass control to the controller, which answers
 * through SetDialogResult, closeDialog, chooseOpenTable and showWarning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using TableValidator.Data;
using TableValidator.IView;
using TableValidator.Properties;
using TableValidator.Controllers;

namespace TableValidator.UI
{
    public partial class SelectTables : Form, ISelectTables
    {
        #region Constants

        /// <summary>
        /// Column names that must match the properties of the bound rows, because the grid columns
        /// are looked up by these names after binding.
        /// </summary>
        private const string IMAGE = "Image";
        private const string ISMAPPABLE = "IsMappable";
        private const string TABLENAME = "TableName";
        private const string TABLEPROJECTION = "TableProjection";
        private const string ISVALIDATED = "IsValidated";
        private const string ISSELECTED = "IsSelected";
        private const string PATH = "Path";
        private const string NATIVE = "Native";
        private const string ISREADONLY = "IsReadOnly";
        private const string ISTABLELIVE = "IsTableLive";
        private const string ISENABLED = "IsEnabled";
        private const int DEFAULT_CELL_WIDTH = 60;
        #endregion
        #region Private Fields
        /// <summary>
        /// Controller that owns the selection logic; it is created with this form as its view.
        /// </summary>
        private TableValidator.Controllers.SelectTables myController;
        #endregion

        /// <summary>
        /// Single-table form: the one name becomes the preselected list, and the mode is fixed to
        /// SingleSelect.
        /// </summary>
        public SelectTables(string selectedTableName)
        {
            Initialise(new List<string> { selectedTableName }, TableValidator.Controllers.SelectTables.Mode.SingleSelect);
        }

        public SelectTables(List<string> selectedTables, TableValidator.Controllers.SelectTables.Mode displayMode)
        {
            Initialise(selectedTables, displayMode);
        }

        /// <summary>
        /// Controls are built before the controller is created and given this form, so the grid
        /// exists when populateTableList runs.
        /// </summary>
        private void Initialise(List<string> selectedTables, TableValidator.Controllers.SelectTables.Mode displayMode)
        {
            InitializeComponent();

            myController = new TableValidator.Controllers.SelectTables(this, displayMode);
            myController.SelectedTables = selectedTables;
            myController.populateTableList();

        }
        #region #### INTERFACE ####

        /// <summary>
        /// Getter casts the grid's bound object back to the list that was assigned. Setter rebinds
        /// and clears the grid's row highlight, so no row looks chosen until it is clicked.
        /// </summary>
        public IList<SelectedTable> Datasource 
        {
            get{ return (IList<SelectedTable>)dgTables.DataSource; }
            set { dgTables.DataSource = value; Selectedtables.Clear(); dgTables.ClearSelection(); }
        }
        
        /// <summary>
        /// Shows a multi-select dialog filtered to .TAB files and hands each chosen file to the
        /// controller separately; if the dialog is cancelled, nothing is opened.
        /// </summary>
        public void chooseOpenTable()
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = string.Format("{0}|*.TAB", Resources.MapInfoTabFiles);
            openFileDialog1.Multiselect = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                foreach (string fname in openFileDialog1.FileNames)
                {
                    myController.openTable(fname);
                }
        }

        /// <summary>
        /// A fresh list of rows that are both ticked and enabled. A ticked row with IsEnabled false
        /// is left out.
        /// </summary>
        public IList<SelectedTable> Selectedtables
        {
            get { return (from SelectedTable table in Datasource where table.IsSelected && table.IsEnabled select table).ToList(); }
        }

        /// <summary>
        /// Runs after each rebinding. It puts selection, type image and name first, hides the flag
        /// and path columns, and sets localised headers. The projection column fills the remaining
        /// width.
        /// </summary>
        private void dgTables_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgTables.Columns[ISSELECTED].DisplayIndex = 0;
            dgTables.Columns[IMAGE].DisplayIndex = 1;
            dgTables.Columns[TABLENAME].DisplayIndex = 2;

            dgTables.Columns[ISMAPPABLE].Visible = false;
            dgTables.Columns[ISVALIDATED].Visible = false;
            dgTables.Columns[PATH].Visible = false;
            dgTables.Columns[ISVALIDATED].Visible = false;
            dgTables.Columns[NATIVE].Visible = false;
            dgTables.Columns[ISENABLED].Visible = false;
            dgTables.Columns[ISTABLELIVE].Visible = false;
            dgTables.Columns[ISREADONLY].Visible = false;
            

            dgTables.Columns[IMAGE].HeaderText = Resources.SelectTablesColumnHeaderType;
            dgTables.Columns[ISSELECTED].HeaderText = Resources.SelectTablesColumnHeaderSelected;
            dgTables.Columns[TABLENAME].HeaderText = Resources.SelectTablesColumnHeaderTable;
            dgTables.Columns[TABLEPROJECTION].HeaderText = Resources.SelectTableColumnHeaderProjection;


            dgTables.Columns[ISSELECTED].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            dgTables.Columns[IMAGE].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            dgTables.Columns[TABLENAME].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            dgTables.Columns[TABLENAME].DefaultCellStyle.Padding = new System.Windows.Forms.Padding(-1, -1, 5, -1);

            dgTables.Columns[TABLEPROJECTION].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            

            // Rows that are disabled or read-only are greyed, with selection colours matching the
            // normal ones so a click doesn't highlight them; dgTables_CellClick ignores the same
            // rows.
            foreach (DataGridViewRow r in dgTables.Rows)
            {
                if (!(bool)r.Cells[ISENABLED].Value || (bool)r.Cells[ISREADONLY].Value)
                {
                    r.DefaultCellStyle.BackColor = SystemColors.ControlLight;
                    r.DefaultCellStyle.ForeColor = Color.Gray;
                    r.DefaultCellStyle.SelectionBackColor = SystemColors.ControlLight;
                    r.DefaultCellStyle.SelectionForeColor = Color.Gray;
                } 
            }
            
        }
        
        /// <summary>
        /// In single-select mode the IsSelected check box is drawn as a radio button. The cell is
        /// painted normally, then covered with the background colour, then the 14x14 radio is drawn
        /// centred; for a 60x24 cell it sits 23 pixels in and 5 down. Handled stops the default
        /// check box being drawn over it.
        /// </summary>
        private void dgTables_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (myController.DisplayMode == TableValidator.Controllers.SelectTables.Mode.SingleSelect 
                && dgTables.Columns[e.ColumnIndex].Name == ISSELECTED 
                && e.RowIndex >= 0)
            {
                e.Paint(e.ClipBounds, e.PaintParts); 

                Rectangle newRect = new Rectangle();
                newRect.Width = 14;
                newRect.Height = 14;
                newRect.X = e.CellBounds.X + (e.CellBounds.Width - newRect.Width) / 2;
                newRect.Y = e.CellBounds.Y + (e.CellBounds.Height - newRect.Height) / 2;
                e.Graphics.FillRectangle(new SolidBrush(dgTables.BackgroundColor), e.CellBounds);

                if (e.Value == null || !(bool)e.Value)
                {
                    ControlPaint.DrawRadioButton(e.Graphics, newRect, ButtonState.Normal);
                }
                else
                {
                    ControlPaint.DrawRadioButton(e.Graphics, newRect, ButtonState.Checked);
                }
                e.Handled = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            myController.accept();
        }
        
        /// <summary>
        /// Sets the result without calling Close; on a form shown modally, setting DialogResult
        /// alone ends the dialog.
        /// </summary>
        public void SetDialogResult(DialogResult dr)
        {
            DialogResult = dr;
        }

        public void closeDialog(DialogResult dr)
        {
            DialogResult = dr;
            Close();
        }
        
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            myController.openTable();
        }
        
        /// <summary>
        /// The table-name cell's tooltip is its full text, so long names stay readable.
        /// </summary>
        private void dgTables_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        { 
            if (dgTables.Columns[e.ColumnIndex].Name == TABLENAME && e.RowIndex >= 0)
                e.ToolTipText = dgTables[e.ColumnIndex, e.RowIndex].Value.ToString();
        }

        /// <summary>
        /// The grid is read-only, so selection is changed here in code. Clicks on the header row,
        /// or on disabled or read-only rows, change nothing.
        /// </summary>
        private void dgTables_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if( dgTables.SelectedRows.Count > 0 && e.RowIndex >= 0)
            {
                DataGridViewRow clickedRow = dgTables.Rows[e.RowIndex];

                if (!(bool)clickedRow.Cells[ISENABLED].Value || (bool)clickedRow.Cells[ISREADONLY].Value)
                    return;

                // Single-select clears every row and ticks only the clicked one; multi-select
                // flips the clicked row's tick.
                if (myController.DisplayMode == TableValidator.Controllers.SelectTables.Mode.SingleSelect)
                {
                    foreach (DataGridViewRow r in dgTables.Rows)
                    {
                        r.Cells[ISSELECTED].Value = false;
                    }
                    dgTables.Rows[e.RowIndex].Cells[ISSELECTED].Value = true;
                } 
                else 
                    dgTables.Rows[e.RowIndex].Cells[ISSELECTED].Value = !((bool)(dgTables.Rows[e.RowIndex].Cells[ISSELECTED].Value));
            }
        }

               
        #endregion
        #region View Logic

        /// <summary>
        /// Builds a message that lists at most MaxlayerDisplay quoted names and then a count of the
        /// rest. With a limit of 3 and 5 items, it shows 3 names, then moreLayers with 2, and
        /// setting i to Count ends the loop.
        /// </summary>
        public void showWarning(IList<string> items)
        {
            StringBuilder warn = new StringBuilder(Resources.saveTables);
            warn.Append(Environment.NewLine);
            for (int i = 0; i < items.Count; i++)
            {
                if (i < Settings.Default.MaxlayerDisplay)
                {
                    warn.Append("\"");
                    warn.Append(items[i]);
                    warn.Append("\"");
                    warn.Append(Environment.NewLine);
                }
                else
                {
                    warn.Append(string.Format(Resources.moreLayers, items.Count - i));
                    warn.Append(Environment.NewLine);
                    i = items.Count;
                }
            }
            warn.Append(Resources.continueWish);
            DialogResult dr = MessageBox.Show(warn.ToString(), Resources.closeBrowsersCaption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            // Yes and No are mapped to OK and Cancel before the answer and the items go back to
            // the controller.
            if (dr == DialogResult.Yes)
                dr = DialogResult.OK;
            if (dr == DialogResult.No)
                dr = DialogResult.Cancel;
            myController.warningResult(dr, items);
        }

        /// <summary>
        /// The help topic depends on the owner form's type; for any other owner no help is shown.
        /// </summary>
        private void brandedTitleBar1_HelpClick(object sender, System.EventArgs e)
        {
            if (this.Owner is DigitisingSetup)
            {
                Help.ShowHelp(this, new Galrono.MIConnection().HelpPath(), HelpNavigator.TopicId, "601116");
            }
            else if (this.Owner is DataEntry)
            {
                Help.ShowHelp(this, new Galrono.MIConnection().HelpPath(), HelpNavigator.TopicId, "601117");
            }
        }

        #endregion

    }
}
