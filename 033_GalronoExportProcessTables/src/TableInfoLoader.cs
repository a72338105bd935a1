/*
 * Builds export descriptions (TableInfo objects) for MapInfo tables, using the connection held in
 * a field set by the constructor. One Load overload reads the open drillhole project's downhole,
 * collar and survey tables. It turns the 1-based field positions stored in each table's metadata
 * into 0-based indexes and tags the matching fields with fixed aliases. When the project has no
 * survey table, it builds a survey layout from the collar fields instead. The other overload
 * describes each table shown in a given window as either a raster or a vector entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galrono.Export.ProcessTables
{
    /// <summary>
    /// A single class to create Tables info for export to CSV or TAB.
    /// Keys used to access table metadata.
    /// Aliases used internally to label fields.
    /// </summary>
    public class TableInfoLoader
    {
        #region Members

        #region Keys for Drillhole metadata

        /// <summary>
        /// Each key names a metadata entry whose value is the 1-based position of a field in the
        /// collar table; Load subtracts 1 so the position matches the 0-based field loop index.
        /// </summary>
        private const string COLLAR_HOLE_ID_KEY = @"\Discover\xsects\collar\CH";
        private const string COLLAR_EASTING_KEY = @"\Discover\xsects\collar\CE";
        private const string COLLAR_NORTHING_KEY = @"\Discover\xsects\collar\CN";
        private const string COLLAR_Z_KEY = @"\Discover\xsects\collar\CR";
        private const string COLLAR_AZIMUTH_KEY = @"\Discover\xsects\collar\CA";
        private const string COLLAR_DIP_KEY = @"\Discover\xsects\collar\CD";

        /// <summary>
        /// Each downhole table's own metadata is read with these keys, so every downhole table can
        /// place its hole id, from and to fields at different positions.
        /// </summary>
        private const string DOWNHOLE_HOLE_ID_KEY = @"\Discover\xsects\dhdata\DH";
        private const string DOWNHOLE_FROM_KEY = @"\Discover\xsects\dhdata\DFrom";
        private const string DOWNHOLE_TO_KEY = @"\Discover\xsects\dhdata\DTo";

        /// <summary>
        /// These keys are read only when the project has a survey table; otherwise the survey
        /// layout is built from collar fields.
        /// </summary>
        private const string SURVEY_HOLE_ID_KEY = @"\Discover\xsects\dhsurvey\DSH";
        private const string SURVEY_TO_KEY = @"\Discover\xsects\dhsurvey\DSTo";
        private const string SURVEY_AZIMUTH_KEY = @"\Discover\xsects\dhsurvey\DA";
        private const string SURVEY_DIP_KEY = @"\Discover\xsects\dhsurvey\DD";

        #endregion

        #region Meta keys for all tables

        //meta key "\Discover\Schema" not reliable for this purpose.
        private const string ALIAS_BHID = "Bhid";
        /// <summary>
        /// A field gets one of these aliases only when its index matches a metadata position. Every
        /// other field is added with no alias.
        /// </summary>
        private const string ALIAS_TO = "To";
        private const string ALIAS_FROM = "From";
        private const string ALIAS_XCOLLAR = "XCollar";
        private const string ALIAS_YCOLLAR = "YCollar";
        private const string ALIAS_ZCOLLAR = "ZCollar";
        private const string ALIAS_DIP = "Dip";
        private const string ALIAS_AZIMUTH = "Azimuth";
        private const string ALIAS_AT = "At";
        private const string ALIAS_BRG = "Brg";

        #endregion

        #region Non Metadata constants

        /// <summary>
        /// Name given to the depth field that is created when no survey table exists; that field
        /// gets the alias At.
        /// </summary>
        private const string SURVEY_DEPTH = "Depth";

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// The connection is stored without a null check, and both Load overloads use it.
        /// </summary>
        public TableInfoLoader(MIConnection mapInfo)
        {
            _mapInfo = mapInfo;
        }

        #endregion

        #region Public Methods

        /// <summary>Loads drillholes info using common properties from downhole, survey and collar tables.
        /// Properties used are: TableName, Type, Required and FieldsInfo.</summary>
        public List<TableInfo> Load(string drillholeProject)
        {
            var tableInfos = new List<TableInfo>();

            // Returning null instead of an empty list tells the caller that no drillhole tables
            // could be read, as opposed to a project that simply has none.
            if (!_mapInfo.GetDrillholeModuleRunning())
                return null;

            var project = _mapInfo.GetDrillholeProject();
            // String.Compare with two arguments is case-sensitive and culture-aware, so an open
            // project "Proj1" against a requested "proj1" also returns null.
            if (string.IsNullOrEmpty(project) || String.Compare(project, drillholeProject) != 0)
                return null;

            try
            {
                # region Downholes

                var downholeTables = _mapInfo.GetDrillholeDownholeTableArray();

                foreach (var tableName in downholeTables)
                {
                    var downholeTableInfo = new TableInfoDrillhole();
                    downholeTableInfo.Type = TableInfoDrillhole.TableType.Downhole;
                    downholeTableInfo.PathFileTAB = _mapInfo.GetTablePath(tableName);
                    downholeTableInfo.TableName = tableName;
                    downholeTableInfo.Required = false;
                    // Three matches the number of aliases this branch can assign: Bhid, From and
                    // To.
                    downholeTableInfo.ReservedSlots = 3;

                    //---------------------------------------------

                    string[] downholeFieldNames;
                    ColumnType[] downholeColTypes;
                    string[] downholeDecodeStrings;

                    // The three out arrays are parallel and are indexed together by the field loop
                    // below.
                    _mapInfo.GetTableFields(tableName, out downholeFieldNames, out downholeColTypes, out downholeDecodeStrings);

                    // For example, a DH value of "1" gives index 0, so the first field gets the
                    // Bhid alias. Convert.ToInt32 turns a null string into 0, which gives -1 and
                    // matches no field.
                    var indexBhid = Convert.ToInt32(_mapInfo.GetTableMetadata(tableName, DOWNHOLE_HOLE_ID_KEY)) - 1;
                    var indexFrom = Convert.ToInt32(_mapInfo.GetTableMetadata(tableName, DOWNHOLE_FROM_KEY)) - 1;
                    var indexTo = Convert.ToInt32(_mapInfo.GetTableMetadata(tableName, DOWNHOLE_TO_KEY)) - 1;

                    for (int i = 0; i < downholeFieldNames.Length; i++)
                    {
                        var fieldInfo = new FieldInfo();
                        fieldInfo.Name = downholeFieldNames[i];
                        fieldInfo.SetDisplayType(downholeColTypes[i], downholeDecodeStrings[i], false);

                        var alias = true;
                        // The else-if chain means that when two metadata keys give the same
                        // position, only the first alias in the chain is applied to that field.
                        if (i == indexBhid)
                        {
                            fieldInfo.Alias = ALIAS_BHID;
                        }
                        else if (i == indexFrom)
                        {
                            fieldInfo.Alias = ALIAS_FROM;
                        }
                        else if (i == indexTo)
                        {
                            fieldInfo.Alias = ALIAS_TO;
                        }
                        else
                        {
                            alias = false;
                        }

                        // The flag tells AddFieldInfo whether this field carries one of the
                        // reserved aliases.
                        downholeTableInfo.FieldsInfo.AddFieldInfo(fieldInfo, alias);
                    }

                    tableInfos.Add(downholeTableInfo);
                }
# endregion

                #region Collar

                var collarTableName = _mapInfo.GetDrillholeCollarTable();

                // The collar hole id index is kept because the synthesized survey table copies
                // that field's name and type.
                var indexOfBHIDField =
                    Convert.ToInt32(_mapInfo.GetTableMetadata(collarTableName, COLLAR_HOLE_ID_KEY)) - 1;
                _mapInfo.GetTableFieldName(collarTableName, indexOfBHIDField);

                var indexOfXCollarField =
                    Convert.ToInt32(_mapInfo.GetTableMetadata(collarTableName, COLLAR_EASTING_KEY)) - 1;
                var indexOfYCollarField =
                    Convert.ToInt32(_mapInfo.GetTableMetadata(collarTableName, COLLAR_NORTHING_KEY)) - 1;
                var indexOfZCollarField = Convert.ToInt32(_mapInfo.GetTableMetadata(collarTableName, COLLAR_Z_KEY)) - 1;
                // Azimuth and dip positions stay as raw strings so an absent entry can be detected
                // before conversion; the other collar keys are converted at once.
                var indexOfAzimuthField = _mapInfo.GetTableMetadata(collarTableName, COLLAR_AZIMUTH_KEY);
                var indexOfDipField = _mapInfo.GetTableMetadata(collarTableName, COLLAR_DIP_KEY);

                //Collar file may not have azi or dip fields
                var indexOfAzimuthField1 = -1;
                var indexOfDipField1 = -1;

                // Both entries must be present. If only one exists, both indexes stay -1, the
                // synthesized survey gets no azimuth or dip field, and an existing survey is
                // marked SurveyTableOnly.
                if (!String.IsNullOrEmpty(indexOfAzimuthField) && !String.IsNullOrEmpty(indexOfDipField))
                {
                    indexOfAzimuthField1 = Convert.ToInt32(indexOfAzimuthField) - 1;
                    indexOfDipField1 = Convert.ToInt32(indexOfDipField) - 1;
                }

                var tableInfoDrillhole = new TableInfoDrillhole();
                tableInfoDrillhole.TableName = collarTableName;
                tableInfoDrillhole.Type = TableInfoDrillhole.TableType.Collar;
                tableInfoDrillhole.Required = true;
                // Four matches the collar aliases Bhid, XCollar, YCollar and ZCollar.
                tableInfoDrillhole.ReservedSlots = 4;

                //---------------------------------------------

                var sProjNiceTAB = "";
                // The nice projection text comes back through the out parameter, alongside the
                // returned coordinate system string.
                string sCoordSys = _mapInfo.GetTableCoordSys(collarTableName, out sProjNiceTAB);

                tableInfoDrillhole.CoordSysTAB = sCoordSys;
                tableInfoDrillhole.ProjNiceTAB = sProjNiceTAB;
                tableInfoDrillhole.PathFileTAB = _mapInfo.GetTablePath(collarTableName);

                //---------------------------------------------

                string[] fieldNames;
                ColumnType[] colTypes;
                string[] decodeStrings;

                _mapInfo.GetTableFields(collarTableName, out fieldNames, out colTypes, out decodeStrings);

                // Collar azimuth and dip fields are added here without aliases; their indexes are
                // used only when building the survey layout.
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    var fieldInfo = new FieldInfo();
                    fieldInfo.Name = fieldNames[i];
                    fieldInfo.SetDisplayType(colTypes[i], decodeStrings[i], false);

                    var alias = true;
                    if (i == indexOfBHIDField)
                    {
                        fieldInfo.Alias = ALIAS_BHID;
                    }
                    else if (i == indexOfXCollarField)
                    {
                        fieldInfo.Alias = ALIAS_XCOLLAR;
                    }
                    else if (i == indexOfYCollarField)
                    {
                        fieldInfo.Alias = ALIAS_YCOLLAR;
                    }
                    else if (i == indexOfZCollarField)
                    {
                        fieldInfo.Alias = ALIAS_ZCOLLAR;
                    }
                    else
                    {
                        alias = false;
                    }

                    tableInfoDrillhole.FieldsInfo.AddFieldInfo(fieldInfo, alias);
                }
                tableInfos.Add(tableInfoDrillhole);
                #endregion

                #region Survey

                var surveyTable = _mapInfo.GetDrillholeSurveyTable();

                // Type and Required are set before the branch so both the synthesized and the
                // existing survey entries share them.
                var tableInfoDrillhole2 = new TableInfoDrillhole();
                tableInfoDrillhole2.Type = TableInfoDrillhole.TableType.Survey;
                tableInfoDrillhole2.Required = true;

                //Collar and Survey info both required, But if Survey empty/missing then 
                //create survey table that looks same as that in exisitng drillhole project.
                if (string.IsNullOrEmpty(surveyTable))
                {
                    #region No Survey Table

                    // The survey layout is built from collar fields, so this branch reads
                    // FieldsInfo at the collar azimuth and dip indexes. Those are -1 when the
                    // collar metadata lacks either key, and the azimuth and dip fields are then left out.
                    tableInfoDrillhole2.SourceTo = TableInfoDrillhole.Source.CollarToNewSurveyTable;
                    // The path is empty because this survey table exists only as a layout and has
                    // no file yet.
                    tableInfoDrillhole2.PathFileTAB = "";
                    tableInfoDrillhole2.TableName = "Survey";
                    tableInfoDrillhole2.ReservedSlots = 4;

                    var bhidField1 = new FieldInfo();
                    bhidField1.Alias = ALIAS_BHID; //"BHID" - must be this name
                    // Position indexOfBHIDField in FieldsInfo is read as collar column
                    // indexOfBHIDField, because the collar loop added fields one per column in
                    // order.
                    bhidField1.Name = tableInfoDrillhole.FieldsInfo[indexOfBHIDField].Name; //key field name

                    //--------------- key field type / width from collar ---------
                    bhidField1.SetDisplayType
                        (tableInfoDrillhole.FieldsInfo[indexOfBHIDField].ColType, tableInfoDrillhole.FieldsInfo[indexOfBHIDField].Width);
                    //----------------------------------------------------------------------

                    tableInfoDrillhole2.FieldsInfo.AddFieldInfo(bhidField1, true);

                    var depthField1 = new FieldInfo();
                    depthField1.Name = SURVEY_DEPTH; //"Depth" - must be this name
                    depthField1.Alias = ALIAS_AT; //"At"
                    // Float is set directly because no collar column supplies the depth field.
                    depthField1.SetDisplayType(ColumnType.Float); //numeric
                    tableInfoDrillhole2.FieldsInfo.AddFieldInfo(depthField1, true);

                    // Both checks are needed since the two indexes are only set together at the
                    // collar metadata step; with either at -1, the layout is just Bhid and Depth.
                    if (indexOfAzimuthField1 >= 0 && indexOfDipField1 >= 0)
                    {
                        var azimuthField1 = new FieldInfo();
                        azimuthField1.Alias = ALIAS_BRG; //"Brg" - must be this name
                        azimuthField1.Name = tableInfoDrillhole.FieldsInfo[indexOfAzimuthField1].Name;
                        azimuthField1.SetDisplayType
                            (tableInfoDrillhole.FieldsInfo[indexOfAzimuthField1].ColType, tableInfoDrillhole.FieldsInfo[indexOfAzimuthField1].Width);
                        tableInfoDrillhole2.FieldsInfo.AddFieldInfo(azimuthField1, true);

                        var dipField1 = new FieldInfo();
                        dipField1.Alias = ALIAS_DIP; //required name "Dip"
                        dipField1.Name = tableInfoDrillhole.FieldsInfo[indexOfDipField1].Name;
                        dipField1.SetDisplayType
                            (tableInfoDrillhole.FieldsInfo[indexOfDipField1].ColType, tableInfoDrillhole.FieldsInfo[indexOfDipField1].Width);
                        tableInfoDrillhole2.FieldsInfo.AddFieldInfo(dipField1, true);
                    }

                    tableInfos.Add(tableInfoDrillhole2);

                    #endregion
                }
                else
                {
                    #region Survey Table Exists

                    // The table name and path come from the survey table itself, unlike the
                    // synthesized case.
                    tableInfoDrillhole2.PathFileTAB = _mapInfo.GetTablePath(surveyTable);
                    tableInfoDrillhole2.TableName = surveyTable;

                    // Both indexes at -1 means the collar metadata lacked azimuth or dip, so
                    // orientation comes only from the survey table.
                    if (indexOfAzimuthField1 == -1 && indexOfDipField1 == -1)
                    {
                        tableInfoDrillhole2.SourceTo = TableInfoDrillhole.Source.SurveyTableOnly;
                    }
                    else //some of azimuth/dip in collar, only whole survey table is missing
                    {
                        tableInfoDrillhole2.SourceTo = TableInfoDrillhole.Source.SurveyAndCollarTable;
                    }

                    // Survey positions come from the survey table's own metadata and follow the
                    // same 1-based to 0-based conversion as the collar positions.
                    var indexOfBHIDField1 =
                        Convert.ToInt32(_mapInfo.GetTableMetadata(surveyTable, SURVEY_HOLE_ID_KEY)) - 1;

                    var indexOfDepthField = Convert.ToInt32(_mapInfo.GetTableMetadata(surveyTable, SURVEY_TO_KEY)) - 1;

                    var indexOfSurveyAzimuthField =
                        Convert.ToInt32(_mapInfo.GetTableMetadata(surveyTable, SURVEY_AZIMUTH_KEY)) - 1;

                    var indexOfSurveyDipField = Convert.ToInt32(_mapInfo.GetTableMetadata(surveyTable, SURVEY_DIP_KEY)) - 1;

                    // The collar arrays are reused here; the collar entry has already copied what
                    // it needs into its FieldsInfo.
                    _mapInfo.GetTableFields(surveyTable, out fieldNames, out colTypes, out decodeStrings);

                    for (int i = 0; i < fieldNames.Length; i++)
                    {
                        var fieldInfo = new FieldInfo();
                        fieldInfo.Name = fieldNames[i];
                        fieldInfo.SetDisplayType(colTypes[i], decodeStrings[i], false);

                        var alias = true;
                        if (i == indexOfBHIDField1)
                        {
                            fieldInfo.Alias = ALIAS_BHID;
                        }
                        else if (i == indexOfDepthField)
                        {
                            fieldInfo.Alias = ALIAS_AT;
                        }
                        else if (i == indexOfSurveyAzimuthField)
                        {
                            fieldInfo.Alias = ALIAS_BRG;
                        }
                        else if (i == indexOfSurveyDipField)
                        {
                            fieldInfo.Alias = ALIAS_DIP;
                        }
                        else
                        {
                            alias = false;
                        }

                        tableInfoDrillhole2.FieldsInfo.AddFieldInfo(fieldInfo, alias);
                    }

                    tableInfos.Add(tableInfoDrillhole2);

                    #endregion
                }

                #endregion
            }
            catch (Exception)
            {
                // Any failure, such as a metadata value that cannot be parsed as an integer,
                // reaches the caller, and no partial list is returned.
                throw;
            }

            // Ordering by a boolean puts false before true. Non-downhole entries therefore come
            // first, and among those, non-survey comes before survey. The result is collar, then
            // survey, then the downhole tables in their original order, since OrderBy is stable.
            return
                tableInfos.OfType<TableInfoDrillhole>()
                .OrderBy(x => x.Type == TableInfoDrillhole.TableType.Downhole)
                .ThenBy(x => x.Type == TableInfoDrillhole.TableType.Survey)
                .ThenBy(x => x.Type == TableInfoDrillhole.TableType.Collar)
                .ToList<TableInfo>();
        }

        /// <summary>Loads info using common properties from all non forms tables. 
        /// Properties used are: TableName, Type, Required and FieldsInfo.</summary>
        public List<TableInfo> Load(int activeMapperWindowID)
        {
            var tableInfoList = new List<TableInfo>();

            var candidateTables = new List<string>();
            // Every table in the workspace is fetched, and candidates are filtered from it by
            // window membership.
            var allTables = _mapInfo.GetTableArray();

            //All workspace tables that are not wLayouts and currently assigned to the active mapper window.
            if (allTables.Length > 0)
            {
                foreach (var tableName in allTables)
                {
                    // Only tables that belong to the given mapper window are described; all others
                    // are skipped.
                    if (_mapInfo.IsTableInWindowID(tableName, activeMapperWindowID))
                        candidateTables.Add(tableName);
                }
            }

            // The count is fixed before the loop; candidateTables is not changed inside it.
            var n = candidateTables.Count;
            for (int i = 0; i < n; i++)
            {
                var tableName = candidateTables[i];
                var filePath = _mapInfo.GetTablePath(tableName);

                var projNiceTAB = "";
                string coordSys = _mapInfo.GetTableCoordSys(tableName, out projNiceTAB);
                // The table type decides between a raster entry, a vector entry, or no entry at
                // all: tables that are neither image, grid nor base are left out.
                var tt = _mapInfo.GetTableType(tableName); //mainly for selecting Y,->tableInfo Raster, etc.

                // Grid tables go to the raster branch whatever their table type, and bImage then
                // tells image rasters apart from grids.
                if (tt == TableType.Image || _mapInfo.IsGridTable(tableName))
                {
                    var bGrid = _mapInfo.IsGridTable(tableName);
                    var raster = new TableInfoRaster();

                    raster.TableName = tableName;
                    raster.bImage = !bGrid; //if bGrid=true, bImage=false; if bGrid=false, bImage=true;
                    raster.PathFileTAB = filePath;
                    raster.CoordSysTAB = coordSys;
                    raster.ProjNiceTAB = projNiceTAB;
                    // The source file is looked up from the table path, giving the underlying
                    // raster file behind the table.
                    raster.strPathFileSrc = _mapInfo.GetSourceFile(filePath); //ie., MITAB->TIFF_MOD

                    tableInfoList.Add(raster);
                }
                else if (tt == TableType.Base)
                {
                    // Base tables become vector entries with their full field list and no aliases.
                    var vector = new TableInfoVector();

                    vector.TableName = tableName;
                    vector.PathFileTAB = filePath;
                    vector.CoordSysTAB = coordSys;
                    vector.ProjNiceTAB = projNiceTAB;
                    // Vector entries start out selected for export.
                    vector.Selected = true;

                    //---------------------------------------------

                    string[] fieldNames;
                    ColumnType[] colTypes;
                    string[] decodeStrings;

                    _mapInfo.GetTableFields(tableName, out fieldNames, out colTypes, out decodeStrings);
                    // Fields are loaded in bulk from the parallel arrays, with no alias
                    // assignment, unlike the drillhole overload.
                    vector.FieldsInfo.Load(fieldNames, colTypes, decodeStrings, false);

                    //---------------------------------------------

                    tableInfoList.Add(vector);
                }
            }

            // The list is empty, not null, when the window holds no image, grid or base tables.
            return tableInfoList;
        }

        #endregion

        #region Private members

        /// <summary>
        /// Set once by the constructor and shared by both Load overloads for every table query.
        /// </summary>
        private MIConnection _mapInfo;

        #endregion
    }
}
