namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// Same values (and spelling) as Galrono.TrenchSegmentLengths: Cumalative lengths run from the
    /// collar, Segments are each row's own length.
    /// </summary>
    public enum CosteanSegmentLengthType
    {
        Cumalative = 0,
        Segments = 1
    }
}
