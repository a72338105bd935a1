namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A point in the plane: the common face of the drillhole, section and graphics-stream points.
    /// </summary>
    public interface IPoint2D
    {
        double X { get; set; }
        double Y { get; set; }
    }
}
