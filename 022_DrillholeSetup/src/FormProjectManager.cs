/*
 * Runs a dialog in which the user picks a drillhole project from the store's project list and then
 * opens, creates, edits, validates, deletes, imports or exports it through the _mapInfo
 * connection. On load it picks a store, fills the combo box and creates an event broker. Most
 * actions follow the same order: close any other open project and conflicting tables, run the
 * base-class checks, open the project through _drillholeProjectManager, and report
 * Open/Modify/Create/Delete/Close through the broker. Editing copies the project's settings into a
 * FormProjectSetup dialog and, on OK, writes them back. Validation runs as a separate process
 * while this form is hidden, and its completion shows the form again. The inherited
 * _drillholeProject field is shared state that each action overwrites or clears.
 */
namespace DrillholeSetup
{
    using System;
    using System.Data;
    using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
    using System.Text;
    using System.Xml.Linq;

    using Galrono;
    using Galrono.Drillholes.Core;
	using Galrono.Drillholes.Desurvey;
	using Galrono.IO;
	using Galrono.IO.Drillholes;
	using Galrono.IO.MapInfoProvider;
	using Galrono.Windows;
	using Galrono.Windows.Forms;

	/// <summary>
	/// Members used here but not declared here, such as _mapInfo, _drillholeProjectManager,
	/// _drillholeProject, _dataStore, labelDirectory, _warningProvider, UpdatePreview,
	/// CheckDrillholeProject and CheckAndCloseConflictTables, come from FormDrillholeBase.
	/// </summary>
	public class FormProjectManager : DrillholeSetup.FormDrillholeBase
	{
        /// <summary>
        /// Callers read this after Load to learn whether a store was picked. It stays true unless
        /// PickStore fails, so it also reads true before Load runs and after the FormatException
        /// path.
        /// </summary>
        public bool LoadedSuccessfully
        {
            get { return _loadedSuccessfully; }
        }

        /// <summary>
        /// Starts true. Only the failed PickStore branch in FormProjectManager_Load sets it to
        /// false.
        /// </summary>
        private bool _loadedSuccessfully = true;
        /// <summary>
        /// Set by the pre-1.3 import menu item and cleared by the Activated handler. The project
        /// list is therefore reloaded once, when the form regains focus after the external command.
        /// </summary>
        private bool _importPreVersion13 = false;

        /// <summary>
        /// Holds the name most recently passed to the import utility by BeginImportProject, so a
        /// non-forced import of the same name runs only once. It starts empty, and
        /// buttonRefreshCache_Click does not update it.
        /// </summary>
        private string _lastImportedProject = String.Empty;
        /// <summary>
        /// Null until the end of Load and again after FormClosing. While it is null,
        /// RaiseProjectChangedEvent does nothing, so events raised in those windows are dropped.
        /// </summary>
        private Galrono.Drillholes.Core.DrillholeEventBroker _drillholeEventBroker;

		#region Windows Form Designer generated code
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxProjects;
		private System.Windows.Forms.GroupBox groupBox2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private BrandedTitleBar brandedTitleBar1;
        private Button buttonValidate;
        private Button buttonRefreshCache;
        private SplitButton splitButtonImportExport;
        private ContextMenuStrip contextMenuStripImportExport;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem importPre13ProjectToolStripMenuItem;
        #endregion

        /// <summary>
        /// The connection is assigned to the inherited _mapInfo field before base.ConnectMapInfo is
        /// called, and after the designer controls exist.
        /// </summary>
        public FormProjectManager()
		{
			// Required for Win Form Designer support
			this.InitializeComponent();

            _mapInfo = new MIConnection();
			base.ConnectMapInfo(true);
		}

        /// <summary>
        /// Order matters here: a store must be chosen before projects can be listed, the list is
        /// loaded before the xs_mngr column check, and the broker is created last. Any failure
        /// before ConnectToEventBroker leaves the broker null.
        /// </summary>
        private void FormProjectManager_Load(object sender, EventArgs e)
	    {
	        try
	        {
	            // If no store is picked, the flag tells the caller that loading failed and the
	            // application is told to exit. The return keeps the rest of Load from running
	            // against a missing store.
	            if (!PickStore())
	            {
	                _loadedSuccessfully = false;
	                Application.Exit();
	                return;
	            }

	            this.LoadProjects();

                // Runs after LoadProjects on every successful load, before any project can be
                // opened from this form.
                CheckAndModifyXSMngrProjectNameColumnLength();

	            this.ConnectToEventBroker();
	        }
	        catch(FormatException)
	        {
	            MessageBox.Show(DrillholeSetup.Properties.Resources.xs_projectMissing, "Error", 
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
	            this.Close();
	            Application.Exit();
            }
	    }

        /// <summary>
        /// Rebuilds the list from the manager and tries to reselect the last used project. If that
        /// name is not in the list, SelectedItem stays null and the first entry is chosen. An empty
        /// list leaves nothing selected. Each selection change fires
        /// comboBoxProjects_SelectedIndexChanged, which refreshes the preview.
        /// </summary>
        protected override void LoadProjects()
        {
            // Items are cleared first, so names removed from the store disappear and duplicates
            // are not added on reload.
            this.comboBoxProjects.Items.Clear();
            this.comboBoxProjects.Items.AddRange(_drillholeProjectManager.ProjectNames);
            this.comboBoxProjects.SelectedItem = _drillholeProjectManager.LastUsedProject;
            if (this.comboBoxProjects.SelectedItem == null && this.comboBoxProjects.Items.Count > 0)
            {
                this.comboBoxProjects.SelectedIndex = 0;
            }
        }

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
        /// <summary>
        /// Opens the help file reported by the connection at a fixed topic id. It is wired to the
        /// branded title bar's HelpClick event.
        /// </summary>
        private void helpBtn_Click(object sender, EventArgs e)
        {
            string path = _mapInfo.HelpPath();
            Help.ShowHelp(this, path, HelpNavigator.TopicId, "601024");
        }

		/// <summary>
		/// Refreshes the preview for the newly selected name, then checks the directory label. Edit
		/// and Validate are disabled and a warning icon is set only when the label names an
		/// existing directory that cannot be written to. An empty label or a missing directory
		/// leaves both buttons enabled. A null selection, as after SelectedIndex = -1, changes
		/// nothing.
		/// </summary>
		private void comboBoxProjects_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			object selectedItem = this.comboBoxProjects.SelectedItem;
			if(selectedItem != null) 
			{
				string newProjectName = selectedItem.ToString();
				UpdatePreview(newProjectName, false, true);

				if (!String.IsNullOrEmpty(this.labelDirectory.Text) && System.IO.Directory.Exists(this.labelDirectory.Text) && !GalronoDirectoryUtility.CanWriteTo(this.labelDirectory.Text))
				{
					this.buttonEdit.Enabled = false;
					this.buttonValidate.Enabled = false;
					this._warningProvider.SetError(this.comboBoxProjects, DrillholeSetup.Properties.Resources.NoModifyPlease);
				}
				else
				{
					this.buttonEdit.Enabled = true;
					this.buttonValidate.Enabled = true;
					// An empty string clears the warning icon left by an earlier unwritable
					// selection.
					this._warningProvider.SetError(this.comboBoxProjects, String.Empty);
				}
			}
		}

