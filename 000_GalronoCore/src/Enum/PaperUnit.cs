namespace Galrono.Core.Enum
{
    /// <summary>
    /// Host paper units (Set Paper Units).
    /// </summary>
    public enum PaperUnit
    {
        PAPER_UNIT_CENTIMETER,
        PAPER_UNIT_INCH,
        PAPER_UNIT_MILLIMETER,
        PAPER_UNIT_POINT
    }
}
