using System;

namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// Where a clipped survey segment lies in its hole: First, Last, both, or None for a middle
    /// one. AbsoluteOffset marks a whole hole drawn at its own position (049 preview).
    /// </summary>
    [Flags]
    public enum SegmentPosition
    {
        None = 0,
        First = 1,
        Last = 2,
        AbsoluteOffset = 4
    }
}
