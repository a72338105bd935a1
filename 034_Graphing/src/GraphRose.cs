/*
 * Builds a rose diagram on top of the pie graph: each bin becomes a wedge whose radius follows the
 * bin's count, linearly or by square root, relative to the largest count so the fullest bin
 * reaches the configured radius. Bin size and bin count are kept in step through the BinSize and
 * NumBins setters, and the editable property specs route into those setters so their side effects
 * run. OnCreateMainVertexBuffer and OnCreateSelectionVertexBuffer compute wedge outlines, size
 * Direct3D buffers and record per-bin vertex counts. Render and RenderSelection then use those
 * counts as offsets when drawing triangle fans, and Export replays the same wedge geometry as
 * attributed polygons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galrono.Graph.PointData;

using SlimDX;
using SlimDX.Direct3D9;
using Graph;
using Graph.Graphs;
using Galrono.GraphicsStream;
using Galrono.Core.Geometry;

namespace Graphing
{
    public class GraphRose : GraphPie
    {
        /// <summary>
        /// Chooses between square-root and linear wedge radius in both buffer builders and in
        /// Export.
        /// </summary>
        protected bool _radiusProportialToSqrt;
        [PropertyGraphEditable]
        public bool RadiusProportionalToSqrt
        {
            get { return _radiusProportialToSqrt; }
            set { _radiusProportialToSqrt = value; ChangedPosition = true; }
        }

        /// <summary>
        /// When true, NumBins derives BinSize from the data range; when false, bin size and bin
        /// count are tied through 360 degrees.
        /// </summary>
        protected bool _scaleData;
        [PropertyGraphEditable]
        public bool ScaleData
        {
            get { return _scaleData; }
            set
            {
                _scaleData = value;
                BinSize = BinSize; // recompute NumBins or BinSize.
            }
        }

        public override float BinSize
        {
            get { return base.BinSize; }
            set
            {
                float binSize = value;
                // Clamps to the range 1 to 360 degrees: 0.5 becomes 1 and 400 becomes 360, so the
                // bin count computed below always lies between 1 and 360.
                if (binSize < 1.0f)
                    binSize = 1.0f;
                else if (binSize > 360.0f)
                    binSize = 360.0f;

                if (!_scaleData)
                {
                    // Truncates: a bin size of 30 gives 12 bins, while 7 gives 51 (360/7 is about
                    // 51.4), and 51 bins of 7 degrees span 357 degrees.
                    _numBins = (int)(360.0f / binSize);
                }
                // The base class receives the clamped value, not the raw one.
                base.BinSize = binSize;
            }
        }

        /// <summary>
        /// Every builder and Export loops over this count, padding bins past the available groups
        /// with empty wedges.
        /// </summary>
        protected int _numBins = 12;
        [PropertyGraphEditable]
        public int NumBins
        {
            get { return _numBins; }
            set
            {
                _numBins = value; // do directly because we are setting the dependent variable.
                if (ScaleData)
                {
                    if (PointCreator != null)
                    {
                        // _fBinSize is passed as it stands, before the recompute on the next line
                        // changes BinSize.
                        PointCreator.SetProperty("Bin Size", _fBinSize);
                        // The data range is split into _numBins groups, e.g. values 10 to 70 in 6
                        // groups give 10, and then the BinSize setter clamps the result.
                        BinSize = ComputeBinSizeForGroups(PointCreator.DataTable, (short)PointCreator.DataTable.Columns.IndexOf(PointCreator.FieldGroup), _numBins);
                    }
                }
                else
                {
                    // With 12 bins this gives 30. The BinSize setter recomputes nothing here
                    // because ScaleData is false, but it does clamp, so 0 bins gives infinity,
                    // which is clamped to 360, and _numBins then ends as 1.
                    BinSize = 360.0f / _numBins;
                }
                ChangedPosition = true;
            }
        }
        /// <summary>
        /// Replaces the inherited Bin Size spec with one in the Rose category beside the two
        /// rose-only specs, each marked editable across multiple graphs. It then sets rose
        /// defaults: clockwise from 90 degrees, square-root radius, no axes and a fixed aspect
        /// ratio.
        /// </summary>
        public GraphRose()
        {
            this._userProperties.Properties.Remove("Bin Size"); // remove one gotten from GraphPie.
            // The spec takes the property's current value, which is read before
            // _radiusProportialToSqrt is set to true further down.
            int i = _userProperties.Properties.Add(new PropertySpec("Proportial To Sqrt", typeof(bool), "Rose", "Radius proportional to sqare of frequencey", this.RadiusProportionalToSqrt));
            _userProperties.Properties[i].Attributes = new Attribute[] { new PropertyMultiGraphEditable() };
            i = _userProperties.Properties.Add(new PropertySpec("Bin Size", typeof(float), "Rose", "Radius proportional to sqare of frequencey", this.BinSize, FLOAT_EDITOR_100, null));
            _userProperties.Properties[i].Attributes = new Attribute[] { new PropertyMultiGraphEditable() };
            i = _userProperties.Properties.Add(new PropertySpec("Scale Data", typeof(bool), "Rose", "Radius proportional to sqare of frequencey", this.ScaleData));
            _userProperties.Properties[i].Attributes = new Attribute[] { new PropertyMultiGraphEditable() };

            _userName = "Rose";

            _pieDirectionClockWise = true;
            _startPieDeg = 90;
            _radiusProportialToSqrt = true;
            _drawingHints |= DrawHintFlags.NOXAxis | DrawHintFlags.NOYAxis | DrawHintFlags.FixedAspect;
        }

        /// <summary>
        /// Reads go through the public properties; names not handled here fall through to GraphPie.
        /// </summary>
        protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
        {
            switch ((string)e.Property.Name)
            {
                case "Proportial To Sqrt": e.Value = this.RadiusProportionalToSqrt; break;
                case "Scale Data": e.Value = this.ScaleData; break;
                case "Bin Size": e.Value = this.BinSize; break;
                default: base.UserProperties_GetValue(sender, e); break;
            }

        }
        /// <summary>
        /// Writes go through the setters, so Bin Size clamping, bin count recomputation and
        /// ChangedPosition all happen on spec edits. Each cast throws if the value has a different
        /// type.
        /// </summary>
        protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
        {
            switch ((string)e.Property.Name)
            {
                case "Proportial To Sqrt":
                    this.RadiusProportionalToSqrt = (bool)e.Value; break;
                case "Scale Data":
                    this.ScaleData = (bool)e.Value; break;
                case "Bin Size":
                    this.BinSize = (float)e.Value; break;
                default: base.UserProperties_SetValue(sender, e); break;
            }
        }
        /// <summary>
        /// Returns 0 for a string column without scanning. With no group points the extents stay
        /// infinite, the result is negative infinity, and the BinSize setter clamps it to 1.
        /// </summary>
        protected float ComputeBinSizeForGroups(ITableStore dataTable, short fieldIndex, int groups)
        {

            if (dataTable.Columns[fieldIndex].DataType == typeof(string))
                return 0;

            double maxValue = double.NegativeInfinity, minValue = double.PositiveInfinity;
            // Find the extents of the data.
            for (int j = 0; j < this._dataSourcePointOrCache.Count; j++)
            {
                // Each cached item is cast to GroupPointData, and the cast throws for any other
                // type.
                Points points = ((GroupPointData)this._dataSourcePointOrCache[j]).GroupPoints;
                for (int i = 0; i < points.Count; i++)
                {
                    if (points[i][fieldIndex] < minValue) minValue = points[i][fieldIndex];
                    if (points[i][fieldIndex] > maxValue) maxValue = points[i][fieldIndex];
                }
            }
            double binSize = (maxValue - minValue) / groups;
            return (float)binSize;
        }
        /// <summary>
        /// Runs twice when the vertex count changes. The first call allocates a buffer of the new
        /// size and recurses with it; the second call recomputes the wedges and fills that buffer.
        /// </summary>
        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
        {
            VertexBuffer vertexBuffer = (VertexBuffer)sender;

            List<float[]> xVerticesTemp = new List<float[]>();
            List<float[]> yVerticesTemp = new List<float[]>();
            List<float[]> zVerticesTemp = new List<float[]>();
            int currentLockCount = 0;
            int totalVerticies = 0;

            float x;
            float y;
            float z = 0;
            float radius;
            float radiusScaled;
            float groupDeg;

            GroupPointData point;
            double pieDeg = _startPieDeg;
            float[] xVertices, yVertices, zVertices;

            UpdateTotalCount();
            // Returning here leaves _sliceVertexCounts as it was, so Render keeps drawing the
            // previous fill, or nothing if no fill has happened.
            if (this.TotalCount == 0 || this._numBins == 0) return;
            // This value is passed to ComputePieCoords as the slice size, e.g. 120 points over 12
            // bins give 10.
            float degSize = (float)TotalCount / _numBins;

            //Create Arc Vertex Array
            DataStream destStream;
            float radiusMax;
            // The largest count maps to _fRadius. For example, with LargestCount 100, a bin of 25
            // reaches 0.5 of the radius with square roots and 0.25 linearly.
            if (this._radiusProportialToSqrt)
                radiusMax = (float)Math.Sqrt(LargestCount);
            else
                radiusMax = LargestCount;
            for (int bin = 0; bin < _numBins; ++bin)
            {
                // totalVerticies grows only in the fill loop below, so it is zero here and
                // IsAborting is checked on every bin.
                if ((totalVerticies % 100) == 0 && IsAborting)
                    break;

                // Bins past the available groups get a zero radius and no point, but they still
                // produce coordinates and advance the angle.
                if (bin < this.Count)
                {
                    point = (GroupPointData)_dataSourcePointOrCache[bin];
                    this.PointData_GetPointXYZ_Fixed(point, out x, out y, out z);
                    if (this._radiusProportialToSqrt)
                        radius = (float)Math.Sqrt(y);
                    else
                        radius = y;
                }
                else
                {
                    radius = 0;
                    y = 0;
                    point = null;
                }
                radiusScaled = radius / radiusMax;
                radiusScaled = this._fRadius * radiusScaled;

                // A group description that parses as a number is taken as a north-based angle and
                // overrides the running angle. Otherwise the wedge starts where ComputePieCoords
                // left the previous one.
                if (point != null)
                    if (float.TryParse(point.GroupDescription, out groupDeg))
                    {
                        pieDeg = groupDeg;
                        pieDeg = (float)Utilities.NorthBasedDegToMathBasedDeg(pieDeg);
                    }
                pieDeg = ComputePieCoords(degSize, out xVertices, out yVertices, out zVertices, pieDeg, radiusScaled, this._fDisplaceRadius, this.Clockwise);

                xVerticesTemp.Add(xVertices);
                yVerticesTemp.Add(yVertices);
                zVerticesTemp.Add(zVertices);

                // The total over all bins, padded bins included, is what sizes the buffer.
                currentLockCount += xVertices.Length;
            }

            // resize if needed.
            if (vertexBuffer == null || _nLastVertexCount != currentLockCount)
            {
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }
                _nLastVertexCount = currentLockCount;
                _vertexBufferMain = new VertexBuffer(this._graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), currentLockCount), Usage.Dynamic, VertexFormat.Position | VertexFormat.Diffuse, Pool.Default);
                OnCreateMainVertexBuffer(_vertexBufferMain, null);
                return;
            }
            // Discard lets the locked range be rewritten without preserving its old contents.
            destStream = vertexBuffer.Lock(0, Utility.SizeOf(typeof(PositionColored), currentLockCount), LockFlags.Discard);
            try
            {
                int currentColor;
                PositionColored coloredPoint = new PositionColored();
                ClearCacheDataBounds();
                // These per-bin counts are rebuilt on each fill, and Render reads them to find
                // where each fan starts.
                this._sliceVertexCounts = new int[this._numBins];
                for (int bin = 0; bin < this._numBins; ++bin)
                {
                    if (bin < this.Count)
                    {
                        // Alpha 150 draws the wedges partly transparent in the group's color.
                        currentColor = global::System.Drawing.Color.FromArgb(150, this.GetPointBin(bin).Color).ToArgb();

                        xVertices = xVerticesTemp[bin];
                        yVertices = yVerticesTemp[bin];
                        zVertices = zVerticesTemp[bin];

                        _sliceVertexCounts[bin] = xVertices.Length;
                        for (int i = 0; i < xVertices.Length; ++i)
                        {
                            coloredPoint.X = (float)xVertices[i];
                            coloredPoint.Y = (float)yVertices[i];
                            coloredPoint.Z = (float)zVertices[i];

                            coloredPoint.Color = currentColor;

                            destStream.Write(coloredPoint);
                            totalVerticies++;
                        }
                    }
                    else
                    {
                        // Padded bins write nothing and record zero, so Render's offsets match the
                        // vertices actually written.
                        _sliceVertexCounts[bin] = 0;
                    }

                }
            }
            finally
            {
                // Unlocking in finally releases the buffer even if a write throws.
                vertexBuffer.Unlock();
            }
        }
        /// <summary>
        /// Builds the selection overlay, where each wedge's full radius is scaled by the selected
        /// fraction of its count. Unlike the main buffer, it reallocates only when called with
        /// null. It allocates nothing when no points are selected, which leaves
        /// _vertexBufferSelection null so RenderSelection draws nothing.
        /// </summary>
        protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs e)
        {
            VertexBuffer vertexBuffer = (VertexBuffer)sender;

            List<float[]> xVerticesTemp = new List<float[]>();
            List<float[]> yVerticesTemp = new List<float[]>();
            List<float[]> zVerticesTemp = new List<float[]>();
            int currentLockCount = 0;
            int totalVerticies = 0;

            float x;
            float y;
            float z = 0;
            float radius;
            float radiusScaled;
            float groupDeg;

            GroupPointData point;
            double pieDeg = _startPieDeg;
            float[] xVertices, yVertices, zVertices;

            if (this._dataSourcePointOrCache == null)
                return;

            UpdateTotalCount();
            if (this.TotalCount == 0 || this._numBins == 0) return;
            float degSize = (float)TotalCount / _numBins;

            //Create Arc Vertex Array
            DataStream destStream;
            float radiusMax;
            if (this._radiusProportialToSqrt)
                radiusMax = (float)Math.Sqrt(LargestCount);
            else
                radiusMax = LargestCount;
            for (int bin = 0; bin < _numBins; ++bin)
            {
                if (bin < this.Count)
                {
                    point = (GroupPointData)_dataSourcePointOrCache[bin];
                    this.PointData_GetPointXYZ_Fixed(point, out x, out y, out z);
                    if (this._radiusProportialToSqrt)
                        radius = (float)Math.Sqrt(y);
                    else
                        radius = y;
                }
                else
                {
                    radius = 0;
                    y = 0;
                    point = null;
                }
                radiusScaled = radius / radiusMax;
                radiusScaled = this._fRadius * radiusScaled;

                // For example, 5 selected of 25 gives 0.2 of the wedge radius, and no selection
                // gives zero.
                if (point != null && point.GroupPoints.Selected.Count > 0)
                    radiusScaled *= point.GroupPoints.Selected.Count / y;
                else
                    radiusScaled = 0;

                if (point != null)
                    if (float.TryParse(point.GroupDescription, out groupDeg))
                    {
                        pieDeg = groupDeg;
                        pieDeg = (float)Utilities.NorthBasedDegToMathBasedDeg(pieDeg);
                    }
                pieDeg = ComputePieCoords(degSize, out xVertices, out yVertices, out zVertices, pieDeg, radiusScaled, this._fDisplaceRadius, this.Clockwise);

                xVerticesTemp.Add(xVertices);
                yVerticesTemp.Add(yVertices);
                zVerticesTemp.Add(zVertices);

                currentLockCount += xVertices.Length;
            }

            // resize if needed.
            if (vertexBuffer == null)
            {
                if (_vertexBufferSelection != null)
                {
                    _vertexBufferSelection.Dispose();
                    _vertexBufferSelection = null;
                }
                // The count stored here is the one the recursive call's geometry will match, since
                // it recomputes the same bins.
                if (this._dataSourcePointOrCache.Selected.Count > 0)
                {
                    _nLastSelectionVertexCount = currentLockCount;
                    _vertexBufferSelection = new VertexBuffer(this._graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), this._nLastSelectionVertexCount), Usage.Dynamic, VertexFormat.Diffuse | VertexFormat.Position, Pool.Default);
                    OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
                }
                return;
            }
            // A size of 0 locks the entire buffer.
            destStream = vertexBuffer.Lock(0, 0, LockFlags.Discard);
            try
            {
                int currentColor;
                PositionColored coloredPoint = new PositionColored();
                this._sliceSelectionVertexCounts = new int[this._numBins];
                for (int bin = 0; bin < this._numBins; ++bin)
                {
                    if (bin < this.Count)
                    {
                        // Unlike the main wedges, the group color is used at full opacity.
                        currentColor = this.GetPointBin(bin).Color.ToArgb();

                        xVertices = xVerticesTemp[bin];
                        yVertices = yVerticesTemp[bin];
                        zVertices = zVerticesTemp[bin];

                        _sliceSelectionVertexCounts[bin] = xVertices.Length;
                        for (int i = 0; i < xVertices.Length; ++i)
                        {
                            coloredPoint.X = (float)xVertices[i];
                            coloredPoint.Y = (float)yVertices[i];
                            coloredPoint.Z = (float)zVertices[i];

                            coloredPoint.Color = currentColor;

                            destStream.Write(coloredPoint);
                            totalVerticies++;
                        }
                    }
                    else
                    {
                        this._sliceVertexCounts[bin] = 0;
                    }

                }
            }
            finally
            {
                vertexBuffer.Unlock();
            }
        }

        /// <summary>
        /// Returns without drawing until a main buffer fill has recorded slice counts.
        /// </summary>
        public override void Render(DrawArgs drawArgs)
        {
            if (this._sliceVertexCounts == null)
                return;

            Device device = drawArgs._device;
            device.SetRenderState(RenderState.PointSize, (float)this._penWidth);
            device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
            device.SetStreamSource(0, this._vertexBufferMain, 0, D3DX.GetFVFVertexSize(device.VertexFormat));

            int offset = 0;
            int primitiveCount;
            for (int i = 0; i < this._sliceVertexCounts.Length; ++i)
            {
                // A fan of n vertices gives n - 2 triangles. Slices with fewer than 3 vertices are
                // skipped, but they still advance the offset.
                primitiveCount = _sliceVertexCounts[i] - 2;
                if (primitiveCount > 0)
                    device.DrawPrimitives(PrimitiveType.TriangleFan, offset, primitiveCount);

                offset += _sliceVertexCounts[i];
            }

            // Selection fans are drawn after the main wedges.
            RenderSelection(device);
        }

        /// <summary>
        /// Walks the selection counts the same way Render walks the main counts, and draws nothing
        /// until a selection buffer exists.
        /// </summary>
        protected override void RenderSelection(Device device)
        {
            if (this._vertexBufferSelection == null)
                return;

            device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
            device.SetStreamSource(0, this._vertexBufferSelection, 0, D3DX.GetFVFVertexSize(device.VertexFormat));

            int offset = 0;
            int primitiveCount;
            for (int i = 0; i < this._sliceSelectionVertexCounts.Length; ++i)
            {
                primitiveCount = _sliceSelectionVertexCounts[i] - 2;
                if (primitiveCount > 0)
                    device.DrawPrimitives(PrimitiveType.TriangleFan, offset, primitiveCount);

                offset += _sliceSelectionVertexCounts[i];

            }
        }
        /// <summary>
        /// Writes one polygon per bin, using the same radius and angle rules as the buffer
        /// builders. TotalCount and LargestCount are used as last computed, because
        /// UpdateTotalCount is not called here.
        /// </summary>
        public override void Export(IGraphicsStream exporter)
        {
            ArrayList fieldValues = new ArrayList();

            System.Drawing.RectangleF rect = this.Display.GraphArea;
            System.Drawing.RectangleF destRect = new System.Drawing.RectangleF(rect.X, this.Display.GraphArea.Y, this.Display.GraphArea.Width, this.Display.GraphArea.Height);

            bool hasZ = false;
            double pieDeg = _startPieDeg;
            float[] xVertices, yVertices, zVertices;
            float x, y = 0, z = 0, radius, radiusScaled;
            GroupPointData point;

            List<GSPoint> vertices;
            if (exporter == null) return;

            // The entries in fieldValues must stay in the same order as the NewField calls, and
            // index 3 exists only when Z is exported.
            exporter.NewField("ID", typeof(int), 0);
            fieldValues.Add(0);
            exporter.NewField("Group", typeof(string), 50);
            fieldValues.Add("");
            exporter.NewField("Count", typeof(int), 0);
            fieldValues.Add(0);
            if (this.DataMemberZ >= 0)
            {
                exporter.NewField("Z", typeof(double), 0);
                fieldValues.Add(0.0);
                hasZ = true;
            }

            exporter.Start();
            exporter.PenWidth = 1;
            exporter.FillPattern = Galrono.GraphicsStream.FillPatterns.ksolid;

            float degSize = (float)TotalCount / _numBins;
            float radiusMax;
            if (this._radiusProportialToSqrt)
                radiusMax = (float)Math.Sqrt(LargestCount);
            else
                radiusMax = LargestCount;

            for (int bin = 0; bin < _numBins; ++bin)
            {
                vertices = new List<GSPoint>();

                if (bin < this.Count)
                {
                    point = (GroupPointData)_dataSourcePointOrCache[bin];
                    this.PointData_GetPointXYZ_Fixed(point, out x, out y, out z);
                    if (this._radiusProportialToSqrt)
                        radius = (float)Math.Sqrt(y);
                    else
                        radius = y;
                }
                else
                {
                    radius = 0;
                    y = 0;
                    point = null;
                }
                radiusScaled = radius / radiusMax;
                radiusScaled = this._fRadius * radiusScaled;

                float groupDeg;
                if (point != null && float.TryParse(point.GroupDescription, out groupDeg))
                {
                    // As in the buffer builders, a numeric group description sets the start angle.
                    pieDeg = groupDeg;
                    pieDeg = Utilities.NorthBasedDegToMathBasedDeg(pieDeg);
                }
                pieDeg = ComputePieCoords(degSize, out xVertices, out yVertices, out zVertices, pieDeg, radiusScaled, this._fDisplaceRadius, this.Clockwise);

                // Padded bins are exported with ID -1 and an empty group.
                if (point == null)
                {
                    fieldValues[0] = -1;
                    fieldValues[1] = string.Empty;
                }
                else
                {
                    fieldValues[0] = point.Key;
                    fieldValues[1] = point.GroupDescription;
                }
                // Count is the bin's y truncated to int, which is zero for padded bins.
                fieldValues[2] = (int)y;
                if (hasZ)
                    fieldValues[3] = (double)z;

                vertices.Clear();
                for (int i = 0; i < xVertices.Length; ++i)
                {
                    // Export3DPoint maps each vertex into destRect, which copies the display's
                    // graph area.
                    vertices.Add(Export3DPoint((float)xVertices[i], (float)yVertices[i], (float)zVertices[i], destRect));
                }
                // Padded bins keep the pen and fill colors that were last set.
                if (point != null)
                {
                    exporter.PenColor = point.Color;
                    exporter.FillForegroundColor = point.Color;
                }
                exporter.Polygon(vertices.ToArray(), fieldValues);
            }

            exporter.Finish();
        }
    }
}
