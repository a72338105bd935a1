using System;

namespace Galrono {
    #region Flags and Enums

    /// <summary>
    /// Each outcome occupies its own nibble, so a failure flag can be tested on its own or together
    /// with its plain flag. All combines every defined bit and still fits in a short.
    /// </summary>
    [Flags]
    public enum LogOption : short {
        None = 0b0000_0000_0000_0000,
        Do = 0b0000_0000_0000_0001,
        Eval = 0b0000_0000_0001_0000,
        DoFailure = 0b0000_0001_0000_0000,
        EvalFailure = 0b0001_0000_0000_0000,
        /// <summary>
        /// AllFailure sets only the two failure bits, so it logs failed calls without logging the
        /// ones that succeed.
        /// </summary>
        AllFailure = DoFailure | EvalFailure,
        All = Do | Eval | AllFailure
    }

    /// <summary>
    /// Values start at 31 and run without gaps to 67, so a symbol code outside that range has no
    /// name here and will show up as a bare number.
    /// </summary>
    public enum SymbolStyle {
        Blank = 31,
        SquareFilled = 32,
        DiamondFilled = 33,
        CircleFilled = 34,
        StarFilled = 35,
        TriangleUpFilled = 36,
        TriangleDownFilled = 37,
        Square = 38,
        Diamond = 39,
        Circle = 40,
        Star = 41,
        TriangleUp = 42,
        TriangleDown = 43,
        Square3D = 44,
        TriangleUp3D = 45,
        Circle3D = 46,
        ArrowNE = 47,
        ArrrowSW = 48,
        CrossHair = 49,
        X = 50,
        Astrix = 51,
        Plane = 52,
        BuildingWithFlag = 53,
        Flag = 54,
        HelePad = 55,
        Cross = 56,
        TeePee = 57,
        Anchor = 58,
        Target = 59,
        House = 60,
        Sheild1 = 61,
        Sheild2 = 62,
        DrillRig = 63,
        CrossedPicks = 64,
        Church = 65,
        Building = 66,
        Pin3D = 67
    }

    /// <summary>
    /// Selector codes for querying a symbol style. Char, Size and FontName are only meaningful for
    /// some SymbolType kinds.
    /// </summary>
    public enum SymbolInfo {
        Char = 1,
        Color = 2,
        Size = 3,
        Angle = 4,
        FontName = 5,
        FontStyle = 6,
        Kind = 7,
        CustomName = 8,
        CustomStyle = 9
    }

    /// <summary>
    /// These column enums have no explicit values, so each member is its position in the table,
    /// counting from 0. Reordering the members changes which column a member points to.
    /// </summary>
    public enum DrillholeAssayColumns {
        HoleID,
        From,
        To
    }

    public enum DrillholeTrenchCollarColumns {
        HoleID,
        Easting,
        Northing,
        RL,
        Azimuth,
        Length
    }


    public enum DrillholeTrenchSurveyColumns {
        HoleID,
        Order,
        Azimuth,
        Length,
        Inclination,
        X,
        Y,
        Z,
        /// <summary>
        /// Holds the value of a TrenchSegmentLengths member, and SurveyType holds a
        /// TrenchSurveyType member.
        /// </summary>
        LengthType,
        SurveyType
    }

    public enum DrillholeCollarColumns {
        HoleID,
        Easting,
        Northing,
        RL,
        Azimuth,
        Dip,
        TotalDepth,
        /// <summary>
        /// Records whether downhole dip is stored as a negative or a positive number, so dips from
        /// different sources can be read the same way.
        /// </summary>
        DipNegativeOrPositive
    }

    public enum DrillholeSurveyColumns {
        HoleID,
        To,
        Azimuth,
        Dip
    }

    /// <summary>
    /// The numbers match the object type codes returned by the Type member of ObjectInfo. Unknown
    /// (0) covers any code outside 1 to 12.
    /// </summary>
    public enum ObjectType  // ReSharper disable once InconsistentNaming
    {
        Unknown = 0,
        Arc = 1,
        Ellipse = 2,
        Line = 3,
        PolyLine = 4,
        Point = 5,
        Frame = 6,
        Region = 7,
        Rect = 8,
        RoundRect = 9,
        Text = 10,
        Collection = 11,
        MultiPoint = 12
    }

    public enum SymbolType {
        Unknown = 0,
        MapInfo = 1,
        TrueType = 2,
        Bitmap = 3
    }

