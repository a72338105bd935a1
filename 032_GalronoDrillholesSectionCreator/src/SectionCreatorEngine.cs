/*
 * Builds drillhole cross-sections and plans, then places the resulting tables into map windows. It
 * either configures a desurvey engine against the project cache database or hands an XML copy of
 * its own settings to the xsects.mbx query. CreateSection runs one build: it closes the section's
 * open tables (keeping a placeholder layer so the map window survives), deletes the old generated
 * layer files, generates new ones, reopens everything and drops the placeholder. CreateSections
 * drives many builds through LineEnumerator, which applies each section line to one shared engine
 * and yields it again, and it gathers every section's errors and warnings. The public read/write
 * properties double as the section definition that SaveToXML writes and LoadFromXML reads back.
 * The section line is held both as a cached polyline and as origin, length and north-based
 * orientation, and the setters keep the two views consistent.
 */
namespace Galrono.Drillholes.SectionCreator
{
    using Galrono.Core.Geometry;
    using Galrono.Drillholes.Desurvey;
    using Galrono.Drillholes.Downhole;
    using Galrono.Drillholes.Downhole.Engine;
    using Galrono.IO.Drillholes;
    using Galrono.IO.SqlCompact;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Holds every section option as a property. One instance is not tied to one section:
    /// LineEnumerator rewrites it for each line, and CreateSection reads whatever values it holds
    /// when called.
    /// </summary>
    public class SectionCreatorEngine
    {
        /// <summary>
        /// Chooses CreateSectionUsingDotNet (true) or CreateSectionUsingMapBasic (false) inside
        /// CreateSection. CreateSections also batches the downhole display itself only when this is
        /// false.
        /// </summary>
        private bool _useNewSectionEngine = true;
        private bool _desurveyAssayTables = true;
        /// <summary>
        /// Flag set. The Downhole and Costean bits each enable collecting collars from the matching
        /// collar table in SetupDeSurveyEngine and in the collar query methods. Both are on by
        /// default.
        /// </summary>
        private SurveyModes _surveyMode = SurveyModes.Downhole | SurveyModes.Costean;
        /// <summary>
        /// Degrees-to-radians and radians-to-degrees factors.
        /// </summary>
        public const double DTOR = 0.017453292519943295;
        /// <summary>
        /// Attribute key on a SectionLine. When present, its value, passed through
        /// MakeValidTableName, becomes the section name ahead of every other naming rule in
        /// CreateName.
        /// </summary>
        public static string NAME_TEMPLATE_FIELD = "{NameTemplate}";
        public const double RTOD = 57.29577951308232;
        private PlotTypes _plotType = PlotTypes.Plan;
        private Galrono.MIPen _surfaceLineStyle = new Galrono.MIPen(2, Color.Green);
        private bool _surfaceLine = true;
        /// <summary>
        /// Both arrays start empty rather than null. DeleteUnusedAssays does nothing while the
        /// exclusion array is empty.
        /// </summary>
        private string[] _downholeTableProcessingArray = new string[0];
        private string[] _downholeTableExclusionArray = new string[0];
        private bool _clipToSectionEnvelope = true;
        private bool _includeIntersectionsAtDepth = true;
        private string _downholeDataProfileName = string.Empty;
        private bool _showDepthIntersectionSymbol = true;
        private bool _showCollarLabel = true;
        /// <summary>
        /// Default label templates. CreateDownholeSettingForLabels passes the bracketed tokens
        /// unchanged to DownholeDepthDisplay, and the Trench variants are copied separately from
        /// the drillhole ones.
        /// </summary>
        private string _collarLabelTemplate = "[HOLE_NAME]";
        private string _eohLabelTemplate = "EOH [HOLE_NAME]";
        private string _topIntersectLabelTemplate = "[HOLE_NAME]\n[DEPTH] [DEPTH_UNITS]";
        private string _bottomIntersectLabelTemplate = "[DEPTH] [DEPTH_UNITS]";
        private string _trenchCollarLabelTemplate = "[HOLE_NAME]";
        private string _trenchEohLabelTemplate = "EOH [HOLE_NAME]";
        private string _trenchTopIntersectLabelTemplate = "[HOLE_NAME]\n[DEPTH] [DEPTH_UNITS]";
        private string _trenchBottomIntersectLabelTemplate = "[DEPTH] [DEPTH_UNITS]";
        private bool _showDepthLabel = true;
        /// <summary>
        /// Default depth tick spacing, label offset and label frequency. A TickLabelEveryNth of 0
        /// is treated as labels switched off.
        /// </summary>
        private double _depthTickInterval = 50.0;
        private double _tickLabelOffset = 10.0;
        private int _tickLabelEveryNth = 1;
        private double _preferedScale = 1000.0;
        private double _verticalExaggeration = 1.0;
        /// <summary>
        /// Parsed by MIFont in CreateDownholeSettingForLabels to get the label size stored as
        /// FontScaleMM.
        /// </summary>
        private string _labelFontClause = "Font(\"Arial\", 1, 12, 0)";
        private List<SurfaceOptions> _additionalSurfaces = new List<SurfaceOptions>();
        private bool _addResultToProject = true;
        /// <summary>
        /// Filled by CreateSection and its helpers instead of throwing. CreateSections joins them
        /// across sections, one line per message.
        /// </summary>
        private string _lastErrorMessage = string.Empty;
        private string _lastWarningMessage = string.Empty;
        /// <summary>
        /// When true, CreateSection brackets its work with WorkerStarted and WorkerFinished, and
        /// turns event processing off, then back on in its finally block.
        /// </summary>
        private bool _initThreadWorker = true;
        private bool _showMultiSectionPlaneBreaks = true;
        private Galrono.MIPen _multiSectionPlaneBreakStyle = new Galrono.MIPen(1, 3, Color.LightGray);
        private bool _showMultiSectionPlaneOverlaps = true;
        private Galrono.MIBrush _multiSectionPlaneOverlapStyle = new Galrono.MIBrush(7, Color.WhiteSmoke, Color.Transparent);
        /// <summary>
        /// Taken from the connection in the constructor. CreateSectionUsingMapBasic writes its
        /// sectionXML.xml exchange file here.
        /// </summary>
        private string _tempDirectory;
        /// <summary>
        /// Set by CloseSection at the start of CreateSection and used after generation. The
        /// placeholder table picks the map window to reopen into and is then deleted. The closed
        /// paths are reopened by OpenSection.
        /// </summary>
        private string _placeHolderTable;
        private string[] _closedTablePaths;
        private EnvelopeSelectionTypes _envelopeSelectionType;
        /// <summary>
        /// Cached section polyline. Null means the next read of SectionPolyline rebuilds it from
        /// origin, length and orientation as a two-point line.
        /// </summary>
        private DPoint[] _sectionPolyline;
        /// <summary>
        /// Offset applied on each side of the section line. GetRegionPoints builds a band twice
        /// this wide.
        /// </summary>
        private double _envelopeWidth;
        private double _sectOriginX;
        private double _sectOriginY;
        private double _sectOriginZ;
        private double _sectLength;
        private string _sectOrientationStr;
        /// <summary>
        /// North-based degrees. GetSectionLine and GetRegionPoints use its sine for X and its
        /// cosine for Y.
        /// </summary>
        private double _sectOrientationDeg;
        private bool _reverseSectionDirection;
        private bool _desurveyAllDownholeTables;
        private bool _usePlanElevationRange;
        private double _planCentralElevation;
        private double _planElevationWidth;
        private HoleSelectionTypes _holeSelectionType;
        private string[] _holeIDArray;
        private string[] _holeIDExclusionArray;
        private string _name;
        private bool _displayDownholeData;
        private bool _showEOHCollarLabel;
        private bool _showTopIntersectLabel;
        private bool _showBottomIntersectLabel;
        private bool _showEOHLabelAndTick;
        private bool _showDepthTicks;
        private bool _showPlaneDistance;
        /// <summary>
        /// Elevation handed to the desurvey engine. It is recomputed from collar elevations only
        /// when VerticalExaggeration differs from 1.
        /// </summary>
        private double _verticalExaggerationBaseZ;
        private DrillholeProject _drillholeProject;
        private MIConnection _mapInfo;
        private string _outputPath;

        public EnvelopeSelectionTypes EnvelopeSelectionType
        {
            get { return this._envelopeSelectionType; }
            set { this._envelopeSelectionType = value; }
        }

        public bool UseNewSectionEngine
        {
            get { return this._useNewSectionEngine; }
            set { this._useNewSectionEngine = value; }
        }

        public bool DesurveyAssayTables
        {
            get { return this._desurveyAssayTables; }
            set { this._desurveyAssayTables = value; }
        }

        public SurveyModes SurveyMode
        {
            get { return this._surveyMode; }
            set { this._surveyMode = value; }
        }

        /// <summary>
        /// A read always returns exactly two points built from origin, length and orientation. A
        /// write takes origin and orientation from the first segment and length from all segments,
        /// then replaces the cache with that straight two-point line, so any bends in a longer
        /// input are lost.
        /// </summary>
        [Obsolete("use SectionPolyline that can handle more than 2 points")]
        public Galrono.GraphicsStream.GSPoint[] SectionLine
        {
            get
            {
                DPoint[] points = this.GetSectionLine();
                return new Galrono.GraphicsStream.GSPoint[] { new Galrono.GraphicsStream.GSPoint(points[0].X, points[0].Y), new Galrono.GraphicsStream.GSPoint(points[1].X, points[1].Y) };
            }
            set
            {
                double segmentLength;
                this.SetupSectionFromLine(value, 0, out this._sectOriginX, out this._sectOriginY, out this._sectOriginZ, out segmentLength, out this._sectLength, out this._sectOrientationDeg);
                this._sectionPolyline = this.GetSectionLine();
            }
        }

        /// <summary>
        /// The getter fills the cache from GetSectionLine when it is empty. The setter stores the
        /// given array itself as the cache and recomputes origin, total length and first-segment
        /// orientation from copies of its X and Y values. Null resets the five derived values to 0.
        /// </summary>
        public DPoint[] SectionPolyline
        {
            get
            {
                if (this._sectionPolyline == null)
                {
                    this._sectionPolyline = this.GetSectionLine();
                }
                return this._sectionPolyline;
            }
            set
            {
                this._sectionPolyline = value;
                if (this._sectionPolyline != null)
                {
                    double segmentLength;
                    int count = value.Length;
                    DPoint[] points = new DPoint[count];
                    for (int i = 0; i < count; i++)
                    {
                        points[i] = new DPoint(value[i].X, value[i].Y);
                    }
                    this.SetupSectionFromLine(points, 0, out this._sectOriginX, out this._sectOriginY, out this._sectOriginZ, out segmentLength, out this._sectLength, out this._sectOrientationDeg);
                }
                else
                {
                    this._sectOriginX = 0.0;
                    this._sectOriginY = 0.0;
                    this._sectOriginZ = 0.0;
                    this._sectLength = 0.0;
                    this._sectOrientationDeg = 0.0;
                }
            }
        }

        /// <summary>
        /// A value of zero or below is read by CreateSectionEnvelopeWidth during multi-line runs as
        /// a negated attribute position rather than as a width.
        /// </summary>
        public double SectionEnvelopeWidth
        {
            get { return this._envelopeWidth; }
            set { this._envelopeWidth = value; }
        }

        /// <summary>
        /// A change drops the cached polyline so it is regenerated. The comparison is made in
        /// float, so changes below single precision keep the cache: setting 500000.002 over
        /// 500000.001 changes nothing, because both round to the same float.
        /// </summary>
        public double SectionOriginX
        {
            get { return this._sectOriginX; }
            set
            {
                if ((float)this._sectOriginX != (float)value)
                {
                    this._sectionPolyline = null;
                }
                this._sectOriginX = value;
            }
        }

        /// <summary>
        /// Same float-precision rule as SectionOriginX.
        /// </summary>
        public double SectionOriginY
        {
            get { return this._sectOriginY; }
            set
            {
                if ((float)this._sectOriginY != (float)value)
                {
                    this._sectionPolyline = null;
                }
                this._sectOriginY = value;
            }
        }

