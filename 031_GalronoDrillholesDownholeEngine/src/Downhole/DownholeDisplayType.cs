namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// Kind of a downhole display item. Line/Shade (014) and Traceshade/DepthLabel (019) are the
    /// other spellings the callers use for the same kinds.
    /// </summary>
    public enum DownholeDisplayType
    {
        Depth,
        Histogram,
        Linegraph,
        Text,
        Structure,
        TraceShade,
        PiercePoint,
        CollarPoint,
        DepthLabel = Depth,
        Line = Linegraph,
        Shade = TraceShade,
        Traceshade = TraceShade
    }
}
