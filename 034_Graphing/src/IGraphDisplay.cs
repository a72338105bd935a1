/*
 * Declares a control that holds a collection of graphs and maps between pixels and data: axis
 * layout, borders, colors, visible and pan ranges, 2D zoom and pan, 3D camera moves, hit testing,
 * selection, and export to a bitmap, an image file or a graphics stream. IDXGraphDisplay adds a
 * Direct3D 9 camera, matrix and DrawArgs, per-frame FrameMove, Render and Present calls, and the
 * IRenderSurface targets. IDisplayHosted and IDXDisplayHosted let another object carry a settable
 * display. Mouse activity goes out through GraphMouseHandler events that pass the display itself
 * as the source.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Galrono.Core;
using Galrono.Core.Geometry;

using Galrono.Graph.PointData;
using Galrono.GraphicsStream;


namespace Graphing
{
    public interface IGraphDisplay
    {
        /// Allow axes to be resized.
        bool AllowAxisSizing
        {
            get;
            set;
        }

        /// Allow/Prevent right-click to scale or pan
        bool AllowScaling
        {
            get;
            set;
        }

        /// Rectangle defines graph area in terms of percentage width/height of the display area
        RectangleF AxisRect
        {
            // Per its comment, AxisRect is measured as a percentage of the display's width and
            // height, so its values are not pixels.
            get;
            set;
        }

        // Colors
        Color BackColorGraph
        {
            get;
            set;
        }
        Color ColorAxis
        {
            get;
            set;
        }
        Color ColorGrid
        {
            get;
            set;
        }

        // Borders, padding around the edges
        int BorderBottom
        {
            get;
            set;
        }
        int BorderLeft
        {
            get;
            set;
        }
        int BorderRight
        {
            get;
            set;
        }
        int BorderTop
        {
            get;
            set;
        }

        // Axis fonts
        Font FontAxis
        {
            get;
            set;
        }

        // Display title
        string Title
        {
            get;
            set;
        }

        // Display attributes
        Cursor Cursor
        {
            get;
            set;
        }

        // Pan/zoom relative to display window of graph data... not graph
        bool FixedScaleX
        {
            get;
            set;
        }
        bool FixedScaleY
        {
            get;
            set;
        }
        /// <summary>
        /// The Pan group (MinXPan to MaxYPan) and the Visible group (MinXVisible to MaxYVisible)
        /// are separate sets of double bounds, so an implementation can keep the range that may be
        /// panned to apart from the range now shown.
        /// </summary>
        double MaxXPan
        {
            get;
            set;
        }
        double MaxYPan
        {
            get;
            set;
        }
        double MinXPan
        {
            get;
            set;
        }
        double MinYPan
        {
            get;
            set;
        }
        double MaxXVisible
        {
            get;
            set;
        }
        double MaxYVisible
        {
            get;
            set;
        }
        double MinXVisible
        {
            get;
            set;
        }
        double MinYVisible
        {
            get;
            set;
        }
        /// <summary>
        /// These display-wide OffsetX, OffsetY and OffsetZ are distinct from the per-graph offsets
        /// of the same names on IGraph.
        /// </summary>
        float OffsetX
        {
            get;
            set;
        }
        float OffsetY
        {
            get;
            set;
        }
        float OffsetZ
        {
            get;
            set;
        }
        /// <summary>
        /// ScaleMode takes a GraphScaleMode: fit all data in the view, map data 1:1 to pixels, or
        /// keep the window's width:height ratio.
        /// </summary>
        GraphScaleMode ScaleMode
        {
            get;
            set;
        }

        /// <summary>
        /// GraphArea is a read-only integer Rectangle, unlike the percentage RectangleF of
        /// AxisRect.
        /// </summary>
        Rectangle GraphArea
        {
            get;
        }
        Size MinGraphPanelSize
        {
            get;
            set;
        }

        // Events
        event GraphMouseHandler OnAxisMouseDown;
        /// <summary>
        /// The two axis events are kept apart from the graph-area events, so a handler can tell a
        /// press on an axis from a press on the plot.
        /// </summary>
        event GraphMouseHandler OnAxisMouseMove;
        event GraphMouseHandler OnGraphMouseDoubleClick;
        event GraphMouseHandler OnGraphMouseDown;
        event GraphMouseHandler OnGraphMouseMove;
        event GraphMouseHandler OnGraphMouseUp;
        event GraphMouseHandler OnGraphMouseWheel;
        event GraphMouseHandler OnItemDrag;

        // Any graphs 3D?
        bool Is3DDataPresent();

        // Called when single graph was changed/added/deleted
        void SetupBounds();

        // Set the current view... reset to unzoomed, no pan
        void ResetCamera();

        // Report the data bounds
        bool ComputeDataBounds(out double dMinX, out double dMinY, out double dMinZ,
                               out double dMaxX, out double dMaxY, out double dMaxZ);

        // For 3D
        void SetCameraToExtent();

        /// <summary>
        /// The float Zoom takes a target center plus width and height in data units; the double
        /// Zoom takes a factor and a center point.
        /// </summary>
        void Zoom(float fDataCenterX, float fDataCenterY, float fDataWidth, float fDataHeight);
        void Zoom(double dFactor, double dXCenter, double dYCenter);

        // Orbit, pan, roll and pitch
        void Move3D(int nPixelOffset);
        void Navigate3D(int nPixelOffsetX, int nPixelOffsetY);
        /// <summary>
        /// Pan has a float overload in world units and an int overload in pixels;
        /// PixelDistToWorldDist and PixelToWorld convert pixel offsets to data units for callers
        /// moving between the two.
        /// </summary>
        void Pan(float dWorldOffsetX, float dWorldOffsetY);
        void Pan(int nPixelOffsetX, int nPixelOffsetY);
        void Set3D(float turnDeg, float pitchDeg, float rollDeg,
                   float rotationAboutPosDeg);
        void Set3DTarget(float fX, float fY, float fZ);

        // Delta pixel to data coordinates
        void PixelDistToWorldDist(int nX, int nY, out float dX, out float dY, out float dZ);

        // Convert pixel offset to data values
        SizeF PixelToWorld(int numX, int numY);

        // Get list of graphs at this position.. if it hits... for mouse over/select/etc
        IGraph[] PointInGraph(int x, int y, bool visibleOnly);
        /// <summary>
        /// PointSelectInfo reports a single graph and point at a pixel through out parameters,
        /// whereas PointInGraph returns every matching IGraph, optionally limited to visible ones.
        /// </summary>
        bool PointSelectInfo(int nX, int nY, out IGraph selectGraph, out IPointData selectPoint);
        int PointsWithin(IGraph graph, RectangleF rect, List<IPointData> selectPoints,
                         bool bSetSelection, bool bSelected);
        /// <summary>
        /// This PointsWithin overload takes a region in screen coordinates, unlike
        /// IGraph.SelectWithin2D, which takes one in world coordinates.
        /// </summary>
        int PointsWithin(IGraph graph, PointF[] regionInSceenCoords, List<IPointData> selectPoints,
                         bool bSetSelection, bool bSelected);

        // Convert pixel coordinates to a location
        bool PointToLocation(int nX, int nY, out float dX, out float dY, out float dZ);
        void PointToLocation(RectangleF rect, out float worldXMin, out float worldYMin, out float worldZMin,
                             out float worldXMax, out float worldYMax, out float worldZMax);
        /// <summary>
        /// The void overload yields world minima and maxima on all three axes from a pixel
        /// rectangle, while this one returns a 2D RectangleF and takes the bAllowNegWidthHeight
        /// flag.
        /// </summary>
        RectangleF PointToLocation(RectangleF rect, bool bAllowNegWidthHeight);

        bool PointToLocation(int nX, int nY, out float dX, out float dY, out float dZ,
                             bool addFalseOrigin);

        // Convert data coordinates to a pixel coords
        bool LocationToPoint(double dX, double dY, double dZ, out int nX, out int nY);
        /// <summary>
        /// LocationToPoint runs the other way from PointToLocation, from data values to pixels;
        /// ViewToClip maps a pixel to float clip coordinates.
        /// </summary>
        void ViewToClip(int nX, int nY, out float clipX, out float clipY);


        // Indicate this display is being selected and should stand out
        bool Selected
        {
            get;
            set;
        }
        Pen SelectedPen
        {
            get;
            set;
        }

        // Point/graph selection
        void SelectAll();
        void SelectClear();
        /// <summary>
        /// SelectionBounds reports selection extents in the same six-out-plus-bool form that
        /// ComputeDataBounds uses for data extents.
        /// </summary>
        bool SelectionBounds(out float minx, out float miny, out float minz,
                             out float maxx, out float maxy, out float maxz);
        Size SelectSize
        {
            get;
            set;
        }
        /// <summary>
        /// Both SelectWithin overloads return a bool, unlike PointsWithin, which returns an int for
        /// one graph.
        /// </summary>
        bool SelectWithin(RectangleF selectRect, bool showImmediate, bool selected);
        bool SelectWithin(PointF[] selectRegion, bool showImmediate, bool selected);

        // Control Properties
        object GetProperty(string strProperty);
        bool SetProperty(string strProperty, object propValue);
        PropertyBag SystemProperties
        {
            get;
        }
        PropertyBag UserProperties
        {
            get;
        }

        // Does sets the viewing area to the full bounds of data SetupBounds() is called.
        bool PreserveViewWhenDataChanges
        {
            get;
            set;
        }

        /// graphs in control
        Graphs Graphs
        {
            get;
            set;
        }

        /// Update axis
        void Update3DAxis();
        /// <summary>
        /// UpdateAxis, Update3DAxis and UpdateGraphs are separate calls, and InvalidateDisplay
        /// takes separate threed and axis flags, so a caller names which parts it refreshes.
        /// </summary>
        void UpdateAxis();
        void UpdateGraphs();
        void InvalidateDisplay(bool threed, bool axis);


        void Show3DAxis(bool show);
        /// <summary>
        /// XAxis, YAxis and ZAxis are get-only, while the XRangeStart, XRangeEnd and matching Y and
        /// Z range properties are settable doubles.
        /// </summary>
        IAxis XAxis { get; }

        double XRangeEnd
        {
            get;
            set;
        }

        double XRangeStart
        {
            get;
            set;
        }

        IAxis YAxis { get; }

        double YRangeEnd
        {
            get;
            set;
        }

        double YRangeStart
        {
            get;
            set;
        }

        IAxis ZAxis { get; }

        double ZRangeEnd
        {
            get;
            set;
        }

        double ZRangeStart
        {
            get;
            set;
        }

        bool IsAxisRectAuto
        {
            get;
            set;
        }

        bool IsPointInXAxis(int X, int Y);
        bool IsPointInYAxis(int X, int Y);

        /// <summary>
        /// Get3DAxis returns a GraphAxis, a different type from the IAxis objects above.
        /// </summary>
        GraphAxis Get3DAxis();

        void ScaleAxis(float scaleX, float scaleY);

        float ExportOriginX
        {
            get;
            set;
        }

        float ExportOriginY
        {
            get;
            set;
        }

        // Exporting
        Bitmap RenderToBitmap();

        bool SaveImage(string strFilename, bool bMetafile, bool showErrors);
        /// <summary>
        /// The shorter SaveImage overload omits showErrors, leaving that choice to the
        /// implementation.
        /// </summary>
        bool SaveImage(string strFilename, bool bMetafile);

        /// <summary>
        /// This Export takes the GraphicsStream class, whereas IGraph.Export takes the
        /// IGraphicsStream interface.
        /// </summary>
        void Export(Galrono.GraphicsStream.GraphicsStream exporter);


    }

    /// <summary>
    /// By also extending IRenderSurface, one object supplies both the display behavior and the swap
    /// chain, render target and depth-stencil surfaces it draws into.
    /// </summary>
    public interface IDXGraphDisplay : IGraphDisplay, IRenderSurface
    {
        Camera3D Camera
        {
            get;
        }
        /// <summary>
        /// WorldViewProjection, like Camera and DrawArgs, has no setter, so callers can read it but
        /// not replace it through this interface.
        /// </summary>
        SlimDX.Matrix WorldViewProjection
        {
            get;
        }
        DrawArgs DrawArgs
        {
            get;
        }

        /// <summary>
        /// FrameMove and Render use the (object, EventArgs) event-handler signature, so they can be
        /// attached to events directly; Present takes the back-buffer Surface.
        /// </summary>
        void FrameMove(object sender, EventArgs e);
        void Render(object sender, EventArgs e);
        void Present(SlimDX.Direct3D9.Surface backBuffer);
    }

    public interface IDisplayHosted
    {
        IGraphDisplay Display
        {
            get;
            set;
        }
    }

    /// <summary>
    /// IDXDisplayHosted mirrors IDisplayHosted but types its display as IDXGraphDisplay, giving
    /// access to the Direct3D members.
    /// </summary>
    public interface IDXDisplayHosted
    {
        IDXGraphDisplay Display
        {
            get;
            set;
        }
    }


    #region Graph Display Delegates
    /// <summary>
    /// Passing the IGraphDisplay as source rather than object lets handlers call the display's
    /// conversion methods without a cast.
    /// </summary>
    public delegate void GraphMouseHandler(IGraphDisplay source, GraphMouseEventArgs args);
    #endregion
}
