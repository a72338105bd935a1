using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data;
using System.Windows.Forms;
using System.IO;

using Galrono;
using Galrono.IO;
using Galrono.IO.Csv;

namespace Graphing.Cache
{
    public class GraphingImportEngine
    {
        #region Fields

        public enum FieldTypeMapping
        {
            Unknown = 0,
            String = 1,
            DateTime = 2,
            FloatingPoint = 3,
            Integer = 4,
            Logical = 5,
            ObjectX = 6,
            ObjectY = 7
        };

        public static readonly string KEY_FIELD = "__Key";

        public static readonly string STATISTICS_TABLE = "_Statistics";
        public static readonly string METADATA_TABLE = "_Metadata";

        public enum StatisticType
        {
            StatisticsPresent = 0,
            Min,
            Max,
            Range,
            Median,
            Mean,
            CountValid,
            CountInvalid,
            InterquartilRange,
            Kurtosis,
            Mode,
            Variance,
            StdDev,
            Skewness,
            LowerQuartile,
            UpperQuartile,
            RMS,
            FirstSortedText,
            LastSortedText,
            UniqueItemsText
        };

        private bool _abort = false;
        private int _maxDatabaseSize = 1000;
        private string _lastError = string.Empty;
        private TimeSpan _timeSpan = new TimeSpan();

        #endregion

        #region Properties

        public bool Abort
        {
            get
            {
                return _abort;
            }
            set
            {
                _abort = value;
            }
        }

        public bool CalculateStatistics
        {
            get;
            set;
        }

        public string Input
        {
            get;
            set;
        }

        public string Output
        {
            get;
            set;
        }

        public string InputDatbaseProvider
        {
            get;
            set;
        }

        public string InputDatbaseConnectionString
        {
            get;
            set;
        }

        public string LastError
        {
            get
            {
                return _lastError;
            }
        }

        public TimeSpan OperationTime
        {
            get { return _timeSpan; }
        }

        #endregion

        #region Construction and Intialisation

        public GraphingImportEngine()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Imports an input file creating a single output database
        /// </summary>
        public bool ImportFile(IProgressCallback progress)
        {
            bool fileOk = false;

            // Test connection string first
            if ((!string.IsNullOrEmpty(InputDatbaseProvider)) && (!string.IsNullOrEmpty(InputDatbaseConnectionString)))
            {
                fileOk = ImportDatabase(progress);               
            }
            else
            {
                switch (System.IO.Path.GetExtension(Input).ToLower())
                {
                    case ".sdf": //SqlCompact file
                        fileOk = ImportFileSqlCompact(progress);
                        break;
                    case ".tab": //Tab File
                        // Tables the native reader can open go through MITAB; others are opened
                        // through the MapInfo connection.
                        if (MIConnection.Instance.IsNativeTable(Input))
                            fileOk = ImportFileMITAB(progress);
                        else
                            fileOk = ImportFileMAPINFO(progress);
                        break;
                    case ".csv": //CSV File
                        fileOk = ImportFileCSV(progress);
                        break;
                    default:
                        break;
                }
            }
            return fileOk;
        }

        #region Import


        #region Common import functions

        /// <summary>
        /// Gets the number of rows for a table not open in a reader
        /// </summary>
        private int GetTableRowCount(DbProviderFactory dbFactory, DbConnection conn, string strTable)
        {
            // Counts rows with a separate open and close of the connection, so the connection must
            // be closed when this is called.
            DbCommand command = dbFactory.CreateCommand();
            // The table name is escaped for use inside brackets; a full SQL statement passed as
            // the name would not be counted as a query.
            command.CommandText = String.Format("SELECT COUNT(*) FROM [{0}]", EscapeIdentifier(strTable));
            command.Connection = conn;
            conn.Open();
            int count = Convert.ToInt32(command.ExecuteScalar());
            conn.Close();
            return count;
        }

        /// <summary>
        /// Converts a .NET Framework type to one of the mapping enumeration
        /// </summary>
        public static FieldTypeMapping SystemTypeToFieldTypeMapping(Type type)
        {
            FieldTypeMapping m = FieldTypeMapping.Unknown;
            if (type == typeof(string))
                m = FieldTypeMapping.String;
            else if (type == typeof(DateTime))
                m = FieldTypeMapping.DateTime;
            else if (type == typeof(double))
                m = FieldTypeMapping.FloatingPoint;
            else if (type == typeof(float))
                m = FieldTypeMapping.FloatingPoint;
            else if (type == typeof(Single))
                m = FieldTypeMapping.FloatingPoint;
            else if (type == typeof(int))
                m = FieldTypeMapping.Integer;
            else if (type == typeof(bool))
                m = FieldTypeMapping.Logical;
            else if (type == typeof(Int16))
                m = FieldTypeMapping.Integer;
            else
                m = FieldTypeMapping.String;
            return m;
        }

        /// <summary>
        /// Converts a MapInfo Connection type to one of the mapping enumeration
        /// </summary>
        public static FieldTypeMapping ColumnTypeToFieldTypeMapping(ColumnType type)
        {
            FieldTypeMapping m = FieldTypeMapping.Unknown;
            switch (type)
            {
                case ColumnType.Char:      m = FieldTypeMapping.String; break;
                case ColumnType.DateTime:
                case ColumnType.Time:
                case ColumnType.Date:
                                            m = FieldTypeMapping.DateTime; break;
                case ColumnType.Float:
                case ColumnType.Decimal:    m = FieldTypeMapping.FloatingPoint; break;
                case ColumnType.Integer:    
                case ColumnType.SmallInt:
                                            m = FieldTypeMapping.Integer; break;
                case ColumnType.Logical:    m = FieldTypeMapping.Logical; break;
                default:                    m = FieldTypeMapping.String; break;
            }
            return m;
        }

        /// <summary>
        /// Converts a MapInfo Tab type to one of the mapping enumeration
        /// </summary>
        public static FieldTypeMapping MiTabFieldTypeToFieldTypeMapping(MiTab.FieldType type)
        {
            FieldTypeMapping m = FieldTypeMapping.Unknown;
            switch (type)
            {
                case MiTab.FieldType.TABFT_Char:   m = FieldTypeMapping.String; break;
                case MiTab.FieldType.TABFT_Date:        
                case MiTab.FieldType.TABFT_DateTime:    
                case MiTab.FieldType.TABFT_Time:
                                            m = FieldTypeMapping.DateTime; break;
                case MiTab.FieldType.TABFT_Decimal:     
                case MiTab.FieldType.TABFT_Float:       m = FieldTypeMapping.FloatingPoint; break;
                case MiTab.FieldType.TABFT_Integer:         
                case MiTab.FieldType.TABFT_SmallInt:    m = FieldTypeMapping.Integer; break;
                case MiTab.FieldType.TABFT_Logical:     m = FieldTypeMapping.Logical; break;
            }
            return m;
        }

        /// <summary>
        /// Converts an array of MapInfo connection type to an array of mapping enumeration
        /// </summary>
        public static FieldTypeMapping[] ColumnTypesToFieldTypeMappings(ColumnType[] types)
        {
            FieldTypeMapping[] m = new FieldTypeMapping[types.Length];
            for(int i = 0; i < types.Length; i++)
            {
                m[i] = ColumnTypeToFieldTypeMapping(types[i]);
            }
            return m;
        }

        /// <summary>
        /// Inserts the two double fields for the object coordinates
        /// </summary>
        private static void AddObjXYFields(ref FieldTypeMapping[] fieldTypes, 
            ref string[] fieldNames, ref int[] fieldSizes)
        {
            FieldTypeMapping[] tempTypes = new FieldTypeMapping[fieldTypes.Length + 2];
            string[] tempNames = new string[fieldNames.Length + 2];
            int[] tempSizes = new int[fieldSizes.Length + 2];
            Array.Copy(fieldTypes, tempTypes, fieldTypes.Length);
            tempTypes[fieldTypes.Length] = FieldTypeMapping.ObjectX;
            tempTypes[fieldTypes.Length + 1] = FieldTypeMapping.ObjectY;
            fieldTypes = tempTypes;
            Array.Copy(fieldNames, tempNames, fieldNames.Length);
            tempNames[fieldNames.Length] = "Obj_X";
            tempNames[fieldNames.Length + 1] = "Obj_Y";
            fieldNames = tempNames;
            Array.Copy(fieldSizes, tempSizes, fieldSizes.Length);
            tempSizes[fieldSizes.Length] = 0;
            tempSizes[fieldSizes.Length + 1] = 0;
            fieldSizes = tempSizes;
        }

        #endregion

        #region Database (via DbConnection)

