/*
 * Scatter graph type that only sets its user-facing name.
 */
namespace Graphing
{
    public class GraphScatter : Graph
    {
        public GraphScatter()
        {
            _userName = "Scatter";
        }
    }
}
