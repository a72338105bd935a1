/*
 * Lets the user pick a project file and imports it into the project manager as a drillhole
 * project. Setting ProjectPath fills the legend grid: each legend file in a "Legends" folder
 * beside the project file is compared with the installed legend of the same name, and rows that
 * are new or differ in content are preselected. OK validates both text boxes, reads a version tag
 * from the file, passes the selected legend names to the import engine and, on success, keeps the
 * result in DrillholeProject. Validation errors are shown through the ErrorProvider, with path
 * errors placed on the browse button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Galrono;
using Galrono.Windows.Forms;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey.Project;
using System.Globalization;


namespace DrillholeSetup
{
    public partial class FormImportProject : Form
    {
        #region Data Members

        private MIConnection _mapInfo;
        /// <summary>
        /// Supplies the existing project names for name validation and is the target passed to the
        /// import engine.
        /// </summary>
        private MapInfoDrillholeProjectManager _projectManager;
        private string _basePath;
        /// <summary>
        /// Stays null until OK completes an import; exposed through DrillholeProject.
        /// </summary>
        private MapInfoDrillholeProject _drillholeProject;

        #endregion

        #region Properties

        public string ProjectName
        {
            get { return textBoxName.Text; }
            set
            {
                textBoxName.Text = value;
                // Puts the caret at the end of the text; value must not be null because of the
                // Length read.
                textBoxName.SelectionStart = value.Length;
            }
        }
        public string ProjectPath
        {
            get { return textBoxProjectPath.Text; }
            set
            {
                textBoxProjectPath.Text = value;
                textBoxProjectPath.SelectionStart = value.Length;

                // Only this setter reloads the legend grid; typing in the text box changes the
                // path without refreshing the legends.
                LoadLegends(value);
            }
        }
        public MapInfoDrillholeProject DrillholeProject { get { return _drillholeProject; } }
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FormImportProject class
        /// </summary>
        public FormImportProject(MIConnection mapInfo, MapInfoDrillholeProjectManager projectManager)
        {
            _mapInfo = mapInfo;
            _projectManager = projectManager;
            InitializeComponent();
        }
        #endregion

        #region Browsing

        private void FormImportProject_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the grid with one row per ".leg" file, holding the legend name and a status
        /// text built from resource strings. It also preselects rows, and the selected rows are
        /// exactly the legends ImportProject sends to the engine.
        /// </summary>
        private void LoadLegends(string projectPath)
        {
            string[] tobLegends = MapInfoProjectImportEngine.GetLegendFiles();
            // For a project file in folder P, this looks in P\Legends.
            string legendDirx = Path.Combine(Path.GetDirectoryName(projectPath), "Legends");
            // RowCount read before each Add is the index of the row about to be added, because the
            // grid does not allow a new-row placeholder.
            List<int> selectedindexes = new List<int>();

            // Cleared even when no Legends folder exists, so rows from a previously chosen project
            // do not remain.
            dataGridViewLegends.Rows.Clear();
            if (Directory.Exists(legendDirx))
            {
                string[] legendFilesx = Directory.GetFiles(legendDirx, "*.leg");
                if (legendFilesx.Length > 0)
                {
                    _basePath = MapInfoProjectImportEngine.GetLegendDirectory();
                    foreach (string legendFile in legendFilesx)
                    {
                        FileInfo fileInfo = new FileInfo(legendFile);
                        string newLegendName = Path.GetFileNameWithoutExtension(fileInfo.Name);

                        // Matches on the file name without extension, ignoring case, and takes
                        // only the first installed match.
                        string existingLegend = tobLegends.Where(file => string.Compare(Path.GetFileNameWithoutExtension(file), newLegendName, true) == 0).FirstOrDefault();
                        string compareDateTime;
                        if (string.IsNullOrEmpty(existingLegend))
                        {
                            // A legend with no installed match counts as added and is always
                            // preselected.
                            compareDateTime = Properties.Resources.LabelDateCompareAdded;
                            selectedindexes.Add(dataGridViewLegends.RowCount);
                        }
                        else
                        {
                            FileInfo fileInfoExisting = new FileInfo(existingLegend);
                            // The date branch only picks the status wording. In each branch the
                            // row is preselected only when the contents differ, so a newer but
                            // identical file is not selected.
                            if (fileInfoExisting.LastWriteTime < fileInfo.LastWriteTime)
                            {
                                compareDateTime = Properties.Resources.LabelDateCompareNewer;
                                if (this.IsIdentical(fileInfoExisting.FullName, fileInfo.FullName))
                                {
                                    compareDateTime += Properties.Resources.LabelDateCompareIdentical;
                                }
                                else
                                {
                                    compareDateTime += Properties.Resources.LabelDateCompareDifferent;
                                    selectedindexes.Add(dataGridViewLegends.RowCount);
                                }
                            }
                            else if (fileInfoExisting.LastWriteTime > fileInfo.LastWriteTime)
                            {
                                compareDateTime = Properties.Resources.LabelDateCompareOlder;
                                if (this.IsIdentical(fileInfoExisting.FullName, fileInfo.FullName))
                                {
                                    compareDateTime += Properties.Resources.LabelDateCompareIdentical;
                                }
                                else
                                {
                                    compareDateTime += Properties.Resources.LabelDateCompareDifferent;
                                    selectedindexes.Add(dataGridViewLegends.RowCount);
                                }
                            }
                            else
                            {
                                compareDateTime = Properties.Resources.LabelDateCompareSame;
                                if (this.IsIdentical(fileInfoExisting.FullName, fileInfo.FullName))
                                {
                                    compareDateTime += Properties.Resources.LabelDateCompareIdentical;
                                }
                                else
                                {
                                    compareDateTime += Properties.Resources.LabelDateCompareDifferent;
                                    selectedindexes.Add(dataGridViewLegends.RowCount);
                                }
                            }
                        }

                        dataGridViewLegends.Rows.Add(new object[] { newLegendName, compareDateTime });
                    }
                }
            }
            // Clears any selection the grid made while rows were added, so only the computed rows
            // end up selected.
            dataGridViewLegends.ClearSelection();
            foreach (int selectedindex in selectedindexes)
            {
                dataGridViewLegends.Rows[selectedindex].Selected = true;
            }
            if (selectedindexes.Count > 0)
            {
                // Scrolls the grid so the first preselected row is visible.
                dataGridViewLegends.FirstDisplayedScrollingRowIndex = selectedindexes[0];
            }
        }

        /// <summary>
        /// Compares the full text of both files for exact equality. Any read failure returns false,
        /// which makes the legend count as different and preselected.
        /// </summary>
        private bool IsIdentical(string filePath1, string filePath2)
        {
            try
            {
                string content1 = File.ReadAllText(filePath1);
                string content2 = File.ReadAllText(filePath2);
                if (content1 == content2)
                {
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
        #endregion
        #region Import

        private void okButton_Click(object sender, EventArgs e)
        {
            // Runs both Validating handlers; if either cancels, nothing is imported and the error
            // icons stay visible.
            if (!this.ValidateChildren())
            {
                return;
            }

            // On failure ImportProject has already alerted the user, and the dialog stays open for
            // another try.
            _drillholeProject = ImportProject();

            if (_drillholeProject != null)
            {
                UtilityForm.AlertUser(this, Properties.Resources.AlertImportSucess);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// Returns the imported project or null. The version read from the file is used after the
        /// import to stamp projects written by an older version.
        /// </summary>
        private MapInfoDrillholeProject ImportProject()
        {
            MapInfoProjectImportEngine gmmeImportEngine = new MapInfoProjectImportEngine(_mapInfo);
            string dxpPath = this.ProjectPath;
            double version = 0;

            // If the file does not exist, version stays 0 and the import is still attempted.
            if (File.Exists(dxpPath))
            {
                using (StreamReader sr = new StreamReader(dxpPath))
                {
                    string content = sr.ReadToEnd();
                    sr.Close();

                    // The tag is found by plain text search, not XML parsing; a file without it is
                    // rejected before anything is imported.
                    if (content.IndexOf("<Version>") < 0)
                    {
                        UtilityForm.AlertUser(this, Properties.Resources.OnlyNewProjectCanBeImported, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return null;
                    }

                    int index = content.IndexOf("<Version>");
                    if (index >= 0)
                    {
                        index += "<Version>".Length;
                        int index1 = content.IndexOf("</Version>");
                        // For content "<Version>2.5</Version>" this yields "2.5", which parses to
                        // 2.5; text that does not parse leaves version at 0.
                        string numberStr = content.Substring(index, index1 - index);

                        if (!double.TryParse(numberStr, NumberStyles.Any, CultureInfo.InvariantCulture, out version))
                        {
                            version = 0;
                        }
                    }
                }
            }
            List<string> legends = new List<string>();
            // Only the highlighted rows are imported; the first cell holds the legend name.
            foreach (DataGridViewRow row in dataGridViewLegends.SelectedRows)
            {
                legends.Add(row.Cells[0].Value.ToString());
            }
            gmmeImportEngine.Legends = legends.ToArray();
            // The engine receives the folder and the file name separately, the name typed by the
            // user, and the progress bar for feedback.
            MapInfoDrillholeProject drillholeProject = gmmeImportEngine.Import(_projectManager, Path.GetDirectoryName(dxpPath), Path.GetFileName(dxpPath), ProjectName, progressBar);

            if (drillholeProject == null)
            {
                UtilityForm.AlertUser(this, string.Format(Properties.Resources.ErrorImportingProject_0, gmmeImportEngine.LastError));
            }
            else if (version < double.Parse(MIConnection.Instance.GetVersion(), CultureInfo.InvariantCulture))
            {
                drillholeProject.Version = version.ToString(CultureInfo.InvariantCulture);
                drillholeProject.SaveMetadata();
            }

            return drillholeProject;
        }

        #endregion

        /// <summary>
        /// Opens the file dialog at the current path. A successful pick sets the path, which
        /// reloads the legends, and fills in a suggested name.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            // An empty or malformed ProjectPath can make the path calls throw; the dialog then
            // opens with its defaults.
            try
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(ProjectPath);
                openFileDialog.FileName = Path.GetFileName(ProjectPath);
            }
            catch { }

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string dxpFile = openFileDialog.FileName;
                ProjectPath = dxpFile;
                // Strips two extensions, so "site.proj.dxp" becomes "site" and "a.dxp" becomes
                // "a".
                ProjectName = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(dxpFile));
                // Re-runs validation so the error icons match the new path and name right away.
                this.ValidateChildren();
            }
        }

        /// <summary>
        /// Checks for a duplicate first, as an exact string match against the existing project
        /// names, then checks for an empty name. An error on either cancels validation.
        /// </summary>
        private void textBoxName_Validating(object sender, CancelEventArgs e)
        {
            string name = textBoxName.Text;
            string[] aprojectnam = _projectManager.ProjectNames;
            if (aprojectnam.Contains(name))
            {
                errorProvider.SetError(textBoxName, Properties.Resources.ErrorProjectExists);
                e.Cancel = true;
            }
            else if (string.IsNullOrEmpty(name))
            {
                errorProvider.SetError(textBoxName, Properties.Resources.ErrorProjectNameNotDefined);
                e.Cancel = true;
            }
            else
            {
                errorProvider.SetError(textBoxName, string.Empty);
            }
        }

        /// <summary>
        /// The error icon is placed on the browse button rather than on the text box.
        /// </summary>
        private void textBoxProjectPath_Validating(object sender, CancelEventArgs e)
        {
            string projectPath = textBoxProjectPath.Text;
            if (string.IsNullOrEmpty(projectPath))
            {
                errorProvider.SetError(buttonImport, Properties.Resources.ErrorProjectPathNotDefined);
                e.Cancel = true;
            }
            else if (!File.Exists(projectPath))
            {
                errorProvider.SetError(buttonImport, Properties.Resources.ErrorProjectPathDoesNotExist);
                e.Cancel = true;
            }
            else
            {
                errorProvider.SetError(buttonImport, string.Empty);
            }
        }
    }

    
}
