// Stands in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact): runs SQL Server Compact
// SQL on the SQLite file, turning the forms SQLite lacks into SQLite ones (see Translate), and opens
// whole tables for CommandType.TableDirect.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        SqlCeConnection connection;
        readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();
        CommandType commandType = CommandType.Text;

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        /// <summary>
        /// Text or TableDirect (CommandText is then a table name).
        /// </summary>
        public override CommandType CommandType
        {
            get { return commandType; }
            set
            {
                if (value == CommandType.StoredProcedure)
                    throw new ArgumentException("SQL Server Compact does not support stored procedures.");
                commandType = value;
            }
        }

        /// <summary>
        /// The index a TableDirect command orders its rows by and that SqlCeResultSet.Seek uses.
        /// </summary>
        public string IndexName { get; set; }

        public new SqlCeConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqlCeConnection)value; }
        }

        public new SqlCeParameterCollection Parameters { get { return parameters; } }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        // SQLite transactions belong to the connection, so the transaction given here needs no
        // further handling.
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }

        // Statements are prepared by SQLite each time they run.
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlCeParameter();
        }

        public override int ExecuteNonQuery()
        {
            int total = 0;
            bool ddl = false;
            foreach (string statement in Translate(SqlText()))
            {
                ddl |= IsDdl(statement);
                using (SqliteCommand command = Build(statement, parameters))
                    total += Run(() => command.ExecuteNonQuery());
            }
            // Statements that change no rows report -1, as SQL Server Compact does.
            return ddl ? -1 : total;
        }

        public override object ExecuteScalar()
        {
            using (SqlCeDataReader reader = ExecuteReader())
            {
                if (reader.Read() && reader.FieldCount > 0)
                    return reader.GetValue(0);
                return null;
            }
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            List<string> statements = Translate(SqlText());
            for (int i = 0; i < statements.Count - 1; i++)
                using (SqliteCommand command = Build(statements[i], parameters))
                    Run(() => command.ExecuteNonQuery());
            SqliteCommand owner;
            SqliteDataReader inner = Open(statements[statements.Count - 1], parameters, behavior, out owner);
            return new SqlCeDataReader(inner, owner, 0, (behavior & CommandBehavior.CloseConnection) != 0 ? connection : null);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            return new SqlCeResultSet(this, options);
        }

        /// <summary>
        /// The SQL a TableDirect command stands for: every column of the table, in the order of
        /// IndexName when one is given.
        /// </summary>
        string SqlText()
        {
            if (string.IsNullOrEmpty(CommandText))
                throw new InvalidOperationException("CommandText has not been set.");
            if (commandType != CommandType.TableDirect)
                return CommandText;
            string order = string.IsNullOrEmpty(IndexName) ? string.Empty :
                " ORDER BY " + string.Join(", ", IndexColumns(connection, CommandText, IndexName));
            return "SELECT * FROM " + Quote(CommandText) + order;
        }

        internal SqliteCommand Build(string sql, System.Collections.IEnumerable values)
        {
            if (connection == null)
                throw new InvalidOperationException("The command has no connection.");
            SqliteCommand command = connection.Inner.CreateCommand();
            command.CommandText = sql;
            foreach (SqlCeParameter parameter in values)
            {
                string name = parameter.ParameterName ?? string.Empty;
                if (name.Length > 0 && name[0] != '@' && name[0] != ':' && name[0] != '$')
                    name = "@" + name;
                command.Parameters.Add(new SqliteParameter(name, ToSqlite(parameter.Value)));
            }
            return command;
        }

        /// <summary>
        /// Runs a query; owner is the SQLite command, to be disposed with the reader.
        /// </summary>
        internal SqliteDataReader Open(string sql, System.Collections.IEnumerable values, CommandBehavior behavior, out SqliteCommand owner)
        {
            SqliteCommand command = Build(sql, values);
            owner = command;
            try
            {
                return Run(() => command.ExecuteReader(behavior & ~CommandBehavior.CloseConnection));
            }
            catch
            {
                command.Dispose();
                throw;
            }
        }

        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        internal static object ToSqlite(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is Enum)
                return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            return value;
        }

        internal static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        static string Unquote(string name)
        {
            if (name.StartsWith("[") && name.EndsWith("]"))
                return name.Substring(1, name.Length - 2).Replace("]]", "]");
            if (name.StartsWith("\"") && name.EndsWith("\""))
                return name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
            return name;
        }

        /// <summary>
        /// SQL Server Compact names indexes per table and SQLite per file, so an index is kept
        /// under "table$index".
        /// </summary>
        internal static string TableIndexName(string table, string index)
        {
            return Quote(Unquote(table) + "$" + Unquote(index));
        }

        internal static List<string> IndexColumns(SqlCeConnection connection, string table, string index)
        {
            List<string> columns = new List<string>();
            using (SqliteCommand command = connection.Inner.CreateCommand())
            {
                command.CommandText = "PRAGMA index_info(" + TableIndexName(table, index) + ")";
                using (SqliteDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        columns.Add(Quote(reader.GetString(2)));
            }
            if (columns.Count == 0)
                throw new SqlCeException(string.Format("The specified index does not exist. [ {0} ]", index));
            return columns;
        }

        const string Name = @"(?:\[(?:[^\]]|\]\])*\]|""[^""]*""|[\w$#@]+)";

        static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\s+(?<t>" + Name + @")", RegexOptions.IgnoreCase);
        static readonly Regex Identity = new Regex(@"(?<c>" + Name + @")\s+(?:int|integer)\s+IDENTITY\s*\(\s*(?<s>-?\d+)\s*,\s*(?<i>-?\d+)\s*\)", RegexOptions.IgnoreCase);
        static readonly Regex AddConstraint = new Regex(@"^\s*ALTER\s+TABLE\s+(?<t>" + Name + @")\s+ADD\s+CONSTRAINT\s+(?<n>" + Name + @")\s+(?:UNIQUE|PRIMARY\s+KEY)\s*(?<c>\(.*\))\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex AddColumns = new Regex(@"^\s*ALTER\s+TABLE\s+(?<t>" + Name + @")\s+ADD\s+(?!CONSTRAINT\b)(?:COLUMN\s+)?(?<d>.*?)\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex CreateIndex = new Regex(@"^(?<h>\s*CREATE\s+(?:UNIQUE\s+)?(?:NONCLUSTERED\s+)?INDEX\s+)(?<n>" + Name + @")\s+ON\s+(?<t>" + Name + @")", RegexOptions.IgnoreCase);
        static readonly Regex TextType = new Regex(@"\b(?:nvarchar|varchar|nchar|char|ntext|text)\b(?:\s*\(\s*\d+\s*\))?", RegexOptions.IgnoreCase);
        static readonly Regex InformationSchemaTables = new Regex(@"\bINFORMATION_SCHEMA\s*\.\s*TABLES\b", RegexOptions.IgnoreCase);

        /// <summary>
        /// Turns one SQL Server Compact statement into the SQLite statements that do the same:
        /// "int IDENTITY(seed, step)" becomes the table's INTEGER PRIMARY KEY (SQLite numbers from
        /// max + 1; a trigger makes the first row take the seed; steps other than 1 are not kept);
        /// text columns compare without case, as SQL Server Compact's default collation does;
        /// "ALTER TABLE t ADD a type, b type" adds the columns one by one; "ADD CONSTRAINT n
        /// UNIQUE (...)" becomes a unique index; index names are kept per table; and
        /// INFORMATION_SCHEMA.TABLES is read from sqlite_master.
        /// </summary>
        internal static List<string> Translate(string sql)
        {
            List<string> result = new List<string>();
            sql = InformationSchemaTables.Replace(sql,
                "(SELECT name COLLATE NOCASE AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\')");

            Match match = CreateTable.Match(sql);
            if (match.Success)
            {
                string table = match.Groups["t"].Value;
                List<string> triggers = new List<string>();
                sql = Identity.Replace(sql, m =>
                {
                    string column = m.Groups["c"].Value;
                    long seed = long.Parse(m.Groups["s"].Value, CultureInfo.InvariantCulture);
                    if (seed != 1)
                        triggers.Add(string.Format(CultureInfo.InvariantCulture,
                            "CREATE TRIGGER {0} AFTER INSERT ON {1} WHEN NEW.{2} = 1 AND NOT EXISTS (SELECT 1 FROM {1} WHERE {2} = {3}) " +
                            "BEGIN UPDATE {1} SET {2} = {3} WHERE rowid = NEW.rowid; END",
                            TableIndexName(table, "__identity"), table, column, seed));
                    return column + " INTEGER PRIMARY KEY";
                });
                result.Add(OutsideNames(sql, part => TextType.Replace(part, "$0 COLLATE NOCASE")));
                result.AddRange(triggers);
                return result;
            }

            match = AddConstraint.Match(sql);
            if (match.Success)
            {
                result.Add(string.Format("CREATE UNIQUE INDEX {0} ON {1} {2}",
                    TableIndexName(match.Groups["t"].Value, match.Groups["n"].Value), match.Groups["t"].Value, match.Groups["c"].Value));
                return result;
            }

            match = AddColumns.Match(sql);
            if (match.Success)
            {
                foreach (string definition in SplitTopLevel(match.Groups["d"].Value))
                    result.Add(string.Format("ALTER TABLE {0} ADD COLUMN {1}", match.Groups["t"].Value,
                        OutsideNames(definition, part => TextType.Replace(part, "$0 COLLATE NOCASE"))));
                return result;
            }

            match = CreateIndex.Match(sql);
            if (match.Success)
            {
                result.Add(match.Groups["h"].Value + TableIndexName(match.Groups["t"].Value, match.Groups["n"].Value) +
                    " ON " + match.Groups["t"].Value + sql.Substring(match.Length));
                return result;
            }

            result.Add(sql);
            return result;
        }

        static bool IsDdl(string statement)
        {
            string head = statement.TrimStart().ToUpperInvariant();
            return head.StartsWith("CREATE") || head.StartsWith("DROP") || head.StartsWith("ALTER");
        }

        /// <summary>
        /// Applies change to the parts of sql outside [names], "names" and 'strings'.
        /// </summary>
        static string OutsideNames(string sql, Func<string, string> change)
        {
            StringBuilder result = new StringBuilder();
            int start = 0;
            int i = 0;
            while (i < sql.Length)
            {
                char open = sql[i];
                if (open != '[' && open != '"' && open != '\'')
                {
                    i++;
                    continue;
                }
                result.Append(change(sql.Substring(start, i - start)));
                char close = open == '[' ? ']' : open;
                int end = i + 1;
                while (end < sql.Length)
                {
                    if (sql[end] == close)
                    {
                        if (end + 1 < sql.Length && sql[end + 1] == close)
                            end += 2;
                        else
                            break;
                    }
                    else
                        end++;
                }
                end = Math.Min(end + 1, sql.Length);
                result.Append(sql, i, end - i);
                start = i = end;
            }
            result.Append(change(sql.Substring(start)));
            return result.ToString();
        }

        /// <summary>
        /// Splits column definitions at the commas that are outside brackets, parentheses and quotes.
        /// </summary>
        static List<string> SplitTopLevel(string definitions)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            char quote = '\0';
            for (int i = 0; i < definitions.Length; i++)
            {
                char c = definitions[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '[') quote = ']';
                else if (c == '"' || c == '\'') quote = c;
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ',' && depth == 0)
                {
                    parts.Add(definitions.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            parts.Add(definitions.Substring(start).Trim());
            parts.RemoveAll(string.IsNullOrEmpty);
            return parts;
        }
    }
}
