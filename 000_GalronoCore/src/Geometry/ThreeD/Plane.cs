namespace Galrono.Core.Geometry.ThreeD
{
    /// <summary>
    /// The plane Normal . p + D = 0 with a unit Normal, so GetDistanceToPlane is the signed
    /// distance, positive on the side the normal points to.
    /// </summary>
    public class Plane
    {
        public Vector3 Normal { get; private set; }
        public double D { get; private set; }

        public Plane(Vector3 normal, double d)
        {
            Normal = Vector3.Normalize(normal);
            D = d;
        }

        /// <summary>
        /// The plane through three points, its normal (p1 - p0) x (p2 - p0).
        /// </summary>
        public Plane(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            Normal = Vector3.Normalize(Vector3.CrossProduct(p1 - p0, p2 - p0));
            D = -Normal.DotProduct(p0);
        }

        public double GetDistanceToPlane(Vector3 point)
        {
            return Normal.DotProduct(point) + D;
        }
    }
}
