using Galrono.StylesLibrary.BaseLibrary;
using System.Collections.Generic;

namespace Galrono.StylesLibrary.Styles
{
    public class StyleEqualityComparer : IEqualityComparer<StyleBase>
    {
        /// <summary>
        /// Implements Equals for IEqualityComparer.
        /// 
        /// Two styles are equal if their Description property is equal
        /// </summary>
        /// <param name="style1">A Style</param>
        /// <param name="style2">The Style to compare with</param>
        /// <returns>
        /// true if the styles are equal, otherwise false
        /// </returns>
        public bool Equals(StyleBase style1, StyleBase style2)
        {
            // A null style never equals anything, including another null, while GetHashCode still
            // gives it 0.
            if (style1 == null || style2 == null)
            {
                return false;
            }
            if (style1.Description == null || style2.Description == null)
            {
                return false;
            }
            // ToLower uses the current culture, so whether two descriptions match can depend on
            // the thread's culture.
            if (string.Compare(style1.Description.ToLower(), style2.Description.ToLower()) != 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Implements GetHashCode for IEqualityComparer.
        /// 
        /// Generate HashCode based on the style description
        /// </summary>
        /// <param name="style">A Style</param>
        /// <returns></returns>
        public int GetHashCode(StyleBase style)
        {
            int hashCode = 0;

            if (style == null || style.Description == null)
            {
                return hashCode;
            }
            // Hashing the lowercased description keeps the hash consistent with Equals, which
            // ignores case.
            hashCode = style.Description.ToLower().GetHashCode();

            return hashCode;
        }
    }
}
