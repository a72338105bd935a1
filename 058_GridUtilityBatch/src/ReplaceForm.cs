/*
 * Dialog that edits a ReplaceProperties record: which grid cells to find (null cells, or a range
 * between two numbers), what to put in them (null, or one value), the input and output paths, and
 * whether to open the output. The caller builds it with the combined-edit flag, grid engine and
 * file-dialog filters, then calls SetProps to fill the controls, and after the form closes calls
 * GetProps to copy the controls back. In combined-edit mode the input controls are disabled, and
 * the output box holds "..." until a folder is browsed. Otherwise both boxes hold single file
 * paths. Choosing a save file also asks the native API for the format name that matches the chosen
 * filter.
 */
using System;
using System.Windows.Forms;
using GridUtilityBatch.Properties;
using System.Runtime.InteropServices;

namespace GridUtilityBatch
{
	public class ReplaceForm : Form
	{
        private bool m_bCombinedEdit;		// combined editing
		/// <summary>
		/// Passed with a zero-based save filter index to GUGetGridSaveName to look up the output
		/// format name.
		/// </summary>
		private int m_nGridEngine;			// grid engine

        private string m_sGridOpenFilter;
        /// <summary>
        /// One-based FilterIndex preselected whenever the input browse dialog opens.
        /// </summary>
        private int m_nGridOpenAllFormatsIndex;

        private string m_sGridSaveFilter;
        /// <summary>
        /// Overwritten after each accepted save dialog, so the next browse starts on the filter
        /// chosen last.
        /// </summary>
        private int m_nGridSaveDefaultIndex;

        private System.ComponentModel.IContainer components;
        private Button buttonBrowseOutputGrid;
        private Button buttonBrowseInputGrid;
        private TextBox textOutputGrid;
        private TextBox textInputGrid;
        private Label label3;
        private Label label2;
        private TextBox textBoxReplaceWith;
        private TextBox textBoxReplaceTo;
        private TextBox textBoxReplaceFrom;
        private Label labelTo;
        private Button buttonCancel;
        private Button buttonOK;
        private CheckBox checkBoxOpenOutputFile;
        private Label label1;
        private Label label4;
        private ComboBox comboBoxReplace;
        private ComboBox comboBoxWith;
        private Label labelGE;

        /// <summary>
        /// Written into the properties only when combined edit is off, and replaced by SetProps or
        /// by a save-dialog choice.
        /// </summary>
        private string m_sOutputGridFormat = "ERMapper";
        
        public ReplaceForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex, string sGridSaveFilter, int nGridSaveDefaultIndex)
        {
            InitializeComponent();

            m_bCombinedEdit = combinedEdit;
            m_nGridEngine = nGridEngine;

            m_sGridOpenFilter = sGridOpenFilter;
            m_nGridOpenAllFormatsIndex = nGridOpenAllFormatsIndex;

            m_sGridSaveFilter = sGridSaveFilter;
            m_nGridSaveDefaultIndex = nGridSaveDefaultIndex;

            //if combined Edit is true disable input grid
            //if combined Edit is false enable input data
            textInputGrid.Enabled = !combinedEdit;
            buttonBrowseInputGrid.Enabled = !combinedEdit;

            //if combined Edit is true make output ui a folder output box
            //if combined Edit is false make output ui a file output box
            textOutputGrid.Enabled = !combinedEdit;
        }

        /// <summary>
        /// Call this before GetProps: in combined mode the "..." placeholder written here is how
        /// GetProps tells that no output folder was picked. Setting each combo's SelectedIndex
        /// raises its SelectedIndexChanged handler, so the enabled state of the number boxes
        /// follows the loaded values.
        /// </summary>
        public void SetProps(ReplaceProperties props)
        {
            //if combined Edit is true ignore input and output paths
            //if combined Edit is false set input and output paths
            if (m_bCombinedEdit)
            {
                textInputGrid.Text = "...";
                textOutputGrid.Text = "...";
            }
            else
            {
                textInputGrid.Text = props.sInputGridFile;
                textOutputGrid.Text = props.sOutputGridFile;
                m_sOutputGridFormat = props.sOutputFormat;
            }

            //set other controls
            checkBoxOpenOutputFile.Checked = props.bOpenOutputFiles;

            //combo box selection
            comboBoxReplace.SelectedIndex = (props.nFindNulls == 1) ? 0 : 1;
            // ToString uses the current culture, matching the float.Parse calls in GetProps, so
            // the numbers round-trip.
            textBoxReplaceFrom.Text = props.fFindRangeMinimum.ToString();
            textBoxReplaceTo.Text = props.fFindRangeMaximum.ToString();

            //combo box selection
            comboBoxWith.SelectedIndex = (props.nReplaceWithNulls == 1) ? 0 : 1;
            textBoxReplaceWith.Text = props.fReplaceWithValue.ToString();
        }

