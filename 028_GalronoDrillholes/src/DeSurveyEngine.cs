/*
 * Turns drillhole and trench collar and survey records into 3D traces and writes them into output
 * tables, either in plan or projected onto a vertical section, together with downhole intervals,
 * annotation and a ground-surface line. CreateDeSurvey drives a run. SetupProjectTables resolves
 * tables and field names, CreateGraphicsStream builds one output chain per table, and
 * ChooseDesurveyMethod picks the coordinate builder applied to every hole. Per hole, SaveSurvey
 * and GetDownholeCoords feed the streams while the Annotation methods write to one shared
 * annotation stream. Projection-plane events report clipping and projected positions back through
 * fields that SaveSurvey resets before drawing and reads afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Galrono.IO.Drillholes;
using Galrono.GraphicsStream;
using Galrono.Core.Geometry;
using Galrono.Drillholes.Properties;

namespace Galrono.Drillholes
{
  using GraphicsStream = Galrono.GraphicsStream.GraphicsStream;

  /// <summary>
  /// Configuration lives in properties that keep their values between runs; CreateDeSurvey clears
  /// only the output lists and per-run section state. Event handlers and annotation helpers read
  /// the current hole, stream and flags from fields, so one instance runs one de-survey at a time.
  /// </summary>
  public class DeSurveyEngine
  {
    #region Constants
    /// <summary>
    /// Degrees-to-radians factor (π/180); azimuths, bearings and dips are multiplied by it before
    /// Math.Sin and Math.Cos.
    /// </summary>
    private const double DTOR = 0.017453292519943295;
    /// <summary>
    /// Tick length in paper millimetres; MillimetersToPixels turns it into ground units at the
    /// preferred scale, e.g. 1 mm at 1:500 in metres gives 0.5.
    /// </summary>
    private const double TICK_LENGTH = 1.0;  
    #endregion

    #region Unsorted Contructor Variables
    /// <summary>
    /// Table connection used for queries, record reads, object commands and metadata writes
    /// throughout the run.
    /// </summary>
    private MIConnection _mapInfo;

    private DrillholeProject _drillholeProject;
    private DrillholeTable _collarTable;
    private DrillholeTable _surveyTable;
    /// <summary>
    /// Polygon table whose shapes are crossed with the section line to colour the surface line;
    /// when it is null the surface line falls back to the grid or to straight joins.
    /// </summary>
    private DrillholeTable _polygonTable;

    /// <summary>
    /// Name of the polygon ID field; it is passed to the intersection query so each crossing
    /// carries its polygon's ID.
    /// </summary>
    private string _polygonID; //polygonID field

    /// <summary>
    /// These hold field names, not values, filled by SetupProjectTables from the project's field
    /// map. An empty hole-ID name skips the collar lookup.
    /// </summary>
    private string _collarHoleID;
    private string _collarEasting;
    private string _collarNorthing;
    private string _collarRL;
    private string _collarAzimuth;
    private string _collarDip;
    private string _collarLength;

    /// <summary>
    /// Survey-table field names. _surveyOrder is the ORDER BY field: the depth field for drillholes
    /// and the order field for trenches.
    /// </summary>
    private string _surveyHoleID;
    private string _surveyOrder;
    private string _surveyAzimuth;
    private string _surveyLength;
    private string _surveyInclination;
    private string _surveyX;
    private string _surveyY;
    private string _surveyZ;

    /// <summary>
    /// Which survey source exists, set by SetupProjectTables: None when the mode has no survey
    /// table, otherwise Downhole, TrenchDecl or TrenchXYZ.
    /// </summary>
    private Survey_Type _surveyType;
    /// <summary>
    /// Topography grid cell size, read when the grid opens; the X size is the sampling step for
    /// grid surface lines.
    /// </summary>
    private double _topoCellSizeX;
    private double _topoCellSizeY;
    /// <summary>
    /// Height added to grid-derived trench heights before unit scaling; zero for drillholes and the
    /// project's trench offset for trenches.
    /// </summary>
    private double _zOffset;
    
    /// <summary>
    /// Annotation stream shared by all Annotation methods; AnnotationCreationStart creates it and
    /// AnnotationCreationEnd finishes it and sets it to null.
    /// </summary>
    private GraphicsStream _gsAnnotations = null;

    /// <summary>
    /// Output paths and their kinds are kept index-aligned. CreateGraphicsStream and
    /// AnnotationCreationStart always append to both together, and CreateDeSurvey later walks them
    /// in parallel to write metadata.
    /// </summary>
    private List<string> _outputFiles = new List<string>();
    private List<Table_Type> _outputFileTypes = new List<Table_Type>();
    /// <summary>
    /// How trench survey lengths are read: as cumulative distances from the collar or as
    /// independent segment lengths.
    /// </summary>
    private CosteanSegmentLengthType _lengthType;

    /// <summary>
    /// Sign applied to each dip before it becomes an angle. It is 1 when the project treats
    /// negative dip as downward and -1 otherwise, so a downward hole always ends up with a negative
    /// angle whose sine lowers Z. Trenches always use 1.
    /// </summary>
    private double _dipModifier;

    /// <summary>
    /// Hole being processed; the clip handler reads it to label a section-entry point with the
    /// right ID.
    /// </summary>
    private string _currentProcessingHoleID;

    /// <summary>
    /// Set by gsPlane_OnLineClipped while a survey is drawn. SaveSurvey clears both flags before
    /// drawing and copies them to its out parameters afterwards.
    /// </summary>
    private bool _clippedSurveyOther;
    private bool _clippedSurveyBegin;
    /// <summary>
    /// Set by annotation_OnLineClipped when a surface-line piece is cut at a plane edge;
    /// SaveSurfaceLine clears it before each piece and checks it after.
    /// </summary>
    private bool _clippedAnnotation;

    /// <summary>
    /// Set when a run sees an exaggeration other than 1; it gates the calls that exaggerate or
    /// unexaggerate whole arrays.
    /// </summary>
    private bool _isVerticallyExaggerated;

    /// <summary>
    /// Tick length in ground units, derived from TICK_LENGTH at the preferred scale and shared by
    /// the end-of-hole and depth ticks.
    /// </summary>
    private double _tickLengthPixels;
    #endregion

    /// <summary>
    /// Native handle to the topography grid, IntPtr.Zero when none is open; grid lookups check it
    /// first.
    /// </summary>
    private System.IntPtr _hTopoGrid = IntPtr.Zero;
    /// <summary>
    /// While true, gsPlane_OnLineOutput stores each projected start point into _lastOutput.
    /// SaveSurvey turns it off after the first drawn piece, so that value stays the projected start
    /// of the hole.
    /// </summary>
    private bool _captureOutput;
    private Point2D _lastOutput = new Point2D();

    private List<PointF> _enterSectionCoords = new List<PointF>();
    private List<PointF> _exitSectionCoords = new List<PointF>();

    /// <summary>
    /// False origin written to section metadata. It is reset to 0 per run and set only when a
    /// single-plane projection picks its own offset.
    /// </summary>
    private double _falseOriginX = 0;

    /// <summary>
    /// Row values for the annotation table: index 0 is ID, 1 is NumVal and 2 is StrVal, matching
    /// the order in which AnnotationCreationStart adds the fields. Annotation methods set StrVal
    /// before a write and clear it afterwards.
    /// </summary>
    private ArrayList _annotationMetadata = new ArrayList();
    /// <summary>
    /// Both unit names are replaced by SetupProjectTables. They feed DepthConversionFactor and the
    /// scaling of fonts and ticks.
    /// </summary>
    private string _depthUnits = "m";
    private string _collarUnits = "m";

    // Properties
    private Survey_Mode _surveyMode;
    /// <summary>
    /// Chooses drillhole or trench tables in SetupProjectTables and the trench-specific branches of
    /// the coordinate builders and metadata.
    /// </summary>
    public Survey_Mode SurveyMode
    {
      get { return _surveyMode; }
      set { _surveyMode = value; }
    }

    private Downhole_Desurvey_Method _downholeDesurveyMethod = Downhole_Desurvey_Method.MidPoint;
    /// <summary>
    /// Drillhole coordinate builder used by ChooseDesurveyMethod; trench survey types ignore it.
    /// </summary>
    public Downhole_Desurvey_Method DownholeDesurveyMethod
    {
      get { return _downholeDesurveyMethod; }
      set { _downholeDesurveyMethod = value; }
    }

    private IGSPoint[] _sectionLine;
    /// <summary>
    /// Setting the line recomputes origin, total length and orientation from its first segment.
    /// When the points are not 3D, the origin Z keeps its current value. A null or empty array
    /// throws in SetupSectionFromLine.
    /// </summary>
    public IGSPoint[] SectionLine
    {
      get { return _sectionLine; }
      set 
      { 
        _sectionLine = value;
        double sectSegmentLength;
        SetupSectionFromLine(_sectionLine,0,out _sectOriginX, out _sectOriginY, out _sectOriginZ, out sectSegmentLength,
                              out _sectLength, out _sectOrientationDeg);
      }
    }

    private bool _processLineCorners = true;
    /// <summary>
    /// When true, each plane except the last is lengthened by the envelope width, so points just
    /// past a bend, within one envelope width, also project onto the earlier segment.
    /// </summary>
    public bool ProcessLineCorners
    {
      get { return _processLineCorners; }
      set { _processLineCorners = value; }
    }

    private double _envelopeWidth;
    /// <summary>
    /// Width passed to each projection plane; it is also the buffer distance for the envelope
    /// object and the corner overrun length.
    /// </summary>
    public double SectionEnvelopeWidth
    {
      get { return _envelopeWidth; }
      set { _envelopeWidth = value; }
    }

    private double _sectOriginX;
    /// <summary>
    /// Section origin. The SectionLine setter overwrites it, and it is used directly when the line
    /// has two points or fewer or is built from these properties.
    /// </summary>
    public double SectionOriginX
    {
      get { return _sectOriginX; }
      set { _sectOriginX = value; }
    }

    private double _sectOriginY;
    public double SectionOriginY
    {
      get { return _sectOriginY; }
      set { _sectOriginY = value; }
    }

    private double _sectOriginZ;
    /// <summary>
    /// Reference height for vertical exaggeration: exaggerated Z values are stretched about it.
    /// </summary>
    public double SectionOriginZ
    {
      get { return _sectOriginZ; }
      set { _sectOriginZ = value; }
    }

    private double _sectLength;
    /// <summary>
    /// Total section length. When no line is set, CreateDeSurvey builds a two-point line from
    /// origin, length and orientation.
    /// </summary>
    public double SectionLength
    {
      get { return _sectLength; }
      set { _sectLength = value; }
    }

    private double _sectOrientationDeg;
    /// <summary>
    /// Section bearing in degrees; CreateSectionLine treats 0 as +Y and 90 as +X.
    /// </summary>
    public double SectionOrientation
    {
      get { return _sectOrientationDeg; }
      set { _sectOrientationDeg = value; }
    }

    private Plot_Type _plotType = Plot_Type.Plan;
    /// <summary>
    /// Plan writes true coordinates in the collar table's coordinate system; Section projects
    /// through planes into a non-earth system.
    /// </summary>
    public Plot_Type PlotType
    {
      get { return _plotType; }
      set { _plotType = value; }
    }

    private MIPen _surfaceLineStyle = new MIPen(MIPen.KnownPatterns.Solid);
    /// <summary>
    /// Pattern, width and colour for the surface line; its colour is also the fallback between
    /// polygon crossings.
    /// </summary>
    public MIPen SurfaceLineStyle
    {
      get { return _surfaceLineStyle; }
      set { _surfaceLineStyle = value; }
    }

    private bool _surfaceLine = true;
    /// <summary>
    /// Enables the ground-surface line, which is drawn only in Section plots.
    /// </summary>
    public bool SurfaceLine
    {
      get { return _surfaceLine; }
      set { _surfaceLine = value; }
    }

    private string[] _holeIDArray;
    /// <summary>
    /// Hole IDs processed in order by CreateDeSurvey; they must be set before the run, and the
    /// array's length sizes the progress range.
    /// </summary>
    public string[] HoleProcessingArray
    {
      get { return _holeIDArray; }
      set { _holeIDArray = value; }
    }

    private bool _clipToSectionEnds = true;
    public bool ClipToSectionEnds
    {
      get { return _clipToSectionEnds; }
      set { _clipToSectionEnds = value; }
    }

    private string _outputBaseFilename;
    /// <summary>
    /// Its directory and name stem form every output table name, e.g. out/sect.tab gives
    /// out/sectD.tab, out/sect1.tab and out/sectA.tab.
    /// </summary>
    public string OutputBaseFilename
    {
      get { return _outputBaseFilename; }
      set { _outputBaseFilename = value; }
    }

    public string[] OutputFilenames
    {
      get { return _outputFiles.ToArray(); }
    }

    private bool _showCollarLabel = true;
    public bool ShowCollarLabel
    {
      get { return _showCollarLabel; }
      set { _showCollarLabel = value; }
    }

    private bool _showEOHCollarLabel = false;
    /// <summary>
    /// Writes the hole ID just below the end-of-hole point.
    /// </summary>
    public bool ShowEOHCollarLabel
    {
      get { return _showEOHCollarLabel; }
      set { _showEOHCollarLabel = value; }
    }

    private bool _showEOHLabelAndTick = false;
    /// <summary>
    /// Draws a short horizontal tick at the end of hole, labelled with the vertical difference
    /// between the first drawn point and the end.
    /// </summary>
    public bool ShowEOHLabelAndTick
    {
      get { return _showEOHLabelAndTick; }
      set { _showEOHLabelAndTick = value; }
    }

    private bool _showDepthTicks = false;
    public bool ShowDepthTicks
    {
      get { return _showDepthTicks; }
      set { _showDepthTicks = value; }
    }

    private double _depthTickInterval = 50.0;  // Ticks are in the units of the collar table.
    /// <summary>
    /// Spacing of depth ticks, compared against the along-hole depths from GetDownHoleDepths.
    /// </summary>
    public double DepthTickInterval
    {
      get { return _depthTickInterval; }
      set { _depthTickInterval = value; }
    }

    private double _tickLabelOffset = 10.0; // All Dimensions are in mm.
    /// <summary>
    /// Distance from the hole at which tick labels sit. When it is shorter than the tick, ticks are
    /// drawn on the opposite side.
    /// </summary>
    public double TickLabelOffset
    {
      get { return _tickLabelOffset; }
      set { _tickLabelOffset = value; }
    }

    private int _tickLabelEveryNth = 1;
    /// <summary>
    /// Labels the ticks whose index is a multiple of this value (0, N, 2N...). It must be non-zero
    /// because it is used as a modulo divisor.
    /// </summary>
    public int TickLabelEveryNth
    {
      get { return _tickLabelEveryNth; }
      set { _tickLabelEveryNth = value; }
    }

    private double _preferedScale = 500.0;
    /// <summary>
    /// Map scale denominator used to turn paper millimetres and font points into ground units.
    /// </summary>
    public double PreferedScale
    {
      get { return _preferedScale; }
      set { _preferedScale = value; }
    }

    private double _verticalExaggeration = 1.0;
    /// <summary>
    /// Factor applied to Z about SectionOriginZ; any value other than 1 turns exaggeration on.
    /// </summary>
    public double VerticalExaggeration
    {
      get { return _verticalExaggeration; }
      set { _verticalExaggeration = value; }
    }

    private Font _labelFont = new Font("Arial",9);
    /// <summary>
    /// Family and point size feed the annotation stream's font in AnnotationCreationStart.
    /// </summary>
    public Font LabelFont
    {
      get { return _labelFont; }
      set { _labelFont = value; }
    }

    private Color _labelFontColor = Color.Black;
    public Color LabelFontColor
    {
      get { return _labelFontColor; }
      set { _labelFontColor = value; }
    }

    private bool _addResultToProject = false;
    /// <summary>
    /// When true, the base filename is registered as a section in the drillhole project after the
    /// tables are written.
    /// </summary>
    public bool AddResultToProject
    {
      get { return _addResultToProject; }
      set { _addResultToProject = value; }
    }

    public DrillholeProject DrillholeProject
    {
      get { return _drillholeProject; }
    }

    public MIConnection MapInfo
    {
      get { return _mapInfo; }
    }

    /// <summary>
    /// Mutable 3D point with public fields, exposed to the graphics stream through explicit
    /// interface members. Tag holds the source row index as an int for survey and interval points,
    /// or the depth text for tick points; SaveSurvey casts it back to int.
    /// </summary>
    public struct Point3D : IGSPoint3D
    { 
      public double X;
      public double Y;
      public double Z;
      public Object Tag;
      double IPoint2D.X
      {
        get
        { return X; }
        set
        { X = value; }
      }
      double IPoint2D.Y
      {
        get
        { return Y; }
        set
        { Y = value; }
      }
      double IPoint3D.Z
      {
        get
        { return Z; }
        set
        { Z = value; }
      }
    }
    /// <summary>
    /// 2D counterpart, used for projected positions captured from plane output events.
    /// </summary>
    private struct Point2D : IGSPoint
    { 
      public double X;
      public double Y;
      public Object Tag;
      double IPoint2D.X
      {
        get
        { return X; }
        set
        { X = value; }
      }
      double IPoint2D.Y
      {
        get
        { return Y; }
        set
        { Y = value; }
      }
      
    }
    #region Enums
    /// <summary>
    /// None means there is no survey table. TrenchDecl trenches step by bearing, inclination and
    /// length, and TrenchXYZ trenches read coordinates per row.
    /// </summary>
    public enum Survey_Type
    {
      None,
      TrenchDecl,
      TrenchXYZ,
      Downhole
    }

    public enum Survey_Mode
    {
      Downhole,
      Trench
    }
    public enum Plot_Type
    {
      Section,
      Plan
    }

    public enum Downhole_Desurvey_Method
    {
      PointToPoint,
      MidPoint,
      VertialOnly
    }
    /// <summary>
    /// Kind of each output table, stored alongside its path and used to pick which metadata to
    /// write.
    /// </summary>
    private enum Table_Type
    {
      Survey,Collar,Anotation,Downhole
    }
    #endregion

    /// <summary>
    /// Only stores the connection and project; tables and field names are resolved later by
    /// SetupProjectTables.
    /// </summary>
    public DeSurveyEngine(MIConnection miConnection, DrillholeProject project)
    {
      _mapInfo = miConnection;
      _drillholeProject = project;
    }
    
    /// <summary>
    /// The origin comes from the point at segmentStartPoint, and orientation and segment length
    /// come from the segment starting there, while total length sums every segment. Z is read from
    /// that point only when the first point is 3D, otherwise from the current origin Z. Example:
    /// points (0,0), (0,100), (100,100) with segment 1 give origin (0,100), segment length 100 and
    /// total 200. The orientation is Atan2 converted to degrees (×180/π) and then made north-based.
    /// A start index at the last point leaves orientation and segment length at 0.
    /// </summary>
    void SetupSectionFromLine(IGSPoint[] sectionLine, int segmentStartPoint, out double sectOriginX, out double sectOriginY, 
                              out double sectOriginZ, out double sectSegmentLength, out double sectTotalLength, out double sectOrientationDeg)
    {
      sectOriginX = sectionLine[segmentStartPoint].X;
      sectOriginY = sectionLine[segmentStartPoint].Y;
      if (sectionLine[0] is IGSPoint3D)
      {
        sectOriginZ = ((IGSPoint3D)sectionLine[segmentStartPoint]).Z;
      } else
      {
        sectOriginZ = this._sectOriginZ; 
      }
      sectTotalLength = 0.0;
      sectOrientationDeg = 0.0;
      sectSegmentLength = 0.0;
      double lx, ly, deg;
      for (int i = 0; i < sectionLine.Length - 1; i++)
      {
        lx = sectionLine[i + 1].X - sectionLine[i].X;
        ly = sectionLine[i + 1].Y - sectionLine[i].Y;
        if (i == segmentStartPoint)
        {
          // North Based Degrees
          deg = Galrono.Core.Geometry.Utilities.MathBasedDegToNorthBasedDeg(Math.Atan2(ly, lx) * 57.29577951308232);
          sectOrientationDeg = deg;
          sectSegmentLength = Math.Sqrt(lx * lx + ly * ly);
          sectTotalLength = sectTotalLength + sectSegmentLength;
        } else
        {
          sectTotalLength += Math.Sqrt(lx * lx + ly * ly);
        }
      }
    }

    /// <summary>
    /// X takes the sine and Y the cosine, so 0° runs toward +Y: origin (100, 200), length 50 at 0°
    /// ends at (100, 250).
    /// </summary>
    IGSPoint[] CreateSectionLine(double sectOriginX, double sectOriginY, double sectLength, double sectOrientationDeg) 
    {
      double orientation = sectOrientationDeg * GSProjectPlane.DTOR;
      GSPoint[] sectionLine = new GSPoint[2];
      sectionLine[0] = new GSPoint();
      sectionLine[1] = new GSPoint();
      sectionLine[0].X = sectOriginX;
      sectionLine[0].Y = sectOriginY;
      sectionLine[1].X = sectionLine[0].X + sectLength * Math.Sin(orientation);
      sectionLine[1].Y = sectionLine[0].Y + sectLength * Math.Cos(orientation);
      return sectionLine;
    }

    /// <summary>
    /// Runs the whole de-survey and returns messages about missing interval fields and failed
    /// queries. An empty list does not mean tables were written, because a failed first stream or
    /// an abort also return it. SetupProjectTables must run before streams are built, the
    /// annotation stream must exist before the hole loop writes labels, and every stream is
    /// finished before the tables are reopened for metadata.
    /// </summary>
    public List<String> CreateDeSurvey(IProgressCallback progressCallback)
    {
      List<string> errorList = new List<string>();
      // A section needs a line; without one, a two-point line is built from origin, length and
      // orientation.
      if (_sectionLine == null && _plotType == Plot_Type.Section)
      {
        _sectionLine = CreateSectionLine(_sectOriginX, _sectOriginY, _sectLength, _sectOrientationDeg);
      }
      _outputFiles.Clear();
      _outputFileTypes.Clear();
      Point3D[] collarCoords;
      Point3D[] downholeCoords;
      
      DrillholeTable[] downholeTables = this._drillholeProject.AssayTables;

      const string surveyQuery = "_surveySubset";

      Point3D cPoint;
      Point2D projectedCPoint;

      Point3D lPoint;

      double[] dhDepths;

      List<GraphicsStream> gsList = new List<GraphicsStream>();
      List<ArrayList> gsMetaDataList = new List<ArrayList>();
      ArrayList gsMetaData;
      Intersection[] intersectionList = null;
      List<Point3D> tiePointList = null;
      List<Point2D> tiePointProg2DList = null;

      // Recomputed each run because scale and depth units may have changed.
      _tickLengthPixels = MillimetersToPixels(TICK_LENGTH, _preferedScale);
      _falseOriginX = 0.0;
      _enterSectionCoords.Clear();
      _exitSectionCoords.Clear();
      if (_verticalExaggeration != 1.0) _isVerticallyExaggerated = true;

      bool collarWithinSection;
      bool survClipped;

      const string desurveyedSuffix = "D";

      string outputFileDirectory = Path.GetDirectoryName(_outputBaseFilename);
      if (!Directory.Exists(outputFileDirectory)) Directory.CreateDirectory(outputFileDirectory);

      // Resolves tables, field names, units and dip sign; the stream layouts and coordinate
      // builders below depend on them.
      SetupProjectTables();

      // Stream 0 takes its field layout from the survey table when one exists, otherwise from the
      // collar table, and its output file gets suffix D.
      if (_surveyType != Survey_Type.None)
      {
        gsList.Add(CreateGraphicsStream(desurveyedSuffix, _surveyTable.Name, Table_Type.Survey,out gsMetaData));
      } else
      {
        gsList.Add(CreateGraphicsStream(desurveyedSuffix, _collarTable.Name, Table_Type.Collar,out gsMetaData));
      }
      // A null first stream means its table could not be started, and the run stops with whatever
      // messages exist.
      if (gsList[0] != null)
      {
        gsMetaDataList.Add(gsMetaData);
      } else
      {
        return errorList;
      }

      // One stream per assay table, with suffixes 1, 2, ... in table order, so gsList[i+1] pairs
      // with downholeTables[i]. A stream that fails to start is stored as null and still takes its
      // slot.
      for (int i = 0; i < downholeTables.Length; i++)
      {
        gsList.Add(CreateGraphicsStream(string.Format("{0}",i+1), downholeTables[i].Name, Table_Type.Downhole, out gsMetaData));
        gsMetaDataList.Add(gsMetaData);
      }

      // Opened before coordinate building because collar heights may come from the grid.
      OpenTopographyPlanTable();
      
      // The surface line needs tie points, so each hole's first drawn 3D point and its projected
      // position are gathered. Polygon crossings are computed once here and exaggerated to match
      // the hole traces.
      if (this._surfaceLine && this._plotType == Plot_Type.Section)
      {
        tiePointList = new List<Point3D>();
        tiePointProg2DList = new List<Point2D>();
        if (this._polygonTable != null)
        {
          intersectionList = CreateIntersectionsForSectionLine();
          if (_isVerticallyExaggerated) VerticalExaggerate(intersectionList);
        }
      }

      // The annotation stream must exist before labels, ticks and the clip handler's entry symbols
      // are drawn.
      this.AnnotationCreationStart();

      if (progressCallback != null)
      {
        progressCallback.Begin(0, _holeIDArray.Length);
        if (progressCallback.IsAborting) return errorList;
      }


      // The builder is chosen once and applied to every hole.
      GetSurveyCoordDelegate getSurveyCoords = ChooseDesurveyMethod();

      // Start the computational loop
      foreach (string holeID in _holeIDArray)
      {
        _currentProcessingHoleID = holeID;

        // The builder leaves its query open under surveyQuery, so SaveSurvey can read row values
        // by each point's Tag; it is closed at the end of the iteration.
        collarCoords = getSurveyCoords(holeID, surveyQuery);

        // Coordinates are exaggerated before drawing so they match the section's vertical scale.
        if (_isVerticallyExaggerated) VerticalExaggerate(collarCoords);

        // Only holes with at least one drawn piece get annotations and intervals. survClipped
        // receives the start-clip flag, so a hole whose first drawn segment was cut at the
        // envelope adds no tie point.
        if (SaveSurvey(gsList[0], gsMetaDataList[0], surveyQuery, collarCoords, true, out survClipped, out collarWithinSection, out cPoint, out projectedCPoint, out lPoint))
        {
          // Add first collar point to tie point list
          if (!survClipped)
          {
            if (tiePointList != null) tiePointList.Add(cPoint);
            if (tiePointProg2DList != null) tiePointProg2DList.Add(projectedCPoint);
          }

          // This call is slow. Only run for lines that touch the section
          dhDepths = GetDownHoleDepths(collarCoords);
          // Depths are measured along the exaggerated trace and then each one is divided by the
          // exaggeration factor.
          if (_isVerticallyExaggerated) UnVerticalExaggerate(dhDepths);


          // cPoint is the start of the first drawn piece, which can lie below the collar when the
          // top of the hole falls outside the section.
          if (_showCollarLabel) AnnotationCollar(cPoint,holeID);

          // End of hole annotation
          if (_showEOHCollarLabel) AnnotationCollarEOH(lPoint,holeID);
          if (_showEOHLabelAndTick) AnnotationEOH(cPoint,lPoint,holeID);
          
          // Depth Ticks
          if (_showDepthTicks) AnnotationTicks(collarCoords,dhDepths);

          // Each interval table is queried for this hole, turned into trace pieces by
          // interpolation, and written as one polyline per row.
          for (int i = 0; i < downholeTables.Length; i++)
          {
            const string assaySubset = "_assaySubset";
            downholeCoords = GetDownholeCoords(collarCoords, dhDepths, downholeTables[i], holeID, assaySubset, errorList);

            SaveSurvey(gsList[i+1], gsMetaDataList[i+1], assaySubset, downholeCoords, false,out survClipped,out collarWithinSection, out cPoint, out projectedCPoint, out lPoint);

            // Remove the subset
            _mapInfo.CloseTable(assaySubset);
          }
        }
        // The hole's survey query is closed whether or not anything was drawn.
        _mapInfo.CloseTable(surveyQuery);
        // Progress advances once per hole; an abort returns before the streams are finished.
        if (progressCallback != null)
        {
          progressCallback.Increment(1);
          if (progressCallback.IsAborting)
          {
            return errorList;
          }
        }
      }
      // Surface source in order of preference: polygon crossings (at least two are needed), then
      // the topography grid sampled between section corners, then straight joins between tie
      // points ordered by projected position.
      if (_surfaceLine && this._plotType == Plot_Type.Section)
      {
        if (intersectionList != null && intersectionList.Length > 1 && tiePointList != null)
        {
          SaveSurfaceLine(intersectionList, tiePointList.ToArray());
        } 
        else if (_hTopoGrid != IntPtr.Zero)
        {
          SaveTopoLine(tiePointList.ToArray(), this._surfaceLineStyle.Foreground);
        } else
        {
          SaveRLJoinLine(tiePointList.ToArray(), tiePointProg2DList.ToArray(), this._surfaceLineStyle.Foreground);
        }
      }

      // Finish the Graphics streams
      for (int i = 0; i < gsList.Count; i++)
      {
        // Finishing flushes each stream to its table file, which must happen before the files are
        // reopened below.
        if (gsList[i] != null) gsList[i].Finish();
      }
      gsList.Clear();

      // Annotation
      this.AnnotationCreationEnd();

      // The grid is closed only after the surface line, which samples it.
      CloseTopographyPlanTable();
      
      string fileHandle;
      int downHoleCounter = 0;
      // Output order is stream 0, the assay streams in table order, then the annotation table.
      // downHoleCounter therefore steps through downholeTables in the same order as the Downhole
      // entries.
      for (int gsFileIndex = 0; gsFileIndex < _outputFiles.Count; gsFileIndex++)
      {
        fileHandle = _mapInfo.OpenTable(_outputFiles[gsFileIndex]);
        // An empty handle means the table did not open, and its metadata is skipped.
        if (fileHandle.Length > 0)
        {
          // Set the meta data associated with the table.
          switch (_outputFileTypes[gsFileIndex])
          {
            case Table_Type.Anotation:
              SetSectionMetaData(fileHandle, "", _outputFileTypes[gsFileIndex]);
              break;
            case Table_Type.Collar:
              SetSectionMetaData(fileHandle, _collarTable.Name, _outputFileTypes[gsFileIndex]);
              break;
            case Table_Type.Downhole:
              SetSectionMetaData(fileHandle, downholeTables[downHoleCounter++].Name, _outputFileTypes[gsFileIndex]);
              break;
            case Table_Type.Survey:
              SetSectionMetaData(fileHandle, _surveyTable.Name, _outputFileTypes[gsFileIndex]);
              break;
          }
        }
      }

      // Add to mapper nested projects
      if (this._addResultToProject)
      {
        _mapInfo.SetDrillholeSectionInProject(_outputBaseFilename);
      }

      return errorList;
    }

    /// <summary>
    /// Looks up the project's topography table. If there is one, it opens that table's grid image
    /// and reads the raw cell size. Without one the handle is reset, so the builders fall back to
    /// RL fields or fixed heights.
    /// </summary>
    public void OpenTopographyPlanTable()
    {
      string landSurface = _mapInfo.GetDrillholeTopographyPlanTable();
      if (!string.IsNullOrEmpty(landSurface))
      {
        string landSurfaceImage;
        double originX = 0;
        double originY = 0;
        double originZ = 0;
        double rotation = 0;
        double topoGridCellSizeX = 0;
        double topoGridCellSizeY = 0;

        // Setup Topography surface
        landSurfaceImage = _mapInfo.GetTableImageFile(landSurface, true);
        this._hTopoGrid = Grid.OpenAnyGridEx(landSurfaceImage,_mapInfo.GetTablePath(landSurface));

        Grid.GetAnyGridRawRegistrationInfo(landSurfaceImage, ref originX, ref originY, ref originZ, ref rotation, ref topoGridCellSizeX, ref topoGridCellSizeY);
        this._topoCellSizeX = topoGridCellSizeX;
        this._topoCellSizeY = topoGridCellSizeY;
      }else
      {
        this._hTopoGrid = IntPtr.Zero;
      }
    }

    public void CloseTopographyPlanTable()
    {
      // The handle is reset after closing, so a second call does nothing.
      if (this._hTopoGrid != IntPtr.Zero)
      {
        Grid.CloseAnyGrid(this._hTopoGrid);
        this._hTopoGrid = IntPtr.Zero;
      }
    }

    #region de-survey functions
    /// <summary>
    /// The trench builder is the default and serves both trench survey types and trench mode
    /// without a survey table. Drillholes, with or without a survey table, use the builder named by
    /// DownholeDesurveyMethod.
    /// </summary>
    private GetSurveyCoordDelegate ChooseDesurveyMethod()
    {
      GetSurveyCoordDelegate getCollarCoords=new GetSurveyCoordDelegate(GetSurveyCoords_Trench);

      switch (this._surveyType)
      {
        case Survey_Type.None:

          if (this._surveyMode == Survey_Mode.Trench)
          {
            getCollarCoords = new GetSurveyCoordDelegate(GetSurveyCoords_Trench);
          } else
          {
            switch (this._downholeDesurveyMethod)
            {
              case Downhole_Desurvey_Method.PointToPoint:
                getCollarCoords = new GetSurveyCoordDelegate(GetSurveyCoords_PointToPoint);
                break;
              case Downhole_Desurvey_Method.MidPoint:
                getCollarCoords = new GetSurveyCoordDelegate(GetSurveyCoords_MidPoints);
                break;
              case Downhole_Desurvey_Method.VertialOnly:
                getCollarCoords = new GetSurveyCoordDelegate(GetSurveyCoords_Vertical);
                break;
            }
          }
          break;

        case Survey_Type.Downhole:

          switch (this._downholeDesurveyMethod)
          {
            case Downhole_Desurvey_Method.PointToPoint:
              getCollarCoords = new GetSurveyCoordDelegate(GetSurveyCoords_PointToPoint);
              break;
            case Downhole_Desurvey_Method.MidPoint:
              getCollarCoords = new GetSurveyCoordDelegate(GetSurveyCoords_MidPoints);
              break;
            case Downhole_Desurvey_Method.VertialOnly:
              getCollarCoords = new GetSurveyCoordDelegate(GetSurveyCoords_Vertical);
              break;
          }
          break;

        case Survey_Type.TrenchDecl:
        case Survey_Type.TrenchXYZ:
          getCollarCoords = new GetSurveyCoordDelegate(GetSurveyCoords_Trench);
          break;
      }
      return getCollarCoords;
    }

    #region Vertex Exaggeration Funcs

    /// <summary>
    /// Stretches height about the section origin Z: origin 100, z 50 and factor 2 give 0. NaN
    /// passes through so missing values stay missing.
    /// </summary>
    private double VerticallyExagerate(double z)
    {
      if (Double.IsNaN(z)) return Double.NaN;
      return (z - this._sectOriginZ) * this._verticalExaggeration + this._sectOriginZ;
    }
    /// <summary>
    /// Inverse of VerticallyExagerate: origin 100, z 0 and factor 2 give 50.
    /// </summary>
    private double UnVerticallyExagerate(double z)
    {
      if (Double.IsNaN(z)) return Double.NaN;
      return (z - this._sectOriginZ) / this._verticalExaggeration + this._sectOriginZ;
    }
    /// <summary>
    /// Used for lengths and depths, which have no origin: 20 with factor 2 gives 10.
    /// </summary>
    private double UnVerticallyExagerateWithoutOrigin(double z)
    {
      if (Double.IsNaN(z)) return Double.NaN;
      return z / this._verticalExaggeration;
    }
    private void UnVerticalExaggerate(double[] coords)
    {
      // Changes the array in place.
      for (int i = 0; i < coords.Length; i++)
      {
        coords[i] = UnVerticallyExagerateWithoutOrigin(coords[i]);
      }
    }
    private void VerticalExaggerate(double[] coords)
    {
      for (int i = 0; i < coords.Length; i++)
      {
        coords[i] = VerticallyExagerate(coords[i]);
      }
    }
    private void VerticalExaggerate(Point3D[] coords)
    {
      // Point3D is a struct, so each element is updated through the array index and not through a
      // copy.
      for (int i = 0; i < coords.Length; i++)
      {
        coords[i].Z = VerticallyExagerate(coords[i].Z);
      }
    }
    private void VerticalExaggerate(Intersection[] intersections)
    {
      // Exaggerates the profile height carried by each crossing so polygon crossings match the
      // exaggerated traces.
      for (int i = 0; i < intersections.Length; i++)
      {
        intersections[i].ProfileValue = VerticallyExagerate(intersections[i].ProfileValue);
      }
    }

    private void VerticalExaggerate(GSPoint3D[] coords)
    {
      for (int i = 0; i < coords.Length; i++)
      {
        coords[i].Z = VerticallyExagerate(coords[i].Z);
      }
    }


    #endregion

    /// <summary>
    /// Builds a hole as its collar plus one point straight below it by the collar length. Collar Z
    /// comes from the RL field when present, otherwise from the topography grid, otherwise 0.
    /// Example: collar Z 100 and length 80, both in metres, give an end point at Z 20. An empty
    /// hole-ID field name gives an empty array.
    /// </summary>
    private Point3D[] GetSurveyCoords_Vertical(string collarKey, string queryResult)
    {
      List<Point3D> benchCoords = new List<Point3D>();
      string queryString;
      Point3D point;
      double easting, northing, rl;
      double parentEasting = 0.0;
      double parentNorthing = 0.0;
      double parentRL = 0.0;

      double cosineVal = -1;

      long inGrid = 1; // 1 = out of grid, 0 = inside

      // Table units per depth unit; multiplying a depth by it gives a coordinate distance, e.g.
      // about 3.28 for a feet table with metre depths.
      double collarUnitToDepthUnit = DepthConversionFactor(_collarUnits, _depthUnits);

      if (_collarHoleID.Length < 1) return benchCoords.ToArray();

      // make sure the collar is in the collar table
      queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", _collarTable, _collarHoleID, EscapeQueryValue(collarKey));
      if (_mapInfo.CreateTableQuery(queryString, queryResult))
      {
        _mapInfo.SetTableCurrentRec(queryResult,0);
        point = new Point3D();

        point.X = parentEasting = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarEasting);
        point.Y = parentNorthing = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarNorthing);
        // When the RL field exists it is scaled by the factor. Otherwise the grid is asked; a
        // lookup returning 0 counts as out of grid, and an out-of-grid collar gets Z 0.
        if (_mapInfo.GetTableFieldExist(queryResult, _collarRL))
        {
          point.Z = parentRL = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarRL) * collarUnitToDepthUnit;
        } else
        {
          // Collar Z doesn't exist, lookup the grid.
          if (_hTopoGrid != IntPtr.Zero && Grid.GetAnyGridLocationValue(_hTopoGrid, parentEasting,parentNorthing,ref parentRL, ref inGrid) == 0)
          { 
            // An error occured while using the topography grid
            inGrid = 1;
          }
          if (inGrid != 0)
          {
            // Collar wasn't in the table.
            point.Z = 0;
          } else
          {
            // Collar's depth was extracted from the grid.
            point.Z = parentRL * collarUnitToDepthUnit;
          }
        }

        point.Tag = 0;
        benchCoords.Add(point);
        
        // A missing length field gives a zero-length hole whose two points coincide.
        if (this._collarLength.Length < 1) cosineVal = 0;
        else cosineVal = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarLength);
       
        if (_collarAzimuth.Length >= 1) _mapInfo.GetTableFieldDoubleValue(queryResult, _collarAzimuth);

        if (!string.IsNullOrEmpty(_collarDip)) _mapInfo.GetTableFieldDoubleValue(queryResult, _collarDip);

        Point3D eohPoint;
        eohPoint = new Point3D();
        eohPoint.X = point.X;
        eohPoint.Y = point.Y;
        eohPoint.Z = point.Z - cosineVal * collarUnitToDepthUnit;
        eohPoint.Tag = 0;
        benchCoords.Add(eohPoint);

        return benchCoords.ToArray();
      } 

      // There's a survey table with lots of survey points
      if (_surveyType != Survey_Type.None)
      { 
        double prevDepth = 0;
        double currDepth;
        queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\" ORDER BY {3}", _surveyTable, _surveyHoleID, EscapeQueryValue(collarKey),_surveyOrder);
        if (_mapInfo.CreateTableQuery(queryString,queryResult))
        {
          int surveyRowCount = _mapInfo.GetTableRowCount(queryResult);

          for (int i = 0; i < surveyRowCount; i++)
          {
            _mapInfo.SetTableCurrentRec(queryResult,i);
            currDepth = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyLength) ;

            // Each survey row drops straight down by the depth change since the previous row.
            cosineVal = currDepth - prevDepth;

            easting = parentEasting;
            northing = parentNorthing;
            rl = parentRL - cosineVal * collarUnitToDepthUnit;

            point = new Point3D();

            point.Tag = i;
            point.X = easting;
            point.Y = northing;
            point.Z = rl; 

            benchCoords.Add(point);

            // These must be retained so that they can be substituted 
            // when we reach the next collar.
            parentEasting = easting;
            parentNorthing = northing;
            parentRL = rl;
            prevDepth = currDepth;
          }
        }
      } 
      return benchCoords.ToArray();
    }

    /// <summary>
    /// Points sit at the middle of each survey interval, and each step uses the orientation of the
    /// station it leaves from, which is the collar's for the first step. A final point reaches the
    /// collar length if the surveys stop short. Example with surveys at 50 and 150: first 25 along
    /// the collar direction, then 75 along the first survey's direction, then the rest.
    /// </summary>
    public Point3D[] GetSurveyCoords_MidPoints(string collarKey, string queryResult)
    {
      List<Point3D> benchCoords = new List<Point3D>();
      string queryString;
      Point3D point;
      double parentEasting = 0.0;
      double parentNorthing = 0.0;
      double parentRL = 0;
      double parentAzimuth = 0;
      double parentInclination = 0;
      double currLength;
      double prevLength = 0.0;
      double ninetyDegreeLength = -1;

      double sinRL;
      double cosRL;
      double depth = 0.0;
      double depthStep;
      double currRL;

      long inGrid = 1; // 1 = out of grid, 0 = inside

      double collarUnitToDepthUnit = DepthConversionFactor(_collarUnits, _depthUnits);

      // make sure the collar is in the collar table
      if (_collarHoleID.Length > 0)
      {
        queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", _collarTable, _collarHoleID, EscapeQueryValue(collarKey));
        if (_mapInfo.CreateTableQuery(queryString, queryResult))
        {
          _mapInfo.SetTableCurrentRec(queryResult, 0);
          point = new Point3D();

          point.X = parentEasting = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarEasting);
          point.Y = parentNorthing = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarNorthing);
          if (_mapInfo.GetTableFieldExist(queryResult, _collarRL))
          {
            point.Z = parentRL = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarRL) * collarUnitToDepthUnit;
          }
          else
          {
            // Collar Z doesn't exist, lookup the grid.
            if (_hTopoGrid != IntPtr.Zero && Grid.GetAnyGridLocationValue(_hTopoGrid, parentEasting, parentNorthing, ref parentRL, ref inGrid) == 0)
            {
              // An error occured while using the topography grid
              inGrid = 1;
            }
            if (inGrid != 0)
            {
              // Collar wasn't in the topo grid
              point.Z = 0;
            }
            else
            {
              // Collar's depth was extracted from the grid.
              point.Z = parentRL*collarUnitToDepthUnit;
            }
          }

          point.Tag = 0;
          benchCoords.Add(point);

          // -1 when there is no length field, so the end-of-hole extension never runs.
          if (this._collarLength.Length < 1) ninetyDegreeLength = -1;
          else ninetyDegreeLength = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarLength);
          
          if (_collarAzimuth.Length < 1) parentAzimuth = 0;
          else parentAzimuth = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarAzimuth);
          
          if (string.IsNullOrEmpty(_collarDip)) parentInclination = 0;
          else
          {
            parentInclination = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarDip);
            // The dip sign is normalised and converted to radians, so downward holes get negative
            // angles.
            parentInclination *= _dipModifier * DTOR;
          }
          
          parentAzimuth *= DTOR;
          // From here parentRL holds the inclination, in radians, of the station the next step
          // leaves from, not a height.
          parentRL = parentInclination;
        }
      }

      if (this._surveyType != Survey_Type.None)
      {
        double currDepth;
        double currInc;
        double prevDepth = 0;

        queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\" ORDER BY {3}", _surveyTable, _surveyHoleID, EscapeQueryValue(collarKey),_surveyOrder);
        if (_mapInfo.CreateTableQuery(queryString, queryResult))
        {
          int surveyRowCount = _mapInfo.GetTableRowCount(queryResult);

          for (int i = 0; i < surveyRowCount; i++)
          {
            _mapInfo.SetTableCurrentRec(queryResult, i);
            currDepth = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyLength);
            currLength = currDepth - prevDepth;
            // Midpoint of this interval: with the previous station at 50 and this one at 150,
            // depth is 100.
            depth = prevDepth + currLength / 2.0;
            currRL = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyAzimuth);
            currRL *= DTOR;
            currInc = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyInclination);
            currInc *= this._dipModifier*DTOR;

            // Distance from the previous midpoint to this one, converted to coordinate units.
            depthStep = (depth - prevLength)*collarUnitToDepthUnit;

            // The rise sin(inc)·step adds to Z. The run cos(inc)·step splits into X by
            // sin(azimuth) and Y by cos(azimuth), so azimuth 0 heads +Y and 90 heads +X.
            sinRL = Math.Sin(parentRL)*depthStep;
            cosRL = Math.Cos(parentRL)*depthStep;
            point = new Point3D();
            int currBenchIndex = benchCoords.Count - 1;
            point.X = benchCoords[currBenchIndex].X + cosRL * Math.Sin(parentAzimuth);
            point.Y = benchCoords[currBenchIndex].Y + cosRL * Math.Cos(parentAzimuth);
            point.Z = benchCoords[currBenchIndex].Z + sinRL;

            // This station's azimuth and inclination are kept for the step that leaves it.
            prevDepth = currDepth;
            parentAzimuth = currRL;
            parentRL = currInc;
            prevLength = depth;
            point.Tag = i;
            benchCoords.Add(point);
          }
          
          // When the last midpoint is short of the collar length, the hole is extended along the
          // last station's orientation.
          if (depth < ninetyDegreeLength)
          {
            int currBenchIndex = benchCoords.Count - 1;
            point = new Point3D();
            depthStep = (ninetyDegreeLength - depth)*collarUnitToDepthUnit;
            sinRL = Math.Sin(parentRL)*depthStep;
            cosRL = Math.Cos(parentRL)*depthStep;
            point.X = benchCoords[currBenchIndex].X + cosRL * Math.Sin(parentAzimuth);
            point.Y = benchCoords[currBenchIndex].Y + cosRL * Math.Cos(parentAzimuth);
            point.Z = benchCoords[currBenchIndex].Z + sinRL;
            point.Tag = surveyRowCount - 1;

            benchCoords.Add(point);
          }
        }
      } else // There is no survey table for the collar, calculate EOH
      {
        // Without a survey table the hole is a straight line of collar length in the collar's
        // direction, read from the collar query that is still open under queryResult.
        point = new Point3D();
        parentAzimuth = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarAzimuth);
        parentAzimuth *= DTOR;

        ninetyDegreeLength = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarLength);
        parentInclination = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarDip);
        parentInclination *= DTOR;
        parentInclination *= _dipModifier;

        sinRL = Math.Sin(parentInclination)*ninetyDegreeLength*collarUnitToDepthUnit;
        cosRL = Math.Cos(parentInclination)*ninetyDegreeLength*collarUnitToDepthUnit;

        point.X = benchCoords[0].X + cosRL * Math.Sin(parentAzimuth);
        point.Y = benchCoords[0].Y + cosRL * Math.Cos(parentAzimuth);
        point.Z = benchCoords[0].Z + sinRL;
        point.Tag = 0;
        benchCoords.Add(point);
      }
      // A first survey at depth 0 gives a step of 0 and puts a point on the collar; the duplicate
      // collar is dropped when more than two points remain.
      if (benchCoords.Count > 2 && benchCoords[0].X == benchCoords[1].X && benchCoords[0].Y == benchCoords[1].Y && benchCoords[0].Z == benchCoords[1].Z)
      {
        benchCoords.RemoveAt(0);
      }
      return benchCoords.ToArray();
    }

    /// <summary>
    /// Each survey station gets a point reached from the previous point by a straight step of the
    /// depth difference, along the previous station's orientation (the collar's for the first).
    /// Example: collar (0,0,100), azimuth 90, dip -60 with negative-down dips, survey at 100 m: the
    /// run is 50 and the rise -86.6, giving (50, 0, 13.4).
    /// </summary>
    public Point3D[] GetSurveyCoords_PointToPoint(string collarKey, string queryResult)
    {
      List<Point3D> benchCoords = new List<Point3D>();
      string queryString;
      Point3D point;
      double parentEasting = 0.0;
      double parentNorthing = 0.0;
      double parentRL = 0;
      double parentAzimuth = 0;
      double parentInclination = 0;
      double currLength;
      double ninetyDegreeLength = -1;

      double sinRL;
      double cosRL;
      double currRL;
      double collarUnitToDepthUnit = DepthConversionFactor(_collarUnits, _depthUnits);

      long inGrid = 1; // 1 = out of grid, 0 = inside

      // make sure the collar is in the collar table
      if (_collarHoleID.Length > 0)
      {
        queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", _collarTable, _collarHoleID, EscapeQueryValue(collarKey));
        if (_mapInfo.CreateTableQuery(queryString, queryResult))
        {
          _mapInfo.SetTableCurrentRec(queryResult, 0);
          point = new Point3D();

          point.X = parentEasting = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarEasting);
          point.Y = parentNorthing = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarNorthing);
          if (_mapInfo.GetTableFieldExist(queryResult, _collarRL))
          {
            point.Z = parentRL = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarRL); 
          }
          else
          {
            // Collar Z doesn't exist, lookup the grid.
            if (_hTopoGrid != IntPtr.Zero && Grid.GetAnyGridLocationValue(_hTopoGrid, parentEasting, parentNorthing, ref parentRL, ref inGrid) == 0)
            {
              // An error occured while using the topography grid
              inGrid = 1;
            }
            if (inGrid != 0)
            {
              // Collar wasn't in the topo grid
              point.Z = 0;
            }
            else
            {
              // Collar's depth was extracted from the grid.
              point.Z = parentRL;
            }
          }

          point.Tag = 0;
          benchCoords.Add(point);

          if (this._collarLength.Length < 1) ninetyDegreeLength = -1;
          else ninetyDegreeLength = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarLength);

          if (_collarAzimuth.Length < 1) parentAzimuth = 0;
          else parentAzimuth = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarAzimuth);

          if (string.IsNullOrEmpty(_collarDip)) parentInclination = 0;
          else
          {
            parentInclination = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarDip);
            parentInclination *= _dipModifier * DTOR;
          }

          parentAzimuth *= DTOR;
          parentRL = parentInclination;
        }
      }

      // There's a survey table with lots of survey points
      if (this._surveyType != Survey_Type.None)
      {
        double currDepth;
        double currInc;
        double prevDepth = 0;

        queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\" ORDER BY {3}", _surveyTable, _surveyHoleID, EscapeQueryValue(collarKey),_surveyOrder);
        if (_mapInfo.CreateTableQuery(queryString, queryResult))
        {
          int surveyRowCount = _mapInfo.GetTableRowCount(queryResult);

          for (int i = 0; i < surveyRowCount; i++)
          {
            _mapInfo.SetTableCurrentRec(queryResult, i);
            point = new Point3D();

            currRL = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyAzimuth);
            currRL *= DTOR;
            currDepth = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyLength);
            // Depth change since the previous station, converted to coordinate units.
            currLength = (currDepth - prevDepth) * collarUnitToDepthUnit;
            currInc = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyInclination);
            currInc *= this._dipModifier*DTOR;

            sinRL = Math.Sin(parentRL)*currLength;
            cosRL = Math.Cos(parentRL)*currLength;

            int currBenchIndex= benchCoords.Count - 1;
            point.X = benchCoords[currBenchIndex].X + cosRL * Math.Sin(parentAzimuth);
            point.Y = benchCoords[currBenchIndex].Y + cosRL * Math.Cos(parentAzimuth);
            point.Z = benchCoords[currBenchIndex].Z + sinRL;
            prevDepth = currDepth;
            parentAzimuth = currRL;
            parentRL = currInc;

            point.Tag = i;
            benchCoords.Add(point);
          }
          // prevDepth is the last survey depth, in the same units as the collar length; when it is
          // shorter, the hole is extended along the last station's orientation.
          if (prevDepth < ninetyDegreeLength)
          {
            int currBenchIndex= benchCoords.Count - 1;
            point = new Point3D();
            currLength = (ninetyDegreeLength - prevDepth) * collarUnitToDepthUnit;
            sinRL = Math.Sin(parentRL)*currLength;
            cosRL = Math.Cos(parentRL)*currLength;
            point.X = benchCoords[currBenchIndex].X + cosRL * Math.Sin(parentAzimuth);
            point.Y = benchCoords[currBenchIndex].Y + cosRL * Math.Cos(parentAzimuth);
            point.Z = benchCoords[currBenchIndex].Z + sinRL;
            point.Tag = surveyRowCount - 1;
            benchCoords.Add(point);
          }
        }
      } else // There is no survey table for the collar, calculate EOH
      {
        // There's no survey table.
        point = new Point3D();
        parentAzimuth = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarAzimuth);

        ninetyDegreeLength = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarLength);
        parentInclination = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarDip);
        parentInclination *= _dipModifier * DTOR;
        sinRL = Math.Sin(parentInclination)*ninetyDegreeLength*collarUnitToDepthUnit;
        cosRL = Math.Cos(parentInclination)*ninetyDegreeLength*collarUnitToDepthUnit;
        parentAzimuth *= DTOR;
        point.X = benchCoords[0].X + cosRL * Math.Sin(parentAzimuth);
        point.Y = benchCoords[0].Y + cosRL * Math.Cos(parentAzimuth);
        point.Z = benchCoords[0].Z + sinRL;
        point.Tag = 0;
        benchCoords.Add(point);
      }
      // Drops the collar when a zero-depth first survey duplicated it.
      if (benchCoords.Count > 2 && benchCoords[0].X == benchCoords[1].X && benchCoords[0].Y == benchCoords[1].Y && benchCoords[0].Z == benchCoords[1].Z)
      {
        benchCoords.RemoveAt(0);
      }
      return benchCoords.ToArray();
    }

    /// <summary>
    /// Builds a trench trace from its collar. TrenchXYZ rows give coordinates directly. Otherwise
    /// each row steps along a bearing with lengths read according to _lengthType, and in trench
    /// mode with a grid each point's Z is taken from the grid plus the Z offset. A final point
    /// reaches the collar length for non-XYZ surveys.
    /// </summary>
    public Point3D[] GetSurveyCoords_Trench(string collarKey, string queryResult)
    {
      List<Point3D> collarCoords = new List<Point3D>();
      string queryString;
      Point3D point;
      double easting, northing;
      double rl = 0.0;
      double parentEasting = 0.0;
      double parentNorthing = 0.0;
      double parentRL = 0;
      double parentAzimuth = 0;
      double parentInclination = 0;
      double currLength;
      double prevLength = 0.0;
      double ninetyDegreeLength = -1;

      double sinRL;
      double depthStep;
      double currRL;
      // In trench mode with cumulative lengths, holds the inclination read on the previous row so
      // that it is applied one row later.
      double ztarg = 0.0;

      long inGrid = 1; // 1 = out of grid, 0 = inside

      double collarUnitToDepthUnit = DepthConversionFactor(_collarUnits, _depthUnits);

      // make sure the collar is in the collar table
      if (_collarHoleID.Length > 0)
      {
        queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", _collarTable, _collarHoleID, EscapeQueryValue(collarKey));
        if (_mapInfo.CreateTableQuery(queryString, queryResult))
        {
          _mapInfo.SetTableCurrentRec(queryResult, 0);
          point = new Point3D();

          point.X = parentEasting = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarEasting);
          point.Y = parentNorthing = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarNorthing);
          if (_mapInfo.GetTableFieldExist(queryResult, _collarRL))
          {
            point.Z = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarRL) * collarUnitToDepthUnit;
          }
          else
          {
            // Collar Z doesn't exist, lookup the grid.
            if (_hTopoGrid != IntPtr.Zero && Grid.GetAnyGridLocationValue(_hTopoGrid, parentEasting, parentNorthing, ref parentRL, ref inGrid) == 0)
            {
              // An error occured while using the topography grid
              inGrid = 1;
            }
            // Off the grid the collar sits at the Z offset alone; in both cases the sum is scaled
            // by the factor after the offset is added.
            if (inGrid != 0)
            {
              // Collar wasn't in the topo grid
              point.Z = (_zOffset) * collarUnitToDepthUnit;
            }
            else
            {
              // Collar's depth was extracted from the grid.
              point.Z = (parentRL + _zOffset) * collarUnitToDepthUnit;
            }
          }

          point.Tag = 0;
          collarCoords.Add(point);

          if (String.IsNullOrEmpty(_collarLength))
          {
            ninetyDegreeLength = -1.0;
          }
          else
          {
            // Scaled to coordinate units here, matching the scaled survey lengths it is compared
            // with at the end.
            ninetyDegreeLength = _mapInfo.GetTableFieldDoubleValue(queryResult, this._collarLength) * collarUnitToDepthUnit;
          }
          if (String.IsNullOrEmpty(_collarAzimuth))
          {
            parentAzimuth = 0.0;
          }
          else
          {
            parentAzimuth = _mapInfo.GetTableFieldDoubleValue(queryResult, this._collarAzimuth);
          }
          if (string.IsNullOrEmpty(_collarDip))
          {
            parentInclination = 0.0;
          }

          else
          {
            parentInclination = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarDip);
            parentInclination *= this._dipModifier*DTOR;
          }
          
          // The bearing is converted to the math-based angle that the later steps expect, since
          // they use cos for X and sin for Y.
          parentAzimuth = DTOR * Galrono.Core.Geometry.Utilities.NorthBasedDegToMathBasedDeg(parentAzimuth);
        }
      }

      // There's a survey table with lots of survey points
      if (this._surveyType != Survey_Type.None)
      {
        double currInc = parentInclination;

        int currBenchIndex;
        // Without an order field the rows come back in table order.
        if (this._surveyOrder.Length > 0)
          queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\" ORDER BY {3}",
                                      _surveyTable, _surveyHoleID, EscapeQueryValue(collarKey), _surveyOrder);
        else
          queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"",
                                      _surveyTable, _surveyHoleID, EscapeQueryValue(collarKey));

        if (_mapInfo.CreateTableQuery(queryString, queryResult))
        {
          int tableCount = _mapInfo.GetTableRowCount(queryResult);
          for (int i = 0; i < tableCount; i++)
          {
            _mapInfo.SetTableCurrentRec(queryResult, i);
            point = new Point3D();
            // XYZ rows: each row is taken as given, with Z from its field or the grid, and no end
            // point is added later.
            if (this._surveyType == Survey_Type.TrenchXYZ)
            {
              point.X = easting = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyX);
              point.Y = northing = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyY);
              if (_mapInfo.GetTableFieldExist(queryResult, _surveyZ))
              {
                point.Z = rl = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyZ) * collarUnitToDepthUnit;
              }
              else
              {
                // Survey Z doesn't exist, lookup the grid.
                if (_hTopoGrid != IntPtr.Zero && Grid.GetAnyGridLocationValue(_hTopoGrid, easting, northing, ref rl, ref inGrid) == 0)
                {
                  // An error occured while using the topography grid
                  inGrid = 1;
                }
                if (inGrid != 0)
                {
                  // Collar wasn't in the topo grid
                  point.Z = (_zOffset) * collarUnitToDepthUnit;
                }
                else
                {
                  // Collar's depth was extracted from the grid.
                  point.Z = (rl + _zOffset) * collarUnitToDepthUnit;
                }
              }
              point.Tag = i;
              collarCoords.Add(point);
            }
            else
            {
              point = new Point3D();

              currRL = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyAzimuth);
              currLength = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyLength) * collarUnitToDepthUnit;

              currBenchIndex = collarCoords.Count - 1;

              if (String.IsNullOrEmpty(_surveyInclination))
              {
                currInc = 0.0;
              } else
              {
                currInc = _mapInfo.GetTableFieldDoubleValue(queryResult, _surveyInclination);
                currInc *= this._dipModifier;
                currInc *= DTOR;

                // The swap defers inclination by one row: this row's value goes to ztarg and the
                // previous row's (0 for the first) is used now. Bearings are likewise applied one
                // row late in cumulative mode.
                if (_surveyMode == Survey_Mode.Trench && _lengthType == CosteanSegmentLengthType.Cumalative)
                {
                  double oldCurrInc = currInc;
                  currInc=ztarg;
                  ztarg = oldCurrInc;
                }

              }

              // Cumulative: the row length is a distance from the collar, so the step is its
              // difference from the previous row, e.g. 10 then 25 give steps 10 and 15. Segments:
              // the row length is the step itself, and the row's own bearing applies at once. Any
              // other type throws.
              switch (_lengthType)
              {
                case CosteanSegmentLengthType.Cumalative:
                  // Assume survey lengths are labelled to label.
                  depthStep = currLength - prevLength;  
                  break;
                case CosteanSegmentLengthType.Segments:
                  // Assume survey lengths are horizontal segments along the current azimuth.
                  depthStep = currLength;
                  parentAzimuth = DTOR * Galrono.Core.Geometry.Utilities.NorthBasedDegToMathBasedDeg(currRL);
                  break;
                default:
                  throw new ArgumentException("Not a valid Segment Length Type");
              }

              // The slope length splits into a rise sin(inc)·step and a horizontal run
              // cos(inc)·step.
              sinRL = Math.Sin(currInc) * depthStep;
              depthStep = Math.Cos(currInc) * depthStep;
              easting = collarCoords[currBenchIndex].X +  depthStep * Math.Cos(parentAzimuth);
              northing = collarCoords[currBenchIndex].Y + depthStep * Math.Sin(parentAzimuth);
              point.X = easting;
              point.Y = northing;

              // In trench mode with a grid, Z comes from the grid plus the offset, and off the
              // grid it repeats the previous point's Z. Otherwise Z changes by the rise.
              if (_surveyMode == Survey_Mode.Trench && _hTopoGrid != IntPtr.Zero)
              {
                if (Grid.GetAnyGridLocationValue(_hTopoGrid, easting, northing, ref rl, ref inGrid) == 0)
                {
                  inGrid = 1;
                }
                if (inGrid != 0)
                {
                  point.Z = collarCoords[currBenchIndex].Z;
                }
                else
                {
                  point.Z = (rl + _zOffset) * collarUnitToDepthUnit;
                }
              }
              else
              {
                // Always occurs if _hTopoGrid == IntPtr.Zero
                point.Z = collarCoords[currBenchIndex].Z + sinRL; 
              }

              // Cumulative: keep this length and bring in this row's bearing for the next step.
              // Segments: prevLength accumulates the running total for the end-point check.
              switch (_lengthType)
              {
                case CosteanSegmentLengthType.Cumalative:
                  prevLength = currLength;
                  parentAzimuth = DTOR * Galrono.Core.Geometry.Utilities.NorthBasedDegToMathBasedDeg(currRL);
                  break;
                case CosteanSegmentLengthType.Segments:
                  prevLength += currLength;
                  break;
                default:
                  throw new ArgumentException("Not a valid Segment Length Type");
              }

              point.Tag = i;
              collarCoords.Add(point);
            }
          }

          // Create a collar point for the EOH.
          if (_surveyType != Survey_Type.TrenchXYZ && prevLength < ninetyDegreeLength)
          {
            currBenchIndex = collarCoords.Count - 1;
            point = new Point3D();
            currLength = ninetyDegreeLength - prevLength;
            if (_lengthType == CosteanSegmentLengthType.Cumalative)
            {
              if (_surveyMode == Survey_Mode.Trench) currInc = ztarg;
              sinRL = Math.Sin(currInc) * currLength;
              currLength = Math.Cos(currInc) * currLength;
            }
            else
            {
              sinRL = 0.0;
            }

            easting = collarCoords[currBenchIndex].X + currLength * Math.Cos(parentAzimuth);
            northing = collarCoords[currBenchIndex].Y + currLength * Math.Sin(parentAzimuth);
            point.X = easting;
            point.Y = northing;

            if (_surveyMode == Survey_Mode.Trench && _hTopoGrid != IntPtr.Zero)
            {
              // Update the X and Y to the new depths.
              if (Grid.GetAnyGridLocationValue(_hTopoGrid, easting, northing, ref rl, ref inGrid) == 0)
              {
                inGrid = 1;
              }
              if (inGrid != 0)
              {
                point.Z = collarCoords[currBenchIndex].Z;
              }
              else
              {
                point.Z = (rl + _zOffset) * collarUnitToDepthUnit;
              }
            }
            else
            {
              point.Z = collarCoords[currBenchIndex].Z + sinRL;
            }
            point.Tag = tableCount - 1;

            collarCoords.Add(point);
          }
        }
      }
      else // There is no survey table for the collar, calculate EOH
      {
        // There's no survey table.
        point = new Point3D();
        // No survey table: a straight trench of collar length along the collar bearing, with
        // -(bearing - 90) giving the math angle; e.g. bearing 0 gives 90°, so the trench runs
        // toward +Y. Without a dip field it stays level.
        parentAzimuth = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarAzimuth);
        currLength = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarLength) * DepthConversionFactor(_collarUnits, _depthUnits);
        if (String.IsNullOrEmpty(_collarDip))
        {
          sinRL = 0.0;
        }
        else
        {
          parentInclination = _mapInfo.GetTableFieldDoubleValue(queryResult, _collarDip);
          parentInclination *= _dipModifier * DTOR;
          sinRL= Math.Sin(parentInclination) * currLength;
          currLength = Math.Cos(parentInclination) * currLength;
        }
        parentAzimuth = DTOR  * -(parentAzimuth -90);
        point.X = collarCoords[0].X + currLength*Math.Cos(parentAzimuth) ;
        point.Y = collarCoords[0].Y + currLength*Math.Sin(parentAzimuth);
        point.Z = collarCoords[0].Z + sinRL;
        point.Tag = 0;
        collarCoords.Add(point);
      }

      return collarCoords.ToArray();
    }

    /// <summary>
    /// Finds where polygon boundaries cross the section line. The line becomes an object variable,
    /// crossings come back with their distance along it, corner entries are added in transparent
    /// colour, then everything is sorted by distance and same-ID crossings are grouped. Distances
    /// use the polygon table's units.
    /// </summary>
    private Intersection[] CreateIntersectionsForSectionLine()
    {
      List<Intersection> intersectionList = new List<Intersection>();

      const string sectionLineObj = "_sectionLineObj";
      double[] tracePlanX = new double[_sectionLine.Length];
      double[] tracePlanY = new double[_sectionLine.Length];

      string collarUnits = _depthUnits;

      for (int i = 0; i < tracePlanX.Length; i++)
      {
        tracePlanX[i] = _sectionLine[i].X;
        tracePlanY[i] = _sectionLine[i].Y;
      }

      // Object creation and intersection run in the polygon table's coordinate system.
      this._mapInfo.SetCoordSysTable(_polygonTable.Name);

      string polyProjectionString;
      string mapperProjectionString;
      polyProjectionString = _mapInfo.GetTableCoordSys(_polygonTable.Name, out mapperProjectionString);
      collarUnits = _mapInfo.GetCoordSysUnits(polyProjectionString);
      // Create a buffer and get intersections.
      _mapInfo.DoRaw(string.Format("Dim {0} As Object",sectionLineObj));
      _mapInfo.CreatePolyLineIntoExistingVariable(sectionLineObj, tracePlanX, tracePlanY);

      intersectionList.AddRange(Intersection.GetObjectIntersections(collarUnits,this._polygonTable.Name,this._polygonID,sectionLineObj, false, false));

      AddLineCornerIntersection(intersectionList, Color.Transparent);

      intersectionList.Sort(this.IntersectionSorter);

      GroupLikeIDs(intersectionList);

      return intersectionList.ToArray();
    }

    /// <summary>
    /// Makes a polygon's next crossing follow its previous one when two crossings are almost tied
    /// on distance. For each non-corner crossing, it looks for a later crossing with the same ID no
    /// further than the next non-corner's distance ×1.001, and swaps it into that slot. Example: A
    /// at 10, B at 20, A at 20.01 gives A, A, B. Corners (transparent) are skipped and never moved.
    /// </summary>
    private static void GroupLikeIDs(List<Intersection> intersections)
    {
      const double distanceModifier = 1.001;
      if (intersections.Count < 2) return;
      // Starts at the first non-corner crossing; with none there is nothing to group.
      int currentSearchIndex = NextMatchingGroup(0, null, intersections, Double.MaxValue);
      if (currentSearchIndex < 0) return;

      int nextMatch;

      for (int i = currentSearchIndex; i < intersections.Count - 1; i++)
      {
        if (intersections[i].Color == Color.Transparent) continue;
        
        nextMatch = NextMatchingGroup(i + 1, null, intersections, Double.MaxValue);
        // No non-corner crossing follows, so nothing further can be paired.
        if (nextMatch < 0) return;
        currentSearchIndex = NextMatchingGroup(i + 1, intersections[i].ID, intersections, intersections[nextMatch].Distance * distanceModifier);
        if (currentSearchIndex != -1 && currentSearchIndex != (i + 1) && currentSearchIndex != nextMatch)
        {
          Intersection temp = intersections[nextMatch];
          intersections[nextMatch] = intersections[currentSearchIndex];
          intersections[currentSearchIndex] = temp;
        }
      }
    }

    /// <summary>
    /// Returns the first index from startSearchIndex that is not a corner, lies within the distance
    /// limit, and has the given ID (any ID when ID is null), or -1 when none does.
    /// </summary>
    static int NextMatchingGroup(int startSearchIndex, string ID, List<Intersection> intersections, double distance)
    {
      int returnCloseMatch = -1;
      for (int i = startSearchIndex; i < intersections.Count; i++)
      {
        // Exclude any corners
        if (intersections[i].Color != Color.Transparent && intersections[i].Distance <= distance)
        {
          if (ID == null || ID == intersections[i].ID)
          {
            returnCloseMatch = i;
            break;
          }
        }
      }
      return returnCloseMatch;
    }

    /// <summary>
    /// Ascending by distance along the section line. Equal distances compare equal, and List.Sort
    /// is not stable, so tied crossings keep no set order.
    /// </summary>
    int IntersectionSorter(Intersection obj1, Intersection obj2)
    {
      if (obj1.Distance < obj2.Distance)
      {
        return -1;
      }
      if (obj1.Distance > obj2.Distance)
      {
        return 1;
      }
      return 0;
    }

    /// <summary>
    /// Selects the collar and survey tables and their field names for the current mode, and sets
    /// the survey type, dip sign, Z offset and units. It must run before any builder or stream
    /// creation because they all read these fields.
    /// </summary>
    public void SetupProjectTables()
    {
      string collarUnits;

      // Choose the right tables
      switch (this.SurveyMode)
      {
        case Survey_Mode.Downhole:

          _collarTable = _drillholeProject.DrillholeCollarTable;
          _surveyTable = _drillholeProject.DrillholeSurveyTable;
          // No survey table means collar-only holes.
          if (_surveyTable == null)
            _surveyType = Survey_Type.None;
          else
            _surveyType = Survey_Type.Downhole;

          _collarHoleID = this._drillholeProject[DrillholeCollarFields.HoleID];
          _collarEasting = this._drillholeProject[DrillholeCollarFields.X];
          _collarNorthing = this._drillholeProject[DrillholeCollarFields.Y];
          _collarRL = this._drillholeProject[DrillholeCollarFields.Z];
          _collarAzimuth = this._drillholeProject[DrillholeCollarFields.Azimuth];
          _collarDip = this._drillholeProject[DrillholeCollarFields.Dip];
          _collarLength = this._drillholeProject[DrillholeCollarFields.Length];

          this._zOffset = 0.0;

          if (_surveyType != Survey_Type.None)
          {
            _surveyHoleID = this._drillholeProject[DrillholeSurveyFields.HoleID];
            _surveyOrder = this._drillholeProject[DrillholeSurveyFields.Depth];
            _surveyAzimuth = this._drillholeProject[DrillholeSurveyFields.Azimuth];
            _surveyLength = this._drillholeProject[DrillholeSurveyFields.Depth];
            _surveyInclination = this._drillholeProject[DrillholeSurveyFields.Dip];
            _surveyX = this._drillholeProject[DrillholeSurveyFields.X];
            _surveyY = this._drillholeProject[DrillholeSurveyFields.Y];
            _surveyZ = this._drillholeProject[DrillholeSurveyFields.Z];
            // Drillhole survey depths are read as cumulative distances.
            _lengthType = CosteanSegmentLengthType.Cumalative;
          }

          // With negative-down dips the value is used as is; with positive-down dips it is
          // negated, so a downward hole gets a negative angle either way.
          if (this._drillholeProject.IsNegativeDipDown)
            this._dipModifier = 1.0;
          else
            this._dipModifier = -1.0;
          // Collar units come from the collar table's coordinate system; the out parameter is
          // discarded.
          _collarUnits = _mapInfo.GetCoordSysUnits(_mapInfo.GetTableCoordSys(_collarTable.Name, out collarUnits));
          _depthUnits = _drillholeProject.DepthUnits;
          break;

        case Survey_Mode.Trench:

          _collarTable = _drillholeProject.CosteanCollarTable;
          _surveyTable = _drillholeProject.CosteanSurveyTable;
          if (_surveyTable == null)
            _surveyType = Survey_Type.None;
          else
            _surveyType = Survey_Type.TrenchDecl;

          _collarHoleID = this._drillholeProject[CosteanCollarFields.HoleID];
          _collarEasting = this._drillholeProject[CosteanCollarFields.X];
          _collarNorthing = this._drillholeProject[CosteanCollarFields.Y];
          _collarRL = this._drillholeProject[CosteanCollarFields.Z];
          _collarAzimuth = this._drillholeProject[CosteanCollarFields.Bearing];
          _collarLength = this._drillholeProject[CosteanCollarFields.Length];

          this._zOffset = this._drillholeProject.CosteanZOffset;

          if (_surveyType != Survey_Type.None)
          {
            _surveyHoleID = this._drillholeProject[CosteanSurveyFields.HoleID];
            _surveyOrder = this._drillholeProject[CosteanSurveyFields.Order];
            _surveyAzimuth = this._drillholeProject[CosteanSurveyFields.Bearing];
            _surveyLength = this._drillholeProject[CosteanSurveyFields.Length];
            _surveyInclination = this._drillholeProject[CosteanSurveyFields.Inclination];
            _surveyX = this._drillholeProject[CosteanSurveyFields.X];
            _surveyY = this._drillholeProject[CosteanSurveyFields.Y];
            _surveyZ = this._drillholeProject[CosteanSurveyFields.Z];
            _lengthType = this._drillholeProject.CosteanSegmentLengthType;
            // XYZ trench surveys order by the length field when no order field is set.
            if (this._drillholeProject.CosteanSurveyType == CosteanSurveyType.XYZ)
            {
              _surveyType = Survey_Type.TrenchXYZ;
              if (this._surveyOrder == null || this._surveyOrder.Length == 0) this._surveyOrder = this._surveyLength;
            }
          }

          // Trench inclinations keep their stored sign.
          this._dipModifier = 1.0;
          _collarUnits = _mapInfo.GetCoordSysUnits(_mapInfo.GetTableCoordSys(_collarTable.Name, out collarUnits));
          _depthUnits = _drillholeProject.DepthUnits;
          break;
      }

      // The polygon table and ID field are read for both modes.
      _polygonTable = _drillholeProject.PolygonTable;
      _polygonID = _drillholeProject[PolygonFields.ID];
    }
    #endregion

    /// <summary>
    /// Turns each interval row (from, to) of an assay table into a piece of the hole trace. The
    /// from and to depths are interpolated between the survey points around them, and any survey
    /// points between are included. All points of a row share its index as Tag, so SaveSurvey draws
    /// them as one polyline. Missing ID, from or to fields are reported once each and give no
    /// points.
    /// </summary>
    private Point3D[] GetDownholeCoords(Point3D[] surveyCoords, double[] surveyDHDepths, DrillholeTable assayTable, string collarKey, string queryResult, List<String> ErrorList)
    {
      List<Point3D> downholeCoords = new List<Point3D>();
      double collarUnitsToDepthUnits = DepthConversionFactor(_collarUnits, _depthUnits);

      // Find tick location on line
      string queryString;
      string idField = this._drillholeProject[assayTable.Name,AssayFields.HoleID];
      string fromField = this._drillholeProject[assayTable.Name,AssayFields.From];
      string toField = this._drillholeProject[assayTable.Name,AssayFields.To];
      Point3D point;
      double queryFrom, queryTo;
      int queryToIndex, queryFromIndex, surveyRowIndex;
      bool fromExists = false;
      bool toExists = false;
      bool idExists = false;


      foreach (DrillholeTable.Field field in assayTable.Fields)
      {
        // Field names are matched without regard to case, and the loop stops once all three are
        // found.
        if(field.Name.ToLowerInvariant() == idField.ToLowerInvariant())
        {
          idExists = true;
        }
        
        if(field.Name.ToLowerInvariant() == toField.ToLowerInvariant())
        {
          toExists = true;
        }
        
        if(field.Name.ToLowerInvariant() == fromField.ToLowerInvariant())
        {
          fromExists = true;
        }
        
        if(idExists && toExists && fromExists)
        {
          break;
        }
      }
      

      if(!(toExists && fromExists && idExists))
      {
        string missingField;
        if(!idExists)
        {
          missingField = string.Format(Resources.CantFindFieldInTable_0_1, idField,assayTable);
          if(!(ErrorList.Contains(missingField)))
            ErrorList.Add(missingField);
        }
        if(!toExists)
        {
          missingField = string.Format(Resources.CantFindFieldInTable_0_1, toField,assayTable);
          if(!(ErrorList.Contains(missingField)))
            ErrorList.Add(missingField);
        }
        if(!fromExists)
        {
          missingField = string.Format(Resources.CantFindFieldInTable_0_1, fromField,assayTable);
          if(!(ErrorList.Contains(missingField)))
            ErrorList.Add(missingField);
        }

        return downholeCoords.ToArray();
      }

      const string queryFMT = "SELECT * FROM {0} WHERE {1} = \"{2}\" ORDER BY {3}";

      // Only this hole's rows, ordered by the from depth.
      queryString = string.Format(queryFMT, assayTable, idField, EscapeQueryValue(collarKey), fromField);
      if (_mapInfo.CreateTableQuery(queryString, queryResult))
      {
        int rowCount = _mapInfo.GetTableRowCount(queryResult);

        for (int i = 0; i < rowCount; i++)
        {
          _mapInfo.SetTableCurrentRec(queryResult, i);
          queryFrom = _mapInfo.GetTableFieldDoubleValue(queryResult, fromField);
          queryTo = _mapInfo.GetTableFieldDoubleValue(queryResult, toField);

          // First survey index deeper than from, clamped to the last index: depths 0, 50, 100 with
          // from 20 give index 1 and scale 0.4 toward station 1.
          for(queryFromIndex=0; queryFromIndex<surveyDHDepths.Length; queryFromIndex++)
          {
            if (surveyDHDepths[queryFromIndex] > queryFrom) break;
          }
          if (queryFromIndex > surveyDHDepths.Length - 1) queryFromIndex= surveyDHDepths.Length - 1;

          surveyRowIndex = queryFromIndex - 1;
          // An interval starting at or above the first survey depth finds index 0 and is skipped.
          if (surveyRowIndex >= 0)
          {
            // Interpolate lower point from survey
            double scale = (queryFrom - surveyDHDepths[surveyRowIndex]) / (surveyDHDepths[queryFromIndex] - surveyDHDepths[surveyRowIndex]);
            point = new Point3D();
            point.X = surveyCoords[surveyRowIndex].X + (scale * (surveyCoords[queryFromIndex].X - surveyCoords[surveyRowIndex].X));
            point.Y = surveyCoords[surveyRowIndex].Y + (scale * (surveyCoords[queryFromIndex].Y - surveyCoords[surveyRowIndex].Y));
            point.Z = surveyCoords[surveyRowIndex].Z + (scale * (surveyCoords[queryFromIndex].Z - surveyCoords[surveyRowIndex].Z));
            point.Tag = i;
            downholeCoords.Add(point);

            // Survey points up to the to depth belong to the interval: for to 70 in the example,
            // station 1 at 50 is added and station 2 at 100 stops the loop.
            for (queryToIndex = queryFromIndex; queryToIndex < surveyDHDepths.Length; queryToIndex++)
            {
              if (surveyDHDepths[queryToIndex] > queryTo) break;

              point = new Point3D();
              point.X = surveyCoords[queryToIndex].X;
              point.Y = surveyCoords[queryToIndex].Y;
              point.Z = surveyCoords[queryToIndex].Z;
              point.Tag = i;
              downholeCoords.Add(point);
            }
            // The end is interpolated on the segment holding to: stations at 50 and 100 with to 70
            // give scale 0.4. A depth beyond the last station extrapolates along the last segment
            // with a scale above 1.
            if (queryToIndex > surveyDHDepths.Length - 1) queryToIndex = surveyDHDepths.Length - 1;

            int surveyRowOtherIndex = queryToIndex - 1;
            scale = (queryTo - surveyDHDepths[surveyRowOtherIndex]) / (surveyDHDepths[queryToIndex] - surveyDHDepths[surveyRowOtherIndex]);
            point = new Point3D();
            point.X = surveyCoords[surveyRowOtherIndex].X + scale * (surveyCoords[queryToIndex].X - surveyCoords[surveyRowOtherIndex].X);
            point.Y = surveyCoords[surveyRowOtherIndex].Y + scale * (surveyCoords[queryToIndex].Y - surveyCoords[surveyRowOtherIndex].Y);
            point.Z = surveyCoords[surveyRowOtherIndex].Z + scale * (surveyCoords[queryToIndex].Z - surveyCoords[surveyRowOtherIndex].Z);
            point.Tag = i;
            downholeCoords.Add(point);
          }
        }
      }
      else
      {
        // A failed query adds the connection's last error text.
        ErrorList.Add(string.Format(Resources.Error_0, _mapInfo.LastErrorDescription()));
      }

      return downholeCoords.ToArray();
    }

    /// <summary>
    /// Places a point every tickIncrement of along-hole depth, from 0 up to but not including the
    /// last depth, interpolated between stations. Tick depths rise, so the search index only moves
    /// forward. Tag holds the depth as text for the label. Example: depths 0 and 120 with interval
    /// 50 give ticks at 0, 50 and 100.
    /// </summary>
    private Point3D[] GetSurveyTickCoords(Point3D[] surveyCoords, double[] surveyDepths, double tickIncrement)
    {
      List<Point3D> tickCoords = new List<Point3D>();

      // Find tick location on line
      double surveyLength = surveyDepths[surveyDepths.Length - 1];
      double scale;
      int surveyRowIndex;
      int queryFromIndex = 0;
      Point3D point;
      double tickDepth;
      for (tickDepth = 0; tickDepth < surveyLength; tickDepth += tickIncrement)
      {
        for (; queryFromIndex < surveyDepths.Length; queryFromIndex++)
        {
          if (surveyDepths[queryFromIndex] > tickDepth) break;
        }
        if (queryFromIndex > surveyDepths.Length - 1) queryFromIndex = surveyDepths.Length - 1;

        surveyRowIndex = queryFromIndex - 1;
        if (surveyRowIndex >= 0)
        {
          // Interpolate lower point from survey
          scale = (tickDepth - surveyDepths[surveyRowIndex]) / (surveyDepths[queryFromIndex] - surveyDepths[surveyRowIndex]);
          point = new Point3D();
          point.X = surveyCoords[surveyRowIndex].X + scale * (surveyCoords[queryFromIndex].X - surveyCoords[surveyRowIndex].X);
          point.Y = surveyCoords[surveyRowIndex].Y + scale * (surveyCoords[queryFromIndex].Y - surveyCoords[surveyRowIndex].Y);
          point.Z = surveyCoords[surveyRowIndex].Z + scale * (surveyCoords[queryFromIndex].Z - surveyCoords[surveyRowIndex].Z);
          point.Tag = tickDepth.ToString();
          tickCoords.Add(point);
        }
      }
      return tickCoords.ToArray();
    }

    /// <summary>
    /// Along-hole depth of each point, as the running sum of 3D segment lengths divided by the
    /// table-units-per-depth-unit factor. Example: points 30 ft apart in a feet table with metre
    /// depths give steps of 30 / 3.28 ≈ 9.14.
    /// </summary>
    private double[] GetDownHoleDepths(Point3D[] surveyCoords)
    {
      double[] surveyDepths = new double[surveyCoords.Length];
      double runningTotal = 0;
      double deltaX, deltaY, deltaZ;
      double colarToDepthFactor = DepthConversionFactor(_collarUnits, _depthUnits);

      for (int i = 0; i < surveyCoords.Length; i++)
      {
        surveyDepths[i] = runningTotal / colarToDepthFactor;
        if (i < surveyCoords.Length - 1)
        {
          deltaX = surveyCoords[i + 1].X - surveyCoords[i].X;
          deltaY = surveyCoords[i + 1].Y - surveyCoords[i].Y;
          deltaZ = surveyCoords[i + 1].Z - surveyCoords[i].Z;

          runningTotal += Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ); // This is as it is, not normalized.
        }
      }

      return surveyDepths;
    }

    /// <summary>
    /// Writes a trace to a stream and reports its first and last drawn points, the projected start,
    /// and the clip flags raised while drawing. Each piece carries the values of its source row,
    /// read by position from the open query. Returns true only when at least one piece was written.
    /// </summary>
    private bool SaveSurvey(GraphicsStream gs, ArrayList gsMetadata, string table, Point3D[] surveyCoords, bool bContinuousLine, out bool clippedStart, out bool clippedOther, out Point3D firstPoint, out Point2D firstPointProjected, out Point3D lastPoint)
    {
      bool surveySaved = false;
      bool firstPointDefined = false;
      firstPoint = new Point3D();
      lastPoint = new Point3D();
      firstPointProjected = new Point2D();

      clippedStart = false;
      clippedOther = false;
      firstPoint.Tag = null;
      this._captureOutput = true;
      // Empty input draws nothing and returns false.
      if (surveyCoords.Length == 0) return false;
      try
      {
        int currBenchIndex = 0;
        _clippedSurveyBegin = false;
        _clippedSurveyOther = false;

        if (bContinuousLine)
        {
          // Continuous mode draws each consecutive pair as a line; the row of the later point
          // supplies the attribute values.
          for (int i = 1; i < surveyCoords.Length; i++)
          {
            currBenchIndex = (int)surveyCoords[i].Tag;
            _mapInfo.SetTableCurrentRec(table, currBenchIndex);
            string[] recordStrArray = _mapInfo.GetTableFieldValueArray(table);

            // Row values are copied into the metadata by position, up to the shorter of the two
            // lengths.
            int miniumFillLength = Math.Min(recordStrArray.Length, gsMetadata.Count);
            for (int arrayIndex = 0; arrayIndex < miniumFillLength; arrayIndex++)
            {
              gsMetadata[arrayIndex] = recordStrArray[arrayIndex];
            }
            // Only pieces the stream reports as written count toward the first and last points.
            if (gs.Line3D(surveyCoords[i - 1], surveyCoords[i], gsMetadata))
            {
              if (!firstPointDefined)
              {
                firstPointDefined = true;
                firstPoint = surveyCoords[i - 1];
                firstPointProjected = this._lastOutput;
                this._captureOutput = false;
              }
              lastPoint = surveyCoords[i];
            }
          }
        }
        else
        {
          // Interval mode: consecutive points with the same Tag form one polyline carrying that
          // row's values.
          int catOffset = 0;
          List<IGSPoint3D> segment = new List<IGSPoint3D>();
          while (catOffset < surveyCoords.Length)
          {

            currBenchIndex = (int)surveyCoords[catOffset].Tag;
            _mapInfo.SetTableCurrentRec(table, currBenchIndex);
            string[] recordStrArray = _mapInfo.GetTableFieldValueArray(table);
            int miniumFillLength = Math.Min(recordStrArray.Length, gsMetadata.Count);
            for (int arrayIndex = 0; arrayIndex < miniumFillLength; arrayIndex++)
            {
              gsMetadata[arrayIndex] = recordStrArray[arrayIndex];
            }

            segment.Clear();

            do
            {
              segment.Add(surveyCoords[catOffset]);
              catOffset++;
            } while (catOffset < surveyCoords.Length && currBenchIndex == (int)surveyCoords[catOffset].Tag);

            // A group of one point is not drawn.
            if (segment.Count > 1 && gs.Polyline3D(segment.ToArray(), gsMetadata))
            {
              if (!firstPointDefined)
              {
                firstPointDefined = true;
                firstPoint = (Point3D)segment[0];
                firstPointProjected = this._lastOutput;
                this._captureOutput = false;
              }
              lastPoint = (Point3D)segment[segment.Count - 1];
            }
          }
        }
        if (firstPointDefined)
        {
          surveySaved = true;
        }
      }
      catch
      {
        // Any exception from the stream or table reads ends the save as not drawn; the clip flags
        // gathered so far are still returned.
        surveySaved = false;
      }
      clippedStart = this._clippedSurveyBegin;
      clippedOther = this._clippedSurveyOther;
      this._captureOutput = false;
      return surveySaved;
    }

    /// <summary>
    /// Raised by a projection plane when it cuts a survey line at its envelope; Index 0 marks a cut
    /// at the start of the line. The clip point is shifted by the following translate stage so it
    /// lands in output coordinates, and is then marked with an entry or exit symbol.
    /// </summary>
    private void gsPlane_OnLineClipped(Object obj, GSProjectPlaneLineClipEventArgs args)
    {
      GSProjectPlane projectPlane = obj as GSProjectPlane;
      double clipPointX = args.ClipPointX;
      double clipPointY = args.ClipPointY;
      if (args.Index == 0)
      {
        _clippedSurveyBegin = true;
      }
      else
      {
        _clippedSurveyOther = true;
      }
      if (projectPlane != null)
      {
        GSTranslate translate = projectPlane.Next as GSTranslate;
        if (translate != null)
        {
          clipPointX += translate.X;
          clipPointY += translate.Y;
        }
      }
      this.AnnotationHoleEntryExit(clipPointX, clipPointY, args.OrigPointZ, args.OrigPointY, args.OrigPointZ, (args.Index == 0));
    }

    /// <summary>
    /// Keeps the projected start of each output line while capture is on, shifted by the translate
    /// stage that follows the plane.
    /// </summary>
    private void gsPlane_OnLineOutput(Object obj, GSProjectPlaneLineOutputEventArgs args)
    {
      if (this._captureOutput)
      {
        GSProjectPlane projectPlane = obj as GSProjectPlane;
        this._lastOutput.X = args.OutputPointX1;
        this._lastOutput.Y = args.OutputPointY1;
        if (projectPlane != null)
        {
          GSTranslate translate = projectPlane.Next as GSTranslate;
          if (translate != null)
          {
            this._lastOutput.X += translate.X;
            this._lastOutput.Y += translate.Y;
          }
        }
      }
    }

    /// <summary>
    /// Within 0.5° of 90 or 270 (an east-west section) the false origin is the origin X, which the
    /// translate stage adds to each projected X; other bearings get 0. Example: 90.3 gives the
    /// origin X, 45 gives 0.
    /// </summary>
    private double ComputeTranslation(double sectOrientationDeg, double sectOriginX)
    {
      // Based on the heading of the section, compute the false origin
      const double MARGIN = 0.5;
      double abs90Section = Math.Abs(sectOrientationDeg - 90.0);
      double abs270Section = Math.Abs(sectOrientationDeg - 270.0);
      if (abs90Section < MARGIN || abs270Section < MARGIN)
      {
        return sectOriginX;
      }
      else
      {
        return 0.0;
      }
    }

    /// <summary>
    /// Plan output uses the collar table's coordinate system and bounds, and makes that table's
    /// system current. Section output uses a non-earth system in collar units with fixed bounds of
    /// ±10,000,000.
    /// </summary>
    private string GetOutputTableProjection(out double minX, out double minY, out double maxX, out double maxY)
    {
      // Get collar units
      string outputTableProjection;
      string collarUnits;
      if (this._plotType == Plot_Type.Plan)
      {
        outputTableProjection = _mapInfo.GetTableCoordSys(_collarTable.Name, out collarUnits);
        _mapInfo.SetCoordSysTable(_collarTable.Name);
        _mapInfo.GetTableBounds(_collarTable.Name, out minX, out minY, out maxX, out maxY);
      }
      else
      {
        outputTableProjection = string.Format("CoordSys NonEarth Units \"{0}\"", _collarUnits);
        minX = -10000000;
        minY = -10000000;
        maxX = 10000000;
        maxY = 10000000;
      }

      return outputTableProjection;
    }

    /// <summary>
    /// Creates the output table for one source table and the stream chain that writes into it,
    /// copying the source's fields. Plan chains write straight through; section chains pass through
    /// one plane or a collection of planes per segment. Returns null, with null metadata, when
    /// anything fails.
    /// </summary>
    private GraphicsStream CreateGraphicsStream(string tableSuffix, string baseTable, Table_Type tableType, out ArrayList gsMetaData)
    {
      GraphicsStream gs = new GraphicsStream(null);
      gsMetaData = new ArrayList();
      bool success = false;
      // Base out/sect.tab with suffix 1 gives out/sect1.tab.
      string outputTable = Path.Combine(Path.GetDirectoryName(_outputBaseFilename), Path.GetFileNameWithoutExtension(_outputBaseFilename) + tableSuffix + ".tab");

      // Recorded before any step that can fail, so _outputFiles and _outputFileTypes stay aligned
      // with the stream order.
      _outputFiles.Add(outputTable);
      _outputFileTypes.Add(tableType);

      double minX, minY, maxX, maxY;
      GraphicsStream next;

      string[] currFields;
      currFields = _mapInfo.GetTableFieldArray(baseTable);
      // Closes any open table for the same file so it can be rewritten.
      this._mapInfo.CloseTabFile(outputTable);
      try
      {
        string outputTableProjection = GetOutputTableProjection(out minX, out minY, out maxX, out maxY);
        
        next = new GSMapInfoOutput(null, outputTable, outputTableProjection, minX, minY, maxX, maxY);


        if (this._plotType == Plot_Type.Plan)
        {
          GraphicsStream.ConstructStream(gs, next);
        }
        else
        {
          // With two points or fewer there is one plane from the section properties, with a false
          // origin from ComputeTranslation.
          if (_sectionLine == null || _sectionLine.Length <= 2)
          {
            GSProjectPlane projectPlane = ConstuctPlaneProjectionStream(next, Double.NaN, _sectOriginX, _sectOriginY, _sectOriginZ, _envelopeWidth,_sectLength,_sectOrientationDeg,gsPlane_OnLineClipped,gsPlane_OnLineOutput);

            GraphicsStream.SetNext(gs, projectPlane);  // This splices in the GraphicsStreamProjectPlane
          } else
          {
            // A polyline gets one plane per segment, each translated by the total length of the
            // segments before it, so the section unfolds along one X axis; segments of 100 and 60
            // give offsets 0 and 100.
            GSProjectPlanes projectPlanes = new GSProjectPlanes(null);
            List<GSProjectPlane> planes = new List<GSProjectPlane>();
            double orientation;
            double originX;
            double originY;
            double originZ;
            double sectSegmentLength;
            double sectTotalLength;
            double sectEnvelopeWidth = this._envelopeWidth;
            
            int sectionCount = this._sectionLine.Length - 1;
            int lastPointSectionIndex = sectionCount - 1;
            double falseOrigin = 0.0;
            for (int sectIndex = 0; sectIndex < sectionCount; sectIndex++)
            {
              SetupSectionFromLine(this._sectionLine, sectIndex, out originX, out originY, out originZ, out sectSegmentLength,
                                    out sectTotalLength, out orientation);
              double overrunLength;
              // The overrun applies to every segment but the last when corners are processed.
              if (this._processLineCorners && sectIndex != lastPointSectionIndex) {
                overrunLength = sectSegmentLength + sectEnvelopeWidth;
              } else {
                overrunLength = sectSegmentLength;
              }
              GSProjectPlane projectPlane = ConstuctPlaneProjectionStream(next, falseOrigin, originX, originY, originZ, sectEnvelopeWidth, overrunLength, orientation, gsPlane_OnLineClipped, gsPlane_OnLineOutput);
              planes.Add(projectPlane);
              falseOrigin += sectSegmentLength;
            }

            projectPlanes.Planes = planes.ToArray();
            // Head stream, then the plane collection, then the first plane; each plane already
            // chains to its own translate stage and the shared output.
            GraphicsStream.SetNext(gs, projectPlanes);  // This splices in the GraphicsStreamProjectPlane
            if (planes.Count > 0)
            {
              // The first plane follows the plane collection in the stream.
              GraphicsStream.SetNext(projectPlanes, planes[0]); 
            }
          }
        }

        // Copies the base table's fields; only accepted fields get a null placeholder in
        // gsMetaData, in field order.
        foreach (string field in currFields)
        {
          ColumnType tableColumnType = _mapInfo.GetTableFieldType(baseTable, field);
          if (gs.NewField(field, this._mapInfo.ColumnTypeToSystemType(tableColumnType)[0], _mapInfo.GetTableFieldWidth(baseTable, field)))
          {
            gsMetaData.Add(_mapInfo.ColumnTypeNullValue(tableColumnType));
          }
          
        }

        success = gs.Start();
      }
      catch
      {
        success = false;
      }
      // On failure the output path stays listed even though no stream exists.
      if (!success)
      {
        gs = null;
        gsMetaData = null;
      }
      return gs;
    }

    /// <summary>
    /// Builds the chain plane → translate → next and returns the plane. A NaN offset marks a single
    /// plane that chooses its own false origin, which is also kept for metadata. Plane geometry is
    /// passed as float, and handlers are attached only when given.
    /// </summary>
    private GSProjectPlane ConstuctPlaneProjectionStream(GraphicsStream next, 
                                      double offset, double sectOriginX, double sectOriginY, double sectOriginZ, double envelopeWidth, double sectLength, double sectOrientationDeg,
                                      GSProjectPlane.LineClipEventHandler OnLineClipHandler,
                                        GSProjectPlane.LineOutputEventHandler OnLineOutputHandler) {

      GSProjectPlane gsPlane = new GSProjectPlane(null);
      GSTranslate gsTranslate = new GSTranslate(null);

      if (Double.IsNaN(offset))
      {
        offset = this.ComputeTranslation(sectOrientationDeg, sectOriginX);
        this._falseOriginX = offset;
      }
      gsTranslate.X = (float)offset;
      gsPlane.SetPlane((float)sectOriginX, (float)sectOriginY, (float)sectOriginZ, (float)envelopeWidth, (float)sectLength, (float)sectOrientationDeg);
      if (OnLineClipHandler != null)
        gsPlane.OnLineClipped += OnLineClipHandler;
      if (OnLineOutputHandler != null)
        gsPlane.OnLineOutput += OnLineOutputHandler;
      GraphicsStream.ConstructStream(gsPlane, gsTranslate, next);
      return gsPlane;
    }

    /// <summary>
    /// Grid surface line: the section corners are the only vertices, and SaveSurfaceLine samples
    /// the grid between them.
    /// </summary>
    private void SaveTopoLine(Point3D[] tiePoints, Color lineColor)
    {
      List<Intersection> intersections = new List<Intersection>();

      AddLineCornerIntersection(intersections, lineColor);

      SaveSurfaceLine(intersections.ToArray(), tiePoints);
    }

    /// <summary>
    /// Without a grid or polygons: one vertex per tie point at its projected X, plus the corners,
    /// sorted by that distance, so the surface joins collar heights along the section.
    /// </summary>
    private void SaveRLJoinLine(Point3D[] tiePoints, Point2D[] projectedTiePoints, Color lineColor)
    {
      List<Intersection> intersections = new List<Intersection>();

      for (int i = 0; i < tiePoints.Length; i++)
      {
        intersections.Add(new Intersection(String.Format("Tie{0}", i), tiePoints[i].X, tiePoints[i].Y, ObjectType.Line, lineColor, projectedTiePoints[i].X, Double.NaN, false));
      }

      AddLineCornerIntersection(intersections, lineColor);

      Intersection[] vertices = intersections.ToArray();
      Array.Sort(vertices, this.IntersectionSorter);

      SaveSurfaceLine(vertices, tiePoints);
    }

    /// <summary>
    /// Adds a vertex for each section-line point, with distance along the line and the given
    /// colour. The first segment adds both of its ends, later ones only their far end. Example:
    /// points 100 then 60 apart give distances 0, 100 and 160 named SL0, SL1, SL2. Transparent
    /// colour marks them as corners for grouping and pen logic.
    /// </summary>
    private void AddLineCornerIntersection(List<Intersection> intersections, Color lineColor)
    {
      double totDist = 0.0;
      int surveySegmentLast = _sectionLine.Length - 1;
      double sectOriginX, sectOriginY, sectOriginZ, currSecLength, prevSecLength;
      double orient;
      for (int surveySegment = 0; surveySegment < surveySegmentLast; surveySegment++)
      {
        SetupSectionFromLine(_sectionLine, surveySegment, out sectOriginX, out sectOriginY,
                                                          out sectOriginZ, out currSecLength,
                                                          out prevSecLength, out orient);
        totDist += currSecLength;

        if (surveySegment == 0)
        {
          intersections.Add(new Intersection(String.Format("SL{0}", 0), _sectionLine[0].X, _sectionLine[0].Y, ObjectType.Line, lineColor, 0.0, Double.NaN, false));
          intersections.Add(new Intersection(String.Format("SL{0}", surveySegment + 1), _sectionLine[surveySegment + 1].X, _sectionLine[surveySegment + 1].Y, ObjectType.Line, lineColor, currSecLength, Double.NaN, false));
        }
        else
        {
          intersections.Add(new Intersection(String.Format("SL{0}", surveySegment + 1), _sectionLine[surveySegment + 1].X, _sectionLine[surveySegment + 1].Y, ObjectType.Line, lineColor, totDist, Double.NaN, false));
        }
      }
    }

    /// <summary>
    /// Draws the ground line between consecutive vertices into the annotation stream. Heights come
    /// from the grid when one is open, otherwise from the nearest tie points. The pen takes a
    /// polygon's colour from its entry crossing to its exit crossing, and the surface style
    /// elsewhere.
    /// </summary>
    private void SaveSurfaceLine(Intersection[] intersections, Point3D[] tiePoints)
    {
      double topElevationStart = 0;
      double topElevationEnd = 0;
      _gsAnnotations.PenWidth = 2f;
      Point3D tiePointStart;
      Point3D tiePointEnd;
      int simkey = 200;

      GSPoint3D[] gsPoint = null;
      GSProjectPlane plane;

      GSPoint3D gs3DStart = new GSPoint3D();
      GSPoint3D gs3DEnd = new GSPoint3D();

      GSPoint3D gs3DStart2 = new GSPoint3D();
      GSPoint3D gs3DEnd2 = new GSPoint3D();

      this._gsAnnotations.PenPattern = this._surfaceLineStyle.Pattern;
      this._gsAnnotations.PenWidth = (float)this._surfaceLineStyle.Width;
      this._gsAnnotations.PenColor = this._surfaceLineStyle.Foreground;


      // NumVal is 0 for surface pieces, and the ID field counts up per vertex pair from its
      // starting value.
      this._annotationMetadata[1] = 0;

      // Seeds the tie point for the first vertex; the grid-free branch then moves it forward one
      // pair at a time.
      ClosestFixedPoint(intersections[0].X, intersections[0].Y, tiePoints, out tiePointEnd);

      for (int i = 0; i < intersections.Length - 1; i++)
      {
        this._annotationMetadata[0] = simkey;
        // A non-corner vertex that is further on than the previous one and carries the current
        // polygon ID is that polygon's exit, so the pen reverts. Any other non-corner vertex is an
        // entry and takes its colour. Corners leave the pen unchanged.
        if (intersections[i].Color != Color.Transparent)
        {
          if (i > 0 && intersections[i].Distance > intersections[i - 1].Distance && (string)this._annotationMetadata[2] == intersections[i].ID)
          {
            this._gsAnnotations.PenColor = this._surfaceLineStyle.Foreground;
            this._annotationMetadata[2] = "";
          }
          else
          {
            this._gsAnnotations.PenColor = intersections[i].Color;
            this._annotationMetadata[2] = intersections[i].ID;
          }
        }
        // A pair at the same XY, such as a corner on a crossing, draws nothing.
        if (intersections[i].X != intersections[i + 1].X || intersections[i].Y != intersections[i + 1].Y)
        {
          _clippedAnnotation = false;

          if (this._hTopoGrid != IntPtr.Zero)
          {
            gsPoint = CreatePolylineFromGrid(this._hTopoGrid, intersections[i].X, intersections[i].Y, intersections[i + 1].X, intersections[i + 1].Y, _topoCellSizeX, tiePoints);
            if (_isVerticallyExaggerated) VerticalExaggerate(gsPoint);
            this._gsAnnotations.Polyline3D(gsPoint, this._annotationMetadata);
            // A clipped piece after the first vertex is drawn again, reversed, into the plane
            // closest to its end, so the part cut at one plane's end also appears on the
            // neighbouring plane.
            if (_clippedAnnotation && i > 0 && i < intersections.Length - 1)
            {
              _clippedAnnotation = false;
              Array.Reverse(gsPoint);
              plane = PickClosestPlane(gsPoint[0], this._gsAnnotations, true);
              if (plane != null)
              {
                plane.Polyline3D(gsPoint, this._annotationMetadata);
              }
              else
              {
                this._gsAnnotations.Polyline3D(gsPoint, this._annotationMetadata);
              }
            }
          }
          else
          {
            // The previous end tie point becomes this start, and the end is the tie point nearest
            // the next vertex.
            tiePointStart = tiePointEnd;
            ClosestFixedPoint(intersections[i + 1].X, intersections[i + 1].Y, tiePoints, out tiePointEnd);
            topElevationStart = tiePointStart.Z;
            topElevationEnd = tiePointEnd.Z;

            gs3DStart.X = intersections[i].X;
            gs3DStart.Y = intersections[i].Y;
            gs3DStart.Z = topElevationStart;

            gs3DEnd.X = intersections[i + 1].X;
            gs3DEnd.Y = intersections[i + 1].Y;
            gs3DEnd.Z = topElevationEnd;

            // Separate copies are kept for the reversed redraw below.
            gs3DStart2.X = gs3DStart.X;
            gs3DStart2.Y = gs3DStart.Y;
            gs3DStart2.Z = gs3DStart.Z;

            gs3DEnd2.X = gs3DEnd.X;
            gs3DEnd2.Y = gs3DEnd.Y;
            gs3DEnd2.Z = gs3DEnd.Z;

            this._gsAnnotations.Line3D(gs3DStart, gs3DEnd, this._annotationMetadata);
            if (_clippedAnnotation && i > 0 && i < intersections.Length - 1)
            {
              plane = PickClosestPlane(gs3DEnd2, this._gsAnnotations, true);
              if (plane != null)
              {
                plane.Line3D(gs3DEnd2, gs3DStart2, this._annotationMetadata);
              }
              else
              {
                this._gsAnnotations.Line3D(gs3DEnd2, gs3DStart2, this._annotationMetadata);
              }
            }
          }
        }
        simkey++;
      }

      this._annotationMetadata[2] = "";
    }

    /// <summary>
    /// Samples the grid along a straight line into numPoints+1 points with exact end points.
    /// Example: distance 10 and cell 2 give 5 steps at 0, 2, 4, 6, 8, 10; distance 1 and cell 2
    /// give 2 steps at 0, 0.5, 1. Failed or off-grid samples take the nearest tie point's Z, or 0
    /// without tie points.
    /// </summary>
    private GSPoint3D[] CreatePolylineFromGrid(System.IntPtr hGrid, double x1, double y1, double x2, double y2, double increment, Point3D[] tiePoints)
    {
      List<GSPoint3D> outputList = new List<GSPoint3D>();
      double dist = Dist(x1, y1, x2, y2);
      double pointX, pointY;
      double pointZ = 0;
      double i, j, xInc, yInc;
      int numPoints = (int)((dist + 0.5) / increment);
      long error = 0;
      const double NO_VALUE = 0.0;
      double collarUnitToDepthUnit = DepthConversionFactor(_collarUnits, _depthUnits);

      i = x2 - x1;
      j = y2 - y1;

      if (numPoints < 2)
      {
        numPoints = 2;
        xInc = i;
        yInc = j;
      }
      
      xInc = i / numPoints;
      yInc = j / numPoints;

      for (int n = 0; n <= numPoints; n++)
      {
        // N == 0 , x = x1
        // N != Num Points , x = x1+ inc*n
        if (n == 0)
        {
          pointX = x1;
          pointY = y1;
        } else if (n == numPoints)
        {
          pointX = x2;
          pointY = y2;
        }
        else
        {
          pointX = x1 + n * xInc;
          pointY = y1 + n * yInc;
        }

        // A lookup returning 0 is treated like an out-of-grid flag of 1.
        if (Grid.GetAnyGridLocationValue(hGrid, pointX, pointY, ref pointZ, ref error) == 0)
        {
          error = 1;
        }

        if (error == 1)
        {
          // Error, use no value
          if (tiePoints != null)
          {
            Point3D ztie;
            ClosestFixedPoint(pointX, pointY, tiePoints, out ztie);
            pointZ = ztie.Z;
          } else
          {
            pointZ = NO_VALUE;
          }
        } else
        {
          // Grid heights are scaled to coordinate units; tie-point heights already are.
          pointZ =pointZ * collarUnitToDepthUnit;
        }
        outputList.Add(new GSPoint3D(pointX, pointY, pointZ));
      }
    
      return outputList.ToArray();
    }

    /// <summary>
    /// Only records that the last surface piece was clipped; SaveSurfaceLine reads and resets the
    /// flag.
    /// </summary>
    private void annotation_OnLineClipped(Object obj, GSProjectPlaneLineClipEventArgs args)
    {
      this._clippedAnnotation = true;
    }

    /// <summary>
    /// Walks the stream chain from its head. The first single plane is returned as is, while a
    /// plane collection picks its closest plane to the point, searching from the end when
    /// reverseSearch is set. Returns null when no plane is found.
    /// </summary>
    private GSProjectPlane PickClosestPlane(IGSPoint3D point, IGraphicsStream stream, bool reverseSearch)
    {
      GSProjectPlane plane = null;
      while (stream != null)
      {
        if (stream is GSProjectPlane)
        {
          return stream as GSProjectPlane;
        }
        else if (stream is GSProjectPlanes)
        {
          GSProjectPlanes gsProjectPlanes = stream as GSProjectPlanes;
          if (reverseSearch)
          {
            plane = gsProjectPlanes.PickClosestPlaneReverse(point);
          }
          else
          {
            plane = gsProjectPlanes.PickClosestPlane(point);
          }
          return plane;
        }
        stream = stream.Next;
      }
      return plane;
    }

    /// <summary>
    /// Nearest point by Manhattan distance, with ties keeping the earlier point. An empty array
    /// gives a zero point and false.
    /// </summary>
    private bool  ClosestFixedPoint(double x, double y, Point3D[] fixedPoints, out Point3D closestPoint)
    {
      double closestMatch;
      double closeMatchTemp;
      int returnCloseMatch = 0;
      if (fixedPoints.Length < 1)
      {
        closestPoint = new Point3D();
        closestPoint.X = 0;
        closestPoint.Y = 0;
        closestPoint.Z = 0;
        return false;
      }

      closestMatch = DistComparer(x, y, fixedPoints[0].X, fixedPoints[0].Y);
      for (int i = 1; i < fixedPoints.Length; i++)
      {
        closeMatchTemp = DistComparer(x, y, fixedPoints[i].X, fixedPoints[i].Y);
        if (closeMatchTemp < closestMatch)
        {
          closestMatch = closeMatchTemp;
          returnCloseMatch = i;
        }
      }
      if (returnCloseMatch < fixedPoints.Length)
      {
        closestPoint = fixedPoints[returnCloseMatch];
        return true;
      } 
      else 
      {
        closestPoint = new Point3D();
        closestPoint.X = 0;
        closestPoint.Y = 0;
        closestPoint.Z = 0;
        return false;
      }
    }

    private double Dist(double x1, double y1, double x2, double y2)
    {

      double xdist = x2 - x1;
      double ydist = y2 - y1;
      return Math.Sqrt(xdist * xdist + ydist * ydist);
    }

    /// <summary>
    /// Manhattan distance |dx|+|dy|, used only to rank tie points: (0,0) to (3,4) scores 7.
    /// </summary>
    private double DistComparer(double x1, double y1, double x2, double y2)
    {

      double xdist = x2 - x1;
      double ydist = y2 - y1;
      return Math.Abs(xdist) + Math.Abs(ydist);
    }

    /// <summary>
    /// Creates the annotation table (suffix A) and its stream, built like the data streams except
    /// that the multi-plane planes report clipping to annotation_OnLineClipped and get per-segment
    /// check lengths. Adds the ID, NumVal and StrVal fields and sets the label font. On failure the
    /// stream is finished and nulled.
    /// </summary>
    private bool AnnotationCreationStart()
    {
      GraphicsStream next;
      string annotateTableFilename;
      double minX, minY, maxX, maxY;
      bool result = false;
      double defaultEnvelopeWidth = this._envelopeWidth;

      this._gsAnnotations = new GraphicsStream(null);
      annotateTableFilename = Path.Combine(Path.GetDirectoryName(_outputBaseFilename), Path.GetFileNameWithoutExtension(_outputBaseFilename) + "A.tab");
      _outputFiles.Add(annotateTableFilename.ToString());
      _outputFileTypes.Add(Table_Type.Anotation);
      this._mapInfo.CloseTabFile(annotateTableFilename);

      try
      {
        string outputTableProjection = GetOutputTableProjection(out minX, out minY, out maxX, out maxY);

        next = new GSMapInfoOutput(null, annotateTableFilename, outputTableProjection, minX, minY, maxX, maxY);

        if (this._plotType == Plot_Type.Plan)
        {
          GraphicsStream.ConstructStream(_gsAnnotations, next);
        } else
        {
          if (_sectionLine == null || _sectionLine.Length <= 2)
          {
            GSProjectPlane projectPlane = ConstuctPlaneProjectionStream(next, Double.NaN, _sectOriginX, _sectOriginY, _sectOriginZ, defaultEnvelopeWidth, _sectLength, _sectOrientationDeg, null,null);
            GraphicsStream.SetNext(this._gsAnnotations, projectPlane); // This splices in the GraphicsStreamProjectPlane
          } else
          {
            GSProjectPlanes projectPlanes = new GSProjectPlanes(null);
            List<GSProjectPlane> planes = new List<GSProjectPlane>();
            // Segment lengths without overrun, handed to the plane collection alongside the
            // planes.
            List<double> planeCheckLength = new List<double>();
            double orientation;
            double originX, originY, originZ;
            double sectSegmentLength;
            double sectTotalLength;
            double falseOrigin = 0.0;

            int segmentCount = this._sectionLine.Length - 1;
            int lastPointSegment = segmentCount - 1;
            for (int surSegment = 0; surSegment < segmentCount; surSegment++)
            {
              SetupSectionFromLine(this._sectionLine, surSegment, out originX, out originY, out originZ, 
                                   out sectSegmentLength, out sectTotalLength, out orientation);
              double overrunLength;
              if (this._processLineCorners && surSegment != lastPointSegment) {
                overrunLength = sectSegmentLength + defaultEnvelopeWidth;
              } else {
                overrunLength = sectSegmentLength;
              }
              GSProjectPlane projectPlane = ConstuctPlaneProjectionStream(next, falseOrigin, originX, originY, originZ, defaultEnvelopeWidth, overrunLength, orientation, this.annotation_OnLineClipped, null);
              planes.Add(projectPlane);
              planeCheckLength.Add(sectSegmentLength);
              falseOrigin += sectSegmentLength;
            }
            
            projectPlanes.Planes = planes.ToArray();
            projectPlanes.PlaneCheckLength = planeCheckLength.ToArray();
            GraphicsStream.SetNext(this._gsAnnotations, projectPlanes); // This splices in the GraphicsStreamProjectPlane
            if (planes.Count > 0) GraphicsStream.SetNext(projectPlanes, planes[0]); // First plane
          }
        }

        // Establish table with point information
        this._annotationMetadata.Clear();
        // Each value is added only if its field was accepted; the other methods index 0, 1 and 2
        // directly.
        if (_gsAnnotations.NewField("ID", typeof(int), 0))
          this._annotationMetadata.Add(0);
        if (_gsAnnotations.NewField("NumVal", typeof(double), 0))
          this._annotationMetadata.Add(0.0);
        if (_gsAnnotations.NewField("StrVal", typeof(string), 50))
          this._annotationMetadata.Add("");

        result = _gsAnnotations.Start();
      }
      catch
      {
        result  = false;
      }
      if (result)
      {

        this._gsAnnotations.FontForegroundColor = this._labelFontColor;

        this._gsAnnotations.FontFamily = this._labelFont.FontFamily.Name;
        // Text height in ground units at the preferred scale.
        this._gsAnnotations.FontPointSize = FontSizeToTextHeight(this._labelFont.SizeInPoints,this._preferedScale);
      }
      else
      {
        // Something failed, close the annotation stream.
        AnnotationCreationEnd();
      }
      return result;
    }

    /// <summary>
    /// Draws a horizontal tick of ±tickLength in X across the end point and writes the depth two
    /// font heights below it. The depth is the absolute difference of the unexaggerated Z of end
    /// and start followed by the depth units, e.g. 100 and 13.4 in metres print 86.6m.
    /// </summary>
    private void AnnotationEOH(Point3D startPoint,Point3D endPoint, string name)
    {
      Point3D startPt = new Point3D();
      Point3D endPt = new Point3D();
      double tickLength = this._tickLengthPixels;

      // Find end of tick. 
      startPt = endPoint;
      endPt = endPoint;
      startPt.X -= tickLength;
      endPt.X += tickLength;

      // Draw tick
      this._gsAnnotations.Line3D(startPt, endPt, this._annotationMetadata);


      // Find position for text.
      startPt = endPoint;
      endPt = endPoint;
      startPt.Z -= this._gsAnnotations.FontPointSize * 2.0;
      endPt.Z -= this._gsAnnotations.FontPointSize * 2.0;
      // Print out depth
      double EOHDepth = UnVerticallyExagerate(endPoint.Z) - UnVerticallyExagerate(startPoint.Z);
      this._annotationMetadata[2] = string.Format("{0}{1}", Math.Abs(EOHDepth), this._depthUnits);
      this._gsAnnotations.Text3D(startPt, endPt, this._annotationMetadata[2].ToString(), this._annotationMetadata);
      this._annotationMetadata[2] = "";
    }

    /// <summary>
    /// Writes the name at the point at 45° and restores the angle to 0 for later text.
    /// </summary>
    private void AnnotationCollar(Point3D point, string name)
    {
      Point3D startPt = new Point3D();
      Point3D endPt = new Point3D();

      // Find position for text.
      startPt = point;
      endPt = point;

      this._gsAnnotations.FontAngle = 45f;
      this._annotationMetadata[2] = name;
      this._gsAnnotations.Text3D(startPt, endPt, name, this._annotationMetadata);
      this._annotationMetadata[2] = "";
      this._gsAnnotations.FontAngle = 0f;
    }

    /// <summary>
    /// Places the name 1.1 font heights below the point, level.
    /// </summary>
    private void AnnotationCollarEOH(Point3D point, string name)
    {
      Point3D startPt = new Point3D();
      Point3D endPt = new Point3D();

      // Find position for text.
      startPt = point;
      endPt = point;
      startPt.Z -= this._gsAnnotations.FontPointSize * 1.1;
      endPt.Z -= this._gsAnnotations.FontPointSize * 1.1;
      this._annotationMetadata[2] = name;
      this._gsAnnotations.Text3D(startPt, endPt, name, this._annotationMetadata);
      this._annotationMetadata[2] = "";
    }

    /// <summary>
    /// 2D form, used for labels at section-entry points that come from the clip handler.
    /// </summary>
    private void AnnotationCollar(GSPoint point, string name)
    {
      GSPoint startPt = new GSPoint();
      GSPoint endPt = new GSPoint();

      // Find position for text.
      startPt = point;
      endPt = point;

      this._gsAnnotations.FontAngle = 45f;
      this._annotationMetadata[2] = name;
      this._gsAnnotations.Text(startPt, endPt, name, this._annotationMetadata);
      this._annotationMetadata[2] = "";
      this._gsAnnotations.FontAngle = 0f;
    }

    /// <summary>
    /// Draws a tick and, every Nth tick, a depth label at each tick depth along the hole. Direction
    /// comes from the hole's heading and dip at that tick, rotated a right angle; in section the
    /// heading is replaced by the closest plane's angle. Returns false when there are fewer than
    /// two ticks or, in section, no plane.
    /// </summary>
    private bool AnnotationTicks(Point3D[] surveyCoords, double[] surveyDepths)
    {
      bool annotateOK = true;
      bool lineOK;

      Point3D[] tickCoords = GetSurveyTickCoords(surveyCoords, surveyDepths, this._depthTickInterval);
      double xn, yn, zn;
      double tickLength = this._tickLengthPixels;
      double tickPlacement = MillimetersToPixels(this._tickLabelOffset, this._preferedScale);
      double tickDepth;
      GSPoint3D tickStart = new GSPoint3D();
      GSPoint3D tickEnd = new GSPoint3D();
      string tickValue;
      double rl, dip;
      double planeX, planeY;
      int signX = 0, signY = 0;
      GSProjectPlane projPlane = null;
      bool allowClipping = true;
      bool textClipping = true;

      if (tickCoords.Length < 2) return false;

      int tickCoordIndex0, tickCoordIndex1;

      tickCoordIndex0 = 0;
      tickCoordIndex1 = 0;
      
      if (_plotType == Plot_Type.Section)
      {
        projPlane = PickClosestPlane(tickCoords[0], this._gsAnnotations, false);
        if (projPlane == null)
          return false;
      }

      // When labels sit closer than the tick length, ticks point the other way from labels.
      if (tickPlacement < tickLength) 
        tickLength = -tickLength;

      double planeAngle, planeDeg;
      if (projPlane != null)
      {
        // Sign of the plane's direction components, compared per tick with the hole's heading.
        planeDeg = Galrono.Core.Geometry.Utilities.NorthBasedDegToMathBasedDeg(projPlane.OrientationFromNorthDeg);
        planeAngle = planeDeg*GSProjectPlane.DTOR;
        planeX = Math.Sin(planeAngle);
        planeY = Math.Cos(planeAngle);
        signX = Math.Sign(planeX);
        signY = Math.Sign(planeY);
      } else
      {
        planeAngle = double.NaN;
      }

      double fontSizePix = this._gsAnnotations.FontPointSize / 2.0;

      // For drillholes, labels are written with clipping off, so a label past the envelope edge is
      // still drawn beside its tick; the plane's own setting is restored afterwards.
      if (this._surveyType == Survey_Type.Downhole)
      {
        if (projPlane != null) {
          allowClipping = projPlane.AllowClipping;
          textClipping = false;
        }
      }

      for (int currTick = 0; currTick < tickCoords.Length; currTick++)
      {
        // The last tick uses the direction from the previous tick, since no next tick exists.
        if (currTick == tickCoords.Length - 1)
        {
          tickCoordIndex0 = currTick - 1;
          tickCoordIndex1 = currTick;
        }
        else
        {
          tickCoordIndex0 = currTick;
          tickCoordIndex1 = currTick + 1;
        }
        Galrono.Core.Geometry.Utilities.LineOrientationDipRad(tickCoords[tickCoordIndex0].X, tickCoords[tickCoordIndex0].Y, tickCoords[tickCoordIndex0].Z,
                            tickCoords[tickCoordIndex1].X, tickCoords[tickCoordIndex1].Y, tickCoords[tickCoordIndex1].Z,
                                         out rl, out dip);
        // Find Annotation Normal from rotation and dip
        if (this._plotType == Plot_Type.Section)
        {
          if (projPlane != null)
          {
            // When the hole runs against the plane's direction the dip is negated, so the tick
            // side does not swap with travel direction.
            if (Math.Sign(Math.Sin(rl)) != signX || Math.Sign(Math.Cos(rl)) != signY) // One or both are opposite
            {
              dip *= -1.0;
            }
            rl = planeAngle;
          }
          
          dip -= Math.PI / 2.0;
        } else
        {
          rl -= Math.PI / 2.0;
        }
        // Unit direction from heading rl and the rotated dip; tick and label points are offsets
        // from the tick along it.
        xn = Math.Sin(dip) * Math.Cos(rl);
        yn = Math.Sin(dip) * Math.Sin(rl);
        zn = Math.Cos(dip);

        tickValue = (string)tickCoords[currTick].Tag;
        if (!Double.TryParse(tickValue, out tickDepth))
        {
          tickDepth = 0;
        }
        this._annotationMetadata[1] = tickDepth;
        this._annotationMetadata[2] = "";
        tickStart.X = tickCoords[currTick].X + xn * tickLength;
        tickStart.Y = tickCoords[currTick].Y + yn * tickLength;
        tickStart.Z = tickCoords[currTick].Z + zn * tickLength;


        if (projPlane == null)
        {
          lineOK = this._gsAnnotations.Line3D(tickCoords[currTick], tickStart, _annotationMetadata);
        }
        else
        {
          lineOK = projPlane.Line3D(tickCoords[currTick], tickStart, _annotationMetadata);
        }

        // Labels only ticks that were drawn and whose index is a multiple of TickLabelEveryNth;
        // the label is lowered by half a font height.
        if (lineOK && currTick % _tickLabelEveryNth == 0)
        {
          this._annotationMetadata[1] = tickDepth;
          this._annotationMetadata[2] = tickValue;
          tickStart.X = tickCoords[currTick].X + xn * tickPlacement;
          tickStart.Y = tickCoords[currTick].Y + yn * tickPlacement;
          tickStart.Z = tickCoords[currTick].Z + zn * tickPlacement - fontSizePix;
          tickEnd.X = tickStart.X;
          tickEnd.Y = tickStart.Y;
          tickEnd.Z = tickStart.Z;
          if (projPlane == null)
          {
            this._gsAnnotations.Text3D(tickStart, tickEnd, tickValue, this._annotationMetadata);
          } else
          {
            projPlane.AllowClipping = textClipping;
            projPlane.Text3D(tickStart, tickEnd, tickValue, this._annotationMetadata);
            projPlane.AllowClipping = allowClipping;
          }
        }
      }

      this._annotationMetadata[1] = 0.0f;
      this._annotationMetadata[2] = "";

      if (this._surveyType == Survey_Type.Downhole)
      {
        if (projPlane != null) projPlane.AllowClipping = allowClipping;
      }
      return annotateOK;
    }

    /// <summary>
    /// Marks where a hole enters or leaves the section with a font symbol, entry and exit using
    /// different symbol codes. On entry with collar labels on, the hole ID is written there in the
    /// label font. The stream's font family is restored at the end.
    /// </summary>
    private void AnnotationHoleEntryExit(double x, double y, double origX, double origY, double origZ, bool entry)
    {
      string fontFamily = this._gsAnnotations.FontFamily;
      this._gsAnnotations.SymbolUseFont = true;
      this._gsAnnotations.SymbolSize = 9;

      this._gsAnnotations.FontFamily = "ET GeoExplore";
      this._gsAnnotations.FontAngle = 0.0f;
      if (entry)
      {
        this._gsAnnotations.SymbolID = 111;
        this._gsAnnotations.Point(new GSPoint(x, y), this._annotationMetadata);
        if (_showCollarLabel)
        {
          GSPoint point = new GSPoint(x, y);
          this._gsAnnotations.FontFamily = fontFamily;
          this.AnnotationCollar(point, this._currentProcessingHoleID);
        }
      } else
      {
        this._gsAnnotations.SymbolID = 113;
        this._gsAnnotations.Point(new GSPoint(x, y), this._annotationMetadata);
      }
      this._gsAnnotations.FontFamily =  fontFamily;
    }

    /// <summary>
    /// Finishes and drops the annotation stream; returns false when there was none.
    /// </summary>
    private bool AnnotationCreationEnd()
    {
      bool aOK = false;
      if (this._gsAnnotations == null)
        return aOK;
      aOK = this._gsAnnotations.Finish();
      this._gsAnnotations = null;
      return aOK;
    }

    /// <summary>
    /// Writes the section description into an output table: module, project and section name, mode
    /// flags, source and collar tables, hole-ID and depth field positions, depth units and section
    /// geometry. Interval tables copy their from/to entries from the source table.
    /// </summary>
    private bool SetSectionMetaData(string table, string baseTable, Table_Type tableType)
    {
      bool aOK = false;

      _mapInfo.SetTableMetadata(table, "\\Discover\\Version", _mapInfo.GetVersion());
      _mapInfo.SetTableMetadata(table, "\\Discover\\Date", DateTime.Now.ToShortDateString());
      _mapInfo.SetTableMetadata(table, "\\Discover\\Module","xsects");
      _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\project", _mapInfo.GetDrillholeProject());
      _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\name",Path.GetFileNameWithoutExtension(_outputBaseFilename));

      switch (this._surveyMode)
      {
        case Survey_Mode.Downhole:
          // Polyline sections store every vertex, numbered from 1, in invariant US number format.
          if (_sectionLine != null && _sectionLine.Length > 2)
          {
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\IsPolyline", "1");
            _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\sectionline\\PointCount", _sectionLine.Length);
            for (int i = 0; i < _sectionLine.Length; i++)
            {
              _mapInfo.SetTableMetadata(table, String.Format("\\Discover\\xsects\\sectionline\\Point{0}_X", i + 1), _sectionLine[i].X.ToString(MIConnection.US_CULTURE));
              _mapInfo.SetTableMetadata(table, String.Format("\\Discover\\xsects\\sectionline\\Point{0}_Y", i + 1), _sectionLine[i].Y.ToString(MIConnection.US_CULTURE));
            }
          }
          break;
        case Survey_Mode.Trench:
          // Trench has null or empty dip
          _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\IsTrench", "1");
          break;

      }

      if (tableType != Table_Type.Anotation)
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\source", baseTable);

      _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\collar", this._collarTable);

      string fileName, startDepth, stopDepth;
      if (tableType == Table_Type.Collar)
      {
        // Field positions are stored 1-based.
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\holeid", _mapInfo.GetTableFieldNumber(_collarTable.Name, _collarHoleID) + 1);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\survey\\depth", _mapInfo.GetTableFieldNumber(_collarTable.Name, _collarRL) + 1);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\survey\\azimuth", _mapInfo.GetTableFieldNumber(_collarTable.Name, _collarAzimuth) + 1);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\survey\\dip", "");
      }
      else if (tableType == Table_Type.Survey)
      {
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\holeid", _mapInfo.GetTableFieldNumber(_surveyTable.Name, _surveyHoleID) + 1);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\survey\\depth", "");
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\survey\\azimuth", _mapInfo.GetTableFieldNumber(_surveyTable.Name, _surveyAzimuth) + 1);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\survey\\dip", "");
      }
      else if (tableType == Table_Type.Downhole)
      {
        startDepth = _mapInfo.GetTableMetadata(baseTable, "\\Discover\\xsects\\dhdata\\DFrom", "");
        stopDepth = _mapInfo.GetTableMetadata(baseTable, "\\Discover\\xsects\\dhdata\\DTo", "");
        _mapInfo.GetDrillholeDownholeField(baseTable, DrillholeAssayColumns.HoleID, out fileName);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\holeid", _mapInfo.GetTableFieldNumber(baseTable, fileName) + 1);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\from", startDepth);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\to", stopDepth);
      }

      _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\depth_units", _depthUnits);

      if (_plotType == Plot_Type.Section)
      {
        if (tableType == Table_Type.Anotation)
          _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\type", "Annot");
        else
          _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\type", "Section");

        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_n", _sectOriginY.ToString(MIConnection.US_CULTURE));
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_e", _sectOriginX.ToString(MIConnection.US_CULTURE));
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_r", 260);
        // Orientation is stored in radians.
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_o", (_sectOrientationDeg * GSProjectPlane.DTOR).ToString(MIConnection.US_CULTURE));
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_w", _envelopeWidth.ToString(MIConnection.US_CULTURE));
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_xs", _falseOriginX.ToString(MIConnection.US_CULTURE));
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_v", this._verticalExaggeration.ToString(MIConnection.US_CULTURE));
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_vr", 0);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_l", _sectLength.ToString(MIConnection.US_CULTURE));
        if (tableType!= Table_Type.Anotation)
          _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_sc", 500);
      }
      else
      {
        if (tableType == Table_Type.Anotation)
          _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\type", "Annot");
        else
          _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\type", "Plan");

        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_r", 0);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_w", 10);
        _mapInfo.SetTableMetadata(table, "\\Discover\\xsects\\xs_no_rl_limit", 1);
      }
      return aOK;
    }

    /// <summary>
    /// Inserts an envelope object into the given table or, when none is given, into the cosmetic
    /// layer of the window showing the collar table. Returns false when neither is available or the
    /// insert fails.
    /// </summary>
    public bool SaveEnvelope(string sectionEnvelopeObj, string table)
    {
      bool aOK = false; 
      if (table == null)
      {
        // The user did not provide the output table. Find it automatically.
        int windowID;
        windowID = _mapInfo.GetTableWindowID(_drillholeProject.DrillholeCollarTable.Name);

        if (windowID > 0)
        {
          table =_mapInfo.GetMapperCosmeticLayerName(windowID);
        }
      }
      if(table != null)
        aOK = _mapInfo.InsertTableFieldValue(table, "Obj",sectionEnvelopeObj);
      return aOK; 
    }

    /// <summary>
    /// Buffers the section line by the envelope width in collar units, then erases the part of the
    /// buffer behind the first point and past the last point. It styles the result with a dashed
    /// red pen and returns the buffer variable's name, or null when the line could not be made or
    /// the last command failed.
    /// </summary>
    public string CreateSectionEnvelopeObject()
    {
      const string bufferCmdFMT ="{0} = Buffer({1}, {2}, {3}, \"{4}\")";
      string commandBuffer;
      const string objName = "_GalronoObj";
      const string bufferObjName = "_GalronoBufferObj";
      double[] tracePlanX = new double[_sectionLine.Length];
      double[] tracePlanY = new double[_sectionLine.Length];

      bool success = false;

      this.SetupProjectTables();

      _mapInfo.CreateObjectVariable(objName);
      
      // Create the a list of points along the section lines
      for (int i = 0; i < _sectionLine.Length; i++)
      {
        tracePlanX[i] = _sectionLine[i].X;
        tracePlanY[i] = _sectionLine[i].Y;
      }

      if (_mapInfo.CreatePolyLineIntoExistingVariable(objName, tracePlanX, tracePlanY))
      {
        // Buffer the section line.
        _mapInfo.CreateObjectVariable(bufferObjName);
        commandBuffer = string.Format(bufferCmdFMT, bufferObjName,objName,20,_envelopeWidth,_collarUnits);
        success = _mapInfo.DoRaw(commandBuffer);

        // Prepare to erase unwanted sections of the buffer.
        double[] regionX, regionY;
        // Box reaching backward, with negative width, along the first segment's bearing from the
        // first point.
        GetRegionCutPoints(-_envelopeWidth, _sectOrientationDeg, _sectionLine[0].X, _sectionLine[0].Y, out regionX, out regionY);
        _mapInfo.CreateRegion(objName, regionX, regionY);
        commandBuffer = string.Format("{0} = Erase({0}, {1})", bufferObjName, objName);
        success = _mapInfo.DoRaw(commandBuffer);
        
        double orientation;
        double originX, originY, originZ, sectSegmentLength, sectTotalLength;
        // The last segment's bearing orients the cut past the final point.
        SetupSectionFromLine(_sectionLine, _sectionLine.Length-2, out originX, out originY, out originZ, 
                              out sectSegmentLength, out sectTotalLength, out orientation);
        GetRegionCutPoints(_envelopeWidth, orientation, _sectionLine[_sectionLine.Length - 1].X, _sectionLine[_sectionLine.Length - 1].Y, out regionX, out regionY);
        _mapInfo.CreateRegion(objName, regionX, regionY);
        commandBuffer = string.Format("{0} = Erase({0}, {1})", bufferObjName, objName);
        success = _mapInfo.DoRaw(commandBuffer);

        MIBrush brush = new MIBrush(1);
        MIPen pen = new MIPen(MIPen.KnownPatterns.Dashed);
        pen.Foreground = Color.Red;
        _mapInfo.SetObjectBrush(bufferObjName, brush.BrushClause);
        _mapInfo.SetObjectPen(bufferObjName, pen.PenClause);
      }

      return success ? bufferObjName : null;
    }

    /// <summary>
    /// The first four vertices form a box 3·|width| wide, centred on the start, that reaches
    /// 3·|width| along the bearing, backward when width is negative; the fifth lies on the line of
    /// the base edge. Example: width 10, bearing 0 at (0,0) gives (-15,0), (-15,30), (15,30),
    /// (15,0).
    /// </summary>
    private void GetRegionCutPoints(double width, double orientDeg, double startX, double startY, out double[] dX, out double[] dY)
    {
      double orientAcross = (orientDeg - 90) * GSProjectPlane.DTOR;
      double orientLength = orientDeg * GSProjectPlane.DTOR;

      double xdispLength = width * Math.Sin(orientLength);
      double ydispLength = width * Math.Cos(orientLength);
      double xdispAcross = width * Math.Sin(orientAcross);
      double ydispAcross = width * Math.Cos(orientAcross);

      dX = new double[5];
      dY = new double[5];
      dX[0] = startX + xdispAcross * 1.5;
      dY[0] = startY + ydispAcross * 1.5;
      dX[1] = dX[0] + xdispLength * 3;
      dY[1] = dY[0] + ydispLength * 3;
      dX[2] = dX[1] - xdispAcross * 3;
      dY[2] = dY[1] - ydispAcross * 3;
      dX[3] = dX[2] - xdispLength * 3;
      dY[3] = dY[2] - ydispLength * 3;
      dX[4] = dX[3] - xdispAcross * 1.5;
      dY[4] = dY[3] - ydispAcross * 1.5;
    }

    /// <summary>
    /// Builds the envelope first, so the collar query below has an object to test against.
    /// </summary>
    public string[] CollarsWithinEnvelope()
    {
      string bufObjectName = this.CreateSectionEnvelopeObject();
      return CollarsWithinEnvelope(bufObjectName);
    }

    /// <summary>
    /// The query reads the envelope from the variable _GalronoBufferObj, which
    /// CreateSectionEnvelopeObject fills; the argument only has to be non-null. Null in gives null
    /// out.
    /// </summary>
    public string[] CollarsWithinEnvelope(string bufferObjectName)
    {
      if (bufferObjectName == null) return null;

      string[] holeIDs;
      const string envelopeVarName = "_GalronoBufferObj";
      const string queryVarName = "_SelectedCollars";
      string command;

      this.SetupProjectTables();

      // Mapper Query for Collar in Polygon Envelope
      command = string.Format("SELECT * FROM {0} WHERE Obj Entirely Within {1}", _collarTable.Name, envelopeVarName);
      _mapInfo.CreateTableQuery(command, queryVarName);
      holeIDs = _mapInfo.GetTableFieldValueArray(queryVarName, _collarHoleID);
      _mapInfo.CloseTable(queryVarName);

      return holeIDs;
    }

    /// <summary>
    /// Splits holes into vertical and non-vertical ones; non-vertical IDs go to nonVerticalHoles
    /// when it is not null. The survey check depends on the survey type from the last
    /// SetupProjectTables call.
    /// </summary>
    public string[] SubsetToVerticalHoles(string[] holeIDArray, ref List<string> nonVerticalHoles)
    {
      List<string> verticalHoles = new List<string>();
      string queryString;
      const string queryVar = "_VerticalHoleQuery";
      System.Globalization.CultureInfo culture = MIConnection.US_CULTURE;
      System.Globalization.NumberStyles numberStyle = System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint;

      foreach (string holeID in holeIDArray)
      {
        bool match = true;
        double tempPt;

        if (!string.IsNullOrEmpty(_collarDip))
        {
          queryString = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", _collarTable, _collarHoleID, EscapeQueryValue(holeID));
          if (_mapInfo.CreateTableQuery(queryString, queryVar))
          {
            _mapInfo.SetTableCurrentRec(queryVar, 0);
            Double.TryParse(_mapInfo.GetTableFieldValue(queryVar, _collarDip), numberStyle, culture, out tempPt);
            // Truncation to int means 89.5 is not vertical but 90.7 is. An unparsable dip reads as
            // 0 and is not vertical.
            if ((int)Math.Abs(tempPt) != 90)
            {
              match = false;
            }
          }
        }
        // Any survey row with an inclination other than exactly 90 or -90 makes the hole
        // non-vertical.
        if (match && this._surveyType == Survey_Type.Downhole)
        {
          // Occasionally there is no dip when survey type in mapper is set to None
          queryString = string.Format("SELECT * FROM {0} WHERE ({1} = \"{2}\") AND (({3} <> 90) AND ({3} <> -90))", _surveyTable, _surveyHoleID, EscapeQueryValue(holeID), _surveyInclination);
          if (_mapInfo.CreateTableQuery(queryString, queryVar))
          {
            int rowCount = _mapInfo.GetTableRowCount(queryVar);
            if (rowCount > 0)
            {
              match = false;
            }
          }
        }
        _mapInfo.CloseTable(queryVar);
        if (match)
        {
          verticalHoles.Add(holeID);
        } else
        {
          if (nonVerticalHoles != null)
          {
            nonVerticalHoles.Add(holeID);
          }
        }
      }

      return verticalHoles.ToArray();
    }

    #region helper functions
    /// <summary>
    /// Doubles quotes so the value fits inside a double-quoted query literal: A"1 becomes A""1.
    /// </summary>
    private static string EscapeQueryValue(string value)
    {
      if (value == null) return value;
      return value.Replace("\"", "\"\"");
    }

    /// <summary>
    /// Point size / 100 is treated as inches, turned to metres by 0.0254, multiplied by the scale,
    /// divided by metres per depth unit, and then multiplied by a fixed factor. Before that factor,
    /// 9 pt at 1:500 in metres gives 1.143.
    /// </summary>
    private float FontSizeToTextHeight(float pointSize, double scale)
    {
      var inches = pointSize / 100.0;
      double inchesTable;
      double conversion = ToMetersConversionFactor(_depthUnits);
      inchesTable = inches * 0.0254 * (scale / conversion) * 1.6051364365971108; 
      return (float)inchesTable;
    }

    /// <summary>
    /// Paper millimetres to ground distance in depth units: 10 mm at 1:500 gives 5 in metres or
    /// about 16.4 in feet.
    /// </summary>
    private double MillimetersToPixels(double mm, double scale)
    {
      double pixels;
      double conversion = ToMetersConversionFactor(_depthUnits);
      pixels = mm * (scale / conversion) * 0.001;
      return pixels;
    }

    /// <summary>
    /// Metres per unit for a unit name, matched without regard to case; "m" and unknown names give
    /// 1. A null name throws from ToLower.
    /// </summary>
    public static double ToMetersConversionFactor(string units)
    {
      double toMetersFactor;
      switch ((units).ToLower())
      {
        case "km":
          toMetersFactor = 1000;
          break;
        case "cm":
          toMetersFactor = 0.01;
          break;
        case "mm":
          toMetersFactor = 0.001;
          break;
        case "in":
          toMetersFactor = 0.0254;
          break;
        case "ft":
          toMetersFactor = 0.3048;
          break;
        case "survey ft":
          toMetersFactor = 0.3048006;
          break;
        case "yd":
          toMetersFactor = 0.9144;
          break;
        case "mi":
          toMetersFactor = 1609.34;
          break;
        case "nmi":
          toMetersFactor = 1852.0;
          break;
        default:
          toMetersFactor =1.0;
          break;
      }
      return toMetersFactor;
    }

    /// <summary>
    /// Returns table units per depth unit, i.e. metres per depth unit divided by metres per table
    /// unit. A feet table with metre depths gives 1 / 0.3048 ≈ 3.28, and a metre table with feet
    /// depths gives 0.3048.
    /// </summary>
    public static double DepthConversionFactor(string tableUnits, string depthUnits)
    {
      double tableToMeters = ToMetersConversionFactor(tableUnits);
      double depthToMeters;

      switch ((depthUnits).ToLower())
      {
        case "km":
          depthToMeters = 1000/ tableToMeters;
          break;
        case "cm":
          depthToMeters = 0.01/ tableToMeters;
          break;
        case "mm":
          depthToMeters = 0.001/ tableToMeters;
          break;
        case "in":
          depthToMeters = 0.0254/ tableToMeters;
          break;
        case "ft":
          depthToMeters = 0.3048/ tableToMeters;
          break;
        case "survey ft":
          depthToMeters = 0.3048006/ tableToMeters;
          break;
        case "yd":
          depthToMeters = 0.9144/ tableToMeters;
          break;
        case "mi":
          depthToMeters = 1609.34/ tableToMeters;
          break;
        case "nmi":
          depthToMeters = 1852.0/ tableToMeters;
          break;
        case "m":
          depthToMeters = 1.0/ tableToMeters;
          break;
        // Unknown depth units give 1 whatever the table units are.
        default:
          depthToMeters = 1.0;
          break;
      }
      return depthToMeters;
    }
    #endregion

    /// <summary>
    /// Shared signature of the coordinate builders: the hole ID and the name for the query result,
    /// which stays open for SaveSurvey to read.
    /// </summary>
    private delegate Point3D[] GetSurveyCoordDelegate(string collarKey, string queryResult);
  }


}
