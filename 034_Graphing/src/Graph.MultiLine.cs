/*
 * Draws each grouped point entry of the data source as its own line strip, with all strips sharing
 * one dynamic vertex buffer, and overlays the selected points as individually sized and colored
 * points. Both buffer callbacks follow one pattern: called with a null sender they create the
 * buffer, then call themselves with it to fill it. The main fill writes every group's points back
 * to back in data source order. Render walks the groups in that same order with a running vertex
 * offset, so the fill and Render must stay aligned. The selection buffer's size is stored in a
 * field that its creation, fill and draw all share.
 */
using System;
using System.Drawing;
using Galrono.Core.Geometry;
using Galrono.Graph.PointData;
using SlimDX.Direct3D9;
using SlimDX;

namespace Graphing
{
    #region Graph

    public class GraphMultiLine : Graph
    {
        #region Constants

        /// <summary>
        /// Vertex count the selection buffer was created with; the fill locks this many and
        /// RenderSelection draws this many, and it changes only when that buffer is rebuilt.
        /// </summary>
        private int _nNumPointsSelectedVertexBufferSize;

        #endregion

        #region Constructors

        public GraphMultiLine()
        {
            _userName = "MultiLine";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sum of all group sizes, which is the vertex count of the main buffer; every data source
        /// entry is cast to GroupPointData, so only grouped entries are expected.
        /// </summary>
        public int TotalPointCount
        {
            get
            {
                int totalCount = 0;
                Points listPoints = DataSource;
                for (int count = 0; count < listPoints.Count; count++)
                    totalCount += ((GroupPointData)listPoints[count]).GroupPoints.Count; // Increment by list group size
                return totalCount;
            }
        }

        /// <summary>
        /// Counts selected points only inside groups that are themselves selected. The selection
        /// fill skips the same groups, so the two must agree on which groups hold selected points.
        /// </summary>
        public int TotalSelectedPointCount
        {
            get
            {
                int totalCount = 0;
                Points listPoints = DataSource;
                for (int count = 0; count < listPoints.Count; count++)
                    if (listPoints[count].Selected)
                        totalCount += ((GroupPointData)listPoints[count]).GroupPoints.Selected.Count; // Increment by grouped selected count
                return totalCount;
            }
        }

        #endregion

        #region Methods

        protected override void OnCreateMainVertexBuffer(object sender, EventArgs e)
        {
            VertexBuffer vertexBuffer = (VertexBuffer)sender;
            if (vertexBuffer == null)
            {
                // If vertex buffer not null, by chance dispose it, else recreate it
                if (_vertexBufferMain != null)
                {
                    _vertexBufferMain.Dispose();
                    _vertexBufferMain = null;
                }

                // Sized for at least one vertex, so an empty data source still gets a buffer; it
                // is dynamic so every refill can lock it with Discard.
                _vertexBufferMain = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(PositionColored), Math.Max(this.TotalPointCount, 1)), Usage.Dynamic, PositionColored.Format, Pool.Default);
                
                // Fill vertex buffer
                OnCreateMainVertexBuffer(_vertexBufferMain, null);
            }
            else
            {
                #region Fill vertex buffer

                // Discard hands back fresh memory, so the old contents are gone and the whole
                // range has to be written again.
                DataStream dataStream = vertexBuffer.Lock(0, Utility.SizeOf(typeof(PositionColored), this.TotalPointCount), LockFlags.Discard);
                try
                {
                    float x, y, z;
                    int i = 0;
                    PositionColored positionColored = new PositionColored();

                    Points listPoints = this.DataSource;

                    // Cached bounds are dropped because the positions are about to be rewritten.
                    ClearCacheDataBounds();

                    // For each pointdata
                    for (int listPointsCount = 0; listPointsCount < this.Count; listPointsCount++)
                    {
                        // Abort is checked only once every 10000 groups to keep the loop cheap;
                        // breaking out leaves the later vertices unwritten.
                        if (listPointsCount % 10000 == 0)
                            if (IsAborting) break;

                        // Extract group point data
                        GroupPointData groupPointData = listPoints[listPointsCount] as GroupPointData;

                        // For each group point
                        for (int pointCount = 0; pointCount < groupPointData.GroupPoints.Count; pointCount++)
                        {
                            // Get x,y,z positions
                            IPointData iPointData = GetGroupedPointXYZ(listPointsCount, pointCount, out x, out y, out z);

                            // Write x,y,z and color
                            positionColored.X = (float)x;
                            positionColored.Y = (float)y;
                            positionColored.Z = (float)z;
                            // Each vertex takes the color of its point's bin.
                            positionColored.Color = iPointData.Bin.Color.ToArgb();
                            dataStream.Write(positionColored);

                            i++; // Increment count
                        }
                    }
                }
                finally
                {
                    vertexBuffer.Unlock();
                }
                #endregion
            }
        }

