/*
 * Reads a MapInfo table through a connection by sending it expressions and fetch statements, with
 * no local row buffer. `Init` runs once from either constructor: it asks the host for the column
 * count, the row count and each column's name, type code and size, and caches them in parallel
 * arrays. `Read` and `MoveToRecord` move the host's fetch cursor to a 1-based record number. Every
 * typed getter then evaluates a column expression against whatever row was fetched last, as a
 * string, and parses it. Callers must therefore fetch a row before reading values, and any other
 * fetch on the same table changes what the getters return.
 */
namespace Galrono.IO.MapInfoProvider {

	using System;
	using System.Collections;
	using System.Data;
	using System.Data.Common;
	using System.Runtime.InteropServices;

	public class MapInfoDataReader : DbDataReader, IEnumerable, IDisposable {

		/// <summary>
		/// Set by the constructor; decides in `Close` whether the connection is closed or only
		/// dropped.
		/// </summary>
		private MapInfoConnection _connection;
		private bool _closeConnection;
		private string[] _names;
		private Type[] _types;
		private int[] _sizes;
		private int _rowCount;
		private int _depth;
		private bool _isClosed = false;
		private int _fieldCount;
		private string _resultQuery = "";
		/// <summary>
		/// 0-based index of the fetched row; starting at -1 makes the first `Read` fetch record 1.
		/// </summary>
		private int _currentRow = -1;
		/// <summary>
		/// Nothing in the class assigns this, so `RecordsAffected` always reports -1.
		/// </summary>
		private int _recordsAffected = -1;

		#region "MapInfo specific inner enums"

		/// <summary>
		/// Numeric codes passed as the second argument of the host's `TableInfo()` expression;
		/// `Init` uses only `NCols` and `NRows`.
		/// </summary>
		private enum TableInfo {
			Name = 1,
			Num = 2,
			Type = 3,
			NCols = 4,
			Mappable = 5,
			ReadOnly = 6,
			Temp = 7,
			NRows = 8,
			Edited = 9,
			FastEdit = 10,
			Undo = 11,
			MappableTable = 12,
			UserMap = 13,
			UserBrowse = 14,
			UserClose = 15,
			UserEditable = 16,
			UserRemoveMap = 17,
			UserDisplayMap = 18,
			TabFile = 19,
			MinX = 20,
			MinY = 21,
			MaxX = 22,
			MaxY = 23,
			Seamless = 24,
			CoordSysMinX = 25,
			CoordSysMinY = 26,
			CoordSysMaxX = 27,
			CoordSysMaxY = 28,
			CoordSysClause = 29,
			CoordSysName = 30,
			NRefs = 31
		}

		/// <summary>
		/// Codes passed as the third argument of `ColumnInfo()`; the implicit values run from 1
		/// (Name) to 7 (Editable).
		/// </summary>
		public enum ColumnInfo {
			Name = 1,
			Num,
			Type,
			Width,
			DecimalPlaces,
			Indexed,
			Editable
		}

		/// <summary>
		/// Type codes returned by `ColumnInfo(..., Type)`, numbered from 1, which `Init` maps to
		/// CLR types.
		/// </summary>
		public enum ColumnType {
			Char = 1,
			Decimal,
			Integer,
			SmallInt,
			Date,
			Logical,
			Graphic,
			Float
		}

		#endregion

		/// <summary>
		/// The connection is created here, and `_closeConnection` is false, so `Close` only
		/// releases the reference.
		/// </summary>
		internal MapInfoDataReader(string resultQuery) {
			// with no connection given, the shared host link is used
			_resultQuery = resultQuery;
			_connection = new MapInfoConnection();
			_closeConnection = false;
			Init();
		}

		internal MapInfoDataReader(string resultQuery, MapInfoConnection conn, bool closeConnection) {
			_resultQuery = resultQuery;
			_connection = conn;
			_closeConnection = closeConnection;
			Init();
		}

