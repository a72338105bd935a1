using System.Collections.Generic;
using System.Linq;
using Galrono.StylesLibrary.BaseLibrary;

namespace PicklistManager.Business
{
    /// <summary>
    /// Stands in for PicklistBaseStyle.Append, which the StylesLibrary (045) does not hold.
    /// </summary>
    internal static class PicklistAppend
    {
        /// <summary>
        /// Splits the source picklist's styles into those whose description the picklist lacks
        /// and those it already has.
        /// </summary>
        internal static void Append(this PicklistBaseStyle picklist, PicklistBaseStyle source, out IEnumerable<StyleBase> added, out IEnumerable<StyleBase> duplicates)
        {
            List<StyleBase> newStyles = new List<StyleBase>(), sameStyles = new List<StyleBase>();
            foreach (StyleBase style in source.Styles)
            {
                if (picklist.Styles.Any(s => s.Description == style.Description) || newStyles.Any(s => s.Description == style.Description))
                    sameStyles.Add(style);
                else
                    newStyles.Add(style);
            }
            added = newStyles;
            duplicates = sameStyles;
        }
    }
}
