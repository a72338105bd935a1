/*
 * Describes one column of a source table: its table, name, position, column type and length, plus
 * two derived names used when building output schemas and matching input fields. The cache field
 * name starts as the plain field name, and the merged field name starts as table and field joined
 * by an underscore. Every property is a plain get/set, so changing TableName or FieldName later
 * leaves both derived names unchanged unless they are set again.
 */
using System;

using Galrono;


namespace DownholeMerge
{
    /// <summary>
    /// A packaging class used for creating output table schemas
    /// and matching input fields.
    /// </summary>
    public class TableFieldInfo
    {
        #region Fields (5) 

        private int _fieldLength;

        private ColumnType _fieldType;
        private int _index;
        private string _tableName;
        private string _tabFieldName;
        #endregion Fields

        #region Properties (7) 

        public string CacheFieldName
        {
            get { return _cacheFieldName; }
            set { _cacheFieldName = value; }
        }

        public string MergedFieldName
        {
            get { return _mergedFieldName; }
            set { _mergedFieldName = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public string FieldName
        {
            get { return _tabFieldName; }
            set { _tabFieldName = value; }
        }

        public ColumnType FieldType
        {
            get { return _fieldType; }
            set { _fieldType = value; }
        }

        public int FieldLength
        {
            get { return _fieldLength; }
            set { _fieldLength = value; }
        }

        /// <summary>
        /// Starts equal to the field name and can be changed independently of it.
        /// </summary>
        private string _cacheFieldName;

        private string _mergedFieldName;
        #endregion Properties

        #region Constructors (1) 


        /// <summary>
        /// Creates the description of a field of a table
        /// </summary>
        public TableFieldInfo(string tableName, string fieldName, int index, ColumnType fieldType, int fieldLength)
        {
            _tableName = tableName;
            _tabFieldName = fieldName;
            _index = index;
            _fieldType = fieldType;
            _fieldLength = fieldLength;
            _cacheFieldName = fieldName;
            // This must run after _tableName and _tabFieldName are assigned, because ToString
            // reads them; called earlier, it would yield just "_". For example, table "Assay" and
            // field "Au" give "Assay_Au".
            _mergedFieldName = ToString();
        }
        #endregion Constructors

        #region Methods (1) 

        /// <summary>
        /// Builds the name as table name, an underscore, then field name; a null part formats as
        /// empty, so a null table with field "Au" gives "_Au".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}_{1}", _tableName, _tabFieldName);
        }

        #endregion Methods
    }
}