        /// <summary>
        /// Not part of the plan-view line, so a change leaves the cached polyline in place. It does
        /// reach the desurvey engine as SectionOriginZ.
        /// </summary>
        public double SectionOriginZ
        {
            get { return this._sectOriginZ; }
            set { this._sectOriginZ = value; }
        }

        /// <summary>
        /// Any exact change of the length drops the cached polyline.
        /// </summary>
        public double SectionLength
        {
            get { return this._sectLength; }
            set
            {
                if (this._sectLength != value)
                {
                    this._sectionPolyline = null;
                }
                this._sectLength = value;
            }
        }

        public string SectOrientationStr
        {
            get { return this._sectOrientationStr; }
            set { this._sectOrientationStr = value; }
        }

        /// <summary>
        /// Any exact change of the bearing drops the cached polyline so GetSectionLine redraws it.
        /// </summary>
        public double SectionOrientation
        {
            get { return this._sectOrientationDeg; }
            set
            {
                if (this._sectOrientationDeg != value)
                {
                    this._sectionPolyline = null;
                }
                this._sectOrientationDeg = value;
            }
        }

        /// <summary>
        /// SetupDeSurveyEngine reverses a copy of the polyline when this is true. LineEnumerator
        /// sets it from a line's ReverseViewDirection attribute for table envelopes and does not
        /// restore it afterwards.
        /// </summary>
        public bool ReverseSectionDirection
        {
            get { return this._reverseSectionDirection; }
            set { this._reverseSectionDirection = value; }
        }

        public PlotTypes PlotType
        {
            get { return this._plotType; }
            set { this._plotType = value; }
        }

        public bool DesurveyAllDownholeTables
        {
            get { return this._desurveyAllDownholeTables; }
            set { this._desurveyAllDownholeTables = value; }
        }

        public bool UsePlanElevationRange
        {
            get { return this._usePlanElevationRange; }
            set { this._usePlanElevationRange = value; }
        }

        /// <summary>
        /// LineEnumerator overwrites this with each line's Z unless that Z is NaN.
        /// </summary>
        public double PlanCentralElevation
        {
            get { return this._planCentralElevation; }
            set { this._planCentralElevation = value; }
        }

        public double PlanElevationWidth
        {
            get { return this._planElevationWidth; }
            set { this._planElevationWidth = value; }
        }

        public HoleSelectionTypes HoleSelectionType
        {
            get { return this._holeSelectionType; }
            set { this._holeSelectionType = value; }
        }

        public Galrono.MIPen SurfaceLineStyle
        {
            get { return this._surfaceLineStyle; }
            set { this._surfaceLineStyle = value; }
        }

        public bool SurfaceLine
        {
            get { return this._surfaceLine; }
            set { this._surfaceLine = value; }
        }

        public string[] HoleProcessingArray
        {
            get { return this._holeIDArray; }
            set { this._holeIDArray = value; }
        }

        /// <summary>
        /// Hole IDs removed from the desurvey hole list in SetupDeSurveyEngine after envelope
        /// filtering. Null or empty excludes nothing.
        /// </summary>
        public string[] HoleProcessingExclusionArray
        {
            get { return this._holeIDExclusionArray; }
            set { this._holeIDExclusionArray = value; }
        }

        public string[] DownholeTableProcessingArray
        {
            get { return this._downholeTableProcessingArray; }
            set { this._downholeTableProcessingArray = value; }
        }

        /// <summary>
        /// Passed to the desurvey engine as AssayTableExclusionArray. DeleteUnusedAssays also uses
        /// it to remove generated layers whose source metadata names an excluded table.
        /// </summary>
        public string[] DownholeTableExclusionArray
        {
            get { return this._downholeTableExclusionArray; }
            set { this._downholeTableExclusionArray = value; }
        }

        /// <summary>
        /// SetupDeSurveyEngine ignores this and turns clipping off for manual hole selection.
        /// </summary>
        public bool ClipToSectionEnvelope
        {
            get { return this._clipToSectionEnvelope; }
            set { this._clipToSectionEnvelope = value; }
        }

        /// <summary>
        /// For section plots with envelope hole selection: true keeps the collars chosen by the
        /// engine's FilterCollars, false keeps only collars inside the envelope.
        /// </summary>
        public bool IncludeIntersectionsAtDepth
        {
            get { return this._includeIntersectionsAtDepth; }
            set { this._includeIntersectionsAtDepth = value; }
        }

        /// <summary>
        /// Also the folder name under the project path and the file and table name prefix of the
        /// generated section.
        /// </summary>
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public bool DisplayDownholeData
        {
            get { return this._displayDownholeData; }
            set { this._displayDownholeData = value; }
        }

        /// <summary>
        /// Either the full path of an existing settings file or a profile name that
        /// LoadDownholeSetting resolves. Empty means no profile.
        /// </summary>
        public string DownholeDataProfileName
        {
            get { return this._downholeDataProfileName; }
            set { this._downholeDataProfileName = value; }
        }

        public bool ShowDepthIntersectionSymbol
        {
            get { return this._showDepthIntersectionSymbol; }
            set { this._showDepthIntersectionSymbol = value; }
        }

        public bool ShowCollarLabel
        {
            get { return this._showCollarLabel; }
            set { this._showCollarLabel = value; }
        }

        public bool ShowEOHCollarLabel
        {
            get { return this._showEOHCollarLabel; }
            set { this._showEOHCollarLabel = value; }
        }

        public bool ShowTopIntersectLabel
        {
            get { return this._showTopIntersectLabel; }
            set { this._showTopIntersectLabel = value; }
        }

        public bool ShowBottomIntersectLabel
        {
            get { return this._showBottomIntersectLabel; }
            set { this._showBottomIntersectLabel = value; }
        }

        public string CollarLabelTemplate
        {
            get { return this._collarLabelTemplate; }
            set { this._collarLabelTemplate = value; }
        }

        public bool ShowEOHLabelAndTick
        {
            get { return this._showEOHLabelAndTick; }
            set { this._showEOHLabelAndTick = value; }
        }

        public string EOHLabelTemplate
        {
            get { return this._eohLabelTemplate; }
            set { this._eohLabelTemplate = value; }
        }

        public string TopIntersectLabelTemplate
        {
            get { return this._topIntersectLabelTemplate; }
            set { this._topIntersectLabelTemplate = value; }
        }

        public string BottomIntersectLabelTemplate
        {
            get { return this._bottomIntersectLabelTemplate; }
            set { this._bottomIntersectLabelTemplate = value; }
        }

        public string TrenchCollarLabelTemplate
        {
            get { return this._trenchCollarLabelTemplate; }
            set { this._trenchCollarLabelTemplate = value; }
        }

        public string TrenchEOHLabelTemplate
        {
            get { return this._trenchEohLabelTemplate; }
            set { this._trenchEohLabelTemplate = value; }
        }

        public string TrenchTopIntersectLabelTemplate
        {
            get { return this._trenchTopIntersectLabelTemplate; }
            set { this._trenchTopIntersectLabelTemplate = value; }
        }

        public string TrenchBottomIntersectLabelTemplate
        {
            get { return this._trenchBottomIntersectLabelTemplate; }
            set { this._trenchBottomIntersectLabelTemplate = value; }
        }

        public bool ShowDepthTicks
        {
            get { return this._showDepthTicks; }
            set { this._showDepthTicks = value; }
        }

        public bool ShowDepthLabel
        {
            get { return this._showDepthLabel; }
            set { this._showDepthLabel = value; }
        }

        public double DepthTickInterval
        {
            get { return this._depthTickInterval; }
            set { this._depthTickInterval = value; }
        }

        public double TickLabelOffset
        {
            get { return this._tickLabelOffset; }
            set { this._tickLabelOffset = value; }
        }

        /// <summary>
        /// A value of 0 doubles as labels off. CreateDownholeSettingForLabels turns ShowLabels off
        /// for it, and LoadDownholeDepthLabelDefaults writes it when the saved display has labels
        /// off.
        /// </summary>
        public int TickLabelEveryNth
        {
            get { return this._tickLabelEveryNth; }
            set { this._tickLabelEveryNth = value; }
        }

        public bool ShowPlaneDistance
        {
            get { return this._showPlaneDistance; }
            set { this._showPlaneDistance = value; }
        }

        public double PreferedScale
        {
            get { return this._preferedScale; }
            set { this._preferedScale = value; }
        }

        public double VerticalExaggeration
        {
            get { return this._verticalExaggeration; }
            set { this._verticalExaggeration = value; }
        }

        /// <summary>
        /// Overwritten by CalculateVerticalExaggerationBaseZ whenever VerticalExaggeration differs
        /// from 1.
        /// </summary>
        public double VerticalExaggerationBaseZ
        {
            get { return this._verticalExaggerationBaseZ; }
            set { this._verticalExaggerationBaseZ = value; }
        }

        public string LabelFontClause
        {
            get { return this._labelFontClause; }
            set { this._labelFontClause = value; }
        }

        /// <summary>
        /// A get-only list, so XmlSerializer fills the existing list on load. SetupDeSurveyEngine
        /// appends its items to the engine's own list, and LoadFromXML fills in missing ZField
        /// values.
        /// </summary>
        public List<SurfaceOptions> AdditionalSurfaces
        {
            get { return this._additionalSurfaces; }
        }

        public bool AddResultToProject
        {
            get { return this._addResultToProject; }
            set { this._addResultToProject = value; }
        }

        /// <summary>
        /// XmlIgnore keeps runtime objects and run messages out of the saved definition. The
        /// constructor or a run sets them again.
        /// </summary>
        [XmlIgnore]
        public DrillholeProject DrillholeProject
        {
            get { return this._drillholeProject; }
        }

        [XmlIgnore]
        public MIConnection MapInfo
        {
            get { return this._mapInfo; }
        }

        /// <summary>
        /// Set only by CreateSectionUsingMapBasic, from the reply path with its extension changed
        /// to .tab.
        /// </summary>
        [XmlIgnore]
        public string OutputPath
        {
            get { return this._outputPath; }
        }

        [XmlIgnore]
        public string LastErrorMessage
        {
            get { return this._lastErrorMessage; }
            set { this._lastErrorMessage = value; }
        }

        [XmlIgnore]
        public string LastWarningMessage
        {
            get { return this._lastWarningMessage; }
            set { this._lastWarningMessage = value; }
        }

        [XmlIgnore]
        public bool InitThreadWorker
        {
            get { return this._initThreadWorker; }
            set { this._initThreadWorker = value; }
        }

        public bool ShowMultiSectionPlaneBreaks
        {
            get { return this._showMultiSectionPlaneBreaks; }
            set { this._showMultiSectionPlaneBreaks = value; }
        }

        public Galrono.MIPen MultiSectionPlaneBreakStyle
        {
            get { return this._multiSectionPlaneBreakStyle; }
            set { this._multiSectionPlaneBreakStyle = value; }
        }

        public bool ShowMultiSectionPlaneOverlaps
        {
            get { return this._showMultiSectionPlaneOverlaps; }
            set { this._showMultiSectionPlaneOverlaps = value; }
        }

        public Galrono.MIBrush MultiSectionPlaneOverlapStyle
        {
            get { return this._multiSectionPlaneOverlapStyle; }
            set { this._multiSectionPlaneOverlapStyle = value; }
        }

        /// <summary>
        /// Parameterless constructor that XmlSerializer needs in LoadFromXML. It binds to the
        /// shared connection instance and the default project.
        /// </summary>
        public SectionCreatorEngine() : this(MIConnection.Instance, DrillholeProject.DefaultProject)
        {
        }

        /// <summary>
        /// Caches the connection's temp directory, so the connection must not be null here.
        /// </summary>
        public SectionCreatorEngine(MIConnection miConnection, DrillholeProject project)
        {
            this._mapInfo = miConnection;
            this._drillholeProject = project;
            this._tempDirectory = this._mapInfo.GetTempDirectory();
        }

