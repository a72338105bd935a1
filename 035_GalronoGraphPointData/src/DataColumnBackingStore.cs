using System;
using System.Data;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// Column information read from a DataColumn.
    /// </summary>
    public class DataColumnBackingStore : IColumnInfo
    {
        /// <summary>
        /// A live view, not a copy: a rename or type change on the column shows through. A null
        /// column throws once a member is read.
        /// </summary>
        private DataColumn _column;

        public string Name { get { return _column.ColumnName; } }
        public Type DataType { get { return _column.DataType; } }
        public int MaxLength { get { return _column.MaxLength; } }
        public PropertyCollection ExtendedProperties { get { return _column.ExtendedProperties; } }

        public DataColumnBackingStore(DataColumn column)
        {
            _column = column;
        }
    }
}
