/*
 * String and StringBuilder helpers: one finds every position of a word, and the others append
 * values, quoted or not, with value lines ending in Environment.NewLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Galrono.StylesLibrary.General
{
    public static class ExtensionMethods
    {
        public static List<int> AllIndexesOf(this string sourceString, string subString)
        {
            // The substring is used as a regex pattern followed by a space, ignoring case, so
            // "shade" matches "Shade 1" at index 0 but not "shaded".
            return Regex.Matches(sourceString, subString + " ", RegexOptions.IgnoreCase)
                .Cast<Match>()
                .Select(m => m.Index)
                .ToList();
        }

        public static StringBuilder EncloseValueQuotes(this StringBuilder sb, string value) 
                    => sb.Append($"\"{value}\"");

        public static StringBuilder CreateValue(this StringBuilder sb, string value) 
                     => sb.Append($"{value}{Environment.NewLine}");

        /// <summary>
        /// Writes " = value" after whatever name the caller has already appended, adding quotes
        /// only when asked.
        /// </summary>
        public static StringBuilder CreateValueExpression(this StringBuilder sb, string value, bool encloseValueInQuotes)
        {
            if (encloseValueInQuotes)
                return sb.Append($" = \"{value}\"{Environment.NewLine}");

            return sb.Append($" = {value}{Environment.NewLine}");
        }
    }
}
