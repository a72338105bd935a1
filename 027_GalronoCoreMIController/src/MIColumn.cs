using System;
using System.Globalization;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// Represents a column in a MapInfo table.
    /// </summary>
    public class MIColumn
    {
        private MIProConnection _connection = null;

        private MITable _table = null;

        private int _index;

        private string _columnName = string.Empty;

        private ColumnType _dataType = (ColumnType)(-1);

        private int _maxLength = -1;

        private int _decimals = -1;

        private MIAlias _alias = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="MIColumn"/> class.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="index">The index.</param>
        public MIColumn(MITable table, int index)
        {
            _connection = table.Connection;
            _table = table;
            _index = index;
            _columnName = string.Empty;
            _dataType = (ColumnType)(-1);
            _maxLength = -1;
            _decimals = -1;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        public MIProConnection Connection
        {
            get
            {
                return _connection;
            }
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        public MITable Table
        {
            get
            {
                return _table;
            }
        }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>The index.</value>
        public int Index
        {
            get
            {
                return _index;
            }
        }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>The name of the column.</value>
        public string ColumnName
        {
            get
            {
                if (string.IsNullOrEmpty(_columnName))
                {
                    // We need to form a MapInfo column name of the form COL<index>, because the column might not exist.
                    string colString = String.Format(CultureInfo.InvariantCulture, "COL{0}", _index + 1);
                    // An empty result is not cached, so every read retries the query until a name
                    // comes back.
                    _columnName = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                        "ColumnInfo({0}, {1}, {2})", _table.Name, colString, 1));
                }
                return _columnName;
            }
            set
            {
                // Reads the current name first, which may cost a query, because the Rename clause
                // needs the old name.
                string oldColumnName = this.ColumnName;
                string query = String.Format(CultureInfo.InvariantCulture, "Alter Table {0} (Rename {1} {2})",
                    _table.Name, oldColumnName, value);
                if (_connection.DoRaw(query))
                {
                    // The cache is updated only when the rename succeeds. On failure it keeps the
                    // old name.
                    _columnName = value;
                }
            }
        }

        /// <summary>
        /// Gets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public ColumnType DataType
        {
            get
            {
                if (_dataType == (ColumnType)(-1))
                {
                    // We need to form a MapInfo column name of the form COL<index>, because the column might not exist.
                    string colString = String.Format(CultureInfo.InvariantCulture, "COL{0}", _index + 1);
                    string dType = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                        "ColumnInfo({0}, {1}, {2})", _table.Name, colString, 3));
                    // An empty reply leaves the -1 sentinel in place, so the next read asks again.
                    // A non-numeric reply throws FormatException.
                    if (dType.Length == 0)
                    {
                        _dataType = (ColumnType)(-1);
                    }
                    else
                    {
                        _dataType = (ColumnType)Convert.ToInt32(dType, CultureInfo.InvariantCulture);
                    }
                }
                return _dataType;
            }
        }

        /// <summary>
        /// Gets the maximum length.
        /// </summary>
        /// <value>The maximum length.</value>
        public int MaxLength
        {
            get
            {
                if (_maxLength == -1)
                {
                    // We need to form a MapInfo column name of the form COL<index>, because the column might not exist.
                    string colString = String.Format(CultureInfo.InvariantCulture, "COL{0}", _index + 1);
                    string theLength = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                        "ColumnInfo({0}, {1}, {2})", _table.Name, colString, 4));
                    if (string.IsNullOrEmpty(theLength))
                    {
                        // Caching 0 rather than -1 stops later reads from querying again.
                        _maxLength = 0;
                    }
                    else
                    {
                        _maxLength = Convert.ToInt32(theLength, CultureInfo.InvariantCulture);
                    }
                }
                return _maxLength;
            }
        }

        /// <summary>
        /// Gets the decimal places.
        /// </summary>
        /// <value>The decimal places.</value>
        public int DecimalPlaces
        {
            get
            {
                if (_decimals == -1)
                {
                    // We need to form a MapInfo column name of the form COL<index>, because the column might not exist.
                    string colString = String.Format(CultureInfo.InvariantCulture, "COL{0}", _index + 1);
                    string decimalPart = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                        "ColumnInfo({0}, {1}, {2})", _table.Name, colString, 5));
                    if (string.IsNullOrEmpty(decimalPart))
                    {
                        // Caching 0 means this is never looked up again, even after a later type
                        // change.
                        _decimals = 0;
                    }
                    else
                    {
                        _decimals = Convert.ToInt32(decimalPart, CultureInfo.InvariantCulture);
                    }
                }
                return _decimals;
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public MIAlias Alias
        {
            get
            {
                if (_alias == null)
                {
                    _alias = new MIAlias(_connection);
                    // Created on first access and cached, so the alias follows this column for the
                    // object's lifetime.
                    _alias.SetAliasToColumn(this);
                }
                return _alias;
            }
        }

        /// <summary>
        /// Sets the type of the data type width and decimals.
        /// </summary>
        /// <param name="columnType">Type of the column.</param>
        /// <param name="width">The width.</param>
        /// <param name="decimals">The decimals.</param>
        /// <exception cref="Galrono.Core.MIController.GalronoInvalidParameterException">'columnType' parameter is not a valid MapInfo Column Type</exception>
        public void SetDataTypeWidthAndDecimals(ColumnType columnType, int width, int decimals)
        {

            string strType;
            // LONGCHAR and any value not listed here throw. Width is used only for Char and
            // Decimal, and decimals only for Decimal. For example, DECIMAL with 8 and 2 gives
            // "Decimal(8,2)".
            switch (columnType)
            {
                case ColumnType.CHAR:
                    strType = String.Format(CultureInfo.InvariantCulture, "Char({0})", width);
                    break;
                case ColumnType.DATE:
                    strType = "Date";
                    break;
                case ColumnType.DECIMAL:
                    strType = String.Format(CultureInfo.InvariantCulture, "Decimal({0},{1})", width, decimals);
                    break;
                case ColumnType.FLOAT:
                    strType = "Float";
                    break;
                case ColumnType.INT:
                    // The INT member maps to MapBasic SmallInt, and INTEGER maps to Integer.
                    strType = "SmallInt";
                    break;
                case ColumnType.INTEGER:
                    strType = "Integer";
                    break;
                case ColumnType.LOGICAL:
                    strType = "Logical";
                    break;
                case ColumnType.TIME:
                    strType = "Time";
                    break;
                case ColumnType.DATETIME:
                    strType = "DateTime";
                    break;
                default:
                    throw new GalronoInvalidParameterException(Resource.ErrorUnknownColumnType);
            }
            string colString = this.ColumnName;
            string query = String.Format(CultureInfo.InvariantCulture, "Alter Table {0} (Modify {1} {2})",
                _table.Name, colString, strType);

            // The caches change only when the alter succeeds. Resetting a size to -1 makes the
            // next read query MapInfo again.
            if (_connection.DoRaw(query))
            {
                _dataType = columnType;
                if (_dataType == ColumnType.CHAR || _dataType == ColumnType.DECIMAL)
                {
                    _maxLength = width;
                }
                else
                {
                    _maxLength = -1;
                }
                if (_dataType == ColumnType.DECIMAL)
                {
                    _decimals = decimals;
                }
                else
                {
                    _decimals = -1;
                }
            }
        }

        /// <summary>
        /// Determines whether this instance is indexed.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is indexed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsIndexed
        {
            get
            {
                // Not cached. Each read runs a new query, so it reflects indexes created or
                // dropped elsewhere.
                string colString = String.Format(CultureInfo.InvariantCulture, "COL{0}", _index + 1);
                string indexedAnswer = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "ColumnInfo({0}, {1}, {2})", _table.Name, colString, 6));
                // Anything but exactly "T", including an empty reply on error, reads as false.
                return indexedAnswer == "T";
            }
        }


        /// <summary>
        /// Determines whether this instance is editable.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEditable
        {
            get
            {
                string colString = String.Format(CultureInfo.InvariantCulture, "COL{0}", _index + 1);
                string editableAnswer = _connection.EvalRaw(String.Format(CultureInfo.InvariantCulture,
                    "ColumnInfo({0}, {1}, {2})", _table.Name, colString, 7));
                return editableAnswer == "T";
            }
        }


        /// <summary>
        /// Determines whether this instance is numeric.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
        /// </returns>
        public bool IsNumeric
        {
            get
            {
                switch (this.DataType)
                {
                    case ColumnType.INTEGER:
                    case ColumnType.FLOAT:
                    case ColumnType.DECIMAL:
                    case ColumnType.INT:
                        return true;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// Gets the type string.
        /// </summary>
        /// <value>The type string.</value>
        public string TypeString
        {
            // LONGCHAR and unknown or unreadable types give an empty string.
            get
            {
                string type = "";
                ColumnType colType = this.DataType;
                switch (colType)
                {
                    case ColumnType.CHAR:
                        type = String.Format(CultureInfo.InvariantCulture, "Char({0})", this.MaxLength);
                        break;
                    case ColumnType.DATE:
                        type = "Date";
                        break;
                    case ColumnType.DECIMAL:
                        type = String.Format(CultureInfo.InvariantCulture, "Decimal({0},{1})", this.MaxLength,
                            this.DecimalPlaces);
                        break;
                    case ColumnType.FLOAT:
                        type = "Float";
                        break;
                    case ColumnType.INT:
                        type = "SmallInt";
                        break;
                    case ColumnType.INTEGER:
                        type = "Integer";
                        break;
                    case ColumnType.LOGICAL:
                        type = "Logical";
                        break;
                    case ColumnType.LONGCHAR:
                        break;
                    case ColumnType.TIME:
                        type = "Time";
                        break;
                    case ColumnType.DATETIME:
                        type = "DateTime";
                        break;
                }
                return type;
            }
        }


        /// <summary>
        /// Creates an Index on this column.
        /// </summary>
        /// <returns>bool - True, if successful, otherwise False</returns>
        public bool CreateIndex()
        {
            // Addresses the column by position, so it still works after a rename through
            // ColumnName.
            var sql = String.Format(CultureInfo.InvariantCulture, "Create Index On {0} (COL{1})", _table.Name, _index + 1);
            return _connection.DoRaw(sql);
        }

        /// <summary>
        /// Drops an index on this column.
        /// </summary>
        /// <returns>bool - True, if successful, otherwise False</returns>
        public bool DropIndex()
        {
            var sql = String.Format(CultureInfo.InvariantCulture, "Drop Index {0} (COL{1})", _table.Name, _index + 1);
            return _connection.DoRaw(sql);
        }
    }
}
