/*
 * Restyles the rows of a structural-measurement table as rotated font symbols on a map window,
 * with optional dip labels, through calls on an MIConnection. A constructor picks the map window,
 * records the map's unit factor and creates named variables on the connection; the overload used
 * decides whether dips are shown as table custom labels, as text objects in the window's cosmetic
 * table, or not at all. ProcessTable walks a DataTable row by row: it maps each row's discover
 * code and dip to a SymbolAsciiCode and checks the dip and azimuth. It then finds a matching
 * StructureStyle, loads the row's map object into the shared symbol variable, writes the restyled
 * symbol back and draws the dip text. A run can be called directly or started on a
 * BackgroundWorker by BeginProcess, which forwards progress and completion as this class's own
 * events, while counts of invalid rows come back through ProcessedInvalidDips.
 */
namespace Galrono.StructureSymbols
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using Galrono.StylesLibrary.Styles;

	#endregion
    
/// <summary>
    /// This Library creates structural symbols for Maptitude
    /// </summary>
    public class StructureSymbol : IDisposable
    {
        #region CONST fields
        /// <summary>
        /// These unit names are compared against the text GetCoordSysUnits returns in GetXYfactor,
        /// and m and cm are also passed as distance and paper units in SetMapWindow. The m unit has
        /// no case of its own in GetXYfactor, so it falls to the default factor of 1.
        /// </summary>
        private const string COORD_SYS_UNITS_M = "m";
        private const string COORD_SYS_UNITS_KM = "km";
        private const string COORD_SYS_UNITS_NMI = "nmi";
        private const string COORD_SYS_UNITS_MI = "mi";
        private const string COORD_SYS_UNITS_YD = "yd";
        private const string COORD_SYS_UNITS_FT = "ft";
        /// <summary>
        /// GetXYfactor gives survey ft the same case as ft, so both yield 0.3048.
        /// </summary>
        private const string COORD_SYS_UNITS_SF = "survey ft";
        private const string COORD_SYS_UNITS_IN = "in";
        private const string COORD_SYS_UNITS_NM = "nm";
        /// <summary>
        /// The cm unit is used for every window size read and restore, so the saved size and the
        /// restored size are always in the same unit.
        /// </summary>
        private const string COORD_SYS_UNITS_CM = "cm";

        private const string ET_STRUCTURAL = "ET Structural";
        /// <summary>
        /// This name is compared with == against the first style's font name in
        /// isDipDirectionValid, so the match is exact and case-sensitive.
        /// </summary>
        private const string ET_STRUCTURAL_USA = "ET Structural USA";
        private const string ET_STRUCTURAL_CANADA = "ET Structural CANADA";

        /// <summary>
        /// These are the custom label positions chosen by DrawTextInMapLayer from eight 45-degree
        /// azimuth sectors; ABOVE is the fallback that covers the sector around north.
        /// </summary>
        private const string LABEL_POSITION_ABOVE_LEFT = "ABOVE LEFT";
        private const string LABEL_POSITION_ABOVE_RIGHT = "ABOVE RIGHT";
        private const string LABEL_POSITION_RIGHT = "RIGHT";
        private const string LABEL_POSITION_BELOW_RIGHT = "BELOW RIGHT";
        private const string LABEL_POSITION_BELOW = "BELOW";
        private const string LABEL_POSITION_BELOW_LEFT = "BELOW LEFT";
        private const string LABEL_POSITION_LEFT = "LEFT";
        private const string LABEL_POSITION_ABOVE = "ABOVE";

        /// <summary>
        /// DrawText divides both the symbol length and the text height by this value when the map
        /// window reports degrees.
        /// </summary>
        private const double DEGREE_FOR_TEXT = 111194.8743;
        /// <summary>
        /// This multiplies degrees into radians for the sine and cosine in DrawTextInCosmeticLayer,
        /// for example 90 × 0.01745329252 ≈ 1.5708.
        /// </summary>
        private const double DEG_2_RAD = 0.01745329252;

        /// <summary>
        /// SetBaseTable treats this table name as the current selection; the comparison is
        /// case-sensitive, so only this exact spelling switches BaseTable to the selection's own
        /// name.
        /// </summary>
        private const string SELECTION = "Selection";
        /// <summary>
        /// This column holds each row's map object: LoadObject reads it, while SetTableFieldValue
        /// and InsertTableFieldValue write it.
        /// </summary>
        private const string OBJ_COL = "Obj";
        /// <summary>
        /// SetCurrentFontMarker assigns this expression to the saved-font variable, which produces
        /// the statement currentFont=CurrentFont().
        /// </summary>
        private const string CURRENT_FONT = "CurrentFont()";
        /// <summary>
        /// This format makes a named font variable the current style font; {0} takes the variable
        /// name, as in Set Style Font currentFont.
        /// </summary>
        private const string SET_FONT = "Set Style Font {0}";

        #endregion

        /// <summary>
        /// A fresh list is built on every call, so a caller may change it without affecting other
        /// callers.
        /// </summary>
        public static List<int> GetNormalisedListAsciiCodes()
        {
            // The values are SymbolAsciiCode numbers kept in the order written rather than in
            // numeric order; for example 115, 99 and 100 come after 123.
            return new List<int>
             {
                 /* 15.0 line*/     33, 36, 38,
                 /* 18.0 line*/     41, 44, 47, 132,
                 /* 19.0 line*/     50, 53, 54, 55, 56,
                 /* 20.0 line*/     58, 60, 62,
                 /* 21.0 line*/     65, 68, 80, 82, 84, 86, 87,
                 /* 22.0 line*/     90, 92, 94, 96, 97, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113,
                 /* 23.0 line*/     121, 122, 123,
                 /* 24.0 line*/     115, 99, 100,
                 /* 25.0 line*/     71, 130, 133, 134,
                 /* 26.0 line*/     163, 164, 165,
                 /* 27.0 line*/     72, 73, 74, 75, 76, 77, 79,
                 /* 28.0 line*/     140, 141, 142, 143, 144, 145, 146, 147, 148, 149, 150, 151, 152, 153, 154, 155, 156,
                                    157, 158, 161, 
                                    116, 117,
                 /* 32.0 line*/     114, 40
             };
        }
        #region Private Structures

        /// <summary>
        /// Structurer for storing Mapper Details
        /// </summary>
        protected struct FrontMapWindow
        {
            /// <summary> Map ID</summary>
            public int ID;
            /// <summary> Cosmetic Table Name</summary>
            public string CosmeticTableName;
            /// <summary> is Mapper in Degrees</summary>
            public bool InDegrees;
            /// <summary> Window Type</summary>
            public WindowType Type;
            /// <summary> X Size</summary>
            public double XSize;
            /// <summary> Y Size</summary>
            public double YSize;
            /// <summary> X Position</summary>
            public double XPos;
            /// <summary> Y Position</summary>
            public double YPos;
            /// <summary> XY Factor</summary>
            public double XYFactor;
            /// <summary>Flag if the XY Position is Set</summary>
            public bool XYPositionSet;
        }

        #endregion
        #region Enumerations

        /// <summary>
        /// Enum for representing the Label Type
        /// </summary>
        public enum LabelType
        {
            /// <summary>No Label</summary>
            NoLabel = 1,
            /// <summary>Display Dip/Plunge</summary>
            DisplayDipPlunge = 2,
            /// <summary> Display Dip Cosmetic</summary>
            DisplayDipCosmetic = 3,
        }

        /// <summary>
        /// Structural ascii codes 
        /// </summary>
        public enum SymbolAsciiCode
        {
            /// <summary>
            /// Unknown
            /// </summary>
            Unknown = 0,

            /// <summary>
            /// Values are passed as the symbol shape in GetUpdatedClause and matched against
            /// StructureStyle.Shape in ProcessTable, so a style only applies when its Shape equals
            /// one of these numbers.
            /// </summary>
            Bedding = 33,
            BeddingHorizontal = 34,
            BeddingVertical = 35,
            BeddingOverturned = 36,
            OverturnedHorizontal = 37,
            BeddingFacing = 38,
            FacingVertical = 39,
            FacingOverturned = 40,
            CleavageS1 = 41,
            CleavageS1Vertical = 42,
            CleavageS1Horizontal = 43,
            CleavageS2 = 44,
            CleavageS2Vertical = 45,
            CleavageS2Horizontal = 46,
            CleavageS3 = 47,
            CleavageS3Vertical = 48,
            CleavageS3Horizontal = 49,
            /// <summary>
            /// Younging is declared among the 40s but has the value 132, and PlotDipForStruct
            /// returns false for it.
            /// </summary>
            Younging = 132,
            Lineation = 50,
            LineationVertical = 51,
            LineationHorizontal = 52,
            LineationL1 = 53,
            LineationL2 = 54,
            LineationL3 = 55,
            BeddingCleavage = 56,
            BeddingCleavageHorizontal = 57,
            Crenulation = 58,
            CrenulationHorizontal = 59,
            MineralAlignment = 60,
            MineralAlignmentHorizontal = 61,
            BandingPlatyAlignment = 62,
            BandingPlatyVertical = 63,
            BandingPlatyHorizontal = 64,
            Joint = 65,
            JointVertical = 66,
            JointHorizontal = 67,
            Foliation = 68,
            FoliationVertical = 69,
            FoliationHorizontal = 70,
            ColumnarJoint = 71,
            BeddingCleavageS1Parallel = 72,
            BeddingCleavageS2Parallel = 73,
            BeddingCleavageS3Parallel = 74,
            PlungeBeddingCleavageS2Intersection = 75,
            PlungeBeddingCleavageS3Intersection = 76,
            PlungeBeddingVeinIntersection = 77,
            Monocline = 79,
            Anticlinef1 = 80,
            Anticlinef1Horizontal = 81,
            Anticlinef2 = 82,
            Anticlinef2Horizontal = 83,
            Anticlinef3 = 84,
            Anticlinef3Horizontal = 85,
            AnticlineOverturned = 86,
            AnticlineRecumbent = 87,
            Synclinef1 = 90,
            Synclinef1Horizontal = 91,
            Synclinef2 = 92,
            Synclinef2Horizontal = 93,
            Synclinef3 = 94,
            Synclinef3Horizontal = 95,
            SynclineOverturned = 96,
            SynclineRecumbent = 97,
            SinistralFaultWrench = 99,
            DextralFaultWrench = 100,
            NormalFault = 101,
            NormalFaultLowAngle = 102,
            NormalFaultHighAngle = 103,
            ThrustFault = 104,
            ShearZone = 105,
            ShearZoneWide = 106,
            FaultZoneBreccia = 107,
            TrendLine = 108,
            ParallelLines = 109,
            VeinDykeNoDip = 110,
            VeinSillNoDip = 111,
            VeinDykeWithDip = 112,
            VeinSillWithDip = 113,
            DippingShear = 114,
            DippingFaultGouge = 115,
            OrientedDrillCollar1 = 121,
            OrientedDrillCollar2 = 122,
            OrientedDrillCollar3 = 123,
            BeddingFacingUnknown = 130,
            BeddingFacingUnknownVertical = 131,
            UndulatingBeddingDip = 133,
            DeformedBeddingDip = 134,
            Foliationd1 = 163,
            Foliationd2 = 164,
            Foliationd3 = 165,
            MinorAnticline = 140,
            MinorAnticlineAndPlunge = 141,
            MinorSyncline = 142,
            MinorSynclineAndPlunge = 143,
            MinorFoldWithDip = 144,
            MinorFoldWithPlunge = 145,
            KinkFoldWithPlunge = 146,
            AsymmetricFoldVergeLeft = 147,
            AsymmetricFoldVergeRight = 148,
            FoldVergeLeft = 149,
            FoldVergeRight = 150,
            RecumbentFoldVergeLeft = 151,
            RecumbentFoldVergeRight = 152,
            MinorFoldSVergence = 153,
            MinorFoldZVergence = 154,
            MinorFoldMVergence = 155,
            BoudinPlunge = 156,
            ChertContortionPlunge = 157,
            MyloniticFoliation = 158,
            MyloniticFoliationVertical = 159,
            EutaxiticFoliation = 161,
            EutaxiticFoliationVertical = 162,

            // Do not add anything after these two as they are unknown 'as yet'
            GlacialStriaeKnown = 116,
            GlacialStriaeUnknown = 117
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Gets or sets Mapper.
        /// </summary>
        private FrontMapWindow Mapper
        {
            // FontMapWindow is a struct, so this getter returns a copy: reads such as Mapper.ID
            // work, but code that fills the fields, as SetMapWindow does, has to write through
            // _mapper.
            get { return this._mapper; }
            set { this._mapper = value; }
        }

        /// <summary>
        /// Gets or sets MapInfo.
        /// </summary>
        private MIConnection MapInfo { get; set; }

        /// <summary>
        /// Gets or sets StructTableName.
        /// </summary>
        private string StructTableName { get; set; }

        /// <summary>
        /// Gets or sets _strBaseTable.
        /// </summary>
        private string BaseTable { get; set; }

        /// <summary>
        /// Gets or sets _dMapScale.
        /// </summary>
        private double MapScale { get; set; }

        /// <summary>
        /// Gets or sets FontCommand.
        /// </summary>
        private string FontCommand { get; set; }

        /// <summary>
        /// Gets or sets FontSize.
        /// </summary>
        private int FontSize { get; set; }

        /// <summary>
        /// Gets or sets LabType.
        /// </summary>
        private LabelType LabType { get; set; }

        /// <summary>
        /// Gets or sets ShowDipAt0And90.
        /// </summary>
        public bool ShowDipAt0And90 { get; set; }

        #endregion

        #region Members
        
        /// <summary>
        /// SetMapWindow fills this window state during construction: the window ID, its cosmetic
        /// table, whether it is in degrees, its type and the unit factor. When the window is
        /// minimised it also holds the saved size and position, which ProcessTable puts back at the
        /// end of a run.
        /// </summary>
        private FrontMapWindow _mapper;

       /// <summary>
       /// The worker is created only when the constructor's processingTable flag is true;
       /// ProcessTable tolerates null here, but Cancel and BeginProcess use the worker directly, so
       /// they need that flag.
       /// </summary>
       private BackgroundWorker _worker;

        /// <summary>
        /// This holds the argument array of the last DoWork call and keeps it after the run; its
        /// five slots are described at bw_DoWork.
        /// </summary>
        private object[] parameters;

        /// <summary>
        /// Worker Object Current Font MB variable name
        /// </summary>
        private string _MBOldFont = "currentFont";
        /// <summary>
        /// Worker Object Symbol MB variable name
        /// </summary>
        private string _MBSymbObj = "symbObj";
        /// <summary>
        /// Worker Object Label Font MB variable name
        /// </summary>
        private string _MBLabelFont = "_LablFont";
        /// <summary>
        /// Worker Object Label Text MB variable name
        /// </summary>
        private string _MBTxtObj = "txtObj";

        /// <summary>
        /// This is the backing delegate for the ProgressChanged event; the custom add and remove
        /// combine handlers here, and RaiseProgressChangedEvent invokes it with this object as
        /// sender.
        /// </summary>
        private ProgressChangedEventHandler _onProgressChanged;

        /// <summary>
        /// This is the backing delegate for WorkComplete, filled by that event's add and remove and
        /// invoked by RaiseWorkCompleteEvent.
        /// </summary>
        private WorkCompleteEventHandler _onWorkCompleted;

        #endregion

        /// <summary>
        /// Constructor for Structure Symbol Map Info connection and Table name
        /// </summary>
        public StructureSymbol(MIConnection mapInfo, string tableName, bool processingTable = false)
        {
            // MapInfo and StructTableName are set first because SetBaseTable, SetMapWindow and
            // every later step read them.
            this.MapInfo = mapInfo;
            this.StructTableName = tableName;

            // This is the default label mode; the two longer constructors chain here first and
            // then replace it, so NoLabel remains only for this overload, and with it DrawText
            // draws nothing.
            this.LabType = LabelType.NoLabel;

            // This must follow the StructTableName assignment, since SetBaseTable copies that name
            // when it is not Selection.
            this.SetBaseTable(tableName);
            this.MapInfo.SetCoordSysTable(StructTableName);
            // LoadMapObject, UpdateSymbol and DrawText share this symbol variable for whichever
            // row is current.
            this.MapInfo.CreateObjectVariable(_MBSymbObj);
            // MinimizeMapWindow fills _mapper, which SetDipLabelColumn in the second constructor
            // and all drawing code rely on, so it must run before anything reads Mapper.ID.
            this.MinimizeMapWindow(processingTable);
            // Without processingTable no worker exists, and ProcessTable must be called directly
            // on the caller's thread.
            this.EnableBackgroundWorker(processingTable);
        }

        /// <summary> Constructor for Structure Symbol Map Info connection and Table name</summary>
        public StructureSymbol(MIConnection mapInfo, string tableName, string labelColumnName, string fontClause, bool showDipAt0And90, bool processingTable = false)
            : this(mapInfo, tableName, processingTable)
        {
            // This runs after the chained constructor, so _mapper already holds the window ID that
            // SetDipLabelColumn passes to SetTableCustomLabel.
            this.LabType = LabelType.DisplayDipPlunge;
            // The label font variable must exist before SetLabelFontClause assigns to it; that
            // call also makes it the current style font.
            this.MapInfo.CreateFontVariable(_MBLabelFont);
            this.SetLabelFontClause(fontClause, _MBLabelFont);
            this.ShowDipAt0And90 = showDipAt0And90;
            // A single label expression is installed for the whole table here rather than one
            // label per row.
            this.SetDipLabelColumn(tableName, labelColumnName, showDipAt0And90);
        }

        /// <summary> Constructor for Structure Symbol Map Info connection and Table name</summary>
        public StructureSymbol(MIConnection mapInfo, string tableName, string fontClause, int fontSize, double mapScale, bool showDipAt0And90, bool processingTable = false)
            : this(mapInfo, tableName, processingTable)
        {
            // Cosmetic mode draws dip text as separate text objects; the FontSize and MapScale set
            // below feed DrawText's text height and symbol length.
            this.LabType = LabelType.DisplayDipCosmetic;
            this.MapInfo.CreateFontVariable(_MBLabelFont);
            this.SetLabelFontClause(fontClause, _MBLabelFont);
            // This variable holds each text object between CreateText and InsertTableFieldValue in
            // DrawTextInCosmeticLayer.
            this.MapInfo.CreateObjectVariable(_MBTxtObj);
            this.ShowDipAt0And90 = showDipAt0And90;
            this.FontSize = fontSize;
            this.MapScale = mapScale;
        }

        /// <summary> Set Base Table</summary>
        private void SetBaseTable(string tableName)
        {
            // string.Compare with ignoreCase set to false is case-sensitive, so a lower-case
            // selection is treated as an ordinary table name.
            if (string.Compare(tableName, SELECTION, false) == 0)
            {
                // For a selection, the base table becomes the name that GetSelectionName returns;
                // ProcessTable toggles fast edit on BaseTable, not on StructTableName.
                this.BaseTable = this.MapInfo.GetSelectionName();
            }
            else
            {
                this.BaseTable = this.StructTableName;
            }
        }

     

        #region *---------------------------- Background Worker Methods ---------------------------*

        /// <summary> Initialise the Background Worker</summary>
        private void EnableBackgroundWorker()
        {
            // WorkerSupportsCancellation lets Cancel call CancelAsync, which ProcessTable polls
            // once per row through CancellationPending; WorkerReportsProgress allows its
            // ReportProgress calls.
            this._worker = new BackgroundWorker();
            this._worker.WorkerSupportsCancellation = true;
            this._worker.WorkerReportsProgress = true;
            // The three handlers forward to this class's own events, so callers subscribe to
            // WorkComplete and ProgressChanged rather than to the worker.
            this._worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            this._worker.DoWork += new DoWorkEventHandler(bw_DoWork);
            this._worker.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
        }

        #endregion *---------------------------- Background Worker Methods ---------------------------*

        #region *------------------------ Map Window Methods --------------------------------------*

        /// <summary> Minimize the map Window, if required</summary>
        private void MinimizeMapWindow(bool minimize)
        {
            // This only forwards the flag to SetMapWindow; the window is chosen and configured
            // either way.
            if (minimize)
            {
                this.SetMapWindow(true);
            }
            else
            {
                this.SetMapWindow(false);
            }
        }

        /// <summary> Set the current Map to the Mapper var</summary>
        private void SetMapWindow(bool minimize)
        {
            // The struct starts zeroed on each call, so XYPositionSet stays false unless the
            // minimise branch records a size.
            this._mapper = new FrontMapWindow();

            double xPos = 0;
            double yPos = 0;
            double xSize = 0;
            double ySize = 0;

            // The front window is used when it already shows the table; otherwise the table's own
            // window is looked up, and an ID of 0 means there is none. In that case a new map
            // window is opened for the table and the new front window is taken.
            if (this.MapInfo.IsTableInWindowID(this.StructTableName, this.MapInfo.GetFrontWindowID()))
            {
                this._mapper.ID = this.MapInfo.GetFrontWindowID();
            }
            else
            {
                this._mapper.ID = this.MapInfo.GetTableWindowID(this.StructTableName);
                if (this._mapper.ID == 0)
                {
                    this.MapInfo.NewMapper(this.StructTableName);
                    this._mapper.ID = this.MapInfo.GetFrontWindowID();
                }
            }

            if (minimize)
            {
                // The size and position are read in cm before minimising, so ProcessTable can
                // restore the window in the same units; if the read fails, XYPositionSet stays
                // false and no restore happens.
                if (this.MapInfo.GetWindowSize(this._mapper.ID, out xSize, out ySize, out xPos, out yPos, COORD_SYS_UNITS_CM))
                {
                    this._mapper.XPos = xPos;
                    this._mapper.YPos = yPos;
                    this._mapper.XSize = xSize;
                    this._mapper.YSize = ySize;
                    this._mapper.XYPositionSet = true;
                }

                // The window is minimised even when the size read failed.
                this.MapInfo.SetWindowMin(this._mapper.ID);
            }

            this.MapInfo.SetResolution(24);
            // Distance units are set to metres and paper units to cm, the same cm used by the
            // window size calls.
            this.MapInfo.SetDistanceUnits(COORD_SYS_UNITS_M);
            this.MapInfo.SetPaperUnits(COORD_SYS_UNITS_CM);

            // These values are read after the window is settled: the cosmetic table receives text
            // from DrawTextInCosmeticLayer, and InDegrees and XYFactor scale the sizes in
            // DrawText.
            this._mapper.CosmeticTableName = this.MapInfo.GetWindowTable(this._mapper.ID);
            this._mapper.InDegrees = this.MapInfo.GetMapperDegrees(this._mapper.ID);
            this._mapper.Type = this.MapInfo.GetWindowType(this._mapper.ID);
            this._mapper.XYFactor = this.GetXYfactor(this._mapper.ID);
        }

        /// <summary> Set the Fast Edit Mode on for the Table</summary>
        private void SetFastEditModeOn(string tableName)
        {
            // False is passed to SetTableFastEdit only when GetTableBase reports true for the
            // table.
            if (this.MapInfo.GetTableBase(tableName))
            {
                this.MapInfo.SetTableFastEdit(tableName, false);
            }
        }

        /// <summary> Get the XY Factor</summary>
        /// <param name="winID"> Map ID</param>
        private float GetXYfactor(int winID)
        {
            float xyFactor;

            // The factor depends on the units of the window's coordinate system, not on the
            // distance units set in SetMapWindow.
            string coordSys = this.MapInfo.GetMapperCoordSys(winID);
            string units = this.MapInfo.GetCoordSysUnits(coordSys);

            // DrawText divides its scaled sizes by this factor; for example, km gives 1000, so a
            // length of 30.48 becomes 0.03048, and ft gives 0.3048. Units without a case,
            // including m, give 1.
            switch (units)
            {
                case COORD_SYS_UNITS_KM:
                    xyFactor = 1000;
                    break;
                case COORD_SYS_UNITS_CM:
                    xyFactor = 0.01f;
                    break;
                case COORD_SYS_UNITS_NM:
                    xyFactor = 0.001f;
                    break;
                case COORD_SYS_UNITS_IN:
                    xyFactor = 0.0254f;
                    break;
                case COORD_SYS_UNITS_SF:
                case COORD_SYS_UNITS_FT:
                    xyFactor = 0.3048f;
                    break;
                case COORD_SYS_UNITS_YD:
                    xyFactor = 0.9144f;
                    break;
                case COORD_SYS_UNITS_MI:
                    xyFactor = 1609.34f;
                    break;
                case COORD_SYS_UNITS_NMI:
                    xyFactor = 1852f;
                    break;
                default:
                    xyFactor = 1f;
                    break;
            }

            return xyFactor;
        }

        /// <summary> Enable the Background Worker</summary>
        private void EnableBackgroundWorker(bool enable)
        {
            // The worker is created only on request; the parameterless overload does the actual
            // setup.
            if (enable)
            {
                this.EnableBackgroundWorker();
            }
        }

        #endregion  *------------------------ Map Window Methods ------------------------------------*
        #region Event Notification

        #region *------------ On Invalid Data Event -------------*

        /// <summary>
        /// Declare the delegate to return dip/azimuth errors
        /// </summary>
        /// <param name="msg"> User display message</param>
        public delegate void DipWarning(string msg);

        /// <summary>
        /// Subscibe to the warning event for any invalid data warning on progress changed
        /// </summary>
        public event DipWarning ProcessedInvalidDips;

        /// <summary>
        /// ProcessedInvalidDips is raised on whatever thread runs ProcessTable, which is the worker
        /// thread when BeginProcess started the run; with no subscribers the message is dropped.
        /// </summary>
        private void OnProcessedInvalidDips(string msg)
        {
            if (this.ProcessedInvalidDips != null)
            {
                this.ProcessedInvalidDips(msg);
            }
        }

        #endregion *------------ On Invalid Data Event -------------*

        #region *------------ On Progress Changed Event -------------*

        /// <summary>Declare the delegate to return changes to the progress bar</summary>
        public delegate void ProgressChangedHandler(object sender, ProgressChangedEventArgs e);

        /// <summary> Subscibe to the Progress Changed event</summary>
        public event ProgressChangedEventHandler ProgressChanged
        {
            // Handlers go into _onProgressChanged, which RaiseProgressChangedEvent invokes with
            // this object as sender instead of the worker.
            add { this._onProgressChanged += value; }
            remove { this._onProgressChanged -= value; }
        }

        /// <summary> Progress change event</summary>
        protected void RaiseProgressChangedEvent(ProgressChangedEventArgs e)
        {
            // With no subscribers the delegate is null, and invoking it would throw, so the method
            // returns early.
            if (this._onProgressChanged == null)
            {
                return;
            }

            // This runs where BackgroundWorker raises ProgressChanged, which is the
            // synchronization context captured when RunWorkerAsync was called.
            this._onProgressChanged(this, e);
        }

        #endregion *------------ On Progress Changed Event -------------*

        #region *------------ Work Completed Event -------------*

        /// <summary> Declare the delegate to return Work Completed</summary>
        public delegate void WorkCompleteEventHandler(object sender, RunWorkerCompletedEventArgs e);

        /// <summary>
        /// Subscribe to the Work Completed event
        /// </summary>
        public event WorkCompleteEventHandler WorkComplete
        {
            // Handlers go into _onWorkCompleted, which RaiseWorkCompleteEvent invokes with this
            // object as sender.
            add { this._onWorkCompleted += value; }
            remove { this._onWorkCompleted -= value; }
        }

        /// <summary> Work Completed event</summary>
        protected void RaiseWorkCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            if (this._onWorkCompleted == null)
            {
                return;
            }

            // The args are the worker's own: when ProcessTable returned false they carry Cancelled
            // set to true, and BackgroundWorker then throws if Result is read, so handlers must
            // check Cancelled first.
            this._onWorkCompleted(this, e);
        }

        #endregion *------------ Work Completed Event -------------*

        #endregion

        #region  *----------------- WORKING METHODS ---------------*

        /// <summary> Cancel the Process</summary>
        public void Cancel()
        {
            // CancelAsync only sets CancellationPending; the run stops at ProcessTable's next row
            // check, and the finally block there restores the font, fast edit, event processing
            // and redraw.
            if (this._worker.IsBusy)
            {
                this._worker.CancelAsync();
            }
        }

        /// <summary> Start the process for the Background Worker</summary>
        public void BeginProcess(object[] parameters)
        {
            // RunWorkerAsync throws InvalidOperationException if the worker is already busy, and
            // the array must follow the slot order that bw_DoWork reads.
            this._worker.RunWorkerAsync(parameters);
        }

        /// <summary> Work Complete Event</summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This forwards the worker's completion to WorkComplete subscribers unchanged.
            this.RaiseWorkCompleteEvent(e);
        }

        /// <summary> Progress Changed Event</summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This forwards each percentage reported in ProcessTable to ProgressChanged
            // subscribers.
            this.RaiseProgressChangedEvent(e);
        }

        /// <summary> On Doing Work Event</summary>
        /// <param name="sender"> The Background Worker</param>
        /// <param name="e"> The Event Arguments</param>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The slots are 0 the DataTable, 1 the dip column, 2 the dip direction column, 3 the
            // discover code column and 4 the style collection. An item of the wrong type becomes
            // null through as, and a null table or collection makes ProcessTable return false.
            this.parameters = e.Argument as object[];

            // ProcessTable runs on the worker thread here, so all its calls on MapInfo run there
            // as well.
            e.Result = this.ProcessTable(
                this.parameters[0] as DataTable, this.parameters[1] as string, this.parameters[2] as string, this.parameters[3] as string, this.parameters[4] as Galrono.StylesLibrary.BaseLibrary.StylesCollection<StructureStyle>);

            // False covers both cancellation and null or empty input, so either case ends as a
            // cancelled run in WorkComplete.
            if (!(bool)e.Result)
            {
                e.Cancel = true;
            }
        }

        /// <summary> Store the current font as a maptitude variable for resetting later</summary>
        public void SetCurrentFontMarker()
        {
            // This must be called before any font change the caller wants undone; ProcessTable
            // calls it first and calls SetCurrentFont in its finally block.
            this.SetCurrentFont(CURRENT_FONT, this._MBOldFont);
        }

        /// <summary> Reset the saved font</summary>
        public void SetCurrentFont()
        {
            // This issues Set Style Font currentFont, which restores whatever SetCurrentFontMarker
            // saved.
            this.MapInfo.DoRaw(string.Format(SET_FONT, this._MBOldFont));
        }

        /// <summary> Set the current font to a maptitude variable</summary>
        private void SetCurrentFont(string currentFont, string MBvariable)
        {
            // This builds an assignment statement such as currentFont=CurrentFont() and runs it
            // raw through the connection.
            string cmdCurrentFont = string.Format("{0}={1}", MBvariable, currentFont);
            this.MapInfo.DoRaw(cmdCurrentFont);
        }

        /// <summary> Get the Font parts and Create the Maptitude font for it</summary>
        private void SetLabelFontClause(string fontClause, string labelObj)
        {
            string FontName;
            int FontStyle;
            int nSize;
            int nForeColour;
            int nBackColour;

            // The clause is split into its parts and rebuilt through CreateFont, and FontCommand
            // keeps the rebuilt font expression.
            this.MapInfo.GetFontParts(fontClause, out FontName, out FontStyle, out nSize, out nForeColour, out nBackColour);
            this.FontCommand = this.MapInfo.CreateFont(FontName, FontStyle, nSize, nForeColour, nBackColour);
            // After this call the label font is both stored in the variable and made the current
            // style font.
            this.SetLabelFont(this.FontCommand, labelObj);
        }

        /// <summary> Set the Current font to the Maptitude variable</summary>
        private void SetLabelFont(string currentFont, string MBvar)
        {
            // The assignment runs first and the style font is then switched to the variable, so
            // the variable must already exist.
            this.SetCurrentFont(currentFont, MBvar);
            string cmdCurr = string.Format(SET_FONT, MBvar);
            this.MapInfo.DoRaw(cmdCurr);
        }

        /// <summary> Draw a Text in the Mapper Layer</summary>
        /// <param name="azimuth"> Azimuth value to know where to place the label</param>
        /// <param name="rowId"> Current Row ID in the table(not the MapID)</param>
        private void DrawTextInMapLayer(double azimuth, int rowId)
        {
            string labelPosition;

            // The eight 45-degree sectors are centred on compass points: 350 gives ABOVE, 100
            // gives RIGHT and 300 gives ABOVE LEFT. Values from 338 up to 23, and anything outside
            // 0 to 360, fall to ABOVE.
            if (azimuth >= 293 && azimuth < 338)
            {
                labelPosition = LABEL_POSITION_ABOVE_LEFT;
            }
            else if (azimuth >= 23 && azimuth < 68)
            {
                labelPosition = LABEL_POSITION_ABOVE_RIGHT;
            }
            else if (azimuth >= 68 && azimuth < 113)
            {
                labelPosition = LABEL_POSITION_RIGHT;
            }
            else if (azimuth >= 113 && azimuth < 158)
            {
                labelPosition = LABEL_POSITION_BELOW_RIGHT;
            }
            else if (azimuth >= 158 && azimuth < 203)
            {
                labelPosition = LABEL_POSITION_BELOW;
            }
            else if (azimuth >= 203 && azimuth < 248)
            {
                labelPosition = LABEL_POSITION_BELOW_LEFT;
            }
            else if (azimuth >= 248 && azimuth < 293)
            {
                labelPosition = LABEL_POSITION_LEFT;
            }
            else
            {
                labelPosition = LABEL_POSITION_ABOVE;
            }

            // This sets a custom label on this row's record at the chosen position, using the
            // label font variable.
            this.MapInfo.SetTableCustomLabel(
                this.Mapper.ID, this.StructTableName, rowId, labelPosition, 0, 3, this._MBLabelFont);
        }

        /// <summary> Draw a Text in the Mapper Cosmetic Layer</summary>
        /// <param name="azimuth"> Azimuth value to know where to place the label</param>
        /// <param name="structType"> Discover Code to decide where to place the label</param>
        /// <param name="dipText"> Dip Text to be plotted</param>
        /// <param name="TH"> Text Height</param>
        /// <param name="SL"> Symbol Length</param>
        /// <param name="X">X position to Place the text</param>
        /// <param name="Y">Y position to Place the text</param>
        private void DrawTextInCosmeticLayer(double azimuth, int structType, string dipText, double TH, double SL, double X, double Y)
        {
            // With X shifted by sine and Y by cosine, azimuth 0 moves the text anchor along +Y and
            // azimuth 90 along +X.
            double theta = azimuth * DEG_2_RAD;
            double sinTheta = System.Math.Sin(theta);
            double cosTheta = System.Math.Cos(theta);
            double dlen, XC, YC, XX, YY, X1, Y1;
            // structType receives the discover code, and the case groups push the text anchor
            // along the azimuth by 0.5, 1.5 or 1.2 symbol lengths, while other codes keep the
            // symbol centre. Example: azimuth 90, code 1 and SL 10 give sine 1 and cosine about 0,
            // so XC = X + 5 and YC stays about Y.
            switch (structType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 15:
                case 16:
                case 17:
                case 28:
                case 32:
                case 33:
                case 37:
                case 38:
                case 42:
                case 46:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:
                case 63:
                case 77:
                case 78:
                    XC = X + .5 * SL * sinTheta;
                    YC = Y + .5 * SL * cosTheta;
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 39:
                case 40:
                case 41:
                case 45:
                case 47:
                case 48:
                case 55:
                case 56:
                case 57:
                case 72:
                case 73:
                case 74:
                case 75:
                case 76:
                    XC = X + 1.5 * SL * sinTheta;
                    YC = Y + 1.5 * SL * cosTheta;
                    break;
                case 18:
                case 19:
                case 20:
                case 23:
                case 24:
                case 25:
                case 60:
                case 62:
                case 64:
                    XC = X + 1.2 * SL * sinTheta;
                    YC = Y + 1.2 * SL * cosTheta;
                    break;
                // Code 65 swaps sine and cosine, so with azimuth 0 the shift is 0.9 symbol lengths
                // along X instead of Y.
                case 65:
                    XC = X + .9 * SL * cosTheta;
                    YC = Y + .9 * SL * sinTheta;
                    break;
                default:
                    XC = X;
                    YC = Y;
                    break;
            }

            // dlen is half the text's character count times the height, and the azimuth quadrant
            // decides where the box sits: up to 90 it runs right and up, up to 180 right and down,
            // up to 270 left and down, and beyond that left and up. Example: text 45 with TH 4
            // gives dlen 4, so at azimuth 60 the box spans XC to XC + 4.4 and YC to YC + 4.4.
            dlen = (dipText.Length * TH) / 2;
            if (azimuth <= 90)
            {
                XX = XC;
                YY = YC;
                X1 = XC + dlen * 1.1;
                Y1 = YC + (TH * 1.1);
            }
            else if (azimuth <= 180)
            {
                XX = XC;
                YY = YC;
                X1 = XC + dlen * 1.1;
                Y1 = YC - TH * 1.1;
            }
            else if (azimuth <= 270)
            {
                XX = XC - dlen * 1.1;
                YY = YC - TH * 1.1;
                X1 = XC;
                Y1 = YC;
            }
            else
            {
                XX = XC - dlen * 1.1;
                YY = YC + TH * 1.1;
                X1 = XC;
                Y1 = YC;
            }

            // The text object is built in the shared text variable and then inserted into the
            // window's cosmetic table, not written to the structure table.
            this.MapInfo.CreateText(_MBTxtObj, XX, YY, X1, Y1, dipText, _MBLabelFont);
            this.MapInfo.InsertTableFieldValue(this.Mapper.CosmeticTableName, OBJ_COL, _MBTxtObj);
        }

        /// <summary> Set the Dip label Custom label column </summary>
        /// <param name="tableName"> Table Name</param>
        /// <param name="dipLabelColumn"> Dip Text to be plotted in the Dip Label Column</param>
        private void SetDipLabelColumn(string tableName, string dipLabelColumn, bool showDipAt0And90)
        {
            // The expression is set only when GetTableBase reports true for the table; otherwise
            // no dip label is configured.
            if (this.MapInfo.GetTableBase(tableName))
            {
                string sLabelProperty;

                // Both expressions keep the full Str$ text when their test holds and otherwise
                // multiply the length by the test's integer value, so a test worth 0 asks Left$
                // for no characters. The first expression hides only text starting with -99; the
                // second also hides text starting with 0 or 90.
                if (showDipAt0And90)
                {
                    sLabelProperty = string.Format(
                    "Left$(Str$({0}), Len({0})*Int(Left$(Str$({0}), 3)<>\"-99\"))", dipLabelColumn);
                }
                else
                {
                    sLabelProperty = string.Format(
                    "Left$(Str$({0}), Len({0})*Int(Left$(Str$({0}), 3)<>\"-99\" AND Left$(Str$({0}), 1)<>\"0\" AND Left$(Str$({0}), 2)<>\"90\"))", dipLabelColumn);
                }


                this.MapInfo.SetTableCustomLabel(this._mapper.ID, tableName, sLabelProperty);
            }
        }

        /// <summary> Dont Plot Dip for these struct types</summary>
        /// <param name="asciiCode">The symbol value for this structural code</param>
        /// <returns>
        /// if true, don't plot the dip for this structure
        /// </returns>
        public static bool PlotDipForStruct(int asciiCode)
        {
            // Dip is plotted unless the symbol code appears in one of three lists split by range:
            // up to 87, 88 to 132, and above 132. Example: 33 (Bedding) returns true, while 108
            // (TrendLine) and 132 (Younging) return false. Any other value, including 0 for
            // Unknown, returns true.
            bool bPlotDip = true;
            if (asciiCode <= 87)
            {
                switch (asciiCode)
                {
                    case 71:
                    case 79:
                    case 86:
                    case 87:
                        bPlotDip = false;
                        break;
                }
            }
            else if (asciiCode <= 132)
            {
                switch (asciiCode)
                {
                    case 96:
                    case 97:
                    case 99:
                    case 100:
                    case 102:
                    case 103:
                    case 107:
                    case 108:
                    case 109:
                    case 110:
                    case 111:
                    case 114:
                    case 116:
                    case 117:
                    case 132:
                        bPlotDip = false;
                        break;
                }
            }
            else
            {
                switch (asciiCode)
                {
                    case 140:
                    case 142:
                    case 147:
                    case 148:
                    case 153:
                    case 154:
                    case 155:
                        bPlotDip = false;
                        break;
                }
            }

            return bPlotDip;
        }

        /// <summary> Get the Symbol Character for the discovery + dip value</summary>
        /// <param name="discoverCode">Find the symbol asciiCode/ValueFromList for the given Discover code</param>
        /// <param name="dip">The dip value</param>
        /// <returns>
        /// the Symbol asscii code for the resulting style <see cref="SymbolAsciiCode"/>
        /// </returns>
        public SymbolAsciiCode GetSymbolAsciiCodeForDiscoverCode(int discoverCode, double dip)
        {
            // Each discover code maps to one symbol, and some codes pick a variant by exact dip: 0
            // for horizontal, 90 for vertical, or -99 for the no-dip vein forms. The comparisons
            // are exact, so 0.1 or 89.9 give the normal symbol. Example: code 1 with dip 0 gives
            // BeddingHorizontal (34), with 90 gives BeddingVertical (35) and with 45 gives Bedding
            // (33), while code 37 with -99 gives VeinDykeNoDip (110).
            SymbolAsciiCode symbolChar = SymbolAsciiCode.Unknown;

            switch (discoverCode)
            {
                case 1:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.BeddingHorizontal;
                    }
                    else if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.BeddingVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Bedding;
                    }

                    break;
                case 2:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.OverturnedHorizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.BeddingOverturned;
                    }

                    break;
                case 3:
                    if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.FacingVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.BeddingFacing;
                    }

                    break;
                case 4:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.CleavageS1Horizontal;
                    }
                    else if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.CleavageS1Vertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.CleavageS1;
                    }

                    break;
                case 5:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.CleavageS2Horizontal;
                    }
                    else if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.CleavageS2Vertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.CleavageS2;
                    }

                    break;
                case 6:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.CleavageS3Horizontal;
                    }
                    else if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.CleavageS3Vertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.CleavageS3;
                    }

                    break;
                case 7:
                    symbolChar = SymbolAsciiCode.Younging;
                    break;
                case 8:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.LineationHorizontal;
                    }
                    else if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.LineationVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Lineation;
                    }

                    break;
                case 9:
                    symbolChar = SymbolAsciiCode.LineationL1;
                    break;
                case 10:
                    symbolChar = SymbolAsciiCode.LineationL2;
                    break;
                case 11:
                    symbolChar = SymbolAsciiCode.LineationL3;
                    break;
                case 12:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.BeddingCleavageHorizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.BeddingCleavage;
                    }

                    break;
                case 13:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.CrenulationHorizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Crenulation;
                    }

                    break;
                case 14:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.MineralAlignmentHorizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.MineralAlignment;
                    }

                    break;
                case 15:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.BandingPlatyHorizontal;
                    }
                    else if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.BandingPlatyVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.BandingPlatyAlignment;
                    }

                    break;
                case 16:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.JointHorizontal;
                    }
                    else if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.JointVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Joint;
                    }

                    break;
                case 17:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.FoliationHorizontal;
                    }
                    else if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.FoliationVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Foliation;
                    }

                    break;
                case 18:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.Anticlinef1Horizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Anticlinef1;
                    }

                    break;
                case 19:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.Anticlinef2Horizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Anticlinef2;
                    }

                    break;
                case 20:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.Anticlinef3Horizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Anticlinef3;
                    }

                    break;
                case 21:
                    symbolChar = SymbolAsciiCode.AnticlineOverturned;
                    break;
                case 22:
                    symbolChar = SymbolAsciiCode.AnticlineRecumbent;
                    break;
                case 23:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.Synclinef1Horizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Synclinef1;
                    }

                    break;
                case 24:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.Synclinef2Horizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Synclinef2;
                    }

                    break;
                case 25:
                    if (dip == 0)
                    {
                        symbolChar = SymbolAsciiCode.Synclinef3Horizontal;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.Synclinef3;
                    }

                    break;
                case 26:
                    symbolChar = SymbolAsciiCode.SynclineOverturned;
                    break;
                case 27:
                    symbolChar = SymbolAsciiCode.SynclineRecumbent;
                    break;
                case 28:
                    symbolChar = SymbolAsciiCode.NormalFault;
                    break;
                case 29:
                    symbolChar = SymbolAsciiCode.NormalFaultLowAngle;
                    break;
                case 30:
                    symbolChar = SymbolAsciiCode.NormalFaultHighAngle;
                    break;
                case 31:
                    symbolChar = SymbolAsciiCode.ThrustFault;
                    break;
                case 32:
                    symbolChar = SymbolAsciiCode.ShearZone;
                    break;
                case 33:
                    symbolChar = SymbolAsciiCode.ShearZoneWide;
                    break;
                case 34:
                    symbolChar = SymbolAsciiCode.FaultZoneBreccia;
                    break;
                case 35:
                    symbolChar = SymbolAsciiCode.TrendLine;
                    break;
                case 36:
                    symbolChar = SymbolAsciiCode.ParallelLines;
                    break;
                case 37:
                    if (dip == -99)
                    {
                        symbolChar = SymbolAsciiCode.VeinDykeNoDip;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.VeinDykeWithDip;
                    }

                    break;
                case 38:
                    if (dip == -99)
                    {
                        symbolChar = SymbolAsciiCode.VeinSillNoDip;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.VeinSillWithDip;
                    }

                    break;
                case 39:
                    symbolChar = SymbolAsciiCode.OrientedDrillCollar1;
                    break;
                case 40:
                    symbolChar = SymbolAsciiCode.OrientedDrillCollar2;
                    break;
                case 41:
                    symbolChar = SymbolAsciiCode.OrientedDrillCollar3;
                    break;
                case 42:
                    symbolChar = SymbolAsciiCode.DippingFaultGouge;
                    break;
                case 43:
                    symbolChar = SymbolAsciiCode.SinistralFaultWrench;
                    break;
                case 44:
                    symbolChar = SymbolAsciiCode.DextralFaultWrench;
                    break;
                case 45:
                    symbolChar = SymbolAsciiCode.ColumnarJoint;
                    break;
                case 46:
                    if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.BeddingFacingUnknownVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.BeddingFacingUnknown;
                    }

                    break;
                case 47:
                    symbolChar = SymbolAsciiCode.UndulatingBeddingDip;
                    break;
                case 48:
                    symbolChar = SymbolAsciiCode.DeformedBeddingDip;
                    break;
                case 49:
                    symbolChar = SymbolAsciiCode.Foliationd1;
                    break;
                case 50:
                    symbolChar = SymbolAsciiCode.Foliationd2;
                    break;
                case 51:
                    symbolChar = SymbolAsciiCode.Foliationd3;
                    break;
                case 52:
                    symbolChar = SymbolAsciiCode.BeddingCleavageS1Parallel;
                    break;
                case 53:
                    symbolChar = SymbolAsciiCode.BeddingCleavageS2Parallel;
                    break;
                case 54:
                    symbolChar = SymbolAsciiCode.BeddingCleavageS3Parallel;
                    break;
                case 55:
                    symbolChar = SymbolAsciiCode.PlungeBeddingCleavageS2Intersection;
                    break;
                case 56:
                    symbolChar = SymbolAsciiCode.PlungeBeddingCleavageS3Intersection;
                    break;
                case 57:
                    symbolChar = SymbolAsciiCode.PlungeBeddingVeinIntersection;
                    break;
                case 58:
                    symbolChar = SymbolAsciiCode.Monocline;
                    break;
                case 59:
                    symbolChar = SymbolAsciiCode.MinorAnticline;
                    break;
                case 60:
                    symbolChar = SymbolAsciiCode.MinorAnticlineAndPlunge;
                    break;
                case 61:
                    symbolChar = SymbolAsciiCode.MinorSyncline;
                    break;
                case 62:
                    symbolChar = SymbolAsciiCode.MinorSynclineAndPlunge;
                    break;
                case 63:
                    symbolChar = SymbolAsciiCode.MinorFoldWithDip;
                    break;
                case 64:
                    symbolChar = SymbolAsciiCode.MinorFoldWithPlunge;
                    break;
                case 65:
                    symbolChar = SymbolAsciiCode.KinkFoldWithPlunge;
                    break;
                case 66:
                    symbolChar = SymbolAsciiCode.AsymmetricFoldVergeLeft;
                    break;
                case 67:
                    symbolChar = SymbolAsciiCode.AsymmetricFoldVergeRight;
                    break;
                case 68:
                    symbolChar = SymbolAsciiCode.FoldVergeLeft;
                    break;
                case 69:
                    symbolChar = SymbolAsciiCode.FoldVergeRight;
                    break;
                case 70:
                    symbolChar = SymbolAsciiCode.RecumbentFoldVergeLeft;
                    break;
                case 71:
                    symbolChar = SymbolAsciiCode.RecumbentFoldVergeRight;
                    break;
                case 72:
                    symbolChar = SymbolAsciiCode.MinorFoldSVergence;
                    break;
                case 73:
                    symbolChar = SymbolAsciiCode.MinorFoldZVergence;
                    break;
                case 74:
                    symbolChar = SymbolAsciiCode.MinorFoldMVergence;
                    break;
                case 75:
                    symbolChar = SymbolAsciiCode.BoudinPlunge;
                    break;
                case 76:
                    symbolChar = SymbolAsciiCode.ChertContortionPlunge;
                    break;
                case 77:
                    if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.MyloniticFoliationVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.MyloniticFoliation;
                    }

                    break;
                case 78:
                    if (dip == 90)
                    {
                        symbolChar = SymbolAsciiCode.EutaxiticFoliationVertical;
                    }
                    else
                    {
                        symbolChar = SymbolAsciiCode.EutaxiticFoliation;
                    }

                    break;
                case 79:
                    symbolChar = SymbolAsciiCode.GlacialStriaeKnown;
                    break;
                case 80:
                    symbolChar = SymbolAsciiCode.GlacialStriaeUnknown;
                    break;
                case 81:
                    symbolChar = SymbolAsciiCode.DippingShear;
                    break;
                case 82:
                    symbolChar = SymbolAsciiCode.FacingOverturned;
                    break;
                // Any code outside 1 to 82 returns Unknown, which ProcessTable counts as an
                // invalid struct code and does not draw.
                default:
                    symbolChar = SymbolAsciiCode.Unknown;
                    break;
            }

            return symbolChar;
        }

        /// <summary> Process the DataTable</summary>
        /// <param name="structTableData"> Data Table to apply the style</param>
        /// <param name="dipCol"> Dip Column</param>
        /// <param name="dipDirectionCol"> Dip Direction Column</param>
        /// <param name="discoverCodeCol"> Discover Code Column</param>
        /// <param name="symbols"> Structure Symbol Collection</param>
        public bool ProcessTable(DataTable structTableData, string dipCol, string dipDirectionCol, string discoverCodeCol, Galrono.StylesLibrary.BaseLibrary.StylesCollection<StructureStyle> symbols)
        {
            // A null or empty table or style collection returns false before anything on the map
            // changes, so no font marker is saved and nothing needs restoring.
            if (structTableData == null || structTableData.Rows.Count == 0 || symbols == null || symbols.Count == 0)
            {
                return false;
            }

            StructureStyle style = null;

            try
            {
                // The font marker, fast edit, redraw and event processing are all set before the
                // loop and undone in finally, which also runs on a cancel return or an exception.
                this.SetCurrentFontMarker();
                this.MapInfo.SetTableFastEdit(this.BaseTable, false);
                this.MapInfo.SetMapRedraw(this.Mapper.ID, false);
                this.MapInfo.SetEventProcessing(false);

                int numDipWarning = 0;
                int numAzmWarning = 0;
                int numStructWarning = 0;

                for (int t = 0; t < structTableData.Rows.Count; t++)
                {
                    // Cancellation is checked at the top of each row; returning here skips the
                    // window restore and the warning summary but still runs finally.
                    if (this._worker != null && this._worker.CancellationPending)
                    {
                        return false;
                    }

                    // Convert.ToInt16 throws for DBNull and for values outside the Int16 range,
                    // which ends the run through finally.
                    int discoverCode = Convert.ToInt16(structTableData.Rows[t][discoverCodeCol]);

                    // A row whose code has no style at all is skipped without counting any
                    // warning, but progress is still reported so the bar reaches 100.
                    if (!symbols.Where(s => s.DiscoverCode == discoverCode).Any())
                    {
                        if (this._worker != null)
                        {
                            // This reports an integer percentage of rows done; with 3 rows the
                            // reports are 33, 66 and 100.
                            this._worker.ReportProgress(((t + 1) * 100) / structTableData.Rows.Count);
                        }
                        continue;
                    }

                    double azm = Convert.ToDouble(structTableData.Rows[t][dipDirectionCol]);
                    double dip = Convert.ToDouble(structTableData.Rows[t][dipCol]);
                    bool dipValid = this.isDipValid(dip);

                    // The first style's font decides the USA azimuth turn for every row, and azm
                    // may change here before it is used for rotation and label placement.
                    bool azmValid = this.isDipDirectionValid(discoverCode, symbols[0].FontName, ref azm);

                    // The symbol depends on the raw dip, so a dip of exactly 0 or 90 can select a
                    // different Shape than other dips.
                    SymbolAsciiCode symbolChar = this.GetSymbolAsciiCodeForDiscoverCode(discoverCode, dip);
                    bool plotDip = PlotDipForStruct((int)symbolChar);

                    // && binds tighter than ||, so a row is skipped when its symbol is Unknown,
                    // when its dip is invalid and the symbol plots dip, or when its azimuth is
                    // invalid. Example: code 35 (TrendLine, no dip plotted) with dip 200 is still
                    // drawn, while code 1 with dip 200 is skipped.
                    bool processSymbol = !(symbolChar == SymbolAsciiCode.Unknown || (!dipValid && plotDip == true || !azmValid));

                    // Warnings are counted whether or not the row is drawn, so one row can add to
                    // more than one count.
                    if (!dipValid)
                    {
                        numDipWarning++;
                    }

                    if (!azmValid)
                    {
                        numAzmWarning++;
                    }

                    if (symbolChar == SymbolAsciiCode.Unknown)
                    {
                        numStructWarning++;
                    }

                    if (processSymbol)
                    {
                        // The style must match both the discover code and the chosen shape, so a
                        // style for code 1 with shape 33 does not apply to a row with dip 0, which
                        // needs shape 34. When nothing matches, the row is left unchanged and no
                        // warning is counted.
                        style = symbols.Where(s => s.DiscoverCode == discoverCode && s.Shape == (int)symbolChar).FirstOrDefault();

                        // LoadMapObject puts the row's object into the symbol variable, which
                        // UpdateSymbol restyles and DrawText reads for the symbol centre; the loop
                        // index t is passed as the record number.
                        if (style != null && this.LoadMapObject(t))
                        {
                            this.UpdateSymbol(t, (int)symbolChar, style.Colour, style.Size, style.FontName, style.FontStyle, azm);
                            // DrawText receives style.Size for the symbol length and plotDip as
                            // its dip-required flag.
                            this.DrawText(t, discoverCode, dip, azm, style.Size, dipValid, plotDip);
                        }
                    }

                    if (this._worker != null)
                    {
                        this._worker.ReportProgress(((t + 1) * 100) / structTableData.Rows.Count);
                    }
                }

                // The minimised window is restored to the size and position recorded in
                // SetMapWindow.
                if (this.Mapper.XYPositionSet)
                {
                    this.MapInfo.SetWindowSize(this.Mapper.ID, this.Mapper.XSize, this.Mapper.YSize, this.Mapper.XPos, this.Mapper.YPos, COORD_SYS_UNITS_CM);
                }

                // This is reached only after all rows are processed, and one message covers the
                // whole run.
                this.WarnUserInvalidData(numDipWarning, numAzmWarning, numStructWarning);
            }
            finally
            {
                // Restore the current font
                this.SetCurrentFont();
                // Fast edit goes back to true on the base table, the opposite of the false set
                // before the loop.
                this.MapInfo.SetTableFastEdit(this.BaseTable, true);
                this.MapInfo.SetEventProcessing(true);
                this.MapInfo.SetMapRedraw(this.Mapper.ID, true);
            }

            return true;

        }

        /// <summary>
        /// Draws the dip label for a row whose object is already loaded into the symbol variable,
        /// in the mode the constructor chose. A label is drawn only when the dip is valid, is not
        /// -99 and is required by the symbol, and when it is not exactly 0 or 90 unless
        /// ShowDipAt0And90 is set.
        /// </summary>
        public void DrawText(int rowId, int discoverCode, double dip, double azm, int symbolSize, bool dipValid, bool dipRequired)
        {
            double symbolCenterX = 0, symbolCenterY = 0;

            bool showDipLabel = true;

            if (dip == 0 || dip == 90)
            {
                if (!this.ShowDipAt0And90)
                {
                    showDipLabel = false;
                }
            }

            if (dipValid && dip != -99 && dipRequired)
            {
                if (showDipLabel)
                {
                    switch (this.LabType)
                    {
                        case LabelType.DisplayDipPlunge:
                            this.DrawTextInMapLayer(azm, rowId);
                            break;
                        case LabelType.DisplayDipCosmetic:
                            // The text is anchored at the centre of the object in the symbol
                            // variable, so LoadMapObject must have loaded this row first; if no
                            // centre is returned, no text is drawn.
                            if (this.MapInfo.GetCenterObjectXY(this._MBSymbObj, ref symbolCenterX, ref symbolCenterY))
                            {
                                // Both lengths scale a size by MapScale and divide by XYFactor.
                                // Example: size 12, scale 10000 and factor 1 give 12/100 ×
                                // 2.54/100 × 10000 = 30.48; font size 8 gives 20.32, which becomes
                                // about 32.62 after the division by 0.623.
                                double SL = symbolSize / 100.0 * 2.54 / 100 * this.MapScale / this.Mapper.XYFactor;
                                double TH = this.FontSize;
                                TH = (TH / 100) * (2.54 / 100) * this.MapScale / this.Mapper.XYFactor;
                                TH = TH / .623;

                                // For maps reported in degrees, both lengths are divided by
                                // DEGREE_FOR_TEXT before the text is placed.
                                if (this.Mapper.InDegrees)
                                {
                                    SL = SL / DEGREE_FOR_TEXT;
                                    TH = TH / DEGREE_FOR_TEXT;
                                }

                                // Convert.ToString uses the current culture, so a dip such as 45.5
                                // may print with a comma as the decimal separator on some systems.
                                this.DrawTextInCosmeticLayer(azm, discoverCode, Convert.ToString(dip), TH, SL, symbolCenterX, symbolCenterY);
                            }

                            break;
                    }
                }
            }
        }

        /// <summary> Update the Symbol in the Mapper</summary>
        public bool UpdateSymbol(int rowId, int symbolChar, int colour, int size, string fontName, int fontStyle, double azm)
        {
            bool success = false;

            // The rotation is 360 minus the azimuth, so azimuth 30 turns the symbol to 330 and
            // azimuth 0 gives 360.
            success = this.MapInfo.SetFontSymbol(_MBSymbObj, this.GetUpdatedClause(symbolChar, colour, size, fontName, fontStyle, (360 - azm)));

            // The object is written back to the row only if the new font symbol was applied, and
            // the result reports both steps.
            if (success)
            {
                success = this.MapInfo.SetTableFieldValue(this.StructTableName, OBJ_COL, this._MBSymbObj, rowId);
            }

            return success;
        }

        /// <summary> Exchange the Map Object</summary>
        public bool LoadMapObject(int rowId)
        {
            // The table is positioned on the record before its Obj column is loaded into the
            // symbol variable; if positioning fails, nothing is loaded.
            if (!this.MapInfo.SetTableCurrentRec(this.StructTableName, rowId))
            {
                return false;
            }

            return this.MapInfo.LoadObject(_MBSymbObj, this.StructTableName, false, false);
        }

        /// <summary> Exchange the Map Object when returning the object type</summary>
        public bool LoadMapObject(int rowId, out bool isPoint)
        {
            bool result = false;

            // && stops at a failed positioning, so LoadObject runs only when SetTableCurrentRec
            // succeeded.
            result = this.MapInfo.SetTableCurrentRec(this.StructTableName, rowId) && this.MapInfo.LoadObject(_MBSymbObj, this.StructTableName, false, false);

            // The type is read whether or not loading succeeded, so after a failure isPoint
            // describes the variable's current content.
            ObjectType ObjType = this.MapInfo.GetObjectType(_MBSymbObj);

            if (ObjType == ObjectType.Point)
            {
                isPoint = true;
            }
            else
            {
                isPoint = false;
            }

            return result;
        }

        /// <summary> Get the updated clause for the structure symbol</summary>
        private string GetUpdatedClause(int shape, int colour, int size, string fontName, int fontStyle, double rotation)
        {
            // InvariantCulture keeps a dot as the decimal separator, so (33, 255, 12, "ET
            // Structural", 0, 330.5) is produced the same way on any system.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}, {1}, {2}, \"{3}\", {4}, {5})", shape, colour, size, fontName, fontStyle, rotation);
        }

        /// <summary> Is the Dip value Valid for this symbol</summary>
        /// <param name="dip"> Dip value</param>
        public bool isDipValid(double dip)
        {
            // Valid dips are 0 to 90 inclusive plus the -99 marker for no dip; for example, 0, 90
            // and -99 pass, while -5 and 91 fail.
            if (dip < 0 || dip > 90)
            {
                if (dip != -99)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary> Is the Dip Direction Valid for this symbol</summary>
        /// <param name="discoverCode">Discover Code to determine whether the symbol is +90</param>
        /// <param name="fontName">Font Name to determine whether the symbol is ET USA</param>
        /// <param name="dipDirection"> Azimuth value</param>
        public bool isDipDirectionValid(int discoverCode, string fontName, ref double dipDirection)
        {
            // The range check runs on the azimuth as given, so 0 to 360 is allowed before any
            // shift.
            if (dipDirection < 0 || dipDirection > 360)
            {
                return false;
            }

            // Code 36 always turns by 90. Codes 18, 23, 26 and 39 turn by 90 only with the ET
            // Structural USA font. The turn wraps past north, so a raw 300 becomes 30.
            if (discoverCode != 36)
            {
                if (fontName == ET_STRUCTURAL_USA)
                {
                    switch (discoverCode)
                    {
                        case 18:
                        case 23:
                        case 26:
                        case 39:
                            dipDirection = (dipDirection + 90) % 360;
                            break;
                    }
                }
            }
            else
            {
                dipDirection = (dipDirection + 90) % 360;
            }

            return true;
        }

        /// <summary> Display a warning to the User if there are any invalid data</summary>
        private void WarnUserInvalidData(int dipWarningCount, int azmWarningCount, int structWarningCount)
        {
            // This builds one message with a header and a line for each non-zero count, separated
            // by newlines. Example: counts of 2, 0 and 1 give the header, then 2 invalid dip(s), a
            // newline, and 1 invalid struct code(s).
            StringBuilder sb = new StringBuilder();
            bool needsNewLine = false;
            bool needsWarningDialog = false;

            sb.Clear();
            sb.Append(
                string.Format(
                    "When applying structural symbol styles, the following invalid rules were detected: {0}", Environment.NewLine));

            if (dipWarningCount > 0)
            {
                sb.Append(string.Format("{0} invalid dip(s)", dipWarningCount));
                needsNewLine = true;
                needsWarningDialog = true;
            }

            if (azmWarningCount > 0)
            {
                if (needsNewLine)
                {
                    sb.Append(Environment.NewLine);
                }

                sb.Append(string.Format("{0} invalid azimuth(s)", azmWarningCount));
                needsNewLine = true;
                needsWarningDialog = true;
            }

            if (structWarningCount > 0)
            {
                if (needsNewLine)
                {
                    sb.Append(Environment.NewLine);
                }

                sb.Append(string.Format("{0} invalid struct code(s)", structWarningCount));

                needsNewLine = false;
                needsWarningDialog = true;
            }
            
            // When all counts are zero, no event is raised.
            if(needsWarningDialog)
            {
                this.OnProcessedInvalidDips(sb.ToString());
            }
        }
        #endregion  *----------------- WORKING METHODS ---------------*

        #region *------------- Destructor ----------*

        /// <summary> Dispose the MB variables</summary>
        public void Dispose()
        {
            // The variables are destroyed before the worker is disposed, and the worker is
            // disposed only if the processingTable constructor flag created it.
            this.DestroyObjectVariables();

            if (this._worker != null)
            {
                this._worker.Dispose();
            }
        }

        /// <summary> Destroy the Object Variables</summary>
        private void DestroyObjectVariables()
        {
            // The same four names are passed whichever constructor ran. The label font and text
            // variables are created only by the longer overloads, and the saved font only by
            // SetCurrentFontMarker.
            this.MapInfo.DestroyObjectVariable(this._MBOldFont);
            this.MapInfo.DestroyObjectVariable(this._MBSymbObj);
            this.MapInfo.DestroyObjectVariable(this._MBLabelFont);
            this.MapInfo.DestroyObjectVariable(this._MBTxtObj);
        }

        #endregion *------------- Destructor ----------*
    }
}