		/// <summary>
		/// Edits the selected project. It closes any other open project and conflicting tables,
		/// opens the project, shows the setup dialog, and on OK saves, starts validation and
		/// refreshes the preview and project tables. Every early return leaves the project unsaved.
		/// okButton_Click also calls this handler for projects whose setup file needs an upgrade.
		/// </summary>
		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
            if (this.comboBoxProjects.SelectedItem != null)
            {
                string newProject = this.comboBoxProjects.SelectedItem.ToString();
                string currentlyOpenProject = _mapInfo.GetDrillholeProject();
                string labelDirectoryPath = this.labelDirectory.Text;

                // A different open project is closed first. Editing the project that is already
                // open keeps it open. Cancelling the close prompt abandons the edit.
                if (!String.IsNullOrEmpty(currentlyOpenProject) && currentlyOpenProject != newProject)
                {
                    if (!CheckAndCloseOpenProject(currentlyOpenProject))
                    {
                        return;
                    }
                }

                if (!CheckAndCloseConflictTables(newProject))
                {
                    return;
                }

                // An unwritable project directory only produces a warning here. The edit still
                // goes ahead, although the later save may fail.
                if (!String.IsNullOrEmpty(labelDirectoryPath) && System.IO.Directory.Exists(labelDirectoryPath) && !GalronoDirectoryUtility.CanWriteTo(labelDirectoryPath))
                {
                    this.AlertUser(DrillholeSetup.Properties.Resources.WarningProjectPathNotWritable, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // The base check runs under the wait cursor; the finally block restores the
                    // cursor on this return as well.
                    if (!CheckDrillholeProject(newProject, true))
                        return;


                    #region if has edivatble drillhole project tables, close and reopen them in `none` mode
                    if (!CheckProjectTableFieldType(newProject))
                    {
                        return;
                    }
                    #endregion

                    // Replaces the shared _drillholeProject. A null result means the manager could
                    // not find the project.
                    _drillholeProject = _drillholeProjectManager.OpenProject(newProject);
                    if (_drillholeProject == null)
                    {
                        this.AlertUser(DrillholeSetup.Properties.Resources.ErrorProjectMissing);
                        return;
                    }
                    else
                    {
                        // Open is raised before the dialog is shown, so listeners see it even if
                        // the user then cancels. Modify is raised only when the dialog returns OK.
                        RaiseProjectChangedEvent(DrillholeProjectOperation.Open, newProject);

                        if (EditProject(ref _drillholeProject, false))
                        {
                            RaiseProjectChangedEvent(DrillholeProjectOperation.Modify, newProject);

                            // If the table check fails, the edited settings are neither saved nor
                            // validated, even though Modify has already been raised.
                            if (!CheckDrillholeTables()) return;
                            _drillholeProjectManager.SaveProject(_drillholeProject);
                            // Starts validation after the save. If a process starts, this form is
                            // hidden until OnValidationCompleted.
                            BeginValidateProject(_drillholeProject);

                            UpdatePreview(newProject, true, true);

                            // The xs_projects and xs_mngr tables are saved and closed only if
                            // open. DrillholeProjectTable and DrillholeSectionManagerTable are
                            // then called on the project, which is treated as a
                            // MapInfoDrillholeProject.
                            if (base._mapInfo.GetTableOpen("xs_projects"))
                            {
                                base._mapInfo.SaveTable("xs_projects");
                                base._mapInfo.CloseTable("xs_projects");
                            }
                            if (base._mapInfo.GetTableOpen("xs_mngr"))
                            {
                                base._mapInfo.SaveTable("xs_mngr");
                                base._mapInfo.CloseTable("xs_mngr");
                            }

                            MapInfoDrillholeProject dh_pr = (_drillholeProject as MapInfoDrillholeProject);
                            dh_pr.DrillholeProjectTable();
                            dh_pr.DrillholeSectionManagerTable();
                        }
                    }
                }
                finally
                {
                    // Runs on every exit from the try, including the early returns, so the wait
                    // cursor never sticks.
                    this.Cursor = Cursors.Default;
                }
			}
			else
			{
				this.AlertUser(DrillholeSetup.Properties.Resources.ErrorSelectProject);
			}
		}

        /// <summary>
        /// Validates the selected project with the same close-and-check steps as Edit. There is no
        /// dialog, no save and no project-changed event, only the table check and the external
        /// validation run.
        /// </summary>
        private void buttonValidate_Click(object sender, EventArgs e)
        {
            if (this.comboBoxProjects.SelectedItem != null)
            {
                string newProject = this.comboBoxProjects.SelectedItem.ToString();
                string currentlyOpenProject = _mapInfo.GetDrillholeProject();
                string labelDirectoryPath = this.labelDirectory.Text;

                if (!String.IsNullOrEmpty(currentlyOpenProject) && currentlyOpenProject != newProject)
                {
                    if (!CheckAndCloseOpenProject(currentlyOpenProject))
                    {
                        return;
                    }
                }

                if (!CheckAndCloseConflictTables(newProject))
                {
                    return;
                }

                if (!String.IsNullOrEmpty(labelDirectoryPath) && System.IO.Directory.Exists(labelDirectoryPath) && !GalronoDirectoryUtility.CanWriteTo(labelDirectoryPath))
                {
                    this.AlertUser(DrillholeSetup.Properties.Resources.WarningProjectPathNotWritable, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (!CheckDrillholeProject(newProject, true))
                        return;


                    #region if has edivatble drillhole project tables, close and reopen them in `none` mode
                    if (!CheckProjectTableFieldType(newProject))
                    {
                        return;
                    }
                    #endregion

                    _drillholeProject = _drillholeProjectManager.OpenProject(newProject);
                    if (_drillholeProject == null)
                    {
                        this.AlertUser(DrillholeSetup.Properties.Resources.ErrorProjectMissing);
                        return;
                    }
                    else
                    {
                        if (!CheckDrillholeTables()) return;
                        BeginValidateProject(_drillholeProject);
                    }
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                this.AlertUser(DrillholeSetup.Properties.Resources.ErrorSelectProject);
            }
        }

		/// <summary>
		/// Creates a project. Any open project is closed first, even one with the same name, since
		/// the new name is not known yet. Create is raised only if the wizard returned a project
		/// with a non-empty name.
		/// </summary>
		private void buttonNew_Click(object sender, System.EventArgs e)
		{
            string currentlyOpenProject = _mapInfo.GetDrillholeProject();
            if (!String.IsNullOrEmpty(currentlyOpenProject))
            {
                if (!CheckAndCloseOpenProject(currentlyOpenProject))
                {
                    return;
                }
            }

            DrillholeProject project = null;
            // Passing null makes EditProject run the setup dialog in wizard mode and create the
            // project object only when the user presses OK.
            NewProject(ref project);
            if (project != null)
            {
                if (!String.IsNullOrEmpty(project.Name))
                {
                    RaiseProjectChangedEvent(DrillholeProjectOperation.Create, project.Name);
                }
            }
        }

		/// <summary>
		/// On OK the project is saved, validation is started and it becomes the last used project.
		/// LoadProjects then selects it in the list, and the preview is refreshed. On Cancel the
		/// ref argument stays null and nothing is saved.
		/// </summary>
		private void NewProject(ref DrillholeProject project)
        {
            if (EditProject(ref project, true))
            {
                _drillholeProject = project;
                _drillholeProjectManager.SaveProject(_drillholeProject);
                // Validation is started after the save. It runs as a separate process while this
                // dialog is hidden.
                BeginValidateProject(project);
                _drillholeProjectManager.LastUsedProject = _drillholeProject.Name;
                // Because LastUsedProject was just set, LoadProjects selects the new name.
                // Example: creating "North" makes "North" the selected item, whatever was selected
                // before.
                this.LoadProjects();
                UpdatePreview(_drillholeProject.Name, true, true);
            }
        }

		/// <summary>
		/// Deletes the selected project after an OK/Cancel confirmation. The Delete event is raised
		/// before DeleteProject runs, so listeners are told even if the deletion then fails.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
            if (this.comboBoxProjects.SelectedItem != null)
			{
				string projectName = this.comboBoxProjects.SelectedItem.ToString();
				if (DialogResult.OK == this.AlertUser(String.Format(DrillholeSetup.Properties.Resources.AskConfirmDelete_0, projectName), MessageBoxButtons.OKCancel, MessageBoxIcon.Stop))
				{
                    if (!String.IsNullOrEmpty(projectName))
                    {
                        RaiseProjectChangedEvent(DrillholeProjectOperation.Delete, projectName);
                    }

                    this.DeleteProject(projectName);
                }
			}	
			else
			{
				this.AlertUser(DrillholeSetup.Properties.Resources.ErrorSelectProject);
			}
		}

        /// <summary>
        /// Runs the external import utility for a project. Without forceImport, a project whose
        /// name equals _lastImportedProject is skipped and reported as success. Example: opening
        /// "A", then opening "A" again without force, returns true the second time without
        /// importing. It returns false only when ValidateProjectStructure fails; the name is
        /// recorded only after the utility is started.
        /// </summary>
        private bool BeginImportProject(DrillholeProject project, bool alreadyValidated, bool forceImport)
        {
            if (!forceImport && _lastImportedProject == project.Name)
                return true;

            // The cast assumes a MapInfoDrillholeProject. A failed structure check stops the
            // import and the caller's open.
            if (!ValidateProjectStructure(_mapInfo, (MapInfoDrillholeProject)project))
                return false;

            ImportEngine.RunImportProjectUtility(project.Name, forceImport, alreadyValidated, true, null);

            _lastImportedProject = project.Name;
            return true;
        }

        /// <summary>
        /// Starts project validation as a separate process and registers OnValidationCompleted for
        /// its end. When a process is returned, this form is disabled and hidden so the user cannot
        /// act on the project meanwhile. The result is always true, whether or not a process
        /// started.
        /// </summary>
        private bool BeginValidateProject(DrillholeProject project)
        {
            System.Diagnostics.Process process;
            process = ImportEngine.RunProjectValidation(project.Name, new EventHandler(this.OnValidationCompleted));
			if (process != null)
			{
				this.Enabled = false;
                this.Hide();
			}
            return true;
        }

        /// <summary>
        /// May be called from a thread other than the UI thread; in that case it re-invokes itself
        /// on the form's thread before touching controls. On the UI thread it re-enables and shows
        /// the form that BeginValidateProject hid.
        /// </summary>
        private void OnValidationCompleted(object item, EventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(this.OnValidationCompleted), new object[] { item, eventArgs });
            }
            else
            {
                System.Diagnostics.Process process;
                // The sender is expected to be the validation Process.
                process = (item as System.Diagnostics.Process);
                int exitCode = process.ExitCode;
                this.Enabled = true;
                this.Show();
            }
        }

