namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// Values for IGraphicsStream.PenPattern (the host's pen pattern numbers).
    /// </summary>
    public static class PenPattern
    {
        public const int Solid = 2;
    }
}
