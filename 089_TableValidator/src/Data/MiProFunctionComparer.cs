/*
 * Treats two MiProFunction objects as equal when both have the same non-empty Name, compared with
 * case, so LINQ set operations such as Except can match functions by name. A null or unnamed
 * function never equals anything, itself included, and hashes to zero. Hashing uses Name alone,
 * which keeps it consistent with Equals.
 */
using System;
using System.Collections.Generic;

namespace TableValidator.Data
{
    public class MiProFunctionComparer : IEqualityComparer<MiProFunction>
    {
        #region IEqualityComparer<MiProFunction> Members

        public bool Equals(MiProFunction function1, MiProFunction function2)
        {
            if (function1 == null || function2 == null)
            {
                return false;
            }

            if (String.IsNullOrEmpty(function1.Name) || String.IsNullOrEmpty(function2.Name))
            {
                return false;
            }

            // Two items are equal if their keys are equal.
            if (String.Compare(function1.Name, function2.Name, false) != 0)
            {
                return false;
            }

            return true;
        }

        public int GetHashCode(MiProFunction function)
        {
            int hCode = 0;

            if (function == null || String.IsNullOrEmpty(function.Name))
            {
                return hCode;
            }

            hCode = function.Name.GetHashCode();
            return hCode;
        }
        #endregion
    }
}
