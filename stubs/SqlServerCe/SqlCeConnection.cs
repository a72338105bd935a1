// Stands in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact): the .sdf file named
// by "Data Source" is opened as a SQLite database through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        string connectionString = string.Empty;
        SqliteConnection inner;
        // A write transaction that result sets open so that row-by-row inserts and updates are not
        // each committed to disk; it is committed when the result set closes, when a transaction
        // is begun, or when the connection closes.
        SqliteTransaction batch;

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? string.Empty; }
        }

        public override string Database { get { return string.Empty; } }

        public override string DataSource { get { return DatabasePath(connectionString); } }

        public override string ServerVersion { get { return SqliteConnection.SQLiteVersion; } }

        public override ConnectionState State
        {
            get { return inner == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        internal SqliteConnection Inner
        {
            get
            {
                if (inner == null)
                    throw new InvalidOperationException("The connection is not open.");
                return inner;
            }
        }

        protected override DbProviderFactory DbProviderFactory { get { return SqlCeProviderFactory.Instance; } }

        public override void Open()
        {
            if (inner != null)
                throw new InvalidOperationException("The connection is already open.");
            string path = DatabasePath(connectionString);
            if (!File.Exists(path))
                throw new SqlCeException(string.Format("The database file cannot be found. Check the path to the database. [ Data Source = {0} ]", path));
            inner = OpenSqlite(connectionString, true);
        }

        public override void Close()
        {
            if (inner == null)
                return;
            CommitBatch();
            inner.Dispose();
            inner = null;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has one database per file.");
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            CommitBatch();
            return new SqlCeTransaction(this, Inner.BeginTransaction(), isolationLevel);
        }

        internal bool InTransaction { get; set; }

        internal void BeginBatch()
        {
            if (batch == null && !InTransaction)
                batch = Inner.BeginTransaction();
        }

        internal void CommitBatch()
        {
            if (batch == null)
                return;
            batch.Commit();
            batch = null;
        }

        /// <summary>
        /// Answers the "Tables" collection from sqlite_master. TABLE_NAME is the first column,
        /// where the callers read the name; restriction 2 is the table name and 3 the table type.
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            if (!string.Equals(collectionName, "Tables", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Schema collection not supported: " + collectionName);
            DataTable table = new DataTable("Tables");
            table.Columns.Add("TABLE_NAME", typeof(string));
            table.Columns.Add("TABLE_TYPE", typeof(string));
            string name = restrictionValues != null && restrictionValues.Length > 2 ? restrictionValues[2] : null;
            string type = restrictionValues != null && restrictionValues.Length > 3 ? restrictionValues[3] : null;
            using (SqliteCommand command = Inner.CreateCommand())
            {
                command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\' ORDER BY name";
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string tableName = reader.GetString(0);
                        if ((name == null || string.Equals(name, tableName, StringComparison.OrdinalIgnoreCase)) &&
                            (type == null || type == "TABLE"))
                            table.Rows.Add(tableName, "TABLE");
                    }
                }
            }
            return table;
        }

        public override DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The "Data Source" value, with backslashes turned into slashes where the file system
        /// uses slashes.
        /// </summary>
        internal static string DatabasePath(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object value;
            if (!builder.TryGetValue("Data Source", out value) || string.IsNullOrEmpty(value as string))
                throw new ArgumentException("The connection string has no Data Source.");
            string path = ((string)value).Trim();
            if (Path.DirectorySeparatorChar == '/')
                path = path.Replace('\\', '/');
            return path;
        }

        /// <summary>
        /// Opens the file with SQLite. "Mode=Read Only" opens it read-only. The other SQL Server
        /// Compact settings (Max Database Size, Temp File Directory, Password, Encrypt, Flush
        /// Interval, ...) have no SQLite counterpart and are accepted and ignored. Writes are not
        /// synced to disk at each commit, as SQL Server Compact flushes only every few seconds.
        /// </summary>
        internal static SqliteConnection OpenSqlite(string connectionString, bool failIfMissing)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object mode;
            bool readOnly = builder.TryGetValue("Mode", out mode) &&
                string.Equals(((string)mode).Trim(), "Read Only", StringComparison.OrdinalIgnoreCase);
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = DatabasePath(connectionString);
            sqlite.Version = 3;
            sqlite.FailIfMissing = failIfMissing;
            sqlite.ReadOnly = readOnly;
            sqlite.SyncMode = SynchronizationModes.Off;
            SqliteConnection connection = new SqliteConnection(sqlite.ConnectionString);
            try
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "PRAGMA busy_timeout = 5000";
                    command.ExecuteNonQuery();
                }
            }
            catch (SqliteException e)
            {
                connection.Dispose();
                throw new SqlCeException(e.Message, e);
            }
            return connection;
        }
    }
}
