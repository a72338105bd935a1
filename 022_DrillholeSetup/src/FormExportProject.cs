/*
 * A dialog that exports a drillhole project to a chosen location as either a .setup.xml file or a
 * .zip. On load it fills a grid with the legend files found by the import engine and preselects
 * those that the project's *.setup.downhole files reference through ColorPattern elements. The
 * user picks a target through a save dialog, which refuses folders inside the project tree and can
 * redirect into a subfolder named after the project. The ProjectPath setter makes the extension
 * follow the zip check box and re-runs validation. OK validates the path, then hands the selected
 * legend names, the zip flag, the directory and the base name to the export engine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.Core;
using Galrono.Drillholes.Desurvey.Project;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;
using System.Xml.Linq;
using DrillholeSetup.Properties;

namespace DrillholeSetup
{
    public class FormExportProject : Form
    {

        private MIConnection _mapInfo;
        private MapInfoDrillholeProject _project;

        private string _basePath;

        private IContainer components;
        private Button cancelBtn;
        private Button okButton;
        private Button buttonExport;
        private PromptedTextBox textBoxProjectPath;
        private Label label25;
        private CheckBox checkBoxZip;
        private DataGridView dataGridViewLegends;
        private DataGridViewTextBoxColumn ColumnLegend;
        private DataGridViewTextBoxColumn ColumnChanged;
        private Label label1;
        private SaveFileDialog saveFileDialog;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private ErrorProvider errorProvider;
        private ErrorProvider warningProvider;

        public string ProjectPath
        {
            get { return textBoxProjectPath.Text; }
            set
            {
                // If path parsing throws, the catch leaves the value exactly as given, and that
                // raw value is what gets shown.
                try
                {
                    string projectDirectory = Path.GetDirectoryName(value);
                    // Stripping the ".setup.xml" or ".zip" suffix turns "Proj.setup.xml" into "Proj", so
                    // toggling zip maps "C:\out\Proj.setup.xml" to "C:\out\Proj.zip" and back.
                    string projectName = GetProjectName(value);
                    if (checkBoxZip.Checked)
                    {
                        value = Path.Combine(projectDirectory, string.Format("{0}.zip", projectName));
                    }
                    else
                    {
                        value = Path.Combine(projectDirectory, string.Format("{0}.setup.xml", projectName));
                    }
                }
                catch { }
                textBoxProjectPath.Text = value;
                textBoxProjectPath.SelectionStart = value.Length;
                // Re-validating refreshes the error and warning icons beside the browse button for
                // the new path.
                ValidateChildren();
            }
        }

        /// <summary>
        /// Path.GetFileNameWithoutExtension alone would turn "Proj.setup.xml" into "Proj.setup", so
        /// the two-part suffix is checked first; "Proj.zip" still becomes "Proj" through the
        /// fallback.
        /// </summary>
        private static string GetProjectName(string path)
        {
            string name = Path.GetFileName(path);
            const string setupExt = ".setup.xml";
            if (name.EndsWith(setupExt, StringComparison.OrdinalIgnoreCase))
            {
                return name.Substring(0, name.Length - setupExt.Length);
            }
            return Path.GetFileNameWithoutExtension(name);
        }

        public bool ZipProject
        {
            get { return checkBoxZip.Checked; }
            set { checkBoxZip.Checked = value; }
        }

        public FormExportProject(MIConnection mapInfo, MapInfoDrillholeProject project)
        {
            _mapInfo = mapInfo;
            _project = project;
            InitializeComponent();
        }

        private void FormExportProject_Load(object sender, EventArgs e)
        {
            Text = string.Format("{0} - {1}", Text, _project.Name);
            LoadLegends();
        }

        /// <summary>
        /// Builds one row per legend file, holding the name without extension and the last-write
        /// date, then selects the rows whose names the project already uses and scrolls to the
        /// first of them.
        /// </summary>
        private void LoadLegends()
        {
            string[] legendFiles = MapInfoProjectImportEngine.GetLegendFiles();
            List<int> selectedIndex = new List<int>();
            string[] usedLegends = GetUsedLegends();
            dataGridViewLegends.Rows.Clear();
            if (legendFiles.Length > 0)
            {
                _basePath = Path.GetDirectoryName(legendFiles[0]);
                string name;
                int index;
                FileInfo file;
                foreach (string legendFile in legendFiles)
                {
                    file = new FileInfo(legendFile);
                    name = Path.GetFileNameWithoutExtension(file.Name);
                    // Rows.Add returns the new row's index, which is collected so that selection
                    // can be applied once every row exists.
                    index = dataGridViewLegends.Rows.Add(name, file.LastWriteTime.ToShortDateString());
                    if (usedLegends.Contains(name))
                    {
                        selectedIndex.Add(index);
                    }
                }
            }
            // Clears any existing selection so that only legends used by the project start out
            // selected.
            dataGridViewLegends.ClearSelection();
            foreach (int index in selectedIndex)
            {
                dataGridViewLegends.Rows[index].Selected = true;
            }
            if (selectedIndex.Count > 0)
            {
                dataGridViewLegends.FirstDisplayedScrollingRowIndex = selectedIndex[0];
            }
        }

        /// <summary>
        /// Searches the project folder and all its subfolders, reading ColorPattern elements that
        /// sit two levels below each root; empty values and repeats are skipped, so each name
        /// appears once, in first-seen order.
        /// </summary>
        private string[] GetUsedLegends()
        {
            List<string> usedLegends = new List<string>();
            string[] setupDownholes = Directory.GetFiles(_project.ProjectPath, "*.setup.downhole", SearchOption.AllDirectories);
            foreach (string file in setupDownholes)
            {
                IEnumerable<XElement> elements = XDocument.Load(file).Root.Elements().Elements("ColorPattern");
                foreach (XElement e in elements)
                {
                    if (!string.IsNullOrEmpty(e.Value) && !usedLegends.Contains(e.Value))
                    {
                        usedLegends.Add(e.Value);
                    }
                }
            }
            return usedLegends.ToArray();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // ValidateChildren runs textBoxProjectPath_Validating, which cancels on an empty path,
            // so nothing is exported until a target is set.
            if (!ValidateChildren())
            {
                return;
            }
            if (ExportProject())
            {
                UtilityForm.AlertUser(this, Resources.AlertExportSucess);
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private bool ExportProject()
        {
            MapInfoProjectExportEngine engine = new MapInfoProjectExportEngine(_mapInfo);
            string filePath = ProjectPath;
            bool success = false;

            List<string> legends = new List<string>();
            // Only the rows selected at the moment of export are sent, so the user can change the
            // preselection; the first cell holds the legend name.
            foreach(DataGridViewRow row in dataGridViewLegends.SelectedRows)
            {
                legends.Add(row.Cells[0].Value.ToString());
            }
            engine.Legends = legends.ToArray();

            engine.ZipProject = ZipProject;
            // The engine gets the directory and the bare project name separately, and the
            // extension in the path is not passed; only the ZipProject flag is.
            success = engine.Export(_project, Path.GetDirectoryName(filePath),
                GetProjectName(filePath), progressBar);
            if (!success)
            {
                UtilityForm.AlertUser(this, string.Format(Resources.ErrorExportingProject_0, engine.LastError));
            }
            return success;
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // With DefaultExt "setup.xml", a project named "Proj" is offered as "Proj.setup.xml".
            saveFileDialog.FileName = string.Format("{0}.{1}", _project.Name, saveFileDialog.DefaultExt);
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string filePath = saveFileDialog.FileName;
                string directory = Path.GetDirectoryName(filePath);
                // IndexOf returning 0 means the chosen folder's path starts with the project path,
                // so an export into the project tree is refused.
                if (directory.IndexOf(_project.ProjectPath) == 0)
                {
                    UtilityForm.AlertUser(this, Resources.ErrorExportUnderProjectTree);
                    return;
                }

                // For a non-empty target folder, No keeps the path, and Cancel abandons the
                // choice. Yes nests the file in a subfolder named after the project, e.g.
                // "C:\out\Proj.setup.xml" becomes "C:\out\Proj\Proj.setup.xml".
                if (Directory.GetDirectories(directory).Length > 0 
                    || Directory.GetFiles(directory).Length > 0)
                {
                    DialogResult d = UtilityForm.AlertUser(this, Resources.WarningExportNotEmpty, MessageBoxButtons.YesNoCancel);
                    switch (d)
                    {
                        case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            filePath = Path.Combine(Path.Combine(directory, _project.Name), Path.GetFileName(filePath));
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }
                ProjectPath = filePath;
            }
        }

        private void checkBoxZip_CheckedChanged(object sender, EventArgs e)
        {
            // Assigning the property to itself re-runs the setter, so the extension switches
            // between .zip and .setup.xml with the check box.
            ProjectPath = ProjectPath;
        }

        /// <summary>
        /// An empty path is an error that cancels validation. An existing file is only a warning
        /// that the export will overwrite it, so validation still succeeds. Both icons are attached
        /// to the browse button, and setting an empty string clears one.
        /// </summary>
        private void textBoxProjectPath_Validating(object sender, CancelEventArgs e)
        {
            string path = textBoxProjectPath.Text;
            if (string.IsNullOrEmpty(path))
            {
                errorProvider.SetError(buttonExport,Resources.ErrorProjectPathNotDefined);
                warningProvider.SetError(buttonExport, string.Empty);
                e.Cancel = true;
            }
            else
            {
                errorProvider.SetError(buttonExport, string.Empty);
                if (File.Exists(path))
                {
                    warningProvider.SetError(buttonExport, Resources.WarningFileExitsWillOverwrite);
                }
                else
                {
                    warningProvider.SetError(buttonExport, string.Empty);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormExportProject));
            cancelBtn = new Button();
            okButton = new Button();
            buttonExport = new Button();
            textBoxProjectPath = new PromptedTextBox();
            label25 = new Label();
            checkBoxZip = new CheckBox();
            dataGridViewLegends = new DataGridView();
            ColumnLegend = new DataGridViewTextBoxColumn();
            ColumnChanged = new DataGridViewTextBoxColumn();
            label1 = new Label();
            saveFileDialog = new SaveFileDialog();
            progressBar = new Galrono.Windows.Forms.ProgressBar();
            errorProvider = new ErrorProvider(components);
            warningProvider = new ErrorProvider(components);
            ((ISupportInitialize)dataGridViewLegends).BeginInit();
            ((ISupportInitialize)errorProvider).BeginInit();
            ((ISupportInitialize)warningProvider).BeginInit();
            SuspendLayout();
            // 
            // cancelBtn
            // 
            resources.ApplyResources(cancelBtn, "cancelBtn");
            cancelBtn.DialogResult = DialogResult.Cancel;
            cancelBtn.Name = "cancelBtn";
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new EventHandler(okButton_Click);
            // 
            // buttonExport
            // 
            resources.ApplyResources(buttonExport, "buttonExport");
            buttonExport.Name = "buttonExport";
            buttonExport.UseVisualStyleBackColor = true;
            buttonExport.Click += new EventHandler(buttonExport_Click);
            // 
            // textBoxProjectPath
            // 
            resources.ApplyResources(textBoxProjectPath, "textBoxProjectPath");
            textBoxProjectPath.FocusSelect = true;
            textBoxProjectPath.Name = "textBoxProjectPath";
            textBoxProjectPath.PromptFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            textBoxProjectPath.PromptForeColor = SystemColors.GrayText;
            textBoxProjectPath.PromptText = "Select Export Directory";
            textBoxProjectPath.Validating += new CancelEventHandler(textBoxProjectPath_Validating);
            // 
            // label25
            // 
            resources.ApplyResources(label25, "label25");
            label25.Name = "label25";
            // 
            // checkBoxZip
            // 
            resources.ApplyResources(checkBoxZip, "checkBoxZip");
            checkBoxZip.Name = "checkBoxZip";
            checkBoxZip.UseVisualStyleBackColor = true;
            checkBoxZip.CheckedChanged += new EventHandler(checkBoxZip_CheckedChanged);
            // 
            // dataGridViewLegends
            // 
            dataGridViewLegends.AllowUserToAddRows = false;
            dataGridViewLegends.AllowUserToDeleteRows = false;
            dataGridViewLegends.AllowUserToResizeColumns = false;
            dataGridViewLegends.AllowUserToResizeRows = false;
            resources.ApplyResources(dataGridViewLegends, "dataGridViewLegends");
            dataGridViewLegends.BorderStyle = BorderStyle.Fixed3D;
            dataGridViewLegends.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridViewLegends.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewLegends.Columns.AddRange(new DataGridViewColumn[] { ColumnLegend, ColumnChanged });
            dataGridViewLegends.Name = "dataGridViewLegends";
            dataGridViewLegends.ReadOnly = true;
            dataGridViewLegends.RowHeadersVisible = false;
            dataGridViewLegends.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewLegends.ShowCellErrors = false;
            dataGridViewLegends.ShowCellToolTips = false;
            dataGridViewLegends.ShowEditingIcon = false;
            dataGridViewLegends.ShowRowErrors = false;
            // 
            // ColumnLegend
            // 
            ColumnLegend.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(ColumnLegend, "ColumnLegend");
            ColumnLegend.Name = "ColumnLegend";
            ColumnLegend.ReadOnly = true;
            // 
            // ColumnChanged
            // 
            resources.ApplyResources(ColumnChanged, "ColumnChanged");
            ColumnChanged.Name = "ColumnChanged";
            ColumnChanged.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // saveFileDialog
            // 
            saveFileDialog.DefaultExt = "setup.xml";
            resources.ApplyResources(saveFileDialog, "saveFileDialog");
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.IsAborting = false;
            progressBar.Name = "progressBar";
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // warningProvider
            // 
            warningProvider.ContainerControl = this;
            resources.ApplyResources(warningProvider, "warningProvider");
            // 
            // FormExportProject
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            AutoValidate = AutoValidate.EnableAllowFocusChange;
            Controls.Add(progressBar);
            Controls.Add(label1);
            Controls.Add(dataGridViewLegends);
            Controls.Add(checkBoxZip);
            Controls.Add(buttonExport);
            Controls.Add(textBoxProjectPath);
            Controls.Add(label25);
            Controls.Add(cancelBtn);
            Controls.Add(okButton);
            Name = "FormExportProject";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += new EventHandler(FormExportProject_Load);
            ((ISupportInitialize)dataGridViewLegends).EndInit();
            ((ISupportInitialize)errorProvider).EndInit();
            ((ISupportInitialize)warningProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
