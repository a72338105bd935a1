/*
 * Turns drillhole and costean survey data into desurveyed 3D traces and writes them as MapInfo
 * tables in plan or section view, together with downhole interval tables and section annotations.
 * CreateDeSurvey drives a run: it builds one graphics stream per output table (a head stream, an
 * optional plan or section projection, then a MapInfo output stage) and picks a desurvey delegate
 * for each survey mode. DesurveyHoles then clips each hole to the calculation bounds and to the
 * stream, writing survey segments to the stream at index 0 and assay intervals to the streams
 * after it. Section runs also draw plane breaks, plane overlaps and surface profiles into an
 * annotation stream. Once every stream is finished, the files recorded in _outputFiles and
 * _outputFileTypes get section metadata and are opened. Settings live in fields set through
 * properties before the run, and SectionLine must be assigned before anything that reads the
 * section origin, length or orientation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galrono.IO;
using Galrono.IO.Drillholes;
using System.Data.Common;
using System.Drawing;
using System.Data;
using Galrono.Core.Geometry;
using System.IO;
using System.Collections;
using Galrono.GraphicsStream;
using Galrono.Core;
using System.Diagnostics;
using System.Globalization;

namespace Galrono.Drillholes.Desurvey
{
    /// <summary>
    /// Holds all settings and per-run state in instance fields, and CreateDeSurvey reads them all,
    /// so properties must be set first. The output-file lists, the annotation stream and the clip
    /// flag are shared fields, so one instance must not run two desurveys at once.
    /// </summary>
    public class DeSurveyEngine
    {
        #region Public delegates

        /// <summary>
        /// The signature every desurvey routine shares: given a collar key, it returns the hole's
        /// ordered 3D survey points. DesurveyHoles passes the topo grid handle (IntPtr.Zero when
        /// there is none), 0 or the project's costean Z offset as surfaceOffset, and the unit
        /// conversion factor as depthScale. The one command is shared by all calls in a run.
        /// </summary>
        public delegate Survey3D[] GetSurveyCoordDelegate(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, System.Data.Common.DbCommand queryCommand);
        #endregion

        #region Private fields

        /// <summary>
        /// The kind of each output table, stored beside its path in _outputFileTypes.
        /// SaveOutputTableMetadata uses it to choose the source table, and SetSectionMetaData uses
        /// it to choose which xsects keys are written.
        /// </summary>
        private enum TableTypes { Survey, Collar, Anotation, Downhole, CosteanSurvey, CosteanCollar }
        /// <summary>
        /// Where a hole lies relative to the section envelope, derived from the
        /// clippedStart/clippedEnd pair in GetThematicCollarPointDataRedings and stored as the
        /// member's name string in the reading's first additional value.
        /// </summary>
        private enum collarEnvelopRelations { fullyInside, topClippedBottomInside, topInsideBottomClipped, topAndBottomClipped };

        /// <summary>
        /// Parallel lists: entry i of _outputFiles is a .tab path and entry i of _outputFileTypes
        /// is its kind. CreateGraphicsStream appends to both, as does the dummy survey table in
        /// CreateDeSurvey. InitialiseGlobals clears both, so a second run does not repeat the first
        /// run's files.
        /// </summary>
        private List<string> _outputFiles = new List<string>();
        private List<TableTypes> _outputFileTypes = new List<TableTypes>();
        private List<PointF> _enterSectionCoords = new List<PointF>();
        private List<PointF> _exitSectionCoords = new List<PointF>();

        /// <summary>
        /// These defaults hold until SetupUnits copies the project's map and depth units. The pair
        /// feeds the depth conversion factor, and the collar units also name the NonEarth units of
        /// section output and size the envelope object.
        /// </summary>
        string _depthUnits = "m";
        string _collarUnits = "m";

        /// <summary>
        /// Used as flags: code tests Downhole and Costean with a bitwise AND, so a mode holding
        /// both bits runs the drillhole pass first and then the costean pass.
        /// </summary>
        private SurveyModes _surveyMode = SurveyModes.Downhole;
        private DownholeDesurveyMethods _downholeDesurveyMethod = DownholeDesurveyMethods.MidPoint;
        private bool _processLineCorners = true;
        /// <summary>
        /// When false, CreateGraphicsStream turns plane clipping off after building the section
        /// planes, and the metadata records IgnoreEnvelope as 1.
        /// </summary>
        private bool _clipToSectionEnvelope = true;
        private PlotTypes _plotType = PlotTypes.Plan;
        private MIPen _surfaceLineStyle = new MIPen(MIPen.KnownPatterns.Solid);
        private bool _surfaceLine = true;
        private double _verticalExaggeration = 1.0;
        private bool _desurveyAssayTables = true;
        /// <summary>
        /// Empty by default, so every project assay table is processed; GetAssayTablesToProcess
        /// drops any table whose Name appears here.
        /// </summary>
        private string[] _assayTableExclusionArray = new string[]{};
        /// <summary>
        /// Extra surfaces drawn into the section annotation table after the main surface line. Only
        /// entries with Active set are drawn, each through SaveAdditionalSurface.
        /// </summary>
        private List<SurfaceOptions> _additionalSurfaces = new List<SurfaceOptions>();
        /// <summary>
        /// Flags and styles for the vertical break lines and the filled overlap rectangles drawn at
        /// each interior vertex of a multi-segment section line.
        /// </summary>
        private bool _showMultiSectionPlaneBreaks = true;
        private MIPen _multiSectionPlaneBreakStyle = new MIPen(1, 3, Color.LightGray);
        private bool _showMultiSectionPlaneOverlaps = true;
        private MIBrush _multiSectionPlaneOverlapStyle = new MIBrush(7, Color.WhiteSmoke, Color.Transparent);

        private string _lastError = string.Empty;

        #endregion

        #region Properties

        public SurveyModes SurveyMode
        {
            get { return _surveyMode; }
            set { _surveyMode = value; }
        }

        public DownholeDesurveyMethods DownholeDesurveyMethod
        {
            get { return _downholeDesurveyMethod; }
            set { _downholeDesurveyMethod = value; }
        }

        private IPoint2D[] _sectionLine;
        /// <summary>
        /// Assigning the line recomputes origin X, Y and Z, length and orientation through
        /// Utilities.SetupSectionFromLine, which overwrites any earlier SectionOriginZ. Set
        /// SectionOriginZ after SectionLine if a different value is wanted. A line with more than
        /// two vertices produces a multi-plane section.
        /// </summary>
        public IPoint2D[] SectionLine
        {
            get { return _sectionLine; }
            set
            {
                _sectionLine = value;
                // SetupSectionFromLine's fourth output is not kept.
                double junk;
                Utilities.SetupSectionFromLine(_sectionLine, 0, out _sectOriginX, out _sectOriginY, out _sectOriginZ, out junk, out _sectLength, out _sectOrientationDeg);
            }
        }

        /// <summary>
        /// Passed only to ConstructPolySectionProjectionStream, so it has no effect on section
        /// lines of two vertices or fewer.
        /// </summary>
        public bool ProcessLineCorners
        {
            get { return _processLineCorners; }
            set { _processLineCorners = value; }
        }

        private double _envelopeWidth;
        /// <summary>
        /// The same value buffers the calculation bounds, builds the envelope polygon used to
        /// select collars, configures the projection planes, and is written to the xs_w metadata
        /// key.
        /// </summary>
        public double SectionEnvelopeWidth
        {
            get { return _envelopeWidth; }
            set { _envelopeWidth = value; }
        }

        public bool ClipToSectionEnvelope
        {
            get { return _clipToSectionEnvelope; }
            set { _clipToSectionEnvelope = value; }
        }

        /// <summary>
        /// Set by the SectionLine setter and written as xs_r; it is also passed to the single-plane
        /// projection stream.
        /// </summary>
        private double _sectOriginZ;
        public double SectionOriginZ
        {
            get { return _sectOriginZ; }
            set { _sectOriginZ = value; }
        }

        /// <summary>
        /// Section adds the annotation stream, surface lines and plane markers, limits work to the
        /// buffered section-line box, and switches output tables to a NonEarth coordinate system;
        /// Plan does none of these.
        /// </summary>
        public PlotTypes PlotType
        {
            get { return _plotType; }
            set { _plotType = value; }
        }

        /// <summary>
        /// Applies to plan plots only. When true, output passes through a plan projection plane
        /// built from PlanCentralElevation and PlanElevationWidth, and xs_no_rl_limit is written as
        /// 0. When false, the head stream feeds the output stage directly and the key is 1.
        /// </summary>
        private bool _usePlanElevationRange = false;
        public bool UsePlanElevationRange
        {
            get { return _usePlanElevationRange; }
            set { _usePlanElevationRange = value; }
        }

        private double _planCentralElevation;
        public double PlanCentralElevation
        {
            get { return _planCentralElevation; }
            set { _planCentralElevation = value; }
        }

        private double _planElevationWidth;
        public double PlanElevationWidth
        {
            get { return _planElevationWidth; }
            set { _planElevationWidth = value; }
        }

        public MIPen SurfaceLineStyle
        {
            get { return _surfaceLineStyle; }
            set { _surfaceLineStyle = value; }
        }
        
        public bool SurfaceLine
        {
            get { return _surfaceLine; }
            set { _surfaceLine = value; }
        }

        private string[] _holeIDArray;
        /// <summary>
        /// The hole IDs that DesurveyHoles walks in both passes. It must be non-null before
        /// CreateDeSurvey; a null array fails inside the try block and surfaces as the wrapped
        /// "Error Desurveying" exception.
        /// </summary>
        public string[] HoleProcessingArray
        {
            get { return _holeIDArray; }
            set { _holeIDArray = value; }
        }

        /// <summary>
        /// Every output path is the directory of this name plus its name without extension, a
        /// suffix and .tab. The suffixes are D for drillhole survey, T for costean survey, S for
        /// annotations and 1..n for assay tables. For example, out\sec.tab gives out\secD.tab and
        /// out\sec1.tab.
        /// </summary>
        public string OutputBaseFilename
        {
            get { return _outputBaseFilename; }
            set { _outputBaseFilename = value; }
        }

        private string _outputBaseFilename;

        /// <summary>
        /// Returns a new array on each call, holding the latest run's paths in creation order.
        /// </summary>
        public string[] OutputFilenames
        {
            get
            {
                return _outputFiles.ToArray();
            }
        }

        /// <summary>
        /// Passed, together with VerticalExaggerationBaseZ, to the section projection planes, and
        /// written as xs_v and xs_vr for both plot types.
        /// </summary>
        public double VerticalExaggeration
        {
            get { return _verticalExaggeration; }
            set { _verticalExaggeration = value; }
        }

        private double _verticalExaggerationBaseZ;
        public double VerticalExaggerationBaseZ
        {
            get { return _verticalExaggerationBaseZ; }
            set { _verticalExaggerationBaseZ = value; }
        }

        private bool _addResultToProject;
        /// <summary>
        /// When true, the finished output is registered in the project through
        /// SetDrillholeSectionInProject, using the base filename.
        /// </summary>
        public bool AddResultToProject
        {
            get { return _addResultToProject; }
            set { _addResultToProject = value; }
        }    

        #region Subclass interaction

        /// <summary>
        /// Read-only access to the constructor's project and MapInfo connection, for code working
        /// alongside this engine.
        /// </summary>
        public DrillholeProject DrillholeProject
        {
            get { return _drillholeProject; }
        }

        public MIConnection MapInfo
        {
            get { return _mapInfo; }
        }

        private DbConnection _connection;
        /// <summary>
        /// The database holding the Collar, Survey, CosteanCollar, CosteanSurvey and assay tables;
        /// every query in this class creates its command from this connection.
        /// </summary>
        public DbConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        private MIConnection _mapInfo;
        private DrillholeProject _drillholeProject;

        #endregion

        #region Table processing

        /// <summary>
        /// Process all assay tables. Warning: this is dangerous unless only 2D assay tables are present.
        /// </summary>
        public bool DesurveyAssayTables
        {
            // When false, SetupGraphicsStreamsAssay creates no assay streams, assayTableFields
            // stays null, and DesurveyHoles writes survey segments only.
            get{ return _desurveyAssayTables; }
            set{ _desurveyAssayTables = value;}
        }

        /// <summary>
        /// DataTable.Name's of tables to exclude from desurvey in an n vs 1 relationship
        /// </summary>
        public string[] AssayTableExclusionArray
        {
            // Matched against table Name with LINQ Contains, so the comparison is exact and
            // case-sensitive; null behaves like an empty array.
            get { return _assayTableExclusionArray; }
            set { _assayTableExclusionArray = value; }
        }

        private double _zOffset;
        /// <summary>
        /// A live list with no setter: callers add SurfaceOptions to it directly before the run.
        /// </summary>
        public List<SurfaceOptions> AdditionalSurfaces
        {
            get { return _additionalSurfaces; }
        }

        /// <summary>
        /// Both overlap and break flags are checked only for section plots, and they draw only when
        /// a multi-plane projection is found in the annotation stream.
        /// </summary>
        public bool ShowMultiSectionPlaneBreaks
        {
            get { return _showMultiSectionPlaneBreaks; }
            set { _showMultiSectionPlaneBreaks = value; }
        }

        public MIPen MultiSectionPlaneBreakStyle
        {
            get { return _multiSectionPlaneBreakStyle; }
            set { _multiSectionPlaneBreakStyle = value; }
        }

        public bool ShowMultiSectionPlaneOverlaps
        {
            get { return _showMultiSectionPlaneOverlaps; }
            set { _showMultiSectionPlaneOverlaps = value; }
        }

        public MIBrush MultiSectionPlaneOverlapStyle
        {
            get { return _multiSectionPlaneOverlapStyle; }
            set { _multiSectionPlaneOverlapStyle = value; }
        }

        /// <summary>
        /// Reset to 0 each run. For straight or missing section lines, CreateGraphicsStream
        /// computes it before the output bounds are taken; it is written as xs_xs. For lines with
        /// more than two vertices it stays 0.
        /// </summary>
        private double _falseOriginX;
        /// <summary>
        /// Set by the SectionLine setter; the length also sets the X extent of section output
        /// tables and is written as xs_l.
        /// </summary>
        private double _sectLength;
        private double _sectOrientationDeg;
        private double _sectOriginY;
        private double _sectOriginX;

        // Annotation
        private GraphicsStream.GraphicsStream _gsAnnotations;
        /// <summary>
        /// Three values in field order ID, NumVal, StrVal, as set by SetupGSFieldsForAnnotation.
        /// SaveSurfaceLine writes them by position 0, 1 and 2.
        /// </summary>
        private ArrayList _annotationMetadata;
        /// <summary>
        /// Set by annotation_OnLineClipped while a Line3D call runs and cleared before each surface
        /// segment, so it tells whether the segment just sent was clipped.
        /// </summary>
        private bool _clippedAnnotation;

        #endregion

        #region Progress

        public string LastError
        {
            get { return _lastError; }
        }

        #endregion
        #endregion

        #region Setup

        /// <summary>
        /// Only stores the three collaborators; no work happens until CreateDeSurvey or a query
        /// method is called. The project is later cast to MapInfoDrillholeProject for metadata, so
        /// it must be one.
        /// </summary>
        public DeSurveyEngine(DbConnection connection, MIConnection mapInfo, DrillholeProject project)
        {
            _connection = connection;
            _mapInfo = mapInfo;
            _drillholeProject = project;
        }
        #endregion

        #region Main processing methods

        /// <summary>
        /// Create output files
        /// 1. setup gs streams
        /// 2. desurvey holes clipped to the calculation bounds
        /// 3. export surfaces and section plane annotations
        /// 4. write out metadata
        /// </summary>
        public bool CreateDeSurvey(IProgressCallback progressCallback)
        {
            // Local definitions 
            DrillholeTable[] assayTables;
            // Parallel lists: stream i writes with metadata row i. Once the survey stream is
            // inserted at index 0, assay table k uses index k + 1, which is the layout
            // DesurveyHoles expects.
            List<GraphicsStream.GraphicsStream> gsArray = new List<GraphicsStream.GraphicsStream>();
            List<ArrayList> gsMetadataArray = new List<ArrayList>();
            Intersection[] intersectionsSectionLineWithDrape = null;
            // Null unless a section plot draws a surface line. When allocated, DesurveyHoles adds
            // the first survey point of each hole whose start was not clipped, and these become
            // the surface line's tie points.
            List<Survey3D> topLevelCollars = null;
            string[] collarFields;
            string[][] assayTableFields;
            double depthConversion;
            double surfaceOffset = 0;
            double topoCellSize = 0;
            IntPtr hTopoGrid = IntPtr.Zero;
            // Costean holes are desurveyed with the project's costean Z offset, while drillholes
            // get 0.
            double surfaceOffsetAtXY = _drillholeProject.CosteanZOffset;

            // Grows with the bounds of every hole that produced at least one clipped piece; its Z
            // range sets the height of the plane breaks and overlaps.
            BoundingBox bounds = new BoundingBox();

            // Chosen before the try block so that one ordered array drives stream setup, assay
            // export and SaveOutputTableMetadata.
            assayTables = GetAssayTablesToProcess();

            try // From here onwards is complicated code - ALWAYS cleaup!
            {
                // setup globals and output folder
                InitialiseGlobals(out depthConversion);

                // setup each gs stream
                // source data -> gs Fields -> writer 
                // Survey	-> "__Key_DB","CollarID_DB","Depth_DB","Azimuth_DB","Dip_DB", 
                //              "MidX_DB","MidY_DB","MidZ_DB","SegmentLength_DB","Ordering_DB" -> Survey table 
                // Desurveyed Tables -> Columns from assay table -> Table  
                GraphicsStream.GraphicsStream gsDownhole = null;
                ArrayList gsMetaDownhole = null;

                // A survey stream is built only when the mode includes Downhole and the project
                // has a drillhole collar table. If setup fails the method returns false, and the
                // finally block still finishes any streams already created.
                if ((_surveyMode & SurveyModes.Downhole) == SurveyModes.Downhole && _drillholeProject.DrillholeCollarTable != null)
                {
                    if (!SetupGraphicsStreamsDownhole(out gsDownhole, out gsMetaDownhole, out collarFields))
                        return false;
                }

                // Adds one stream per assay table, in assayTables order, and registers each as a
                // Downhole output file.
                if (!SetupGraphicsStreamsAssay(assayTables, gsArray, gsMetadataArray, out assayTableFields))
                    return false;

                // The annotation stream goes into the _gsAnnotations field rather than gsArray, so
                // CloseGraphicsStreams receives it as a separate argument.
                if (_plotType == PlotTypes.Section)
                    if (!SetupGraphicsStreamsAnnotation(out _gsAnnotations, out _annotationMetadata))
                        return false;

                GraphicsStream.GraphicsStream gsCostean = null;
                ArrayList gsMetaCostean = null;
                // The costean stream is held aside until the drillhole pass ends, because each
                // pass needs its survey stream at index 0.
                if ((_surveyMode & SurveyModes.Costean) == SurveyModes.Costean && _drillholeProject.CosteanCollarTable != null)
                {
                    if (!SetupGraphicsStreamsCostean(out gsCostean, out gsMetaCostean, out collarFields))
                        return false;
                }

                // topo grid??
                string topoTable = _mapInfo.GetDrillholeTopographyPlanTable();
                string contourTable = string.Empty;
                string contourZField = string.Empty;
                // The project topography table is either a grid, opened as a native handle that
                // the finally block closes, or a contour table whose Z comes from the project's
                // polygon Z field. With no table, both stay empty and the surface line can fall
                // back to joining collar tops.
                if (!string.IsNullOrEmpty(topoTable))
                {
                    if (_mapInfo.IsGridTable(topoTable))
                    {
                        // The grid fills topoCellSize and surfaceOffset by reference.
                        hTopoGrid = Utilities.OpenGridTable(_mapInfo, topoTable, ref topoCellSize, ref surfaceOffset);
                    }
                    else
                    {
                        hTopoGrid = IntPtr.Zero;
                        contourTable = topoTable;
                        contourZField = _drillholeProject[PolygonFields.Z];
                    }
                }

                // A surface line needs collar tie points and, when a polygon drape table exists,
                // the points where the section line crosses its polygons.
                if (_surfaceLine && _plotType == PlotTypes.Section)
                {
                    topLevelCollars = new List<Survey3D>();

                    if (_drillholeProject.PolygonTable != null)
                    {
                        intersectionsSectionLineWithDrape =
                            Utilities.CreateIntersectionsForSectionLine(_mapInfo, _sectionLine, _drillholeProject.PolygonTable.Name, _drillholeProject[PolygonFields.ID]);
                    }
                }

                // One command serves every query of both passes.
                DbCommand command = _connection.CreateCommand();
                if (gsDownhole != null)
                {
                    // don't rely on gsStreamArray order 
                    gsArray.Insert(0, gsDownhole);
                    gsMetadataArray.Insert(0, gsMetaDownhole);
                    // The delegate depends on whether desurvey results are stored in the database
                    // and on the chosen downhole method; see ChooseDesurveyMethod.
                    GetSurveyCoordDelegate desurveyMethod =
                        ChooseDesurveyMethod(SurveyModes.Downhole, _downholeDesurveyMethod, _drillholeProject, command);

                    BoundingBox bbTempDownhole = DesurveyHoles(command, _holeIDArray, desurveyMethod, SurveyModes.Downhole, gsArray, gsMetadataArray, topLevelCollars, assayTables, assayTableFields, depthConversion, 0, hTopoGrid);
                    bounds.Add(bbTempDownhole);
                }

                if (gsCostean != null)
                {
                    // Before the costean pass, the drillhole stream is removed from index 0 so the
                    // costean stream can take that slot. It is finished here, and because it is no
                    // longer in the list, CloseGraphicsStreams does not finish it again.
                    if (gsDownhole != null)
                    {
                        gsArray.RemoveAt(0);
                        gsMetadataArray.RemoveAt(0);
                        gsDownhole.Finish();
                        gsDownhole = null;
                    }

                    // don't rely on gsStreamArray order 
                    gsArray.Insert(0, gsCostean);
                    gsMetadataArray.Insert(0, gsMetaCostean);

                    // The downhole method is passed here too, but the costean branch chooses its
                    // routine from the project's costean survey settings.
                    GetSurveyCoordDelegate desurveyMethod =
                        ChooseDesurveyMethod(SurveyModes.Costean, _downholeDesurveyMethod, _drillholeProject, command);
                
                    // note hack for offset to CosteanZofset
                    BoundingBox bbTempCostean = DesurveyHoles(command, _holeIDArray, desurveyMethod, SurveyModes.Costean, gsArray, gsMetadataArray, topLevelCollars, assayTables, assayTableFields, depthConversion, surfaceOffsetAtXY, hTopoGrid);
                    bounds.Add(bbTempCostean);
                }

                // Annotations are drawn only after both passes, so the full hole Z range is known.
                // Overlaps are drawn first, then breaks, then surface lines.
                if (_plotType == PlotTypes.Section)
                {
                    if (_showMultiSectionPlaneOverlaps)
                    {
                        ExportSectionPlaneOverlaps(_gsAnnotations, _annotationMetadata, _multiSectionPlaneOverlapStyle, bounds.Min.Z, bounds.Max.Z);
                    }

                    if (_showMultiSectionPlaneBreaks)
                    {
                        ExportSectionPlaneBreaks(_gsAnnotations, _annotationMetadata, _multiSectionPlaneBreakStyle, bounds.Min.Z, bounds.Max.Z);
                    }

                    ExportSurfaces(_gsAnnotations, _annotationMetadata, _surfaceLine, intersectionsSectionLineWithDrape,
                                   topLevelCollars, depthConversion, hTopoGrid, topoCellSize, contourTable, contourZField);
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown wrapped in a new exception, after the finally block has
                // closed the streams and the grid.
                throw new Exception("Error Desurveying", ex);
            }
            finally
            {
                // Streams must be finished before their tables are touched below; the topo grid
                // handle opened above is released here as well.
                CloseGraphicsStreams(gsArray, _gsAnnotations);
                if (hTopoGrid != IntPtr.Zero)
                    Grid.CloseAnyGrid(hTopoGrid);
            }

            // Tidy up - must be after close streams
            if (_drillholeProject.PolygonTable != null)
            {
                // Reopens the annotation table (suffix S) if the file exists. It blanks StrVal on
                // rows that pass the Left$ test against the temporary marker, then saves. This
                // runs only when a polygon drape table exists.
                string baseLayerTable = Path.Combine(Path.GetDirectoryName(_outputBaseFilename), Path.GetFileNameWithoutExtension(_outputBaseFilename) + "S.tab");
                if (File.Exists(baseLayerTable))
                {
                    string handle = _mapInfo.GetTablePathName(baseLayerTable);
                    if (string.IsNullOrEmpty(handle))
                        handle = _mapInfo.OpenTable(baseLayerTable);

                    if (!string.IsNullOrEmpty(handle))
                    {
                        if (_mapInfo.CreateTableQuery(string.Format("Select * From {0} Where Left$(StrVal, 11) = \"_Galrono_Tmp_\"", handle), "_Galrono_Tmp_SLayer"))
                        {
                            _mapInfo.DoRaw("Update _Galrono_Tmp_SLayer Set StrVal = \"\"");
                            _mapInfo.SaveTable(handle);
                        }
                    }
                }
            }

            // With no drillhole collar table, an empty survey table with one Char ID column is
            // still created under the D suffix. It is mapped in the costean collar table's
            // coordinate system and registered as a Survey output, so it gets metadata and is
            // opened. This path needs a costean collar table.
            if (_drillholeProject.DrillholeCollarTable == null)
            {
                string dummySurveyD = Path.Combine(Path.GetDirectoryName(_outputBaseFilename), Path.GetFileNameWithoutExtension(_outputBaseFilename) + "D.tab");
                string dummyTableD = "_Galrono_Temp_D";
                string projName;
                string parentProj = _mapInfo.GetTableCoordSys(_drillholeProject.CosteanCollarTable.Name, out projName);
                if (_mapInfo.CreateTable(dummyTableD, dummySurveyD, new string[] { "ID" }, new ColumnType[] { ColumnType.Char }, new string[] { "" }))
                {
                    _mapInfo.CreateTableMap(dummyTableD, parentProj);
                    _mapInfo.CloseTable(dummyTableD);

                    _outputFiles.Add(dummySurveyD);
                    _outputFileTypes.Add(TableTypes.Survey);
                }
            }

            // Metadata is written only after the streams are closed, then every output table is
            // opened, and the result is added to the project if requested. Failures in these steps
            // do not change the true result.
            SaveOutputTableMetadata(assayTables, _outputFiles, _outputFileTypes);
            OpenOutputTablesInMapInfo(_mapInfo, _outputFiles);
            if (_addResultToProject)
            {
                _mapInfo.SetDrillholeSectionInProject(_outputBaseFilename);
            }

            return true;
        }

        /// <summary>
        /// Keeps the project's assay tables in project order, skipping excluded names. That order
        /// sets the numeric file suffixes and the order in which SaveOutputTableMetadata pairs
        /// Downhole outputs with tables.
        /// </summary>
        private DrillholeTable[] GetAssayTablesToProcess()
        {
            List<DrillholeTable> assayTables = new List<DrillholeTable>();
            foreach(DrillholeTable dt in _drillholeProject.AssayTables)
            {
                if (this._assayTableExclusionArray == null || !_assayTableExclusionArray.Contains(dt.Name))
                {
                    assayTables.Add(dt);
                }
            }
            return assayTables.ToArray();
        }

        /// <summary>
        /// Return a new list of collars that intersect with the section envelope
        /// </summary>
        /// <param name="collars">Input collars</param>
        /// <returns>Santised collars</returns>
        public List<string> FilterCollars(List<string> collars)
        {
            List<string> newCollars = new List<string>();

            // Collars found by the MapInfo envelope query come first, including any not in the
            // input list; this query runs only when a drillhole collar table exists.
            if (_drillholeProject.DrillholeCollarTable != null)
            {
                // save all collars within envelope
                newCollars.AddRange(CollarsWithinEnvelope());
            }

            double[] polyX;
            double[] polyY;

            // Vertices of the envelope polygon, used for the point-in-polygon test below.
            CreateSectionEnvelope(_sectionLine, _envelopeWidth, out polyX, out polyY);
            BoundingBox funkyMasterClip = CreateCalculationBounds();

            DbCommand command = _connection.CreateCommand();
            // Each remaining input collar is added once if its bounds, buffered by 10, meet the
            // calculation bounds and the collar lies inside the envelope polygon. The Contains
            // check skips collars already added and duplicates in the input.
            foreach (string collarKey in collars)
            {
                if (!newCollars.Contains(collarKey))
                {
                    BoundingBox holeClip = GetCollarBounds(command, SurveyModes.Both, collarKey);
                    if (funkyMasterClip.Intersects(holeClip.Buffer(10)))
                    {
                        if (DeSurveyMethods.IsCollarIntersectPolygon(collarKey, polyX, polyY, command))
                        {
                            newCollars.Add(collarKey);
                        }
                    }
                }
            }
            return newCollars;
        }

        /// <summary>
        /// The parameters shadow the fields of the same names. Sets units and the current
        /// coordinate system from the drillhole collar table, or from the costean collar table when
        /// there is none, then returns the envelope's vertices as two coordinate arrays.
        /// </summary>
        private void CreateSectionEnvelope(IPoint2D[] _sectionLine, double _envelopeWidth, out double[] polyX, out double[] polyY)
        {
            SetupUnits();

            if (_drillholeProject.DrillholeCollarTable != null)
            {
                _mapInfo.SetCoordSysTable(_drillholeProject.DrillholeCollarTable.Name);
            }
            else
            {
                _mapInfo.SetCoordSysTable(_drillholeProject.CosteanCollarTable.Name);
            }

            string envObj = Utilities.CreateSectionEnvelopeObject(_mapInfo, _sectionLine, _envelopeWidth, _collarUnits);
            _mapInfo.GetObjectPoints(envObj, out polyX, out polyY);
        }

        private BoundingBox DesurveyHoles(DbCommand command, 
                                     string[] collars, 
                                     GetSurveyCoordDelegate desurveyMethod, 
                                     SurveyModes surveyMode, 
                                     List<GraphicsStream.GraphicsStream> gsArray, 
                                     List<ArrayList> gsMetadataArray, 
                                     List<Survey3D> topLevelCollars, 
                                     DrillholeTable[] assayTables, 
                                     string[][] assayTableFields, 
                                     double depthConversion, 
                                     double surfaceOffset, 
                                     IntPtr hTopoGrid)
        {
            // Runs one survey pass over the hole IDs and returns the bounds of the holes that
            // produced output. It expects gsArray[0] to be this mode's survey stream, and
            // gsArray[k + 1] and gsMetadataArray[k + 1] to pair with assayTables[k] and
            // assayTableFields[k].
            DbConnection connection = command.Connection;
            BoundingBox boundsTemp = new BoundingBox();

            // Maps each fixed survey attribute name to its position in the survey stream's
            // metadata row; this is resolved once per pass.
            Dictionary<string, int> surveyMapping = GetSurveyFieldMappingFromDBNameToOutputIndex(connection, gsArray[0], surveyMode);
            BoundingBox funkyMasterClip = CreateCalculationBounds();

            foreach (var collar in collars)
            {
                // A cheap collar-bounds test comes first, so holes far from the section are not
                // desurveyed. Plan plots use infinite bounds, so every hole passes.
                if (funkyMasterClip.Intersects(GetCollarBounds(command, surveyMode, collar).Buffer(10)))
                {
                    Survey3D[] surveyCoords = desurveyMethod(collar, hTopoGrid, surfaceOffset, depthConversion, command);

                    // A second test on the full desurveyed trace, because a hole collared outside
                    // the box can still run into it.
                    BoundingBox holeClip = Utilities.GetBounds(surveyCoords);
                    if (funkyMasterClip.Intersects(holeClip))
                    {
                        bool clippedStart, clippedEnd;

                        // Clipping splits the trace into pieces, each tagged with a section plane
                        // ID, and reports whether the start and the end were cut off.
                        SurveySegment[] clippedSurveyCoords = GSUtilities.ClipSurveyToStream(gsArray[0], surveyCoords, out clippedStart, out clippedEnd);

                        if (clippedSurveyCoords.Length >= 1)
                        {
                            boundsTemp.Add(holeClip);
                            // Only holes whose start was not clipped contribute their first point
                            // as a surface tie point.
                            if (!clippedStart)
                            {
                                if (topLevelCollars != null)
                                {
                                    topLevelCollars.Add(surveyCoords[0]);
                                }
                            }

                            // The collar ID is set once per hole; ExportSurvey fills the rest of
                            // the row for each piece.
                            gsMetadataArray[0][surveyMapping["CollarID_DB"]] = collar;

                            foreach (SurveySegment surveySegment in clippedSurveyCoords)
                            {
                                // Assays are written for a piece only when its survey piece
                                // produced at least one line. Each assay goes to the plane with
                                // the same plane ID in the matching assay stream.
                                if (ExportSurvey(_drillholeProject as MapInfoDrillholeProject, connection, GSUtilities.GetPlaneID(gsArray[0], surveySegment.SectionPlaneID), gsMetadataArray[0], surveyMapping, surveySegment.Survey, surveyMode, depthConversion))
                                {
                                    if (_desurveyAssayTables)
                                    {
                                        for (int i = 0; i < assayTables.Length; i++)
                                        {
                                            SegmentReading[] assayCoords = GetAssayCoords(collar, assayTables[i], surveySegment.Survey, surveySegment.Depths, depthConversion, assayTableFields[i], command);
                                            ExportAssay(GSUtilities.GetPlaneID(gsArray[i + 1], surveySegment.SectionPlaneID), gsMetadataArray[i + 1], assayCoords);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return boundsTemp;
        }

        /// <summary>
        /// Presence is tested by table name in the database: Collar for drillholes and
        /// CosteanCollar for costeans.
        /// </summary>
        public static bool GetDrillholesPresent(DbConnection connection)
        {
            return DbUtilities.DoesTableExist(connection, "Collar");
        }

        public static bool GetCosteanPresent(DbConnection connection)
        {
            return DbUtilities.DoesTableExist(connection, "CosteanCollar");
        }

        public static BoundingBox GetCollarBounds(DbCommand command, SurveyModes surveyMode, string holeID)
        {
            // Returns the collar bounds for one hole from the table that matches the mode; an
            // unlisted mode returns null.
            switch (surveyMode)
            {
                case SurveyModes.Downhole:
                    return DbUtilities.GetCollarBounds(command, holeID);
                case SurveyModes.Costean:
                    return DbUtilities.GetCosteanCollarBounds(command, holeID);
                case SurveyModes.Both:
                    BoundingBox bb = null;
                    if (GetDrillholesPresent(command.Connection))
                    {
                        bb = DbUtilities.GetCollarBounds(command, holeID);
                    }

                    // For a large collar table, likely to be faster to check bounds than to use query to find if exists in collar table 
                    if (bb == null || Double.IsNaN(bb.Max.X) || Double.IsNaN(bb.Max.Y) || (bb.Min.X == bb.Max.X && bb.Min.Y == bb.Max.Y && bb.Min.Z == bb.Max.Z))
                    {
                        if (GetCosteanPresent(command.Connection))
                        {
                            bb = DbUtilities.GetCosteanCollarBounds(command, holeID);
                        }
                    }
                    return bb;
                default:
                    return null;
            }
        }

        private BoundingBox CreateCalculationBounds()
        {
            // Section plots start from the box around the section-line vertices and call Buffer
            // with the envelope width. Plan plots use an infinite box, so nothing is rejected.
            BoundingBox bounds;
            if (_plotType == PlotTypes.Section)
            {
                bounds = new BoundingBox(_sectionLine);
                bounds.Buffer(_envelopeWidth);
            }
            else
            {
                bounds = BoundingBox.CreateInfinite();
            }
            return bounds;
        }
        #endregion

        #region Setup 
        private void InitialiseGlobals(out double depthConversion)
        {
            // Resets per-run state and units, derives the depth conversion factor from the collar
            // and depth units, and creates the output directory. The base filename needs a
            // directory part: otherwise Path.GetDirectoryName returns an empty string, which
            // Directory.CreateDirectory rejects.
            _outputFiles.Clear();
            _outputFileTypes.Clear();
            _enterSectionCoords.Clear();
            _exitSectionCoords.Clear();

            SetupUnits();

            _falseOriginX = 0;

            depthConversion = Utilities.DepthConversionFactor(_collarUnits, _depthUnits);

            string outputDirectory = Path.GetDirectoryName(_outputBaseFilename);
            if (!Directory.Exists(outputDirectory))
            {
                Directory.CreateDirectory(outputDirectory);
            }
        }

        public static GetSurveyCoordDelegate ChooseDesurveyMethod(SurveyModes surveyMode, DownholeDesurveyMethods downholeDesurveyMethod, IDrillholeProject project,
                                                                  DbCommand command)
        {
            // Picks the routine that turns a hole into survey points, and stored database results
            // take priority over computing. VertialOnly maps to the same point-to-point routine as
            // PointToPoint, and an unlisted downhole method leaves the result null.
            GetSurveyCoordDelegate desurveyMethod = null;
            switch (surveyMode)
            {
                case SurveyModes.Downhole:
                    // if desurvey have been save in db, read back from db 
                    if (DbUtilities.GetDrillholeDesurveySavedInDB(command))
                    {
                        desurveyMethod = DeSurveyMethods.GetDrillholeSurveyCoords_DB;
                    }
                    else
                    {
                        switch (downholeDesurveyMethod)
                        {
                            case DownholeDesurveyMethods.PointToPoint:
                                desurveyMethod = DeSurveyMethods.GetSurveyCoords_PointToPoint;
                                break;
                            case DownholeDesurveyMethods.MidPoint:
                                desurveyMethod = DeSurveyMethods.GetSurveyCoords_MidPoints;
                                break;
                            case DownholeDesurveyMethods.VertialOnly:
                                desurveyMethod = DeSurveyMethods.GetSurveyCoords_PointToPoint;
                                break;
                        }
                    }
                    break;
                case SurveyModes.Costean:
                    // if desurvey have been save in db, read back from db 
                    if (DbUtilities.GetCosteanDesurveySavedInDB(command))
                    {
                        desurveyMethod = DeSurveyMethods.GetCosteanSurveyCoords_DB;
                    }
                    else
                    { 
                        // Costean choice: DistanceBearing surveys use the segment routine or the
                        // cumulative-length routine, depending on CosteanSegmentLengthType; any
                        // other survey type uses the XYZ routine.
                        if (project.CosteanSurveyType == CosteanSurveyType.DistanceBearing)
                        {
                            if (project.CosteanSegmentLengthType == CosteanSegmentLengthType.Segments)
                            {
                                desurveyMethod = DeSurveyMethods.GetSurveyCoords_TrenchSegments;
                            }
                            else
                            {
                                desurveyMethod = DeSurveyMethods.GetSurveyCoords_TrenchSegmentsCumalative;
                            }
                        }
                        else
                        {
                            desurveyMethod = DeSurveyMethods.GetSurveyCoords_TrenchXYZ;
                        }
                    }
                    break;

                case SurveyModes.Both:
                    // Both mode builds a collection delegate holding one routine per collar table
                    // that exists, each chosen by calling this method again for that mode.
                    DeSurveyMethodCollection dm = new DeSurveyMethodCollection(new GetSurveyCoordDelegate[] { });
                    if (DbUtilities.DoesTableExist(command.Connection, "Collar"))
                    {
                        dm.Add(ChooseDesurveyMethod(SurveyModes.Downhole, downholeDesurveyMethod, project, command));
                    }
                    if (DbUtilities.DoesTableExist(command.Connection, "CosteanCollar"))
                    {
                        dm.Add(ChooseDesurveyMethod(SurveyModes.Costean, downholeDesurveyMethod, project, command));
                    }
                    desurveyMethod = dm.GetSurveyCoords;
                    break;

                default:
                    throw new Exception("Could not choose desurvey method");
            }
            return desurveyMethod;
        }

        public static string GetBaseCollarTable(DrillholeProject project)
        {
            // The drillhole collar table wins when both exist; the result is an empty string when
            // the project has neither.
            if (project.DrillholeCollarTable != null)
            {
                return project.DrillholeCollarTable.Name;
            }
            else if (project.CosteanCollarTable != null)
            {
                return project.CosteanCollarTable.Name;
            }
            else
            {
                return string.Empty;
            }
        }

        private void SetupUnits()
        {
            // The Z offset is the costean offset only when the drillhole pass is not in effect;
            // units are copied from the project on every call.
            if ((SurveyMode & SurveyModes.Downhole) == SurveyModes.Downhole && _drillholeProject.DrillholeCollarTable != null)
            {
                _zOffset = 0;
            }
            else if ((SurveyMode & SurveyModes.Costean) == SurveyModes.Costean && _drillholeProject.CosteanCollarTable != null)
            {
                _zOffset = _drillholeProject.CosteanZOffset;
            }
            else
            {
                _zOffset = 0;
            }

            _collarUnits = _drillholeProject.MapUnits;
            _depthUnits = _drillholeProject.DepthUnits;
        }
        #endregion

        #region Export
        /// <summary>
        /// Export a 3D survey to the graphics stream
        /// </summary>
        private static bool ExportSurvey(MapInfoDrillholeProject project, DbConnection connection, IGraphicsStream gs, ArrayList gsMetadata, Dictionary<string, int> fieldMapping, Survey3D[] surveyCoords, SurveyModes surveyMode, double depthConversion)
        {
            // track if actually write any to gs
            bool wroteToGs = false;

            DbCommand command = null;

            // An empty trace writes nothing and returns false, which also stops assay export for
            // that piece.
            if (surveyCoords.Length == 0)
            {
                return false;
            }

            try
            {
                using (command = connection.CreateCommand())
                {
                    // never clip surveys to section plane - this prevents assays from being clipped also, instead of just at section plane envelope
                    GSUtilities.SetPlaneClipping(gs, false);

                    // Each consecutive pair of points becomes one Line3D, so n points give n - 1
                    // lines. Attributes come from the pair's start point (i - 1), except for XYZ
                    // costean surveys, which take them from the end point (i).
                    for (int i = 1; i < surveyCoords.Length; i++)
                    {
                        if (surveyMode == SurveyModes.Costean && project.CosteanSurveyType == CosteanSurveyType.XYZ)
                        {
                            gsMetadata[fieldMapping["__Key_DB"]] = surveyCoords[i].Key;
                            gsMetadata[fieldMapping["MidX_DB"]] = surveyCoords[i].X;
                            gsMetadata[fieldMapping["MidY_DB"]] = surveyCoords[i].Y;
                            // MidZ is divided by the conversion factor, while X, Y and segment
                            // length are written unchanged.
                            gsMetadata[fieldMapping["MidZ_DB"]] = surveyCoords[i].Z / depthConversion;
                            gsMetadata[fieldMapping["SegmentLength_DB"]] = surveyCoords[i].Length;
                            double depth, azimuth, dip;
                            // Depth, azimuth and dip are read back from the database by the
                            // point's key, which costs one query per line.
                            DbUtilities.GetDrillholeDesurvey(command, surveyCoords[i].Key, surveyMode, out depth, out azimuth, out dip);
                            gsMetadata[fieldMapping["Depth_DB"]] = depth;
                            gsMetadata[fieldMapping["Azimuth_DB"]] = azimuth;
                            gsMetadata[fieldMapping["Dip_DB"]] = dip;
                        }
                        else
                        {
                            gsMetadata[fieldMapping["__Key_DB"]] = surveyCoords[i - 1].Key;
                            gsMetadata[fieldMapping["MidX_DB"]] = surveyCoords[i - 1].X;
                            gsMetadata[fieldMapping["MidY_DB"]] = surveyCoords[i - 1].Y;
                            gsMetadata[fieldMapping["MidZ_DB"]] = surveyCoords[i - 1].Z / depthConversion;
                            gsMetadata[fieldMapping["SegmentLength_DB"]] = surveyCoords[i - 1].Length;
                            double depth, azimuth, dip;
                            DbUtilities.GetDrillholeDesurvey(command, surveyCoords[i - 1].Key, surveyMode, out depth, out azimuth, out dip);
                            gsMetadata[fieldMapping["Depth_DB"]] = depth;
                            gsMetadata[fieldMapping["Azimuth_DB"]] = azimuth;
                            gsMetadata[fieldMapping["Dip_DB"]] = dip;
                        }

                        // wroteToGs turns true once any Line3D reports success, so a piece that
                        // the stream rejects entirely returns false.
                        if (gs.Line3D(surveyCoords[i - 1].Copy(), surveyCoords[i].Copy(), gsMetadata))
                        {
                            wroteToGs = true;
                        }
                    }
                }
            }
            catch
            {
                // On any error, plane clipping is switched back on and the piece counts as not
                // written.
                GSUtilities.SetPlaneClipping(gs, true);
                wroteToGs = false;
            }

            return wroteToGs;
        }

        private static Dictionary<string, int> GetSurveyFieldMappingFromDBNameToOutputIndex(DbConnection connection, IGraphicsStream gs, SurveyModes surveyMode)
        {
            // Finds the metadata-row position of each fixed survey attribute: first by exact
            // output field name, then by the original field name stored in database metadata for
            // Survey or CosteanSurvey. Names found neither way are left out, so a later lookup by
            // that name raises KeyNotFoundException. A stream with no MapInfo output stage gives
            // null.
            var gsOutput = GSUtilities.GetMapInfoOutput(gs);
            if (gsOutput == null) return null;
            
            var fieldMapping = new Dictionary<string, int>();
            var outNames = gsOutput.FieldNames;

            var checkableNames = new string[] { "__Key_DB", "CollarID_DB", "Depth_DB", "Azimuth_DB", "Dip_DB", "MidX_DB", "MidY_DB", "MidZ_DB", "SegmentLength_DB", "Ordering_DB" };
            foreach (string checkableName in checkableNames)
            {
                int idx = Array.IndexOf(outNames, checkableName);
                if (idx >= 0)
                    fieldMapping.Add(checkableName, idx);
                else
                {
                    string origFieldName;
                    if (surveyMode == SurveyModes.Downhole)
                    {
                        origFieldName = (string)DbMetadata.GetMetadata(connection, "Survey", checkableName, DbMetadata.METADATA_ORIG_FIELD, checkableName);
                    }
                    else
                    {
                        origFieldName = (string)DbMetadata.GetMetadata(connection, "CosteanSurvey", checkableName, DbMetadata.METADATA_ORIG_FIELD, checkableName);
                    }
                    idx = Array.IndexOf(outNames, origFieldName);
                    if (idx >= 0)
                        fieldMapping.Add(checkableName, idx);
                }
            }
            return fieldMapping;
        }

        private bool ExportAssay(IGraphicsStream gs, ArrayList gsMetadata, SegmentReading[] assaySegments)
        {
            // Writes each interval reading as one 3D polyline. Only the first N metadata slots are
            // overwritten, where N is the smaller of the row length and the first reading's value
            // count, so every reading must carry values in output-field order. Clipping is off
            // while writing and on afterwards; an empty array returns false without touching
            // clipping.
            if (assaySegments.Length == 0)
            {
                return false;
            }

            int fieldValuesCount = 0;

            if (assaySegments[0].FieldValues != null)
            {
                fieldValuesCount = Math.Min(gsMetadata.Count, assaySegments[0].FieldValues.Length);
            }

            GSUtilities.SetPlaneClipping(gs, false);

            foreach (SegmentReading segmentReading in assaySegments)
            {
                for (int i = 0; i < fieldValuesCount; i++)
                {
                    gsMetadata[i] = segmentReading.FieldValues[i];
                }

                IGSPoint3D[] points = new IGSPoint3D[segmentReading.Points.Length];
                for (int i = 0; i < points.Length; i++ )
                {
                    points[i] = segmentReading.Points[i].Copy();
                }

                gs.Polyline3D(points, gsMetadata);
            }
            GSUtilities.SetPlaneClipping(gs, true);
            return true;
        }

        private void ExportSurfaces(GraphicsStream.GraphicsStream gs, ArrayList metadata, bool surfaceLine, Intersection[] intersections, List<Survey3D> topLevelCollars, double depthConversion, IntPtr hTopoGrid, double topoCellSizeX, string contourTable, string contourZField)
        {
            // Chooses how the main surface line is drawn: from drape intersections when there are
            // at least two and tie points exist; otherwise from a grid or contour profile along
            // the section corners; otherwise as a line joining collar tops. topLevelCollars is
            // non-null whenever surfaceLine is true here, since CreateDeSurvey allocates it under
            // the same condition.
            if (surfaceLine)
            {
                if (intersections != null && intersections.Length > 1 && topLevelCollars != null)
                {
                    SaveSurfaceLine(gs, metadata, _surfaceLineStyle, intersections, hTopoGrid, topoCellSizeX, contourTable, contourZField, topLevelCollars.ToArray(), depthConversion, 1.0, 0.0);
                }
                else if (hTopoGrid != IntPtr.Zero || !string.IsNullOrEmpty(contourTable))
                {
                    SaveTopoLine(gs, metadata, topLevelCollars.ToArray(), hTopoGrid, topoCellSizeX, contourTable, contourZField, _surfaceLineStyle.Foreground, depthConversion);
                }
                else
                {
                    SaveRLJoinLine(gs, metadata, topLevelCollars.ToArray(), _surfaceLineStyle.Foreground, depthConversion);
                }
            }

            // Do additional surfaces
            foreach (SurfaceOptions so in _additionalSurfaces)
            {
                if (so.Active)
                {
                    SaveAdditionalSurface(gs, metadata, depthConversion, so);
                }
            }
        }

        private void ExportSectionPlaneBreaks(GraphicsStream.GraphicsStream gs, ArrayList metadata, MIPen style, double minZ, double maxZ)
        {
            // Draws one vertical line per joint between consecutive planes, at section-line vertex
            // i + 1, from minZ to maxZ, through plane i. For example, a three-vertex line has two
            // planes and gets one break at its middle vertex. Nothing is drawn when no multi-plane
            // projection is found.
            GSProjectPlanes projectPlanes = GSUtilities.GetProjectPlanes(gs);

            if (projectPlanes != null)
            {
                gs.PenColor = style.Foreground;
                gs.PenPattern = style.Pattern;
                gs.PenWidth = (float)style.Width;

                for (int i = 0; i < projectPlanes.Planes.Length - 1; i++)
                {
                    double x = _sectionLine[i + 1].X;
                    double y = _sectionLine[i + 1].Y;
                    projectPlanes.Planes[i].Line3D(x, y, minZ, x, y, maxZ, metadata);
                }
            }
        }

        private void ExportSectionPlaneOverlaps(IGraphicsStream gs, ArrayList metadata, MIBrush style, double minZ, double maxZ)
        {
            // Fills one rectangle per plane joint: a segment starting at vertex i + 1 and running
            // along plane i's orientation for plane i's envelope length, extruded from minZ to
            // maxZ. The projection planes are found by walking the Next chain from the given
            // stream.
            GSProjectPlanes projectPlanes = null;

            IGraphicsStream scanGGraphicsStream = gs;
            while (scanGGraphicsStream != null)
            {
                if (scanGGraphicsStream is GSProjectPlanes)
                {
                    projectPlanes = scanGGraphicsStream as GSProjectPlanes;
                    break;
                }
                scanGGraphicsStream = scanGGraphicsStream.Next;
            }

            if (projectPlanes != null)
            {
                // One five-point buffer is reused for every plane; the fifth point repeats the
                // first to close the ring.
                GSPoint3D[] points = new GSPoint3D[5];

                // The pen pattern is set to empty so only the fill shows, and it is restored to
                // solid after the loop.
                gs.PenPattern = (int)MIPen.KnownPatterns.Empty;
                gs.FillPattern = style.Pattern;
                gs.FillForegroundColor = style.Foreground;
                gs.FillBackgroundColor = style.Background;

                for (int i = 0; i < projectPlanes.Planes.Length - 1; i++)
                {
                    LineSegment2D sectionLine = new LineSegment2D(new Point2D(_sectionLine[i + 1].X, _sectionLine[i + 1].Y), (projectPlanes.Planes[i].OrientationFromNorthDeg * 0.01745329238474369), projectPlanes.Planes[i].EnvelopeLength);
                    points[0] = new GSPoint3D(sectionLine.StartPoint.X, sectionLine.StartPoint.Y, minZ);
                    points[1] = new GSPoint3D(sectionLine.StartPoint.X, sectionLine.StartPoint.Y, maxZ);
                    points[2] = new GSPoint3D(sectionLine.EndPoint.X, sectionLine.EndPoint.Y, maxZ);
                    points[3] = new GSPoint3D(sectionLine.EndPoint.X, sectionLine.EndPoint.Y, minZ);
                    points[4] = new GSPoint3D(sectionLine.StartPoint.X, sectionLine.StartPoint.Y, minZ);

                    projectPlanes.Planes[i].Polygon3D(points, metadata);
                }

                gs.PenPattern = (int)MIPen.KnownPatterns.Solid;
            }
        }

        #endregion

        #region Section metdata
        private static bool SetSectionMetaData(MIConnection mapInfo,
                                               SurveyModes surveyMode,
                                               string tablePath,
                                               string baseTable,
                                               string outputBaseFilename,
                                               TableTypes tableType,
                                               MapInfoDrillholeProject drillholeProject,
                                               IPoint2D[] sectionLine,
                                               string depthUnits,
                                               PlotTypes plotType,
                                               double envelopeWidth,
                                               double sectOriginX,
                                               double sectOriginY,
                                               double sectOriginZ,
                                               double sectOrientationDeg,
                                               double sectLength,
                                               double verticalExaggeration,
                                               double verticalExaggerationBaseZ,
                                               double falseOriginX,
                                               bool useSectionEnvelope,
                                               bool usePlanElevationRange,
                                               double planCentralElevation,
                                               double planElevationWidth
            )
        {
            // return true/false depending if all table metadata is successfully written
            bool metadataSuccess = false;

            string collarTable = mapInfo.GetDrillholeCollarTable();

            Hashtable mapInfoCommandMetaData = mapInfo.GetTableFileMetadata(tablePath);

            mapInfoCommandMetaData.Add("\\Discover\\Version", mapInfo.GetVersion());
            mapInfoCommandMetaData.Add("\\Discover\\Date", DateTime.Now.ToShortDateString());
            mapInfoCommandMetaData.Add("\\Discover\\Module", "xsects");
            mapInfoCommandMetaData.Add("\\Discover\\xsects\\project", drillholeProject.Name);

            mapInfoCommandMetaData.Add("\\Discover\\xsects\\name", Path.GetFileNameWithoutExtension(outputBaseFilename));
            mapInfoCommandMetaData.Add("\\Discover\\xsects\\collar", collarTable);
            mapInfoCommandMetaData.Add("\\Discover\\xsects\\depth_units", depthUnits);

            // The costean marker is written on every output when the mode includes costeans and a
            // costean collar table exists.
            if ((surveyMode & SurveyModes.Costean) == SurveyModes.Costean && drillholeProject.CosteanCollarTable != null)
            {
                // this tell xsections to show trench offset slider
                mapInfoCommandMetaData.Add("\\Discover\\xsects\\IsTrench", "1");
            }

            switch (tableType)
            {
                // Survey-type outputs record hole ID, depth, azimuth and dip as the fixed field
                // numbers 2 to 5. Collar types look up each field number in the collar table, add
                // 1 to GetTableFieldNumber, and leave dip empty.
                case TableTypes.Survey:
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\source", baseTable);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\holeid", 2);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\depth", 3);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\azimuth", 4);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\dip", 5);
                    break;
                case TableTypes.Collar:
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\source", baseTable);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\holeid", mapInfo.GetTableFieldNumber(collarTable, 
                        drillholeProject[DrillholeCollarFields.HoleID]) + 1);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\depth", mapInfo.GetTableFieldNumber(collarTable,
                        drillholeProject[DrillholeCollarFields.Length]) + 1);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\azimuth", mapInfo.GetTableFieldNumber(collarTable, 
                        drillholeProject[DrillholeCollarFields.Azimuth]) + 1);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\dip", "");
                    break;
                case TableTypes.Downhole:
                    // Downhole outputs reuse the hole, from and to entries already in the source
                    // table's metadata. If any of the three is missing, all three are rebuilt from
                    // the project's field assignments as field number plus 1, written as strings.
                    string holeID = mapInfo.GetTableMetadata(baseTable, @"\Discover\xsects\dhdata\DH", "");
                    string fromField = mapInfo.GetTableMetadata(baseTable, @"\Discover\xsects\dhdata\DFrom", "");
                    string toField = mapInfo.GetTableMetadata(baseTable, @"\Discover\xsects\dhdata\DTo", "");

                    if (string.IsNullOrEmpty(holeID) || string.IsNullOrEmpty(fromField) || string.IsNullOrEmpty(toField))
                    {
                        drillholeProject.GetAssayFieldAssignments(baseTable, out holeID, out fromField, out toField);
                        holeID = ( mapInfo.GetTableFieldNumber(baseTable, holeID) + 1 ).ToString();
                        fromField = ( mapInfo.GetTableFieldNumber(baseTable, fromField) + 1 ).ToString();
                        toField = ( mapInfo.GetTableFieldNumber(baseTable, toField) + 1 ).ToString();
                    }

                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\source", baseTable);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\holeid", holeID);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\from", fromField);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\to", toField);
                    break;
                case TableTypes.CosteanSurvey:
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\source", baseTable);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\holeid", 2);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\depth", 3);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\azimuth", 4);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\dip", 5);
                    break;
                case TableTypes.CosteanCollar:
                    string trenchCollarTable = mapInfo.GetDrillholeTrenchCollarTable();
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\source", baseTable);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\holeid", mapInfo.GetTableFieldNumber(trenchCollarTable, drillholeProject[CosteanCollarFields.HoleID]) + 1);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\depth", mapInfo.GetTableFieldNumber(trenchCollarTable, drillholeProject[CosteanCollarFields.Length]) + 1);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\azimuth", mapInfo.GetTableFieldNumber(trenchCollarTable, drillholeProject[CosteanCollarFields.Bearing]) + 1);
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\survey\\dip", "");
                    break;
            }

            switch (plotType)
            {
                case PlotTypes.Section:
                    if (tableType == TableTypes.Anotation)
                    {
                        mapInfoCommandMetaData.Add("\\Discover\\xsects\\type", "Annot");
                    }
                    else
                    {
                        mapInfoCommandMetaData.Add("\\Discover\\xsects\\type", "Section");
                    }

                    // Numbers are written as strings formatted with MIConnection.US_CULTURE rather
                    // than the current culture. xs_o stores the orientation multiplied by a
                    // constant, and xs_sc is fixed at 500 for non-annotation tables.
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_n", sectOriginY.ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_e", sectOriginX.ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_r", sectOriginZ.ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_o", (sectOrientationDeg * 0.01745329238474369).ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_w", envelopeWidth.ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_xs", falseOriginX.ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_v", verticalExaggeration.ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_vr", verticalExaggerationBaseZ.ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_l", sectLength.ToString(MIConnection.US_CULTURE));
                    if (tableType != TableTypes.Anotation)
                    {
                        mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_sc", 500);
                    }

                    // IgnoreEnvelope is the inverse of ClipToSectionEnvelope: it is 0 when
                    // clipping is on and 1 when it is off.
                    mapInfoCommandMetaData.Add("\\Discover\\xsects\\IgnoreEnvelope", useSectionEnvelope ? 0 : 1);

                    // Multi-vertex sections list every vertex under 1-based keys; for example, a
                    // three-vertex line gives PointCount 3 and keys Point1_X through Point3_Y.
                    // This block requires the Downhole flag, so costean-only runs do not write it.
                    if ((surveyMode & SurveyModes.Downhole) == SurveyModes.Downhole && sectionLine != null && sectionLine.Length > 2)
                    {
                        mapInfoCommandMetaData.Add("\\Discover\\xsects\\IsPolyline", "1");
                        mapInfoCommandMetaData.Add("\\Discover\\xsects\\sectionline\\PointCount", sectionLine.Length);
                        for (int i = 0; i < sectionLine.Length; i++)
                        {
                            mapInfoCommandMetaData.Add(string.Format("\\Discover\\xsects\\sectionline\\Point{0}_X", (i + 1)), sectionLine[i].X.ToString(MIConnection.US_CULTURE));
                            mapInfoCommandMetaData.Add(string.Format("\\Discover\\xsects\\sectionline\\Point{0}_Y", (i + 1)), sectionLine[i].Y.ToString(MIConnection.US_CULTURE));
                        }
                    }
                    break;

                case PlotTypes.Plan:
                    if (tableType == TableTypes.Anotation)
                    {
                        mapInfoCommandMetaData.Add("\\Discover\\xsects\\type", "Annot");
                    }
                    else
                    {
                        mapInfoCommandMetaData.Add("\\Discover\\xsects\\type", "Plan");
                    }

                    // Plan outputs store the central elevation and width as raw doubles, unlike
                    // the formatted strings in the section block.
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_r", planCentralElevation);
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_w", planElevationWidth);
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_no_rl_limit", usePlanElevationRange ? 0 : 1);
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_v", verticalExaggeration.ToString(MIConnection.US_CULTURE));
                    mapInfoCommandMetaData.Add(@"\Discover\xsects\xs_vr", verticalExaggerationBaseZ.ToString(MIConnection.US_CULTURE));
                    break;
            }

            metadataSuccess = mapInfo.SetTableFileMetadata(tablePath, mapInfoCommandMetaData, false);
            return metadataSuccess;
        }

        private void SaveOutputTableMetadata(DrillholeTable[] assayTables, List<string> outputFiles, List<TableTypes> outputFileTypes)
        {
            // Pairs each output path with its source table by type. Downhole entries take assay
            // tables in turn through desurveyTableIndex, so assay streams must have been created
            // in assayTables order. The boolean result of each metadata write is not checked.
            int desurveyTableIndex = 0;
            string baseTable;
            for (int i = 0; i < outputFiles.Count; i++)
            {
                switch (outputFileTypes[i])
                {
                    case TableTypes.Anotation:
                        baseTable = string.Empty;
                        break;
                    case TableTypes.Collar:
                        baseTable = _mapInfo.GetDrillholeCollarTable();
                        break;
                    case TableTypes.Downhole:
                        baseTable = assayTables[desurveyTableIndex++].Name;
                        break;
                    case TableTypes.Survey:
                        baseTable = _mapInfo.GetDrillholeSurveyTable();
                        break;
                    case TableTypes.CosteanSurvey:
                        baseTable = _mapInfo.GetDrillholeTrenchSurveyTable();
                        break;
                    case TableTypes.CosteanCollar:
                        baseTable = _mapInfo.GetDrillholeTrenchCollarTable();
                        break;
                    default:
                        baseTable = string.Empty;
                        break;
                }

                SetSectionMetaData(_mapInfo, _surveyMode, outputFiles[i], baseTable, _outputBaseFilename, _outputFileTypes[i],
                                    (MapInfoDrillholeProject)_drillholeProject, _sectionLine, 
                                    _depthUnits, _plotType, _envelopeWidth, _sectOriginX, _sectOriginY, _sectOriginZ,
                                    _sectOrientationDeg, _sectLength, _verticalExaggeration, _verticalExaggerationBaseZ, _falseOriginX,
                                    _clipToSectionEnvelope, _usePlanElevationRange, _planCentralElevation, _planElevationWidth);
            }
        }

        public static bool OpenOutputTablesInMapInfo(MIConnection mapInfo, List<string> outputFiles)
        {
            // Tries to open every path, even after a failure, and returns false if any open
            // returned an empty handle.
            bool success = true;
            for (int i = 0; i < outputFiles.Count; i++)
            {
                string handle = mapInfo.OpenTable(outputFiles[i]);
                if (string.IsNullOrEmpty(handle))
                {
                    success = false;
                }
            }
            return success;
        }
        #endregion

        #region Graphics stream setup
        private GraphicsStream.GraphicsStream CreateGraphicsStream(string tableSuffix, string baseTable, TableTypes tableType, GSProjectPlane.LineClipEventHandler lineClippedHandler, GSProjectPlane.LineOutputEventHandler lineOutputHandler, out ArrayList gsMetaData, out string[] fieldNames)
        {
            // base gs
            GraphicsStream.GraphicsStream gs;

            // not trying to add depth as a Z value anywhere in output table
            GraphicsStream.GraphicsStream gsOutput;
            // Builds one output pipeline: the head stream, then a plan or section projection when
            // one applies, then a MapInfo output stage writing tableName. On failure the stream
            // and metadata come back null; fieldNames is null only when an exception was caught.
            double outputMinX, outputMinY, outputMaxX, outputMaxY;
            string coordSys;

            string tableName;
            bool success = false;

            // Contstruct it
            gs = new GraphicsStream.GraphicsStream(null);
            gsMetaData = new ArrayList();
            // Example: base out\sec.tab with suffix 2 gives out\sec2.tab.
            tableName = Path.Combine(Path.GetDirectoryName(_outputBaseFilename), Path.GetFileNameWithoutExtension(_outputBaseFilename) + tableSuffix + @".tab");

            // The path and type are registered before construction, so they stay in the output
            // lists even when setup fails.
            _outputFiles.Add(tableName);
            _outputFileTypes.Add(tableType);

            // Any open table with this path is closed first, so the file can be rewritten.
            _mapInfo.CloseTabFile(tableName);

            try
            {
                // Straight or missing section lines get a false origin before
                // GetOutputTableProjection, because section output bounds are centred on it.
                if (_sectionLine == null || _sectionLine.Length <= 2)
                {
                    _falseOriginX = Utilities.ComputeSectionFalseOrigin(_sectOrientationDeg, _sectionLine);
                }

                coordSys = GetOutputTableProjection(_mapInfo, _drillholeProject, _plotType, out outputMinX, out outputMinY, out outputMaxX, out outputMaxY, _collarUnits, _falseOriginX, _sectLength);

                // the very last element in gs stream is output
                gsOutput = new GSMapInfoOutput(null, tableName, coordSys, outputMinX, outputMinY, outputMaxX, outputMaxY);

                // Plan with an elevation range: the output sits behind a plan projection plane.
                // Plan without a range: the head stream feeds the output directly.
                if (_plotType == PlotTypes.Plan)
                {
                    if (_usePlanElevationRange)
                    {
                        GSProjectPlane planProject = GSUtilities.ConstuctPlanProjectionStream(gsOutput, _planCentralElevation, _planElevationWidth, lineClippedHandler, lineOutputHandler);
                        GraphicsStream.GraphicsStream.SetNext(gs, planProject);
                    }
                    else
                    {
                        GraphicsStream.GraphicsStream.ConstructStream(new IGraphicsStream[] { gs, gsOutput });
                    }
                }
                else // (_plotType == PlotTypes.Section)
                {
                    // Section lines of two vertices or fewer use one projection plane; longer
                    // lines get one plane per segment, with ProcessLineCorners passed through.
                    if (_sectionLine == null || _sectionLine.Length <= 2)
                    {
                        _falseOriginX = Utilities.ComputeSectionFalseOrigin(_sectOrientationDeg, _sectionLine);

                        GSProjectPlane projectPlane = GSUtilities.ConstuctSectionProjectionStream(gsOutput, _falseOriginX, _verticalExaggeration, _verticalExaggerationBaseZ,
                            _sectOriginX, _sectOriginY, _sectOriginZ, _envelopeWidth, _sectLength, _sectOrientationDeg, lineClippedHandler, lineOutputHandler);

                        GraphicsStream.GraphicsStream.SetNext(gs, projectPlane);

                        if (!_clipToSectionEnvelope)
                        {
                            // must call set after computing envelope plane!
                            GSUtilities.SetPlaneClipping(gs, false, false, false, false);
                        }
                    }
                    else
                    {
                        GSProjectPlanes projectPlanes = GSUtilities.ConstructPolySectionProjectionStream(gsOutput, _sectionLine, _envelopeWidth, _verticalExaggeration, _verticalExaggerationBaseZ, _processLineCorners, lineClippedHandler, lineOutputHandler);
                        GraphicsStream.GraphicsStream.SetNext(gs, projectPlanes);

                        if (!_clipToSectionEnvelope)
                        {
                            // must call set after computing envelope plane!
                            GSUtilities.SetPlaneClipping(gs, false, false, false, false);
                        }
                    }
                }
                
                //Set up attributes and metadata.
                if (tableType == TableTypes.Anotation)
                {
                    // Field setup also fills gsMetaData with one default value per accepted field,
                    // building the row that later code indexes by position.
                    fieldNames = SetupGSFieldsForAnnotation(gs, gsMetaData);
                }
                else if (tableType == TableTypes.Survey || tableType == TableTypes.CosteanSurvey)
                {
                    fieldNames = SetupGSFieldsFromTableForSurvey(gs, gsMetaData, _connection, _mapInfo, baseTable);
                }
                else
                {
                    fieldNames = SetupGSFieldsFromTable(gs, gsMetaData, _connection, _mapInfo, baseTable);
                }

                //Finally Start up the GS
                success = gs.Start();
            }
            catch
            {
                fieldNames = null;
                success = false;
            }

            if (!success)
            {
               gs = null;
               gsMetaData = null;
            }

            return gs;
        }

        public static string[] SetupGSFieldsForAnnotation(GraphicsStream.GraphicsStream gs, ArrayList gsMetaData)
        {
            // Declares the three annotation fields and adds a default value for each one NewField
            // accepts. The returned names are always the same three, whatever NewField returned.
            gsMetaData.Clear();

            if (gs.NewField("ID", typeof(int), 0))
            {
                gsMetaData.Add(0);
            }
            if (gs.NewField("NumVal", typeof(double), 0))
            {
                gsMetaData.Add(0.0);
            }
            if (gs.NewField("StrVal", typeof(string), 50))
            {
                gsMetaData.Add(string.Empty);
            }
            return new string[] { "ID", "NumVal", "StrVal" };
        }

        /// <summary>
        /// Set up fields for desurvey table(s)
        /// Can set the use of field ordinals to prevent get field names call per write!
        /// </summary>
        /// <param name="connection">Details of the connection to the drillhole project</param>
        /// <param name="baseTable">typically "COLLAR" or "ASSAY"</param>
        /// <returns>Names of fields that appear in output tables</returns>
        public static string[] SetupGSFieldsFromTable(GraphicsStream.GraphicsStream gs, ArrayList gsMetaData, DbConnection connection, MIConnection mapInfo, string baseTable)
        {
            string[] fieldNames;
            FillFromReaderDataAdapter reader = new FillFromReaderDataAdapter();
            DataTable dataTable = new DataTable(baseTable);

            using (DbCommand command = connection.CreateCommand())
            {
                // make schema table
                command.CommandType = CommandType.TableDirect;
                command.CommandText = baseTable;
                // A TableDirect reader over the whole table supplies the column schema.
                using (DbDataReader dr = command.ExecuteReader())
                {
                    dataTable = reader.FillSchemaFromReader(dataTable, SchemaType.Source, dr);
                }

                // get table fields to project
                fieldNames = new string[dataTable.Columns.Count];
                string[] origFieldNames = new string[dataTable.Columns.Count];
                Type[] fieldTypes = new Type[dataTable.Columns.Count];
                int[] fieldSize = new int[dataTable.Columns.Count];
                ColumnType[] fieldColumnType = new ColumnType[dataTable.Columns.Count];

                // Check metadata for autogenerated fields
                var ptable = new PropertyCollection();
                // When GetTableMetadata returns 0, columns keep their database order and names.
                // Otherwise each column goes to the slot given by its stored original index, under
                // its stored original name.
                if (DbMetadata.GetTableMetadata( connection, baseTable, ptable ) == 0 )
                {
                    for ( int i = 0; i < fieldNames.Length; i++ )
                    {
                        var name = dataTable.Columns[i].ColumnName;
                        int pno = i;
                        if (fieldNames[pno] != null)
                        {
                            name = dataTable.Columns[i].ColumnName;
                            pno = fieldNames.Length - 1;
                            while (fieldNames[pno] != null)
                                pno--;
                        }

                        fieldNames[pno] = dataTable.Columns[i].ColumnName;
                        origFieldNames[pno] = name;
                        fieldTypes[pno] = dataTable.Columns[i].DataType;
                        fieldSize[pno] = dataTable.Columns[i].MaxLength;
                        fieldColumnType[pno] = mapInfo.GetColumnType(dataTable.Columns[i]);
                    }
                }
                else
                {
                    // Retrieve metadata into tuples to support sparse field lists .. actually fill the array as above instead on first pass
                    for ( int i = 0; i < fieldNames.Length; i++ )
                    {
                        string colname = dataTable.Columns[i].ColumnName;
                        int pno = (int)DbMetadata.GetMetadata( connection, baseTable, colname, DbMetadata.METADATA_ORIG_FIELD_INDEX, -1 );
                        colname = (string)DbMetadata.GetMetadata( connection, baseTable, colname, DbMetadata.METADATA_ORIG_FIELD, colname );
                        // Slot rule: a column with no stored index, or whose slot is already
                        // taken, goes to the last free slot, and a taken slot also makes it use
                        // its database name. Example with indices 1, none, 1 over three columns:
                        // column 0 goes to slot 1, column 1 to slot 2, and column 2 finds slot 1
                        // taken and ends in slot 0. A free slot always exists, because there are
                        // as many slots as columns.
                        if (pno == -1)
                        {
                            pno = fieldNames.Length - 1;
                            while (fieldNames[pno] != null)
                                pno--;
                        }
                        else if (fieldNames[pno] != null)
                        {
                            colname = dataTable.Columns[i].ColumnName;
                            pno = fieldNames.Length - 1;
                            while (fieldNames[pno] != null)
                                pno--;
                        }

                        fieldNames[pno] = dataTable.Columns[i].ColumnName;
                        origFieldNames[pno] = colname;
                        fieldTypes[pno] = dataTable.Columns[i].DataType;
                        fieldSize[pno] = dataTable.Columns[i].MaxLength;
                        fieldColumnType[pno] = mapInfo.GetColumnType(dataTable.Columns[i]);
                    }
                }

                // Output fields are declared in slot order under their original names, and each
                // accepted field gets its MapInfo column type's null value in the metadata row.
                // The returned array holds database names in slot order, which callers use to read
                // reader columns into those same positions.
                for (int i = 0; i < fieldNames.Length; i++)
                {
                    if (gs.NewField(origFieldNames[i], fieldTypes[i], fieldSize[i]))
                    {
                        gsMetaData.Add(mapInfo.ColumnTypeNullValue(fieldColumnType[i]));
                    }
                }
            }
            return fieldNames;
        }

        /// <summary>
        /// Set up fields for desurveyed survey table(s)
        /// Can set the use of field ordinals to prevent get field names call per write!
        /// </summary>
        /// <param name="connection">Details of the connection to the drillhole project</param>
        /// <param name="baseTable">typically "Survey" or "CosteanSurvey"</param>
        /// <returns>Names of fields that appear in output tables</returns>
        public static string[] SetupGSFieldsFromTableForSurvey(GraphicsStream.GraphicsStream gs, ArrayList gsMetaData, DbConnection connection, MIConnection mapInfo, string baseTable)
        {
            // Reads the schema in the same way as SetupGSFieldsFromTable, but columns always keep
            // their database order; stored metadata only supplies their original names.
            // GetSurveyFieldMappingFromDBNameToOutputIndex later finds attribute positions by
            // these names.
            string[] fieldNames;
            FillFromReaderDataAdapter reader = new FillFromReaderDataAdapter();
            DataTable dataTable = new DataTable(baseTable);

            using (DbCommand command = connection.CreateCommand())
            {
                // make schema table
                command.CommandType = CommandType.TableDirect;
                command.CommandText = baseTable;
                using (DbDataReader dr = command.ExecuteReader())
                {
                    dataTable = reader.FillSchemaFromReader(dataTable, SchemaType.Source, dr);
                }

                // get table fields to project
                fieldNames = new string[dataTable.Columns.Count];
                string[] origFieldNames = new string[dataTable.Columns.Count];
                Type[] fieldTypes = new Type[dataTable.Columns.Count];
                int[] fieldSize = new int[dataTable.Columns.Count];
                ColumnType[] fieldColumnType = new ColumnType[dataTable.Columns.Count];

                // Check metadata for autogenerated fields
                var ptable = new PropertyCollection();
                if (DbMetadata.GetTableMetadata(connection, baseTable, ptable) == 0)
                {
                    for (int i = 0; i < fieldNames.Length; i++)
                    {
                        var name = dataTable.Columns[i].ColumnName;
                        int pno = i;
                        if (fieldNames[pno] != null)
                        {
                            name = dataTable.Columns[i].ColumnName;
                            pno = fieldNames.Length - 1;
                            while (fieldNames[pno] != null)
                                pno--;
                        }

                        fieldNames[pno] = dataTable.Columns[i].ColumnName;
                        origFieldNames[pno] = name;
                        fieldTypes[pno] = dataTable.Columns[i].DataType;
                        fieldSize[pno] = dataTable.Columns[i].MaxLength;
                        fieldColumnType[pno] = mapInfo.GetColumnType(dataTable.Columns[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < fieldNames.Length; i++)
                    {
                        int pno = i;
                        string colname = dataTable.Columns[i].ColumnName;
                        colname = (string)DbMetadata.GetMetadata(connection, baseTable, colname, DbMetadata.METADATA_ORIG_FIELD, colname);
                        fieldNames[pno] = dataTable.Columns[i].ColumnName;
                        origFieldNames[pno] = colname;
                        fieldTypes[pno] = dataTable.Columns[i].DataType;
                        fieldSize[pno] = dataTable.Columns[i].MaxLength;
                        fieldColumnType[pno] = mapInfo.GetColumnType(dataTable.Columns[i]);
                    }
                }

                for (int i = 0; i < fieldNames.Length; i++)
                {
                    if (gs.NewField(origFieldNames[i], fieldTypes[i], fieldSize[i]))
                    {
                        gsMetaData.Add(mapInfo.ColumnTypeNullValue(fieldColumnType[i]));
                    }
                }
            }
            return fieldNames;
        }

        private static void RemoveNullItems(ref string[] fieldNames, ref string[] origFieldNames, 
                ref ColumnType[] fieldColumnType, ref Type[] fieldTypes, ref int[] fieldSize)
        {
            bool containsNull = false;
            List<string> fieldNamesList = new List<string>();
            List<string> origFieldNamesList = new List<string>();
            List<ColumnType> fieldColumnTypeList = new List<ColumnType>();
            List<Type> fieldTypesList = new List<Type>();
            List<int> fieldSizeList = new List<int>();

            for (int i = 0; i < fieldNames.Length; i++)
            {
                if (string.IsNullOrEmpty(fieldNames[i]))
                {
                    containsNull = true;
                    continue;
                }
                fieldNamesList.Add(fieldNames[i]);
                origFieldNamesList.Add(origFieldNames[i]);
                fieldColumnTypeList.Add(fieldColumnType[i]);
                fieldTypesList.Add(fieldTypes[i]);
                fieldSizeList.Add(fieldSize[i]);
            }

            if (containsNull)
            {
                fieldNames = fieldNamesList.ToArray();
                origFieldNames = origFieldNamesList.ToArray();
                fieldColumnType = fieldColumnTypeList.ToArray();
                fieldTypes = fieldTypesList.ToArray();
                fieldSize = fieldSizeList.ToArray();
            }

        }

        private static void CloseGraphicsStreams(List<GraphicsStream.GraphicsStream> gsArray, GraphicsStream.GraphicsStream gsAnnotations)
        {
            // Finishes every stream in the list and then empties the list; the annotation stream
            // is finished separately. Setting the parameter to null changes only the local copy,
            // so the caller's _gsAnnotations field still refers to the finished stream.
            for (int i = 0; i < gsArray.Count; i++)
            {
                gsArray[i].Finish();
            }
            gsArray.Clear();

            // Order with respect to other streams is not important
            if (gsAnnotations != null)
            {
                gsAnnotations.Finish();
                gsAnnotations = null;
            }
        }

        private bool SetupGraphicsStreamsDownhole(out GraphicsStream.GraphicsStream gs, out ArrayList gsMetadata, out string[] surveyFields)
        {
            // The survey stream writes the D table, with fields from the database Survey table and
            // no clip handlers. Returns false when there is no drillhole collar table or the
            // stream could not be built.
            gs = null;
            gsMetadata = null;
            surveyFields = null;

            if (_drillholeProject.DrillholeCollarTable != null)
            {
                gs = CreateGraphicsStream("D", "Survey", TableTypes.Survey, null,
                        null, out gsMetadata, out surveyFields);
            }

            return gs != null;
        }

        private bool SetupGraphicsStreamsAssay(DrillholeTable[] assayTables, List<GraphicsStream.GraphicsStream> gsArray, List<ArrayList> gsMetadataArray, out string[][] assayTableFields)
        {
            // Assay streams get suffixes 1 to n in table order, each with fields from its own
            // database table.
            assayTableFields = null;

            if (_desurveyAssayTables && assayTables.Length > 0)
            {
                assayTableFields = new string[assayTables.Length][];
                for (int i = 0; i < assayTables.Length; i++)
                {
                    ArrayList gsMeta;
                    gsArray.Add(CreateGraphicsStream(string.Format("{0}", i + 1), assayTables[i].Name, TableTypes.Downhole, null, null, out gsMeta, out assayTableFields[i]));
                    gsMetadataArray.Add(gsMeta);
                }
            }
            return true;
        }

        private bool SetupGraphicsStreamsAnnotation(out GraphicsStream.GraphicsStream gsAnnotations, out ArrayList annotationMetadata)
        {
            // The annotation stream writes the S table and wires annotation_OnLineClipped, so
            // surface drawing can detect clipped segments.
            gsAnnotations = null;
            annotationMetadata = null;

            string[] fieldNames;
            gsAnnotations = CreateGraphicsStream("S", string.Empty, TableTypes.Anotation, annotation_OnLineClipped, null,
                                                        out annotationMetadata, out fieldNames);
            return gsAnnotations != null;
        }

        private bool SetupGraphicsStreamsCostean(out GraphicsStream.GraphicsStream gs, out ArrayList gsMetadata, out string[] surveyFields)
        {
            // The costean survey stream writes the T table using the CosteanSurvey schema.
            gs = null;
            gsMetadata = null;
            surveyFields = null;

            if (_drillholeProject.CosteanCollarTable != null)
            {
                gs = CreateGraphicsStream("T", "CosteanSurvey", TableTypes.CosteanSurvey, null,
                        null, out gsMetadata, out surveyFields);
            }

            return gs != null;
        }
        #endregion

        #region Section envelope
        private static string GetOutputTableProjection(MIConnection mapInfo, DrillholeProject project, PlotTypes plotType, out double minX, out double minY,
                                                            out double maxX, out double maxY, string units, double falseOriginX, double sectionLength)
        {
            // Plan output uses the collar table's coordinate system and extent, drillhole table
            // first then costean, and also makes that system current. Section output uses a
            // NonEarth system in collar units, with X from falseOriginX minus five section lengths
            // to plus five, and Y fixed at ±10,000,000. For falseOriginX 1000 and length 200, X
            // spans 0 to 2000.
            string projName;
            string projString;

            if (plotType == PlotTypes.Plan)
            {
                // Extent of data is determined by the collar table
                string collarTable;
                if (project.DrillholeCollarTable != null)
                {
                    collarTable = project.DrillholeCollarTable.Name;
                }
                else if (project.CosteanCollarTable != null)
                {
                    collarTable = project.CosteanCollarTable.Name;
                }
                else
                {
                    throw new Exception("No drillhole or costean defined.");
                }

                projString = mapInfo.GetTableCoordSys(collarTable, out projName);
                mapInfo.SetCoordSysTable(collarTable);
                mapInfo.GetTableBounds(collarTable, out minX, out minY, out maxX, out maxY);
            }
            else
            {
                // FalseOriginX, should have been computed and set before here!
                projString = string.Format("CoordSys NonEarth Units \"{0}\"", units);

                minX = falseOriginX - (5 * sectionLength);
                minY = -10000000;

                maxX = falseOriginX + (5 * sectionLength);
                maxY = 10000000;
            }

            return projString;
        }

        private void SaveTopoLine(GraphicsStream.GraphicsStream gs, ArrayList metadata, Survey3D[] tiePoints, IntPtr hTopoGrid, double topoCellSize, string contourTable, string contourZField, Color lineColor, double depthScale)
        {
            // Surface from a grid or contour table: only the section-line corners serve as
            // intersections, and SaveSurfaceLine samples the profile between them, using collar
            // tops as tie points.
            List<Intersection> dummyIntersectionsSectionLine = new List<Intersection>();
            Utilities.AddLineCornerIntersection(_sectionLine, dummyIntersectionsSectionLine, lineColor, false);

            SaveSurfaceLine(gs, metadata, _surfaceLineStyle, dummyIntersectionsSectionLine.ToArray(), hTopoGrid, topoCellSize, contourTable, contourZField, tiePoints, depthScale, 1.0, 0.0);
        }

        private void SaveRLJoinLine(GraphicsStream.GraphicsStream gs, ArrayList metadata, Survey3D[] tiePoints, Color lineColor, double depthScale)
        {
            // Without a grid or contour, the surface joins collar tops. Each tie point is
            // projected onto its closest plane, and on multi-plane sections the check lengths of
            // earlier planes are added, so x is measured along the whole line. Tie and corner
            // intersections are sorted and then drawn with no grid or contour.
            List<Intersection> dummyIntersectionsSectionLine = new List<Intersection>();

            GSProjectPlane plane;
            GSProjectPlane.XYZ w3d = new GSProjectPlane.XYZ();
            GSProjectPlane.XY s2d;

            double x;
            int pos = 0;

            // This could be multi plane profile
            GSProjectPlanes projectPlanes = GSUtilities.GetProjectPlanes(gs);
            foreach (Survey3D tie in tiePoints)
            {
                plane = GSUtilities.PickClosestPlane(tie, gs, false);
                if (plane != null)
                {
                    w3d.X = tie.X;
                    w3d.Y = tie.Y;
                    w3d.Z = tie.Z;
                    plane.Trans_Point(w3d, out s2d, plane.CurrentScreen, plane.CurrentCamera);

                    x = s2d.X;

                    if (projectPlanes != null && plane.PlaneID > 0)
                    {
                        // Example: a tie at screen x 30 on plane 2, with earlier check lengths 100
                        // and 150, gets x = 280.
                        for (int i = plane.PlaneID - 1; i >= 0; i--)
                        {
                            x += projectPlanes.PlaneCheckLength[i];
                        }
                    }
                }
                else
                {
                    // With no plane found, the tie's index takes the place of its x.
                    x = pos;
                }

                dummyIntersectionsSectionLine.Add(new Intersection(string.Format("Tie{0}", pos), tiePoints[pos].X, tiePoints[pos].Y, ObjectType.Line, lineColor, 
                                                                        x, tie.Z, false));

                pos++;
            }

            Utilities.AddLineCornerIntersection(_sectionLine, dummyIntersectionsSectionLine, lineColor, true);

            Intersection[] tempIntersections = dummyIntersectionsSectionLine.ToArray();
            Array.Sort(tempIntersections, Intersection.IntersectionSorter);

            SaveSurfaceLine(gs, metadata, _surfaceLineStyle, tempIntersections, IntPtr.Zero, 0.0, string.Empty, string.Empty, tiePoints, depthScale, 1.0, 0.0);
        }

        private void SaveAdditionalSurface(GraphicsStream.GraphicsStream gs, ArrayList metadata, double depthConversion, SurfaceOptions surface)
        {
            // Relative surfaces take scale and offset from the options unless their auto flags are
            // set; any other positioning keeps scale 1 and offset 0. A grid surface is opened,
            // drawn and closed in a finally block; otherwise the surface name and Z field are
            // handled as a contour table.
            double cellSize = 0.0;
            double junkOffset = 0.0;
            double scale = 1.0;
            double offset = 0.0;

            if (surface.PositioningBase == SurfaceOptions.Positioning.Relative)
            {
                if (!surface.AutoScale)
                    scale = surface.Scale;

                if (!surface.AutoOffset)
                    offset = surface.Offset;
            }

            List<Intersection> dummyIntersectionsSectionLine = new List<Intersection>();
            Utilities.AddLineCornerIntersection(_sectionLine, dummyIntersectionsSectionLine, surface.Style.Foreground, false);

            if (_mapInfo.IsGridTable(surface.Name))
            {
                // If we have a grid reference, do the thing
                IntPtr hGrid = Utilities.OpenGridTable(_mapInfo, surface.Name, ref cellSize, ref junkOffset);
                if (hGrid != IntPtr.Zero)
                {
                    try
                    {
                        SaveSurfaceLine(gs, metadata, surface.Style, dummyIntersectionsSectionLine.ToArray(), hGrid, cellSize, string.Empty, string.Empty, null, depthConversion, scale, offset);
                    }
                    finally
                    {
                        Grid.CloseAnyGrid(hGrid);
                    }
                }
            }
            else
            {
                // If we're using a table field, do the thing
                SaveSurfaceLine(gs, metadata, surface.Style, dummyIntersectionsSectionLine.ToArray(), IntPtr.Zero, cellSize, surface.Name, surface.ZField, null, depthConversion, scale, offset);
            }
        }

        private void SaveSurfaceLine(GraphicsStream.GraphicsStream gs, ArrayList metadata, MIPen style, Intersection[] intersections, IntPtr hGrid, double cellSize, string contourTable, string contourZField, Survey3D[] tiePoints, double depthScale, double gridScale, double gridOffset)
        {
            // Draws a surface profile through consecutive pairs of intersections, handing the work
            // to SaveContourSurfaceLine when a contour table and Z field are given. Otherwise each
            // pair is drawn from the grid when a handle is given, or as a straight line whose Z
            // comes from the intersections' profile values.
            if (!string.IsNullOrEmpty(contourTable) && !string.IsNullOrEmpty(contourZField))
            {
                SaveContourSurfaceLine(gs, metadata, style, intersections, contourTable, contourZField, depthScale, gridScale, gridOffset);
                return;
            }

            Survey3D fixedPoint;

            int distance = 200;
            GSPoint3D[] polylineVertices = null;

            GSPoint3D start = new GSPoint3D();
            GSPoint3D end = new GSPoint3D();
            GSPoint3D intervalStart = new GSPoint3D();
            GSPoint3D intervalEnd = new GSPoint3D();

            // Quick hack to define pen? Thus does not actually construct pen? leave here until last minute
            gs.PenWidth = 2;
            gs.PenPattern = style.Pattern;
            gs.PenWidth = (float)style.Width;
            gs.PenColor = style.Foreground;
            // The metadata row holds ID, NumVal and StrVal by position, so the stream passed in
            // must use the annotation field layout.
            metadata[1] = 0;

            GSProjectPlanes projectPlanes = GSUtilities.GetProjectPlanes(gs);
            if (projectPlanes != null)
            {
                // Create plane Ids
                int planeId = 0;

                for (int i = 0; i < intersections.Length - 1; i++)
                {
                    if (intersections[i].ID.StartsWith("LANVARIO_SLN"))
                    {
                        planeId = int.Parse(intersections[i].ID.Substring(8));
                    }

                    // Each intersection gets the plane index of the most recent marker
                    // intersection before it, so every piece between two markers is drawn on that
                    // plane. A marker is an ID starting with "LANVARIO_SLN", and the number after
                    // its first 8 characters is the plane index. Intersections before the first
                    // marker stay on plane 0.
                    intersections[i].PlaneId = planeId;
                }
            }

            for (int i = 0; i < intersections.Length - 1; i++)
            {
                // ID starts at 200 and grows by one per pair, including pairs skipped for sharing
                // X and Y, so each ID equals 200 plus the pair's index.
                metadata[0] = distance;
                // A coloured intersection toggles a coloured stretch. The first time its ID is
                // met, the pen takes its colour and StrVal takes its ID; meeting that ID again at
                // a larger distance ends the stretch and restores the style colour. Transparent
                // intersections leave the pen unchanged.
                if (intersections[i].Color != Color.Transparent)
                {
                    if (i > 0 && intersections[i].Distance > intersections[i - 1].Distance && (string)metadata[2] == intersections[i].ID)
                    {
                        gs.PenColor = style.Foreground;
                        metadata[2] = string.Empty;
                    }
                    else
                    {
                        gs.PenColor = intersections[i].Color;
                        metadata[2] = intersections[i].ID;
                    }
                }

                // Pairs with the same X and Y produce no segment.
                if (intersections[i].X != intersections[i + 1].X || intersections[i].Y != intersections[i + 1].Y)
                {
                    // For each intersection pair ..
                    _clippedAnnotation = false;

                    // If we have a grid for z profiling, read
                    if (hGrid != IntPtr.Zero)
                    {
                        // .. then construct the polyline between the points (which may be multi part on clipping)
                        List<List<GSPoint3D>> polylines = Utilities.CreatePolylinesFromGrid(hGrid, intersections[i].X, intersections[i].Y, intersections[i + 1].X, intersections[i + 1].Y, cellSize, tiePoints, gridScale, gridOffset, depthScale);

                        foreach (List<GSPoint3D> line in polylines)
                        {
                            polylineVertices = line.ToArray();

                            // .. send them to the stream
                            if (projectPlanes == null)
                            {
                                gs.Polyline3D(polylineVertices, metadata);
                            }
                            else
                            {
                                projectPlanes.Planes[intersections[i].PlaneId].Polyline3D(polylineVertices, metadata);
                            }
                        }
                    }
                    else
                    {
                        start.X = intersections[i].X;
                        start.Y = intersections[i].Y;

                        // A NaN profile value is replaced by the Z of the closest tie point.
                        if (double.IsNaN(intersections[i].ProfileValue))
                        {
                            Utilities.ClosestFixedPoint(intersections[i].X, intersections[i].Y, tiePoints, out fixedPoint);
                            start.Z = fixedPoint.Z;
                        }
                        else
                        {
                            start.Z = intersections[i].ProfileValue;
                        }

                        end.X = intersections[i + 1].X;
                        end.Y = intersections[i + 1].Y;

                        if (double.IsNaN(intersections[i + 1].ProfileValue))
                        {
                            Utilities.ClosestFixedPoint(intersections[i + 1].X, intersections[i + 1].Y, tiePoints, out fixedPoint);
                            end.Z = fixedPoint.Z;
                        }
                        else
                        {
                            end.Z = intersections[i + 1].ProfileValue;
                        }

                        intervalStart.X = start.X;
                        intervalStart.Y = start.Y;
                        intervalStart.Z = start.Z;

                        intervalEnd.X = end.X;
                        intervalEnd.Y = end.Y;
                        intervalEnd.Z = end.Z;

                        gs.Line3D(start, end, metadata);

                        // When the clip handler fired during that call and this is not the first
                        // pair, the segment is sent again in reverse.
                        if (_clippedAnnotation && i > 0 && i < intersections.Length - 1)
                        {
                            gs.Line3D(intervalEnd, intervalStart, metadata);
                        }
                    }
                }
                distance += 1;
            }
            // StrVal is cleared, so later writers using the same metadata row start untagged.
            metadata[2] = string.Empty;
        }

        private void SaveContourSurfaceLine(GraphicsStream.GraphicsStream gs, ArrayList metadata, MIPen style, Intersection[] intersectionsSectionLineWithDrape, string contourTable, string contourZField, double depthScale, double gridScale, double gridOffset)
        {
            // Contour variant: intersections come from the contour table along the section line,
            // and fewer than two draws nothing. Segments with any NaN coordinate are skipped, and
            // each drawn segment goes to the plane of its starting intersection when planes exist.
            Intersection[] projectedIntersections = Utilities.CreateContourIntersectionsForSectionLine(_mapInfo, _sectionLine, contourTable, contourZField, intersectionsSectionLineWithDrape, depthScale, gridScale, gridOffset);
            if ( projectedIntersections == null || projectedIntersections.Length < 2 )
                return;

            GSProjectPlanes gsProjectPlanes = GSUtilities.GetProjectPlanes(gs);

            int distance = 200;

            GSPoint3D start = new GSPoint3D();
            GSPoint3D end = new GSPoint3D();

            // Quick hack to define pen? Thus does not actually construct pen? leave here until last minute
            gs.PenWidth = 2;
            gs.PenPattern = style.Pattern;
            gs.PenWidth = (float)style.Width;
            gs.PenColor = style.Foreground;
            metadata[1] = 0;

            // lastDist and lastZ track the latest point with a known profile value; rightZ carries
            // an interpolated end Z forward to be the next segment's start.
            double lastDist = projectedIntersections[0].Distance;
            double lastZ = projectedIntersections[0].ProfileValue;
            double rightZ = lastZ;

            for (int i = 0; i < projectedIntersections.Length - 1; i++)
            {
                metadata[0] = distance;
                if (projectedIntersections[i].Color != Color.Transparent)
                {
                    if (i > 0 && projectedIntersections[i].Distance > projectedIntersections[i - 1].Distance && (string)metadata[2] == projectedIntersections[i].ID)
                    {
                        gs.PenColor = style.Foreground;
                        metadata[2] = string.Empty;
                    }
                    else
                    {
                        gs.PenColor = projectedIntersections[i].Color;
                        metadata[2] = projectedIntersections[i].ID;
                    }
                }

                if (projectedIntersections[i].X != projectedIntersections[i + 1].X || projectedIntersections[i].Y != projectedIntersections[i + 1].Y)
                {
                    _clippedAnnotation = false;

                    start.X = projectedIntersections[i].X;
                    start.Y = projectedIntersections[i].Y;

                    if (!double.IsNaN(projectedIntersections[i].ProfileValue))
                    {
                        start.Z = projectedIntersections[i].ProfileValue;
                    }
                    else
                    {
                        start.Z = rightZ;
                    }

                    end.X = projectedIntersections[i + 1].X;
                    end.Y = projectedIntersections[i + 1].Y;

                    if (!double.IsNaN(projectedIntersections[i + 1].ProfileValue))
                    {
                        lastDist = projectedIntersections[i + 1].Distance;
                        lastZ = projectedIntersections[i + 1].ProfileValue;
                        end.Z = projectedIntersections[i + 1].ProfileValue;
                    }
                    else
                    {
                        // Example: last known point at distance 100 with Z 50, this point at
                        // distance 150, next known point at distance 200 with Z 70. GetZValue
                        // gives 50 + (50 / 100) × 20 = 60.
                        end.Z = GetZValue(projectedIntersections, i + 2, projectedIntersections[i + 1].Distance, lastDist, lastZ);
                        rightZ = end.Z;
                    }

                    // ICky check for nans - ?
                    if (!double.IsNaN(start.X) && !double.IsNaN(start.Y) && !double.IsNaN(start.Z) && !double.IsNaN(end.X) && !double.IsNaN(end.Y) && !double.IsNaN(end.Z))
                    {
                        if (gsProjectPlanes == null)
                        {
                            gs.Line3D(start, end, metadata);
                        }
                        else
                        {
                            gsProjectPlanes.Planes[projectedIntersections[i].PlaneId].Line3D(start, end, metadata);
                        }
                    }
                }
                distance += 1;
            }

            metadata[2] = string.Empty;
        }

        private double GetZValue(Intersection[] intersections, int index, double distance, double lastDistance, double lastZValue)
        {
            // Scans from index for the next intersection with a profile value and blends it with
            // the last known Z using the formula below; returns 0 when no such intersection
            // follows.
            for (int i = index; i < intersections.Length; i++)
            {
                if (!double.IsNaN(intersections[i].ProfileValue))
                {
                    return lastZValue + ((intersections[i].Distance - distance) / (intersections[i].Distance - lastDistance)) * (intersections[i].ProfileValue - lastZValue);
                }
            }
            return 0;
        }

        private void annotation_OnLineClipped(object obj, GSProjectPlaneLineClipEventArgs args)
        {
            // Clip callback of the annotation stream; SaveSurfaceLine and SaveContourSurfaceLine
            // reset the flag before each segment.
            _clippedAnnotation = true;
        }

        public bool SaveEnvelope(string sectionEnvelopeObj, string table)
        {
            // If table is null, we're going to get the collar table
            if (table == null)
            {
                int windowId = _mapInfo.GetTableWindowID(_drillholeProject.DrillholeCollarTable.Name);
                return Utilities.SaveEnvelope(_mapInfo, sectionEnvelopeObj, windowId);
            }
            else
            {
                return Utilities.SaveEnvelope(_mapInfo, sectionEnvelopeObj, table);
            }
        }

        public string[] CollarsWithinEnvelope()
        {
            // Collects hole IDs inside the section envelope from both collar tables, drillhole
            // table first, so an ID found in both tables appears twice. Units and the current
            // coordinate system are set first, as in CreateSectionEnvelope.
            SetupUnits();

            if (_drillholeProject.DrillholeCollarTable != null)
            {
                _mapInfo.SetCoordSysTable(_drillholeProject.DrillholeCollarTable.Name);
            }
            else
            {
                _mapInfo.SetCoordSysTable(_drillholeProject.CosteanCollarTable.Name);
            }

            string envObj = Utilities.CreateSectionEnvelopeObject(_mapInfo, _sectionLine, _envelopeWidth, _collarUnits);

            List<string> returner = new List<string>();
            if (_drillholeProject.DrillholeCollarTable != null)
            {
                returner.AddRange(Utilities.CollarsWithinEnvelope(_mapInfo, _drillholeProject.DrillholeCollarTable.Name, 
                    _drillholeProject[DrillholeCollarFields.HoleID], envObj));    
            }
            if (_drillholeProject.CosteanCollarTable != null)
            {
                returner.AddRange(Utilities.CollarsWithinEnvelope(_mapInfo, _drillholeProject.CosteanCollarTable.Name, 
                    _drillholeProject[CosteanCollarFields.HoleID], envObj));
            }
            return returner.ToArray();
        }

        public string[] SubsetToVerticalHoles(string[] holeIDArray, ref List<string> nonVerticalHoles)
        {
            // Splits holes into vertical and non-vertical. A hole fails if its collar dip,
            // truncated to an integer, is not ±90, or if any of its survey rows has a value other
            // than 90 or -90 in the field mapped as survey azimuth. If a query cannot be built,
            // the hole's status stays as it was.
            List<string> verticalHoles = new List<string>();
            string query;

            // Get handle for working table
            string tempTableName = "_VerticalHoleQuery";

            // Convert dips to double
            CultureInfo ci = MIConnection.US_CULTURE;
            NumberStyles styles = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
            double dValue;
            bool isVertical;

            // this logic assumes if the length of the first row is 0, the hole never gets deeper
            // That way we can do a quick test, then the more global test on length and dip
            foreach(string holeID in holeIDArray)
            {
                isVertical = true;
                // Double quotes are doubled so the ID can sit inside a quoted literal in the query
                // string.
                string quotedHoleID = holeID == null ? holeID : holeID.Replace("\"", "\"\"");

                // Only makes sense to do the first test if the collar table has specified dip!
                if (!string.IsNullOrEmpty(_drillholeProject[DrillholeCollarFields.Dip]))
                {
                    query = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", _drillholeProject.DrillholeCollarTable.Name, _drillholeProject[DrillholeCollarFields.HoleID], quotedHoleID);
                    if (_mapInfo.CreateTableQuery(query, tempTableName))
                    {
                        // Check dip isn't vertical - if it is, this is a non vertical hole
                        _mapInfo.SetTableCurrentRec(tempTableName, 0);
                        double.TryParse(_mapInfo.GetTableFieldValue(tempTableName, _drillholeProject[DrillholeCollarFields.Dip]), styles, ci, out dValue);
                        // Examples: -89.7 truncates to 89 and marks the hole non-vertical, while
                        // 90.4 truncates to 90 and passes. A dip that fails to parse leaves 0 and
                        // marks the hole non-vertical.
                        if ((int)Math.Abs(dValue) != 90)
                        {
                            isVertical = false;
                        }
                    }
                }

                if (isVertical)
                {
                    query = string.Format("SELECT * FROM {0} WHERE ({1} = \"{2}\") AND (({3} <> 90) AND ({3} <> -90))", _drillholeProject.DrillholeSurveyTable.Name, _drillholeProject[DrillholeSurveyFields.HoleID], quotedHoleID, 
                        _drillholeProject[DrillholeSurveyFields.Azimuth]);
                    if (_mapInfo.CreateTableQuery(query, tempTableName))
                    {
                        // Check there is no records bigger than zero
                        var cnt = _mapInfo.GetTableRowCount(tempTableName);
                        if (cnt > 0)
                        {
                            isVertical = false;
                        }
                    }
                }

                // close query table
                _mapInfo.CloseTable(tempTableName);

                // Chuck in relevent hole
                if (isVertical)
                {
                    verticalHoles.Add(holeID);
                }
                else if (nonVerticalHoles != null)
                {
                    nonVerticalHoles.Add(holeID);
                }
            }

            return verticalHoles.ToArray();
        }
        #endregion

        #region Utility     
       
        /// <param name="surveyDHDepths">DH depths at each computed surycoord</param>
        public static Survey3D[] GetSurveyTickCoords(Survey3D[] surveyCoords, double[] surveyDHDepths, double tickIncrement)
        {
            // Places a tick every tickIncrement along the hole, from depth 0 up to but not
            // including the last downhole depth, interpolating between the survey points around
            // each depth. Each tick's Length holds its depth and its Key the index of the point
            // after it. tickIncrement must be positive, or the loop never ends.
            List<Survey3D> surveyTickCoords = new List<Survey3D>();

            double ratio;
            int i, j;
            Survey3D surveyCoord;

            double maxDepth = surveyDHDepths[surveyDHDepths.Length - 1];

            j = 0;

            for (double depth = 0; depth < maxDepth; depth += tickIncrement)
            {
                j = Utilities.GetSurveyIndexAfter(j, surveyDHDepths, depth);
                i = j - 1;

                if (i >= 0)
                {
                    // The Length of point j is the segment from j - 1 to j, as in GetDepths.
                    // Example: depths 10 and 25 around a tick at 15 give a ratio of (15 - 10) / 15
                    // = 1/3.
                    ratio = (depth - surveyDHDepths[i]) / surveyCoords[j].Length;

                    surveyCoord = new Survey3D();
                    surveyCoord.X = surveyCoords[i].X + ratio * (surveyCoords[j].X - surveyCoords[i].X);
                    surveyCoord.Y = surveyCoords[i].Y + ratio * (surveyCoords[j].Y - surveyCoords[i].Y);
                    surveyCoord.Z = surveyCoords[i].Z + ratio * (surveyCoords[j].Z - surveyCoords[i].Z);
                    surveyCoord.Length = depth;
                    surveyCoord.Key = j;

                    surveyTickCoords.Add(surveyCoord);
                }
            }
            return surveyTickCoords.ToArray();
        }

        public static SegmentReading[] GetThematicCollarPointDataRedings(string collarKey, DrillholeTable referenceTable,
                                                               Survey3D[] surveyCoords, double[] surveyDHDepths,
                                                               double depthConversion, string[] fieldNames,
                                                               DbCommand command, bool clippedStart, bool clippedEnd)
        {
            // Builds at most one reading per collar, holding the first and last survey points, the
            // envelope relation from the clip flags, and field values from the collar row. The row
            // comes from the costean or drillhole collar table, depending on the table's usage. An
            // empty trace, or a collar with no row, gives an empty array.
            List<Survey3D> clippedSurveyCoords = new List<Survey3D>();
            SegmentReading segmentReading = new SegmentReading();
            List<SegmentReading> segmentReadings = new List<SegmentReading>();
            CommandBehavior commandBehavior = CommandBehavior.Default;
            Dictionary<string, string> fieldsExisting = new Dictionary<string, string>();
            Dictionary<string, string> realFieldsExisting = new Dictionary<string, string>();

            segmentReading.AddtionalValues = new string[1];

            if (surveyCoords.Length > 0)
            {
                // ClipToSurvey
                if (!clippedStart && !clippedEnd)
                {
                    segmentReading.AddtionalValues[0] = collarEnvelopRelations.fullyInside.ToString();
                }
                else if (clippedStart && !clippedEnd)
                {
                    segmentReading.AddtionalValues[0] = collarEnvelopRelations.topClippedBottomInside.ToString();
                }
                else if (!clippedStart && clippedEnd)
                {
                    segmentReading.AddtionalValues[0] = collarEnvelopRelations.topInsideBottomClipped.ToString();
                }
                else
                {
                    segmentReading.AddtionalValues[0] = collarEnvelopRelations.topAndBottomClipped.ToString();
                }

                clippedSurveyCoords.Add(surveyCoords[0]);
                clippedSurveyCoords.Add(surveyCoords[surveyCoords.Length - 1]);

                segmentReading.Points = clippedSurveyCoords.ToArray();

                bool costean = referenceTable.Usage == DrillholeTable.TableUsage.CosteanCollar;
                command.CommandText = costean ? QueryFactory.CosteanCollarRecord(collarKey) : QueryFactory.CollarRecord(collarKey);

                // Sequential access is used only when no field values are requested.
                if (fieldNames == null || fieldNames.Length == 0)
                {
                    commandBehavior = CommandBehavior.SequentialAccess;
                }

                using (DbDataReader dataReader = command.ExecuteReader(commandBehavior))
                {
                    DbConnection connection = command.Connection;
                    // Two maps are built from the schema: original name to database name, and
                    // database name to original name. A requested name is read directly when it is
                    // a database column, otherwise through its original name; a name in neither
                    // map raises KeyNotFoundException.
                    foreach (DataRow drow in dataReader.GetSchemaTable().Rows)
                    {
                        string origField;
                        string f1 = (string)drow[0];
                        origField = DbMetadata.GetMetadata(connection, costean ? QueryFactory.COSTEAN_COLLAR_TABLE : "Collar", f1, DbMetadata.METADATA_ORIG_FIELD, f1).ToString();

                        fieldsExisting[origField] = f1;
                        realFieldsExisting[f1] = origField;
                    }

                    if (dataReader.Read())
                    {
                        if (fieldNames != null)
                        {
                            segmentReading.FieldValues = new object[fieldNames.Length];
                            for (int k = 0; k < fieldNames.Length; k++)
                            {
                                if (realFieldsExisting.ContainsKey(fieldNames[k]))
                                {
                                    segmentReading.FieldValues[k] = dataReader[fieldNames[k]];
                                }
                                else
                                {
                                    segmentReading.FieldValues[k] = dataReader[fieldsExisting[fieldNames[k]]];
                                }
                            }
                        }
                        segmentReadings.Add(segmentReading);
                    }
                }
            }
            return segmentReadings.ToArray();
        }

        /// <summary>
        /// Compute an interval for an assay
        /// </summary>
        public static SegmentReading[] GetAssayCoords(string collarKey, DrillholeTable assayTable, Survey3D[] surveyCoords, double[] surveyDHDepths, double depthConversion, string[] fieldNames, DbCommand command)
        {
            // Turns each assay interval of a hole into a list of 3D points along the trace. The
            // query bounds are the trace's first and last depths converted back to table units.
            // Each row's from and to (columns 2 and 3) are converted to trace units, and column 0
            // supplies the Key for every point of the interval.
            Survey3D clippedSurveyCoord;
            SegmentReading segmentReading;

            List<Survey3D> clippedSurveyCoords = new List<Survey3D>();
            List<SegmentReading> segmentReadings = new List<SegmentReading>();
            
            double from;
            double to;
            int fromId;
            int beforeSurveyIndex;
            int afterSurveyIndex = 0;
            int currentSurveyPointIndex;
            int i;

            // A start ratio at or above this value in the last segment stops reading any further
            // rows.
            double ratioClampingValue = 0.99999999;
            
            CommandBehavior commandBehavior = CommandBehavior.Default;

            command.CommandText = QueryFactory.AssaysForCollar(assayTable.Name, collarKey, surveyDHDepths[0] / depthConversion, surveyDHDepths[surveyDHDepths.Length - 1] / depthConversion);

            if (fieldNames == null || fieldNames.Length == 0)
            {
                commandBehavior = CommandBehavior.SequentialAccess;
            }

            using (DbDataReader dr = command.ExecuteReader(commandBehavior))
            {
                Dictionary<string, string> fieldsExisting = new Dictionary<string, string>();
                Dictionary<string, string> realFieldsExisting = new Dictionary<string, string>();
                DataTable dt = dr.GetSchemaTable();
                DbConnection connection = command.Connection;
                foreach (DataRow drow in dt.Rows)
                {
                    string origField;
                    string f1 = (string)drow[0];
                    origField = DbMetadata.GetMetadata(connection, assayTable.Name, f1, DbMetadata.METADATA_ORIG_FIELD, f1).ToString();

                    fieldsExisting[origField] = f1;
                    realFieldsExisting[f1] = origField;
                }

                bool isClippedStart = true;

                while (dr.Read())
                {
                    // internal variable
                    fromId = (int)dr[0];

                    from = ((double)dr[2]) * depthConversion;
                    to = ((double)dr[3]) * depthConversion;

                    // Each search starts at the previous row's index, not at the top of the trace.
                    afterSurveyIndex = Utilities.GetSurveyIndexAfter(afterSurveyIndex, surveyDHDepths, from);
                    beforeSurveyIndex = afterSurveyIndex - 1;
                    // No survey point lies before from, so GetSurveyIndexBefore searches again
                    // using from and to. If that also fails the row is skipped; otherwise the
                    // interval starts exactly on a survey point instead of being interpolated.
                    if (beforeSurveyIndex < 0)
                    {
                        beforeSurveyIndex = Utilities.GetSurveyIndexBefore(afterSurveyIndex, surveyDHDepths, from, to);
                        afterSurveyIndex = beforeSurveyIndex + 1;
                        if (beforeSurveyIndex < 0)
                        {
                            continue;
                        }
                        isClippedStart = false;
                    }
                    else
                    {
                        isClippedStart = true;
                    }

                    currentSurveyPointIndex = -1; //indexes at 0 in first while
                    clippedSurveyCoords.Clear();
                    if (isClippedStart)
                    {
                        // The start point is interpolated inside the segment. A zero-length
                        // segment gives an infinite or NaN ratio, which is set to 0.
                        double ratio = (from - surveyDHDepths[beforeSurveyIndex]) / surveyCoords[afterSurveyIndex].Length;
                        if (double.IsInfinity(ratio) || double.IsNaN(ratio)) ratio = 0;

                        if (ratio >= ratioClampingValue)
                        {
                            if (afterSurveyIndex == surveyDHDepths.Length - 1)
                            {
                                break;
                            }
                        }

                        clippedSurveyCoord = new Survey3D();
                        clippedSurveyCoord.X = surveyCoords[beforeSurveyIndex].X + ratio * (surveyCoords[afterSurveyIndex].X - surveyCoords[beforeSurveyIndex].X);
                        clippedSurveyCoord.Y = surveyCoords[beforeSurveyIndex].Y + ratio * (surveyCoords[afterSurveyIndex].Y - surveyCoords[beforeSurveyIndex].Y);
                        clippedSurveyCoord.Z = surveyCoords[beforeSurveyIndex].Z + ratio * (surveyCoords[afterSurveyIndex].Z - surveyCoords[beforeSurveyIndex].Z);
                        clippedSurveyCoord.Length = 0;
                        clippedSurveyCoord.Key = fromId;

                        clippedSurveyCoords.Add(clippedSurveyCoord);
                        currentSurveyPointIndex++; //indexes 0 first time start
                    }
                    else
                    {
                        clippedSurveyCoord = new Survey3D();
                        clippedSurveyCoord.X = surveyCoords[beforeSurveyIndex].X;
                        clippedSurveyCoord.Y = surveyCoords[beforeSurveyIndex].Y;
                        clippedSurveyCoord.Z = surveyCoords[beforeSurveyIndex].Z;
                        clippedSurveyCoord.Length = 0;
                        clippedSurveyCoord.Key = fromId;

                        clippedSurveyCoords.Add(clippedSurveyCoord);
                        currentSurveyPointIndex++; //indexes 0 first time start
                    }

                    // A zero-length interval gets two identical points, so it still forms a
                    // polyline.
                    if (from == to)
                    {
                        clippedSurveyCoord = clippedSurveyCoord.Copy();
                        clippedSurveyCoords.Add(clippedSurveyCoord);
                        currentSurveyPointIndex++;
                    }
                    else
                    {
                        // .. go through all of the points between "from" and "to"
                        for (i = afterSurveyIndex; i < surveyDHDepths.Length; i++)
                        {
                            // Every survey point with depth at or below to is added, with its
                            // Length measured from the previously added point.
                            if (surveyDHDepths[i] > to)
                            {
                                break;
                            }

                            clippedSurveyCoord = new Survey3D();
                            clippedSurveyCoord.X = surveyCoords[i].X;
                            clippedSurveyCoord.Y = surveyCoords[i].Y;
                            clippedSurveyCoord.Z = surveyCoords[i].Z;
                            clippedSurveyCoord.Length = Utilities.GetLength(clippedSurveyCoords[currentSurveyPointIndex], clippedSurveyCoord);
                            clippedSurveyCoord.Key = fromId;

                            clippedSurveyCoords.Add(clippedSurveyCoord);
                            currentSurveyPointIndex++; //indexes 0 first time loop body second time
                        }

                        // When the interval ends before the last survey point, an interpolated end
                        // is added if it falls strictly inside the segment or if only the start
                        // point exists so far. Example with depths 0, 10 and 25 and interval 4 to
                        // 12, when the search places 4 in the first segment: start 0.4 along that
                        // segment, survey point 1 added, end (12 - 10) / 15 ≈ 0.13 along the
                        // second segment, three points in all.
                        if (i < surveyDHDepths.Length)
                        {
                            int index1 = i - 1;
                            double ratio = (to - surveyDHDepths[index1]) / surveyCoords[i].Length;
                            if (double.IsInfinity(ratio) || double.IsNaN(ratio)) ratio = 0;

                            // Difficult to resolve 0 length intervals because they can only 
                            // have one of the tie points inside of them .. messy.
                            if ((ratio > 0 && ratio < 1) || clippedSurveyCoords.Count == 1)
                            {
                                clippedSurveyCoord = new Survey3D();
                                clippedSurveyCoord.X = surveyCoords[index1].X + ratio * (surveyCoords[i].X - surveyCoords[index1].X);
                                clippedSurveyCoord.Y = surveyCoords[index1].Y + ratio * (surveyCoords[i].Y - surveyCoords[index1].Y);
                                clippedSurveyCoord.Z = surveyCoords[index1].Z + ratio * (surveyCoords[i].Z - surveyCoords[index1].Z);
                                clippedSurveyCoord.Length = Utilities.GetLength(clippedSurveyCoords[currentSurveyPointIndex], clippedSurveyCoord);
                                clippedSurveyCoord.Key = fromId;

                                clippedSurveyCoords.Add(clippedSurveyCoord);
                                currentSurveyPointIndex++;

                            }
                        }
                    }

                    segmentReading = new SegmentReading();
                    segmentReading.Points = clippedSurveyCoords.ToArray();

                    // Field values use the same database-name and original-name mapping as
                    // GetThematicCollarPointDataRedings.
                    if (fieldNames != null)
                    {
                        segmentReading.FieldValues = new object[fieldNames.Length];
                        for (int k = 0; k < fieldNames.Length; k++)
                        {
                            if (realFieldsExisting.ContainsKey(fieldNames[k]))
                            {
                                segmentReading.FieldValues[k] = dr[fieldNames[k]];
                            }
                            else
                            {
                                segmentReading.FieldValues[k] = dr[fieldsExisting[fieldNames[k]]];
                            }
                        }
                    }
                    segmentReadings.Add(segmentReading);
                }
            }
            return segmentReadings.ToArray();
        }        

        public static double[] GetDepths(Survey3D[] surveyCoords)
        {
            // Cumulative downhole depth at each survey point: 0 at the first point, then each
            // later point's Length added on. Lengths of 5 (ignored), 10 and 15 give 0, 10 and 25.
            // An empty array raises IndexOutOfRangeException.
            double[] dh = new double[surveyCoords.Length];
            
            double length = 0;
            dh[0] = length;

            for (int i = 1; i < surveyCoords.Length; i++)
            {
                length += surveyCoords[i].Length;
                dh[i] = length;
            }
            return dh;
        }
        #endregion
    }
}
