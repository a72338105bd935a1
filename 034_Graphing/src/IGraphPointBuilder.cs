/*
 * Declares builders that make a graph's Points from a table: Init names an ITableStore, a cache of
 * points and the key, X, Y, Z and group fields, CreatePoints produces the points, and
 * OnPointsCreated is the event declared beside it. A builder also gives axis types and labels per
 * graph and can set up a graph on a display. Grouped variants add arrays of group values.
 */
using System;
using System.Data;
using System.Drawing;
using Galrono.Core;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Each of these three delegates returns coordinates through out floats; the first two look up
    /// a point by an int key.
    /// </summary>
    public delegate IPointData GetPointXYDelegate(int nKey, out float dX, out float dY);
    public delegate IPointData GetPointXYZDelegate(int nKey, out float dX, out float dY, out float dZ);
    public delegate void GetPointDataXYZDelegate(IPointData point, out float dX, out float dY, out float dZ);

    public interface IDerrivedPoints : ICloneable, IDisposable
    {
        event EventHandler OnPointsCreated;

        bool RecreatePoints { get; set; }

        string FieldKey { get; }
        string FieldX { get; }
        string FieldY { get; }
        string FieldZ { get; }
        string FieldGroup { get; }

        Points CachePoints { get; }
        ITableStore DataTable { get; }
        bool LogX { get; set; }
        bool LogY { get; set; }

        PropertyBag UserProperties { get; }

        bool Init(ITableStore dataTable, Points cachePoints,
                  string strKey, string strX, string strY, string strZ, string strGroup);

        bool SetProperty(string strProperty, object propValue);
        object GetProperty(string strProperty);

        AxisType AxisXType(IGraph graph);
        AxisType AxisYType(IGraph graph);

        string[] AxisXLabels(IGraph graph);
        string[] AxisYLabels(IGraph graph);

        bool SetupGraph(IGraphDisplay display, IGraph graph);

        Points CreatePoints();
    }

    public interface IDerrivedGroupedPoints : IDerrivedPoints, ICloneable, IDisposable
    {
        object[] GroupValues { get; }
    }

    /// <summary>
    /// IDerrivedTwinGroupedPoints adds a second array of group values on top of GroupValues.
    /// </summary>
    public interface IDerrivedTwinGroupedPoints : IDerrivedGroupedPoints, IDerrivedPoints, ICloneable, IDisposable
    {
        object[] GroupSecondaryValues { get; }
    }

    //: GALRONO.GRAPH.DLL ONLY!
    internal delegate void SetPointSelectionDelegate(int nIndex, bool bSelected);
    internal delegate bool GetPointSelectionDelegate(int nIndex);
    internal delegate Color GetPointColorDelegate(int nIndex);
    internal delegate BinData GetPointBinDelegate(int nIndex);
}
