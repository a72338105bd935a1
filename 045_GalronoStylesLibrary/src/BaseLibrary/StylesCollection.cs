/*
 * A bindable list of styles that gives each item a 1-based Id matching its position and tracks
 * pending changes for saving. Items removed while not in the Added state are marked Deleted and
 * kept in a side list. GetChanges reports those deletions together with every live item whose
 * state is not Unchanged, and AcceptChanges resets the remaining items to Unchanged and empties
 * the side list. The typed-list members give data-binding controls a sorted set of browsable
 * properties, chosen by the style kind passed to the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Galrono.StylesLibrary.BaseLibrary
{
    public class StylesCollection<T> : BindingList<T>,IList,ITypedList where T : StyleBase
    {
        /// <summary>
        /// Holds the sorted browsable property descriptors for the chosen style kind. It stays null
        /// when the parameterless constructor is used.
        /// </summary>
        PropertyDescriptorCollection properties;
        /// <summary>
        /// Holds removed items awaiting persistence, which are no longer in the bound list itself.
        /// </summary>
        private List<T> _deletedItems;

        /// <summary>
        /// Chains to the parameterless constructor first, so AllowNew and the deleted list are set
        /// up before the property descriptors are chosen.
        /// </summary>
        public StylesCollection(Styles styleType) : this()
        {
            PropertyDescriptorCollection tmp = null;

            switch (styleType)
            {
                case Styles.Line:
                    tmp = TypeDescriptor.GetProperties(typeof(Galrono.StylesLibrary.Styles.LineStyle), new System.Attribute[] { new BrowsableAttribute(true) });
                    break;

                case Styles.Point:
                    tmp = TypeDescriptor.GetProperties(typeof(Galrono.StylesLibrary.Styles.PointStyle), new System.Attribute[] { new BrowsableAttribute(true) });
                    break;

                case Styles.Polygon:
                    tmp = TypeDescriptor.GetProperties(typeof(Galrono.StylesLibrary.Styles.PolygonStyle), new System.Attribute[] { new BrowsableAttribute(true) });
                    break;

                case Styles.Structure:
                    tmp = TypeDescriptor.GetProperties(typeof(Galrono.StylesLibrary.Styles.StructureStyle), new System.Attribute[] { new BrowsableAttribute(true) });
                    break;

                case Styles.TextStyle:
                    tmp = TypeDescriptor.GetProperties(typeof(Galrono.StylesLibrary.Styles.TextStyle), new System.Attribute[] { new BrowsableAttribute(true) });
                    break;


            
            }
            if (tmp != null)
            {
                properties = tmp.Sort(); 
            }
        }
        public Styles StyleType { get; set; }

        /// <summary>
        /// A list accessor means binding is describing a nested list, so the properties come from
        /// the first accessor's property type. Otherwise the cached sorted descriptors are
        /// returned, and these may be null.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            PropertyDescriptorCollection retVal;
            if (listAccessors != null && listAccessors.Length > 0)
            {
                retVal = ListBindingHelper.GetListItemProperties(listAccessors[0].PropertyType);
            }
            else
            {
                retVal = this.properties;
            }
            return retVal;
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return "Discover Styles Collection";
        }

        /// <summary>
        /// AllowNew lets a bound grid add new rows.
        /// </summary>
        public StylesCollection():base(){
            AllowNew = true;
            _deletedItems = new List<T>();
        }

        public enum Move
        {
            Up,
            Down
        }

        

        public enum Styles
        {
            Line,Point,Polygon,TextStyle,Structure
        }
  
        public void Add(T item)
        {
            // Null items are ignored. The Id becomes Count + 1, so with three items already
            // present the new one gets Id 4.
            if (item != null)
            {
                //we need to set the display id
                item.Id = this.Count + 1;
                base.Add(item);
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            if (items != null)
            {
                // Ids continue from the current count, so adding two items to a list of three
                // gives them Ids 4 and 5. The sequence is enumerated twice, once to number the
                // items and once to add them.
                int count = this.Count;
                foreach (T item in items)
                {
                    item.Id = count+1;
                    count++;
                }
                foreach (T item in items)
                {

                    item.SetEntityState(EntityObjectBase.EntityStateType.Modified); // if you insert with an id you have changed the data
                    base.Add(item);
                }
            }
        }
       

        public void RemoveAt(int index)
        {

            // Routes through RemoveItem so the deletion is tracked and the remaining Ids are
            // renumbered.
            RemoveItem(index);
        }
       


        public void Remove(T item)
        {
            RemoveItem(item);
        }
        public void RemoveItem(int index)
        {
            // A negative index, such as -1 from IndexOf on a missing item, makes the call do
            // nothing. An index past the end throws when Items is read.
            if (index >= 0)
            {
                T item = this.Items[index];
                if (item != null)
                {
                    // An item still in the Added state was never stored, so it is simply dropped
                    // and never appears in GetChanges.
                    if (item.EntityState != EntityObjectBase.EntityStateType.Added)
                    {
                        item.SetEntityState(EntityObjectBase.EntityStateType.Deleted);
                        _deletedItems.Add(item);
                    }

                    base.RemoveItem(index);

                     // Ids are renumbered from 1 so they stay equal to position + 1. Removing Id 2
                     // from Ids 1, 2, 3 leaves Ids 1 and 2.
                     if (this.Count > 0 ){
                        int id = 1;
                        foreach(T styleItem in this){
                            styleItem.Id = id;
                            id++;
                        }
                        
                    }
                }
            }
        }
       
        /// <summary>
        /// Clearing the list also forgets pending deletions, so GetChanges will not report them
        /// afterwards.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            _deletedItems.Clear();
        }

        public void RemoveItem(T entity)
        {
            RemoveItem(this.Items.IndexOf(entity));
        }

        public int DeletedCount
        {
            get { return _deletedItems.Count; }
        }

        public bool IsDirty
        {
            // True when any live item is Added or Modified, or when any removal is pending.
            get { return NewCount > 0 || DeletedCount > 0 || DirtyCount > 0;}
               
        }
       
         public int DirtyCount
        {
            get
            {
                int dirtyRecords = 0;
                foreach (var item in this)
                {
                    if (item.EntityState == EntityObjectBase.EntityStateType.Modified)
                        dirtyRecords++;
                }
                return dirtyRecords;
            }
        }

         public int NewCount
         {
             get
             {
                 int newRecords = 0;
                 foreach (var item in this){
                     if(item.EntityState == EntityObjectBase.EntityStateType.Added)
                         newRecords++;
                 }
                 return newRecords;
             }
         }
        public Move MovePos { get; set; }

        /// <summary>
        /// Swaps the item with its neighbour above or below, also swaps their Ids, and marks both
        /// Modified so the new order is reported as a change. For example, moving the item at index
        /// 1 up in a list with Ids 1, 2, 3 puts it at index 0 with Id 1, and the former first item
        /// moves to index 1 with Id 2. Nothing happens for a null item, an item not in the list, a
        /// list of fewer than two items, or a move past either end.
        /// </summary>
        public void ReShuffle(T item, Move movePos)
        {
            int itemCount = this.Count;
            if (item != null && itemCount > 1)
            {
                int index = base.IndexOf(item);
                if (index != -1) 
                {
                    int newIndex = 0;
                    if (movePos == Move.Up) //  moves up
                    {
                        newIndex = index - 1;
                    }
                    else  
                    {
                        newIndex = index + 1;
                    }
                    T itemMoveItem = default(T);
                    if (newIndex >= 0 && newIndex <= this.Count - 1) 
                    {
                         // lets swap the id's and the positions in the list
                         itemMoveItem = this[newIndex];
                         if (itemMoveItem != null)
                         {

                             // The neighbour's Id is cached because that Id is overwritten with
                             // the moved item's Id before the moved item receives the old value.
                             int moveItemCacheId = itemMoveItem.Id;
                             // from the new index we move it to the other index fusing the id's
                             this[index] = itemMoveItem;
                             this[index].Id = item.Id;
                             this[index].EntityState = EntityObjectBase.EntityStateType.Modified;
                             // we move the current item to the move to item index
                             this[newIndex] = item;
                             this[newIndex].Id = moveItemCacheId;
                             this[newIndex].EntityState = EntityObjectBase.EntityStateType.Modified;
                         }

                    }

                }

            }
            
        }

        /// <summary>
        /// Returns live items in any state other than Unchanged, followed by all pending deletions.
        /// An empty result means there is nothing to save.
        /// </summary>
        public List<T> GetChanges()
        {
            List<T> items = new List<T>();

            foreach (T item in this.Items)
            {
                if (item.EntityState != EntityObjectBase.EntityStateType.Unchanged)
                {
                    items.Add(item);
                }
            }

            foreach (T item in _deletedItems)
            {
                items.Add(item);
            }
            return items;
        }

        public List<T> GetChanges(EntityObjectBase.EntityStateType state)
        {
            List<T> items = new List<T>();
            // Deleted items live only in the side list, so asking for Deleted reads that list
            // instead of the bound items.
            if (state != EntityObjectBase.EntityStateType.Deleted)
            {
                foreach (T item in this.Items)
                {
                    if (item.EntityState == state)
                    {
                        items.Add(item);
                    }
                }
            }
            else
            {
                foreach (T item in _deletedItems)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Call this once the results of GetChanges have been persisted. Afterwards IsDirty is
        /// false until an item's state changes or an item is removed.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (T item in this.Items)
            {
                item.SetEntityState(EntityObjectBase.EntityStateType.Unchanged);
            }
            _deletedItems.Clear();
        }
    }
}
