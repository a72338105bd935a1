namespace Galrono.Core.Enum
{
    /// <summary>
    /// Host area units (Set Area Units).
    /// </summary>
    public enum AreaUnit
    {
        /// <summary>
        /// Members take their values from 0 in declaration order, so inserting or reordering one
        /// changes the number each existing member stands for.
        /// </summary>
        AREA_UNIT_ACRE,
        AREA_UNIT_HECTARE,
        AREA_UNIT_PERCH,
        AREA_UNIT_ROOD,
        AREA_UNIT_SQUARE_CENTIMETER,
        AREA_UNIT_SQUARE_CHAIN,
        AREA_UNIT_SQUARE_FOOT,
        AREA_UNIT_SQUARE_INCH,
        AREA_UNIT_SQUARE_KILOMETER,
        AREA_UNIT_SQUARE_LINK,
        AREA_UNIT_SQUARE_METER,
        AREA_UNIT_SQUARE_MILE,
        AREA_UNIT_SQUARE_MILLIMETER,
        AREA_UNIT_SQUARE_ROD,
        AREA_UNIT_SQUARE_SURVEY_FOOT,
        AREA_UNIT_SQUARE_YARD
    }
}
