namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// Side of the trace a graph grows towards.
    /// </summary>
    public enum DownholePlotSide
    {
        Footwall,
        Hangingwall
    }
}
