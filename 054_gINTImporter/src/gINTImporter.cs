/*
 * Exports tables from a gINT database connection into MapInfo .tab files and registers them as
 * drillhole collar and downhole tables. A caller sets the connection, output directory, column
 * names and downhole table list through the properties, then runs ImportgINT, usually on a worker
 * thread with a progress callback. ImportgINT loads each source table into a DataTable with
 * LoadTable and renames its columns by the same ValidFieldName rule the property setters apply, so
 * configured names and saved columns match. It then hands each table to the MIConnection to save,
 * open and map. The collar table is handled first, then each downhole table, some of them split by
 * a type column.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Text;
using Galrono;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading;

namespace gINTImporter
{
    internal class gINTImporter
    {
        #region Structures

        /// <summary>
        /// One downhole source table: its name, the columns holding hole id and interval start and
        /// end depth, and any extra fields to export. When StartDepth equals EndDepth the rows hold
        /// a single depth, and CommaSeperatedFieldNames then rewrites EndDepth to a derived alias
        /// column.
        /// </summary>
        public struct DownholeTable
        {
            public string Table;
            public string HoleID;
            public string StartDepth;
            public string EndDepth;
            public System.Collections.Generic.List<string> Fields;
        }

        #endregion

        /// <summary>
        /// MapInfo connection that does all saving, opening and drillhole setup; ImportgINT
        /// brackets its use with WorkerStarted and WorkerFinished.
        /// </summary>
        MIConnection _mapInfo = null;
        /// <summary>
        /// Source database; LoadTable and LoadTableDistinct open it and close it around each query,
        /// so it must be closed between calls.
        /// </summary>
        DbConnection _dbConnection = null;

        /// <summary>
        /// Name of the source collar table; an empty name means no collar import and one fewer
        /// progress step.
        /// </summary>
        string _collarTable;
        string _collarHoleID;
        string _collarX, _collarY, _collarZ, _collarLength;
        string _collarProjection;
        string _surveyInclination, _surveyAzimuth;

        DownholeTable[] _downholeTables;

        public DbConnection Database { get { return _dbConnection; } set { _dbConnection = value; } }
        public string CollarTable { get { return _collarTable; } set { _collarTable = value; } }
        /// <summary>
        /// Column-name setters pass the value through ValidFieldName so it matches the renamed
        /// DataTable columns; CollarTable, CollarProjection and the DownholeTable entries are
        /// stored as given, and the downhole names are converted where they are used.
        /// </summary>
        public string CollarHoleID { get { return _collarHoleID; } set { _collarHoleID = ValidFieldName(value); } }
        public string CollarX { get { return _collarX; } set { _collarX = ValidFieldName(value); } }
        public string CollarY { get { return _collarY; } set { _collarY = ValidFieldName(value); } }
        public string CollarZ { get { return _collarZ; } set { _collarZ = ValidFieldName(value); } }
        public string CollarLength { get { return _collarLength; } set { _collarLength = ValidFieldName(value); } }
        public string CollarProjection { get { return _collarProjection; } set { _collarProjection = value; } }
        public string SurveyInclination { get { return _surveyInclination; } set { _surveyInclination = ValidFieldName(value); } }
        public string SurveyAzimuth { get { return _surveyAzimuth; } set { _surveyAzimuth = ValidFieldName(value); } }
        public DownholeTable[] DownholeTables { get { return _downholeTables; } set { _downholeTables = value; } }

        string _outputDirectory;
        public string OutputDirectory { get { return _outputDirectory; } set { _outputDirectory = value; } }

        bool _createDrillholeProject;
        public bool CreateDrillholeProject { get { return _createDrillholeProject; } set { _createDrillholeProject = value; } }

        string _drillholeProjectName;
        public string DrillholeProjectName { get { return _drillholeProjectName; } set { _drillholeProjectName = value; } }

        /// <summary>
        /// Default collar column names used when azimuth or dip is NONE, plus the temporary column
        /// that receives numeric azimuths before it takes the original bearing column's name.
        /// </summary>
        string _azimuthCol = "Azimuth";
        string _azimuthNumberCol = "TEMP_IMPORT_Azimuth";
        string _dipCol = "Dip";

        /// <summary>
        /// Initializes a new instance of the gINTImporter class.
        /// </summary>
        /// <param name="mapInfoConnection">MIConnection which should be connected to MapInfo.</param>
        public gINTImporter(MIConnection mapInfoConnection)
        {
            // An empty collar name and an empty, non-null downhole array let ImportgINT read
            // .Length on both without null checks when the caller sets neither.
            _mapInfo = mapInfoConnection;

            _collarTable = String.Empty;
            _downholeTables = new DownholeTable[0];
        }

        /// <summary>
        /// Method to import the gINT data into MapInfo. To be run as a thread with a status progress dialog.
        /// </summary>
        /// <param name="status">Pass a instance of a IProgressCallback object, usually instatiated on a dialog. </param>
        public void ImportgINT(object status)
        {
            // An existing project with the same name is deleted first, so the tables inserted
            // below build the project from scratch.
            if (_createDrillholeProject)
            {
                DataStore store = new DataStore(Galrono.IO.MapInfoProvider.MapInfoProvider.Instance);
                store.Connect("DRILLHOLE");

                MapInfoDrillholeProjectManager manager = new MapInfoDrillholeProjectManager(store);

                if (manager.IsProjectDefined(_drillholeProjectName))
                {
                    manager.DeleteProject(_drillholeProjectName);
                }
            }
            IProgressCallback statusProgress = status as IProgressCallback;
            // Progress counts one step per table: a collar plus three downhole tables gives
            // Begin(0, 4) and steps 1 through 4.
            int totalNumberOfTables = 0, stepTo = 0;
            if (_collarTable.Length > 0)
                totalNumberOfTables++;
            totalNumberOfTables += _downholeTables.Length;

            try
            {
                // The matching WorkerFinished call sits in the finally block, so it also runs on
                // early return or abort.
                _mapInfo.WorkerStarted();

                if (statusProgress != null)
                {
                    statusProgress.Begin(0, totalNumberOfTables);
                    statusProgress.SetText(Resource.StatusProgress);
                }

                // ensure that output directory exists
                if (!Directory.Exists(_outputDirectory))
                    Directory.CreateDirectory(_outputDirectory);

                DataTable collarDt;

                // if a collar table, we load it fully then process it
                if (_collarTable.Length > 0)
                {
                    // Any open copy of the target file is closed in MapInfo before it is
                    // rewritten.
                    string collarFile = Path.Combine(_outputDirectory, String.Format("{0}.tab", _collarTable));
                    _mapInfo.CloseTabFile(collarFile);

                    collarDt = LoadTable(_collarTable, String.Format("SELECT * FROM [{0}]", _collarTable));
                    
                    FixDataTableColumnNames(collarDt);
                    // ProcessgINTCollar converts bearings in its first field and defaults dips in its second.
                    ProcessgINTCollar(collarDt, _surveyAzimuth, _surveyInclination);

                    string tableName;
                    // The file is opened, given the collar projection and given points from the X
                    // and Y columns only after a successful save; a failed save returns at once,
                    // and the finally block still ends the worker and the progress.
                    if (_mapInfo.SaveDataTableAs(collarDt, collarFile))
                    {
                        tableName = _mapInfo.OpenTable(collarFile);
                        if (_mapInfo.CreateTableMap(tableName, _collarProjection))
                        {
                            _mapInfo.SaveTable(tableName);
                            _mapInfo.SetCoordSysTable(tableName);
                            _mapInfo.CreateTablePoints(tableName, _collarX, _collarY);
                            _mapInfo.SaveTable(tableName);
                        }
                    }
                    else
                    {

                        return;
                    }
                    if (_createDrillholeProject)
                        _mapInfo.InsertDrillholeProjectTable(_drillholeProjectName, collarFile, DrillholeProjectTableType.Collar);

                    _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.HoleID, _collarHoleID);
                    _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.Easting, _collarX);
                    _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.Northing, _collarY);
                    _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.RL, _collarZ);
                    _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.TotalDepth, _collarLength);

                    // With no inclination column chosen, the Dip column that ProcessgINTCollar
                    // found or added is mapped instead; the same applies to Azimuth below.
                    if (_surveyInclination == Resource.NONE)
                        _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.Dip, _dipCol);
                    else
                        _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.Dip, _surveyInclination);

                    if (_surveyAzimuth == Resource.NONE)
                        _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.Azimuth, _azimuthCol);
                    else
                        _mapInfo.SetDrillholeCollarField(tableName, DrillholeCollarColumns.Azimuth, _surveyAzimuth);

                    // Depths are in metres and downward dips are negative, which matches the -90
                    // default that ProcessgINTCollar writes for a missing dip.
                    _mapInfo.SetDrillholeCollarDepthUnits(tableName, "m");
                    _mapInfo.SetDrillholeCollarDipDownNegative(tableName, true);

                    if (statusProgress != null)
                    {
                        // An abort request is checked before stepping, and returning here still
                        // runs the finally block.
                        if (statusProgress.IsAborting)
                            return;
                        statusProgress.StepTo(++stepTo);
                    }
                }
                else
                {
                    collarDt = null;                  
                }

                for (int i = 0; i < _downholeTables.Length; i++)
                {
                    // The table name decides how it is written: the listed gINT tables become one
                    // output table per LogName or Type value, and every other table becomes a
                    // single output table with the selected fields.
                    switch (_downholeTables[i].Table)
                    {
                        case "Geophysic_Data":      // split these tables up based on LogName
                            SavegINTSplitDownhole(_downholeTables[i], "LogName");
                            break;
                        case "Sample_Text":
                        case "Samples":
                        case "TextIntervals":       // split these tables up based on Type
                            SavegINTSplitDownhole(_downholeTables[i], "Type");
                            break;
                        default:                    // export all other tables in one go
                            {
                                string downholeFile = Path.Combine(_outputDirectory, String.Format("{0}.tab", _downholeTables[i].Table));
                                _mapInfo.CloseTabFile(downholeFile);

                                // Passing the array element by ref lets CommaSeperatedFieldNames
                                // replace EndDepth on the stored entry, so the To mapping below
                                // uses the derived _End column when start and end were the same
                                // column.
                                DataTable downholeDt = LoadTable(_downholeTables[i].Table, String.Format("SELECT {1} FROM [{0}]", _downholeTables[i].Table, CommaSeperatedFieldNames(ref _downholeTables[i])));

                                FixDataTableColumnNames(downholeDt);
                                _mapInfo.SaveDataTableAs(downholeDt, downholeFile);
                                string tableName = _mapInfo.OpenTable(downholeFile);
                                if (_createDrillholeProject)
                                    _mapInfo.InsertDrillholeProjectTable(_drillholeProjectName, downholeFile, DrillholeProjectTableType.Assay);


                                _mapInfo.SetDrillholeDownholeField(tableName, DrillholeAssayColumns.HoleID, ValidFieldName(_downholeTables[i].HoleID));
                                _mapInfo.SetDrillholeDownholeField(tableName, DrillholeAssayColumns.From, ValidFieldName(_downholeTables[i].StartDepth));
                                _mapInfo.SetDrillholeDownholeField(tableName, DrillholeAssayColumns.To, ValidFieldName(_downholeTables[i].EndDepth));
                                break;
                            }
                    }
                    if (statusProgress != null)
                    {
                        if (statusProgress.IsAborting)
                            return;
                        statusProgress.StepTo(++stepTo);
                    }
                }
                // Once all tables are written, the project directory is set to the output
                // directory and the project's metadata file is written.
                _mapInfo.SetDrillholeProjectDirectory(_drillholeProjectName, _outputDirectory);
                CreateXMLMetadataFileForDrillholeProject();

                // The xs_mngr table is saved last, after all drillhole settings above.
                _mapInfo.SaveTable("xs_mngr");
            }
            catch (ThreadAbortException)
            {
                // aborted
            }
            catch (ThreadInterruptedException)
            {
                // aborted
            }
            finally
            {
                _mapInfo.WorkerFinished();
                if (statusProgress != null)
                    statusProgress.End();
            }
        }
     
       /// <summary>
       /// Stamps the named project with the current time as both created and modified, sets the
       /// default description and saves its metadata. Returns false when the project is not defined
       /// or does not open as a MapInfoDrillholeProject.
       /// </summary>
       private bool CreateXMLMetadataFileForDrillholeProject()
        {
            DataStore store = new DataStore("Galrono.IO.MapInfoProvider");
            store.Connect("DRILLHOLE");

            MapInfoDrillholeProjectManager manager = new MapInfoDrillholeProjectManager(store);
            if (manager.IsProjectDefined(_drillholeProjectName))
            {
                if (manager.OpenProject(_drillholeProjectName) is MapInfoDrillholeProject project)
                {
                    project.Created = DateTime.Now;      
                    project.Modified = project.Created;                        
                    project.Description = Resource.LabelDefaultProjDescription;
                    
                    return project.SaveMetadata();
                }
            }

            return false;
        }

       /// <summary>
       /// Saves a downhole table as one output table per distinct value of a column.
       /// </summary>
       /// <param name="tableInfo">Downhole table to save.</param>
       /// <param name="uniqueColumn">Used to distinguish downhole tables that span more than one output table.  For example, 
       /// the Samples table contains multiple Types, which we want to split into several downhole tables. Often we choose "Type" for this
       /// although the "LogName" on the Geophysic_Data table is the only real exception, and "%_Text" tables need to be grouped by type, so
       /// that they are still downhole tables.</param>
       private void SavegINTSplitDownhole(DownholeTable tableInfo, string uniqueColumn)
        {
            // tableInfo is a copy, so the EndDepth rewrite made through ref affects only this
            // call, including the To mapping at the end of the loop.
            string fields = CommaSeperatedFieldNames(ref tableInfo);

            // Each distinct value gets its own output file: a Samples table with types ASSAY and
            // GEO gives Samples_ASSAY.tab and Samples_GEO.tab, each filled by a WHERE on that
            // value.
            string[] types = LoadTableDistinct(tableInfo.Table, uniqueColumn);
            foreach (string type in types)
            {
                string downholeFile = Path.Combine(_outputDirectory, String.Format("{0}_{1}.tab", tableInfo.Table, type));
                _mapInfo.CloseTabFile(downholeFile);
                // Single quotes in the value are doubled for the SQL literal, so it's becomes
                // it''s; a null value is compared as an empty string.
                string escapedType = (type ?? String.Empty).Replace("'", "''");
                DataTable downholeDt = LoadTable(tableInfo.Table, String.Format("SELECT {1} FROM [{0}] WHERE {2} = '{3}'", tableInfo.Table, fields, uniqueColumn, escapedType));

                FixDataTableColumnNames(downholeDt);
                _mapInfo.SaveDataTableAs(downholeDt, downholeFile);
                string tableName = _mapInfo.OpenTable(downholeFile);
                if (_createDrillholeProject)
                    _mapInfo.InsertDrillholeProjectTable(_drillholeProjectName, downholeFile, DrillholeProjectTableType.Assay);

                _mapInfo.SetDrillholeDownholeField(tableName, DrillholeAssayColumns.HoleID, ValidFieldName(tableInfo.HoleID));
                _mapInfo.SetDrillholeDownholeField(tableName, DrillholeAssayColumns.From, ValidFieldName(tableInfo.StartDepth));
                _mapInfo.SetDrillholeDownholeField(tableName, DrillholeAssayColumns.To, ValidFieldName(tableInfo.EndDepth));
            }
        }

        /// <summary>
        /// Makes sure the collar DataTable has numeric azimuth and dip columns under the names that
        /// ImportgINT later maps. A string bearing column is converted into a temporary double
        /// column, which then replaces the original under the original name, and missing dips
        /// become -90.
        /// </summary>
        private void ProcessgINTCollar(DataTable collarDataTable, string azimuthField, string dipField)
        {
            int azimuthOrd, azimuthNo = -1;
            if (azimuthField == Resource.NONE)
            {
                if (collarDataTable.Columns.Contains(_azimuthCol))
                    azimuthOrd = collarDataTable.Columns[_azimuthCol].Ordinal;
                else
                    // create a dummy azimuth field if not given as required by MapInfo when using the hide none dip checkbox
                    azimuthOrd = collarDataTable.Columns.Add(_azimuthCol, typeof(double)).Ordinal;
            }
            else
            {
                // Indexing by azimuthField requires that the named column exists in the loaded and
                // renamed table.
                azimuthOrd = collarDataTable.Columns[azimuthField].Ordinal;
                // convert the string bearings (N45E or S30W, e.t.c) to azimuths (numbers)
                if (collarDataTable.Columns[azimuthField].DataType == typeof(string))
                {
                    azimuthNo = collarDataTable.Columns.Add(_azimuthNumberCol, typeof(double)).Ordinal;
                }
            }
            int dipOrd;
            if (dipField == Resource.NONE)
                dipOrd = collarDataTable.Columns.Contains(_dipCol) ? collarDataTable.Columns[_dipCol].Ordinal : collarDataTable.Columns.Add(_dipCol, typeof(double)).Ordinal;
            else
                dipOrd = collarDataTable.Columns[dipField].Ordinal;

            for (int i = 0; i < collarDataTable.Rows.Count; i++)
            {
                DataRow dr = collarDataTable.Rows[i];
                if (azimuthNo != -1)
                {
                    // A null or empty bearing becomes 0; the double column converts the assigned
                    // string value.
                    if (dr[azimuthOrd] == DBNull.Value || dr[azimuthOrd] as string == "")
                        dr[azimuthNo] = "0";
                    else
                        dr[azimuthNo] = ConvertBearingToNumber(dr[azimuthOrd] as string);
                }
                // A missing dip defaults to -90, which with dip-down-negative set in ImportgINT
                // marks a vertical hole.
                if (dr[dipOrd] == DBNull.Value)
                    dr[dipOrd] = -90f;
            }
            // The edits are committed as unchanged rows before the columns are swapped.
            collarDataTable.AcceptChanges();
            if (azimuthNo != -1)
            {
                // Removing the text column and renaming the temporary one keeps the configured
                // azimuth name pointing at numeric values; the column now sits at the end of the
                // table.
                collarDataTable.Columns.Remove(azimuthField);
                collarDataTable.Columns[_azimuthNumberCol].ColumnName = azimuthField;
            }
        }

        /// <summary>
        /// Loads the whole result of the query into a DataTable named after the table, building the
        /// schema from the reader and then filling the rows. The connection is opened here and
        /// closed after filling, so it must be closed on entry.
        /// </summary>
        private DataTable LoadTable(string table, string query)
        {
            DataTable dt = new DataTable(table);

            DbCommand cmd = _dbConnection.CreateCommand();
            cmd.CommandText = query;

            _dbConnection.Open();
            DbDataReader reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
            FillFromReaderDataAdapter fillFromReaderDataAdapter = new FillFromReaderDataAdapter();
            fillFromReaderDataAdapter.FillSchemaFromReader(dt, SchemaType.Source, reader);
            fillFromReaderDataAdapter.FillFromReader(dt, reader);
            _dbConnection.Close();

            return dt;
        }

        /// <summary>
        /// Returns the distinct values of one column, built by DatabaseView.GetFieldDistinctArray
        /// from a SELECT DISTINCT query; used to split a downhole table by that column.
        /// </summary>
        private string[] LoadTableDistinct(string table, string field)
        {
            DataTable dt = new DataTable(table);

            DbCommand cmd = _dbConnection.CreateCommand();
            cmd.CommandText = String.Format(@"SELECT DISTINCT [{0}] FROM [{1}]", field, table);

            _dbConnection.Open();
            DbDataReader reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
            FillFromReaderDataAdapter fillFromReaderDataAdapter = new FillFromReaderDataAdapter();
            fillFromReaderDataAdapter.FillSchemaFromReader(dt, SchemaType.Source, reader);
            fillFromReaderDataAdapter.FillFromReader(dt, reader);
            _dbConnection.Close();

            string[] ret = DatabaseView.GetFieldDistinctArray(dt, field);

            dt = null;
            return ret;
        }

        /// <summary>
        /// Builds the SELECT column list for a downhole table: hole id, start and end depth first,
        /// then each extra field not already among them. When start and end name the same column,
        /// EndDepth is rewritten on the caller's struct and selected as an alias, so HoleID PointID
        /// with Depth for both gives [PointID], [Depth], [Depth] AS [Depth_End]. A null or empty
        /// Fields list gives only these three.
        /// </summary>
        private string CommaSeperatedFieldNames(ref DownholeTable table)
        {
            StringBuilder sb = new StringBuilder();

            if (table.StartDepth == table.EndDepth)
            {
                table.EndDepth = String.Format("{0}_End", table.StartDepth);
                sb.AppendFormat("[{0}], [{1}], [{1}] AS [{2}]", table.HoleID, table.StartDepth, table.EndDepth);
            }
            else
            {
                sb.AppendFormat("[{0}], [{1}], [{2}]", table.HoleID, table.StartDepth, table.EndDepth);
            }

            if (table.Fields != null && table.Fields.Count > 0)
            {
                for (int i = 0; i < table.Fields.Count; i++)
                {
                    // The comparison uses EndDepth after any rewrite, and the original depth
                    // column still equals StartDepth, so it is skipped here.
                    if (table.Fields[i] != table.HoleID && table.Fields[i] != table.StartDepth && table.Fields[i] != table.EndDepth)
                        sb.AppendFormat(", [{0}]", table.Fields[i]);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Replace unwanted character sequences in a field name to match that supplied by the criteria() method, i.e. '-  ' == '_'
        /// </summary>
        /// <param name="fieldName">Field name to check</param>
        public static string ValidFieldName(string fieldName)
        {
            // Each single character among hyphen, caret, space, slash, whitespace controls,
            // ampersand, percent and dollar becomes one underscore: Depth From gives Depth_From
            // and a - b gives a___b.
            Regex r = new Regex(@"[-^ /\t\n\r\f\v&%$]");
            return r.Replace(fieldName, @"_");
        }

        /// <summary>
        /// Replace unwanted character sequences in a DataTable to match that supplied by the criteria() method, i.e. '-  ' == '_'
        /// </summary>
        /// <param name="table">DataTable to fix</param>
        private void FixDataTableColumnNames(DataTable table)
        {
            // Columns are renamed by the same rule as the property setters and downhole mappings,
            // so the names agree after saving.
            foreach (DataColumn col in table.Columns)
            {
                col.ColumnName = ValidFieldName(col.ColumnName);
            }
        }

        /// <summary>
        /// Converts a quadrant bearing to an azimuth in degrees. A plain number is returned as
        /// parsed; otherwise the first and last letters give the quadrant and the middle gives the
        /// angle, so N45E gives 45, N10W 350, E20S 110 and S30W 210. A parsable middle with an
        /// unknown letter pair returns the angle unchanged, and shorter or unparsable input returns
        /// 0.
        /// </summary>
        private double ConvertBearingToNumber(string strBearing)
        {
            double number = 0d;

            // A failed TryParse leaves number at 0, and that is the result unless the middle part
            // parses below.
            if (!double.TryParse(strBearing, out number))
            {
                int length = strBearing.Length;
                if (length >= 3)
                {
                    // Uppercasing lets a lower-case bearing such as n45e match the same cases as
                    // N45E.
                    strBearing = strBearing.ToUpper(MIConnection.US_CULTURE);
                    char first = strBearing[0];
                    char last = strBearing[length - 1];
                    string parse = strBearing.Substring(1, length - 2);
                    if (double.TryParse(parse, out number))
                    {
                        if (first == 'N' && last == 'E')
                            number = 0d + number;
                        else if (first == 'N' && last == 'W')
                            number = 360d - number;
                        else if (first == 'E' && last == 'N')
                            number = 90d - number;
                        else if (first == 'E' && last == 'S')
                            number = 90d + number;
                        else if (first == 'S' && last == 'E')
                            number = 180d - number;
                        else if (first == 'S' && last == 'W')
                            number = 180d + number;
                        else if (first == 'W' && last == 'S')
                            number = 270d - number;
                        else if (first == 'W' && last == 'N')
                            number = 270d + number;
                    }
                }
            }
            return number;
        }
    }
}
