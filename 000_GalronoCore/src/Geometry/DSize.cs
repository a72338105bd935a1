namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A width and height of doubles.
    /// </summary>
    public class DSize : ISize2D
    {
        public double Width { get; set; }
        public double Height { get; set; }

        public DSize(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }
}