    public enum SelectionInfo {
        TableName = 1,
        SelectionName = 2,
        Count = 3
    }

    public enum MapperInfo {
        Zoom = 1,
        Scale = 2,
        CenterX = 3,
        CenterY = 4,
        MinX = 5,
        MinY = 6,
        MaxX = 7,
        MaxY = 8,
        NumLayers = 9,
        EditLayer = 10,
        XYUnits = 11,
        DistUnits = 12,
        AreaUnits = 13,
        Scrollbars = 14,
        Display = 15,
        NumThematic = 16,
        CoordSysClause = 17,
        CoordSysName = 18,
        MoveDuplicateNodes = 19,
        DistCalcType = 20,
        DisplayDMS = 21,
        CoordSysClauseWithBounds = 22,
        ClipType = 23,
        ClipRegion = 24
    }

    /// <summary>
    /// Trench tables take negative values so they can never collide with the drillhole codes. The
    /// ODBC variants use their base code followed by 1 (Survey 2 becomes 21, Assay 3 becomes 31),
    /// so a code's leading digit names its kind.
    /// </summary>
    public enum DrillholeProjectTableType {
        TrenchCollar = -1,
        TrenchSurvey = -2,


        Collar = 1,
        Survey = 2,
        ODBCSurvey = 21,
        Assay = 3,
        ODBCAssay = 31,
        Topography = 4,
        Geology = 5,
        OtherSurface = 6
    }

    public enum WindowState {
        Normal = 0,
        Minimised = 1,
        Maximised = 2,
        Unknown = 3
    }

    public enum ColorTableType {
        Unknown = 0,
        DiscoverCLR = 1,
        GeosoftTBL = 2,
        GeosoftValueTBL = 3,
        ProfileAnalysisLUT = 4,
        PercentCLR = 5,
        VerticalMapperVCP = 6
    }

    /// <summary>
    /// There is no member with value 2. Unknown is 3, so a cast from 2 still gives an unnamed
    /// value.
    /// </summary>
    public enum DistanceType {
        Spherical = 0,
        Cartesian = 1,
        Unknown = 3
    }

    public enum MapInfoLocations {
        PreferenceFile = 0,
        DefaultWorkspaceFile = 1,
        ColorFile = 2,
        PenFile = 3,
        FontFile = 4,
        AbbreviationFile = 5,
        ProjectionFile = 6,
        MenuFile = 7,
        CustomSymbolDir = 8,
        ThemeTemplateDir = 9,
        GraphDir = 10
    }

    /// <summary>
    /// Several names share one number because the host reads the same attribute code differently
    /// depending on the object type. A switch cannot list two names with the same value, and
    /// ToString on such a value may return any of them.
    /// </summary>
    public enum ObjectInfo {
        // Common attributes
        Type = 1,
        Pen = 2,
        Font = 2, // When combined with ObjectType=TEXT, this extracts Text font information.
        Symbol = 2,
        Brush = 3, // When combined with ObjectType=TEXT, this extracts TextString information.
        TextString = 3,
        Smooth = 4,
        FrameWin = 4,
        TextSpacing = 4, // When combined with ObjectType=TEXT, this extracts Text spacing type.
        Justify = 5,
        FrameTitle = 6,
        TextArrow = 6,
        FillFrame = 7,
        /// <summary>
        /// NumPoints and NumPolygons sit outside the 1 to 15 sequence, so they are not followed by
        /// a gap in the numbering.
        /// </summary>
        NumPoints = 20,
        NumPolygons = 21,

        Region = 8,

        PLine = 9,

        MPoint = 10,

        NonEmpty = 11,

        ZUnitSet = 12,
        ZUnit = 13,
        HasZ = 14,

        HasM = 15
    }

    public enum LayerInfoType {
        Normal = 0,
        Cosmetic = 1,
        Image = 2,
        Thematic = 3,
        Grid = 4,
        WMS = 5,
        TileServer = 6
    }

    /// <summary>
    /// Code 2 is not defined, so the numbering jumps from Name to Type.
    /// </summary>
    public enum WindowInfo {
        Name = 1,
        Type = 3,
        Width = 4,
        Height = 5,
        X = 6,
        Y = 7,
        TopMost = 8,
        State = 9,

        /// <summary>
        /// Table and LegendsMap share 10, and which of the two applies depends on the window type
        /// being queried.
        /// </summary>
        Table = 10,
        LegendsMap = 10,