        /// <summary>
        /// Imports from any supported GIS database
        /// </summary>
        protected bool ImportDatabase(IProgressCallback progress)
        {
            bool resultOk = false;
            string inputFile = Input;
            string outputFile = Output;
            /// Fill data schema
            string tableName = inputFile;
            string[] fieldNames;
            FieldTypeMapping[] fieldTypes;
            int fieldCount;
            int[] fieldSize;
            string databaseConnectionString = String.Format(@"Data Source='{0}';Max Database Size = {1}", outputFile, 
                _maxDatabaseSize);
            int rowCount;
            DateTime startTime = DateTime.Now;
            /// Open DB
            DbProviderFactory dbFactory = DbProviderFactories.GetFactory(InputDatbaseProvider);
            DbConnection inputConnection = dbFactory.CreateConnection();
            inputConnection.ConnectionString = InputDatbaseConnectionString;
            DbDataAdapter dbAdapter = dbFactory.CreateDataAdapter();
            dbAdapter.SelectCommand = dbFactory.CreateCommand();
            dbAdapter.SelectCommand.CommandText = String.Format("SELECT * FROM [{0}]", EscapeIdentifier(Input));
            dbAdapter.SelectCommand.Connection = inputConnection;
            /// Get row count
            rowCount = GetTableRowCount(dbFactory, inputConnection, inputFile);
            DataTable schemaTable;
            /// Create band data table from data schema
            schemaTable = new DataTable(tableName);
            // FillSchema runs the same command text to get column types, names and lengths; it
            // needs the command before the reader below holds it.
            schemaTable = dbAdapter.FillSchema(schemaTable, SchemaType.Source);
            inputConnection.Open();
            // SequentialAccess requires columns to be read in order; GetValues reads them all in
            // one pass, which satisfies that. The connection closes with the reader.
            using (DbDataReader dataReader = dbAdapter.SelectCommand.ExecuteReader(
                CommandBehavior.SingleResult | CommandBehavior.SequentialAccess | CommandBehavior.CloseConnection))
            {
                /// Delete any existing destination database
                if (File.Exists(outputFile))
                    DeleteDatabase(outputFile);

                fieldCount = schemaTable.Columns.Count;
                fieldCount = schemaTable.Columns.Count;
                fieldNames = new string[fieldCount];
                fieldTypes = new FieldTypeMapping[fieldCount];
                fieldSize = new int[fieldCount];
                int x = 0;
                for (x = 0; x < fieldCount; x++)
                {
                    fieldTypes[x] = SystemTypeToFieldTypeMapping(schemaTable.Columns[x].DataType);
                    fieldNames[x] = schemaTable.Columns[x].ColumnName;
                    fieldSize[x] = schemaTable.Columns[x].MaxLength;
                }

                /// Database destination if necessary
                if (!File.Exists(outputFile))
                    if(!CreateDatabase(databaseConnectionString))
                    {
                        _timeSpan = DateTime.Now.Subtract(startTime);
                        return false;
                    }

                // The connection string carries Max Database Size from _maxDatabaseSize, in
                // megabytes, so large imports fail once that size is reached.
                SqlCeConnection connection = new SqlCeConnection(databaseConnectionString);
                connection.Open();

                /// Delete table if already exists
                if (DoesTableExist(connection, tableName))
                    DeleteTable(connection, tableName);

                /// Create destination table
                if (!CreateTable(connection, tableName, fieldNames, fieldTypes, fieldSize))
                {
                    _timeSpan = DateTime.Now.Subtract(startTime);
                    return false;
                }

                if (progress != null)
                    progress.Begin(0, rowCount);

                /// Copy data to destination table
                resultOk = CopyMapInfoTableToDatabase(dataReader, connection, tableName, fieldNames,
                    fieldTypes, rowCount, progress);

                // The metadata table is created even without a coordinate system so later reads
                // find it.
                if (resultOk)
                    CreateMetaDataTable(connection);

                if (progress != null)
                    progress.End();

                /// Calculate statistics
                if (resultOk && CalculateStatistics)
                {
                    if (CreateStatisticsTable(connection))
                        resultOk = CalculateDatabaseStatistics(connection, tableName, rowCount, progress);
                }

                connection.Close();

                _timeSpan = DateTime.Now.Subtract(startTime);
            }
            return resultOk;
        }

        #endregion

        #region File CSV

        /// <summary>
        /// Imports from a csv source
        /// </summary>
        protected bool ImportFileCSV(IProgressCallback progress)
        {
            bool resultOk = false;
            /// Fill data schema
            string inputFile = Input;
            string outputFile = Output;
            string tableName = Path.GetFileNameWithoutExtension(inputFile);
            string[] fieldNames;
            FieldTypeMapping[] fieldTypes;
            int[] fieldSize;
            string databaseConnectionString = String.Format(@"Data Source='{0}';Max Database Size = {1}", outputFile, 
                _maxDatabaseSize);
            int rowCount;
            DateTime startTime = DateTime.Now;

            FillFromReaderDataAdapter dbAdapter = new FillFromReaderDataAdapter();
            // The true argument makes the first CSV line the header row, which supplies the field
            // names.
            using (CsvReader csvReader = new CsvReader(new System.IO.StreamReader(inputFile), true))
            {
                /// Delete any existing destination database
                if (File.Exists(outputFile))
                    DeleteDatabase(outputFile);

                DataTable schemaTable;
                /// Create band data table from data schema
                schemaTable = new DataTable(tableName);
                schemaTable = dbAdapter.FillSchemaFromReader(schemaTable, SchemaType.Source, csvReader);

                fieldNames = csvReader.GetFieldHeaders();
                fieldTypes = new FieldTypeMapping[fieldNames.Length];
                fieldSize = new int[fieldNames.Length];
                for (int i = 0; i < fieldTypes.Length; i++)
                {
                    fieldTypes[i] = SystemTypeToFieldTypeMapping(schemaTable.Columns[i].DataType);
                    // Every CSV column gets width 100, so longer text does not fit a String
                    // column.
                    fieldSize[i] = 100;
                }

                /// Get row count
                using (CsvReader rowReader = new CsvReader(new System.IO.StreamReader(inputFile), true))
                    for (rowCount = 0; rowReader.Read(); rowCount++) { }

                /// Database destination if necessary
                if (!File.Exists(outputFile))
                    if (!CreateDatabase(databaseConnectionString))
                    {
                        _timeSpan = DateTime.Now.Subtract(startTime);
                        return false;
                    }

                SqlCeConnection connection = new SqlCeConnection(databaseConnectionString);
                connection.Open();

                /// Delete table if already exists
                if (DoesTableExist(connection, tableName))
                    DeleteTable(connection, tableName);

                /// Create destination table
                if (!CreateTable(connection, tableName, fieldNames, fieldTypes, fieldSize))
                {
                    _timeSpan = DateTime.Now.Subtract(startTime);
                    return false;
                }

                if (progress != null)
                    progress.Begin(0, rowCount);

                /// Copy data to destination table
                resultOk = CopyMapInfoTableToDatabase(csvReader, connection, tableName, fieldNames,
                    fieldTypes, rowCount, progress);

                if (resultOk)
                    CreateMetaDataTable(connection);

                if (progress != null)
                    progress.End();

                /// Calculate statistics
                if (resultOk && CalculateStatistics)
                {
                    if (CreateStatisticsTable(connection))
                        resultOk = CalculateDatabaseStatistics(connection, tableName, rowCount, progress);
                }

                connection.Close();

                _timeSpan = DateTime.Now.Subtract(startTime);
            }
            return resultOk;
        }

        #endregion

        #region Mapinfo (via MapInfo)
        /// <summary>
        /// Imports from a MapInfo table opened through MapInfo
        /// </summary>        
        protected bool ImportFileMAPINFO(IProgressCallback progress)
        {
            bool resultOk = false;

            /// Fill data schema
            string inputFile = Input;
            string outputFile = Output;
            string databaseConnectionString = String.Format(@"Data Source='{0}';Max Database Size = {1}", outputFile, 
                _maxDatabaseSize);
            string tableName;
            string[] fieldNames;
            FieldTypeMapping[] fieldTypes;
            int fieldCount;
            int[] fieldSize;
            int rowCount;
            DateTime startTime = DateTime.Now;

            MIConnection mapInfo = MIConnection.Instance;
            // OpenTable returns the name MapInfo assigned, which becomes the destination table
            // name.
            tableName = mapInfo.OpenTable(inputFile);

            string coordSys = null;

            if (!mapInfo.GetTableOpen(tableName))
            {
                _timeSpan = DateTime.Now.Subtract(startTime);
                return false;
            }

            /// Database destination if necessary
            if (File.Exists(outputFile))
                DeleteDatabase(outputFile);

            rowCount = mapInfo.GetTableRowCount(tableName);

            fieldNames = mapInfo.GetTableFieldArray(tableName);
            fieldTypes = ColumnTypesToFieldTypeMappings(mapInfo.GetTableFieldTypeArray(tableName));
            fieldCount = fieldTypes.Length;
            fieldSize = new int[fieldCount];
            for (int i = 0; i < fieldCount; ++i)
            {
                if (fieldTypes[i] == FieldTypeMapping.String)
                    fieldSize[i] = mapInfo.GetTableFieldWidth(tableName, fieldNames[i]);
                else
                    fieldSize[i] = 0; // Size not used on non-string fields
            }

            string xAxisUnits;
            // Only mappable tables get object coordinate fields and a coordinate system.
            if (mapInfo.GetTableMappable(tableName))
            {
                coordSys = mapInfo.GetTableCoordSys(tableName, out xAxisUnits);
                AddObjXYFields(ref fieldTypes, ref fieldNames, ref fieldSize);
            }

            /// Database destination if necessary
            if (!File.Exists(outputFile))
                if (!CreateDatabase(databaseConnectionString))
                {
                    _timeSpan = DateTime.Now.Subtract(startTime);
                    return false;
                }

            SqlCeConnection connection = new SqlCeConnection(databaseConnectionString);
            connection.Open();

            /// Delete table if already exists
            if (DoesTableExist(connection, tableName))
                DeleteTable(connection, tableName);

            /// Create destination table
            if (!CreateTable(connection, tableName, fieldNames, fieldTypes, fieldSize))
            {
                _timeSpan = DateTime.Now.Subtract(startTime);
                return false;
            }

            if (progress != null)
                progress.Begin(0, rowCount);

            /// Copy data to destination table
            resultOk = CopyMapInfoTableToDatabase(mapInfo, connection, tableName, fieldNames,
                fieldTypes, rowCount, progress);

            if (resultOk && CreateMetaDataTable(connection) && coordSys != null)
            {
                SqlCeResultSet metadataRS = OpenMetadata(connection);
                // The stored value always starts with "CoordSys " so it can be used directly as a
                // clause.
                if (coordSys.IndexOf("CoordSys ") != 0)
                    coordSys = string.Format("CoordSys {0}", coordSys);

                SaveMetadata(metadataRS, tableName, string.Empty, "CoordSys", coordSys);
                CloseMetadata(metadataRS);
            }

            if (progress != null)
                progress.End();

            /// Calculate statistics
            if (resultOk && CalculateStatistics)
            {
                if (CreateStatisticsTable(connection))
                    resultOk = CalculateDatabaseStatistics(connection, tableName, rowCount, progress);
            }

            connection.Close();

            _timeSpan = DateTime.Now.Subtract(startTime);

            return resultOk;
        }

