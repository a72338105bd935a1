/*
 * Wraps an Alias variable declared through a connection, which declares it with "Dim ... As Alias"
 * and registers it in its cache. SetAliasToColumn declares a companion variable typed to match a
 * column and points the alias at "table.column". AliasValue copies the alias into that variable
 * and returns the variable's name for use in later commands. SetAliasToColumn must run before
 * AliasValue, or the variable name is still null.
 */
using System;
using System.Globalization;
namespace Galrono.Core.MIController
{
    public class MIAlias
    {
        private MIProConnection _connection;

        private string _aliasName;
        private string _aliasVarName;

        /// <summary>
        /// The prefix plus a fresh Base32 GUID gives each instance its own name, so several aliases
        /// can coexist on one connection.
        /// </summary>
        private static string CreateUniqueAliasName()
        {
            return "_Als_" + Base32Guid.GetNewBase32Guid();
        }

        private static string CreateUniqueVariableName()
        {
            return "_Var_" + Base32Guid.GetNewBase32Guid();
        }

        /// <summary>
        /// Declares the alias at construction, so each instance costs one DoRaw call and one cache
        /// entry keyed by its name.
        /// </summary>
        public MIAlias(MIProConnection connection)
        {
            _connection = connection;
            _aliasName = CreateUniqueAliasName();
            string _tempAliasDecl = String.Format(CultureInfo.InvariantCulture, "Dim {0} As Alias", _aliasName);
            _connection.DoRaw(_tempAliasDecl);
            _connection.AddToCache(_aliasName, this);
        }

        public string Name
        {
            get
            {
                return _aliasName;
            }
        }

        /// <summary>
        /// Only the first call creates the variable name. Later calls UnDim the old variable and
        /// drop its cache entry before redeclaring it, because the new column's type may differ.
        /// Only the assignment's result is returned; the Dim and UnDim results are ignored.
        /// </summary>
        public bool SetAliasToColumn(MIColumn column)
        {
            if (String.IsNullOrEmpty(_aliasVarName))
            {
                _aliasVarName = CreateUniqueVariableName();
            }
            else
            {
                _connection.DoRaw("UnDim " + _aliasVarName);
                _connection.RemoveFromCache(_aliasVarName);
            }
            string _tempvarDecl = String.Format(CultureInfo.InvariantCulture, "Dim {0} As {1}", _aliasVarName, ColumnTypeToMapBasicType(column.DataType));
            _connection.DoRaw(_tempvarDecl);
            _connection.AddToCache(_aliasVarName, this);

            // For column City in table Towns this sends _Als_<guid> = "Towns.City".
            string _tempAliasAssignment = String.Format(CultureInfo.InvariantCulture, "{0} = \"{1}.{2}\"", _aliasName, column.Table.Name, column.ColumnName);
            return _connection.DoRaw(_tempAliasAssignment);
        }

        /// <summary>
        /// Maps each known ColumnType to the type keyword used in the Dim; any other value throws.
        /// </summary>
        private static string ColumnTypeToMapBasicType(ColumnType columnType)
        {
            switch (columnType)
            {
                case ColumnType.Char:
                    return "String";
                case ColumnType.Date:
                    return "Date";
                case ColumnType.Decimal:
                    return "Decimal";
                case ColumnType.Float:
                    return "Float";
                case ColumnType.SmallInt:
                    return "SmallInt";
                case ColumnType.Integer:
                    return "Integer";
                case ColumnType.Logical:
                    return "Logical";
                case ColumnType.Time:
                    return "Time";
                case ColumnType.DateTime:
                    return "DateTime";
                default:
                    throw new GalronoInvalidParameterException(Resource.ErrorUnknownColumnType);
            }
        }

        /// <summary>
        /// Each read sends an assignment that evaluates the alias into the typed variable, then
        /// returns the variable's name rather than its value.
        /// </summary>
        internal string AliasValue
        {
            get
            {
                _connection.DoRaw(_aliasVarName + "=" + _aliasName);
                return _aliasVarName;
            }
        }
    }
}
