using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Xml;
using System.Xml.Serialization;

using Galrono;
using Galrono.Windows.Forms;

namespace LabelCreator
{
    /// <summary>
    /// Labeling engine
    /// </summary>
    public class LabelCreatorEngine
    {
        //These are the angles that the labeling engine can handle
        public enum AngleTypes
        {
            FixedAngle,
            Parallel 
        };

        //These are the ways to alter the case of words
        public enum CaseOptions
        {
            NoChange = 0,           //"ALL CAPS"
            ProperNames = 1,        //"All Caps"
            UpperCase = 2,          //"ALL CAPS"
            LowerCase = 3           //"all caps"
        };

        //These are the actions that can be taken when a label is too wide
        //for its region.
        public enum LabelBreakTypes
        {
            NoBreak = 0, 
            WordBreak = 1,
            LetterBreak = 2 
        };

        //These are the justifications of text or labels relative to the label
        //point
        public enum VerticalPositions
        {
            Above = 0,    
            Center = 1,   
            Below = 2     
        };

        //This is where along a line, a region label should go
        public enum LabelLocations
        {
            Auto = 0,           //Pick the best location on the line
            FirstPoint = 1,     //Label positioned on first line
            EndPoint = 2        //Label positioned on last point
        };

        public enum SingleLabelResult
        {
            Success = 0,
            NoObjects = 1,
            MoreThanOneObeject = 2,
            LayerNotInWindow = 3,
            UnknownError = 4
        };

        /// <summary>
        /// The temp directory is read once from the host when the engine is built.
        /// </summary>
        private string _tempDirectory;
        private string _sourceTable;
        private string _labelCreatorFormSelectedTable;
        private string _sourceField;
        private string _outputTable = "Cosmetic";
        private bool _appendToOutput;
        private int _windowID;
        private string _destinationTable;
        private string _labelFontClause = "Font(\"Arial\", 1, 12, 0)";  //A MapBasic Font() clause describing how the label should be drawn
        private bool _addTextLabelColumn;
        private string _textLabelColumn;
        private double _fixedAngle;
        private AngleTypes _angleType;
        private CaseOptions _caseHandling;
        private LabelBreakTypes _labelBreakType;
        private VerticalPositions _verticalPosition = VerticalPositions.Center;
        private LabelLocations _labelLocation;
        private bool _allowOverlaps;  //Whether the labels are allowed to overlap
        /// <summary>
        /// A line split into 10 parts for labelling could get up to 10 labels with the same text.
        /// </summary>
        private bool _allowDuplicatesForJoinedLines = true;     //By default allow duplicate labels on joined lines, that is if a line was broken up into 10 parts for labeling, there could be up to 10 lables all saying the same thing

        private bool _autoScale = true;               //Auto scale the font size based on the size of the objects
        /// <summary>
        /// Holds the distance across the window in ground units that font sizes are based on.
        /// </summary>
        private double _scale = 10000;            //The scale from which the height (font size) should be calculated.  Actually not a scale, MapInfo only provides the distance across the window in ground units
        private double _offsetX;          //Positional offset of the label in the X direction
        private double _offsetY;          //Positional offset of the label in the Y direction
        private double _offsetPerpendicular;      //Positional offset of the label perpendicular to the object
        private bool _filterLines;                    //Whether or not to exclude lines less than some length
        private double _filterUnderLength = 10000;    //Under what length to exclude lines
        private bool _filterSmallRegions;             //Whether or not to excluse regions less than some area
        private double _filterUnderArea = 500;        //Under what area to exclude regions
        private bool _filterLargeRegions;             //Whether or not to exclude regions greater than some area
        private double _filterOverArea = 5000;        //Over what area to exclude regions
        private MIConnection _mapInfo;  //Our connection to MapInfo

        public string SourceTable
        {
            get { return _sourceTable; }
            set { _sourceTable = value; }
        }

        public string LabelCreatorFormSelectedTable
        {
            get { return _labelCreatorFormSelectedTable; }
            set { _labelCreatorFormSelectedTable = value; }
        }