        Open = 11,
        hWnd = 12,
        WindowID = 13,
        Workspace = 14,
        CloneWindow = 15,
        SysMenuClose = 16,
        AutoScroll = 17,
        SmartPan = 18,
        SnapMode = 19,
        SnapThreshold = 20,
        PrinterName = 21,
        PrinterOrient = 22,
        PrinterCopies = 23,
        PrinterPaperSize = 24,
        PrinterLeftMargin = 25,
        PrinterRightMargin = 26,
        PrinterTopMargin = 27,
        PrinterBottomMargin = 28,
        PrinterBorder = 29,
        PrinterTrueColor = 30,
        PrinterDither = 31,
        PrinterMethod = 32,
        PrinterTransparantRaster = 33,
        PrinterTransparantVector = 34,
        ExportBorder = 35,
        ExportTrueColor = 36,
        ExportDither = 37,
        ExportTransparentRaster = 38,
        ExportTransparentVector = 39,
        PrinterScalePatterns = 40,
        ExportAntialiasing = 41,
        ExportThreshold = 42,
        ExportMaskSize = 43,
        ExportFilter = 44,
        EnhancedRendering = 45,
        SmoothText = 46,
        SmoothImage = 47,
        SmoothVector = 48
    }

    /// <summary>
    /// Coordinates share codes with their per-type aliases, so the attribute you get back depends
    /// on the object type. For example, code 1 is MinX for a region, LineBeginX for a line and
    /// PointX for a point.
    /// </summary>
    public enum ObjectGeography {
        // Attributes for all types
        MinX = 1, // When combined with ObjectType=ARC OR LINE, this is LineBeginX.
        LineBeginX = 1, // Attribute available only when combined with ObjectType=ARC or LINE
        PointX = 1, // Attribute available only when combined with ObjectType=POINT
        MinY = 2, // When combined with ObjectType=ARC OR LINE, this is LineBeginY.
        LineBeginY = 2, // Attribute available only when combined with ObjectType=ARC or LINE
        PointY = 2, // Attribute available only when combined with ObjectType=POINT
        MaxX = 3, // When combined with ObjectType=ARC OR LINE, this is LineEndX.
        LineEndX = 3, // Attribute available only when combined with ObjectType=ARC or LINE
        MaxY = 4, // When combined with ObjectType=ARC OR LINE, this is LineEndY.
        LineEndY = 4, // Attribute available only when combined with ObjectType=ARC or LINE
        ArcBeginAngle = 5, // When combined with ObjectType=ARC, this is ArcBeginAngle.
        TextLineX = 5, // Attribute available only when combined with ObjectType=TEXT
        RoundRadius = 5, // Attribute available only when combined with ObjectType=ROUNDRECT
        ArcEndAngle = 6, // When combined with ObjectType=ARC, this is ArcEndAngle.
        TextLineY = 6, // Attribute available only when combined with ObjectType=TEXT
        TextAngle = 7 // Attribute available only when combined with ObjectType=TEXT
    }

    public enum TableInfo {
        Name = 1,
        Num = 2,
        Type = 3,
        NCols = 4,
        Mappable = 5,
        ReadOnly = 6,
        Temp = 7,
        NRows = 8,
        Edited = 9,
        FastEdit = 10,
        Undo = 11,
        MappableTable = 12,
        UserMap = 13,
        UserBrowse = 14,
        UserClose = 15,
        UserEditable = 16,
        UserRemoveMap = 17,
        UserDisplayMap = 18,
        TabFile = 19,
        MinX = 20,
        MinY = 21,
        MaxX = 22,
        MaxY = 23,
        Seamless = 24,
        CoordSysMinX = 25,
        CoordSysMinY = 26,
        CoordSysMaxX = 27,
        CoordSysMaxY = 28,
        CoordSysClause = 29,
        CoordSysName = 30,
        NRefs = 31,
        SupportMZ = 32,
        ZUnitSet = 33,
        ZUnit = 34,
        BrowserList = 35,
        ThemeMetadata = 36,
        CoordSysClauseWithoutBounds = 37,
        Description = 38
    }

    public enum TableType {
        Unknown = 0,
        Base = 1,
        Result = 2,
        View = 3,
        Image = 4,
        Linked = 5,
        ///<summary>WMS Layer</summary>
        WMS = 6,
        ///<summary>Feature Server (WFS) Layer</summary>
        WFS = 7,
        ///<summary>FME Connector Layer</summary>
        FME = 8,
        ///<summary>Tile Server Layer</summary>
        TileServer = 9,
        ShapeFile = 10
    }

