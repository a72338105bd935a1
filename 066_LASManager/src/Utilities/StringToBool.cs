/*
 * Reads text as a boolean: only "True", in any letter case, gives true. Null, empty or any other
 * text gives false.
 */
using System;

namespace LASManager.Utilities
{
    public static class StringToBool
    {
        public static bool ToBoolean(this string stringValue)
        {
            var ret = false;
            if (!String.IsNullOrEmpty(stringValue))
            {
                ret = String.Compare(stringValue, "True", true) == 0;
            }
            return ret;
        }
    }
}
