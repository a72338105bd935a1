/*
 * Reads and writes the fields of one table row by building MapBasic expressions and statements as
 * text and handing them to the table's connection. Reads pass "Table.Column" to EvalRaw, and
 * writes pass "Update ... Set ... Where RowID = n" to DoRaw. The row is held as a zero-based id
 * that is fetched lazily from the table's RowID, and every update adds 1 back to it. Typed reads
 * parse the returned text with GetTypedColumnValue, and typed writes format values with
 * ConvertColumnValueToString, so those two static helpers fix the text layout for each column
 * type. Formatting uses the invariant culture, so numbers keep '.' as the decimal separator.
 */
using System;
using System.Text;
using Galrono;
using System.Globalization;

namespace Galrono.Core.MIController
{
    public class MICurrentRow
    {
        #region Class Variables
        private MITable _table;
        /// <summary>
        /// Zero-based row id, where -1 means the id has not been fetched yet (see RowId).
        /// </summary>
        private int _rowId;
        /// <summary>
        /// Taken from the table once at construction, so a later change to table.Connection is not
        /// seen here.
        /// </summary>
        private MIProConnection _connection;
        #endregion

        internal MICurrentRow(MITable table)
        {
            _table = table;
            _rowId = -1;
            _connection = table.Connection;
        }

        public MITable Table
        {
            get
            {
                return _table;
            }
        }

        public int RowId
        {
            get
            {
                // On first read the table's RowID is evaluated and 1 is subtracted, e.g. a
                // returned "5" is stored as 4, and updates then write Where RowID = 5. The value
                // stays cached, and setting it to -1 makes the next read fetch again. int.Parse
                // throws if the returned text is not an integer.
                if (_rowId == -1)
                {
                    _rowId = int.Parse(_connection.EvalRaw(_table.Name + ".RowID"), CultureInfo.InvariantCulture) - 1;
                }
                return _rowId;
            }
            set { _rowId = value; }
        }

        public string GetStringValue(string columnName)
        {
            // Returns the raw evaluated text with no type conversion, and the column name is not
            // checked against the table's columns.
            string error = string.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                _table.Name,
                columnName);
            return _connection.EvalRaw(error);
        }

