/*
 * Draws each data point as a vertical bar that rises from the baseline _offsetY to the point's Y
 * value. Its X position is a value from PointData_GetPointXYZ_Fixed times the spacing. Every bar
 * is five vertices tracing a closed rectangle, built by CreateBarVertexs. The main buffer holds
 * these vertices and Render draws them as outlines; the selection buffer holds the same shape and
 * RenderSelection fills it with triangle fans. Both buffers are built in two passes: a null sender
 * reallocates, then the method recurses to write the vertices. Hit testing and export rebuild the
 * same rectangle from the same formulas, so any change to bar placement must be made in all of
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;

using Galrono.Graph.PointData;
using System.Drawing;
using Galrono.GraphicsStream;

namespace Graphing
{
	public class GraphVerticalBar : Graph
	{
		#region Properties

		/// <summary>
		/// Half of the bar width in data units before scaling by _scaleX; 0.4 gives bars 0.8 wide.
		/// </summary>
		protected float _fHalfSize = 0.4f;
		protected float _fHalfSelectedSize = 0.4f;
		protected float _fSpacing = 1.0f;
		public float BarSize
		{
			get { return _fHalfSize * 2f; }
			// Setting the bar size also resets the selected size to match it.
			set { _fHalfSize = value / 2.0f; _fHalfSelectedSize = _fHalfSize; ChangedPosition = true; }
		}
		public float SelectedBarSize
		{
			get { return _fHalfSelectedSize * 2f; }
			set { _fHalfSelectedSize = value / 2.0f; ChangedPosition = true; }
		}
		public float BarSpacing
		{
			get { return _fSpacing; }
			set { _fSpacing = value; ChangedPosition = true; }
		}

		#endregion Properties

		#region Constructors

		public GraphVerticalBar() : base()
		{
			_userProperties.Properties.Add(new PropertySpec("Bar Size", typeof(float), "Bar", "Size to draw bars", BarSize, GraphVerticalBar.FLOAT_EDITOR_10, null));
			_userProperties.Properties.Add(new PropertySpec("Bar Spacing", typeof(float), "Bar", "Space between bars", BarSpacing, GraphVerticalBar.FLOAT_EDITOR_10, null));
			_userName = "Bar";
		}
		#endregion Constructors

		public override object GetProperty(string strProperty)
		{
			object value;
			switch (strProperty)
			{
				case "Bar Size": value = BarSize; break;
				case "Bar Spacing": value = BarSpacing; break;
				// Unknown names yield null here and fall through to the base class.
				default: value = null; break;
			}
			if (value == null)
				value = base.GetProperty(strProperty);
			return value;
		}

		public override bool SetProperty(string strProperty, object value)
		{
			bool bChanged = true;
			switch (strProperty)
			{
				// Unboxing needs a boxed float; any other numeric type, such as a double, throws
				// InvalidCastException.
				case "Bar Size": BarSize = (float)value; break;
				case "Bar Spacing": BarSpacing = (float)value; break;
				default: bChanged = false; break;
			}
			if (!bChanged)
				bChanged = base.SetProperty(strProperty, value);
			return bChanged;
		}

		/// <summary>
		/// Fills the first five entries with the corners in this order: bottom-left, top-left,
		/// top-right, bottom-right, then bottom-left again, so the outline closes. For position 3,
		/// half size 0.4 and _scaleX 1, the bar spans X 2.6 to 3.4.
		/// </summary>
		protected void CreateBarVertexs(ref PositionColored[] barVerticies, int color, float position, float min, float max, float z)
		{
			float halfSize = _fHalfSize * _scaleX;
			int i = 0;
			barVerticies[i].X = position - halfSize;
			barVerticies[i].Y = min;
			barVerticies[i].Z = z;
			barVerticies[i].Color = color;
			i++;
			barVerticies[i].X = position - halfSize;
			barVerticies[i].Y = max;
			barVerticies[i].Z = z;
			barVerticies[i].Color = color;
			i++;
			barVerticies[i].X = position + halfSize;
			barVerticies[i].Y = max;
			barVerticies[i].Z = z;
			barVerticies[i].Color = color;
			i++;
			barVerticies[i].X = position + halfSize;
			barVerticies[i].Y = min;
			barVerticies[i].Z = z;
			barVerticies[i].Color = color;
			i++;
			barVerticies[i].X = position - halfSize;
			barVerticies[i].Y = min;
			barVerticies[i].Z = z;
			barVerticies[i].Color = color;
			i++;
		}
		

		#region Render

		/// <summary>
		/// Five vertices per bar: the four corners plus the repeated first corner that closes the
		/// outline.
		/// </summary>
		protected const int POINTS_PER_BAR = 5;
		protected int _selectionCount = 0;

		protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
		{
			VertexBuffer vb = (VertexBuffer)sender;
			if (vb == null)
			{
				if (_vertexBufferMain != null)
				{
					_vertexBufferMain.Dispose();
					_vertexBufferMain = null;
				}
				// Math.Max keeps the buffer at least one vertex long when there are no points.
				_vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), Math.Max(Count * POINTS_PER_BAR, 1)), Usage.Dynamic, VertexFormat.Position | VertexFormat.Diffuse, Pool.Default);
				OnCreateMainVertexBuffer(_vertexBufferMain, null);
				return;
			}
			DataStream gs = vb.Lock(0, 0, LockFlags.Discard);
			try
			{
				float fX = 0f, fY, fZ = 0f;

				// Create geometry
				float z = 0.0f;
				float xMult;
				float offsetX, offsetY;

				xMult = _fSpacing * _scaleX;
				offsetY = _offsetY;
				IPointData pointData;
				PositionColored[] barVerticies = new PositionColored[POINTS_PER_BAR];
				int color;

				ClearCacheDataBounds();

				for (int index = 0; index < Count; index++)
				{
					pointData = GetPointXYZ(index, out fX, out fY, out fZ);	// Fixed
					// Only the X value from this call is used, to place the bar; height and depth
					// come from the previous call. For example, offsetX 2 with spacing 1, _scaleX
					// 1 and _offsetX 0 places the bar at X 2.
					PointData_GetPointXYZ_Fixed(pointData, out offsetX, out offsetY, out z);	// Variable
					fX = (offsetX * xMult) + _offsetX;
					color = GetPointBin(index).Color.ToArgb();
					CreateBarVertexs(ref barVerticies, color, fX, _offsetY, fY, fZ);
					for (int jj = 0; jj < barVerticies.Length; jj++)
					{
						gs.Write(barVerticies[jj]);
					}
				}
			}
			finally
			{
				vb.Unlock();
			}
		}

		protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs e)
		{
			VertexBuffer vb = (VertexBuffer)sender;
			// Without a data source no selection buffer is built or refilled, and any existing one
			// is left as it is.
			if (_dataSourcePointOrCache == null)
				return;

			if (vb == null)
			{
				if (_vertexBufferSelection != null)
				{
					_vertexBufferSelection.Dispose();
					_vertexBufferSelection = null;
				}
				if (_dataSourcePointOrCache.Selected.Count > 0)
				{
					// The count is stored here so that the fill pass writes at most this many bars
					// into the buffer.
					_selectionCount = _dataSourcePointOrCache.Selected.Count;
					_vertexBufferSelection = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), _selectionCount * POINTS_PER_BAR), Usage.Dynamic, VertexFormat.Position | VertexFormat.Diffuse, Pool.Default);
					OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
				}
				return;
			}

			int fillTo = _selectionCount * POINTS_PER_BAR;
			DataStream gs = vb.Lock(0, 0, LockFlags.Discard);
			try
			{
				float fX, fY, fZ;
				int count = 0;

				// Create geometry
				float z, zFixed;
				float xMult;
				float offsetY;

				xMult = _fSpacing * _scaleX;
				offsetY = _offsetY;
				IPointData pointData;
				PositionColored[] vertex = new PositionColored[POINTS_PER_BAR];

				foreach (IPointData pnt in _dataSourcePointOrCache.Selected)
				{
					// Once the buffer is full, any further selected points are skipped.
					if (count < fillTo)
					{
						pointData = GetPointXYZByKey(pnt.Key, out fX, out fY, out fZ);	// Fixed
						PointData_GetPointXYZ_Fixed(pointData, out z, out offsetY, out zFixed);	// Variable
						int color = GetPointSelectionColorByKey(pnt.Key).ToArgb();

						fX = (z * xMult) + _offsetX;
						// Selected bars use the same geometry as the main pass, colored with each
						// point's selection color.
						CreateBarVertexs(ref vertex, color, fX, _offsetY, fY, fZ);
						for (int jj = 0; jj < vertex.Length; jj++)
						{
							gs.Write(vertex[jj]);
						}
						count += POINTS_PER_BAR;
					}
				}

			}
			finally
			{
				vb.Unlock();
			}
		}

		public override void Render(DrawArgs drawArgs)
		{
			// setup vertex buffer
			Device dev = drawArgs._device;

			dev.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
			dev.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(dev.VertexFormat));
			for (int index = 0; index < Count; index++)
			{
				// Each bar is drawn as its own four-segment line strip, so neighboring bars are
				// not joined by a line.
				dev.DrawPrimitives(PrimitiveType.LineStrip, index * POINTS_PER_BAR, POINTS_PER_BAR - 1);
			}
			RenderSelection(dev);
		}
		protected override void RenderSelection(Device device)
		{
			if (_vertexBufferSelection == null)
				return;

			device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
			device.SetStreamSource(0, _vertexBufferSelection, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
			for (int index = 0; index < _selectionCount; index++)
			{
				// A fan over the first four vertices makes two triangles, 0-1-2 and 0-2-3, which
				// fill the rectangle; the fifth vertex is not used.
				device.DrawPrimitives(PrimitiveType.TriangleFan, index * POINTS_PER_BAR, 2);
			}
		}
		#endregion Render

		public override bool DataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ)
		{
			Boolean bResult = base.DataBounds(out dMinX, out dMinY, out dMinZ, out dMaxX, out dMaxY, out dMaxZ);
			// expand box by few pixels.
			dMinX -= _fHalfSize * _scaleX;
			dMaxX += _fHalfSize * _scaleX;
			// The lower Y bound is set to the baseline, so the bottoms of the bars fall inside the
			// bounds whatever the data minimum is.
			dMinY = _offsetY;
			dMaxY += _fHalfSize * _scaleY;
			return bResult;
		}

		protected void SetVertex(ref SlimDX.Vector3 vertex, float x, float y, float z)
		{
			vertex.X = x;
			vertex.Y = y;
			vertex.Z = z;
		}

		public override int SelectWithin3D(System.Drawing.RectangleF rect, List<IPointData> pointsArray, Boolean bSetSelection, Boolean bSelected)
		{
			SlimDX.Direct3D9.Viewport viewport = Display.Camera.Viewport;
			SlimDX.Vector3 vertexPosition = new SlimDX.Vector3();
			float fX, fY, fZ;
			int count = 0;
			IPointData pnt;
			Matrix wvp = Display.WorldViewProjection;

			if (Count < 1)
				return 0;

			// Check broad first
			count = base.SelectWithin3D(rect, pointsArray, bSetSelection, bSelected);
			if (count == 0)
			{
				RectangleF screenBox = new RectangleF(0, 0, 0, 0);

				// Check each
				for (int i = 0; i < Count; i++)
				{
					pnt = GetPointXYZ(i, out fX, out fY, out fZ);
					float xVar, yVar, zVar;
					PointData_GetPointXYZ_Fixed(pnt, out xVar, out yVar, out zVar);
					// Corners use the same position, scaled half size and baseline as the drawn bar.
					fX = xVar * _fSpacing * _scaleX + _offsetX;
					float halfWidth = _fHalfSize * _scaleX;
					// Projects the top-left corner at the bar top, and below it the bottom-right
					// corner at the baseline; their difference gives the bar's box in screen
					// coordinates.
					SetVertex(ref vertexPosition, fX - halfWidth, fY, fZ);
					vertexPosition = SlimDX.Vector3.Project(vertexPosition,
						viewport.X, viewport.Y,
						viewport.Width, viewport.Height,
						viewport.MinZ, viewport.MaxZ, wvp);
					screenBox.X = vertexPosition.X;
					screenBox.Y = vertexPosition.Y;
					SetVertex(ref vertexPosition, fX + halfWidth, _offsetY, fZ);
					vertexPosition = SlimDX.Vector3.Project(vertexPosition,
						viewport.X, viewport.Y,
						viewport.Width, viewport.Height,
						viewport.MinZ, viewport.MaxZ, wvp);
					screenBox.Width = vertexPosition.X - screenBox.X;
					screenBox.Height = vertexPosition.Y - screenBox.Y;

					// A bar is hit only when the whole selection rectangle lies inside it, as with
					// a click on the bar.
					if (screenBox.Contains(rect.Left, rect.Top) && screenBox.Contains(rect.Right, rect.Bottom))
					{
						count++;
						if (bSetSelection)
							pnt.Selected = bSelected;
						if (pointsArray != null)
							pointsArray.Add(pnt);
					}
				}
			}
			return count;
		}

		public override int SelectWithin2D(PointF min, PointF max, List<IPointData> pointsArray, Boolean bSetSelection, Boolean bSelected)
		{
			float fX, fY, fZ, z, z2;
			float size = _fSpacing * _scaleX;
			float width = _fHalfSize * _scaleX;

			IPointData pnt;
			int count = 0;

			if (Count < 1)
				return 0;

			// Check broad first
			count = base.SelectWithin2D(min, max, pointsArray, bSetSelection, bSelected);
			if (count == 0)
			{
				RectangleF screenBox = new RectangleF(0, 0, 0, 0);

				// Check each
				for (int i = 0; i < Count; i++)
				{
					pnt = GetPointXYZ(i, out fX, out fY, out fZ);
					PointData_GetPointXYZ_Fixed(pnt, out z2, out z, out fZ);
					fX = z2 * size + _offsetX;
					// The box runs from the baseline up to fY and across the scaled bar width, the
					// same rectangle that CreateBarVertexs draws.
					screenBox.X = fX - width;
					screenBox.Y = _offsetY;
					screenBox.Width = (fX + width) - screenBox.X;
					screenBox.Height = fY - screenBox.Y;

					if (screenBox.Contains(min.X, min.Y) && screenBox.Contains(max.X, max.Y))
					{
						count++;
						if (bSetSelection)
							pnt.Selected = bSelected;
						if (pointsArray != null)
							pointsArray.Add(pnt);
					}
				}
			}
			return count;
		}

		public override void Export(IGraphicsStream exporter)
		{
			ArrayList fields = new ArrayList();
			SlimDX.Direct3D9.Viewport viewport = Display.Camera.Viewport;
			Matrix wvp;
			// The graph area, in display pixels, limits which bars are exported.
			RectangleF rectBounds = new Rectangle(Display.GraphArea.X, Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);
			Vector3 vertexPosition = new SlimDX.Vector3();
			GSPoint[] points = new GSPoint[POINTS_PER_BAR];
			GSPoint gspoint = new GSPoint();
			bool bUseZ = false;
			float fX, fY, fZ, z, z2, z3;
			float xMult;
			float width;
			Color color;

			xMult = _fSpacing * _scaleX;
			width = _fHalfSize * _scaleX;
			wvp = Display.WorldViewProjection;

			if (exporter == null)
				return;

			for (int i = 0; i < POINTS_PER_BAR; i++)
			{
				points[i] = new GSPoint();
			}
			// Each polyline carries ID, X and Y values, plus Z when a Z data member is set; the
			// same list is reused and overwritten for every bar.
			exporter.NewField("ID", typeof(int), 0); fields.Add((int)0);
			exporter.NewField("X", typeof(double), 0); fields.Add((double)0);
			exporter.NewField("Y", typeof(double), 0); fields.Add((double)0);
			if (DataMemberZ >= 0)
			{
				exporter.NewField("Z", typeof(double), 0); fields.Add((double)0);
				bUseZ = true;
			}
			exporter.Start();

			exporter.PenWidth = 1.0f;
			for (int index = 0; index < Count; index++)
			{
				IPointData pnt = GetPointXYZ(index, out fX, out fY, out fZ);
				PointData_GetPointXYZ_Fixed(pnt, out z, out z3, out z2);
				fX = z * xMult + _offsetX;
				color = GetPointBin(index).Color;
				vertexPosition.X = fX;
				vertexPosition.Y = fY;
				vertexPosition.Z = fZ;
				// Only the bar's top point is projected, to decide whether the bar is exported.
				vertexPosition = SlimDX.Vector3.Project(vertexPosition,
					viewport.X, viewport.Y,
					viewport.Width, viewport.Height,
					viewport.MinZ, viewport.MaxZ, wvp);
				gspoint.X = vertexPosition.X;
				// Screen Y grows downward, so it is flipped within the graph area height; a height
				// of 400 and a projected Y of 100 give 300.
				gspoint.Y = rectBounds.Height - vertexPosition.Y;
				if (rectBounds.Contains((float)gspoint.X, (float)gspoint.Y))
				{
					fields[0] = pnt.Key;
					fields[1] = (double)fX;
					fields[2] = (double)fY;
					if (bUseZ)
						fields[3] = (double)fZ;

					// The corners follow the same order as CreateBarVertexs, closing the outline
					// on the first corner.
					points[0] = Export3DPoint(fX - width, _offsetY, fZ, rectBounds);
					points[1] = Export3DPoint(fX - width, fY, fZ, rectBounds);
					points[2] = Export3DPoint(fX + width, fY, fZ, rectBounds);
					points[3] = Export3DPoint(fX + width, _offsetY, fZ, rectBounds);
					points[4] = Export3DPoint(fX - width, _offsetY, fZ, rectBounds);

					exporter.PenColor = color;
					exporter.Polyline(points, fields);
				}
			}
			exporter.Finish();
		}

	}

}
