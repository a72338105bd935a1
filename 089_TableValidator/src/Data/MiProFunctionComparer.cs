using System;
using System.Collections.Generic;

namespace TableValidator.Data
{
    /// <summary>
    /// Equality by Name, case-sensitive. Null or empty names never match anything, not even
    /// themselves.
    /// </summary>
    public class MiProFunctionComparer : IEqualityComparer<MiProFunction>
    {
        #region IEqualityComparer<MiProFunction> Members

        public bool Equals(MiProFunction style1, MiProFunction style2)
        {
            if (style1 == null || style2 == null)
            {
                return false;
            }

            if (String.IsNullOrEmpty(style1.Name) || String.IsNullOrEmpty(style2.Name))
            {
                return false;
            }

            // Two items are equal if their keys are equal.
            if (String.Compare(style1.Name, style2.Name, false) != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns 0 for null or empty names, which Equals treats as unequal, so these items never
        /// collide as duplicates in Except or HashSet.
        /// </summary>
        public int GetHashCode(MiProFunction style)
        {
            int hCode = 0;

            if (style == null || String.IsNullOrEmpty(style.Name))
            {
                return hCode;
            }

            hCode = style.Name.GetHashCode();
            return hCode;
        }
        #endregion
    }
}
