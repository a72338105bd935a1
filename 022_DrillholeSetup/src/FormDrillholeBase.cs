/*
 * Shared base dialog for the drillhole project forms. It connects to the DRILLHOLE data store,
 * builds a MapInfo project manager, fills a read-only summary panel with a project's statistics
 * and preview image, and runs the checks and repairs a project needs before it is opened, modified
 * or deleted. PickStore must run first, because it sets _dataStore and _drillholeProjectManager,
 * which UpdatePreview, CheckDrillholeProject, DeleteProject and the other helpers call without
 * null checks. CheckDrillholeTables and DisplayProject also read _drillholeProject, which this
 * class never assigns, so it must be set beforehand. Problems are reported through AlertUser, and
 * several checks let the user choose to delete, pack or continue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using Galrono.Windows.Forms;

namespace DrillholeSetup
{
    /// <summary>
    /// LoadProjects is a virtual hook, empty here, that DeleteProject calls to refresh the project
    /// list; the other helpers and the controls are protected for use by subclasses.
    /// </summary>
    public class FormDrillholeBase : UtilityForm
    {
        /// <summary>
        /// Created by PickStore; DeleteProject takes its Connection to close the project and call
        /// the project and section table methods.
        /// </summary>
        protected DataStore _dataStore;
        /// <summary>
        /// Current project read by CheckDrillholeTables and DisplayProject; CheckDrillholeTables
        /// and the section-line steps cast it to MapInfoDrillholeProject, so it must be that type.
        /// </summary>
        protected DrillholeProject _drillholeProject;
        /// <summary>
        /// Created by PickStore over _dataStore; every project query, preview update and deletion
        /// here goes through it.
        /// </summary>
        protected DrillholeProjectManager _drillholeProjectManager;
        private System.ComponentModel.IContainer components;
        
        #region Control declaration
        protected PictureBox pictureBoxPreview;
        protected Label label2;
        protected Label label6;
        protected Label label3;
        protected Label label4;
        protected Label label5;
        protected Label label7;
        protected Label label8;
        /// <summary>
        /// These TextBoxes are read-only, borderless and not tab stops, so they act as selectable
        /// labels that UpdatePreview fills.
        /// </summary>
        protected TextBox labelCreated;
        protected TextBox labelNumCostean;
        protected TextBox labelNumSections;
        protected TextBox labelNumHoles;
        protected TextBox labelProjection;
        protected TextBox labelDescription;
        protected TextBox labelModified;
        protected GroupBox groupBox1;
        protected Label label9;
        protected TextBox labelDirectory;
        protected Label labelMsg;
        #endregion
        
        public FormDrillholeBase()
        {
            InitializeComponent();
        }

        #region Projects methods
        /// <summary>
        /// Empty by default; DeleteProject calls it after removing a project so that a subclass can
        /// rebuild its list.
        /// </summary>
        protected virtual void LoadProjects()
        {
        }

        /// <summary>
        /// Widens the Project column of the xs_mngr table to Char(50) when it is shorter. For
        /// example, a reported length of 30 triggers the change, while 50 or more leaves the column
        /// alone; nothing happens when xs_mngr is not open.
        /// </summary>
        protected void CheckAndModifyXSMngrProjectNameColumnLength()
        {
            string tableName = "xs_mngr";
            if (_mapInfo.GetTableOpen(tableName))
            {
                ColumnType columnType;
                string columnTypeLength;
                _mapInfo.GetTableFieldType(tableName, "Project", out columnType, out columnTypeLength);
                // The field length comes back as text and is parsed as an integer before the
                // comparison.
                int columnLength = int.Parse(columnTypeLength);
                if (columnLength < 50)
                {
                    _mapInfo.ModifyTableFieldType(tableName, "Project", "Char(50)");
                }
            }
        }

        /// <summary>
        /// Connects to the DRILLHOLE store and, on success, creates the project manager over it.
        /// Returns false after alerting the user when the connection fails.
        /// </summary>
        protected virtual bool PickStore()
        {
            bool dataStoreConnect;
            try
            {
                this._dataStore = new DataStore(MapInfoProvider.Instance);
                _dataStore.Connect("DRILLHOLE");
                dataStoreConnect = true;
            }
            catch
            {
                dataStoreConnect = false;
            }
            if (!dataStoreConnect)
            {
                this.AlertUser(Properties.Resources.ErrorNoConnection);
            }
            else
            {
                try
                {
                    // Any failure while creating the manager is rethrown as a FormatException, so
                    // the caller gets an exception rather than a false return.
                    this._drillholeProjectManager = new MapInfoDrillholeProjectManager(this._dataStore);
                }
                catch
                {
                    throw new FormatException();
                }
            }
            return dataStoreConnect;
        }

        /// <summary>
        /// Fills the summary panel from ProjectStats and returns that call's result. On failure
        /// every field except labelDirectory is cleared, and the picture is set to null.
        /// </summary>
        protected bool UpdatePreview(string projectName, bool autoCreatePreview, bool isManager)
        {
            int numHoles;
            int numCostean;
            int numSections;
            string projection;
            string description;
            string dir;
            DateTime dateCreated;
            DateTime dateModified;
            Image previewImage;
            if (_drillholeProjectManager.ProjectStats(projectName, autoCreatePreview, out numHoles, out numCostean, out numSections, out projection, out description, out dir, out dateCreated, out dateModified, true, out previewImage))
            {
                labelDescription.Text = description;
                labelDirectory.Text = dir;
                labelNumHoles.Text = numHoles.ToString();
                labelNumCostean.Text = numCostean.ToString();
                labelNumSections.Text = numSections.ToString();
                labelProjection.Text = projection;
                labelDescription.Text = description;
                
                // A date equal to DateTime.MinValue is shown as the unknown text instead of a
                // formatted date.
                if (dateCreated == DateTime.MinValue)
                {
                    labelCreated.Text = Properties.Resources.ErrorUnknown;
                }
                else
                {
                    labelCreated.Text = dateCreated.ToShortDateString();
                }
                if (dateModified == DateTime.MinValue)
                {
                    labelModified.Text = Properties.Resources.ErrorUnknown;
                }
                else
                {
                    labelModified.Text = dateModified.ToShortDateString();
                }

                // When there is no preview image, isManager picks the placeholder: previewmissing
                // when true, previewmissingNoClick when false.
                if (previewImage != null)
                {
                    this.pictureBoxPreview.Image = previewImage;
                }
                else if (isManager)
                {
                    this.pictureBoxPreview.Image = Properties.Resources.previewmissing;
                }
                else
                {
                    this.pictureBoxPreview.Image = Properties.Resources.previewmissingNoClick;
                }

                return true;
            }
            else
            {
                labelDescription.Text = string.Empty;
                labelNumHoles.Text = string.Empty;
                labelNumCostean.Text = string.Empty;
                labelNumSections.Text = string.Empty;
                labelProjection.Text = string.Empty;
                labelDescription.Text = string.Empty;
                labelCreated.Text = string.Empty;
                labelModified.Text = string.Empty;
                pictureBoxPreview.Image = null;
                
                return false;
            }
        }

        /// <summary>
        /// Alerts the user and returns false at the first table file that cannot be found. Entries
        /// from Tables() with an empty path are skipped, but assay and surface tables, and each
        /// single table that is set, must have a path that exists. The first loop's message names
        /// the file; the others name the table.
        /// </summary>
        protected bool CheckDrillholeTables()
        {
            string tableFile;

            foreach (DrillholeTable table in (_drillholeProject as MapInfoDrillholeProject).Tables())
            {
                tableFile = table.Path;
                if (tableFile != null && tableFile != string.Empty)
                {
                    if (!File.Exists(tableFile))
                    {
                        this.AlertUser(string.Format(Properties.Resources.ErrorMissingFile_0, tableFile), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            foreach (DrillholeTable table in (_drillholeProject as MapInfoDrillholeProject).AssayTables)
            {
                tableFile = table.Path;
                if (tableFile == null || tableFile == string.Empty || !File.Exists(tableFile))
                {
                    this.AlertUser(string.Format(Properties.Resources.ErrorMissingTable_0, table.Name), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            foreach (DrillholeTable table in (_drillholeProject as MapInfoDrillholeProject).SurfaceTables)
            {
                tableFile = table.Path;
                if (tableFile == null || tableFile == string.Empty || !File.Exists(tableFile))
                {
                    this.AlertUser(string.Format(Properties.Resources.ErrorMissingTable_0, table.Name), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            // The costean, drillhole and topography tables are optional: each one is checked only
            // when the project has it.
            if ((_drillholeProject as MapInfoDrillholeProject).CosteanCollarTable != null)
            {
                tableFile = (_drillholeProject as MapInfoDrillholeProject).CosteanCollarTable.Path;
                if (tableFile == null || tableFile == string.Empty || !File.Exists(tableFile))
                {
                    this.AlertUser(string.Format(Properties.Resources.ErrorMissingTable_0, (_drillholeProject as MapInfoDrillholeProject).CosteanCollarTable.Name), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            if ((_drillholeProject as MapInfoDrillholeProject).CosteanSurveyTable != null)
            {
                tableFile = (_drillholeProject as MapInfoDrillholeProject).CosteanSurveyTable.Path;
                if (tableFile == null || tableFile == string.Empty || !File.Exists(tableFile))
                {
                    this.AlertUser(string.Format(Properties.Resources.ErrorMissingTable_0, (_drillholeProject as MapInfoDrillholeProject).CosteanSurveyTable.Name), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            if ((_drillholeProject as MapInfoDrillholeProject).DrillholeCollarTable != null)
            {
                tableFile = (_drillholeProject as MapInfoDrillholeProject).DrillholeCollarTable.Path;
                if (tableFile == null || tableFile == string.Empty || !File.Exists(tableFile))
                {
                    this.AlertUser(string.Format(Properties.Resources.ErrorMissingTable_0, (_drillholeProject as MapInfoDrillholeProject).DrillholeCollarTable.Name), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            if ((_drillholeProject as MapInfoDrillholeProject).DrillholeSurveyTable != null)
            {
                tableFile = (_drillholeProject as MapInfoDrillholeProject).DrillholeSurveyTable.Path;
                if (tableFile == null || tableFile == string.Empty || !File.Exists(tableFile))
                {
                    this.AlertUser(string.Format(Properties.Resources.ErrorMissingTable_0, (_drillholeProject as MapInfoDrillholeProject).DrillholeSurveyTable.Name), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            if ((_drillholeProject as MapInfoDrillholeProject).TopographyTable != null)
            {
                tableFile = (_drillholeProject as MapInfoDrillholeProject).TopographyTable.Path;
                if (tableFile == null || tableFile == string.Empty || !File.Exists(tableFile))
                {
                    this.AlertUser(string.Format(Properties.Resources.ErrorMissingTable_0, (_drillholeProject as MapInfoDrillholeProject).TopographyTable.Name), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one entry per pair for the alert messages, each entry starting with a newline.
        /// For example, a pair of DrillholeCollar and collar.tab gives a newline followed by
        /// "DrillholeCollar, [collar.tab]"; an empty list gives an empty string.
        /// </summary>
        protected string ConvertKeyValuePairListToString(List<KeyValuePair<string, string>> list)
        {
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<string, string> kvp in list)
            {
                builder.Append('\n');
                builder.Append(kvp.Key);
                builder.Append(", [");
                builder.Append(kvp.Value);
                builder.Append("]");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Overload for callers that do not need the project path.
        /// </summary>
        protected bool CheckDrillholeProject(string project, bool isModify)
        {
            string path;
            return CheckDrillholeProject(project, isModify, out path);
        }

        /// <summary>
        /// Packs the MapInfo table at the given path. A table already open at that path is packed
        /// under its current alias and left open; otherwise it is opened for the pack and closed
        /// again afterwards. Always returns true.
        /// </summary>
        private bool PackTable(string strPathTable)
        {
            bool isRut = true;

            string strTableAlias;
            bool bTableInWarehouse;
            if (_mapInfo.GetTablePathOpen(strPathTable))
            {
                strTableAlias = _mapInfo.GetTablePathName(strPathTable);
                bTableInWarehouse = false;
            }
            else
            {
                strTableAlias = _mapInfo.OpenTable(strPathTable);
                bTableInWarehouse = true;
            }
            _mapInfo.PackTable(strTableAlias);
            if (bTableInWarehouse)
            {
                _mapInfo.CloseTable(strTableAlias);
            }
            return isRut;
        }

        /// <summary>
        /// Runs CheckProjectIntegrity and, when it fails, handles the first matching case in this
        /// order. A missing directory offers deletion; an unmappable collar or surface table is an
        /// error; tables that need packing are packed if the user clicks OK; otherwise missing
        /// sections, section files and related files are reported. Returns true when the integrity
        /// check passes, or when the problem was accepted or repaired.
        /// </summary>
        protected bool CheckDrillholeProject(string project, bool isModify, out string path)
        {
            bool retVal = true;

            List<KeyValuePair<string, string>> missingSections;
            List<KeyValuePair<string, string>> missingSectionsFile;
            List<KeyValuePair<string, string>> missingRelFile;
            bool isCollarMappable = true;
            bool isSurfaceMappable = true;
            bool isNonMappable = false;
            bool isNonIndex = false;
            string strDHCollarTable;
            string strDHSurveyTable;

            if (!_drillholeProjectManager.CheckProjectIntegrity(project, out path, out missingSections, out missingSectionsFile, out missingRelFile, out isCollarMappable, out isSurfaceMappable, out isNonMappable, out isNonIndex, out strDHCollarTable, out strDHSurveyTable))
            {
                // Ask if the project should be deleted because its directory is no longer
                // available.
                if (!System.IO.Directory.Exists(path))
                {
                    if (this.AlertUser(string.Format(Properties.Resources.ErrorProjectMissingDirectory_0, path), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        DeleteProject(project);
                    }
                    // The result is false whether or not the user chose to delete the project.
                    retVal = false;
                }

                else if (!isCollarMappable || !isSurfaceMappable)
                {
                    this.AlertUser(Properties.Resources.ErrorProjectCollarTableNotMappable, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    retVal = false;
                }

                else if (isNonMappable || isNonIndex)
                {
                    // Cancel aborts. OK packs the collar table when isNonMappable is set and the
                    // survey table when isNonIndex is set, and the result stays true.
                    if (this.AlertUser(Properties.Resources.ErrorCollarTableNeedPacking, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        retVal = false;
                    }
                    else
                    {
                        if (isNonMappable)
                        {
                            PackTable(strDHCollarTable);
                        }
                        if (isNonIndex)
                        {
                            PackTable(strDHSurveyTable);
                        }
                    }
                }
                else
                {
                    // Missing sections and missing section files are only reported; they never
                    // make the result false.
                    if (missingSections.Count > 0)
                    {
                        this.AlertUser(string.Format(Properties.Resources.ErrorProjectMissingSections_0, ConvertKeyValuePairListToString(missingSections)), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (missingSectionsFile.Count > 0)
                    {
                        this.AlertUser(string.Format(Properties.Resources.ErrorProjectMissingSectionFiles_0, ConvertKeyValuePairListToString(missingSectionsFile)), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (missingRelFile.Count > 0)
                    {
                        this.AlertUser(string.Format(Properties.Resources.ErrorProjectMissingFiles_0, ConvertKeyValuePairListToString(missingRelFile)), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Missing related files block opening. When isModify is true, the project
                        // stays usable unless the missing file is the collar.
                        if (!isModify)
                        {
                            retVal = false;
                        }
                    }
                    // If it happens to be the collar that is missing, alert the user.
                    if (isModify)
                    {
                        foreach (KeyValuePair<string, string> kvp in missingRelFile)
                        {
                            // When modifying, only the DrillholeCollar key is fatal: the user may
                            // delete the project, and the result is false either way.
                            if (kvp.Key == "DrillholeCollar")
                            {
                                if (this.AlertUser(Properties.Resources.ErrorProjectMissingCollar, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                {
                                    DeleteProject(project);
                                }
                                retVal = false;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets the manager's table conflict list for the project and asks the user to close those
        /// tables. No returns false and closes nothing; Yes closes each table with the extra flag
        /// set to true. A null or empty list returns true without asking.
        /// </summary>
        protected bool CheckAndCloseConflictTables(string projectName)
        {
            bool retVal = true;
            List<string> TableConflicts = (_drillholeProjectManager as MapInfoDrillholeProjectManager).GetProjectTableConflictList(projectName);
            if (TableConflicts != null && TableConflicts.Count > 0)
            {
                string sQuestion = string.Format(Properties.Resources.CloseTableQuestion_0, string.Join(Environment.NewLine, TableConflicts.ToArray()));
                if (this.AlertUser(sQuestion, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    retVal = false;
                }
                else
                {
                    foreach (string tableName in TableConflicts)
                    {
                        _mapInfo.CloseTable(tableName, true);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Runs StructureValidationEngine. When validation fails, the user sees the message: OK
        /// returns true, so work continues on a project that failed validation, while Cancel
        /// returns false.
        /// </summary>
        public bool ValidateProjectStructure(Galrono.MIConnection mapInfo, MapInfoDrillholeProject project)
        {
            // Validate the structure if desirable
            string msg;
            if (!StructureValidationEngine.Validate(mapInfo, project, out msg))
            {
                if (AlertUser(string.Format(Properties.Resources.ErrorProjectInvalid_0, msg), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    //continue to import even when validation failed
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Does nothing for a null or empty name. Otherwise it deletes through the manager, calls
        /// MapBasicCloseProject, refreshes with LoadProjects, saves and closes xs_projects and
        /// xs_mngr if they are open, and then calls ProjectsTable and SectionsTable on the same
        /// connection.
        /// </summary>
        protected void DeleteProject(string project)
        {
            if (!string.IsNullOrEmpty(project))
            {
                MapInfoConnection _miConnection = null;
                if (_dataStore != null)
                {
                    // Only a MapInfoConnection gets the close and table steps; for any other
                    // connection _miConnection stays null and those steps are skipped.
                    _miConnection = this._dataStore.Connection as MapInfoConnection;
                }

                _drillholeProjectManager.DeleteProject(project);

                if (_miConnection != null)
                {
                    MapInfoDrillholeProjectManager.MapBasicCloseProject(_miConnection);
                }

                LoadProjects();

                // Each table is saved before it is closed, so pending edits are written rather
                // than left in the open table.
                if (this._mapInfo.GetTableOpen("xs_projects"))
                {
                    this._mapInfo.SaveTable("xs_projects");
                    this._mapInfo.CloseTable("xs_projects");
                }
                if (this._mapInfo.GetTableOpen("xs_mngr"))
                {
                    this._mapInfo.SaveTable("xs_mngr");
                    this._mapInfo.CloseTable("xs_mngr");
                }

                if (_miConnection != null)
                {
                    //Reopen the project and sections table if the project was deleted
                    MapInfoDrillholeProjectManager.ProjectsTable(_miConnection);
                    MapInfoDrillholeSectionManager.SectionsTable(_miConnection);
                }
            }
        }

        /// <summary>
        /// Opens the project's map layers and its open section windows. The layer list comes from
        /// _drillholeProject, while the sections come from the drillholeProject argument.
        /// </summary>
        protected void DisplayProject(DrillholeProject drillholeProject)
        {
            //open the project collar, polygon and background images
            List<string> tablesToOpen = new List<string>();
            if (_drillholeProject.DrillholeCollarTable != null)
            {
                tablesToOpen.Add(_drillholeProject.DrillholeCollarTable.Name);
            }
            if (_drillholeProject.CosteanCollarTable != null)
            {
                tablesToOpen.Add(_drillholeProject.CosteanCollarTable.Name);
            }
            if (_drillholeProject.PolygonTable != null)
            {
                tablesToOpen.Add(_drillholeProject.PolygonTable.Name);
            }
            if (_drillholeProject.TopographyTable != null)
            {
                tablesToOpen.Add(_drillholeProject.TopographyTable.Name);
            }
            if (tablesToOpen.Count > 0)
            {
                // The first table in the list decides whether a map window exists. A result of 0
                // means none, so a new mapper is made from all the tables, zoomed to the full
                // extent, and the section line table is added to the front window.
                int winId = this._mapInfo.GetTableMapperID(tablesToOpen[0]);
                if (winId == 0)
                {
                    // display tables
                    bool bReturn = this._mapInfo.NewMapper(tablesToOpen.ToArray());
                    if (bReturn)
                    {
                        // zoom entire
                        this._mapInfo.DoRaw("Set Map Window FrontWindow() Zoom Entire");

                        // add section line table
                        string sectionLineTable = (this._drillholeProject as MapInfoDrillholeProject).GetSectionLineTable();
                        if (!string.IsNullOrEmpty(sectionLineTable))
                        {
                            winId = this._mapInfo.GetFrontWindowID();
                            this._mapInfo.AddLayerToMapper(sectionLineTable, winId);
                        }
                    }
                }
                else
                {
                    // add section line table
                    string sectionLineTable = (this._drillholeProject as MapInfoDrillholeProject).GetSectionLineTable();
                    // In an existing window, the section line table is added only when it is not
                    // already in that window, so repeated calls do not add it twice.
                    if (!string.IsNullOrEmpty(sectionLineTable) && !this._mapInfo.IsTableInWindowID(sectionLineTable, winId))
                    {
                        this._mapInfo.AddLayerToMapper(sectionLineTable, winId);
                    }
                }
            }

            //open section windows
            foreach (DrillholeSection drillholeSection in drillholeProject.SectionManager)
            {
                // Only sections flagged Open get a window.
                if (drillholeSection.Open)
                {
                    (drillholeSection as MapInfoDrillholeSection).OpenSectionWindow(true);
                }
            }
        }

        
        /// <summary>
        /// Regenerates the preview for a non-empty name. It disposes the current image, clears the
        /// stored preview by passing null to SetProjectPreviewImage, then calls UpdatePreview with
        /// autoCreatePreview and isManager both true.
        /// </summary>
        protected void UpdatePreviewPicture(string projectName)
        {
            if (!string.IsNullOrEmpty(projectName))
            {
                if (this.pictureBoxPreview.Image != null)
                {
                    Image image = this.pictureBoxPreview.Image;
                    // The PictureBox is cleared before Dispose, so it never holds a disposed
                    // image.
                    this.pictureBoxPreview.Image = null;
                    image.Dispose();
                    image = null;
                }
                _drillholeProjectManager.SetProjectPreviewImage(projectName, null);
                this.UpdatePreview(projectName, true, true);
            }
        }

        /// <summary>
        /// Checks that each table file listed for the project in xs_projects can be opened. A file
        /// that exists and is not already open is opened and then closed again; an empty alias
        /// triggers an alert and returns false. Returns true when xs_projects is not open, no row
        /// matches, or every file opens.
        /// </summary>
        protected bool CheckProjectTableFieldType(string projectName)
        {
            string tableName = "xs_projects";
            if (_mapInfo.GetTableOpen(tableName))
            {
                DataTable dt = _mapInfo.CreateDataTableBasedOnTable(tableName);
                _mapInfo.GetTable(tableName, dt, null);
                foreach (DataRow dr in dt.Rows)
                {
                    if ((dr["Project_Name"] as string) == projectName)
                    {
                        string filename = dr["Table_Name"] as string;
                        if (filename != null && System.IO.File.Exists(filename) && !_mapInfo.GetTablePathOpen(filename))
                        {
                            string tablealias = _mapInfo.OpenTable(filename);
                            if (tablealias == null || tablealias == String.Empty)
                            {
                                this.AlertUser(string.Format(Properties.Resources.ErrorProjectCantOpenTable_0, filename), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                            else
                            {
                                _mapInfo.CloseTable(tablealias);
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        #region -- INITIALIZATION FORM --
        /// <summary>
        /// Disposes the designer components, then lets the base form release the rest.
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
        /// Designer-generated layout: creates the summary controls, places them in groupBox1, and
        /// applies localized text and positions from the form's resources.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDrillholeBase));
			this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
			this.labelModified = new System.Windows.Forms.TextBox();
			this.labelCreated = new System.Windows.Forms.TextBox();
			this.labelNumCostean = new System.Windows.Forms.TextBox();
			this.labelNumSections = new System.Windows.Forms.TextBox();
			this.labelNumHoles = new System.Windows.Forms.TextBox();
			this.labelProjection = new System.Windows.Forms.TextBox();
			this.labelDescription = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelDirectory = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.labelMsg = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			// 
			// pictureBoxPreview
			// 
			resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
			this.pictureBoxPreview.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.pictureBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.TabStop = false;
			this._toolTip.SetToolTip(this.pictureBoxPreview, resources.GetString("pictureBoxPreview.ToolTip"));
			// 
			// labelModified
			// 
			this.labelModified.BackColor = System.Drawing.SystemColors.Control;
			this.labelModified.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.labelModified, "labelModified");
			this.labelModified.Name = "labelModified";
			this.labelModified.ReadOnly = true;
			this.labelModified.TabStop = false;
			// 
			// labelCreated
			// 
			this.labelCreated.BackColor = System.Drawing.SystemColors.Control;
			this.labelCreated.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.labelCreated, "labelCreated");
			this.labelCreated.Name = "labelCreated";
			this.labelCreated.ReadOnly = true;
			this.labelCreated.TabStop = false;
			// 
			// labelNumCostean
			// 
			this.labelNumCostean.BackColor = System.Drawing.SystemColors.Control;
			this.labelNumCostean.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.labelNumCostean, "labelNumCostean");
			this.labelNumCostean.Name = "labelNumCostean";
			this.labelNumCostean.ReadOnly = true;
			this.labelNumCostean.TabStop = false;
			// 
			// labelNumSections
			// 
			this.labelNumSections.BackColor = System.Drawing.SystemColors.Control;
			this.labelNumSections.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.labelNumSections, "labelNumSections");
			this.labelNumSections.Name = "labelNumSections";
			this.labelNumSections.ReadOnly = true;
			this.labelNumSections.TabStop = false;
			// 
			// labelNumHoles
			// 
			this.labelNumHoles.BackColor = System.Drawing.SystemColors.Control;
			this.labelNumHoles.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.labelNumHoles, "labelNumHoles");
			this.labelNumHoles.Name = "labelNumHoles";
			this.labelNumHoles.ReadOnly = true;
			this.labelNumHoles.TabStop = false;
			// 
			// labelProjection
			// 
			resources.ApplyResources(this.labelProjection, "labelProjection");
			this.labelProjection.BackColor = System.Drawing.SystemColors.Control;
			this.labelProjection.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.labelProjection.Name = "labelProjection";
			this.labelProjection.ReadOnly = true;
			this.labelProjection.TabStop = false;
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.BackColor = System.Drawing.SystemColors.Control;
			this.labelDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.ReadOnly = true;
			this.labelDescription.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Name = "label2";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Name = "label4";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Name = "label6";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Name = "label3";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Name = "label7";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Name = "label5";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.Name = "label8";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.labelDirectory);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.labelDescription);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.labelNumSections);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.labelModified);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.labelNumCostean);
			this.groupBox1.Controls.Add(this.pictureBoxPreview);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.labelProjection);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.labelCreated);
			this.groupBox1.Controls.Add(this.labelNumHoles);
			this.groupBox1.Controls.Add(this.label9);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// labelDirectory
			// 
			resources.ApplyResources(this.labelDirectory, "labelDirectory");
			this.labelDirectory.BackColor = System.Drawing.SystemColors.Control;
			this.labelDirectory.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.labelDirectory.Name = "labelDirectory";
			this.labelDirectory.ReadOnly = true;
			this.labelDirectory.TabStop = false;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// labelMsg
			// 
			resources.ApplyResources(this.labelMsg, "labelMsg");
			this.labelMsg.Name = "labelMsg";
			// 
			// FormDrillholeBase
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.labelMsg);
			this.Controls.Add(this.groupBox1);
			this.Name = "FormDrillholeBase";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
