/*
 * Draws a pie chart in which each group in the data source becomes one filled slice whose angle is
 * its share of the total count. OnCreateMainVertexBuffer totals the counts, uses ComputePieCoords
 * to lay the slices end to end from StartPieDeg, and writes them as triangle fans into a dynamic
 * vertex buffer. It records each slice's vertex count so that Render, the selection tests and the
 * buffer read-backs can find each fan. OnCreateSelectionVertexBuffer builds a second, smaller pie
 * whose slice radii shrink to the selected fraction of each group. Export rebuilds the same slice
 * geometry and writes one polygon per group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using SlimDX;
using SlimDX.Direct3D9;
using System.Reflection;
using Galrono.GraphicsStream;
using Galrono.Core.Geometry;

namespace Graphing
{
	public class GraphPie : Graph
	{
		protected float _fBinSize;
		protected float _fTotalCount;
		protected float _fLargestCount;
		protected float _fSmallestCount;
		protected float _fDisplaceRadius;

		/// <summary>
		/// Vertex count of each slice in main-buffer order, filled while the buffer is written.
		/// Render, SelectWithin3D and SelectWithin2D walk it to find where each slice's fan starts,
		/// so the main buffer must be built before they run.
		/// </summary>
		protected int[] _sliceVertexCounts;
		/// <summary>
		/// Same per-slice layout as _sliceVertexCounts, but for the selection buffer that
		/// RenderSelection draws.
		/// </summary>
		protected int[] _sliceSelectionVertexCounts;

		protected float _startPieDeg;
		protected bool _pieDirectionClockWise;

		[Description("Size of bins to display items in")]
		[Bindable(true)]
		[Category("Histograph Graph")]
		public virtual float BinSize
		{
			get
			{
				// When a point creator is attached, its "Bin Size" property overrides the local
				// field. A missing value reads as NaN, which UpdateTotalCount and
				// OnCreateSelectionVertexBuffer treat as the mode that uses aoristic weights.
				if( PointCreator != null )
				{
					object prop = PointCreator.GetProperty( "Bin Size" );
					if( prop != null )
					{
						return (float)prop;
					}
					else
					{
						return float.NaN;
					}
				}
				else
				return _fBinSize;
			}
			set
			{
				_fBinSize = value;

				if( this.PointCreator != null )
				{
					PointCreator.SetProperty( "Bin Size", _fBinSize );
				}

				// Any change to the bin size alters the slice geometry, so the graph is flagged
				// for a rebuild.
				this.ChangedPosition = true;
			}
		}

		/// <summary>
		/// Starts at -1, which no real vertex total can equal, so the first
		/// OnCreateMainVertexBuffer call always allocates a buffer.
		/// </summary>
		protected int _nLastVertexCount = -1;
		protected int _nLastSelectionVertexCount = -1;
		protected float _fRadius = 10;
		public float Radius
		{
			get { return _fRadius; }
			set
			{
				_fRadius = value;
				this.ChangedPosition = true;
			}
		}

		public float StartPieDeg
		{
			get { return _startPieDeg; }
			set
			{
				_startPieDeg = value;
				this.ChangedPosition = true;
			}
		}

		public bool Clockwise
		{
			get { return _pieDirectionClockWise; }
			set
			{
				_pieDirectionClockWise = value;
				this.ChangedPosition = true;
			}
		}

		public float DisplaceRadius
		{
			get { return _fDisplaceRadius; }
			set
			{
				_fDisplaceRadius = value;
				this.ChangedPosition = true;
			}
		}

		public float TotalCount
		{
			get { return _fTotalCount; }
		}

		public float LargestCount
		{
			get { return _fLargestCount; }
		}
		public float SmallestCount
		{
			get { return _fSmallestCount; }
		}

		public GraphPie()
		{
			int index;

			// Each spec is tagged as editable across multiple graphs. Its default value is read
			// from the matching property at construction time.
			index = _userProperties.Properties.Add( new PropertySpec( "Bin Size",      typeof(float) , "Pie", "Bin size (zero = unique)", BinSize    , FLOAT_EDITOR_100 ) );
			_userProperties.Properties[index].Attributes = new Attribute[]{new global::Graph.Graphs.PropertyMultiGraphEditable()};
			index = _userProperties.Properties.Add( new PropertySpec( "Radius",        typeof(float) , "Pie", "Radius of main Pie", Radius        , FLOAT_EDITOR_100 ) );
			_userProperties.Properties[index].Attributes = new Attribute[]{new global::Graph.Graphs.PropertyMultiGraphEditable()};
			index = _userProperties.Properties.Add( new PropertySpec( "Displacement Radius",typeof(float) , "Pie", "Radius to shift apart slices", DisplaceRadius, FLOAT_EDITOR_10 ) );
			_userProperties.Properties[index].Attributes = new Attribute[]{new global::Graph.Graphs.PropertyMultiGraphEditable()};

			this._userName       = "Pie";
			// A pie has no meaningful axes, and a fixed aspect keeps the slices circular instead
			// of elliptical.
			_drawingHints       |= DrawHintFlags.NOXAxis | DrawHintFlags.NOYAxis | DrawHintFlags.FixedAspect;

		}

		protected override void UserProperties_GetValue( object sender, PropertySpecEventArgs e )
		{
			// Only this graph's three properties are answered here. The base handler still runs
			// afterwards for every property name.
			switch( e.Property.Name )
			{
				case "Bin Size":
					e.Value = BinSize;
					break;
				case "Radius":
					e.Value = Radius;
					break;
				case "Displacement Radius":
					e.Value = DisplaceRadius;
					break;
			}
			base.UserProperties_GetValue(sender, e);

		}

		protected override void UserProperties_SetValue( object sender, PropertySpecEventArgs e )
		{
			// Setting through the properties rather than the fields also sets ChangedPosition, so
			// edits from the property grid trigger a rebuild.
			switch( e.Property.Name )
			{
				case "Bin Size":
					BinSize = (float)e.Value;
					break;
				case "Radius":
					Radius = (float)e.Value;
					break;
				case "Displacement Radius":
					DisplaceRadius = (float)e.Value;
					break;
			}
			base.UserProperties_SetValue(sender, e);
		}
		/// <summary>
		/// Recomputes the total, smallest and largest group sizes over all Count groups.
		/// ComputePieCoords divides by the total, so this must run before any slice geometry is
		/// built. With zero groups, all three values stay 0.
		/// </summary>
		protected void UpdateTotalCount()
		{
			Galrono.Graph.PointData.Points ptSource = DataSource;

			float fTotalCount = 0;
			float fSmallestCount = 0;
			float fLargestCount = 0;
			float fCount;
			// A NaN bin size selects the aoristic weight of each group. Otherwise the plain number
			// of points in the group is used.
			bool bUnique = float.IsNaN(BinSize);

			for ( int i = 0; i < Count; i++ )
			{
				if (bUnique)
				{
					fCount = ((Galrono.Graph.PointData.AoristicPoints)((Galrono.Graph.PointData.GroupPointData)ptSource[i]).GroupPoints).AoristicWeight;
				}
				else
				{
					fCount = ((Galrono.Graph.PointData.GroupPointData)ptSource[i]).GroupPoints.Count;
				}

				fTotalCount += fCount;

				// The first group seeds both extremes. Seeding with 0 instead would keep the
				// smallest at 0 for any set of positive counts.
				if ( i == 0 )
				{
					fSmallestCount = fCount;
					fLargestCount = fCount;
				}
				else
				{

					if ( fCount < fSmallestCount )
					{
						fSmallestCount = fCount;
					}

					if ( fCount > fLargestCount )
					{
						fLargestCount = fCount;
					}
				}
			}

			_fSmallestCount = fSmallestCount;
			_fLargestCount = fLargestCount;
			_fTotalCount = fTotalCount;
		}

		/// <summary>
		/// Runs in two passes when the buffer is missing or its size has changed. The first pass
		/// computes all slice geometry, replaces the buffer and calls itself with the new buffer.
		/// The second pass recomputes the geometry, finds the vertex count matching, and writes the
		/// vertices.
		/// </summary>
		protected override void OnCreateMainVertexBuffer( object sender, EventArgs e )
		{
			VertexBuffer vb = (VertexBuffer)sender;
			int vertexCount = 0;
			int index = 0;

			List<float[]> xList = new List<float[]>();
			List<float[]> yList = new List<float[]>();
			List<float[]> zList = new List<float[]>();

			float[] xArray, yArray, zArray;
			float x, y;
			float fValue=0;
			// Each slice starts where the previous one ended; ComputePieCoords returns that end
			// angle.
			double dStartAngleDeg = _startPieDeg;
			UpdateTotalCount();
			for ( int i = 0 ; i < Count; i++ )
			{
				// The slice size comes from the y value of each point, while TotalCount comes from
				// the group counts in UpdateTotalCount.
				PointData_GetPointXYZ_Fixed( _dataSourcePointOrCache[i], out x, out y, out fValue );
				dStartAngleDeg = ComputePieCoords( (float)y, out xArray, out yArray, out zArray, dStartAngleDeg, _fRadius, _fDisplaceRadius, _pieDirectionClockWise );
				if( IsAborting )
				{
					return;
				}

				xList.Add(xArray);
				yList.Add(yArray);
				zList.Add(zArray);

				vertexCount += xArray.Length;
			}

			// Reuses the existing buffer only when one was passed in and the vertex total is
			// unchanged; otherwise it falls through to reallocation.
			if ( vb != null && _nLastVertexCount == vertexCount)
			{
			}
			else
			{
				if (_vertexBufferMain != null)
				{
					_vertexBufferMain.Dispose();
					_vertexBufferMain   = null;
				}
				_nLastVertexCount = vertexCount;
				// At least one vertex is allocated, so an empty pie still gets a valid buffer.
				_vertexBufferMain = new VertexBuffer(
					_graphDisplay.DrawArgs._device,
					Utility.SizeOf(typeof(PositionColored), Math.Max(vertexCount, 1)),
					Usage.Dynamic,
					VertexFormat.Position | VertexFormat.Diffuse,
					Pool.Default );
				this.OnCreateMainVertexBuffer( _vertexBufferMain, null );
				return;
			}

			DataStream data = vb.Lock(0,
				Utility.SizeOf(typeof(PositionColored), vertexCount),
				LockFlags.Discard);
			try
			{
				int color;
				PositionColored p = new PositionColored();

				this.ClearCacheDataBounds();

				_sliceVertexCounts =new int[this.Count];

				for ( int i = 0 ; i < Count; i++ )
				{
					if ( IsAborting )
						break;
					// Main slices use the bin color with alpha forced to 150, so the opaque
					// selection slices drawn over them stand out.
					color = Color.FromArgb(150,GetPointBin(i).Color).ToArgb();
					xArray = xList[i];
					yArray = yList[i];
					zArray = zList[i];

					_sliceVertexCounts[i] = xArray.Length;

					for ( int j = 0; j < xArray.Length; j++ )
					{
						p.X     = (float)(xArray[j]);
						p.Y     = (float)(yArray[j]);
						p.Z     = (float)(zArray[j]);
						p.Color = color;

						data.Write(p);
						index++;
					}
				}
			}
			finally
			{
				vb.Unlock();
			}
		}

		protected override void OnCreateSelectionVertexBuffer( object sender, EventArgs e )
		{
			VertexBuffer vb = (VertexBuffer)sender;

			List<float[]> xList = new List<float[]>();
			List<float[]> yList = new List<float[]>();
			List<float[]> zList = new List<float[]>();
			Galrono.Graph.PointData.GroupPointData p;

			int vertexCount = 0;
			int index = 0;
			float[] xArray, yArray, zArray;

			float x=0, y=0, z;
			float size;
			double dStartAngleDeg = _startPieDeg;
			// NaN bin size means selected aoristic weight is used as the selected fraction,
			// matching UpdateTotalCount.
			bool bAutoRadius = float.IsNaN(BinSize);

			if(_dataSourcePointOrCache == null)
				return;
			for(int i = 0 ; i < Count ; i++)
			{
				p = (Galrono.Graph.PointData.GroupPointData)_dataSourcePointOrCache[i];
				this.PointData_GetPointXYZ_Fixed(p, out x, out y, out z);

				// A group with nothing selected gets radius 0. It still emits vertices, all at the
				// pie centre plus displacement, so every group keeps its position in the per-slice
				// count array.
				if( p.GroupPoints.Selected.Count == 0 )
				{
					size = 0;
				}
				else if (bAutoRadius)
				{
					// The radius scales with the selected share of the group. For example, a
					// radius of 10, 3 selected and y = 12 give a slice of radius 2.5. The angle
					// still uses the full y, so the selection slice lines up with its main slice.
					size = _fRadius * (((Galrono.Graph.PointData.AoristicPoints)p.GroupPoints).AoristicSelectionWeight/y);
				}
				else
				{
					size = _fRadius * (p.GroupPoints.Selected.Count/y);
				}

				dStartAngleDeg = ComputePieCoords( (float)y, out xArray, out yArray, out zArray, dStartAngleDeg, size, _fDisplaceRadius, _pieDirectionClockWise );

				xList.Add(xArray);
				yList.Add(yArray);
				zList.Add(zArray);
				vertexCount += xArray.Length;
			}

			// With no buffer passed in, any old selection buffer is dropped and a new one is
			// created only when the data source has a selection. The method then calls itself to
			// fill the new buffer. When nothing is selected, no buffer is created and
			// RenderSelection draws nothing.
			if (vb == null)
			{
				if(_vertexBufferSelection != null)
				{
					_vertexBufferSelection.Dispose();
					_vertexBufferSelection = null;
				}
				if (_dataSourcePointOrCache.Selected.Count > 0)
				{
					_nLastSelectionVertexCount = vertexCount;
					_vertexBufferSelection = new VertexBuffer(
						_graphDisplay.DrawArgs._device,
						Utility.SizeOf(typeof(PositionColored), _nLastSelectionVertexCount),
						Usage.Dynamic,
						VertexFormat.Position | VertexFormat.Diffuse,
						Pool.Default );
					this.OnCreateSelectionVertexBuffer( _vertexBufferSelection, null );
				}
				return;
			}

			// Locks using the size recorded at allocation, which matches vertexCount when the data
			// has not changed between the two passes.
			DataStream data = vb.Lock(0,
				Utility.SizeOf(typeof(PositionColored), _nLastSelectionVertexCount),
				LockFlags.Discard);
			try
			{
				int color;
				PositionColored pc = new PositionColored();

				_sliceSelectionVertexCounts   =new int[this.Count];

				for ( int i = 0; i < this.Count; i++ )
				{
					// Selection slices use the full bin color without the reduced alpha of the
					// main slices.
					color = GetPointBin(i).Color.ToArgb();
					xArray = xList[i];
					yArray = yList[i];
					zArray = zList[i];

					_sliceSelectionVertexCounts[i] = xArray.Length;

					for ( int j = 0; j < xArray.Length; j++ )
					{
						pc.X     = (float)(xArray[j]);
						pc.Y     = (float)(yArray[j]);
						pc.Z     = (float)(zArray[j]);
						pc.Color = color;

						data.Write(pc);
						index++;
					}
				}
			}
			finally
			{
				vb.Unlock();
			}
		}

		/// <summary>
		/// Builds one slice as a triangle fan: a centre vertex at the offset, then rim points one
		/// degree apart from the start angle to the end angle. The return value is the end angle,
		/// which becomes the next slice's start.
		/// </summary>
		protected double ComputePieCoords( float count, out float[] xArray, out float[] yArray, out float[] zArray, double sliceStartAngleDeg, float radius, float displacementRadius, bool clockwise )
		{

			// The slice angle is its share of 360 degrees. For example, a count of 25 out of a
			// TotalCount of 100 gives 90 degrees.
			double dSliceSize =  (double)count/TotalCount*360;
			double dAngle;
			int nCoordCount;
			// The largest axis scale sizes the pie, halved whenever it is not exactly 1.
			// DataBounds applies the same rule so the bounds match the drawn disc.
			float fScale = Math.Max(_scaleX,Math.Max(_scaleY,_scaleZ));
			if ( fScale != 1 )
			{
				fScale /= 2;
			}
			radius = radius * fScale;
			displacementRadius = displacementRadius * fScale;

			nCoordCount = 1;
			// One centre vertex plus floor(size + 0.9) + 1 rim points. A 90-degree slice gives 1 +
			// 90 + 1 = 92 vertices, with rim points at start+0 through start+90. A 45.5-degree
			// slice gives 48, with the last rim point clamped to start+45.5.
			nCoordCount += (int)Math.Floor(dSliceSize+.9) + 1;

			xArray = new float[nCoordCount];
			yArray = new float[nCoordCount];
			zArray = new float[nCoordCount];

			xArray[0] = _offsetX;
			yArray[0] = _offsetY;
			zArray[0] = _offsetZ;

			dAngle = sliceStartAngleDeg;
			for (int a = 1; a < nCoordCount; ++a)
			{
				xArray[a] = radius * (float)Math.Cos( Utility.DegreeToRadian(dAngle) ) + _offsetX;
				yArray[a] = radius * (float)Math.Sin( Utility.DegreeToRadian(dAngle) ) + _offsetY;
				zArray[a] = _offsetZ;

				// Clockwise steps go down one degree and counter-clockwise steps go up one. The
				// clamp stops the final step from overshooting, so adjacent slices meet exactly at
				// the shared edge.
				if ( clockwise )
				{
					dAngle--;
					if ( dAngle < sliceStartAngleDeg-dSliceSize )
						dAngle = sliceStartAngleDeg-dSliceSize;
				}
				else
				{
					dAngle++;
					if ( dAngle > sliceStartAngleDeg+dSliceSize )
						dAngle = sliceStartAngleDeg+dSliceSize;
				}
			}

			// The whole slice, centre included, is pushed outward along its bisector, so slices
			// separate by the displacement radius.
			if ( displacementRadius != 0 )
			{
				float displaceX, displaceY;
				if ( clockwise )
				{
					displaceX = displacementRadius * (float)Math.Cos(Utility.DegreeToRadian(sliceStartAngleDeg-dSliceSize/2));
					displaceY = displacementRadius * (float)Math.Sin(Utility.DegreeToRadian(sliceStartAngleDeg-dSliceSize/2));
				}
				else
				{
					displaceX = displacementRadius * (float)Math.Cos(Utility.DegreeToRadian(sliceStartAngleDeg+dSliceSize/2));
					displaceY = displacementRadius * (float)Math.Sin(Utility.DegreeToRadian(sliceStartAngleDeg+dSliceSize/2));
				}
				for ( int i = 0 ; i < nCoordCount; i++ )
				{
					xArray[i] += displaceX;
					yArray[i] += displaceY;
				}
			}

			if ( clockwise )
			{
				return sliceStartAngleDeg-dSliceSize;
			}
			else
			{
				return sliceStartAngleDeg+dSliceSize;
			}
		}

		/// <summary>
		/// Each slice is drawn as its own triangle fan. A fan of n vertices has n - 2 triangles,
		/// and the start index advances by the full n to reach the next slice.
		/// </summary>
		public override void Render( DrawArgs drawArgs )
		{
			Device device = drawArgs._device;
			device.SetRenderState(RenderState.PointSize, _penWidth);
			device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
			device.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(device.VertexFormat));

			int index = 0;
			int vertexCount;

			for ( int i = 0 ; i < _sliceVertexCounts.Length; i++ )
			{
				// For example, a 92-vertex slice draws 90 triangles.
				vertexCount = _sliceVertexCounts[i] - 2;
				device.DrawPrimitives( PrimitiveType.TriangleFan, index, vertexCount );
				index += _sliceVertexCounts[i];
			}

			RenderSelection( device );
		}

		protected override void RenderSelection( Device device )
		{
			// No selection buffer exists when nothing is selected.
			if ( _vertexBufferSelection == null )
			{
				return;
			}
			device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
			device.SetStreamSource(0, _vertexBufferSelection, 0, D3DX.GetFVFVertexSize(device.VertexFormat));

			int index = 0;
			int vertexCount;

			for ( int i = 0 ; i < _sliceSelectionVertexCounts.Length; i++ )
			{
				vertexCount = _sliceSelectionVertexCounts[i] - 2;
				device.DrawPrimitives( PrimitiveType.TriangleFan, index, vertexCount );
				index += _sliceSelectionVertexCounts[i];
			}
		}

		/// <summary>
		/// Reports a flat square of side twice the scaled radius around the offset, using the same
		/// scale rule as ComputePieCoords.
		/// </summary>
		public override bool DataBounds( out double dMinX,
			out double dMinY,
			out double dMinZ,
			out double dMaxX,
			out double dMaxY,
			out double dMaxZ )
		{
			float fScale = Math.Max(_scaleX,Math.Max(_scaleY,_scaleZ));
			float radius = _fRadius;
			if ( fScale != 1 )
			{
				fScale /= 2;
			}
			radius = radius * fScale;

			dMinX = _offsetX-radius;
			dMinY = _offsetY-radius;
			dMinZ = _offsetZ;

			dMaxX = _offsetX+radius;
			dMaxY = _offsetY+radius;
			dMaxZ = _offsetZ;

			return true;
		}

		/// <summary>
		/// Reads the main buffer back slice by slice, projects each vertex to screen space and
		/// selects a slice if all its vertices lie inside the rectangle. Failing that, it selects
		/// the slice if all four rectangle corners lie inside the projected slice outline. It
		/// returns the number of slices matched.
		/// </summary>
		public override int SelectWithin3D( RectangleF rectInScreenCoords, List<Galrono.Graph.PointData.IPointData> pointsArray,
			bool bSetSelection, bool bSelected )
		{
			Viewport vp = Display.Camera.Viewport;
			int selectCount = 0;
			Galrono.Graph.PointData.Points ptSource = this.DataSource;
			int vertexCountSoFar;
			int vertexCount;
			Vector3 vector = new Vector3();
			PositionColored point;
			Vector2[] slicePolygon;
			bool contains;
			Matrix worldViewProjection = Display.WorldViewProjection;


			if (Count < 1)
				return 0;

			// A size of 0 locks the whole buffer. Vertices are then read sequentially, so the read
			// order must follow _sliceVertexCounts exactly.
			DataStream data = _vertexBufferMain.Lock(0, 0, LockFlags.ReadOnly);
			try
			{
				point = new PositionColored();

				vertexCountSoFar = 0;

				for ( int i = 0 ; i < _sliceVertexCounts.Length; i++ )
				{
					vertexCount = _sliceVertexCounts[i];
					contains = true;

					slicePolygon = new Vector2[vertexCount+1];

					for (int j = 0; j < vertexCount; ++j)
					{
						point = data.Read<PositionColored>();

						vector.X = point.X;
						vector.Y = point.Y;
						vector.Z = point.Z;

						vector = Vector3.Project(vector, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, worldViewProjection);

						slicePolygon[j] = new Vector2(vector.X, vector.Y);
						// The first projected vertex is also stored in the extra last slot,
						// closing the polygon for the point-in-polygon test.
						if ( j == 0 )
						{
							slicePolygon[vertexCount] = new Vector2(vector.X, vector.Y);
						}

						contains &= rectInScreenCoords.Contains((int)vector.X, (int)vector.Y);
					}

					if ( !contains )
					{
						contains = GraphDisplay.PointInPolygon( vertexCount+1, slicePolygon, rectInScreenCoords.Left, rectInScreenCoords.Top );
						contains &= GraphDisplay.PointInPolygon( vertexCount+1, slicePolygon, rectInScreenCoords.Left, rectInScreenCoords.Bottom );
						contains &= GraphDisplay.PointInPolygon( vertexCount+1, slicePolygon, rectInScreenCoords.Right, rectInScreenCoords.Top );
						contains &= GraphDisplay.PointInPolygon( vertexCount+1, slicePolygon, rectInScreenCoords.Right, rectInScreenCoords.Bottom );
					}

					if (contains)
					{
						selectCount++;
						if (bSetSelection)
						{
							// Slice i corresponds to data point i because slices are written in
							// data-source order.
							ptSource[i].Selected     = bSelected;
						}

						if ( pointsArray != null )
						{
							pointsArray.Add(ptSource[i]);
						}
					}
					vertexCountSoFar += vertexCount;
				}
			}
			finally
			{
				_vertexBufferMain.Unlock();
			}
			return selectCount;
		}

		/// <summary>
		/// The world-space counterpart of SelectWithin3D. It compares unprojected vertex positions
		/// against the box and uses the same all-inside-or-corners-inside rule.
		/// </summary>
		public override int SelectWithin2D(PointF minWorldCoords, PointF maxWorldCoords,
			List<Galrono.Graph.PointData.IPointData> pointsArray, bool bSetSelection, bool bSelected)
		{
			PositionColored[] points = null;
			double x, y;
			int selectCount     = 0;

			Galrono.Graph.PointData.Points ptSource = this.DataSource;
			bool bContains;

			int nVertexCount;
			int nVertexCountSoFar;

			if (Count < 1)
				return 0;

			if (_vertexBufferMain == null)
				return 0;

			// Vertices are located by seeking to each one's byte offset, computed from the running
			// vertex total and the vertex size of the buffer's FVF.
			DataStream data = _vertexBufferMain.Lock(0, 0, LockFlags.NoOverwrite);
			try
			{
				try
				{
					PositionColored pnt = new PositionColored();

					points = null;

					int nVertexSize = D3DX.GetFVFVertexSize(_vertexBufferMain.Description.FVF);

					nVertexCountSoFar = 0;

					for ( int i = 0 ; i < _sliceVertexCounts.Length; i++ )
					{
						nVertexCount = _sliceVertexCounts[i];

						if (nVertexCount > 0)
						{
							bContains = true;
							for (int j = 0; j < nVertexCount && bContains != false; ++j)
							{
								data.Position = (nVertexCountSoFar+j) * nVertexSize;
								pnt = data.Read<PositionColored>();

								x = pnt.X;
								y = pnt.Y;

								if (x >= minWorldCoords.X && x <= maxWorldCoords.X && y >= minWorldCoords.Y && y <= maxWorldCoords.Y)
								{
									continue;
								}

								bContains = false;
								break;
							}

							if ( !bContains )
							{
								// Copies the first _nLastVertexCount vertices into points for the
								// polygon test, which then uses each slice's offset and length
								// within that array.
								Utility.EnsureCopiedToArray<PositionColored>(data, _nLastVertexCount, ref points);
								bContains =  GraphDisplay.PointInPolygon(nVertexCountSoFar, nVertexCount, points, (float)minWorldCoords.X, (float)minWorldCoords.Y );
								bContains &= GraphDisplay.PointInPolygon(nVertexCountSoFar, nVertexCount, points, (float)minWorldCoords.X, (float)maxWorldCoords.Y );
								bContains &= GraphDisplay.PointInPolygon(nVertexCountSoFar, nVertexCount, points, (float)maxWorldCoords.X, (float)minWorldCoords.Y );
								bContains &= GraphDisplay.PointInPolygon(nVertexCountSoFar, nVertexCount, points, (float)maxWorldCoords.X, (float)maxWorldCoords.Y );
							}

							if (bContains)
							{
								selectCount++;
								if (bSetSelection)
								{
									ptSource[i].Selected     = bSelected;
								}

								if ( pointsArray != null )
								{
									pointsArray.Add(ptSource[i]);
								}
							}
							nVertexCountSoFar += nVertexCount;
						}
					}
				}
				catch
				{

				}
			}
			finally
			{
				_vertexBufferMain.Unlock();
			}

			return selectCount;
		}

		/// <summary>
		/// Writes a field schema of ID, Group and Count, plus Z when a Z member is mapped. It then
		/// writes one filled polygon per group using the same slice geometry as the main buffer.
		/// valueList holds one entry per field in the same order, and it is overwritten for each
		/// polygon.
		/// </summary>
		public override void Export( IGraphicsStream exporter )
		{
			ArrayList valueList = new ArrayList();

			RectangleF graphArea = new RectangleF( Display.GraphArea.X, Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);

			Galrono.Graph.PointData.GroupPointData item;
			float [] xArray;
			float [] yArray;

			float [] zArray;

			float x, y, z;
			double sliceStartAngleDeg;

			bool threeD = false;
			int a;

			List<GSPoint> points = new List<GSPoint>();

			sliceStartAngleDeg = _startPieDeg;

			// Returning here, before any field is declared, leaves nothing written.
			if ( exporter == null )
				return;

			// Fields for GS file
			exporter.NewField( "ID", typeof( int ), 0 );
			valueList.Add(0);

			exporter.NewField( "Group", typeof( string ), 50 );
			valueList.Add("");

			exporter.NewField( "Count",        typeof( int ),     0 );
			valueList.Add(0);

			if ( DataMemberZ >= 0 )
			{
				exporter.NewField( "Z",            typeof( double ),  0 );
				valueList.Add(0.0);
				threeD = true;
			}

			// End of fields for GS stream

			// Object for GS stream

			exporter.Start();

			exporter.PenWidth				= 1;

			exporter.FillPattern            = 2;

			for ( int i = 0 ; i < Count; i++ )
			{
				points.Clear();

				item                = (Galrono.Graph.PointData.GroupPointData)_dataSourcePointOrCache[i];

				PointData_GetPointXYZ_Fixed( item, out x, out y, out z );

				// Uses the full radius and displacement, so exported slices match the drawn main
				// pie rather than the selection pie.
				sliceStartAngleDeg = this.ComputePieCoords( (float)y, out xArray, out yArray, out zArray, sliceStartAngleDeg, _fRadius, _fDisplaceRadius, _pieDirectionClockWise );

				valueList[0] = item.Key;
				valueList[1] = item.GroupDescription;
				// The y value is truncated to an int to match the integer Count field.
				valueList[2] = (int)y;
				if ( threeD )
					valueList[3] = (double)z;

				points.Clear();

				for ( a = 0; a < xArray.Length; a++ )
				{
					// The point list includes the centre vertex first, so each exported polygon is
					// closed through the pie centre like the fan.
					points.Add( this.Export3DPoint( xArray[a], yArray[a], zArray[a], graphArea ) );
				}

				exporter.PenColor        = item.Color;
				exporter.FillForegroundColor        = item.Color;

				exporter.Polygon( points.ToArray(), valueList );
			}

			exporter.Finish();
		}// End Export
	}
}