        #endregion

        #region Mapinfo (lowlevel)

        /// <summary>
        /// Imports from a native MapInfo TAB file
        /// </summary>        
        protected bool ImportFileMITAB(IProgressCallback progress)
        {
            bool resultOk = false;
            /// Fill data schema
            string inputFile = Input;
            string outputFile = Output;
            string databaseConnectionString = String.Format(@"Data Source='{0}';Max Database Size = {1}", outputFile, 
                _maxDatabaseSize);
            string tableName = Path.GetFileNameWithoutExtension(inputFile);
            string[] fieldNames;
            FieldTypeMapping[] fieldTypes;
            int[] fieldSize;
            int rowCount;
            DateTime startTime = DateTime.Now;

            /// Create data file of type tab
            IntPtr mapInfoTable;
            mapInfoTable = MiTab.mitab_mfal_c_open(inputFile);
            
            if (mapInfoTable == System.IntPtr.Zero)
            {
                _timeSpan = DateTime.Now.Subtract(startTime);
                return false;
            }

            string coordSys = null;

            /// Database destination if necessary
            if (File.Exists(outputFile))
                DeleteDatabase(outputFile);

            rowCount = MiTab.mitab_mfal_c_get_feature_count(mapInfoTable);
            GetTableFieldInfo(mapInfoTable, out fieldNames, out fieldTypes, out fieldSize);

            // An empty native table gets no object fields and no coordinate system.
            if (rowCount > 0)
            {
                int rec_id;
                IntPtr record;
                /// Find the first record that is not deleted
                rec_id = MiTab.mitab_mfal_c_next_feature_id(mapInfoTable, -1);
                record = System.IntPtr.Zero;

                while (rec_id >= 0)
                {
                    record = MiTab.mitab_mfal_c_read_feature(mapInfoTable, rec_id);
                    if (!MiTab.mitab_mfal_c_get_deleted(record))
                        break;
                    MiTab.mitab_mfal_c_destroy_feature(record);
                    rec_id = MiTab.mitab_mfal_c_next_feature_id(mapInfoTable, rec_id);
                }

                // The coordinate system and object fields depend only on whether the first live
                // feature has geometry; later features are assumed to match.
                if ((record != System.IntPtr.Zero) && (rec_id >= 0))
                {
                    if (MiTab.mitab_mfal_c_get_type(record) != MiTab.FeatureType.TABFC_NoGeom)
                    {
                        coordSys = MiTab.mitab_mfal_c_get_mif_coordsys(mapInfoTable);
                        AddObjXYFields(ref fieldTypes, ref fieldNames, ref fieldSize);
                    }
                    MiTab.mitab_mfal_c_destroy_feature(record);
                }
            }

            /// Database destination if necessary
            if (!File.Exists(outputFile))
                if (!CreateDatabase(databaseConnectionString))
                {
                    _timeSpan = DateTime.Now.Subtract(startTime);
                    return false;
                }

            SqlCeConnection connection = new SqlCeConnection(databaseConnectionString);
            connection.Open();

            /// Delete table if already exists
            if (DoesTableExist(connection, tableName))
                DeleteTable(connection, tableName);

            /// Create destination table
            if (!CreateTable(connection, tableName, fieldNames, fieldTypes, fieldSize))
            {
                _timeSpan = DateTime.Now.Subtract(startTime);
                return false;
            }

            if (progress != null)
                progress.Begin(0, rowCount);

            /// Copy data to destination table
            resultOk = CopyMapInfoTableToDatabase(mapInfoTable, connection, tableName, fieldNames,
                fieldTypes, rowCount, progress);

            SqlCeResultSet metadataRS;
            if(resultOk && CreateMetaDataTable(connection) && coordSys != null)
            {
                metadataRS = OpenMetadata(connection);
                if (coordSys.IndexOf("CoordSys ") != 0)
                    coordSys = string.Format("CoordSys {0}", coordSys);
                string upperCoordSys = coordSys.ToLowerInvariant();
                // Any bounds clause is cut from the coordinate system text; the search is
                // case-insensitive because the lowered copy is searched while the original keeps
                // its case.
                int bounds = upperCoordSys.IndexOf("bounds");
                if (bounds > 0)
                    coordSys = coordSys.Substring(0, bounds);
                

                SaveMetadata(metadataRS, tableName, string.Empty, "CoordSys", coordSys);
                CloseMetadata(metadataRS);
            }

            if (progress != null)
                progress.End();

            /// Calculate statistics
            if (resultOk && CalculateStatistics)
            {
                if (CreateStatisticsTable(connection))
                    resultOk = CalculateDatabaseStatistics(connection, tableName, rowCount, progress);
            }

            connection.Close();

            // The native table is closed only on this path; early returns after opening it skip
            // this.
            MiTab.mitab_mfal_c_close(mapInfoTable);

            _timeSpan = DateTime.Now.Subtract(startTime);

            return resultOk;
        }

        #endregion

        #region SQL Compact