        /// <summary>
        /// Members it doesn't assign keep the caller's values; in combined mode the input path and
        /// output format are left untouched.
        /// </summary>
        public void GetProps(ref ReplaceProperties props)
        {
            if (!m_bCombinedEdit)
            {
                props.sInputGridFile = textInputGrid.Text;
                props.sOutputGridFile = textOutputGrid.Text;
                props.sOutputFormat = m_sOutputGridFormat;
            }
            else
            {
                string folder = textOutputGrid.Text;
                // While the placeholder remains, the caller's output path is kept as is.
                if (folder != "...")
                {
                    // Keeps the old file name and moves it into the chosen folder, e.g.
                    // "C:\work\dem.grd" with folder "D:\results" gives "D:\results\dem.grd".
                    props.sOutputGridFile = folder + "\\" + System.IO.Path.GetFileName(props.sOutputGridFile);
                }
            }

            //set other controls
            props.bOpenOutputFiles = checkBoxOpenOutputFile.Checked;

            //combo box selection
            props.nFindNulls = (comboBoxReplace.SelectedIndex == 0) ? 1 : 0;
            // Parsed even when the combo has disabled the box, so the text must still be a number
            // or float.Parse throws.
            props.fFindRangeMinimum = float.Parse(textBoxReplaceFrom.Text);
            props.fFindRangeMaximum = float.Parse(textBoxReplaceTo.Text);

            //combo box selection
            props.nReplaceWithNulls = (comboBoxWith.SelectedIndex == 0) ? 1 : 0;
            props.fReplaceWithValue = float.Parse(textBoxReplaceWith.Text);
        }