        /// <summary>
        /// Shows FormProjectSetup for a project and returns true only when the user presses OK. A
        /// null project means wizard mode, and the project is created only after OK. Otherwise the
        /// dialog is filled from the project's tables, field mappings and section options. On OK
        /// every table choice is written back, or cleared when left blank. newProject decides how a
        /// changed project path is applied.
        /// </summary>
        private bool EditProject(ref DrillholeProject project, bool newProject)
        {
            FormProjectSetup dlgProjectSetup = new FormProjectSetup(_drillholeProjectManager);
			bool edited = false;

            // In wizard mode the dialog receives all existing names. When editing, it receives
            // SubsetArray of the names and the project's own name.
            if (project == null)
            {
                dlgProjectSetup.WizardMode = true;
                dlgProjectSetup.ExistingProjects = _drillholeProjectManager.ProjectNames;
            }
            else
            {
                dlgProjectSetup.ProjectName = project.Name;
                dlgProjectSetup.ProjectDescription = project.Description;
                // The project is used as a MapInfoDrillholeProject, and its section manager as a
                // MapInfoDrillholeSectionManager.
                dlgProjectSetup.ProjectPath = (project as MapInfoDrillholeProject).ProjectPath;
                dlgProjectSetup.ProjectValidate = (project as MapInfoDrillholeProject).Validate;
                dlgProjectSetup.ManageNewSections = ((MapInfoDrillholeSectionManager)project.SectionManager).AddNewSectionsAutomatically;
                dlgProjectSetup.ManageSectionsInSubDirectories = ((MapInfoDrillholeSectionManager)project.SectionManager).AddNewSectionsInSubDirectory;

                dlgProjectSetup.ExistingProjects = FormProjectSetup.SubsetArray(_drillholeProjectManager.ProjectNames, new string[] { project.Name });
                dlgProjectSetup.DepthUnits = project.DepthUnits;
                dlgProjectSetup.DownDipIsNegative = project.IsNegativeDipDown;

                // Drillhole Collar
                if (project.DrillholeCollarTable != null)
                {
                    dlgProjectSetup.DrillholeCollarTable = project.DrillholeCollarTable.Name;
					dlgProjectSetup.DrillholeCollarHoleIDField = project[DrillholeCollarFields.HoleID];
					dlgProjectSetup.DrillholeCollarEastingField = project[DrillholeCollarFields.X];
					dlgProjectSetup.DrillholeCollarNorthingField = project[DrillholeCollarFields.Y];
					dlgProjectSetup.DrillholeCollarElevationField = project[DrillholeCollarFields.Z];
					dlgProjectSetup.DrillholeCollarAzimuthField = project[DrillholeCollarFields.Azimuth];
					dlgProjectSetup.DrillholeCollarDipField = project[DrillholeCollarFields.Dip];
					dlgProjectSetup.DrillholeCollarTotalDepthField = project[DrillholeCollarFields.Length];
                }

                // Drillhole Surveys
                if (project.DrillholeSurveyTable != null)
                {
                    dlgProjectSetup.DrillholeSurveyTable = project.DrillholeSurveyTable.Name;
					dlgProjectSetup.DrillholeSurveyHoleIDField = project[DrillholeSurveyFields.HoleID];
					dlgProjectSetup.DrillholeSurveyAzimuthField = project[DrillholeSurveyFields.Azimuth];
					dlgProjectSetup.DrillholeSurveyDipField = project[DrillholeSurveyFields.Dip];
					dlgProjectSetup.DrillholeSurveyDepthField = project[DrillholeSurveyFields.Depth];
                }

                // Topography
                if (project.TopographyTable != null)
                {
                    dlgProjectSetup.TopographyTable = project.TopographyTable.Name;
					dlgProjectSetup.TopographyElevationField = project[PolygonFields.Z];
                }

                // Geology
                if (project.PolygonTable != null)
                {
                    dlgProjectSetup.PolygonTable = project.PolygonTable.Name;
					dlgProjectSetup.PolygonCodeField = project[PolygonFields.ID];
                }

                // Downhole tables
                if (project.AssayTables != null && project.AssayTables.Length > 0)
                {
                    string[] downholeTableArray = new string[project.AssayTables.Length];
                    for (int i = 0; i < downholeTableArray.Length; i++)
                        downholeTableArray[i] = project.AssayTables[i].Name;

                    dlgProjectSetup.DownholeTables = downholeTableArray;
					dlgProjectSetup.DownholeHoleIDField = project[downholeTableArray[0], AssayFields.HoleID];
					dlgProjectSetup.DownholeDepthFromField = project[downholeTableArray[0], AssayFields.From];
					dlgProjectSetup.DownholeDepthToField = project[downholeTableArray[0], AssayFields.To];
                }

                // Surface Tables
                if (project.SurfaceTables != null)
                {
                    DrillholeTable[] surfaceTableArray = new DrillholeTable[project.SurfaceTables.Length];
                    for (int i = 0; i < project.SurfaceTables.Length; i++)
                        surfaceTableArray[i] = project.SurfaceTables[i];

                    dlgProjectSetup.SurfaceTables = surfaceTableArray;
                }

				//=====================================================================
                // Costean Collar
                //=====================================================================
                if (project.CosteanCollarTable != null)
                {
                    dlgProjectSetup.CosteanCollarTable = project.CosteanCollarTable.Name;
					dlgProjectSetup.CosteanCollarHoleIDField = project[ CosteanCollarFields.HoleID];
					dlgProjectSetup.CosteanCollarEastingField = project[CosteanCollarFields.X];
					dlgProjectSetup.CosteanCollarNorthingField = project[CosteanCollarFields.Y];
					dlgProjectSetup.CosteanCollarElevationField = project[CosteanCollarFields.Z];
					dlgProjectSetup.CosteanCollarBearingField = project[CosteanCollarFields.Bearing];
					dlgProjectSetup.CosteanCollarTotalLengthField = project[CosteanCollarFields.Length];
                    dlgProjectSetup.CosteanSurfaceOffset = project.CosteanZOffset;
                }

                // Costean Survey
                if (project.CosteanSurveyTable != null)
                {
                    dlgProjectSetup.CosteanSurveyTable = project.CosteanSurveyTable.Name;
					dlgProjectSetup.CosteanSurveyHoleIDField = project[CosteanSurveyFields.HoleID];
					dlgProjectSetup.CosteanSurveyOrderField = project[CosteanSurveyFields.Order];
					dlgProjectSetup.CosteanSurveyBearingField = project[CosteanSurveyFields.Bearing];
					dlgProjectSetup.CosteanSurveyDistanceField = project[CosteanSurveyFields.Length];
					dlgProjectSetup.CosteanSurveyInclinationField = project[CosteanSurveyFields.Inclination];
					dlgProjectSetup.CosteanSurveyXField = project[CosteanSurveyFields.X];
					dlgProjectSetup.CosteanSurveyYField = project[CosteanSurveyFields.Y];
					dlgProjectSetup.CosteanSurveyZField = project[CosteanSurveyFields.Z];
                    dlgProjectSetup.CosteanSurveyType = project.CosteanSurveyType;
                    dlgProjectSetup.CosteanSegmentLengthType = project.CosteanSegmentLengthType;
                }

                // Section Lines
                dlgProjectSetup.SectionLineTable = (project as MapInfoDrillholeProject).GetSectionLineTable();
            }
            
			// Everything below runs only on OK. On Cancel, project keeps whatever it held on entry
			// and false is returned.
			if (dlgProjectSetup.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
                // Wizard mode creates the project object here, named from the dialog, before any
                // tables are attached to it.
                if (project == null)
                    project = _drillholeProjectManager.NewProject(dlgProjectSetup.ProjectName);

                // Drillhole Collars
                if (dlgProjectSetup.DrillholeCollarTable != null && dlgProjectSetup.DrillholeCollarTable.Length > 0)
                {
                    project.DrillholeCollarTable = new DrillholeTable(project, dlgProjectSetup.DrillholeCollarTable, _mapInfo.GetTablePath(dlgProjectSetup.DrillholeCollarTable), DrillholeTable.TableType.DrillholeCollar, DrillholeTable.TableUsage.DrillholeCollar);
					project[DrillholeCollarFields.HoleID] = dlgProjectSetup.DrillholeCollarHoleIDField;
					project[DrillholeCollarFields.X] = dlgProjectSetup.DrillholeCollarEastingField;
					project[DrillholeCollarFields.Y] = dlgProjectSetup.DrillholeCollarNorthingField;
					project[DrillholeCollarFields.Z] = dlgProjectSetup.DrillholeCollarElevationField;
					project[DrillholeCollarFields.Azimuth] = dlgProjectSetup.DrillholeCollarAzimuthField;
					project[DrillholeCollarFields.Dip] = dlgProjectSetup.DrillholeCollarDipField;
					project[DrillholeCollarFields.Length] = dlgProjectSetup.DrillholeCollarTotalDepthField;
                }
                else
                {
                    project.DrillholeCollarTable = null;
                }

                // Drillhole Surveys
                if (dlgProjectSetup.DrillholeSurveyTable != null && dlgProjectSetup.DrillholeSurveyTable.Length > 0)
                {
                    project.DrillholeSurveyTable = new DrillholeTable(project, dlgProjectSetup.DrillholeSurveyTable, _mapInfo.GetTablePath(dlgProjectSetup.DrillholeSurveyTable), DrillholeTable.TableType.Survey, DrillholeTable.TableUsage.DrillholeSurvey);
					project[DrillholeSurveyFields.HoleID] = dlgProjectSetup.DrillholeSurveyHoleIDField;
					project[DrillholeSurveyFields.Azimuth] = dlgProjectSetup.DrillholeSurveyAzimuthField;
					project[DrillholeSurveyFields.Dip] = dlgProjectSetup.DrillholeSurveyDipField;
					project[DrillholeSurveyFields.Depth] = dlgProjectSetup.DrillholeSurveyDepthField;
                }
                else
                {
                    project.DrillholeSurveyTable = null;
                }

                // Topography
                if (dlgProjectSetup.TopographyTable != null && dlgProjectSetup.TopographyTable.Length > 0)
                {
                    // Topography, polygon, assay and surface tables all use TableType.Survey and
                    // differ only in TableUsage.
                    project.TopographyTable = new DrillholeTable(project, dlgProjectSetup.TopographyTable, _mapInfo.GetTablePath(dlgProjectSetup.TopographyTable), DrillholeTable.TableType.Survey, DrillholeTable.TableUsage.Topography);
					project[PolygonFields.Z] = dlgProjectSetup.TopographyElevationField;
                }
                else
                {
                    project.TopographyTable = null;
                }

                // Polygon
                if (dlgProjectSetup.PolygonTable != null && dlgProjectSetup.PolygonTable.Length > 0)
                {
                    project.PolygonTable = new DrillholeTable(project, dlgProjectSetup.PolygonTable, _mapInfo.GetTablePath(dlgProjectSetup.PolygonTable), DrillholeTable.TableType.Survey, DrillholeTable.TableUsage.GeologyPlan);
					project[PolygonFields.ID] = dlgProjectSetup.PolygonCodeField;

                }
                else
                {
                    project.PolygonTable = null;
                }

                // Downhole Assays
                if (dlgProjectSetup.DownholeTables != null && dlgProjectSetup.DownholeTables.Length > 0)
                {
                    // A table is built for each name the dialog returned, in the dialog's order.
                    DrillholeTable[] assayTableArray = new DrillholeTable[dlgProjectSetup.DownholeTables.Length];

                    string[] downholeTables = dlgProjectSetup.DownholeTables;
                    for (int i = 0; i < assayTableArray.Length; i++)
                    {
                        assayTableArray[i] = new DrillholeTable(project, downholeTables[i], _mapInfo.GetTablePath(downholeTables[i]), DrillholeTable.TableType.Survey, DrillholeTable.TableUsage.Assay);
                    }
                    // The array is assigned before the loop below writes mappings keyed by each
                    // table's name. Example: tables "AU" and "CU" each get the dialog's single
                    // HoleID, From and To field names.
                    project.AssayTables = assayTableArray;

                    for (int i = 0; i < assayTableArray.Length; i++)
                    {
						project[assayTableArray[i].Name, AssayFields.HoleID] = dlgProjectSetup.DownholeHoleIDField;
						project[assayTableArray[i].Name, AssayFields.From] = dlgProjectSetup.DownholeDepthFromField;
						project[assayTableArray[i].Name, AssayFields.To] = dlgProjectSetup.DownholeDepthToField;
                    }
                }
                else
                {
                    project.AssayTables = null;
                }

                // Surface tables
                if (dlgProjectSetup.SurfaceTables != null && dlgProjectSetup.SurfaceTables.Length > 0)
                {
                    DrillholeTable[] surfaceTableArray = new DrillholeTable[dlgProjectSetup.SurfaceTables.Length];

                    for (int i = 0; i < dlgProjectSetup.SurfaceTables.Length; i++)
                    {
                        surfaceTableArray[i] = new DrillholeTable(project, dlgProjectSetup.SurfaceTables[i].Name, _mapInfo.GetTablePath(dlgProjectSetup.SurfaceTables[i].Name), DrillholeTable.TableType.Survey, DrillholeTable.TableUsage.Surface);
                        // The dialog's Tag is carried onto the newly built table, since the table
                        // is rebuilt rather than reused.
                        surfaceTableArray[i].Tag = dlgProjectSetup.SurfaceTables[i].Tag;
                    }
                    project.SurfaceTables = surfaceTableArray;
                }
                else
                {
                    project.SurfaceTables = null;
                }

				//=====================================================================
                // Costean Collar
                //=====================================================================
                if (dlgProjectSetup.CosteanCollarTable != null && dlgProjectSetup.CosteanCollarTable.Length > 0)
                {
                    project.CosteanCollarTable = new DrillholeTable(project, dlgProjectSetup.CosteanCollarTable, _mapInfo.GetTablePath(dlgProjectSetup.CosteanCollarTable), DrillholeTable.TableType.DrillholeCollar, DrillholeTable.TableUsage.CosteanCollar);
					project[CosteanCollarFields.HoleID] = dlgProjectSetup.CosteanCollarHoleIDField;
					project[CosteanCollarFields.X] = dlgProjectSetup.CosteanCollarEastingField;
					project[CosteanCollarFields.Y] = dlgProjectSetup.CosteanCollarNorthingField;
					project[CosteanCollarFields.Z] = dlgProjectSetup.CosteanCollarElevationField;
					project[CosteanCollarFields.Bearing] = dlgProjectSetup.CosteanCollarBearingField;
					project[CosteanCollarFields.Length] = dlgProjectSetup.CosteanCollarTotalLengthField;
                    // The costean survey type, segment length type and Z offset are written only
                    // when a costean collar table is chosen, although they are read back from the
                    // project when a survey table exists.
                    project.CosteanSurveyType = dlgProjectSetup.CosteanSurveyType;
                    project.CosteanSegmentLengthType = dlgProjectSetup.CosteanSegmentLengthType;
                    project.CosteanZOffset = dlgProjectSetup.CosteanSurfaceOffset;
                }
                else
                {
                    project.CosteanCollarTable = null;
                }

                // Costean Surveys
                if (dlgProjectSetup.CosteanSurveyTable != null  && dlgProjectSetup.CosteanSurveyTable.Length > 0)
                {
                    // Lists the fields that exist in the chosen costean survey table. Optional
                    // mappings are written only for fields found in this list.
                    string[] projectFieldNames = _mapInfo.GetTableFieldArray(dlgProjectSetup.CosteanSurveyTable);

                    project.CosteanSurveyTable = new DrillholeTable(project, dlgProjectSetup.CosteanSurveyTable, _mapInfo.GetTablePath(dlgProjectSetup.CosteanSurveyTable), DrillholeTable.TableType.Survey, DrillholeTable.TableUsage.CosteanSurvey);
					project[CosteanSurveyFields.HoleID] = dlgProjectSetup.CosteanSurveyHoleIDField;
                    if (Array.IndexOf(projectFieldNames, dlgProjectSetup.CosteanSurveyOrderField) >= 0)
                        project[CosteanSurveyFields.Order] = dlgProjectSetup.CosteanSurveyOrderField;
                    if (Array.IndexOf(projectFieldNames, dlgProjectSetup.CosteanSurveyBearingField) >= 0)
                        project[CosteanSurveyFields.Bearing] = dlgProjectSetup.CosteanSurveyBearingField;
                    if (Array.IndexOf(projectFieldNames, dlgProjectSetup.CosteanSurveyDistanceField) >= 0)
						project[CosteanSurveyFields.Length] = dlgProjectSetup.CosteanSurveyDistanceField;
                    // Inclination and Z are cleared to an empty string when the chosen field is
                    // not in the table. Order, Bearing, Length, X and Y instead keep their
                    // previous mapping. Example: a table without an inclination column gets an
                    // empty Inclination mapping, while a missing Order field leaves the old Order
                    // name in place.
                    if (Array.IndexOf(projectFieldNames, dlgProjectSetup.CosteanSurveyInclinationField) >= 0)
						project[CosteanSurveyFields.Inclination] = dlgProjectSetup.CosteanSurveyInclinationField;
                    else
						project[CosteanSurveyFields.Inclination] = String.Empty;
                    if (Array.IndexOf(projectFieldNames, dlgProjectSetup.CosteanSurveyXField) >= 0)
						project[CosteanSurveyFields.X] = dlgProjectSetup.CosteanSurveyXField;
                    if (Array.IndexOf(projectFieldNames, dlgProjectSetup.CosteanSurveyYField) >= 0)
						project[CosteanSurveyFields.Y] = dlgProjectSetup.CosteanSurveyYField;
                    if (Array.IndexOf(projectFieldNames, dlgProjectSetup.CosteanSurveyZField) >= 0)
						project[CosteanSurveyFields.Z] = dlgProjectSetup.CosteanSurveyZField;
                    else
						project[CosteanSurveyFields.Z] = String.Empty;
                }
                else
                {
                    project.CosteanSurveyTable = null;
                }
                    
                // General settings are written last and run on every OK path, whichever tables
                // were set.
                project.DepthUnits = dlgProjectSetup.DepthUnits;
                project.IsNegativeDipDown = dlgProjectSetup.DownDipIsNegative;

                project.Name = dlgProjectSetup.ProjectName;

                project.Description = dlgProjectSetup.ProjectDescription;

                (project as MapInfoDrillholeProject).Validate = dlgProjectSetup.ProjectValidate;

                ((MapInfoDrillholeSectionManager)project.SectionManager).AddNewSectionsAutomatically = dlgProjectSetup.ManageNewSections;
                ((MapInfoDrillholeSectionManager)project.SectionManager).AddNewSectionsInSubDirectory = dlgProjectSetup.ManageSectionsInSubDirectories;

                // A new project takes the dialog's path through ProjectPathAndSections. For an
                // existing project the user is asked only if the path changed: Yes uses
                // ProjectPathAndSections, No changes only ProjectPath, and Cancel keeps the old
                // path while the other edits above stay applied.
                if (newProject)
                    (project as MapInfoDrillholeProject).ProjectPathAndSections = dlgProjectSetup.ProjectPath;
                else
                {
                    if (dlgProjectSetup.ProjectPath != (project as MapInfoDrillholeProject).ProjectPath)
                        switch (AlertUser(String.Format(DrillholeSetup.Properties.Resources.AskCopyFilesToProjectPath_0_1, (project as MapInfoDrillholeProject).ProjectPath, dlgProjectSetup.ProjectPath), MessageBoxButtons.YesNoCancel))
                    {
                        case DialogResult.Yes:
                            (project as MapInfoDrillholeProject).ProjectPathAndSections = dlgProjectSetup.ProjectPath;
                            break;
                        case DialogResult.No:
                            (project as MapInfoDrillholeProject).ProjectPath = dlgProjectSetup.ProjectPath;
                            break;
                        case DialogResult.Cancel:
                            break;
                    }
                }

                // An empty section-line file shows an error, but the edit still counts as made and
                // the method still returns true.
                string sectionLineTabFile = (project as MapInfoDrillholeProject).GetSectionLineTabFile();
                if (string.IsNullOrEmpty(sectionLineTabFile))
                {
                    this.AlertUser(DrillholeSetup.Properties.Resources.FailedToGetProjectSectionLinesFile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    string openedSectionLineTableName = (project as MapInfoDrillholeProject).GetSectionLineTable();

                    // Section lines are imported only when the user asked for it and picked both a
                    // source table and a section-name field. The envelope-width and description
                    // fields are optional.
                    if (dlgProjectSetup.ImportSectionLineFromTable)
                    {
                        string sectionLineTable = dlgProjectSetup.SectionLineTable;
                        string sectionLineSectionNameField = dlgProjectSetup.SectionLineSectionNameField;
                        string sectionLineEnvelopeWidthField = dlgProjectSetup.SectionLineEnvelopeWidthField;
                        string sectionLineDescriptionField = dlgProjectSetup.SectionLineDescriptionField;

                        if (!string.IsNullOrEmpty(sectionLineTable) && !string.IsNullOrEmpty(sectionLineSectionNameField))
                        {

                            if (!ImportSectionLineFromTable(openedSectionLineTableName, sectionLineTable,
                                                                    sectionLineSectionNameField, sectionLineEnvelopeWidthField, sectionLineDescriptionField
                                                                    )
                                )
                                this.AlertUser(DrillholeSetup.Properties.Resources.ImportSectionLineFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        }
                    }
                }

				// Set even when the section-line import failed, because the project settings were
				// already changed.
				edited = true;
			}

			return edited;
		}

        /// <summary>
        /// Copies line and polyline objects from a source table into the project's open
        /// section-line table through two raw MapBasic commands. A Select picks the object, name
        /// and optional fields into a temporary table; an Insert then maps them onto the target's
        /// fixed column names. It returns whether the Select and then the Insert succeeded.
        /// </summary>
        private bool ImportSectionLineFromTable(
                string openedSectionLineTableName, string sectionLineTable, string sectionLineSectionNameField,
                string sectionLineEnvelopeWidthField, string sectionLineDescriptionField)
        {
            // list holds the target columns and fields the source columns, in matching order.
            // Example: name field "SEC" and width field "W" give list "Obj,
            // SectionName,EnvelopeWidth" and fields "Obj, SEC,W".
            StringBuilder list = new StringBuilder("Obj, SectionName");
            StringBuilder fields = new StringBuilder("Obj, " + sectionLineSectionNameField);

            if (!string.IsNullOrEmpty(sectionLineEnvelopeWidthField))
            {
                list.Append(",EnvelopeWidth");
                fields.Append("," + sectionLineEnvelopeWidthField);
            }

            if (!string.IsNullOrEmpty(sectionLineDescriptionField))
            {
                list.Append(",Description");
                fields.Append("," + sectionLineDescriptionField);
            }

            // Field and table names are spliced into the command as given. The Where clause keeps
            // only rows whose object is a Polyline or a Line, so points and regions are dropped.
            string doCommand = "Select " + fields.ToString() +
                               " From " + sectionLineTable + " Where str$(obj) = \"Polyline\""
                               + " Or str$(Obj) = \"Line\""
                               + " Into _Galrono_Temp_SectionLines";

            bool success = _mapInfo.DoRaw(doCommand);

            // If the Select fails, nothing is inserted, saved or closed, and false is returned.
            if (success)
            {
                string insertCommand = "Insert Into " + openedSectionLineTableName + "(" + list.ToString() + ") "
                                     + " Select " + fields.ToString() + " From _Galrono_Temp_SectionLines";
                success = _mapInfo.DoRaw(insertCommand);
                // The target is saved and the temporary table closed whether or not the Insert
                // succeeded; success reflects only the Insert.
                _mapInfo.SaveTable(openedSectionLineTableName);
                _mapInfo.CloseTable("_Galrono_Temp_SectionLines");
            }

            return success;
        }

        /// <summary>
        /// Opens the selected project and closes the dialog. It first decides from the setup file's
        /// version whether the project needs an upgrade. An upgrade routes the user through Edit
        /// instead of opening. Otherwise the project is opened, imported when its path is writable,
        /// displayed, and announced with an Open event. The OK button is disabled for the duration
        /// to stop repeated clicks.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (this.comboBoxProjects.SelectedItem != null)
            {
                this.Cursor = Cursors.WaitCursor;
                this.okButton.Enabled = false;
                try
                {

                    string newProject = this.comboBoxProjects.SelectedItem.ToString();
                    string currentlyOpenProject = _mapInfo.GetDrillholeProject();

                    string labelDirectoryPath;
                    // This overload also returns the project's directory, which is used to find
                    // the setup file.
                    if (!CheckDrillholeProject(newProject, false, out labelDirectoryPath))
                        return;

                    // The setup file is "<project>.setup.xml" in that directory. A missing file or
                    // a missing <Version> tag leaves needUpgrade true.
                    string setupXmlFile =  System.IO.Path.Combine(labelDirectoryPath, newProject + ".setup.xml");
                    bool needUpgrade = true;
                    if (System.IO.File.Exists(setupXmlFile))
                    {
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(setupXmlFile))
                        {
                            string xmlContent = sr.ReadToEnd();
                            sr.Close();
                            int endIndex;
                            const string startToken = "<Version>";
                            int startIndex = xmlContent.IndexOf(startToken);
                            if (startIndex >= 0)
                            {
                                startIndex = startIndex + startToken.Length;
                                endIndex = xmlContent.IndexOf("</Version>");
                                // Takes the text between the first <Version> and the first
                                // </Version>. It is parsed with the invariant culture, and
                                // unparseable text becomes 0, which forces an upgrade. Example: a
                                // file version of 1.3 against a connection version of 1.4 needs an
                                // upgrade, while 1.4 or higher does not.
                                string version = xmlContent.Substring(startIndex, endIndex - startIndex);
                                double ver;
                                if (!double.TryParse(version, System.Globalization.NumberStyles.Any,
                                                     System.Globalization.CultureInfo.InvariantCulture, out ver))
                                    ver = 0;

                                if (ver >= double.Parse(MIConnection.Instance.GetVersion(), System.Globalization.CultureInfo.InvariantCulture))
                                {
                                    needUpgrade = false;
                                }
                            }
                        }
                    }
                    
                    // An upgrade writes to the project directory. A read-only directory ends the
                    // open with an information message before anything is closed.
                    if (needUpgrade && !GalronoDirectoryUtility.CanWriteTo(labelDirectoryPath))
                    {
                        this.AlertUser(DrillholeSetup.Properties.Resources.NeedUpgrade, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    
                    // Closing other projects and checking table field types happen only after the
                    // version check, so a blocked upgrade leaves the current session untouched.
                    if (!String.IsNullOrEmpty(currentlyOpenProject) && currentlyOpenProject != newProject)
                    {
                        if (!CheckAndCloseOpenProject(currentlyOpenProject))
                        {
                            return;
                        }
                    }

                    if (!CheckAndCloseConflictTables(newProject))
                    {
                        return;
                    }

                    #region if has edivatble drillhole project tables in pre 1.2 version, close and reopen them in `none` mode
                    if (!CheckProjectTableFieldType(newProject))
                    {
                        return;
                    }
                    #endregion

                    // Old projects are not opened directly. The user is told, and the Edit handler
                    // is run so the project goes through the dialog, save and validation steps;
                    // this handler then returns without opening or closing the form.
                    if (needUpgrade)
                    {
                        this.AlertUser(DrillholeSetup.Properties.Resources.FirstTimeOpenOldProject, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        buttonEdit_Click(this.buttonEdit, new EventArgs());
                        return;
                    }

                    _drillholeProject = _drillholeProjectManager.OpenProject(newProject);
                    // LastUsedProject is updated before the null check, so a name that fails to
                    // open is still remembered.
                    _drillholeProjectManager.LastUsedProject = newProject;
                    if (_drillholeProject == null)
                    {
                        this.AlertUser(DrillholeSetup.Properties.Resources.ErrorProjectMissing);
                        return;
                    }
                    else
                    {
                        string projectPath = (_drillholeProject as MapInfoDrillholeProject).ProjectPath;
                        // The import runs only when the project path is set and writable. A
                        // read-only path skips the import and still displays the project.
                        if (!String.IsNullOrEmpty(projectPath))
                        {
                            if (GalronoDirectoryUtility.CanWriteTo(projectPath))
                            {
                                // A failed structure validation stops here, leaving the form open
                                // and the project not displayed.
                                if (!BeginImportProject(_drillholeProject, false, false))
                                    return;
                            }
                        }

                        DisplayProject(_drillholeProject);

                        // The directory warning is shown after the project is displayed, so a
                        // read-only project still opens.
                        if (!String.IsNullOrEmpty(this.labelDirectory.Text) && !GalronoDirectoryUtility.CanWriteTo(this.labelDirectory.Text))
                        {
                            this.AlertUser(DrillholeSetup.Properties.Resources.WarningProjectPathNotWritable, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                        if (_drillholeProject != null && !String.IsNullOrEmpty(_drillholeProject.Name))
                        {
                            RaiseProjectChangedEvent(DrillholeProjectOperation.Open, _drillholeProject.Name);
                        }

                        // Closing the form triggers FormClosing, which releases the broker, so the
                        // Open event must be raised before this line.
                        this.Close();

                    }

                }
                finally
                {
                    // Restores the cursor and re-enables OK on every exit, including the early
                    // returns above.
                    this.Cursor = Cursors.Default;
                    this.okButton.Enabled = true;
                }

            }
            else
            {
                this.AlertUser(DrillholeSetup.Properties.Resources.ErrorSelectProject);
            }
			
		}

		/// <summary>
		/// Clicking the preview regenerates the picture for the selected project. It needs an
		/// existing, writable directory; otherwise the user is told and nothing is generated.
		/// </summary>
		private void pictureBoxPreview_Click(object sender, EventArgs e)
		{
			if (this.comboBoxProjects.SelectedItem != null)
			{
                if (String.IsNullOrEmpty(this.labelDirectory.Text) || !System.IO.Directory.Exists(this.labelDirectory.Text))
                {
                    this.AlertUser(DrillholeSetup.Properties.Resources.ProjectDirectoryNoLongerExists, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (!String.IsNullOrEmpty(this.labelDirectory.Text) && !GalronoDirectoryUtility.CanWriteTo(this.labelDirectory.Text))
                {
                    this.AlertUser(DrillholeSetup.Properties.Resources.CannotWriteToProjectPath);
                    return;
                }

                string projectName = this.comboBoxProjects.SelectedItem.ToString();
                UpdatePreviewPicture(projectName);
			}
		}

        /// <summary>
        /// Opens the export dialog for the selected project after the same close-and-check steps as
        /// Edit. With no selection it does nothing. Any exception inside the try is caught and
        /// ignored, and the cursor is set back to Arrow on every path.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            if (this.comboBoxProjects.SelectedItem != null)
            {
                string newProject = this.comboBoxProjects.SelectedItem.ToString();
                string currentlyOpenProject = _mapInfo.GetDrillholeProject();

                if (!String.IsNullOrEmpty(currentlyOpenProject) && currentlyOpenProject != newProject)
                {
                    if (!CheckAndCloseOpenProject(currentlyOpenProject))
                    {
                        return;
                    }
                }

                if (!CheckAndCloseConflictTables(newProject))
                {
                    return;
                }
                

                this.Cursor = Cursors.WaitCursor;
                try
                {

                    if (!CheckDrillholeProject(newProject, true))
                        return;

                    #region if has edivatble drillhole project tables in pre 1.2 version, close and reopen them in `none` mode
                    if (!CheckProjectTableFieldType(newProject))
                    {
                        return;
                    }
                    #endregion

                    _drillholeProject = _drillholeProjectManager.OpenProject(newProject);
                    if (_drillholeProject == null)
                    {
                        this.AlertUser(DrillholeSetup.Properties.Resources.ErrorProjectMissing);
                        return;
                    }
                    else
                    {
                        // Set to Arrow before the modal export dialog, so the wait cursor is not
                        // shown while the user works in it.
                        this.Cursor = Cursors.Arrow;
                        FormExportProject frmExportProject = new FormExportProject(_mapInfo, (MapInfoDrillholeProject)_drillholeProject);
                        frmExportProject.ShowDialog(this);
                    }

                }
                catch
                {
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }

            }
        }

        /// <summary>
        /// Runs the import dialog after closing any open project. On OK the list is reloaded and
        /// the imported project is selected by name, which fires the selection handler and
        /// refreshes the preview.
        /// </summary>
        private void buttonImport_Click(object sender, EventArgs e)
        {
            string currentlyOpenProject = _mapInfo.GetDrillholeProject();
            if (!String.IsNullOrEmpty(currentlyOpenProject))
            {
                if (!CheckAndCloseOpenProject(currentlyOpenProject))
                {
                    return;
                }
            }
            
            FormImportProject frmImportProject = new FormImportProject(_mapInfo, (MapInfoDrillholeProjectManager)_drillholeProjectManager);
            if (frmImportProject.ShowDialog(this) == DialogResult.OK)
            {
                this.LoadProjects();
                this.comboBoxProjects.SelectedItem = frmImportProject.DrillholeProject.Name;
            }
        }

        /// <summary>
        /// Closes the currently open project and returns false only when the user cancels the
        /// warning. The prompt appears only when tables are open. With none open, or when no
        /// project object can be obtained, it falls through to the MapBasic close. An empty name
        /// does nothing and returns true.
        /// </summary>
        private bool CheckAndCloseOpenProject(string currentlyOpenProject)
        {
            if (!String.IsNullOrEmpty(currentlyOpenProject))
            {
                MapInfoConnection connection = (_dataStore.Connection as MapInfoConnection);
                int numberOpenTables = _mapInfo.GetTableCount();

                if (numberOpenTables > 0)
                {
                    if (this.AlertUser(DrillholeSetup.Properties.Resources.WarningEditingNonOpenProject, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                    {
                        return false;
                    }

                    // When no project object is held, it tries to open one from the MapBasic
                    // project path. Failures are ignored, and the fallback close below is used
                    // instead.
                    if (_drillholeProject == null)
                    {
                        string projectPath = MapInfoDrillholeProject.GetMapBasicProjectPath(connection);
                        if (!String.IsNullOrEmpty(projectPath))
                        {
                            if (System.IO.Directory.Exists(projectPath))
                            {
                                try
                                {
                                    _drillholeProject = _drillholeProjectManager.OpenProject(currentlyOpenProject);
                                }
                                catch { }
                            }
                        }
                    }

                    // With a project object and a MapInfoDrillholeProjectManager, Close is raised
                    // and the manager closes the project. This path returns without the MapBasic
                    // close.
                    if (_drillholeProject != null)
                    {
                        MapInfoDrillholeProjectManager mpm = _drillholeProjectManager as MapInfoDrillholeProjectManager;
                        if (mpm != null)
                        {
                            if (_drillholeProject != null && !String.IsNullOrEmpty(_drillholeProject.Name))
                            {
                                RaiseProjectChangedEvent(DrillholeProjectOperation.Close, _drillholeProject.Name);
                            }
                            mpm.CloseProject(_drillholeProject);
                            _drillholeProject = null;
                            return true;
                        }
                    }
                }

                // Fallback close through the connection. It is used when no tables were open or no
                // managed project object was available.
                MapInfoDrillholeProjectManager.MapBasicCloseProject(connection);
                _drillholeProject = null;
            }

            return true;
        }

        /// <summary>
        /// Forces the import utility to run again for the selected project, even if
        /// BeginImportProject already imported it. _lastImportedProject is not updated.
        /// </summary>
        private void buttonRefreshCache_Click(object sender, EventArgs e)
        {
            if (this.comboBoxProjects.SelectedItem != null)
            {
                string newProject = this.comboBoxProjects.SelectedItem.ToString();
                if (!String.IsNullOrEmpty(newProject))
                {
                    ImportEngine.RunImportProjectUtility(newProject, true, false, true, null);
                }
            }
        }

        /// <summary>
        /// A plain click on the split button opens the same import/export menu as its drop-down
        /// part.
        /// </summary>
        private void splitButtonImportExport_Click(object sender, EventArgs e)
        {
            this.splitButtonImportExport.ShowContextMenuStrip();
        }

        /// <summary>
        /// Clears the selection, sets the flag and runs the legacy import command in the external
        /// MBX. The new project list is picked up later, when this form is activated again.
        /// </summary>
        private void importPre13ProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _importPreVersion13 = true;
            // With no selection, the selection handler changes nothing, so the preview keeps the
            // last project's details.
            this.comboBoxProjects.SelectedIndex = -1;
            string arg = "ImportDrillholeProject;";
            this._mapInfo.DoMBXCommand("xsects.mbx", arg);
        }

        /// <summary>
        /// Runs once after a pre-1.3 import. It reloads the manager's names, appends any not yet in
        /// the combo box, and selects the last item. Appended names go at the end, so a newly
        /// imported project is selected; if none was added, the last existing entry is selected.
        /// </summary>
        private void FormProjectManager_Activated(object sender, EventArgs e)
        {
            if (_importPreVersion13 && _drillholeProjectManager != null)
            {
                _importPreVersion13 = false;
                ((MapInfoDrillholeProjectManager)_drillholeProjectManager).ReLoadProjectNames();
                if (_drillholeProjectManager.ProjectNames != null && _drillholeProjectManager.ProjectNames.Length > 0)
                {
                    foreach (string projectName in _drillholeProjectManager.ProjectNames)
                    {
                        if (!this.comboBoxProjects.Items.Contains(projectName))
                        {
                            this.comboBoxProjects.Items.Add(projectName);
                        }
                    }
                    if (this.comboBoxProjects.Items.Count > 0)
                    {
                        this.comboBoxProjects.SelectedIndex = this.comboBoxProjects.Items.Count-1;
                    }
                }

            }
        }

        /// <summary>
        /// Announces a project operation to other listeners. Calls made before Load finishes or
        /// after FormClosing are dropped because the broker is null then.
        /// </summary>
        private void RaiseProjectChangedEvent(DrillholeProjectOperation operation, string projectName)
        {
            if (_drillholeEventBroker != null)
            {
                _drillholeEventBroker.RaiseDrillholeProjectChanged(operation, projectName);
            }
        }

        private void ConnectToEventBroker()
        {
            // The broker is created with this form's Name, which InitializeComponent sets to
            // "FormProjectManager".
            _drillholeEventBroker = new DrillholeEventBroker(this.Name);
        }

        /// <summary>
        /// Safe to call more than once: the broker is closed only while it is non-null and then
        /// cleared.
        /// </summary>
        private void DisconnectFromEventBroker()
        {
            if (_drillholeEventBroker != null)
            {
                _drillholeEventBroker.Close();
                _drillholeEventBroker = null;
            }
        }

        /// <summary>
        /// The broker is released when the form starts closing, not in Dispose.
        /// </summary>
        private void FormProjectManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.DisconnectFromEventBroker();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer components container here. The broker is released in
            // FormClosing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProjectManager));
            this.cancelBtn = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxProjects = new System.Windows.Forms.ComboBox();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonNew = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.splitButtonImportExport = new Galrono.Windows.Forms.SplitButton();
            this.contextMenuStripImportExport = new System.Windows.Forms.ContextMenuStrip();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.importPre13ProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonValidate = new System.Windows.Forms.Button();
            this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
            this.buttonRefreshCache = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.contextMenuStripImportExport.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxPreview
            // 
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this._toolTip.SetToolTip(this.pictureBoxPreview, resources.GetString("pictureBoxPreview.ToolTip"));
            this.pictureBoxPreview.Click += new System.EventHandler(this.pictureBoxPreview_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            // 
            // labelCreated
            // 
            resources.ApplyResources(this.labelCreated, "labelCreated");
            // 
            // labelNumCostean
            // 
            resources.ApplyResources(this.labelNumCostean, "labelNumCostean");
            // 
            // labelNumSections
            // 
            resources.ApplyResources(this.labelNumSections, "labelNumSections");
            // 
            // labelNumHoles
            // 
            resources.ApplyResources(this.labelNumHoles, "labelNumHoles");
            // 
            // labelProjection
            // 
            resources.ApplyResources(this.labelProjection, "labelProjection");
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            // 
            // labelModified
            // 
            resources.ApplyResources(this.labelModified, "labelModified");
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            // 
            // labelDirectory
            // 
            resources.ApplyResources(this.labelDirectory, "labelDirectory");
            // 
            // labelMsg
            // 
            resources.ApplyResources(this.labelMsg, "labelMsg");
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxProjects
            // 
            resources.ApplyResources(this.comboBoxProjects, "comboBoxProjects");
            this.comboBoxProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProjects.FormattingEnabled = true;
            this.comboBoxProjects.Name = "comboBoxProjects";
            this.comboBoxProjects.SelectedIndexChanged += new System.EventHandler(this.comboBoxProjects_SelectedIndexChanged);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this._toolTip.SetToolTip(this.buttonDelete, resources.GetString("buttonDelete.ToolTip"));
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this._toolTip.SetToolTip(this.buttonEdit, resources.GetString("buttonEdit.ToolTip"));
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonNew
            // 
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.buttonNew.Name = "buttonNew";
            this._toolTip.SetToolTip(this.buttonNew, resources.GetString("buttonNew.ToolTip"));
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.splitButtonImportExport);
            this.groupBox2.Controls.Add(this.buttonValidate);
            this.groupBox2.Controls.Add(this.comboBoxProjects);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.buttonDelete);
            this.groupBox2.Controls.Add(this.buttonNew);
            this.groupBox2.Controls.Add(this.buttonEdit);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // splitButtonImportExport
            // 
            resources.ApplyResources(this.splitButtonImportExport, "splitButtonImportExport");
            this.splitButtonImportExport.ContextMenuStrip = this.contextMenuStripImportExport;
            this.splitButtonImportExport.Name = "splitButtonImportExport";
            this.splitButtonImportExport.UseVisualStyleBackColor = true;
            this.splitButtonImportExport.Click += new System.EventHandler(this.splitButtonImportExport_Click);
            // 
            // contextMenuStripImportExport
            // 
            this.contextMenuStripImportExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripMenuItem1,
            this.importPre13ProjectToolStripMenuItem});
            this.contextMenuStripImportExport.Name = "contextMenuStripImportExport";
            resources.ApplyResources(this.contextMenuStripImportExport, "contextMenuStripImportExport");
            // 
            // importToolStripMenuItem
            // 
            resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // exportToolStripMenuItem
            // 
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // importPre13ProjectToolStripMenuItem
            // 
            this.importPre13ProjectToolStripMenuItem.Name = "importPre13ProjectToolStripMenuItem";
            resources.ApplyResources(this.importPre13ProjectToolStripMenuItem, "importPre13ProjectToolStripMenuItem");
            this.importPre13ProjectToolStripMenuItem.Click += new System.EventHandler(this.importPre13ProjectToolStripMenuItem_Click);
            // 
            // buttonValidate
            // 
            resources.ApplyResources(this.buttonValidate, "buttonValidate");
            this.buttonValidate.Name = "buttonValidate";
            this._toolTip.SetToolTip(this.buttonValidate, resources.GetString("buttonValidate.ToolTip"));
            this.buttonValidate.UseVisualStyleBackColor = true;
            this.buttonValidate.Click += new System.EventHandler(this.buttonValidate_Click);
            // 
            // brandedTitleBar1
            // 
            this.brandedTitleBar1.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Discover;
            resources.ApplyResources(this.brandedTitleBar1, "brandedTitleBar1");
            this.brandedTitleBar1.Image = DrillholeSetup.Properties.Resources.Drillholes;
            this.brandedTitleBar1.ImageWidth = 40;
            this.brandedTitleBar1.Name = "brandedTitleBar1";
            this.brandedTitleBar1.ShowHelp = true;
            this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar1.HelpClick += new System.EventHandler(this.helpBtn_Click);
            // 
            // buttonRefreshCache
            // 
            resources.ApplyResources(this.buttonRefreshCache, "buttonRefreshCache");
            this.buttonRefreshCache.Name = "buttonRefreshCache";
            this._toolTip.SetToolTip(this.buttonRefreshCache, resources.GetString("buttonRefreshCache.ToolTip"));
            this.buttonRefreshCache.UseVisualStyleBackColor = true;
            this.buttonRefreshCache.Click += new System.EventHandler(this.buttonRefreshCache_Click);
            // 
            // FormProjectManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonRefreshCache);
            this.Controls.Add(this.brandedTitleBar1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okButton);
            this.Name = "FormProjectManager";
            this.Activated += new System.EventHandler(this.FormProjectManager_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormProjectManager_FormClosing);
            this.Load += new System.EventHandler(this.FormProjectManager_Load);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelBtn, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.labelMsg, 0);
            this.Controls.SetChildIndex(this.brandedTitleBar1, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.buttonRefreshCache, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.contextMenuStripImportExport.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