        protected override void OnCreateSelectionVertexBuffer(object sender, EventArgs e)
        {
            VertexBuffer vertexBuffer = (VertexBuffer)sender;
            // Nothing is built until a point source exists.
            if (_dataSourcePointOrCache == null) return;
            if (vertexBuffer == null)
            {
                // If vertex buffer not null, by chance dispose it, else recreate it
                if (_vertexBufferSelection != null && this.ChangedSelection == true)
                {
                    _vertexBufferSelection.Dispose();
                    _vertexBufferSelection = null;
                }
                // A buffer is created only when none exists and the point source reports a
                // selection. Its size comes from TotalSelectedPointCount, which counts only the
                // selected points inside selected groups, matching the fill loop. Example: group A
                // is selected with 2 selected points and group B is unselected with 3, giving a
                // size of 2.
                if (_vertexBufferSelection == null && _dataSourcePointOrCache.Selected.Count > 0)
                {                    
                    _nNumPointsSelectedVertexBufferSize = this.TotalSelectedPointCount;
                    // Usage.Points with the sized vertex format lets each vertex carry its own
                    // point size.
                    _vertexBufferSelection = new VertexBuffer(_graphDisplay.DrawArgs._device, Utility.SizeOf(typeof(SizedPointVertex), _nNumPointsSelectedVertexBufferSize), Usage.WriteOnly | Usage.Dynamic | Usage.Points, SizedPointVertex.FVF_Flags, Pool.Default);

                    // Fill vertex buffer
                    OnCreateSelectionVertexBuffer(_vertexBufferSelection, null);
                }
            }
            else
            {
                #region Fill vertex buffer

                DataStream dataStream = vertexBuffer.Lock(0, Utility.SizeOf(typeof(SizedPointVertex), _nNumPointsSelectedVertexBufferSize), LockFlags.Discard);
                try
                {
                    float x, y, z;
                    int i = 0;
                    Points listPoints = this.DataSource;
                    GroupPointData groupPointData;
                    BinData binData;
                    SizedPointVertex positionColoredSelected = new SizedPointVertex();

                    // For each list point
                    for (int listPointsCount = 0; listPointsCount < listPoints.Count; listPointsCount++)
                    {
                        // Unselected groups are skipped even when they hold selected points, just
                        // as TotalSelectedPointCount skips them.
                        if (!listPoints[listPointsCount].Selected) continue;
                        // Extract grouped point data
                        groupPointData = listPoints[listPointsCount] as GroupPointData;
                        // For each grouped point
                        foreach (IPointData iPointData in groupPointData.GroupPoints.Selected)
                        {
                            // Position and selection bin are both looked up by the point's key
                            // within its group; the bin supplies the color and the point size.
                            GetGroupedPointXYZByKey(listPointsCount, iPointData.Key, out x, out y, out z);

                            // Write x,y,z and color
                            positionColoredSelected.X = (float)x;
                            positionColoredSelected.Y = (float)y;
                            positionColoredSelected.Z = (float)z;
                            binData = GetGroupedPointSelectionBinByKey(listPointsCount, iPointData.Key);
                            positionColoredSelected.Color = binData.Color.ToArgb();
                            positionColoredSelected.Size =(float) binData.Size;
                            dataStream.Write(positionColoredSelected);

                            i++; // Increment count
                        }
                    }
                }
                finally
                {
                    vertexBuffer.Unlock();
                }

                #endregion
            }
        }

        public override void Render(DrawArgs drawArgs)
        {
            #region Render Main Vertex Buffer

            Device device = drawArgs._device;
            device.SetRenderState(RenderState.PointSize, (float)this._penWidth);

            device.VertexFormat = PositionColored.Format;
            // Stride is taken from the flexible vertex format, matching the PositionColored layout
            // written by the fill.
            device.SetStreamSource(0, _vertexBufferMain, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
            Points dataSource = this.DataSource;
            Points listPointData;
            int nPointCount = 0;
            // For each related list, draw the group
            for (int i = 0; i < dataSource.Count; i++)
            {
                listPointData = ((GroupPointData)dataSource[i]).GroupPoints;
                // A group of n points draws n - 1 lines from the running offset. Example: groups
                // of 3 and 4 points draw 2 lines from vertex 0, then 3 lines from vertex 3, so no
                // line joins the last point of one group to the first point of the next.
                device.DrawPrimitives(PrimitiveType.LineStrip, nPointCount, listPointData.Count - 1);
                nPointCount += listPointData.Count;
            }

            #endregion

            // Render Selection
            RenderSelection(device);
        }

        protected override void RenderSelection(Device device)
        {
            // Without a selection buffer there is nothing to overlay on the lines.
            if (_vertexBufferSelection == null) return;
            // Render Selection            
            device.VertexFormat = SizedPointVertex.FVF_Flags;
            device.SetStreamSource(0, _vertexBufferSelection, 0, D3DX.GetFVFVertexSize(device.VertexFormat));
            // Draws one point per stored selected vertex, using the count the buffer was built
            // with.
            device.DrawPrimitives(PrimitiveType.PointList, 0, _nNumPointsSelectedVertexBufferSize);
        }
        #endregion
    }
    #endregion
}