        /// <summary>
        /// Rebuilds one section and reports success. On failure LastErrorMessage holds the reason,
        /// and LastWarningMessage may hold non-fatal notes from the generator.
        /// </summary>
        public bool CreateSection(bool isCreateNew)
        {
            bool success = false;
            try
            {
                // Marks a worker as running and stops event processing for the duration of the
                // build.
                if (this._initThreadWorker)
                {
                    this._mapInfo.WorkerStarted();
                    this._mapInfo.SetEventProcessing(false);
                }
                // Closes the section first so its files can be replaced. The returned paths and
                // the placeholder name are kept in fields for the reopen step.
                this._closedTablePaths = CloseSection(this._mapInfo, this._name, out this._placeHolderTable);
                // Deletes earlier layer files of this section under <ProjectPath>\<Name>. The cast
                // throws for other project types, and the catch below turns that into a false
                // result.
                DeleteSectionLayersForRegeneration(this._mapInfo, Path.Combine(((MapInfoDrillholeProject)this._drillholeProject).ProjectPath, this._name));
                success = this._useNewSectionEngine ? this.CreateSectionUsingDotNet() : this.CreateSectionUsingMapBasic(this._mapInfo);
                if (success)
                {
                    // Reopening happens only on success. On failure the closed tables stay closed
                    // and the placeholder table remains.
                    string openWithTable = this.PickTableToOpenWith();
                    OpenSection(this._mapInfo, this._name, openWithTable, this._closedTablePaths, isCreateNew);
                    if (!string.IsNullOrEmpty(this._placeHolderTable))
                    {
                        // The placeholder only kept the window alive while the section layers were
                        // closed.
                        this._mapInfo.DeleteTable(this._placeHolderTable);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception becomes a false result with the full exception text as the error,
                // including the wrapped exception from CreateSectionUsingDotNet.
                this._lastErrorMessage = exception.ToString();
                success = false;
            }
            finally
            {
                // Runs even on failure, so event processing is not left switched off.
                if (this._initThreadWorker)
                {
                    this._mapInfo.SetEventProcessing(true);
                    this._mapInfo.WorkerFinished();
                }
            }
            return success;
        }

        /// <summary>
        /// Prefers the placeholder, whose window held the old section. Without one, plain plan
        /// plots with no elevation range open into the window of the drillhole collar table, or of
        /// the costean collar table when there is no drillhole table. Other cases return null or
        /// empty, so OpenSection makes a new map window.
        /// </summary>
        private string PickTableToOpenWith()
        {
            string placeHolderTable = this._placeHolderTable;
            if (string.IsNullOrEmpty(placeHolderTable) && (this._plotType == PlotTypes.Plan) && !this._usePlanElevationRange)
            {
                if (this._drillholeProject.DrillholeCollarTable != null)
                {
                    placeHolderTable = this._drillholeProject.DrillholeCollarTable.Name;
                }
                else
                {
                    placeHolderTable = this._drillholeProject.CosteanCollarTable.Name;
                }
            }
            return placeHolderTable;
        }

        /// <summary>
        /// True only if the cache database file exists and a connection to it can be opened and
        /// closed. Any exception counts as unavailable.
        /// </summary>
        public static bool IsNewEngineAvailable(DrillholeProject drillholeProject)
        {
            bool available = false;
            string cachePath = ((MapInfoDrillholeProject)drillholeProject).CachePath;
            if (File.Exists(cachePath))
            {
                string connectionString = SqlCompact.DefaultConnectionString(cachePath);
                try
                {
                    using (DbConnection connection = SqlCompact.CreateDbConnection(connectionString))
                    {
                        connection.Open();
                        connection.Close();
                        available = true;
                    }
                }
                catch
                {
                    available = false;
                }
            }
            return available;
        }

        /// <summary>
        /// Opens a connection to the database at dbPath and returns it open, or returns null if
        /// creating or opening it throws. The caller owns the connection and must dispose it.
        /// </summary>
        public static DbConnection PrepareDatabase(MIConnection mapInfo, string dbPath, bool forceImport, bool desurveyOnImport, DrillholeProject drillholeProject, IProgressCallback progress, ref string _lastErrorMessage)
        {
            DbConnection connection = null;
            string connectionString = SqlCompact.DefaultConnectionString(dbPath);
            try
            {
                connection = SqlCompact.CreateDbConnection(connectionString);
                if (connection != null)
                {
                    connection.Open();
                }
            }
            catch
            {
                connection = null;
            }
            return connection;
        }

        /// <summary>
        /// Copies this engine's settings onto the desurvey engine and works out which holes to
        /// process. It also derives the vertical exaggeration base and the output file prefix. The
        /// engine's connection must already be open, because the collar lists are read through it.
        /// </summary>
        private void SetupDeSurveyEngine(DeSurveyEngine desurveyEngine)
        {
            // Clones the polyline so that reversing does not change the cached polyline. A shallow
            // copy is enough because Array.Reverse only reorders the elements.
            DPoint[] sectionPolyline = (DPoint[])this.SectionPolyline.Clone();
            if (this.ReverseSectionDirection)
            {
                Array.Reverse(sectionPolyline);
            }
            desurveyEngine.SectionLine = sectionPolyline;
            desurveyEngine.SectionOriginZ = this._sectOriginZ;
            desurveyEngine.SectionEnvelopeWidth = this.SectionEnvelopeWidth;
            // Holes picked by hand must not be dropped for lying outside the envelope.
            if (this.HoleSelectionType == HoleSelectionTypes.Manual)
            {
                desurveyEngine.ClipToSectionEnvelope = false;
            }
            else
            {
                desurveyEngine.ClipToSectionEnvelope = this.ClipToSectionEnvelope;
            }
            // The cast goes by numeric value, so Section=0 and Plan=1 must match the desurvey
            // PlotTypes.
            desurveyEngine.PlotType = (Desurvey.PlotTypes)this.PlotType;
            desurveyEngine.SurfaceLine = this.SurfaceLine;
            desurveyEngine.SurfaceLineStyle = this.SurfaceLineStyle;
            desurveyEngine.VerticalExaggeration = this.VerticalExaggeration;
            desurveyEngine.AdditionalSurfaces.AddRange(this.AdditionalSurfaces.ToArray());
            desurveyEngine.SurveyMode = this._surveyMode;
            desurveyEngine.UsePlanElevationRange = this.UsePlanElevationRange;
            desurveyEngine.PlanCentralElevation = this.PlanCentralElevation;
            desurveyEngine.PlanElevationWidth = this.PlanElevationWidth;
            desurveyEngine.ShowMultiSectionPlaneBreaks = this.ShowMultiSectionPlaneBreaks;
            desurveyEngine.MultiSectionPlaneBreakStyle = this.MultiSectionPlaneBreakStyle;
            desurveyEngine.ShowMultiSectionPlaneOverlaps = this.ShowMultiSectionPlaneOverlaps;
            desurveyEngine.MultiSectionPlaneOverlapStyle = this.MultiSectionPlaneOverlapStyle;
            desurveyEngine.DesurveyAssayTables = true;
            desurveyEngine.AssayTableExclusionArray = this.DownholeTableExclusionArray;
            // Starts from every collar in the cache database for each enabled survey mode.
            List<string> holesInProject = new List<string>();
            if ((this._surveyMode & SurveyModes.Downhole) == SurveyModes.Downhole)
            {
                holesInProject.AddRange(DbUtilities.GetAllDrillholeCollars(desurveyEngine.Connection));
            }
            if ((this._surveyMode & SurveyModes.Costean) == SurveyModes.Costean)
            {
                holesInProject.AddRange(DbUtilities.GetAllCosteanCollars(desurveyEngine.Connection));
            }
            // Envelope filtering applies only to section plots; plans keep every collar.
            if (desurveyEngine.PlotType == Desurvey.PlotTypes.Section)
            {
                if (this.HoleSelectionType == HoleSelectionTypes.Manual)
                {
                    // For manual selection in a section, a huge finite width replaces the envelope
                    // limit, and the collar list stays unfiltered.
                    desurveyEngine.SectionEnvelopeWidth = double.MaxValue / 4.0;
                }
                else if (this.IncludeIntersectionsAtDepth)
                {
                    holesInProject = desurveyEngine.FilterCollars(holesInProject);
                }
                else
                {
                    holesInProject.Clear();
                    holesInProject.AddRange(desurveyEngine.CollarsWithinEnvelope());
                }
            }
            // List.Remove drops only the first matching ID, so an ID listed twice in the collar
            // list still appears once afterwards.
            if ((this._holeIDExclusionArray != null) && (this._holeIDExclusionArray.Length > 0))
            {
                for (int i = 0; i < this._holeIDExclusionArray.Length; i++)
                {
                    holesInProject.Remove(this._holeIDExclusionArray[i]);
                }
            }
            desurveyEngine.HoleProcessingArray = holesInProject.ToArray();
            // A base Z is derived only when exaggeration is active. Otherwise the current
            // VerticalExaggerationBaseZ is passed on unchanged.
            if (this.VerticalExaggeration != 1.0)
            {
                this.CalculateVerticalExaggerationBaseZ(desurveyEngine, holesInProject);
            }
            desurveyEngine.VerticalExaggerationBaseZ = this.VerticalExaggerationBaseZ;
            desurveyEngine.AddResultToProject = true;
            // Output files go to <ProjectPath>\<Name>\<Name>: inside the section folder, with the
            // section name as the file prefix.
            string directoryName = Path.Combine(((MapInfoDrillholeProject)this._drillholeProject).ProjectPath, this.Name);
            directoryName = Path.Combine(directoryName, this.Name);
            desurveyEngine.OutputBaseFilename = directoryName;
        }

        /// <summary>
        /// Gets the collar elevation range for the given holes from the database, rounds its top
        /// with CalculateMaxRL and stores the result as the base Z.
        /// </summary>
        private void CalculateVerticalExaggerationBaseZ(DeSurveyEngine desurveyEngine, List<string> collars)
        {
            double minRL;
            double maxRL;
            DbUtilities.GetCollarMinMaxRL(desurveyEngine.Connection, collars, out minRL, out maxRL);
            this._verticalExaggerationBaseZ = this.CalculateMaxRL(desurveyEngine, collars, minRL, maxRL);
        }

        /// <summary>
        /// Turns an elevation range into a rounded base elevation. MaxValue for the minimum and
        /// MinValue for the maximum mean no collar elevation was found. The minimum then becomes 0,
        /// and the maximum is sampled from the topography grid at costean collars, or set to 0 when
        /// there is no topography table or the grid does not open.
        /// </summary>
        private double CalculateMaxRL(DeSurveyEngine desurveyEngine, List<string> collars, double minRL, double maxRL)
        {
            if (minRL == double.MaxValue)
            {
                minRL = 0.0;
            }
            if (maxRL == double.MinValue)
            {
                if (this._drillholeProject.TopographyTable == null)
                {
                    maxRL = 0.0;
                }
                else
                {
                    double gridUnits = 0.0;
                    double gridOriginWithNegativeDisplacement = 0.0;
                    this._mapInfo.GetTableImageFile(this._drillholeProject.TopographyTable.Name, true);
                    // OpenGridTable returning IntPtr.Zero makes the maximum fall back to 0.
                    IntPtr hGrid = Galrono.Drillholes.Desurvey.Utilities.OpenGridTable(this._mapInfo, this._drillholeProject.TopographyTable.Name, ref gridUnits, ref gridOriginWithNegativeDisplacement);
                    if (hGrid != IntPtr.Zero)
                    {
                        // When sampling the grid, both minRL and maxRL are overwritten, not only
                        // the maximum.
                        this.CalculateMaxUsingGrid(hGrid, desurveyEngine.Connection, collars, out minRL, out maxRL);
                        // The native grid handle is closed right after sampling.
                        Grid.CloseAnyGrid(hGrid);
                    }
                    else
                    {
                        maxRL = 0.0;
                    }
                }
            }
            // The rounding step follows the size of the range. A max of 470 with a min of 120
            // gives a range of 350, power (int)2.54 = 2, and (int)(470/100)*100 = 400. With min
            // -820 the same max range gives (int)(-4.7)*100 = -400, because the cast truncates
            // toward zero.
            int power = 1;
            if (maxRL > minRL)
            {
                power = (int)Math.Log10(maxRL - minRL);
            }
            else if (maxRL == 0.0)
            {
                power = 1;
            }
            else
            {
                power = (int)(Math.Log10(Math.Abs(maxRL)) - 2.0);
            }
            // A range below 1 usually gives power 0, since the cast truncates toward zero. A range
            // of 0.05 gives power -1, so the maximum is rounded to one decimal instead of
            // truncated.
            if (power < 0)
            {
                maxRL = Math.Round(maxRL, -power);
            }
            else
            {
                maxRL = ((int)(maxRL / Math.Pow(10.0, (double)power))) * Math.Pow(10.0, (double)power);
            }
            return maxRL;
        }

        /// <summary>
        /// Samples the topography grid at costean collar XY positions read from the cache database,
        /// applying the project's CosteanZOffset, and returns the lowest and highest sampled
        /// values. Rows with a null X or Y are skipped. Without a CosteanCollar table or without
        /// samples, both results are 0.
        /// </summary>
        private void CalculateMaxUsingGrid(IntPtr hGrid, DbConnection connection, List<string> collarIDs, out double minRL, out double maxRL)
        {
            double x;
            double y;
            minRL = double.MaxValue;
            maxRL = double.MinValue;
            using (DbCommand command = connection.CreateCommand())
            {
                if (DbUtilities.DoesTableExist(connection, "CosteanCollar"))
                {
                    command.CommandText = QueryFactory.CosteanCollarXY(collarIDs);
                    using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow))
                    {
                        while (reader.Read())
                        {
                            if ((reader[0] != DBNull.Value) && (reader[1] != DBNull.Value))
                            {
                                x = (double)reader[0];
                                y = (double)reader[1];
                                double gridRL = DeSurveyMethods.GridValue(hGrid, this._drillholeProject.CosteanZOffset, x, y, 0.0);
                                if (minRL > gridRL)
                                {
                                    minRL = gridRL;
                                }
                                if (maxRL < gridRL)
                                {
                                    maxRL = gridRL;
                                }
                            }
                        }
                    }
                }
            }
            if (minRL == double.MaxValue)
            {
                minRL = 0.0;
            }
            if (maxRL == double.MinValue)
            {
                maxRL = 0.0;
            }
        }

