/*
 * A small progress form that imports a drillhole project into its cache on a BackgroundWorker,
 * then validates the cache when the project asks for it. The outcome is recorded in ExitCode. Load
 * starts the worker with the progress bar as the progress callback. Completion turns exceptions
 * into CRITICAL, lets ErrorHost turn any failure into the user's choice, deletes the cache on
 * abort, and closes the form. The settable properties are read in Load and DoWork, so they must be
 * set before the form is shown.
 */
using System;
using System.Windows.Forms;

using Galrono;
using Galrono.IO;
using Galrono.Windows;
using Galrono.IO.SqlCompact;

namespace CreateDrillholeCache
{
  public partial class FormCreateCache : Form
  {
    #region Member variables

    private DataStore _dataStore;
    private MIConnection _mapInfo;
    private Galrono.IO.Drillholes.MapInfoDrillholeProject _project;

    private string _lastError;
    private DateTime _startTime;
    private TimeSpan _processingTime;
    private bool _forceImport;
    private bool _preValidatedProject;
    private string _projectName;
    private bool _desurvey = true;
    /// <summary>
    /// Only written in RunWorkerCompleted, so a caller sees CANCEL if the form closes before the
    /// worker finishes.
    /// </summary>
    private CacheReturnCode exitCode = CacheReturnCode.CANCEL;

    #endregion

    #region Properties

    public bool Desurvey
    {
      get { return _desurvey; }
      set { _desurvey = value; }
    }

    public bool ForceImport
    {
      get { return _forceImport; }
      set { _forceImport = value; }
    }

    public bool PrevalidatedProject
    {
      get { return _preValidatedProject; }
      set { _preValidatedProject = value; }
    }

    public string ProjectName
    {
      get { return _projectName; }
      set { _projectName = value; }
    }

    public CacheReturnCode ExitCode
    {
      get { return this.exitCode; }
      private set { this.exitCode = value; }
    }

    #endregion

    #region Constructors

    public FormCreateCache(MIConnection mapInfo, DataStore dataStore, Galrono.IO.Drillholes.MapInfoDrillholeProject project)
    {
      InitializeComponent();

      _mapInfo = mapInfo;
      _dataStore = dataStore;
      _project = project;
    }

    #endregion

    #region Form Methods

    private void FormCreateCache_Load(object sender, EventArgs e)
    {
      Text = String.Format(Properties.Resources.StatusImporting_0, _projectName);
      _startTime = DateTime.Now;
      // DoWork reads the argument with "as", so the callback is the progress bar when it
      // implements IProgressCallback and null otherwise.
      backgroundWorker.RunWorkerAsync(progressBar);
    }

    #endregion

    #region Background Methods

    private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      var callback = e.Argument as Galrono.IProgressCallback;
      // A false return means the import failed, and _lastError receives the message through the
      // ref argument.
      if (Import.ImportDrillholeProject(_mapInfo, _desurvey, _preValidatedProject, _project, callback, ref _lastError))
      {
        if (_project.Validate)
        {
          var connectionString = SqlCompact.DefaultConnectionString(_project.CachePath);
          // Exclusive mode keeps other processes off the cache while it is validated.
          connectionString += ";File Mode=Exclusive";
          var connection = SqlCompact.CreateDbConnection(connectionString);
          connection.Open();
          e.Result = Import.ValidateImport(callback, connection, _project);
          connection.Close();
        }
        else
        {
          // When the project has validation turned off, a successful import reports IGNORE_ERRORS
          // rather than SUCCESS.
          e.Result = CacheReturnCode.IGNORE_ERRORS;
        }
      }
      else
      {
        e.Result = CacheReturnCode.CRITICAL;
      }
    }

    private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
        _lastError = e.Error.Message;
      // Any exception from DoWork becomes CRITICAL. Otherwise e.Result holds the code set in
      // DoWork.
      ExitCode = e.Error != null ? CacheReturnCode.CRITICAL : (CacheReturnCode)e.Result;

      _processingTime = DateTime.Now.Subtract(_startTime);
          
      // Holding Ctrl when the work finishes shows the elapsed time in seconds.
      if (NativeWIN32.IsKeyDown(Keys.ControlKey))
      {
          MessageBox.Show(String.Format("Import Time = {0} secs", _processingTime.TotalSeconds), Text, MessageBoxButtons.OK);
      }

      // An abort wins over any result code and removes the partly written cache.
      if (progressBar.IsAborting == true)
        Aborted();
      else if (ExitCode != CacheReturnCode.SUCCESS && ExitCode != CacheReturnCode.IGNORE_ERRORS)
      {
        // The dialog replaces the failure code with the user's choice. REQUIRES_VALIDATION then
        // launches the project validation engine.
        ExitCode = new ErrorHost(_project).ShowError(ExitCode, this);
        
        if (ExitCode == CacheReturnCode.REQUIRES_VALIDATION)
        {
          Galrono.Drillholes.Desurvey.Validation.ValidationEngine.RunProjectValidation(_projectName, true);
        }

        Close();
      }
      else
        Close();
    }

    private void Aborted()
    {
      string path = _project.CachePath;
      if (!SqlCompact.DeleteDatabase(path))
      {
        string error = String.Format(Properties.Resources.ErrorDeletingDatabase_0, path);
        MessageBox.Show(error, Text, MessageBoxButtons.OK);
      }

      this.Close();
    }

    #endregion

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // Only sets the flag on the progress bar. The form stays open until the worker completes,
      // and there the flag leads to Aborted.
      progressBar.IsAborting = true;
      buttonCancel.Text = Properties.Resources.LabelAborting;
    }
  }
}
