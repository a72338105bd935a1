/*
 * Code-behind for a record-entry panel that forwards a RecordVM's load, save, sync, add, delete,
 * filter and close events to message boxes and to a TableLayout built over DisplayGrid, and sends
 * field edits from that layout back to the view model. Once a table loads, a one-second
 * DispatcherTimer polls the view model for synced rows and moves the navigator there. Field-change
 * events are muted with the layout's _loadingComplete flag while the navigator refills the fields.
 * When the server reports stat reporting as "T", the usage client is launched at construction with
 * -START and at disposal with the elapsed seconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using SingleRecordEntry.Views;
using SingleRecordEntryDock.Events;
using SingleRecordEntryDock.ViewModels;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Threading;
using Galrono.Core.Enum;
using System.IO;
using Galrono.Core.MIController;

namespace SingleRecordEntryDock.Views
{
    /// <summary>
    /// Interaction logic for RecordView.xaml
    /// </summary>
    public partial class RecordView : UserControl, IDisposable
    {
        /// <summary>
        /// File name of the usage client, looked for in the directory of the executing assembly.
        /// </summary>
        private const string USAGE_EXE = "Galrono.UsageClient.exe";
        #region globals
        private RecordVM _recordVM;
        private TableLayout _tableLayout;
        /// <summary>
        /// Runs from construction until Dispose; its floored elapsed seconds become the -UPTIME
        /// value.
        /// </summary>
        private System.Diagnostics.Stopwatch usageTimer = new Stopwatch();
        /// <summary>
        /// Null until the first StartTimer call, which creates it once and reuses it after that.
        /// </summary>
        private DispatcherTimer _syncRecords; 
        #endregion

        public RecordView()
        {
            // Any failure in setup, including a DataContext that is not a RecordVM, is caught and
            // shown as an error box, and the steps after it are skipped.
            try
            {
                InitializeComponent();

                _recordVM = DataContext as RecordVM;
                _recordVM.IsLoaded += new EventHandler<TableEvent>(_recordVM_IsLoaded);
                _recordVM.TableSaved += new EventHandler<TableEvent>(_recordVM_TableSaved);
                _recordVM.SyncRecords += new EventHandler<TableEvent>(_recordVM_SyncRecords);
                _recordVM.RecordDeleted += new EventHandler<TaskCompleteEvent>(_recordVM_RecordDeleted);
                _recordVM.RecordAdded += new EventHandler<TaskCompleteEvent>(_recordVM_RecordAdded);
                _recordVM.FilterFields += new EventHandler<TableEvent>(_recordVM_FilterFields);
                _recordVM.DeselectedFields += new EventHandler<FieldsDeselectedEvent>(_recordVM_DeselectedFields);
                _recordVM.TableClosed += new EventHandler(_recordVM_TableClosed);

                // The layout is created after the subscriptions and before the stat query, so a
                // failed query still leaves a working layout.
                _tableLayout = new TableLayout(DisplayGrid);
                _tableLayout.fieldValueChanged += new EventHandler<FieldValueChangedEventArgs>(_tableLayout_fieldValueChanged);

                // Starts empty so Equals("T") is false when there is no connection instance and no
                // query runs.
                String isstatreporting = "";
                if (GalronoConnection.Instance != null)
                {
                    isstatreporting = ((MIProConnection)GalronoConnection.Instance).DoMbxQuery("DISCOVER", "isStatReporting;");
                }
                if (isstatreporting.Equals("T"))
                {
                    string exelocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    exelocation = System.IO.Path.GetDirectoryName(exelocation);
                    // Builds the full path, for example a directory "C:\App" gives
                    // "C:\App\Galrono.UsageClient.exe".
                    exelocation = exelocation + string.Format("\\{0}", USAGE_EXE);
                    if (File.Exists(exelocation))
                    {
                        // Spaces in the stats name become underscores so it passes as one
                        // argument: "A B" becomes "A_B".
                        System.Diagnostics.Process.Start(exelocation, string.Format("-RAWID {0} -START", GetStatsName().Replace(" ", "_")));
                    }
                }
                usageTimer.Start();
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Virtual so a subclass can report under a different name; by default it returns the
        /// product name.
        /// </summary>
        public virtual string GetStatsName()
        {
            return GetProductName();
        }

        /// <summary>
        /// Scans the loaded assemblies in AppDomain order and takes the Product attribute of the
        /// first whose manifest module name ends in ".exe", ignoring case; it returns an empty
        /// string when none does.
        /// </summary>
        public static string GetProductName()
        {
            string productName = string.Empty;
            // Determine product name
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.ManifestModule.Name.ToLowerInvariant().EndsWith(".exe"))
                {
                    AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute));
                    productName = product.Product;
                    break;
                }
            }
            return productName;
        }

        /// <summary>
        /// Only a failed filter is reported; a successful one shows nothing.
        /// </summary>
        private void _recordVM_FilterFields(object sender, TableEvent e)
        {
            if (!e.Success)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(e.Error, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// On failure the message is the formatted error text when the event carries one, else the
        /// generic text, with the resynchronise notice appended in both cases.
        /// </summary>
        private void _recordVM_RecordAdded(object sender, TaskCompleteEvent e)
        {
            if (!e.Success)
            {
                string message = string.Empty;
                if (e.Error.Length > 0)
                {
                    message = string.Format(Properties.Resources.FAILED_ADD_RECORD_ERROR, e.Error);
                }
                else
                {
                    message = Properties.Resources.FAILED_ADD_RECORD;
                }
                message += Properties.Resources.RESYNCHRONISE_ERROR;

                // Polling stops after a failed add; the success branch of _recordVM_SyncRecords is
                // the handler here that starts it again.
                StopTimer();

                Xceed.Wpf.Toolkit.MessageBox.Show(message, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Follows the same message rules as a failed add, and returns focus to the navigator
        /// whether or not the delete worked.
        /// </summary>
        private void _recordVM_RecordDeleted(object sender, TaskCompleteEvent e)
        {
            if (!e.Success)
            {
                string message = string.Empty;
                if (e.Error.Length > 0)
                {
                    message = string.Format(Properties.Resources.FAILED_DELETE_RECORD_ERROR, e.Error);
                }
                else
                {
                    message = Properties.Resources.FAILED_DELETE_RECORD;
                }
                message += Properties.Resources.RESYNCHRONISE_ERROR;

                StopTimer();

                Xceed.Wpf.Toolkit.MessageBox.Show(message, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            navigator.Focus();
        }

        /// <summary>
        /// A successful sync moves to the last record and restarts polling; a failure only shows
        /// the table name, plus the error text when there is one.
        /// </summary>
        private void _recordVM_SyncRecords(object sender, TableEvent e)
        {
            if (e.Success)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(string.Format(Properties.Resources.SYNCHRONISE_COMPLETE, e.TableName), Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Information);
                navigator.MoveRecordToLast();
                StartTimer();
            }
            else
            {
                string message = string.Empty;
                if (e.Error.Length > 0)
                {
                    message = string.Format(Properties.Resources.SYNCHRONISED_FAILED_ERROR, e.TableName, e.Error);
                }
                else
                {
                    message = string.Format(Properties.Resources.SYNCHRONISE_FAILED, e.TableName);
                }
                
                Xceed.Wpf.Toolkit.MessageBox.Show(message, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Reports the outcome either way; on failure it shows only the table name, not e.Error.
        /// </summary>
        private void _recordVM_TableSaved(object sender, TableEvent e)
        {
            if (e.Success)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(string.Format(Properties.Resources.TABLE_SAVED, e.TableName), Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(string.Format(Properties.Resources.FAILED_SAVE_TABLE, e.TableName), Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// On failure it returns early, so the deferred step that re-enables field-change events is
        /// not queued.
        /// </summary>
        private void _recordVM_IsLoaded(object sender, TableEvent e)
        {
            if (!e.Success)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(string.Format(Properties.Resources.FAILED_LOAD_TABLE,e.TableName), Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else
            {
                // Clears the previous layout and detaches the navigator before binding the new
                // view, so old rows do not stay on screen.
                ClearLayout();

                navigator.ItemsSource = _recordVM.DefaultView;
                navigator.MoveRecordTo(_recordVM.StartRowIndex);

                // Builds the field rows after the navigator is positioned at the start row.
                _tableLayout.LoadTableInfo(_recordVM.ColumnLookups);

                // Structure tables load but get a warning and no sync timer.
                if (e.IsStructure)
                {
                    Xceed.Wpf.Toolkit.MessageBox.Show(string.Format(Properties.Resources.STRUCTURE_NOT_SUPPORTED, e.TableName), Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    StartTimer();
                }
            }
            // Allow field change events to fire once the contents have finished loading
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
            {
                _tableLayout._loadingComplete = true;
            }));
        }

        private void ClearLayout()
        {
          // When the layout does not exist the navigator source is left as it is.
          if (_tableLayout != null)
          {
              _tableLayout.Clear();
              navigator.ItemsSource = null;
          }  
        }

        //  Event occurs when a table is closed
        private void _recordVM_TableClosed(object sender, EventArgs e)
        {
            try
            {
                // Errors from reloading are shown rather than thrown back to the view model
                // raising the event.
                WindowReloaded();
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //  Event occurs when window reloaded
        public void WindowReloaded() 
        {
            // Stopping the timer first keeps ticks from syncing while the layout is cleared and
            // the open tables are reloaded.
            StopTimer();
            ClearLayout();
            _recordVM.LoadOpenTables();
        }

        /// <summary>
        /// Safe to call before the timer exists or when it is already stopped.
        /// </summary>
        public void StopTimer()
        {
            if (_syncRecords != null)
            {
                if (_syncRecords.IsEnabled)
                {
                    _syncRecords.Stop();
                }
            }
        }

        public void StartTimer()
        {
            if (_syncRecords == null)
            {
                // The Tick handler is attached only here, once, so repeated StartTimer calls never
                // add a second handler.
                _syncRecords = new DispatcherTimer();
                _syncRecords.Tick += new EventHandler(_syncRecords_Tick);
                TimeSpan timeSpan = TimeSpan.FromSeconds(1);
                _syncRecords.Interval = timeSpan;
            }
            // Start is skipped while already running.
            if (!_syncRecords.IsEnabled)
            {
                _syncRecords.Start();
            }
        }

        /// <summary>
        /// Each field edit from the layout is passed to the view model with its name, new value and
        /// type; exceptions from EditRecord are shown, not thrown.
        /// </summary>
        private void _tableLayout_fieldValueChanged(object sender, FieldValueChangedEventArgs e)
        {
            try
            {
                _recordVM.EditRecord(e.FieldName, e.NewFieldValue, e.FieldType);
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs on the UI thread each second while the timer is enabled.
        /// </summary>
        private void _syncRecords_Tick(object sender, EventArgs e)
        {
            try
            {
                int newRow = _recordVM.SyncRecord();

                // -1 means there is no row to move to, so the navigator and the event flag stay as
                // they are.
                if (newRow == -1)
                {
                    return;
                }

                // Suppress field-change events while the navigator moves to the synced row, so
                // refilling the fields is not sent back to EditRecord as user edits; re-enabled
                // once the deferred binding has refilled the fields.
                _tableLayout._loadingComplete = false;
                navigator.MoveRecordTo(newRow);
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
                {
                    _tableLayout._loadingComplete = true;
                }));
            }
            catch (Exception ex)
            {
                // An exception stops polling so the same error box does not reappear every second.
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Error);
                StopTimer();
            }
        }

        /// <summary>
        /// Passes the deselected field list to the layout to change which rows are visible.
        /// </summary>
        private void _recordVM_DeselectedFields(object sender, FieldsDeselectedEvent e)
        {
            _tableLayout.RowVisibility(e.Fields);
        }

        //  Reload the current record when the panel is clicked
        private void DockGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A mouse-down anywhere on the dock grid reloads the current record from the view
                // model.
                _recordVM.RefreshCurrentRecord();
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, Properties.Resources.SRE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Runs the same stat query as the constructor, so uptime is sent only when reporting reads
        /// "T" at disposal time.
        /// </summary>
        public void Dispose()
        {
            String isstatreporting = "";
            if (GalronoConnection.Instance != null)
            {
                isstatreporting = ((MIProConnection)GalronoConnection.Instance).DoMbxQuery("DISCOVER", "isStatReporting;");
            }
            if (isstatreporting.Equals("T"))
            {
                usageTimer.Stop();
                TimeSpan ts = usageTimer.Elapsed;
                string exelocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                exelocation = System.IO.Path.GetDirectoryName(exelocation);
                exelocation = exelocation + string.Format("\\{0}", USAGE_EXE);
                if (File.Exists(exelocation))
                {
                    // Whole seconds are floored and zero is raised to one: 0.4 s reports 1 and
                    // 75.9 s reports 75.
                    int ElapsedSeconds = (int)Math.Floor(ts.TotalSeconds);
                    ElapsedSeconds = ElapsedSeconds == 0 ? 1 : ElapsedSeconds;
                    System.Diagnostics.Process.Start(exelocation, string.Format("-RAWID {0} -UPTIME \"{1}\"", GetStatsName().Replace(" ", "_"), ElapsedSeconds));
                }
            }
            if (_recordVM != null)
            {
                // Removing through new delegate instances works because delegate equality compares
                // target and method, so each handler attached in the constructor is detached here.
                _recordVM.IsLoaded -= new EventHandler<TableEvent>(_recordVM_IsLoaded);
                _recordVM.TableSaved -= new EventHandler<TableEvent>(_recordVM_TableSaved);
                _recordVM.SyncRecords -= new EventHandler<TableEvent>(_recordVM_SyncRecords);
                _recordVM.RecordDeleted -= new EventHandler<TaskCompleteEvent>(_recordVM_RecordDeleted);
                _recordVM.RecordAdded -= new EventHandler<TaskCompleteEvent>(_recordVM_RecordAdded);
                _recordVM.FilterFields -= new EventHandler<TableEvent>(_recordVM_FilterFields);
                _recordVM.DeselectedFields -= new EventHandler<FieldsDeselectedEvent>(_recordVM_DeselectedFields);
                _recordVM.TableClosed -= new EventHandler(_recordVM_TableClosed);
            }
            if (_tableLayout != null)
            {
                _tableLayout.fieldValueChanged -= new EventHandler<FieldValueChangedEventArgs>(_tableLayout_fieldValueChanged);
            }
            // The sync timer is stopped last, after the handlers are detached.
            StopTimer();
        }
    }
}
