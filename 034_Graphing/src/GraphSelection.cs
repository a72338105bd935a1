/*
 * Draws a closed polygon as a mostly transparent filled area with an outline. The vertex buffer is
 * built in two passes through OnCreateMainVertexBuffer. A call with a null sender triangulates the
 * points, sizes a new buffer by Count, and then calls the method again with that buffer. The
 * second pass writes the triangle vertices first and the closing outline after them. Render reads
 * that same layout, so CountTrianglePoints and the write order must stay in step.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace Graphing
{
	public class GraphSelection : Graph
	{
		#region Properties

		private PointF[]			_points = null;
		private PolygonTriangulation	_triangulation = null;
		/// <summary>
		/// Chooses the vertex layout: true writes world-space Position vertices, false writes
		/// pre-transformed screen vertices with Rhw 1. Buffer creation, filling and Render all
		/// branch on this value.
		/// </summary>
		protected bool				_projectVerties = false;

		public PointF[] Points
		{
			get { return _points; }
			set
			{
				_points = value;
				ChangedPosition = true;
			}
		}

		public int Count
		{
			// Total vertices in the buffer: the triangle vertices, if any, followed by the
			// outline.
			get
			{
				if (_triangulation == null)
					return CountPoints;

				return (CountTrianglePoints + CountPoints);
			}
		}

		public int CountPoints
		{
			get
			{
				if (_points == null)
					return 0;
				if (_points.Length == 0)
					return 0;

				// One extra vertex repeats the first point so the line strip closes; four points
				// give five outline vertices.
				return _points.Length + 1;
			}
		}
		public int CountTrianglePoints
		{
			get
			{
				if (_triangulation == null)
					return 0;

				int count = 0;
				for (int i = 0; i < _triangulation.CountPolygons; i++)
				{
					count += _triangulation.Polygons(i).Length;
				}
				// Fewer than three vertices cannot form a triangle, so the fill is dropped and
				// Count falls back to the outline alone.
				if (count < 3)
					count = 0;
				return count;
			}
		}
		public bool			ProjectVerties
		{
			get { return _projectVerties; }
			set { _projectVerties = value; }
		}
		#endregion

		#region Constructors

		public GraphSelection()
		{
			Selectable = false;
			this.System = true;
			// An alpha of 32 out of 255 makes the fill mostly transparent blue.
			_selectionOverride.Color = Color.FromArgb(32, 32, 32, 255);
			_userName = "Selection";
		}

		#endregion Constructors

		#region Render

		protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
		{
			VertexBuffer vb = (VertexBuffer)sender;
			if (vb == null)
			{
				if (_points == null)
					return;
				// Only polygons with more than three points are triangulated; a failed ear-cut
				// drops only the fill and keeps the outline.
				_triangulation = null;
				if (_points.Length > 3)
				{
					_triangulation = new PolygonTriangulation(_points);
					if (!_triangulation.CutEar())
					{
						_triangulation = null;
					}
				}
				// An empty point array gives Count 0, which returns before any buffer is created
				// or released.
				if (Count < 2)
					return;				

				if (_vertexBufferMain != null)
				{
					_vertexBufferMain.Dispose();
					_vertexBufferMain = null;
				}
				if (_projectVerties)
					_vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), Count), Usage.Dynamic, VertexFormat.Position | VertexFormat.Diffuse, Pool.Default);
				else
					_vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(TransformedColored), Count), Usage.Dynamic, VertexFormat.PositionRhw | VertexFormat.Diffuse, Pool.Default);

				OnCreateMainVertexBuffer(_vertexBufferMain, null);
				return;
			}
			// Offset and size 0 lock the whole buffer, and Discard drops its previous contents.
			DataStream gs = vb.Lock(0, 0, LockFlags.Discard);
			try
			{
				int count = 0;
				// Create geometry

				int countTrianglePoints = CountTrianglePoints;
				int color = _selectionOverride.Color.ToArgb();

				ClearCacheDataBounds();

				if (_projectVerties)
				{
					PositionColored vertex = new PositionColored();
					// for each polygon
					if (countTrianglePoints > 0)
					{
						for (int i = 0; i < _triangulation.CountPolygons; i++)
						{
							int nVert = _triangulation.Polygons(i).Length;
							for (int j = 0; j < nVert; j++)
							{
								vertex.X = (float)_triangulation.Polygons(i)[j].X;
								vertex.Y = (float)_triangulation.Polygons(i)[j].Y;
								vertex.Z = _offsetZ;
								vertex.Color = color;
								gs.Write(vertex);
								count++;
							}
						}
					}
					// The index wraps with modulo so the last write repeats point 0; with four
					// points the order is 0, 1, 2, 3, 0.
					for (int i = 0; i < _points.Length + 1; i++)
					{
						vertex.X = (float)_points[i % _points.Length].X;
						vertex.Y = (float)_points[i % _points.Length].Y;
						vertex.Z = _offsetZ;
						vertex.Color = color;
						gs.Write(vertex);
						count++;
					}
				}
				else
				{
					TransformedColored vertex = new TransformedColored();

					// for each polygon
					if (countTrianglePoints > 0)
					{
						for (int i = 0; i < _triangulation.CountPolygons; i++)
						{
							int nVert = _triangulation.Polygons(i).Length;
							for (int j = 0; j < nVert; j++)
							{
								vertex.X = (float)_triangulation.Polygons(i)[j].X;
								vertex.Y = (float)_triangulation.Polygons(i)[j].Y;
								vertex.Z = _offsetZ;
								// Rhw 1 marks the vertex as already in screen space, so the device
								// does not transform it.
								vertex.Rhw = 1.0f;
								vertex.Color = color;
								gs.Write(vertex);
								count++;
							}
						}
					}
					for (int i = 0; i < _points.Length + 1; i++)
					{
						vertex.X = (float)_points[i % _points.Length].X;
						vertex.Y = (float)_points[i % _points.Length].Y;
						vertex.Z = _offsetZ;
						vertex.Rhw = 1.0f;
						vertex.Color = color;
						gs.Write(vertex);
						count++;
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

		}

		public override void Render(DrawArgs drawArgs)
		{
			Device dev = drawArgs._device;

			if (_vertexBufferMain == null || _points == null)
			{
				return;
			}			
			if (_projectVerties)
				dev.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
			else
				dev.VertexFormat = VertexFormat.PositionRhw | VertexFormat.Diffuse;
			dev.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(dev.VertexFormat));
			
			int countTrianglePoints = CountTrianglePoints;
			if (countTrianglePoints > 0)
				dev.DrawPrimitives(PrimitiveType.TriangleList, 0, countTrianglePoints / 3);
			// The outline starts right after the triangle vertices; n points stored as n+1
			// vertices make n line segments.
			dev.DrawPrimitives(PrimitiveType.LineStrip, countTrianglePoints, _points.Length);
		}
		#endregion
	}

}
