/*
 * Carries the graph that changed and, optionally, the changed point object, which stays null with
 * the one-argument constructor.
 */
using System;

namespace Graphing
{
    public class GraphChangedEventArgs : EventArgs
    {
        public object pointObj;
        public IGraph graph;

        public GraphChangedEventArgs(IGraph graphChanged) : this(graphChanged, null) { }

        public GraphChangedEventArgs(IGraph graphChanged, object pointChanged)
        {
            graph = graphChanged;
            pointObj = pointChanged;
        }
    }
}
