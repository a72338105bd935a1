/*
 * Parameter object for MapInfo commands that keeps its settings in plain fields. Its one piece of
 * logic is that assigning `Value` re-derives `DbType` from the value's runtime type, while
 * `ResetDbType` returns to the type given at construction.
 */
namespace Galrono.IO.MapInfoProvider {

	using System;
	using System.Data;
	using System.Data.Common;

	internal class MapInfoParameter : DbParameter {

		private DbType _dbType = DbType.Object;
		/// <summary>
		/// The type given to a constructor, restored by `ResetDbType`. It stays `Object` when the
		/// parameter was built without an explicit `DbType`.
		/// </summary>
		private DbType _origDbType = DbType.Object;
		private ParameterDirection _direction = ParameterDirection.Input;
		private bool _fNullable;
		private bool _bSourceColumnNullMapping;
		private string _sParamName;
		private int _size;
		private string _sSourceColumn;
		private DataRowVersion _sourceVersion = DataRowVersion.Current;
		private object _value;

		public MapInfoParameter() { }

		public MapInfoParameter(string parameterName, DbType type) {
			_sParamName = parameterName;
			_dbType = type;
			_origDbType = type;
		}

		/// <summary>
		/// Goes through the `Value` setter, so `DbType` is inferred: 42 gives `Int32`, and a `char`
		/// or unsigned value throws here. `_origDbType` stays `Object`.
		/// </summary>
		public MapInfoParameter(string parameterName, object value) {
			_sParamName = parameterName;
			Value = value;
		}

		public MapInfoParameter(string parameterName, DbType dbType, string sourceColumn) {
			_sParamName = parameterName;
			_dbType = dbType;
			_origDbType = dbType;
			_sSourceColumn = sourceColumn;
		}

		override public DbType DbType {
			get { return _dbType; }
			set { _dbType = value; }
		}

		override public ParameterDirection Direction {
			get { return _direction; }
			set { _direction = value; }
		}

		override public bool IsNullable {
			get { return _fNullable; }
			set { _fNullable = value; }
		}

		override public string ParameterName {
			get { return _sParamName; }
			set { _sParamName = value; }
		}

		/// <summary>
		/// Returns to the constructor's type, not the inferred one. A parameter built as ("p", 42)
		/// has `DbType` `Int32` until reset, then `Object`.
		/// </summary>
		override public void ResetDbType() {
			_dbType = _origDbType;
		}

		override public int Size {
			get { return _size; }
			set { _size = value; }
		}

		override public string SourceColumn {
			get { return _sSourceColumn; }
			set { _sSourceColumn = value; }
		}

		override public bool SourceColumnNullMapping {
			get { return _bSourceColumnNullMapping; }
			set { _bSourceColumnNullMapping = value; }
		}

		override public DataRowVersion SourceVersion {
			get { return _sourceVersion; }
			set { _sourceVersion = value; }
		}

		override public object Value {
			get { return _value; }
			// Setting Value overwrites DbType, so an explicit DbType must be set after Value. A
			// null or DBNull value keeps the current DbType.
			set { _value = value; _dbType = _inferType(value); }
		}

		private DbType _inferType(object value) {
			// Char, SByte and unsigned integers throw SystemException. Any non-primitive type maps
			// to DbType.Object.
			switch (Type.GetTypeCode(value?.GetType())) {
				case TypeCode.Empty:
					return _dbType;
				case TypeCode.Object:
					// Arrays, Guids, byte[] and every other non-primitive value fall here.
					return DbType.Object;
				case TypeCode.DBNull:
					return _dbType;
				case TypeCode.Boolean:
					return DbType.Boolean;
				case TypeCode.Char:
					throw new SystemException("Invalid data type");
				case TypeCode.SByte:
					throw new SystemException("Invalid data type");
				case TypeCode.Byte:
					return DbType.Byte;
				case TypeCode.Int16:
					return DbType.Int16;
				case TypeCode.UInt16:
					throw new SystemException("Invalid data type");
				case TypeCode.Int32:
					return DbType.Int32;
				case TypeCode.UInt32:
					throw new SystemException("Invalid data type");
				case TypeCode.Int64:
					return DbType.Int64;
				case TypeCode.UInt64:
					throw new SystemException("Invalid data type");
				case TypeCode.Single:
					return DbType.Single;
				case TypeCode.Double:
					return DbType.Double;
				case TypeCode.Decimal:
					return DbType.Decimal;
				case TypeCode.DateTime:
					return DbType.DateTime;
				case TypeCode.String:
					return DbType.String;
				default:
					throw new SystemException("Value is of unknown data type");
			}
		}
	}
}
