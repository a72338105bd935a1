// Stands in for System.Data.SqlServerCe.SqlCeDataReader (SQL Server Compact): reads the rows of a
// SQLite statement and gives each value the .NET type SQL Server Compact gives its column type.
using System.Collections;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataReader : DbDataReader
    {
        SqliteDataReader inner;
        SqliteCommand owner;
        SqlCeConnection closeWith;
        // Leading columns the statement reads for the provider's own use (a row id), not shown.
        internal int hidden;
        internal string[] names;
        internal Type[] types;
        internal object[] current;
        bool closed;

        internal SqlCeDataReader(SqliteDataReader inner, SqliteCommand owner, int hidden, SqlCeConnection closeWith)
        {
            this.inner = inner;
            this.owner = owner;
            this.hidden = hidden;
            this.closeWith = closeWith;
            int count = inner.FieldCount;
            names = new string[count];
            types = new Type[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = inner.GetName(i);
                types[i] = ColumnType(inner.GetDataTypeName(i), inner.GetFieldType(i));
            }
        }

        internal SqlCeDataReader() { }

        /// <summary>
        /// "int" and "integer" columns (identity keys among them) read as Int32, and so do whole
        /// numbers computed by the query (COUNT, SUM) when they fit, as in SQL Server Compact;
        /// other column types keep the type Mono.Data.Sqlite gives their declared type.
        /// </summary>
        static Type ColumnType(string declared, Type sqliteType)
        {
            string name = (declared ?? string.Empty).Trim().ToLowerInvariant();
            if (name == "int" || name == "integer" || (name.Length == 0 && sqliteType == typeof(long)))
                return typeof(int);
            return sqliteType ?? typeof(object);
        }

        internal static object ToColumnType(object value, Type type)
        {
            if (value == null || value is DBNull || type == typeof(object) || type.IsInstanceOfType(value))
                return value ?? DBNull.Value;
            try
            {
                if (type == typeof(Guid))
                    return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                return value;
            }
        }

        protected object Value(int ordinal)
        {
            if (current == null)
                throw new InvalidOperationException("No data exists for the row/column.");
            if (ordinal < 0 || ordinal >= FieldCount)
                throw new IndexOutOfRangeException(ordinal.ToString(CultureInfo.InvariantCulture));
            return current[ordinal + hidden];
        }

        public override bool Read()
        {
            if (closed)
                throw new InvalidOperationException("The reader is closed.");
            if (!SqlCeCommand.Run(() => inner.Read()))
            {
                current = null;
                return false;
            }
            current = ReadRow(inner, types);
            return true;
        }

        internal static object[] ReadRow(SqliteDataReader reader, Type[] types)
        {
            object[] row = new object[types.Length];
            for (int i = 0; i < row.Length; i++)
                row[i] = ToColumnType(reader.GetValue(i), types[i]);
            return row;
        }

        public override bool NextResult() { return false; }

        public override void Close()
        {
            if (closed)
                return;
            closed = true;
            if (inner != null)
                inner.Close();
            if (owner != null)
                owner.Dispose();
            if (closeWith != null)
                closeWith.Close();
        }

        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return names.Length - hidden; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return closed; } }
        public override int RecordsAffected { get { return inner == null ? -1 : inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override string GetName(int ordinal) { return names[ordinal + hidden]; }
        public override Type GetFieldType(int ordinal) { return types[ordinal + hidden]; }
        /// <summary>
        /// This stub gives the .NET type name ("Int32", "String"), while SQL Server Compact gives
        /// the data source type name ("int", "nvarchar").
        /// </summary>
        public override string GetDataTypeName(int ordinal) { return GetFieldType(ordinal).Name; }

        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < FieldCount; i++)
                if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new IndexOutOfRangeException(name);
        }

        public override object GetValue(int ordinal) { return Value(ordinal); }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = Value(i);
            return count;
        }

        public override bool IsDBNull(int ordinal) { return Value(ordinal) is DBNull; }
        public override bool GetBoolean(int ordinal) { return (bool)Value(ordinal); }
        public override byte GetByte(int ordinal) { return (byte)Value(ordinal); }
        public override char GetChar(int ordinal) { return ((string)Value(ordinal))[0]; }
        public override DateTime GetDateTime(int ordinal) { return (DateTime)Value(ordinal); }
        public override decimal GetDecimal(int ordinal) { return (decimal)Value(ordinal); }
        public override double GetDouble(int ordinal) { return (double)Value(ordinal); }
        public override float GetFloat(int ordinal) { return (float)Value(ordinal); }
        public override Guid GetGuid(int ordinal) { return (Guid)Value(ordinal); }
        public override short GetInt16(int ordinal) { return (short)Value(ordinal); }
        public override int GetInt32(int ordinal) { return (int)Value(ordinal); }
        public override long GetInt64(int ordinal) { return (long)Value(ordinal); }
        public override string GetString(int ordinal) { return (string)Value(ordinal); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte[] data = (byte[])Value(ordinal);
            if (buffer == null)
                return data.Length;
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            string data = (string)Value(ordinal);
            if (buffer == null)
                return data.Length;
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            data.CopyTo((int)dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        /// <summary>
        /// SQLite's description of the columns, with DataType set to the types this reader gives.
        /// </summary>
        public override DataTable GetSchemaTable()
        {
            DataTable schema = SchemaSource().GetSchemaTable();
            for (int i = 0; i < hidden; i++)
                schema.Rows.RemoveAt(0);
            for (int i = 0; i < schema.Rows.Count; i++)
            {
                schema.Rows[i]["ColumnOrdinal"] = i;
                schema.Rows[i]["DataType"] = GetFieldType(i);
            }
            schema.AcceptChanges();
            return schema;
        }

        internal virtual SqliteDataReader SchemaSource()
        {
            return inner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
