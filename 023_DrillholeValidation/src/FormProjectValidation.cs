/*
 * Runs drillhole project validation as a wizard with three stages (collar, survey, downhole
 * assay), each an options page followed by a report page, ending on a finished page. On load it
 * opens a project through the data store, checks the project folder is writable, prepares an error
 * CSV beside the project and copies engine defaults into the check boxes. Pressing Next on an
 * options page saves edited tables if asked, reloads the project, checks its structure, copies
 * that stage's options into the shared validation engine, rebuilds a SQL Compact cache by import
 * and then validates it. Failures fill the stage's report and status label and jump to its report
 * page, where auto-fix, collar filtering and refresh are offered. SetReportControls must run
 * before validating, because it picks the stage's report view, status label, option set and
 * excluded tables.
 */
namespace DrillholeValidation
{
    using Galrono;
    using Galrono.Drillholes.Desurvey;
    using Galrono.Drillholes.Desurvey.Validation;
    using Galrono.IO;
    using Galrono.IO.Drillholes;
    using Galrono.IO.MapInfoProvider;
    using Galrono.IO.SqlCompact;
    using Galrono.Windows.Forms;
    using System;
    using System.Data.Common;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using DialogResult = System.Windows.Forms.DialogResult;
    using Form = System.Windows.Forms.Form;
    using ProgressBar = Galrono.Windows.Forms.ProgressBar;

    public partial class FormProjectValidation : Form
    {
        /// <summary>
        /// Connection used for window, table save, pack and help calls; the constructor makes a new
        /// one when none is passed in.
        /// </summary>
        private MIConnection _mapInfo;
        private DataStore _dataStore;
        private MapInfoDrillholeProject _project;
        /// <summary>
        /// Single engine shared by all three stages; SaveState reconfigures its flags before each
        /// run, so it holds only the options of the stage last validated.
        /// </summary>
        private IValidationEngine _validationEngine;
        /// <summary>
        /// Errors last handed to a report view by ShowErrors, either from the validation engine or
        /// from the structure check.
        /// </summary>
        private IValidationError[] _validationErrors;
        /// <summary>
        /// Passed by reference into the import so that once table keys exist, later imports are
        /// told to create them.
        /// </summary>
        private bool _createKeys;
        private string _errorReportFile;
        /// <summary>
        /// Report view and status label of the current stage, set by SetReportControls and written
        /// by ValidatePage and ValidateProjectStructure.
        /// </summary>
        private FilteredErrorReport _currentErrorReportView;
        private Label _currentStatusLabel;
        /// <summary>
        /// Fixed page order; MovePage and IsReportPage work on indexes into it, so report pages
        /// must stay at 1, 3 and 5.
        /// </summary>
        private TabPage[] _wizardOrder;
        private ValidationOption _validationOption;
        private bool _standardiseSurvey;
        private string _projectName;
        private bool _triggerImport;
        /// <summary>
        /// Cleared when loading fails, so the caller can tell a cancelled load from a user cancel.
        /// </summary>
        private bool _loadedSuccessfully = true;
        /// <summary>
        /// Collar names chosen in the filter dialog; SaveState hands them to the engine on every
        /// run, so a change affects the next validation only.
        /// </summary>
        private string[] _excludedCollars = new string[] { };
        /// <summary>
        /// Must be set before the form loads, because SetupWizard reads it only once, from the Load
        /// handler.
        /// </summary>
        private bool _wizardMode = true;

        public FormProjectValidation(MIConnection mapInfo)
        {
            InitializeComponent();

            // A null connection is replaced by a fresh one so later calls never need a null check.
            if (mapInfo == null)
            {
                _mapInfo = new MIConnection();
            }
            else
            {
                _mapInfo = mapInfo;
            }

            _wizardOrder = new TabPage[]
                               {
                                   tabPageCollarOptions,
                                   tabPageCollarReport,
                                   tabPageSurveyOptions,
                                   tabPageSurveyReport,
                                   tabPageAssayOptions,
                                   tabPageAssayReport,
                                   tabPageFinished
                               };
        }

        /// <summary>
        /// Stage whose options SaveState copies into the engine; the other stages' check flags
        /// named in its else branches are switched off.
        /// </summary>
        private enum ValidationOption
        {
            Collar,
            Survey,
            Downhole,
        }

        /// <summary>
        /// Moves for MovePage; the Option and Report variants skip pages until they reach a page of
        /// that kind.
        /// </summary>
        private enum PageMovement
        {
            Next,
            Prev,
            NextOption,
            PrevOption,
            NextReport,
            PrevReport,
        }

        public bool WizardMode
        {
            get { return _wizardMode; }
            set { this._wizardMode = value; }
        }

        public bool LoadedSuccessfully
        {
            get { return _loadedSuccessfully; }
        }

        public DrillholeProject Project
        {
            get { return _project; }
        }

        /// <summary>
        /// When set before load, PickStore uses this project instead of the one current on the
        /// connection.
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }

