using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;

namespace Galrono.IO.SqlCompact
{
    public static class SqlCompact
    {
        /// <summary>
        /// Used as the "Max Database Size" connection setting.
        /// </summary>
        static int DEFAULT_MAX_DATABASE_SIZE = 1000;

        public static string DefaultConnectionString(string databasePath)
        {
            string connectionString = string.Format("Data Source='{0}';Max Database Size = {1}", databasePath, DEFAULT_MAX_DATABASE_SIZE);
            return connectionString;
        }

        /// <summary>
        /// Read-only mode still needs a writable temp directory, which is taken from MIConnection.
        /// </summary>
        public static string ReadOnlyConnectionString(string databasePath)
        {
            string tempDir = Galrono.MIConnection.Instance.GetTempDirectory();
            string connectionString = string.Format("Data Source='{0}';Max Database Size = {1};Mode='Read Only';Temp File Directory='{2}'", databasePath, DEFAULT_MAX_DATABASE_SIZE, tempDir);
            return connectionString;
        }

        /// <summary>
        /// Returns false instead of throwing when the file is locked or inaccessible.
        /// </summary>
        public static bool DeleteDatabase(string filename)
        {
            try
            {
                File.Delete(filename);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool CreateDatabase(string connectionString)
        {
            bool success = true;

            try
            {
                using (SqlCeEngine engine = new SqlCeEngine(connectionString))
                {
                    engine.CreateDatabase();
                }

                // Opening and closing the new file confirms that it can be used with this
                // connection string.
                using (SqlCeConnection conn = new SqlCeConnection(connectionString))
                {
                    conn.Open();
                    conn.Close();
                }
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Deletes any existing file and creates an empty database. Returns false if either step
        /// fails.
        /// </summary>
        public static bool RecreateDatabase(string connectionString)
        {
            string dbPath = GetDatabasePath(connectionString);
            if (File.Exists(dbPath) && !DeleteDatabase(dbPath))
                return false;
            if (!File.Exists(dbPath) && !CreateDatabase(connectionString))
                return false;
            return true;
        }

        public static DbConnection CreateDbConnection(string connectionString)
        {
            return new SqlCeConnection(connectionString);
        }

        /// <summary>
        /// Returns the first "Data Source" value with spaces and quotes stripped. An entry with an
        /// extra "=" gives more than two parts and is ignored. Throws when no such entry is found.
        /// </summary>
        public static string GetDatabasePath(string connectionString)
        {
            foreach (string entry in connectionString.Split(';'))
            {
                string[] pair = entry.Split('=');
                if ((pair.Length == 2) && pair[0].ToUpper().Contains("DATA SOURCE"))
                    return pair[1].Trim(' ', '\'', '"');
            }
            throw new System.NullReferenceException("No database path in connection string");
        }

        public static void Repair(string connectionString)
        {
            using (var engine = new SqlCeEngine())
            {
                // Rebuilds a corrupt file and keeps every row that can be read.
                engine.Repair(
                    connectionString,
                    RepairOption.RecoverAllPossibleRows);
            }
        }

        public static void Compact(string connectionString)
        {
            using (var engine = new SqlCeEngine(connectionString))
            {
                engine.Compact(null);
            }
        }

        public static void Upgrade(string connectionString)
        {
            using (var engine = new SqlCeEngine(connectionString))
            {
                engine.Upgrade();
            }
        }
    }
}
