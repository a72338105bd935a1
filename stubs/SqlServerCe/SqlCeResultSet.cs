// Stands in for System.Data.SqlServerCe.SqlCeResultSet (SQL Server Compact): an updatable, scrollable
// cursor over a table (CommandType.TableDirect) or over "SELECT * FROM table ...". The rows are read
// from SQLite into memory with their row ids; Insert, Update and Delete write to the table at once.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    [Flags]
    public enum ResultSetOptions
    {
        None = 0,
        Updatable = 2,
        Scrollable = 4,
    }

    public enum DbSeekOptions
    {
        FirstEqual = 0,
    }

    public class SqlCeResultSet : SqlCeDataReader
    {
        const string RowId = "[__SqlCeRowId]";
        static readonly Regex SelectAll = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+(?<t>\[(?:[^\]]|\]\])*\]|""[^""]*""|[\w$#@]+)(?<rest>.*)$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        readonly SqlCeCommand command;
        readonly SqlCeConnection connection;
        readonly List<SqlCeParameter> parameters;
        readonly ResultSetOptions options;
        // The table written to, or null when the query is not "SELECT * FROM table".
        readonly string table;
        readonly string select;
        readonly string order = string.Empty;
        readonly List<string> indexColumns;
        List<object[]> rows;
        bool allRows;
        bool stale;
        int position = -1;
        readonly Dictionary<int, object> changes = new Dictionary<int, object>();
        SqliteDataReader schemaSource;
        SqliteCommand schemaOwner;
        bool closed;

        internal SqlCeResultSet(SqlCeCommand command, ResultSetOptions options)
        {
            this.command = command;
            this.options = options;
            connection = command.Connection;
            parameters = new List<SqlCeParameter>();
            foreach (SqlCeParameter parameter in command.Parameters)
                parameters.Add(new SqlCeParameter(parameter.ParameterName, parameter.Value));

            if (command.CommandType == CommandType.TableDirect)
            {
                table = SqlCeCommand.Quote(command.CommandText);
                select = "SELECT rowid AS " + RowId + ", * FROM " + table;
                if (!string.IsNullOrEmpty(command.IndexName))
                {
                    indexColumns = SqlCeCommand.IndexColumns(connection, command.CommandText, command.IndexName);
                    order = " ORDER BY " + string.Join(", ", indexColumns);
                }
                else
                    order = " ORDER BY rowid";
                using (SqlCeDataReader reader = Query(" LIMIT 0", parameters))
                    TakeColumns(reader);
            }
            else
            {
                string sql = SqlCeCommand.Translate(command.CommandText)[0];
                Match match = SelectAll.Match(sql);
                if (match.Success)
                {
                    table = match.Groups["t"].Value;
                    sql = "SELECT rowid AS " + RowId + ", * FROM " + table + match.Groups["rest"].Value;
                }
                select = sql;
                LoadRows(null, parameters);
            }
        }

        SqlCeDataReader Query(string tail, List<SqlCeParameter> values)
        {
            SqliteCommand owner;
            SqliteDataReader inner = command.Open(select + tail, values, CommandBehavior.Default, out owner);
            return new SqlCeDataReader(inner, owner, table == null ? 0 : 1, null);
        }

        void TakeColumns(SqlCeDataReader reader)
        {
            hidden = reader.hidden;
            names = reader.names;
            types = reader.types;
        }

        void LoadRows(string where, List<SqlCeParameter> values)
        {
            rows = new List<object[]>();
            using (SqlCeDataReader reader = Query((where ?? string.Empty) + order, values))
            {
                TakeColumns(reader);
                while (reader.Read())
                    rows.Add(reader.current);
            }
            allRows = where == null;
            stale = false;
            position = -1;
            current = null;
        }

        void EnsureRows()
        {
            if (rows == null || !allRows)
                LoadRows(null, parameters);
        }

        bool MoveTo(int index)
        {
            changes.Clear();
            position = Math.Max(-1, Math.Min(index, rows.Count));
            current = position >= 0 && position < rows.Count ? rows[position] : null;
            return current != null;
        }

        public override bool Read()
        {
            if (rows == null)
                LoadRows(null, parameters);
            return MoveTo(position + 1);
        }

        /// <summary>
        /// Moves to the first row, reading the rows again if rows were inserted since they were read.
        /// </summary>
        public bool ReadFirst()
        {
            if (rows == null || !allRows || stale)
                LoadRows(null, parameters);
            return MoveTo(0);
        }

        public bool ReadAbsolute(int position)
        {
            EnsureRows();
            return MoveTo(position);
        }

        public override bool HasRows
        {
            get
            {
                if (rows == null)
                    LoadRows(null, parameters);
                return rows.Count > 0;
            }
        }

        /// <summary>
        /// Finds the rows whose IndexName columns equal the values; the following Read moves onto
        /// the first of them (and further Reads walk those rows only).
        /// </summary>
        public bool Seek(DbSeekOptions dbSeekOptions, params object[] index)
        {
            // dbSeekOptions is never read, so every option finds equal values as FirstEqual does;
            // SQL Server Compact also offers LastEqual, AfterEqual and BeforeEqual. Values beyond
            // the index's column count are ignored.
            if (indexColumns == null)
                throw new InvalidOperationException("Seek needs a TableDirect command with IndexName set.");
            StringBuilder where = new StringBuilder(" WHERE ");
            List<SqlCeParameter> values = new List<SqlCeParameter>();
            for (int i = 0; i < index.Length && i < indexColumns.Count; i++)
            {
                if (i > 0)
                    where.Append(" AND ");
                where.Append(indexColumns[i]).Append(" = @__seek").Append(i);
                values.Add(new SqlCeParameter("@__seek" + i, index[i]));
            }
            LoadRows(where.ToString(), values);
            return rows.Count > 0;
        }

        public int VisibleFieldCount { get { return FieldCount; } }

        public SqlCeUpdatableRecord CreateRecord()
        {
            return new SqlCeUpdatableRecord(this);
        }

        public void SetValue(int ordinal, object value)
        {
            if (current == null)
                throw new InvalidOperationException("No current row.");
            changes[ordinal] = value;
        }

        public void SetDouble(int ordinal, double value) { SetValue(ordinal, value); }

        void CheckWritable()
        {
            if ((options & ResultSetOptions.Updatable) == 0 || table == null)
                throw new InvalidOperationException("The result set is not updatable.");
        }

        int Write(string sql, List<SqlCeParameter> values)
        {
            connection.BeginBatch();
            using (SqliteCommand write = command.Build(sql, values))
                return SqlCeCommand.Run(() => write.ExecuteNonQuery());
        }

        /// <summary>
        /// Writes the values set on the current row.
        /// </summary>
        public void Update()
        {
            CheckWritable();
            if (current == null)
                throw new InvalidOperationException("No current row.");
            if (changes.Count == 0)
                return;
            StringBuilder sql = new StringBuilder("UPDATE " + table + " SET ");
            List<SqlCeParameter> values = new List<SqlCeParameter>();
            foreach (KeyValuePair<int, object> change in changes)
            {
                if (values.Count > 0)
                    sql.Append(", ");
                sql.Append(SqlCeCommand.Quote(GetName(change.Key))).Append(" = @p").Append(values.Count);
                values.Add(new SqlCeParameter("@p" + values.Count, change.Value));
            }
            sql.Append(" WHERE rowid = @rowid");
            values.Add(new SqlCeParameter("@rowid", current[0]));
            Write(sql.ToString(), values);
            foreach (KeyValuePair<int, object> change in changes)
                current[change.Key + hidden] = ToColumnType(change.Value, GetFieldType(change.Key));
            changes.Clear();
        }

        /// <summary>
        /// Deletes the current row; the next Read moves to the row after it.
        /// </summary>
        public void Delete()
        {
            CheckWritable();
            if (current == null)
                throw new InvalidOperationException("No current row.");
            Write("DELETE FROM " + table + " WHERE rowid = @rowid",
                new List<SqlCeParameter> { new SqlCeParameter("@rowid", current[0]) });
            rows.RemoveAt(position);
            position--;
            current = null;
            changes.Clear();
        }

        /// <summary>
        /// Adds a row with the values set on the record; columns left unset take their default
        /// (an identity column its next number).
        /// </summary>
        public void Insert(SqlCeUpdatableRecord record)
        {
            CheckWritable();
            StringBuilder columns = new StringBuilder();
            StringBuilder placeholders = new StringBuilder();
            List<SqlCeParameter> values = new List<SqlCeParameter>();
            for (int i = 0; i < FieldCount; i++)
            {
                if (!record.IsSet(i))
                    continue;
                if (values.Count > 0)
                {
                    columns.Append(", ");
                    placeholders.Append(", ");
                }
                columns.Append(SqlCeCommand.Quote(GetName(i)));
                placeholders.Append("@p").Append(values.Count);
                values.Add(new SqlCeParameter("@p" + values.Count, record.Get(i)));
            }
            Write(values.Count == 0 ? "INSERT INTO " + table + " DEFAULT VALUES" :
                "INSERT INTO " + table + " (" + columns + ") VALUES (" + placeholders + ")", values);
            stale = true;
        }

        public override void Close()
        {
            if (closed)
                return;
            closed = true;
            rows = null;
            current = null;
            if (schemaSource != null)
            {
                schemaSource.Close();
                schemaOwner.Dispose();
            }
            if (connection.State == ConnectionState.Open)
                connection.CommitBatch();
        }

        public override bool IsClosed { get { return closed; } }
        public override int RecordsAffected { get { return -1; } }

        internal override SqliteDataReader SchemaSource()
        {
            if (schemaSource == null)
                schemaSource = command.Open(select + " LIMIT 0", parameters, CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo, out schemaOwner);
            return schemaSource;
        }
    }
}