        /// <summary>
        /// Imports from a SQL compact source (copy and statistics)
        /// </summary>
        protected bool ImportFileSqlCompact(IProgressCallback progress)
        {
            /// Fill data schema
            string connectionString = string.Format(@"Data Source='{0}'", Output);

            SqlCeConnection connection = null;
            bool resultOk = true;

            string outputFile = Output;
            try
            {
                /// Database destination if necessary
                if (File.Exists(outputFile))
                    DeleteDatabase(outputFile);

                // The source database is copied whole, so all its tables are kept and only
                // statistics are added.
                File.Copy(Input, Output);

                connection = new SqlCeConnection(connectionString);
                connection.Open();

                if (resultOk && CalculateStatistics)
                {
                    // An existing statistics table in the source is reused.
                    if (DoesTableExist(connection, STATISTICS_TABLE) || CreateStatisticsTable(connection))
                    {
                        int rowCount = 0;

                        // User tables are listed first; if the filter yields none, every table is
                        // listed, which can include the statistics and metadata tables.
                        DataTable schemaTable = connection.GetSchema("Tables", new string[] { null, null, null, "TABLE" });
                        if (schemaTable.Rows.Count == 0)
                            schemaTable = connection.GetSchema("Tables");

                        foreach (DataRow row in schemaTable.Rows)
                        {
                            // Only the result for the last table decides the returned value.
                            rowCount = (int)new SqlCeCommand(string.Format("SELECT COUNT(*) FROM [{0}]", EscapeIdentifier((string)row[0])), connection).ExecuteScalar();
                            resultOk = CalculateDatabaseStatistics(connection, (string)row[0], rowCount, progress);
                        }
                    }
                }
            }
            catch
            {
                resultOk = false;
                if (connection != null)
                {
                    connection.Close();
                    connection = null;
                }

                // On failure the partial output file is removed.
                if (File.Exists(outputFile))
                    DeleteDatabase(outputFile);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                    connection = null;
                }
            }
            return resultOk;
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Computes statistics for every column of tableName and writes them to STATISTICS_TABLE.
        /// Text, date and boolean columns get first/last sorted text and distinct count; all other
        /// columns get numeric measures. Returns false on the first exception, with the message in
        /// LastError.
        /// </summary>
        private bool CalculateDatabaseStatistics(SqlCeConnection connection, string tableName,
            int rowCount, IProgressCallback progress)
        {
            SqlCeResultSet resultset;
            // TableDirect opens the whole table without a SQL query; the command is disposed but
            // the result set it produced stays usable.
            using (SqlCeCommand command = new SqlCeCommand(tableName, connection))
            {
                command.CommandType = CommandType.TableDirect;
                resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
            }

            if (progress != null)
            {
                progress.Begin(0, resultset.FieldCount);
                progress.SetText(Graphing.Import.Properties.Resources.StatusCalculatingStatistics);
            }

            bool resultOk = false;
            try
            {
                double[] values;
                string[] groups;
                string table = tableName;
                double variance;
                int numValid, numInvalid;
                double min, max, range, mean, median, stdDev, rms, mode, skewness, kurtosis,
                        percentile25, percentile75, interquartileRange;
                Type columnType;

                for (int field = 0; field < resultset.FieldCount; ++field)
                {
                    columnType = resultset.GetFieldType(field);
                    // The branch is chosen by the .NET type name of the column, so the KEY_FIELD
                    // identity column (Int32) also receives numeric statistics.
                    switch (columnType.Name)
                    {
                        case "String":   /// Special case for text
                        case "DateTime": /// Special case for date time                            
                        case "Boolean":  /// Special case for boolean
                            {
                                // Distinct values are sorted, so First and Last are the
                                // alphabetically smallest and largest text forms and Length is the
                                // number of distinct values.
                                groups = GetColumnGrouping(resultset, field, true);
                                if (groups != null)
                                    SaveStatistics(connection, table, resultset.GetName(field), groups.First(), groups.Last(), groups.Length);
                            }
                            break;
                        default:
                            {
                                // Values come back sorted, which the MedianOfSorted, ModeOfSorted
                                // and PercentileOfSorted calls below rely on, as do min and max
                                // taken from the array ends.
                                values = GetColumnValuesNonNull(resultset, field, rowCount, true);
                                if (values != null)
                                {
                                    variance = Statistics.Variance(values);
                                    stdDev = Statistics.StandardDeviation(variance);
                                    mean = Statistics.Mean(values);
                                    // Check for all nulls or invalid columns - in these instances results should be removed
                                    // instead of passed to the save statistics method.
                                	if (values.Length < 1)
                                    {
                                        continue;
                                    }
                                    numValid = values.Length;
                                    // numInvalid is rowCount minus the valid count.
                                    numInvalid = rowCount - values.Length;
                                    // Because the array is sorted ascending, the first and last
                                    // elements are min and max; with values 2, 5, 9 the range is 9
                                    // - 2 = 7.
                                    min = values[0];
                                    max = values[values.Length - 1];
                                    range = max - min;
                                    median = Statistics.MedianOfSorted(values);
                                    mode = Statistics.ModeOfSorted(values);
                                    rms = Statistics.RMS(values);
                                    skewness = Statistics.Skewness(values, stdDev, mean);
                                    kurtosis = Statistics.Kurtosis(values, stdDev, mean);
                                    percentile25 = Statistics.PercentileOfSorted(values, 0.25);
                                    percentile75 = Statistics.PercentileOfSorted(values, 0.75);
                                    interquartileRange = Statistics.InterquartilRangeOfSorted(values);
                                    SaveStatistics(connection, table, resultset.GetName(field), numValid, numInvalid,
                                        min, max, range, mean, median, variance, stdDev, mode, rms, skewness, kurtosis,
                                        percentile25, percentile75, interquartileRange);
                                }
                            }
                            break;
                    }
                    if (progress != null)
                        progress.StepTo(field + 1);
                }
                resultOk = true;
            }
            catch (Exception ex)
            {
                // On an exception the result set is left open and progress.End is not called.
                _lastError = ex.Message;
                return false;
            }

            /// Close the result set to open normally later
            resultset.Close();
            if (progress != null)
                progress.End();

            return resultOk;
        }

        /// <summary>
        /// Stores the three text statistics for one column. Each write replaces any earlier row
        /// with the same table, column and statistic type.
        /// </summary>
        public static bool SaveStatistics(SqlCeConnection connection, string table,
            string column, string firstSorted, string lastSorted, int uniqueItems)
        {
            try
            {
                SqlCeResultSet resultset;
                using (SqlCeCommand command = new SqlCeCommand(STATISTICS_TABLE, connection))
                {
                    command.CommandType = CommandType.TableDirect;
                    resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                }

                // The three calls share one result set; each one scans it from the start to delete
                // its matching row before inserting.
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.FirstSortedText, firstSorted);
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.LastSortedText, lastSorted);
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.UniqueItemsText, uniqueItems.ToString());
                
