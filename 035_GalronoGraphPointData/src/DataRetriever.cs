/*
 * Reads one database table for the graph code. It hands out the table's row count, its column
 * schema, a key-ordered page of rows, or a single column as a float, typed or object array. One
 * open connection is reached only through a single shared command, and every query overwrites that
 * command's text. A reader must therefore be disposed before the next query runs, and Close must
 * come last. The row count, the schema and the column list are each fetched once and cached for
 * the life of the instance, so later changes to the table are not seen.
 */
using System;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Globalization;

namespace Galrono.Graph.PointData
{
	public class DataRetriever: IDataRetriever
	{
		/// <summary>
		/// Sort and key column for every query. It goes unbracketed into the page WHERE clause and
		/// inside brackets into each ORDER BY, so it has to stay a plain column name.
		/// </summary>
		string _columnToSortBy = "__Key";
        DbCommand _command;
		DbProviderFactory _dbProvider;
        DbDataAdapter _adapter;
        string _tableName;
        /// <summary>
        /// Lazy caches: null or -1 means not fetched yet. None of them is ever reset.
        /// </summary>
        DataColumnCollection _columnsValue = null;
        string _commaSeparatedListOfColumnNamesValue = null;
        int _rowCountValue = -1;
        public string Name
        {
            get { return _tableName; }
        }
		public int RowCount
		{
			get
			{
				// -1 marks "not counted"; a table with 0 rows caches 0, so COUNT(*) runs only
				// once.
				if (this._rowCountValue != -1) {
                    return this._rowCountValue;
                }

                this._command.CommandText = string.Format("SELECT COUNT(*) FROM [{0}]", EscapeIdentifier(this._tableName));
                // The unboxing cast needs the provider to return a boxed Int32 from COUNT(*); any
                // other numeric type throws InvalidCastException here.
                this._rowCountValue = (int) this._command.ExecuteScalar();

                return this._rowCountValue;
			}
		}
        public DataColumnCollection Columns
        {
			get
			{
                if (this._columnsValue != null) {
                    return this._columnsValue;
                }

                // SELECT * is used only to describe the table. With SchemaType.Source, FillSchema
                // loads column metadata into the empty DataTable and loads no rows.
                this._command.CommandText = string.Format("SELECT * FROM [{0}]", EscapeIdentifier(this._tableName));
                DbDataAdapter adapter = this._dbProvider.CreateDataAdapter();
                adapter.SelectCommand = this._command;
                DataTable schema = new DataTable();
                schema.Locale = CultureInfo.InvariantCulture;
                adapter.FillSchema(schema, SchemaType.Source);
                this._columnsValue = schema.Columns;
                return this._columnsValue;
			}
		}
		private string CommaSeparatedListOfColumnNames
		{
			get {
                // Built once from Columns in schema order. For example, columns a and b]c give
                // "[a], [b]]c]".
                if (this._commaSeparatedListOfColumnNamesValue != null) {
                    return this._commaSeparatedListOfColumnNamesValue;
                }

                StringBuilder stringBuilder = new StringBuilder();
                bool first = true;

                foreach (DataColumn column in Columns)
                {
                    if (!first)
                    {
                        stringBuilder.Append(", ");
                    }
                    stringBuilder.AppendFormat("[{0}]", EscapeIdentifier(column.ColumnName));
                    first = false;
                }

                this._commaSeparatedListOfColumnNamesValue = stringBuilder.ToString();
                return this._commaSeparatedListOfColumnNamesValue;
			}
		}
		/// <summary>
		/// Opens the connection here. Close disposes the command and the adapter and closes
		/// this connection.
		/// </summary>
		public DataRetriever(DbProviderFactory dbProvider, string connectionString, string tableName)
        {
            // After construction, the connection is reachable only as _command.Connection, which
            // is how Close finds it again.
            DbConnection connection = dbProvider.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            this._command = connection.CreateCommand();

            this._tableName = tableName;
            this._adapter = dbProvider.CreateDataAdapter();
            this._dbProvider = dbProvider;
        }
		/// <summary>
		/// Doubles every closing bracket so the name cannot end the [ ] quoting early: "a]b"
		/// becomes "a]]b". A null name stays null, and string.Format then inserts nothing.
		/// </summary>
		private static string EscapeIdentifier(string name)
		{
			if (name == null) {
				return name;
			}
			return name.Replace("]", "]]");
		}
		/// <summary>
		/// Each step checks for null and then nulls its field, so calling Close a second time does
		/// nothing. Any query method called after Close fails on the null _command.
		/// </summary>
		public void Close()
		{
            if (this._command != null)
            {
                if (this._command.Connection != null)
                {
                    this._command.Connection.Close();
                }
                this._command.Dispose();
                this._command = null;
            }
            if (this._adapter != null)
            {
                this._adapter.Dispose();
                this._adapter = null;
            }
		}
        /// <summary>
        /// Selects rows whose key lies in an inclusive range. With lowerPageBoundary 100 and
        /// rowsPerPage 50, the filter is key &gt;= 100 AND key &lt;= 150, which can return 51 rows,
        /// sorted by key.
        /// </summary>
        public DataTable SupplyPageOfData(int lowerPageBoundary, int rowsPerPage)
        {
            if (this._columnToSortBy == null) {
                this._columnToSortBy = string.Format("[{0}]", EscapeIdentifier(this.Columns[0].ColumnName));
            }
            
            this._command.CommandText = string.Format(
                "SELECT {1} FROM [{2}] WHERE ({3} >= {4}) AND ({3} <= {0}) ORDER BY [{3}]",
                rowsPerPage + lowerPageBoundary,
                this.CommaSeparatedListOfColumnNames,
                EscapeIdentifier(this._tableName),
                this._columnToSortBy,
                lowerPageBoundary
            );
            this._adapter.SelectCommand = this._command;

            DataTable result = new DataTable();
            result.Locale = CultureInfo.InvariantCulture;
            // The connection opened in the constructor is still open here, and all columns come
            // from the cached list.
            this._adapter.Fill(result);
            
            return result;
		}
		/// <summary>
		/// Only double, float, decimal and int count as numeric; long, short, byte and others
		/// return false.
		/// </summary>
		public bool IsNumeric(int columnIndex)
        {
            Type typeValue = this.Columns[columnIndex].DataType;
			if (typeValue == typeof(double) ||
                typeValue == typeof(float) ||
                typeValue == typeof(decimal) ||
                typeValue == typeof(int))
            {
                return true;
            }
			return false;
		}
		public float[] SupplyNumericColumnOfData(int columnIndex, ref float[] buffer)
        {
            float[] valueArray;
            // The caller's array is reused only when its length equals RowCount. The ref argument
            // itself is never reassigned, so callers must use the returned array.
            if (buffer != null && buffer.Length == this.RowCount) {
                valueArray = buffer;
            } else {
                valueArray = new float[this.RowCount];
            }

            // Sorting by the key column keeps index i at the same row in every column fetched this
            // way, so columns can be paired up point by point.
            this._command.CommandText = string.Format(
                "SELECT [{0}] FROM [{1}] ORDER BY [{2}]",
                EscapeIdentifier(this.Columns[columnIndex].ColumnName),
                EscapeIdentifier(this._tableName),
                this._columnToSortBy
            );

            int nIndex = 0;

            // The column's schema type picks a typed getter, and each value is narrowed to float.
            // Double and decimal values can lose precision this way.
            if (this.Columns[columnIndex].DataType == typeof(double))
            {
                using (DbDataReader reader = this._command.ExecuteReader(CommandBehavior.SequentialAccess)) {
                    while (reader.Read()) {
                        valueArray[nIndex++] = (float) reader.GetDouble(0);
                    }
                }
                return valueArray;
            }
            if (this.Columns[columnIndex].DataType == typeof(float))
            {
                using (DbDataReader reader = this._command.ExecuteReader(CommandBehavior.SequentialAccess)) {
                    while (reader.Read()) {
                        valueArray[nIndex++] = (float) reader.GetFloat(0);
                    }
                }
                return valueArray;
            }
            if (this.Columns[columnIndex].DataType == typeof(decimal))
            {
                using (DbDataReader reader = this._command.ExecuteReader(CommandBehavior.SequentialAccess)) {
                    while (reader.Read()) {
                        valueArray[nIndex++] = (float)(float) reader.GetDecimal(0);
                    }
                }
                return valueArray;
            }
            if (this.Columns[columnIndex].DataType == typeof(int))
            {
                using (DbDataReader reader = this._command.ExecuteReader(CommandBehavior.SequentialAccess)) {
                    while (reader.Read()) {
                        valueArray[nIndex++] = (float) reader.GetInt32(0);
                    }
                }
				return valueArray;
			}
            using (DbDataReader reader = this._command.ExecuteReader(CommandBehavior.SequentialAccess)) {
                while (reader.Read()) {
                    try {
                        valueArray[nIndex++] = (float) Convert.ToDouble(reader.GetValue(0));
                    } catch {
                        valueArray[nIndex - 1] = float.NaN;
                    }
                }
            }
            return valueArray;
		}
		/// <summary>
		/// Converts each value to T with Convert.ChangeType, in key order.
		/// </summary>
		public T[] SupplyColumnOfData<T>(int columnIndex, ref T[] buffer)
        {
            T[] valueArray;
            if (buffer != null && buffer.Length == this.RowCount) {
                valueArray = buffer;
            } else {
                valueArray = new T[this.RowCount];
            }

            this._command.CommandText = string.Format(
                "SELECT [{0}] FROM [{1}] ORDER BY [{2}]",
                EscapeIdentifier(this.Columns[columnIndex].ColumnName),
                EscapeIdentifier(this._tableName),
                this._columnToSortBy
            );

            int nIndex = 0;

            using (DbDataReader reader = this._command.ExecuteReader(CommandBehavior.SequentialAccess)) {
                while (reader.Read()) {
                    try {
                        // If the conversion fails, the slot keeps its old content (default(T) for
                        // a new array) and the index still moves on, so later rows stay aligned.
                        valueArray[nIndex++] = (T) Convert.ChangeType(reader.GetValue(0), typeof(T));
                    } catch {
                    }
                }
            }
			return valueArray;
		}
		/// <summary>
		/// Values are returned unconverted, so a database null shows up as DBNull.Value.
		/// </summary>
		public object[] SupplyColumnOfData(int columnIndex, ref object[] buffer)
        {
            object[] valueArray;
            if (buffer != null && buffer.Length == this.RowCount) {
                valueArray = buffer;
            } else {
                valueArray = new object[this.RowCount];
            }

			this._command.CommandText = string.Format(
                "SELECT [{0}] FROM [{1}] ORDER BY [{2}]",
                EscapeIdentifier(this.Columns[columnIndex].ColumnName),
                EscapeIdentifier(this._tableName),
                this._columnToSortBy
            );

            int nIndex = 0;
            using (DbDataReader reader = this._command.ExecuteReader(CommandBehavior.SequentialAccess)) {
                while (reader.Read()) {
                    try {
                        valueArray[nIndex++] = reader.GetValue(0);
                    } catch {
                    }
                }
            }
			return valueArray;
		}
	}
}
