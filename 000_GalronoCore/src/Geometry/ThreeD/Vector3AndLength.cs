namespace Galrono.Core.Geometry.ThreeD
{
    /// <summary>
    /// A direction (A, B, C) with its length D, kept by the downhole renderers as the last good
    /// offset direction.
    /// </summary>
    public class Vector3AndLength
    {
        public double A;
        public double B;
        public double C;
        public double D;

        public Vector3AndLength(double a, double b, double c, double d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }
    }
}
