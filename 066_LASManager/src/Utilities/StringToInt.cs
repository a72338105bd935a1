/*
 * Reads text as an integer, giving 0 for null, empty, non-numeric or out-of-range input.
 */
using System;

namespace LASManager.Utilities
{
    public static class StringToInt
    {
        public static int ToInt(this string stringValue)
        {
            var val =0;
            if (!String.IsNullOrEmpty(stringValue))
            {
                int.TryParse(stringValue, out val);
            }
            return val;
        }
    }
}
