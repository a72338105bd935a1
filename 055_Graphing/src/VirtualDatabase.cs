/*
 * Holds an in-memory database model: an ordered list of table stores that can be looked up by
 * position or by name, plus a collection of relationships, both exposed through the ITablesStore
 * interface. The collection also enumerates its tables in list order.
 */
using System.Collections;
using System.Collections.Generic;

using Galrono.Graph.PointData;

namespace Graphing
{
    public class TableStoreCollection : ITableStoreCollection
    {
        List<ITableStore> _tables = new List<ITableStore>();

        public TableStoreCollection()
        { }

        public ITableStore this[int index] { get { return _tables[index]; } }
        /// <summary>
        /// Linear scan that returns the first table whose name matches exactly, or null when none
        /// does.
        /// </summary>
        public ITableStore this[string name]
        {
            get 
            {
                for (int i = 0; i < _tables.Count; i++)
                {
                    if (_tables[i].Name == name)
                        return _tables[i];
                }

                return null;
            }

        }

 

        #region ITableStoreCollection Members

        public void Add(ITableStore table)
        {
            _tables.Add(table);
        }

        /// <summary>
        /// Removes the first matching table and does nothing if it is absent.
        /// </summary>
        public void Remove(ITableStore table)
        {
            _tables.Remove(table);
        }

        public void RemoveAt(int removeTableIndex)
        {
            _tables.RemoveAt(removeTableIndex);
        }
	 

        #endregion

        #region IEnumerable<ITableStore> Members

        /// <summary>
        /// Walks the list by index and re-reads Count each step, so tables added or removed during
        /// enumeration do not raise an exception.
        /// </summary>
        public IEnumerator<ITableStore> GetEnumerator()
        {
            for (int tableIndex = 0; tableIndex < _tables.Count; tableIndex++)
            {
                yield return _tables[tableIndex];
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion


    }



    /// <summary>
    /// Both collections are created once and live as long as the database, and the getters return
    /// those same instances.
    /// </summary>
    public class VirtualDatabase : ITablesStore
    {
        TableStoreCollection _tables = new TableStoreCollection();
        TableRelationshipCollection _relationships = new TableRelationshipCollection();

        public VirtualDatabase()
        { }

        #region ITablesStore Members

        public ITableStoreCollection Tables { get { return _tables; } }

        public IRelationCollection Relationships { get { return _relationships; } }

        #endregion
    }
}