        public bool SetObjectValue(MIObject miObject)
        {
            // The object's Name is placed unquoted into the obj column, so it is evaluated as an
            // expression by the update statement.
            string commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} = {2} Where RowID = {3}",
                _table.Name,
                "obj",
                miObject.Name,
                RowId + 1);
            return _connection.DoRaw(commandString);
        }

        public bool SetStringValue(string columnName, string value)
        {
            MIColumn column = _table.Columns[columnName];
            string commandString;
            // Char columns get the value in double quotes with each embedded quote doubled, e.g.
            // ab"c becomes "ab""c", and null becomes an empty quoted string. Every other type
            // inserts the text unquoted, so it must already be a literal the column accepts.
            if (column.DataType == ColumnType.miColTypeChar)
            {
                commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} = \"{2}\" Where RowID = {3}",
                        _table.Name,
                        columnName,
                        (value ?? string.Empty).Replace("\"", "\"\""),
                        RowId + 1);
            }
            else
            {
                commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} = {2} Where RowID = {3}",
                        _table.Name,
                        columnName,
                        value,
                        RowId + 1);
            }
            return _connection.DoRaw(commandString);
        }

		/// <summary>
		/// Get column value as string from column index
		/// </summary>
		/// <param name="columnIndex">
		/// Zero based column index
		/// </param>
		/// <returns type="string">
		/// Return column value
		/// </returns>
        public string GetStringValue(int columnIndex)
        {
            // The only index rejected is Int32.MaxValue, the one value for which columnIndex+1
            // would overflow.
            if (columnIndex < Int32.MaxValue)
            {
                // The zero-based index becomes the one-based Col(n) form, e.g. index 0 gives
                // Col(1).
                string columnName = string.Format(CultureInfo.InvariantCulture, "Col({0})", columnIndex+1);  

                // Use EvalRaw so that no quotes are added around date or time data.
                string command = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _table.Name, columnName);
                return _connection.EvalRaw(command);
                
            }
            throw new ArgumentOutOfRangeException("columnIndex", Resource.ErrorColumnIndexOutOfRange);
        }


        public bool SetStringValue(int columnIndex, string value)
        {
            if (columnIndex < Int32.MaxValue)
            {
                // Same quoting rules as the name overload, but the column comes from Columns by
                // index and its ColumnName goes into the statement.
                MIColumn column = _table.Columns[columnIndex];
                string commandString;
                if (column.DataType == ColumnType.miColTypeChar)
                {
                    commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} = \"{2}\" Where RowID = {3}",
                        _table.Name,
                        column.ColumnName,
                        (value ?? string.Empty).Replace("\"", "\"\""),
                        RowId + 1);
                }
                else
                {
                    commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} = {2} Where RowID = {3}",
                            _table.Name,
                            column.ColumnName,
                            value,
                            RowId + 1);
                }
                return _connection.DoRaw(commandString);
            }
            throw new ArgumentOutOfRangeException("columnIndex", Resource.ErrorColumnIndexOutOfRange);
        }

		/// <summary>
        /// Analogous to [Column Name] in MapBasic
        /// </summary>
        public object this[string columnName]
        {
            get
            {
                MIColumn column = _table.Columns[columnName];

                string command = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _table.Name, columnName);
                // Converting by column type gives callers an int, double, bool, string, DateTime
                // or DBNull rather than raw text.
                return GetTypedColumnValue(column.DataType, _connection.EvalRaw(command));
            }
            set
            {
                MIColumn column = _table.Columns[columnName];
                // The value's runtime type must suit the column type, e.g. a boxed double for
                // Float, because ConvertColumnValueToString unboxes it. A setter cannot return
                // DoRaw's result.
                string columnValue = ConvertColumnValueToString(column.DataType, value);
                string commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} = {2} Where RowID = {3}",
                    _table.Name,
                    columnName,
                    columnValue,
                    RowId + 1);
                _connection.DoRaw(commandString);
            }
        }

		/// <summary>
		/// Gets the raw column value.  So no date additions.
		/// </summary>
		/// <param name="columnIndex"></param>
		/// <returns></returns>
        public string GetMapInfoRawColumnValue(int columnIndex)
        {
            MIColumn column = _table.Columns[columnIndex];
            string command = string.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                _table.Name, column.ColumnName);
            // Unlike the int indexer, the text is not passed through GetTypedColumnValue, so dates
            // and times stay in their raw digit form.
            return _connection.EvalRaw(command);

        }

        /// <summary>
        /// Get or set a column as value specify by column index in current row
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <returns>column value</returns>
        public object this[int columnIndex]
        {
            get
            {
                MIColumn column = _table.Columns[columnIndex];

                string command = string.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                _table.Name, column.ColumnName);
                return GetTypedColumnValue(column.DataType, _connection.EvalRaw(command));
            }
            set
            {
                MIColumn column = _table.Columns[columnIndex];
                string columnValue = ConvertColumnValueToString(column.DataType, value);
                string commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} = {2} Where RowID = {3}",
                    _table.Name,
                    column.ColumnName,
                    columnValue,
                    RowId + 1);
                _connection.DoRaw(commandString);
            }
        }

        public Object[] GetItemArray()
        {
            // One entry per column, filled in the order the Columns collection enumerates.
            object[] resultGetItemArray = new object[_table.Columns.Count];
            int i = 0;
            string columnValue = "";
            string newColumnValue = "";
            foreach (MIColumn column in _table.Columns)
            {
				// Float columns yield strings, not doubles. Empty text becomes "0", text
				// containing '.' is evaluated again through Format$ with the ".########" pattern,
				// and any other text is kept as is.
				if (column.DataType == ColumnType.miColTypeFloat)
				{
	                string command = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _table.Name, column.ColumnName));
	                if (string.IsNullOrEmpty(command))
	                {
	                    newColumnValue = "0";
	                }
	                else if (command.Contains("."))
	                {
	                    newColumnValue = _connection.EvalRaw(string.Format("Format$({0}.{1}, \"{2}\" )", _table.Name, column.ColumnName, ".########"));
	                }
	                else
	                {
	                    newColumnValue = command;
	                }
	                resultGetItemArray[i++] = newColumnValue;
				}
				else
				{
					columnValue = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _table.Name, column.ColumnName));
					// Every non-Float type is parsed into a typed value, so the array mixes
					// strings for Float with typed values elsewhere.
					resultGetItemArray[i++] = GetTypedColumnValue(column.DataType, columnValue);
				}
            }

            return resultGetItemArray;
        }

        public bool SetValues(MIColumn[] columnArray, object[] valueArray)
        {
            // columnArray and valueArray are read in parallel by index, so valueArray needs at
            // least as many entries as columnArray.
            int length = columnArray.Length;
            StringBuilder setClause = new StringBuilder();
            for (int i = 0; i < length; ++i)
            {
                string columnValue = ConvertColumnValueToString(columnArray[i].DataType, valueArray[i]);
                // A value that converts to an empty string is left out of the Set clause, such as
                // null or DBNull for a Char or Date column. Null numeric or logical values become
                // 0 and are written. E.g. columns A (Int) and B (Char) with values 7 and null give
                // "Set A = 7".
                if (!string.IsNullOrEmpty(columnValue))
                {
                    if (setClause.Length > 0)
                    {
                        setClause.Append(",");
                    }
                    setClause.Append(columnArray[i].ColumnName + " = " + columnValue);
                }
            }

            string commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} Where RowID = {2}",
                    _table.Name,
                    setClause.ToString(),
                    this.RowId + 1);
            return _connection.DoRaw(commandString);
        }

        /// <summary>
        /// Set Values in current row.
        /// Warning: This function can only be used for columns with String type only
        /// </summary>
        /// <param name="fieldArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        public bool SetValues(string[] fieldArray, string[] valueArray)
        {           
            // Each value is pasted in unquoted, exactly as given, and pairs are joined with
            // commas, e.g. fields A,B and values 1,2 give "Set A = 1,B = 2".
            string setClause = "";
            for (int i = 0; i < fieldArray.Length; i++)
            {
                if (setClause == "")
                    setClause = fieldArray[i] + " = " + valueArray[i].ToString(CultureInfo.InvariantCulture); 
                else
                    setClause = setClause + "," + fieldArray[i] + " = " + valueArray[i].ToString(CultureInfo.InvariantCulture);
            }

            string commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} Where RowID = {2}",
                    _table.Name,
                    setClause,
                    this.RowId + 1);
            return _connection.DoRaw(commandString);           
        }

        /// <summary>
        /// Set Values in current row.
        /// Warning: This function can only be used for columns with Float type only
        /// </summary>
        /// <param name="fieldArray"></param>
        /// <param name="valueArray"></param>
        /// <returns></returns>
        public bool SetValues(string[] fieldArray, double[] valueArray)
        {            
            // Invariant formatting writes 2.5 rather than 2,5. NaN and infinities are written by
            // their ToString text here, unlike ConvertColumnValueToString, which maps them to 0.0.
            string setClause = "";
            for (int i = 0; i < fieldArray.Length; i++)
            {
                if (string.IsNullOrEmpty(setClause))
                    setClause = fieldArray[i] + " = " + valueArray[i].ToString(CultureInfo.InvariantCulture);
                else
                    setClause = setClause + "," + fieldArray[i] + " = " + valueArray[i].ToString(CultureInfo.InvariantCulture);
            }

            string commandString = string.Format(CultureInfo.InvariantCulture, "Update {0} Set {1} Where RowID = {2}",
                    _table.Name,
                    setClause,
                    this.RowId + 1);
            return _connection.DoRaw(commandString);
        }

        #region internal functions

        internal static object GetTypedColumnValue(ColumnType columnType, string columnValue)
        {
            // Unknown column types fall to the default branch and give DBNull.
            object result;
            switch (columnType)
            {
                // Char values come back as the raw text.
                case ColumnType.miColTypeChar: result = columnValue;
                    break;
                case ColumnType.miColTypeInt:
                    result = Convert.ToInt32(columnValue, CultureInfo.InvariantCulture);
                    break;
                case ColumnType.miColTypeSmallInt:
                    result = Convert.ToInt32(columnValue, CultureInfo.InvariantCulture);
                    break;
                case ColumnType.miColTypeDate:
                    // Dates must be exactly 8 digits laid out as year (4), month (2) and day (2).
                    // Any other length, including empty, gives DBNull.
                    if (columnValue.Length == 8)
                    {
                        result = new DateTime(Convert.ToInt32(columnValue.Substring(0, 4), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(4, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(6, 2), CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        result = DBNull.Value;
                    }

                    break;
                case ColumnType.miColTypeLogical:
                    // Only the exact text "T" is true, and anything else, including empty or
                    // lowercase, is false.
                    if (columnValue == "T")
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    break;
                case ColumnType.miColTypeFloat:
                    result = Convert.ToDouble(columnValue, CultureInfo.InvariantCulture);
                    break;
                case ColumnType.miColTypeDecimal:
                    result = Convert.ToDouble(columnValue, CultureInfo.InvariantCulture);
                    break;
                case ColumnType.miColTypeTime:
                    // Time text is 9 digits: hour, minute and second (2 each), then milliseconds
                    // (3). E.g. "134502120" gives 13:45:02.120, with the date part fixed to year
                    // 1901, month 1, day 1.
                    if (columnValue.Length == 9)
                    {
                        result = new DateTime(
                            1901,
                            1,
                            1,
                            Convert.ToInt32(columnValue.Substring(0, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(2, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(4, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(6, 3), CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        result = DBNull.Value;
                    }

                    break;
                case ColumnType.miColTypeDatetime:
                    // Datetime text is 17 digits: year (4), then month, day, hour, minute and
                    // second (2 each), then milliseconds (3). Other lengths give DBNull.
                    if (columnValue.Length == 17)
                    {
                        result = new DateTime(
                            Convert.ToInt32(columnValue.Substring(0, 4), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(4, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(6, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(8, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(10, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(12, 2), CultureInfo.InvariantCulture),
                            Convert.ToInt32(columnValue.Substring(14, 3), CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        result = DBNull.Value;
                    }
                    break;
                default: result = DBNull.Value;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Convert string columnValue based on column type
        /// </summary>
        /// <param name="columnType"></param>
        /// <param name="columnValue"></param>
        /// <returns></returns>
        internal static string ConvertColumnValueToString(ColumnType columnType, object columnValue)
        {
            // Null and DBNull become "0" for numeric and logical types and an empty string for
            // every other type, which SetValues relies on to skip the column.
            if (columnValue == null || columnValue == DBNull.Value)
            {
                if (columnType == ColumnType.miColTypeInt ||
                    columnType == ColumnType.miColTypeFloat ||
                    columnType == ColumnType.miColTypeDecimal ||
                    columnType == ColumnType.miColTypeSmallInt ||
                    columnType == ColumnType.miColTypeLogical
                    )
                {
                    return "0";
                }
                else
                {
                    return string.Empty;
                }
            }

            // An MIAlias is written as its AliasValue text for any column type, unquoted, and
            // bypasses the type-specific formatting below.
            if (typeof(MIAlias) == columnValue.GetType())
            {
                return (columnValue as MIAlias).AliasValue;
            }
            string newColumnValue;

            if (columnType == ColumnType.miColTypeChar)
            {
                // The value must be a string, because as gives null for any other type and Replace
                // would then throw.
                newColumnValue = columnValue as string;

                newColumnValue = newColumnValue.Replace("\"", "\"\"");
                newColumnValue = "\"" + newColumnValue + "\"";
            }
            else if (columnType == ColumnType.miColTypeLogical)
            {
                // The unbox requires a boxed bool, and true or false is written as 1 or 0.
                if ((bool)columnValue)
                {
                    newColumnValue = "1";
                }
                else
                {
                    newColumnValue = "0";
                }
            }
            else if (columnType == ColumnType.miColTypeDecimal ||
                columnType == ColumnType.miColTypeFloat)
            {
                // The unbox requires a boxed double, so a boxed int or decimal throws
                // InvalidCastException. NaN and both infinities are written as 0.0.
                double numbervalue = (double)columnValue;

                if (Double.IsNaN(numbervalue))
                {
                    newColumnValue = "0.0";
                }
                else if (Double.IsNegativeInfinity(numbervalue))
                {
                    newColumnValue = "0.0";
                }
                else if (Double.IsPositiveInfinity(numbervalue))
                {
                    newColumnValue = "0.0";
                }
                else
                {
                    newColumnValue = string.Format(CultureInfo.InvariantCulture, "{0}", columnValue);
                }
            }
            else if (columnType == ColumnType.miColTypeInt)
            {
                newColumnValue = string.Format(CultureInfo.InvariantCulture, "{0}", columnValue);
            }
            else if (columnType == ColumnType.miColTypeSmallInt)
            {
                newColumnValue = string.Format(CultureInfo.InvariantCulture, "{0}", columnValue);
            }
            else if (columnType == ColumnType.miColTypeDate)
            {
                DateTime date = (DateTime)columnValue;
                // Writes the 8-digit year-month-day form, unquoted, which is the layout
                // GetTypedColumnValue parses back.
                newColumnValue = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}",
                    date.Year, date.Month, date.Day);
            }
            else if (columnType == ColumnType.miColTypeTime)
            {
                DateTime time = (DateTime)columnValue;
                // E.g. 13:45:02.120 becomes 134502120, the 9-digit form read back by
                // GetTypedColumnValue, and the date part is ignored.
                newColumnValue = string.Format(CultureInfo.InvariantCulture, "{0:00}{1:00}{2:00}{3:000}",
                    time.Hour, time.Minute, time.Second, time.Millisecond);
            }
            else if (columnType == ColumnType.miColTypeDatetime)
            {
                DateTime dateTime = (DateTime)columnValue;
                // Writes the 17-digit form with year (4), then month, day, hour, minute and second
                // (2 each), then milliseconds (3).
                newColumnValue = string.Format(CultureInfo.InvariantCulture, "{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}{6:000}",
                    dateTime.Year, dateTime.Month, dateTime.Day,
                    dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
            }
            else
            {
                newColumnValue = string.Format(CultureInfo.InvariantCulture, "{0}", columnValue);
            }

            return newColumnValue;
        }

        #endregion
    }
}
