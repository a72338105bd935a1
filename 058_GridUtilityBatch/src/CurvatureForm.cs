/*
 * Dialog that edits a CurvatureProperties value: input and output grid paths, a curvature type,
 * and whether to open the output afterwards. The caller fills it with SetProps, shows it, and
 * after OK reads it back with GetProps. In combined-edit mode the path boxes show "..." and the
 * output browse picks a folder. In that mode GetProps keeps the existing output file name and
 * extension and moves only its directory. In single-edit mode a save dialog sets the output path,
 * and m_sOutputGridFormat keeps the format name the engine reports for the chosen filter.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using System.IO;

namespace GridUtilityBatch
{
    public class CurvatureForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.CheckBox checkBoxOpenOutputFile;
        private System.Windows.Forms.ComboBox comboBoxCurvatureType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonBrowseOutputGrid;
        private System.Windows.Forms.Button buttonBrowseInputGrid;
        private System.Windows.Forms.TextBox textOutputGrid;
        private System.Windows.Forms.TextBox textInputGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;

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
        /// Default output format name. SetProps or the save dialog replace it in single-edit mode,
        /// and GetProps copies it out only in that mode.
        /// </summary>
        private string m_sOutputGridFormat = "ERMapper";

        public CurvatureForm(bool combinedEdit,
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

            // Only per-file path editing is disabled here. The output browse stays enabled in
            // combined mode to choose a target folder.
            textInputGrid.Enabled = !combinedEdit;
            buttonBrowseInputGrid.Enabled = !combinedEdit;
            textOutputGrid.Enabled = !combinedEdit;
        }

        /// <summary>
        /// "..." marks an unset path in combined mode. GetProps compares the output text against it
        /// before moving the file to a new folder.
        /// </summary>
        public void SetProps(CurvatureProperties props)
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
            // The combo holds three resource items, so nCurvatureType must be 0 to 2, or -1 for no
            // selection. Other values make SelectedIndex throw.
            comboBoxCurvatureType.SelectedIndex = props.nCurvatureType;
        }

        /// <summary>
        /// Unlike ConvertForm, combined mode does not change the format or extension. Only the
        /// directory of the existing sOutputGridFile is replaced.
        /// </summary>
        public void GetProps(ref CurvatureProperties props)
        {
            if (!m_bCombinedEdit)
            {
                props.sInputGridFile = textInputGrid.Text;
                props.sOutputGridFile = textOutputGrid.Text;
                props.sOutputFormat = m_sOutputGridFormat;
            }
            else
            {
                // For example, choosing "D:\new" with an output of "C:\out\a.ers" gives
                // "D:\new\a.ers". "..." leaves the name unchanged.
                string sOutputDir = textOutputGrid.Text;
                if (sOutputDir != "...")
                    props.sOutputGridFile = sOutputDir + "\\" + Path.GetFileName(props.sOutputGridFile);
            }

            props.bOpenOutputFiles = checkBoxOpenOutputFile.Checked;
            props.nCurvatureType = comboBoxCurvatureType.SelectedIndex;
        }

        private void buttonBrowseInputGrid_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = m_sGridOpenFilter;
            dlg.FilterIndex = m_nGridOpenAllFormatsIndex;
            dlg.FileName = textInputGrid.Text;
            if (dlg.ShowDialog() == DialogResult.OK)
                textInputGrid.Text = dlg.FileName;
        }

        /// <summary>
        /// Combined mode picks a destination folder. Single-edit mode picks a full output file name
        /// and records its format.
        /// </summary>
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
                // Seeds the dialog with the current name without its extension, so the chosen
                // filter's extension can be applied.
                if (textOutputGrid.Text.Trim().Length > 0)
                    dlg.FileName = Path.GetDirectoryName(textOutputGrid.Text) + "\\" + Path.GetFileNameWithoutExtension(textOutputGrid.Text);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Keeps the chosen filter as the next default. FilterIndex is 1-based and the
                    // engine index is 0-based, hence the minus one.
                    m_nGridSaveDefaultIndex = dlg.FilterIndex;
                    m_sOutputGridFormat = Marshal.PtrToStringAnsi(API.GUGetGridSaveName(m_nGridEngine, dlg.FilterIndex - 1));
                    textOutputGrid.Text = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// No input needs validation here, because every value comes from a list, a checkbox or a
        /// dialog.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurvatureForm));
            this.checkBoxOpenOutputFile = new System.Windows.Forms.CheckBox();
            this.comboBoxCurvatureType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textOutputGrid = new System.Windows.Forms.TextBox();
            this.textInputGrid = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonBrowseOutputGrid = new System.Windows.Forms.Button();
            this.buttonBrowseInputGrid = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxOpenOutputFile
            // 
            resources.ApplyResources(this.checkBoxOpenOutputFile, "checkBoxOpenOutputFile");
            this.checkBoxOpenOutputFile.Name = "checkBoxOpenOutputFile";
            this.checkBoxOpenOutputFile.UseVisualStyleBackColor = true;
            // 
            // comboBoxCurvatureType
            // 
            this.comboBoxCurvatureType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCurvatureType.FormattingEnabled = true;
            this.comboBoxCurvatureType.Items.AddRange(new object[] {
            resources.GetString("comboBoxCurvatureType.Items"),
            resources.GetString("comboBoxCurvatureType.Items1"),
            resources.GetString("comboBoxCurvatureType.Items2")});
            resources.ApplyResources(this.comboBoxCurvatureType, "comboBoxCurvatureType");
            this.comboBoxCurvatureType.Name = "comboBoxCurvatureType";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // CurvatureForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxOpenOutputFile);
            this.Controls.Add(this.comboBoxCurvatureType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowseOutputGrid);
            this.Controls.Add(this.buttonBrowseInputGrid);
            this.Controls.Add(this.textOutputGrid);
            this.Controls.Add(this.textInputGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "CurvatureForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
