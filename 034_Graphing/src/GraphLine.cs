/*
 * Draws a data series as lines with Direct3D 9 through SlimDX, and can export the series as line
 * segments. Calling OnCreateMainVertexBuffer with a null sender disposes and reallocates the main
 * vertex buffer, then calls itself with the new buffer to fill it. The fill pass writes one vertex
 * per point and splits the series into runs wherever a coordinate is NaN. It records the start and
 * length of each run in two paired arrays that Render later reads. The selection buffer follows
 * the same create-then-fill pattern, and Export projects consecutive point pairs to screen
 * coordinates and writes them through an IGraphicsStream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Galrono.Core.Geometry;
using Galrono.Core;
using Galrono.Graph.PointData;
using SlimDX;
using SlimDX.Direct3D9;
using Galrono.GraphicsStream;


namespace Graphing
{
    /// <summary>
    /// Line-strip graph type: adds a "Show Points" user property to the base graph's property grid
    /// and replaces vertex buffer building and rendering.
    /// </summary>
    public class GraphLine : Graph
    {
        /// <summary>
        /// Number of selected points captured when the selection buffer was allocated; it sizes the
        /// buffer, bounds the fill loop, and sets the point count drawn by RenderSelection.
        /// </summary>
        private int _selectionCount;
        private bool _showPoints;
        /// <summary>
        /// Index of the first vertex of each NaN-free run in the main buffer; a run at position i
        /// has its length in _lineSegmentVertexCount[i].
        /// </summary>
        private int[] _lineSegmentVertexStart;
        /// <summary>
        /// Vertex count of each run; the fill pass adds one entry whenever it closes a run, so this
        /// array stays the same length as the start array.
        /// </summary>
        private int[] _lineSegmentVertexCount;

        public bool ShowPoints
        {
            get { return _showPoints; }
            // Besides storing the flag, the setter invalidates the display when one is attached,
            // so the next frame shows or hides the points.
            set 
            { 
                _showPoints = value;
                if (_graphDisplay != null)
                    _graphDisplay.InvalidateDisplay(true, false);
            }
        }

        public GraphLine()
        {
            // Registers the property with the current flag value as its default; the grid then
            // reads and writes it through the two handlers below.
            _userProperties.Properties.Add(new PropertySpec("Show Points", typeof(bool), "Line", "Show Points on Lines", ShowPoints));
            _userName = "Line";
        }

        protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
        {
            // Only "Show Points" is handled here; every property, this one included, is still
            // passed on to the base handler afterwards.
            switch (e.Property.Name)
            {
                case "Show Points":
                    e.Value = ShowPoints;
                    break;
            }
            base.UserProperties_GetValue(sender, e);
        }

        protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Show Points":
                    // Goes through the ShowPoints setter rather than the field, so changing the
                    // value in the grid also triggers a redraw.
                    ShowPoints = (bool)e.Value;
                    break;
            }
            base.UserProperties_SetValue(sender, e);
        }


        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
        {
            // A null sender means "allocate", and a buffer sender means "fill that buffer"; the
            // allocation branch starts the fill by calling this method again.
            VertexBuffer vb = (VertexBuffer)sender;

            // Create Vertex Buffer
            if (vb == null)
            {
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }

                // With no data source or no points, the old buffer has already been disposed and
                // no new one is made, so Render will draw nothing.
                if (_dataSourcePointOrCache == null || Count < 1)
                    return;

                _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device,
                    Utility.SizeOf(typeof(SizedPointVertex), Count),
                    Usage.Dynamic, SlimDX.Direct3D9.VertexFormat.Position | SlimDX.Direct3D9.VertexFormat.PointSize | SlimDX.Direct3D9.VertexFormat.Diffuse, Pool.Default);

                OnCreateMainVertexBuffer(_vertexBufferMain, null);
            }
            // Fill Vertex Buffer
            else
            {
                List<int> lineVertexStart = new List<int>();
                List<int> lineVertexCount = new List<int>();

                // Locks the whole buffer with Discard, so every vertex must be rewritten; NaN
                // points are written too, which keeps vertex index equal to point index.
                DataStream ds = vb.Lock(0, Utility.SizeOf(typeof(SizedPointVertex), Count), LockFlags.Discard);
                try
                {
                    float x, y, z;
                    int index = 0;
                    BinData bin;
                    SizedPointVertex sv = new SizedPointVertex();
                    int start = 0;
                    // True while the scan is outside a run, that is, after a NaN point and before
                    // the next valid one.
                    bool firstNaN = false;

                    ClearCacheDataBounds();

                    // Decides whether a run opens at index 0; a leading NaN leaves the start list
                    // empty until the first valid point appears.
                    if (Count > 0)
                    {
                        GetPointXYZ(0, out x, out y, out z);
                        if (float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z))
                            firstNaN = true;
                        if (!firstNaN)
                        {
                            lineVertexStart.Add(0);
                            start = 0;
                        }
                    }

                    for (index = 0; index < Count; index++)
                    {
                        // Checks for abort only once every 10000 points; after a break, the code
                        // below still closes any open run, so the two arrays remain paired.
                        if (index % 10000 == 0)
                        {
                            if (IsAborting) break;
                        }

                        GetPointXYZ(index, out x, out y, out z);
                        sv.X = (float)x;
                        sv.Y = (float)y;
                        sv.Z = (float)z;
                        if (float.IsNaN(x) || float.IsNaN(y) || float.IsNaN(z))
                        {
                            // The first NaN after a run closes it with its length; later
                            // consecutive NaNs add nothing.
                            if (!firstNaN)
                            {
                                lineVertexCount.Add(start);
                                firstNaN = true;
                            }
                        }
                        else if (firstNaN)
                        {
                            // A valid point after NaNs opens a new run at this index. For example,
                            // with points A, B, NaN, C, D, E the starts become [0, 3] and the
                            // counts become [2, 3].
                            start = 0;
                            lineVertexStart.Add(index);
                            firstNaN = false;
                        }

                        bin = GetPointBin(index);
                        sv.Color = bin.Color.ToArgb();
                        sv.Size = bin.Size;
                        ds.Write(sv);
                        // Counts vertices in the current run; after a run closes this keeps
                        // incrementing, but the value is reset when the next run opens.
                        ++start;
                    }
                    // Closes a run that reaches the last point (or the abort point), because no
                    // NaN follows it to close it.
                    if (!firstNaN)
                        lineVertexCount.Add(start);
                }
                finally
                {
                    vb.Unlock();
                }

                _lineSegmentVertexStart = lineVertexStart.ToArray();
                _lineSegmentVertexCount = lineVertexCount.ToArray();
            }
        }


        protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs e)
        {
            VertexBuffer vb = (VertexBuffer)sender;

            // Unlike the main buffer, nothing is disposed here when the source is missing, so an
            // existing selection buffer is kept.
            if (_dataSourcePointOrCache == null)
                return;

            // Create Vertex Buffer
            if (vb == null)
            {
                if (_vertexBufferSelection != null)
                {
                    _vertexBufferSelection.Dispose();
                    _vertexBufferSelection = null;
                }

                // With an empty selection no buffer is created, and RenderSelection then returns
                // early.
                if (_vertexBufferSelection == null && _dataSourcePointOrCache.Selected.Count > 0)
                {
                    _selectionCount = _dataSourcePointOrCache.Selected.Count;
                    _vertexBufferSelection = new VertexBuffer(_graphDisplay.DrawArgs._device,
                        Utility.SizeOf(typeof(SizedPointVertex), _selectionCount),
                        Usage.Dynamic | Usage.Points | Usage.WriteOnly, SlimDX.Direct3D9.VertexFormat.Position | SlimDX.Direct3D9.VertexFormat.PointSize | SlimDX.Direct3D9.VertexFormat.Diffuse, Pool.Default);
                    OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
                }
            }
            // Fill VB
            else
            {
                DataStream ds = vb.Lock(0, Utility.SizeOf(typeof(SizedPointVertex), _selectionCount), LockFlags.Discard);
                try
                {
                    float x, y, z;
                    int i = 0;
                    BinData bin;
                    SizedPointVertex sv = new SizedPointVertex();
                    foreach (IPointData pd in _dataSourcePointOrCache.Selected)
                    {
                        // The selection may have grown since allocation; this guard stops writes
                        // past the _selectionCount vertices the buffer holds.
                        if (i < _selectionCount)
                        {
                            GetPointXYZByKey(pd.Key, out x, out y, out z);
                            sv.X = (float)x;
                            sv.Y = (float)y;
                            sv.Z = (float)z;
                            // Colour and size come from the selection bin, so selected points are
                            // drawn differently from the main series.
                            bin = GetPointSelectionBinByKey(pd.Key);
                            sv.Color = bin.Color.ToArgb();
                            sv.Size = bin.Size;
                            ds.Write(sv);
                            ++i;
                        }
                    }
                }
                finally
                {
                    vb.Unlock();
                }
            }
        }


        public override void Render(DrawArgs drawArgs)
        {
            Device device = drawArgs._device;
            if (_vertexBufferMain == null)
                return;

            device.VertexFormat = SlimDX.Direct3D9.VertexFormat.Position | SlimDX.Direct3D9.VertexFormat.PointSize | SlimDX.Direct3D9.VertexFormat.Diffuse;

            // The vertex stride is derived from the format just set, which must match the
            // SizedPointVertex layout written during the fill.
            device.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
            for (int i = 0; i < _lineSegmentVertexStart.Length; i++)
            {
                // A line strip of n vertices has n - 1 primitives, so a run of 3 points draws 2
                // lines; a single-point run draws no line, though it can still be drawn as a
                // point.
                if (_lineSegmentVertexCount[i] - 1 >= 1)
                    device.DrawPrimitives(PrimitiveType.LineStrip, _lineSegmentVertexStart[i], _lineSegmentVertexCount[i] - 1);
                if (_showPoints)
                    device.DrawPrimitives(PrimitiveType.PointList, _lineSegmentVertexStart[i], _lineSegmentVertexCount[i]);
            }

           // The selection is drawn after the lines so selected points appear on top of them.
           RenderSelection(device);
        }

        
        public void Render_TRYLINE(DrawArgs drawArgs)
        {
            Device device = drawArgs._device;
            Line line = new Line(device);
            if (_vertexBufferMain == null)
                return;

            device.VertexFormat = SlimDX.Direct3D9.VertexFormat.Position | SlimDX.Direct3D9.VertexFormat.PointSize | SlimDX.Direct3D9.VertexFormat.Diffuse;

            device.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
            line.Width = 4.0f;
            line.Begin();


            float x, y, z;
            Matrix mView;

            // Reads the camera's view matrix from the display, which must be a GraphDisplay for
            // this cast to succeed.
            mView = ((GraphDisplay)Display).Camera.View;


            for (int i = 0; i < _lineSegmentVertexStart.Length; i++)
            {
                Vector3[] pointList = new Vector3[_lineSegmentVertexCount[i]];
                for (int j = 0; j < pointList.Length; ++j)
                {
                    GetPointXYZ(j, out x, out y, out z);
                    pointList[j].X = x;
                    pointList[j].Y = y;
                    pointList[j].Z = z;
                }
                line.DrawTransformed(pointList, mView, new Color4(global::System.Drawing.Color.Red));
                if (_showPoints)
                    device.DrawPrimitives(PrimitiveType.PointList, _lineSegmentVertexStart[i], _lineSegmentVertexCount[i]);
            }

            line.End();

            RenderSelection(device);
        }



        protected override void RenderSelection(Device device)
        {
            if (_vertexBufferSelection == null)
                return;

            // The vertex format and stream source are set again here because RenderSelection binds
            // its own buffer in place of the main one.
            device.VertexFormat = SlimDX.Direct3D9.VertexFormat.Position | SlimDX.Direct3D9.VertexFormat.PointSize | SlimDX.Direct3D9.VertexFormat.Diffuse;
            device.SetStreamSource(0, _vertexBufferSelection, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
            device.DrawPrimitives(PrimitiveType.PointList, 0, _selectionCount);
        }


        public override void Export(IGraphicsStream exporter)
        {
            // Holds one value per exported field, in the same order as the NewField calls below:
            // ID, X, Y, and Z when present.
            ArrayList fields = new ArrayList();
            Viewport vp = Display.Camera.Viewport;
            RectangleF RectGraphArea;
            Vector3 v3;
            GSPoint GS1, GS2;
            bool hasZ = false;
            float xd, yd, zd;
            Matrix m;
            IPointData pd;
            int index;
            BinData bin;
            Rectangle r = Display.GraphArea;

            RectGraphArea = new RectangleF((float)r.X, (float)Display.GraphArea.Y,
                (float)Display.GraphArea.Width, (float)Display.GraphArea.Height);
            v3 = new Vector3();
            GS1 = new GSPoint();
            GS2 = new GSPoint();
            hasZ = false;
            // The combined world-view-projection matrix maps data coordinates to the viewport,
            // matching what the screen shows.
            m = Display.WorldViewProjection;

                if (exporter == null) return;
                exporter.NewField("ID", typeof(int), 0);
                fields.Add(0);
                exporter.NewField("X", typeof(double), 0);
                fields.Add((double)0);
                exporter.NewField("Y", typeof(double), 0);
                fields.Add((double)0);
                // A Z field is added only when a Z data member is configured; hasZ then controls
                // whether fields[3] is written.
                if (DataMemberZ >= 0)
                {
                    exporter.NewField("Z", typeof(double), 0);
                    fields.Add((double)0);
                    hasZ = true;
                }
                exporter.Start();
                exporter.PenWidth = 1.0f;
                // Stops one point short of the end because each step exports the segment from
                // point index to point index+1.
                for (index = 0; index < Count - 1; ++index)
                {
                    pd = GetPointXYZ(index, out xd, out yd, out zd);
                    v3.X = xd;
                    v3.Y = yd;
                    v3.Z = zd;
                    v3 = Vector3.Project(v3, (float)vp.X, (float)vp.Y, (float)vp.Width, (float)vp.Height, vp.MinZ, vp.MaxZ, m);
                    GS1.X = v3.X;
                    // Flips Y by subtracting from the graph area height, turning the projected Y
                    // into the exporter's opposite vertical direction.
                    GS1.Y = RectGraphArea.Height - v3.Y;
                    pd = GetPointXYZ(index + 1, out xd, out yd, out zd);
                    v3.X = xd;
                    v3.Y = yd;
                    v3.Z = zd;
                    v3 = Vector3.Project(v3, (float)vp.X, (float)vp.Y, (float)vp.Width, (float)vp.Height, vp.MinZ, vp.MaxZ, m);
                    GS2.X = v3.X;
                    GS2.Y = RectGraphArea.Height - v3.Y;
                    // A segment is kept when either endpoint falls inside the graph area, so lines
                    // that cross the area's edge are still exported.
                    if (RectGraphArea.Contains((float)GS1.X, (float)GS1.Y) ||
                        RectGraphArea.Contains((float)GS2.X, (float)GS2.Y))
                    {
                        // Skips segments with a NaN endpoint, which matches the gaps drawn between
                        // runs on screen.
                        if (!double.IsNaN(GS1.X) && !double.IsNaN(GS1.Y) &&
                            !double.IsNaN(GS2.X) && !double.IsNaN(GS2.Y))
                        {
                            bin = GetPointBin(index);
                            fields[0] = pd.Key;
                            fields[1] = (double)xd;
                            fields[2] = (double)yd;
                            if (hasZ)
                                fields[3] = (double)zd;
                            exporter.PenColor = bin.Color;
                            // Each line is stroked in the colour of the bin for the segment's
                            // first point.
                            exporter.Line(GS1, GS2, fields);
                        }
                    }
                }
                exporter.Finish();
        }
    }
}
