/*
 * Draws a clock-style chart in which the circle is split into equal wedges, one per outer group
 * label, and each wedge into concentric bands, one per inner group label, with each band filled as
 * a triangle strip in its data group's colour. OnCreateMainVertexBuffer and
 * OnCreateSelectionVertexBuffer walk outer labels, then inner labels, match each label pair to a
 * data group through GetGroupForItem, and record per-segment vertex counts. Render and
 * RenderSelection use those counts to draw the buffer one segment at a time. The two select
 * methods read the same buffer back, and Export also walks the labels in that order, so every pass
 * must keep the outer-major, inner-minor order that GetGroupPointForSegmentIndex uses to turn a
 * segment index back into a group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using Galrono.Core;
using Galrono.Core.Geometry;
using Galrono.Graph.PointData;
using Galrono.GraphicsStream;
using System.Collections;

namespace Graphing
{
	/// <summary>
	/// A GraphDataClock is used to plot data cyclically with inner and outer
	/// rings of rectangles. Ex. Month/Year or Hour/Day, etc.
	/// </summary>
	public class GraphDataClock: GraphPie
	{
		/// <summary>
		/// Multiplies a degree value to get the radians that Math.Cos and Math.Sin expect.
		/// </summary>
		private const double DegToRad = 0.01745329238474369;

		public object[] OuterGroups
		{
			get { return _outerGroups; }
			// Setting this marks the position as changed, because wedge widths and band radii are
			// derived from how many labels there are.
			set { _outerGroups = value; ChangedPosition = true; }
		}

		public object[] InnerGroups
		{
			get { return _innerGroups; }
			set { _innerGroups = value; ChangedPosition = true; }
		}
		/// <summary>
		/// Only forwards to the base; the constructor removes the matching "Bin Size" entry from
		/// the user properties.
		/// </summary>
		public override float BinSize
		{
			get
			{
				return base.BinSize;
			}
			set
			{
				base.BinSize = value;
			}
		}

		/// <summary>
		/// Empty by default, so no segments are built until both label arrays are set; with zero
		/// outer labels the wedge width divides by zero, but the outer loop then never runs.
		/// </summary>
		protected object[] _outerGroups = new object[0];
		protected object[] _innerGroups = new object[0];

		/// <summary>
		/// Set false whenever the main buffer is dropped or reallocated and true only after it has
		/// been filled, so Render skips frames in between.
		/// </summary>
		protected bool _readyToRender = false;

		public GraphDataClock()
		{
			_userName = "DataClock";
			_startPieDeg = 90.0f;

			// Removes these entries from the user property list.
			_userProperties.Properties.Remove("Bin Size");
			_userProperties.Properties.Remove("Radius");
			_userProperties.Properties.Remove("Displacement Radius");

			// Turns off both axes and requests a fixed aspect for the chart display.
			_drawingHints |= DrawHintFlags.NOXAxis | DrawHintFlags.NOYAxis | DrawHintFlags.FixedAspect;
		}

		protected override void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
		{
			// Passes straight through to the base handler.
			base.UserProperties_GetValue(sender, e);
		}

		protected override void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
		{
			// Passes straight through to the base handler.
			base.UserProperties_SetValue(sender, e);
		}

		/// <summary>
		/// Compute the vertex coordinates of the ring segment between the start and
		/// end angle and the start and end radius, as pairs of inner and outer
		/// vertices suitable for a triangle strip.
		/// </summary>
		protected void ComputeSegmentCoords(float startAngle, float endAngle, float startRadius, float endRadius,
									out float[] xArray, out float[] yArray, out float[] zArray)
		{
			// Vertices are produced in pairs, inner radius then outer radius at the same angle, so
			// a triangle strip over them fills the band.
			List<float> xCoords = new List<float>();
			List<float> yCoords = new List<float>();

			// The largest axis scale is halved unless it is exactly 1 and then applied to both
			// radii; e.g. scales 1, 4 and 2 give 4, halved to 2, so radii 20 and 40 become 40 and
			// 80.
			float fZScale = (float)Math.Max(ScaleX, Math.Max(ScaleY, ScaleZ));
			GSPoint3D graphOffset = new GSPoint3D(OffsetX, OffsetY, OffsetZ);
			float fDegIncrement = 1.0f;

			if (fZScale != 1.0f)
			{
				fZScale /= 2.0f;
			}

			startRadius *= fZScale;
			endRadius *= fZScale;

			// Steps in whole degrees while fDeg <= endAngle; e.g. 60 to 90 gives 31 pairs (62
			// vertices), and a 51.43-degree wedge stops at start + 51.
			for (float fDeg = startAngle; fDeg <= endAngle; fDeg += fDegIncrement)
			{
				xCoords.Add(startRadius * (float)Math.Cos(fDeg * DegToRad) + (float)graphOffset.X);
				yCoords.Add(startRadius * (float)Math.Sin(fDeg * DegToRad) + (float)graphOffset.Y);

				xCoords.Add(endRadius * (float)Math.Cos(fDeg * DegToRad) + (float)graphOffset.X);
				yCoords.Add(endRadius * (float)Math.Sin(fDeg * DegToRad) + (float)graphOffset.Y);

			}

			// ensure the end of the region is added.
			xCoords.Add(startRadius * (float)Math.Cos(endAngle * DegToRad) + (float)graphOffset.X);
			yCoords.Add(startRadius * (float)Math.Sin(endAngle * DegToRad) + (float)graphOffset.Y);
			xCoords.Add(endRadius * (float)Math.Cos(endAngle * DegToRad) + (float)graphOffset.X);
			yCoords.Add(endRadius * (float)Math.Sin(endAngle * DegToRad) + (float)graphOffset.Y);

			xArray = xCoords.ToArray();
			yArray = yCoords.ToArray();

			// All vertices sit flat at the graph's Z offset.
			zArray = new float[xArray.Length];

            for (int z = 0; z < zArray.Length; z++)
            {
                zArray[z] = (float)graphOffset.Z;
            }

		}

		/// <summary>
		/// Returns the group in points whose description matches itemWanted, trying the same
		/// position first and then a full search, or null. Every element is cast to GroupPointData,
		/// and itemWanted must not be null because ToString is called on it.
		/// </summary>
		protected GroupPointData GetGroupForItem(int index, object itemWanted, Points points)
		{
			GroupPointData groupPoint = null;

			// Fast path: the label index normally lines up with the data group index.
			if (index < points.Count)
			{
				String sWanted = itemWanted.ToString();
				groupPoint = (GroupPointData)points[index];

				if (groupPoint.GroupDescription != sWanted)
				{
					double d1, d2;

					// If we had clock positions not based on the data gaps then
					// this would be the normal case where the group desciptions
					// would not be the same.  In this case check for the
					// integer narrowed version.
					if (double.TryParse(groupPoint.GroupDescription, out d1) &&
						double.TryParse(sWanted, out d2))
					{
						// they are both numbers...
						if (d1 != d2)
						{
							// The number of digits after the group description's '.' or ',' sets
							// the rounding precision; e.g. "12.345" has its separator at 2, giving
							// 6 - 2 - 1 = 3 places.
							int decimalPlace = groupPoint.GroupDescription.IndexOfAny(new char[] { '.', ',' });
							if(decimalPlace == -1)
							{
								decimalPlace = 0;
							}
							else
							{
								decimalPlace = groupPoint.GroupDescription.Length - decimalPlace - 1;
							}

							// Math.Round defaults to round-half-to-even; with description "2.5"
							// and wanted "2.54", both round to one place as 2.5, so the positional
							// group is accepted.
							d1 = Math.Round(d1, decimalPlace);
							d2 = Math.Round(d2, decimalPlace);
							if (d1 != d2)
							{
								groupPoint = null;
							}
						}
					}
					else
					{
						// A non-numeric mismatch rejects the positional candidate and falls
						// through to the search.
						groupPoint = null;
					}
				}
			}

			if (groupPoint == null)
			{
				// Linear search for an exact string match; when nothing matches, the loop leaves
				// the last element in groupPoint.
				for (int c = 0; c < points.Count; c++)
				{
					groupPoint = (GroupPointData)points[c];
					if (groupPoint.GroupDescription == itemWanted.ToString())
					{
						break;
					}
				}

				// The check clears that leftover last element unless it really matched.
				if (groupPoint != null && groupPoint.GroupDescription != itemWanted.ToString())
				{
					groupPoint = null;
				}
			}

			return groupPoint;
		}

		/// <summary>
		/// Update the Vertex buffer when needed.
		/// </summary>
		protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
		{
			// The sender is the buffer to fill; a null sender means one must be allocated first.
			VertexBuffer vbuffer = (VertexBuffer)sender;
			List<float[]> xCoords = new List<float[]>();
			List<float[]> yCoords = new List<float[]>();
			List<float[]> zCoords = new List<float[]>();
			List<GroupPointData> groupPoints = new List<GroupPointData>();
			GroupPointData outer_group;
			GroupPointData inner_group;
			int nVertexCount = 0;
			int totalVertexCount = 0;
			float[] sliceXCoords;
			float[] sliceYCoords;
			float[] sliceZCoords;
			float startZeroDeg, endZeroDeg, startRadius, endRadius;
			// Band width is Radius / (inner count + 1), and band ii spans (ii+1) to (ii+2) widths,
			// leaving a one-band hole in the middle; e.g. Radius 100 with 4 inner labels gives
			// 20-40, 40-60, 60-80 and 80-100.
			float outerRadius = Radius / (_innerGroups.Length + 1);
			// E.g. 12 outer labels give 30-degree wedges.
			float outerSliceWidth = 360.0f / _outerGroups.Length;
			const float fStartAngle =  90.0f;
			bool clockWise = true;

			for (int oi = 0; oi < _outerGroups.Length; oi++)
			{
				if (clockWise)
				{
					// Clockwise from the top: with 30-degree wedges, wedge 0 spans 60 to 90
					// degrees and wedge 1 spans 30 to 60.
					startZeroDeg = fStartAngle - (outerSliceWidth * (oi + 1));
					endZeroDeg = fStartAngle - (outerSliceWidth * oi);
				}
				else
				{
					startZeroDeg = fStartAngle + (outerSliceWidth * oi);
					endZeroDeg = fStartAngle + (outerSliceWidth * (oi + 1));
				}

				if (IsAborting)
				{
					return;
				}

				outer_group = GetGroupForItem(oi, _outerGroups[oi], _dataSourcePointOrCache);

				for (int ii = 0; ii < _innerGroups.Length; ii++)
				{
					startRadius = outerRadius * (ii + 1);
					endRadius = outerRadius * (ii + 2);

					if (outer_group == null)
					{
						inner_group = null;
					}
					else
					{
						inner_group = GetGroupForItem(ii, _innerGroups[ii], outer_group.GroupPoints);
					}
					if (inner_group == null)
					{
						// Missing groups still add an empty entry, so list positions stay aligned
						// with segment indices.
						sliceXCoords = new float[0];
						sliceYCoords = new float[0];
						sliceZCoords = new float[0];
					}
					else
					{
						ComputeSegmentCoords(startZeroDeg, endZeroDeg, startRadius, endRadius, 
							out sliceXCoords, out sliceYCoords, out sliceZCoords );
					}
					xCoords.Add(sliceXCoords);
					yCoords.Add(sliceYCoords);
					zCoords.Add(sliceZCoords);
					groupPoints.Add(inner_group);

					nVertexCount += sliceXCoords.Length;

				}
			}

			// The buffer is rebuilt when none was passed or the vertex total differs from the last
			// build; otherwise the existing one is refilled in place.
			if (vbuffer == null || _nLastVertexCount != nVertexCount)
			{
				_readyToRender = false;
				if (_vertexBufferMain != null)
				{
					_vertexBufferMain.Dispose();
					_vertexBufferMain = null;
				}

				_nLastVertexCount = nVertexCount;
				// With nothing to draw, no buffer exists and _readyToRender stays false.
				if (nVertexCount == 0)
				{
					return;
				}
				_vertexBufferMain = new VertexBuffer(
					_graphDisplay.DrawArgs._device,
					Utility.SizeOf(typeof(PositionColored), nVertexCount),
					Usage.Dynamic,
					VertexFormat.Position | VertexFormat.Diffuse,
					Pool.Default
					);

				// Recurses with the new buffer; the geometry is recomputed, and because the count
				// now equals _nLastVertexCount, the call takes the fill branch.
				OnCreateMainVertexBuffer(_vertexBufferMain, null);
			}
			else
			{
				DataStream stream = vbuffer.Lock(
					0,
					Utility.SizeOf(typeof(PositionColored), nVertexCount),
					LockFlags.Discard
					);

				try
				{
					int argbColor;
					PositionColored p = new PositionColored();

					ClearCacheDataBounds();
					// One count per segment in the same order as the writes, which Render and the
					// select methods rely on to find each segment's start.
					_sliceVertexCounts = new int[groupPoints.Count];

					for (int gi = 0; gi < groupPoints.Count; gi++)
					{
						if (IsAborting)
						{
							// Breaking here leaves the remaining counts at zero, so those segments
							// draw nothing.
							break;
						}

						if (groupPoints[gi] != null)
						{
							// Alpha 150 of 255 makes the main bands partly transparent.
							argbColor = Color.FromArgb(150, groupPoints[gi].Color).ToArgb();

							sliceXCoords = xCoords[gi];
							sliceYCoords = yCoords[gi];
							sliceZCoords = zCoords[gi];

							_sliceVertexCounts[gi] = sliceXCoords.Length;

							for (int i = 0; i < sliceXCoords.Length; i++)
							{
								p.X = (float)sliceXCoords[i];
								p.Y = (float)sliceYCoords[i];
								p.Z = (float)sliceZCoords[i];
								p.Color = argbColor;
								stream.Write<PositionColored>(p);
								totalVertexCount++;
							}
						}
						else
						{
							_sliceVertexCounts[gi] = 0;
						}
					}
				}
				finally
				{
					vbuffer.Unlock();
				}

				_readyToRender = true;
			}
		}

		/// <summary>
		/// Update the Vertex buffer when needed.
		/// </summary>
		protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs e)
		{
			// Same two-phase scheme as the main buffer, but each band is shortened to the share of
			// its points that are selected.
			VertexBuffer vbuffer = (VertexBuffer)sender;
			List<float[]> xCoords = new List<float[]>();
			List<float[]> yCoords = new List<float[]>();
			List<float[]> zCoords = new List<float[]>();
			List<GroupPointData> groupPoints = new List<GroupPointData>();
			GroupPointData outer_group;
			GroupPointData inner_group;
			int nVertexCount = 0;
			int totalVertexCount = 0;
			float[] sliceXCoords;
			float[] sliceYCoords;
			float[] sliceZCoords;
			float startZeroDeg, endZeroDeg, startRadius, endRadius;
			float outerRadius = Radius / (_innerGroups.Length + 1);
			float sliceWidth;
			float outerSliceWidth = 360.0f / _outerGroups.Length;
			const float fStartAngle = 90.0f;
			bool clockWise = true;

			for (int oi = 0; oi < _outerGroups.Length; oi++)
			{
				if (clockWise)
				{
					startZeroDeg = fStartAngle - (outerSliceWidth * (oi + 1));
					endZeroDeg = fStartAngle - (outerSliceWidth * oi);
				}
				else
				{
					startZeroDeg = fStartAngle + (outerSliceWidth * oi);
					endZeroDeg = fStartAngle + (outerSliceWidth * (oi + 1));
				}

				// Captured before the inner loop because endZeroDeg is overwritten for each band,
				// while every band measures its fraction from the same start edge.
				sliceWidth = endZeroDeg - startZeroDeg;


				outer_group = GetGroupForItem(oi, _outerGroups[oi], _dataSourcePointOrCache);
				if (IsAborting)
				{
					return;
				}

				for (int ii = 0; ii < _innerGroups.Length; ii++)
				{
					startRadius = outerRadius * (ii + 1);
					endRadius = outerRadius * (ii + 2);

					if (outer_group == null)
					{
						inner_group = null;
					}
					else
					{
						inner_group = GetGroupForItem(ii, _innerGroups[ii], outer_group.GroupPoints);
					}

					if (inner_group != null && inner_group.GroupPoints.Selected.Count > 0)
					{
						if (inner_group.GroupPoints is AoristicPoints)
						{
							AoristicPoints points = (AoristicPoints)inner_group.GroupPoints;
							// Aoristic groups use weights instead of counts; e.g. a selection
							// weight of 2 out of 8 on a 30-degree wedge fills 7.5 degrees from
							// startZeroDeg.
							endZeroDeg = startZeroDeg + (sliceWidth * ((float)points.AoristicSelectionWeight / (float)points.AoristicWeight));
						}
						else
						{
							// E.g. 3 of 12 points selected fills 30 * 0.25 = 7.5 degrees.
							endZeroDeg = startZeroDeg + (sliceWidth *
								((float)inner_group.GroupPoints.Selected.Count / (float)inner_group.GroupPoints.Count)
								);
						}

						ComputeSegmentCoords(startZeroDeg, endZeroDeg, startRadius, endRadius,
							out sliceXCoords, out sliceYCoords, out sliceZCoords);
					}
					else
					{
						sliceXCoords = new float[0];
						sliceYCoords = new float[0];
						sliceZCoords = new float[0];
					}
					
					xCoords.Add(sliceXCoords);
					yCoords.Add(sliceYCoords);
					zCoords.Add(sliceZCoords);
					groupPoints.Add(inner_group);

					nVertexCount += sliceXCoords.Length;

				}
			}

			// Every call without a buffer discards the old one; a new one is made only when the
			// data source has a selection and some band has vertices, otherwise RenderSelection
			// draws nothing.
			if (vbuffer == null)
			{
				if (_vertexBufferSelection != null)
				{
					_vertexBufferSelection.Dispose();
					_vertexBufferSelection = null;
				}

				if (_dataSourcePointOrCache.Selected.Count > 0 && nVertexCount > 0)
				{
					_nLastSelectionVertexCount = nVertexCount;
					_vertexBufferSelection = new VertexBuffer(
						_graphDisplay.DrawArgs._device,
						Utility.SizeOf(typeof(PositionColored), _nLastSelectionVertexCount),
						Usage.Dynamic,
						VertexFormat.Position | VertexFormat.Diffuse,
						Pool.Default
						);

					OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
				}
			}
			else
			{
				// A size of 0 locks the whole buffer in Direct3D 9.
				DataStream stream = vbuffer.Lock(
					0,
					0,
					LockFlags.Discard
					);

				try
				{
					int argbColor;
					PositionColored p = new PositionColored();

					_sliceSelectionVertexCounts = new int[groupPoints.Count];

					for (int gi = 0; gi < groupPoints.Count; gi++)
					{
						if (IsAborting)
						{
							break;
						}

						if (groupPoints[gi] != null)
						{
							// The full group colour, unlike the alpha-150 main bands;
							// RenderSelection runs after the main draw.
							argbColor = groupPoints[gi].Color.ToArgb();

							sliceXCoords = xCoords[gi];
							sliceYCoords = yCoords[gi];
							sliceZCoords = zCoords[gi];

							_sliceSelectionVertexCounts[gi] = sliceXCoords.Length;

							for (int i = 0; i < sliceXCoords.Length; i++)
							{
								p.X = (float)sliceXCoords[i];
								p.Y = (float)sliceYCoords[i];
								p.Z = (float)sliceZCoords[i];
								p.Color = argbColor;
								stream.Write<PositionColored>(p);
								totalVertexCount++;
							}
						}
						else
						{
							_sliceSelectionVertexCounts[gi] = 0;
						}
					}
				}
				finally
				{
					vbuffer.Unlock();
				}
			}
		}


		/// <summary>
		/// Draws each segment as its own strip, so bands are never joined across segments.
		/// </summary>
		public override void Render(DrawArgs drawArgs)
		{
			Device device = drawArgs._device;

			if (!_readyToRender)
			{
				return;
			}

			if (_vertexBufferMain == null)
			{
				return;
			}

			device.SetRenderState(RenderState.PointSize, (float)_penWidth);

			device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
			device.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(device.VertexFormat));

			int startVertice = 0;

			for (int sliceIndex = 0; sliceIndex < _sliceVertexCounts.Length; sliceIndex++)
			{
				// A strip of n vertices gives n - 2 triangles, e.g. 64 vertices give 62; empty
				// segments are skipped, but their count still advances the start.
				int primitiveCount = _sliceVertexCounts[sliceIndex] - 2;
				if (primitiveCount > 0)
				{
					device.DrawPrimitives(PrimitiveType.TriangleStrip, startVertice, primitiveCount);
				}
				// Offsets must accumulate in the same order the buffer was written.
				startVertice += _sliceVertexCounts[sliceIndex];
			}

			RenderSelection(device);
		}

		protected override void RenderSelection(Device device)
		{
			if (_vertexBufferSelection == null)
			{
				return;
			}

			device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
			device.SetStreamSource(0, _vertexBufferSelection, 0, D3DX.GetFVFVertexSize(device.VertexFormat));

			int startVertice = 0;

			for (int sliceIndex = 0; sliceIndex < _sliceSelectionVertexCounts.Length; sliceIndex++)
			{
				int primitiveCount = _sliceSelectionVertexCounts[sliceIndex] - 2;
				if (primitiveCount > 0)
				{
					device.DrawPrimitives(PrimitiveType.TriangleStrip, startVertice, primitiveCount);
				}
				startVertice += _sliceSelectionVertexCounts[sliceIndex];
			}
		}

		/// <summary>
		/// Uses the same scale rule as ComputeSegmentCoords so the box encloses the outer edge;
		/// e.g. offset 0, radius 100 and largest scale 4 give a scale of 2 and a box from -200 to
		/// 200, with zero depth.
		/// </summary>
		public override bool DataBounds(out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ)
		{
			float zscale = (float)Math.Max(_scaleX, Math.Max(_scaleY, _scaleZ));
			float radius = _fRadius;

			if (zscale != 1.0f)
			{
				zscale /= 2.0f;
			}

			radius *= zscale;

			dMinX = _offsetX - radius;
			dMinY = _offsetY - radius;
			dMinZ = _offsetZ;
			dMaxX = _offsetX + radius;
			dMaxY = _offsetY + radius;
			dMaxZ = _offsetZ;

			return true;
		}

		/// <summary>
		/// A segment counts when all of its sampled screen points lie in the rectangle, or when all
		/// four rectangle corners lie inside the polygon those points form.
		/// </summary>
		public override int SelectWithin3D(RectangleF rectInScreenCoords, List<IPointData> pointsArray, bool bSetSelection, bool bSelected)
		{
			Viewport vp = Display.Camera.Viewport;
			int ret = 0;
			int startVertex, vcount;
			Vector3 p = new Vector3();
			Vector2[] vectors;
			bool contained;
			int iVert;
			Matrix world = Display.WorldViewProjection;

			if (Count < 1)
			{
				return 0;
			}

			if (_vertexBufferMain == null)
			{
				return 0;
			}

			DataStream stream = _vertexBufferMain.Lock(0, 0, LockFlags.ReadOnly);
			try
			{
				PositionColored v = new PositionColored();
				startVertex = 0;

				for (int i = 0; i < _sliceVertexCounts.Length; i++)
				{
					vcount = _sliceVertexCounts[i];
					contained = true; 
					// Holds every second vertex plus a closing copy of the first, so vcount + 1 is
					// always enough.
					vectors = new Vector2[vcount + 1];
					iVert = 0;

					// Reads only even indices, which are the inner-radius vertices, and stops at
					// the first one outside the rectangle.
					for (int vi = 0; vi < vcount && contained != false; vi += 2)
					{
						// Stream positions are in bytes, so the vertex index is multiplied by the
						// vertex size.
						stream.Position = (startVertex + vi) * Utility.SizeOf(typeof(PositionColored), 1);
						v = stream.Read<PositionColored>();
						p.X = v.X;
						p.Y = v.Y;
						p.Z = v.Z;
						p = Vector3.Project(p, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, world);
						vectors[iVert] = new Vector2(p.X, p.Y);
						if (!rectInScreenCoords.Contains((int)p.X, (int)p.Y))
						{
							contained = false;
						}
						iVert++;
					}

					// Add the start coord again to the end.
					vectors[iVert++] = new Vector2(vectors[0].X, vectors[0].Y);
					if (!contained &&
						GraphDisplay.PointInPolygon(iVert, vectors, rectInScreenCoords.Left, rectInScreenCoords.Top) &&
						GraphDisplay.PointInPolygon(iVert, vectors, rectInScreenCoords.Left, rectInScreenCoords.Bottom) &&
						GraphDisplay.PointInPolygon(iVert, vectors, rectInScreenCoords.Right, rectInScreenCoords.Top) &&
						GraphDisplay.PointInPolygon(iVert, vectors, rectInScreenCoords.Right, rectInScreenCoords.Bottom))
					{
						contained = true;
					}

					// An empty segment keeps contained true; it is counted only if
					// GetGroupPointForSegmentIndex returns a group for it.
					if (contained)
					{
						GroupPointData iGroup = GetGroupPointForSegmentIndex(i);
						if(iGroup != null)
						{
							ret++;

							if (bSetSelection)
							{
								iGroup.Selected = bSelected;
							}

							if (pointsArray != null)
							{
								pointsArray.Add(iGroup);
							}
						}
					}
					startVertex += vcount;
				}
			}
			finally
			{
				_vertexBufferMain.Unlock();
			}

			return ret;
		}


		/// <summary>
		/// Like SelectWithin3D, but tests in world coordinates against the unprojected vertices.
		/// </summary>
		public override int SelectWithin2D(System.Drawing.PointF minWorldCoords, System.Drawing.PointF maxWorldCoords, List<IPointData> pointsArray, bool bSetSelection, bool bSelected)
		{
			double wx, wy;
			int ret = 0;

			int startVertex, vcount;

			if (Count < 1)
			{
				return 0;
			}

			if (_vertexBufferMain == null)
			{
				return 0;
			}
			SlimDX.DataStream stream = _vertexBufferMain.Lock(0, 0, LockFlags.NoOverwrite);
			try
			{
				PositionColored p = new PositionColored();
				startVertex = 0;
				bool contained;
				System.Collections.Generic.List<PositionColored> vectors = new System.Collections.Generic.List<PositionColored>();
				int pointSize = Utility.SizeOf(typeof(PositionColored), 1);

				for (int i = 0; i < _sliceVertexCounts.Length; i++)
				{
					vcount = _sliceVertexCounts[i];
					if (vcount == 0)
					{
						continue;
					}
					contained = true;

					stream.Position = (startVertex * pointSize);
					// The first pass checks every vertex, inner and outer, against the world
					// rectangle.
					for (int vi = 0; vi < vcount && contained != false; vi ++)
					{
						p = stream.Read<PositionColored>();
						wx = p.X;
						wy = p.Y;
						if (wx < minWorldCoords.X || wx > maxWorldCoords.X ||
							wy < minWorldCoords.Y || wy > maxWorldCoords.Y)
						{
							contained = false;
							break;
						}
					}

					if (!contained)
					{
						vectors.Clear();
						int vi;

						// Builds the band outline as the inner edge forward and then the outer
						// edge backward; e.g. vcount 6 reads 0, 2, 4, then vi becomes 5 and the
						// reverse pass reads 5, 3, 1.
						for (vi = 0; vi < vcount; vi += 2)
						{
							stream.Position = ((startVertex + vi) * pointSize);
							p = stream.Read<PositionColored>();
							vectors.Add(p);
						}

						vi--;
						for (; vi >= vcount; vi -= 2)
						{
						}

						for (; vi >= 0; vi -= 2)
						{
							stream.Position = ((startVertex + vi) * pointSize);
							p = stream.Read<PositionColored>();
							vectors.Add(p);
						}
						// create a polygon using these vertexes and then determine if the rect passed in is completely contained within the polygon
						PositionColored[] vecs = vectors.ToArray();

						// Counts the segment when all four rectangle corners fall inside the band
						// outline.
						if (GraphDisplay.PointInPolygon(0, vecs.Length, vecs, minWorldCoords.X, minWorldCoords.Y) &&													
							GraphDisplay.PointInPolygon(0, vecs.Length, vecs, minWorldCoords.X, maxWorldCoords.Y) &&
							GraphDisplay.PointInPolygon(0, vecs.Length, vecs, maxWorldCoords.X, minWorldCoords.Y) &&
							GraphDisplay.PointInPolygon(0, vecs.Length, vecs, maxWorldCoords.X, maxWorldCoords.Y)
							)
						{
							contained = true;
						}
					}

					if (contained)
					{
						GroupPointData iGroup = GetGroupPointForSegmentIndex(i);
						if (iGroup != null)
						{
							ret++;

							if (bSetSelection)
							{
								iGroup.Selected = bSelected;
							}

							if (pointsArray != null)
							{
								pointsArray.Add(iGroup);
							}
						}
					}
					startVertex += vcount;
				}
			}
			finally
			{
				_vertexBufferMain.Unlock();
			}

			return ret;
		}

		/// <summary>
		/// Replays the label walk to map a segment index back to its group, so index = outer *
		/// inner count + inner; e.g. with 3 inner labels, index 7 is outer 2, inner 1. An index
		/// past the end returns null.
		/// </summary>
		private GroupPointData GetGroupPointForSegmentIndex(int index)
		{
			GroupPointData oGroup;
			GroupPointData iGroup;
			int segmentIndex = 0;

			for (int oi = 0; oi < _outerGroups.Length; oi++)
			{
				oGroup = GetGroupForItem(oi, _outerGroups[oi], _dataSourcePointOrCache);
				for (int ii = 0; ii < _innerGroups.Length; ii++)
				{
					if (oGroup == null)
					{
						iGroup = null;
					}
					else
					{
						iGroup = GetGroupForItem(ii, _innerGroups[ii], oGroup.GroupPoints);
					}
					if (segmentIndex == index)
					{
						return iGroup;
					}

					segmentIndex++;
				}
			}
			return null;
		}


		/// <summary>
		/// Writes one attributed polygon per band that has data, using the same wedge and radius
		/// math as the buffers so exported shapes match the drawn ones.
		/// </summary>
		public override void Export(IGraphicsStream exporter)
		{
			ArrayList recordData = new ArrayList();
			RectangleF displayRect = Display.GraphArea;
			bool zExists = false;
			float[] sliceXCoords;
			float[] sliceYCoords;
			float[] sliceZCoords;
			float startZeroDeg, endZeroDeg, startRadius, endRadius;
			float outerRadius;
			float outerSliceWidth;
			const float fStartAngle = 90.0f;
			bool clockWise = true;
			List<GSPoint> oneWedgePoints = new List<GSPoint>();
			GroupPointData outer_group, inner_group;
			displayRect = new RectangleF(displayRect.X, Display.GraphArea.Y, 
				Display.GraphArea.Width, Display.GraphArea.Height);

			double val = 0.0;

			// Returns before any field is declared.
			if (exporter == null)
			{
				return;
			}

			// The order of recordData entries must match the order of NewField calls, because
			// entries are filled by position below.
			exporter.NewField("ID", typeof(int), 0);
			recordData.Add(0);
			exporter.NewField("Outer", typeof(string), 50);
			recordData.Add("");
			exporter.NewField("Inner", typeof(string), 50);
			recordData.Add("");
			exporter.NewField("Count", typeof(int), 0);
			recordData.Add(0);
			// The Z column and its record slot exist only when a Z data member is set.
			if (DataMemberZ >= 0)
			{
				exporter.NewField("Z", typeof(double), 0);
				recordData.Add(0.0);
				zExists = true;
			}

			// Export the pie slices
			exporter.Start();
            exporter.PenWidth = 1.0f;
			exporter.FillPattern = FillPatterns.ksolid;

			outerRadius = Radius / (_innerGroups.Length + 1);
			outerSliceWidth = 360.0f / _outerGroups.Length;

			for (int oi = 0; oi < _outerGroups.Length; oi++)
			{
				if (clockWise)
				{
					startZeroDeg = fStartAngle - (outerSliceWidth * (oi + 1));
					endZeroDeg = fStartAngle - (outerSliceWidth * oi);
				}
				else
				{
					startZeroDeg = fStartAngle + (outerSliceWidth * oi);
					endZeroDeg = fStartAngle + (outerSliceWidth * (oi + 1));
				}

				outer_group = GetGroupForItem(oi, _outerGroups[oi], _dataSourcePointOrCache);

				for (int ii = 0; ii < _innerGroups.Length; ii++)
				{
					startRadius = outerRadius * (ii + 1);
					endRadius = outerRadius * (ii + 2);

					if (outer_group == null)
					{
						inner_group = null;
					}
					else
					{
						inner_group = GetGroupForItem(ii, _innerGroups[ii], outer_group.GroupPoints);
					}

					if (inner_group == null)
					{
						sliceXCoords = new float[0];
						sliceYCoords = new float[0];
						sliceZCoords = new float[0];
					}
					else
					{
						// Common data across all Points
						recordData[0] = inner_group.Key;
						recordData[1] = _outerGroups[oi];
						recordData[2] = _innerGroups[ii];
						recordData[3] = inner_group.GroupPoints.Count;
						if (zExists)
						{
							recordData[4] = val;
						}

						exporter.PenColor = inner_group.Color;
						exporter.FillForegroundColor = inner_group.Color;

						ComputeSegmentCoords(startZeroDeg, endZeroDeg, startRadius, endRadius,
										out sliceXCoords, out sliceYCoords, out sliceZCoords);

						oneWedgePoints.Clear();
						int vi;

						// Same outline order as SelectWithin2D: even (inner) vertices forward,
						// then vi-- lands on the last odd index and the odd (outer) vertices run
						// backward; e.g. 64 vertices give 0..62, then 63..1.
						for (vi = 0; vi < sliceXCoords.Length; vi += 2)
						{
							oneWedgePoints.Add(Export3DPoint(sliceXCoords[vi], sliceYCoords[vi],
												sliceZCoords[vi], displayRect));
						}
						vi--;

						for (; vi >= 0; vi -= 2)
						{
							oneWedgePoints.Add(Export3DPoint(sliceXCoords[vi], sliceYCoords[vi],
												sliceZCoords[vi], displayRect));
						}

						exporter.Polygon(oneWedgePoints.ToArray(), recordData);
					}
				}
			}

			// Finishes the export, including the case where no band had data and no polygons were
			// written.
			exporter.Finish();
		}

	}
}
