namespace Galrono.Core.Enum
{
    /// <summary>
    /// Units of a mapper's X/Y coordinates (Set Map XY Units): the distance units plus degrees.
    /// </summary>
    public enum XYUnit
    {
        XY_UNIT_DEGREE,
        XY_UNIT_CENTIMETER,
        XY_UNIT_CHAIN,
        XY_UNIT_FOOT,
        XY_UNIT_INCH,
        XY_UNIT_KILOMETER,
        XY_UNIT_LINK,
        XY_UNIT_METER,
        XY_UNIT_MILE,
        XY_UNIT_MILLIMETER,
        XY_UNIT_NAUTICAL_MILE,
        XY_UNIT_ROD,
        XY_UNIT_SURVEY_FOOT,
        XY_UNIT_YARD
    }
}