        public string SourceField
        {
            get { return _sourceField; }
            set { _sourceField = value; }
        }
        public string OutputTable
        {
            get { return _outputTable; }
            set { _outputTable = value; }
        }

        public bool AppendToOutput
        {
            get { return _appendToOutput; }
            set { _appendToOutput = value; }
        }

        public int WindowID
        {
            get
            {
                // A value of 0 means no window was set; the window is then looked up from the
                // table being labelled each time it is read.
                if (_windowID == 0)
                {
                    string table = _sourceTable;
                    // The selection pseudo-table has no window of its own, so the window of the
                    // table behind the selection is used.
                    if (table == _labelCreatorFormSelectedTable)
                    {
                        //it's the selection "Table", so use the actual table
                        table = _mapInfo.GetSelectionBaseTable();
                    }
                    return _mapInfo.GetTableWindowID(table);
                }
                else
                {
                    return _windowID;
                }
            }
            set { _windowID = value; }
        }

        public string DestinationTable
        {
            get { return _destinationTable; }
            set { _destinationTable = value; }
        }

        /// <summary>
        /// A MapBasic Font() clause describing how the label should be drawn
        /// </summary>
        public string LabelFontClause
        {
            get { return _labelFontClause; }
            set { _labelFontClause = value; }
        }

        public bool AddTextLabelColumn
        {
            get { return _addTextLabelColumn; }
            set { _addTextLabelColumn = value; }
        }

        public string TextLabelColumn
        {
            get { return _textLabelColumn; }
            set { _textLabelColumn = value; }
        }

        public double FixedAngle
        {
            get { return _fixedAngle; }
            set { _fixedAngle = value; }
        }

        /// <summary>
        /// What angle the labels are to created at
        /// </summary>
        public AngleTypes AngleType
        {
            get { return _angleType; }
            set { _angleType = value; }
        }

        /// <summary>
        /// The case to chang the text of labels to (upper, lower, proper)
        /// </summary>
        public CaseOptions CaseHandling
        {
            get { return _caseHandling; }
            set { _caseHandling = value; }
        }

        /// <summary>
        /// What action to take when the label is too wide for the region (none, letter, word)
        /// </summary>
        public LabelBreakTypes LabelBreakType
        {
            get { return _labelBreakType; }
            set { _labelBreakType = value; }
        }

        /// <summary>
        /// How labels should be vertically positioned (above, center, below)
        /// </summary>
        public VerticalPositions VerticalPosition
        {
            get { return _verticalPosition; }
            set { _verticalPosition = value; }
        }

        /// <summary>
        /// Where along the region the label should be placed (first point, end point)
        /// </summary>
        public LabelLocations LabelLocation
        {
            get { return _labelLocation; }
            set { _labelLocation = value; }
        }

        public bool AllowOverlaps
        {
            get { return _allowOverlaps; }
            set { _allowOverlaps = value; }
        }

        /// <summary>
        /// Whether a line broken into several parts may get a label on each part.
        /// </summary>
        public bool AllowDuplicatesForJoinedLines
        {
            get { return _allowDuplicatesForJoinedLines; }
            set { _allowDuplicatesForJoinedLines = value; }
        }

        public double OffsetX
        {
            get { return _offsetX; }
            set { _offsetX = value; }
        }

        public double OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }

        public double OffsetPerpendicular
        {
            get { return _offsetPerpendicular; }
            set { _offsetPerpendicular = value; }
        }

        public bool AutoScale
        {
            get { return _autoScale; }
            set { _autoScale = value; }
        }

        public double Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        public bool FilterLines
        {
            get { return _filterLines; }
            set { _filterLines = value; }
        }

        public double FilterUnderLength
        {
            get { return _filterUnderLength; }
            set { _filterUnderLength = value; }
        }

        public bool FilterSmallRegions
        {
            get { return _filterSmallRegions; }
            set { _filterSmallRegions = value; }
        }

