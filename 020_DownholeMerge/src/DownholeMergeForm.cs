/*
 * Lets the user pick assay tables of the current drillhole project, and fields from them, then
 * builds one output table whose intervals split every hole at each from and to depth found in any
 * chosen table. On load the form binds to the project, reads the hole, from and to field names
 * from the first assay table's metadata, and lists the assay tables; checking a table puts its
 * other fields into the item selector. OK validates the choice, names the merged columns and
 * starts a background worker. The worker builds the intervals in temporary tables of the project's
 * cache database, fills each interval from every table, and saves the result. On completion the
 * form opens the output and can register it in the project and refresh the cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

using Galrono;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.SqlCompact;
using Galrono.IO.MapInfoProvider;
using Galrono.Drillholes.Desurvey;
using Galrono.Windows.Forms;


namespace DownholeMerge
{
    public partial class DownholeMergeForm : UtilityForm
    {
        /// <summary>
        /// Carries everything the background merge needs in one object, because RunWorkerAsync
        /// takes a single argument. The form also keeps the instance in _workerParameter, so
        /// RunWorkerCompleted can read the field list and the add-to-project flag after the worker
        /// ends.
        /// </summary>
        private class WorkerParameter
        {
            /// <summary>
            /// Fields in the order they were moved to the selected list; this order sets the column
            /// order of the output and the order used to read values back from each source table.
            /// </summary>
            public List<TableFieldInfo> _selectedFieldInfos;
            public string _outputTable;
            /// <summary>
            /// The form passes its progress bar here, so the worker reports progress through it and
            /// polls IsAborting to stop early.
            /// </summary>
            public IProgressCallback _progressCallback;
            public bool _addToDrillholeProject;

            public WorkerParameter(List<TableFieldInfo> selectedFieldInfos, string outputTable, IProgressCallback progressCallback, bool addToDrillholeProject)
            {
                _selectedFieldInfos = selectedFieldInfos;
                _outputTable = outputTable;
                _progressCallback = progressCallback;
                _addToDrillholeProject = addToDrillholeProject;
            }
        }

        /// <summary>
        /// Data store connected to "DRILLHOLE" in PickStore; RefreshCache reuses it to reopen the
        /// project after the cache is rebuilt.
        /// </summary>
        private DataStore _dataStore;

        private MapInfoDrillholeProject _drillholeProject;
        /// <summary>
        /// Project name captured at load; the Activated handler compares it with the current
        /// project to detect a switch made outside this form.
        /// </summary>
        private string _currentDrillholeProject;
        /// <summary>
        /// Set once the form has decided to close because the project changed, so later Activated
        /// events do not alert and close again.
        /// </summary>
        private bool _closing;

        /// <summary>
        /// Snapshot of the host's open table names that NeedsUpdate compares against and refreshes.
        /// </summary>
        private string[] _openTables;

        private List<string> _assayTables;

        private bool _loadedSuccessfully = true;
        /// <summary>
        /// False only when loading found no drillhole project while UseOwnerParenting is set; in
        /// that case the form is not closed, so the owner reads this to decide whether to show it.
        /// </summary>
        public bool LoadedSuccessfully
        {
            get { return _loadedSuccessfully; }
        }

        /// <summary>
        /// Guard that makes LoadDownholeTableList return at once if it is entered again while it is
        /// still rebuilding the list.
        /// </summary>
        private bool _loadingSections;

        private WorkerParameter _workerParameter;

        /// <summary>
        /// Names of the hole, from and to fields in the first assay table, set by
        /// SetSpecialFieldName; they are left out of the selectable fields and later checked
        /// against the output table's field positions.
        /// </summary>
        private string _holeIdFieldName;
        private string _fromFieldName;
        private string _toFieldName;

        /// <summary>
        /// The host connection must exist before Load runs, because every load step queries it.
        /// </summary>
        public DownholeMergeForm()
        {
            InitializeComponent();

            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        /// <summary>
        /// Opens the save dialog at the folder and name already typed, and writes the choice back
        /// into the edit box.
        /// </summary>
        private void fileSelectBtn_Click(object sender, EventArgs e)
        {
            // Path.GetDirectoryName and Path.GetFileName can throw on text that is not a valid
            // path; the catch then just offers the raw text as the file name.
            try
            {
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(outputFileEdit.Text);
                saveFileDialog.FileName = Path.GetFileName(outputFileEdit.Text);
            }
            catch
            {
                saveFileDialog.FileName = outputFileEdit.Text;
            }

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                outputFileEdit.Text = saveFileDialog.FileName;
                // A value past the end puts the caret after the last character, so the end of a
                // long path stays in view.
                outputFileEdit.SelectionStart = 999;
                // Setting Text in code does not raise Validating, so it is called directly to
                // refresh the warning and error icons and normalise the name.
                outputFileEdit_Validating(outputFileEdit, new CancelEventArgs());
            }
        }

        /// <summary>
        /// Runs the load steps in a fixed order: PickStore must succeed first, since the field
        /// names, table list and default output path all read the project. SetSpecialFieldName runs
        /// before LoadDownholeTableList because checking each table raises ItemCheck, which uses
        /// those names to leave the key fields out.
        /// </summary>
        private void DownholeMergeForm_Load(object sender, EventArgs e)
        {
            if (!PickStore())
            {
                AlertUser(Properties.Resources.ErrorNoDrillholeProject);
                if (UseOwnerParenting)
                {
                    _loadedSuccessfully = false;
                }
                else
                {
                    Close();
                }
                return;
            }
            _currentDrillholeProject = _mapInfo.GetDrillholeProject();
            SetSpecialFieldName();
            LoadDownholeTableList();
            SetOutputFileName();
        }

        /// <summary>
        /// Connects the data store and opens the project named by the connection; returns false
        /// when no project name is set, so Load can report that no drillhole project is open.
        /// </summary>
        private bool PickStore()
        {
            _dataStore = new DataStore(MapInfoProvider.Instance);
            _dataStore.Connect("DRILLHOLE");
            string strProject = ((MapInfoConnection)_dataStore.Connection).DrillholeProject();
            if (String.IsNullOrEmpty(strProject))
            {
                return false;
            }
            _drillholeProject = new MapInfoDrillholeProject(_dataStore, strProject);
            if (_drillholeProject == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the form when the host's drillhole module has stopped or a different project is
        /// now current, because the loaded tables and field names would no longer match. Nothing is
        /// checked until Load has set both the project and its name.
        /// </summary>
        private void DownholeMergeForm_Activated(object sender, EventArgs e)
        {
            if (_closing)
            {
                return;
            }
            if (_drillholeProject != null && _currentDrillholeProject != null)
            {
                if (!_mapInfo.GetDrillholeModuleRunning() || _currentDrillholeProject != _mapInfo.GetDrillholeProject())
                {
                    _closing = true;
                    AlertUser(Properties.Resources.ErrorDrillholeProjectChanged);
                    Close();
                }
            }
        }

        /// <summary>
        /// Reports whether the host's list of open tables differs from the last snapshot, comparing
        /// length first and then each name in order, and saves the new list whenever it differs.
        /// The first call always returns true. For example, ["A","B"] followed by ["B","A"] counts
        /// as a change.
        /// </summary>
        private bool NeedsUpdate()
        {
            string[] openTables = _mapInfo.GetTableArray();
            if (_openTables == null)
            {
                _openTables = openTables;
                return true;
            }
            if (_openTables.Length != openTables.Length)
            {
                _openTables = openTables;
                return true;
            }
            for (int i = 0; i < openTables.Length; i++)
            {
                if (_openTables[i] != openTables[i])
                {
                    _openTables = openTables;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the checked list from the project's assay tables, keeping the previous
        /// selection when that name still exists and otherwise selecting the first entry.
        /// </summary>
        private void LoadDownholeTableList()
        {
            if (_loadingSections || _drillholeProject == null)
            {
                return;
            }

            _loadingSections = true;
            try
            {
                string selectedItem = String.Empty;
                if (tableListBox.SelectedIndex >= 0)
                {
                    // The selection is read before Items.Clear, which would reset SelectedIndex.
                    selectedItem = tableListBox.SelectedItem as string;
                }

                tableListBox.BeginUpdate();
                tableListBox.Items.Clear();

                int numberOfTables = _drillholeProject.AssayTables.Length;
                _assayTables = new List<string>(numberOfTables);
                for (int i = 0; i < numberOfTables; i++)
                {
                    String tableName = _drillholeProject.AssayTables[i].Name;
                    _assayTables.Add(tableName);
                    int indx = tableListBox.Items.Add(tableName);
                    // Every table starts checked; SetItemChecked raises ItemCheck, so each table's
                    // fields are added to the unselected list here.
                    tableListBox.SetItemChecked(indx, true);

                    if (selectedItem == tableName)
                    {
                        tableListBox.SelectedIndex = indx;
                    }
                }

                if (tableListBox.SelectedIndex == -1 && tableListBox.Items.Count > 0)
                {
                    tableListBox.SelectedIndex = 0;
                }
                tableListBox.EndUpdate();
            }
            finally
            {
                _loadingSections = false;
            }
        }

        /// <summary>
        /// Reads which fields of the first assay table are the hole id, from and to fields; every
        /// assay table is assumed to use the same names. The metadata holds 1-based field numbers,
        /// so each one is reduced by one before GetTableFieldName. For example, a DFrom value of
        /// "2" names the table's second field. Int32.Parse throws if a value is missing or not an
        /// integer.
        /// </summary>
        private void SetSpecialFieldName()
        {
            if (_drillholeProject != null && _drillholeProject.AssayTables.Length > 0)
            {
                DrillholeTable baseTable = _drillholeProject.AssayTables[0];
                string tableName = baseTable.Name;

                int hole_id_field = Int32.Parse(_mapInfo.GetTableMetadata(
                    tableName, "\\Discover\\xsects\\dhdata\\DH"));
                int from_field = Int32.Parse(_mapInfo.GetTableMetadata(
                    tableName, "\\Discover\\xsects\\dhdata\\DFrom"));
                int to_field = Int32.Parse(_mapInfo.GetTableMetadata(
                    tableName, "\\Discover\\xsects\\dhdata\\DTo"));

                _holeIdFieldName = _mapInfo.GetTableFieldName(tableName, hole_id_field - 1);
                _fromFieldName = _mapInfo.GetTableFieldName(tableName, from_field - 1);
                _toFieldName = _mapInfo.GetTableFieldName(tableName, to_field - 1);
            }
        }

        /// <summary>
        /// While the merge is running this button only asks it to stop: the worker polls IsAborting
        /// between steps, and RunWorkerCompleted resets the buttons afterwards. Otherwise it closes
        /// the form.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            if (backgroundWorkerMerge.IsBusy)
            {
                progressBar.IsAborting = true;
            }
            else
            {
                this.Close();
            }
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601123");
        }

        /// <summary>
        /// Shows a warning, but allows the save, when the file already exists, and an error that
        /// blocks focus change when the name is empty. Only a non-empty name is replaced by the
        /// host's ValidFilename result. Callers that pass a new CancelEventArgs start with Cancel
        /// false.
        /// </summary>
        private void outputFileEdit_Validating(object sender, CancelEventArgs e)
        {
            string fileName = outputFileEdit.Text;
            if (File.Exists(fileName))
            {
                _warningProvider.SetError(fileSelectBtn, Properties.Resources.WarningFileExists);
            }
            else
            {
                _warningProvider.SetError(fileSelectBtn, String.Empty);
            }

            if (fileName.Length < 1)
            {
                _errorProvider.SetError(fileSelectBtn, Properties.Resources.ErrorNoFilename);
                e.Cancel = true;
            }
            else
            {
                _errorProvider.SetError(fileSelectBtn, String.Empty);
            }
            if (!e.Cancel)
            {
                outputFileEdit.Text = _mapInfo.ValidFilename(fileName);
            }
        }

        /// <summary>
        /// ItemCheck is raised before the state changes, so e.NewValue is the state being set.
        /// Checking a table adds each of its fields except the hole, from and to fields to the
        /// unselected list; unchecking removes that table's fields from both lists.
        /// </summary>
        private void tableListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            string tableName = tableListBox.Items[e.Index] as string;
            if (e.NewValue == CheckState.Checked)
            {
                string[] fieldNames = _mapInfo.GetTableFieldArray(tableName);
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    if (fieldNames[i] != _holeIdFieldName
                        && fieldNames[i] != _fromFieldName
                        && fieldNames[i] != _toFieldName)
                    {
                        // The stored index is the field's 0-based position in the host table;
                        // SetCacheFieldNames later uses it to find the matching cache column.
                        ColumnType fieldType = _mapInfo.GetTableFieldType(tableName, fieldNames[i]);
                        switch (fieldType)
                        {
                            case ColumnType.Decimal:
                                // For decimal fields the width plus the number of decimals is
                                // stored as the length; for example, width 10 with 3 decimals
                                // gives 13. CheckRecordLength adds up these lengths.
                                itemSelect.UnSelectedListBox.Items.Add(new TableFieldInfo(
                                    tableName, 
                                    fieldNames[i], 
                                    i,
                                    fieldType,
                                    _mapInfo.GetTableFieldWidth(tableName, fieldNames[i])+_mapInfo.GetTableFieldDecimals(tableName, fieldNames[i])));
                                break;
                            default:
                                itemSelect.UnSelectedListBox.Items.Add(new TableFieldInfo(
                                    tableName, 
                                    fieldNames[i], 
                                    i,
                                    fieldType, 
                                    _mapInfo.GetTableFieldWidth(tableName, fieldNames[i])));
                                break;
                        }
                    }
                }
            }
            else
            {
                RemoveTableFieldsFromList(itemSelect.UnSelectedListBox, tableName);
                RemoveTableFieldsFromList(itemSelect.SelectedListBox, tableName);
            }
        }

        /// <summary>
        /// Collects the matching indices from first to last and then removes them from the stack,
        /// last first, so each removal leaves the earlier indices valid. For example, matches at 1
        /// and 3 are removed as 3 then 1. Every item is expected to be a TableFieldInfo.
        /// </summary>
        private void RemoveTableFieldsFromList(ListBox listBox, string tableName)
        {
            Stack<int> stack = new Stack<int>();
            int numItems = listBox.Items.Count;
            for (int i = 0; i < numItems; i++)
            {
                TableFieldInfo info = listBox.Items[i] as TableFieldInfo;
                if (info.TableName == tableName)
                {
                    stack.Push(i);
                }
            }
            while (stack.Count > 0)
            {
                listBox.Items.RemoveAt(stack.Pop());
            }
        }

        /// <summary>
        /// Proposes a default output file in the project folder, and only when that folder exists,
        /// so the user normally just confirms it.
        /// </summary>
        private void SetOutputFileName()
        {
            string projectPath = _mapInfo.GetDrillholeProjectPath();
            if (!string.IsNullOrEmpty(projectPath) && Directory.Exists(projectPath))
            {
                string outputTable = String.Format("{0}.tab", Properties.Resources.DefaultOutputTableName);
                outputFileEdit.Text = Path.Combine(projectPath, outputTable);
                outputFileEdit_Validating(this.outputFileEdit, new CancelEventArgs());
            }
        }

        /// <summary>
        /// Checks run in this order, and each failure alerts and returns: child validation, at
        /// least two tables checked, at least two fields selected, total record length, a non-empty
        /// and valid path, an existing folder for a new file, and unique merged names. When the
        /// table list is empty nothing happens.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (!this.ValidateChildren())
            {
                return;
            }
            // Only the count of checked tables is tested here; the tables actually merged are
            // those that own the selected fields.
            if (tableListBox.Items.Count > 0)
            {
                if (tableListBox.CheckedIndices.Count < 2)
                {
                    AlertUser(Properties.Resources.PleaseSelectAtLeastTwoTables);
                    return;
                }

                List<TableFieldInfo> selectedFieldInfos = new List<TableFieldInfo>();
                if (itemSelect.SelectedItems.Length < 2)
                {
                    AlertUser(Properties.Resources.PleaseSelectAtLeastTwoFields);
                    return;
                }
                for (int i = 0; i < itemSelect.SelectedItems.Length; i++)
                {
                    selectedFieldInfos.Add(itemSelect.SelectedItems[i] as TableFieldInfo);
                }

                if (!CheckRecordLength(selectedFieldInfos))
                {
                    AlertUser(Properties.Resources.ErrorRecordTooLong);
                    return;
                }

                string outputTable = outputFileEdit.Text;
                if (String.IsNullOrEmpty(outputTable))
                {
                    AlertUser(Properties.Resources.PleaseSetOutputTable);
                    return;
                }
                if (outputTable.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                {
                    AlertUser(Properties.Resources.InvalidPathFileName);
                    return;
                }
                // An existing output file is closed in the host first, so the save can replace it.
                if (File.Exists(outputTable))
                {
                    _mapInfo.CloseTabFile(outputTable);
                }
                else
                {
                    FileInfo info = new FileInfo(outputTable);
                    if (!info.Directory.Exists)
                    {
                        AlertUser(Properties.Resources.NonExistsDirectory);
                        return;
                    }
                    if (info.Name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    {
                        AlertUser(Properties.Resources.InvalidPathFileName);
                        return;
                    }
                }

                // SetMergedFieldNames also assigns MergedFieldName to each field, which the worker
                // uses as column names, so it must run before the worker starts.
                if (!SetMergedFieldNames(selectedFieldInfos))
                {
                    AlertUser(Properties.Resources.DuplicateFieldNames);
                    return;
                }

                // The form switches to running mode: the progress bar appears and OK is hidden so
                // the merge cannot start twice. RunWorkerCompleted switches it back.
                progressBar.Value = 0;
                progressBar.IsAborting = false;
                progressBar.Visible = true;

                okButton.Visible = false;
                cancelBtn.Text = Properties.Resources.Cancel;

                _workerParameter = new WorkerParameter(selectedFieldInfos, outputTable, progressBar, addTableCheck.Checked);
                backgroundWorkerMerge.RunWorkerAsync(_workerParameter);
            }
        }

        /// <summary>
        /// Sums the stored field lengths and accepts a total of up to 4000. For example, lengths
        /// 2000, 1500 and 600 total 4100 and are rejected, while 2000 and 2000 total exactly 4000
        /// and pass.
        /// </summary>
        private bool CheckRecordLength(List<TableFieldInfo> selectedFieldInfos)
        {
            int recordLength = 0;
            for (int i = 0; i < selectedFieldInfos.Count; i++)
            {
                recordLength += selectedFieldInfos[i].FieldLength;
            }
            return recordLength <= 4000;
        }

        /// <summary>
        /// Sets each merged name to the field's ToString text, shortening any name longer than 31
        /// characters to 31 by cutting it and adding "_" and a three-digit counter kept per source
        /// table. Returns false if any two merged names end up the same. For example, a
        /// 40-character name that is the first long name of its table keeps 27 characters and gets
        /// "_001"; the next long name from that table gets "_002".
        /// </summary>
        private bool SetMergedFieldNames(List<TableFieldInfo> selectedFieldInfos)
        {
            Dictionary<string, int> countDictionary = new Dictionary<string, int>();
            foreach (TableFieldInfo info in selectedFieldInfos)
            {
                info.MergedFieldName = info.ToString();
                if (info.MergedFieldName.Length > 31)
                {
                    if (!countDictionary.ContainsKey(info.TableName))
                    {
                        countDictionary[info.TableName] = 0;
                    }
                    countDictionary[info.TableName]++;
                    string subFieldStr = countDictionary[info.TableName].ToString("000", CultureInfo.InvariantCulture);
                    int subLength = subFieldStr.Length;
                    info.MergedFieldName = info.MergedFieldName.Substring(0, 31 - subLength - 1) + "_" + subFieldStr;
                }
            }
            // Every repeat of a name is recorded, so one duplicate is enough to make the result
            // false.
            List<string> mergedTableNameList = new List<string>();
            List<string> sameNamedTableList = new List<string>();
            foreach (TableFieldInfo info in selectedFieldInfos)
            {
                if (mergedTableNameList.Contains(info.MergedFieldName))
                {
                    sameNamedTableList.Add(info.MergedFieldName);
                }
                else
                {
                    mergedTableNameList.Add(info.MergedFieldName);
                }
            }

            return sameNamedTableList.Count == 0;
        }

        /// <summary>
        /// Replaces each field's cache name with the cache column whose metadata records the
        /// field's original index, passing the current cache name as the last argument.
        /// </summary>
        private void SetCacheFieldNames(DbConnection connection, List<TableFieldInfo> selectedFieldInfos)
        {
            foreach (TableFieldInfo info in selectedFieldInfos)
            {
                info.CacheFieldName = DbMetadata.GetFieldNameFromMetadata(
                    connection,
                    info.TableName,
                    DbMetadata.METADATA_ORIG_FIELD_INDEX,
                    info.Index.ToString(),
                    info.CacheFieldName);
            }
        }

        /// <summary>
        /// Runs on the worker thread and returns false when stopped through the progress callback.
        /// Every from and to depth of the chosen tables goes into _Merge_Temp_All_, and intervals
        /// whose from equals their to into _Merge_Temp_Point_. The distinct sorted depths become
        /// consecutive intervals in _MERGE_TEMP_, the point intervals are appended, and columns are
        /// added and filled before the result is saved.
        /// </summary>
        private bool DoDownholeMerge(List<TableFieldInfo> selectedFieldInfos, string outputTable, IProgressCallback progress)
        {
            // Distinct source tables, in the order their first selected field appears.
            List<string> selectedTables = new List<string>();
            foreach (TableFieldInfo info in selectedFieldInfos)
            {
                if (!selectedTables.Contains(info.TableName))
                {
                    selectedTables.Add(info.TableName);
                }
            }

            if (progress != null && progress.IsAborting)
            {
                return false;
            }

            // The merge runs inside the project's cache database, where each assay table is read
            // through its CollarID_DB, FromDepth_DB and ToDepth_DB columns.
            string connectionString = SqlCompact.DefaultConnectionString(_drillholeProject.CachePath);
            using (DbConnection _connection = SqlCompact.CreateDbConnection(connectionString))
            {
                if (_connection.State != ConnectionState.Open)
                {
                    _connection.Open();
                }

                SetCacheFieldNames(_connection, selectedFieldInfos);

                using (DbCommand _tempCommand = _connection.CreateCommand())
                {
                    // Leftover tables from an earlier run are dropped first, so the CREATE TABLE
                    // statements below do not fail.
                    RemoveTempTables(_tempCommand, "_MERGE_TEMP_");
                    RemoveTempTables(_tempCommand, "_Merge_Temp_All_");
                    RemoveTempTables(_tempCommand, "_Merge_Temp_Point_");

                    // Hole ids are stored as nvarchar(30) in all three temporary tables.
                    _tempCommand.CommandText = 
                        string.Format(CultureInfo.InvariantCulture, 
                        "CREATE TABLE _MERGE_TEMP_ ({0} nvarchar(30),{1} float,{2} float)", 
                        "CollarID_DB", "FromDepth_DB", "ToDepth_DB");
                    _tempCommand.ExecuteNonQuery();

                    _tempCommand.CommandText = 
                        string.Format(CultureInfo.InvariantCulture, 
                        "CREATE TABLE _Merge_Temp_All_ ({0} nvarchar(30),{1} float)", 
                        "CollarID_DB", "FromDepth_DB");
                    _tempCommand.ExecuteNonQuery();

                    _tempCommand.CommandText =
                        string.Format(CultureInfo.InvariantCulture, 
                        "CREATE TABLE _Merge_Temp_Point_ ({0} nvarchar(30),{1} float, {2} float)", 
                        "CollarID_DB", "FromDepth_DB", "ToDepth_DB");
                    _tempCommand.ExecuteNonQuery();

                    if (progress != null && progress.IsAborting)
                    {
                        return false;
                    }
                    try
                    {
                        IProgressCallback group = null;
                        if (progress != null)
                        {
                            group = progress.CreateProgressGroup();
                            // One step per table, one for building the intervals and one for
                            // adding the point intervals.
                            group.Begin(0, selectedTables.Count+2);
                        }
                        for (int i = 0; i < selectedTables.Count; i++)
                        {
                            _tempCommand.CommandText =
                                string.Format(CultureInfo.InvariantCulture, 
                                "INSERT INTO _Merge_Temp_All_ SELECT {0},{1} FROM {2}", 
                                "CollarID_DB", "FromDepth_DB", selectedTables[i]);
                            // From and to depths go into the same column, so both ends of every
                            // source interval become split points. For example, a table with (0,3)
                            // and another with (2,5) give depths 0, 2, 3 and 5 for that hole.
                            _tempCommand.ExecuteNonQuery();

                            _tempCommand.CommandText =
                                string.Format(CultureInfo.InvariantCulture, 
                                "INSERT INTO _Merge_Temp_All_ SELECT {0},{1} FROM {2}", 
                                "CollarID_DB", "ToDepth_DB", selectedTables[i]);
                            _tempCommand.ExecuteNonQuery();

                            _tempCommand.CommandText = 
                                string.Format(CultureInfo.InvariantCulture, 
                                "INSERT INTO _Merge_Temp_Point_ SELECT {0},{1},{2} FROM {3} WHERE {1}={2}", 
                                "CollarID_DB", "FromDepth_DB", "ToDepth_DB", selectedTables[i]);
                            // Zero-length intervals would vanish once depths are grouped, so they
                            // are kept here and appended as their own rows later.
                            _tempCommand.ExecuteNonQuery();

                            if (group != null)
                            {
                                if (group.IsAborting)
                                {
                                    return false;
                                }
                                group.Increment(1);
                            }
                        }
                        // GROUP BY removes repeated depths and ORDER BY sorts by hole and then
                        // depth; CreateIntervals depends on that order.
                        _tempCommand.CommandText =
                            string.Format(CultureInfo.InvariantCulture, 
                            "SELECT {0},{1} FROM _Merge_Temp_All_ GROUP BY {0}, {1} ORDER BY {0}, {1}", 
                            "CollarID_DB", "FromDepth_DB", "ToDepth_DB");

                        using (DbDataReader readerTemp = _tempCommand.ExecuteReader(CommandBehavior.Default))
                        {
                            CreateIntervals(_connection, readerTemp);
                        }
                        if (group != null)
                        {
                            if (group.IsAborting)
                            {
                                return false;
                            }
                            group.Increment(1);
                        }

                        _tempCommand.CommandText =
                            string.Format(CultureInfo.InvariantCulture, 
                            "INSERT INTO _MERGE_TEMP_ SELECT {0},{1},{2} FROM _Merge_Temp_Point_", 
                            "CollarID_DB", "FromDepth_DB", "ToDepth_DB");
                        _tempCommand.ExecuteNonQuery();
                        if (group != null)
                        {
                            if (group.IsAborting)
                            {
                                return false;
                            }
                            group.Increment(1);
                        }

                        // The output columns exist only after the interval rows are in place;
                        // AddOutputFieldsToTable then sets the numeric ones on all of those rows
                        // at once.
                        AddOutputFieldsToTable(_connection, "_MERGE_TEMP_", selectedFieldInfos, progress);
                        if (group != null)
                        {
                            if (group.IsAborting)
                            {
                                return false;
                            }
                            group.End();
                        }

                        UpdateOutputDataForTable(_connection, "_MERGE_TEMP_", selectedFieldInfos, outputTable, progress);
                    }
                    finally
                    {
                        _tempCommand.CommandText = "DROP TABLE _MERGE_TEMP_";
                        _tempCommand.ExecuteNonQuery();

                        _tempCommand.CommandText = "DROP TABLE _Merge_Temp_All_";
                        _tempCommand.ExecuteNonQuery();

                        _tempCommand.CommandText = "DROP TABLE _Merge_Temp_Point_";
                        _tempCommand.ExecuteNonQuery();
                    }
                }
                _connection.Close();
                return true;
            }
        }

        /// <summary>
        /// Drops the named table only if INFORMATION_SCHEMA lists exactly one table with that name.
        /// </summary>
        private static void RemoveTempTables(DbCommand cmd, string tableName)
        {
            cmd.CommandText =
                string.Format(CultureInfo.InvariantCulture,
                    "SELECT COUNT(TABLE_NAME) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '{0}'",
                    tableName);
            int result = (int)cmd.ExecuteScalar();
            if (result == 1)
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "DROP TABLE {0}", tableName);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds one column per selected field in a single ALTER TABLE, mapping each host type to a
        /// cache database type: char keeps its length as nvarchar, decimal and float both become
        /// float, and date, time and datetime all become datetime. All numeric columns are then set
        /// to -999 on every row, so intervals with no source value keep -999 while other columns
        /// stay NULL.
        /// </summary>
        private void AddOutputFieldsToTable(DbConnection _connection, string tempMergeDBTable, List<TableFieldInfo> selectedFieldInfos, IProgressCallback progress)
        {
            StringBuilder sb = new StringBuilder();
            int fieldCount = selectedFieldInfos.Count;
            for (int i = 0; i < fieldCount; i++)
            {
                TableFieldInfo info = selectedFieldInfos[i];
                sb.Append(info.MergedFieldName);
                sb.Append(" ");
                switch (info.FieldType)
                {
                    case ColumnType.Char:
                        sb.Append(
                            String.Format(CultureInfo.InvariantCulture,
                                "nvarchar({0})", info.FieldLength));
                        break;
                    case ColumnType.Decimal:
                        sb.Append("float");
                        break;
                    case ColumnType.Integer:
                        sb.Append("integer");
                        break;
                    case ColumnType.SmallInt:
                        sb.Append("smallint");
                        break;
                    case ColumnType.Logical:
                        sb.Append("bit");
                        break;
                    case ColumnType.Float:
                        sb.Append("float");
                        break;
                    case ColumnType.Date:
                        sb.Append("datetime");
                        break;
                    case ColumnType.DateTime:
                        sb.Append("datetime");
                        break;
                    case ColumnType.Time:
                        sb.Append("datetime");
                        break;
                    default:
                        // Unsupported field.
                        break;
                }
                if (i != fieldCount - 1)
                {
                    sb.Append(",");
                }
            }
            using (DbCommand cmd = _connection.CreateCommand())
            {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ADD {1}", tempMergeDBTable, sb.ToString());
                cmd.ExecuteNonQuery();
            }

            using (DbCommand updateCmd = _connection.CreateCommand())
            {
                List<string> assignmentExpression = new List<string>();
                foreach (TableFieldInfo info in selectedFieldInfos)
                {
                    ColumnType fieldType = info.FieldType;
                    if (fieldType == ColumnType.SmallInt ||
                        fieldType == ColumnType.Integer ||
                        fieldType == ColumnType.Decimal ||
                        fieldType == ColumnType.Float)
                    {
                        assignmentExpression.Add(info.MergedFieldName + "=-999");
                    }
                }
                string assignment = String.Join(",", assignmentExpression.ToArray());

                updateCmd.CommandText =
                    string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1}", tempMergeDBTable, assignment);
                // With no numeric fields the SET list would be empty, so the UPDATE is skipped.
                if (assignment.Length > 0)
                    updateCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// For every merged interval, takes each source table's values, writes them into the
        /// interval's row and saves all rows to the output file. Merged names and cache names are
        /// collected per table in the same order, so position i of a source query fills merged
        /// column i.
        /// </summary>
        private void UpdateOutputDataForTable(DbConnection _connection, string tempMergeDBTable, List<TableFieldInfo> selectedFieldInfos, string outputTable, IProgressCallback progress)
        {
            Dictionary<string, List<string>> tableDataFieldsSelected = new Dictionary<string, List<string>>();
            Dictionary<string, List<string>> tableCacheFieldsSelected = new Dictionary<string, List<string>>();
            foreach (TableFieldInfo info in selectedFieldInfos)
            {
                if (!tableDataFieldsSelected.ContainsKey(info.TableName))
                {
                    tableDataFieldsSelected[info.TableName] = new List<string>();
                }
                tableDataFieldsSelected[info.TableName].Add(info.MergedFieldName);

                if (!tableCacheFieldsSelected.ContainsKey(info.TableName))
                {
                    tableCacheFieldsSelected[info.TableName] = new List<string>();
                }
                tableCacheFieldsSelected[info.TableName].Add(info.CacheFieldName);
            }

            // One set of prepared commands per source table, reused for every interval row.
            Dictionary<string, SelectCommands> selectList = new Dictionary<string, SelectCommands>();
            foreach (KeyValuePair<string, List<string>> info in tableCacheFieldsSelected)
            {
                selectList[info.Key] = new SelectCommands(_connection);
                DbCommand _selectGTLTCommand = selectList[info.Key].SelectGTLTCommand;
                // Matches source intervals that overlap the merged interval: source from below the
                // merged to, and source to above the merged from. For example, merged (2,5)
                // matches source (0,3), because 0 is below 5 and 3 is above 2, but not source
                // (5,8).
                _selectGTLTCommand.CommandText =
                    "SELECT [" + String.Join("],[", info.Value.ToArray()) +
                    "] FROM " + info.Key +
                    " WHERE " +
                    String.Format(CultureInfo.InvariantCulture,
                        "{0}=@{0} AND {1}<@{2} AND {2}>@{1}", "CollarID_DB", "FromDepth_DB", "ToDepth_DB");

                CreateParameters(_selectGTLTCommand);

                DbCommand _selectGELECommand = selectList[info.Key].SelectGELECommand;
                _selectGELECommand.CommandText =
                    "SELECT [" + String.Join("],[", info.Value.ToArray()) +
                    "] FROM " + info.Key +
                    " WHERE " +
                    String.Format(CultureInfo.InvariantCulture,
                        "{0}=@{0} AND {1}<@{2} AND {2}>@{1}", "CollarID_DB", "FromDepth_DB", "ToDepth_DB");

                CreateParameters(selectList[info.Key].SelectGELECommand);

                DbCommand _selectEQUALCommand = selectList[info.Key].SelectEqualCommand;
                // Exact match on hole, from and to, used for zero-length merged intervals that
                // also exist as zero-length source rows.
                _selectEQUALCommand.CommandText =
                    "SELECT [" + String.Join("],[", info.Value.ToArray()) +
                    "] FROM " + info.Key +
                    " WHERE " +
                    String.Format(CultureInfo.InvariantCulture,
                        "{0}=@{0} AND {1}=@{1} AND {2}=@{2}", "CollarID_DB", "FromDepth_DB", "ToDepth_DB");

                CreateParameters(selectList[info.Key].SelectEqualCommand);

                // Counts exact matches; UpdateData uses the count to choose between the exact and
                // the overlap query for a zero-length interval.
                DbCommand _selectCOUNTCommand = selectList[info.Key].SelectCOUNTCommand;
                _selectCOUNTCommand.CommandText =
                    "SELECT Count(*) FROM " + info.Key +
                    " WHERE " +
                    String.Format(CultureInfo.InvariantCulture,
                        "{0}=@{0} AND {1}=@{1} AND {2}=@{2}", "CollarID_DB", "FromDepth_DB", "ToDepth_DB");

                CreateParameters(selectList[info.Key].SelectCOUNTCommand);
            }

            using (DbCommand tempCMD = _connection.CreateCommand())
            {
                tempCMD.CommandText =
                    string.Format(CultureInfo.InvariantCulture,
                        "SELECT * FROM {0} ORDER BY {1},{2},{3}", tempMergeDBTable, "CollarID_DB", "FromDepth_DB", "ToDepth_DB");
                // The whole merged table is loaded into memory sorted by hole and depth, so every
                // row can be updated and the table saved in one call.
                using (DbDataReader tempDataReader = tempCMD.ExecuteReader(CommandBehavior.Default))
                {
                    using (DataTable tempDataTable = new DataTable())
                    {
                        tempDataTable.Load(tempDataReader);
                        try
                        {
                            if (progress != null)
                            {
                                progress.Begin(0, tempDataTable.Rows.Count);
                            }
                            foreach (DataRow info in tempDataTable.Rows)
                            {
                                UpdateData(info, selectList, tableDataFieldsSelected);
                                if (progress != null)
                                {
                                    progress.Increment(1);
                                    // Stopping leaves the rest of the rows unfilled; the file is
                                    // still saved, but RunWorkerCompleted does not open it because
                                    // IsAborting is set.
                                    if (progress.IsAborting)
                                        break;
                                }
                            }

                            if (progress != null)
                            {
                                progress.End();
                            }
                        }
                        finally
                        {
                            // The prepared commands are disposed before the temporary tables are
                            // dropped, whether or not filling succeeded.
                            foreach (KeyValuePair<string, SelectCommands> pair in selectList)
                            {
                                pair.Value.Dispose();
                            }
                        }
                        // The key columns are renamed to the original field names stored in the
                        // cache metadata of the first selected field's table, so the output uses
                        // the source names.
                        tempDataTable.Columns["CollarID_DB"].ColumnName = DbMetadata.GetMetadata(_connection,
                            selectedFieldInfos[0].TableName,
                            "CollarID_DB",
                            DbMetadata.METADATA_ORIG_FIELD,
                            "HOLEID") as string;

                        tempDataTable.Columns["FromDepth_DB"].ColumnName = DbMetadata.GetMetadata(_connection,
                            selectedFieldInfos[0].TableName,
                            "FromDepth_DB",
                            DbMetadata.METADATA_ORIG_FIELD,
                            "FROM") as string;

                        tempDataTable.Columns["ToDepth_DB"].ColumnName = DbMetadata.GetMetadata(_connection,
                            selectedFieldInfos[0].TableName,
                            "ToDepth_DB",
                            DbMetadata.METADATA_ORIG_FIELD,
                            "TO") as string;

                        // Date, time and datetime were all created as datetime, so each is tagged
                        // with an extended property that keeps the original kind in the DataTable
                        // passed to SaveDataTableAs.
                        foreach (TableFieldInfo info in selectedFieldInfos)
                        {
                            switch (info.FieldType)
                            {
                                case ColumnType.Date:
                                    tempDataTable.Columns[info.MergedFieldName].ExtendedProperties.Add("DateOnly", true);
                                    break;
                                case ColumnType.Time:
                                    tempDataTable.Columns[info.MergedFieldName].ExtendedProperties.Add("TimeOnly", true);
                                    break;
                                case ColumnType.DateTime:
                                    tempDataTable.Columns[info.MergedFieldName].ExtendedProperties.Add("DateTime", true);
                                    break;
                                default:
                                    // Unsupported field.
                                    break;
                            }
                        }

                        _mapInfo.SaveDataTableAs(tempDataTable, outputTable);
                    }
                }
            }
        }

        /// <summary>
        /// Adds hole, from and to parameters in this fixed order; UpdateData sets them by position
        /// 0, 1 and 2, so the order must not change. Prepare lets the same command run once per
        /// interval.
        /// </summary>
        private void CreateParameters(DbCommand selectCmd)
        {
            DbParameter holeID = selectCmd.CreateParameter();
            holeID.ParameterName = "@CollarID_DB";
            holeID.DbType = DbType.String;
            selectCmd.Parameters.Add(holeID);

            DbParameter from = selectCmd.CreateParameter();
            from.ParameterName = "@FromDepth_DB";
            from.DbType = DbType.Double;
            selectCmd.Parameters.Add(from);

            DbParameter to = selectCmd.CreateParameter();
            to.ParameterName = "@ToDepth_DB";
            to.DbType = DbType.Double;
            selectCmd.Parameters.Add(to);

            selectCmd.Prepare();
        }

        /// <summary>
        /// Creates a parameter with its value already set and adds it to the command.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, DbType type, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = type;
            parameter.Value = value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Version of UpdateData that reuses one command, rebuilding its parameters and adding a
        /// WHERE condition to each table's text from selectList. A null hole id is sent as an empty
        /// string. Zero-length intervals with no exact match also get ORDER BY on the from depth,
        /// so the last row read has the deepest start.
        /// </summary>
        private void UpdateData(DbCommand cmd, DataRow row, Dictionary<string, string> selectList, Dictionary<string, List<string>> tableMergedFieldList)
        {
            string strHoleID = row[0] as string;
            double from_depth = (double)row[1];
            double to_depth = (double)row[2];

            cmd.Parameters.Clear();
            AddParameter(cmd, "@CollarID_DB", DbType.String, strHoleID ?? string.Empty);
            AddParameter(cmd, "@FromDepth_DB", DbType.Double, from_depth);
            AddParameter(cmd, "@ToDepth_DB", DbType.Double, to_depth);

            foreach (KeyValuePair<string, string> pair in selectList)
            {
                if (from_depth == to_depth) 
                {
                    cmd.CommandText =
                        String.Format(CultureInfo.InvariantCulture,
                            "SELECT COUNT(*) FROM {3} WHERE {0}=@{0} AND {1}=@{1} AND {2}=@{2}",
                            "CollarID_DB", "FromDepth_DB", "ToDepth_DB", pair.Key);
                    int rowCount = (int)cmd.ExecuteScalar();
                    if (rowCount > 0)
                    {
                        cmd.CommandText =
                            String.Format(CultureInfo.InvariantCulture,
                                pair.Value + " {0}=@{0} AND {1}=@{1} AND {2}=@{2}",
                                "CollarID_DB", "FromDepth_DB", "ToDepth_DB");
                    }
                    else
                    {
                        cmd.CommandText =
                            String.Format(CultureInfo.InvariantCulture,
                                pair.Value + " {0}=@{0} AND {1}<@{2} AND {2}>@{1} ORDER BY {1}",
                                "CollarID_DB", "FromDepth_DB", "ToDepth_DB");
                    }
                }
                else
                {
                    cmd.CommandText =
                        String.Format(CultureInfo.InvariantCulture,
                            pair.Value + " {0}=@{0} AND {1}<@{2} AND {2}>@{1}",
                            "CollarID_DB", "FromDepth_DB", "ToDepth_DB");

                }
                using (DbDataReader tempDataReader = cmd.ExecuteReader(CommandBehavior.Default))
                {
                    using (DataTable tempDataTable = new DataTable())
                    {
                        tempDataTable.Load(tempDataReader);
                        int rowsCount = tempDataTable.Rows.Count;
                        if (rowsCount > 0)
                        {
                            DataRow tempDataRow = tempDataTable.Rows[rowsCount - 1];
                            int i = 0;
                            List<string> list = tableMergedFieldList[pair.Key];
                            foreach( string info in list)
                            {
                                row[info] = tempDataRow[i++];
                            }
						}
					}
				}
			}
		}

        /// <summary>
        /// Fills one merged row from every source table. Columns 0, 1 and 2 are the hole, from and
        /// to fields because _MERGE_TEMP_ was created in that order. A zero-length interval uses
        /// exact matches if any exist and otherwise the overlap query; any other interval uses the
        /// overlap query. When several source rows match, the last one read wins. When none match,
        /// the row keeps its starting values.
        /// </summary>
        private void UpdateData(DataRow row, Dictionary<string, SelectCommands> selectList, Dictionary<string, List<string>> tableMergedFieldList)
        {
            DbCommand cmd;
            string strHoleID = row[0] as string;
            double from_depth = (double)row[1];
            double to_depth = (double)row[2];

            foreach (KeyValuePair<string, SelectCommands> pair in selectList)
            {
                if (from_depth == to_depth)
                {
                    cmd = pair.Value.SelectCOUNTCommand;
                    // The parameters are set by position in the order CreateParameters added them:
                    // hole, from, to.
                    cmd.Parameters[0].Value = strHoleID;
                    cmd.Parameters[1].Value = from_depth;
                    cmd.Parameters[2].Value = to_depth;
                    int rowCount = (int)(cmd.ExecuteScalar());
                    if (rowCount > 0)
                    {
                        cmd = pair.Value.SelectEqualCommand;
                    }
                    else
                    {
                        cmd = pair.Value.SelectGELECommand;
                    }
                    cmd.Parameters[0].Value = strHoleID;
                    cmd.Parameters[1].Value = from_depth;
                    cmd.Parameters[2].Value = to_depth;
                }
                else
                {
                    cmd = pair.Value.SelectGTLTCommand;
                    cmd.Parameters[0].Value = strHoleID;
                    cmd.Parameters[1].Value = from_depth;
                    cmd.Parameters[2].Value = to_depth;
                }
                using (DbDataReader tempDataReader = cmd.ExecuteReader(CommandBehavior.Default))
                {
                    using (DataTable tempDataTable = new DataTable())
                    {
                        tempDataTable.Load(tempDataReader);
                        int rowsCount = tempDataTable.Rows.Count;
                        if (rowsCount > 0)
                        {
                            DataRow tempDataRow = tempDataTable.Rows[rowsCount - 1];
                            int i = 0;
                            List<string> list = tableMergedFieldList[pair.Key];
                            foreach (string info in list)
                            {
                                // Values are copied by position: the i-th selected cache column
                                // fills the i-th merged name of the same table.
                                row[info] = tempDataRow[i++];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the sorted distinct depths of each hole into consecutive intervals and inserts
        /// them into _MERGE_TEMP_. Rows must be ordered by hole and then depth. For example, A:0,
        /// A:2, A:5, B:1, B:4 gives A (0,2), A (2,5) and B (1,4). A hole with a single depth gets
        /// no intervals.
        /// </summary>
        private void CreateIntervals(DbConnection _connection, DbDataReader readerTemp)
        {
            Dictionary<string, List<MinMaxPair>> tempFromDepthDictionary = new Dictionary<string, List<MinMaxPair>>();

            using (DataTable tempTable = new DataTable())
            {
                tempTable.Load(readerTemp);
                int numberOfRecords = tempTable.Rows.Count;
                // The first row starts the first hole; the loop then begins at the second row.
                string strKey = tempTable.Rows[0][0] as string;
                double minValue = (double)tempTable.Rows[0][1];
                tempFromDepthDictionary[strKey] = new List<MinMaxPair>();
                for (int i = 1; i < numberOfRecords; i++)
                {
                    DataRow tempRow = tempTable.Rows[i];
                    if ((tempRow[0] as string) == strKey)
                    {
                        tempFromDepthDictionary[strKey].Add(new MinMaxPair(minValue, (double)tempRow[1]));
                    }
                    else
                    {
                        // A new hole starts an empty list and adds no interval, because its first
                        // depth only opens the next interval.
                        strKey = tempRow[0] as string;
                        tempFromDepthDictionary[strKey] = new List<MinMaxPair>();
                    }
                    // The current depth becomes the start of the next interval, whichever branch
                    // ran.
                    minValue = (double)tempRow[1];
                }
            }

            using (DbCommand cmd = _connection.CreateCommand())
            {
                // Rows are inserted by position into hole, from and to, matching the order of
                // _MERGE_TEMP_'s columns.
                cmd.CommandText = "INSERT INTO _MERGE_TEMP_ VALUES(@HoleId,@From,@To)";
                DbParameter holeID = cmd.CreateParameter();
                holeID.ParameterName = "@HoleId";
                holeID.DbType = DbType.String;
                cmd.Parameters.Add(holeID);

                DbParameter from = cmd.CreateParameter();
                from.ParameterName = "@From";
                from.DbType = DbType.Double;
                cmd.Parameters.Add(from);

                DbParameter to = cmd.CreateParameter();
                to.ParameterName = "@To";
                to.DbType = DbType.Double;
                cmd.Parameters.Add(to);

                cmd.Prepare();

                foreach (KeyValuePair<string, List<MinMaxPair>> pair in tempFromDepthDictionary)
                {
                    foreach (MinMaxPair info in pair.Value)
                    {
                        holeID.Value = pair.Key;
                        from.Value = info.Min;
                        to.Value = info.Max;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Renames the DataTable's columns to the original field names stored in the cache metadata
        /// of baseTable, doing so only when that table has metadata. Columns whose lookup gives an
        /// empty name keep their names. Returns the original name of the CollarID_DB column, or an
        /// empty string if it was not renamed.
        /// </summary>
        private string SetupOutputFieldsFromTable(DataTable dataTable, DbConnection connection, String baseTable)
        {
            String holeIDFieldName = String.Empty;
            using(DbCommand cmd = connection.CreateCommand())
            {
                // Retrieve column names from the cache file.
                int numberOfTableFields = dataTable.Columns.Count;

                PropertyCollection properties = new PropertyCollection();
                if (DbMetadata.GetTableMetadata(connection, baseTable, properties) != 0)
                {
                    for (int i = 0; i < numberOfTableFields; i++)
                    {
                        string rawColumnName = dataTable.Columns[i].ColumnName;
                        string columnName = DbMetadata.GetMetadata(connection, baseTable, rawColumnName, DbMetadata.METADATA_ORIG_FIELD, rawColumnName) as string;
                        if (!string.IsNullOrEmpty(columnName))
                        {
                            if ("CollarID_DB" == rawColumnName)
                            {
                                holeIDFieldName = columnName;
                            }
                            dataTable.Columns[i].ColumnName = columnName;
                        }
                    }
                }
            }
            return holeIDFieldName;
        }

        /// <summary>
        /// Runs on the worker thread. The result is the output path when the merge ran through, or
        /// an empty string when it stopped; an exception is passed to RunWorkerCompleted as
        /// e.Error.
        /// </summary>
        private void backgroundWorkerMerge_DoWork(object sender, DoWorkEventArgs e)
        {
            WorkerParameter pra = e.Argument as WorkerParameter;
            if (DoDownholeMerge(pra._selectedFieldInfos, pra._outputTable, pra._progressCallback))
            {
                e.Result = pra._outputTable;
            }
            else
            {
                e.Result = string.Empty;
            }
        }

        /// <summary>
        /// Back on the UI thread: after a successful, unaborted merge it opens the output in a new
        /// browser, optionally registers it in the project and closes the form. In every other case
        /// it shows any error and returns the buttons to their idle state so the user can try
        /// again.
        /// </summary>
        private void backgroundWorkerMerge_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                if (!e.Cancelled)
                {
                    string outputTablePath = e.Result as string;
                    if (!string.IsNullOrEmpty(outputTablePath) && !progressBar.IsAborting)
                    {
                        string shortName = _mapInfo.OpenTable(outputTablePath);
                        _mapInfo.NewBrowser(shortName);

                        if (_workerParameter._addToDrillholeProject)
                        {
                            string baseTableName = _workerParameter._selectedFieldInfos[0].TableName;
                            // The first selected field's table stands in for all sources; its
                            // metadata gives 1-based positions of the hole, from and to fields,
                            // with "0" when a key is missing.
                            int baseHoleId = Convert.ToInt32(_mapInfo.GetTableMetadata(
                                baseTableName, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.HoleID), "0"), CultureInfo.InvariantCulture);
                            int baseFrom = Convert.ToInt32(_mapInfo.GetTableMetadata(
                                baseTableName, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.From), "0"), CultureInfo.InvariantCulture);
                            int baseTo = Convert.ToInt32(_mapInfo.GetTableMetadata(
                                baseTableName, _mapInfo.GetDrillholeDownholeMetaDataKey(DrillholeAssayColumns.To), "0"), CultureInfo.InvariantCulture);

                            // GetTableFieldNumber is 0-based, hence the +1. The output can join
                            // the project only if the hole, from and to fields sit at the same
                            // positions as in the source table; for example, the base hole id at
                            // field 1 needs the output's hole field at index 0.
                            if (baseHoleId != _mapInfo.GetTableFieldNumber(shortName, _holeIdFieldName)+1
                                || baseFrom != _mapInfo.GetTableFieldNumber(shortName, _fromFieldName)+1
                                || baseTo != _mapInfo.GetTableFieldNumber(shortName, _toFieldName)+1)
                            {
                                MessageBox.Show(Properties.Resources.CanNotAddToProject);
                            }
                            else
                            {
                                SetDrillholeMetadataForTable(shortName);
                                // The table is added to the project first; the cache is rebuilt
                                // and the project set again only when that succeeds.
                                if (AddTableToProject(shortName, 3))
                                {
                                    RefreshCache();
                                    _mapInfo.SetDrillholeProject(_mapInfo.GetDrillholeProject());
                                }
                            }
                        }
                        this.Close();
                        return;
                    }
                }
            }
            if (e.Error != null)
                AlertUser(e.Error.Message);
            progressBar.Visible = false;
            okButton.Visible = true;
            cancelBtn.Text = Properties.Resources.Close;
        }

        /// <summary>
        /// Writes the table metadata that marks the output as downhole data and names its hole,
        /// from and to fields, using the names read from the source table at load.
        /// </summary>
        private void SetDrillholeMetadataForTable(string strTable)
        {
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\Version", _mapInfo.GetVersion());
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\Date", DateTime.Now.ToShortDateString());
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\Module", "xsects");
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\xsects\\type", "Downhole Data");
            _mapInfo.SetTableMetadata(strTable, "\\Discover\\xsects\\dhdata\\Use", "T");

            _mapInfo.SetDrillholeDownholeField(strTable, DrillholeAssayColumns.HoleID, _holeIdFieldName);
            _mapInfo.SetDrillholeDownholeField(strTable, DrillholeAssayColumns.From, _fromFieldName);
            _mapInfo.SetDrillholeDownholeField(strTable, DrillholeAssayColumns.To, _toFieldName);
        }

        /// <summary>
        /// Adds a row for the table to the host's xs_projects table unless one already exists for
        /// this project, path and type. Returns false if the drillhole module is not running or no
        /// project is set. An existing row counts as success, and the temporary query table is
        /// closed in both cases.
        /// </summary>
        private bool AddTableToProject(string strTable, int nType)
        {
            bool returnStatus = false;

            string strTableName = _mapInfo.GetTablePath(strTable);

            string strSQLStatement;
            string drillholeProjectQueryTable = "_DupFile";

            if (!_mapInfo.GetDrillholeModuleRunning())
            {
                return false;
            }
            string strProject = _mapInfo.GetDrillholeProject();

            if (strProject == "")
            {
                return false;
            }

            // The project name and path are placed inside double quotes in the query text, not
            // passed as parameters.
            strSQLStatement = string.Format("SELECT * FROM xs_projects where Project_Name = \"{0}\" AND Table_Name = \"{1}\" AND Table_Type = {2}",
                strProject, strTableName, nType);

            _mapInfo.CreateTableQuery(strSQLStatement, drillholeProjectQueryTable);
            if (_mapInfo.GetTableRowCount(drillholeProjectQueryTable) == 0)
            {
                returnStatus = _mapInfo.InsertTableFieldValue("xs_projects", "Project_Name, Table_Name, Table_Type", string.Format("\"{0}\", \"{1}\", {2}",
                    strProject, strTableName, nType));

                _mapInfo.SaveTable("xs_projects");
            }
            else
            {
                returnStatus = true;
            }
            _mapInfo.CloseTable(drillholeProjectQueryTable);

            return returnStatus;
        }

        /// <summary>
        /// Runs the external project import so the cache database picks up the new table, waiting
        /// 30 seconds at a time and asking the user whether to keep waiting. Answering No stops
        /// waiting while the import keeps running. The project object is then reopened from the
        /// data store if it is still defined.
        /// </summary>
        private void RefreshCache()
        {
            Process importing = ImportEngine.RunImportProjectUtility(_currentDrillholeProject, true, false, true, null);

            bool forceExit = importing.WaitForExit(30000);
            bool cancel = false;
            while (!forceExit && !cancel)
            {
                if (MessageBox.Show(Properties.Resources.WaitForCache, 
                                    Properties.Resources.WaitForCacheCaption, 
                                    MessageBoxButtons.YesNo, 
                                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    cancel = true;
                }
                else
                {
                    forceExit = importing.WaitForExit(30000);
                }
            }
            
            MapInfoDrillholeProjectManager projectManager = new MapInfoDrillholeProjectManager(_dataStore);
            if (projectManager.IsProjectDefined(_drillholeProject.Name))
            {
                _drillholeProject = projectManager.OpenProject(_drillholeProject.Name) as MapInfoDrillholeProject;
            }
        }

        /// <summary>
        /// Double-clicking a selected field moves it back to the unselected list.
        /// </summary>
        private void itemSelect_ItemSelected_DoubleClick(object sender, AddingNewEventArgs e)
        {
            itemSelect.TriggerUnSelect();
        }

        /// <summary>
        /// Double-clicking an unselected field moves it to the selected list, appending it to the
        /// field order used for the output.
        /// </summary>
        private void itemSelect_ItemUnSelected_DoubleClick(object sender, AddingNewEventArgs e)
        {
            itemSelect.TriggerSelect();
        }
    }
}