        /// <summary>
        /// Runs the desurvey engine against the cache database, saves this definition as XML into
        /// the section folder, releases the connection, then applies downhole data. A failed
        /// downhole step only sets a warning. Any exception is rethrown wrapped as "Error creating
        /// section" for CreateSection to catch.
        /// </summary>
        private bool CreateSectionUsingDotNet()
        {
            bool success = true;
            DbConnection connection = PrepareDatabase(this._mapInfo, ((MapInfoDrillholeProject)this._drillholeProject).CachePath, true, true, this._drillholeProject, null, ref this._lastErrorMessage);
            // A null connection means the cache database could not be opened. The run stops with
            // the resource error message.
            if (connection == null)
            {
                this._lastErrorMessage = Galrono.Drillholes.SectionCreator.Properties.Resources.ErrorNoDatabase;
                return false;
            }
            try
            {
                string outputBaseFilename = Path.Combine(((MapInfoDrillholeProject)this._drillholeProject).ProjectPath, this._name);
                DeSurveyEngine desurveyEngine = new DeSurveyEngine(connection, this._mapInfo, this._drillholeProject);
                this.SetupDeSurveyEngine(desurveyEngine);
                success = desurveyEngine.CreateDeSurvey(null);
                if (success)
                {
                    // The definition is written only after a successful desurvey, and the save
                    // result becomes the overall result.
                    string filename = Path.Combine(outputBaseFilename, string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.DefinitionPathTemplate_0, this.Name));
                    success = SaveToXML(this, filename);
                }
                // The connection is released before the downhole display step. The finally block
                // repeats this only when an exception skipped it, because the local is set to null
                // here.
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
                // Runs even when desurvey or saving failed, and its result does not change
                // success.
                if (!this.ApplyDownholeData(this.DisplayDownholeData, this.DownholeDataProfileName, outputBaseFilename))
                {
                    this._lastWarningMessage = Galrono.Drillholes.SectionCreator.Properties.Resources.ErrorDownholeDisplay;
                }
            }
            catch (Exception innerException)
            {
                throw new Exception("Error creating section", innerException);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
            }
            return success;
        }

