namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A width and height, e.g. of a window in paper units.
    /// </summary>
    public interface ISize2D
    {
        double Width { get; }
        double Height { get; }
    }
}
