using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>The relations between the open tables.</summary>
    public class TableRelationshipCollection : IRelationCollection
    {
        /// <summary>
        /// Relations are kept in the order they were added, and the index used by this[] follows
        /// that order.
        /// </summary>
        private readonly List<ITableRelation> _relations = new List<ITableRelation>();

        public event EventHandler CollectionChanged;

        public ITableRelation this[int index] { get { return _relations[index]; } }
        public int Count { get { return _relations.Count; } }

        public void Add(ITableRelation relationship)
        {
            _relations.Add(relationship);
            Changed();
        }

        public void Remove(ITableRelation relationship)
        {
            // CollectionChanged is raised only when a relation was actually removed. Removing an
            // absent relation raises nothing.
            if (_relations.Remove(relationship))
                Changed();
        }

        public void Clear()
        {
            _relations.Clear();
            // Raised even when the list was already empty.
            Changed();
        }

        public void CopyTo(ITableRelation[] array, int startIndex)
        {
            _relations.CopyTo(array, startIndex);
        }

        public void AddRange(IEnumerable<ITableRelation> tables)
        {
            // One event covers the whole batch, and it is raised even when the sequence is empty.
            _relations.AddRange(tables);
            Changed();
        }

        private void Changed()
        {
            if (CollectionChanged != null)
                CollectionChanged(this, EventArgs.Empty);
        }

        public IEnumerator<ITableRelation> GetEnumerator()
        {
            return _relations.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A relation of a parent table's columns to a child table's columns.</summary>
    public class TableRelationship : ITableRelation
    {
        private readonly PropertyCollection _extendedProperties = new PropertyCollection();

        public TableRelationship(string name, ITableStore parentTable, string parentColumn, ITableStore childTable, string childColumn)
        {
            Name = name;
            ParentTable = parentTable;
            ChildTable = childTable;
            // Columns are looked up by name, and each side holds exactly one column, so
            // ParentColumns[0] and ChildColumns[0] always exist.
            ParentColumns = new[] { parentTable.Columns[parentColumn] };
            ChildColumns = new[] { childTable.Columns[childColumn] };
        }

        public string Name { get; private set; }
        public ITableStore ParentTable { get; private set; }
        public ITableStore ChildTable { get; private set; }
        public IColumnInfo[] ParentColumns { get; private set; }
        public IColumnInfo[] ChildColumns { get; private set; }
        /// <summary>
        /// No foreign key constraints are built. Both constraint properties always return null.
        /// </summary>
        public ForeignKeyConstraint ChildKeyConstraint { get { return null; } }
        public ForeignKeyConstraint ParentKeyConstraint { get { return null; } }
        public PropertyCollection ExtendedProperties { get { return _extendedProperties; } }
    }
}
