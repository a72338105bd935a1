/*
 * Runs the LAS import dialog by combining three child view models (target project and table,
 * template choice, LAS file list) with an import model from the factory. OnLoad resets the
 * children and creates the import model. Template choices arrive as LASTemplateSelected messages
 * and set the model's template and the Append mode. OK validates the children, copies the target
 * into the import model, backs up an append target, then runs the import on a BackgroundWorker.
 * The completion handler reports errors, re-enables the buttons and closes the screen;
 * _importModel is shared by all these steps and must exist before any of them runs.
 */
using LASManager.Models.Factories;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.ComponentModel;
using LASManager.Properties;
using Galrono.WPF.CaliburnMicro;
using System.Windows;
using System;
using LASManager.Models.Template;
using Galrono.Drillholes.Desurvey;

namespace LASManager.ViewModels.Import
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class ImportViewModel : Screen, IHandle<LASTemplateSelected>
    {
        private IEventAggregator _events;
        private IWindowManager _windowsManager;
        private BackgroundWorker _worker;
        private DrillholeProjectImportViewModel _drillholeProjectImport;
        private LASTemplateSelectViewModel _LASTemplateSelect;
        private IImportModelFactory _importModelFactory;
        private LASManager.Models.Import.IImportModel _importModel { get; set; }
        private bool _showProgress;
        private LASFilesSelectViewModel _lasFilesView;
        private bool _cancelEnabled;
        private bool _okEnabled;
        
        [ImportingConstructor]
        public ImportViewModel(IEventAggregator events, IWindowManager windowsManager, IImportModelFactory ImportModelFactory, LASFilesSelectViewModel lasFilesSelectView, DrillholeProjectImportViewModel dhProjectImportViewModel, LASTemplateSelectViewModel templateSelectViewModel)
        {
            _events = events;
            // Subscribing on the published thread runs Handle on whichever thread publishes, here
            // the thread that sets SelectedTemplate in the template view model.
            _events.SubscribeOnPublishedThread(this);
            _windowsManager = windowsManager;
            _importModelFactory = ImportModelFactory;
            _lasFilesView = lasFilesSelectView;
            DisplayName = Resources.IMPORT_LAS_FILES;
            _drillholeProjectImport = dhProjectImportViewModel;
            _LASTemplateSelect = templateSelectViewModel;
        }
        
        #region properties

        public DrillholeProjectImportViewModel DrillholeProjectImport
        {
            get
            {
                return _drillholeProjectImport;
            }
            set
            {
                _drillholeProjectImport = value;
                NotifyOfPropertyChange(() => DrillholeProjectImport);
            }
        }

        /// <summary>
        /// Reloads the templates and the project's table list; RefreshTemplates also reselects the
        /// first template, which publishes a message handled below.
        /// </summary>
        public void RefreshProjectTemplate()
        {
            _LASTemplateSelect.RefreshTemplates();
            _drillholeProjectImport.RefreshProject();
        }

        /// <summary>
        /// Does nothing until OnLoad has created an import model.
        /// </summary>
        public void ViewLog()
        {
            if (_importModel != null)
            {
                _importModel.ViewLog();
            }
        }

        /// <summary>
        /// Resets the buttons and progress, clears both child view models and disposes the current
        /// import model; the reference is kept, so OnLoad must create a new one before any import.
        /// </summary>
        public void ClearImportFields()
        {
            ShowProgress = false;
            OKEnabled = true;
            CancelEnabled = true;

            _LASTemplateSelect.Clear();
            _drillholeProjectImport.Clear();
            if (_importModel != null) { _importModel.Dispose(); }
        }

        public LASTemplateSelectViewModel LASTemplateSelect
        {
            get
            {
                return _LASTemplateSelect;
            }
            set
            {
                _LASTemplateSelect = value;
                NotifyOfPropertyChange(() => LASTemplateSelect);
            }
        }
        
        public bool ShowProgress
        {
            get
            {
                return _showProgress;
            }
            set
            {
                _showProgress = value;
                NotifyOfPropertyChange(() => ShowProgress);
            }
        }
        
        /// <summary>
        /// Order matters: the import model must exist before template assignments publish messages,
        /// since Handle writes to it. Each SelectedTemplate assignment raises a change
        /// notification. The first looks up a template named "TEST" and publishes it only if the
        /// repository returns one; the final null leaves nothing selected and performs no lookup.
        /// </summary>
        public void OnLoad()
        {
            ClearImportFields();
            _drillholeProjectImport.RefreshProject();
            _importModel = _importModelFactory.Create();
            _LASTemplateSelect.SelectedTemplate = "TEST";
            _LASTemplateSelect.SelectedTemplate = null;
        }

        ///// <summary>
        ///// Gets and Set LAS files selection view.
        ///// </summary>
        public LASFilesSelectViewModel LASFilesView 
        {
            get
            {
                return _lasFilesView;
            }
            set
            {
                _lasFilesView = value;
                NotifyOfPropertyChange(() => LASFilesView);
            }
        }

        public bool CancelEnabled
        {
            get
            {
                return _cancelEnabled;
            }
            set 
            { 
                _cancelEnabled = value;
                NotifyOfPropertyChange(() => CancelEnabled);
            }
        } 
        
        public bool OKEnabled
        {
            get 
            { 
                return _okEnabled; 
            }
            set 
            { 
                _okEnabled = value;
                NotifyOfPropertyChange(() => OKEnabled);
            }
        }
        #endregion

        #region IHandles
        /// <summary>
        /// Async handler adapter: runs the synchronous Handle and returns an already completed
        /// task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(LASTemplateSelected message, System.Threading.CancellationToken cancellationToken)
        {
            Handle(message);
            return System.Threading.Tasks.Task.FromResult(0);
        }

        /// <summary>
        /// Null messages are ignored. Append is first flipped, so its setter raises notifications,
        /// and then set from the template's mode. The final value depends only on ModeType; for
        /// example, an Append template gives true whatever Append held before.
        /// </summary>
        public void Handle(LASTemplateSelected message)
        {
            if (message != null)
            {
                if (_drillholeProjectImport.Append)
                {
                    _drillholeProjectImport.Append = false;
                }
                else
                {
                    _drillholeProjectImport.Append = true;
                }

                // Relies on _importModel having been created by OnLoad.
                _importModel.Template = message.Template;
                _drillholeProjectImport.Append = _importModel.Template.ModeType == TemplateType.Append;
            }
        }
        #endregion IHandles

        #region Cancel/OK

        /// <summary>
        /// Closes the screen without importing anything.
        /// </summary>
        public void Cancel()
        {
            TryCloseAsync();
        }

        /// <summary>
        /// Flow: ValidateInput, then GetData (file checks), then BackupData; any failure shows a
        /// message or returns, and no worker starts. On success the buttons stay disabled until the
        /// completion handler re-enables them.
        /// </summary>
        public void OK()
        {
            string error = "";
            if (ValidateInput(out error))
            {
                var update =  GetData();

                if (!update)
                {
                    return;
                }

                if (BackupData())
                {
                    ShowProgress = true;
                    OKEnabled = false;
                    CancelEnabled = false;

                    // A worker from an earlier run is disposed and replaced, so each run gets a
                    // fresh worker with its own handler subscriptions.
                    if (_worker != null)
                    {
                        _worker.Dispose();
                        _worker = null;
                    }

                    // Neither progress nor cancellation is supported, so e.Cancelled in the
                    // completion handler stays false.
                    _worker = new BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = false };
                    _worker.DoWork += new DoWorkEventHandler(OnBackgroundDoWork);
                    _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerCompleted);
                    _worker.RunWorkerAsync();
                }
                else
                {
                    
                    _windowsManager.ShowMessageBox(Resources.FAILED_TO_BACKUP_DRILLHOLE_TABLE, this.DisplayName);
                }
            }
            else
            {
                _windowsManager.ShowMessageBox(error, this.DisplayName);
            }
        }

        /// <summary>
        /// Non-Append modes need no backup and return true. For Append, the selected table is
        /// copied through the import model, and that result decides whether the import starts.
        /// </summary>
        private bool BackupData()
        {
            if (_importModel.Template.ModeType != TemplateType.Append)
            {
                return true;
            }

            return _importModel.CopyTableAs(_drillholeProjectImport.SelectedDownholeTable);
            
        }

        /// <summary>
        /// When the data import has been completiong, this method closes the background worker
        /// process.
        /// </summary>
        private void OnBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs
            e)
        {
            string error = "";
            // The worker reports failures as the string "ERROR " plus the exception message;
            // removing the five-letter prefix keeps the leading space, so "ERROR disk full" shows
            // " disk full".
            if (!e.Cancelled && e.Error == null && e.Result != null)
            {
                if (e.Result.ToString().StartsWith("ERROR"))
                {
                    error = e.Result.ToString().Substring("ERROR".Length);
                    System.Windows.MessageBox.Show(error);
                }
            }

            // The log prompt appears only when no exception message was shown and the import model
            // reports errors.
            if(string.IsNullOrEmpty(error))
            {
                if (_importModel.Errors)
                {
                    MessageBoxResult result = _windowsManager.ShowMessageBox(Resources.IMPORT_ERRORS_DETECTED, this.DisplayName, MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes) { _importModel.ViewLog(); }
                }            
            }

            // The buttons are restored and the dialog closes whether or not the import succeeded.
            ShowProgress = false;
            OKEnabled = true;
            CancelEnabled = true;
            TryCloseAsync();
        }

        /// <summary>
        /// Checks run in order, and the first failure sets the message; later checks are skipped
        /// once error is non-empty. Returns true only when every check passes, in which case error
        /// stays empty.
        /// </summary>
        private bool ValidateInput(out string error)
        {
            error = "";
            bool valid = false;
            if (!_drillholeProjectImport.IsValid)
            {
                error = Resources.DRILLHOLE_PROJECT_INVALID;
            }

            // TableExistsInDrillholeProject tests NewTableName in both modes.
            if (string.IsNullOrEmpty(error) && _drillholeProjectImport.TableExistsInDrillholeProject())
            {
                error = Resources.TABLE_EXISTS_IN_DRILLHOLEPROJECT;
            }
                
            if (string.IsNullOrEmpty(error) && !_LASTemplateSelect.IsValid)
            {
                error = Resources.LAS_Template_NULL;
            }

            // At least one LAS file must be ticked.
            if (string.IsNullOrEmpty(error) && _lasFilesView.GetSelectedLASFiles().Count <= 0)
            {
                error = Resources.LAS_FILES_NONE_SELECTED;
            }

            if (string.IsNullOrEmpty(error))
            {
                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// Writes the project path, the project name and the target table into the import model,
        /// then checks the table's file on disk. A New import fails if the file already exists, and
        /// any other mode fails if it is missing; a failure shows a message and returns false,
        /// which stops OK.
        /// </summary>
        private bool GetData()
        {
            bool update = true;
            _importModel.DrillholeProjectPath = _drillholeProjectImport.DrillholeProjectPath;
            _importModel.DrillholeProjectName = _drillholeProjectImport.DrillholeProjectName;

            if (_importModel.Template.ModeType == TemplateType.New)
            {
                _importModel.DrillholeTableName = _drillholeProjectImport.NewTableName;
                
                string path = _importModel.GetTableFilePath(_drillholeProjectImport.DrillholeProjectPath, _drillholeProjectImport.NewTableName);
                if(System.IO.File.Exists(path))
                {
                    _windowsManager.ShowMessageBox(string.Format("File path {0} already exists.", path), this.DisplayName, MessageBoxButton.OK);
                    update = false;
                }
            }
            else
            {
                _importModel.DrillholeTableName = _drillholeProjectImport.SelectedDownholeTable;
                string path = _importModel.GetTableFilePath(_drillholeProjectImport.DrillholeProjectPath, _drillholeProjectImport.SelectedDownholeTable);
                if (!System.IO.File.Exists(path))
                {
                    _windowsManager.ShowMessageBox(string.Format("MapInfo table {0} cannot be processed due to a mismatch of TAB and file naming conventions.", _drillholeProjectImport.SelectedDownholeTable), this.DisplayName, MessageBoxButton.OK);
                    update = false;
                }
            }

            return update;
        }

        /// <summary>
        /// Import of the data is completed in a background worker, so the UI is not 
        /// frozen for a long period of time. 
        /// </summary>
        private void OnBackgroundDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread. With no template or no selected files it does nothing and
            // leaves e.Result null, which the completion handler treats as success.
            if (_importModel.Template != null)
            {
                var selectedLASFiles = _lasFilesView.GetSelectedLASFiles(); 
                if (selectedLASFiles != null && selectedLASFiles.Count > 0)
                {
                    // The three steps run in sequence; an exception in any of them skips the rest
                    // and is returned as an "ERROR " string rather than reaching e.Error.
                    try
                    {
                        _importModel.ImportLASFileData(selectedLASFiles);
                        // After the LAS data is imported, the project utility runs for the named
                        // project, and the import model then reopens it.
                        ImportEngine.RunImportProjectUtility(_drillholeProjectImport.DrillholeProjectName, true, false, true, null);
                        _importModel.ReOpenDrillholeProject();
                    }
                    catch (Exception ex)
                    {
                        e.Result = "ERROR " + ex.Message;
                    }
                }
            }
        }
        #endregion
    }
}
