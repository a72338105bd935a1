/*
 * Imports a batch of LAS well-log files into a drillhole downhole table through a Galrono
 * connection, and can also write tables of per-well information and parameters. ImportLASFileData
 * drives the run. It builds an in-memory DataTable, either new from the template or an empty copy
 * of an existing table's structure, and a record map from template From fields to table To fields.
 * Then, for each file, it reads the file with a reader from the injected factory, resolves the
 * hole id, binds the map to that file's column positions and adds rows. A new table is then saved,
 * registered in xs_projects and given metadata; rows for an existing table are saved to a _PBTemp
 * table in the temp directory, inserted into the user's table, and the temp table is dropped.
 * Template, DrillholeTableName, DrillholeProjectPath and DrillholeProjectName must be set before
 * importing, and Dispose releases the connection.
 */
using Galrono.Core.MIController;
using Galrono.IO.LasReader;
using LASManager.Models.Common;
using LASManager.Models.Factories;
using LASManager.Models.Import;
using LASManager.Models.Template;
using LASManager.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace LASManager.Models.Import
{
    /// <summary>
    /// Exported for composition with a non-shared creation policy, so each import of this type gets
    /// its own instance with its own connection, log and per-run state, such as the table paths set
    /// during ImportLASFileData.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LASImportModel : IImportModel, IDisposable
    {
        /// <summary>
        /// Well Picker table
        /// </summary>
        private const string WELL_TABLE = "Well";
        /// <summary>
        /// Base name of the parameter table. Like WELL_TABLE it is passed to GetLASTableFilePath,
        /// which appends _1, _2 and so on when a file with that name already exists in the project
        /// folder.
        /// </summary>
        private const string PARAM_TABLE = "Parameter";
        /// <summary>
        /// name of Error Log file
        /// </summary>
        private const string LOG_FILE_ERROR = "LASImportError.log";


        #region Member Variables
        //  las reader factory
        private ILASReaderFactory _readerFactory;
        //instance of GalronoConnection
        private GalronoConnection _mapInfo;
        /// <summary>
        /// Log file kept in the connection's temp directory. ImportLASFileData refreshes it at the
        /// start of each run and writes to it only when EnableLogging is true; Errors and ViewLog
        /// read it afterwards.
        /// </summary>
        private LogFile _log;
        //boolean flag to enable logging
        private bool EnableLogging;


        //instance of template
        private ITemplateModel _template;
        //drillhole table name
        private string _drillholeTableName;
        //dht directory
        private string _drillholeProjectPath;
        //dht file
        private string _drillholeProjectName;
        //tab file path of Well table
        private string _wellTableFilePath;
        //tab file path of user drillhole table. Set only when User chooses an existing drillhole table
        private string _drillholeTableFilePath;
        //tab file path of Parmameter table
        private string _parameterTableFilePath;
        #endregion

        #region Properties

        /// <summary>
        /// Template that drives the import. Its mode chooses between building a new table and
        /// appending to an existing one, and ImportLASFileData reads its fields, import options,
        /// well id key and null value throughout. It must be set before importing, because the
        /// option helpers dereference it.
        /// </summary>
        public ITemplateModel Template
        {
            get { return _template; }
            set { _template = value; }
        }

        /// <summary>
        /// Drillhole table name without extension. It is combined with DrillholeProjectPath to form
        /// the .tab path and, in append mode, is the base of the _PBTemp temp table name.
        /// </summary>
        public string DrillholeTableName
        {
            get { return _drillholeTableName; }
            set { _drillholeTableName = value; }
        }

        /// <summary>
        /// Folder holding the project's tables. The drillhole, well and parameter .tab paths are
        /// all built inside it.
        /// </summary>
        public string DrillholeProjectPath
        {
            get { return _drillholeProjectPath; }
            set { _drillholeProjectPath = value; }
        }

        /// <summary>
        /// Project name. ImportLASFileData logs it, AttachDrillholeTableToProject stores it in
        /// xs_projects for a new table, and ReOpenDrillholeProject passes it to the connection.
        /// </summary>
        public string DrillholeProjectName
        {
            get { return _drillholeProjectName; }
            set { _drillholeProjectName = value; }

        }


        /// <summary>
        /// Full .tab path of the drillhole table. It is read-only here because ImportLASFileData
        /// sets it from DrillholeProjectPath and DrillholeTableName at the start of each run that
        /// has files; it stays null until then.
        /// </summary>
        public string DrillholeTableFilePath
        {
            get { return _drillholeTableFilePath; }
        }

        #endregion

        /// <summary>
        /// The connection is created first because the log path is built from its temp directory.
        /// The logging setting is read inside a try, so a failure reading the setting turns logging
        /// off instead of failing construction.
        /// </summary>
        [ImportingConstructor]
        public LASImportModel(ILASReaderFactory readerFactory)
        {
            _mapInfo = new GalronoConnection(true);
            _readerFactory = readerFactory;
            _log = new LogFile(_mapInfo.TempDirectory + "\\" + LOG_FILE_ERROR);
            try
            {
                EnableLogging = Settings.Default.EnableLogging;
            }
            catch
            {
                EnableLogging = false;
            }
        }

        /// <summary>
        /// Reads the hole id, depth from and depth to column positions from the table's metadata
        /// and returns them as zero-based indexes in that order. The metadata holds 1-based
        /// positions, so a value of 1 becomes index 0; a value below 1, above the column count, or
        /// not an integer throws. For example, metadata 1, 2 and 3 on a five-column table yields
        /// {0, 1, 2}. When the file does not exist no check is made and the array keeps its default
        /// {0, 0, 0}.
        /// </summary>
        public int[] GetDrillHoleRequiredFields(string tabFilePath)
        {
            var intArray = new int[3];
            if (File.Exists(tabFilePath))
            {
                var fromIndex = 0;
                var holeIndex = 1;
                var toIndex = 2;
                var mitable = new MITabFile(_mapInfo, tabFilePath);
                var table = mitable.OpenTable();

                // A table that cannot be opened has no metadata to read, so it is reported before
                // any key lookup.
                if (table == null)
                {
                    throw new LASImportException(Resources.DRILL_HOLE_TABLE_NULL);
                }
                // Each of the three positions is read the same way, from a metadata key whose name
                // comes from application settings.
                var holeIdKey = table.GetMetadata(Settings.Default.DEPTH_HOLEID_KEY);
                if (int.TryParse(holeIdKey, out holeIndex))
                {
                    holeIndex = holeIndex - 1;
                    if ((holeIndex < 0) || (holeIndex > (table.Columns.Count() - 1)))
                    {
                        throw new LASImportException(Resources.DRILLHOLE_TABLE_HOLEID_OUT_OF_RANGE);
                    }
                }
                else
                {
                    throw new LASImportException(Resources.DRILLHOLE_TABLE_HOLEID_NOTFOUND);
                }

                var fromKey = table.GetMetadata(Settings.Default.DEPTH_FROM_KEY);
                if (int.TryParse(fromKey, out fromIndex))
                {
                    fromIndex = fromIndex - 1;
                    if ((fromIndex < 0) || (fromIndex > (table.Columns.Count() - 1)))
                    {
                        throw new LASImportException(Resources.DRILLHOLE_TABLE_DEPTHFROM_OUT_OF_RANGE);
                    }
                }
                else
                {
                    throw new LASImportException(Resources.DRILLHOLE_TABLE_DEPTHFROM_NOTFOUND);
                }
                var toKey = table.GetMetadata(Settings.Default.DEPTH_TO_KEY);
                if (int.TryParse(toKey, out toIndex))
                {
                    toIndex = toIndex - 1;
                    if ((toIndex < 0) || (toIndex > (table.Columns.Count() - 1)))
                    {
                        throw new LASImportException(Resources.DRILLHOLE_TABLE_DEPTHTO_OUT_OF_RANGE);
                    }
                }
                else
                {
                    throw new LASImportException(Resources.DRILLHOLE_TABLE_DEPTHTO_NOTFOUND);
                }

                intArray[0] = holeIndex;
                intArray[1] = fromIndex;
                intArray[2] = toIndex;

            }
            return intArray;
        }

        /// <summary>
        /// create LASToDrillholeRecordCollection containing mapping for required fields
        /// The mappings set include ToField i.e drillhole table fields and LASColumnIndex which points to column index in LAS File
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="requiredFieldIndexesMI"></param>
        /// <param name="requiredTemplateFieldNames"></param>
        /// <returns></returns>
        internal LASToDrillholeRecordCollection CreateMapForRequiredFields(DataColumnCollection columns, int[] requiredFieldIndexesMI, string[] requiredTemplateFieldNames)
        {
            // The hole id record is added first and built with both flags true, which
            // AddRowsToDataTable handles by writing the hole id instead of reading a LAS column.
            // The depth from and to records have both flags false, so each LAS file must contain
            // those From fields. ToField names come from the columns at the given indexes, so
            // indexes {0, 2, 5} take the names of the first, third and sixth columns.
            var recordMapCollection = new LASToDrillholeRecordCollection();

            // A null argument, an empty column set, or an array whose length is not exactly three
            // leaves the collection empty, and both callers treat that as a failure to build the
            // required mappings.
            if (columns != null && columns.Count > 0 && requiredTemplateFieldNames != null && requiredTemplateFieldNames.Length == 3 && requiredFieldIndexesMI != null && requiredFieldIndexesMI.Length == 3)
            {
                recordMapCollection.Add(new LASToDrillholeRecord(requiredTemplateFieldNames[0], columns[requiredFieldIndexesMI[0]].ColumnName, true, true));
                recordMapCollection.Add(new LASToDrillholeRecord(requiredTemplateFieldNames[1], columns[requiredFieldIndexesMI[1]].ColumnName, false, false));
                recordMapCollection.Add(new LASToDrillholeRecord(requiredTemplateFieldNames[2], columns[requiredFieldIndexesMI[2]].ColumnName, false, false));
            }
            return recordMapCollection;
        }

        /// <summary>
        /// A utility method to create map collection of from, to field names from template /drillholes from LAS file
        /// </summary>
        /// <param name="destColumns"></param>
        /// <param name="requiredTemplateFieldNames"></param>
        /// <returns></returns>
        internal LASToDrillholeRecordCollection AddTemplateFromFieldsToRecordMap(DataColumnCollection destColumns, string[] requiredTemplateFieldNames)
        {
            LASToDrillholeRecordCollection recordMapCollection;
            int[] requiredFields;

            // Used for a newly built table, where CreateNewDrillholeTable places hole id, from and
            // to at positions 0, 1 and 2.
            requiredFields = new int[] { 0, 1, 2 };

            //Create a map collection for required fields 
            recordMapCollection = this.CreateMapForRequiredFields(destColumns, requiredFields, requiredTemplateFieldNames);

            //if required field mapping was successful add additionally the destination columns to recordCollection
            if (recordMapCollection != null && recordMapCollection.Count == 3)
            {
                // Every other column maps to itself, so for a new table each template From field
                // must appear in the LAS file under the column's own name. For columns WellID,
                // From, To, Lith and GR, the map gets the three required records plus Lith to Lith
                // and GR to GR.
                for (int i = 0; i < destColumns.Count; i++)
                {
                    if (i != requiredFields[0] && i != requiredFields[1] && i != requiredFields[2])
                    {
                        recordMapCollection.Add(new LASToDrillholeRecord(destColumns[i].ColumnName, destColumns[i].ColumnName, false, false));
                    }
                }
                //check if all the destination columns to fields are added to recordmapcollection
                if (recordMapCollection.Count != destColumns.Count)
                {
                    throw new LASImportException(Resources.TEMPLATE_FIELDS_DRILLHOLE_TABLE_FIELDS_NO_MATCH);
                }
            }
            else
            {
                throw new LASImportException(Resources.UNABLE_TO_BUILD_RECORD_MAP_REQUIRED_FIELDS);
            }
            return recordMapCollection;
        }


        /// <summary>
        /// Creates a collection of LASToDrillholeRecord by getting index of hole_id,from,to from source and mapping to drillhole table fields
        /// extracts from and to fields from template based on its indices in the TabFile's field collection and determines if LASFile has a matching column
        /// </summary>
        /// <param name="columns">contains Collection of DataColumns of source Drillhole table</param>
        /// <param name="requiredTemplateFieldNames">required hole from, to field names from</param>
        /// <param name="requiredFieldsMI">required template fields index in the final collection of datacolumns of the output table</param> 
        /// <param name="templateFromFieldNames">template Frrom field names</param>
        /// <param name="templateToFieldNames">template To field names</param>
        /// <returns></returns>
        internal LASToDrillholeRecordCollection AddTemplateFromFieldsToRecordMap(DataColumnCollection columns, string[] requiredTemplateFieldNames, int[] requiredFieldsMI, IList<string> templateFromFieldNames, IList<string> templateToFieldNames)
        {


            //create record mapping collection for required template fields
            var recordMapCollection = this.CreateMapForRequiredFields(columns, requiredFieldsMI, requiredTemplateFieldNames);

            //if required field mapping was successful add additionally template fields to recordCollection
            if (recordMapCollection != null && recordMapCollection.Count == 3)
            {
                // When either template list is null, only the three required records are returned
                // and the final count check is not reached.
                if (templateFromFieldNames != null && templateToFieldNames != null)
                {
                    // From and To lists are paired by position: entry j of each describes one
                    // mapping, so the lists must have equal length.
                    if (templateFromFieldNames.Count != templateToFieldNames.Count)
                    {
                        throw new LASImportException(Resources.TEMPLATE_FROM_TO_COUNT_NO_MATCH);
                    }
                    //check if the toFields of the template exists in drillholes tables available fields
                    if (templateToFieldNames.Except(columns.Cast<DataColumn>().Select(x => x.ColumnName).ToList(), StringComparer.OrdinalIgnoreCase).Any())
                    {
                        throw new LASImportException(Resources.TEMPLATE_TO_FIELDS_NOT_EXIST_DRILLHOLE_TABLE);
                    }

                    //Create mapping for rest of the template fields
                    for (int i = 0; i < columns.Count; i++)
                    {
                        // Columns at the required indexes are already mapped by
                        // CreateMapForRequiredFields and are skipped here.
                        if (i != requiredFieldsMI[0] && i != requiredFieldsMI[1] && i != requiredFieldsMI[2])
                        {
                            //add record only if Drillhole table To also exists in template
                            bool exists = false;
                            // The first case-insensitive match wins, so a To name listed twice in
                            // the template uses the From name of its first occurrence.
                            for (int j = 0; j < templateToFieldNames.Count; j++)
                            {
                                if (string.Compare(columns[i].ColumnName, templateToFieldNames[j], true) == 0)
                                {
                                    recordMapCollection.Add(new LASToDrillholeRecord(templateFromFieldNames[j], templateToFieldNames[j], false, false));
                                    exists = true;
                                    break;
                                }
                            }
                            if (!exists)
                            {
                                //drillhole table field name(To) does not exist in template: map it to itself and mark it to be ignored from the LAS file
                                recordMapCollection.Add(new LASToDrillholeRecord(columns[i].ColumnName, columns[i].ColumnName, true, false));
                            }


                        }
                    }
                    //check if all the destination columns to fields are added to recordmapcollection
                    if (recordMapCollection.Count != columns.Count)
                    {
                        throw new LASImportException(Resources.TEMPLATE_FIELDS_DRILLHOLE_TABLE_FIELDS_NO_MATCH);
                    }
                }
            }
            else
            {
                throw new LASImportException(Resources.UNABLE_TO_BUILD_RECORD_MAP_REQUIRED_FIELDS);
            }
            return recordMapCollection;
        }


        /// <summary>
        /// Creates a DataTable from tabFile and opens it. Note the caller should close the table as this opens the table
        /// The datatable created based on tab file has no records
        /// </summary>
        /// <param name="tableFilePath"></param>
        /// <returns></returns>
        internal DataTable GetDataTable(string tableFilePath)
        {
            // A missing file throws FileNotFoundException. A file that exists but cannot be opened
            // returns null, which ImportLASFileData reports as being unable to create the table.
            DataTable dt = null;
            if (!File.Exists(tableFilePath))
            {
                throw new FileNotFoundException(String.Format(Resources.TAB_FILLE_NOT_FOUND, tableFilePath));
            }
            var tabFile = new MITabFile(_mapInfo, tableFilePath);
            var mapTable = tabFile.OpenTable();
            if (mapTable != null)
            {
                // The result keeps the existing table's column order. AppendRows relies on that
                // order, because it later copies columns by position.
                MIDataTableReader dataTableReader = new MIDataTableReader(mapTable);
                dt = dataTableReader.CreateDataTableBasedOnTable();
            }
            return dt;
        }

        /// <summary>
        /// creates DataRows out of LAS items in dt and returns whether all rows were added
        /// </summary>
        /// <param name="records"></param>
        /// <param name="dt"></param>
        /// <param name="holeID"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        internal bool AddRowsToDataTable(IList<ILasItem> records, DataTable dt, string holeID, out string error)
        {
            DataRow row;
            List<string> errorCollection = new List<string>();
            bool success = false;
            error = string.Empty;
            // Success starts false and becomes true only when both inputs are present. A null
            // table or list therefore returns false with no error text, while an empty list
            // returns true.
            if (dt != null && records != null)
            {
                success = true;
                foreach (var item in records)
                {
                    try
                    {
                        // Values go into positions 0 to 4, which match the Hole_ID, Name, Unit,
                        // Value and Description columns that CreateNewLASTable creates. A table
                        // with fewer columns throws here, and the item is recorded as an error.
                        row = dt.NewRow();
                        row[0] = holeID;
                        row[1] = item.Name;
                        row[2] = item.Unit;
                        row[3] = item.Value;
                        row[4] = item.Description;
                        dt.Rows.Add(row);
                    }
                    catch (Exception e)
                    {
                        if (!errorCollection.Contains(e.Message))
                        {
                            errorCollection.Add(e.Message);
                        }
                        success = false;
                    }
                }
            }
            if (errorCollection.Count > 0)
            {
                error = String.Join(Environment.NewLine, errorCollection);
            }
            return success;
        }

        /// <summary>
        /// Builds one drillhole row per LAS data row by walking the record map, whose
        /// LASColumnIndex values must already be set by UpdateRecordMapForLAS for the current file.
        /// Unlike the overload above, success starts true, so null inputs add nothing and still
        /// report success. A row that throws, for example on a value the column type cannot take or
        /// text longer than the column allows, is dropped and its message recorded once; later rows
        /// are still processed.
        /// </summary>
        internal bool AddRowsToDataTable(LASToDrillholeRecordCollection recordMapObjects, DataTable LASRecords, DataTable drillholeTable, string holeID, string nullValue, string templateNullValue, bool updateGlobal, out string error)
        {
            DataRow row;
            var errorCollection = new List<string>();
            error = string.Empty;
            var success = true;
            if (recordMapObjects != null && LASRecords != null && drillholeTable != null)
            {

                for (int i = 0; i < LASRecords.Rows.Count; i++)
                {
                    try
                    {
                        row = drillholeTable.NewRow();
                        for (int j = 0; j < recordMapObjects.Count(); j++)
                        {
                            // Ignored records never read the LAS row. The hole id record receives
                            // holeID, and table columns with no template mapping receive DBNull.
                            if (recordMapObjects[j].LASToIgnore)
                            {
                                if (recordMapObjects[j].IsWell)
                                {
                                    //Insert WellId as value for WellIDfield in the destination table. WellIdField is either set from Template or User specified during import
                                    row[recordMapObjects[j].ToField] = holeID;
                                }
                                else
                                {
                                    //LASToIgnore and field does not exist in LAS file so insert null for the field to the final table
                                    row[recordMapObjects[j].ToField] = DBNull.Value;
                                }
                                continue;
                            }
                            else if (updateGlobal && string.CompareOrdinal(Convert.ToString(LASRecords.Rows[i][recordMapObjects[j].LASColumnIndex]), nullValue) == 0)
                            {
                                //if updateGlobal is true and source data contains LAS null value, replace source data value with nullValue specified in the template
                                if (!string.IsNullOrEmpty(templateNullValue))
                                {
                                    row[recordMapObjects[j].ToField] = templateNullValue;
                                }
                                else
                                {
                                    //assign null value
                                    row[recordMapObjects[j].ToField] = DBNull.Value;
                                }
                            }
                            else
                            {
                                // The cell is copied as-is, and the DataRow converts it to the
                                // destination column's type, throwing when it cannot.
                                row[recordMapObjects[j].ToField] = LASRecords.Rows[i][recordMapObjects[j].LASColumnIndex];
                            }
                        }
                        // The row is added only after every mapped column is set, so a failure
                        // midway leaves no partial row in the table.
                        drillholeTable.Rows.Add(row);
                    }
                    catch (Exception e)
                    {
                        success = false;
                        if (!errorCollection.Contains(e.Message))
                        {
                            errorCollection.Add(e.Message);
                        }
                    }
                }
            }
            if (errorCollection.Count > 0)
            {
                error = String.Join(Environment.NewLine, errorCollection);
            }
            return success;

        }


        /// <summary>
        /// Rejects a hole id that is null, empty or longer than maxLength, and returns the reason
        /// in error. ImportLASFileData passes the MaxLength of the column mapped by the first
        /// record, so with a limit of 10 an 11-character id causes the whole file to be skipped. A
        /// null id arises when no well information key matches the template's well id key.
        /// </summary>
        internal bool ValidateHoleID(string holeID, int maxLength, out string error)
        {
            var success = true;
            error = string.Empty;
            if (string.IsNullOrEmpty(holeID))
            {
                error = Resources.HOLE_ID_MISSING_IN_LAS_FILE;
                success = false;
            }
            else if (holeID.Length > maxLength)
            {
                error = string.Format(Resources.HOLE_ID_WIDTH_TOO_LARGE, holeID);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// A null or empty file list does nothing beyond refreshing the log. A failure while
        /// reading or binding one file is logged and that file is skipped. Failures while building
        /// tables, saving, appending or attaching reach the caller after the in-memory tables are
        /// disposed.
        /// </summary>
        public void ImportLASFileData(IList<string> lasFiles)
        {
            string destPath = "";
            string destTableName = "";
            DataTable DrillholeTable = null;
            DataTable WellTable = null;
            DataTable ParamTable = null;
            MIDataTableWriter writer = null;
            ILasReader reader;

            // Set true only in new-table mode. Later it selects attaching the saved table to the
            // project instead of appending from a temp table.
            bool allRequiredFieldsExist = false;
            string wellId;
            string defaultNullValue = null;
            bool replaceNullValueWrtTemplate = false;
            string templateWellId = null;
            string templateNullValue = string.Empty;
            var recordMapCollection = new LASToDrillholeRecordCollection();


            try
            {
                _log.Refresh();
                if (lasFiles != null && lasFiles.Count() > 0)
                {
                    // The path is computed in both modes: in new mode it is the save destination,
                    // in append mode it is the table rows are appended to. GetTableFilePath throws
                    // when the project path or table name is empty.
                    _drillholeTableFilePath = GetTableFilePath(_drillholeProjectPath, _drillholeTableName);
                    if (EnableLogging)
                    {
                        _log.LogInfo(string.Format(Resources.PROCESSING_LAS_FILES, lasFiles.Count()), LogType.Info);
                        _log.LogInfo(string.Format(Resources.TEMPLATE_NAME, Template.TemplateName), LogType.Info);
                        _log.LogInfo(string.Format(Resources.TEMPLATE_MODE_TYPE, Template.ModeType.ToString()), LogType.Info);
                        _log.LogInfo(string.Format(Resources.DRILLHOLE_PROJECT_PATH, _drillholeProjectName), LogType.Info);
                        _log.LogInfo(string.Format(Resources.DRILLHOLE_DOWNHOLE_TABLE, _drillholeTableFilePath), LogType.Info);
                        _log.LogInfo(Resources.SEPARATOR + Environment.NewLine, LogType.Info);
                    }

                    // New mode builds the table from the template aliases and From fields, so its
                    // required columns sit at 0, 1 and 2. Any other mode reads the existing
                    // table's structure and locates its required columns from metadata.
                    if (Template.ModeType == TemplateType.New)
                    {
                        //Write to drillholeTable given by user
                        destPath = _drillholeTableFilePath;
                        destTableName = _drillholeTableName;
                        DrillholeTable = this.CreateNewDrillholeTable(_drillholeTableName, this.WellIDAlias(), this.DepthFromAlias(), this.DepthToAlias(), Template.FromFields);
                        recordMapCollection = AddTemplateFromFieldsToRecordMap(DrillholeTable.Columns, Template.GetRequiredFields());
                        allRequiredFieldsExist = true;// set allRequiredFieldsExist to default since we are not validating the fields in this case
                    }
                    else
                    {
                        // Rows for an existing table are first saved as a separate table in the
                        // temp directory. The _PBTemp suffix is what DropTable checks before
                        // dropping anything; for a table named Assays the temp file is
                        // Assays_PBTemp.tab.
                        destTableName = _drillholeTableName + "_PBTemp";
                        var requiredIndexOfFields = GetDrillHoleRequiredFields(_drillholeTableFilePath);
                        destPath = _mapInfo.TempDirectory + "\\" + destTableName + ".tab";

                        //Process records for Drillhole table

                        DrillholeTable = GetDataTable(_drillholeTableFilePath);
                        if (DrillholeTable == null)
                        {
                            string error = string.Format(Resources.UNABLE_TO_CREATE_TABLE, destTableName);
                            throw new LASImportException(error);
                        }

                        //Add template from fields to the recordMapCollection that maps LASRecords to DrillholeTable.
                        recordMapCollection = AddTemplateFromFieldsToRecordMap(DrillholeTable.Columns, Template.GetRequiredFields(), requiredIndexOfFields, Template.FromFields.Select(x => x.Name).ToList(), Template.ToFields);
                        allRequiredFieldsExist = false; //We need to validate the fields in this case
                    }


                    //If user opts to export Well Information and or parameter configure Data Tables for Export
                    //WellTable
                    if (WellTableRequired())
                    {
                        // A path that does not clash with an existing file is chosen, so an
                        // earlier Well table in the project folder is not overwritten.
                        _wellTableFilePath = GetLASTableFilePath(_drillholeProjectPath, WELL_TABLE);
                        WellTable = CreateNewLASTable(WELL_TABLE);
                    }

                    //ParameterTable
                    if (ParameterTableRequired())
                    {
                        _parameterTableFilePath = GetLASTableFilePath(_drillholeProjectPath, PARAM_TABLE);
                        ParamTable = CreateNewLASTable(PARAM_TABLE);
                    }

                    //Process Common Data for Well,LASRecords and Parameters from LAS

                    //check if Global custom loggingValue should be replaced
                    replaceNullValueWrtTemplate = this.ReplaceNullValue();

                    // Without import options the template null value is empty, so LAS null values
                    // that get replaced become DBNull.
                    templateNullValue = Template.ImportOptions != null ? Template.ImportOptions.NullValue : string.Empty;

                    // Key of the well information item whose value is used as hole id
                    templateWellId = Template.WellId;
                    bool updateRecordMapCollection = false;
                    reader = null;

                    // Reading, hole id lookup, validation and column binding all happen inside the
                    // try below. A failure there logs the file and moves to the next one before
                    // any of its rows reach the tables.
                    for (int i = 0; i < lasFiles.Count(); i++)
                    {
                        string error, fieldError;
                        try
                        {
                            reader = _readerFactory.Create();
                            reader.Read(lasFiles[i]);

                            if (EnableLogging)
                            {
                                _log.LogInfo(string.Format(Resources.IMPORT_READING_LAS_FILE, Path.GetFileName(reader.FilePath)), LogType.Info);
                                _log.LogInfo(string.Format(Resources.FOUND_RECORDS_LASFILE, reader.LasDataset.Rows.Count), LogType.Info);
                            }
                            //LASRecords defaultNullValue 
                            if (replaceNullValueWrtTemplate && reader.WellInfo != null)
                            {
                                // The null marker from the file's well information is what
                                // AddRowsToDataTable compares cells against. It is read only when
                                // global replacement is on.
                                defaultNullValue = reader.WellInfo.Null;
                                if (EnableLogging) _log.LogInfo(string.Format(Resources.NULL_VALUE, defaultNullValue), LogType.Info);
                            }
                            //WellId Value
                            wellId = GetHoleIdValue(reader.WellInfo.WellHoleId, templateWellId);
                            if (EnableLogging) _log.LogInfo(string.Format(Resources.PROCESSING_HOLEID, wellId), LogType.Info);


                            //validate Hole ID for Length etc
                            if (!this.ValidateHoleID(wellId, DrillholeTable.Columns[recordMapCollection[0].ToField].MaxLength, out error))
                            {
                                if (EnableLogging) _log.LogInfo("Failed: " + error + Environment.NewLine, LogType.Error);
                                continue;
                            }

                            //Check if all required Columns exists in LAS file and get the LASFile index of required columns
                            updateRecordMapCollection = UpdateRecordMapForLAS(recordMapCollection, reader.FieldNames, out fieldError);
                            if (!updateRecordMapCollection)
                            {
                                error = string.Format(Resources.NO_MATCHING_COLUMNS_LAS, fieldError);
                                if (EnableLogging) _log.LogInfo("Failed: " + error + Environment.NewLine, LogType.Error);
                                continue;
                            }
                        }
                        catch (Exception e)
                        {
                            if (EnableLogging)
                            {
                                _log.LogInfo(string.Format(Resources.IMPORT_READING_LAS_FILE, Path.GetFileName(reader.FilePath)), LogType.Info);
                                _log.LogInfo("Failed: " + e.Message + Environment.NewLine, LogType.Error);
                            }

                            continue;
                        }

                        //Process Well Information
                        string wellError;
                        // Well and parameter rows are added before the data rows, so a file whose
                        // data rows fail still contributes its well information and parameters.
                        if (this.WellTableRequired())
                        {
                            this.AddRowsToDataTable(reader.WellInfo.Items, WellTable, wellId, out wellError);
                        }

                        //Process Parameters Information
                        string parameterError;
                        if (this.ParameterTableRequired())
                        {
                            this.AddRowsToDataTable(reader.LasParams, ParamTable, wellId, out parameterError);
                        }


                        //Process LASRecords
                        string geoError;
                        // defaultNullValue is the current file's marker, templateNullValue is what
                        // replaces it, and replaceNullValueWrtTemplate switches the replacement
                        // on.
                        var geoSuccess = this.AddRowsToDataTable(recordMapCollection, reader.LasDataset, DrillholeTable, wellId, defaultNullValue, templateNullValue, replaceNullValueWrtTemplate, out geoError);
                        if (!geoSuccess)
                        {
                            if (EnableLogging)
                            {
                                _log.LogInfo(string.Format(Resources.ERRORS_FOUND_LASFILE, Environment.NewLine, geoError), LogType.Error);
                            }

                        }
                        else
                        {
                            if (EnableLogging) _log.LogInfo("Succeeded" + Environment.NewLine, LogType.Info);
                        }
                    }

                    writer = new MIDataTableWriter(_mapInfo);

                    // save DrillholeTable to destPath, which is the temp folder when appending to an existing drillhole table
                    if (DrillholeTable.Rows.Count > 0)
                    {
                        // In new mode the save goes to the user's table path, otherwise to the
                        // temp path. A save failure from the table layer is rethrown as an import
                        // exception that names the destination.
                        try
                        {
                            writer.SaveDataTableAs(DrillholeTable, destPath);
                            if (EnableLogging) _log.LogInfo(string.Format(Resources.RECORDS_SAVED_TABLE, DrillholeTable.Rows.Count, destTableName), LogType.Info);
                        }
                        catch (GalronoMITabException)
                        {
                            throw new LASImportException(string.Format(Resources.FAILED_TO_SAVE_TABLE, destPath));
                        }
                    }
                    else
                    {
                        if (EnableLogging) _log.LogInfo(string.Format(Resources.NO_RECORDS_TABLE_FOUND_TO_COPY, destTableName), LogType.Info);
                    }


                    // Nothing is appended or attached when every file was skipped or produced no
                    // rows, which leaves the existing table and the project unchanged.
                    if (DrillholeTable.Rows.Count > 0)
                    {
                        // The flag mirrors the template mode. False means the rows went to a temp
                        // table that must be appended and then dropped; true means the saved file
                        // is itself the new drillhole table.
                        if (!allRequiredFieldsExist)
                        {
                            //Existing drillhole table: records were saved to the temp folder, now append them to the drillhole table
                            if (AppendRows(destPath, _drillholeTableFilePath, DrillholeTable.Columns.Count))
                            {
                                if (EnableLogging) _log.LogInfo(string.Format(Resources.RECORDS_TRANSFERRED_TEMP_TO_DRILLHOLE_TABLE, DrillholeTable.Rows.Count, destTableName, _drillholeTableName), LogType.Info);
                            }
                            //Drop table created in temp directory after copying records
                            if (DropTable(destPath, destTableName))
                            {
                                if (EnableLogging) _log.LogInfo(string.Format(Resources.DROP_TABLE, destTableName, destPath), LogType.Info); ;
                            }
                        }
                        else
                        {
                            //Attach table to project
                            if (AttachDrillholeTableToProject(_drillholeProjectName, _drillholeTableName, destPath))
                            {
                                if (EnableLogging) _log.LogInfo(string.Format(Resources.ATTACH_TABLE_DRILLHOLE_PROJECT), LogType.Info);
                            }
                            // Metadata is written after attaching, recording hole id, from and to
                            // positions in the 1-based form that GetDrillHoleRequiredFields
                            // expects when reading metadata back.
                            SetDrillholeTableMetadata(destPath);
                            if (EnableLogging) _log.LogInfo(string.Format(Resources.UPDATING_METADATA_TABLE), LogType.Info);
                        }
                    }

                    //save parameters tab
                    if (this.ParameterTableRequired() && ParamTable != null && ParamTable.Rows.Count > 0)
                    {
                        // Well and parameter tables are saved only when they received rows, to the
                        // unique paths chosen at the start of the run.
                        writer.SaveDataTableAs(ParamTable, _parameterTableFilePath);
                    }
                    //save well tab
                    if (this.WellTableRequired() && WellTable != null && WellTable.Rows.Count > 0)
                    {
                        writer.SaveDataTableAs(WellTable, _wellTableFilePath);
                    }

                    if (EnableLogging) _log.LogInfo(string.Format(Resources.FINISHED), LogType.Info);

                    //Open the tables in the browser
                    ShowTablesInBrowser(_wellTableFilePath, _parameterTableFilePath, _drillholeTableFilePath);
                }
            }
            catch (Exception)
            {
                //throw exception again to get caught by caller
                throw;
            }
            finally
            {
                // The in-memory tables are disposed whether the run succeeds or throws. The
                // connection stays open until Dispose.
                if (DrillholeTable != null)
                {
                    DrillholeTable.Dispose();
                }
                if (WellTable != null)
                {
                    WellTable.Dispose();
                }
                if (ParamTable != null)
                {
                    ParamTable.Dispose();
                }
            }

        }

        #region private methods

        /// <summary>
        /// Reports whether the log counts any errors, and false when there is no log.
        /// ImportLASFileData logs skipped files and rejected rows with LogType.Error only when
        /// logging is enabled, so with logging off this stays false.
        /// </summary>
        public bool Errors
        {
            get
            {
                if (_log == null) return false;
                return _log.ErrorCount > 0;

            }
        }

        /// <summary>
        /// Drops a table only when three checks pass: its path differs, ignoring case, from the
        /// user's drillhole table path; it sits directly in the connection's temp directory; and
        /// its name ends with _PBTemp. Any failed check returns false without sending a command.
        /// The table is opened first when not already open, so the Drop Table command can find it
        /// by name, and the result is that of the raw command.
        /// </summary>
        internal bool DropTable(string tempTablePath, string tempTableName)
        {
            bool success = false;
            if (string.Compare(_drillholeTableFilePath, tempTablePath, true) != 0
               && string.Compare(Path.GetDirectoryName(tempTablePath), _mapInfo.TempDirectory, true) == 0
               && tempTableName.EndsWith("_PBTemp"))
            {
                var table = new MITable(_mapInfo, tempTableName);
                if (table != null && !table.IsOpen)
                {
                    _mapInfo.OpenTable(tempTablePath);
                }
                success = _mapInfo.DoRaw(String.Format("Drop table {0}", tempTableName));
            }
            return success;

        }

        /// <summary>
        /// Opens the log file with the program the system associates with it. Nothing happens while
        /// the file does not exist, for example before anything has been logged.
        /// </summary>
        public void ViewLog()
        {
            if (_log != null && File.Exists(_log.FilePath))
            {
                Process.Start(_log.FilePath);
            }
        }

        /// <summary>
        /// Well and parameter tables are opened only when the template asks for them, using the
        /// same option checks as the import. The drillhole table is always attempted, and any table
        /// that fails to open is skipped without an error.
        /// </summary>
        public void ShowTablesInBrowser(string wellTabFilePath, string paramTabFilePath, string drillholeTableFilePath)
        {
            MITabFile mitable;
            MITable table;
            if (this.WellTableRequired())
            {
                //Open the Well being imported in the browser
                mitable = new MITabFile(_mapInfo, wellTabFilePath);
                table = mitable.OpenTable();
                if (table != null)
                {
                    _mapInfo.NewBrowser(table);
                }
            }

            if (this.ParameterTableRequired())
            {
                //Open the Parameters being imported in the browser
                mitable = new MITabFile(_mapInfo, paramTabFilePath);
                table = mitable.OpenTable();
                if (table != null)
                {
                    _mapInfo.NewBrowser(table);
                }
            }

            //Open drillhole table in browser
            mitable = new MITabFile(_mapInfo, drillholeTableFilePath);
            table = mitable.OpenTable();
            if (table != null)
            {
                _mapInfo.NewBrowser(table);
            }
        }

        /// <summary>
        /// Copies every row of the temp table into the user's drillhole table with one INSERT
        /// SELECT by column position, then commits the destination and closes the temp table.
        /// Tables are addressed by file name without extension, and each is opened first if it is
        /// not already open. Positional columns line up because the temp table was saved from a
        /// DataTable built from the destination's own structure. A failed insert or commit throws,
        /// and a column count of zero builds no query and returns false.
        /// </summary>
        private bool AppendRows(string tempTablePath, string drillholeTablePath, int columnCount)
        {
            bool success = false;

            string destTableName = Path.GetFileNameWithoutExtension(drillholeTablePath);
            string srcTableName = Path.GetFileNameWithoutExtension(tempTablePath);

            MITable destTable = new MITable(_mapInfo, destTableName);
            MITable srcTable = new MITable(_mapInfo, srcTableName);

            if (destTable != null && srcTable != null)
            {
                if (!destTable.IsOpen)
                {
                    _mapInfo.OpenTable(drillholeTablePath);
                }
                if (!srcTable.IsOpen)
                {
                    _mapInfo.OpenTable(tempTablePath);
                }

                var sqlQuery = CreateInsertIntoCommand(srcTableName, destTableName, columnCount);
                if (!string.IsNullOrEmpty(sqlQuery))
                {
                    success = _mapInfo.DoRaw(sqlQuery);//Copy records from 
                    if (!success)
                    {
                        throw new LASImportException(string.Format(Resources.FAILED_TO_COPY_RECORDS_SOURCE_DEST, srcTableName, destTableName));
                    }

                    // Commit willl make sure all new records in destTable are visible in MI Framework
                    if (!_mapInfo.DoRaw(string.Format("Commit Table \"{0}\"", destTableName)))
                    {
                        throw new LASImportException(String.Format(Resources.COMMIT_TABLE_FAILED, destTableName));
                    }
                }

                _mapInfo.CloseTable(srcTableName);
            }
            return success;

        }


        /// <summary>
        /// Builds a statement that copies the first columnCount columns by position. With source
        /// T_PBTemp, destination T and a count of 3, the result is INSERT INTO "T" (COL1,COL2,COL3)
        /// SELECT COL1,COL2,COL3 FROM "T_PBTemp". Empty names or a count below 1 give an empty
        /// string.
        /// </summary>
        internal string CreateInsertIntoCommand(string sourceTableName, string destTableName, int columnCount)
        {
            StringBuilder sbCol = new StringBuilder();
            StringBuilder sbQuery = new StringBuilder();


            if (!string.IsNullOrEmpty(sourceTableName) && !string.IsNullOrEmpty(destTableName) && columnCount > 0)
            {
                sbQuery.Append(string.Format("INSERT INTO \"{0}\"", destTableName));
                sbQuery.Append(" (");
                for (int i = 0; i < columnCount; i++)
                {
                    sbCol.Append(string.Format("COL{0},", i + 1));
                }
                var columns = sbCol.ToString();
                // The loop leaves a trailing comma after the last column, and it is cut off before
                // the list is used twice.
                if (columns.EndsWith(","))
                {
                    columns = columns.Substring(0, sbCol.Length - 1);
                }
                sbQuery.Append(columns);
                sbQuery.Append(")");
                sbQuery.Append(" SELECT ");
                sbQuery.Append(columns);
                sbQuery.Append(string.Format(" FROM \"{0}\"", sourceTableName));
            }
            return sbQuery.ToString();
        }

        /// <summary>
        /// Passes DrillholeProjectName to the connection's project setter, so it must be set before
        /// this call.
        /// </summary>
        public void ReOpenDrillholeProject()
        {
            _mapInfo.SetDrillholeProject(_drillholeProjectName);
        }


        /// <summary>
        /// Binds each non-ignored record to the LAS file by setting LASColumnIndex to the first
        /// field whose name equals the record's FromField, ignoring case; fields DEPT, GR and gr
        /// with FromField GR give index 1. It stops at the first unmatched record and returns false
        /// with that FromField in fieldNotFound, while records bound before the stop keep their new
        /// index. It also returns false for null inputs or when every record is ignored, since
        /// success only becomes true on a match.
        /// </summary>
        internal bool UpdateRecordMapForLAS(LASToDrillholeRecordCollection map, string[] LASTableFields, out string fieldNotFound)
        {
            fieldNotFound = string.Empty;
            var success = false;
            List<int> indexes;
            if (map != null && LASTableFields != null)
            {
                foreach (var item in map)
                {
                    if (!item.LASToIgnore)
                    {
                        indexes = LASTableFields.Select((s, index) => new { s, index }).Where(x => string.Compare(x.s, item.FromField, true) == 0).Select(x => x.index).ToList();
                        if (indexes != null && indexes.Count > 0)
                        {
                            item.LASColumnIndex = indexes[0];
                            success = true;
                        }
                        else
                        {
                            success = false;
                            fieldNotFound = item.FromField;
                            break;
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Gets the tab file path given base directory and the table name. Throws if either baseDir or table name is null or empty.
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string GetTableFilePath(string baseDir, string tableName)
        {
            if (string.IsNullOrEmpty(baseDir) || string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException(Resources.UNABLED_TO_RETRIEVE_TAB_PATH); ;

            }
            return Path.Combine(baseDir, tableName + ".tab");

        }

        /// <summary>
        /// Gets the value of the well information item whose key matches wellId, ignoring case.
        /// </summary>
        /// <param name="wellItems"></param>
        /// <param name="wellId"></param>
        /// <returns></returns>
        private string GetHoleIdValue(Dictionary<string, string> wellItems, string wellId)
        {
            var item = wellItems.Where(x => string.Compare(x.Key, wellId, true) == 0).FirstOrDefault();
            return item.Value;
        }

        /// <summary>
        /// Both table options read as false when the template has no import options.
        /// </summary>
        private bool WellTableRequired()
        {
            return Template.ImportOptions != null && Template.ImportOptions.WellTable;
        }

        private bool ParameterTableRequired()
        {
            return Template.ImportOptions != null && Template.ImportOptions.Parameter;

        }

        /// <summary>
        /// Each alias helper returns null for missing options or an empty alias, and
        /// CreateNewDrillholeTable then falls back to its own column name.
        /// </summary>
        private string WellIDAlias()
        {
            if (Template.ImportOptions != null && !string.IsNullOrEmpty(Template.ImportOptions.WellIDAlias))
            {
                return Template.ImportOptions.WellIDAlias;
            }
            return null;
        }
        private string DepthFromAlias()
        {
            if (Template.ImportOptions != null && !string.IsNullOrEmpty(Template.ImportOptions.DepthFromAlias))
            {
                return Template.ImportOptions.DepthFromAlias;
            }
            return null;
        }

        private string DepthToAlias()
        {
            if (Template.ImportOptions != null && !string.IsNullOrEmpty(Template.ImportOptions.DepthToAlias))
            {
                return Template.ImportOptions.DepthToAlias;
            }
            return null;
        }

        /// <summary>
        /// Global replacement of LAS null values is off when the template has no import options.
        /// </summary>
        private bool ReplaceNullValue()
        {
            if (_template.ImportOptions == null) return false;

            return (_template.ImportOptions.Global);

        }

        /// <summary>
        /// Doubles each double quote so the value can sit inside a double-quoted literal in a
        /// command; a"b becomes a""b, and null passes through unchanged.
        /// </summary>
        private static string EscapeMapBasicString(string value)
        {
            return value == null ? value : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Registers the table path under the project in xs_projects after a query, saved under the
        /// name _DupFile, finds no row with the same project, path and table type. A matching row
        /// makes the method throw, so this method does not register the same path twice. Values are
        /// quote-escaped before they go into either command. A missing file returns false without
        /// touching xs_projects.
        /// </summary>
        internal bool AttachDrillholeTableToProject(string projectName, string tableName, string strTablePath)
        {
            var success = false;
            if (File.Exists(strTablePath))
            {
                const string xsProjTable = "xs_projects";
                string strSQLQuery;
                string qName = "_DupFile";
                MITable table = new MITable(_mapInfo, xsProjTable);

                const int tableType = 3;
                strSQLQuery = string.Format("SELECT * FROM xs_projects where Project_Name = \"{0}\" AND Table_Name = \"{1}\" AND Table_Type = {2}", EscapeMapBasicString(projectName), EscapeMapBasicString(strTablePath), tableType);
                _mapInfo.CreateTableQuery(strSQLQuery, qName);
                if (_mapInfo.GetTableRowCount(qName) == 0)
                {
                    string[] fields = { "Project_Name", "Table_Name", "Table_Type" };
                    string values = string.Format("\"{0}\", \"{1}\", \"{2}\"", EscapeMapBasicString(projectName), EscapeMapBasicString(strTablePath), "3");
                    string command = string.Format("({0}) Values ({1})", string.Join(",", fields), values);
                    table.InsertCommand(command);
                    table.Save();
                    success = true;

                }
                else
                {
                    throw new LASImportException(string.Format(Resources.XS_PROJECTS_FAILED_UPDATE, projectName, tableName));
                }
                table.Close();
                _mapInfo.CloseTable(qName);
            }
            return success;
        }


        /// <summary>
        /// Writes a fixed set of metadata keys under a Discover branch: the connection's version,
        /// today's date in short format, the module, the type, and hole id, from and to positions
        /// 1, 2 and 3. Those positions match the first three columns CreateNewDrillholeTable adds,
        /// counted from 1. A table that does not open throws, and a failed save throws.
        /// </summary>
        internal void SetDrillholeTableMetadata(string tabFileOnDisk)
        {

            var mapInfoTable = new MITabFile(_mapInfo, tabFileOnDisk);
            var table = mapInfoTable.OpenTable();
            if (table == null || !table.IsOpen)
            {
                throw new ArgumentNullException(Resources.DRILL_HOLE_TABLE_NULL);
            }
            table.SetMetadata("\\Discover", "");
            table.SetMetadata("\\Discover\\Version", _mapInfo.Version);
            table.SetMetadata("\\Discover\\Date", DateTime.Now.ToShortDateString());
            table.SetMetadata("\\Discover\\Module", "xsects");
            table.SetMetadata("\\Discover\\xsects", "");
            table.SetMetadata("\\Discover\\xsects\\type", "Downhole Data");
            table.SetMetadata("\\Discover\\xsects\\dhdata", "");
            table.SetMetadata("\\Discover\\xsects\\dhdata\\DH", 1);
            table.SetMetadata("\\Discover\\xsects\\dhdata\\DFrom", 2);
            table.SetMetadata("\\Discover\\xsects\\dhdata\\DTo", 3);
            table.SetMetadata("\\Discover\\xsects\\dhdata\\Use", "T");
            bool success = table.Save();
            if (!success)
            {
                throw new LASImportException(string.Format(Resources.METADATA_FAILED_UPDATE));
            }
        }

        /// <summary>
        /// Adds an increasing number before the extension until no file with that name exists in
        /// the folder, then returns the name without extension. If Well.tab and Well_1.tab exist,
        /// Well_2 is returned; if Well.tab is free, Well is returned.
        /// </summary>
        private string GetUniqueName(string name, string folderPath)
        {
            string newName = name;
            string extension = Path.GetExtension(name);
            int increment = 1;
            while (File.Exists(Path.Combine(folderPath, newName)))
            {
                newName = string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(name), increment++, extension);
            }
            return Path.GetFileNameWithoutExtension(newName);

        }

        /// <summary>
        /// Saves a copy of the named project table into the connection's temp directory with a
        /// _PBBak suffix, so Assays becomes Assays_PBBak.tab there, then closes the original.
        /// Returns false when the table is not open.
        /// </summary>
        public bool CopyTableAs(string tableName)
        {
            var success = false;
            var tablePath = GetTableFilePath(_drillholeProjectPath, tableName);
            var tabFile = new MITabFile(_mapInfo, tablePath);
            var table = tabFile.OpenTable();
            if (table.IsOpen)
            {
                success = table.SaveAs(Path.Combine(_mapInfo.TempDirectory, tableName + "_PBBak.tab"));
                table.Close();

            }
            return success;
        }


        /// <summary>
        /// Returns the plain table path when no file exists there. Otherwise it returns the first
        /// numbered alternative from GetUniqueName, so an existing Well.tab leads to Well_1.tab or
        /// the next free number.
        /// </summary>
        internal string GetLASTableFilePath(string drillholeProjectFilePath, string tableName)
        {
            string tabFilePath;
            string updatedTableName = tableName;
            tabFilePath = GetTableFilePath(drillholeProjectFilePath, tableName);
            if (File.Exists(tabFilePath))
            {
                updatedTableName = GetUniqueName(tableName + ".tab", drillholeProjectFilePath);
                tabFilePath = Path.Combine(drillholeProjectFilePath, updatedTableName + ".tab");
            }
            return tabFilePath;
        }


        /// <summary>
        /// Column order is fixed because AddRowsToDataTable writes by positions 0 to 4. Every
        /// column is text limited to 254 characters.
        /// </summary>
        internal DataTable CreateNewLASTable(string tableName)
        {
            DataTable table = new DataTable(tableName);
            table.Columns.Add("Hole_ID", typeof(string));
            table.Columns[0].MaxLength = 254;
            table.Columns.Add("Name", typeof(string));
            table.Columns[1].MaxLength = 254;
            table.Columns.Add("Unit", typeof(string));
            table.Columns[2].MaxLength = 254;
            table.Columns.Add("Value", typeof(string));
            table.Columns[3].MaxLength = 254;
            table.Columns.Add("Description", typeof(string));
            table.Columns[4].MaxLength = 254;
            return table;
        }

        /// <summary>
        /// Builds the in-memory table for a new drillhole table: a text id column limited to 254
        /// characters, then double from and to columns. Each takes its alias as its name, or
        /// WellID, From and To when the alias is empty. One column per template From field follows.
        /// A field whose type is Character, matched ignoring case, becomes text with MaxLength
        /// taken from its size; every other type becomes double. Fields Lith (Character, size 20)
        /// and GR (another type) give columns WellID, From, To, Lith and GR.
        /// </summary>
        internal DataTable CreateNewDrillholeTable(string tableName, string depthID, string depthFrom, string depthTo, List<IFromField> fromFields)
        {
            DataTable table = new DataTable(tableName);
            if (string.IsNullOrEmpty(depthID))
            {
                table.Columns.Add("WellID", typeof(string));
            }
            else
            {
                table.Columns.Add(depthID, typeof(string));
            }
            table.Columns[0].MaxLength = 254;

            if (string.IsNullOrEmpty(depthFrom))
            {
                table.Columns.Add("From", typeof(double));
            }
            else
            {
                table.Columns.Add(depthFrom, typeof(double));
            }

            if (string.IsNullOrEmpty(depthTo))
            {
                table.Columns.Add("To", typeof(double));
            }
            else
            {
                table.Columns.Add(depthTo, typeof(double));
            }


            if (fromFields != null && fromFields.Count > 0)
            {
                for (int i = 0; i <= fromFields.Count - 1; i++)
                {
                    if (string.Compare(fromFields[i].DataType, "Character", true) == 0)
                    {
                        DataColumn col = new DataColumn(fromFields[i].Name, typeof(string));
                        col.MaxLength = Convert.ToInt32(fromFields[i].Size);
                        table.Columns.Add(col);
                    }
                    else
                    {
                        table.Columns.Add(fromFields[i].Name, typeof(double));
                    }
                }
            }
            return table;
        }

        #endregion
        #region IDisposable Members

        /// <summary>
        /// Releases only the connection; ImportLASFileData disposes its DataTables at the end of
        /// each run.
        /// </summary>
        public void Dispose()
        {
            //release mapInfo connection
            if (_mapInfo != null)
            {
                _mapInfo.Dispose();
            }
        }

        #endregion
    }
}
