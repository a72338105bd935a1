namespace Graphing
{
    /// <summary>
    /// Makes the point collections the profile graphs draw (Graphing's factory, not in 034).
    /// </summary>
    internal static class PointsFactory
    {
        public static Galrono.Graph.PointData.Points CreatePoints(string name)
        {
            return new Galrono.Graph.PointData.Points(null, name);
        }
    }
}
