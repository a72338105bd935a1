/*
 * Lists the .las files of a chosen folder, lets the user pick an import template and a drillhole
 * project, and then runs either a validation or an import of the selected files on a
 * BackgroundWorker. The constructor creates one connection object and hands the same instance to
 * the template and project child controls. Window_Loaded restores the two folder paths from
 * Settings, and Import_Closing writes them back. OK_Click and Validate_Click both pass Validate(),
 * build an operation object and start _worker with a string token. OnBackgroundDoWork dispatches
 * on that token, operation progress travels to the UI as ObjectArgs, and
 * OnBackgroundWorkerCompleted re-enables the buttons and reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using LASToolkit.Properties;
using Forms = System.Windows.Forms;
using Galrono.IO.LASImport;
using Galrono.Core.MIController;
using Galrono.Drillholes.Desurvey;
using Galrono.IO.LasReader;

namespace LASToolkit.Views
{
    public partial class Import
    {
        #region Constructors

        /// <summary>
        /// Creates the connection before ConnectMapInfo and before any child control receives it,
        /// so DhProjectView and TemplateSelect share one instance. The optional directory set here
        /// is only a starting value; Window_Loaded replaces it.
        /// </summary>
        public Import()
        {
            InitializeComponent();

            _mapInfo = new GalronoConnection(true);
            
            ConnectMapInfo();

            // Keeps _currentTemplate in step with the template picker; Validate rejects the import
            // while it is null.
            TemplateSelect.TemplateSelectionChanged += 
                TemplateSelect_TemplateSelectionChanged;
            DhProjectView.MapInfo(_mapInfo);
            
            TemplateSelect.MapInfo(_mapInfo);
            Loaded += Window_Loaded;
            ContentRendered += Window_ContentRendered;

            Cancel.Click += Cancel_Click;
            OK.Click += OK_Click;

            this.Closing += Import_Closing;
            
            // Temporary default, overwritten in Window_Loaded by the saved folder when that folder
            // still exists.
            OptionalDirectory = _mapInfo.TempDirectory;
            FolderOptionalDir.Click += FolderOptionalDir_Click;

            Title = Properties.Resources.IMPORT_TITLE;

            // Mouse clicks refresh the section text in Curve; the Up/Down arrow keys do the same
            // through LASFiles_KeyUp.
            LASFiles.PreviewMouseLeftButtonUp += LASFiles_PreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Shows the sections of the file only when exactly one file is selected, and clears Curve
        /// otherwise. Selection is read from the IsSelected flags on _lasFiles, not from the
        /// ListBox.
        /// </summary>
        private void LASFiles_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if(e.ButtonState == MouseButtonState.Released)
                {
                    if (_lasFiles != null)
                    {
                        List<Utilities.FileInfo> itemsFiles = _lasFiles.Where(x => x.IsSelected).ToList();

                        // For example, with three files ticked the count is 3, so Curve is emptied
                        // and no file is read.
                        if(itemsFiles.Count() != 1)
                        {
                            Curve.Text = string.Empty;
                            return;
                        }
                        
                        SetToolTip(itemsFiles[0]);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Keyboard counterpart of the mouse handler. It reads the ListBox SelectedItems and only
        /// acts when exactly one item is selected; any other count leaves Curve unchanged.
        /// </summary>
        private void LASFiles_KeyUp(object sender, KeyEventArgs e)
        {
            if (sender == null)
                return;

            try
            {
                if(e.Key == Key.Up || e.Key == Key.Down)
                {
                    var selectedItems = (sender as System.Windows.Controls.ListBox).SelectedItems;

                    if (selectedItems != null && selectedItems.Count == 1)
                    {
                        var item = selectedItems[0] as Utilities.FileInfo;

                        SetToolTip(item);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reads the section names of the file with LasReader.GetLasSections and shows them
        /// comma-joined in Curve; the info dictionary it also returns is not used. A null file or
        /// empty path leaves Curve unchanged. Read errors reach the calling event handler, which
        /// shows them in a message box.
        /// </summary>
        private void SetToolTip(Utilities.FileInfo file)
        {
            
            if (file != null && !string.IsNullOrEmpty(file.FilePath))
            {
                IList<string> sections = null;
                Dictionary<string, string> info;

                try
                {
                    LasReader.GetLasSections(file.FilePath, out sections, out info);
                    // For example, section names {"X","Y"} become "X,Y".
                    string strSections = string.Join(",", sections);
                    Curve.Text = strSections;
                }
                catch(Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Lets the user browse for the optional tables output folder, starting at the current
        /// text. Cancelling keeps the old value, and the choice is persisted only when the window
        /// closes.
        /// </summary>
        private void FolderOptionalDir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Forms.FolderBrowserDialog dlg = new Forms.FolderBrowserDialog();
                dlg.SelectedPath = this.OptionalDirectory;
                Forms.DialogResult result = dlg.ShowDialog();

                if (result == Forms.DialogResult.OK)
                {
                    this.OptionalDirectory = dlg.SelectedPath;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies both folder text boxes into Settings.Default and saves them through
        /// SaveGalronoSettings. e.Cancel is never set, so a failure is shown but the window still
        /// closes.
        /// </summary>
        private void Import_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                Settings.Default.LASDirectoryPathImport = SelectedDirPath;
                Settings.Default.OptionalTablesOutputDir = OptionalDirectory;

                // The settings target is the executable path, built by appending
                // "\\LASToolKit.exe" to the application base directory.
                SaveGalronoSettings(Settings.Default, AppDomain.CurrentDomain.BaseDirectory + "\\LASToolKit.exe");
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Stores the chosen template and switches the project view according to IsAppend. A null
        /// template clears _currentTemplate but leaves the project view as it was.
        /// </summary>
        private void TemplateSelect_TemplateSelectionChanged(
            Template m, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            _currentTemplate = m;

            if (_currentTemplate != null)
            {
                DhProjectView.UseDropDown(_currentTemplate.IsAppend);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }



        #endregion Constructors
        #region Properties
        /// <summary>
        /// Backed directly by the text box, so whatever the user types is the folder that OK_Click
        /// checks and uses.
        /// </summary>
        private string OptionalDirectory
        {
            get
            {
                return this.FolderOptionalTables.Text;
            }
            set
            {
                this.FolderOptionalTables.Text = value;
            }
        }
        /// <summary>
        /// Backed directly by the FolderPath text box; there is no separate field.
        /// </summary>
        private string SelectedDirPath
        {
            get
            {
                return this.FolderPath.Text;
            }
            set
            {
                this.FolderPath.Text = value;
            }
        }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Sets IsSelected on every loaded file. It does nothing before any folder has been loaded.
        /// </summary>
        public void SelectAll(bool select)
        {
            if (_lasFiles != null)
            {
                foreach (Utilities.FileInfo file in _lasFiles)
                {
                    file.IsSelected = select;
                }
            }
        }
        /// <summary>
        /// Replaces the file list with a new collection of the *.las files in dirPath, binds it,
        /// ticks every file, updates the header count and clears Curve. If loading fails, the error
        /// is shown and the previous list stays bound.
        /// </summary>
        public void LoadFiles(string dirPath)
        {
            try
            {
                _lasFiles = Utilities.FileUtility.GetFiles(dirPath, "*.las");

                LASFiles.ItemsSource = _lasFiles;

                // Every file starts ticked, so OK imports the whole folder unless the user unticks
                // some.
                SelectAll(true);
                
                SelectedDirPath = dirPath;
                FolderHeader.Header = string.Format(Properties.Resources.LAS_FILES_COUNT, _lasFiles.Count);
                Curve.Text = string.Empty;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        #endregion Methods
        #region Events 

        /// <summary>
        /// LoadFiles already sets SelectedDirPath, so the assignment after it writes the same value
        /// again.
        /// </summary>
        private void FolderPicker_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Forms.FolderBrowserDialog dlg = new Forms.FolderBrowserDialog();
                dlg.SelectedPath = this.SelectedDirPath;
                Forms.DialogResult result = dlg.ShowDialog();

                if (result == Forms.DialogResult.OK)
                {
                    LoadFiles(dlg.SelectedPath);
                    this.SelectedDirPath = dlg.SelectedPath;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Opens the button's context menu directly below it on a normal click. The sender must be
        /// a Button that has a ContextMenu.
        /// </summary>
        private void menuButton_Click(object sender, RoutedEventArgs e)
        {
            ((System.Windows.Controls.Button)sender).ContextMenu.IsEnabled = true;
            ((System.Windows.Controls.Button)sender).ContextMenu.PlacementTarget = ((System.Windows.Controls.Button)sender);
            ((System.Windows.Controls.Button)sender).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            ((System.Windows.Controls.Button)sender).ContextMenu.IsOpen = true;
        }
        /// <summary>
        /// Reloads the templates and projects, then applies the current template's IsAppend to the
        /// project view, as a template change does.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TemplateSelect.Refresh();
                DhProjectView.Refresh();
                if (_currentTemplate != null)
                {
                    DhProjectView.UseDropDown(_currentTemplate.IsAppend);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Runs the project import utility for the current project name and then reopens the
        /// project. It is also called with null arguments after an import that created a new table.
        /// </summary>
        private void Refresh_Cache_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DhProjectView.DrillholeProject != null)
                {
                    ImportEngine.RunImportProjectUtility(DhProjectView.DrillholeProject.ProjectName, true, false, true, null);
                    DhProjectView.DrillholeProject.Open();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Opens the log of the last import. Before the first import _io is null and nothing
        /// happens.
        /// </summary>
        private void OpenLog_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_io != null)
                {
                    _io.ViewLog();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Validation run. It checks the inputs, disposes any earlier worker, builds a Validation
        /// over the selected files and starts the worker with the LAS_VALIDATION token.
        /// </summary>
        private void Validate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Validate())
                {
                    return;
                }

                if (_worker != null)
                {
                    _worker.Dispose();
                    _worker = null;
                }

                // Takes the ListBox SelectedItems, whereas OK_Click takes the IsSelected flags of
                // _lasFiles.
                List<string> lasFiles = LASFiles.SelectedItems
                                        .Cast<Utilities.FileInfo>()
                                        .Select(x => x.FilePath).ToList();

                _dataValidation = new Validation(_mapInfo, _currentTemplate,
                                                 DhProjectView.DrillholeProject, lasFiles);

                // ReportPercentageProgress calls _worker.ReportProgress. _worker is assigned below
                // before RunWorkerAsync, so it exists by the time Run raises progress.
                _dataValidation.ReportProgress += ReportPercentageProgress;

                Progress.Visibility = Visibility.Visible;
                OK.IsEnabled = false;
                Cancel.IsEnabled = false;
                // Text hidden and bar determinate, because validation reports percentages rather
                // than messages.
                ProgressText.Visibility = Visibility.Collapsed;
                Progress.IsIndeterminate = false;

                _worker = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = false };
                _worker.DoWork += OnBackgroundDoWork;
                // BackgroundWorker.ReportProgress throws InvalidOperationException unless
                // WorkerReportsProgress is true, so it must be set before the worker starts.
                _worker.WorkerReportsProgress = true;
                _worker.ProgressChanged += ProgressChanged;
                _worker.RunWorkerCompleted += OnBackgroundWorkerCompleted;
                // The token is compared in OnBackgroundDoWork and echoed back as e.Result for the
                // completion handler.
                _worker.RunWorkerAsync(LAS_VALIDATION);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Raised on the worker thread during Validation.Run. It wraps the percentage as a
        /// non-indeterminate ObjectArgs so ProgressChanged moves the bar; the value travels in
        /// UserState and the first argument 0 is ignored there.
        /// </summary>
        protected void ReportPercentageProgress(object sender,
            ProgressArgs e)
        {
            ObjectArgs progress = new ObjectArgs();

            progress.IsIndeterminate = false;
            progress.Progress = e.Progress;

            _worker.ReportProgress(0, progress);
        }

        /// <summary>
        /// Opens the file in its associated program only when exactly one item is selected.
        /// </summary>
        private void LASFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (LASFiles.Items.Count > 0 && LASFiles.SelectedItems.Count == 1)
            {
                Utilities.FileUtility.OpenFile((LASFiles.SelectedItem as Utilities.FileInfo).FilePath);
            }
        }
        /// <summary>
        /// Restores the import folder when the saved path exists. Otherwise it falls back to the
        /// viewer folder setting without checking that path; any load error is then shown by
        /// LoadFiles.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(Settings.Default.LASDirectoryPathImport) &&
                    System.IO.Directory.Exists(Settings.Default.LASDirectoryPathImport))
                {
                    SelectedDirPath = Settings.Default.LASDirectoryPathImport;
                }
                else
                {
                    SelectedDirPath = Settings.Default.LASDirectoryPathViewer;
                }

                LoadFiles(SelectedDirPath);

                // The optional folder falls back to the connection's temp directory when the saved
                // one is empty or missing.
                if (!string.IsNullOrEmpty(Settings.Default.OptionalTablesOutputDir) &&
                    System.IO.Directory.Exists(Settings.Default.OptionalTablesOutputDir))
                {
                    OptionalDirectory = Settings.Default.OptionalTablesOutputDir;
                }
                else
                {
                    OptionalDirectory = _mapInfo.TempDirectory;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Runs once after the first render. If no drillhole project, or one without a name, is
        /// available, it informs the user and closes the window.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                if (DhProjectView.DrillholeProject == null || 
                    string.IsNullOrEmpty(DhProjectView.DrillholeProject.ProjectName))
                {
                    MessageBox.Show(Properties.Resources.DRILLHOLE_PROJECT_NOT_OPEN, 
                        Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    Close();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Import run. After Validate passes it refuses to overwrite an existing new table, checks
        /// the optional tables folder and asks about overwriting, then starts the worker with the
        /// LAS_IMPORT token.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Validate())
                {
                    string parameterTablePath = null;
                    string wellTablePath = null;
                    bool confirmOverwrite = false;
                    bool ignoreOptional = false;

                    // New-table mode: the target path is built from the project path, NewTableName
                    // and ".tab". If that file already exists the import stops here.
                    if (!_currentTemplate.IsAppend)
                    {
                        string filePath = Galrono.PathBuilder.create(
                            DhProjectView.DrillholeProject.Path, 
                            DhProjectView.DrillholeProject.NewTableName, ".tab");

                        if (System.IO.File.Exists(filePath))
                        {
                            MessageBox.Show(string.Format(Properties.Resources.DRILLHOLE_PROJECT_TABLE_FILEPATH_EXISTS, DhProjectView.DrillholeProject.NewTableName),
                                Title, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }

                    if (_currentTemplate.ImportOptions.UseParameterTable || _currentTemplate.ImportOptions.UseWellTable)
                    {
                        if (!System.IO.Directory.Exists(OptionalDirectory))
                        {
                            MessageBox.Show(Properties.Resources.IMPORT_OPTIONALTABLES_DIRECTORY_DOESNT_EXIST, Title, MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        // Both paths are built whenever either optional table is enabled, so the
                        // operation receives a path even for a table that is switched off.
                        parameterTablePath = Galrono.PathBuilder.create(OptionalDirectory, _currentTemplate.ImportOptions.ParameterTableName, ".tab");
                        wellTablePath = Galrono.PathBuilder.create(OptionalDirectory, _currentTemplate.ImportOptions.WellTableName, ".tab");

                        // Only an enabled table whose file already exists sets confirmOverwrite.
                        // Once it is set, the well table check is skipped.
                        if (_currentTemplate.ImportOptions.UseParameterTable && System.IO.File.Exists(parameterTablePath))
                        {
                            confirmOverwrite = true;
                        }
                        if (!confirmOverwrite && _currentTemplate.ImportOptions.UseWellTable && System.IO.File.Exists(wellTablePath))
                        {
                            confirmOverwrite = true;
                        }
                        if (confirmOverwrite)
                        {
                            MessageBoxResult result = MessageBox.Show(Properties.Resources.IMPORT_OPTIONS_OPTIONAL_TABLES_OVERWRITE, 
                                Title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                            // Answering No does not stop the import; it only passes IgnoreOptional
                            // = true to the operation. Yes leaves it false.
                            if (result == MessageBoxResult.No)
                            {
                                ignoreOptional = true;
                            }
                        }
                    }

                    // Files come from the IsSelected flags of _lasFiles.
                    _io = new ImportOperation(_currentTemplate, _lasFiles.Where(x => x.IsSelected).Select(x => x.FilePath).ToList(), DhProjectView.DrillholeProject);

                    _io.ReportProgress += ReportTextualProgress;
                    _io.WellTableFilePath = wellTablePath;
                    _io.ParameterTableFilePath = parameterTablePath;
                    _io.IgnoreOptional = ignoreOptional;

                    if (_worker != null)
                    {
                        _worker.Dispose();
                        _worker = null;
                    }

                    Progress.Visibility = Visibility.Visible;
                    OK.IsEnabled = false;
                    Cancel.IsEnabled = false;
                    ProgressText.Visibility = Visibility.Visible;
                    // Indeterminate bar with a text label, because the import reports messages
                    // rather than percentages.
                    Progress.IsIndeterminate = true;
                    ProgressText.Content = "LAS Import...";

                    _worker = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = false };
                    _worker.DoWork += OnBackgroundDoWork;
                    _worker.WorkerReportsProgress = true;
                    _worker.ProgressChanged += ProgressChanged;
                    _worker.RunWorkerCompleted += OnBackgroundWorkerCompleted;
                    _worker.RunWorkerAsync(LAS_IMPORT);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Tokens passed to RunWorkerAsync and returned as e.Result. They are compared ordinally,
        /// so case matters.
        /// </summary>
        private const string LAS_IMPORT = "Import";
        private const string LAS_VALIDATION = "Validation";
        
        /// <summary>
        /// _io outlives the run so the completion handler and OpenLog_Click can query it; _worker
        /// is disposed and recreated for each run.
        /// </summary>
        private ImportOperation _io;
        private Validation _dataValidation;
        private ObservableCollection<Utilities.FileInfo> _lasFiles;
        private Template _currentTemplate;
        private BackgroundWorker _worker;

        /// <summary>
        /// Raised on the worker thread during Import. IsIndeterminate = true tells ProgressChanged
        /// to show the message text instead of moving the bar.
        /// </summary>
        protected void ReportTextualProgress(object sender,
            ProgressArgs e)
        {
            ObjectArgs progress = new ObjectArgs();

            progress.IsIndeterminate = true;
            progress.Text = e.Message;

            _worker.ReportProgress(0, progress);
        }
        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so the
        /// controls can be set directly. A UserState that is not an ObjectArgs is ignored.
        /// </summary>
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ObjectArgs objArgs = e.UserState as ObjectArgs;

            if (objArgs != null)
            {
                if (objArgs.IsIndeterminate)
                {
                    ProgressText.Content = objArgs.Text;
                }
                else
                {
                    Progress.Value = objArgs.Progress;
                }
            }
        }
        /// <summary>
        /// Runs on the worker thread. An unknown or null argument does nothing and leaves Result
        /// null, which the completion handler treats as the validation branch. An exception from
        /// Import or Run arrives as e.Error.
        /// </summary>
        private void OnBackgroundDoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument != null)
            {
                string val = Convert.ToString(e.Argument);

                if (string.CompareOrdinal(val, LAS_IMPORT) == 0)
                {
                    _io.Import();
                    e.Result = LAS_IMPORT;
                }
                else if (string.CompareOrdinal(val, LAS_VALIDATION) == 0)
                {
                    _dataValidation.Run();
                    e.Result = LAS_VALIDATION;
                }
            }
        }
        /// <summary>
        /// Restores the progress bar and buttons before anything else, so the window is usable
        /// again even when the run failed.
        /// </summary>
        private void OnBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Progress.Visibility = Visibility.Hidden;
                OK.IsEnabled = true;
                Cancel.IsEnabled = true;
                ProgressText.Visibility = Visibility.Visible;

                // A failed run shows only the error. The log prompt and cache refresh below are
                // skipped.
                if (e.Error != null)
                {
                    MessageBox.Show(e.Error.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                string result = Convert.ToString(e.Result);

                if (result == LAS_IMPORT)
                {
                    // Offers the log only when the operation recorded data errors. After a
                    // new-table import the project cache is rebuilt through Refresh_Cache_Click.
                    if (_io.DataErrors())
                    {
                        if (MessageBox.Show(Properties.Resources.IMPORT_ERRORS_VIEW_QUESTION, Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            OpenLog_Click(null, null);
                        }
                    }

                    if (_io.Template.IsAppend == false)
                    {
                        Refresh_Cache_Click(null, null);
                    }
                }
                else
                {
                    // A clean validation gets a confirmation message; when files are in error
                    // nothing is shown here.
                    if (_dataValidation.FilesInError == null || _dataValidation.FilesInError.Count <= 0)
                    {
                        MessageBox.Show(Properties.Resources.VALIDATION_NO_ERRORS_DETECTED, Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Checks run in a fixed order, and only the first failure shows a message, because later
        /// checks report only while valid is still true. A stopped drillhole module returns false
        /// at once. Any exception makes the result false.
        /// </summary>
        private bool Validate()
        {
            bool valid = true;

            try
            {
                if (_currentTemplate == null)
                {
                    valid = false;
                    MessageBox.Show(Properties.Resources.TEMPLATE_IS_UNDEFINED, Title,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }

                DrillholeProject selProject = DhProjectView.DrillholeProject;

                if (selProject == null)
                {
                    if (valid)
                    {
                        valid = false;
                        MessageBox.Show(Properties.Resources.DRILLHOLE_PROJECT_IS_UNDEFINED, Title,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }

                if (LASFiles.SelectedItems == null || LASFiles.SelectedItems.Count == 0)
                {
                    if (valid)
                    {
                        valid = false;
                        MessageBox.Show(Properties.Resources.LAS_FILES_NONE_SELECTED, Title,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }

                // This check runs even after an earlier failure, but only reports and returns when
                // nothing failed before it.
                if (!GalronoConnection.IsDrillholeModuleRunning())
                {
                    if (valid)
                    {
                        MessageBox.Show(Properties.Resources.DRILLHOLE_PROJECT_NOTRUNNING, Title,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }

                // Case-insensitive match against the connection's current project, so "Alpha" and
                // "alpha" are treated as the same project.
                if (selProject != null && string.Compare(_mapInfo.GetDrillholeProject(), selProject.ProjectName, true) != 0)
                {
                    if (valid)
                    {
                        MessageBox.Show(Properties.Resources.DRILLHOLE_PROJECT_OUTOFDATE, Title,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information);
                        valid = false;
                    }
                }
                // The remaining checks dereference _currentTemplate and selProject. valid being
                // true here implies both are non-null.
                if (valid)
                {
                    if (_currentTemplate.IsAppend == false && String.IsNullOrEmpty(selProject.NewTableName))
                    {
                        MessageBox.Show(Properties.Resources.DRILLHOLE_PROJECT_NEWTABLE_UNDEFINED, Title,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information);
                        valid = false;
                    }
                }

                if (valid)
                {
                    if (_currentTemplate.IsAppend && String.IsNullOrEmpty(selProject.SelectedDownholeTable))
                    {
                        MessageBox.Show(Properties.Resources.DRILLHOLE_TABLE_SELECT, Title, MessageBoxButton.OK, MessageBoxImage.Information);
                        valid = false;
                    }
                }
                // Append mode also needs the project's downhole table to exist and be open.
                if (valid)
                {
                    if (_currentTemplate.IsAppend)
                    {
                        if (DhProjectView.DrillholeProject.DownholeTable == null ||
                            DhProjectView.DrillholeProject.DownholeTable.IsOpen == false)
                        {
                            MessageBox.Show(Properties.Resources.DRILLHOLE_PROJECT_DOWNHOLE_TABLE_NOT_OPEN, Title, MessageBoxButton.OK, MessageBoxImage.Information);
                            valid = false;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                valid = false;
                MessageBox.Show(exc.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return valid;
        }
        #endregion Events

        /// <summary>
        /// Carries one progress update from the worker thread to ProgressChanged. IsIndeterminate
        /// decides whether Text or Progress is used.
        /// </summary>
        public class ObjectArgs
        {
            public bool IsIndeterminate { get; set; }
            public string Text { get; set; }
            public int Progress { get; set; }
        }
    }
}
