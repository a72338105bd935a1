/*
 * Holds one TableRecord for the table picked in OpenTablesVM, exposes its CollectionView for
 * binding, and routes relay commands for add, delete, save, sync, field filtering, zoom and help
 * to that record. Picking a table runs OpenTables_TableSelected, which disposes the previous
 * TableRecord, builds a new one, reloads the column lookups and filter icon, and raises IsLoaded.
 * Most commands first call IsTableClosed, which raises TableClosed and stops the command when no
 * table is loaded or the loaded one is no longer open. Outcomes are mostly reported through events
 * that carry a success flag and the exception message, while EditRecord and SyncRecord let
 * exceptions reach the caller. The constructor calls LoadData, which subscribes to TableSelected;
 * without that subscription, picking a table loads nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Galrono.WPF.MVVM;
using SingleRecordEntryDock.Events;
using SingleRecordEntryDock.Models;
using System.Data;
using SingleRecordEntryDock.Properties;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using Galrono.Core.MIController;
using System.Windows.Forms;
namespace SingleRecordEntryDock.ViewModels
{
    public class RecordVM : NotifyPropertyChange
    {
        #region Private Properties
        private const int START_POSITION = 1;
        #endregion

        #region Properties
        /// <summary>
        /// Current table wrapper; null until the first table is picked, then replaced and disposed
        /// on every selection and after every save.
        /// </summary>
        private TableRecord _tableInfo;

        #region Events

        /// <summary>
        /// Raised only after the field visibility dialog is confirmed, carrying the updated lookup
        /// list.
        /// </summary>
        public event EventHandler<FieldsDeselectedEvent> DeselectedFields;

        public event EventHandler<TaskCompleteEvent> RecordDeleted;
        public event EventHandler<TaskCompleteEvent> RecordAdded;
        public event EventHandler<TableEvent> TableSaved;
        public event EventHandler<TableEvent> FilterFields;
        /// <summary>
        /// Raised after a table is picked and also after every save attempt, with the success flag,
        /// error text and table name.
        /// </summary>
        public event EventHandler<TableEvent> IsLoaded;
        public event EventHandler<TableEvent> SyncRecords;
        /// <summary>
        /// Raised with null event args by IsTableClosed, once for each check that finds no open
        /// table.
        /// </summary>
        public event EventHandler TableClosed;
        
        #endregion

        /// <summary>
        /// Description: Get/Set the OpenTables view model for table names
        /// Returns:     An OpenTablesVM that holds the open table names
        /// Params:      OpenTables
        /// </summary>
        public OpenTablesVM   OpenTables            { get; private set; }

        #region SaveTablePopup Tasks
        private bool _advancedTableFunctions;
        #endregion

        private string        _filterTooltip        = string.Empty;
        private string        _filterText           = string.Empty;
        private bool          _allowAddNewRecord    = false;
        private ImageSource   _filterIcon;
        /// <summary>
        /// Per-column visibility for the current table; null until a table is picked, then passed
        /// to the visibility dialog and replaced by its result.
        /// </summary>
        private List<ColumnLookup> _columnLookups;
        #endregion

        /// <summary>
        /// Binds each command to its handler, turns on AdvancedTableFunctions and calls LoadData;
        /// any exception here is caught and ignored, so later steps may not have run.
        /// </summary>
        public RecordVM()
        {
            try
            {
                #region Events
                AddNewRecordCommand      = new RelayCommand(new Action<object>(AddSingleRecord));
                CurrentRecordCommand     = new RelayCommand(new Action<object>(CurrentRecordSelection));
                DeleteRecordCommand      = new RelayCommand(new Action<object>(DeleteRecord));
                FilterFieldsCommand      = new RelayCommand(new Action<object>(FieldVisible));
                LoadNewTablesCommand     = new RelayCommand(new Action<object>(LoadNewTables));
                SyncAllRecordsCommand    = new RelayCommand(new Action<object>(SyncAllRecords));
                ZoomToSelectCommand      = new RelayCommand(new Action<object>(ZoomToSelectObject));
                SaveTableCommand         = new RelayCommand(new Action<object>(SaveTable));
                HelpCommand = new RelayCommand(new Action<object>(Help));
                #endregion

                AdvancedTableFunctions   = true;
                LoadData();
            }
            catch(Exception)
            {
                
            }
        }

        private void Help(object obj)
        {
            // Opens the help file at the path from the shared GalronoConnection instance, on a
            // fixed topic id.
            System.Windows.Forms.Help.ShowHelp(null, GalronoConnection.Instance.HelpPath, HelpNavigator.TopicId, "601132");
        }



        public bool AdvancedTableFunctions
        {
            get { return _advancedTableFunctions; }
            set
            {
                _advancedTableFunctions = value;
                OnPropertyChanged("AdvancedTableFunctions");
            }
        }
        #region Methods

        /// <summary>
        /// Resets the filter icon to the all-fields-visible state and creates a new OpenTablesVM
        /// whose table selection drives loading.
        /// </summary>
        public void LoadData()
        {
            UpdateFilterDisplay(false);

            //Load Data Widget Data (Tables)

            OpenTables                   = new OpenTablesVM();
            OpenTables.TableSelected    += OpenTables_TableSelected;
        }

        /// <summary>
        /// Commits pending edits, then rebuilds the TableRecord from the same table name so the
        /// view shows committed data, and restores the previous row id to choose StartRowIndex.
        /// </summary>
        private void SaveTable(object obj)
        {
            if (IsTableClosed()) { return; }

            string  errorMessage     = string.Empty;
            string  currentTableName = OpenTables.SelectedTable.Name;
            bool    saveSuccessful   = false;
            int     currentRowId;

            try
            {
                // The row id is read before commit and dispose so the same record can be found
                // again in the rebuilt table.
                currentRowId = _tableInfo.CurrentRowId;
                saveSuccessful = _tableInfo.CommitChanges();

                if (_tableInfo != null) { _tableInfo.Dispose(); }

                _tableInfo            = new TableRecord(OpenTables.SelectedTable.Name);
                _tableInfo.CurrentRowId = currentRowId;

                // GetRowIndex gives a negative value when the row is not found; then StartRowIndex
                // falls back to TableView.Count, the same value used after a fresh selection.
                var newRow = _tableInfo.GetRowIndex();
                if (newRow >= 0)
                    StartRowIndex = newRow;
                else
                    StartRowIndex = _tableInfo.TableView.Count;
            }
            catch (Exception e)
            { 
                errorMessage   = e.Message;
                saveSuccessful = false;
            }

            // Both events are raised whether the save succeeded or not; IsLoaded uses the table
            // name read before the save.
            if (TableSaved != null) { TableSaved(this, new TableEvent(saveSuccessful, errorMessage, _tableInfo.TableName, false)); }
            if (IsLoaded != null) { IsLoaded(this, new TableEvent(saveSuccessful, errorMessage, currentTableName, false)); }
        }

        /// <summary>
        /// Creates OpenTables only if missing (this path adds no TableSelected handler), clears the
        /// selection, then reloads the list of open tables.
        /// </summary>
        public void LoadOpenTables()
        {
            if (OpenTables == null) 
                OpenTables = new OpenTablesVM();

            OpenTables.SelectedTable = null;
            OpenTables.LoadOpenTables();
        }

        /// <summary>
        /// Also called directly with null arguments by SyncRecord to reload the selected table from
        /// scratch.
        /// </summary>
        private void OpenTables_TableSelected(object sender, System.EventArgs e)
        {
            if (OpenTables.SelectedTable == null) { return; }

            // The old record is disposed first; if the constructor below throws, _tableInfo still
            // refers to this disposed instance.
            if (_tableInfo != null) 
                _tableInfo.Dispose();

            string errorMessage = string.Empty;
            bool tableLoadSuccess = true;
            bool isStructureTable = false;
            string tableName = OpenTables.SelectedTable.Name;

            try
            {

                _tableInfo = new TableRecord(OpenTables.SelectedTable.Name);
                // The structure-table flag is passed on in the IsLoaded event.
                isStructureTable = _tableInfo.TableMetadata.IsStructureTable();
                
                _columnLookups = _tableInfo.GetColumnLookups();
                // The icon switches to the fields-hidden state when at least one column lookup has
                // IsVisible set to false.
                UpdateFilterDisplay(_columnLookups.Where(x=>x.IsVisible == false).Any());

                // New records can be added only when the underlying table is not mappable.
                AllowAddNewRecord = !_tableInfo.MITable.IsMappable;
                StartRowIndex     = _tableInfo.TableView.Count;
            }
            catch (Exception ex)
            { 
                errorMessage       = ex.Message;
                tableLoadSuccess  = false;
            }

            if (IsLoaded != null)
                IsLoaded(this, new TableEvent(tableLoadSuccess, errorMessage, tableName, isStructureTable));
        }

        /// <summary>
        /// Reads through _tableInfo with no null check, so it fails before the first table is
        /// loaded; the handlers here read it only after IsTableClosed.
        /// </summary>
        public CollectionView DefaultView
        {
            get { return _tableInfo.TableView; }
        }
        #endregion
        /// <summary>
        /// Switches icon and tooltip between the filtered and all-visible resources; the icon is
        /// loaded from a relative URI.
        /// </summary>
        private void UpdateFilterDisplay(bool tableFiltered)
        {
            if (tableFiltered)
            {
                FilterIcon = new BitmapImage(new Uri(Resources.FILTERED_ICON, UriKind.Relative));
                FilterTooltip = Resources.TOOLTIP_FIELDS_HIDDEN;
            }
            else
            {
                FilterIcon = new BitmapImage(new Uri(Resources.TABLE_ICON, UriKind.Relative));
                FilterTooltip = Resources.TOOLTIP_ALL_FIELDS_VISIBLE;
            }
        }

        #region Interface Properties
        public string FilterTooltip
        {
            get{ return _filterTooltip; }
            set
            {
                _filterTooltip = value;
                OnPropertyChanged("FilterTooltip");
            }
        }

        public string FilterText
        {
            get { return _filterText;  }
            set
            {
                _filterText = value;
                OnPropertyChanged("FilterText");
            }
        }

        #endregion
        #region Commands

        public IRelayCommand HelpCommand { get; internal set; }

        public IRelayCommand ZoomToSelectCommand { get; internal set; }

        #region File Menu
        public IRelayCommand SaveTableCommand { get; internal set; }
        #endregion
        #region Load New Table Menu

        public IRelayCommand LoadNewTablesCommand { get; internal set; }
        #endregion

        public IRelayCommand CurrentRecordCommand { get; internal set; }
        public bool AllowAddNewRecord
        {
            get { return _allowAddNewRecord; }
            set
            {
                _allowAddNewRecord = value;
                OnPropertyChanged("AllowAddNewRecord");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; set to the row count on selection, or
        /// to the restored row position after a save.
        /// </summary>
        public int StartRowIndex { get; set; }

        #region Fields Tab
        public IRelayCommand SyncAllRecordsCommand { get; internal set; }

        public IRelayCommand FilterFieldsCommand   { get; internal set; }
        #endregion
        #region Record Tab
        public IRelayCommand AddNewRecordCommand   { get; internal set; }
        public IRelayCommand DeleteRecordCommand { get; internal set; }

        #endregion
        #endregion

        #region Command Methods

        private void ZoomToSelectObject(object obj)
        {
            if (IsTableClosed()) { return; }

            _tableInfo.ZoomToSelectedObject(obj);
        }

        private void LoadNewTables(object obj)
        {
            OpenTables.LoadOpenTables();
        }

        private void CurrentRecordSelection(object obj)
        {
            if (IsTableClosed()) { return; }

            // Passes the view's current item so the table wrapper moves to the record shown in the
            // view.
            _tableInfo.MoveNextRecord(DefaultView.CurrentItem);
        }

        public void RefreshCurrentRecord()
        {
            if (IsTableClosed()) { return; }

            _tableInfo.RefreshCurrentRecord();
        }

        /// <summary>
        /// Returns false when no table is open; otherwise returns UpdateRecord's result for the
        /// view's current item, and any exception reaches the caller unchanged.
        /// </summary>
        internal bool EditRecord(string fieldName, string newFieldValue, Galrono.Core.MIController.ColumnType fieldType)
        {
            bool saveSuccess = false;
            if (IsTableClosed()) { return saveSuccess; }
            try
            {
                saveSuccess = _tableInfo.UpdateRecord(DefaultView.CurrentItem, fieldName, newFieldValue, fieldType);
            }
            catch(Exception)
            {
                throw;
            }
            return saveSuccess;
        }

        /// <summary>
        /// Returns -1 when no table is open or SelectRecord reports failure, otherwise the row
        /// index of the selected record.
        /// </summary>
        public int SelectRecord()
        {
            if (IsTableClosed()) { return -1; }

            if (_tableInfo.SelectRecord())
            {
                return _tableInfo.GetRowIndex();
            }

            return -1;
        }

        /// <summary>
        /// Reports the result through SyncRecords; when no table is open it returns after
        /// IsTableClosed raises TableClosed, without raising SyncRecords.
        /// </summary>
        public void SyncAllRecords(object obj)
        {
            bool syncSuccessful = true;
            string errorMessage = string.Empty;
            if (IsTableClosed()) { return; }

            try
            {  syncSuccessful = _tableInfo.SyncAllRecords(); }
            catch(Exception e)
            {
                errorMessage   = e.Message;
                syncSuccessful = false;
            }
            
            if (SyncRecords != null) { SyncRecords(this, new TableEvent(syncSuccessful, errorMessage, _tableInfo.TableName, false)); }
        }

        /// <summary>
        /// Handles three cases: records in sync returns the selected record's row index; records
        /// added runs AddMapRecords and returns the resulting row index; any other state reloads
        /// the whole table and returns -1.
        /// </summary>
        public int SyncRecord()
        {
            int rowIndex = -1;

            try
            {
                if (IsTableClosed()) { return -1; }

                if (_tableInfo.RecordsInSync())
                {
                    rowIndex = SelectRecord();
                }
                else 
                    if (_tableInfo.RecordsAdded())
                    {
                        bool addRecordSuccessful = true;
                        string errorMessage = string.Empty;
                        try
                        { 
                            addRecordSuccessful = _tableInfo.AddMapRecords();
                            rowIndex = _tableInfo.GetRowIndex();
                        }
                        catch(Exception e)
                        {
                            errorMessage = e.Message;
                            addRecordSuccessful = false;
                        }
                        // A successful map add raises no event; RecordAdded is raised only with
                        // the failure and its message.
                        if(addRecordSuccessful == false)
                            if(RecordAdded != null)
                                RecordAdded(this, new TaskCompleteEvent(addRecordSuccessful, errorMessage));
                        
                    }
                    else
                    {
                        // Reloading rebuilds the TableRecord and column lookups and raises
                        // IsLoaded; rowIndex stays -1.
                        OpenTables_TableSelected(null, null);
                    }
            }
            catch(Exception)
            {
                throw;
            }

            return rowIndex;
        }

        public ImageSource FilterIcon
        {
            get { return _filterIcon; }
            set
            {
                _filterIcon = value;
                OnPropertyChanged("FilterIcon");
            }
        }

        /// <summary>
        /// Every call that finds the table closed raises TableClosed, so each guarded command
        /// reports a closed table on its own.
        /// </summary>
        private bool IsTableClosed()
        {
            bool tableClosed = _tableInfo == null || _tableInfo.IsTableOpen() == false;

            if (tableClosed && TableClosed != null)
                TableClosed(this, null);

            return tableClosed;
        }

        #region Fields Tab

        /// <summary>
        /// After a successful add the view moves to its last item, taken as the new row, and the
        /// record wrapper moves to it; RecordAdded is raised in every case past the closed-table
        /// check, with false and an empty message when AddRecord returns false.
        /// </summary>
        public void AddSingleRecord(object parameter)
        {
            if (IsTableClosed()) { return; }

            bool   taskCompleted = false;
            string errorMessage  = string.Empty;

            try
            {
                if (_tableInfo.AddRecord())
                {
                    DefaultView.MoveCurrentToLast();
                    _tableInfo.MoveNextRecord(DefaultView.CurrentItem);
                    taskCompleted = true;
                }
            }
            catch(Exception exc)
            {
                errorMessage = exc.Message;
            }

            //Raise events for feedback on individual records
            if (RecordAdded != null) { RecordAdded(this, new TaskCompleteEvent(taskCompleted, errorMessage)); }
        }

        /// <summary>
        /// After a successful delete, MoveNextRecord is called with whatever item the view reports
        /// as current at that point; RecordDeleted is raised with the outcome.
        /// </summary>
        public void DeleteRecord(object obj)
        {
            if (IsTableClosed()) { return; }

            bool taskCompleted  = false;
            string errorMessage = string.Empty;

            try
            {
                if (_tableInfo.DeleteRecord(DefaultView.CurrentItem))
                {
                    _tableInfo.MoveNextRecord(DefaultView.CurrentItem);
                    taskCompleted = true;
                }   
            }
            catch(Exception exc)
            {
                errorMessage = exc.Message;
            }

            if (RecordDeleted != null) { RecordDeleted(this, new TaskCompleteEvent(taskCompleted, errorMessage)); }
        }

        /// <summary>
        /// Shows a 250 by 300 modal dialog over the current lookups; the new choices are kept only
        /// when the dialog returns true and a DeselectedFields handler is attached, otherwise they
        /// are discarded.
        /// </summary>
        private void FieldVisible(object parameter)
        {
            try
            {
                if (IsTableClosed()) { return; }

                DialogService dialogService = new DialogService();

                FieldsVisibleVM VM = new FieldsVisibleVM(_columnLookups);

                var response = dialogService.ShowDialog("Field Visibility", VM, 250, 300);

                if (response.HasValue && response.Value)
                {
                    if (DeselectedFields != null)
                    {
                        _columnLookups = VM.SelectedFields;
                        UpdateFilterDisplay(_columnLookups.Where(x => x.IsVisible == false).Any());
                        DeselectedFields(this, new FieldsDeselectedEvent(_columnLookups));
                    }
                }
            }
            catch(Exception exc)
            {
                // Dialog or update errors are reported through FilterFields with a false flag and
                // the exception message.
                if (FilterFields != null) { FilterFields(this, new TableEvent(false, exc.Message, _tableInfo.TableName, false)); }
            }
        }
        #endregion

        /// <summary>
        /// The setter stores the list without updating the filter icon or raising a property
        /// change.
        /// </summary>
        public List<ColumnLookup> ColumnLookups
        {
            get { return _columnLookups; }
            set { _columnLookups = value; }
        }
        #endregion
    }
}