                /// Close the result set to open normally later
                resultset.Dispose();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the three text statistics for one column. On failure the outputs keep their
        /// defaults: empty strings and 0.
        /// </summary>
        public static bool GetStatistics(SqlCeConnection connection, string table, 
            string column, out string firstSorted, out string lastSorted, out int uniqueItems)
        {
            firstSorted = string.Empty;
            lastSorted = string.Empty;
            uniqueItems = 0;
            try
            {
                SqlCeResultSet resultset;
                using (SqlCeCommand command = new SqlCeCommand(STATISTICS_TABLE, connection))
                {
                    command.CommandType = CommandType.Text;
                    // The query is parameterised on table and field so names containing quotes
                    // need no escaping; null is passed as an empty string because AddWithValue
                    // with null yields no usable value.
                    command.CommandText = string.Format("SELECT * FROM [{0}] WHERE ([Table] = @table) AND ([Field] = @field)",
                        STATISTICS_TABLE);
                    command.Parameters.AddWithValue("@table", table ?? string.Empty);
                    command.Parameters.AddWithValue("@field", column ?? string.Empty);
                    resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                }

                GetStatistics(resultset, table, column, GraphingImportEngine.StatisticType.FirstSortedText, out firstSorted);
                GetStatistics(resultset, table, column, GraphingImportEngine.StatisticType.LastSortedText, out lastSorted);

                string stat = string.Empty;
                GetStatistics(resultset, table, column, GraphingImportEngine.StatisticType.UniqueItemsText, out stat);
                // A missing or non-numeric unique count leaves uniqueItems at 0.
                int.TryParse(stat, out uniqueItems);

                /// Close the result set to open normally later
                resultset.Dispose();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the numeric statistics for one column as text rows, one per StatisticType, each
        /// replacing any earlier value.
        /// </summary>
        public static bool SaveStatistics(SqlCeConnection connection, string table, string column,
            int validCount, int invalidCount, double min, double max, double range, double mean,
            double median, double variance, double stdDev, double mode, double rms, double skewness, double kurtosis,
            double percentile25, double percentile75, double interquartileRange)
        {
            try
            {
                SqlCeResultSet resultset;
                using (SqlCeCommand command = new SqlCeCommand(STATISTICS_TABLE, connection))
                {
                    command.CommandType = CommandType.TableDirect;
                    resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                }
                
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.CountValid, validCount.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.CountInvalid, invalidCount.ToString());
                // ToString uses the current culture, so the stored text matches double.TryParse in
                // GetStatistics only when read back under the same culture.
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Min, min.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Max, max.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Range, range.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Mean, mean.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Median, median.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Variance, variance.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.StdDev, stdDev.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Mode, mode.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.RMS, rms.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Skewness, skewness.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.Kurtosis, kurtosis.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.LowerQuartile, percentile25.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.UpperQuartile, percentile75.ToString());
                SaveStatistics(resultset, table, column, GraphingImportEngine.StatisticType.InterquartilRange, interquartileRange.ToString());

                /// Close the result set to open normally later
                resultset.Dispose();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces one statistic value: deletes every row matching table, column and type, then
        /// inserts a new one. Column ordinal 0 is the identity key, so the data columns are 1 to 4.
        /// </summary>
        public static bool SaveStatistics(SqlCeResultSet statsRS, string table, string column, StatisticType statisticType, string value)
        {
            #region Remove existing value
            // Errors during deletion are ignored so that an insert is still attempted; this can
            // leave duplicate rows if a delete fails.
            try
            {
                if (statsRS.ReadFirst())
                {
                    do
                    {
                        // Matching compares strings exactly, so table and column names are case
                        // sensitive here.
                        if ((statsRS.GetString(1) == table) &&
                            (statsRS.GetString(2) == column) &&
                            (statsRS.GetString(3) == statisticType.ToString()))
                        {
                            // More than one matching row is deleted if duplicates exist.
                            statsRS.Delete();
                        }
                    }
                    while (statsRS.Read());
                }
            }
            catch
            {
            }
            #endregion

            #region Insert new record
            try
            {
                SqlCeUpdatableRecord resultRecord = statsRS.CreateRecord();
                #region Save values
                resultRecord.SetString(1, table);
                resultRecord.SetString(2, column);
                resultRecord.SetString(3, statisticType.ToString());
                resultRecord.SetString(4, value);
                #endregion
                statsRS.Insert(resultRecord);
            }
            catch
            {
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Returns the first row matching table, column and type; value is empty and the result
        /// false when there is no match or reading fails.
        /// </summary>
        public static bool GetStatistics(SqlCeResultSet statsRS, string table, string column, StatisticType statisticType, out string value)
        {
            value = string.Empty;
            try
            {
                if (statsRS.ReadFirst())
                {
                    do
                    {
                        if ((statsRS.GetString(1) == table) &&
                            (statsRS.GetString(2) == column) &&
                            (statsRS.GetString(3) == statisticType.ToString()))
                        {
                            value = statsRS.GetString(4);
                            return true;
                        }
                    }
                    while (statsRS.Read());
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads one numeric statistic; value is NaN when it is missing or cannot be parsed.
        /// </summary>
        public static bool GetStatistics(SqlCeConnection connection, string table, string column, StatisticType statisticType, out double value)
        {
            bool result = false;

            #region Get record
            try
            {
                SqlCeResultSet resultset;
                using (SqlCeCommand command = new SqlCeCommand(STATISTICS_TABLE, connection))
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = string.Format("SELECT * FROM [{0}] WHERE ([Table] = @table) AND ([Field] = @field)",
                        STATISTICS_TABLE);
                    command.Parameters.AddWithValue("@table", table ?? string.Empty);
                    command.Parameters.AddWithValue("@field", column ?? string.Empty);
                    resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                }

                result = GetStatistics(resultset, table, column, statisticType, out value);

                /// Close the result set to open normally later
                resultset.Dispose();
            }
            catch
            {
                value = double.NaN;
                return false;
            }
            #endregion

            return result;
        }

        /// <summary>
        /// A matching row whose text is not a valid double does not end the search; later duplicate
        /// rows are still checked.
        /// </summary>
        public static bool GetStatistics(SqlCeResultSet statsRS, string table, string column, StatisticType statisticType, out double value)
        {
            value = double.NaN;

            #region Get value from record
            try
            {
                if (statsRS.ReadFirst())
                {
                    do
                    {
                        if ((statsRS.GetString(1) == table) &&
                            (statsRS.GetString(2) == column) &&
                            (statsRS.GetString(3) == statisticType.ToString()))
                        {
                            string stValue = statsRS.GetString(4);
                            // double.TryParse sets value to 0 on failure, so after a failed parse
                            // the value is 0 rather than NaN.
                            if (double.TryParse(stValue, out value))
                                return true;
                        }
                    }
                    while (statsRS.Read());
                }
            }
            catch
            {
                return false;
            }
            #endregion

            return false;
        }

        #endregion

        #region Metadata

        /// <summary>
        /// Deletes all metadata rows for a table regardless of field.
        /// </summary>
        public static int ClearTableMetadata(SqlCeConnection connection, string table)
        {
            return ClearTableMetadata(connection, table, null);
        }

        /// <summary>
        /// Deletes metadata rows for a table, and when field is non-null only those for that field.
        /// Returns the number of rows deleted, or -1 on any error.
        /// </summary>
        public static int ClearTableMetadata(SqlCeConnection connection, string table, string field)
        {
            int deleteCount = 0;
            #region Remove existing records

            try
            {
                SqlCeResultSet resultset;
                using (SqlCeCommand command = new SqlCeCommand(METADATA_TABLE, connection))
                {
                    command.CommandType = CommandType.TableDirect;
                    resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                }

                if (resultset.ReadFirst())
                {
                    do
                    {
                        // A null field means every field of the table; an empty string matches
                        // only table-level entries, which SaveTableMetadata stores with an empty
                        // field.
                        if (field == null)
                        {
                            if (resultset.GetString(1) == table)
                            {
                                resultset.Delete();
                                ++deleteCount;
                            }
                        }
                        else if ((resultset.GetString(1) == table) &&
                            (resultset.GetString(2) == field))
                        {
                            resultset.Delete();
                            ++deleteCount;
                        }
                    }
                    while (resultset.Read());
                }

                /// Close the result set to open normally later
                resultset.Dispose();
            }
            catch
            {
                return -1;
            }
            #endregion
            return deleteCount;
        }

        /// <summary>
        /// Table-level metadata is stored with an empty field name.
        /// </summary>
        public static bool SaveTableMetadata(SqlCeConnection connection, string table, PropertyCollection metadata)
        {
            return SaveTableMetadata(connection, table, string.Empty, metadata);
        }

        /// <summary>
        /// Appends one metadata row per key; existing rows are not removed, so calling
        /// ClearTableMetadata first avoids duplicates.
        /// </summary>
        public static bool SaveTableMetadata(SqlCeConnection connection, string table, string field, PropertyCollection metadata)
        {
            try
            {
                SqlCeResultSet resultset;
                using (SqlCeCommand command = new SqlCeCommand(METADATA_TABLE, connection))
                {
                    command.CommandType = CommandType.TableDirect;
                    resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                }
                #region Write records
                foreach (object key in metadata.Keys)
                {
                    // Enum keys are rejected inside SaveMetadata and silently skipped here.
                    SaveMetadata(resultset, table, field, key, metadata[key]);
                }
                #endregion
                /// Close the result set to open normally later
                resultset.Dispose();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns an updatable result set over METADATA_TABLE, or null when it cannot be opened.
        /// The caller owns it and releases it with CloseMetadata.
        /// </summary>
        public static SqlCeResultSet OpenMetadata(SqlCeConnection connection)
        {
            try
            {
                SqlCeResultSet resultset = null;
                using (SqlCeCommand command = new SqlCeCommand(METADATA_TABLE, connection))
                {
                    command.CommandType = CommandType.TableDirect;
                    resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                }
                return resultset;
            }
            catch
            {
                return null;
            }
        }

        public static void CloseMetadata(SqlCeResultSet metadataRS)
        {
            metadataRS.Dispose();
        }

        public static int GetTableMetadata(SqlCeConnection connection, string table, PropertyCollection metadata)
        {
            return GetTableMetadata(connection, table, string.Empty, metadata);
        }

        /// <summary>
        /// Loads all metadata for one table and field into the collection, converting keys and
        /// values back to their stored types. Returns the count read; rows loaded before an error
        /// stay in the collection.
        /// </summary>
        public static int GetTableMetadata(SqlCeConnection connection, string table,
            string field, PropertyCollection metadata)
        {
            int readCount = 0;

            #region Get record
            try
            {
                SqlCeResultSet resultset;
                using (SqlCeCommand command = new SqlCeCommand(METADATA_TABLE, connection))
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = string.Format("SELECT * FROM [{0}] WHERE ([Table] = @table) AND ([Field] = @field)",
                        METADATA_TABLE);
                    command.Parameters.AddWithValue("@table", table ?? string.Empty);
                    command.Parameters.AddWithValue("@field", field ?? string.Empty);
                    resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
                }

                // Keys are collected first because GetMetadata repositions the same result set,
                // which would break this forward read loop.
                List<string> keys = new List<string>();
                while (resultset.Read())
                {
                    keys.Add(resultset.GetString(3));
                }

                object key;
                object value;
                foreach (string stKey in keys)
                {
                    if (GetMetadata(resultset, table, field, stKey, out key, out value))
                    {
                        // PropertyCollection.Add throws on a key already present, which ends the
                        // load through the catch below.
                        metadata.Add(key, value);
                        ++readCount;
                    }
                }

                /// Close the result set to open normally later
                resultset.Dispose();

                return readCount;
            }
            catch
            {
            }
            #endregion
            return readCount;
        }

        /// <summary>
        /// Writes one metadata row storing key and value as text together with their
        /// assembly-qualified type names, so GetMetadata can rebuild the originals. Enum keys are
        /// refused because Convert.ChangeType cannot turn text back into an enum.
        /// </summary>
        public static bool SaveMetadata(SqlCeResultSet metadataRS, 
            string table, string column, object key, object value)
        {
            if (key.GetType().IsEnum)
                return false;
            #region Insert metadata record
            try
            {
                SqlCeUpdatableRecord resultRecord = metadataRS.CreateRecord();
                #region Save values
                resultRecord.SetString(1, table);
                resultRecord.SetString(2, column);
                resultRecord.SetString(3, key.ToString());
                // A null value throws here and is reported as false.
                resultRecord.SetString(4, value.ToString());
                resultRecord.SetString(5, key.GetType().AssemblyQualifiedName);
                resultRecord.SetString(6, value.GetType().AssemblyQualifiedName);
                #endregion
                metadataRS.Insert(resultRecord);
            }
            catch
            {
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Finds the first row for table, column and key and rebuilds key and value with
        /// Convert.ChangeType, which works for types implementing IConvertible from string, such as
        /// string, int or double.
        /// </summary>
        public static bool GetMetadata(SqlCeResultSet metadataRS, 
            string table, string column, string key, out object keyObj, out object valueObj)
        {
            string stValue = string.Empty;
            keyObj = null;
            valueObj = null;

            #region Get value of record
            try
            {
                if (metadataRS.ReadFirst())
                {
                    do
                    {
                        if ((metadataRS.GetString(1) == table) &&
                            (metadataRS.GetString(2) == column) && 
                            (metadataRS.GetString(3) == key))
                        {
                            stValue = metadataRS.GetString(4);
                            // TypeFinder returns null for a type name that cannot be resolved, and
                            // Convert.ChangeType then throws, giving false.
                            Type type = TypeFinder(metadataRS.GetString(5));
                            keyObj = Convert.ChangeType(key, type);
                            type = TypeFinder(metadataRS.GetString(6));
                            valueObj = Convert.ChangeType(stValue, type);
                            return true;
                        }
                    }
                    while (metadataRS.Read());
                }
            }
            catch
            {
                return false;
            }
            #endregion
            return false;
        }

        #endregion

        #region Database file

        /// <summary>
        /// Delete any existing database
        /// </summary>
        public static bool DeleteDatabase(string filename)
        {
            try
            {
                File.Delete(filename);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates an empty compact database and opens it once to confirm the connection string
        /// works. Any error gives false.
        /// </summary>
        private bool CreateDatabase(string connectionString)
        {
            bool resultOk = true;
            try
            {
                SqlCeEngine engine = new SqlCeEngine(connectionString);
                engine.CreateDatabase();
                SqlCeConnection connection = new SqlCeConnection(connectionString);
                connection.Open();
                connection.Close();
            }
            catch
            {
                resultOk = false;
            }
            return resultOk;
        }

        #endregion

        #region Schema

        /// <summary>
        /// Escapes a name for use inside square brackets
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            // Doubling a closing bracket is how T-SQL allows it inside a bracketed name, so "a]b"
            // becomes "a]]b".
            if (name == null)
                return null;
            return name.Replace("]", "]]");
        }

        /// <summary>
        /// Check if table exists
        /// </summary>
        private static bool DoesTableExist(SqlCeConnection connection, string table)
        {
            // Looks up the name in INFORMATION_SCHEMA.TABLES; the parameter keeps quotes in the
            // name from breaking the statement.
            SqlCeCommand command = connection.CreateCommand();
            command.CommandText = @"SELECT count(*) FROM INFORMATION_SCHEMA.TABLES where TABLE_NAME = @table";
            command.Parameters.AddWithValue("@table", table ?? string.Empty);
            // The cast assumes ExecuteScalar returns int for COUNT(*) in SQL Server Compact.
            int count = (int)command.ExecuteScalar();
            if (count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Delete any table having the specified name
        /// </summary>
        private static bool DeleteTable(SqlCeConnection connection, string table)
        {
            try
            {
                SqlCeCommand command = connection.CreateCommand();
                command.CommandText = string.Format("DROP TABLE [{0}]", EscapeIdentifier(table));
                // DDL statements normally report -1 rows affected, so a non-zero count is treated
                // as success.
                int count = command.ExecuteNonQuery();
                if (count != 0)
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
       }

        private static bool CreateLookupMappingTable(SqlCeConnection connection)
        {
            SqlCeCommand command = connection.CreateCommand();
            command.CommandText = string.Format(@"CREATE TABLE _LookupMapping ({0} int IDENTITY(0,1), [Table] nvarchar(50), [Field] nvarchar(50), [Type] nvarchar(20))",
                KEY_FIELD);
            int count = command.ExecuteNonQuery();
            if (count != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Creates the statistics table: identity key, then Table, Field, Type and Value text
        /// columns at ordinals 1 to 4, which SaveStatistics and GetStatistics address by position.
        /// </summary>
        private static bool CreateStatisticsTable(SqlCeConnection connection)
        {
            SqlCeCommand command = connection.CreateCommand();
            command.CommandText = string.Format(@"CREATE TABLE [{0}] (" +
                @"[{1}] int IDENTITY(0,1), [Table] nvarchar(50), [Field] nvarchar(50), [Type] nvarchar(20), [Value] nvarchar(100))", STATISTICS_TABLE, KEY_FIELD);
            int count = command.ExecuteNonQuery();
            if (count != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Creates the metadata table with Table, Field, Key, Value, KeyType and ValueType at
        /// ordinals 1 to 6, the positions used by SaveMetadata and GetMetadata.
        /// </summary>
        private static bool CreateMetaDataTable(SqlCeConnection connection)
        {
            SqlCeCommand command = connection.CreateCommand();
            command.CommandText = string.Format(@"CREATE TABLE [{0}] (" + 
                @"[{1}] int IDENTITY(0,1), [Table] nvarchar(50), [Field] nvarchar(50), [Key] nvarchar(50), [Value] nvarchar(100), [KeyType] nvarchar(100), [ValueType] nvarchar(100))", METADATA_TABLE, KEY_FIELD);
            int count = command.ExecuteNonQuery();
            if (count != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Builds a CREATE TABLE with KEY_FIELD as an identity at ordinal 0 followed by each field
        /// in order, which is why copying writes field i to ordinal i + 1.
        /// </summary>
        private static bool CreateTable(SqlCeConnection connection, string table, string[] fieldNames, 
            FieldTypeMapping[] fieldTypes, int[] fieldSize)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("create table [{0}] ({1} int IDENTITY(0,1),", EscapeIdentifier(table), KEY_FIELD);
            for (int i = 0; i < fieldNames.Length; i++)
            {
                if (i>0)
                    sb.AppendFormat(",");

                switch (fieldTypes[i])
                {
                    case FieldTypeMapping.String: 
                        // String columns use the source width; a width of 0, as set for non-string
                        // fields, would be invalid here, so sizes matter only for String types.
                        sb.AppendFormat("[{0}] nvarchar({1})", EscapeIdentifier(fieldNames[i]), fieldSize[i]);
                        break;
                    case FieldTypeMapping.DateTime: 
                        sb.AppendFormat("[{0}] datetime", EscapeIdentifier(fieldNames[i]));
                        break;
                    case FieldTypeMapping.FloatingPoint: 
                    // Object centre coordinates are stored as plain float columns.
                    case FieldTypeMapping.ObjectX:
                    case FieldTypeMapping.ObjectY:  
                        sb.AppendFormat("[{0}] float", EscapeIdentifier(fieldNames[i]));
                        break;
                    case FieldTypeMapping.Integer: 
                        sb.AppendFormat("[{0}] int", EscapeIdentifier(fieldNames[i]));
                        break;
                    case FieldTypeMapping.Logical: 
                        sb.AppendFormat("[{0}] bit", EscapeIdentifier(fieldNames[i]));
                        break;
                    default:
                        // Unknown types stop table creation; the native TAB mapping returns
                        // Unknown for unlisted field types, so such a table cannot be imported.
                        throw new NotSupportedException("Field type in Tab file is not supported");
                }
            }
            sb.AppendFormat(")");

            using (SqlCeCommand command = connection.CreateCommand())
            {
                command.CommandText = sb.ToString();
                int count = command.ExecuteNonQuery();
                // CREATE TABLE usually reports -1 rows, which counts as success here.
                if (count != 0)
                    return true;
            }
            return false;
        }

        #endregion

        #region Data

        private bool CopyMapInfoTableToDatabase(IntPtr mapInfoTable, SqlCeConnection connection, 
            string tableName, string[] fieldNames, FieldTypeMapping[] fieldTypes, int rowCount, IProgressCallback progress)
        {
            int recordIndex = 0;
            int recordLast = -1;
            int records = 0;
            SqlCeCommand command;
            SqlCeResultSet resultset;
            SqlCeUpdatableRecord record;
            int field;
            int fieldCount = fieldTypes.Length;
            IntPtr dataRecord = System.IntPtr.Zero;
            string stValue;
            double _xObjectV = 0.0, _yObjectV = 0.0;
            int updateStep = rowCount / 100;
            if (updateStep < 1) updateStep = 1;

            using (command = new SqlCeCommand(tableName, connection))
            {
                command.CommandType = CommandType.TableDirect;
                resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable); ;
            }
            try
            {
                recordIndex = MiTab.mitab_mfal_c_next_feature_id(mapInfoTable, -1);
                // recordIndex > recordLast guards against a feature iterator that does not
                // advance, but recordLast stays at -1, so in practice the loop ends only when the
                // next feature id is negative.
                while (recordIndex >= 0 && recordIndex > recordLast)
                {
                    dataRecord = MiTab.mitab_mfal_c_read_feature(mapInfoTable, recordIndex);
                    if (!MiTab.mitab_mfal_c_get_deleted(dataRecord))
                    {
                        record = resultset.CreateRecord();
                        for (field = 0; field < fieldCount; field++)
                        {
                            switch (fieldTypes[field])
                            {
                                case FieldTypeMapping.String:
                                    // Destination ordinals are shifted by one because ordinal 0 of
                                    // every created table is the KEY_FIELD identity column added
                                    // by CreateTable.
                                    record.SetString(field + 1,
                                    MiTab.mitab_mfal_c_get_field_as_string(dataRecord, field));
                                    break;
                                case FieldTypeMapping.DateTime:
                                    stValue = MiTab.mitab_mfal_c_get_field_as_string(dataRecord, field);
                                    // Empty date strings leave the column unset, so it remains
                                    // null in the destination row.
                                    if (stValue.Length > 0)
                                        record.SetDateTime(field + 1, MIConnection.ToDateTime(stValue));
                                    break;
                                case FieldTypeMapping.FloatingPoint:
                                    record.SetDouble(field + 1,
                                    MiTab.mitab_mfal_c_get_field_as_double(dataRecord, field));
                                    break;
                                case FieldTypeMapping.Integer:
                                    // The double value is truncated toward zero when cast to int,
                                    // so 3.9 is stored as 3.
                                    record.SetInt32(field + 1,
                                    (int)MiTab.mitab_mfal_c_get_field_as_double(dataRecord, field));
                                    break;
                                case FieldTypeMapping.Logical:
                                    // A zero value is stored as false and any other value as true.
                                    record.SetBoolean(field + 1, MiTab.mitab_mfal_c_get_field_as_double(dataRecord, field) == 0 ? false : true);
                                    break;
                                case FieldTypeMapping.ObjectX:
                                    // A multi-coordinate feature has no single vertex that
                                    // represents it, so its centroid is asked of the MapInfo
                                    // connection using the record position; if that fails, the
                                    // first vertex of part 1 is used instead.
                                    if (MiTab.mitab_mfal_c_get_type(dataRecord) == MiTab.FeatureType.TABFC_MultiPoint)
                                    {
                                        /// Use the centroid of a multi coordinate feature
                                        if (GetCenterObjectLocation(MIConnection.Instance, true, true, true, tableName, records, ref _xObjectV, ref _yObjectV))
                                        {
                                            record.SetDouble(field + 1, _xObjectV);
                                        }
                                        else
                                        {
                                            /// Revert to first Vertex X
                                            record.SetDouble(field + 1, MiTab.mitab_mfal_c_get_vertex_x(dataRecord, 1, 0));
                                        }
                                    }
                                    else
                                    {
                                        // For single-part geometry the first vertex of part 0 is
                                        // stored as the object location.
                                        record.SetDouble(field + 1, MiTab.mitab_mfal_c_get_vertex_x(dataRecord, 0, 0));
                                    }
                                    break;
                                case FieldTypeMapping.ObjectY:
                                    /// Do a check on the original object - y has the same logic as x
                                    if (MiTab.mitab_mfal_c_get_type(dataRecord) == MiTab.FeatureType.TABFC_MultiPoint)
                                    {
                                        // The centroid is evaluated a second time for Y because
                                        // the X and Y cases are handled independently per field.
                                        if (GetCenterObjectLocation(MIConnection.Instance, true, true, true, tableName, records, ref _xObjectV, ref _yObjectV))
                                        {
                                            record.SetDouble(field + 1, _yObjectV);
                                        }
                                        else
                                        {
                                            record.SetDouble(field + 1, MiTab.mitab_mfal_c_get_vertex_y(dataRecord, 1, 0));
                                        }
                                    }
                                    else
                                    {
                                        record.SetDouble(field + 1, MiTab.mitab_mfal_c_get_vertex_y(dataRecord, 0, 0));
                                    }
                                    break;
                            }
                        }
                        resultset.Insert(record);
                    }
                    // Every feature read from the native table is destroyed here, deleted or not,
                    // so each read is matched by exactly one destroy per loop pass.
                    MiTab.mitab_mfal_c_destroy_feature(dataRecord);
                    // Progress is reported every updateStep records; with rowCount 250, updateStep
                    // is 2, so StepTo fires at records 0, 2, 4 and so on. A rowCount under 100
                    // gives a step of 1.
                    if ((progress != null) && ((records % updateStep) == 0))
                        progress.StepTo(records);
                    // records counts every feature visited, including deleted ones, so it is the
                    // position passed to GetCenterObjectLocation and the progress value, not the
                    // count of rows inserted.
                    ++records;
                    recordIndex = MiTab.mitab_mfal_c_next_feature_id(mapInfoTable, recordIndex);
                }
                // The result set is disposed before the index is created, so CREATE INDEX runs
                // against a table with no open updatable cursor on it.
                resultset.Dispose();
                /// Create a unique index on the key field
                using (SqlCeCommand command1 = connection.CreateCommand())
                {
                    // The unique index on KEY_FIELD is created only after all rows are inserted,
                    // so inserts are not slowed by index maintenance.
                    command1.CommandText = string.Format("CREATE UNIQUE INDEX MainKey ON [{0}] ({1})",
                        EscapeIdentifier(tableName), KEY_FIELD);
                    command1.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Any failure while copying leaves the rows inserted so far in the table; only the
                // message is kept in LastError.
                _lastError = ex.Message;
                return false;
            }
            // Close follows Dispose on the same result set on the success path.
            resultset.Close();
            return true;
        }

        /// <summary>
        /// Loads the current object of the table into a MapInfo variable and evaluates its centroid
        /// as fixed-point text with ten decimals, then parses it back to doubles. Returns false on
        /// any failure, leaving x and y unchanged.
        /// </summary>
        private bool GetCenterObjectLocation(MIConnection mapInfo, bool moveRecord, bool setCoordSys, bool dimVariable,
            string table, int record, ref double x, ref double y)
        {
            // Load the object into a variable (_CombinedObjName) and let the
            // application work out its centroid, returning each coordinate
            // in a textual format.
            try
            {
                string xyLabel = "_CombinedObjName";

                // Only when moveRecord is true is the table cursor moved; callers that already
                // positioned the cursor pass false.
                if (moveRecord)
                    mapInfo.SetTableCurrentRec(table, record);

                if (mapInfo.LoadObject(xyLabel, table, setCoordSys, dimVariable))
                {
                    string s = String.Format(@"Format$(CentroidX({0}), ""0.0000000000"")", xyLabel);
                    x = Convert.ToDouble(mapInfo.EvalRaw(s));
                    s = String.Format(@"Format$(CentroidY({0}), ""0.0000000000"")", xyLabel);
                    y = Convert.ToDouble(mapInfo.EvalRaw(s));
                    // Both coordinates are set only when the object loads; a failed load returns
                    // false without touching x or y.
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private bool CopyMapInfoTableToDatabase(IDataReader dataReader, SqlCeConnection connection,
            string tableName, string[] fieldNames, FieldTypeMapping[] fieldTypes, int rowCount, IProgressCallback progress)
        {
            /// Move to first record
            SqlCeResultSet resultset;
            SqlCeUpdatableRecord record;
            int records = 0;
            int field;
            int fieldCount = fieldTypes.Length;
            string stValue;
            int updateStep = rowCount / 100;
            if (updateStep < 1) updateStep = 1;

            using (SqlCeCommand command = new SqlCeCommand(tableName, connection))
            {
                command.CommandType = CommandType.TableDirect;
                resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
            }
            {
                /// Transfer each column in turn
                object[] values = new object[fieldCount];
                try
                {
                    // Rows are read in reader order; dataReader.GetValues fills the values array
                    // by position, which must line up with fieldTypes.
                    while (dataReader.Read())
                    {
                        record = resultset.CreateRecord();
                        dataReader.GetValues(values);
                        for (field = 0; field < fieldCount; field++)
                        {
                            switch (fieldTypes[field])
                            {
                                case FieldTypeMapping.String:
                                    // ToString on a DBNull value gives an empty string, so null
                                    // text columns are stored as empty strings rather than null.
                                    record.SetString(field + 1,
                                    values[field].ToString());
                                    break;
                                case FieldTypeMapping.DateTime:
                                    stValue = values[field].ToString();
                                    // An empty textual form, such as from DBNull, leaves the date
                                    // column unset and therefore null.
                                    if (stValue.Length > 0)
                                    {
                                        record.SetDateTime(field + 1, Convert.ToDateTime(values[field]));
                                    }
                                    break;
                                case FieldTypeMapping.FloatingPoint:
                                // ObjectX and ObjectY are treated as plain doubles when the source
                                // is a generic reader.
                                case FieldTypeMapping.ObjectX:
                                case FieldTypeMapping.ObjectY:
                                    // A DBNull value leaves the column unset and therefore null,
                                    // as for dates; so for integers and logicals below.
                                    if (!(values[field] is DBNull))
                                        record.SetDouble(field + 1,
                                            Convert.ToDouble(values[field]));
                                    break;
                                case FieldTypeMapping.Integer:
                                    if (!(values[field] is DBNull))
                                        record.SetInt32(field + 1,
                                            Convert.ToInt32(values[field]));
                                    break;
                                case FieldTypeMapping.Logical:
                                    if (!(values[field] is DBNull))
                                        record.SetBoolean(field + 1,
                                            Convert.ToBoolean(values[field]));
                                    break;
                            }
                        }
                        resultset.Insert(record);
                        // Progress is reported every updateStep rows, where updateStep is at least
                        // 1.
                        if ((progress != null) && ((records % updateStep) == 0)) progress.StepTo(records);
                        ++records;
                    }
                    // The result set is disposed before the unique index on KEY_FIELD is created.
                    resultset.Dispose();
                    /// Create a unique index on the key field
                    using (SqlCeCommand command1 = connection.CreateCommand())
                    {
                        command1.CommandText = string.Format("CREATE UNIQUE INDEX MainKey ON [{0}] ({1})",
                            EscapeIdentifier(tableName), KEY_FIELD);
                        command1.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    _lastError = ex.Message;
                    return false;
                }
            }

            resultset.Close();
            return true;
        }

        private bool CopyMapInfoTableToDatabase(MIConnection mapInfo, SqlCeConnection connection,
            string tableName, string[] fieldNames, FieldTypeMapping[] fieldTypes, int rowCount, IProgressCallback progress)
        {
            int record;
            SqlCeResultSet resultset;
            SqlCeUpdatableRecord resultRecord;
            int records = 0;
            int field;
            int fieldCount = fieldTypes.Length;
            bool setCoordSys = true;
            bool located;
            double _xObjectV = 0.0, _yObjectV = 0.0;
            string stValue;
            int updateStep = rowCount / 100;
            if (updateStep < 1) updateStep = 1;

            using (SqlCeCommand command = new SqlCeCommand(tableName, connection))
            {
                command.CommandType = CommandType.TableDirect;
                resultset = command.ExecuteResultSet(ResultSetOptions.Scrollable | ResultSetOptions.Updatable);
            }
            try
            {
                // Rows are addressed by position 0 to rowCount-1 via SetTableCurrentRec, so the
                // copy relies on rowCount from GetTableRowCount matching the addressable rows.
                for (record = 0; record < rowCount; ++record)
                {
                    mapInfo.SetTableCurrentRec(tableName, record);
                    resultRecord = resultset.CreateRecord();
                    for (field = 0; field < fieldCount; field++)
                    {
                        switch (fieldTypes[field])
                        {
                            case FieldTypeMapping.String:
                                resultRecord.SetString(field + 1,
                                    mapInfo.GetTableFieldValue(tableName, field));
                                break;
                            case FieldTypeMapping.DateTime:
                                stValue = mapInfo.GetTableFieldValue(tableName, field);
                                if (stValue.Length > 0)
                                    resultRecord.SetDateTime(field + 1,
                                        MIConnection.ToDateTime(stValue));
                                break;
                            case FieldTypeMapping.FloatingPoint:
                                resultRecord.SetDouble(field + 1,
                                    Convert.ToDouble(mapInfo.GetTableFieldValue(tableName, field)));
                                break;
                            case FieldTypeMapping.Integer:
                                resultRecord.SetInt32(field + 1,
                                    Convert.ToInt32(mapInfo.GetTableFieldValue(tableName, field)));
                                break;
                            case FieldTypeMapping.Logical:
                                // MapInfo reports logical values as text; only the exact string
                                // "T" maps to true, any other value to false.
                                resultRecord.SetBoolean(field + 1,
                                    mapInfo.GetTableFieldValue(tableName, field) == "T" ? true : false);
                                break;
                            case FieldTypeMapping.ObjectX:
                                // The centroid is taken for the current record; setCoordSys is
                                // true only on the first object field, so the coordinate system is
                                // set once for the whole copy. A record whose object does not load
                                // leaves both columns unset and therefore null.
                                located = GetCenterObjectLocation(mapInfo, false, setCoordSys, setCoordSys, tableName, records, ref _xObjectV, ref _yObjectV);
                                if (located)
                                    resultRecord.SetDouble(field + 1, _xObjectV);
                                /// top of next type: if its objecty, do something special (use same record of course)...
                                if (fieldTypes[field + 1] == FieldTypeMapping.ObjectY)
                                {
                                    field++;
                                    if (located)
                                        resultRecord.SetDouble(field + 1, _yObjectV);
                                }
                                // After the first object field, later rows skip setting the
                                // coordinate system again.
                                setCoordSys = false;
                                break;
                            case FieldTypeMapping.ObjectY:
                                /// Do a check on the original object - y has the same logic as x
                                if (GetCenterObjectLocation(mapInfo, false, setCoordSys, setCoordSys, tableName, records, ref _xObjectV, ref _yObjectV))
                                    resultRecord.SetDouble(field + 1, _yObjectV);
                                setCoordSys = false;
                                break;
                        }
                    }
                    resultset.Insert(resultRecord);
                    if ((progress != null) && ((records % updateStep) == 0)) progress.StepTo(records);
                    ++records;
                }
                resultset.Dispose();
                /// Create a unique index on the key field
                using (SqlCeCommand command1 = connection.CreateCommand())
                {
                    command1.CommandText = string.Format("CREATE UNIQUE INDEX MainKey ON [{0}] ({1})",
                        EscapeIdentifier(tableName), KEY_FIELD);
                    command1.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return false;
            }

            resultset.Close();
            return true;
        }

        /// <summary>
        /// Creates and fills the field names, types and sizes of a native MapInfo table and returns the field count.
        /// </summary>
        private int GetTableFieldInfo(IntPtr mapInfoTable, out string[] fieldNames, out FieldTypeMapping[] fieldTypes, out int[] fieldSizes)
        {
            int fieldCount = MiTab.mitab_mfal_c_get_field_count(mapInfoTable);
            fieldTypes = new FieldTypeMapping[fieldCount];
            fieldNames = new string[fieldCount];
            fieldSizes = new int[fieldCount];

            for (int i = 0; i < fieldCount; i++)
            {
                fieldTypes[i] = MiTabFieldTypeToFieldTypeMapping(MiTab.mitab_mfal_c_get_field_type(mapInfoTable, i));
                fieldNames[i] = MiTab.mitab_mfal_c_get_field_name(mapInfoTable, i);
                fieldSizes[i] = MiTab.mitab_mfal_c_get_field_width(mapInfoTable, i);
            }
            return fieldCount;
        }


        #endregion

        #endregion

        #region Utilities

        /// <summary>
        /// Gets the numeric values of a column, skipping values that cannot be read as numbers.
        /// The values are sorted if ordered is specified.
        /// </summary>
        public static double[] GetColumnValuesNonNull(SqlCeResultSet resultset, string field, 
            int expectedRowCount, bool ordered)
        {
            return GetColumnValuesNonNull(resultset, resultset.GetOrdinal(field), expectedRowCount, ordered);
        }

        /// <summary>
        /// Gets the numeric values of a column, skipping values that cannot be read as numbers.
        /// The values are sorted if ordered is specified.
        /// </summary>
        public static double[] GetColumnValuesNonNull(SqlCeResultSet resultset, int column, int expectedRowCount, bool ordered)
        {
            // A negative ordinal, as GetOrdinal gives for a missing name, returns null.
            if (column < 0)
                return null;
            /// Move to the first record 
            if (!resultset.ReadFirst())
            {
                return null;
            }
            List<double> values;
            // expectedRowCount only sizes the list's initial capacity; values are collected until
            // the result set ends.
            if (expectedRowCount > 0)
                values = new List<double>(expectedRowCount);
            else
                values = new List<double>();
            double tempValue;
            Type columnType = resultset.GetFieldType(column);
            /// Loop around and pull out all the values in the value column
            switch (columnType.Name)
            {
                case "Int32":
                    do
                    {
                        try
                        {
                            // Reading a null throws and the catch skips it, so nulls are excluded
                            // from the values and counted as invalid.
                            values.Add((double)resultset.GetInt32(column));
                        }
                        catch { }
                    }
                    while (resultset.Read());
                    break;
                case "Int16":
                    do
                    {
                        try
                        {
                            values.Add((double)resultset.GetInt16(column));
                        }
                        catch { }
                    }
                    while (resultset.Read());
                    break;
                case "Double":
                    do
                    {
                        try
                        {
                            values.Add(resultset.GetDouble(column));
                        }
                        catch { }
                    }
                    while (resultset.Read());
                    break;
                case "Single":
                    do
                    {
                        try
                        {
                            values.Add((double)resultset.GetFloat(column));
                        }
                        catch 
                        { 
                        }
                    }
                    while (resultset.Read());
                    break;
                case "String":
                    do
                    {
                        try
                        {
                            // Text values are kept only if they parse as a number under the
                            // current culture.
                            if (double.TryParse(resultset.GetString(column), out tempValue))
                                values.Add(tempValue);
                        }
                        catch
                        {
                        }
                    }
                    while (resultset.Read());
                    break;
                default:
                    do
                    {
                        try
                        {
                            if (double.TryParse(resultset.GetValue(column).ToString(), out tempValue))
                                values.Add(tempValue);
                        }
                        catch
                        {
                        }
                    }
                    while (resultset.Read());
                    break;
            }
            // Sorting ascending is what lets callers take min and max from the ends of the array.
            if (ordered)
                values.Sort();
            return values.ToArray();
        }

        /// <summary>
        /// Gets the distinct values of a column as text, sorted if ordered is specified.
        /// </summary>
        public static string[] GetColumnGrouping(SqlCeResultSet resultset, int column, bool ordered)
        {
            // Counts are collected per distinct text value, but only the keys are returned; nulls
            // appear as an empty string.
            Hashtable groups = new Hashtable();
            
            /// Check the exception case that the column is not found
            if (column < 0)
                return null;


            
            /// Move to the first record 
            if (!resultset.ReadFirst())
            {
                return null;
            }
            string stValue;
            do
            {
                // Values are compared by their text form, so dates and booleans are grouped and
                // sorted as strings.
                stValue = resultset.GetValue(column).ToString();
                if (groups.Contains(stValue))
                    groups[stValue] = (int)groups[stValue] + 1;
                else
                    groups.Add(stValue, 1);
            }
            while (resultset.Read());
            string[] classes = new string[groups.Keys.Count];
            groups.Keys.CopyTo(classes, 0);
            if (ordered)
                Array.Sort(classes);
            return classes.ToArray();
        }

        /// <summary>
        /// Resolves a type name with Type.GetType first; if that fails, retries using only the part
        /// before the first comma in every loaded assembly. Returns null when nothing matches.
        /// </summary>
        public static Type TypeFinder(string typeString)
        {
            Type type;

            /// Find the type of the item
            type = Type.GetType(typeString);
            if (type == null)
            {
                // Only the part before the first comma is kept, which drops assembly details;
                // generic type names containing commas are cut short.
                string[] assemblyStrippedString = typeString.Split(',');
                /// Cycle through all current assemblies until one contains the class we need
                foreach (System.Reflection.Assembly test in System.AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = test.GetType(assemblyStrippedString[0]);
                    if (type != null)
                        break;
                }
            }
            return type;
        }

        #endregion

        #endregion
    }
}
