/*
 * Composes a MIPro-style "Select * From table Where ..." statement for one field, with one or two
 * comparisons, and can wrap the field in a function call for each comparison. The constructors
 * only store their arguments and set _OpNumber to 1 or 2. ToString does all the work: it formats
 * values according to the column type and finally appends the extra SubQuery condition with AND.
 * The two private ToString overloads map operator enums to their SQL text.
 */
namespace windowAnimator
{
    using System;
    using System.Text;
    using Galrono;

    public class FieldGroupQuery
    {
        private string _TableName;
        private string _FieldName;
        private ColumnType _FieldType;
        private string _FieldValue1;
        private string _FieldValue2;
        private CompareOperator _Op1;
        private CompareOperator _Op2;
        private RelationOperator _ROP;
        /// <summary>
        /// 1 for a single comparison; 2 when the second operator, value, function and relation
        /// operator are used. ToString reads the second set only when this is 2.
        /// </summary>
        private int _OpNumber;
        private string _Func1;
        private string _Func2;
        /// <summary>
        /// Extra condition appended after the field comparison with AND; an empty or null value
        /// adds nothing.
        /// </summary>
        private string _subQuery;

        public string SubQuery
        {
            get
            {
                return _subQuery;
            }
            set
            {
                _subQuery = value;
            }
        }


        /// <summary>
        /// Single-comparison form with no function; the second-comparison fields keep their
        /// defaults and are never read.
        /// </summary>
        public FieldGroupQuery(
            string tableName,
            string fieldName,
            Galrono.ColumnType fieldType,
            CompareOperator op,
            string fieldValue,
            string subQuery
            )
        {
            _TableName = tableName;
            _FieldName = fieldName;
            _FieldType = fieldType;
            _Op1 = op;
            _FieldValue1 = fieldValue;
            _Func1 = string.Empty;
            _OpNumber = 1;
            _subQuery = subQuery;
        }

        /// <summary>
        /// Single comparison with the field wrapped in func; for a function name G and field F the
        /// condition begins G(F).
        /// </summary>
        public FieldGroupQuery(
            string tableName,
            string fieldName,
            Galrono.ColumnType fieldType,
            CompareOperator op,
            string fieldValue,
            string func,
            string subQuery
            )
        {
            _TableName = tableName;
            _FieldName = fieldName;
            _FieldType = fieldType;
            _Op1 = op;
            _FieldValue1 = fieldValue;
            _Func1 = func;
            _OpNumber = 1;
            _subQuery = subQuery;
        }

