/*
 * Imports LAS well-log files into drillhole project tables. The constructor opens a
 * GalronoConnection, clears the error log in its temp directory and calls Setup, which builds the
 * empty downhole DataTable, the field map and, when the template asks for them, the well and
 * parameter DataTables. Import then runs a fixed sequence: in Append mode it backs up the downhole
 * table, ProcessLASFiles reads each file and accumulates rows in the in-memory tables, and
 * WriteTableFile saves them as .tab tables. Appended rows pass through a temporary table that is
 * inserted into the downhole table and then deleted, while a new table is registered in the
 * drillhole project instead. Every log write depends on the USE_LOG setting read in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Galrono.Core.MIController;
using Galrono.IO.LasReader;
using Galrono.IO.LASImport.Properties;

namespace Galrono.IO.LASImport
{
    public class ImportOperation : IDisposable
    {
        #region Private Static Constants

        private const string USE_MAX_LENGTH = "UseMaxLength";
        /// <summary>
        /// The log always has this same name in the connection's temp directory, so each new
        /// ImportOperation starts from a cleared log.
        /// </summary>
        private const string LAS_IMPORT_ERROR_FILENAME = "LAS_Import_Error";
        private const string LAS_LOG_EXT = ".log";
        /// <summary>
        /// Joined to the selected downhole table name to form the Append-mode temp path; for a
        /// table named Assays this gives Assays_LAS_PBTemp.tab in the temp directory.
        /// </summary>
        private const string LAS_TEMP_TABLE_POSTFIX = "_LAS_PBTemp";
        /// <summary>
        /// Joined to the downhole table's name for the copy that BackupDownholeTable saves before
        /// any rows are appended, e.g. Assays_LAS_PBBak.tab.
        /// </summary>
        private const string LAS_BACKUP_TABLE_POSTFIX = "_LAS_PBBak";
        private const string MI_EXT = ".tab";

        #endregion

        #region Private Members

        private GalronoConnection _mapInfo;
        private DrillholeProject _drillholeProject;
        /// <summary>
        /// MaxLength of the column that the first field-map entry writes to; ProcessLASFiles checks
        /// each hole ID against it before it reads that file's rows.
        /// </summary>
        private int _maxLength;
        /// <summary>
        /// Read once from settings; when false, nothing is written to the log and DataErrors cannot
        /// see any errors from this run.
        /// </summary>
        private bool _useLog;

        #endregion

        #region Public Members

        /// <summary>
        /// Raised through OnReportProgress with one text per LAS file and per write stage; it may
        /// be left null, and then no progress is sent.
        /// </summary>
        public EventHandler<ProgressArgs> ReportProgress;

        #endregion

        #region Private Members

        private IList<string> _lasFiles;

        /// <summary>
        /// These two paths are set by the caller; WriteTableFile uses them only when the template
        /// enables the matching optional table and IgnoreOptional is false.
        /// </summary>
        private string _wellTableFilePath;
        private string _parameterTableFilePath;
        /// <summary>
        /// When true, well and parameter rows are neither collected nor written, even if the
        /// template enables those tables.
        /// </summary>
        private bool _ignoreOptional;
        private ITemplate _template;
        /// <summary>
        /// Only one of these two paths is filled by Setup: the new-table path in New mode and the
        /// temp path in Append mode.
        /// </summary>
        private string _newTableFilePath;
        private string _tempTableFilePath;

        private FieldMap _fieldMap;
        /// <summary>
        /// Holds rows from all LAS files of one run and is written to a .tab file in a single step
        /// at the end of Import.
        /// </summary>
        private DataTable _downholeDatastore;
        private LogFile _logFile;
        private DataTable _wellDatastore;
        private DataTable _parameterDatastore;

        #endregion

        #region Public Constructor(s)

        /// <summary>
        /// Leaves the connection, log, template and datastores unset; the internal properties can
        /// assign the datastores and field map directly.
        /// </summary>
        internal ImportOperation() { }

        public ImportOperation(ITemplate template, IList<string> lasFiles, DrillholeProject drillholeProject)
        {
            //Setup
            _lasFiles = lasFiles;
            // Created before anything else, because the log path and Setup both depend on its
            // TempDirectory.
            _mapInfo = new GalronoConnection(true);
            _ignoreOptional = false;

            //set logging behavior
            _useLog = Settings.Default.USE_LOG;

            //initialize the log file
            _logFile = new LogFile(Path.Combine(_mapInfo.TempDirectory, LAS_IMPORT_ERROR_FILENAME + LAS_LOG_EXT));

            //delete the log if it exists
            _logFile.Refresh();

            //init the passed variables
            Setup(template, drillholeProject);
        }
        #endregion

        #region Public Properties

        public IList<string> LASFiles
        {
            get { return _lasFiles; }
            set { _lasFiles = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Setup builds the in-memory destination layout, and its work depends on the template
        /// mode. Any exception from it escapes the constructor, so no half-built operation is
        /// returned.
        /// </summary>
        private void Setup(ITemplate template, DrillholeProject drillholeProject)
        {
            try
            {
                //Inspect the passed variables
                string[] destinationFields = template.ToFields.Select(x => x.Name).ToArray();
                string[] sourceFields = template.FromFields.Select(x => x.Name).ToArray();
                string[] requiredSourceFields = template.GetRequiredFields();
                int[] requiredDestinationFields = null;

                //*** Setup DataTable ***
                //1. Grab the datatable format
                _downholeDatastore = DataUtility.GetDownholeDataStore(template, drillholeProject, _mapInfo);

                //2. Grab the required fields (Note: required dest indexes are different on a new file)
                if (template.ModeType == TemplateType.Append)
                {
                    // In Append mode the required destination columns come from the existing
                    // downhole table rather than from a fixed list.
                    requiredDestinationFields = drillholeProject.GetRequiredFieldsForDownholeTable();
                    
                    //Generate the temp file path
                    _tempTableFilePath = Path.Combine(_mapInfo.TempDirectory, drillholeProject.SelectedDownholeTable + LAS_TEMP_TABLE_POSTFIX + MI_EXT);
                }
                else
                {
                    //Update the filepath
                    _newTableFilePath = Path.Combine(_mapInfo.GetDrillholeProjectPath(), drillholeProject.NewTableName + MI_EXT);

                    //Update the required field indexes
                    requiredDestinationFields = new[] { 0, 1, 2 };
                }

                //3. Generate the field map
                var LASColumnNames = (_downholeDatastore.Columns.Cast<DataColumn>().Select(x => x.ColumnName)).ToArray();
                _fieldMap = new FieldMap(template, LASColumnNames, requiredDestinationFields);

                //Get some requirements on existing table
                _maxLength = _downholeDatastore.Columns[_fieldMap.FieldMapCollection[0].ToField].MaxLength;

                // When the well or parameter option is off, the matching datastore stays null and
                // is never filled or written.
                if (template.ImportOptions.UseWellTable)
                {
                    _wellDatastore = DataUtility.CreateLASDatastore("Well");
                }

                if (template.ImportOptions.UseParameterTable)
                {
                    _parameterDatastore = DataUtility.CreateLASDatastore("Parameter");
                }

                //Log the setup, if set
                if (_useLog)
                {
                    // Before any file is read, the log records the template, the mode, the
                    // destination path, the field mappings and the optional-table flags.
                    OnLogProgress(string.Format(Resources.IMPORT_LOG_APPLY_TEMPLATE, Path.GetFileNameWithoutExtension(template.FilePath)), LogType.Info);
                    OnLogProgress(string.Format(Resources.IMPORT_LOG_TEMPLATE_MODE, template.ModeType), LogType.Info);
                    if (template.IsAppend)
                    {
                        OnLogProgress(string.Format(Resources.IMPORT_LOG_DOWNHOLE_FILEPATH, drillholeProject.DownholeTable.TabFilePathName), LogType.Info);
                    }
                    else
                    {
                        OnLogProgress(string.Format(Resources.IMPORT_LOG_DOWNHOLE_FILEPATH, _newTableFilePath), LogType.Info);
                    }
                    OnLogProgress(_fieldMap.GetFormattedFieldMappings(), LogType.Info);

                    OnLogProgress(string.Format(Resources.IMPORT_LOG_CREATE_WELL_TABLE, template.ImportOptions.UseWellTable), LogType.Info);
                    OnLogProgress(string.Format(Resources.IMPORT_LOG_CREATE_PARAMETER_TABLE, template.ImportOptions.UseParameterTable), LogType.Info);
                }

                // These are assigned last, so they stay unset if any earlier step throws.
                _drillholeProject = drillholeProject;
                _template = template;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region Pubic Properties (Write Optional Tables)

        #region WellTable

        public string WellTableFilePath
        {
            get { return _wellTableFilePath; }
            set { _wellTableFilePath = value; }
        }

        #endregion

        #region ParameterTable

        public string ParameterTableFilePath
        {
            get { return _parameterTableFilePath; }
            set { _parameterTableFilePath = value; }
        }

        #endregion

        #endregion

        public bool IgnoreOptional
        {
            get { return _ignoreOptional; }
            set { _ignoreOptional = value; }
        }

        public ITemplate Template
        {
            get { return _template; }
            set { _template = value; }
        }

        public string NewTableFilePath
        {
            get { return _newTableFilePath; }
        }

        public string TempTableFilePath
        {
            get { return _tempTableFilePath; }
        }

        internal FieldMap FieldMap
        {
            get { return _fieldMap; }
            set { _fieldMap = value; }
        }

        internal DataTable DownholeDatastore 
        {
            get { return _downholeDatastore; }
            set { _downholeDatastore = value; }
        }

        internal DataTable WellholeDatastore
        {
            get { return _wellDatastore; }
            set { _wellDatastore = value; }
        }

        internal DataTable ParameterDatastore
        {
            get { return _parameterDatastore; }
            set { _parameterDatastore = value; }
        }

        public void ViewLog()
        {
            if (_logFile != null)
            {
                _logFile.Show();
            }
        }

        /// <summary>
        /// Returns true only when a log exists and it reports an error count above zero.
        /// </summary>
        public bool DataErrors()
        {
            var errors = false;
            if (_logFile != null && _logFile.ErrorCount > 0)
            {
                errors = true;
            }
            return errors;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns false without saving in New mode or when no template is set, and also when the
        /// project has no downhole table. Import treats false as fatal in Append mode. On success
        /// the backup is saved as tempFolder\&lt;table&gt;_LAS_PBBak.tab.
        /// </summary>
        public bool BackupDownholeTable(string tempFolder)
        {
            var success = false;

            if (_template == null || _template.ModeType == TemplateType.New)
                return success;

            string tableName = null;
            string backupFilePath = null;

            if (_drillholeProject.DownholeTable != null)
            {
                tableName = _drillholeProject.DownholeTable.Name + LAS_BACKUP_TABLE_POSTFIX;
                backupFilePath = Path.Combine(tempFolder, tableName + MI_EXT);
                success = _drillholeProject.DownholeTable.SaveAs(backupFilePath);
            }

            if (_useLog)
            {
                if (success)
                {
                    OnLogProgress(string.Format(Resources.IMPORT_LOG_BACKUP_SAVED_TO, backupFilePath), LogType.Info);
                }
                else
                {
                    // The failure message uses SelectedDownholeTable because backupFilePath is
                    // still null when no downhole table exists.
                    OnLogProgress(string.Format(Resources.IMPORT_LOG_BACKUP_SAVED_FAILED, _drillholeProject.SelectedDownholeTable), LogType.Error);
                }
            }

            return success;
        }

        /// <summary>
        /// Builds one downhole row per LAS data row by walking the field map. Unprocessed entries
        /// get the hole ID if they are the well field, otherwise DBNull. Processed entries copy the
        /// LAS cell from LASColumnIndex, except that a value matching the file's null marker is
        /// replaced when the Global option is on. A row that throws, for example on type
        /// conversion, is dropped and counted while the other rows are still added. The method
        /// returns false if any row failed, and true when LASRecords is null.
        /// </summary>
        internal bool AddRowsToDataTable(DataTable LASRecords, LASToDownholeFieldMapCollection fieldMap, string holeID, string lasFileNullValue)
        {
            var failureCount = 0;
            var success = true;

            if (LASRecords != null)
            {
                var failures = new StringBuilder();
                DataRow destinationRecord;

                //Loop over data records
                for (var i = 0; i < LASRecords.Rows.Count; i++)
                {
                    try
                    {
                        destinationRecord = _downholeDatastore.NewRow();

                        //Loop over field maps
                        for (var j = 0; j < fieldMap.Count(); j++)
                        {
                            if (!fieldMap[j].Process)
                            {
                                if (fieldMap[j].IsWell)
                                {
                                    destinationRecord[fieldMap[j].ToField] = holeID;
                                }
                                else
                                {
                                    destinationRecord[fieldMap[j].ToField] = DBNull.Value;
                                }

                            }
                            else
                            {
                                // The comparison is ordinal on the cell's string form, so with
                                // null marker -999.25 the cell "-999.25" matches but "-999.2500"
                                // does not; a null marker never matches a non-null string.
                                if ((_template.ImportOptions.Global) && (string.CompareOrdinal(Convert.ToString(LASRecords.Rows[i][fieldMap[j].LASColumnIndex]), lasFileNullValue) == 0))
                                {
                                    if (!string.IsNullOrEmpty(_template.ImportOptions.NullValue))
                                    {
                                        // The template's null text is stored as-is, so a column
                                        // type that cannot take it makes this row fail.
                                        destinationRecord[fieldMap[j].ToField] = _template.ImportOptions.NullValue;    
                                    }
                                    else
                                    {
                                        destinationRecord[fieldMap[j].ToField] = DBNull.Value;
                                    }
                                }
                                else
                                {
                                    destinationRecord[fieldMap[j].ToField] = LASRecords.Rows[i][fieldMap[j].LASColumnIndex];   
                                }
                            }
                        }

                        // The row is added only after every mapped field is set, so an exception
                        // on any field leaves no partial row behind.
                        _downholeDatastore.Rows.Add(destinationRecord);
                    }
                    catch (Exception e)
                    {
                        success = false;
                        failureCount++;
                        // Messages are gathered and written as one error entry after the loop, not
                        // once per row.
                        failures.AppendLine(e.Message);
                    }
                }

                if (!success && _useLog)
                {
                    OnLogProgress(failures.ToString() + Environment.NewLine, LogType.Error);
                }

                // For example, 100 LAS rows with 3 failures are logged as 97 processed of 100.
                if (_useLog)
                    OnLogProgress(string.Format(Resources.IMPORT_LOG_PROCESSED_RECORDS_N_OF_M, LASRecords.Rows.Count - failureCount, LASRecords.Rows.Count) + Environment.NewLine, LogType.Info);
                
            }
            return success;
        }

        /// <summary>
        /// Copies header items into a five-column layout: hole ID, then Name, Unit, Value and
        /// Description by position. It returns true and does nothing when either argument is null.
        /// A failing item is skipped and logged; unlike the LAS-data overload, it logs no processed
        /// count.
        /// </summary>
        internal bool AddRowsToDataTable(IList<ILasItem> records, DataTable destination, string holeID)
        {
            DataRow destinationRecord;
            var failureCount = 0;
            var success = true;
            var failures = new StringBuilder();

            if (destination != null && records != null)
            {
                success = true;

                foreach (var item in records)
                {
                    try
                    {
                        destinationRecord = destination.NewRow();
                        destinationRecord[0] = holeID;

                        //AssignValues
                        destinationRecord[1] = item.Name;
                        destinationRecord[2] = item.Unit;
                        destinationRecord[3] = item.Value;
                        destinationRecord[4] = item.Description;
                        destination.Rows.Add(destinationRecord);
                        
                    }
                    catch (Exception caughtEx)
                    {
                        failures.AppendLine(caughtEx.Message);
                        success = false;
                        failureCount++;
                    }
                }

                if (!success && _useLog)
                {
                    OnLogProgress(failures.ToString() + Environment.NewLine, LogType.Error);
                }
            }

            return success;
        }

        /// <summary>
        /// Inserts every row of the temporary table into the downhole table with one SELECT-based
        /// command. The column counts must match or an ImportException is thrown before anything is
        /// inserted. The method returns false only for a null or empty temp table, because insert
        /// failures throw instead.
        /// </summary>
        private bool AddRowsToDownholeTable(MITable tempTable)
        {
            var success = false;
            if (tempTable != null && tempTable.Rows.Count > 0)
            {
                // Only the column count is compared here, not the column names or types.
                if (tempTable.Columns.Count != _drillholeProject.DownholeTable.Columns.Count)
                    throw new ImportException(string.Format(Resources.IMPORT_LOG_COLUMN_DIFFS, tempTable.Name, _drillholeProject.DownholeTable.Name));

                _drillholeProject.DownholeTable.FastEdit = false;
                _mapInfo.SetProgressBars(true);
                string insertCommand = string.Format("SELECT * FROM {0}", tempTable.Name);

                try
                {
                    if (!_drillholeProject.DownholeTable.InsertCommand(insertCommand))
                    {
                        throw new ImportException(string.Format(Resources.IMPORT_LOG_RECORDS_FAILED_COPY, tempTable.Name, _drillholeProject.DownholeTable.Name));
                    }
                    success = true;
                }
                finally
                {
                    // Runs in finally so the progress bars are turned off even when the insert
                    // fails and throws.
                    _mapInfo.SetProgressBars(false);    
                }

                if (_useLog)
                    OnLogProgress(string.Format(Resources.IMPORT_LOG_TABLE_UPDATED, _drillholeProject.DownholeTable.Name) + Environment.NewLine, LogType.Info);
                
            }
            return success;
        }

        // Processes the LAS files
        internal void ProcessLASFiles()
        {
            try
            {
                string holeID;
                string fileNullValue = null;

                if (_lasFiles != null)
                {
                    // Declared outside the loop so the reader is still in scope after the per-file
                    // try block, where the rows are added.
                    LasReader.LasReader reader = null;

                    if (_useLog)
                        OnLogProgress(string.Format(Resources.IMPORT_LOG_LAS_FILES_SELECTED + Environment.NewLine, _lasFiles.Count()), LogType.Info);

                    for (var i = 0; i < _lasFiles.Count(); i++)
                    {
                        try
                        {
                            //Update progress
                            OnReportProgress(string.Format(Resources.PROGRESS_FILE_1_N, (i + 1), _lasFiles.Count));
                            if (_useLog)
                                OnLogProgress(string.Format(Resources.IMPORT_LOG_READING_LAS, Path.GetFileNameWithoutExtension(_lasFiles[i])), LogType.Info);

                            //Instantiate a LAS Reader
                            reader = new LasReader.LasReader();

                            //Read the LAS format
                            reader.Read(_lasFiles[i]);

                            if (_template.ImportOptions.Global && reader.WellInfo != null)
                            {
                                // Set only when Global is on; otherwise the marker is never
                                // compared, because AddRowsToDataTable checks Global first.
                                fileNullValue = reader.WellInfo.Null;

                                if (_useLog)
                                {
                                    OnLogProgress(string.Format("Null value: {0}", fileNullValue), LogType.Info);
                                }
                            }

                            //HoleID
                            holeID = DataUtility.GetHoleIdValue(reader.WellInfo.WellHoleId, _template.WellId);
                            string error;

                            // An invalid hole ID skips the whole file, so none of its data, well
                            // or parameter rows are added.
                            if (!DataUtility.ValidateHoleID(holeID, _maxLength, out error))
                            {
                                if (_useLog)
                                    OnLogProgress(string.Format(Resources.IMPORT_LOG_HOLEID_ERROR + Environment.NewLine + "Failed", error), LogType.Error);
                                continue;
                            }

                            if (_useLog)
                                OnLogProgress(string.Format(Resources.IMPORT_LOG_HOLEID_VALUE, holeID), LogType.Info);

                            // The map is rebound to this file's field names, so the mapping used
                            // below matches this file; if binding fails the file is skipped.
                            if (!_fieldMap.UpdateFieldMapForLAS(reader.FieldNames, out error))
                            {
                                if (_useLog)
                                    OnLogProgress(string.Format(Resources.IMPORT_LOG_LAS_FIELD_MAP_ERROR + "Failed" + Environment.NewLine, error), LogType.Error);
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            if (_useLog)
                            OnLogProgress(Resources.UNABLE_TO_READ_LAS_FILE + Environment.NewLine + ex.Message + "Failed" + Environment.NewLine, LogType.Error);
                            continue;
                        }

                        //Add LAS data to the destination table
                        AddRowsToDataTable(reader.LasDataset, _fieldMap.FieldMapCollection, holeID, fileNullValue);

                        //Add Additional data to well/header
                        if (!IgnoreOptional)
                        {
                            //Well/Hole
                            if (_template.ImportOptions.UseWellTable)
                            {
                                AddRowsToDataTable(reader.WellInfo.Items, _wellDatastore, holeID);
                            }

                            //Parameter
                            if (_template.ImportOptions.UseParameterTable)
                            {
                                AddRowsToDataTable(reader.LasParams, _parameterDatastore, holeID);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Saves a datastore to the given .tab path and returns the table opened from it. It
        /// returns null when the datastore is null or empty, or when the save reports false. A
        /// GalronoMITabException becomes an ImportException naming the path, without the original
        /// as inner exception.
        /// </summary>
        internal MITable WriteTableFile(DataTable dataStore, string destinationFilePath)
        {
            MITable mapToDestinationTable = null;
            try
            {
                if (dataStore != null && dataStore.Rows.Count > 0)
                {
                    //Save the Datatable to a specified path
                    var miDataTable = new MIDataTableWriter(_mapInfo);
                    try
                    {
                        var result = miDataTable.SaveDataTableAs(dataStore, destinationFilePath);
                        if (result)
                        {
                            var file = new MITabFile(_mapInfo, destinationFilePath);
                            // If the file is already open in the connection, the existing table is
                            // reused rather than opened a second time.
                            if (!file.IsOpen)
                            {
                                mapToDestinationTable = file.OpenTable();
                            }
                            else
                            {
                                mapToDestinationTable = file.GetOpenTable();
                            }
                        }
                    }
                    catch (GalronoMITabException)
                    {
                        //A primary key clash or null value error
                        throw new ImportException(string.Format(Resources.IMPORT_LOG_FAILED_TO_SAVE_TABLE, destinationFilePath));
                    }

                    if (mapToDestinationTable != null && _useLog)
                        OnLogProgress(string.Format(Resources.IMPORT_LOG_TOTAL_RECORDS_COPIED, mapToDestinationTable.Name, dataStore.Rows.Count), LogType.Info);
                }
                else
                {
                    if (_useLog)
                        OnLogProgress(Resources.IMPORT_LOG_NO_RECORDS_COPIED, LogType.Info);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return mapToDestinationTable;
        }

        /// <summary>
        /// Checks _useLog again, so the flag gates logging even where a caller did not test it.
        /// </summary>
        private void OnLogProgress(string text, LogType logType)
        {
            if (_useLog && _logFile != null)
            {
                _logFile.LogInfo(text, logType);
            }
        }

        private void OnReportProgress(string progressText)
        {
            if (ReportProgress != null)
            {
                ReportProgress(this, new ProgressArgs(progressText));
            }
        }
        #endregion

        #region IDisposable methods

        /// <summary>
        /// The order matters: the backup must succeed before anything is read, and when it fails an
        /// ImportException stops the run with nothing written. All LAS files are read into memory
        /// before any table is written, and the optional tables are written before the downhole
        /// data.
        /// </summary>
        public void Import()
        {
            try
            {
                if (_template.IsAppend)
                {
                    OnReportProgress(string.Format(Resources.PROGRESS_BACKING_UP_DOWNHOLE_TABLE, _drillholeProject.DownholeTable.Name));
                    if(!BackupDownholeTable(_mapInfo.TempDirectory))
                    {
                        throw new ImportException(string.Format(Resources.PROGRESS_UNABLE_TO_BACKUP, _drillholeProject.DownholeTable.Name));
                    }
                }

                //Read LAS Files
                ProcessLASFiles();

                //Write Edit tables
                if (!IgnoreOptional)
                {
                    //Write: Well Table
                    if (_template.ImportOptions.UseWellTable)
                    {
                        var wellMap = WriteTableFile(_wellDatastore, _wellTableFilePath);
                        // A browser is opened only for a written table that has rows; a null
                        // result means nothing was saved.
                        if (wellMap != null && wellMap.Rows.Count > 0)
                        {
                            wellMap.DeleteMap();
                            OnReportProgress(string.Format(Resources.PROGRESS_WRITE_RECORDS, wellMap.Rows.Count, wellMap.Name));
                            _mapInfo.NewBrowser(wellMap);
                        }
                    }

                    //Write: Parameter Table
                    if (_template.ImportOptions.UseParameterTable)
                    {
                        var parameterMap = WriteTableFile(_parameterDatastore, _parameterTableFilePath);
                        if (parameterMap != null && parameterMap.Rows.Count > 0)
                        {
                            parameterMap.DeleteMap();
                            OnReportProgress(string.Format(Resources.PROGRESS_WRITE_RECORDS, parameterMap.Rows.Count, parameterMap.Name));
                            _mapInfo.NewBrowser(parameterMap);   
                        }
                    }
                }

                
                // The temp-table path is used only in Append mode, so the downhole table is
                // changed only by the single insert below.
                if (_template.ModeType == TemplateType.Append)
                {
                    //No columns lengths to set - just write the table
                    var tempMap = WriteTableFile(_downholeDatastore, _tempTableFilePath);
                    if (tempMap != null && tempMap.Rows.Count > 0)
                    {
                        //Update Downhole Table
                        OnReportProgress(string.Format(Resources.PROGRESS_WRITE_TEMP_TABLE, tempMap.Rows.Count));
                        // The return value is not used here; a column mismatch or failed insert
                        // throws and leaves the temp table in place.
                        AddRowsToDownholeTable(tempMap);

                        //Delete Temp Table
                        OnReportProgress(string.Format(Resources.PROGRESS_UPDATE_DOWNHOLE_TABLE, tempMap.Rows.Count, _drillholeProject.DownholeTable.Name));
                        // Runs only after the insert has succeeded.
                        tempMap.Delete();
                        
                        //Should Downhole Table browser be closed
                        if (_mapInfo.GetTableBrowserID(_drillholeProject.DownholeTable.Name) == 0)
                            _mapInfo.NewBrowser(_drillholeProject.DownholeTable);
                    }
                }
                else
                {
                    //No columns lengths to set - just write the table
                    var newTableMap = WriteTableFile(_downholeDatastore, _newTableFilePath);
                    if (newTableMap != null && newTableMap.Rows.Count > 0)
                    {
                        OnReportProgress(string.Format(Resources.PROGRESS_RECORDS_TO_TABLE, newTableMap.Rows.Count, newTableMap.Name));
                        // Registers the new table in the drillhole project and sets its metadata;
                        // a browser follows only if the table is open.
                        UpdateTableMetadata(newTableMap, _newTableFilePath);

                        //Should the browser be opened?
                        if (newTableMap.IsOpen)
                            _mapInfo.NewBrowser(newTableMap);
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the DROP_TABLE resource command with the table's name, and only for a table that
        /// has rows.
        /// </summary>
        internal void DropTempTable(MITable table)
        {
            if (table != null && table.Rows.Count > 0)
            {
                var success = _mapInfo.DoRaw(string.Format(Resources.DROP_TABLE, table.Name));
            }
        }

        /// <summary>
        /// Adds the table to the drillhole project first, then sets its metadata by name. A step
        /// that returns false is neither logged nor thrown, so the method goes on silently.
        /// </summary>
        internal void UpdateTableMetadata(MITable newTable, string filePath)
        {
            try
            {
                if (newTable != null && newTable.Rows.Count > 0)
                {
                    //Added to DH Project
                    if (_drillholeProject.AddDownholeTableToProject(newTable.Name, filePath) && _useLog)
                    {
                        OnLogProgress(string.Format(Resources.DRILLHOLE_PROJECT_TABLE_ADDED, newTable.Name) + Environment.NewLine, LogType.Info);    
                    }

                    //2. Update the metadata
                    if (_drillholeProject.SetMetadataForTable(newTable.Name) && _useLog)
                    {
                        OnLogProgress(string.Format(Resources.DRILLHOLE_PROJECT_TABLE_METADATA_UPDATED, newTable.Name) + Environment.NewLine, LogType.Info); 
                    }
                }
            }
            catch (Exception)
            {
                throw;    
            }
        }

        /// <summary>
        /// Implemented explicitly, so callers must cast to IDisposable or use a using block. It
        /// disposes the three datastores and then the connection.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_downholeDatastore != null)
            {
                _downholeDatastore.Dispose();
            }
            if (_parameterDatastore != null)
            {
                _parameterDatastore.Dispose();
            }
            if (_wellDatastore != null)
            {
                _wellDatastore.Dispose();
            }
            if (_mapInfo != null)
            {
                _mapInfo.Dispose();
            }
        }
        #endregion
    }
}
