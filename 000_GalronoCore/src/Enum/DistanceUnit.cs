namespace Galrono.Core.Enum
{
    /// <summary>
    /// Host distance units (Set Distance Units, CoordSys Units); Default means no Units clause.
    /// </summary>
    public enum DistanceUnit
    {
        Default,
        DEGREE,
        DISTANCE_UNIT_CENTIMETER,
        DISTANCE_UNIT_CHAIN,
        DISTANCE_UNIT_FOOT,
        DISTANCE_UNIT_INCH,
        DISTANCE_UNIT_KILOMETER,
        DISTANCE_UNIT_LINK,
        DISTANCE_UNIT_METER,
        DISTANCE_UNIT_MILE,
        DISTANCE_UNIT_MILLIMETER,
        DISTANCE_UNIT_NAUTICAL_MILE,
        DISTANCE_UNIT_ROD,
        DISTANCE_UNIT_SURVEY_FOOT,
        DISTANCE_UNIT_YARD
    }
}
