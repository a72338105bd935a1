/*
 * Builds histogram or pie points for an aoristic grouping. In this grouping each record has a time
 * span that may cover several date bins, and the record adds an equal share of one unit to each
 * bin it covers. Init chooses the group column and subscribes to the shared point cache.
 * CreatePoints asks the binning code for groups keyed either by a BinResult or by a string for
 * undated records, lays out one GroupPointData per contiguous bin from CaptureGroupValues, and
 * sums the weights into those points. Property setters and cache moves raise RecreatePoints, and
 * only a completed CreatePoints lowers it; SetupGraph, the axis methods and GetDescripton then
 * read the built bins to title and label the graph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows;
using Galrono.Windows.Forms;
using Galrono.Graph;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Keeps the grouping settings and the last built points for one table and one point cache,
    /// which Init supplies.
    /// </summary>
    public class AoristicGroupedPlot : IDerrivedGroupedPoints
    {
        /// <summary>
        /// Key in the group column's ExtendedProperties whose presence marks the column as
        /// aoristic; CreatePoints throws for a group column without it.
        /// </summary>
        private const int PROP_COLUMN_AORISTIC = 799;
        /// <summary>
        /// Keys in the same ExtendedProperties whose values are read as strings and passed to the
        /// binning query as the start and end columns of each record's span.
        /// </summary>
        private const int PROP_COLUMN_AORISTIC_START = 780;
        private const int PROP_COLUMN_AORISTIC_END = 781;

        /// <summary>
        /// Bin values in display order: DateTime bin starts with no gaps between them, then the
        /// null label string if any record is undated; entry i here matches point i in
        /// _createdPoints.
        /// </summary>
        protected List<Object> _groupValues = new List<object>();
        /// <summary>
        /// Source points supplied to Init; Dispose releases them unless _sharesPointCache is set.
        /// </summary>
        protected Points _pointCache;
        /// <summary>
        /// One GroupPointData per entry of _groupValues, replaced on each rebuild and owned by this
        /// instance.
        /// </summary>
        protected Points _createdPoints;
        protected ITableStore _dataTable;
        protected string _strY = "", _strX = "", _strKey = "", _strGroup = "";
        /// <summary>
        /// In NewGroupPoint the auto flags decide whether X or Y holds the bin's 1-based index or
        /// its count; _bIndependentBin is also passed to each GroupPointData and turns on unique
        /// colouring after a build.
        /// </summary>
        protected bool _bAutoXIndex, _bAutoYIndex, _bAutoXCount, _bAutoYCount, _bGroupPlotted, _bPositionDependentOnSubPoints, _bIndependentBin;
        protected Type _graphType;
        protected bool _recreatePoints;
        protected double _min, _max;
        protected bool _cumulative;
        protected PropertyBag _userProperties = new PropertyBag();
        /// <summary>
        /// Bins default to whole calendar years until AoristicBinSize or SetProperty changes them.
        /// </summary>
        protected DateTimeGrouping _aoristicBinSize = DateTimeGrouping.Year;

        public DateTimeGrouping AoristicBinSize
        {
            get { return _aoristicBinSize; }
            set
            {
                // Assigning the current size again keeps the built points instead of forcing a
                // rebuild.
                if (_aoristicBinSize == value) { return; }
                _aoristicBinSize = value;
                RecreatePoints = true;
            }
        }

        /// <summary>
        ///  Should we show the commutative sums
        /// </summary>
        public bool Cumulative
        {
            get { return _cumulative; }
            set
            {
                // Unlike AoristicBinSize, this setter raises RecreatePoints even when the value is
                // unchanged.
                _cumulative = value;
                RecreatePoints = true;
            }
        }

        public bool AutoXIndex
        {
            get { return _bAutoXIndex; }

            set { _bAutoXIndex = value; }
        }

        public bool AutoYIndex
        {
            get { return _bAutoYIndex; }

            set { _bAutoYIndex = value; }
        }

        public bool AutoXCount
        {
            get { return _bAutoXCount; }

            set { _bAutoXCount = value; }
        }

        public bool AutoYCount
        {
            get { return _bAutoYCount; }

            set { _bAutoYCount = value; }
        }

        /// <summary>
        /// The flag is sticky: assigning false is ignored, so only CreatePoints can clear it, and
        /// it does so only after a run that was not aborted.
        /// </summary>
        public bool RecreatePoints
        {
            get { return _recreatePoints; }
            set { if (value) { _recreatePoints = true; } }
        }

        public string FieldKey
        {
            get { return _strKey; }
        }

        public string FieldX
        {
            get { return _strX; }
        }

        public string FieldY
        {
            get { return _strY; }
            // Changing Y does not raise RecreatePoints, unlike FieldGroup, so the built bins stay
            // until something else flags a rebuild.
            set { _strY = value; }
        }

        public string FieldZ
        {
            get { return ""; }
        }

        public string FieldGroup
        {
            get { return _strGroup; }
            set { _strGroup = value; RecreatePoints = true; }
        }

        public Object[] GroupValues
        {
            get
            {
                // Builds the points first when they are stale, so the labels match the current
                // data and bin size.
                if (_recreatePoints) { CreatePoints(); }
                Object[] aoGroupValues = _groupValues.ToArray();
                for (int nIndex = 0; nIndex < aoGroupValues.Length; nIndex++)
                {
                    // Each bin value becomes its display label for the current bin size; the null
                    // label string passes through unchanged by way of ToString.
                    aoGroupValues[nIndex] = GetDescripton(aoGroupValues[nIndex], _aoristicBinSize);
                }
                return aoGroupValues;
            }
        }

        public Points CachePoints
        {
            get { return _pointCache; }
        }

        public ITableStore DataTable
        {
            get { return _dataTable; }
        }

        public bool LogX
        {
            get { return false; }
            set
            {
                // Only true throws, so code that sets false on every plot type keeps working.
                if (value) { throw new NotImplementedException("LogX can not be set on aoristic groups"); }
            }
        }

        public bool LogY
        {
            get { return false; }
            set
            {
                if (value) { throw new NotImplementedException("LogY can not be set on aoristic groups"); }
            }
        }

        public PropertyBag UserProperties
        {
            get { return _userProperties; }
        }

        /// <summary>
        /// The flags are taken as given here; _bPositionDependentOnSubPoints and _bIndependentBin
        /// keep their default false.
        /// </summary>
        public AoristicGroupedPlot(Type graphType, bool bGroupPlotted, bool bAutoXIndex, bool bAutoYIndex, bool bAutoXCount, bool bAutoYCount)
        {
            _graphType = graphType;
            _bGroupPlotted = bGroupPlotted;
            _bAutoXIndex = bAutoXIndex;
            _bAutoYIndex = bAutoYIndex;
            _bAutoXCount = bAutoXCount;
            _bAutoYCount = bAutoYCount;
        }

        /// <summary>
        /// Derives the flags from the graph type: a vertical histogram counts on Y with the index
        /// on X, a horizontal one swaps the two axes, and a pie counts like the vertical histogram
        /// but with independent bins, so each slice is coloured on its own. Any other graph type
        /// leaves every flag false, and NewGroupPoint then keeps the X and Y set by the
        /// GroupPointData constructor.
        /// </summary>
        public AoristicGroupedPlot(Type graphType)
        {
            _graphType = graphType;
            if (_graphType == typeof(GraphVerticalHistogram))
            {
                _bGroupPlotted = true;
                _bPositionDependentOnSubPoints = false;
                _bIndependentBin = false;
                _bAutoXIndex = true;
                _bAutoYCount = true;
            }
            else if (_graphType == typeof(GraphHorizontalHistogram))
            {
                _bGroupPlotted = true;
                _bPositionDependentOnSubPoints = false;
                _bIndependentBin = false;
                _bAutoYIndex = true;
                _bAutoXCount = true;
            }
            else if (_graphType == typeof(GraphPie))
            {
                _bGroupPlotted = true;
                _bPositionDependentOnSubPoints = false;
                _bIndependentBin = true;
                _bAutoXIndex = true;
                _bAutoYCount = true;
            }
        }

        #region IDisposable implementation

        ~AoristicGroupedPlot()
        {
            // On the finalizer path _dataTable is left alone, but the point containers are still
            // disposed.
            Dispose(false);
        }
        private bool _isDisposed = false;
        protected bool _sharesPointCache = false;
        /// <summary>
        /// The point cache handed to Init is disposed here as well, on both the Dispose and the
        /// finalizer path. A clone shares that cache with the plot it was cloned from and leaves
        /// it undisposed.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // managed
                    _dataTable = null;
                }
                // unmanaged
                if (_pointCache != null) { if (!_sharesPointCache) { _pointCache.Dispose(); } _pointCache = null; }
                // Created points belong to this instance alone, so they are disposed whether or
                // not the cache is shared.
                if (_createdPoints != null) { _createdPoints.Dispose(); _createdPoints = null; }
                // Marks the instance so later calls, including the finalizer, do nothing.
                _isDisposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is skipped after an explicit Dispose, so nothing is disposed twice.
            GC.SuppressFinalize(this);
        }
        #endregion

        public virtual object Clone()
        {
            // The single-argument constructor is used, so the clone's flags come from the graph
            // type again rather than from this instance.
            AoristicGroupedPlot graphPlotClone = new AoristicGroupedPlot(_graphType);
            // Init subscribes the clone to the same cache's OnLocationChanged and marks it stale,
            // so the clone later builds its own _createdPoints; an empty Z selects the two-column
            // cache setup.
            graphPlotClone.Init(_dataTable, _pointCache, _strKey, _strX, _strY, string.Empty, _strGroup);
            // Set after Init so that disposing the clone leaves the cache shared with this plot
            // undisposed.
            graphPlotClone._sharesPointCache = true;
            graphPlotClone.Cumulative = Cumulative;
            graphPlotClone.AoristicBinSize=AoristicBinSize;
            return graphPlotClone;
        }

        public virtual bool Init(ITableStore dataTable, Points cachePoints, string strKey, string strX, string strY, string strZ, string strGroup)
        {
            bool bSuccess = true;
            _strY = strY;
            _strX = strX;
            _strKey = strKey;
            // Box-and-whisker plots take the group only from X, when X differs from the key, or
            // from the explicit group name.
            if (_graphType == typeof(GraphBoxAndWisker))
            {
                if ((strX.Length > 0) && (strX != strKey)) { _strGroup = strX; }
                else { _strGroup = strGroup; }
            }
            else
            {
                // For other graphs the first match wins: X if it differs from the key, Y if it
                // differs from the key, the group name, then X or Y even when it equals the key.
                // For example, an X equal to the key and a Y that names another column make Y the
                // group. If all of them are empty, _strGroup keeps its earlier value.
                if ((strX.Length > 0) && (strX != strKey)) { _strGroup = strX; }
                else if ((strY.Length > 0) && (strY != strKey)) { _strGroup = strY; }
                else if (!string.IsNullOrEmpty(strGroup)) { _strGroup = strGroup; }
                else if (!string.IsNullOrEmpty(strX)) { _strGroup = strX; }
                else if (!string.IsNullOrEmpty(strY)) { _strGroup = strY; }
            }

            _dataTable = dataTable;
            _pointCache = cachePoints;
            _recreatePoints = true;
            // Any move of a cached point raises RecreatePoints, so the next read rebuilds the
            // bins.
            _pointCache.OnLocationChanged += new PointChangedHandler(pointCache_OnLocationChanged);
            // strZ must not be null. The cache columns are looked up from strY, strZ and the
            // strGroup argument as passed, not from the _strGroup chosen above.
            if (strZ.Length > 0)
            {
                GraphDisplay.CacheInitColumns(dataTable, cachePoints
                                     , (short)dataTable.Columns.IndexOf(strY)
                                     , (short)dataTable.Columns.IndexOf(strZ)
                                     , (short)dataTable.Columns.IndexOf(strGroup));
            }
            else
            {
                GraphDisplay.CacheInitColumns(dataTable, cachePoints
                                    , (short)dataTable.Columns.IndexOf(strY)
                                    , (short)dataTable.Columns.IndexOf(strGroup));
            }
            return bSuccess;
        }

        private void pointCache_OnLocationChanged(object obj, PointChangedEventArgs args)
        {
            // Only flags the points here; the rebuild waits for the next CreatePoints or
            // GroupValues call.
            RecreatePoints = true;
        }

        protected void AddProperties()
        {
            // Both handlers route through GetProperty and SetProperty by display name, so the
            // names given to PropertySpec here must match the strings those methods compare.
            _userProperties.GetValue += new PropertySpecEventHandler(UserProperties_GetValue);
            _userProperties.SetValue += new PropertySpecEventHandler(UserProperties_SetValue);
            _userProperties.Properties.Add(new PropertySpec("Aoristic Bin Size", typeof(DateTimeGrouping), "Grouped Plot", "Aoristic Bin Size", AoristicBinSize));
            _userProperties.Properties.Add(new PropertySpec("Cumulative", typeof(bool), "Grouped Plot", "Show cumulative counts", Cumulative));
        }

        protected void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
        {
            Object oValue = GetProperty(e.Property.Name);
            // GetProperty returns null for an unknown name, and then the value already in the
            // event args is kept.
            if (oValue != null) { e.Value = oValue; }
        }

        protected void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
        {
            SetProperty(e.Property.Name, e.Value);
        }

        /// <summary>
        /// Returns true only for a recognised name. propValue is cast directly, so a value of the
        /// wrong type throws InvalidCastException.
        /// </summary>
        public virtual bool SetProperty(string strProperty, object propValue)
        {
            bool bReturnValue = false;

            if (strProperty == "Aoristic Bin Size")
            {
                AoristicBinSize = (DateTimeGrouping)propValue;
                bReturnValue = true;
            }
            else if (strProperty == "Cumulative")
            {
                Cumulative = (bool)propValue;
                bReturnValue = true;
            }
            return bReturnValue;
        }

        public virtual Object GetProperty(string strProperty)
        {
            if (strProperty == "Aoristic Bin Size") { return AoristicBinSize; }
            else if (strProperty == "Cumulative") { return Cumulative; }
            return null;
        }

        /// <summary>
        ///  Set Axis type depending on graph type
        /// </summary>
        /// <param name="graph"></param>
        /// <returns></returns>
        public virtual AxisType AxisXType(IGraph graph)
        {
            // The type comparison is exact, so a subclass of GraphVerticalHistogram gets a linear
            // X axis.
            if (graph.GetType() == typeof(GraphVerticalHistogram)) { return AxisType.Text; }
            return AxisType.Linear;
        }

        /// <summary>
        ///  Set Axis type depending on graph type
        /// </summary>
        /// <param name="graph"></param>
        /// <returns></returns>
        public virtual AxisType AxisYType(IGraph graph)
        {
            // The horizontal histogram puts its categories on Y, so only that exact type gets a
            // text Y axis.
            if (graph.GetType() == typeof(GraphHorizontalHistogram)) { return AxisType.Text; }
            return AxisType.Linear;
        }

        public virtual String[] AxisXLabels(IGraph graph)
        {
            // Bin labels go on X for every graph except the horizontal histogram, which shows them
            // on Y.
            if (graph.GetType() == typeof(GraphHorizontalHistogram)) { return null; }
            return GroupLabels().ToArray();
        }

        public virtual String[] AxisYLabels(IGraph graph)
        {
            if (graph.GetType() == typeof(GraphHorizontalHistogram))
            {
                return GroupLabels().ToArray();
            }
            return null;
        }

        /// <summary>
        /// Iterator: _createdPoints is read only when the result is enumerated, so CreatePoints
        /// must have built the points by then, and each element must be GroupPointData or the
        /// foreach cast throws.
        /// </summary>
        public IEnumerable<String> GroupLabels()
        {
            foreach (GroupPointData gpd in _createdPoints)
            {
                yield return gpd.GroupDescription;
            }
        }

        public virtual bool SetupGraph(IGraphDisplay display, IGraph graph)
        {
            bool bSuccess = true;
            String xTitle, yTitle;
            if (graph.GetType() == typeof(GraphVerticalHistogram))
            {
                // The count in the title is the number of bins, including the null bin, not the
                // number of records.
                if (_createdPoints != null) { xTitle = String.Format(Resource.LabelAxisGroupAndCount_0_1, _strGroup, _createdPoints.Count); }
                else { xTitle = String.Format(Resource.LabelAxisGroup_0, _strGroup); }
                yTitle = Resource.LabelAoristicWeight;
                display.XAxis.Type = AxisXType(graph);
                display.YAxis.Type = AxisYType(graph);
                // Groups is set only once bins exist; reading GroupValues here can itself run
                // CreatePoints if the points are stale.
                if (_groupValues != null && _groupValues.Count > 0)
                {
                    ((GraphVerticalHistogram)graph).Groups = GroupValues;
                }
            }
            else if (graph.GetType() == typeof(GraphHorizontalHistogram))
            {
                xTitle = Resource.LabelAoristicWeight;
                if (_createdPoints != null) { yTitle = String.Format(Resource.LabelAxisGroupAndCount_0_1, _strGroup, _createdPoints.Count); }
                else { yTitle = String.Format(Resource.LabelAxisGroup_0, _strGroup); }
                display.XAxis.Type = AxisXType(graph);
                display.YAxis.Type = AxisYType(graph);
                if (_groupValues != null && _groupValues.Count > 0)
                {
                    ((GraphHorizontalHistogram)graph).Groups = GroupValues;
                }
            }
            else
            {
                // For any other graph the titles are the raw field names, and no Groups list is
                // pushed.
                xTitle = _strGroup;
                yTitle = _strY;
                display.XAxis.Type = AxisXType(graph);
                display.YAxis.Type = AxisYType(graph);
            }
            // Member 0 is bound to X and member 1 to Y for every graph type.
            graph.DataMemberX = 0;
            graph.DataMemberY = 1;
            display.XAxis.Title = xTitle;
            display.YAxis.Title = yTitle;
            return bSuccess;
        }

        /// <summary>
        /// Fills groupValues with every bin between the earliest and latest dated item, so bins
        /// with no records still get a slot. Calendar sizes step from the bin that holds the
        /// minimum. Cyclic sizes use year 1901 as a fixed carrier year and keep only the parts of
        /// the date that the bin uses.
        /// </summary>
        public static void CaptureGroupValues(List<Object> groupValues, IEnumerable<IGrouping<Object, IPointData>> groups, DateTimeGrouping binSize)
        {
            groupValues.Clear();
            DateTime minValue, maxValue;
            int nullCount;
            if (CaptureGroupsMinMaxNull(groups, out minValue, out maxValue, out nullCount))
            {
                // A set of groups that are all undated reaches this point with the sentinels still
                // in place, and then only the null label is added.
                if (minValue != DateTime.MaxValue || maxValue != DateTime.MinValue)
                {
                    switch (binSize)
                    {
                        case DateTimeGrouping.Year:
                            // Starts on January 1 of the minimum's year; a minimum in mid-year and
                            // a maximum two years later give three bins.
                            for (DateTime dt = new DateTime(minValue.Year, 1, 1); dt <= maxValue; dt = dt.AddYears(1))
                            {
                                groupValues.Add(dt);
                            }
                            break;
                        case DateTimeGrouping.Months:
                            for (DateTime dt = new DateTime(minValue.Year, minValue.Month, 1); dt <= maxValue; dt = dt.AddMonths(1))
                            {
                                groupValues.Add(dt);
                            }
                            break;
                        case DateTimeGrouping.Weeks:
                            DateTime weekStart = new DateTime(minValue.Year, minValue.Month, minValue.Day);
                            // Steps back to the Monday on or before the minimum; a minimum on a
                            // Wednesday moves back two days.
                            while (weekStart.DayOfWeek != DayOfWeek.Monday) { weekStart = weekStart.AddDays(-1); }
                            for (DateTime weekDt = weekStart; weekDt <= maxValue; weekDt = weekDt.AddDays(7))
                            {
                                groupValues.Add(weekDt);
                            }
                            break;
                        case DateTimeGrouping.Days:
                            for (DateTime dt = new DateTime(minValue.Year, minValue.Month, minValue.Day); dt <= maxValue; dt = dt.AddDays(1))
                            {
                                groupValues.Add(dt);
                            }
                            break;
                        case DateTimeGrouping.Hours:
                            for (DateTime dt = new DateTime(minValue.Year, minValue.Month, minValue.Day, minValue.Hour, 0, 0); dt <= maxValue; dt = dt.AddHours(1))
                            {
                                groupValues.Add(dt);
                            }
                            break;
                        case DateTimeGrouping.Minutes:
                            for (DateTime dt = new DateTime(minValue.Year, minValue.Month, minValue.Day, minValue.Hour, minValue.Minute, 0); dt <= maxValue; dt = dt.AddMinutes(1))
                            {
                                groupValues.Add(dt);
                            }
                            break;
                        case DateTimeGrouping.Month:
                            // Runs from the month of the earliest item to the month of the latest
                            // item, both placed in 1901, stepping one month at a time.
                            for (DateTime minDt = new DateTime(1901, minValue.Month, 1), maxDt = new DateTime(1901, maxValue.Month, 1), dt = minDt; dt <= maxDt; dt = dt.AddMonths(1))
                            {
                                groupValues.Add(dt);
                            }
                            break;
                        case DateTimeGrouping.DayOfYear:
                            // Walks one day at a time from the earliest item's month and day to
                            // the latest item's, both placed in 1901.
                            for (DateTime minDt = new DateTime(1901, minValue.Month, minValue.Day), maxDt = new DateTime(1901, maxValue.Month, maxValue.Day), dt = minDt; dt <= maxDt; dt = dt.AddDays(1))
                            {
                                groupValues.Add(new DateTime(1901, 1, 1).AddDays(dt.DayOfYear - 1));
                            }
                            break;
                        case DateTimeGrouping.DayOfMonth:
                            // December is used as the carrier month because its 31 days fit any
                            // day of the month.
                            for (DateTime minDt = new DateTime(1901, 12, minValue.Day), maxDt = new DateTime(1901, 12, maxValue.Day), dt = minDt; dt <= maxDt; dt = dt.AddDays(1))
                            {
                                groupValues.Add(dt);
                            }
                            break;
                        case DateTimeGrouping.DayOfWeek:
                            // Seven fixed values, one per weekday, added with Monday first and the
                            // Sunday value last; GetDescripton reads only their DayOfWeek.
                            groupValues.Add(new DateTime(1901, 1, 7));
                            groupValues.Add(new DateTime(1901, 1, 8));
                            groupValues.Add(new DateTime(1901, 1, 9));
                            groupValues.Add(new DateTime(1901, 1, 10));
                            groupValues.Add(new DateTime(1901, 1, 11));
                            groupValues.Add(new DateTime(1901, 1, 12));
                            groupValues.Add(new DateTime(1901, 1, 6));
                            break;
                        case DateTimeGrouping.AmPm:
                            // One value on each side of noon; GetDescripton splits them at hour
                            // 12.
                            groupValues.Add(new DateTime(1901, 1, 1, 0, 1, 0));
                            groupValues.Add(new DateTime(1901, 1, 1, 12, 1, 0));
                            break;
                        case DateTimeGrouping.Hour:
                            {
                                DateTime minDt = new DateTime(1901, 1, 1, minValue.Hour, 0, 0), maxDt = new DateTime(1901, 1, 1, maxValue.Hour, 0, 0);
                                // Wraps past midnight: a minimum hour of 22 and a maximum hour of
                                // 2 move maxDt to the next day, giving the bins 22, 23, 0, 1 and
                                // 2.
                                if (minDt.Hour > maxDt.Hour) { maxDt = maxDt.AddDays(1); }
                                for (DateTime dt = minDt; dt <= maxDt; dt = dt.AddHours(1))
                                {
                                    groupValues.Add(dt);
                                }
                                break;
                            }
                        case DateTimeGrouping.Minute:
                            {
                                DateTime minDt = new DateTime(1901, 1, 1, 0, minValue.Minute, 0), maxDt = new DateTime(1901, 1, 1, 0, maxValue.Minute, 0);
                                // The same wrap applies to minutes: a minimum of 58 and a maximum
                                // of 1 give the bins 58, 59, 0 and 1.
                                if (minDt.Minute > maxDt.Minute) { maxDt = maxDt.AddHours(1); }
                                for (DateTime dt = minDt; dt <= maxDt; dt = dt.AddMinutes(1))
                                {
                                    groupValues.Add(dt);
                                }
                                break;
                            }
                        case DateTimeGrouping.Second:
                            {
                                DateTime minDt = new DateTime(1901, 1, 1, 0, 0, minValue.Second), maxDt = new DateTime(1901, 1, 1, 0, 0, maxValue.Second);
                                // The same wrap applies to seconds, moving maxDt into the
                                // following minute.
                                if (minDt.Second > maxDt.Second) { maxDt = maxDt.AddMinutes(1); }
                                for (DateTime dt = minDt; dt <= maxDt; dt = dt.AddSeconds(1))
                                {
                                    groupValues.Add(dt);
                                }
                                break;
                            }
                        default:
                            // Every DateTimeGrouping value handled above has a case; any other
                            // value throws.
                            throw new Exception("Unknown bin size");
                    }
                }
                if (nullCount > 0)
                {
                    // Appended last, which CreatePoints relies on when it puts undated records
                    // into the final point.
                    groupValues.Add(Resource.NullLabel);
                }
            }
        }

        /// <summary>
        /// Scans the groups once: a string key counts as one undated group, and every other key is
        /// cast to BinResult, whose Items widen the range. Returns false only when no group added
        /// anything. A BinResult with no Items leaves the sentinels unchanged.
        /// </summary>
        public static bool CaptureGroupsMinMaxNull(IEnumerable<IGrouping<Object, IPointData>> groups, out DateTime minValue, out DateTime maxValue, out Int32 nullCount)
        {
            minValue = DateTime.MaxValue;
            maxValue = DateTime.MinValue;
            nullCount = 0;
            foreach (IGrouping<Object, IPointData> nextGroup in groups)
            {
                if (nextGroup.Key is String)
                {
                    nullCount++;
                }
                else
                {
                    BinResult br = (BinResult)nextGroup.Key;
                    foreach(DateTime dt in br.Items)
                    {
                        if (dt < minValue) { minValue = dt; }
                        if (dt > maxValue) { maxValue = dt; }
                    }
                }
            }
            if (minValue == DateTime.MaxValue && maxValue == DateTime.MinValue && nullCount == 0) { return false; }
            return true;
        }

        public virtual Points CreatePoints()
        {
            short oTableIndexY = (short)_dataTable.Columns.IndexOf(_strY);
            short oTableIndexG = (short)_dataTable.Columns.IndexOf(_strGroup);
            IProgressCallback callback = GraphingForm.Progress;
            Int32 nUpdateProgress = 1;

            // Returns the cached result unless it is missing or flagged stale.
            if (_createdPoints != null && !_recreatePoints) { return _createdPoints; }

            // get rid of the old data if we already have some
            if (_createdPoints != null) { _createdPoints.Dispose(); }

            IEnumerable<IGrouping<Object, IPointData>> groups;
            // The group column must be aoristic; its extended properties supply the names of the
            // span's start and end columns.
            if (!string.IsNullOrEmpty(_strGroup) && _dataTable.Columns[_strGroup].ExtendedProperties.Contains(PROP_COLUMN_AORISTIC))
            {
                String start = (String)_dataTable.Columns[_strGroup].ExtendedProperties[PROP_COLUMN_AORISTIC_START];
                String end = (String)_dataTable.Columns[_strGroup].ExtendedProperties[PROP_COLUMN_AORISTIC_END];
                groups = BinningMethods.InitAoristicFilterQuery(_pointCache, _dataTable, start, end, _aoristicBinSize);
                BinResultComparer brc = new BinResultComparer();
            }
            else
            {
                throw new Exception("Aoristic groups do not support normal columns, they must have an aoristic column");
            }
            // Count() runs through the groups here, and they are run through again in
            // CaptureGroupValues and in the summing loop below.
            Int32 groupCount = groups.Count();
            if (callback != null)
            {
                callback.Begin(0, groupCount);
                // An abort before building leaves _createdPoints null and returns null;
                // _recreatePoints stays set, so the next call tries again.
                if (callback.IsAborting) { callback.End(); _createdPoints = null; return null; }
                callback.SetText(Resource.ProgressGroupedPoints);
                // Progress is stepped roughly DEFAULT_UPDATE_COUNT times; when there are fewer
                // groups than that, the step is 1.
                nUpdateProgress = groupCount / Util.DEFAULT_UPDATE_COUNT;
                if (nUpdateProgress < 1) { nUpdateProgress = 1; }
            }
            // The capacity is the number of groups, which can differ from the number of bins added
            // below.
            _createdPoints = PointsFactory.CreatePoints(Resource.LabelPointsGroupPlot, groupCount);

            // now capture the range of values, including gaps
            CaptureGroupValues(_groupValues, groups, _aoristicBinSize);

            // create some null points so we have a spot for each
            // bin size, we can then increment the values for counts
            // and fill in points if we need to
            Int32 nGroupIndex = 0;
            foreach (Object o in _groupValues)
            {
                Points poGroupPoints = PointsFactory.CreateAoristicPoints(Resource.LabelPointsGroupPlotSubPoints, 0);
                // Each bin starts with weight 0 and an empty aoristic sub-point list;
                // NewGroupPoint puts it at index plus one on the index axis.
                _createdPoints.Add(NewGroupPoint(0F, nGroupIndex, poGroupPoints, GetDescripton(o, _aoristicBinSize),_bIndependentBin));
                nGroupIndex++;
            }
            // Placeholders for a count along X hold the position in Y, so swap them now and let
            // the swap below move the weight into X and the position back into Y.
            if (_bAutoXCount)
            {
                SwitchXYValuesInPoints(_createdPoints);
            }

            // now total the points in the groups
            // first add the null'd points buffer
            int nEmptyBuffer = _createdPoints.Count - 1;
            float emptyPointsBuffer = 1;
            float groupPointSizeAdj = 1;
            nGroupIndex = 0;
            foreach (IGrouping<Object, IPointData> nextGroup in groups)
            {
                if (nextGroup.Key is String)
                {
                    // Undated records are not spread: each counts as one whole unit in the null
                    // bin.
                    emptyPointsBuffer = nextGroup.Count();
                    ((GroupPointData)_createdPoints[nEmptyBuffer]).GroupPoints.AddRange(nextGroup);
                    _createdPoints[nEmptyBuffer].Y += emptyPointsBuffer;
                }
                else
                {
                    BinResult br = (BinResult)nextGroup.Key;
                    // The weight is split evenly over the bins the key covers: 4 records spanning
                    // 2 bins give an adjustment of 0.5 and add 2 to each of the two bins.
                    groupPointSizeAdj = 1f/br.Items.Length;
                    emptyPointsBuffer = groupPointSizeAdj * nextGroup.Count();
                    foreach (DateTime dt in br.Items)
                    {
                        // Each item must equal a bin value produced by CaptureGroupValues, because
                        // the match is made by equality.
                        nGroupIndex = _groupValues.IndexOf(dt);
                        _createdPoints[nGroupIndex].Y += emptyPointsBuffer;
                        ((AoristicPoints)(((GroupPointData)_createdPoints[nGroupIndex]).GroupPoints)).AddAoristicWeightedRange(nextGroup,groupPointSizeAdj);
                    }
                }
                if (callback != null && (nGroupIndex % nUpdateProgress) == 0)
                {
                    callback.StepTo(nGroupIndex);
                    if (callback.IsAborting) { break; }
                }
                nGroupIndex += 1;
            }

            // In cumulative mode each dated bin adds the running total of the bins before it.
            if (_cumulative)
            {
                // The null bin is left out of the running total; dated weights of 1, 2 and 3
                // become 1, 3 and 6.
                int nDatedBins = _groupValues.Count - (_groupValues.Contains(Resource.NullLabel) ? 1 : 0);
                for (int nBin = 1; nBin < nDatedBins; nBin++)
                {
                    _createdPoints[nBin].Y += _createdPoints[nBin - 1].Y;
                }
            }
            if (_bAutoXCount)
            {
                // Moves the summed weight back into X for graphs that count along X.
                SwitchXYValuesInPoints(_createdPoints);
            }
            if (callback != null)
            {
                callback.End();
            }
            // An aborted run keeps the flag so the next call rebuilds, and a completed run clears
            // it.
            _recreatePoints = callback != null && callback.IsAborting;
            if (_bIndependentBin)
            {
                // Independent bins, as for a pie, give each point its own colour.
                GraphingForm.Instance.ColorPanel.ColorPointsUnique(_createdPoints, GraphingForm.Progress);
            }

            // Listeners run after the weights, the swap and the colouring are complete.
            TriggerOnPointsCreated();

            return _createdPoints;
        }
        public event EventHandler OnPointsCreated;

        protected void TriggerOnPointsCreated()
        {
            if (OnPointsCreated != null)
            {
                OnPointsCreated(this, EventArgs.Empty);
            }
        }

        #region Private Methods

        /// <summary>
        ///  Switch X and Y values,
        ///  for graph types where X has the categories
        ///  and Y has the frequency this allows counting of frequency
        ///  
        /// X=>Y; Y=>X;
        /// </summary>
        /// <param name="points"></param>
        private void SwitchXYValuesInPoints(Points points)
        {
            float temp;
            foreach (IPointData point in points)
            {
                temp = point.X;
                point.X = point.Y;
                point.Y = temp;
            }
        }

        /// <summary>
        /// Collects the names in a key that no created point already uses as its GroupDescription:
        /// each element of an IBinResult, the description of a BinRange, each range of a
        /// BinRangeResult, or else the key's ToString. Names are checked against createdPoints
        /// only, not against each other. Returns true when at least one name was found.
        /// </summary>
        private bool HasNewGroups(IGrouping<Object, IPointData> nextGroup, Points createdPoints, out String[] groupsToCreate)
        {
            String newKeyName;
            List<String> groupsToAdd = new List<string>();
            if (nextGroup.Key is IBinResult)
            {
                IBinResult ibr = (IBinResult)nextGroup.Key;
                for (int rangeIndex = 0, rangeMax = ibr.Count; rangeIndex < rangeMax; rangeIndex++)
                {
                    newKeyName = ibr[rangeIndex].ToString();
                    if (!DoesMatchingGroupExist(newKeyName, createdPoints))
                    {
                        groupsToAdd.Add(newKeyName);
                    }
                }
            }
            else if (nextGroup.Key is BinRange)
            {
                newKeyName = ((BinRange)nextGroup.Key).Description;
                if (!DoesMatchingGroupExist(newKeyName, createdPoints))
                {
                    groupsToAdd.Add(newKeyName);
                }
            }
            else if (nextGroup.Key is BinRangeResult)
            {
                foreach (BinRange range in ((BinRangeResult)nextGroup.Key).Items)
                {
                    newKeyName = range.Description;
                    if (!DoesMatchingGroupExist(newKeyName, createdPoints))
                    {
                        groupsToAdd.Add(newKeyName);
                    }
                }
            }
            else
            {
                newKeyName = nextGroup.Key.ToString();
                if (!DoesMatchingGroupExist(newKeyName, createdPoints))
                {
                    groupsToAdd.Add(newKeyName);
                }
            }
            groupsToCreate = groupsToAdd.ToArray();
            return groupsToCreate.Length > 0;
        }

        /// <summary>
        /// Linear scan with exact, case-sensitive string equality on GroupDescription.
        /// </summary>
        private bool DoesMatchingGroupExist(String matchingGroupName, Points createdPoints)
        {
            foreach (GroupPointData gpd in createdPoints)
            {
                if (gpd.GroupDescription == matchingGroupName) { return true; }
            }
            return false;
        }

        /// <summary>
        /// In cumulative mode a group's sub-points begin with all sub-points of the last created
        /// group, so each list holds everything before it plus its own records.
        /// </summary>
        private Points NewPointsCollection(IGrouping<Object, IPointData> nextGroup)
        {
            Points poGroupPoints = PointsFactory.CreatePoints(Resource.LabelPointsGroupPlotSubPoints, nextGroup.Count());
            if (_cumulative && _createdPoints.Count > 0)
            {
                GroupPointData gpd = _createdPoints[_createdPoints.Count - 1] as GroupPointData;
                // create a new array with the last set of points in it
                // then add the points for this set to that last set
                poGroupPoints.AddRange(gpd.GroupPoints);
            }
            poGroupPoints.AddRange(nextGroup);
            return poGroupPoints;
        }

        protected GroupPointData NewGroupPoint(float baseAutoIndex, int nGroupIndex, Points subPoints, String strGroupDescription, bool bIndependentBin)
        {
            GroupPointData gp = new GroupPointData(nGroupIndex, subPoints, strGroupDescription, _bGroupPlotted, _bPositionDependentOnSubPoints, bIndependentBin);
            if (_bGroupPlotted)
            {
                // Index positions are 1-based and offset by baseAutoIndex. A count takes the
                // sub-point count at creation time, which is 0 for the placeholders that
                // CreatePoints makes.
                if (_bAutoXIndex) { gp.X = baseAutoIndex + (nGroupIndex + 1); }
                else if (_bAutoXCount) { gp.X = subPoints.Count; }
                if (_bAutoYIndex) { gp.Y = baseAutoIndex + (nGroupIndex + 1); }
                else if (_bAutoYCount) { gp.Y = subPoints.Count; }
            }
            return gp;
        }

        /// <summary>
        /// Turns a bin value into its axis or legend label; DateTime keys are formatted for the bin
        /// size, and anything else uses ToString.
        /// </summary>
        public static String GetDescripton(Object key, DateTimeGrouping binSize)
        {
            if (key is DateTime)
            {
                DateTime dtKey = (DateTime)key;
                switch (binSize)
                {
                    case DateTimeGrouping.Year:
                        return dtKey.Year.ToString();
                    case DateTimeGrouping.Months:
                        // MONTHS is indexed from 0, so January is element Month - 1.
                        return string.Format("{0} {1}", BinningMethods.MONTHS[dtKey.Month - 1], dtKey.Year);
                    case DateTimeGrouping.Weeks:
                        return dtKey.ToShortDateString();
                    case DateTimeGrouping.Days:
                        return dtKey.ToShortDateString();
                    case DateTimeGrouping.Hours:
                        // Hours bins from CaptureGroupValues keep the data's own year, so they use
                        // the full date and time string, while a 1901 value shows only the time.
                        if (dtKey.Year == 1901)
                        {
                            return dtKey.ToShortTimeString();
                        }
                        else
                        {
                            return dtKey.ToString();
                        }
                    case DateTimeGrouping.Minutes:
                        return dtKey.ToShortTimeString();
                    case DateTimeGrouping.Month:
                        return BinningMethods.MONTHS[dtKey.Month - 1];
                    case DateTimeGrouping.DayOfYear:
                        return dtKey.DayOfYear.ToString();
                    case DateTimeGrouping.DayOfMonth:
                        return dtKey.Day.ToString();
                    case DateTimeGrouping.DayOfWeek:
                        // WEEKDAYS is indexed by the DayOfWeek enum, in which Sunday is 0.
                        return BinningMethods.WEEKDAYS[(int)dtKey.DayOfWeek];
                    case DateTimeGrouping.AmPm:
                        // Matches the two AmPm values: 00:01 gives the morning label and 12:01 the
                        // evening label.
                        if (dtKey.Hour >= 12) { return Resource.ItemTimeEvening; } else { return Resource.ItemTimeMorning; }
                    case DateTimeGrouping.Hour:
                        return dtKey.Hour.ToString();
                    case DateTimeGrouping.Minute:
                        return dtKey.Minute.ToString();
                    case DateTimeGrouping.Second:
                        return dtKey.Second.ToString();
                    default:
                        throw new Exception("Aoristic bin size not supported");
                }
            }
            else
                return key.ToString();
        }

        #endregion

        public override string ToString()
        {
            // Gives the same text as Object.ToString, which is the full type name.
            return base.ToString();
        }
    }
}
