/*
 * Draws a histogram as horizontal bars, placing each bar in a vertical slot given by
 * GetHistogramIndex rather than by the point's own Y value. The bin size, cumulative and frequency
 * settings are passed through to PointCreator when one exists, and BinSize falls back to a local
 * field when it does not. Building the main vertex buffer first calls UpdateAxis, then resets
 * _maxY and records the highest bar centre, and DataBounds uses that value afterwards, so the
 * bounds reflect the most recent build. The selection buffer draws semi-transparent overlay bars
 * whose length is scaled by the share of each group that is selected. SelectWithin2D first tests
 * the end point of each bar against the rectangle, and only if nothing matched does it test
 * whether the rectangle lies inside a whole bar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SlimDX.Direct3D9;
using SlimDX;
using System.ComponentModel;
using Galrono.Graph.PointData;
using Graph.Graphs;//PropertyMultiGraphEditable
using Galrono.GraphicsStream;

namespace Graphing
{
    /// <summary>
    /// Histogram with horizontal bars
    /// </summary>
    public class GraphHorizontalHistogram : GraphHorizontalBar
    {

        /// <summary>
        /// Local bin size, returned by BinSize only while PointCreator is null.
        /// </summary>
        protected float _fBinSize;
        /// <summary>
        /// Largest bar centre Y written by the last main-buffer build; because it is reset to 0 on
        /// each build, it is never negative, and DataBounds only uses it to raise the maximum Y.
        /// </summary>
        protected float _maxY;
        /// <summary>
        /// Group values that GetHistogramIndex searches; when empty, every point falls back to slot
        /// Key + 1. Array.BinarySearch needs it ordered the same way NumericBinArrayComparer ranks
        /// values.
        /// </summary>
        private object[] _groups = new Object[0];
        /// <summary>
        /// Return the bins which correspond with the numbers.
        /// </summary>
        public object[] Groups
        {
            get { return _groups; }
            // Bar slots are derived from this array, so replacing it flags ChangedPosition.
            set { _groups = value; ChangedPosition = true; }
        }
        /// <summary>
        /// Size of the bins to display 
        /// </summary>
        [Bindable(true), Category("Histograph Graph"), Description("Size of bins to display items in")]
        public float BinSize
        {
            get 
            { 
                // When a PointCreator exists, it owns the bin size and _fBinSize is ignored here;
                // a null answer yields NaN, which GetHistogramIndex and the selection buffer treat
                // as having no numeric bin size.
                if(PointCreator != null)
                {
                    Object o = PointCreator.GetProperty("Bin Size");
                    if (o != null)
                    {
                        return (float)o;
                    }
                    return float.NaN;
                }
                return _fBinSize;
            }
            set 
            { 
                // The value is kept locally even when forwarded, so the getter still has it if
                // PointCreator becomes null.
                _fBinSize = value;
                if(PointCreator != null)
                {
                    PointCreator.SetProperty("Bin Size", _fBinSize);
                }
                ChangedPosition = true; 
            }
        }
        /// <summary>
        /// If true cumulative is displayed
        /// </summary>
        [PropertyMultiGraphEditable]
        public bool Cumulative
        {
            get
            {
                // true.Equals returns false for a null or non-bool answer, so this getter cannot
                // throw on the result.
                return (PointCreator != null) && true.Equals(PointCreator.GetProperty("Cumulative"));
            }
            set
            {
                if(PointCreator != null)
                {
                    PointCreator.SetProperty("Cumulative", value);
                }
                ChangedPosition = true;
            }
        }
        /// <summary>
        /// If true Frequency is displayed instead of count
        /// </summary>
        [PropertyMultiGraphEditable]
        public bool Frequency
        {
            get
            {
                if (PointCreator != null)
                {
                    Object o = PointCreator.GetProperty("Frequency");
                    // A null answer reads as false; a non-bool answer would make the cast on the
                    // next line throw.
                    if (o == null) return false;
                    return (bool)o;
                }
                return false;
            }
            set
            {
                if (PointCreator != null)
                {
                    PointCreator.SetProperty("Frequency", value);
                    // UpdateAxis only reruns the PointCreator setup when this is the only graph on
                    // the display.
                    UpdateAxis();
                }
                ChangedPosition = true;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GraphHorizontalHistogram()
            : base()
        {
            int propIndex;
            // Add returns the new property's index, which is used to attach attributes; the
            // current BinSize, which may be NaN, becomes the default shown.
            propIndex = _userProperties.Properties.Add(new PropertySpec("Bin Size", typeof(float), "Histograph", "Bin size (zero = unique)", BinSize, FLOAT_EDITOR_100));
            _userProperties.Properties[propIndex].Attributes = new System.Attribute[] { new PropertyMultiGraphEditable() };
            propIndex = _userProperties.Properties.Add(new PropertySpec("Cumulative", typeof(bool), "Histograph", "Show cumulative counts", Cumulative)); ;
            _userProperties.Properties[propIndex].Attributes = new System.Attribute[] { new PropertyMultiGraphEditable() };
            propIndex = _userProperties.Properties.Add(new PropertySpec("Frequency", typeof(bool), "Histograph", "Show Frequency histogram", Frequency)); ;
            _userProperties.Properties[propIndex].Attributes = new System.Attribute[] { new PropertyMultiGraphEditable() };
            _userName = "Histogram";
        }

        public override object GetProperty(string strProperty)
        {
            // All three handled values are boxed value types, so a handled name never yields null;
            // a NaN bin size is still returned rather than passed to the base class.
            Object ret = null;
            switch (strProperty)
            {
                case "Bin Size":
                    ret = BinSize;
                    break;
                case "Cumulative":
                    ret = Cumulative;
                    break;
                case "Frequency":
                    ret = Frequency;
                    break;
            }
            if (ret == null)
            {
                ret = base.GetProperty(strProperty);
            }
            return ret;
        }

        public override bool SetProperty(string strProperty, object value)
        {
            // Unhandled names are passed to GraphHorizontalBar and then to its base; the unboxing
            // casts throw if the value has the wrong boxed type, for example a double for "Bin
            // Size".
            bool found = true;

            switch (strProperty)
            {
                case "Bin Size":
                    BinSize = (float)value;
                    break;
                case "Cumulative":
                    Cumulative = (bool)value;
                    break;
                case "Frequency":
                    Frequency = (bool)value;
                    break;
                default:
                    found = false;
                    break;
            }
            if (!found)
            {
                found = base.SetProperty(strProperty, value);
            }
            return found;
        }


        /// <summary>
        /// Gets the group bin this point fits into.
        /// </summary>
        /// <param name="pointData">Group point data</param>
        /// <param name="binSize">BinSize</param>
        /// <returns>Group</returns>
        private float GetHistogramIndex(GroupPointData pointData, double binSize)
        {
            // Returns a 1-based vertical slot; any exception during parsing, searching or ToString
            // falls back to Key + 1, so this method never throws.
            try
            {
                // Groups are searched only when there are some and the bin size is a number;
                // otherwise the Key fallback at the end is used.
                if (_groups.Length > 0 && !double.IsNaN(binSize))
                {
                    double valueNumeric;
                    // Parsing uses the current culture, so a group description is handled
                    // numerically or by name depending on whether it parses.
                    if (double.TryParse(pointData.GroupDescription, out valueNumeric))
                    {
                        // The value is moved half a bin before the search, e.g. 12 with bin size
                        // 10 is searched as 17.
                        valueNumeric = valueNumeric + binSize / 2;
                        int index = Array.BinarySearch<object>(_groups, valueNumeric, new NumericBinArrayComparer(binSize));
                        if (index >= 0)
                        {
                            // An exact match at array index 2 gives slot 3.
                            return index + 1;
                        }
                        else
                        {
                            // A miss returns the bitwise complement, which is the insertion point:
                            // the index of the first element ranked larger, or _groups.Length if
                            // there is none. For example, ~(-3) is 2.
                            return ~index;
                        }
                    }
                    else
                    {
                        // Non-numeric descriptions are matched by exact string comparison against
                        // each group's ToString, giving the matching index plus one.
                        string groupName = pointData.GroupDescription;
                        for (int i = 0; i < _groups.Length; i++)
                        {
                            if (groupName == _groups[i].ToString())
                            {
                                return i+1;
                            }
                        }
                    }
                }
                // Reached when there are no groups, the bin size is NaN, or no name matched.
                return pointData.Key + 1;
            }
            catch
            {
                return pointData.Key + 1;
            }
        }


        /// <summary>
        /// Creates the main vertex buffer
        /// </summary>
        /// <param name="sender">null to create, passed vertex buffer to write</param>
        /// <param name="e"></param>
        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
        {
            // Works in two passes like the bar graph: a null sender disposes and reallocates the
            // buffer, then calls this method again with the new buffer to fill it.
            VertexBuffer vertexBuffer = sender as VertexBuffer;
            if (vertexBuffer == null)
            {
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }
                // Holds five vertices per point and at least one vertex, so an empty graph still
                // gets a valid buffer.
                _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), Math.Max(Count * POINTS_PER_BAR, 1)), Usage.Dynamic, VertexFormat.Diffuse | VertexFormat.Position, Pool.Default);
                OnCreateMainVertexBuffer(_vertexBufferMain, null);
            }
            else
            {
                // Discard replaces the previous contents; the finally block below always unlocks,
                // even if a cast throws.
                DataStream stream = vertexBuffer.Lock(0, Utility.SizeOf(typeof(PositionColored), Count * POINTS_PER_BAR), LockFlags.Discard);
                try
                {


                    float x, y, z;
                    float total;
                    int color;
                    float space = _fSpacing * _scaleY;
                    float posMin = _offsetX;
                    GroupPointData groupPoint;
                    PositionColored[] bar = new PositionColored[POINTS_PER_BAR];
                    // Read once so the PointCreator is not queried for every point.
                    double binSize = BinSize;

                    // Runs before positions are computed so the axis setup, which can change with
                    // Frequency, is applied first.
                    UpdateAxis();
                    // Reset so that DataBounds sees only this build's bars.
                    _maxY = 0;



                    ClearCacheDataBounds();
                    for (int i = 0; i < Count; i++)
                    {
                        // Abort is checked only every 10000 points; after a break, the remaining
                        // vertices are left unwritten.
                        if (i % 10000 == 0)
                        {
                            if (IsAborting) break;
                        }

                        // Every point is expected to be a GroupPointData; any other type makes the
                        // cast throw.
                        groupPoint = (GroupPointData)GetPointXYZ(i, out x, out y, out z);

                        total = GetHistogramIndex(groupPoint, binSize);
                        // Example: slot 3, spacing 1, _scaleY 2 and _offsetY 5 give y = 11.
                        y = total * space + _offsetY;
                        if (y > _maxY) _maxY = y;

                        color = GetPointBin(i).Color.ToArgb();
                        // The bar runs from the X offset to the point's X, centred on the slot.
                        CreateBarVertexs(ref bar, color, y, posMin, x,z);
                        for (int j = 0; j < bar.Length; j++)
                        {
                            stream.Write(bar[j]);
                        }

                    }

                }
                finally
                {
                    vertexBuffer.Unlock();
                }
            }
        }
        /// <summary>
        /// Creates the vertex buffer for selected items
        /// </summary>
        /// <param name="sender">null to create, passed vertex buffer to write</param>
        /// <param name="e"></param>
        protected override void OnCreateSelectionVertexBuffer(object sender, System.EventArgs e)
        {
            VertexBuffer vertexBuffer = sender as VertexBuffer;
            // Without a data source, nothing is rebuilt and any existing selection buffer is kept.
            if (_dataSourcePointOrCache == null) return;


            if (vertexBuffer == null)
            {
                if (_vertexBufferSelection != null)
                {
                    _vertexBufferSelection.Dispose();
                    _vertexBufferSelection = null;
                }
                // With an empty selection, the buffer stays null, which makes RenderSelection
                // return early.
                if (_dataSourcePointOrCache.Selected.Count > 0)
                {
                    // The count is captured here; the fill pass writes no more than this many
                    // bars, even if the selection grows before it runs.
                    _selectionCount = _dataSourcePointOrCache.Selected.Count;
                    _vertexBufferSelection = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), _selectionCount * POINTS_PER_BAR), Usage.Dynamic, VertexFormat.Diffuse | VertexFormat.Position, Pool.Default);
                    OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
                }
            }
            else
            {
                int count = _selectionCount * POINTS_PER_BAR;

                DataStream stream = vertexBuffer.Lock(0, Utility.SizeOf(typeof(PositionColored), count), LockFlags.Discard);
                try
                {
                    float x, y, z, fixedX, fixedZ, total;
                    Int32 pos = 0;
                    int color;
                    float space = _fSpacing * _scaleY;
                    float posMin = _offsetX;
                    GroupPointData groupPoint;
                    PositionColored[] bar = new PositionColored[POINTS_PER_BAR];
                    double binSize = BinSize;
                    // A NaN bin size switches the selected share from member counts to aoristic
                    // weights.
                    bool sumPoints = double.IsNaN(binSize);
                    float selectionProportion;

                    ClearCacheDataBounds();

                    foreach (IPointData data in _dataSourcePointOrCache.Selected)
                    {
                        if (pos < count)
                        {
                            // pos advances by five per bar, so this checks for abort every 2000
                            // selected items.
                            if (pos % 10000 == 0)
                            {
                                if (IsAborting) break;
                            }
                            groupPoint = (GroupPointData)GetPointXYZByKey(data.Key, out x, out y, out z);
                            // Only fixedX is used, as the full bar length; the value written to
                            // total is overwritten on the next line.
                            PointData_GetPointXYZ_Fixed(groupPoint, out fixedX, out total, out fixedZ);
                            total = GetHistogramIndex(groupPoint,binSize);
                            // The bin colour is given alpha 170, so the overlay is partly
                            // transparent over the main bar.
                            color = Color.FromArgb(170, GetPointBinByKey(data.Key).Color).ToArgb();
                            y = total * space + _offsetY;

                            if (groupPoint.GroupPoints.Count < 1)
                            {
                                // An empty group gets no proportional length: its bar sits at the
                                // Y offset and keeps the X from GetPointXYZByKey.
                                y = _offsetY;
                            }
                            else
                            {
                                if (sumPoints)
                                {
                                    // The weights are float, so a zero total weight gives NaN or
                                    // infinity rather than an exception; the cast throws if the
                                    // members are not AoristicPoints.
                                    selectionProportion = ((AoristicPoints)groupPoint.GroupPoints).AoristicSelectionWeight / ((AoristicPoints)groupPoint.GroupPoints).AoristicWeight;
                                }
                                else
                                {
                                    // Example: 3 of 12 members selected gives 0.25; with fixedX 8,
                                    // _scaleX 1 and _offsetX 0, the overlay ends at x = 2, a
                                    // quarter of the bar.
                                    selectionProportion = (float)groupPoint.GroupPoints.Selected.Count / (float)groupPoint.GroupPoints.Count;
                                }
                                x = fixedX * _scaleX * selectionProportion + _offsetX;
                            }

                            CreateBarVertexs(ref bar, color, y, posMin, x,z);

                            for (int i = 0; i < bar.Length; i++)
                            {
                                stream.Write(bar[i]);
                            }
                            pos += POINTS_PER_BAR;
                        }
                    }

                }
                finally
                {
                    vertexBuffer.Unlock();
                }
            }
        }

       
        /// <summary>
        /// Updates our coords if we produce them
        /// </summary>
        private void UpdateAxis()
        {
            // Skipped if there is no PointCreator or no Display, or if the display holds more than
            // one graph.
            if (PointCreator != null && Display != null && Display.Graphs.Count == 1)
            {
                PointCreator.SetupGraph(Display, this);
            }
        }
        /// <summary>
        /// Returns the min and max bounds of the graphed data
        /// </summary>
        /// <param name="dMinX">Output minimum x axis</param>
        /// <param name="dMinY">Output minimum y axis</param>
        /// <param name="dMinZ">Output minimum z axis</param>
        /// <param name="dMaxX">Output maximum x axis</param>
        /// <param name="dMaxY">Output maximum y axis</param>
        /// <param name="dMaxZ">Output maximum z axis</param>
        /// <returns>True if bounds are valid, else False</returns>
        public override bool DataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ)
        {
            bool result = base.DataBounds(out dMinX, out dMinY, out dMinZ, out dMaxX, out dMaxY, out dMaxZ);
            // The X minimum is always the offset where bars start, whatever the base class
            // returned.
            dMinX = _offsetX;
            dMaxX = dMaxX + _fHalfSize * _scaleX;
            dMinY = dMinY - _fHalfSize * _scaleY;
            dMaxY = dMaxY + _fHalfSize * _scaleY;
            // Raises the top to the highest bar centre from the last main-buffer build.
            if (_maxY > dMaxY) dMaxY = _maxY;
            // Ensures the Y range covers one unit per group, e.g. with 4 groups and dMaxY 3 it
            // becomes 4 plus half a bar; this compares against the raw group count, not the spaced
            // and offset slot positions.
            if (dMaxY < _groups.Length) dMaxY = _groups.Length + _fHalfSize * _scaleY;
            return result;
        }
        
  
        /// <summary>
        /// Selects the items within this rectangle
        /// </summary>
        /// <param name="min">Minimum of rectangle</param>
        /// <param name="max">Maximum of rectangle</param>
        /// <param name="pointsArray">Point data selected</param>
        /// <param name="bSetSelection">True to set Selected property</param>
        /// <param name="bSelected">Value to set Selected property to if bSetSelection is True</param>
        /// <returns>Count of the points selected</returns>
        public override int SelectWithin2D(PointF min, PointF max, List<IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            float x, yReal, z, y, total;
            float space = _fSpacing * _scaleY;
            float halfSpace = _fHalfSize * _scaleY;
            GroupPointData groupPoint;
            int selected = 0;
            double binSize = BinSize;

            // Returns 0 for an empty graph without calling the base selection.
            if (Count < 1) return 0;

            // Extra dancing to make the selection nice and quick if we are just selecting.
            if (pointsArray == null)
            {
                // With no list to fill and no selection to change there is nothing to do, so this
                // returns 0 before the whole-bar test below is reached.
                if (bSetSelection == false) return 0;
                foreach (IPointData data in _dataSourcePointOrCache)
                {
                    // Points already in the target state are skipped, so selected counts only the
                    // points that changed.
                    if (data.Selected != bSelected)
                    {
                        groupPoint = (GroupPointData)GetPointXYZByKey(data.Key, out x, out yReal, out z);
                        y = GetHistogramIndex(groupPoint,binSize);
                        yReal = y * space + _offsetY;
                        if (pointsArray == null)
                        {

                            // Tests the bar's end point (x, slot centre) against the rectangle,
                            // edges included.
                            if (x >= min.X && x <= max.X && yReal >= min.Y && yReal <= max.Y)
                            {
                                Color color = groupPoint.Color;
                                // Points with a fully transparent colour cannot be selected.
                                if (color.A > 0)
                                {
                                    selected++;
                                    groupPoint.Selected = bSelected;
                                }
                            }
                        }
                    }
                }
            }
            else
            {

                // If we aren't selecting for real we will need to iterate through all the points



                for (Int32 i = 0; i < Count; i++)
                {
                    // When a list is requested, every point is visited by index so that matches
                    // can be collected, using the same end-point and alpha tests.
                    groupPoint = (GroupPointData)GetPointXYZ(i, out x, out yReal, out z);
                    y = GetHistogramIndex(groupPoint,binSize);
                    yReal = y * space + _offsetY;
                    if (x >= min.X && x <= max.X && yReal >= min.Y && yReal <= max.Y)
                    {
                        if (groupPoint.Color.A > 0)
                        {
                            selected++;
                            if (bSetSelection)
                            {
                                groupPoint.Selected = bSelected;
                            }
                            if (pointsArray != null)
                                pointsArray.Add(groupPoint);
                        }
                    }
                }
            }
            // If no end point matched, the rectangle is tested for lying entirely inside a whole
            // bar.
            if (selected == 0)
            {
                RectangleF bar = new RectangleF(0, 0, 0, 0);
                for (Int32 i = 0; i < Count; i++)
                {
                    groupPoint = (GroupPointData)GetPointXYZ(i, out x, out yReal, out z);
                    PointData_GetPointXYZ_Fixed(groupPoint,out z,out z,out z);
                    // The slot from GetHistogramIndex overwrites the values returned by the
                    // fixed-position call above.
                    z = GetHistogramIndex(groupPoint,binSize);
                    yReal = z * space + _offsetY;
                    bar.X = _offsetX;
                    bar.Y = yReal - halfSpace;
                    // The width is x minus the offset, so the bar spans from the offset to the
                    // point's value.
                    bar.Width = x - bar.X;
                    bar.Height = yReal + halfSpace - bar.Y;
                    // Both corners must be inside the bar; RectangleF.Contains excludes the right
                    // and bottom edges.
                    if (bar.Contains(min.X, min.Y) && bar.Contains(max.X, max.Y))
                    {
                        selected++;
                        if (bSetSelection)
                        {
                            groupPoint.Selected = bSelected;
                        }
                        if (pointsArray != null)
                            pointsArray.Add(groupPoint);
                    }
                }
            }
            return selected;
        }
    }
}