    public enum SystemInfo {
        Platform = 1,
        AppVersion = 2,
        MIVersion = 3,
        RunTime = 4,
        CharSet = 5,
        CopyProtected = 6,
        ApplicationWnd = 7,
        DDEStatus = 8,
        MapInfoWnd = 9,
        NumberFormat = 10,
        DateFormat = 11,
        DigInstalled = 12,
        DigMode = 13,
        MIPlatform = 14,
        MDIClientWnd = 15,
        ProductLevel = 16,
        AppIDispatch = 17
    }

    /// <summary>
    /// Success is the only positive result and NotImplemented is 0. Every error is negative, so a
    /// test of result &lt; 0 catches all of them.
    /// </summary>
    public enum Result {
        /// <summary>
        /// Operation has been successfully
        /// </summary>
        Success = 1,

        NotImplemented = 0,

        ErrorCreatingField = -1,
        AbortedByUser = -2,
        ErrorSavingTable = -3,
        ErrorProcessingObj = -4,
        ErrorProcessingValue = -5
    }

    public enum LayerInfo {
        Name = 1,
        /// <summary>
        /// Logical(bool): whether or not the layer is editable
        /// </summary>
        Editable = 2,
        /// <summary>
        /// Logical(bool): whether or not the layer is selectable
        /// </summary>
        Selectable = 3,
        ZoomLayered = 4,
        ZoomMin = 5,
        ZoomMax = 6,
        Cosmetic = 7,
        Path = 8,
        Display = 9,
        OverlayLine = 10,
        OverlayPen = 11,
        OverlayBrush = 12,
        OverlaySymbol = 13,
        OverlayFont = 14,
        LabelExpression = 15,
        LabelLt = 16,
        LabelCurrentFont = 17,
        LabelFont = 18,
        LabelParallel = 19,
        LabelPos = 20,
        Arrows = 21,
        Nodes = 22,
        Centroids = 23,
        Type = 24,
        LabelVisibility = 25,
        LabelZoomMin = 26,
        LabelZoomMax = 27,
        LabelAutoDisplay = 28,
        LabelOverlap = 29,
        LabelDuplicates = 30,
        LabelOffset = 31,
        LabelMax = 32,
        LabelPartialsegs = 33,
        HotlinkExpression = 34,
        HotlinkMode = 35,
        HotlinkRelative = 36,
        HotlinkCount = 37,
        LabelOrientation = 38,
        LayerAlpha = 39,
        LayerTranslucency = 40,
        LabelAlpha = 41,
        LayerListId = 42,
        ParentGroupId = 43,
        OverrideStyleCount = 44,
        OverrideLabelCount = 45,
        OverrideStyleCurrent = 46,
        OverrideLabelCurrent = 47,
        OverrideLineCount = 48,
        OverridePenCount = 49,
        OverrideBrushCount = 50,
        OverrideSymbolCount = 51,
        OverrideFontCount = 52
    }


    public enum MenuInfo {
        /// <summary>
        /// Numeric: state of menu item; 1=enabled, 0=disabled
        /// </summary>
        Enabled = 1,
        /// <summary>
        /// Numeric: check state of menu item; 0=unchecked, 1=checked
        /// </summary>
        Checked = 2,
        /// <summary>
        /// Logical: true if menu item is checkable
        /// </summary>
        Checkable = 3,
        /// <summary>
        /// Logical: true if we should show or hide the menu
        /// </summary>
        ShowHideable = 4,
        /// <summary>
        /// String: The accelerator text for the item. MapBasic string functions do not affect this setting
        /// </summary>
        Accelerator = 5,
        Text = 6,
        /// <summary>
        /// String: Text display on the status bar when the item on the menu is chosen via the keyboard.
        /// If a Help message is not given, or is an empty string, the default message will be displayed.
        /// </summary>
        HelpMessage = 7,
        /// <summary>
        /// String: User app function which is called when user selects the item
        /// </summary>
        Handler = 8,
        /// <summary>
        /// Numeric: ID of the menu item passed to the menu handler and returned by Menu Handler()
        /// </summary>
        ID = 9
    }

