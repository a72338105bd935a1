#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using Galrono.Core.MIController;
using Galrono.WPF.CaliburnMicro;
using LASManager.Models.Common;
using LASManager.Properties;
using LASManager.ViewModels.Template;
using Caliburn.Micro;
using LASManager.ViewModels.Import;

#endregion

namespace LASManager.ViewModels.Viewer
{
    /// <summary>
    /// Exported as the shell so the bootstrapper's DisplayRootView(typeof(IShell)) resolves this
    /// view model as the root window.
    /// </summary>
    [Export(typeof(IShell))]
    public class MainWindowViewModel : Screen, IHandle<LASFileSelectedEvent>, IHandle<LASDataFolderEvent>
    {
        #region Fields

        /// <summary>
        /// The window manager
        /// </summary>
        private readonly IWindowManager _windowManager;

        /// <summary>
        /// The folder selection view model
        /// </summary>
        private FolderSelectionViewModel _folderSelectionViewModel;

        /// <summary>
        /// The events
        /// </summary>
        private IEventAggregator _events;

        /// <summary>
        /// The template view model
        /// </summary>
        private TemplateViewModel _templateViewModel;

        /// <summary>
        /// The import view model
        /// </summary>
        private ImportViewModel _importViewModel;
        
        /// <summary>
        /// The configuration
        /// </summary>
        private LasConfigModel _config;

        /// <summary>
        /// The file display
        /// </summary>
        private FileDisplayViewModel _fileDisplay;

        /// <summary>
        /// The folder header
        /// </summary>
        private string _folderHeader;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowViewModel" /> class.
        /// </summary>
        /// <param name="windowManager">The window manager.</param>
        /// <param name="events">The events.</param>
        /// <param name="folderSelectionViewModel">The folder selection view model.</param>
        /// <param name="fileDisplayModel">The file display model.</param>
        /// <param name="templateViewModel">The template view model.</param>
        /// <param name="importViewModel">The import view model.</param>
        [ImportingConstructor]
        public MainWindowViewModel(IWindowManager windowManager, IEventAggregator events, FolderSelectionViewModel folderSelectionViewModel, 
            FileDisplayViewModel fileDisplayModel, TemplateViewModel templateViewModel, ImportViewModel importViewModel)
        {
            this._windowManager = windowManager;
            this._templateViewModel = templateViewModel;
            this._events = events;
            // Subscribing here means folder and file events are handled from construction onward;
            // CanClose removes the subscription again.
            this._events.SubscribeOnPublishedThread(this);
            this._fileDisplay = fileDisplayModel;
            this._folderSelectionViewModel = folderSelectionViewModel;
            // Must run before OnLoad, which sets the startup directory on the same folder
            // selection view model.
            this._folderSelectionViewModel.SetAttributes(Resources.LAS_FOLDER_SELECT, Resources.LAS_EXTENSION, Resources.LAS_FOLDER);
            this.DisplayName = Resources.LAS_FILE_VIEWER;
            this._importViewModel = importViewModel;
            this._config = new LasConfigModel();          
        }

        #endregion

        #region Events
        /// <summary>
        /// Called when the view is loaded.
        /// </summary>
        public void OnLoad()
        {
            // Restores the last folder saved by Handle(LASDataFolderEvent), so the viewer reopens
            // where the user left off.
            _folderSelectionViewModel.SetStartupDirectory(this._config.LoadConfigSetting());

            // Without a running drillhole project nothing can be imported, so the user is told why
            // and the window closes instead of staying open.
            if (!this._importViewModel.DrillholeProjectImport.IsDrillholeProjectRunning)
            {
                _windowManager.ShowMessageBox(Resources.NO_DRILLHOLE_PROJECT, DisplayName, MessageBoxButton.OK);
                TryCloseAsync();
            }
        }
        
        #endregion
        #region Properties

        /// <summary>
        /// Gets the FolderSelection object.
        /// </summary>
        /// <value>The folder selection.</value>
        public FolderSelectionViewModel FolderSelection
        {
            get { return this._folderSelectionViewModel; }
        }

        /// <summary>
        /// Gets the file display.
        /// </summary>
        /// <value>The file display.</value>
        public FileDisplayViewModel FileDisplay
        {
            get { return this._fileDisplay; }
        }

        /// <summary>
        /// Gets or sets the folder header.
        /// </summary>
        /// <value>The folder header.</value>
        public string FolderHeader
        {
            get { return this._folderHeader; }
            set { this._folderHeader = value; NotifyOfPropertyChange(() => FolderHeader); }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Closes the window.
        /// </summary>
        public void CloseWindow()
        {
            TryCloseAsync();
        }

        /// <summary>
        /// Import LAS file.
        /// </summary>
        public void ImportLAS()
        {
            // The import view model is a single shared instance; showing it again while active
            // would try to open a second window for it.
            if(this._importViewModel.IsActive){ return; }
            
            // GetView(null) returns the view attached to this screen; the cast assumes that view
            // is a Window, and currentWindow is dereferenced without a null check.
            Window currentWindow = GetView(null) as Window;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.Left = currentWindow.Left;
            settings.Top = currentWindow.Top;
            // Setting Owner keeps the child window above this one, and Left and Top open it at the
            // viewer's position.
            settings.Owner = currentWindow;

            _windowManager.ShowWindow(this._importViewModel, null, settings);
        }

        /// <summary>
        /// Manage Template List.
        /// </summary>
        public void ManageTemplates()
        {
            // Same guard as ImportLAS: the shared template view model must not be shown twice.
            if (this._templateViewModel.IsActive) { return; }
            
            Window currentWindow = GetView(null) as Window;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.Left = currentWindow.Left;
            settings.Top = currentWindow.Top;
            settings.Owner = currentWindow;

            _windowManager.ShowWindow(this._templateViewModel, null, settings);
        }

        /// <summary>
        /// Called before user closes our window.
        /// </summary>
        /// <param name="callback">Returns closure status.</param>
        public override System.Threading.Tasks.Task<bool> CanCloseAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Unsubscribing before closing stops the event aggregator from delivering further file
            // and folder events to a closed window.
            if (this._events != null)
            {
                this._events.Unsubscribe(this);
            }

            return base.CanCloseAsync(cancellationToken);
        }

        /// <summary>
        /// Handles the specified MSG.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        public System.Threading.Tasks.Task HandleAsync(LASFileSelectedEvent message, System.Threading.CancellationToken cancellationToken)
        {
            Handle(message);
            return System.Threading.Tasks.Task.FromResult(0);
        }

        public System.Threading.Tasks.Task HandleAsync(LASDataFolderEvent message, System.Threading.CancellationToken cancellationToken)
        {
            Handle(message);
            return System.Threading.Tasks.Task.FromResult(0);
        }

        public void Handle(LASFileSelectedEvent msg)
        {
            // A null message is ignored rather than clearing the file display.
            if (msg != null)
            {
                this._fileDisplay.SetView(msg.Reader);
            }
        }

        /// <summary>
        /// Handles the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Handle(LASDataFolderEvent message)
        {
            // A failure to save the folder setting is shown to the user and swallowed, so it never
            // stops folder selection.
            try
            {
                this._config.SaveConfigSetting(message.Folder);
            }
            catch (Exception ex)
            {
                _windowManager.ShowMessageBox(ex.Message, DisplayName, MessageBoxButton.OK);
            }
        }
            
        #endregion
    }
}
