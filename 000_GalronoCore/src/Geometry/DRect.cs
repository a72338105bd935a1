namespace Galrono.Core.Geometry
{
    /// <summary>
    /// A rectangle of doubles given by two corners, kept as given (not reordered): the first
    /// corner is (MinX, MinY) and the second (MaxX, MaxY).
    /// </summary>
    public class DRect : IRectangle2D
    {
        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }

        public DRect(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public double X { get { return MinX; } }
        public double Y { get { return MinY; } }
        public double Width { get { return MaxX - MinX; } }
        public double Height { get { return MaxY - MinY; } }
    }
}
