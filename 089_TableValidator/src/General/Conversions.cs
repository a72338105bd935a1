/*
 * Reads numbers and dates, and writes date and time text, through one fixed format provider
 * instead of the user's culture, so stored text is read the same way on every machine. Each
 * TryParse helper is a thin wrapper over the framework TryParse with the shared style constants.
 * Two public formatting entry points differ only in the provider they pass to one private
 * formatter. The display entry point uses the current culture, and the persistence entry point
 * uses the fixed provider.
 */
using System;

namespace TableValidator.General
{
    /// <summary>
    /// Parsing helpers that always read numbers and dates with Galrono.MIConnection.US_CULTURE,
    /// whatever the user's culture, so stored text parses the same on every machine.
    /// </summary>
    class Conversions
    {
        public const System.Globalization.DateTimeStyles DTSTYLE = System.Globalization.DateTimeStyles.None;
        public const string ROUND_TRIP_FORMAT = "R";
        /// <summary>
        /// NumberStyles.Any accepts surrounding white space, signs, parentheses, thousands
        /// separators, a decimal point, an exponent and a currency symbol, so text such as
        /// "(1,234.5)" parses as a negative number in every parser here.
        /// </summary>
        public const System.Globalization.NumberStyles NUMSTYLE = System.Globalization.NumberStyles.Any;

        public static bool TryParseInt16(string value, out Int16 output)
        {
            return Int16.TryParse(value, NUMSTYLE, Galrono.MIConnection.US_CULTURE, out output);
        }

        public static bool TryParseInt32(string value, out Int32 output)
        {
            return Int32.TryParse(value, NUMSTYLE, Galrono.MIConnection.US_CULTURE, out output);
        }

        public static bool TryParseDouble(string value, out Double output)
        {
            // Convert.ToString of a string returns that same string, so this parses the input
            // unchanged.
            return Double.TryParse(System.Convert.ToString(value), NUMSTYLE, Galrono.MIConnection.US_CULTURE, out output);
        }

        public static bool TryParseDecimal(string value, out Decimal output)
        {
            return Decimal.TryParse(value, NUMSTYLE, Galrono.MIConnection.US_CULTURE, out output);
        }

        public static bool TryParseDate(string value, out DateTime output)
        {
            return DateTime.TryParse(value, Galrono.MIConnection.US_CULTURE, DTSTYLE, out output);
        }


        /// <summary>
        /// Formats for showing on screen, with the current culture's patterns.
        /// </summary>
        public static bool TryFormatDateTimeDisplayValue(Galrono.ColumnType columnType, object datetimeValue, out string outFormattedDateTimeValue)
        {
            return TryFormatDateTimeValue(columnType, datetimeValue, out outFormattedDateTimeValue, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Formats for storage with the fixed provider, so the text can later be read back by
        /// TryParseDate.
        /// </summary>
        public static bool TryFormatDateTimePersistanceValue(Galrono.ColumnType columnType, object datetimeValue, out string outFormattedDateTimeValue)
        {
            return TryFormatDateTimeValue(columnType, datetimeValue, out outFormattedDateTimeValue, Galrono.MIConnection.US_CULTURE);
        }

        /// <summary>
        /// Returns false and sets the output to an empty string for DBNull, for text that does not
        /// parse, or for a column type other than DateTime, Time and Date. The input is parsed from
        /// its string form with the current culture's rules. Only the output side uses the given
        /// provider.
        /// </summary>
        private static bool TryFormatDateTimeValue(Galrono.ColumnType columnType, object datetimeValue, out string outFormattedDateTimeValue, IFormatProvider format)
        {
            DateTime tempDate;
            bool isFormatted = false;
            outFormattedDateTimeValue = string.Empty;

            if (!DBNull.Value.Equals(datetimeValue) && DateTime.TryParse(Convert.ToString(datetimeValue), out tempDate))
            {
                if (columnType == Galrono.ColumnType.DateTime)
                {
                    // G gives the short date followed by the long time, T gives only the long
                    // time, and d gives only the short date.
                    outFormattedDateTimeValue = string.Format(format, "{0:G}", tempDate);
                    isFormatted = true;
                }
                else if (columnType == Galrono.ColumnType.Time)
                {
                    outFormattedDateTimeValue = string.Format(format, "{0:T}", tempDate);
                    isFormatted = true;
                }
                else if (columnType == Galrono.ColumnType.Date)
                {
                    outFormattedDateTimeValue = string.Format(format, "{0:d}", tempDate);
                    isFormatted = true;
                }
            }

            return isFormatted;
        }
    }
}
