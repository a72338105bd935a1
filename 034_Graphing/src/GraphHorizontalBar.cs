using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using SlimDX.Direct3D9;
using SlimDX;
using Galrono.Graph.PointData ;
using Galrono.GraphicsStream;

namespace Graphing
{
    /// <summary>
    /// Bar graph with horizontal bars
    /// </summary>
    public class GraphHorizontalBar : Graph
    {
        /// <summary>
        /// Each bar is a closed outline of five vertices, with the fifth repeating the first. The
        /// vertex buffers, the line strip draw and the export all assume this count.
        /// </summary>
        protected const int POINTS_PER_BAR = 5;
        protected int _selectionCount;
        /// <summary>
        /// These are half-heights in bar units. Every placement multiplies them by _scaleY, so
        /// BarSize 0.8 at _scaleY 2 gives a bar 1.6 world units tall.
        /// </summary>
        protected float _fHalfSize = 0.4f;
        protected float _fHalfSelectedSize = 0.4f;
        /// <summary>
        /// This is the distance between bar centres, in bar units per slot index. Slot 3 at spacing
        /// 1 and _scaleY 2 sits at _offsetY + 6.
        /// </summary>
        protected float _fSpacing = 1f;

        /// <summary>
        /// Size to render this bars
        /// </summary>
        public float BarSize { get { return _fHalfSize * 2; } set { _fHalfSize = value / 2; _fHalfSelectedSize = _fHalfSize; ChangedPosition = true; } }
        /// <summary>
        /// Gets or sets the size of the selected bar.
        /// </summary>
        /// <value>The size of the selected bar.</value>
        public float SelectedBarSize { get { return _fHalfSelectedSize * 2; } set { _fHalfSelectedSize = value / 2; ChangedPosition = true; } }
        /// <summary>
        /// Space between this bars
        /// </summary>
        public float BarSpacing { get { return _fSpacing; } set { _fSpacing = value; ChangedPosition = true; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public GraphHorizontalBar() : base()
        {
            // The current values are read here as the property defaults, so this must run after
            // the fields above are initialised.
            _userProperties.Properties.Add(new PropertySpec("Bar Size", typeof(float), "Bar", "Size to draw bars", BarSize, FLOAT_EDITOR_10));
            _userProperties.Properties.Add(new PropertySpec("Bar Spacing", typeof(float), "Bar", "Space between bars", BarSpacing, FLOAT_EDITOR_10));
            _userName = "Bar";
        }

        public override object GetProperty(string strProperty)
        {
            // A null result means the name is not handled here, so the lookup falls back to the
            // base class. Neither case can yield null, because each one returns a boxed float.
            object ret = null;
            switch (strProperty)
            {
                case "Bar Size":
                    ret = BarSize;
                    break;
                case "Bar Spacing":
                    ret = BarSpacing;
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
            bool found = true;

            switch (strProperty)
            {
                case "Bar Size":
                    // An unboxing cast like this throws InvalidCastException unless the value is a
                    // boxed float exactly. A boxed double or int is rejected.
                    BarSize = (float)value;
                    break;
                case "Bar Spacing":
                    BarSpacing = (float)value;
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
        /// Create a bar 
        /// </summary>
        /// <param name="barVerticies">Storage array to write bar's verticles to.  Count 5</param>
        /// <param name="color">Color this bar should be</param>
        /// <param name="position">Position along the Y axis</param>
        /// <param name="min">Minimum X</param>
        /// <param name="max">Maximum X</param>
        /// <param name="z">Z coordinate</param>
        protected void CreateBarVertexs(ref PositionColored[] barVerticies, int color, float position, float min, float max,float z)
        {
            // The thickness comes from the half-size, not from _fHalfSelectedSize. Selected bars
            // are therefore drawn with BarSize, whatever SelectedBarSize holds.
            float halfSpace = _fHalfSize * _scaleY;
            int pos = 0;

            // The bar runs from min to max along X, centred on position in Y. The five corners go
            // counter-clockwise and return to the start, so a line strip of four segments closes
            // the box. The first three vertices also serve as a fan for the selection fill.
            barVerticies[pos].X = min; barVerticies[pos].Y = position - halfSpace; barVerticies[pos].Z = z; barVerticies[pos].Color = color; pos++;
            barVerticies[pos].X = max; barVerticies[pos].Y = position - halfSpace; barVerticies[pos].Z = z; barVerticies[pos].Color = color; pos++;
            barVerticies[pos].X = max; barVerticies[pos].Y = position + halfSpace; barVerticies[pos].Z = z; barVerticies[pos].Color = color; pos++;
            barVerticies[pos].X = min; barVerticies[pos].Y = position + halfSpace; barVerticies[pos].Z = z; barVerticies[pos].Color = color; pos++;
            barVerticies[pos].X = min; barVerticies[pos].Y = position - halfSpace; barVerticies[pos].Z = z; barVerticies[pos].Color = color; pos++;
        }

        /// <summary>
        /// Creates the main vertex buffer
        /// </summary>
        /// <param name="sender">null to create, passed vertex buffer to write</param>
        /// <param name="e"></param>
        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
        {
            // A null sender means (re)allocate the buffer and then recurse once to fill it. A
            // VertexBuffer sender means fill only.
            VertexBuffer vertexBuffer = sender as VertexBuffer;
            if (vertexBuffer == null)
            {
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }
                // The buffer holds Count * 5 vertices. Render issues one draw per point, so Count
                // must not change between this allocation and Render.
                _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), Math.Max(Count * POINTS_PER_BAR, 1)), Usage.Dynamic, VertexFormat.Diffuse | VertexFormat.Position, Pool.Default);
                OnCreateMainVertexBuffer(_vertexBufferMain, null);
            }
            else
            {
                // Discard throws away the old contents, which is valid only because every vertex
                // is rewritten below. An abort break leaves the rest of the buffer undefined, yet
                // Render still draws them.
                DataStream stream = vertexBuffer.Lock(0, Utility.SizeOf(typeof(PositionColored), Count * POINTS_PER_BAR), LockFlags.Discard);
                try
                {
                    float x, y;
                    float z = 0;
                    float posRendered;
                    float posFixedX, posFixedZ;
                    float space = _fSpacing * _scaleY;
                    float posMin = _offsetX;
                    int color;
                    IPointData point;
                    PositionColored[] bar = new PositionColored[POINTS_PER_BAR];
                    ClearCacheDataBounds();
                    for (int i = 0; i < Count; i++)
                    {
                        // The abort flag is polled once every 10000 points to keep the check cheap
                        // on large data sets.
                        if (i % 10000 == 0)
                        {
                            if (IsAborting) break;
                        }
                        point = GetPointXYZ(i, out x, out y,out z);
                        // Only the fixed Y (the slot index) is used for placement. The raw y from
                        // GetPointXYZ is overwritten. For example, slot 2, spacing 1, _scaleY 1
                        // and _offsetY 0 gives y = 2.
                        PointData_GetPointXYZ_Fixed(point, out posFixedX, out posRendered, out posFixedZ);

                        y = posRendered * space + _offsetY;
                        color = GetPointBin(i).Color.ToArgb();
                        // Bars grow from the X offset to the point's X value, so negative values
                        // draw leftwards of the origin.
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
            // Without a data source there is nothing to select. The existing selection buffer is
            // left as it is.
            if (_dataSourcePointOrCache == null) return;


            if (vertexBuffer == null)
            {
                if (_vertexBufferSelection != null)
                {
                    _vertexBufferSelection.Dispose();
                    _vertexBufferSelection = null;
                }
                // When nothing is selected the buffer stays null, which RenderSelection treats as
                // nothing to draw.
                if (_dataSourcePointOrCache.Selected.Count > 0)
                {
                    // The count is captured at allocation so that the fill and RenderSelection
                    // agree, even if Selected changes later.
                    _selectionCount = _dataSourcePointOrCache.Selected.Count;
                    _vertexBufferSelection = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), _selectionCount * POINTS_PER_BAR), Usage.Dynamic, VertexFormat.Diffuse | VertexFormat.Position, Pool.Default);
                    OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
                }
            }
            else
            {
                int count = _selectionCount * POINTS_PER_BAR;

                // Discard is valid here because every selected bar's vertices are rewritten in
                // this pass.
                DataStream stream = vertexBuffer.Lock(0, Utility.SizeOf(typeof(PositionColored), count), LockFlags.Discard);
                try
                {
                    float x, y, z, fixedX, fixedY, fixedZ;
                    int pos = 0;
                    int color;
                    float space = _fSpacing * _scaleY;
                    float posMin = _offsetX;
                    IPointData point;
                    PositionColored[] bar = new PositionColored[POINTS_PER_BAR];

                    foreach (IPointData data in _dataSourcePointOrCache.Selected)
                    {
                        // Writes stop at the bar count the buffer was sized for, in case the
                        // selection grew since allocation.
                        if (pos < count)
                        {
                            point = GetPointXYZByKey(data.Key, out x, out y, out z);
                            PointData_GetPointXYZ_Fixed(point, out fixedX, out fixedY, out fixedZ);
                            // Selected bars take the selection colour for their key rather than
                            // the bin colour.
                            color = GetPointSelectionColorByKey(data.Key).ToArgb();
                            y = fixedY * space + _offsetY;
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
        /// Renders this graph with these draw arguments
        /// </summary>
        /// <param name="drawArgs">Draw Arguments</param>
        public override void Render(DrawArgs drawArgs)
        {
            Device device = drawArgs._device;

            device.VertexFormat = VertexFormat.Diffuse | VertexFormat.Position;
            // The stride must match PositionColored. The vertex format set on the line above
            // determines it.
            device.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
            for (int i = 0; i < Count; i++)
            {
                // One line strip of four segments is drawn per bar, and each starts at its own
                // five-vertex block.
                device.DrawPrimitives(PrimitiveType.LineStrip, i * POINTS_PER_BAR, POINTS_PER_BAR - 1);
            }
            // The selection is drawn after the outlines so the filled selected bars appear over
            // them.
            RenderSelection(device);
        }
        /// <summary>
        /// Renders the selection to device
        /// </summary>
        /// <param name="device">Device to render to</param>
        protected override void RenderSelection(Device device)
        {
            if (_vertexBufferSelection == null) return;
            device.VertexFormat = VertexFormat.Diffuse | VertexFormat.Position;
            device.SetStreamSource(0, _vertexBufferSelection, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
            for (int i = 0; i < _selectionCount; i++)
            {
                // Two triangles fanned from vertex 0 over vertices 0 to 3 fill the bar's
                // rectangle. The fifth vertex is ignored.
                device.DrawPrimitives(PrimitiveType.TriangleFan, i * POINTS_PER_BAR, 2);
            }
        }
        /// <summary>
        /// Gets the bounds for this graph
        /// </summary>
        /// <param name="dMinX">Minimum X</param>
        /// <param name="dMinY">Minimum Y</param>
        /// <param name="dMinZ">Minimum Z</param>
        /// <param name="dMaxX">Maximum X</param>
        /// <param name="dMaxY">Maximum Y</param>
        /// <param name="dMaxZ">Maximum z</param>
        /// <returns>True if bounds are valid</returns>
        public override bool DataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ)
        {
            bool result = base.DataBounds(out dMinX, out dMinY, out dMinZ, out dMaxX, out dMaxY, out dMaxZ);
            // Bars always start at the X offset, so the X minimum is extended to include it.
            dMinX = Math.Min(dMinX, _offsetX);
            dMaxX = dMaxX + _fHalfSize * _scaleX;
            // Y is padded by half a bar so that the outer bars are not clipped at the edges.
            dMinY = dMinY - _fHalfSize * _scaleY;
            dMaxY = dMaxY + _fHalfSize * _scaleY;
            return result;
        }
        /// <summary>
        /// Sets a vertex with those x,y,z coordinates
        /// </summary>
        /// <param name="vertex">Vertex to set</param>
        /// <param name="x">X coordinate</param>
        /// <param name="y">Y coordinate</param>
        /// <param name="z">Z coordinate</param>
        protected void SetVertex(ref Vector3 vertex, float x, float y,float z)
        {
            vertex.X = x;
            vertex.Y = y;
            vertex.Z = z;
        }
        /// <summary>
        /// Select items within the rectangle, when in 3d mode.
        /// Rectangle co-ordinates are in graph-display space and will need converting to world- space.
        /// If there are no children of this IRenderable which are IClickable (and within rect) - then we should return this IRenderable 
        /// if it also intersects with the specified rectangle.
        /// </summary>
        /// <param name="rect">Rectangle to select within</param>
        /// <param name="pointsArray">Points within the rectangle</param>
        /// <param name="bSetSelection">True to set the items within's selected property</param>
        /// <param name="bSelected">Value to set the selection to if bSetSelection is true</param>
        /// <returns>Number of objects that were found that intersect with the rectangle</returns>
        public override int SelectWithin3D(RectangleF rect, List<IPointData> pointsArray, bool bSetSelection, bool bSelected)
        {
            //Convert from world space to 2D graph display space.
            Viewport viewport = Display.Camera.Viewport;
            Vector3 point = new Vector3();
            float px, py, pz, fx, fy, fz;
            int selected = 0;
            IPointData pointData;

            Matrix worldViewProjection = Display.WorldViewProjection;
            // An empty graph returns 0 before the base class is asked.
            if (Count < 1) return 0;
            
            // We may have already selected in base.SelectWithin3D
            selected = base.SelectWithin3D(rect, pointsArray, bSetSelection, bSelected);
            // Bar hit-testing runs only if the base selection found nothing. In that case the base
            // hits take precedence.
            if (selected == 0)
            {
                RectangleF barRect = new RectangleF(0, 0, 0, 0);
                //Itterate through each marker to determine if it is within the rectangle we are selecting to.  
                for (int i = 0; i < Count; i++)
                {
                    pointData = GetPointXYZ(i, out px, out py, out pz);
                    // This corner uses the fixed slot, spacing and _scaleY, as the 2D path does.
                    PointData_GetPointXYZ_Fixed(pointData, out fx, out fy, out fz);
                    py = fy * _fSpacing * _scaleY + _offsetY;
                    SetVertex(ref point, px, py - _fHalfSize * _scaleY, pz);
                    point = Vector3.Project(point, viewport.X, viewport.Y, viewport.Width, viewport.Height,
                        viewport.MinZ, viewport.MaxZ, worldViewProjection);
                    barRect.X = point.X;
                    barRect.Y = point.Y;
                    SetVertex(ref point, _offsetX, py + _fHalfSize * _scaleY, pz);
                    point = Vector3.Project(point, viewport.X, viewport.Y, viewport.Width, viewport.Height,
                        viewport.MinZ, viewport.MaxZ, worldViewProjection);
                    // Projection can flip the Y direction, giving a negative height.
                    // RectangleF.Contains then matches nothing for that bar.
                    barRect.Width = point.X - barRect.X;
                    barRect.Height = point.Y - barRect.Y;
                    // The selection rectangle must lie wholly inside the bar. A drag that only
                    // overlaps a bar does not select it.
                    if (barRect.Contains(rect.Left, rect.Top) && barRect.Contains(rect.Right, rect.Bottom))
                    {
                        selected++;
                        if (bSetSelection)
                        {
                            pointData.Selected = bSelected;
                        }
                        if (pointsArray != null)
                            pointsArray.Add(pointData);
                    }
                }
            }

            return selected;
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
            float x, yReal, z, y;
            float space = _fSpacing * _scaleY;
            float halfSpace = _fHalfSize * _scaleY;
            IPointData point;
            int selected = 0;

            
            // An empty graph returns 0 before the base class is asked.
            if (Count < 1) return 0;

            selected = base.SelectWithin2D(min, max, pointsArray, bSetSelection, bSelected);
            if (selected == 0)
            {
                RectangleF bar = new RectangleF(0, 0, 0, 0);
                for (int i = 0; i < Count; i++)
                {
                    point = GetPointXYZ(i, out x, out yReal, out z);
                    // This overwrites x's neighbours: y gets the fixed X, which is unused, and
                    // yReal gets the fixed slot. z is replaced by the fixed Z. Only x keeps its
                    // raw value.
                    PointData_GetPointXYZ_Fixed(point, out y, out yReal, out z);
                    // The slot is mapped to world Y as in OnCreateMainVertexBuffer, so hit boxes
                    // match the drawn bars.
                    yReal = yReal * space + _offsetY;
                    bar.X = Math.Min(_offsetX, x);
                    bar.Y = yReal - halfSpace;
                    // The bar spans from the X offset to the value on whichever side it lies.
                    bar.Width = Math.Abs(x - _offsetX);
                    bar.Height = yReal + halfSpace - bar.Y;
                    // Both corners of the drag must fall inside one bar. A rectangle spanning
                    // several bars selects none of them.
                    if (bar.Contains(min.X, min.Y) && bar.Contains(max.X, max.Y))
                    {
                        selected++;
                        if (bSetSelection)
                        {
                            point.Selected = bSelected;
                        }
                        if (pointsArray != null)
                            pointsArray.Add(point);
                    }
                }
            }
            return selected;
        }
        /// <summary>
        /// Exports us to this stream
        /// </summary>
        /// <param name="exporter">Stream to export to</param>
        public override void Export(IGraphicsStream exporter)
        {
            ArrayList values = new ArrayList();
            System.Drawing.RectangleF graphWindow;
            Viewport viewport = Display.Camera.Viewport;
            Vector3 screenPos = new Vector3();

            GSPoint[] orientedBars = new GSPoint[POINTS_PER_BAR];
            GSPoint flatBarPoint = new GSPoint();
            

            bool bGraphHas3D = false;
            float py, pz;

            Galrono.Graph.PointData.IPointData point;
            float posRendered;
            System.Drawing.Color color;
            float space = _fSpacing * _scaleY;
            float halfSpace = _fHalfSize * _scaleY;
            Matrix worldViewProjection = Display.WorldViewProjection;
            float x;
            float y;
            float z;

            // The check comes after the locals are initialised but before any field is declared on
            // the exporter. A null exporter exports nothing.
            if (exporter == null) return;

            System.Drawing.Rectangle r = Display.GraphArea;
            graphWindow = new System.Drawing.RectangleF(r.X, Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);

            for (int i = 0; i < POINTS_PER_BAR; i++ )
            {
                orientedBars[i] = new GSPoint();
            }

            // Fields are declared in the same order as the values list, so values[n] lines up with
            // field n. Z is appended only when a Z member is bound.
            exporter.NewField("ID", typeof(Int32), 0);
            values.Add(0);
            exporter.NewField("X", typeof(double), 0);
            values.Add(0.0);
            exporter.NewField("Y", typeof(double), 0);
            values.Add(0.0);
            // A Z member index below 0 means none is bound, so 2D exports carry three fields.
            if (DataMemberZ >= 0)
            {
                exporter.NewField("Z", typeof(double), 0);
                values.Add(0.0);
                bGraphHas3D = true;
            }

            exporter.Start();
            exporter.PenWidth = 1f;
            for (int i = 0; i < Count; i++)
            {
                point = GetPointXYZ(i, out x, out y,out z);
                PointData_GetPointXYZ_Fixed(point, out py, out posRendered, out pz);
                y = posRendered * space + _offsetY;

                color = GetPointBin(i).Color;
                screenPos.X = (float)x;
                screenPos.Y = (float)y;
                screenPos.Z = (float)z;
                screenPos = Vector3.Project(screenPos, viewport.X, viewport.Y, viewport.Width, viewport.Height,
                    viewport.MinZ, viewport.MaxZ, worldViewProjection);

                flatBarPoint.X = screenPos.X;
                // The screen Y is flipped against the graph height so that the origin is at the
                // bottom-left.
                flatBarPoint.Y = graphWindow.Height - screenPos.Y;
                // The visibility test uses only the projected point at the bar's tip. A bar whose
                // tip falls outside the graph area is skipped, even if the rest of it is visible.
                if (graphWindow.Contains((float)flatBarPoint.X, (float)flatBarPoint.Y))
                {
                    values[0] = point.Key;
                    values[1] = (double)x;
                    values[2] = (double)y;
                    if (bGraphHas3D)
                    {
                        values[3] = (double)z;
                    }
                
                    // These are the same five corners as CreateBarVertexs, so the exported outline
                    // closes on itself.
                    orientedBars[0] = Export3DPoint(_offsetX, y - halfSpace, z, graphWindow);
                    orientedBars[1] = Export3DPoint(x, y - halfSpace, z, graphWindow);
                    orientedBars[2] = Export3DPoint(x, y + halfSpace, z, graphWindow);
                    orientedBars[3] = Export3DPoint(_offsetX, y + halfSpace, z, graphWindow);
                    orientedBars[4] = Export3DPoint(_offsetX, y - halfSpace, z, graphWindow);

                    exporter.PenColor = color;
                    exporter.Polyline(orientedBars, values);
                }
            
            
            }

            // Finish is reached only after Start. An exception in the loop skips it.
            exporter.Finish();
        }
        
    }
}
