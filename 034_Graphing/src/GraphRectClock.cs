/*
 * Builds the rectangular clock graph: outer groups are spread along X and inner groups along Y
 * over a fixed square that starts at the graph offset. Each cell with data becomes four vertices
 * made by ComputeCellCoords. The main buffer draws whole cells in translucent group colors, and
 * the selection buffer draws the same cells cut down in width to the selected share of their
 * points. Both buffer builders walk the same grid and first gather coordinates for each cell. If
 * the buffer must be (re)created they allocate it and call themselves again with the new buffer,
 * and that second call writes the vertices. Export walks the grid once more and writes each cell
 * as a polygon with its group names and point count as attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using Galrono.Core;
using Galrono.GraphicsStream;
using Galrono.Graph.PointData;
using Galrono.Core.Geometry;

namespace Graphing
{
	/// <summary>
	/// This graph draws a rectangular clock: a grid of cells, one column per outer group and one row per inner group.
	/// Each cell holding data is drawn in its group's color, and the selected share of its points is drawn on top of it.
	/// </summary>
	public class GraphRectClock : GraphDataClock
	{
		#region new constructor
		/// <summary>
		/// Only sets the user name; the grouping and data members come from GraphDataClock.
		/// </summary>
		public GraphRectClock()
			: base()
        {
			_userName = "RectClock";
        } // public GraphRectClock
		#endregion

        /// <summary>
        /// The grid covers 20 by 20 units before scaling, split evenly between the groups. Example:
        /// 4 outer groups give deltaOuterX 5, so column 2 spans offsetX+10 to offsetX+15.
        /// </summary>
        private const float SIZE_Y = 20.0F;
        private const float SIZE_X = 20.0F;
        #region Vertex Buffer creation

        protected override void OnCreateMainVertexBuffer( Object sender, EventArgs e )
		{
			// Null on the first call; on the recursive call it is the freshly allocated
			// _vertexBufferMain.
			var vertexBuffer = (VertexBuffer) sender;
			// These four lists hold one entry per cell, in the order outer index then inner index,
			// so an entry's index is outer*innerCount + inner in every later loop.
			var xyCoordsOuter = new List<float[]>();
			var xyCoordsInner = new List<float[]>();
            var zCoords = new List<float[]>();
            List<GroupPointData> dataGroupList = new List<GroupPointData>();

			float[] xCoordsOuter, xCoordsInner, zCoords1;
			float cellXOuterVal1, cellXOuterVal2, cellYInnerVal1, cellYInnerVal2;

            int nVertexCount = 0;
            int vertexcount = 0;

			// With no inner or outer groups the float division gives infinity without throwing,
			// the loops do not run and nVertexCount stays 0.
			float deltaInnerY = SIZE_Y / _innerGroups.Length;
			float deltaOuterX = SIZE_X / _outerGroups.Length;
			float offsetX = _offsetX;
			float offsetY = _offsetY;

            for( int outerGrpCnt = 0; outerGrpCnt < _outerGroups.Length; ++outerGrpCnt )
			{
				cellXOuterVal1 = offsetX + deltaOuterX * outerGrpCnt;
				cellXOuterVal2 = offsetX + deltaOuterX * ( outerGrpCnt + 1 );

                // Aborting returns before the buffer is touched, so the previous buffer and counts
                // stay as they were.
                if ( IsAborting )
                    return;
                // A null outer group makes every cell in its column empty, since the inner lookup
                // is skipped.
                GroupPointData groupOuterData = GetGroupForItem( outerGrpCnt, _outerGroups[ outerGrpCnt ], _dataSourcePointOrCache );
				for( int innerGrpCnt = 0; innerGrpCnt < _innerGroups.Length; ++innerGrpCnt )
                {
					cellYInnerVal1 = offsetY + deltaInnerY * innerGrpCnt;
					cellYInnerVal2 = offsetY + deltaInnerY * ( innerGrpCnt + 1 );
                    GroupPointData groupInnerData;
                    if ( groupOuterData == null )
                        groupInnerData = null;
                    else
                        groupInnerData = GetGroupForItem( innerGrpCnt, _innerGroups[ innerGrpCnt ], groupOuterData.GroupPoints );
                    // This is dirty, but it works
                    if ( groupInnerData == null )
                    {
						// Empty arrays are stored instead of skipping the cell so the lists stay
						// aligned with the cell index and the cell adds no vertices.
						xCoordsOuter = new float[] { };
						xCoordsInner = new float[] { };
						zCoords1 = new float[] { };
                    }
                    else
                    {
						ComputeCellCoords( cellXOuterVal1,
			                          cellXOuterVal2,
			                          cellYInnerVal1,
			                          cellYInnerVal2,
			                          out xCoordsOuter,
			                          out xCoordsInner,
			                          out zCoords1 );
                    }
					xyCoordsOuter.Add( xCoordsOuter );
					xyCoordsInner.Add( xCoordsInner );
                    zCoords.Add( zCoords1 );
                    dataGroupList.Add( groupInnerData );
					// Each cell with data adds four vertices, so 3 filled cells need 12.
					nVertexCount += xCoordsOuter.Length;
                } // for inner
			} // for outer

			// if this buffer is not yet created or is a different size from the estimated new buffer
			if( vertexBuffer == null
			|| _nLastVertexCount != nVertexCount )
			{
				// Rendering is blocked until the rebuilt buffer has been filled.
				_readyToRender = false;
				if( _vertexBufferMain != null )
				{
					_vertexBufferMain.Dispose();
					_vertexBufferMain = null;
				}

				// Recording the count here lets the recursive call below find an equal count and
				// go on to fill the buffer rather than allocate again.
				_nLastVertexCount = nVertexCount;

				// With no vertices no buffer is made, so _vertexBufferMain stays null and
				// _readyToRender stays false.
				if( nVertexCount > 0 )
				{
				_vertexBufferMain = new VertexBuffer
				(
					_graphDisplay.DrawArgs._device,
					Utility.SizeOf( typeof(PositionColored), nVertexCount ),
					Usage.Dynamic,
					VertexFormat.Position | VertexFormat.Diffuse,
					Pool.Default
				);

				// Now fill the vertexBuffer with the correct data. Recursive - so we don't instantiate extra buffer
				this.OnCreateMainVertexBuffer( _vertexBufferMain, null );
				}
				// Returns after the recursive call, which has already filled the buffer and set
				// _readyToRender.
				return;
			} // if vertexBuffer null or resize required

			// lock the vertex buffer to get a stream ready for writing
			var verticesWriter = vertexBuffer.Lock
			(
				0, // offset in bytes from start of buffer
				Utility.SizeOf( typeof(PositionColored), nVertexCount ), // refers to the amount of buffer we will lock.
				LockFlags.Discard // Discard means that we don't care about the old data; we're going to overwrite it.
			); // . LockFlags

			try
			{
                PositionColored pc = new PositionColored();
                int color;

				// Drops the cached bounds so they are computed again for the new geometry.
				ClearCacheDataBounds();
				
				// One entry per cell, empty cells included, matching the index of dataGroupList.
				_sliceVertexCounts = new int[ dataGroupList.Count ]; // do not add an empty element for each column

				for( var groupCnt = 0; groupCnt < dataGroupList.Count; ++groupCnt )
				{
                    // Stops writing on abort; the remaining entries of _sliceVertexCounts keep the
                    // zero a new int array starts with.
                    if ( IsAborting )
                        break;

                    if ( dataGroupList[ groupCnt ] != null )
                    {
                        // Forces an alpha of 150 out of 255 so the full cells are translucent; the
                        // selection pass below uses the group color with its own alpha.
                        color = Color.FromArgb( 150, dataGroupList[ groupCnt ].Color ).ToArgb();
						xCoordsOuter = xyCoordsOuter[ groupCnt ];
						xCoordsInner = xyCoordsInner[ groupCnt ];
						zCoords1 = zCoords[ groupCnt ];
						// Records how many vertices this cell owns, 4 or 0, so the drawing code
						// can step through the buffer cell by cell.
						_sliceVertexCounts[ groupCnt ] = xCoordsOuter.Length;

						for( var i = 0; i < xCoordsOuter.Length; ++i )
						{
							pc.X = (float) xCoordsOuter[ i ];
							pc.Y = (float) xCoordsInner[ i ];
							pc.Z = (float) zCoords1[ i ];
							pc.Color = color;
							
							verticesWriter.Write<PositionColored>( pc );								
							++vertexcount;
						} // . next group coordinate		
					}
					else
					{
						_sliceVertexCounts[ groupCnt ] = 0;
					}
				} // next column
			}
			finally
			{
				//done writing, so unlock the buffer
				vertexBuffer.Unlock();
			} // . finally

			_readyToRender = true;
		} // . OnCreateMainVertexBuffer
        protected override void OnCreateSelectionVertexBuffer( Object sender, EventArgs e )
        {
            //***MUST*** run OnCreateMainVertexBuffer() first

            var vertexBuffer = (VertexBuffer) sender;
			var xyCoordsOuter = new List<float[]>();
			var xyCoordsInner = new List<float[]>();
            var zCoords = new List<float[]>();
            List<GroupPointData> dataGroupList = new List<GroupPointData>();

			float[] xCoordsOuter, xCoordsInner, zCoords1;
			float cellXOuterVal1, cellXOuterVal2, cellYInnerVal1, cellYInnerVal2, cellXSelectionEnd;
            int nVertexCount = 0;
            int vertexcount = 0;

			float deltaInnerY = SIZE_Y / _innerGroups.Length;
			float deltaOuterX = SIZE_X / _outerGroups.Length, currentOuterWidth;

			float offsetX = _offsetX;
			float offsetY = _offsetY;

			for( int outerGrpCnt = 0; outerGrpCnt < _outerGroups.Length; ++outerGrpCnt )
			{
				cellXOuterVal1 = offsetX + deltaOuterX * outerGrpCnt;
				cellXOuterVal2 = offsetX + deltaOuterX * ( outerGrpCnt + 1 );
                // Width of the current column, the full length a selection strip may reach.
                currentOuterWidth = cellXOuterVal2 - cellXOuterVal1;
                GroupPointData groupOuterData = GetGroupForItem( outerGrpCnt, _outerGroups[ outerGrpCnt ], _dataSourcePointOrCache );

                if ( IsAborting )
                    return;

				for( int innerGrpCnt = 0; innerGrpCnt < _innerGroups.Length; ++innerGrpCnt )
				{
					cellYInnerVal1 = offsetY + deltaInnerY * innerGrpCnt;
					cellYInnerVal2 = offsetY + deltaInnerY * ( innerGrpCnt + 1 );
                    GroupPointData groupInnerData;
                    if ( groupOuterData == null )
                        groupInnerData = null;
                    else
                        groupInnerData = GetGroupForItem( innerGrpCnt, _innerGroups[ innerGrpCnt ], groupOuterData.GroupPoints );

                    // Only cells with at least one selected point get vertices; all others get
                    // empty arrays so the indexes stay aligned.
                    if ( groupInnerData != null
                    && groupInnerData.GroupPoints.Selected.Count > 0 )
                    {
                        if ( groupInnerData.GroupPoints is AoristicPoints )
                        {
                            AoristicPoints aoristicPoints = (AoristicPoints) groupInnerData.GroupPoints;
                            // For aoristic points the share is selected weight over total weight
                            // instead of a point count.
                            cellXSelectionEnd = cellXOuterVal1 + currentOuterWidth * ( (float) aoristicPoints.AoristicSelectionWeight / (float) aoristicPoints.AoristicWeight );
                        }
                        else
	                        cellXSelectionEnd = cellXOuterVal1 + currentOuterWidth * ( (float) groupInnerData.GroupPoints.Selected.Count / (float) groupInnerData.GroupPoints.Count );

						ComputeCellCoords( cellXOuterVal1,
			                          cellXSelectionEnd,
			                          cellYInnerVal1,
			                          cellYInnerVal2,
			                          out xCoordsOuter,
			                          out xCoordsInner,
			                          out zCoords1 );
                    } // selection found
                    else
                    {
                        xCoordsOuter = new float[]{};
						xCoordsInner = new float[]{};
						zCoords1 = new float[]{};
                    }
                    xyCoordsOuter.Add( xCoordsOuter );
					xyCoordsInner.Add( xCoordsInner );
                    zCoords.Add( zCoords1 );
                    dataGroupList.Add( groupInnerData );
					nVertexCount += xCoordsOuter.Length;
                } // for inner cnt
            } // for outer

            // Unlike the main buffer, the selection buffer is rebuilt only when no buffer is
            // passed in; an existing buffer is refilled without any size check.
            if ( vertexBuffer == null )
            {
                if ( _vertexBufferSelection != null )
            	{
                	_vertexBufferSelection.Dispose();
                	_vertexBufferSelection = null;
            	}

            	// A buffer is made only when the data source has a selection and at least one cell
            	// produced vertices; otherwise _vertexBufferSelection stays null.
            	if ( _dataSourcePointOrCache.Selected.Count > 0
                && nVertexCount > 0 )
                {
                	// Stores the vertex count the new buffer was sized for.
                	_nLastSelectionVertexCount = nVertexCount;
                	_vertexBufferSelection = new VertexBuffer
				    (
                        _graphDisplay.DrawArgs._device,
                    	Utility.SizeOf( typeof(PositionColored), _nLastSelectionVertexCount ),
                    	Usage.Dynamic,
                    	VertexFormat.Position | VertexFormat.Diffuse,
                    	Pool.Default
				    );

            		// Now fill the vertexBuffer with the correct data. Recursive - so we don't instantiate extra buffer
            		this.OnCreateSelectionVertexBuffer( _vertexBufferSelection, null );
                } // if there are selections
				return;
            } // if vertexBuffer null or resize required

            // lock the vertex buffer to get a stream ready for writing
			var verticesWriter = vertexBuffer.Lock
			(
				0, // offset in bytes from start of buffer
				0, // refers to the amount of buffer we will lock.
				LockFlags.Discard // Discard means that we don't care about the old data; we're going to overwrite it.
			); // . LockFlags

			try
			{
                PositionColored pc = new PositionColored();
                int color;
                
                // One count per cell, 4 for a cell with a selection strip and 0 otherwise.
                _sliceSelectionVertexCounts = new int[ dataGroupList.Count ]; // do not add an empty element for each column

				for( var groupCnt = 0; groupCnt < dataGroupList.Count; ++groupCnt )
				{
                    if ( IsAborting )
                        break;

                    if ( dataGroupList[ groupCnt ] != null )
                    {
                        // Uses the group color's own alpha, so the selected part draws over the
                        // translucent full cell.
                        color = dataGroupList[ groupCnt ].Color.ToArgb();
						xCoordsOuter = xyCoordsOuter[ groupCnt ];
						xCoordsInner = xyCoordsInner[ groupCnt ];
						zCoords1 = zCoords[ groupCnt ];

						_sliceSelectionVertexCounts[ groupCnt ] = xCoordsOuter.Length;

						for( var i = 0; i < xCoordsOuter.Length; ++i )
						{
							pc.X = (float) xCoordsOuter[ i ];
							pc.Y = (float) xCoordsInner[ i ];
							pc.Z = (float) zCoords1[ i ];
							pc.Color = color;

							verticesWriter.Write<PositionColored>( pc );								
							++vertexcount;
						} // . next group coordinate
                    } // if we have data for this slice, i.e. graph not variable length
					else
					{
						_sliceSelectionVertexCounts[ groupCnt ] = 0;
					}

				} // . next slice
			}
			finally
			{
				//done writing, so unlock the buffer
				vertexBuffer.Unlock();
            } // . finally
		} // . OnCreateSelectionVertexBuffer
		#endregion

        /// <summary>
        /// Returns the four corners in the order (xEnd,yStart), (xStart,yStart), (xEnd,yEnd),
        /// (xStart,yEnd). X and Y are multiplied by ScaleX and ScaleY after the offset has been
        /// added, and Z is OffsetZ unscaled. Export depends on this corner order.
        /// </summary>
        private void ComputeCellCoords( float xStart, float xEnd, float yStart, float yEnd, out float[] xArray, out float[] yArray, out float[] zArray )
        {
            List<float> xs = new List<float>();
            List<float> ys = new List<float>();
            List<float> zs = new List<float>();
            xs.Add( xEnd * ScaleX ); ys.Add( yStart * ScaleY );
            xs.Add( xStart * ScaleX ); ys.Add( yStart * ScaleY );
            xs.Add( xEnd * ScaleX ); ys.Add( yEnd * ScaleY );
            xs.Add( xStart * ScaleX ); ys.Add( yEnd * ScaleY );
            
            xArray = xs.ToArray();
            yArray = ys.ToArray();
            zArray = new float[xArray.Length];
            for (int i = 0; i < zArray.Length; ++i)
                zArray[i] = OffsetZ;
        }

        /// <summary>
        /// Reports the fixed 20 by 20 square at the offset, scaled the same way as
        /// ComputeCellCoords, whether or not any cell has data. Example: offset 0 and scale 2 give
        /// X from 0 to 40.
        /// </summary>
        public override bool DataBounds( out double dMinX, out double dMinY, out double dMinZ, out double dMaxX, out double dMaxY, out double dMaxZ )
        {

            dMinX = _offsetX * _scaleX;
            dMinY = _offsetY * _scaleY;
            dMinZ = _offsetZ;
            dMaxX = ( _offsetX + SIZE_X ) * _scaleX;
            dMaxY = ( _offsetY + SIZE_Y ) * _scaleY;
            dMaxZ = _offsetZ;
            return true;
        } // . DataBounds

        public override void Export( IGraphicsStream exporter )
        {
            ArrayList grExporterArgs = new ArrayList();

            // Screen area of the graph, passed to Export3DPoint for each exported corner.
            Rectangle rectRect = Display.GraphArea;
            RectangleF graphBbox = new RectangleF(rectRect.X, Display.GraphArea.Y, Display.GraphArea.Width, Display.GraphArea.Height);

            bool zAttrEnabled =  false;
            double zAttrVal = 0;

            if ( exporter == null )
                return;

            // Fields are declared before Start, and grExporterArgs holds one value per field in
            // the same order, so the value indexes set later must match this order.
            exporter.NewField( "ID", typeof( int ), 0 );
            grExporterArgs.Add( 0 );
            exporter.NewField( "Outer", typeof( string ), 50 );
            grExporterArgs.Add( "" );
            exporter.NewField( "Inner", typeof( string ), 50 );
            grExporterArgs.Add( "" );
            exporter.NewField( "Count", typeof( int ), 0 );
            grExporterArgs.Add( 0 );
            // The Z field, and with it index 4 of the value list, exists only when DataMemberZ is
            // 0 or more.
            if ( DataMemberZ >= 0 )
            {
                exporter.NewField( "Z", typeof( double ), 0 );
                grExporterArgs.Add( 0.0 );
                zAttrEnabled = true;
            }
            exporter.Start();
            exporter.PenWidth = 1;
            exporter.FillPattern = 2;
            List<Galrono.GraphicsStream.GSPoint> exportCoords = new List<Galrono.GraphicsStream.GSPoint>();

			float[] xCoordsOuter, xCoordsInner, zCoords1;
			float cellXOuterVal1, cellXOuterVal2, cellYInnerVal1, cellYInnerVal2;

			float deltaInnerY = SIZE_Y / _innerGroups.Length;
			float deltaOuterX = SIZE_X / _outerGroups.Length;
			float offsetX = _offsetX;
			float offsetY = _offsetY;

            for( int outerGrpCnt = 0; outerGrpCnt < _outerGroups.Length; ++outerGrpCnt )
			{
				cellXOuterVal1 = offsetX + deltaOuterX * outerGrpCnt;
				cellXOuterVal2 = offsetX + deltaOuterX * ( outerGrpCnt + 1 );

                GroupPointData groupOuterData = GetGroupForItem( outerGrpCnt, _outerGroups[ outerGrpCnt ], _dataSourcePointOrCache );

				for( int innerGrpCnt = 0; innerGrpCnt < _innerGroups.Length; ++innerGrpCnt )
				{
					cellYInnerVal1 = offsetY + deltaInnerY * innerGrpCnt;
					cellYInnerVal2 = offsetY + deltaInnerY * ( innerGrpCnt + 1 );
                    GroupPointData groupInnerData;
                    if ( groupOuterData == null )
                        groupInnerData = null;
                    else
                        groupInnerData = GetGroupForItem( innerGrpCnt, _innerGroups[ innerGrpCnt ], groupOuterData.GroupPoints );
                    // This is dirty, but it works
                    if ( groupInnerData == null )
                    {
						xCoordsOuter = new float[] { };
						xCoordsInner = new float[] { };
						zCoords1 = new float[] { };
                    }
                    else
                    {
						ComputeCellCoords( cellXOuterVal1,
			                          cellXOuterVal2,
			                          cellYInnerVal1,
			                          cellYInnerVal2,
			                          out xCoordsOuter,
			                          out xCoordsInner,
			                          out zCoords1 );

                        // The value list is reused for each cell, so every field is overwritten
                        // before each polygon is written.
                        grExporterArgs[ 0 ] = groupInnerData.Key;
                        grExporterArgs[ 1 ] = _outerGroups[ outerGrpCnt ];
                        grExporterArgs[ 2 ] = _innerGroups[ innerGrpCnt ];
                        grExporterArgs[ 3 ] = groupInnerData.GroupPoints.Count;
                        if ( zAttrEnabled )
                            grExporterArgs[ 4 ] = (Double) zAttrVal;

                        exportCoords.Clear();

                        // Taking even corners forward and then odd corners backward turns the
                        // corner order of ComputeCellCoords into a closed outline: (xEnd,yStart),
                        // (xEnd,yEnd), (xStart,yEnd), (xStart,yStart).
                        for (int i = 0; i < xCoordsOuter.Length; i += 2)
                        {
                            exportCoords.Add( Export3DPoint( xCoordsOuter[ i ], xCoordsInner[ i ], zCoords1[ i ], graphBbox ) );
                        }
                        for (int i = xCoordsOuter.Length - 1; i >= 0; i -= 2)
                        {
                            exportCoords.Add( Export3DPoint( xCoordsOuter[ i ], xCoordsInner[ i ], zCoords1[ i ], graphBbox ) );
                        }

                        // Outline and fill both use the group color as it is, without the
                        // translucency used on screen.
                        exporter.PenColor = groupInnerData.Color;
			            exporter.FillForegroundColor = groupInnerData.Color;
                        exporter.Polygon( exportCoords.ToArray(), grExporterArgs );

					}
                } // next inner

            } // next outer
            // Finish is called directly; when this graph is exported through GraphGroup.Export,
            // the group has set exporter.SupressFinish to true beforehand.
            exporter.Finish();
        }

    } // class GraphRectClock
}
