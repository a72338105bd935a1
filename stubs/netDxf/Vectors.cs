// Stands in for netDxf's netDxf.Vector2 and netDxf.Vector3 (coordinates of DXF entities).
namespace netDxf
{
    /// <summary>A 2D coordinate (DXF group codes 10/20).</summary>
    public struct Vector2
    {
        public double X;
        public double Y;

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>A 3D coordinate (DXF group codes 1x/2x/3x).</summary>
    public struct Vector3
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