        private void buttonBrowseInputGrid_Click(object sender, EventArgs e)
        {
            FileDialog saveFileDialog = new OpenFileDialog();

            saveFileDialog.Filter = m_sGridOpenFilter;
            saveFileDialog.FilterIndex = m_nGridOpenAllFormatsIndex;
            // Starts the dialog at the current input path.
            saveFileDialog.FileName = textInputGrid.Text;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                //output selected file path to input path text box
                textInputGrid.Text = saveFileDialog.FileName;
            }
        }

        private void buttonBrowseOutputGrid_Click(object sender, EventArgs e)
        {
            if (m_bCombinedEdit)
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                        textOutputGrid.Text = folderBrowserDialog.SelectedPath;
                }
            }
            else
            {
                FileDialog saveFileDialog = new SaveFileDialog();

                saveFileDialog.Filter = m_sGridSaveFilter;
                saveFileDialog.FilterIndex = m_nGridSaveDefaultIndex;
                // Drops the extension, e.g. "C:\g\dem.ers" becomes "C:\g\dem", so the dialog adds
                // the extension of whichever filter is chosen.
                saveFileDialog.FileName = String.IsNullOrEmpty(textOutputGrid.Text) ? "" : System.IO.Path.GetDirectoryName(textOutputGrid.Text) + "\\" + System.IO.Path.GetFileNameWithoutExtension(textOutputGrid.Text);

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    m_nGridSaveDefaultIndex = saveFileDialog.FilterIndex;
                    // FilterIndex is one-based, while the API index is zero-based: the second
                    // filter gives 1. The returned pointer is read as an ANSI string.
                    m_sOutputGridFormat = Marshal.PtrToStringAnsi(GridUtilityBatch.API.GUGetGridSaveName(m_nGridEngine, saveFileDialog.FilterIndex - 1));

                    //output selected file path to output path text box
                    textOutputGrid.Text = saveFileDialog.FileName;
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Index 1 is the range choice; index 0 (find nulls) disables the bounds boxes and their
        /// labels.
        /// </summary>
        private void comboBoxReplace_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = comboBoxReplace.SelectedIndex;
            textBoxReplaceFrom.Enabled = (index == 1);
            textBoxReplaceTo.Enabled = (index == 1);
            labelTo.Enabled = (index == 1);
            labelGE.Enabled = (index == 1);
        }

        /// <summary>
        /// Only index 1, replace with a value, needs the value box.
        /// </summary>
        private void comboBoxWith_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = comboBoxWith.SelectedIndex;
            textBoxReplaceWith.Enabled = (index == 1);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, positions and sizes come from the form's resources. Both path boxes are
        /// read-only, so only the browse dialogs change them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReplaceForm));
            this.buttonBrowseOutputGrid = new System.Windows.Forms.Button();
            this.buttonBrowseInputGrid = new System.Windows.Forms.Button();
            this.textOutputGrid = new System.Windows.Forms.TextBox();
            this.textInputGrid = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxReplaceWith = new System.Windows.Forms.TextBox();
            this.textBoxReplaceTo = new System.Windows.Forms.TextBox();
            this.textBoxReplaceFrom = new System.Windows.Forms.TextBox();
            this.labelTo = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.checkBoxOpenOutputFile = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxReplace = new System.Windows.Forms.ComboBox();
            this.comboBoxWith = new System.Windows.Forms.ComboBox();
            this.labelGE = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonBrowseOutputGrid
            // 
            this.buttonBrowseOutputGrid.Image = Resources.Save;
            resources.ApplyResources(this.buttonBrowseOutputGrid, "buttonBrowseOutputGrid");
            this.buttonBrowseOutputGrid.Name = "buttonBrowseOutputGrid";
            this.buttonBrowseOutputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseOutputGrid.Click += new System.EventHandler(this.buttonBrowseOutputGrid_Click);
            // 
            // buttonBrowseInputGrid
            // 
            this.buttonBrowseInputGrid.Image = Resources.Open;
            resources.ApplyResources(this.buttonBrowseInputGrid, "buttonBrowseInputGrid");
            this.buttonBrowseInputGrid.Name = "buttonBrowseInputGrid";
            this.buttonBrowseInputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseInputGrid.Click += new System.EventHandler(this.buttonBrowseInputGrid_Click);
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
            // textBoxReplaceWith
            // 
            resources.ApplyResources(this.textBoxReplaceWith, "textBoxReplaceWith");
            this.textBoxReplaceWith.Name = "textBoxReplaceWith";
            // 
            // textBoxReplaceTo
            // 
            resources.ApplyResources(this.textBoxReplaceTo, "textBoxReplaceTo");
            this.textBoxReplaceTo.Name = "textBoxReplaceTo";
            // 
            // textBoxReplaceFrom
            // 
            resources.ApplyResources(this.textBoxReplaceFrom, "textBoxReplaceFrom");
            this.textBoxReplaceFrom.Name = "textBoxReplaceFrom";
            // 
            // labelTo
            // 
            resources.ApplyResources(this.labelTo, "labelTo");
            this.labelTo.Name = "labelTo";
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
            // checkBoxOpenOutputFile
            // 
            resources.ApplyResources(this.checkBoxOpenOutputFile, "checkBoxOpenOutputFile");
            this.checkBoxOpenOutputFile.Name = "checkBoxOpenOutputFile";
            this.checkBoxOpenOutputFile.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxReplace
            // 
            this.comboBoxReplace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReplace.FormattingEnabled = true;
            this.comboBoxReplace.Items.AddRange(new object[] {
            resources.GetString("comboBoxReplace.Items"),
            resources.GetString("comboBoxReplace.Items1")});
            resources.ApplyResources(this.comboBoxReplace, "comboBoxReplace");
            this.comboBoxReplace.Name = "comboBoxReplace";
            this.comboBoxReplace.SelectedIndexChanged += new System.EventHandler(this.comboBoxReplace_SelectedIndexChanged);
            // 
            // comboBoxWith
            // 
            this.comboBoxWith.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWith.FormattingEnabled = true;
            this.comboBoxWith.Items.AddRange(new object[] {
            resources.GetString("comboBoxWith.Items"),
            resources.GetString("comboBoxWith.Items1")});
            resources.ApplyResources(this.comboBoxWith, "comboBoxWith");
            this.comboBoxWith.Name = "comboBoxWith";
            this.comboBoxWith.SelectedIndexChanged += new System.EventHandler(this.comboBoxWith_SelectedIndexChanged);
            // 
            // labelGE
            // 
            resources.ApplyResources(this.labelGE, "labelGE");
            this.labelGE.Name = "labelGE";
            // 
            // ReplaceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelGE);
            this.Controls.Add(this.comboBoxWith);
            this.Controls.Add(this.comboBoxReplace);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxOpenOutputFile);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxReplaceWith);
            this.Controls.Add(this.textBoxReplaceTo);
            this.Controls.Add(this.textBoxReplaceFrom);
            this.Controls.Add(this.labelTo);
            this.Controls.Add(this.buttonBrowseOutputGrid);
            this.Controls.Add(this.buttonBrowseInputGrid);
            this.Controls.Add(this.textOutputGrid);
            this.Controls.Add(this.textInputGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "ReplaceForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
