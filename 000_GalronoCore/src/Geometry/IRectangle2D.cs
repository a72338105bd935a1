namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A rectangle given by its first corner (X, Y) and its size.
    /// </summary>
    public interface IRectangle2D
    {
        double X { get; }
        double Y { get; }
        double Width { get; }
        double Height { get; }
    }
}
