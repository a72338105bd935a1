using System.Drawing;

namespace Tenement
{
    /// <summary>
    /// A closed polygon in pixels, given as a flat array of x,y pairs, for hit tests on the state
    /// outline picture.
    /// </summary>
    public class Polygon
    {
        private readonly int[] _xy;

        public Polygon(int[] xy)
        {
            _xy = xy;
        }

        /// <summary>
        /// Even-odd rule: a ray from the point to the right crosses the outline an odd number of
        /// times when the point is inside.
        /// </summary>
        public bool Contains(Point point)
        {
            bool inside = false;
            int n = _xy.Length / 2;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                int xi = _xy[2 * i], yi = _xy[2 * i + 1];
                int xj = _xy[2 * j], yj = _xy[2 * j + 1];
                if ((yi > point.Y) != (yj > point.Y) &&
                    point.X < (double)(xj - xi) * (point.Y - yi) / (yj - yi) + xi)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
