/*
 * Draws a histogram as vertical bars, one per grouped point. Each bar's x column comes from the
 * bin its group description falls into. When a PointCreator is attached, it holds the bin settings
 * (Bin Size, Cumulative, Frequency), and every change sets ChangedPosition so the bars are
 * rebuilt. Both vertex buffers are filled in two steps: a call with a null sender allocates the
 * buffer, then calls itself with that buffer to write five vertices per bar. Drawing, the
 * selection overlay and hit testing all use GetHistogramIndex, so bars, highlights and clicks
 * agree on columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using Galrono.Graph;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Graph that counts point values into bins and displays them as vertical bars
    /// </summary>
    public class GraphVerticalHistogram : GraphVerticalBar
    {
        /// <summary>
        /// Bin size used only while no PointCreator is attached. Once one is attached, the getter
        /// reads the creator's value instead.
        /// </summary>
        protected float _fBinSize;
        /// <summary>
        /// Group values that define the bin columns, empty by default. With no groups, every bar
        /// falls back to its key position. Numeric lookup runs a binary search over this array, so
        /// numeric groups must be in ascending order.
        /// </summary>
        private object[] _groups = new object[0];
        /// <summary>
        /// Largest bar x written by the last main-buffer fill. DataBounds extends the x range to
        /// it.
        /// </summary>
        protected float _maxX;

        public object[] Groups
        {
            get { return _groups; }
            set
            {
                _groups = value;
                // New groups move every bar, so positions are flagged for rebuilding.
                ChangedPosition = true;
            }
        }

        #region Properties

        [Bindable(true)]
        [Category("Histograph Graph")]
        [Description("Size of bins to display items in")]
        public float BinSize
        {
            get
            {
                // With a PointCreator, the creator's "Bin Size" is read and _fBinSize is ignored.
                // A missing value becomes NaN, which makes GetHistogramIndex fall back to key
                // order.
                if (PointCreator != null)
                {
                    object v = PointCreator.GetProperty("Bin Size");
                    if (v != null)
                    {
                        // This is an unboxing cast, so the stored object must be a boxed float.
                        // Any other type throws.
                        return (float) v;
                    }

                    return float.NaN;
                }

                return _fBinSize;
            }
            set
            {
                _fBinSize = value;
                if (PointCreator != null)
                {
                    PointCreator.SetProperty("Bin Size", _fBinSize);
                }

                ChangedPosition = true;
            }
        }

        public bool Cumulative
        {
            // true.Equals returns false for null or a non-bool value, so a missing setting reads
            // as false instead of throwing.
            get { return PointCreator != null && true.Equals(PointCreator.GetProperty("Cumulative")); }
            set
            {
                if (PointCreator != null)
                {
                    PointCreator.SetProperty("Cumulative", value);
                }

                ChangedPosition = true;
            }
        }

        public bool Frequency
        {
            get
            {
                if (PointCreator != null)
                {
                    object v = PointCreator.GetProperty("Frequency");
                    return (v == null ? false : (bool) v);
                }

                return false;
            }
            set
            {
                // The axis is refreshed only when the creator accepted the value. ChangedPosition
                // is set either way.
                if (PointCreator != null && PointCreator.SetProperty("Frequency", value))
                {
                    UpdateAxis();
                }

                ChangedPosition = true;
            }
        }

        #endregion

        /// <summary>
        /// Initialises a new instance of the GraphVerticalHistogram class
        /// </summary>
        public GraphVerticalHistogram() : base()
        {
            // Registers three editable properties, each marked PropertyMultiGraphEditable. Each
            // default is taken from the property getter at construction time.
            int i = _userProperties.Properties.Add(new PropertySpec("Bin Size", typeof (float), "Histograph",
                "Bin size (zero = unique)", BinSize, FLOAT_EDITOR_100, (string) null));
            _userProperties.Properties[i].Attributes = new Attribute[] { new global::Graph.Graphs.PropertyMultiGraphEditable() };
            i = _userProperties.Properties.Add(new PropertySpec("Cumulative", typeof (bool), "Histograph",
                "Show cumulative counts", Cumulative));
            _userProperties.Properties[i].Attributes = new Attribute[] { new global::Graph.Graphs.PropertyMultiGraphEditable() };
            i = _userProperties.Properties.Add(new PropertySpec("Frequency", typeof (bool), "Histograph",
                "Show Frequency histogram", Frequency));
            _userProperties.Properties[i].Attributes = new Attribute[] { new global::Graph.Graphs.PropertyMultiGraphEditable() };

            _userName = "Histogram";
        }

        public override object GetProperty(string strProperty)
        {
            switch (strProperty)
            {
                case "Bin Size":
                    return BinSize;
                case "Cumulative":
                    return Cumulative;
                case "Frequency":
                    return Frequency;
                default:
                    break;
            }

            // Names not handled above go to the bar-graph base.
            return base.GetProperty(strProperty);
        }

        public override bool SetProperty(string strProperty, object value)
        {
            // The casts need the value boxed as exactly float or bool; anything else throws. Names
            // not listed here are passed to the base, whose answer becomes the result.
            bool b = true;
            switch (strProperty)
            {
                case "Bin Size":
                    BinSize = (float) value;
                    break;
                case "Cumulative":
                    Cumulative = (bool) value;
                    break;
                case "Frequency":
                    Frequency = (bool) value;
                    break;
                default:
                    b = false;
                    break;
            }

            if (!b)
            {
                b = base.SetProperty(strProperty, value);
            }

            return b;
        }

        #region Graphing

        private bool IsNumericBins()
        {
            bool b = true;
            if (PointCreator != null)
            {
               // Bins are numeric when the column named by FieldGroup in the creator's table has a
               // numeric type. With no PointCreator, they are assumed numeric.
               string f = PointCreator.FieldGroup;
               b = GraphOfGraphs.IsNumericType(PointCreator.DataTable.Columns[f].DataType);
            }

            return b;
        }

        /// <summary>
        /// Gets the bin to show the item in for the graph.
        /// </summary>
        /// <returns>The bin.</returns>
        /// <param name="pointData">Point data.</param>
        /// <param name="binSize">Bin size to use.</param>
        /// <param name="numericBins">If set to <c>true</c> the histogram bins are numeric values (e.g. 0-11 for full months or 25-35 years).</param>
        private float GetHistogramIndex(GroupPointData pointData, double binSize, bool numericBins)
        {
            try
            {
                // Binning applies only when groups exist and the bin size is not NaN. Otherwise
                // the column is Key + 1, and any exception in this method also falls back to Key +
                // 1.
                if (_groups.Length > 0 && !Double.IsNaN(binSize))
                {
                    double binValue;
                    int index;

                    if (numericBins == true && Double.TryParse(pointData.GroupDescription, out binValue))
                    {
                        // Adding half a bin moves the value to the middle of its bin, away from
                        // both inclusive edges. Take bin size 10 and groups [0, 10, 20]. The value
                        // 20 becomes 25 and matches only group 20 (index 2, column 3). Unshifted,
                        // 20 would also match group 10's upper edge.
                        binValue += binSize / 2.0f;
                        index = Array.BinarySearch(_groups, binValue, new NumericBinArrayComparer(binSize));
                        // A found index i gives column i + 1. A miss gives the insertion point
                        // instead. For groups [10, 20] with bin 10, the value -5 becomes 0, which
                        // is below every group, so it returns column 0, left of the first group.
                        return (index >= 0 ? index + 1 : ~index);
                    }

                    // Non-numeric descriptions, or any description when bins aren't numeric, are
                    // matched against each group's ToString(), and match j gives column j + 1.
                    string t = pointData.GroupDescription;
                    for (int j = 0; j < _groups.Length; j++)
                    {
                        if (t == _groups[j].ToString())
                        {
                            return j + 1;
                        }
                    }

                    return pointData.Key + 1;
                }

                return pointData.Key + 1;
            } 
            catch
            {
                return pointData.Key + 1;
            }
        }
       
        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
        {
            VertexBuffer buffer = (VertexBuffer) sender;

            // A null sender means "allocate". The old buffer is disposed, a new one is made, and
            // the method recurses with it to fill it.
            if (buffer == null)
            {
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }

                // 5 vertexs per bar
                _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device,
                    Utility.SizeOf(typeof (PositionColored), Math.Max(Count * 5, 1)),
                                                     Usage.Dynamic,
                                                     PositionColored.Format, Pool.Default);
                // Math.Max above keeps the size at least one vertex, so an empty graph (Count 0)
                // still gets a valid buffer.
                OnCreateMainVertexBuffer(_vertexBufferMain, null);
            }
            else
            {
                // Discard replaces the whole buffer. The loop writes exactly Count × 5 vertices,
                // matching the allocation.
                DataStream stream = buffer.Lock(0, 0, LockFlags.Discard);
                try
                {
                    float x, y, z = 0;

                    float colSpacing = _fSpacing * _scaleX;
                    float offsetY = _offsetY;

                    Galrono.Graph.PointData.GroupPointData pointData;
                    PositionColored[] vertexs = new PositionColored[5];
                    // calculate bin size
                    double binSize = BinSize;
                    bool numericBins = IsNumericBins();

                    // The axis is refreshed before bar positions are worked out.
                    UpdateAxis();
                    
                    ClearCacheDataBounds();
                    // Reset so _maxX reflects only this fill. Because it starts at 0, bars at
                    // negative x never raise it.
                    _maxX = 0;

                    ClearCacheDataBounds();
                    for (int i = 0; i < Count; i++)
                    {
                        // GetPointXYZ supplies the bar height y and the depth z. Its x is replaced
                        // by the histogram column.
                        pointData = (Galrono.Graph.PointData.GroupPointData)GetPointXYZ(i, out x, out y, out z);

                        // Adjust the x value for histogram numbering
                        float nBin = GetHistogramIndex(pointData, binSize, numericBins);
                        
                        // Calculate x position
                        x = nBin * colSpacing + _offsetX;
                        // The column becomes a world x. For example, bin 3, _fSpacing 2, _scaleX
                        // 1.5 and _offsetX 0 give x = 3 × 3 + 0 = 9.
                        if (x > _maxX)
                        {
                            _maxX = x;
                        }

                        // Each bar takes the colour of the bin its point falls in.
                        int dwColor = GetPointBin(i).Color.ToArgb();

                        // Five vertices per bar, matching the buffer size allocated above.
                        CreateBarVertexs(ref vertexs, dwColor, x, offsetY, y, z);

                        for (int j = 0; j < vertexs.Length; j++)
                        {
                            stream.Write(vertexs[j]);
                        }
                    }
                }
                finally
                {
                    // Unlocking in finally keeps the buffer usable even if a write throws.
                    buffer.Unlock();
                }
            }
        }

        protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs ev)
        {
            VertexBuffer buffer = (VertexBuffer) sender;
            // If no data just leave
            if (_dataSourcePointOrCache == null)
            {
                // Without a data source there is nothing to highlight, and the existing buffer is
                // left as it is.
                return;
            }

            if (buffer == null)
            {
                if (_vertexBufferSelection != null)
                {
                    _vertexBufferSelection.Dispose();
                    _vertexBufferSelection = null;
                }

                // A buffer is allocated only when something is selected, so an empty selection
                // leaves _vertexBufferSelection null. _selectionCount fixes how many bars the fill
                // may write.
                if (_dataSourcePointOrCache.Selected.Count > 0)
                {
                    _selectionCount = _dataSourcePointOrCache.Selected.Count;

                    // 5 vertexs per bar
                    _vertexBufferSelection = new VertexBuffer(_graphDisplay.DrawArgs._device,
                                                              Utility.SizeOf(typeof (PositionColored),
                                                                             _selectionCount * 5), Usage.Dynamic,
                                                              PositionColored.Format,
                                                              Pool.Default);

                    OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
                }
            }
            else
            {
                int count = _selectionCount * 5;
                DataStream stream =
                    buffer.Lock(0, Utility.SizeOf(typeof (PositionColored), count), LockFlags.Discard);
                try
                {
                    float x, y, z;
                    float fx, fy, fz;
                    int selCount = 0;

                    Galrono.Graph.PointData.GroupPointData pointData;
                    int dwColor;

                    // Create a slightly transparent variant 
                    int colorAlpha = 170;

                    float colSpacing = _fSpacing * _scaleX;
                    float offsetY = _offsetY;

                    PositionColored[] vertexs = new PositionColored[5];

                    // calculate bin size
                    double binSize = BinSize;
                    bool binSizeUndefined = double.IsNaN(binSize);
                    bool numericBins = IsNumericBins();

                    ClearCacheDataBounds();

                    foreach (IPointData selPoint in _dataSourcePointOrCache.Selected)
                    {
                        // selCount counts vertices (5 per bar). Once it reaches the locked count,
                        // further selected items are skipped so the stream is never overrun.
                        if (selCount >= count)
                            continue;

                        // Checks for abort each time selCount is a multiple of 10000, that is
                        // every 2000 bars.
                        if ((selCount % 10000) == 0 && IsAborting)
                            break;

                        pointData = (Galrono.Graph.PointData.GroupPointData)GetPointXYZByKey(selPoint.Key, out x, out y, out z);

                        // fy is the height that the selection ratio scales below.
                        PointData_GetPointXYZ_Fixed(pointData, out fx, out fy, out fz);

                        float nBin = GetHistogramIndex(pointData, binSize, numericBins);

                        // colour is based on item color of primary graph item
                        dwColor = Color.FromArgb(colorAlpha, GetPointBinByKey(selPoint.Key).Color).ToArgb();

                        x = nBin * colSpacing + _offsetX;
                        // A group with no underlying points is drawn at the baseline, with zero
                        // height.
                        if (pointData.GroupPoints.Count < 1)
                        {
                            y = _offsetY;
                        }
                        else
                        {
                            // calculate based on the underlying data
                            float selectionRatio;

                            // With no bin size (NaN), the bar's share uses aoristic weights, and
                            // GroupPoints must then be AoristicPoints. Otherwise it is selected
                            // count over total. For example, 3 of 12 selected gives 0.25; with fy
                            // 8, _scaleY 2 and _offsetY 1, y = 8 × 2 × 0.25 + 1 = 5.
                            if (binSizeUndefined)
                            {
                                selectionRatio = (((AoristicPoints)pointData.GroupPoints).AoristicSelectionWeight / ((AoristicPoints)pointData.GroupPoints).AoristicWeight); // Weighting to include aoristic uncertainty
                            }
                            else
                            {
                                selectionRatio = (float)pointData.GroupPoints.Selected.Count / (float)pointData.GroupPoints.Count;
                            }
                            y = fy * _scaleY * selectionRatio + _offsetY;
                        }

                        CreateBarVertexs(ref vertexs, dwColor, x, offsetY, y, z);

                        for (int j = 0; j < vertexs.Length; j++)
                        {
                            stream.Write(vertexs[j]);
                        }
                        selCount += 5;
                    }
                }
                finally
                {
                    buffer.Unlock();
                }
            }
        }
     
        private void UpdateAxis()
        {
            // Lets the PointCreator set up the display's axes, but only when this histogram is the
            // display's only graph.
            if (PointCreator != null)
            {
                if (Display != null && Display.Graphs.Count == 1)
                {
                    PointCreator.SetupGraph(Display, this);
                }
            }
        }

        
        #endregion

        #region Spacial Operations

        public override bool DataBounds(out Double dMinX, out Double dMinY, out Double dMinZ,
                                        out Double dMaxX, out Double dMaxY, out Double dMaxZ)
        {
            bool b = base.DataBounds(out dMinX, out dMinY, out dMinZ, out dMaxX, out dMaxY, out dMaxZ);
            // Widens x by half a bar on each side so the outer bars aren't clipped. It then
            // extends to the furthest bar drawn.
            dMinX = dMinX - (_fHalfSize * _scaleX);
            dMaxX = dMaxX + (_fHalfSize * _scaleX);
            if (_maxX > dMaxX)
            {
                dMaxX = _maxX;
            }
            // Bars rise from _offsetY, so the y range starts there, with half a bar of padding on
            // top.
            dMinY = _offsetY;
            dMaxY = dMaxY + (_fHalfSize * _scaleY);
            
            // Leaves room for every group. With 12 groups and dMaxX 8, dMaxX becomes 12 +
            // _fHalfSize × _scaleX.
            if (dMaxX < _groups.Length)
            {
                dMaxX = _groups.Length + (_fHalfSize * _scaleX);
            }

            return b;
        }

        /// <summary>
        /// Counts the bars whose top point (column x, height y) lies inside the box. It can also
        /// select them, and can collect them into pointsArray. If none match, it tests whole bar
        /// rectangles instead. Items with alpha 0 are skipped in the first two passes.
        /// </summary>
        public override int SelectWithin2D(PointF min, PointF max, List<IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            float x, y, z;
            float fx, fy, fz;
            float columnSpacingX = _fSpacing * _scaleX;
            float halfBarWidthX = _fHalfSize * _scaleX;
            Galrono.Graph.PointData.GroupPointData pointData;
            int iFound = 0;
            double binSize = BinSize;
            bool numericBins = IsNumericBins();

            if (Count < 1)
            {
                return 0;
            }

            if (pointsArray == null)
            {
                // no points - just return..
                if (!bSetSelection)
                {
                    return 0;
                }

                // just deselect
                foreach (IPointData p in _dataSourcePointOrCache)
                {
                    // Points already in the requested state are skipped, so iFound counts only
                    // points whose state changes.
                    if (p.Selected == bSelected)
                    {
                        continue;
                    }

                    pointData = (Galrono.Graph.PointData.GroupPointData)GetPointXYZByKey(p.Key, out x, out y, out z);

                    // calculate columns
                    x = GetHistogramIndex(pointData, binSize, numericBins);

                    // Calculate x position
                    x = x * columnSpacingX + _offsetX;

                    if (x >= min.X && x <= max.X && y >= min.Y && y <= max.Y)
                    {
                        Color clr = pointData.Color;
                        if (clr.A > 0)
                        {
                            ++iFound;
                            pointData.Selected = bSelected;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < Count; i++)
                {
                    pointData = (Galrono.Graph.PointData.GroupPointData)GetPointXYZ(i, out x, out y, out z);

                    // calculate columns
                    x = GetHistogramIndex(pointData, binSize, numericBins);

                    // Calculate x position
                    x = x * columnSpacingX + _offsetX;

                    if (x >= min.X && x <= max.X && y >= min.Y && y <= max.Y)
                    {
                        if (pointData.Color.A > 0)
                        {
                            ++iFound;

                            if (bSetSelection)
                            {
                                pointData.Selected = bSelected;
                            }

                            if (pointsArray != null)
                            {
                                pointsArray.Add(pointData);
                            }
                        }
                    }
                }
            }

            // If no item was found do slow detection (for small items, points etc)
            if (iFound == 0)
            {
                // Fallback hit test against each bar's full rectangle. It matches only when both
                // corners of the box fall inside one bar, as with a click where min equals max.
                RectangleF r = new RectangleF(0, 0, 0, 0);

                for (int i = 0; i < Count; i++)
                {
                    pointData = (Galrono.Graph.PointData.GroupPointData)GetPointXYZ(i, out x, out y, out z);
                    PointData_GetPointXYZ_Fixed(pointData, out fx, out fy, out fz);
                    // calculate columns
                    fx = GetHistogramIndex(pointData, binSize, numericBins);

                    // Calculate x position
                    x = fx * columnSpacingX + _offsetX;

                    // For example, x = 9 with half width 1 gives a rectangle from 8 to 10, rising
                    // from _offsetY to the bar's y.
                    r.X = (float) (x - halfBarWidthX);
                    r.Y = (float) (_offsetY);
                    r.Width = (float) (x + halfBarWidthX - r.X);
                    r.Height = (float) (y - r.Y);

                    if (r.Contains(min.X, min.Y) && r.Contains(max.X, max.Y))
                    {
                        ++iFound;

                        if (bSetSelection)
                        {
                            pointData.Selected = bSelected;
                        }

                        if (pointsArray != null)
                        {
                            pointsArray.Add(pointData);
                        }
                    }
                }
            }

            return iFound;
        }

        #endregion
    }

    /// <summary>
    /// Numeric bin array comparer.
    /// Allows a numeric value to found in a sorted array of objects that index their numeric values within bins (not less than value, but less than value + bin size).
    /// </summary>
    public class NumericBinArrayComparer : IComparer<object>
    {
        /// <summary>
        /// Width of each bin. The default of 0 makes a match require exact equality.
        /// </summary>
        public double BinSize = 0;

        public NumericBinArrayComparer()
        {
        }

        public NumericBinArrayComparer(double binSize)
        {
            this.BinSize = binSize;
        }

        /// <summary>
        /// The first argument is the array element (a bin start, e) and the second is the searched
        /// value (d). The result is 0 when e ≤ d ≤ e + BinSize. With BinSize 10 and e = 20, d = 25
        /// gives 0, 31 gives -1 (search right) and 15 gives 1 (search left).
        /// </summary>
        public int Compare(object valueBinValue, object value)
        {
            double d = Convert.ToDouble(value);
            double e = Convert.ToDouble(valueBinValue);

            // NaN elements order before every number, and a NaN value matches only a NaN element.
            if (Double.IsNaN(e))
            {
                return Double.IsNaN(d) ? 0 : -1;
            }

            if (Double.IsNaN(d))
            {
                return 1;
            }

            if (d == e)
            {
                return 0;
            }

            if (d < e)
                return 1;

            if (d > (e + this.BinSize))
                return -1;

            return 0;
        }
    }
}
