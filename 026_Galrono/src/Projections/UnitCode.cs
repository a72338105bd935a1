/*
 * Names distance units, plus Degrees, by fixed integer codes.
 */
using MapInfo;

namespace Galrono.Projections {
    public enum UnitCode {
        Miles = 0,
        Kilometers = 1,
        Inches = 2,
        Feet = 3,
        Yards = 4,
        Millimeters = 5,
        Centimeters = 6,
        Meters = 7,
        SurveyFeet = 8,
        NauticalMiles = 9,
        /// <summary>
        /// Codes jump from 9 to 30 here, so casting an unlisted integer such as 10 gives an unnamed
        /// UnitCode value.
        /// </summary>
        Links = 30,
        Chains = 31,
        Rods = 32,
        Degrees = 999
    }
}
