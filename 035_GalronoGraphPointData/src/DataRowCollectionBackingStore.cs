using System.Collections.Generic;
using System.Data;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// The rows of a DataTable as an IRowCollection; each row is wrapped when it is read.
    /// </summary>
    public class DataRowCollectionBackingStore : IRowCollection
    {
        private DataRowCollection _rows;
        private ITableStore _table;

        public IRowStore this[int rowIndex]
        {
            // Each read wraps the row anew; writes through the wrapper go straight to the DataRow.
            get { return new DataRowBackingStore(_rows[rowIndex], _table); }
        }

        public int Count { get { return _rows.Count; } }

        public DataRowCollectionBackingStore(DataRowCollection rows, ITableStore table)
        {
            _rows = rows;
            _table = table;
        }

        public IEnumerator<IRowStore> GetEnumerator()
        {
            // Adding or removing rows during the loop makes the enumeration throw.
            foreach (DataRow row in _rows)
                yield return new DataRowBackingStore(row, _table);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic path hands out the same wrappers.
            return this.GetEnumerator();
        }
    }
}
