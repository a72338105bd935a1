/*
 * Collects the settings for a Disc3D multi-section build in a dialog and runs that build. The
 * constructor connects _mapInfo and hands it to the Disc3D engine. Activated fills the table list,
 * and choosing a table reloads the name, height and group field lists and proposes an .egb output
 * path next to the table. IsValid and the Validating handler mark missing or conflicting choices
 * with icons and warn when the output file already exists. OK copies the choices into the engine,
 * runs CreateMultiEGB on a pool thread behind a modal progress window, and then loads the output
 * file.
 */
using Galrono;
using Galrono.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;

namespace MultiSectionCreator
{
    /// <summary>
    /// MultiSectionCreator tool.
    /// </summary>
    public class SectionCreatorForm : UtilityForm
    {
        /// <summary>
        /// Engine shared by every run; okButton_Click overwrites all of its inputs before each
        /// build.
        /// </summary>
        Disc3D D3DEngine;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox imageFormatList;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox outputTypeList;
        private System.Windows.Forms.GroupBox SetupGroupBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox heightBottomFieldCombo;
        private System.Windows.Forms.ComboBox heightTopFieldCombo;
        private System.Windows.Forms.ComboBox nameFieldList;
        private System.Windows.Forms.ComboBox tableList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox outputFileEdit;
        private System.Windows.Forms.Button fileSelectBtn;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ErrorProvider warningProvider;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBoxGroup;
        BrandedTitleBar brandedTitleBar;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Last resolved input table name, so the field lists and output path are rebuilt only when
        /// the resolved table actually changes.
        /// </summary>
        private string _strTable = "";
        /// <summary>
        /// _mapInfo must be connected before Disc3D is built on it, and the default list indexes
        /// can be set only after InitializeComponent has filled those lists.
        /// </summary>
        public SectionCreatorForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
            D3DEngine = new Disc3D(_mapInfo);
            imageFormatList.SelectedIndex = 0;
            outputTypeList.SelectedIndex = 0;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every input control and the form send Validating to SectionCreatorForm_Validating, and
        /// tableList's SelectedIndexChanged drives the field loading.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiSectionCreator.SectionCreatorForm));
            this.okButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.outputFileEdit = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.outputTypeList = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.imageFormatList = new System.Windows.Forms.ComboBox();
            this.fileSelectBtn = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SetupGroupBox = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxGroup = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.heightBottomFieldCombo = new System.Windows.Forms.ComboBox();
            this.heightTopFieldCombo = new System.Windows.Forms.ComboBox();
            this.nameFieldList = new System.Windows.Forms.ComboBox();
            this.tableList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.cancelBtn = new System.Windows.Forms.Button();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.warningProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SetupGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).BeginInit();
            this.SuspendLayout();
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.okButton.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.outputFileEdit);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.outputTypeList);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.imageFormatList);
            this.groupBox1.Controls.Add(this.fileSelectBtn);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            resources.ApplyResources(this.outputFileEdit, "outputFileEdit");
            this.outputFileEdit.Name = "outputFileEdit";
            this._toolTip.SetToolTip(this.outputFileEdit, resources.GetString("outputFileEdit.ToolTip"));
            this.outputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            resources.ApplyResources(this.outputTypeList, "outputTypeList");
            this.outputTypeList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.outputTypeList.Items.AddRange(new object[] {
            resources.GetString("outputTypeList.Items"),
            resources.GetString("outputTypeList.Items1")});
            this.outputTypeList.Name = "outputTypeList";
            this._toolTip.SetToolTip(this.outputTypeList, resources.GetString("outputTypeList.ToolTip"));
            this.outputTypeList.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            resources.ApplyResources(this.imageFormatList, "imageFormatList");
            this.imageFormatList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.imageFormatList.Items.AddRange(new object[] {
            resources.GetString("imageFormatList.Items"),
            resources.GetString("imageFormatList.Items1"),
            resources.GetString("imageFormatList.Items2"),
            resources.GetString("imageFormatList.Items3"),
            resources.GetString("imageFormatList.Items4"),
            resources.GetString("imageFormatList.Items5")});
            this.imageFormatList.Name = "imageFormatList";
            this._toolTip.SetToolTip(this.imageFormatList, resources.GetString("imageFormatList.ToolTip"));
            this.imageFormatList.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            resources.ApplyResources(this.fileSelectBtn, "fileSelectBtn");
            this.fileSelectBtn.ImageList = this.imageList;
            this.fileSelectBtn.Name = "fileSelectBtn";
            this.fileSelectBtn.Click += new System.EventHandler(this.fileSelectBtn_Click);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Silver;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            resources.ApplyResources(this.SetupGroupBox, "SetupGroupBox");
            this.SetupGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.SetupGroupBox.Controls.Add(this.label9);
            this.SetupGroupBox.Controls.Add(this.comboBoxGroup);
            this.SetupGroupBox.Controls.Add(this.label4);
            this.SetupGroupBox.Controls.Add(this.label3);
            this.SetupGroupBox.Controls.Add(this.label2);
            this.SetupGroupBox.Controls.Add(this.heightBottomFieldCombo);
            this.SetupGroupBox.Controls.Add(this.heightTopFieldCombo);
            this.SetupGroupBox.Controls.Add(this.nameFieldList);
            this.SetupGroupBox.Controls.Add(this.tableList);
            this.SetupGroupBox.Controls.Add(this.label1);
            this.SetupGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.SetupGroupBox.Name = "SetupGroupBox";
            this.SetupGroupBox.TabStop = false;
            this.SetupGroupBox.Enter += new System.EventHandler(this.SetupGroupBox_Enter);
            this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            resources.ApplyResources(this.comboBoxGroup, "comboBoxGroup");
            this.comboBoxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGroup.Name = "comboBoxGroup";
            this._toolTip.SetToolTip(this.comboBoxGroup, resources.GetString("comboBoxGroup.ToolTip"));
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            resources.ApplyResources(this.heightBottomFieldCombo, "heightBottomFieldCombo");
            this.heightBottomFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.heightBottomFieldCombo.Name = "heightBottomFieldCombo";
            this._toolTip.SetToolTip(this.heightBottomFieldCombo, resources.GetString("heightBottomFieldCombo.ToolTip"));
            this.heightBottomFieldCombo.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            resources.ApplyResources(this.heightTopFieldCombo, "heightTopFieldCombo");
            this.heightTopFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.heightTopFieldCombo.Name = "heightTopFieldCombo";
            this._toolTip.SetToolTip(this.heightTopFieldCombo, resources.GetString("heightTopFieldCombo.ToolTip"));
            this.heightTopFieldCombo.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            resources.ApplyResources(this.nameFieldList, "nameFieldList");
            this.nameFieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nameFieldList.Name = "nameFieldList";
            this._toolTip.SetToolTip(this.nameFieldList, resources.GetString("nameFieldList.ToolTip"));
            this.nameFieldList.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            resources.ApplyResources(this.tableList, "tableList");
            this.tableList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tableList.Name = "tableList";
            this.tableList.Sorted = true;
            this._toolTip.SetToolTip(this.tableList, resources.GetString("tableList.ToolTip"));
            this.tableList.SelectedIndexChanged += new System.EventHandler(this.tableList_SelectedIndexChanged);
            this.tableList.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.saveFileDialog.DefaultExt = "egb";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Decisive;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = global::MultiSectionCreator.Properties.Resources.ImageTiler;
            this.brandedTitleBar.ImageWidth = 51;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
            this.warningProvider.ContainerControl = this;
            resources.ApplyResources(this.warningProvider, "warningProvider");
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.SetupGroupBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SectionCreatorForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.SectionCreatorForm_Activated);
            this.Load += new System.EventHandler(this.SectionCreatorForm_Load);
            this.Resize += new System.EventHandler(this.SectionCreatorForm_Resize);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.SectionCreatorForm_Validating);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.SetupGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningProvider)).EndInit();
            this.ResumeLayout(false);

        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // IsValid also refreshes the error icons, so a rejected click shows the user what is
            // missing.
            if (!IsValid()) return;
            // The "* Selection *" entry is replaced by the current selection's table name.
            if (tableList.Text == "* Selection *") D3DEngine.InputTable = _mapInfo.GetSelectionName();
            else D3DEngine.InputTable = tableList.Text;
            D3DEngine.NameField = nameFieldList.Text;
            D3DEngine.TopHeightField = heightTopFieldCombo.Text;
            D3DEngine.BottomHeightField = heightBottomFieldCombo.Text;
            D3DEngine.OutputTablePath = outputFileEdit.Text;
            // Index 0 of the image format list is sent as "*"; any other index sends the item
            // text.
            if (imageFormatList.SelectedIndex > 0) D3DEngine.OutputImageFormat = imageFormatList.Text;
            else D3DEngine.OutputImageFormat = "*";
            // Index 0 is the "none" item that tableList_SelectedIndexChanged inserts, so it maps
            // to a null group field.
            if (comboBoxGroup.SelectedIndex > 0)
                D3DEngine.GroupField = (string)comboBoxGroup.SelectedItem;
            else D3DEngine.GroupField = null;
            // The cast relies on the order of outputTypeList items matching the FileCreationType
            // values.
            D3DEngine.OutputType = (Disc3D.FileCreationType)outputTypeList.SelectedIndex;
            bool useProgressWindow = true;
            if (useProgressWindow)
            {
                ProgressWindow progWindow = new ProgressWindow();
                progWindow.Text = Properties.Resources.StatusProgress;
                // CreateMultiEGB runs on a pool thread and receives the progress window as its
                // state. ShowDialog holds this handler until that window closes, so the calls
                // below run after it.
                ThreadPool.QueueUserWorkItem(D3DEngine.CreateMultiEGB, progWindow);
                progWindow.ShowDialog();
            }
            else
            {
                D3DEngine.CreateMultiEGB(null);
            }
            // Runs the static Disc3D steps that follow the build, loading the file at the chosen
            // output path.
            Disc3D.ExecuteDiscover3D();
            Disc3D.LoadPermEGBFile(outputFileEdit.Text, 1);
        }

        private void SectionCreatorForm_Load(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>
        /// Fields are reloaded only when the resolved table differs from _strTable. Reselecting "*
        /// Selection *" therefore still reloads them if the selection now points to another table.
        /// </summary>
        private void tableList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string inputTable = tableList.Text;
            if (inputTable == "* Selection *")
                inputTable = _mapInfo.GetSelectionName();
            if (_strTable != inputTable)
            {
                _strTable = inputTable;
                // The tooltip shows the row count of the resolved table.
                this._toolTip.SetToolTip(tableList, String.Format(Properties.Resources.StatusRecordCount_0, _mapInfo.GetTableRowCount(inputTable)) );
                InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, inputTable, nameFieldList, nameFieldList.Items, 0);
                InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, inputTable, heightTopFieldCombo, heightTopFieldCombo.Items, 1);
                InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, inputTable, heightBottomFieldCombo, heightBottomFieldCombo.Items, 2);
                // The last argument differs per list (0, 1, 2), the same indexes Activated later
                // picks for the name, top and bottom lists.
                InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, inputTable, comboBoxGroup, comboBoxGroup.Items, 0);

                // Putting the none item at index 0 shifts every group field up by one, which is
                // why okButton_Click treats only indexes above 0 as a field.
                comboBoxGroup.Items.Insert(0, Properties.Resources.ItemNone);
                

                // A selection can have no path of its own, so the path of its base table is used.
                // For example, "C:\Maps\Wells.TAB" becomes "c:\maps\wells.egb".
                string tablePath = _mapInfo.GetTablePath(inputTable).ToLower();
                if (tablePath.Length < 1) tablePath = _mapInfo.GetTablePath(_mapInfo.GetSelectionBaseTable()).ToLower();
                tablePath = tablePath.Replace(".tab", ".egb");
                tablePath.Replace("*", "");       
                tablePath.Replace(" ", "");       
                outputFileEdit.Text = tablePath;
                // A start beyond the text puts the caret at the end, so the file name stays in
                // view.
                outputFileEdit.SelectionStart = 999;
            }
        }

        private void SectionCreatorForm_Activated(object sender, System.EventArgs e)
        {
            // The table list is refilled on every activation, so tables opened while the dialog
            // was in the background also appear.
            InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo, tableList, tableList.Items, true, false);
            // Defaults are chosen only when a list has enough items and nothing is selected, so
            // choices the user made survive reactivation.
            if (nameFieldList.Items.Count > 0 && nameFieldList.SelectedIndex < 0) nameFieldList.SelectedIndex = 0;
            if (heightTopFieldCombo.Items.Count > 1 && heightTopFieldCombo.SelectedIndex < 0) heightTopFieldCombo.SelectedIndex = 1;
            if (heightBottomFieldCombo.Items.Count > 2 && heightBottomFieldCombo.SelectedIndex < 0) heightBottomFieldCombo.SelectedIndex = 2;
        }

        private void fileSelectBtn_Click(object sender, System.EventArgs e)
        {
            // If the Path calls throw on the current text, the whole text becomes the proposed
            // file name.
            try
            {
                saveFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(outputFileEdit.Text);
                saveFileDialog.FileName = System.IO.Path.GetFileNameWithoutExtension(outputFileEdit.Text);
            }
            catch
            {
                saveFileDialog.FileName = outputFileEdit.Text;
            }
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                outputFileEdit.Text = saveFileDialog.FileName;
                outputFileEdit.SelectionStart = 999;
            }
        }

        private void SectionCreatorForm_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The result is ignored here; the call only refreshes the error icons.
            IsValid();
            // The overwrite warning appears only when the output path has no error and a file
            // already exists at that path.
            if (errorProvider.GetError(fileSelectBtn) == "")
            {
                if (System.IO.File.Exists(outputFileEdit.Text))
                    warningProvider.SetError(fileSelectBtn, Properties.Resources.ErrorOverwrite);
                else
                    warningProvider.SetError(fileSelectBtn, "");
            }
            else
            {
                warningProvider.SetError(fileSelectBtn, "");
            }
        }

        /// <summary>
        /// Every check runs even after one fails, so all problems get icons at once; the result is
        /// false if any check fails.
        /// </summary>
        private bool IsValid()
        {
            bool retVal = true;
            if (tableList.Text.Length < 1)
            {
                errorProvider.SetError(tableList, Properties.Resources.ErrorNoTable);
                retVal = false;
            }
            else errorProvider.SetError(tableList, "");
            if (nameFieldList.Text.Length < 1)
            {
                errorProvider.SetError(nameFieldList, Properties.Resources.ErrorNoNameField);
                retVal = false;
            }
            else errorProvider.SetError(nameFieldList, "");
            if (heightTopFieldCombo.Text.Length < 1)
            {
                errorProvider.SetError(heightTopFieldCombo, Properties.Resources.ErrorNoTopField);
                retVal = false;
            }
            else errorProvider.SetError(heightTopFieldCombo, "");
            if (heightBottomFieldCombo.Text.Length < 1)
            {
                errorProvider.SetError(heightBottomFieldCombo, Properties.Resources.ErrorNoBottomField);
                retVal = false;
            }
            else errorProvider.SetError(heightBottomFieldCombo, "");
            // This runs only when the top field text is longer than one character; choosing the
            // same field for top and bottom flags both combos.
            if (heightTopFieldCombo.Text.Length > 1)
            {
                if (heightTopFieldCombo.Text == heightBottomFieldCombo.Text)
                {
                    errorProvider.SetError(heightTopFieldCombo, Properties.Resources.ErrorSameTopAndBottom);
                    errorProvider.SetError(heightBottomFieldCombo, Properties.Resources.ErrorSameTopAndBottom);
                    retVal = false;
                }
                else
                {
                    errorProvider.SetError(heightTopFieldCombo, "");
                    errorProvider.SetError(heightBottomFieldCombo, "");
                }
            }
            if (outputFileEdit.Text.Length < 1)
            {
                errorProvider.SetError(fileSelectBtn, Properties.Resources.ErrorNoOutputFile);
                retVal = false;
            }
            else errorProvider.SetError(fileSelectBtn, "");
            return retVal;
        }

        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void helpBtn_Click(object sender, System.EventArgs e)
        {
            // Opens a fixed topic id in the help file path returned by _mapInfo.HelpPath3D.
            System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath3D(), HelpNavigator.TopicId, "601087");
        }

        private void SetupGroupBox_Enter(object sender, System.EventArgs e)
        {
        
        }

        private void SectionCreatorForm_Resize(object sender, System.EventArgs e)
        {
        }
    }
}
