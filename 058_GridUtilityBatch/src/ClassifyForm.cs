/*
 * Edits one classification job in a modal dialog: an input grid, an output grid, and a table of
 * From/To/Value rows that map input ranges to output values. The caller builds it with the grid
 * engine and file-filter settings, fills it with SetProps, shows it, and after OK reads the edits
 * back with GetProps. In combined-edit mode both file boxes show "..." and the output box takes a
 * folder, whose path GetProps puts in front of each job's existing file name. OK only closes the
 * form when every row parses as a number. The metadata button fills the table from colour breaks
 * read from a TAB file beside the input grid.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Reflection;

namespace GridUtilityBatch
{
    /// <summary>
    /// Classify dialogue
    /// </summary>
    public class ClassifyForm : Form
    {
        #region Private Member Variables

        /// <summary>
        /// Used only to fetch the texts shown in message boxes.
        /// </summary>
        private System.Resources.ResourceManager resman;                  // the resource manager (to display the log messages)

        private System.ComponentModel.IContainer components;
        private CheckBox checkBoxOpenOutputFile;
        private Button buttonCancel;
        private Button buttonOK;
        private Button buttonBrowseOutputGrid;
        private Button buttonBrowseInputGrid;
        private TextBox textOutputGrid;
        private TextBox textInputGrid;
        private Label label3;
        private Label label2;
        private Button buttonInsertRow;
        private Button buttonDeleteRow;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn FromColumn;
        private DataGridViewTextBoxColumn ToColumn;
        private DataGridViewTextBoxColumn ValueColumn;
        /// <summary>
        /// Set once in the constructor. It decides whether the output browse picks a file or a
        /// folder, and whether GetProps copies file names or only replaces the output folder.
        /// </summary>
        private bool m_bCombinedEdit;

        /// <summary>
        /// Passed unchanged to API.GUGetGridSaveName to turn a save-dialog filter choice into a
        /// format name.
        /// </summary>
        private int m_nGridEngine;
        private string m_sGridOpenFilter;
        private int m_nGridOpenAllFormatsIndex;
        private string m_sGridSaveFilter;
        /// <summary>
        /// Updated after each accepted save dialog, so the next browse opens on the format picked
        /// last time.
        /// </summary>
        private int m_nGridSaveDefaultIndex;
        /// <summary>
        /// Holds this value until SetProps (outside combined edit) or the save dialog replaces it.
        /// It is copied back to the properties only outside combined edit.
        /// </summary>
        private string m_sOutputGridFormat = "ERMapper";

        private Button buttonLoadRangesFromMetaData;
        private CheckBox checkBoxMatchColouring;
        #endregion

        #region Constructors

        /// <summary>
        /// Construcor
        /// </summary>
        public ClassifyForm(bool combinedEdit,
                int nGridEngine,
                string sGridOpenFilter,
                int nGridOpenAllFormatsIndex,
                string sGridSaveFilter,
                int nGridSaveDefaultIndex)
        {
            // Must run first, because every control field used below is created there.
            InitializeComponent();

            resman = new System.Resources.ResourceManager("GridUtilityBatch.Resources.StringResources", Assembly.GetExecutingAssembly());

            m_bCombinedEdit = combinedEdit;
            m_nGridEngine = nGridEngine;
            m_sGridOpenFilter = sGridOpenFilter;
            m_nGridOpenAllFormatsIndex = nGridOpenAllFormatsIndex;
            m_sGridSaveFilter = sGridSaveFilter;
            m_nGridSaveDefaultIndex = nGridSaveDefaultIndex;
            
            // The designer already makes both text boxes read-only. In combined edit they are also
            // disabled, but the output browse button stays enabled so a folder can still be
            // chosen.
            textInputGrid.Enabled = !combinedEdit;
            buttonBrowseInputGrid.Enabled = !combinedEdit;
            textOutputGrid.Enabled = !combinedEdit;

            // Sets the Delete button state before any selection event has fired.
            EnableControls();
        }

        #endregion

        // constants
        public const int GU_SUCCESS = 0;                                           // success
        public const int GU_ERR_INPUT = 1;                                         // error in an input file - unknown format
        public const int GU_ERR_OUTPUT = 2;                                        // error in an output file - unknown format
        public const int GU_ERR_PARAM = 3;                                         // wrong parameter value
        public const int GU_ERR_HALTED = 4;                                        // process halted by the user
        public const int GU_ERR_OUTPUT_TOO_LARGE = 5;                              // output file too large - or too many of them
        public const int GU_ERR_BAD_GRID_ENGINE = 6;                               // could not initialize ECW/JPEG2000 grid engine
        public const int GU_ERR_MEMORY = 7;                                        // out of memory
        /// <summary>
        /// The TAB reader result is compared with this constant and with the literal 1, which has
        /// the same value as GU_ERR_INPUT.
        /// </summary>
        public const int GU_ERR_METADATA = 8;                                      // metadata holds no colouring breaks

        #region Public funktions

        /// <summary>
        /// Convert the properties to the dialogue elements
        /// </summary>
        public void SetProps(ClassifyProperties props)
        {
            // With several jobs there is no single input grid, so the paths show the placeholder
            // and the metadata button is disabled.
            if (m_bCombinedEdit)
            {
                textInputGrid.Text = "...";
                textOutputGrid.Text = "...";
                buttonLoadRangesFromMetaData.Enabled = false;
            }
            else
            {
                textInputGrid.Text = props.sInputGridFile;
                textOutputGrid.Text = props.sOutputGridFile;
                m_sOutputGridFormat = props.sOutputFormat;
                buttonLoadRangesFromMetaData.Enabled = true;
            }
            checkBoxMatchColouring.Checked = props.bMatchColouring;
            checkBoxOpenOutputFile.Checked = props.bOpenOutputFiles;
            // Clearing keeps only the grid's trailing placeholder row, so the inserted rows take
            // indices 0 to nNofClasses-1 and line up with the class arrays.
            dataGridView1.Rows.Clear();
            
            // DataGridViewRowCollection.Insert needs a count of at least one, so an empty class
            // list skips the call.
            if (props.nNofClasses > 0)
            {
                dataGridView1.Rows.Insert(0, props.nNofClasses);
            }
            for (int i = 0; i < props.nNofClasses; i++)
            {
                // The three arrays must hold at least nNofClasses entries.
                dataGridView1.Rows[i].Cells[0].Value = props.fClassInputMin[i];
                dataGridView1.Rows[i].Cells[1].Value = props.fClassInputMax[i];
                dataGridView1.Rows[i].Cells[2].Value = props.sClassOutputValue[i];
            }
        }

        /// <summary>
        /// Convert the dialogue elements to the properties
        /// </summary>
        public void GetProps(ref ClassifyProperties props)
        {
            if (!m_bCombinedEdit)
            {
                props.sInputGridFile = textInputGrid.Text;
                props.sOutputGridFile = textOutputGrid.Text;
                props.sOutputFormat = m_sOutputGridFormat;
            }
            else
            {
                // "..." means no folder was chosen, so the job keeps its old output path.
                // Otherwise only the folder part changes. For example, folder C:\out with old path
                // D:\a\b.ers gives C:\out\b.ers.
                string sFolderName = textOutputGrid.Text;
                if (sFolderName != "...")
                {
                    props.sOutputGridFile = sFolderName + @"\" + Path.GetFileName(props.sOutputGridFile);
                }
            }
            props.bMatchColouring = checkBoxMatchColouring.Checked;
            props.bOpenOutputFiles = checkBoxOpenOutputFile.Checked;
            // The last row is the grid's placeholder for new entries, so it is left out of the
            // classes.
            int numberOfRows = dataGridView1.RowCount - 1;
            props.nNofClasses = numberOfRows;
            props.fClassInputMin = new float[numberOfRows];
            props.fClassInputMax = new float[numberOfRows];
            props.sClassOutputValue = new string[numberOfRows];

            for (int i = 0; i < numberOfRows; i++)
            {
                // These parses rely on buttonOK_Click having checked every row. The Value column
                // stays text so that NULL passes through.
                props.fClassInputMin[i] = float.Parse(dataGridView1.Rows[i].Cells[0].Value.ToString());
                props.fClassInputMax[i] = float.Parse(dataGridView1.Rows[i].Cells[1].Value.ToString());
                props.sClassOutputValue[i] = dataGridView1.Rows[i].Cells[2].Value.ToString();
            }
        }

        #endregion

        #region Eventhandlers

        /// <summary>
        /// The specified input grid should be browsed, and a filename should be selected
        /// </summary>
        private void buttonBrowseInputGrid_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            dlg.Filter = m_sGridOpenFilter;
            // Preselects the filter entry that lists all readable formats.
            dlg.FilterIndex = m_nGridOpenAllFormatsIndex;
            dlg.FileName = textInputGrid.Text;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                textInputGrid.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// The specified output grid should be browsed, and a filename should be selected
        /// </summary>
        private void buttonBrowseOutputGrid_Click(object sender, EventArgs e)
        {
            // In combined edit each job keeps its own file name, so only a target folder is asked
            // for.
            if (m_bCombinedEdit)
            {
                System.Windows.Forms.FolderBrowserDialog dlg = new FolderBrowserDialog();

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    textOutputGrid.Text = dlg.SelectedPath;
                }
            }
            else
            {
                System.Windows.Forms.FileDialog dlg = new System.Windows.Forms.SaveFileDialog();

                dlg.Filter = m_sGridSaveFilter;
                dlg.FilterIndex = m_nGridSaveDefaultIndex;
                // The name is given without its extension, so the extension of the chosen filter
                // applies. For example, C:\d\x.ers becomes C:\d\x.
                if (textOutputGrid.Text.Trim().Length > 0)
                    dlg.FileName = Path.GetDirectoryName(textOutputGrid.Text) + "\\" + Path.GetFileNameWithoutExtension(textOutputGrid.Text);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_nGridSaveDefaultIndex = dlg.FilterIndex;
                    // FilterIndex counts from 1 while the API takes a 0-based index. The API
                    // returns an ANSI string pointer, which is converted into the format name.
                    m_sOutputGridFormat = Marshal.PtrToStringAnsi(API.GUGetGridSaveName(m_nGridEngine, dlg.FilterIndex - 1));
                    textOutputGrid.Text = dlg.FileName;
                }
            }
        }

        /// <summary>
        ///  "OK"-Button is pressed - form can be closed
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Test, whether all entries are numerical

            bool bAllValuesAreFloat = true;
            // Skips the placeholder row, as GetProps does.
            int numberOfRows = dataGridView1.RowCount - 1;
            // The loop stops at the first row that fails to parse.
            for (int i = 0; i < numberOfRows && bAllValuesAreFloat != false; i++)
            {
                try
                {
                    // Convert.ToString turns an empty cell into an empty string, so a blank cell
                    // raises FormatException and counts as invalid.
                    float.Parse(Convert.ToString(dataGridView1.Rows[i].Cells[0].Value));
                    float.Parse(Convert.ToString(dataGridView1.Rows[i].Cells[1].Value));
                    // The Value column also accepts NULL in any letter case, such as "null". Only
                    // other texts must parse as a float.
                    string sValue = Convert.ToString(dataGridView1.Rows[i].Cells[2].Value).ToUpper();
                    if (sValue != "NULL") float.Parse(Convert.ToString(dataGridView1.Rows[i].Cells[2].Value));
                }
                catch (System.FormatException)
                {
                    bAllValuesAreFloat = false;
                }
            }
            if (bAllValuesAreFloat)
            {
                // Setting DialogResult lets the caller see OK once ShowDialog returns.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(this, resman.GetString("ClassifyFloatFormatError"));
            }
        }

        /// <summary>
        ///  "Cancel"-Button is pressed - form can be closed
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        ///  Enable and Disable Buttons depending on the status
        /// </summary>
        private void EnableControls()
        {
            // Delete stays disabled when any entry of SelectedRows is the new-row
            // placeholder, because that row cannot be removed.
            bool bNewRowSelected = false;
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                if (row.IsNewRow) bNewRowSelected = true;
            }
            // Delete needs at least one selected row and no placeholder row in the selection.
            buttonDeleteRow.Enabled =
                dataGridView1.SelectedRows.Count > 0 &&
                !bNewRowSelected;
        }

        /// <summary>
        /// Insert a new row in front of the selected row, or at the end.
        /// </summary>
        private void buttonInsertRow_Click(object sender, EventArgs e)
        {
            // Inserting at the selected index pushes the selected row down by one. With no
            // selection, Add places the row just before the placeholder.
            if (dataGridView1.SelectedRows.Count > 0)
            {
                int nRowIdx = dataGridView1.SelectedRows[0].Index;
                dataGridView1.Rows.Insert(nRowIdx, 1);
            }
            else
                dataGridView1.Rows.Add();
        }

        /// <summary>
        /// Delete the selected rows
        /// </summary>
        private void buttonDeleteRow_Click(object sender, EventArgs e)
        {
            int i;

            if (dataGridView1.SelectedRows.Count > 0)
            {
                int nOfSelectedItems = dataGridView1.SelectedRows.Count;
                // The count is taken once, and each pass reads a row index from SelectedRows just
                // before removing that row.
                for (i = nOfSelectedItems - 1; i >= 0; i--)
                {
                    int n = dataGridView1.SelectedRows[i].Index;
                    dataGridView1.Rows.RemoveAt(n);
                }
            }
        }

        /// <summary>
        /// Selection changed - Controls must be enabled/disabled
        /// </summary>
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        /// <summary>
        /// A TAB file has to exist in the same directory with the same filename
        /// </summary>
        private void buttonLoadRangesFromMetaData_Click(object sender, EventArgs e)
        {
            string sInputGridFile = textInputGrid.Text;
            // The TAB path uses the input grid's folder and base name. For example, C:\g\dem.ers
            // gives C:\g\dem.TAB.
            string sTabFile = Path.GetDirectoryName(sInputGridFile) + "\\" + Path.GetFileNameWithoutExtension(sInputGridFile) + ".TAB";
            if (!File.Exists(sTabFile))
            {
                MessageBox.Show(sTabFile + " " + resman.GetString("DoesNotExist"));
                return;
            }
            double fDataMin = 0.0;
            double fDataMax = 0.0;
            int nRangeInputCount = 0;
            // Up to 1000 break values can be returned. The API reports the real count in
            // nRangeInputCount and fills in the data minimum and maximum.
            int nMaxRangeInputCount = 1000;
            double[] fRangeInput = new double[nMaxRangeInputCount];
            int nResult = API.GUGetColourRangesFromTABMetaData(sTabFile, nMaxRangeInputCount, ref fDataMin, ref fDataMax, ref nRangeInputCount, fRangeInput);
            if (nResult == 1)
            {
                MessageBox.Show(sTabFile + " " + resman.GetString("CouldNotBeRead"));
                return;
            }
            if (nResult == GU_ERR_METADATA)
            {
                MessageBox.Show(resman.GetString("NoColouringBreaks"));
                return;
            }
            // Replaces any rows typed so far.
            dataGridView1.Rows.Clear();
            // The first class starts at the data minimum.
            double fPrevousRangeInput = fDataMin;
            double fCurrentRangeInput = 0.0;
            // Passes j = 0 to i-1 turn each break into a class upper bound. The extra pass j = i
            // closes the last class at the data maximum.
            for (int i = nRangeInputCount, j = 0; j <= i; j++)
            {
                if (j < i)
                {
                    fCurrentRangeInput = fRangeInput[j];
                    // Breaks below the data minimum are skipped, and breaks above the maximum are
                    // clamped to it further down.
                    if (fCurrentRangeInput < fDataMin)
                    {
                        continue;
                    }
                }
                else
                {
                    // If the last break already reached the maximum, no closing class is added.
                    // For example, min 0, max 100 and breaks 10 and 100 give only 0–10 and 10–100.
                    // With no breaks (i = 0), one class from min to max is still made.
                    if ((fCurrentRangeInput >= fDataMax) && (i > 0))
                    {
                        break;
                    }
                    fCurrentRangeInput = fDataMax;
                }
                if (fCurrentRangeInput > fDataMax)
                {
                    fCurrentRangeInput = fDataMax;
                }
                // Drops the last break when it lies within a relative 1e-6 of the previous bound,
                // so that no class of near-zero width is made.
                if ((j == i - 1) && (System.Math.Abs(fCurrentRangeInput - fPrevousRangeInput) <= System.Math.Abs(fCurrentRangeInput) * 0.000001))
                {
                    continue;
                }
                // The output value is the midpoint of the class. For example, min 0, max 100 and
                // breaks 10 and 50 give rows 0–10→5, 10–50→30 and 50–100→75.
                double fMidRange = (fPrevousRangeInput + fCurrentRangeInput) / 2.0;
                int nRowIdx = dataGridView1.Rows.Add();
                dataGridView1.Rows[nRowIdx].Cells[0].Value = fPrevousRangeInput;
                dataGridView1.Rows[nRowIdx].Cells[1].Value = fCurrentRangeInput;
                dataGridView1.Rows[nRowIdx].Cells[2].Value = fMidRange;
                fPrevousRangeInput = fCurrentRangeInput;
            }
            // Turned on because the table now follows the file's colour breaks.
            checkBoxMatchColouring.Checked = true;
        }

        #endregion

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created parts that need disposing. It is released only on
            // an explicit Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClassifyForm));
            this.checkBoxOpenOutputFile = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textOutputGrid = new System.Windows.Forms.TextBox();
            this.textInputGrid = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonBrowseOutputGrid = new System.Windows.Forms.Button();
            this.buttonBrowseInputGrid = new System.Windows.Forms.Button();
            this.buttonInsertRow = new System.Windows.Forms.Button();
            this.buttonDeleteRow = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.FromColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ToColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonLoadRangesFromMetaData = new System.Windows.Forms.Button();
            this.checkBoxMatchColouring = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxOpenOutputFile
            // 
            resources.ApplyResources(this.checkBoxOpenOutputFile, "checkBoxOpenOutputFile");
            this.checkBoxOpenOutputFile.Name = "checkBoxOpenOutputFile";
            this.checkBoxOpenOutputFile.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textOutputGrid
            // 
            resources.ApplyResources(this.textOutputGrid, "textOutputGrid");
            this.textOutputGrid.Name = "textOutputGrid";
            this.textOutputGrid.ReadOnly = true;
            // 
            // textInputGrid
            // 
            resources.ApplyResources(this.textInputGrid, "textInputGrid");
            this.textInputGrid.Name = "textInputGrid";
            this.textInputGrid.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonBrowseOutputGrid
            // 
            this.buttonBrowseOutputGrid.Image = global::GridUtilityBatch.Properties.Resources.Save;
            resources.ApplyResources(this.buttonBrowseOutputGrid, "buttonBrowseOutputGrid");
            this.buttonBrowseOutputGrid.Name = "buttonBrowseOutputGrid";
            this.buttonBrowseOutputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseOutputGrid.Click += new System.EventHandler(this.buttonBrowseOutputGrid_Click);
            // 
            // buttonBrowseInputGrid
            // 
            this.buttonBrowseInputGrid.Image = global::GridUtilityBatch.Properties.Resources.Open;
            resources.ApplyResources(this.buttonBrowseInputGrid, "buttonBrowseInputGrid");
            this.buttonBrowseInputGrid.Name = "buttonBrowseInputGrid";
            this.buttonBrowseInputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseInputGrid.Click += new System.EventHandler(this.buttonBrowseInputGrid_Click);
            // 
            // buttonInsertRow
            // 
            resources.ApplyResources(this.buttonInsertRow, "buttonInsertRow");
            this.buttonInsertRow.Name = "buttonInsertRow";
            this.buttonInsertRow.UseVisualStyleBackColor = true;
            this.buttonInsertRow.Click += new System.EventHandler(this.buttonInsertRow_Click);
            // 
            // buttonDeleteRow
            // 
            resources.ApplyResources(this.buttonDeleteRow, "buttonDeleteRow");
            this.buttonDeleteRow.Name = "buttonDeleteRow";
            this.buttonDeleteRow.UseVisualStyleBackColor = true;
            this.buttonDeleteRow.Click += new System.EventHandler(this.buttonDeleteRow_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FromColumn,
            this.ToColumn,
            this.ValueColumn});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
            // 
            // FromColumn
            // 
            resources.ApplyResources(this.FromColumn, "FromColumn");
            this.FromColumn.Name = "FromColumn";
            // 
            // ToColumn
            // 
            resources.ApplyResources(this.ToColumn, "ToColumn");
            this.ToColumn.Name = "ToColumn";
            // 
            // ValueColumn
            // 
            resources.ApplyResources(this.ValueColumn, "ValueColumn");
            this.ValueColumn.Name = "ValueColumn";
            // 
            // buttonLoadRangesFromMetaData
            // 
            resources.ApplyResources(this.buttonLoadRangesFromMetaData, "buttonLoadRangesFromMetaData");
            this.buttonLoadRangesFromMetaData.Name = "buttonLoadRangesFromMetaData";
            this.buttonLoadRangesFromMetaData.UseVisualStyleBackColor = true;
            this.buttonLoadRangesFromMetaData.Click += new System.EventHandler(this.buttonLoadRangesFromMetaData_Click);
            // 
            // checkBoxMatchColouring
            // 
            resources.ApplyResources(this.checkBoxMatchColouring, "checkBoxMatchColouring");
            this.checkBoxMatchColouring.Name = "checkBoxMatchColouring";
            this.checkBoxMatchColouring.UseVisualStyleBackColor = true;
            // 
            // ClassifyForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxMatchColouring);
            this.Controls.Add(this.buttonLoadRangesFromMetaData);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.buttonDeleteRow);
            this.Controls.Add(this.buttonInsertRow);
            this.Controls.Add(this.checkBoxOpenOutputFile);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowseOutputGrid);
            this.Controls.Add(this.buttonBrowseInputGrid);
            this.Controls.Add(this.textOutputGrid);
            this.Controls.Add(this.textInputGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "ClassifyForm";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
     }
}
