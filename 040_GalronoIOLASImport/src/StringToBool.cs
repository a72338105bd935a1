/*
 * Adds a string extension that returns true only when the text equals "True" ignoring case, such
 * as "true" or "TRUE"; null, empty and any other text give false.
 */
using System;

namespace Galrono.IO.LASImport
{
    public static class StringToBool
    {
        public static bool ToBoolean(this string stringValue)
        {
            bool boolValue = false;
            if (!String.IsNullOrEmpty(stringValue))
            {
                int resIgnoreCase = String.Compare(stringValue, true.ToString(), true);
                boolValue = resIgnoreCase == 0 ? true : false;
            }
            return boolValue;
        }
    }
}
