/*
 * Declares one plotted data series: where its points come from (a Points source, an
 * IDerrivedPoints creator and the DataMemberX, DataMemberY and DataMemberZ shorts), per-axis log,
 * offset and scale settings, name, color and pen, selection, and drawing. A group of Changed flags
 * and three point-change handlers sit beside Update and Render, which both take DrawArgs, and the
 * code's own comment ties the flags to updates and redraws. Named properties and two events let
 * other code read, set and watch the graph.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using Galrono.Core;
using Galrono.Graph;
using Galrono.Graph.PointData;

namespace Graphing
{
    public interface IGraph
    {
        // Drawing hints
        Graph.DrawHintFlags DrawingHints { get; set; }

        // Identification
        bool System { get; set; }
        object Tag { get; set; }
        string UserType { get; }

        // Data creation
        int Count { get; }
        short DataMemberX { get; set; }
        short DataMemberY { get; set; }
        short DataMemberZ { get; set; }
        Galrono.Graph.PointData.Points DataSource { get; set; }
        /// <summary>
        /// PointCreator's AxisXType, AxisYType, AxisXLabels and AxisYLabels each take an IGraph, so
        /// the creator is asked about the graph it serves.
        /// </summary>
        IDerrivedPoints PointCreator { get; set; }
        bool Editable { get; set; }

        bool ZoomToExtents();

        // Graph data
        bool DataBounds(out double dMinX, out double dMinY, out double dMinZ,
                        out double dMaxX, out double dMaxY, out double dMaxZ);
        ITableStore GetPointBackingStore();
        bool LogX { get; set; }
        bool LogY { get; set; }
        bool LogZ { get; set; }
        float OffsetX { get; set; }
        float OffsetY { get; set; }
        float OffsetZ { get; set; }
        float ScaleX { get; set; }
        float ScaleY { get; set; }
        float ScaleZ { get; set; }

        // Graph attributes
        string Name { get; set; }
        string Group { get; set; }
        Color Color { get; set; }
        int PenWidth { get; set; }
        bool Visible { get; set; }

        // State monitors (used for updates/redraws)
        bool Changed { get; set; }
        /// <summary>
        /// ChangedBin, ChangedPosition and ChangedSelection pair by name with the three handlers
        /// below, while Changed and ChangedOther stand apart from them.
        /// </summary>
        bool ChangedBin { get; set; }
        bool ChangedOther { get; set; }
        bool ChangedPosition { get; set; }
        bool ChangedSelection { get; set; }

        // Data handler to update changed values
        void OnPointBinChangedHandler(object obj, PointChangedEventArgs args);
        /// <summary>
        /// All three handlers share the (object, PointChangedEventArgs) signature, so any one of
        /// them can be attached to an event of that shape.
        /// </summary>
        void OnPointLocationChangedHandler(object obj, PointChangedEventArgs args);
        void OnPointSelectionChangedHandler(object obj, PointChangedEventArgs args);

        // Control attributes
        PropertyBag SystemProperties { get; }
        PropertyBag UserProperties { get; }
        object GetProperty(string strProperty);
        bool SetProperty(string strProperty, object propValue);

        // Events
        event GraphChangedHandler OnGraphChanged;
        event GraphChangedHandler OnGraphPositionsChanged;

        // Selection
        bool Selectable { get; set; }
        Color SelectionColor { get; set; }
        int SelectionTexture { get; set; }
        float SelectionWeight { get; set; }
        void SelectAll();
        void SelectClear();
        /// <summary>
        /// Both SelectWithin2D overloads take regions in world coordinates, while both
        /// SelectWithin3D overloads take screen coordinates; each takes a caller-supplied
        /// List&lt;IPointData&gt; and returns an int.
        /// </summary>
        int SelectWithin2D(PointF minWorldCoords, PointF maxWorldCoords,
                           List<IPointData> pointsArray, bool bSetSelection, bool bSelected);
        int SelectWithin2D(PointF[] regionInWorldCoords, List<IPointData> pointsArray,
                           bool bSetSelection, bool bSelected);
        int SelectWithin3D(RectangleF rectInScreenCoords, List<IPointData> pointsArray,
                           bool bSetSelection, bool bSelected);
        int SelectWithin3D(Region regionInScreenCoords, List<IPointData> pointsArray,
                           bool bSetSelection, bool bSelected);

        // Drawing
        void Update(DrawArgs drawArgs);
        void Render(DrawArgs drawArgs);
        bool IsAborting { get; set; }
        void Export(Galrono.GraphicsStream.IGraphicsStream exporter);
    }

    #region Graph interface delegates
    /// <summary>
    /// GraphChangedHandler is the delegate type of both OnGraphChanged and OnGraphPositionsChanged.
    /// </summary>
    public delegate void GraphChangedHandler(object obj, GraphChangedEventArgs args);
    #endregion

}
