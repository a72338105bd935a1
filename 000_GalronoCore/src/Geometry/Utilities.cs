using System;

namespace Galrono.Core.Geometry
{
    /// <summary>
    /// Angle conversions between math-based angles (anticlockwise from east, X) and north-based
    /// bearings (clockwise from north, Y), and the orientation of a line.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Math-based degrees to a north-based bearing in degrees (90 - angle, not wrapped into
        /// 0..360).
        /// </summary>
        public static double MathBasedDegToNorthBasedDeg(double mathDeg)
        {
            return 90.0 - mathDeg;
        }

        /// <summary>
        /// North-based bearing in degrees to math-based degrees (90 - bearing, not wrapped).
        /// </summary>
        public static double NorthBasedDegToMathBasedDeg(double northDeg)
        {
            return 90.0 - northDeg;
        }

        /// <summary>
        /// Bearing in radians, clockwise from north, from point1 to point2.
        /// </summary>
        public static double LineOrientationNorthBasedRad(IPoint2D point1, IPoint2D point2)
        {
            return Math.Atan2(point2.X - point1.X, point2.Y - point1.Y);
        }

        /// <summary>
        /// Direction of the line from (x1, y1, z1) to (x2, y2, z2) as spherical angles in radians:
        /// orientation is the math-based angle of its horizontal part (anticlockwise from X) and
        /// dip its angle from the +Z axis, so that the unit direction is
        /// (sin dip cos orientation, sin dip sin orientation, cos dip).
        /// </summary>
        public static void LineOrientationDipRad(double x1, double y1, double z1, double x2, double y2, double z2, out double orientation, out double dip)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            double dz = z2 - z1;
            orientation = Math.Atan2(dy, dx);
            dip = Math.Atan2(Math.Sqrt(dx * dx + dy * dy), dz);
        }
    }
}
