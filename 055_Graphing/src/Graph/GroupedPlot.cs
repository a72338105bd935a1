using System;
using System.Collections.Generic;
using System.Linq;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Points made of groups of a table's points: one point per distinct value (or date bin) of
    /// the group field, placed by its index and counted (histograms, pies, clocks, roses), or for
    /// a box plot placed at the median of the Y field.
    /// </summary>
    public class GroupedPlot : AoristicGroupedPlot
    {
        /// <summary>
        /// Box plots, both clocks and roses plot their groups by index. A box plot's Y is the
        /// median set in CreatePoints, so only the other three take a count as Y.
        /// </summary>
        public GroupedPlot(Type graphType) : base(graphType)
        {
            if (graphType == typeof(GraphBoxAndWisker) || graphType == typeof(GraphDataClock) || graphType == typeof(GraphRectClock) || graphType == typeof(GraphRose))
            {
                _bGroupPlotted = true;
                _bAutoXIndex = true;
                _bAutoYCount = graphType != typeof(GraphBoxAndWisker);
            }
        }

        private float _binSize;
        private object[] _innerValues;

        /// <summary>How date values are binned (Unknown: by value).</summary>
        public DateTimeGrouping DateGrouping { get; set; }

        public override object Clone()
        {
            GroupedPlot clone = new GroupedPlot(_graphType);
            clone.DateGrouping = DateGrouping;
            // The clone reads the same table, point cache and fields as this plot, but with no Z
            // field. It is marked as sharing that cache.
            clone.Init(_dataTable, _pointCache, _strKey, _strX, _strY, string.Empty, _strGroup);
            clone._sharesPointCache = true;
            clone.Cumulative = Cumulative;
            return clone;
        }

        public override Points CreatePoints()
        {
            // The points built last time are returned until a recreate is asked for.
            if (_createdPoints != null && !_recreatePoints)
                return _createdPoints;
            // The old points are disposed before they are replaced.
            if (_createdPoints != null)
                _createdPoints.Dispose();

            int column = _dataTable.Columns.IndexOf(_strGroup);
            int yColumn = _dataTable.Columns.IndexOf(_strY);
            bool clock = _graphType == typeof(GraphDataClock) || _graphType == typeof(GraphRectClock);
            AoristicBinSize = DateGrouping;
            IGrouping<object, IPointData>[] groups = Group(_pointCache, column);
            // A clock also needs the Y field's distinct values (or date bins) over all points, in
            // the order Group gives them. These become its inner groups. Other graphs keep null.
            _innerValues = clock ? Group(_pointCache, yColumn).Select(g => (object)Describe(g.Key)).ToArray() : null;

            _groupValues.Clear();
            _createdPoints = PointsFactory.CreatePoints(Resource.LabelPointsGroupPlot, groups.Length);
            Points previous = null;
            for (int i = 0; i < groups.Length; i++)
            {
                Points sub = PointsFactory.CreatePoints(Resource.LabelPointsGroupPlotSubPoints, groups[i].Count());
                // When cumulative, each group also holds every earlier group's points. Groups of
                // 3, 2 and 4 points then hold 3, 5 and 9.
                if (_cumulative && previous != null)
                    sub.AddRange(previous);
                sub.AddRange(groups[i]);
                previous = sub;
                // A clock's group point holds its cells (its points grouped again by Y) rather
                // than the points themselves. Each group's X index is its position i in the sorted
                // groups.
                GroupPointData point = NewGroupPoint(0, i, clock ? Cells(sub, yColumn) : sub, Describe(groups[i].Key), _bIndependentBin);
                if (_graphType == typeof(GraphBoxAndWisker) && yColumn >= 0)
                {
                    // NaN values are dropped before sorting. For an even count this takes the
                    // upper of the two middle values: 1, 2, 3, 4 gives index 2, so 3. A group with
                    // no values gets NaN.
                    float[] values = sub.Select(p => p[yColumn]).Where(v => !float.IsNaN(v)).OrderBy(v => v).ToArray();
                    point.Y = values.Length == 0 ? float.NaN : values[values.Length / 2];
                }
                _createdPoints.Add(point);
                _groupValues.Add(groups[i].Key);
            }
            // For graphs that count along X, X and Y are swapped, so the group index lands on Y
            // and the value on X.
            if (_bAutoXCount)
            {
                foreach (IPointData point in _createdPoints)
                {
                    float x = point.X;
                    point.X = point.Y;
                    point.Y = x;
                }
            }
            _recreatePoints = false;
            if (_bIndependentBin && GraphingForm.Instance != null)
                GraphingForm.Instance.ColorPanel.ColorPointsUnique(_createdPoints, GraphingForm.Progress);
            TriggerOnPointsCreated();
            return _createdPoints;
        }

        /// <summary>The points grouped by a column's values (or date bins), in order.</summary>
        private IGrouping<object, IPointData>[] Group(IEnumerable<IPointData> points, int column)
        {
            // Dates are binned only when a grouping is set and the column really holds DateTime.
            // Any other column groups by its raw values.
            bool dates = DateGrouping != DateTimeGrouping.Unknown && _dataTable.Columns[column].DataType == typeof(DateTime);
            // Sorting the keys with the same comparer on every call keeps group indexes and inner
            // values in a stable order.
            return points.GroupBy(p => dates ? BinningMethods.BinDateTime(p.DataSource[column], DateGrouping) : p.DataSource[column])
                .OrderBy(g => g.Key, new GroupComparer()).ToArray();
        }

        /// <summary>The label of a group's key (a date by its bin).</summary>
        private string Describe(object key)
        {
            return key is DateTime && DateGrouping != DateTimeGrouping.Unknown ? GetDescripton(key, DateGrouping) : Convert.ToString(key);
        }

        /// <summary>A clock's cells of one group: its points grouped again by the Y field.</summary>
        private Points Cells(IEnumerable<IPointData> points, int column)
        {
            Points cells = PointsFactory.CreatePoints(Resource.LabelPointsGroupPlotSubPoints, 0);
            foreach (IGrouping<object, IPointData> group in Group(points, column))
            {
                Points sub = PointsFactory.CreatePoints(Resource.LabelPointsGroupPlotSubPoints, group.Count());
                sub.AddRange(group);
                // A cell's index is its position among the cells already added, so cells are
                // numbered 0, 1, 2 in key order.
                cells.Add(NewGroupPoint(0, cells.Count, sub, Describe(group.Key), _bIndependentBin));
            }
            return cells;
        }

        /// <summary>A clock also takes its outer groups (the group field) and inner ones (the Y field).</summary>
        public override bool SetupGraph(IGraphDisplay display, IGraph graph)
        {
            GraphDataClock clock = graph as GraphDataClock;
            if (clock != null)
            {
                // These are read from the created points, so CreatePoints must have run before
                // SetupGraph.
                clock.OuterGroups = _createdPoints.Cast<GroupPointData>().Select(p => (object)p.GroupDescription).ToArray();
                clock.InnerGroups = _innerValues;
            }
            return base.SetupGraph(display, graph);
        }

        /// <summary>The groups hold single values, so the graphs read a bin size (0: unique) rather than aoristic weights.</summary>
        public override bool SetProperty(string strProperty, object propValue)
        {
            if (strProperty != "Bin Size")
                return base.SetProperty(strProperty, propValue);
            // The value must be a boxed float. Unboxing a double or int here throws
            // InvalidCastException.
            _binSize = (float)propValue;
            return true;
        }

        public override object GetProperty(string strProperty)
        {
            return strProperty == "Bin Size" ? _binSize : base.GetProperty(strProperty);
        }
    }

    /// <summary>A box plot: per group, its median (the group's points are kept for the box and whiskers).</summary>
    public class GraphBoxAndWisker : GraphVerticalBar
    {
    }

    /// <summary>The least-squares line (Y = A + B X) through a graph's points, drawn over its X range.</summary>
    public class RegressionLinePlot : IDerrivedPoints
    {
        private readonly IGraph _source;
        private readonly PropertyBag _userProperties = new PropertyBag();
        private bool _recreate = true;
        private Points _created;

        public event EventHandler OnPointsCreated;

        public RegressionLinePlot(IGraph source)
        {
            _source = source;
        }

        public double CoeffA { get; private set; }
        public double CoeffB { get; private set; }

        /// <summary>
        /// Setting false is ignored. Only CreatePoints clears the flag, once the line is built.
        /// </summary>
        public bool RecreatePoints { get { return _recreate; } set { if (value) _recreate = true; } }
        public string FieldKey { get { return string.Empty; } }
        public string FieldX { get { return string.Empty; } }
        public string FieldY { get { return string.Empty; } }
        public string FieldZ { get { return string.Empty; } }
        public string FieldGroup { get { return string.Empty; } }
        public Points CachePoints { get { return _source.DataSource; } }
        public ITableStore DataTable { get { return _source.GetPointBackingStore(); } }
        public bool LogX { get; set; }
        public bool LogY { get; set; }
        public PropertyBag UserProperties { get { return _userProperties; } }

        public bool Init(ITableStore dataTable, Points cachePoints, string strKey, string strX, string strY, string strZ, string strGroup)
        {
            return true;
        }

        public bool SetProperty(string strProperty, object propValue) { return false; }
        public object GetProperty(string strProperty) { return null; }
        public AxisType AxisXType(IGraph graph) { return AxisType.Linear; }
        public AxisType AxisYType(IGraph graph) { return AxisType.Linear; }
        public string[] AxisXLabels(IGraph graph) { return null; }
        public string[] AxisYLabels(IGraph graph) { return null; }

        public bool SetupGraph(IGraphDisplay display, IGraph graph)
        {
            graph.DataMemberX = 0;
            // The line's points hold X as value 0 and Y as value 1.
            graph.DataMemberY = 1;
            return true;
        }

        public Points CreatePoints()
        {
            if (_created != null && !_recreate)
                return _created;
            List<double> xs = new List<double>(), ys = new List<double>();
            foreach (IPointData point in _source.DataSource)
            {
                float x = point[_source.DataMemberX], y = point[_source.DataMemberY];
                // NaN or infinite coordinates are skipped so they cannot turn the sums and the X
                // range into NaN.
                if (float.IsNaN(x) || float.IsNaN(y) || float.IsInfinity(x) || float.IsInfinity(y))
                    continue;
                xs.Add(x);
                ys.Add(y);
            }
            _created = PointsFactory.CreatePoints(Resource.LabelRegressionLine, 2);
            // With fewer than two usable points the line has no points, and CoeffA and CoeffB keep
            // their earlier values.
            if (xs.Count > 1)
            {
                double mx = xs.Average(), my = ys.Average();
                double sxy = 0, sxx = 0;
                for (int i = 0; i < xs.Count; i++)
                {
                    sxy += (xs[i] - mx) * (ys[i] - my);
                    sxx += (xs[i] - mx) * (xs[i] - mx);
                }
                // If every X is equal, sxx is 0, so the slope is 0 and the line sits flat at the
                // mean Y. Example: points (0,1), (1,3), (2,5) give means 1 and 3, sxy 4 and sxx 2.
                // So B is 2, A is 1, and the line runs from (0,1) to (2,5).
                CoeffB = sxx == 0 ? 0 : sxy / sxx;
                CoeffA = my - CoeffB * mx;
                // The line is drawn only across the X range of the points used.
                double min = xs.Min(), max = xs.Max();
                _created.Add(new DetachedPointData(0, (float)min, (float)(CoeffA + CoeffB * min)));
                _created.Add(new DetachedPointData(1, (float)max, (float)(CoeffA + CoeffB * max)));
            }
            _recreate = false;
            if (OnPointsCreated != null)
                OnPointsCreated(this, EventArgs.Empty);
            return _created;
        }

        public object Clone()
        {
            // The clone follows the same source graph but starts with no points and must build its
            // own.
            return new RegressionLinePlot(_source);
        }

        public void Dispose()
        {
            if (_created != null)
                _created.Dispose();
        }
    }
}
