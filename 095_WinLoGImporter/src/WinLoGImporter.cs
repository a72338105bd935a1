/*
 * Copies WinLoG drillhole tables from a database connection into MapInfo .tab files and registers
 * them as drillhole collar, survey and downhole tables, optionally inside a drillhole project. The
 * caller sets the connection, table names, field names and output directory through properties,
 * then runs ImportWinLog. ImportWinLog handles the collar table first, then the survey table, then
 * each downhole table in array order. Each table is read by LoadTable, adjusted in memory, saved,
 * opened and mapped through the shared MIConnection. Field names pass through ValidFieldName on
 * both sides, so configured names match the loaded column names.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Data.Common;
using System.Data;
using Galrono;
using Galrono.IO;
using System.Threading;
using System.Collections.Generic;
using Galrono.Windows;
using Galrono.Windows.Forms;
using System.Text;
using WinLoGImporter.Properties;
using System.Text.RegularExpressions;
using SysCon = System.Console;
using ThreadState = System.Threading.ThreadState;
using Thread = System.Threading.Thread;


namespace WinLoGImporter
{
    class WinLoGImporter
    {
        // member variables
        MIConnection _mapInfo;

        /// <summary>
        /// Shared by LoadTable and LoadTableDistinct, which open and close it around each query, so
        /// it is expected to be closed whenever either is called.
        /// </summary>
        private DbConnection _dbConnection = null;
        public DbConnection Database
        {
            get { return _dbConnection; }
            set { _dbConnection = value; }
        }

        /// <summary>
        /// Describes one downhole table: the raw source column names as used inside SQL brackets,
        /// plus the extra Fields to copy. CommaSeperatedFieldNames may rewrite EndDepth when it
        /// equals StartDepth.
        /// </summary>
        public struct DownholeTable
        {
            public string Table;
            public string HoleID;
            public string StartDepth;
            public string EndDepth;
            /// <summary>
            /// Optional; null or empty copies only the hole ID and depth columns.
            /// </summary>
            public List<string> Fields;
        }

        private string _collarTable    = null;
        private string _collarHoleID   = null;
        private string _collarX        = null;
        private string _collarY        = null;
        private string _collarZ        = null;
        private string _collarLength   = null;
        private string _collarProjection = null;
        private string _surveyTable    = null;
        private string _surveyHoleID   = null;
        private string _surveyDepth    = null;
        private string _surveyInclination = null;
        private string _surveyAzimuth  = null;
        private DownholeTable[] _downholeTables = null;
        private string _outputDirectory = null;
        private bool _createDrillholeProject = false;
        private string _drillholeProjectName = null;


        /// <summary>
        /// Names of the columns ProcessWinLoGCollar adds when there is no survey table;
        /// ImportWinLog then maps them as the collar dip and azimuth fields.
        /// </summary>
        private string _azimuthCol = "Azimuth";
        private string _dipCol = "Dip";

        public string CollarTable
        {
            get { return _collarTable; }
            // Table names are stored as given, as the queries need them; only the field-name
            // setters pass through ValidFieldName.
            set { _collarTable = value; }
        }
        /// <summary>
        /// Field-name setters store the ValidFieldName form, e.g. "Hole ID" becomes "Hole_ID",
        /// which matches the column names LoadTable produces.
        /// </summary>
        public string CollarHoleID
        {
            get { return _collarHoleID; }
            set { _collarHoleID = ValidFieldName(value); }
        }
        public string CollarX
        {
            get { return _collarX; }
            set { _collarX = ValidFieldName(value); }
        }
        public string CollarY
        {
            get { return _collarY; }
            set { _collarY = ValidFieldName(value); }
        }
        public string CollarZ
        {
            get { return _collarZ; }
            set { _collarZ = ValidFieldName(value); }
        }
        public string CollarLength
        {
            get { return _collarLength; }
            set { _collarLength = ValidFieldName(value); }
        }
        /// <summary>
        /// Passed unchanged to CreateTableMap for the collar table.
        /// </summary>
        public string CollarProjection
        {
            get { return _collarProjection; }
            set { _collarProjection = value; }
        }
        public string SurveyTable
        {
            get { return _surveyTable; }
            // Like the collar table name, the survey table name is stored as given, not sanitised.
            set { _surveyTable = value; }
        }
        public string SurveyHoleID
        {
            get { return _surveyHoleID; }
            set { _surveyHoleID = ValidFieldName(value); }
        }
        public string SurveyDepth
        {
            get { return _surveyDepth; }
            set { _surveyDepth = ValidFieldName(value); }
        }
        public string SurveyInclination
        {
            get { return _surveyInclination; }
            set { _surveyInclination = ValidFieldName(value); }
        }
        public string SurveyAzimuth
        {
            get { return _surveyAzimuth; }
            set { _surveyAzimuth = ValidFieldName(value); }
        }
        /// <summary>
        /// Each entry becomes one or more .tab files; ImportWinLog passes elements by ref to
        /// CommaSeperatedFieldNames, so EndDepth may change in this array during an import.
        /// </summary>
        public DownholeTable[] DownholeTables
        {
            get { return _downholeTables; }
            set { _downholeTables = value; }
        }
        public string OutputDirectory
        {
            get { return _outputDirectory; }
            set { _outputDirectory = value; }
        }
        public bool CreateDrillholeProject
        {
            get { return _createDrillholeProject; }
            set { _createDrillholeProject = value; }
        }
        public string DrillholeProjectName
        {
            get { return _drillholeProjectName; }
            set { _drillholeProjectName = value; }
        }

        /// <summary>
        /// Table names start empty and the downhole array starts with no entries so that
        /// ImportWinLog's length checks treat them as nothing to import.
        /// </summary>
        public WinLoGImporter(MIConnection mapInfoConnection)
        {
            _mapInfo = mapInfoConnection;
            _collarTable   = String.Empty;
            _surveyTable   = String.Empty;
            _downholeTables = new DownholeTable[0];
        }

        /// <summary>
        /// Takes object so it can serve as a thread entry point; the status argument drives
        /// progress reporting only when it implements IProgressCallback, and IsAborting is checked
        /// after each finished table.
        /// </summary>
        public void ImportWinLog(object status)
        {
            IProgressCallback progressCallBack = status as IProgressCallback;
            DataTable collarDataTable = null;
            DataTable surveyDataTable = null;
            string outFile = null;
            string tableAlias = null;

            // One step for each present collar or survey table plus one per downhole entry, e.g.
            // collar, survey and three downhole tables give 5.
            int totalSteps = 0;
            int currentStep = 0;

            if (_collarTable.Length > 0) totalSteps++;
            if (_surveyTable.Length > 0) totalSteps++;
            totalSteps += _downholeTables.Length;

            try
            {
                // Paired with WorkerFinished in the finally block, which also runs on the early
                // returns below.
                _mapInfo.WorkerStarted();

                if (progressCallBack != null)
                {
                    progressCallBack.Begin(0, totalSteps);
                    progressCallBack.SetText("Importing WinLoG Database");
                }

                // create the output directory if it does not exist
                if (!Directory.Exists(_outputDirectory)) Directory.CreateDirectory(_outputDirectory);

                // import collar table
                if (_collarTable.Length > 0)
                {
                    outFile = Path.Combine(_outputDirectory, String.Format("{0}.tab", _collarTable));
                    // Closes any copy MapInfo has open before SaveDataTableAs writes the same
                    // path.
                    _mapInfo.CloseTabFile(outFile);                                        

                    collarDataTable = LoadTable(_collarTable, String.Format("SELECT * FROM [{0}]", _collarTable));
                    // The survey table name is passed so the collar gets default Azimuth and Dip
                    // columns only when no survey table will be imported.
                    ProcessWinLoGCollar(collarDataTable, _surveyTable);
                    
                    // If the collar save fails, the whole import stops here, skipping the survey
                    // and downhole tables.
                    if ( _mapInfo.SaveDataTableAs(collarDataTable, outFile) )
                    {
                        tableAlias = _mapInfo.OpenTable(outFile);
                        // Points are built from the X and Y fields only after the map projection
                        // is set; if CreateTableMap fails the table gets no points but the import
                        // continues.
                        if (_mapInfo.CreateTableMap(tableAlias, _collarProjection))
                        {
                            _mapInfo.SaveTable(tableAlias);
                            _mapInfo.SetCoordSysTable(tableAlias);
                            _mapInfo.CreateTablePoints(tableAlias, _collarX, _collarY);
                            _mapInfo.SaveTable(tableAlias);
                        }
                    } else 
                        return;

                    if (_createDrillholeProject) _mapInfo.InsertDrillholeProjectTable(_drillholeProjectName, outFile, DrillholeProjectTableType.Collar);

                    _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.HoleID, _collarHoleID);
                    _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.Easting, _collarX);
                    _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.Northing, _collarY);
                    _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.RL, _collarZ);
                    _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.TotalDepth, _collarLength);

                    // Without a survey table the collar's own Dip and Azimuth columns are mapped;
                    // otherwise these mappings are cleared and the orientation fields are mapped
                    // on the survey table below.
                    if (_surveyTable.Length < 1)
                    {
                        _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.Dip, _dipCol);
                        _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.Azimuth, _azimuthCol);
                    }
                    else
                    {
                        _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.Dip, "");
                        _mapInfo.SetDrillholeCollarField(tableAlias, DrillholeCollarColumns.Azimuth, "");
                    }

                    // Depths are declared in metres, and downward dips as not negative.
                    _mapInfo.SetDrillholeCollarDepthUnits(tableAlias, "m");
                    _mapInfo.SetDrillholeCollarDipDownNegative(tableAlias, false);
                    
                    if (progressCallBack != null)
                    {
                        // An abort request returns before the step is counted; finally still ends
                        // the progress display.
                        if (progressCallBack.IsAborting) return;
                        progressCallBack.StepTo(++currentStep);
                    }
                }
                else
                {
                    // With no collar table, collarDataTable stays null and ProcessWinLoGSurvey
                    // leaves the survey rows unchanged.
                    collarDataTable = null;
                }

                // import survey table
                if (_surveyTable.Length > 0)
                {
                    outFile = Path.Combine(_outputDirectory, String.Format("{0}.tab", _surveyTable));
                    _mapInfo.CloseTabFile(outFile);

                    surveyDataTable = LoadTable(_surveyTable, String.Format("SELECT * FROM [{0}]", _surveyTable));
                    // Runs before saving so the inclination conversion and any added top-of-hole
                    // rows are written to the .tab file.
                    ProcessWinLoGSurvey(collarDataTable, surveyDataTable);

                    _mapInfo.SaveDataTableAs(surveyDataTable, outFile);
                    tableAlias = _mapInfo.OpenTable(outFile);

                    // These field names are the sanitised forms, matching the column names
                    // LoadTable gave the survey DataTable.
                    _mapInfo.SetDrillholeSurveyField(tableAlias, DrillholeSurveyColumns.HoleID, _surveyHoleID);
                    _mapInfo.SetDrillholeSurveyField(tableAlias, DrillholeSurveyColumns.To, _surveyDepth);
                    _mapInfo.SetDrillholeSurveyField(tableAlias, DrillholeSurveyColumns.Azimuth, _surveyAzimuth);
                    _mapInfo.SetDrillholeSurveyField(tableAlias, DrillholeSurveyColumns.Dip, _surveyInclination);

                    if (_createDrillholeProject) _mapInfo.InsertDrillholeProjectTable(_drillholeProjectName, outFile, DrillholeProjectTableType.Survey);

                    if (progressCallBack != null)
                    {
                        if (progressCallBack.IsAborting) return;
                        progressCallBack.StepTo(++currentStep);
                    }
                }

                // import downhole tables
                for( int x=0; x < _downholeTables.Length; x++)
                {
                      // Tables with these names are split into one file per distinct value of the
                      // named column; any other name becomes a single file.
                      switch( _downholeTables[x].Table )
                      {
                          case "Geophysic_Data":
                              SaveWinLoGSplitDownhole(_downholeTables[x], "LogName");
                              break;
                          case "Sample_Text":                              
                          case "Samples":
                          case "TextIntervals":
                              SaveWinLoGSplitDownhole(_downholeTables[x], "Type");
                              break;
                          default:
                              outFile = Path.Combine(_outputDirectory, String.Format("{0}.tab", _downholeTables[x].Table));
                              _mapInfo.CloseTabFile(outFile);

                              // Passing the array element by ref keeps a generated EndDepth name,
                              // so the To mapping below uses the aliased column.
                              surveyDataTable = LoadTable(_downholeTables[x].Table, String.Format("SELECT {1} FROM [{0}]", _downholeTables[x].Table, CommaSeperatedFieldNames(ref _downholeTables[x])));

                              _mapInfo.SaveDataTableAs(surveyDataTable, outFile);
                              tableAlias = _mapInfo.OpenTable(outFile);

                              if (_createDrillholeProject) _mapInfo.InsertDrillholeProjectTable(_drillholeProjectName, outFile, DrillholeProjectTableType.Assay);

                              // DownholeTable names are raw, so they are sanitised here to match
                              // the loaded columns.
                              _mapInfo.SetDrillholeDownholeField(tableAlias, DrillholeAssayColumns.HoleID,     ValidFieldName(_downholeTables[x].HoleID));
                              _mapInfo.SetDrillholeDownholeField(tableAlias, DrillholeAssayColumns.From, ValidFieldName(_downholeTables[x].StartDepth));
                              _mapInfo.SetDrillholeDownholeField(tableAlias, DrillholeAssayColumns.To,   ValidFieldName(_downholeTables[x].EndDepth));
                              break;
                      }

                    // One step per downhole entry, however many files a split table produced.
                    if (progressCallBack != null)
                    {
                        if (progressCallBack.IsAborting) return;
                        progressCallBack.StepTo(++currentStep);
                    }
                }
            } 
            catch (ThreadAbortException) { }
            catch (ThreadInterruptedException) { }
            finally
            {   
                _mapInfo.WorkerFinished();
                if (progressCallBack != null) progressCallBack.End();
            }
        }

        /// <summary>
        /// Writes one .tab file per distinct value of uniqueColumn, e.g. LogName value Gamma in
        /// Geophysic_Data gives Geophysic_Data_Gamma.tab holding only those rows; each file is
        /// registered and mapped like a plain downhole table.
        /// </summary>
        private void SaveWinLoGSplitDownhole(DownholeTable tableInfo, string uniqueColumn)
        {
            string[] uniqueColumnNames = LoadTableDistinct(tableInfo.Table, uniqueColumn);
            // tableInfo is a copy, so a rewritten EndDepth stays local to this call but still
            // feeds the To mapping below.
            string CommaFields = CommaSeperatedFieldNames(ref tableInfo);

            foreach ( string cont in uniqueColumnNames)
            {
                string outFile = Path.Combine(_outputDirectory, String.Format("{0}_{1}.tab", tableInfo.Table, cont));
                _mapInfo.CloseTabFile(outFile);

                // Single quotes in the value are doubled and a null value is written as '';
                // uniqueColumn is inserted without brackets.
                DataTable surveyDataTable = LoadTable(tableInfo.Table, String.Format("SELECT {1} FROM [{0}] WHERE {2} = '{3}'", tableInfo.Table, CommaFields, uniqueColumn, (cont ?? String.Empty).Replace("'", "''")));

                _mapInfo.SaveDataTableAs(surveyDataTable, outFile);
                string tableAlias = _mapInfo.OpenTable(outFile);

                if (_createDrillholeProject) _mapInfo.InsertDrillholeProjectTable(_drillholeProjectName, outFile, DrillholeProjectTableType.Assay);

                _mapInfo.SetDrillholeDownholeField(tableAlias, DrillholeAssayColumns.HoleID, ValidFieldName(tableInfo.HoleID));
                _mapInfo.SetDrillholeDownholeField(tableAlias, DrillholeAssayColumns.From, ValidFieldName(tableInfo.StartDepth));
                _mapInfo.SetDrillholeDownholeField(tableAlias, DrillholeAssayColumns.To, ValidFieldName(tableInfo.EndDepth));
            }
        }

        /// <summary>
        /// The parameter shadows the _surveyTable field. With no survey table, every collar row
        /// gets azimuth 0 and dip 90, reusing existing Azimuth and Dip columns or adding them as
        /// double; with a survey table the data is left alone.
        /// </summary>
        private void ProcessWinLoGCollar(DataTable collarDataTable, string _surveyTable)
        {
            if (_surveyTable.Length < 1)
            {
                int AzimuthCol = collarDataTable.Columns.Contains(_azimuthCol) ? collarDataTable.Columns[_azimuthCol].Ordinal : collarDataTable.Columns.Add(_azimuthCol, typeof(double)).Ordinal;
                int DipCol = collarDataTable.Columns.Contains(_dipCol) ? collarDataTable.Columns[_dipCol].Ordinal : collarDataTable.Columns.Add(_dipCol, typeof(double)).Ordinal;

                foreach (DataRow row in collarDataTable.Rows)
                {
                    row[AzimuthCol] = 0.0d;
                    row[DipCol] = 90.0d;
                }
            }
        }

        /// <summary>
        /// For each collar hole, its survey rows are found by hole ID, their inclinations are
        /// converted, and a top row is added if none sits at depth 0.
        /// </summary>
        private void ProcessWinLoGSurvey(DataTable collarDataTable, DataTable surveyDataTable)
        {
            if (collarDataTable == null || surveyDataTable == null)
                return;

            foreach (DataRow collarRow in collarDataTable.Rows)
            {
                bool addTop = true;
                // Quotes in the hole ID are doubled for the DataTable filter expression, e.g. A'1
                // becomes 'A''1'.
                DataRow[] dataRows = surveyDataTable.Select(String.Format("{0} = '{1}'", _surveyHoleID, Convert.ToString(collarRow[_collarHoleID]).Replace("'", "''")));
                // Each matched row's inclination becomes 90 minus its WinLoG value, e.g. 60 is
                // stored as 30; a row at depth 0.0 marks the top as present.
                foreach (DataRow surveyRow in dataRows)
                {
                    //WinLoG (00 Up to 90 Down)
                    surveyRow[_surveyInclination] = 90d - Convert.ToDouble(surveyRow[_surveyInclination]);

                    //Test if top of hole exits
                    if (Convert.ToDouble(surveyRow[_surveyDepth]) == 0.0)
                        addTop = false;
                }

                // Holes with no survey row at depth 0, including holes with no survey rows at all,
                // get a row at depth 0 with inclination 90 and azimuth 0; it is added after the
                // loop, so it is not converted.
                if (addTop)
                {
                    DataRow newSurveyRow = surveyDataTable.NewRow();
                    newSurveyRow[_surveyHoleID] = collarRow[_collarHoleID];
                    newSurveyRow[_surveyInclination] = 90d;
                    newSurveyRow[_surveyAzimuth] = 0d;
                    newSurveyRow[_surveyDepth] = 0d;
                    surveyDataTable.Rows.Add(newSurveyRow);
                }
            }
        }

        /// <summary>
        /// Reads the whole result of query into a DataTable named after table, then renames each
        /// column through ValidFieldName so the sanitised property values match; the shared
        /// connection is opened and closed inside the call.
        /// </summary>
        private DataTable LoadTable(string table, string query)
        {
            // create the dataset

            DataTable dataTable = new DataTable(table);

                DbCommand dbCommand = _dbConnection.CreateCommand();
                dbCommand.CommandText = query;

                // open the database table and read in all records

                _dbConnection.Open();

                DbDataReader dbDataReader = dbCommand.ExecuteReader(CommandBehavior.SequentialAccess);
                FillFromReaderDataAdapter adapter = new FillFromReaderDataAdapter();
                // The schema is built from the reader first so the columns exist before rows are
                // filled.
                adapter.FillSchemaFromReader(dataTable, SchemaType.Source, dbDataReader);
                adapter.FillFromReader(dataTable, dbDataReader);
                foreach (DataColumn dataColumn in dataTable.Columns) dataColumn.ColumnName = ValidFieldName(dataColumn.ColumnName);

                _dbConnection.Close();

            return dataTable;
        }

        /// <summary>
        /// Runs a SELECT DISTINCT on one column and hands the filled table to
        /// GetFieldDistinctArray; columns are not renamed here, so the raw field name is used both
        /// in the query and to read the column back.
        /// </summary>
        private string[] LoadTableDistinct(string table, string field)
        {
            // create the dataset

            DataTable dataTable = new DataTable(table);

            DbCommand dbCommand = _dbConnection.CreateCommand();
                dbCommand.CommandText = String.Format("SELECT DISTINCT [{0}] FROM [{1}]", field, table);

                // open the database table and read in all records

                _dbConnection.Open();

                DbDataReader dbDataReader = dbCommand.ExecuteReader(CommandBehavior.SequentialAccess);
                FillFromReaderDataAdapter adapter = new FillFromReaderDataAdapter();
                adapter.FillSchemaFromReader(dataTable, SchemaType.Source, dbDataReader);
                adapter.FillFromReader(dataTable, dbDataReader);

                _dbConnection.Close();

            string[] uniqueValue = DatabaseView.GetFieldDistinctArray(dataTable, field);
            dataTable = null;

            return uniqueValue;
        }

        /// <summary>
        /// Builds the SELECT column list: hole ID, start and end depth first, then each extra field
        /// not already among them. When start and end depth are the same column, EndDepth is
        /// rewritten, e.g. Depth and Depth give "[HoleID], [Depth], [Depth] AS [Depth_End]" with
        /// EndDepth set to Depth_End, so the table gets a separate To column.
        /// </summary>
        private string CommaSeperatedFieldNames(ref DownholeTable table)
        {
            StringBuilder commaSeparatedFields = new StringBuilder();

            if (table.StartDepth == table.EndDepth)
            {
                table.EndDepth = String.Format("{0}_End", table.StartDepth);
                commaSeparatedFields.AppendFormat("[{0}], [{1}], [{1}] AS [{2}]", table.HoleID, table.StartDepth, table.EndDepth);
            }
            else
            {
                commaSeparatedFields.AppendFormat("[{0}], [{1}], [{2}]", table.HoleID, table.StartDepth, table.EndDepth);
            }
            if (table.Fields != null && table.Fields.Count > 0)
            {
                for (int i = 0; i < table.Fields.Count; i++)
                {
                    // The comparison is exact and case-sensitive, and runs after any EndDepth
                    // rename.
                    if (table.Fields[i] != table.HoleID && table.Fields[i] != table.StartDepth && table.Fields[i] != table.EndDepth)
                        commaSeparatedFields.AppendFormat(", [{0}]", table.Fields[i]);
                }
            }

            return commaSeparatedFields.ToString();
        }

        /// <summary>
        /// Replaces each hyphen, caret, space, tab, line break, form feed, vertical tab, ampersand,
        /// percent or dollar sign with an underscore, e.g. "Au-ppm %" becomes "Au_ppm__"; other
        /// characters, including dots and brackets, are kept.
        /// </summary>
        public static string ValidFieldName(string fieldName)
        {
            Regex rgx = new Regex(@"[-^ \t\n\r\f\u000B&%$]");
            return rgx.Replace(fieldName, "_");
        }
      
    }
}