        /// <summary>
        /// Two comparisons joined by rop, with neither one wrapping the field in a function.
        /// </summary>
        public FieldGroupQuery(
            string tableName,
            string fieldName,
            Galrono.ColumnType fieldType,
            CompareOperator op1,
            string fieldValue1,
            CompareOperator op2,
            string fieldValue2,
            RelationOperator rop,
            string subQuery
            )
        {
            _TableName = tableName;
            _FieldName = fieldName;
            _FieldType = fieldType;
            _Func1 = string.Empty;
            _Op1 = op1;
            _FieldValue1 = fieldValue1;
            _Op2 = op2;
            _FieldValue2 = fieldValue2;
            _Func2 = string.Empty;
            _ROP = rop;
            _OpNumber = 2;
            _subQuery = subQuery;
        }
        /// <summary>
        /// Filter object constructor
        /// </summary>
        /// <param name="tableName">Layers (TableName) where it will work</param>
        /// <param name="fieldName">ColumnName where will be condition</param>
        /// <param name="fieldType">ColumnType</param>
        /// <param name="op1">First Operator of condition</param>
        /// <param name="fieldValue1">Value of Operator1</param>
        /// <param name="func1">Function of field</param>
        /// <param name="op2">Second Operator of condition</param>
        /// <param name="fieldValue2">Value of Operator2</param>
        /// <param name="func2">Function of field</param>
        /// <param name="rop">Logical Operator</param>
        /// <param name="subQuery">Result query, generated from several days ranges</param>
        public FieldGroupQuery(
            string tableName,
            string fieldName,
            Galrono.ColumnType fieldType,
            CompareOperator op1,
            string fieldValue1,
            string func1,
            CompareOperator op2,
            string fieldValue2,
            string func2,
            RelationOperator rop,
            string subQuery
            )
        {
            _TableName = tableName;
            _FieldName = fieldName;
            _FieldType = fieldType;
            _Func1 = func1;
            _Op1 = op1;
            _FieldValue1 = fieldValue1;
            _Op2 = op2;
            _FieldValue2 = fieldValue2;
            _Func2 = func2;
            _ROP = rop;
            _OpNumber = 2;
            _subQuery = subQuery;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new StringBuilder("Select * From ");
            sb.Append(_TableName);
            sb.Append(" Where ");

            // Each branch writes the field or function(field), then the operator and value of the
            // first comparison, then the same for the second when _OpNumber is 2. The branches
            // differ only in how values are written.
            switch (_FieldType)
            {
                case Galrono.ColumnType.Char:
                    if (string.IsNullOrEmpty(_Func1))
                        sb.Append(_FieldName);//Property
                    else
                    {
                        sb.Append(this._Func1);
                        sb.Append("(");
                        sb.Append(_FieldName);
                        sb.Append(")");
                    }

                    // Character values are quoted, with inner quotes doubled; for table T, field
                    // F, IsEqual and value a"b, the text so far is Select * From T Where F =
                    // "a""b".
                    sb.Append(ToString(_Op1));
                    sb.Append("\"");
                    sb.Append(EscapeString(_FieldValue1));
                    sb.Append("\"");

                    if (_OpNumber == 2)
                    {
                        sb.Append(ToString(_ROP));

                        if (string.IsNullOrEmpty(_Func2))
                            sb.Append(_FieldName);//Property
                        else
                        {
                            sb.Append(_Func2);
                            sb.Append("(");
                            sb.Append(_FieldName);
                            sb.Append(")");
                        }

                        sb.Append(ToString(_Op2));
                        sb.Append("\"");
                        sb.Append(EscapeString(_FieldValue2));
                        sb.Append("\"");
                    }
                    break;

                case Galrono.ColumnType.Logical:
                    if (string.IsNullOrEmpty(_Func1))
                        sb.Append(_FieldName);//Property
                    else
                    {
                        sb.Append(_Func1);
                        sb.Append("(");
                        sb.Append(_FieldName);
                        sb.Append(")");
                    }

                    sb.Append(ToString(_Op1));
                    // Only the exact, case-sensitive string "True" becomes 1; any other value,
                    // null included, becomes 0.
                    if (_FieldValue1 == "True")
                        sb.Append("1");
                    else
                        sb.Append("0");

                    if (_OpNumber == 2)
                    {
                        sb.Append(ToString(_ROP));

                        if (string.IsNullOrEmpty(_Func2))
                            sb.Append(_FieldName);//Property
                        else
                        {
                            sb.Append(_Func2);
                            sb.Append("(");
                            sb.Append(_FieldName);
                            sb.Append(")");
                        }

                        sb.Append(ToString(_Op2));
                        if (_FieldValue2 == "True")
                            sb.Append("1");
                        else
                            sb.Append("0");
                    }
                    break;

                case Galrono.ColumnType.Date:
                case Galrono.ColumnType.Time:
                case Galrono.ColumnType.DateTime:
                    if (string.IsNullOrEmpty(_Func1))
                        sb.Append(_FieldName);//Property
                    else
                    {
                        sb.Append(_Func1);
                        sb.Append("(");
                        sb.Append(_FieldName);
                        sb.Append(")");
                    }

                    sb.Append(ToString(_Op1));
                    // Date and time values are appended as given, so the caller must supply them
                    // already formatted for the query.
                    sb.Append(_FieldValue1);

                    if (_OpNumber == 2)
                    {
                        sb.Append(ToString(_ROP));

                        if (string.IsNullOrEmpty(_Func2))
                            sb.Append(_FieldName);//Property
                        else
                        {
                            sb.Append(_Func2);
                            sb.Append("(");
                            sb.Append(_FieldName);
                            sb.Append(")");
                        }

                        sb.Append(ToString(_Op2));
                        sb.Append(_FieldValue2);
                    }
                    break;

                default:
                    // Other types, such as numbers, are also appended unquoted and unescaped.
                    if (string.IsNullOrEmpty(_Func1))
                        sb.Append(_FieldName);//Property
                    else
                    {
                        sb.Append(_Func1);
                        sb.Append("(");
                        sb.Append(_FieldName);
                        sb.Append(")");
                    }

                    sb.Append(ToString(_Op1));
                    sb.Append(_FieldValue1);

                    if (_OpNumber == 2)
                    {
                        sb.Append(ToString(_ROP));

                        if (string.IsNullOrEmpty(_Func2))
                            sb.Append(_FieldName);//Property
                        else
                        {
                            sb.Append(_Func2);
                            sb.Append("(");
                            sb.Append(_FieldName);
                            sb.Append(")");
                        }

                        sb.Append(ToString(_Op2));


                        sb.Append(_FieldValue2);
                    }
                    break;
            }

            // Example with a two-comparison Char filter and subquery S: Select * From T Where F >=
            // "a" AND F <= "m" AND S.
            if (string.IsNullOrEmpty(_subQuery) == false)
            {
                sb.Append(" AND ");
                sb.Append(_subQuery);
            }

            return sb.ToString();
        }

        private static string EscapeString(string value)
        {
            // Null passes through; StringBuilder.Append of null adds nothing, so the value ends up
            // as an empty quoted string.
            if (value == null)
                return null;

            return value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Operators not listed map to an empty string, which leaves the field and value joined
        /// with no operator between them.
        /// </summary>
        private string ToString(CompareOperator op)
        {
            string str = "";

            switch (op)
            {
                case CompareOperator.IsEqual:
                    str = " = ";
                    break;

                case CompareOperator.IsGreaterThan:
                    str = " > ";
                    break;

                case CompareOperator.IsGreaterThanOrEqual:
                    str = " >= ";
                    break;

                case CompareOperator.IsLessThan:
                    str = " < ";
                    break;

                case CompareOperator.IsLessThanOrEqual:
                    str = " <= ";
                    break;

                case CompareOperator.IsNotEqual:
                    str = " <> ";
                    break;
            }
            return str;
        }

        /// <summary>
        /// Each result carries surrounding spaces so it can sit directly between the two
        /// comparisons.
        /// </summary>
        private string ToString(RelationOperator rop)
        {
            string str = "";
            switch (rop)
            {
                case RelationOperator.And:
                    str = " AND ";
                    break;

                case RelationOperator.Or:
                    str = " OR ";
                    break;
            }
            return str;
        }
    }
}