    /// <summary>
    /// Values are host menu command codes.
    /// </summary>
    public enum MenuCommand {
        // ReSharper disable UnusedMember.Local
        /// <summary>
        /// Opens a new Map window with a blank, untitled Mapper.
        /// </summary>
        FileNew = 101,
        /// <summary>
        /// Opens an existing MapInfo table and adds it to a Mapper.
        /// </summary>
        FileOpen = 102,
        FileOpenDBMS = 125,
        FileOpenUniversalData = 126,
        /// <summary>
        /// Closes the active Mapper or Browser window, and removes the table from the MapInfo session.
        /// </summary>
        FileCloseTable = 103,
        FileCloseDMBS = 124,
        /// <summary>
        /// Closes all Mapper and Browser windows, and removes all tables from the MapInfo session.
        /// </summary>
        FileCloseAll = 104,
        /// <summary>
        /// Saves the active table to disk.
        /// </summary>
        FileSaveTable = 105,
        /// <summary>
        /// Saves the active window as a new MapInfo table.
        /// </summary>
        FileSaveCopyAs = 106,
        FileSaveQuery = 117,
        FileSaveWorkspace = 109,
        FileRevert = 107,
        FileRun = 110,
        FileSaveWindowAs = 609,
        FilePageSetup = 111,
        FilePrint = 112,
        FileExit = 113,
        EditUndo = 201,
        EditCut = 202,
        EditCopy = 203,
        EditPaste = 204,
        EditClear = 205,
        EditClearObject = 206,
        QueryShowSelection = 306,
        QueryUnselectAll = 304,
        ZoomLayer = 807,
        FormatPickPen = 501,
        FormatPickFill = 502,
        FormatPickSymbol = 503,
        FormatPickFont = 504,
        SClass_LineStyle = 1301,
        SClass_AreaStyle = 1302,
        SClass_PointStyle = 1303,
        SClass_FontStyle = 1304,
        Options_TextStyle = 1304,
        ToolSelector = 1701,
        /// <summary>
        /// Window > Close All: closes every window and leaves the tables open.
        /// </summary>
        MI_WINDOW_CLOSEALL = 620
        // ReSharper restore UnusedMember.Local
    }

    /// <summary>
    /// Tells whether trench survey lengths are running totals along the trench (Cumalative) or the
    /// length of each individual segment.
    /// </summary>
    public enum TrenchSegmentLengths {
        Cumalative = 0,
        Segments = 1
    }

    public enum TrenchSurveyType {
        XYZ = 0,
        DistanceBearing = 1
    }

    /// <summary>
    /// Code 3 is not defined, so Color comes directly after Pattern at 4.
    /// </summary>
    public enum PenInfo {
        Width = 1,
        Pattern = 2,
        Color = 4,
        Index = 5,
        Interleaved = 6
    }


    public enum BrushInfo {
        Pattern = 1,
        Foreground = 2,
        Background = 3
    }

    /// <summary>
    /// Style comes back as a bitmask, so a single style must be checked with a bitwise test, not
    /// with equality.
    /// </summary>
    public enum FontInfo {
        Name = 1,
        Style = 2, // Returns style settings bit-mapped as a 32-bit integer; 
        // see SetStyle for list of bit values.
        Size = 3,
        Foreground = 4,
        Background = 5
    }

    public enum ColumnInfo {
        Name = 1,
        Num = 2,
        Type = 3,
        Width = 4,
        DecimalPlaces = 5,
        Indexed = 6,
        Editable = 7
    }

    /// <summary>
    /// None is -1 and lies outside the host codes, so it can mark a missing type without clashing
    /// with a real column type. Time and DateTime have numbers well apart from 1 to 8, so a range
    /// check over 1 to 8 leaves them out.
    /// </summary>
    public enum ColumnType {
        None = -1, // Assumed value as no value exist for None

        Char = 1,
        Decimal = 2,
        Integer = 3,
        SmallInt = 4,
        Date = 5,
        Logical = 6,
        /// <summary>
        /// Column does not hold "Database Data" but does hold Graphic (Vector) data
        /// </summary>
        Graphic = 7,
        Float = 8,
        Time = 37,
        DateTime = 38
    }

    public enum ProgressDisplayStyle {
        Infinite = 0,
        LeftToRight = 1,
        RightToLeft = 2,
        BottomToTop = 3,
        TopToBottom = 4
    }

    public enum LayerInfoDisplay {
        Off = 0,
        Graphic = 1,
        Global = 2,
        Value = 3
    }

    #endregion
}
