using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Galrono.Core.Enum;

namespace Galrono.Core
{
    /// <summary>
    /// Conversions between the unit enums and the host's unit names (as used in "Set Map ...
    /// Units" statements and returned by MapperInfo), and small text and colour helpers.
    /// </summary>
    public static class GalronoUtilities
    {
        static readonly Dictionary<DistanceUnit, string> DistanceNames = new Dictionary<DistanceUnit, string>
        {
            { DistanceUnit.DEGREE, "degree" },
            { DistanceUnit.DISTANCE_UNIT_CENTIMETER, "cm" },
            { DistanceUnit.DISTANCE_UNIT_CHAIN, "ch" },
            { DistanceUnit.DISTANCE_UNIT_FOOT, "ft" },
            { DistanceUnit.DISTANCE_UNIT_INCH, "in" },
            { DistanceUnit.DISTANCE_UNIT_KILOMETER, "km" },
            { DistanceUnit.DISTANCE_UNIT_LINK, "li" },
            { DistanceUnit.DISTANCE_UNIT_METER, "m" },
            { DistanceUnit.DISTANCE_UNIT_MILE, "mi" },
            { DistanceUnit.DISTANCE_UNIT_MILLIMETER, "mm" },
            { DistanceUnit.DISTANCE_UNIT_NAUTICAL_MILE, "nmi" },
            { DistanceUnit.DISTANCE_UNIT_ROD, "rd" },
            { DistanceUnit.DISTANCE_UNIT_SURVEY_FOOT, "survey ft" },
            { DistanceUnit.DISTANCE_UNIT_YARD, "yd" }
        };

        static readonly Dictionary<XYUnit, string> XYNames = new Dictionary<XYUnit, string>
        {
            { XYUnit.XY_UNIT_DEGREE, "degree" },
            { XYUnit.XY_UNIT_CENTIMETER, "cm" },
            { XYUnit.XY_UNIT_CHAIN, "ch" },
            { XYUnit.XY_UNIT_FOOT, "ft" },
            { XYUnit.XY_UNIT_INCH, "in" },
            { XYUnit.XY_UNIT_KILOMETER, "km" },
            { XYUnit.XY_UNIT_LINK, "li" },
            { XYUnit.XY_UNIT_METER, "m" },
            { XYUnit.XY_UNIT_MILE, "mi" },
            { XYUnit.XY_UNIT_MILLIMETER, "mm" },
            { XYUnit.XY_UNIT_NAUTICAL_MILE, "nmi" },
            { XYUnit.XY_UNIT_ROD, "rd" },
            { XYUnit.XY_UNIT_SURVEY_FOOT, "survey ft" },
            { XYUnit.XY_UNIT_YARD, "yd" }
        };

        static readonly Dictionary<AreaUnit, string> AreaNames = new Dictionary<AreaUnit, string>
        {
            { AreaUnit.AREA_UNIT_ACRE, "acre" },
            { AreaUnit.AREA_UNIT_HECTARE, "hectare" },
            { AreaUnit.AREA_UNIT_PERCH, "perch" },
            { AreaUnit.AREA_UNIT_ROOD, "rood" },
            { AreaUnit.AREA_UNIT_SQUARE_CENTIMETER, "sq cm" },
            { AreaUnit.AREA_UNIT_SQUARE_CHAIN, "sq ch" },
            { AreaUnit.AREA_UNIT_SQUARE_FOOT, "sq ft" },
            { AreaUnit.AREA_UNIT_SQUARE_INCH, "sq in" },
            { AreaUnit.AREA_UNIT_SQUARE_KILOMETER, "sq km" },
            { AreaUnit.AREA_UNIT_SQUARE_LINK, "sq li" },
            { AreaUnit.AREA_UNIT_SQUARE_METER, "sq m" },
            { AreaUnit.AREA_UNIT_SQUARE_MILE, "sq mi" },
            { AreaUnit.AREA_UNIT_SQUARE_MILLIMETER, "sq mm" },
            { AreaUnit.AREA_UNIT_SQUARE_ROD, "sq rd" },
            { AreaUnit.AREA_UNIT_SQUARE_SURVEY_FOOT, "sq survey ft" },
            { AreaUnit.AREA_UNIT_SQUARE_YARD, "sq yd" }
        };

        static readonly Dictionary<PaperUnit, string> PaperNames = new Dictionary<PaperUnit, string>
        {
            { PaperUnit.PAPER_UNIT_CENTIMETER, "cm" },
            { PaperUnit.PAPER_UNIT_INCH, "in" },
            { PaperUnit.PAPER_UNIT_MILLIMETER, "mm" },
            { PaperUnit.PAPER_UNIT_POINT, "pt" }
        };

        public static string DistanceUnitToString(DistanceUnit unit)
        {
            return DistanceNames[unit];
        }

        /// <summary>
        /// The unit for a host unit name, ignoring case; an unknown name gives Default.
        /// </summary>
        public static DistanceUnit StringToDistanceUnit(string name)
        {
            return Lookup(DistanceNames, name, DistanceUnit.Default);
        }

        public static string XYUnitToString(XYUnit unit)
        {
            return XYNames[unit];
        }

        /// <summary>
        /// The unit for a host unit name, ignoring case; an unknown name gives degrees.
        /// </summary>
        public static XYUnit StringToXYUnit(string name)
        {
            return Lookup(XYNames, name, XYUnit.XY_UNIT_DEGREE);
        }

        public static string AreaUnitToString(AreaUnit unit)
        {
            return AreaNames[unit];
        }

        /// <summary>
        /// The unit for a host unit name, ignoring case; an unknown name gives square metres.
        /// </summary>
        public static AreaUnit StringToAreaUnit(string name)
        {
            return Lookup(AreaNames, name, AreaUnit.AREA_UNIT_SQUARE_METER);
        }

        public static string PaperUnitToString(PaperUnit unit)
        {
            return PaperNames[unit];
        }

        static T Lookup<T>(Dictionary<T, string> names, string name, T unknown)
        {
            string trimmed = name.Trim();
            foreach (KeyValuePair<T, string> pair in names)
            {
                if (string.Equals(pair.Value, trimmed, StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Key;
                }
            }
            return unknown;
        }

        /// <summary>
        /// The number at the start of text (invariant culture, leading blanks skipped); anything
        /// after it, such as a closing bracket, is ignored. No number gives 0.
        /// </summary>
        public static double ToDouble(string text)
        {
            string trimmed = text.TrimStart();
            int length = 0;
            while (length < trimmed.Length && (char.IsDigit(trimmed[length]) || trimmed[length] == '.' || (length == 0 && (trimmed[0] == '-' || trimmed[0] == '+'))))
            {
                length++;
            }
            double value;
            return double.TryParse(trimmed.Substring(0, length), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
        }

        /// <summary>
        /// Opens a text file for writing, replacing it, in the system ANSI code page that the
        /// host reads .TAB and text files in.
        /// </summary>
        public static StreamWriter CreateText(string path)
        {
            return new StreamWriter(path, false, Encoding.Default);
        }

        /// <summary>
        /// Swaps the low and high colour bytes: a host RGB value (red high) becomes a Windows
        /// COLORREF (red low) and back.
        /// </summary>
        public static int SwapRedGreen(int color)
        {
            return (color & 0x00FF00) | ((color & 0xFF) << 16) | ((color >> 16) & 0xFF);
        }
    }
}