        public double FilterUnderArea
        {
            get { return _filterUnderArea; }
            set { _filterUnderArea = value; }
        }

        public bool FilterLargeRegions
        {
            get { return _filterLargeRegions; }
            set { _filterLargeRegions = value; }
        }

        public double FilterOverArea
        {
            get { return _filterOverArea; }
            set { _filterOverArea = value; }
        }

        /// <summary>
        /// Left out of the XML because the connection is not a setting.
        /// </summary>
        [XmlIgnore]
        public MIConnection MapInfo
        {
            get { return _mapInfo; }
        }

        private string _lastErrorMessage = string.Empty;

        [XmlIgnore]
        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
            set { _lastErrorMessage = value; }
        }

        private string _lastWarningMessage = string.Empty;

        [XmlIgnore]
        public string LastWarningMessage
        {
            get { return _lastWarningMessage; }
            set { _lastWarningMessage = value; }
        }

        private bool _initThreadWorker = true;
        [XmlIgnore]
        public bool InitThreadWorker
        {
            get { return _initThreadWorker; }
            set { _initThreadWorker = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public LabelCreatorEngine()
            : this(MIConnection.Instance)
        {
        }

        /// <summary>
        /// Created so that a MIConnection can be passed in during debugging or other times when there isn't an instance of MIConnection created.
        /// </summary>
        /// <param name="miConnection"></param>
        public LabelCreatorEngine(MIConnection miConnection)
        {
            _mapInfo = miConnection;
            _tempDirectory = _mapInfo.GetTempDirectory();
        }

        /// <summary>
        /// Applies labelling to a single object on a selected map instance
        /// </summary>
        /// <param name="nWinID">Map Window ID</param>
        /// <param name="xLoc">X position of mouse on map</param>
        /// <param name="yLoc">Y position of mouse on map</param>
        public LabelCreatorEngine.SingleLabelResult CreateSingleLabel(int nWinID, double xLoc, double yLoc)
        {
            const string sSelectAreaName = "_selectArea";
            string sPointName;
            double dWidth;
            double dHeight;
            double dMaxX;
            double dMinX;
            double dMaxY;
            double dMinY;
            LabelCreatorEngine.SingleLabelResult eReturnVal = LabelCreatorEngine.SingleLabelResult.Success;

            // User must be on a valid Map instance
            if (!_mapInfo.IsTableInWindowID(_sourceTable, nWinID))
            {
                return LabelCreatorEngine.SingleLabelResult.LayerNotInWindow;
            }

            // The current CoordSys is saved here and restored before returning, because the steps
            // below switch it to the window's and then the table's CoordSys.
            string currCoordSys = this.MapInfo.GetCoordSys();
            sPointName = "Temp_SingleLabelBtn";
            // The click coordinates arrive in the window's CoordSys, so the point must be created
            // under it before being read back in the table's CoordSys.
            _mapInfo.SetCoordSysWindow(nWinID);
            _mapInfo.CreatePoint(sPointName, xLoc, yLoc);

            // Convert point coords to that of source table
            _mapInfo.SetCoordSysTable(_sourceTable);
            // xLoc and yLoc are overwritten with the click position in the source table's
            // coordinates, which the search circle below is built from.
            _mapInfo.GetPointObjectLocation(sPointName, out xLoc, out yLoc);

            // Calcualte width, height of circle around click
            string sTableCoordSys;
            string strTableCoordSys = _mapInfo.GetTableCoordSys(_sourceTable, out sTableCoordSys);
            bool bLatLong = _mapInfo.GetCoordSysLatLong(strTableCoordSys);
            _mapInfo.SetDistanceUnits(_mapInfo.GetCoordSysUnits(strTableCoordSys));
            // Search half-width is the mapper zoom (distance across the window) divided by 200, so
            // the circle spans about 1/100 of the window width; e.g. a 20000 m wide window gives a
            // 100 m radius.
            dWidth = _mapInfo.GetMapperZoom(nWinID)/200;
            // For lat/long tables the ground distance is turned into degrees, taking one degree as
            // 111194.87 units of the distance just set; without this the circle would be thousands
            // of degrees wide.
            if (bLatLong) dWidth /= 111194.87;
            dHeight = dWidth;
            dMinX = xLoc - dWidth;
            dMaxX = xLoc + dWidth;
            dMinY = yLoc - dHeight;
            dMaxY = yLoc + dHeight;

            // Build encompassing region for line selection
            if (_mapInfo.CreateEllipse(sSelectAreaName, dMinX, dMinY, dMaxX, dMaxY))
            {
                // Select objects that fall into the region
                string sQuery = string.Format(MIConnection.US_CULTURE, 
                    "SELECT * FROM {0} WHERE obj INTERSECTS {1}", 
                    _sourceTable, sSelectAreaName);
                string sSearchName = "_searchResults";
                if (_mapInfo.CreateTableQuery(sQuery, sSearchName))
                {
                    // How many objects did we select?
                    int nCount = _mapInfo.GetTableRowCount(sSearchName);
                    // Exactly one feature must fall inside the circle; zero or several are
                    // reported without labelling anything.
                    if (nCount == 0)
                    {
                        eReturnVal = LabelCreatorEngine.SingleLabelResult.NoObjects;
                    }
                    else if (nCount > 1)
                    {
                        eReturnVal = LabelCreatorEngine.SingleLabelResult.MoreThanOneObeject;
                    }
                    else
                    {
                        // The single hit is made the current selection so that CreateLabels, run
                        // against the selection table, labels only this feature.
                        _mapInfo.Select(string.Format("SELECT * FROM {0}", sSearchName));
                        // SourceTable, the window and AppendToOutput are changed for this one call
                        // and put back afterwards, so later whole-layer runs keep their own
                        // settings.
                        string sSourceTableOld = SourceTable;
                        int nWindowOld = _windowID;
                        SourceTable = _labelCreatorFormSelectedTable;
                        WindowID = nWinID;
                        // Appending keeps labels made by earlier clicks in the output table
                        // instead of recreating it.
                        AppendToOutput = true;
                        if (CreateLabels())
                        {
                            eReturnVal = LabelCreatorEngine.SingleLabelResult.Success;
                        }
                        else
                        {
                            eReturnVal = LabelCreatorEngine.SingleLabelResult.UnknownError;
                        }
                        AppendToOutput = false;
                        SourceTable = sSourceTableOld;
                        // The backing field is restored rather than the property, so a saved value
                        // of 0 again means the window is looked up from the table.
                        _windowID = nWindowOld;
                    }

                    // The query table is closed on every path once a query was made, so the fixed
                    // name can be reused by the next click.
                    _mapInfo.CloseTable(sSearchName);
                }
                else
                {
                    eReturnVal = LabelCreatorEngine.SingleLabelResult.UnknownError;
                }
            }
            _mapInfo.SetCoordSys(currCoordSys);

            return eReturnVal;
        }

        /// <summary>
        /// Performs the actual labeling processing.
        /// </summary>
        /// <returns></returns>
        public bool CreateLabels()
        {
            bool bResult = false;
            // The settings file has a fixed name in the temp directory; it is deleted and
            // rewritten on every run.
            string xmlFilename = Path.Combine(_tempDirectory, "labelsXML.xml");
            MIConnection mi = _mapInfo;
            // _outputTable may be replaced below by the name of the opened table; the path the
            // caller set is put back in the finally block.
            string outputTableSave = _outputTable;
            string sourceTable = _sourceTable;

            try
            {
                // When enabled, the host is told a worker is running and its event processing is
                // turned off until the finally block turns it back on.
                if (_initThreadWorker)
                {
                    mi.WorkerStarted();
                    mi.SetEventProcessing(false);
                }

                if (sourceTable == _labelCreatorFormSelectedTable)
                {
                    //it's the selection "Table", so use the actual table
                    sourceTable = _mapInfo.GetSelectionBaseTable();
                }

                //If the output table is suppossed to be in another directory, then
                //open it there.
                if (Path.GetDirectoryName(_outputTable).Length > 0)
                {
                    // An existing file is only reused when appending; otherwise it is recreated
                    // empty, dropping earlier labels.
                    if (_appendToOutput && File.Exists(_outputTable))
                    {
                        //Open the table if it's not already open
                        if (!_mapInfo.GetTablePathOpen(_outputTable))
                        {
                            _outputTable = _mapInfo.OpenTable(_outputTable);
                        }
                        else
                        {
                            _outputTable = _mapInfo.GetTablePathTableName(_outputTable);
                        }
                    }
                    else
                    {
                        string tempTable = "_Label_Table_";

                        //Use the CoordSys of what we're labeling, not Encompass or it's Map
                        string sourceCoordSys = _mapInfo.GetTableCoordSys(sourceTable, out string tempTableCoordSys);

                        // The file is closed first because it cannot be recreated while open.
                        _mapInfo.CloseTabFile(_outputTable);  //In case it exists
                        // The new table gets one 200-character text column named LabelText.
                        _mapInfo.CreateTable(tempTable, _outputTable, new string[] { "LabelText" }, new ColumnType[] { ColumnType.Char }, new string[] { "200" });
                        _mapInfo.CreateTableMap(tempTable, sourceCoordSys);
                        _mapInfo.CloseTable(tempTable);
                        _outputTable = _mapInfo.OpenTable(_outputTable);
                    }
                    _mapInfo.SetTableFastEdit(_outputTable, true);
                }

                // The text column option is turned off when the output table lacks that column.
                if (_addTextLabelColumn && !_mapInfo.GetTableFieldExist(_outputTable, _textLabelColumn))
                {
                    _addTextLabelColumn = false;
                }

                // Labelling needs the source table in a map window; if none is set or it is not
                // shown there, a new mapper is opened and its ID kept.
                if ((WindowID == 0) || (!_mapInfo.IsTableInWindowID(sourceTable, WindowID)))
                {
                    _mapInfo.NewMapper(sourceTable);
                    _windowID = _mapInfo.GetTableWindowID(sourceTable);
                }

                if (File.Exists(xmlFilename))
                {
                    File.Delete(xmlFilename);
                }
                // The host routine reads every setting from this XML file, so all public
                // read/write properties are passed to it.
                bResult = SaveToXML(this, xmlFilename);
                if (bResult)
                {
                    string labelArgs = string.Format("CreateLabelsFromXML;{0}", xmlFilename);
                    string sResult;
                    try
                    {
                        // The reply starts with "T;" on success or "F;" on failure; an exception
                        // is turned into an "F;" reply so it takes the same path.
                        sResult = mi.DoMBXQuery(mi.GetMainMbx(), labelArgs);
                    }
                    catch (Exception e)
                    {
                        sResult = string.Format("F;{0}", e.Message);
                    }

                    if (sResult.IndexOf("T;") == 0)
                    {
                        string[] results = sResult.Split(';');
                        StringBuilder sb = new StringBuilder();
                        bResult = true;

                        // On success, parts from the third onward are warnings, one per line; the
                        // second part is skipped.
                        for (int i = 2; i < results.Length; i++)
                        {
                            sb.AppendLine(results[i]);
                        }
                        _lastWarningMessage = sb.ToString();

                        //Add the layer the labels were generated to, if it isn't in the map yet
                        if (!_mapInfo.IsTableInWindowID(_outputTable, WindowID))
                        {
                            _mapInfo.AddLayersToMapper(WindowID, new string[] { _outputTable });
                        }
                    }
                    else if (sResult.IndexOf("F;") == 0)
                    {
                        // Every "F;" in the reply is removed, not only the leading one.
                        _lastErrorMessage = sResult.Replace("F;", "");
                        bResult = false;
                    }
                    else
                    {
                        _lastErrorMessage = string.Format("Unexpected Result '{0}'", sResult);
                        bResult = false;
                    }
                }
            }
            catch (Exception e)
            {
                _lastErrorMessage = e.ToString();
                bResult = false;
            }
            finally
            {
                // This runs on success and failure so the engine always keeps the output path the
                // caller set.
                _outputTable = outputTableSave;
                if (_initThreadWorker)
                {
                    mi.SetEventProcessing(true);
                    mi.WorkerFinished();
                }
                mi = null;
            }
            return bResult;
        }

        #region Serialization Helpers

        /// <summary>
        /// This is the serialization function.  It exports the engine settings in an xml format.
        /// </summary>
        /// <param name="sectionEngine"></param>
        /// <param name="filename"></param>
        public static bool SaveToXML(LabelCreatorEngine sectionEngine, string filename)
        {
            bool bResult = false;
            // A null encoding makes XmlTextWriter write UTF-8.
            XmlTextWriter xtw = new XmlTextWriter(filename, null);
            xtw.Formatting = Formatting.Indented;
            try
            {
                // XmlSerializer writes every public read/write property not marked XmlIgnore;
                // read-only MapInfo is not written.
                XmlSerializer xs = new XmlSerializer(typeof(LabelCreatorEngine));
                xs.Serialize(xtw, sectionEngine);
                bResult = true;
            }
            catch (Exception e)
            {
                UtilityForm.AlertUser(null, e.Message);
                UtilityForm.AlertUser(null, e.InnerException.ToString());
                bResult = false;
            }
            finally
            {
                xtw.Close();
            }
            return bResult;
        }

        /// <summary>
        /// This function loads previously saved engine settings from an Xml file.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="showErrors"></param>
        /// <returns></returns>
        public static LabelCreatorEngine LoadFromXML(string filename, bool showErrors)
        {
            // Deserializing uses the default constructor, so a connection instance must be
            // available.
            LabelCreatorEngine sectionEngine = null;

            if (File.Exists(filename))
            {
                // The stream is closed in the finally block whether or not deserializing succeeds.
                FileStream fs = new FileStream(filename, FileMode.Open);
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(LabelCreatorEngine));
                    // On any read or parse error, null is returned, the same as when the file does
                    // not exist.
                    sectionEngine = (LabelCreatorEngine)xs.Deserialize(fs);

                }
                catch (Exception e)
                {
                    if (showErrors)
                        UtilityForm.AlertUser(null, e.Message);
                    sectionEngine = null;
                }
                finally
                {
                    fs.Close();
                }
            }
            return sectionEngine;
        }

        #endregion Serialization Helpers

        /// <summary>
        /// Ensures the name is 28 character of or less.  MapInfo requires that
        /// tables names be 28 characters or less.
        /// </summary>
        /// <param name="proposedTableName"></param>
        /// <returns></returns>
        public static string MakeValidTableName(string proposedTableName)
        {
            StringBuilder tableName = new StringBuilder();
            char[] InvalidFilePathChars = new char[] { ' ', '%', '!', '@', '$', '^', '&', '(', ')', '-' };
            // One is taken off the 28 characters when a leading underscore is added, so the result
            // never exceeds 28.
            int maxLength = 28;

            // An empty name becomes "_"; a name not starting with a letter gets "_" in front, e.g.
            // "1roads" becomes "_1roads".
            if (proposedTableName.Length < 1)
            {
                tableName.Append("_");
            }
            else if (!char.IsLetter(proposedTableName[0]))
            {
                tableName.Append("_");
                maxLength -= 1;
            }

            if (proposedTableName.Length < maxLength)
            {
                tableName.Append(proposedTableName);
            }
            else
            {
                tableName.Append(proposedTableName.Substring(0, maxLength));
            }

            // Characters not allowed in file names, in paths, or in the list above are each
            // replaced by "_"; the length stays the same.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                tableName = tableName.Replace(c, '_');
            }

            foreach (char c in Path.GetInvalidPathChars())
            {
                tableName = tableName.Replace(c, '_');
            }

            foreach (char c in InvalidFilePathChars)
            {
                tableName = tableName.Replace(c, '_');
            }
            return tableName.ToString();
        }
    }
}
