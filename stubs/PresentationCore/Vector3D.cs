// Stands in for System.Windows.Media.Media3D.Vector3D (WPF PresentationCore): a 3D vector of
// doubles with the arithmetic, dot product, length and normalisation that callers use.
namespace System.Windows.Media.Media3D
{
    public struct Vector3D
    {
        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public double LengthSquared
        {
            get { return X * X + Y * Y + Z * Z; }
        }

        public void Normalize()
        {
            // WPF first scales by the largest component, but squaring huge components here can
            // overflow.
            this /= Math.Sqrt(LengthSquared);
        }

        public static double DotProduct(Vector3D a, Vector3D b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        public static Vector3D Multiply(double scalar, Vector3D v)
        {
            return v * scalar;
        }

        public static Vector3D operator +(Vector3D a, Vector3D b)
        {
            return new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3D operator -(Vector3D a, Vector3D b)
        {
            return new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3D operator *(Vector3D v, double scalar)
        {
            return new Vector3D(v.X * scalar, v.Y * scalar, v.Z * scalar);
        }

        public static Vector3D operator *(double scalar, Vector3D v)
        {
            return v * scalar;
        }

        public static Vector3D operator /(Vector3D v, double scalar)
        {
            return v * (1 / scalar);
        }
    }
}