        public bool TriggerImport
        {
            get { return _triggerImport; }
            set { _triggerImport = value; }
        }

        /// <summary>
        /// Checks whether a process has writing access to this directory.
        /// </summary>
        /// <param name="DirectoryPath">directory path.</param>
        /// <returns>true if has write access; other wise false.</returns>
        public static bool CanWriteTo(string DirectoryPath)
        {
            // Probes by actually creating and deleting a file, because permission checks alone may
            // not reflect what the process can do; a leftover probe file is deleted first.
            String tempFile = System.IO.Path.Combine(DirectoryPath, "_write_test_tmp.txt");
            try
            {
                if (System.IO.File.Exists(tempFile))
                    System.IO.File.Delete(tempFile);

                System.IO.StreamWriter sw = new System.IO.StreamWriter(tempFile);
                sw.WriteLine("test");
                sw.Close();

                // A write that raised no exception but left no file still counts as not writable.
                if (System.IO.File.Exists(tempFile))
                    System.IO.File.Delete(tempFile);
                else
                    return false;
            }
            catch
            {
                // Any exception, such as a missing folder or denied access, means the folder is
                // treated as not writable.
                return false;
            }

            return true;
        }

        private void FormProjectValidation_Load(object sender, EventArgs e)
        {
            // Without a project name or a writable project folder the form cancels itself and
            // closes during load, before the wizard is built.
            if (!PickStore())
            {
                _loadedSuccessfully = false;
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }

            if (_project == null || string.IsNullOrEmpty(_project.ProjectPath) || !CanWriteTo(_project.ProjectPath))
            {
                _loadedSuccessfully = false;
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }

            // Built before the structure check below, because a failing check moves to the current
            // stage's report page that SetupWizard selects.
            SetupWizard();
            this.Text = string.Format("{0} - {1}", this.Text, _project.Name);
            // The report file sits in the project folder and is named after the project, so a
            // project called Alpha writes Alpha_Validation_Errors.csv.
            _errorReportFile = System.IO.Path.Combine(_project.ProjectPath, string.Format("{0}_Validation_Errors.csv", _project.Name));

            // Ensure error file is inited
            Utilities.SaveErrors(null, 1.0, _errorReportFile, false);

            // The duplicate sample check may use any assay field except from-depth and to-depth
            // (the project maps no sample number field). Each is listed as "table.field".
            foreach (DrillholeTable table in _project.AssayTables)
            {
                string[] excludedFields = new string[] 
                                              {
                                                  _project[table.Name, AssayFields.From], 
                                                  _project[table.Name, AssayFields.To]
                                              };
                string[] fieldNames = table.FieldNames;
                foreach (string fieldName in fieldNames)
                {
                    // Field names are compared exactly; with From mapped to From and To to To, a
                    // table Assays with fields From, To and Au adds only Assays.Au.
                    if (Array.IndexOf(excludedFields, fieldName) == -1)
                    {
                        this.listBoxAssayFields.Items.Add(string.Format("{0}.{1}", table.Name, fieldName));
                    }
                }
            }

            // The dip label shows the project's dip sign only when a drillhole collar table
            // exists.
            if (_project.DrillholeCollarTable != null)
            {
                if (_project.IsNegativeDipDown)
                {
                    this.labelCurrentDip.Text = Properties.Resources.LabelDipNegative;
                }
                else
                {
                    this.labelCurrentDip.Text = Properties.Resources.LabelDipPositive;
                }
            }
            else
            {
                this.labelCurrentDip.Text = Properties.Resources.LabelDipNotApplicable;
            }

            // Setup reasonable defaults
            _validationEngine.CollarDuplicatesNames = true;
            // The defaults switch on every check whose box is mandatory, so LoadState ticks those
            // boxes and their CheckedChanged handlers never raise the must-validate alert.
            _validationEngine.CollarInvalidPoints = true;
            _validationEngine.CollarInvalidChars = true;
            _validationEngine.CollarValid = true;
            _validationEngine.SurveyDuplicateDepthValues = true;
            _validationEngine.SurveyCollarEOHMismatch = true;
            _validationEngine.SurveyAzimuthRange = true;
            _validationEngine.SurveyDipRange = true;
            _validationEngine.SurveyCollarNameMismatch = false;
            _validationEngine.AssayCollarEOHMismatch = true;
            _validationEngine.AssayOverlappingSampleIntervals = true;
            InitStatus();

            // Copies engine settings into the controls after the defaults above, so the controls
            // start from these values.
            LoadState(_validationEngine);

            // A failed structure check only warns; the wizard stays open and the errors are shown
            // on the collar report page.
            if (!ValidateProjectStructure(_mapInfo, _project))
            {
                UtilityForm.AlertUser(
                    this,
                    Properties.Resources.ErrorInvalidProjectStructure,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void InitStatus()
        {
            this.labelStatusCollar.Text = Properties.Resources.StatusPending;
            this.labelStatusSurvey.Text = Properties.Resources.StatusPending;
            this.labelStatusAssay.Text = Properties.Resources.StatusPending;
        }

        private bool PickStore()
        {
            // Connects to the DRILLHOLE store, falls back to the connection's current project name
            // when none was set, and fails when neither gives a name.
            _dataStore = new DataStore(MapInfoProvider.Instance);

            // if a project name has been specified, use it, otherwise take the current one from the connection
            _dataStore.Connect("DRILLHOLE");
            if (String.IsNullOrEmpty(_projectName))
            {
                _projectName = ((MapInfoConnection)_dataStore.Connection).DrillholeProject();
            }

            if (String.IsNullOrEmpty(_projectName))
            {
                return false;
            }

            _project = new MapInfoDrillholeProject(_dataStore, _projectName);
            // The engine is created without a MapInfo connection; ValidatePage passes the
            // connection to import and validation itself.
            _validationEngine = new ValidationEngine(null, _project);
            return true;
        }

        /// <summary>
        /// Collects collar and survey tables of the drillhole and costean kinds plus every assay
        /// table, skipping tables the project does not define; SetReportControls uses it to list
        /// the tables a stage leaves out.
        /// </summary>
        DrillholeTable[] TablesOfType(bool collar, bool survey, bool assay)
        {
            var tables = new System.Collections.Generic.List<DrillholeTable>();

            if (collar)
            {
                if (_project.DrillholeCollarTable != null)
                {
                    tables.Add(_project.DrillholeCollarTable);
                }
                if (_project.CosteanCollarTable != null)
                {
                    tables.Add(_project.CosteanCollarTable);
                }
            }

            if (survey)
            {
                if (_project.DrillholeSurveyTable != null)
                {
                    tables.Add(_project.DrillholeSurveyTable);
                }
                if (_project.CosteanSurveyTable != null)
                {
                    tables.Add(_project.CosteanSurveyTable);
                }
            }

            if (assay)
            {
                foreach (DrillholeTable table in _project.AssayTables)
                {
                    tables.Add(table);
                }
            }

            return tables.ToArray();
        }

        /// <summary>
        /// Copies engine flags and thresholds into the controls, and enables each threshold box and
        /// the field list only when its check box is ticked.
        /// </summary>
        private void LoadState(IValidationEngine validationEngine)
        {
            checkBoxCollarNull.Checked = validationEngine.CollarValid;
            checkBoxDuplicateCollarLocations.Checked = validationEngine.CollarDuplicateLocations;
            checkBoxInvalidCollarPoints.Checked = validationEngine.CollarInvalidPoints;
            checkBoxInvalidCollarChars.Checked = validationEngine.CollarInvalidChars;
            checkBoxDuplicateCollars.Checked = validationEngine.CollarDuplicatesNames;
            checkBoxDuplicateDepthValues.Checked = validationEngine.SurveyDuplicateDepthValues;
            checkBoxDipRange.Checked = validationEngine.SurveyDipRange;
            checkBoxAzimuthRange.Checked = validationEngine.SurveyAzimuthRange;
            checkBoxDipDescrepancy.Checked = validationEngine.SurveyDipSignMismatch;
            checkBoxSurveyCollarNameMismatch.Checked = validationEngine.SurveyCollarNameMismatch;
            checkBoxSurveyEOHMismatch.Checked = validationEngine.SurveyCollarEOHMismatch;
            checkBoxLargeDipChanges.Checked = validationEngine.SurveyLargeDipChanges;
            textBoxMaxDipChange.Text = validationEngine.SurveyDipThresholdDeg.ToString();
            textBoxMaxDipChange.Enabled = validationEngine.SurveyLargeDipChanges;
            checkBoxLargeAzimuthChanges.Checked = validationEngine.SurveyLargeAzimuthChanges;
            textBoxMaxAzimuthChange.Text = validationEngine.SurveyAzimuthThresholdDeg.ToString();
            textBoxMaxAzimuthChange.Enabled = validationEngine.SurveyLargeAzimuthChanges;
            checkBoxSampleIntervalGaps.Checked = validationEngine.AssaySampleIntervalGaps;
            checkBoxAssayEOHMismatch.Checked = validationEngine.AssayCollarEOHMismatch;
            checkBoxAssayCollarNameMismatch.Checked = validationEngine.AssayCollarNameMismatch;
            checkBoxOverlappingSamples.Checked = validationEngine.AssayOverlappingSampleIntervals;
            textBoxMaxGap.Text = validationEngine.AssaySampleIntervalMaxGap.ToString();
            textBoxMaxGap.Enabled = checkBoxSampleIntervalGaps.Checked;
            checkBoxDuplicateSampleNumbers.Checked = validationEngine.DuplicateSampleNumbers;
            listBoxAssayFields.Enabled = checkBoxDuplicateSampleNumbers.Checked;
        }

        /// <summary>
        /// Only the given stage reads its boxes; the listed flags of the other stages are forced
        /// off so a run checks one stage only.
        /// </summary>
        private void SaveState(IValidationEngine validationEngine, ValidationOption validationOption)
        {
            if (validationOption == ValidationOption.Collar)
            {
                validationEngine.CollarValid = checkBoxCollarNull.Checked;
                validationEngine.CollarDuplicatesNames = checkBoxDuplicateCollars.Checked;
                validationEngine.CollarInvalidPoints = checkBoxInvalidCollarPoints.Checked;
                validationEngine.CollarInvalidChars = checkBoxInvalidCollarChars.Checked;
                validationEngine.CollarDuplicateLocations = checkBoxDuplicateCollarLocations.Checked;
            }
            else
            {
                validationEngine.CollarValid = false;
                validationEngine.CollarDuplicatesNames = false;
                validationEngine.CollarInvalidPoints = false;
                validationEngine.CollarInvalidChars = false;
                validationEngine.CollarDuplicateLocations = false;
            }

            if (validationOption == ValidationOption.Survey)
            {
                validationEngine.SurveyDuplicateDepthValues = checkBoxDuplicateDepthValues.Checked;
                validationEngine.SurveyDipRange = checkBoxDipRange.Checked;
                validationEngine.SurveyAzimuthRange = checkBoxAzimuthRange.Checked;
                validationEngine.SurveyDipSignMismatch = checkBoxDipDescrepancy.Checked;
                validationEngine.SurveyCollarNameMismatch = checkBoxSurveyCollarNameMismatch.Checked;
                validationEngine.SurveyCollarEOHMismatch = checkBoxSurveyEOHMismatch.Checked;
                validationEngine.SurveyLargeDipChanges = checkBoxLargeDipChanges.Checked;
                // A threshold that does not parse leaves the engine's previous value in place
                // rather than failing the run.
                double threshold;
                if (Double.TryParse(textBoxMaxDipChange.Text, out threshold))
                {
                    validationEngine.SurveyDipThresholdDeg = threshold;
                }
                validationEngine.SurveyLargeAzimuthChanges = checkBoxLargeAzimuthChanges.Checked;
                if (Double.TryParse(textBoxMaxAzimuthChange.Text, out threshold))
                {
                    validationEngine.SurveyAzimuthThresholdDeg = threshold;
                }
            }
            else
            {
                validationEngine.SurveyDuplicateDepthValues = false;
                validationEngine.SurveyDipSignMismatch = false;
                validationEngine.SurveyCollarNameMismatch = false;
                validationEngine.SurveyCollarEOHMismatch = false;
                validationEngine.SurveyLargeDipChanges = false;
                validationEngine.SurveyLargeAzimuthChanges = false;
            }

            if (validationOption == ValidationOption.Downhole)
            {
                validationEngine.AssaySampleIntervalGaps = checkBoxSampleIntervalGaps.Checked;
                double gap;
                if (Double.TryParse(textBoxMaxGap.Text, out gap))
                {
                    validationEngine.AssaySampleIntervalMaxGap = gap;
                }
                validationEngine.AssayCollarEOHMismatch = checkBoxAssayEOHMismatch.Checked;
                validationEngine.AssayCollarNameMismatch = checkBoxAssayCollarNameMismatch.Checked;
                validationEngine.AssayOverlappingSampleIntervals = checkBoxOverlappingSamples.Checked;
                validationEngine.DuplicateSampleNumbers = checkBoxDuplicateSampleNumbers.Checked;
                // Each selected list entry is a table.field string built at load, turned back into
                // a TableField for the duplicate-sample check.
                if (listBoxAssayFields.SelectedItems == null)
                {
                    validationEngine.SampleFields = null;
                }
                else
                {
                    System.Collections.Generic.List<TableField> sampleFields = new System.Collections.Generic.List<TableField>();
                    foreach (object item in listBoxAssayFields.SelectedItems)
                    {
                        sampleFields.Add(new TableField(item.ToString()));
                    }
                    validationEngine.SampleFields = sampleFields.ToArray();
                }
            }
            else
            {
                validationEngine.AssaySampleIntervalGaps = false;
                validationEngine.AssayCollarEOHMismatch = false;
                validationEngine.AssayCollarNameMismatch = false;
                validationEngine.AssayOverlappingSampleIntervals = false;
                validationEngine.DuplicateSampleNumbers = false;
            }

            validationEngine.ExcludeCollars = _excludedCollars;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private bool ValidatePage()
        {
            // Closes all MapInfo windows before checking tables, then asks about edited tables:
            // Yes saves each one and packs the base tables, No goes on without saving, Cancel
            // stops the run.
            _mapInfo.RunMenuCommand(Galrono.MenuCommand.MI_WINDOW_CLOSEALL);

            string[] unsavedTables;
            if (!CheckIfTablesSaved(out unsavedTables))
            {
                DialogResult result = UtilityForm.AlertUser(
                    this,
                    string.Format(Properties.Resources.AskValidateWithoutTablesSaved_0, string.Join("\n", unsavedTables)),
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);
                switch (result)
                {
                    case DialogResult.Yes:
                        foreach (string tableName in unsavedTables)
                        {
                            _mapInfo.SaveTable(tableName);
                            if (_mapInfo.GetTableType(tableName) == TableType.Base)
                            {
                                _mapInfo.PackTable(tableName);
                            }
                        }

                        break;
                    case DialogResult.No:
                        break;
                    case DialogResult.Cancel:
                        return false;
                }
            }

            // The project is reloaded before each run so that saved or auto-fixed table changes
            // are seen.
            Reload(ref _project);
            if (!ValidateProjectStructure(_mapInfo, _project))
            {
                UtilityForm.AlertUser(
                    this,
                    Properties.Resources.ErrorInvalidProjectStructure,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            // Options are saved after the structure check, so a structure failure leaves the
            // engine settings unchanged.
            SaveState(_validationEngine, _validationOption);

            // Clears the stage's report first so earlier results never show beside a new run.
            ShowErrors(_currentErrorReportView, new ValidationError[] { });

            if (Validate(_mapInfo, (ValidationEngine)_validationEngine, ref _createKeys, _standardiseSurvey, progressBar))
            {
                _currentStatusLabel.ForeColor = Color.Green;
                _currentStatusLabel.Text = Properties.Resources.ErrorValidationSuccess;
                return true;
            }

            // Once no duplicate-collar error remains, the next import is allowed to create table
            // keys.
            if (!_createKeys)
            {
                _createKeys = CheckIfCanCreateKeys(_validationEngine.ValidationErrors);
            }

            // Jumps from the options page to its report page only when errors exist.
            if (ShowErrors(_currentErrorReportView, _validationEngine.ValidationErrors) > 0)
            {
                MovePage(PageMovement.NextReport);
            }

            // The status label turns red with the error count only when the CSV was written; the
            // report button's tooltip then shows the file path.
            if (Utilities.SaveErrors(_validationEngine.ValidationErrors, 1.0, this._errorReportFile, true))
            {
                toolTip.SetToolTip(buttonReport, _errorReportFile);
                _currentStatusLabel.ForeColor = Color.Red;
                _currentStatusLabel.Text = string.Format(Properties.Resources.StatusErrors_0, _validationEngine.ValidationErrors.Length);
            }

            return false;
        }

        private void Reload(ref MapInfoDrillholeProject project)
        {
            // A project whose Created time is DateTime.MinValue keeps its objects and only clears
            // each table's cache; otherwise a new project is built from the same database and
            // name, and the engine is pointed at it.
            if (_project.Created == DateTime.MinValue)
            {
                foreach (DrillholeTable table in _project.Tables())
                {
                    table.ClearCache();
                }
            }
            else
            {
                project = new MapInfoDrillholeProject(_project.ProjectDatabase, _project.Name);
                _validationEngine.DrillholeProject = project;
            }
        }

        /// <summary>
        /// Returns false and the names of every collar, survey and assay table the connection
        /// reports as edited, checking drillhole and costean tables alike.
        /// </summary>
        private bool CheckIfTablesSaved(out string[] unsavedTables)
        {
            bool tablesAreSaved = true;
            var unsaved = new System.Collections.Generic.List<string>();
            if (_project.DrillholeCollarTable != null)
            {
                if (_mapInfo.GetTableEdited(_project.DrillholeCollarTable.Name))
                {
                    unsaved.Add(_project.DrillholeCollarTable.Name);
                    tablesAreSaved = false;
                }
            }

            if (_project.DrillholeSurveyTable != null)
            {
                if (_mapInfo.GetTableEdited(_project.DrillholeSurveyTable.Name))
                {
                    unsaved.Add(_project.DrillholeSurveyTable.Name);
                    tablesAreSaved = false;
                }
            }

            if (_project.CosteanCollarTable != null)
            {
                if (_mapInfo.GetTableEdited(_project.CosteanCollarTable.Name))
                {
                    unsaved.Add(_project.CosteanCollarTable.Name);
                    tablesAreSaved = false;
                }
            }

            if (_project.CosteanSurveyTable != null)
            {
                if (_mapInfo.GetTableEdited(_project.CosteanSurveyTable.Name))
                {
                    unsaved.Add(_project.CosteanSurveyTable.Name);
                    tablesAreSaved = false;
                }
            }

            foreach (DrillholeTable table in _project.AssayTables)
            {
                if (_mapInfo.GetTableEdited(table.Name))
                {
                    unsaved.Add(table.Name);
                    tablesAreSaved = false;
                }
            }

            unsavedTables = unsaved.ToArray();
            return tablesAreSaved;
        }

        private bool ValidateProjectStructure(MIConnection mapInfo, MapInfoDrillholeProject project)
        {
            // Checks the project's table layout separately from the data checks; errors go to the
            // current stage's report and are appended to the CSV.
            StructureValidationEngine structureValidationEngine = new StructureValidationEngine(mapInfo, project);

            bool valid = structureValidationEngine.Validate(null);

            if (!valid)
            {
                if (ShowErrors(_currentErrorReportView, structureValidationEngine.ValidationErrors) > 0)
                {
                    MovePage(PageMovement.NextReport);
                }

                if (Utilities.SaveErrors(structureValidationEngine.ValidationErrors, 1.0, this._errorReportFile, true))
                {
                    toolTip.SetToolTip(buttonReport, _errorReportFile);
                }
            }

            return valid;
        }

        private static bool Validate(MIConnection mapInfo, ValidationEngine validationEngine, ref bool createKeys, bool standardiseSurvey, IProgressCallback progress)
        {
            // Progress runs over two steps, import then validation; validation runs only when
            // import succeeded, so a failed import returns false with no data errors.
            IProgressCallback progImport = progress.CreateProgressGroup();
            progImport.Begin(0, 2);
            bool result = ImportProject(mapInfo, validationEngine, ref createKeys, standardiseSurvey, progress);
            progImport.StepTo(1);
            if (result)
            {
                // Only validate if we imported...
                if (!validationEngine.Validate(progress))
                    result = false;
            }
            progImport.Increment(1);
            progImport.End();
            return result;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The dialog result is OK only when all three status labels show the success text,
            // meaning every stage passed its last run.
            if (labelStatusCollar.Text == Properties.Resources.ErrorValidationSuccess &&
                labelStatusSurvey.Text == Properties.Resources.ErrorValidationSuccess &&
                labelStatusAssay.Text == Properties.Resources.ErrorValidationSuccess)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
            }

            Close();
        }

        /// <summary>
        /// Keys may be created only when no error is a duplicate collar.
        /// </summary>
        private bool CheckIfCanCreateKeys(IValidationError[] validationErrors)
        {
            foreach (IValidationError validationError in validationErrors)
            {
                if (validationError is ValidationErrorDuplicateCollar)
                    return false;
            }

            return true;
        }

        public static bool ImportProject(MIConnection mapInfo, ValidationEngine validationEngine, ref bool createKeys, bool standardiseSurvey, IProgressCallback progress)
        {
            bool result = false;

            // The cache database lives at the project's cache path and is rebuilt from scratch
            // each time, so any connection the engine still holds is closed and disposed first to
            // release the file.
            string dbPath = validationEngine.DrillholeProject.CachePath;
            string connectionString = SqlCompact.DefaultConnectionString(dbPath);

            if (validationEngine.Connection != null)
            {
                validationEngine.Connection.Close();
                validationEngine.Connection.Dispose();
                validationEngine.Connection = null;
            }

            // DELETE DATABASE IF IT EXIST already
            if (System.IO.File.Exists(dbPath))
            {
                SqlCompact.DeleteDatabase(dbPath);
            }

            // CREATE DATABASE
            if (SqlCompact.CreateDatabase(connectionString))
            {
                DbConnection connection = SqlCompact.CreateDbConnection(connectionString);
                connection.Open();

                // The importer writes tables and desurvey results with the SQL Compact methods,
                // leaves out the engine's excluded tables and standardises survey only when asked,
                // which SetReportControls sets for the downhole stage.
                ImportEngine importEngine = new ImportEngine(validationEngine.DrillholeProject);
                importEngine.BulkImportTableMethod = SqlCompactDesurvey.BulkImport_SqlCompact;
                importEngine.SaveSurveyDesurveyResultsMethod = SqlCompactDesurvey.SaveSurveyDesurveyResults_SqlCompact;
                importEngine.SaveAssayDesurveyResultsMethod = SqlCompactDesurvey.SaveAssayDesurveyResults_SqlCompact;
                importEngine.StandardiseSurvey = standardiseSurvey;
                importEngine.CreateTableKeys = createKeys;
                importEngine.ExcludeAssayTables = validationEngine.ExcludeTables;

                // createKeys state may have been updated, by import we do not validate, but keys may already have been made.
                if (importEngine.Import(mapInfo, connection, progress))
                {
                    // After a good import, keys not yet made are created now and the caller's flag
                    // is set so later imports create them directly.
                    if (!createKeys)
                    {
                        if (importEngine.CreateKeys(connection))
                        {
                            createKeys = true;
                        }
                    }

                    // The engine takes over the open connection; on failure the connection is
                    // closed and disposed here instead.
                    validationEngine.Connection = connection;
                    result = true;
                }
                else
                {
                    UtilityForm.AlertUser(
                        null,
                        string.Format(Properties.Resources.ErrorImportFailed_0, importEngine.LastError),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    connection.Close();
                    connection.Dispose();
                }
            }
            else
            {
                // A database that cannot be created is reported as an import failure with its own
                // reason.
                UtilityForm.AlertUser(
                    null,
                    string.Format(Properties.Resources.ErrorImportFailed_0, Properties.Resources.ErrorDatabaseCannotBeCreated),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            return result;
        }

        /// <summary>
        /// Stores the errors, shows them in the given report and returns how many there are, which
        /// callers use to decide whether to move to the report page.
        /// </summary>
        private int ShowErrors(FilteredErrorReport errorReport, IValidationError[] validationErrors)
        {
            _validationErrors = validationErrors;
            errorReport.Errors = _validationErrors;
            return _validationErrors.Length;
        }

        private void buttonAutoFix_Click(object sender, EventArgs e)
        {
            var errorReport = sender as FilteredErrorReport;
            // Only errors still shown after filtering that report they can be fixed with
            // CanFix(1.0) are flagged and passed to the auto-fix dialog.
            var errors = errorReport.FilteredErrors.Where(error => error.CanFix(1.0)).ToArray();
            foreach (var error in errors)
            {
                error.Flag = true;
            }

            if (errors.Length > 0)
            {
                FormAutoFix formAutoFix = new FormAutoFix(_mapInfo, _project, _validationEngine, errors);
                // The report refreshes only when the auto-fix dialog returns OK.
                if (formAutoFix.ShowDialog(this) == DialogResult.OK)
                {
                    // Remove use-less error messages
                    errorReport.Refresh();
                }
            }
            else
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNoErrorsToFix);
            }
        }

        private void FormProjectValidation_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The engine is null when loading stopped before PickStore created it.
            if (_validationEngine != null)
            {
                _validationEngine.CloseValidationErrors();
                _validationEngine.Close();
            }

            Utilities.CloseOpenedTables(_mapInfo);
        }

        private void checkBoxSampleIntervalGaps_CheckedChanged(object sender, EventArgs e)
        {
            textBoxMaxGap.Enabled = checkBoxSampleIntervalGaps.Checked;
        }

        private void checkBoxLargeDipChanges_CheckedChanged(object sender, EventArgs e)
        {
            textBoxMaxDipChange.Enabled = checkBoxLargeDipChanges.Checked;
        }

        private void checkBoxLargeAzimuthChanges_CheckedChanged(object sender, EventArgs e)
        {
            textBoxMaxAzimuthChange.Enabled = checkBoxLargeAzimuthChanges.Checked;
        }

        private void checkBoxDuplicateSampleNumbers_CheckedChanged(object sender, EventArgs e)
        {
            listBoxAssayFields.Enabled = checkBoxDuplicateSampleNumbers.Checked;
        }

        /// <summary>
        /// Double-clicking in an item selector moves the item to the other side by triggering the
        /// opposite action on the sender.
        /// </summary>
        private void itemSelectCollars_ItemSelected_DoubleClick(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            (sender as ItemSelect).TriggerUnSelect();
        }

        private void itemSelectCollars_ItemUnSelected_DoubleClick(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            (sender as ItemSelect).TriggerSelect();
        }

        /// <summary>
        /// Shared by the mandatory check boxes: unticking one raises an error and ticks it again;
        /// ticking it again re-enters this handler but stops because the box is then checked.
        /// </summary>
        private void checkBoxMandatory_CheckedChanged(object sender, EventArgs e)
        {
            var check = sender as CheckBox;
            if (!check.Checked)
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorMustValidate, MessageBoxButtons.OK, MessageBoxIcon.Error);
                check.Checked = true;
            }
        }

        /// <summary>
        /// Status labels truncate with an ellipsis, so clicking one shows its full text.
        /// </summary>
        private void labelStatus_Click(object sender, EventArgs e)
        {
                UtilityForm.AlertUser(
                    this, (sender as Label).Text);
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601110");
        }

        private void SetupWizard()
        {
            // In wizard mode all pages are removed and MovePage(Next) starts from index -1 (no
            // selected tab), landing on page 0; otherwise every page stays visible and the collar
            // stage is chosen.
            if (_wizardMode)
            {
                tabControl.TabPages.Clear();
                MovePage(PageMovement.Next);
            }
            else
            {
                buttonBack.Visible = false;
                buttonNext.Visible = false;
                buttonOK.Visible = true;
                SetReportControls(0);
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // ValidateChildren runs the controls' validation first, and Next does nothing if any
            // fails.
            if (this.ValidateChildren())
            {
                if (IsReportPage(Array.IndexOf(_wizardOrder, tabControl.SelectedTab)))
                {
                    if (_currentErrorReportView != null &&
                        _currentErrorReportView.Errors != null &&
                        _currentErrorReportView.Errors.Length > 0)
                    {
                        // Distinct error names are gathered only to count fatal errors; any fatal
                        // error blocks leaving the report page.
                        var fatalErrors = new System.Collections.Generic.Dictionary<string, string>();
                        foreach (IValidationError error in _currentErrorReportView.Errors)
                        {
                            if (error.IsFatalError)
                                fatalErrors[error.Name] = error.Name;
                        }

                        if (fatalErrors.Count > 0)
                        {
                            UtilityForm.AlertUser(this, Properties.Resources.FatalError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        else if (_currentErrorReportView.Errors.Any() &&
                                UtilityForm.AlertUser(this, Properties.Resources.NonFatalError, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            return;
                    }

                    MovePage(PageMovement.Next);
                }
                else
                {
                    // On an options page the stage is validated, and a clean run skips its report
                    // page; a failed run has already moved to the report page.
                    if (ValidatePage())
                    {
                        MovePage(PageMovement.NextOption);
                    }
                }
            }
        }

        /// <summary>
        /// Back always goes to the previous options page, skipping report pages.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            MovePage(PageMovement.PrevOption);
        }

        private void MovePage(PageMovement movement)
        {
            // The index is read before the pages are cleared, because SelectedTab changes once the
            // page is removed.
            int pageIndex = Array.IndexOf(_wizardOrder, tabControl.SelectedTab);
            tabControl.TabPages.Clear();
            switch (movement)
            {
                case PageMovement.Next:
                    pageIndex++;
                    break;
                case PageMovement.Prev:
                    pageIndex--;
                    break;
                // Option moves skip report pages: Next from page 0 passes report page 1 and lands
                // on 2, and Back from page 4 passes 3 and lands on 2.
                case PageMovement.NextOption:
                    pageIndex++;
                    while (IsReportPage(pageIndex))
                    {
                        pageIndex++;
                    }

                    break;
                case PageMovement.PrevOption:
                    pageIndex--;
                    while (IsReportPage(pageIndex))
                    {
                        pageIndex--;
                    }

                    break;

                // NextReport does not step first, so from a report page it stays put and from
                // options page 2 it lands on 3.
                case PageMovement.NextReport:
                    while (!IsReportPage(pageIndex))
                    {
                        pageIndex++;
                    }

                    break;
                    
                case PageMovement.PrevReport:
                    pageIndex--;
                    while (!IsReportPage(pageIndex))
                    {
                        pageIndex--;
                    }

                    break;
            }

            // The index is clamped to the page array, so moving beyond the last or first page
            // stays on it.
            if (pageIndex > _wizardOrder.Length - 1)
            {
                pageIndex = _wizardOrder.Length - 1;
            }

            if (pageIndex < 0)
            {
                pageIndex = 0;
            }

            TabPage page = _wizardOrder[pageIndex];
            tabControl.TabPages.Add(page);

            var beginning = (pageIndex == 0);
            buttonBack.Enabled = !beginning;

            var end = (pageIndex == _wizardOrder.Length - 1);
            // The last page swaps Next for OK, and Refresh appears only on report pages.
            buttonOK.Visible = end;
            buttonNext.Visible = !end;
            buttonRefresh.Visible = IsReportPage(pageIndex);

            SetReportControls(pageIndex);
        }

        /// <summary>
        /// Report pages are indexes 1, 3 and 5 of the page order.
        /// </summary>
        private bool IsReportPage(int page)
        {
            switch (page)
            {
                case 1:
                    return true;
                case 3:
                    return true;
                case 5:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Each options page and its report page map to one stage; the stage sets the report view,
        /// status label, option set and the tables of the other two kinds to exclude, and only the
        /// downhole stage standardises survey. Other indexes return false and leave the last stage
        /// in place.
        /// </summary>
        private bool SetReportControls(int page)
        {
            switch (page)
            {
                case 0:
                case 1:
                    _currentErrorReportView = filteredErrorReportCollar;
                    _currentStatusLabel = labelStatusCollar;
                    _standardiseSurvey = false;
                    _validationEngine.ExcludeTables = Array.ConvertAll(TablesOfType(false, true, true), x => x.Name);
                    _validationOption = ValidationOption.Collar;
                    return true;

                case 2:
                case 3:
                    _currentErrorReportView = filteredErrorReportSurvey;
                    _currentStatusLabel = labelStatusSurvey;
                    _standardiseSurvey = false;
                    _validationEngine.ExcludeTables = Array.ConvertAll(TablesOfType(true, false, true), x => x.Name);
                    _validationOption = ValidationOption.Survey;
                    return true;

                case 4:
                case 5:
                    _currentErrorReportView = filteredErrorReportAssay;
                    _currentStatusLabel = labelStatusAssay;
                    _standardiseSurvey = true;
                    _validationEngine.ExcludeTables = Array.ConvertAll(TablesOfType(true, true, false), x => x.Name);
                    _validationOption = ValidationOption.Downhole;
                    return true;
            }

            return false;
        }

        private void buttonReport_Click(object sender, EventArgs e)
        {
            // Opens the error CSV with whatever program the system associates with that file type.
            System.Diagnostics.Process.Start(_errorReportFile);
        }

        private void buttonFilter_Click(object sender, EventArgs e)
        {
            var form = new FormFilter(_mapInfo, _project);
            form.ExcludeCollars = _excludedCollars;
            // The excluded collars change only when the filter dialog returns OK.
            if (form.ShowDialog(this) == DialogResult.OK)
                _excludedCollars = form.ExcludeCollars;
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // Reruns the current stage's validation; from a report page the result stays on that
            // page.
            ValidatePage();
        }
    }
}
