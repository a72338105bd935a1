/*
 * Turns a column type name into a Galrono ColumnType and derives from it a fixed set of flags
 * saying which rule fields may be edited for that column. The constructor stores the name, parses
 * it, then computes every flag once, so the flags never change after construction. Static helpers
 * alongside query table column metadata through a new MIConnection per call, write a typed default
 * value into a DataRow, and check lookup table, exclusive and default value combinations against
 * the picklists known to PicklistHelper.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TableValidator.Properties;
using TableValidator.General;
using Galrono;
using ColumnType = Galrono.ColumnType;

namespace TableValidator.Data
{
    /// <summary>
    /// Collection of rules, which specify some aspect of what can be entered during the editing of 
    /// MetadataRules cell contents.
    /// </summary>
    public class ColumnTypeHelper
    {
        #region "Local Variables"

        /// <summary>
        /// Backing flags set only by SetEditingState; each CanEdit property below returns one of
        /// them unchanged.
        /// </summary>
        private bool _lookupTable;
        private bool _increment;
        private bool _defaultValue;
        private bool _miProFunction;
        private bool _numericValue;
        private bool _dateValue;
        private bool _timeValue;
        private bool _exclusiveValue;
        private bool _mapStyle;
        private bool _visible;
        private bool _dateTimeValue;
        private bool _nullable;
        #endregion
        #region "Properties"
        internal bool CanEditLookupTable
         {
            get { return _lookupTable; }
         }


        internal bool CanEditIncrement
        {
            get { return _increment; }
        }

        internal bool CanEditDefaultValue
        {
            get { return _defaultValue; }
        }

        internal bool CanEditMiProFunction
        {
            get { return _miProFunction; }
        }

        internal bool CanEditNumericValue
        {
            get { return _numericValue; }
        }

        internal bool CanEditDateValue
        {
            get { return _dateValue; }
        }

        internal bool CanEditTimeValue
        {
            get { return _timeValue; }
        }

        internal bool canEditExclusive
        {
            get { return _exclusiveValue; }
        }

        internal bool CanEditMapStyle
        {
            get { return _mapStyle; }
        }

        internal bool CanEditVisible
        {
            get { return _visible; }
        }

        internal bool CanEditDateTimeValue
        {
            get { return _dateTimeValue; }
        }
        public bool CanEditNullableField
        {
            get { return _nullable; }
        }

        #endregion
        /// <summary>
        /// Starts as None but is overwritten in the constructor by GetFieldColumnType.
        /// </summary>
        private Galrono.ColumnType _fieldColumnType = Galrono.ColumnType.None;
        private string _fieldColumnTypeName = String.Empty;
        internal ColumnTypeHelper( string fieldColumnTypeName )
        {
            // The name must be stored before GetFieldColumnType runs, since that method parses
            // this field, and SetEditingState in turn reads the parsed type, so these three steps
            // must keep this order.
            this._fieldColumnTypeName = fieldColumnTypeName;
            this._fieldColumnType = GetFieldColumnType();
            SetEditingState();
        }

        /// <summary>
        ///  Sets the editing state of the MetadataRules DataGridView editor. according to the value of the 
        ///  column type field.
        /// </summary>
        private void SetEditingState()
        {
            // Each flag depends only on the parsed type; an unparsed name leaves the type at None,
            // which makes every flag false except visibility, and GetFieldTypeNullable also gives
            // false for None.
            _dateTimeValue = _fieldColumnType == ColumnType.DateTime;

            // True for every type except None and Graphic; the default value flag below uses the
            // same test.
            _miProFunction = _fieldColumnType == (ColumnType.None) ? false : (_fieldColumnType != ColumnType.Graphic);
           
            _dateValue = _fieldColumnType == ColumnType.Date;

            _defaultValue = _fieldColumnType == (ColumnType.None) ? false : (_fieldColumnType != ColumnType.Graphic);

            // Lookup table, exclusive and map style are allowed only for Char columns.
            _lookupTable = _fieldColumnType == ColumnType.Char;
                
            // True for SmallInt, Integer, Float, Decimal and Char.
            _increment = (((_fieldColumnType == ColumnType.SmallInt) || (_fieldColumnType == ColumnType.Integer)) || (_fieldColumnType == ColumnType.Float) || (_fieldColumnType == ColumnType.Decimal) || (_fieldColumnType == ColumnType.Char));

            // Because && binds tighter than ||, this reads (_increment && not Char) || Decimal ||
            // Float, which is true for SmallInt, Integer, Float and Decimal; for Char, _increment
            // is true but the type test fails, so the result is false.
            _numericValue = (_increment && (_fieldColumnType != ColumnType.Char) || (_fieldColumnType == ColumnType.Decimal) || (_fieldColumnType == ColumnType.Float));

            _timeValue = _fieldColumnType == ColumnType.Time;

            _exclusiveValue = _fieldColumnType == ColumnType.Char;

            _mapStyle = _fieldColumnType == ColumnType.Char;

            // Visibility is editable for every type, including None.
            _visible = true;

            // Nullability comes from the static table in GetFieldTypeNullable, so this instance
            // flag and the static answer agree.
            _nullable = GetFieldTypeNullable( _fieldColumnType );

        }
        #region "Helper Methods"
        /// <summary>
        /// Converts the string value of the map info column type field to its enumerated value type.
        /// </summary>
        /// <returns></returns>
        internal ColumnType GetFieldColumnType()
        {
            // Enum.TryParse is case-sensitive here, so "char" fails and yields None; a digit
            // string such as "3" succeeds even when no member has that value, and a null name
            // fails and also yields None.
            ColumnType fieldType = ColumnType.None;

            bool success = Enum.TryParse(_fieldColumnTypeName, out fieldType);
            if (success)
            {
                return fieldType;
            }
            return ColumnType.None;
        }
        internal bool IsDateTimeField()
        {
            bool isDateTimeField = false;

            // Groups Date, DateTime and Time, while CanEditDateValue, CanEditTimeValue and
            // CanEditDateTimeValue each match only one of them.
            isDateTimeField = (_fieldColumnType == ColumnType.Date || _fieldColumnType == ColumnType.DateTime || _fieldColumnType == ColumnType.Time);

            return isDateTimeField;
        }
        internal bool IsNumericField()
        {
            bool isNumeric = false;

            // Same four types as CanEditNumericValue; Char is left out even though it allows
            // increments.
            isNumeric = (_fieldColumnType == ColumnType.SmallInt || _fieldColumnType == ColumnType.Integer || _fieldColumnType == ColumnType.Float || _fieldColumnType == ColumnType.Decimal);

            return isNumeric;
        }
        internal bool IsIntegerField()
        {
            bool isInteger = false;

            // Float and Decimal are excluded, so this is a subset of IsNumericField.
            isInteger = (_fieldColumnType == ColumnType.SmallInt || _fieldColumnType == ColumnType.Integer);

            return isInteger;
        }
        internal bool isLogicalField()
        {
            bool isLogical = false;

            isLogical = _fieldColumnType == ColumnType.Logical;

            return isLogical;
        }

        public static ColumnType GetMapInfoTableColumnType(string tableName, string columnName)
        {
            // Each static lookup opens a fresh MIConnection and passes the table and column names
            // straight through; no connection is kept between calls.
            MIConnection miConnection = new MIConnection();
            return miConnection.GetTableFieldType(tableName, columnName);
        }
        public static int GetMapInfoTableColumnWidth(string tableName, string columnName)
        {
            MIConnection miConnection = new MIConnection();
            return miConnection.GetTableFieldWidth(tableName, columnName);
        }
        public static int GetMapInfoTableColumnDecimals(string tableName, string columnName)
        {
            MIConnection miConnection = new MIConnection();
            return miConnection.GetTableFieldDecimals(tableName, columnName);
        }
        public static string GetMapInfoTableColumnAttribute(string tableName, string columnName)
        {
            MIConnection miConnection = new MIConnection();
            return miConnection.GetTableFieldTypeString(tableName, columnName);
        }
        public static string GetMapInfoTableColumnAttribute(string tableName, string columnName, out ColumnType colType)
        {
            MIConnection miConnection = new MIConnection();
            string columnAttributes = string.Empty;
            // Returns the attribute text and hands back the type through colType from one
            // connection call, instead of two separate lookups.
            miConnection.GetTableFieldType(tableName, columnName, out colType, out columnAttributes);
            return columnAttributes;
        }

        public static ColumnType ParseColumnTypeValueToEnum(string value)
        {
            // Enum.IsDefined matches names case-sensitively and throws on a null value, so only an
            // exact member name reaches Parse; "char" or a number string returns None.
            if (Enum.IsDefined(typeof(ColumnType), value))
            {
                return (ColumnType)Enum.Parse(typeof(ColumnType), value, true);
            }

            return ColumnType.None;
        }
        /// <summary>
        /// Updated for case insensitive key comparer.
        /// </summary>
        /// <param name="keyOne"></param>
        /// <param name="keyTwo"></param>
        /// <returns></returns>
        public static bool KeyComparer(string keyOne, string keyTwo)
        {
            // Culture-aware and case-insensitive, so "Style" and "STYLE" match; two nulls compare
            // equal, and null never matches a non-null key.
            return (String.Compare(keyOne, keyTwo, StringComparison.CurrentCultureIgnoreCase) == 0);
        }
        #endregion
        #region "Default Value Method"

        /// <summary>
        /// Converts the value of the default argument to the correct type before assigning it to the 
        /// corresponding cell within the the specified data row.
        /// </summary>
        /// <param name="columnType"></param>
        /// <param name="keyValue"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        public static void CreateDefaultValue(ColumnType columnType, Object keyValue, DataRow row, String column)
        {
            // Convert.ToString turns a null keyValue into an empty string, so every branch below
            // sees a string; a branch writes the cell only when parsing succeeds, otherwise the
            // row keeps its previous value.
            String key = Convert.ToString(keyValue);
            if (columnType == ColumnType.Float)
            {
                Double doubleValue;
                if (Conversions.TryParseDouble(key, out doubleValue))
                {
                    row[column] = doubleValue;
                }
            }
            else if (columnType == ColumnType.Decimal)
            {
                Decimal decimalValue;
                if (Conversions.TryParseDecimal(key, out decimalValue))
                {
                    row[column] = decimalValue;
                }
            }
            else if (columnType == ColumnType.Integer)
            {
                Int32 integerValue;
                if (Conversions.TryParseInt32(key, out integerValue))
                {
                    row[column] = integerValue;
                }
            }
            else if (columnType == ColumnType.SmallInt)
            {
                Int16 shortValue;
                if (Conversions.TryParseInt16(key, out shortValue))
                {
                    row[column] = shortValue;
                }
            }
            else if (columnType == ColumnType.Date || columnType == ColumnType.DateTime || columnType == ColumnType.Time)
            {
                DateTime dateTimeValue;
                // Date, DateTime and Time all share the DateTime parse and store a full DateTime
                // in the cell.
                if (Conversions.TryParseDate(key, out dateTimeValue))
                {
                    row[column] = dateTimeValue;
                }
            }
            else if (columnType == ColumnType.Logical)
            {
                Boolean booleanValue;
                // Boolean.TryParse accepts only "True" or "False" in any case, with surrounding
                // whitespace; "1" or "yes" leave the cell untouched.
                if (Boolean.TryParse(key, out booleanValue))
                {
                    row[column] = booleanValue;
                }
            }
            else if (columnType == ColumnType.Char)
            {
                // Char columns take the text as it is without a parse, so a null keyValue writes
                // an empty string; Graphic and None match no branch and write nothing.
                row[column] = key;
            }
        } 
        #endregion
        #region "Validation of Lookup Table, Exclusive and Default Values"
        /// <summary>
        /// Determines if the combination of values representing a lookup table
        /// name and an exclusive indicator meet the requirements of a MetadataRules
        /// row entry. Check also that both values are valid values.
        /// </summary>
        /// <param name="lookupTable"></param>
        /// <param name="exclusiveValue"></param>
        /// <returns></returns>
        public static Boolean IsValidExclusive(String exclusiveValue, String lookupTable)
        {
            Boolean isValid = false;
            Boolean value = false;
            // An exclusive value that is not a boolean string counts as false, so the && below
            // short-circuits and the picklists are never consulted.
            if (!Boolean.TryParse(exclusiveValue, out value))
            {
                value = false;
            }
            // Example: ("True", "Rocks") is valid only if PicklistHelper reports a picklist named
            // Rocks; ("False", "Rocks") is always invalid.
            if (value && IsValidLookupTable(lookupTable))
            {
                isValid = true;
            }
            return isValid;
        }
        /// <summary>
        /// Determines if the combination of values representing a lookup table name, 
        /// an exclusive indicator and a default value  meet the requirements of a 
        /// MetadataRules row entry.
        /// </summary>
        /// <param name="lookupTable"></param>
        /// <param name="exclusiveValue"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static Boolean IsValidDefaultValue(String lookupTable, String exclusiveValue, String defaultValue )
        {
            // Passes allowNull as false, so an empty default value is not accepted early and must
            // pass the same lookup and exclusive checks as any other value.
            return IsValidValue(lookupTable, exclusiveValue, defaultValue, false);
        }

        /// <summary>
        /// Determines if a value meets the lookup table and exclusive requirements
        /// of a MetadataRules row entry, optionally allowing an empty value.
        /// </summary>
        /// <param name="lookupTable"></param>
        /// <param name="exclusiveValue"></param>
        /// <param name="defaultValue"></param>
        /// <param name="allowNull"></param>
        /// <returns></returns>
        public static Boolean IsValidValue(String lookupTable, String exclusiveValue, String defaultValue, Boolean allowNull )
        {
            Boolean isValid = false;
            Boolean value;
            
            if ( String.IsNullOrEmpty( defaultValue ) )
            {
                if (allowNull)
                    return true;
            }
            if ( !Boolean.TryParse( exclusiveValue, out value ) )
            {
                value = false;
            }
            // Exclusive with an existing picklist: the value must name a style in that picklist,
            // e.g. default "Granite" with lookup "Rocks" passes only if PicklistStyleExists finds
            // it.
            if ((!String.IsNullOrEmpty(lookupTable)) && (PicklistHelper.PicklistExists(lookupTable)) && (value == true))
            {
                if (PicklistHelper.PicklistStyleExists(lookupTable, defaultValue))
                {
                    isValid = true;
                }
            }
           
            else if ((String.IsNullOrEmpty(lookupTable)) && (value == false))
            {
                // Not exclusive and no lookup table: any value is accepted.
                isValid = true;
            }
            else if ((PicklistHelper.PicklistExists(lookupTable)) && (value == false))
            {
                     // Not exclusive with an existing picklist: any value is accepted; every other
                     // combination, such as exclusive without a known picklist, stays invalid.
                     isValid = true;
            }
            return isValid;
        }
        /// <summary>
        /// Determines if the value of the IDataRow argument is a valid MetadataRules
        /// lookup table.
        /// </summary>
        /// <param name="lookupTable"></param>
        /// <returns></returns>
        public static Boolean IsValidLookupTable(String lookupTable)
        {
            Boolean isValid = false;
            // An empty or null name is rejected before PicklistHelper is asked.
            if ( !String.IsNullOrEmpty( lookupTable ) )
            {
                if (PicklistHelper.PicklistExists(lookupTable))
                {
                    isValid = true;
                }
            }
            return isValid;
        }
        public static Boolean GetFieldTypeNullable(ColumnType colType)
        {
            Boolean nullable = false;

            // Char, Date, DateTime and Time are nullable; numeric and Logical are not; Graphic and
            // any unlisted value, such as None, keep the false default.
            switch (colType)
            {
                case ColumnType.Char:
                case ColumnType.Date:
                case ColumnType.DateTime:
                case ColumnType.Time:
                    nullable = true;
                    break;
                case ColumnType.Integer:
                case ColumnType.SmallInt:
                case ColumnType.Float:
                case ColumnType.Decimal:
                case ColumnType.Logical:
                    nullable = false;
                    break;
                case ColumnType.Graphic:
                    break;
            }
            return nullable;
        }
        #endregion
    }
}
