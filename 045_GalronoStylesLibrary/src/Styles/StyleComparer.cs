using Galrono.StylesLibrary.BaseLibrary;
using System.Collections.Generic;
using System.Linq;

namespace Galrono.StylesLibrary.Styles
{
    public class StyleComparer
    {
        /// <summary>
        /// Finds duplicate styles in the list of styles
        /// </summary>
        /// <param name="inputItems"></param>
        /// <param name="returnCleanList">
        ///             - if true return a list of styles with duplicates removed
        ///             - if false return a list of styles with duplicates only
        /// </param>
        /// <returns></returns>
        public static IEnumerable<StyleBase> Duplicates(IEnumerable<StyleBase> inputItems, bool returnCleanList = false)
        {
            //find duplicates in the "input" styles
            IList<StyleBase> duplicates = new List<StyleBase>();
            // The set uses the default reference equality; duplicates are detected only through
            // the linear Contains with StyleEqualityComparer below, so each item costs a scan of
            // the set.
            HashSet<StyleBase> cleanList = new HashSet<StyleBase>();

            if (inputItems != null && inputItems.Any())
            {
                foreach (StyleBase style in inputItems)
                {
                    // The first style with a given description (ignoring case) is kept and every
                    // later one counts as a duplicate, so input order decides which survives.
                    if (cleanList.Contains(style, new StyleEqualityComparer()))
                    {
                        duplicates.Add(style);
                    }
                    else
                    {
                        cleanList.Add(style);
                    }
                }
            }
            if (returnCleanList)
            {
                return cleanList;
            }
            return duplicates;
        }
        /// <summary>
        /// find duplicate styles in thatList which already exist in thisList
        /// </summary>
        /// <param name="thisList">the source/target list of styles</param>
        /// <param name="thatList">the list of styles to find duplicates in</param>
        public static IEnumerable<StyleBase> Duplicates(IEnumerable<StyleBase> thisList, IEnumerable<StyleBase> thatList)
        {
            IList<StyleBase> duplicates = new List<StyleBase>();

            if (thisList != null && thisList.Any() && thatList != null && thatList.Any())
            {
                // Items come from thatList, so the returned objects are the incoming styles, not
                // the matching ones already in thisList; Intersect also drops repeats within
                // thatList.
                duplicates = thatList.Intersect(thisList, new StyleEqualityComparer()).ToList();
            }
            return duplicates;
        }
        /// <summary>
        /// return new styles in thatList
        /// </summary>
        /// <param name="thisList">the source/target list of styles</param>
        /// <param name="thatList">the list of styles to find new styles in</param>
        /// <returns></returns>
        public static IEnumerable<StyleBase> AppendStyles(IEnumerable<StyleBase> thisList, IEnumerable<StyleBase> thatList)
        {
            IEnumerable<StyleBase> newStyles = new List<StyleBase>();
            IEnumerable<StyleBase> appendStyles = new List<StyleBase>();

            if (thatList != null && thatList.Any())
            {
                // Except also removes repeats within thatList, keeping the first, so two incoming
                // styles with the same description yield one new style.
                newStyles = thatList.Except(thisList ?? Enumerable.Empty<StyleBase>(), new StyleEqualityComparer()).ToList();
                if (newStyles != null && newStyles.Any())
                {
                    // OrderBy is deferred: appendStyles is re-evaluated on each enumeration, and
                    // the loop below changes the Id it sorts on.
                    appendStyles = newStyles.Where(style => style != null).OrderBy(style => style.Id);
                }
                if (appendStyles != null && appendStyles.Any())
                {
                    // Ids continue after the highest existing Id, or start at 1 when thisList is
                    // null or empty; for a maximum of 7 and three new styles they become 8, 9 and
                    // 10.
                    int newStyleId = 0;
                    if (thisList != null && thisList.Any())
                    {
                        newStyleId = thisList.Max(o => o.Id);
                    }
                    foreach (StyleBase newStyle in appendStyles)
                    {
                        // This mutates the incoming style objects, so callers' instances get the
                        // new ids.
                        newStyle.Id = newStyleId + 1;
                        newStyleId++;
                    }
                }
            }
            return appendStyles;
        }
    }
}