		/// <summary>
		/// Closes the result table on the host first, because the base `Dispose` calls `Close`,
		/// which can set `_connection` to null. Reachable only through an `IDisposable` reference
		/// or a `using` block.
		/// </summary>
		void IDisposable.Dispose() {
			_connection.CloseTable(_resultQuery);
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Each step is one host round trip. For a table Q1, the column count comes from
		/// "TableInfo(Q1, 4)" and the row count from "TableInfo(Q1, 8)", both read as strings and
		/// converted to int.
		/// </summary>
		private void Init() {
			// selects table information
			string infoQuery = string.Format("TableInfo({0}, {1})", _resultQuery, (int)MapInfoDataReader.TableInfo.NCols);
			_fieldCount = Convert.ToInt32(_connection.Eval(infoQuery));

			// selects columns information regarding table
			infoQuery = string.Format("TableInfo({0}, {1})", _resultQuery, (int)MapInfoDataReader.TableInfo.NRows);
			_rowCount = Convert.ToInt32(_connection.Eval(infoQuery));

			_names = new string[_fieldCount];
			_types = new Type[_fieldCount];
			_sizes = new int[_fieldCount];

			for (int f = 0; f < _fieldCount; f++) {
				// MapInfo named fields from Col1
				string colName = string.Format("COL{0}", (f + 1));
				_names[f] = _connection.Eval(string.Format("ColumnInfo({0}, {1}, {2})", _resultQuery, colName, (int)MapInfoDataReader.ColumnInfo.Name));
				// An unrecognised type code falls to the default branch and is treated as a string
				// of size 1.
				switch ((MapInfoDataReader.ColumnType)Convert.ToInt32(_connection.Eval(string.Format("ColumnInfo({0}, {1}, {2})", _resultQuery, colName, (int)MapInfoDataReader.ColumnInfo.Type)))) {
					case MapInfoDataReader.ColumnType.Char:
						_types[f] = typeof(string);
						// For Char columns the size is the declared width, fetched with one extra
						// `ColumnInfo` call.
						_sizes[f] = Convert.ToInt32(_connection.Eval(string.Format("ColumnInfo({0}, {1}, {2})", _resultQuery, colName, (int)MapInfoDataReader.ColumnInfo.Width)));
						break;
					case MapInfoDataReader.ColumnType.Date:
						_types[f] = typeof(DateTime);
						_sizes[f] = 1;
						break;
					case MapInfoDataReader.ColumnType.Decimal:
						_types[f] = typeof(decimal);
						// For Decimal columns the stored "size" is the number of decimal places,
						// not a width; `GetSchemaTable` reports it as `ColumnSize`.
						_sizes[f] = Convert.ToInt32(_connection.Eval(string.Format("ColumnInfo({0}, {1}, {2})", _resultQuery, colName, (int)MapInfoDataReader.ColumnInfo.DecimalPlaces)));
						break;
					case MapInfoDataReader.ColumnType.Float:
						_types[f] = typeof(double);
						_sizes[f] = 1;
						break;
					case MapInfoDataReader.ColumnType.Graphic:
						_types[f] = typeof(object);
						_sizes[f] = 1;
						break;
					case MapInfoDataReader.ColumnType.Integer:
						_types[f] = typeof(int);
						_sizes[f] = 1;
						break;
					case MapInfoDataReader.ColumnType.Logical:
						_types[f] = typeof(bool);
						_sizes[f] = 1;
						break;
					case MapInfoDataReader.ColumnType.SmallInt:
						_types[f] = typeof(short);
						_sizes[f] = 1;
						break;
					default:
						_types[f] = typeof(string);
						_sizes[f] = 1;
						break;
				}
			}
		}

		#region "Overrided Properties"
		public override int Depth { get { return _depth; } }

		public override bool IsClosed { get { return _isClosed; } }

		/// <summary>
		/// Based on the row count read once in `Init`, not on whether a row has been fetched.
		/// </summary>
		public override bool HasRows { get { return _rowCount > 0; } }

		public override int RecordsAffected { get { return _recordsAffected; } }

		public override int FieldCount { get { return _fieldCount; } }

		public override object this[string name] {
			// Exact, case-sensitive match. An unknown name yields -1, which then fails as an array
			// index inside `GetValue`.
			get { return this[Array.IndexOf<string>(_names, name)]; }
		}

		public override object this[int i] {
			get { return GetValue(i); }
		}

		#endregion

		#region "MapInfo specific properties"

		public int RowCount {
			get { return _rowCount; }
		}

		#endregion

		#region "Overriden methods"

		/// <summary>
		/// Builds one schema row per column from the arrays filled by `Init`, with no host calls.
		/// Only DateTime columns are marked nullable, precision and scale are always 0, and every
		/// column is reported writable and non-key.
		/// </summary>
		public override DataTable GetSchemaTable() {
			DataTable _table = new DataTable("Schema");
			_table.Columns.Add("ColumnName", typeof(string));
			_table.Columns.Add("ColumnSize", typeof(int));
			_table.Columns.Add("ColumnOrdinal", typeof(int));
			_table.Columns.Add("NumericPrecision", typeof(short));
			_table.Columns.Add("NumericScale", typeof(short));
			_table.Columns.Add("DataType", typeof(Type));
			_table.Columns.Add("AllowDBNull", typeof(bool));
			_table.Columns.Add("IsReadOnly", typeof(bool));
			_table.Columns.Add("IsUnique", typeof(bool));
			_table.Columns.Add("IsRowVersion", typeof(bool));
			_table.Columns.Add("IsKey", typeof(bool));
			_table.Columns.Add("IsAutoIncrement", typeof(bool));
			_table.Columns.Add("IsLong", typeof(bool));

			for (int i = 0; i < _fieldCount; i++) {
				DataRow r = _table.NewRow();

				r["ColumnName"] = _names[i];
				r["ColumnSize"] = _sizes[i];
				r["ColumnOrdinal"] = i;
				r["NumericPrecision"] = 0;
				r["NumericScale"] = 0;
				r["DataType"] = _types[i];
				if (_types[i] == typeof(DateTime)) {
					r["AllowDBNull"] = true;
				} else {
					r["AllowDBNull"] = false;
				}
				r["IsReadOnly"] = false;
				r["IsUnique"] = false;
				r["IsRowVersion"] = false;
				r["IsKey"] = false;
				r["IsAutoIncrement"] = false;
				r["IsLong"] = false;

				_table.Rows.Add(r);
			}
			return _table;
		}

		/// <summary>
		/// An owned connection is closed but still referenced. A borrowed one is set to null, so
		/// later getters or `Read` calls throw on the null reference.
		/// </summary>
		public override void Close() {
			_isClosed = true;
			if ((_connection != null) && _closeConnection) {
				_connection.Close();
			} else {
				_connection = null;
			}
		}

		public override bool NextResult() {
			// MapInfo does not support
			return false;
		}
		#endregion

		#region "MapInfo specific methods"

		/// <summary>
		/// `rec` is 0-based: rec 4 sends "Fetch Rec 5 From Q1". There is no check against
		/// `_rowCount`, and a following `Read` continues at rec + 1. The result is whatever the
		/// connection's `Do` reports.
		/// </summary>
		public bool MoveToRecord(int rec) {
			// reads the given row
			_currentRow = rec;
			return this._connection.Do(string.Format("Fetch Rec {0} From {1}", (_currentRow + 1), _resultQuery));
		}

		#endregion
		
		#region "Overriden Read (and class RecordsAffected)"

		public override bool Read() {
			// reads the next row
			_currentRow++;
			// The row-count test short-circuits, so past the end no fetch is sent. With 2 rows,
			// calls fetch records 1 and 2, and the third returns false while `_currentRow` keeps
			// growing.
			return ((_currentRow < _rowCount) && (this._connection.Do(string.Format("Fetch Rec {0} From {1}", (_currentRow + 1), _resultQuery))));
		}

		#endregion

		#region "Data read members"

		public override bool GetBoolean(int i) {
			// True only for the text "T" in any case; any other value, including a blank one,
			// reads as false.
			if (string.Compare(GetString(i), "T", true) == 0) {
				return true;
			}
			return false;
		}

		public override byte GetByte(int i) {
			throw new NotSupportedException();
		}

		public override long GetBytes(int i, long fieldoffset, byte[] buffer, int length, int bufferoffset) {
			throw new NotSupportedException();
		}

		public override char GetChar(int i) {
			// An empty value throws `IndexOutOfRangeException`.
			return GetString(i)[0];
		}

		public override long GetChars(int i, long fieldoffset, char[] buffer, int length, int bufferoffset) {
			throw new NotSupportedException();
		}

		public override string GetDataTypeName(int i) {
			return _types[i].ToString();
		}

		public override DateTime GetDateTime(int i) {
			// MapInfo ignores hours
			string dte = GetString(i);
			// Expects at least eight leading digits: a four-digit year, then a two-digit month and
			// a two-digit day. A blank value throws in `Substring`, so test `IsDBNull` first.
			return new DateTime(Convert.ToInt32(dte.Substring(0, 4)), Convert.ToInt32(dte.Substring(4, 2)), Convert.ToInt32(dte.Substring(6, 2)));
		}

		public override decimal GetDecimal(int i) {
			// Parsed with the connection class's fixed culture rather than the thread's culture,
			// so the separators do not depend on the user's locale.
			return Convert.ToDecimal(GetString(i), MapInfoConnection.US_CULTURE);
		}

		public override double GetDouble(int i) {
			return Convert.ToDouble(GetString(i), MapInfoConnection.US_CULTURE);
		}

		public override Type GetFieldType(int i) {
			return _types[i];
		}

		public override float GetFloat(int i) {
			return (float)Convert.ToDouble(GetString(i), MapInfoConnection.US_CULTURE);
		}

		public override Guid GetGuid(int i) {
			return new Guid(GetString(i));
		}

		public override short GetInt16(int i) {
			// The integer getters pass no culture, so they parse with the current thread culture.
			return Convert.ToInt16(GetString(i));
		}

		public override int GetInt32(int i) {
			return Convert.ToInt32(GetString(i));
		}

		public override long GetInt64(int i) {
			return Convert.ToInt64(GetString(i));
		}

		public override string GetName(int i) {
			return _names[i];
		}

		public override int GetOrdinal(string name) {
			return Array.IndexOf<string>(_names, name);
		}

		public override string GetString(int i) {
			// Column numbers are 1-based on the host, so i = 0 evaluates "Q1.Col(1)" against the
			// last fetched row. Every typed getter and `IsDBNull` goes through here, one round
			// trip each.
			return _connection.Eval(string.Format("{0}.Col({1})", _resultQuery, i + 1));
		}

		/// <summary>
		/// Dispatches on the CLR type chosen in `Init`. Graphic columns (`object`) and unknown
		/// types fall through and return the raw string.
		/// </summary>
		public override object GetValue(int i) {
			if (_types[i] == typeof(string)) {
				return GetString(i);
			} else if (_types[i] == typeof(DateTime)) {
				return GetDateTime(i);
			} else if (_types[i] == typeof(decimal)) {
				return GetDecimal(i);
			} else if (_types[i] == typeof(double)) {
				return GetDouble(i);
			} else if (_types[i] == typeof(int)) {
				return GetInt32(i);
			} else if (_types[i] == typeof(bool)) {
				return GetBoolean(i);
			} else if (_types[i] == typeof(short)) {
				return GetInt16(i);
			}
			return GetString(i);
		}

		/// <summary>
		/// Fills exactly `FieldCount` slots and ignores `values.Length`, so a shorter array throws
		/// `IndexOutOfRangeException`.
		/// </summary>
		public override int GetValues(object[] values) {
			for (int i = 0; i < _fieldCount; i++) {
				values[i] = GetValue(i);
			}
			return _fieldCount;
		}

		public override bool IsDBNull(int i) {
			// in MapInfo dates can be blank!
			if (GetString(i).Length == 0) {
				return true;
			}
			return false;
		}
		#endregion

		public override IEnumerator GetEnumerator() {
			// `DbEnumerator` advances by calling `Read`, so enumerating moves this reader's
			// cursor.
			return new DbEnumerator(this);
		}
	}
}
