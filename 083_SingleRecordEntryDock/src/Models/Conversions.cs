/*
 * Static helpers that parse text into numbers and dates and format date and time column values as
 * text. All parsing uses a fixed en-US culture, so stored text reads the same on any machine.
 * Formatting has two public entry points, one for display in the user's current culture and one
 * for persistence in en-US. Both entry points pass through one private routine that picks the
 * pattern from the column type.
 */
using System;
using System.Globalization;

namespace SingleRecordEntryDock.Models
{
    class Conversions
    {
        public const DateTimeStyles DTSTYLE = DateTimeStyles.None;
        public const string ROUND_TRIP_FORMAT = "R";
        /// <summary>
        /// Static and not readonly, so one shared culture instance serves every parse and
        /// persistence format call.
        /// </summary>
        public static CultureInfo US_CULTURE = new CultureInfo("en-US");
        /// <summary>
        /// NumberStyles.Any accepts thousands separators, currency symbols, exponents, parentheses
        /// and surrounding white space. For example, "1,234" parses to 1234 through TryParseInt16.
        /// </summary>
        public const NumberStyles NUMSTYLE = NumberStyles.Any;

        public static Boolean TryParseInt16(string value, out Int16 output)
        {
            return Int16.TryParse(value, Conversions.NUMSTYLE, Conversions.US_CULTURE, out output);
        }

        public static Boolean TryParseInt32(string value, out Int32 output)
        {
            return Int32.TryParse(value, Conversions.NUMSTYLE, Conversions.US_CULTURE, out output);
        }

        public static Boolean TryParseDouble(string value, out Double output)
        {
            return Double.TryParse(Convert.ToString(value), Conversions.NUMSTYLE, Conversions.US_CULTURE, out output);
        }

        public static Boolean TryParseDecimal(string value, out Decimal output)
        {
            return Decimal.TryParse(value, Conversions.NUMSTYLE, Conversions.US_CULTURE, out output);
        }

        public static Boolean TryParseDate(string value, out DateTime output)
        {
            return DateTime.TryParse(value, Conversions.US_CULTURE, Conversions.DTSTYLE, out output);
        }

        public static Boolean TryFormatDateTimeDisplayValue(Galrono.Core.MIController.ColumnType columnType, object datetimeValue, out string outFormattedDateTimeValue)
        {
            // Current culture is used here, so the text follows the user's regional settings and
            // may not parse back under en-US.
            return Conversions.TryFormatDateTimeValue(columnType, datetimeValue, out outFormattedDateTimeValue, CultureInfo.CurrentCulture);
        }

        public static Boolean TryFormatDateTimePersistanceValue(Galrono.Core.MIController.ColumnType columnType, object datetimeValue, out string outFormattedDateTimeValue)
        {
            // en-US is used so that the text written to the store does not depend on the machine's
            // culture.
            return Conversions.TryFormatDateTimeValue(columnType, datetimeValue, out outFormattedDateTimeValue, Conversions.US_CULTURE);
        }

        private static Boolean TryFormatDateTimeValue(Galrono.Core.MIController.ColumnType columnType, object datetimeValue, out string outFormattedDateTimeValue, IFormatProvider format)
        {
            DateTime retDateTime;
            Boolean isValid = false;

            // Set first so that every false return also hands back an empty string.
            outFormattedDateTimeValue = String.Empty;

            // DBNull is rejected before parsing. The input text is parsed with the current
            // culture, whatever provider is passed as format.
            if (!(System.DBNull.Value.Equals(datetimeValue)) && DateTime.TryParse(Convert.ToString(datetimeValue), out retDateTime))
            {
                // Convert date object to textual representation.
                if (columnType == Galrono.Core.MIController.ColumnType.DateTime)
                {
                    // "G" is the general date with long time; in en-US that is month/day/year
                    // followed by hours, minutes, seconds and AM/PM.
                    outFormattedDateTimeValue = String.Format(format, "{0:G}", retDateTime);
                    isValid = true;
                }
                else if (columnType == Galrono.Core.MIController.ColumnType.Date)
                {
                    outFormattedDateTimeValue = String.Format(format, "{0:d}", retDateTime);
                    isValid = true;
                }
                else if (columnType == Galrono.Core.MIController.ColumnType.Time)
                {
                    outFormattedDateTimeValue = String.Format(format, "{0:T}", retDateTime);
                    isValid = true;
                }
            }

            // Any column type other than DateTime, Date or Time leaves isValid false and the
            // output empty.
            return isValid;
        }
    }
}
