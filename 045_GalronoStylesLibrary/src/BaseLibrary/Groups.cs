/*
 * Holds a list of named groups, each carrying its own list of style descriptions and an Assigned
 * flag. The string-based Add, Contains, indexer and Remove all match group names without regard to
 * case, so the string Add never creates two groups whose names differ only in case. Order
 * rearranges the list in place.
 */
using System.Collections.Generic;
using System.Linq;

namespace Galrono.StylesLibrary.BaseLibrary
{
    public class Groups : List<Group>
    {
        public Groups Order()
        {
              // The sorted copy must be materialised with ToList before Clear, because the query
              // reads from this same list. Descending order on a bool puts true first, so assigned
              // groups come first and each block is then sorted by name.
              List<Group> temp = this.OrderByDescending(t => t.Assigned).ThenBy(t => t.GroupName).ToList();
              this.Clear();
              foreach (Group gp in temp)
              {
                  this.Add(gp);
              }
            
            // Returning the same instance lets callers chain further calls after sorting.
            return this;
        }

        public void Add(string groupName)
        {
            if (!Contains(groupName))
            {
                base.Add(new Group(groupName));
            }
        }

        public bool Contains(string groupName)
        {
            return this.Where(item => string.Compare(item.GroupName, groupName, true) == 0).Any();
        }

        public Group this[string groupName]
        {
             // Yields null when no group name matches.
             get{    return this.Where(item => string.Compare(item.GroupName, groupName, true) == 0).FirstOrDefault();}
        }

        public void Remove(string groupName)
        {
            if (Contains(groupName))
            {
                Group groupItem = this[groupName];
                base.Remove(groupItem);
            }
        }
    }

    public class Group
    {
        public bool Assigned { get; set; }
        public Group(string groupName)
        {
            this.GroupName = groupName;
            _styleDescriptions = new List<General.DisplayableValueItem>();
        }

         public string GroupName { get; set; }
         private List<General.DisplayableValueItem> _styleDescriptions;
         public List<General.DisplayableValueItem> StyleDescriptions { get { return _styleDescriptions; } }
    }
}
