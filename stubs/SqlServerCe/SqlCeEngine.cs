// Stands in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact): creates, compacts, repairs
// and upgrades the database file, here a SQLite file.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum RepairOption
    {
        RecoverAllPossibleRows = 2,
    }

    public class SqlCeEngine : IDisposable
    {
        public SqlCeEngine() { }

        public SqlCeEngine(string connectionString)
        {
            LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        string Source()
        {
            if (string.IsNullOrEmpty(LocalConnectionString))
                throw new InvalidOperationException("The LocalConnectionString property has not been set.");
            return LocalConnectionString;
        }

        /// <summary>
        /// Creates an empty database file; fails if the file already exists.
        /// </summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.DatabasePath(Source());
            if (File.Exists(path))
                throw new SqlCeException(string.Format("The database file already exists. [ File name = {0} ]", path));
            using (SqliteConnection connection = SqlCeConnection.OpenSqlite(Source(), false))
                Execute(connection, "PRAGMA user_version = 1");
        }

        /// <summary>
        /// Rebuilds the file without its free space, in place when destConnectionString is null, else
        /// into the new file it names, which must not exist yet.
        /// </summary>
        public void Compact(string destConnectionString)
        {
            string source = Source();
            using (SqliteConnection connection = SqlCeConnection.OpenSqlite(source, true))
            {
                if (string.IsNullOrEmpty(destConnectionString))
                    Execute(connection, "VACUUM");
                else
                    Execute(connection, "VACUUM INTO '" + SqlCeConnection.DatabasePath(destConnectionString).Replace("'", "''") + "'");
            }
        }

        /// <summary>
        /// Rebuilds the indexes and the file (VACUUM copies every row that can be read) and checks
        /// the result; the file of connectionString, or of LocalConnectionString when it is null.
        /// </summary>
        public void Repair(string connectionString, RepairOption options)
        {
            using (SqliteConnection connection = SqlCeConnection.OpenSqlite(connectionString ?? Source(), true))
            {
                Execute(connection, "REINDEX");
                Execute(connection, "VACUUM");
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "PRAGMA integrity_check";
                    string result = Convert.ToString(command.ExecuteScalar());
                    if (result != "ok")
                        throw new SqlCeException("The database file could not be repaired: " + result);
                }
            }
        }

        /// <summary>
        /// A SQLite file has one format, so there is nothing to convert: the file is checked to open
        /// and, when destConnectionString names a file, copied there; that file must not exist yet.
        /// </summary>
        public void Upgrade(string destConnectionString)
        {
            string source = Source();
            using (SqlCeConnection.OpenSqlite(source, true)) { }
            if (!string.IsNullOrEmpty(destConnectionString))
                File.Copy(SqlCeConnection.DatabasePath(source), SqlCeConnection.DatabasePath(destConnectionString));
        }

        /// <summary>
        /// Upgrades the file of LocalConnectionString in place.
        /// </summary>
        public void Upgrade()
        {
            Upgrade(null);
        }

        static void Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                SqlCeCommand.Run(() => command.ExecuteNonQuery());
            }
        }

        public void Dispose() { }
    }
}
