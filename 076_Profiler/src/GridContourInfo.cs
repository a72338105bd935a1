/*
 * Holds a table name, its table type and a field name as one settable record. ToString returns
 * only the table name, so records that differ just in type or field print the same.
 */
using System;

namespace Profiler
{
    public class GridContourInfo
    {
        private string _TableName;
        private TableTypeInfo _TableType;
        private string _FieldName;

        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }
        public TableTypeInfo TableType
        {
            get { return _TableType; }
            set { _TableType = value; }
        }
        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; }
        }
        /// <summary>
        /// Starts from empty strings and TableTypeInfo.Unknown instead of nulls, so ToString yields
        /// an empty string until a name is set.
        /// </summary>
        public GridContourInfo()
        {
            _TableName = String.Empty;
            _TableType = TableTypeInfo.Unknown;
            _FieldName = String.Empty;
        }
        /// <summary>
        /// Stores the arguments unchecked, so a null name makes ToString return null.
        /// </summary>
        public GridContourInfo(string name, TableTypeInfo type, string field)
        {
            _TableName = name;
            _TableType = type;
            _FieldName = field;
        }

        public override string ToString()
        {
            return _TableName;
        }
    }
}