        /// <summary>
        /// Applies downhole display to this section and saves the store used beside the section
        /// files. Depth labels from this engine's settings are applied in every path that does not
        /// throw. A null store leads to CreateSectionDepthLabels; otherwise the store is made to
        /// contain a depth display first.
        /// </summary>
        private bool ApplyDownholeData(bool showDownholeData, string profileName, string sectionDir)
        {
            bool success = true;
            try
            {
                DownholeStore store = null;
                // Without a requested profile an empty store is used, so only the depth labels are
                // applied below.
                if (!showDownholeData || string.IsNullOrEmpty(profileName))
                {
                    store = new DownholeStore();
                }
                else
                {
                    store = LoadDownholeSetting(this._mapInfo, profileName);
                }
                // A profile that failed to load gives null. Only the default depth labels are then
                // applied, and the store block below is skipped.
                if (store == null)
                {
                    success = CreateSectionDepthLabels(this._mapInfo, this, new string[] { this.Name });
                }
                else
                {
                    DownholeDepthDisplay display = null;
                    // Reuses the first depth display in the profile. Otherwise one is built from
                    // this engine's label settings, so depth labels are always part of the store.
                    foreach (IDownholeDisplay storeDisplay in store.Items)
                    {
                        if (storeDisplay is DownholeDepthDisplay)
                        {
                            display = storeDisplay as DownholeDepthDisplay;
                            break;
                        }
                    }
                    if (display == null)
                    {
                        display = CreateDownholeSettingForLabels(this);
                        store.Add(display);
                    }
                    // The chosen depth display becomes the project's default annotation.
                    Util.SaveDefaultAnnotation(display, (MapInfoDrillholeProject)this._drillholeProject, false);
                }
                // Any non-null store holds at least its depth display by now, so this applies the
                // store to this one section.
                if ((store != null) && (store.Items.Length > 0))
                {
                    List<string> designIds = new List<string>();
                    designIds.Add(this.Name);
                    DownholeDisplayEngine engine = new DownholeDisplayEngine(this._mapInfo, (MapInfoDrillholeProject)this.DrillholeProject);
                    success = engine.ApplySectionDownholeData(designIds, true, true, null, store);
                    if (success)
                    {
                        foreach (string designId in designIds)
                        {
                            // Saves the store into sectionDir under the name from
                            // SettingsPathTemplate_0.
                            string filename = Path.Combine(sectionDir, string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.SettingsPathTemplate_0, designId));
                            Util.SaveToXML(store, filename);
                        }
                    }
                }
            }
            catch
            {
                // Any exception makes the result false; CreateSectionUsingDotNet turns that into a
                // warning.
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Writes this definition to a temp XML file, asks xsects.mbx to build the section from it,
        /// and reads the reply. On success it records OutputPath, copies the XML next to the output
        /// as the section definition, and prunes excluded or duplicate downhole layers. Reply
        /// warnings become LastWarningMessage; failures set LastErrorMessage.
        /// </summary>
        private bool CreateSectionUsingMapBasic(MIConnection mapInfo)
        {
            bool success;
            // Fixed exchange file in the temp directory. It is deleted first so a stale file is
            // never read.
            string path = Path.Combine(this._tempDirectory, "sectionXML.xml");
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            success = SaveToXML(this, path);
            if (!success)
            {
                return success;
            }
            // The query string is the function name and the XML path, separated by ';'.
            string mbxFunction = string.Format("CreateSectionFromXML;{0}", path);
            string reply = string.Empty;
            try
            {
                reply = mapInfo.DoMBXQuery("xsects.mbx", mbxFunction);
            }
            catch (Exception exception)
            {
                // A thrown query becomes an "F;" reply, so one path handles both kinds of failure.
                reply = string.Format("F;{0}", exception.Message);
            }
            if (reply.IndexOf("T;") == 0)
            {
                string directoryName;
                string[] replyParts = reply.Split(new char[] { ';' });
                StringBuilder builder = new StringBuilder();
                this._outputPath = Path.ChangeExtension(replyParts[1], ".tab");
                success = true;
                for (int i = 2; i < replyParts.Length; i++)
                {
                    builder.AppendLine(replyParts[i]);
                }
                try
                {
                    directoryName = Path.GetDirectoryName(this._outputPath);
                    // Keeps a copy of the definition next to the generated tables, named from
                    // DefinitionPathTemplate_0.
                    string destFileName = Path.Combine(directoryName, string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.DefinitionPathTemplate_0, this.Name));
                    if (File.Exists(destFileName))
                    {
                        File.Delete(destFileName);
                    }
                    File.Copy(path, destFileName);
                    // Removes generated tables for excluded or repeated downhole sources from the
                    // output folder.
                    this.DeleteUnusedAssays(mapInfo, directoryName);
                }
                catch
                {
                    // A copy or delete failure marks the run failed, but the reply warnings are
                    // still stored below.
                    success = false;
                    this._lastErrorMessage = Galrono.Drillholes.SectionCreator.Properties.Resources.ErrorCopyingSettingFile;
                }
                this._lastWarningMessage = builder.ToString();
            }
            else if (reply.IndexOf("F;") == 0)
            {
                // "F;" replies carry the error message after the prefix.
                this._lastErrorMessage = reply.Replace("F;", "");
                success = false;
            }
            else
            {
                this._lastErrorMessage = string.Format("Unexpected Result '{0}'", reply);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Serializes every public read/write property not marked XmlIgnore, plus the
        /// AdditionalSurfaces list, as indented XML; a null encoding makes XmlTextWriter write
        /// UTF-8. Serialization errors return false. The writer is created outside the try, so a
        /// failure to open the file throws to the caller; once created, the writer is always
        /// closed.
        /// </summary>
        public static bool SaveToXML(SectionCreatorEngine sectionEngine, string filename)
        {
            bool saved = false;
            XmlTextWriter textWriter = new XmlTextWriter(filename, null);
            textWriter.Formatting = Formatting.Indented;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SectionCreatorEngine));
                serializer.Serialize(textWriter, sectionEngine);
                saved = true;
            }
            catch
            {
                saved = false;
            }
            finally
            {
                textWriter.Close();
            }
            return saved;
        }

        /// <summary>
        /// Closes every open table of the named section and returns their file paths for reopening.
        /// If the section is shown in a map window, it first adds an empty placeholder layer to the
        /// first such window and reports its name through placeHolderTable, so that window stays
        /// open. With no open section tables it returns an empty array and a null placeholder.
        /// </summary>
        public static string[] CloseSection(MIConnection mapInfo, string sectionBaseName, out string placeHolderTable)
        {
            List<string> tablePaths = new List<string>();
            string[] sectionTables = SectionTables(mapInfo, sectionBaseName);
            placeHolderTable = null;
            if (sectionTables.Length == 0)
            {
                return tablePaths.ToArray();
            }
            int[] mapperWindowIDs;
            int[] mapperLayerPositions;
            mapInfo.GetTableMapperUsage(sectionTables[0], out mapperWindowIDs, out mapperLayerPositions);
            // Acts only when the first section table is shown in a map window. An empty table with
            // the same structure and coordinate system is created in the temp directory and added
            // to the first such window.
            if (mapperWindowIDs.Length > 0)
            {
                string coordSysUnits;
                string name = sectionTables[0];
                string placeHolderName = string.Format("_placeHolder{0}", sectionBaseName);
                string path = Path.Combine(mapInfo.GetTempDirectory(), string.Format("{0}.tab", placeHolderName));
                string fileCoordSys = mapInfo.GetTableCoordSys(name, out coordSysUnits);
                // Closes any placeholder left over from an earlier run before recreating it under
                // the same name.
                mapInfo.CloseTable(placeHolderName);
                if (mapInfo.CreateTableBasedOn(placeHolderName, path, name))
                {
                    mapInfo.CreateTableMap(placeHolderName, fileCoordSys);
                }
                mapInfo.AddLayersToMapper(mapperWindowIDs[0], new string[] { placeHolderName });
                placeHolderTable = placeHolderName;
            }
            // Each path is recorded before its table is closed, so OpenSection can reopen tables
            // that generation did not recreate.
            tablePaths.Clear();
            foreach (string table in sectionTables)
            {
                tablePaths.Add(mapInfo.GetTablePath(table));
                mapInfo.CloseTable(table);
            }
            return tablePaths.ToArray();
        }

        /// <summary>
        /// Collects the section's open tables, reopens earlier closed tables that are not open
        /// again, and puts them into a map window. An existing section's legend and title block
        /// each go into their own window. The target is the window of openWithTable when it has
        /// one, otherwise a new window. Returns whether the layers were placed.
        /// </summary>
        public static bool OpenSection(MIConnection mapInfo, string sectionBaseName, string openWithTable, string[] closedTablePaths, bool isCreateNew)
        {
            int count;
            List<string> tables = new List<string>(SectionTables(mapInfo, sectionBaseName));
            bool success = false;
            // Returns false without reopening anything when generation left no open section
            // tables.
            if (tables.Count == 0)
            {
                return success;
            }
            if (closedTablePaths != null)
            {
                foreach (string closedPath in closedTablePaths)
                {
                    // Skips paths that are open again, such as tables the generator reopened, so
                    // no table opens twice.
                    if (!mapInfo.GetTablePathOpen(closedPath))
                    {
                        string reopenedTable = mapInfo.OpenTable(closedPath);
                        if (!string.IsNullOrEmpty(reopenedTable))
                        {
                            tables.Add(reopenedTable);
                        }
                    }
                }
            }
            // Only for an existing section: the legend table and the first table whose metadata
            // type is TitleBlock each get their own map window and are left out of the main map.
            if (!isCreateNew)
            {
                count = tables.Count;
                // Path.Combine of a single element returns it unchanged, so this is simply the
                // lower-case "<base>_legend" name compared against each table name.
                string legendTable = Path.Combine(new string[] { sectionBaseName.ToLower() + "_legend" });
                for (int i = 0; i < count; i++)
                {
                    string lowerName = tables[i].ToLower();
                    if (lowerName == legendTable)
                    {
                        mapInfo.NewMapper(tables[i]);
                        tables.RemoveAt(i);
                        break;
                    }
                }
                count = tables.Count;
                for (int j = 0; j < count; j++)
                {
                    string tableType = mapInfo.GetTableMetadata(tables[j], "\\Discover\\Type", "");
                    if (string.Compare(tableType, "TitleBlock", true) == 0)
                    {
                        mapInfo.NewMapper(tables[j]);
                        tables.RemoveAt(j);
                        break;
                    }
                }
            }
            // When the target table has a window (ID above 0), the layers go into that window,
            // which is brought to the front and captured for the preview.
            if (!string.IsNullOrEmpty(openWithTable))
            {
                int tableWindowID = mapInfo.GetTableWindowID(openWithTable);
                if (tableWindowID > 0)
                {
                    success = mapInfo.AddLayersToMapper(tableWindowID, tables.ToArray());
                    mapInfo.SetWindowFront(tableWindowID);
                    UpdateSectionPreview(mapInfo, sectionBaseName, tableWindowID);
                }
            }
            // Fallback, also used when adding the layers fails: a new 15 by 10 cm map window
            // holding all the tables.
            if (!success)
            {
                success = NewMapper(mapInfo, 15.0, 10.0, "cm", tables.ToArray());
                int lastOpenedWindowID = mapInfo.GetLastOpenedWindowID();
                UpdateSectionPreview(mapInfo, sectionBaseName, lastOpenedWindowID);
            }
            return success;
        }

        /// <summary>
        /// Saves an image of the given map window at scale 1.0 as the section's preview file. The
        /// section is located through DrillholeProject.DefaultProject, and failures are swallowed,
        /// so the preview never affects the result.
        /// </summary>
        private static void UpdateSectionPreview(MIConnection mapInfo, string sectionBaseName, int winID)
        {
            try
            {
                Image image = mapInfo.GetMapperImage(winID, 1.0);
                if (image != null)
                {
                    MapInfoDrillholeSection section = new MapInfoDrillholeSection((MapInfoDrillholeProject)DrillholeProject.DefaultProject, sectionBaseName);
                    image.Save(Path.Combine(section.SectionPath, section.SectionPreviewImageFile));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes earlier generated layer files of this section from sectionDir before a rebuild.
        /// The file name filter is loose, so the metadata check decides which files really belong
        /// to this section.
        /// </summary>
        private bool DeleteSectionLayersForRegeneration(MIConnection mapInfo, string sectionDir)
        {
            bool success = true;
            string nameKey = "\\Discover\\xsects\\name";
            string typeKey = "\\Discover\\xsects\\type";
            try
            {
                // With the name Sect1: Sect1.tab, Sect1D.tab and Sect12.tab pass the
                // last-character test, while Sect1A.tab does not. The metadata check then rejects
                // Sect12 unless its stored name is exactly Sect1.
                string[] files = Directory.GetFiles(sectionDir, string.Format("{0}*.tab", this._name));
                foreach (string tabFile in files)
                {
                    string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(tabFile);
                    char ch = fileNameWithoutExtension[fileNameWithoutExtension.Length - 1];
                    if ((ch == 'D') || char.IsDigit(ch))
                    {
                        Hashtable tableFileMetadata = this._mapInfo.GetTableFileMetadata(tabFile);
                        // Deletes only tables whose metadata marks them as a Section generated
                        // under exactly this name.
                        if (((tableFileMetadata.Contains(nameKey) && (tableFileMetadata[nameKey].ToString() == this._name)) && tableFileMetadata.Contains(typeKey)) && (tableFileMetadata[typeKey].ToString() == "Section"))
                        {
                            string tableName = mapInfo.OpenTable(tabFile);
                            // The result reflects the last delete attempted. A missing directory
                            // or any other exception gives false.
                            success = mapInfo.DeleteTable(tableName);
                        }
                    }
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Runs only when downhole tables are excluded, and returns false otherwise. It scans this
        /// section's .tab files in sectionDir and deletes any whose source metadata names an
        /// excluded table or a source already kept by an earlier file. At most one table per source
        /// remains, chosen by file enumeration order. Returns the result of the last deletion, or
        /// false if nothing was deleted.
        /// </summary>
        private bool DeleteUnusedAssays(MIConnection mapInfo, string sectionDir)
        {
            if ((this._downholeTableExclusionArray == null) || (this._downholeTableExclusionArray.Length == 0))
            {
                return false;
            }
            bool deleted = false;
            string[] files = Directory.GetFiles(sectionDir, string.Format("{0}*.tab", this._name));
            string sourceKey = "\\Discover\\xsects\\source";
            List<string> keptSources = new List<string>();
            foreach (string tabFile in files)
            {
                Hashtable tableFileMetadata = this._mapInfo.GetTableFileMetadata(tabFile);
                if (tableFileMetadata.Contains(sourceKey))
                {
                    string source = tableFileMetadata[sourceKey].ToString();
                    if (this._downholeTableExclusionArray.Contains<string>(source) || keptSources.Contains(source))
                    {
                        string tableName = mapInfo.OpenTable(tabFile);
                        deleted = mapInfo.DeleteTable(tableName);
                    }
                    else
                    {
                        keptSources.Add(source);
                    }
                }
            }
            return deleted;
        }

        private static string[] SectionTables(MIConnection mapInfo, string sectionName)
        {
            // The main table is the first open table named as the section name plus exactly one
            // character, such as Sect1A for Sect1. Without one, the result is empty.
            int length = sectionName.Length + 1;
            string[] allTableNames = mapInfo.GetTableArray();
            List<string> tables = new List<string>();
            string mainTable = string.Empty;
            foreach (string tableName in allTableNames)
            {
                if (tableName.StartsWith(sectionName) && (tableName.Length == length))
                {
                    mainTable = tableName;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(mainTable))
            {
                string tablePath = mapInfo.GetTablePath(mainTable);
                FileInfo info = new FileInfo(tablePath);
                string directoryName = info.DirectoryName;
                // The trailing separator stops a folder ending in Sect from matching paths inside
                // a folder named Sect2.
                if (!directoryName.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    directoryName = directoryName + Path.DirectorySeparatorChar;
                }
                // Every open table that has the section prefix plus at least one more character
                // and sits in the main table's folder is part of the section, including the main
                // table.
                foreach (string tableName in allTableNames)
                {
                    if (tableName.StartsWith(sectionName) && (tableName.Length >= length))
                    {
                        string candidatePath = mapInfo.GetTablePath(tableName);
                        if (candidatePath.StartsWith(directoryName))
                        {
                            tables.Add(tableName);
                        }
                    }
                }
            }
            // Tables starting "<name>A" move to the front. Each is inserted at index 0, so their
            // order is reversed: [Sect1D, Sect1A, Sect1A2] becomes [Sect1A2, Sect1A, Sect1D].
            string dhownholeTablePrefix = string.Format("{0}A", sectionName);
            List<string> downholeTables = tables.FindAll(x => x.StartsWith(dhownholeTablePrefix));
            foreach (string downholeTable in downholeTables)
            {
                tables.Remove(downholeTable);
                tables.Insert(0, downholeTable);
            }
            return tables.ToArray();
        }

        /// <summary>
        /// Builds and runs a Map From statement. Layers a and b at 15 by 10 cm give: Map From a,b
        /// Width 15 Units "cm" Height 10 Units "cm". Zooms the front window to the full extent only
        /// when some layer has rows.
        /// </summary>
        public static bool NewMapper(MIConnection mapInfo, double sizeX, double sizeY, string units, params string[] strLayers)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Map From ");
            for (int i = 0; i < strLayers.Length; i++)
            {
                if (i > 0)
                {
                    builder.Append(",");
                }
                builder.Append(strLayers[i]);
            }
            builder.AppendFormat(" Width {0} Units \"{2}\" Height {1} Units \"{2}\"", sizeX, sizeY, units);
            bool success = mapInfo.DoRaw(builder.ToString());
            if (success && LayersHaveContent(mapInfo, strLayers))
            {
                success = mapInfo.DoRaw("Set Map Window FrontWindow() Zoom entire");
            }
            return success;
        }

        /// <summary>
        /// True as soon as one layer has a row; false for no layers or when every layer is empty.
        /// </summary>
        public static bool LayersHaveContent(MIConnection mapInfo, params string[] strLayers)
        {
            foreach (string layer in strLayers)
            {
                if (mapInfo.GetTableRowCount(layer) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes every file belonging to each named table. A failed delete is noted but does not
        /// stop the rest, and any failure makes the result false.
        /// </summary>
        private bool DeleteTabs(string[] tabFiles)
        {
            bool success = true;
            foreach (string tableName in tabFiles)
            {
                string[] tableFileParts = ((MapInfoDrillholeProject)this._drillholeProject).MapInfoConnection.GetTableFileParts(tableName);
                foreach (string filePart in tableFileParts)
                {
                    try
                    {
                        File.Delete(filePart);
                    }
                    catch
                    {
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Reads a section definition saved by SaveToXML and fills in missing surface Z fields from
        /// open tables. Returns null when the file is missing or loading fails.
        /// </summary>
        public static SectionCreatorEngine LoadFromXML(string filename, ref string lastError)
        {
            SectionCreatorEngine theSectionCreator = null;
            // A missing file returns null without setting lastError.
            if (File.Exists(filename))
            {
                FileStream stream = new FileStream(filename, FileMode.Open);
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SectionCreatorEngine));
                    theSectionCreator = (SectionCreatorEngine)serializer.Deserialize(stream);
                    foreach (SurfaceOptions options in theSectionCreator.AdditionalSurfaces)
                    {
                        // Fills a blank ZField of a surface table that is open and not a grid,
                        // using its Z-field metadata. That number is 1-based, so "3" selects field
                        // index 2.
                        if (string.IsNullOrEmpty(options.ZField))
                        {
                            MIConnection instance = MIConnection.Instance;
                            if (instance.GetTableOpen(options.Name) && (!instance.IsGridTable(options.Name)))
                            {
                                string zFieldNumber = instance.GetTableMetadata(options.Name, MapInfoDrillholeProject.MetaDataKey(PolygonFields.Z));
                                if (!string.IsNullOrEmpty(zFieldNumber))
                                {
                                    options.ZField = instance.GetTableFieldName(options.Name, int.Parse(zFieldNumber) - 1);
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, including a metadata number that does not parse, discards the
                    // whole load and returns null with the message in lastError.
                    lastError = exception.Message;
                    theSectionCreator = null;
                }
                finally
                {
                    stream.Close();
                }
            }
            return theSectionCreator;
        }

        /// <summary>
        /// Two points from origin, length and north-based orientation, with X from sine and Y from
        /// cosine. From (0,0) with length 100, 90° ends at (100,0) and 0° ends at (0,100).
        /// </summary>
        private DPoint[] GetSectionLine()
        {
            double endX = this._sectOriginX + (this._sectLength * Math.Sin(this._sectOrientationDeg * DTOR));
            return new DPoint[] { new DPoint(this._sectOriginX, this._sectOriginY), new DPoint(endX, this._sectOriginY + (this._sectLength * Math.Cos(this._sectOrientationDeg * DTOR))) };
        }

        /// <summary>
        /// Takes the origin from the point at segmentStartPoint, orientation and segment length
        /// from the segment that starts there, and total length from all segments. For
        /// (0,0),(30,40),(30,100) with start 0: segment length 50, total 110, and the math angle
        /// Atan2(40,30) of about 53.13° is converted to a north-based bearing. Z is read from the
        /// start point only when the first point is an IPoint3D; otherwise the current origin Z is
        /// kept. A single point leaves length and orientation at 0.
        /// </summary>
        private void SetupSectionFromLine(IPoint2D[] sectionLine, int segmentStartPoint, out double sectOriginX, out double sectOriginY, out double sectOriginZ, out double sectSegmentLength, out double sectTotalLength, out double sectOrientationDeg)
        {
            sectOriginX = sectionLine[segmentStartPoint].X;
            sectOriginY = sectionLine[segmentStartPoint].Y;
            if (sectionLine[0] is IPoint3D)
            {
                sectOriginZ = ((IPoint3D)sectionLine[segmentStartPoint]).Z;
            }
            else
            {
                sectOriginZ = this._sectOriginZ;
            }
            sectTotalLength = 0.0;
            sectOrientationDeg = 0.0;
            sectSegmentLength = 0.0;
            for (int i = 0; i < (sectionLine.Length - 1); i++)
            {
                double dX = sectionLine[i + 1].X - sectionLine[i].X;
                double dY = sectionLine[i + 1].Y - sectionLine[i].Y;
                if (i == segmentStartPoint)
                {
                    sectOrientationDeg = Galrono.Core.Geometry.Utilities.MathBasedDegToNorthBasedDeg(Math.Atan2(dY, dX) * RTOD);
                    sectSegmentLength = Math.Sqrt((dX * dX) + (dY * dY));
                    sectTotalLength += sectSegmentLength;
                }
                else
                {
                    sectTotalLength += Math.Sqrt((dX * dX) + (dY * dY));
                }
            }
        }

        /// <summary>
        /// Creates the section envelope as a named object variable and returns its name, or null
        /// when creation failed. Lines of at most two points get a rectangle from GetRegionPoints
        /// built from origin, length, orientation and width. Longer polylines are handed to the
        /// desurvey utilities with distance units from the drillhole collar table's coordinate
        /// system, or the costean one when there is no drillhole table. The red dash-dot pen and
        /// the brush are applied before the success check.
        /// </summary>
        public string CreateSectionEnvelopeObject(DrillholeProject projet)
        {
            string objNameIn = "_GalronoSectEnvelopeObj";
            bool created = false;
            // Reading SectionPolyline here also fills the cache that the multi-point branch reads
            // directly from the field.
            if (this.SectionPolyline.Length <= 2)
            {
                double[] dX;
                double[] dY;
                this._mapInfo.CreateObjectVariable(objNameIn);
                GetRegionPoints(this._envelopeWidth, this._sectLength, this._sectOrientationDeg, this._sectOriginX, this._sectOriginY, out dX, out dY);
                created = this._mapInfo.CreateRegion(objNameIn, dX, dY);
            }
            else
            {
                string coordSysUnits;
                string unitsMapInfo;
                if (projet.DrillholeCollarTable != null)
                {
                    unitsMapInfo = this._mapInfo.GetCoordSysUnits(this._mapInfo.GetTableCoordSys(projet.DrillholeCollarTable.Name, out coordSysUnits));
                }
                else
                {
                    unitsMapInfo = this._mapInfo.GetCoordSysUnits(this._mapInfo.GetTableCoordSys(projet.CosteanCollarTable.Name, out coordSysUnits));
                }
                objNameIn = Galrono.Drillholes.Desurvey.Utilities.CreateSectionEnvelopeObject(this._mapInfo, this._sectionPolyline, this._envelopeWidth, unitsMapInfo);
                if (!string.IsNullOrEmpty(objNameIn))
                {
                    created = true;
                }
            }
            Galrono.MIBrush brush = new Galrono.MIBrush(1);
            Galrono.MIPen pen = new Galrono.MIPen(Galrono.MIPen.KnownPatterns.Dash_dot)
            {
                Foreground = Color.Red
            };
            this._mapInfo.SetObjectBrush(objNameIn, brush.BrushClause);
            this._mapInfo.SetObjectPen(objNameIn, pen.PenClause);
            if (created)
            {
                return objNameIn;
            }
            return null;
        }

        /// <summary>
        /// Writes the section polyline into the same object variable name the envelope uses, so
        /// each call replaces the object left by the other. "right" keeps the point order and any
        /// other value reverses it. The pen depends on whether the object is meant for the section
        /// line table.
        /// </summary>
        public string CreateSectionLineObject(string lineDirection = "right", bool addedToSectionlineTable = false)
        {
            string objNameIn = "_GalronoSectEnvelopeObj";
            bool created = false;
            this._mapInfo.CreateObjectVariable(objNameIn);
            IPoint2D[] sectionPolyline = this.SectionPolyline;
            double[] dX = new double[sectionPolyline.Length];
            double[] dY = new double[sectionPolyline.Length];
            for (int i = 0; i < sectionPolyline.Length; i++)
            {
                dX[i] = sectionPolyline[i].X;
                dY[i] = sectionPolyline[i].Y;
            }
            if (lineDirection == "right")
            {
                created = this._mapInfo.CreatePolyLineIntoExistingVariable(objNameIn, dX, dY);
            }
            else
            {
                Array.Reverse(dX);
                Array.Reverse(dY);
                created = this._mapInfo.CreatePolyLineIntoExistingVariable(objNameIn, dX, dY);
            }
            Galrono.MIBrush brush = new Galrono.MIBrush(1);
            Galrono.MIPen pen;
            if (addedToSectionlineTable)
            {
                pen = new Galrono.MIPen("Pen(1,3,0)");
            }
            else
            {
                pen = new Galrono.MIPen("Pen(3,96,16711680)");
            }
            this._mapInfo.SetObjectBrush(objNameIn, brush.BrushClause);
            this._mapInfo.SetObjectPen(objNameIn, pen.PenClause);
            if (created)
            {
                return objNameIn;
            }
            return null;
        }

        /// <summary>
        /// Four corners of the envelope rectangle, with the width vector pointing at orientation
        /// minus 90°, so the band reaches width on each side of the line. For orientation 0, length
        /// 100 and width 10 from (0,0), the corners are (-10,0), (-10,100), (10,100), (10,0).
        /// </summary>
        public static void GetRegionPoints(double width, double length, double orientDeg, double startX, double startY, out double[] dX, out double[] dY)
        {
            double widthAngle = (orientDeg - 90.0) * DTOR;
            double lengthAngle = orientDeg * DTOR;
            double lengthDX = length * Math.Sin(lengthAngle);
            double lengthDY = length * Math.Cos(lengthAngle);
            double widthDX = width * Math.Sin(widthAngle);
            double widthDY = width * Math.Cos(widthAngle);
            dX = new double[4];
            dY = new double[4];
            dX[0] = startX + (widthDX * 1.0);
            dY[0] = startY + (widthDY * 1.0);
            dX[1] = dX[0] + (lengthDX * 1.0);
            dY[1] = dY[0] + (lengthDY * 1.0);
            dX[2] = dX[1] - (widthDX * 2.0);
            dY[2] = dY[1] - (widthDY * 2.0);
            dX[3] = dX[2] - (lengthDX * 1.0);
            dY[3] = dY[2] - (lengthDY * 1.0);
        }

        /// <summary>
        /// Builds the envelope object first and then queries it; returns null when building fails.
        /// </summary>
        public string[] CollarsWithinEnvelope(DrillholeProject project)
        {
            string bufferObjectName = this.CreateSectionEnvelopeObject(project);
            return this.CollarsWithinEnvelope(project, bufferObjectName);
        }

        /// <summary>
        /// Returns hole IDs whose collar objects lie entirely inside the named object: drillhole
        /// table first, then costean table, each only when its survey mode flag is set and the
        /// table exists. Both queries reuse one query table name, which is closed at the end. A
        /// null object name gives null.
        /// </summary>
        public string[] CollarsWithinEnvelope(DrillholeProject project, string bufferObjectName)
        {
            if (bufferObjectName == null)
            {
                return null;
            }
            List<string> holeIDs = new List<string>();
            string queryName = "_SelectedCollars";
            if (((this._surveyMode & SurveyModes.Downhole) == SurveyModes.Downhole) && (project.DrillholeCollarTable != null))
            {
                string query = string.Format("SELECT * FROM {0} WHERE Obj Entirely Within {1}", project.DrillholeCollarTable.Name, bufferObjectName);
                this._mapInfo.CreateTableQuery(query, queryName);
                holeIDs.AddRange(this._mapInfo.GetTableFieldValueArray(queryName, project[DrillholeCollarFields.HoleID]));
            }
            if (((this._surveyMode & SurveyModes.Costean) == SurveyModes.Costean) && (project.CosteanCollarTable != null))
            {
                string query = string.Format("SELECT * FROM {0} WHERE Obj Entirely Within {1}", project.CosteanCollarTable.Name, bufferObjectName);
                this._mapInfo.CreateTableQuery(query, queryName);
                holeIDs.AddRange(this._mapInfo.GetTableFieldValueArray(queryName, project[CosteanCollarFields.HoleID]));
            }
            this._mapInfo.CloseTable(queryName);
            return holeIDs.ToArray();
        }

        /// <summary>
        /// All hole IDs from the enabled collar tables, drillholes before costeans.
        /// </summary>
        public string[] CollarsWithinProject(DrillholeProject project)
        {
            List<string> holeIDs = new List<string>();
            if (((this._surveyMode & SurveyModes.Downhole) == SurveyModes.Downhole) && (project.DrillholeCollarTable != null))
            {
                holeIDs.AddRange(this._mapInfo.GetTableFieldValueArray(project.DrillholeCollarTable.Name, project[DrillholeCollarFields.HoleID]));
            }
            if (((this._surveyMode & SurveyModes.Costean) == SurveyModes.Costean) && (project.CosteanCollarTable != null))
            {
                holeIDs.AddRange(this._mapInfo.GetTableFieldValueArray(project.CosteanCollarTable.Name, project[CosteanCollarFields.HoleID]));
            }
            return holeIDs.ToArray();
        }

        /// <summary>
        /// Hole IDs from the current selection, only when the selection's base table is an enabled
        /// collar table. Any other selection gives an empty array.
        /// </summary>
        public string[] GetSelectedCollars(DrillholeProject project)
        {
            List<string> holeIDs = new List<string>();
            string selectionBaseTable = this._mapInfo.GetSelectionBaseTable();
            if (!string.IsNullOrEmpty(selectionBaseTable))
            {
                string selectionName = this._mapInfo.GetSelectionName();
                if ((((this._surveyMode & SurveyModes.Downhole) == SurveyModes.Downhole) && (project.DrillholeCollarTable != null)) && (project.DrillholeCollarTable.Name == selectionBaseTable))
                {
                    holeIDs.AddRange(this._mapInfo.GetTableFieldValueArray(selectionName, project[DrillholeCollarFields.HoleID]));
                }
                if ((((this._surveyMode & SurveyModes.Costean) == SurveyModes.Costean) && (project.CosteanCollarTable != null)) && (project.CosteanCollarTable.Name == selectionBaseTable))
                {
                    holeIDs.AddRange(this._mapInfo.GetTableFieldValueArray(selectionName, project[CosteanCollarFields.HoleID]));
                }
            }
            return holeIDs.ToArray();
        }

        /// <summary>
        /// Copies the project's saved default depth display into the label properties, the reverse
        /// of CreateDownholeSettingForLabels. The map scale is copied only when the display
        /// overrides it, and labels switched off are stored as TickLabelEveryNth 0. Returns false
        /// when no default exists or loading throws.
        /// </summary>
        public bool LoadDownholeDepthLabelDefaults()
        {
            bool loaded = false;
            try
            {
                DownholeDepthDisplay display = Util.LoadDefaultAnnotation((MapInfoDrillholeProject)this._drillholeProject, false);
                if (display != null)
                {
                    this.ShowDepthTicks = display.ShowDepthTicks;
                    this._showDepthLabel = display.ShowLabels;
                    this.DepthTickInterval = display.DepthInterval;
                    this.LabelFontClause = display.FontClause;
                    this.ShowPlaneDistance = display.ShowDistanceFromSectionPlane;
                    this.TickLabelEveryNth = display.ShowEveryNthLabel;
                    this.TickLabelOffset = display.Offset;
                    if (display.MapScaleOverride)
                    {
                        this.PreferedScale = display.MapScale;
                    }
                    this.ShowCollarLabel = display.ShowCollarLabel;
                    this.CollarLabelTemplate = display.CollarLabelTemplate;
                    this.TrenchCollarLabelTemplate = display.TrenchCollarLabelTemplate;
                    // ShowEOHLabelAndTick feeds both ShowDepthIntersectionSymbol and
                    // ShowEOHLabelAndTick.
                    this.ShowDepthIntersectionSymbol = display.ShowEOHLabelAndTick;
                    this.ShowTopIntersectLabel = display.ShowTopIntersectLabel;
                    this.TopIntersectLabelTemplate = display.TopIntersectLabelTemplate;
                    this.TrenchTopIntersectLabelTemplate = display.TrenchTopIntersectLabelTemplate;
                    this.ShowBottomIntersectLabel = display.ShowBottomIntersectLabel;
                    this.BottomIntersectLabelTemplate = display.BottomIntersectLabelTemplate;
                    this.TrenchBottomIntersectLabelTemplate = display.TrenchBottomIntersectLabelTemplate;
                    this.ShowEOHCollarLabel = display.ShowEOHCollarLabel;
                    this.EOHLabelTemplate = display.EOHLabelTemplate;
                    this.TrenchEOHLabelTemplate = display.TrenchEOHLabelTemplate;
                    this.ShowEOHLabelAndTick = display.ShowEOHLabelAndTick;
                    if (!display.ShowLabels)
                    {
                        this.TickLabelEveryNth = 0;
                    }
                    loaded = true;
                }
            }
            catch
            {
                loaded = false;
            }
            return loaded;
        }

        /// <summary>
        /// The "Downhole Data Display Settings" folder under the config directory.
        /// </summary>
        public static string GetDownholeDisplayDirectory(MIConnection mapInfo)
        {
            return Path.Combine(mapInfo.GetDiscoverConfigDirectory(), "Downhole Data Display Settings");
        }

        /// <summary>
        /// Lists *.downhole files under storePath and its subfolders as names relative to it
        /// without the extension, so &lt;storePath&gt;\Sub\Gold.downhole becomes Sub\Gold. Any
        /// error gives an empty array.
        /// </summary>
        public static string[] GetDownholeDisplaySettings(string storePath)
        {
            try
            {
                string[] settings = Directory.GetFiles(storePath, "*.downhole", SearchOption.AllDirectories);
                string rootPrefix = storePath + @"\";
                for (int i = 0; i < settings.Length; i++)
                {
                    settings[i] = settings[i].Replace(".downhole", "").Replace(rootPrefix, "");
                }
                return settings;
            }
            catch
            {
                return new string[0];
            }
        }

        /// <summary>
        /// An existing file path is loaded as given; anything else is treated as a profile name
        /// inside the settings folder.
        /// </summary>
        public static DownholeStore LoadDownholeSetting(MIConnection mapInfo, string downholeSettingName)
        {
            string path;
            if (File.Exists(downholeSettingName))
            {
                path = downholeSettingName;
            }
            else
            {
                path = Path.Combine(GetDownholeDisplayDirectory(mapInfo), string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.ItemDownholeFile_0, downholeSettingName));
            }
            return Util.LoadFromXML(path, false);
        }

        /// <summary>
        /// Creates one section per line, or the base section alone when lines is null, reusing
        /// baseSectionEngine through LineEnumerator. Progress and abort are checked before each
        /// section. Errors and warnings from all sections are joined into the base engine's
        /// messages, and the base engine's downhole settings are put back at the end.
        /// </summary>
        public static bool CreateSections(SectionCreatorEngine baseSectionEngine, SectionLine[] lines, bool isCreateNew, IProgressCallback progress)
        {
            bool success = true;
            // One progress step per line, or a single step when there are no lines.
            int steps = 1;
            StringBuilder errors = new StringBuilder();
            StringBuilder warnings = new StringBuilder();
            string downholeDataProfileName = baseSectionEngine.DownholeDataProfileName;
            bool displayDownholeData = baseSectionEngine.DisplayDownholeData;
            DownholeStore store = null;
            MIConnection mapInfo = MIConnection.Instance;
            List<string> createdSections = new List<string>();
            if (lines != null)
            {
                steps = lines.Length;
            }
            // For the MBX engine the downhole profile is applied once to all sections after the
            // loop. It is switched off on the base engine for the per-section runs and restored at
            // the end.
            if (!baseSectionEngine.UseNewSectionEngine)
            {
                if (baseSectionEngine.DisplayDownholeData && (downholeDataProfileName != null))
                {
                    // An empty profile name gives a store without a profile; a null name skips
                    // downhole display.
                    if (downholeDataProfileName.Length == 0)
                    {
                        store = new DownholeStore();
                    }
                    else
                    {
                        store = LoadDownholeSetting(mapInfo, downholeDataProfileName);
                    }
                    baseSectionEngine.DownholeDataProfileName = null;
                    baseSectionEngine.DisplayDownholeData = false;
                    if (store != null)
                    {
                        // Legend and histogram scale are turned off for the batch, and the batch
                        // counts as one more progress step.
                        store.DataLegend = false;
                        store.HistogramScale = false;
                        steps++;
                    }
                }
                else
                {
                    baseSectionEngine.DisplayDownholeData = false;
                }
            }
            if (progress != null)
            {
                progress.Begin(0, steps + 1);
            }
            // LineEnumerator yields the same engine object each time with the next line's settings
            // applied, so each section is fully created before the loop moves on.
            foreach (SectionCreatorEngine sectionEngine in LineEnumerator(mapInfo, baseSectionEngine, lines))
            {
                if (progress != null)
                {
                    progress.Increment(1);
                    // Abort stops before the next section; sections already created stay.
                    if (progress.IsAborting)
                    {
                        break;
                    }
                }
                if (!sectionEngine.CreateSection(isCreateNew))
                {
                    if (!string.IsNullOrEmpty(sectionEngine.LastErrorMessage))
                    {
                        errors.AppendLine(sectionEngine.LastErrorMessage);
                    }
                    success = false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(sectionEngine.LastWarningMessage))
                    {
                        warnings.AppendLine(sectionEngine.LastWarningMessage);
                    }
                    createdSections.Add(sectionEngine.Name);
                    // Manually defined envelopes are recorded in the project's section line table.
                    if (baseSectionEngine.EnvelopeSelectionType == EnvelopeSelectionTypes.Manual)
                    {
                        AddOrUpdateSectionLines(sectionEngine);
                    }
                }
            }
            if (!baseSectionEngine.UseNewSectionEngine && (store != null))
            {
                bool applyDownhole = true;
                if (progress != null)
                {
                    progress.Increment(1);
                    if (progress.IsAborting)
                    {
                        applyDownhole = false;
                    }
                }
                if (applyDownhole)
                {
                    success = store.ApplySectionDownholeData(mapInfo, createdSections, true, null);
                    if (success)
                    {
                        foreach (string sectionName in createdSections)
                        {
                            // Settings are saved beside each section's "<name>A" table.
                            string sectionDir = Path.GetDirectoryName(mapInfo.GetTablePath(string.Format("{0}A", sectionName)));
                            string filename = Path.Combine(sectionDir, string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.SettingsPathTemplate_0, sectionName));
                            Util.SaveToXML(store, filename);
                        }
                    }
                    else
                    {
                        warnings.AppendLine(string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.WarningApplyingDownhole_0, store.Name));
                    }
                }
            }
            if (progress != null)
            {
                progress.End();
            }
            // Restores the base engine's downhole settings and reports the gathered messages.
            baseSectionEngine.DisplayDownholeData = displayDownholeData;
            baseSectionEngine.DownholeDataProfileName = downholeDataProfileName;
            baseSectionEngine.LastErrorMessage = errors.ToString();
            baseSectionEngine.LastWarningMessage = warnings.ToString();
            return success;
        }

        /// <summary>
        /// For non-plan sections, writes the section line object, name, envelope width and a
        /// view-direction flag into the project's section line table. An existing row with the same
        /// name is updated unless its ReadOnly field reads T or True; otherwise a new row is
        /// inserted. The view-direction flag is always written as F.
        /// </summary>
        private static void AddOrUpdateSectionLines(SectionCreatorEngine sectionEngine)
        {
            if (sectionEngine.PlotType != PlotTypes.Plan)
            {
                string sectionObject = sectionEngine.CreateSectionLineObject("right", true);
                if (sectionObject != null)
                {
                    string sectionLineTable = ((MapInfoDrillholeProject)sectionEngine._drillholeProject).GetSectionLineTable();
                    if (!string.IsNullOrEmpty(sectionLineTable))
                    {
                        string sectionName = sectionEngine.Name;
                        double envelopeWidth = sectionEngine.SectionEnvelopeWidth;
                        bool reverseViewDirection = false;
                        // Quotes the name for the query by doubling embedded quotes, so a"b
                        // becomes "a""b".
                        string quotedSectionName = "\"" + (sectionName ?? string.Empty).Replace("\"", "\"\"") + "\"";
                        string[] fieldNames = new string[] { "Obj", "SectionName", "EnvelopeWidth", "ReverseViewDirection" };
                        if (sectionEngine.MapInfo.CreateTableQuery("Select * From " + sectionLineTable + " Where SectionName = " + quotedSectionName, "_Galrono_SectionName_Exists"))
                        {
                            if (sectionEngine.MapInfo.GetTableRowCount("_Galrono_SectionName_Exists") > 0)
                            {
                                string readOnly = sectionEngine.MapInfo.GetTableFieldValue("_Galrono_SectionName_Exists", "ReadOnly");
                                if ((readOnly != "T") && (readOnly != "True"))
                                {
                                    sectionEngine.MapInfo.SetTableFieldValues("_Galrono_SectionName_Exists", fieldNames, new object[] { sectionObject, quotedSectionName, envelopeWidth, reverseViewDirection ? "\"T\"" : "\"F\"" });
                                    sectionEngine.MapInfo.SaveTable("_Galrono_SectionName_Exists");
                                    sectionEngine.MapInfo.SaveTable(sectionLineTable);
                                }
                            }
                            else
                            {
                                sectionEngine.MapInfo.InsertTableFieldValue(sectionLineTable, fieldNames, new object[] { sectionObject, quotedSectionName, envelopeWidth, reverseViewDirection ? "\"T\"" : "\"F\"" });
                                sectionEngine.MapInfo.SaveTable(sectionLineTable);
                            }
                            sectionEngine.MapInfo.CloseTable("_Galrono_SectionName_Exists");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a 10 by 5 preview image from each named section's files into that section's
        /// preview file.
        /// </summary>
        private static void UpdatePreviewImages(MapInfoDrillholeProject drillholeProject, List<string> createdSectionNames)
        {
            foreach (string sectionName in createdSectionNames)
            {
                MapInfoDrillholeSection section = new MapInfoDrillholeSection(drillholeProject, sectionName);
                MapInfoDrillholeProjectManager.CreatePreviewImage(drillholeProject.MapInfoConnection, section.Files, 10.0, 5.0, Path.Combine(section.SectionPath, section.SectionPreviewImageFile));
            }
        }

        /// <summary>
        /// Applies a store holding only a depth display built from the engine's label settings to
        /// the named sections. That display is then saved as the project's default annotation,
        /// whatever the apply result.
        /// </summary>
        public static bool CreateSectionDepthLabels(MIConnection mapInfo, SectionCreatorEngine sectionEngine, params string[] sectionNames)
        {
            bool success;
            DownholeDisplayEngine engine = new DownholeDisplayEngine(mapInfo, (MapInfoDrillholeProject)sectionEngine.DrillholeProject);
            List<string> designIds = new List<string>();
            DownholeStore store = new DownholeStore();
            DownholeDepthDisplay display = CreateDownholeSettingForLabels(sectionEngine);
            store.Add(display);
            designIds.AddRange(sectionNames);
            success = engine.ApplySectionDownholeData(designIds, true, true, null, store);
            Util.SaveDefaultAnnotation(display, (MapInfoDrillholeProject)sectionEngine.DrillholeProject, false);
            return success;
        }

        /// <summary>
        /// Builds a depth display from the engine's label properties. MapScaleOverride is always on
        /// with PreferedScale, the font size comes from parsing LabelFontClause, and a
        /// TickLabelEveryNth of 0 switches labels off.
        /// </summary>
        public static DownholeDepthDisplay CreateDownholeSettingForLabels(SectionCreatorEngine sectionEngine)
        {
            MIConnection instance = MIConnection.Instance;
            DownholeDepthDisplay display = new DownholeDepthDisplay();
            display.ShowDepthTicks = sectionEngine.ShowDepthTicks;
            display.ShowLabels = sectionEngine.ShowDepthLabel;
            Galrono.MIFont font = new Galrono.MIFont(sectionEngine.LabelFontClause);
            display.DepthInterval = sectionEngine.DepthTickInterval;
            display.FontClause = sectionEngine.LabelFontClause;
            display.FontScaleMM = font.Size;
            display.ShowDistanceFromSectionPlane = sectionEngine.ShowPlaneDistance;
            display.ShowEveryNthLabel = sectionEngine.TickLabelEveryNth;
            display.Offset = sectionEngine.TickLabelOffset;
            display.MapScaleOverride = true;
            display.MapScale = sectionEngine.PreferedScale;
            display.ShowCollarLabel = sectionEngine.ShowCollarLabel;
            display.CollarLabelTemplate = sectionEngine.CollarLabelTemplate;
            display.TrenchCollarLabelTemplate = sectionEngine.TrenchCollarLabelTemplate;
            // Overwritten by ShowEOHLabelAndTick a few lines below, so that property decides the
            // final value.
            display.ShowEOHLabelAndTick = sectionEngine.ShowDepthIntersectionSymbol;
            display.ShowTopIntersectLabel = sectionEngine.ShowTopIntersectLabel;
            display.TopIntersectLabelTemplate = sectionEngine.TopIntersectLabelTemplate;
            display.TrenchTopIntersectLabelTemplate = sectionEngine.TrenchTopIntersectLabelTemplate;
            display.ShowBottomIntersectLabel = sectionEngine.ShowBottomIntersectLabel;
            display.BottomIntersectLabelTemplate = sectionEngine.BottomIntersectLabelTemplate;
            display.TrenchBottomIntersectLabelTemplate = sectionEngine.TrenchBottomIntersectLabelTemplate;
            display.ShowEOHCollarLabel = sectionEngine.ShowEOHCollarLabel;
            display.EOHLabelTemplate = sectionEngine.EOHLabelTemplate;
            display.TrenchEOHLabelTemplate = sectionEngine.TrenchEOHLabelTemplate;
            display.ShowEOHLabelAndTick = sectionEngine.ShowEOHLabelAndTick;
            if (sectionEngine.TickLabelEveryNth == 0)
            {
                display.ShowLabels = false;
            }
            return display;
        }

        /// <summary>
        /// Limits names to 28 characters, or 27 plus a leading underscore when the first character
        /// is neither a letter nor an underscore; an empty name becomes "_". Characters invalid in
        /// file names or paths, and those in the reserved list, become underscores. For example, "3
        /// North-A" becomes "_3_North_A".
        /// </summary>
        public static string MakeValidTableName(string proposedTableName)
        {
            StringBuilder builder = new StringBuilder();
            char[] reservedChars = new char[] { ' ', '%', '!', '@', '$', '^', '&', '(', ')', '-', '+', '=', '[', ']', '{', '}', ';', '\'', ',', '.', '`' };
            int totalWidth = 0x1c;
            if (proposedTableName.Length < 1)
            {
                builder.Append("_");
            }
            else if (!char.IsLetter(proposedTableName[0]) && (proposedTableName[0] != '_'))
            {
                builder.Append("_");
                totalWidth--;
            }
            if (proposedTableName.Length < totalWidth)
            {
                builder.Append(proposedTableName);
            }
            else
            {
                builder.Append(proposedTableName.Substring(0, totalWidth));
            }
            foreach (char ch in Path.GetInvalidFileNameChars())
            {
                builder = builder.Replace(ch, '_');
            }
            foreach (char ch in Path.GetInvalidPathChars())
            {
                builder = builder.Replace(ch, '_');
            }
            foreach (char ch in reservedChars)
            {
                builder = builder.Replace(ch, '_');
            }
            return builder.ToString();
        }

        /// <summary>
        /// With no lines, yields the base engine once, unchanged. Otherwise it applies each line's
        /// polyline, central elevation, name, envelope width and, for table envelopes, view
        /// direction to the base engine and yields that same instance. A null polyline or NaN Z
        /// keeps the previous value. After more than one line, name, width and elevation are
        /// restored and the polyline is set to the first line's. With one line the engine keeps
        /// that line's settings. ReverseSectionDirection is never restored, and restoring only runs
        /// if the caller enumerates to the end.
        /// </summary>
        public static IEnumerable<SectionCreatorEngine> LineEnumerator(MIConnection mapInfo, SectionCreatorEngine baseSectionEngine, SectionLine[] sectionLines)
        {
            if (sectionLines == null)
            {
                yield return baseSectionEngine;
            }
            else
            {
                string baseName = baseSectionEngine.Name;
                double baseEnvelopeWidth = baseSectionEngine.SectionEnvelopeWidth;
                double baseZ = baseSectionEngine.PlanCentralElevation;
                int currentIndex = 0;
                int numSections = sectionLines.Length;
                for (int i = 0; i < sectionLines.Length; i++)
                {
                    SectionLine line = sectionLines[i];
                    if (line.Line != null)
                    {
                        baseSectionEngine.SectionPolyline = line.Line;
                    }
                    if (!double.IsNaN(line.Z))
                    {
                        baseSectionEngine.PlanCentralElevation = line.Z;
                    }
                    // CreateName reads the origin of the engine, so the polyline has to be applied
                    // first.
                    baseSectionEngine.Name = CreateName(mapInfo, baseName, currentIndex, numSections, baseSectionEngine, line);
                    baseSectionEngine.SectionEnvelopeWidth = CreateSectionEnvelopeWidth(baseEnvelopeWidth, baseSectionEngine, line);
                    if ((baseSectionEngine.EnvelopeSelectionType == EnvelopeSelectionTypes.Table) && line.Attributes.ContainsKey("ReverseViewDirection"))
                    {
                        baseSectionEngine.ReverseSectionDirection = line.Attributes["ReverseViewDirection"] == "T";
                    }
                    yield return baseSectionEngine;
                    ++currentIndex;
                }
                if (sectionLines.Length > 1)
                {
                    baseSectionEngine.SectionPolyline = sectionLines[0].Line;
                    baseSectionEngine.Name = baseName;
                    baseSectionEngine.SectionEnvelopeWidth = baseEnvelopeWidth;
                    baseSectionEngine.PlanCentralElevation = baseZ;
                }
            }
        }

        /// <summary>
        /// Picks a section name in this order: the line's NAME_TEMPLATE_FIELD attribute; empty for
        /// a null base name; the northing template with origin Y when the base name equals
        /// LabelMultiSectionNameBasedOnNothing; the easting template with origin X for
        /// LabelMultiSectionNameBasedOnEasting; a line attribute when the base name starts like the
        /// field template. Otherwise the base name is numbered from 1 when there are several lines.
        /// </summary>
        private static string CreateName(MIConnection mapInfo, string baseName, int lineIndex, int numLines, SectionCreatorEngine sectionEngine, SectionLine sectionLine)
        {
            string name = sectionEngine.Name;
            if ((sectionLine != null) && sectionLine.Attributes.ContainsKey(NAME_TEMPLATE_FIELD))
            {
                name = MakeValidTableName(sectionLine.Attributes[NAME_TEMPLATE_FIELD]);
            }
            else if (baseName == null)
            {
                name = string.Empty;
            }
            else if (baseName == Galrono.Drillholes.SectionCreator.Properties.Resources.LabelMultiSectionNameBasedOnNothing)
            {
                name = string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.LabelLineByNorthingTemplate_0, sectionEngine.SectionOriginY);
            }
            else if (baseName == Galrono.Drillholes.SectionCreator.Properties.Resources.LabelMultiSectionNameBasedOnEasting)
            {
                name = string.Format(Galrono.Drillholes.SectionCreator.Properties.Resources.LabelLineByEastingTemplate_0, sectionEngine.SectionOriginX);
            }
            else
            {
                // The field template's text before "{" marks a field-based base name. The field
                // name is the text between its first pair of single quotes. A template without "{"
                // leaves the current name as it is.
                int index = Galrono.Drillholes.SectionCreator.Properties.Resources.LabelMultiSectionNameBasedOnField_0_1.IndexOf('{');
                if (index != -1)
                {
                    string fieldPrefix = Galrono.Drillholes.SectionCreator.Properties.Resources.LabelMultiSectionNameBasedOnField_0_1.Substring(0, index);
                    if (baseName.StartsWith(fieldPrefix))
                    {
                        string fieldName = baseName.Split(new char[] { '\'' })[1];
                        try
                        {
                            // The attribute value is cut to 25 characters. A missing attribute
                            // throws and gives an empty name.
                            name = MakeValidTableName(sectionLine.Attributes[fieldName]);
                            if (name.Length > 0x19)
                            {
                                name = name.Substring(0, 0x19);
                            }
                        }
                        catch
                        {
                            name = string.Empty;
                        }
                    }
                    else
                    {
                        // Base Sect with three lines gives Sect1, Sect2, Sect3. With a single
                        // line, the current name is only made valid.
                        if (numLines > 1)
                        {
                            name = string.Format("{0}{1}", baseName, lineIndex + 1);
                        }
                        name = MakeValidTableName(name);
                    }
                }
            }
            return name;
        }

        /// <summary>
        /// A positive base width is used as it is. Zero or below encodes an attribute position, so
        /// -2 reads the third attribute value, parsed with the invariant culture and then the
        /// current culture; if neither parses, the width is 0. When the position is past the last
        /// attribute, the base value itself is used. The result is returned as an absolute value,
        /// so -5 with three attributes gives 5.
        /// </summary>
        private static double CreateSectionEnvelopeWidth(double baseSectionEnvelopeWidth, SectionCreatorEngine sectionEngine, SectionLine sectionLine)
        {
            double result = baseSectionEnvelopeWidth;
            if (result <= 0.0)
            {
                int index = (int)(-result);
                if (index < sectionLine.Attributes.Count)
                {
                    string[] values = sectionLine.Attributes.Values.ToArray<string>();
                    NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent;
                    IFormatProvider provider = CultureInfo.InvariantCulture;
                    if (!double.TryParse(values[(int)(-result)], styles, provider, out result) && !double.TryParse(values[(int)(-result)], out result))
                    {
                        result = 0.0;
                    }
                }
            }
            return Math.Abs(result);
        }

        /// <summary>
        /// Table makes LineEnumerator read ReverseViewDirection from line attributes. Manual makes
        /// CreateSections record each created section in the section line table.
        /// </summary>
        public enum EnvelopeSelectionTypes
        {
            Manual = 0,
            Table = 1
        }

        /// <summary>
        /// Manual turns off envelope clipping and envelope filtering in SetupDeSurveyEngine.
        /// </summary>
        public enum HoleSelectionTypes
        {
            Envelope = 0,
            Manual = 1
        }

        /// <summary>
        /// The values must match Desurvey.PlotTypes, because SetupDeSurveyEngine casts between the
        /// two enums.
        /// </summary>
        public enum PlotTypes
        {
            Section = 0,
            Plan = 1
        }
    }
}
