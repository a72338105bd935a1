using System;
using System.Windows.Forms;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// Event data for a mouse action on a graph
    /// </summary>
    public class GraphMouseEventArgs : EventArgs
    {
        public IPointData    point;
        public IGraph        graph;
        /// <summary>
        /// Graph-space coordinates, as opposed to the window pixel coordinates below.
        /// </summary>
        public float         dX; // Virtual X,Y
        public float         dY;
        public float         dZ;
        public int           winX; // Screen X, Y
        public int           winY;
        public MouseButtons  button;
        public int           mouseWheelDelta;

        /// <summary>
        /// Initialises a new instance of the GraphMouseEventArgs class
        /// </summary>
        public GraphMouseEventArgs(int nX, int nY, float x, float y, float z, 
            ref IPointData pointClicked, ref IGraph graphClicked, MouseButtons mouseButton, int wheelDelta)
        {
            dX = x;
            dY = y;
            dZ = z;
            winX = nX;
            winY = nY;
            point = pointClicked;
            graph = graphClicked;
            button = mouseButton;
            mouseWheelDelta = wheelDelta;
        }

    }
}
