namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A point in space; its X and Y are those of the IPoint2D it extends.
    /// </summary>
    public interface IPoint3D : IPoint2D
    {
        double Z { get; set; }
    }
}
