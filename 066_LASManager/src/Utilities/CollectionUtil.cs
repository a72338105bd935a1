using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;

namespace LASManager.Utilities
{
    public static class CollectionUtil
    {
        /// <summary>
        /// Null input returns null, not an empty collection.
        /// </summary>
        public static BindableCollection<string> ToBindableCollection(this IEnumerable<string>items)
        {
            if(items!=null)
            {
                return new BindableCollection<string>(items);
            }
            return null;
            
        }

        /// <summary>
        /// Combines an IEnumerable with one or more additional items.
        /// </summary>
        /// <param name="items">The IEnumerable to which additional items are to be combined.</param>
        /// <param name="addItems">A string collection containing the additional items.</param>
        /// <returns>A collection containing the combined items.</returns>
        public static BindableCollection<string> AddRange(this IEnumerable<string> items, params string[] addItems)
        {
            if (items != null)
            {
                var bc = new BindableCollection<string>(items);
                if (addItems != null)
                {
                    foreach (var item in addItems)
                    {
                        if (!bc.Contains(item))
                        {
                            bc.Add(item);
                        }
                    }
                }
                return bc;
            }
            return null;
        }
    }
}
