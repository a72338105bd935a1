/*
 * Dialog that edits a ConvertProperties value: input and output grid paths, output data type,
 * whether to override the output null value, and whether to open the output afterwards. The caller
 * builds it with the grid engine index and the open/save filter strings, calls SetProps to fill
 * the controls, shows it, and after OK calls GetProps to copy the control values back. In
 * combined-edit mode the path boxes show "..." and are disabled, the output browse picks a folder,
 * and a format combo is filled from the save filter. GetProps then rebuilds the output file name
 * from the engine's extension for the chosen format and the chosen folder. m_sOutputGridFormat
 * carries the format picked in the save dialog through to GetProps.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using System.IO;

namespace GridUtilityBatch
{
    public class ConvertForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonBrowseOutputGrid;
        private System.Windows.Forms.Button buttonBrowseInputGrid;
        private System.Windows.Forms.TextBox textOutputGrid;
        private System.Windows.Forms.TextBox textInputGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxDataType;
        private System.Windows.Forms.CheckBox checkBoxUseDefaultNull;
        private System.Windows.Forms.Label labelNullValue;
        private System.Windows.Forms.TextBox textBoxNullValue;
        private System.Windows.Forms.CheckBox checkBoxOpenOutputFile;
        private System.Windows.Forms.ComboBox comboBoxGridFormat;
        private System.Windows.Forms.Label labelGridFormat;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private bool m_bCombinedEdit;
        private int m_nGridEngine;
        private string m_sGridOpenFilter;
        private int m_nGridOpenAllFormatsIndex;
        private string m_sGridSaveFilter;
        private int m_nGridSaveDefaultIndex;
        /// <summary>
        /// Starts as "ERMapper". SetProps replaces it in single-edit mode, the save dialog replaces
        /// it after a browse, and GetProps replaces it from the format combo in combined mode.
        /// </summary>
        private string m_sOutputGridFormat = "ERMapper"; // output from Save As File Dialog

        public ConvertForm(bool combinedEdit,
                           int nGridEngine,
                           string sGridOpenFilter,
                           int nGridOpenAllFormatsIndex,
                           string sGridSaveFilter,
                           int nGridSaveDefaultIndex)
        {
            InitializeComponent();

            m_bCombinedEdit = combinedEdit;
            m_nGridEngine = nGridEngine;
            m_sGridOpenFilter = sGridOpenFilter;
            m_nGridOpenAllFormatsIndex = nGridOpenAllFormatsIndex;
            m_sGridSaveFilter = sGridSaveFilter;
            m_nGridSaveDefaultIndex = nGridSaveDefaultIndex;

            // In combined mode the paths are not edited per file, so the input path and its browse
            // button are disabled. The output browse button stays enabled so a target folder can
            // still be chosen.
            textInputGrid.Enabled = !combinedEdit;
            buttonBrowseInputGrid.Enabled = !combinedEdit;
            textOutputGrid.Enabled = !combinedEdit;
            labelGridFormat.Visible = combinedEdit;
            comboBoxGridFormat.Visible = combinedEdit;
            if (combinedEdit)
            {
                PopulateGridFormatControl(sGridSaveFilter, nGridSaveDefaultIndex);
            }
        }

        /// <summary>
        /// The filter alternates description and pattern ("Name|*.ext|Name|*.ext"), so only every
        /// other entry is a display name. Names are added until one starting with "All". For
        /// example, "A|*.a|B|*.b|All|*.*" adds A and B, so combo index 0 maps to filter index 1.
        /// </summary>
        private void PopulateGridFormatControl(string sGridSaveFilter, int nGridSaveDefaultIndex)
        {
            // populate the combobox with the file dialog names
            string[] sFilters = sGridSaveFilter.Split('|');

            bool isDialogName = true;
            foreach (string sFilter in sFilters)
            {
                if (isDialogName)
                {
                    if (sFilter.Substring(0, 3) == "All")
                        break;
                    comboBoxGridFormat.Items.Add(sFilter);
                }
                isDialogName = !isDialogName;
            }

            // select the default item
            int nDefaultIndex = nGridSaveDefaultIndex - 1;
            // nGridSaveDefaultIndex is 1-based like FileDialog.FilterIndex, hence the minus one. A
            // value past the end of the list leaves the selection unchanged.
            if (nDefaultIndex < comboBoxGridFormat.Items.Count)
                comboBoxGridFormat.SelectedIndex = nDefaultIndex;
        }

        /// <summary>
        /// Checked means the default null is used, so the custom null label and text box are
        /// disabled.
        /// </summary>
        private void checkBoxUseDefaultNull_CheckedChanged(object sender, System.EventArgs e)
        {
            labelNullValue.Enabled = !checkBoxUseDefaultNull.Checked;
            textBoxNullValue.Enabled = !checkBoxUseDefaultNull.Checked;
        }

        /// <summary>
        /// In combined mode the "..." placeholders stand for "no path". GetProps and the output
        /// browse rely on that exact text to tell whether a folder was chosen.
        /// </summary>
        public void SetProps(ConvertProperties props)
        {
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
            checkBoxOpenOutputFile.Checked = props.bOpenOutputFiles;
            comboBoxDataType.SelectedIndex = props.nOutputDataType;
            // nOverrideOutputNull 0 means keep the default null, so the box is checked. Changing
            // Checked raises CheckedChanged, which updates the null fields' enabled state.
            checkBoxUseDefaultNull.Checked = (props.nOverrideOutputNull == 0);
            textBoxNullValue.Text = props.fOutputNull.ToString();
        }

        /// <summary>
        /// In single-edit mode the paths and format are copied as shown. In combined mode the
        /// existing output name in props is rewritten with the combo's format and the chosen
        /// folder.
        /// </summary>
        public void GetProps(ref ConvertProperties props)
        {
            if (!m_bCombinedEdit)
            {
                props.sInputGridFile = textInputGrid.Text;
                props.sOutputGridFile = textOutputGrid.Text;
                props.sOutputFormat = m_sOutputGridFormat;
            }
            else
            {
                // Get output file name and extension and the output directory
                string sOutputFileNoExt = Path.GetDirectoryName(props.sOutputGridFile) + "\\" + Path.GetFileNameWithoutExtension(props.sOutputGridFile);
                // Engine format indices are 0-based and follow the filter order, which is why the
                // combo's SelectedIndex is passed directly.
                string sExtension = Marshal.PtrToStringAnsi(API.GUGetGridSaveDefaultExtension(m_nGridEngine, comboBoxGridFormat.SelectedIndex));
                if (sExtension.Length > 0) // it is possible that the extension is empty
                    props.sOutputGridFile = sOutputFileNoExt + "." + sExtension;
                string sFormat = Marshal.PtrToStringAnsi(API.GUGetGridSaveName(m_nGridEngine, comboBoxGridFormat.SelectedIndex));
                if (sFormat != null && sFormat.Length > 0)
                {
                    m_sOutputGridFormat = sFormat;
                    props.sOutputFormat = sFormat;
                }

                // When a folder was picked, only the directory is replaced. For example, "D:\new"
                // with "C:\out\a.ers" gives "D:\new\a.ers".
                string sOutputDir = textOutputGrid.Text;
                if (sOutputDir != "...")
                    props.sOutputGridFile = sOutputDir + "\\" + Path.GetFileName(props.sOutputGridFile);
            }

            props.bOpenOutputFiles = checkBoxOpenOutputFile.Checked;
            props.nOutputDataType = comboBoxDataType.SelectedIndex;
            props.nOverrideOutputNull = checkBoxUseDefaultNull.Checked ? 0 : 1;
            // buttonOK_Click closes with OK only after TryParse succeeds on this same text.
            // Calling GetProps without that check can throw FormatException.
            props.fOutputNull = float.Parse(textBoxNullValue.Text);
        }

        private void buttonBrowseInputGrid_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = m_sGridOpenFilter;
            // Preselects the all-formats entry and the current path, so any readable grid is
            // listed.
            dlg.FilterIndex = m_nGridOpenAllFormatsIndex;
            dlg.FileName = textInputGrid.Text;
            if (dlg.ShowDialog() == DialogResult.OK)
                textInputGrid.Text = dlg.FileName;
        }

        private void buttonBrowseOutputGrid_Click(object sender, System.EventArgs e)
        {
            if (m_bCombinedEdit)
            {
                // Output path
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                    textOutputGrid.Text = dlg.SelectedPath;
            }
            else
            {
                // Output grid name
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = m_sGridSaveFilter;
                dlg.FilterIndex = m_nGridSaveDefaultIndex;
                // Passes the current name without its extension so the dialog can apply the
                // extension of whichever filter is chosen.
                if (textOutputGrid.Text.Trim().Length > 0)
                    dlg.FileName = Path.GetDirectoryName(textOutputGrid.Text) + "\\" + Path.GetFileNameWithoutExtension(textOutputGrid.Text);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The chosen filter becomes the default for the next browse. FilterIndex is
                    // 1-based and the engine's is 0-based, hence the minus one.
                    m_nGridSaveDefaultIndex = dlg.FilterIndex;
                    m_sOutputGridFormat = Marshal.PtrToStringAnsi(API.GUGetGridSaveName(m_nGridEngine, dlg.FilterIndex - 1));
                    textOutputGrid.Text = dlg.FileName;
                }
            }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            float fNull;
            // Rejects a null value that is not a number, even when the default-null box is
            // checked, and returns focus so the value can be corrected.
            if (!float.TryParse(textBoxNullValue.Text, out fNull))
            {
                MessageBox.Show(this, new ResourceManager("GridUtilityBatch.Resources.StringResources", typeof(ConvertForm).Assembly).GetString("NullValueNotANumber"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxNullValue.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertForm));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonBrowseOutputGrid = new System.Windows.Forms.Button();
            this.textOutputGrid = new System.Windows.Forms.TextBox();
            this.textInputGrid = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxDataType = new System.Windows.Forms.ComboBox();
            this.checkBoxUseDefaultNull = new System.Windows.Forms.CheckBox();
            this.labelNullValue = new System.Windows.Forms.Label();
            this.textBoxNullValue = new System.Windows.Forms.TextBox();
            this.checkBoxOpenOutputFile = new System.Windows.Forms.CheckBox();
            this.buttonBrowseInputGrid = new System.Windows.Forms.Button();
            this.comboBoxGridFormat = new System.Windows.Forms.ComboBox();
            this.labelGridFormat = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // buttonBrowseOutputGrid
            // 
            this.buttonBrowseOutputGrid.Image = global::GridUtilityBatch.Properties.Resources.Save;
            resources.ApplyResources(this.buttonBrowseOutputGrid, "buttonBrowseOutputGrid");
            this.buttonBrowseOutputGrid.Name = "buttonBrowseOutputGrid";
            this.buttonBrowseOutputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseOutputGrid.Click += new System.EventHandler(this.buttonBrowseOutputGrid_Click);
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxDataType
            // 
            this.comboBoxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataType.FormattingEnabled = true;
            this.comboBoxDataType.Items.AddRange(new object[] {
            resources.GetString("comboBoxDataType.Items"),
            resources.GetString("comboBoxDataType.Items1"),
            resources.GetString("comboBoxDataType.Items2"),
            resources.GetString("comboBoxDataType.Items3"),
            resources.GetString("comboBoxDataType.Items4"),
            resources.GetString("comboBoxDataType.Items5"),
            resources.GetString("comboBoxDataType.Items6"),
            resources.GetString("comboBoxDataType.Items7")});
            resources.ApplyResources(this.comboBoxDataType, "comboBoxDataType");
            this.comboBoxDataType.Name = "comboBoxDataType";
            // 
            // checkBoxUseDefaultNull
            // 
            resources.ApplyResources(this.checkBoxUseDefaultNull, "checkBoxUseDefaultNull");
            this.checkBoxUseDefaultNull.Name = "checkBoxUseDefaultNull";
            this.checkBoxUseDefaultNull.UseVisualStyleBackColor = true;
            this.checkBoxUseDefaultNull.CheckedChanged += new System.EventHandler(this.checkBoxUseDefaultNull_CheckedChanged);
            // 
            // labelNullValue
            // 
            resources.ApplyResources(this.labelNullValue, "labelNullValue");
            this.labelNullValue.Name = "labelNullValue";
            // 
            // textBoxNullValue
            // 
            resources.ApplyResources(this.textBoxNullValue, "textBoxNullValue");
            this.textBoxNullValue.Name = "textBoxNullValue";
            // 
            // checkBoxOpenOutputFile
            // 
            resources.ApplyResources(this.checkBoxOpenOutputFile, "checkBoxOpenOutputFile");
            this.checkBoxOpenOutputFile.Name = "checkBoxOpenOutputFile";
            this.checkBoxOpenOutputFile.UseVisualStyleBackColor = true;
            // 
            // buttonBrowseInputGrid
            // 
            this.buttonBrowseInputGrid.Image = global::GridUtilityBatch.Properties.Resources.Open;
            resources.ApplyResources(this.buttonBrowseInputGrid, "buttonBrowseInputGrid");
            this.buttonBrowseInputGrid.Name = "buttonBrowseInputGrid";
            this.buttonBrowseInputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseInputGrid.Click += new System.EventHandler(this.buttonBrowseInputGrid_Click);
            // 
            // comboBoxGridFormat
            // 
            this.comboBoxGridFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGridFormat.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxGridFormat, "comboBoxGridFormat");
            this.comboBoxGridFormat.Name = "comboBoxGridFormat";
            // 
            // labelGridFormat
            // 
            resources.ApplyResources(this.labelGridFormat, "labelGridFormat");
            this.labelGridFormat.Name = "labelGridFormat";
            // 
            // ConvertForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxGridFormat);
            this.Controls.Add(this.labelGridFormat);
            this.Controls.Add(this.checkBoxOpenOutputFile);
            this.Controls.Add(this.textBoxNullValue);
            this.Controls.Add(this.labelNullValue);
            this.Controls.Add(this.checkBoxUseDefaultNull);
            this.Controls.Add(this.comboBoxDataType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowseOutputGrid);
            this.Controls.Add(this.buttonBrowseInputGrid);
            this.Controls.Add(this.textOutputGrid);
            this.Controls.Add(this.textInputGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "ConvertForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
