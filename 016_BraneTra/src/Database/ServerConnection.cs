/*
 * Holds the settings for one SQL Server connection: server, database, credentials and extra
 * options. It turns them into ADO.NET or ODBC connection strings and parses either kind of string
 * back into the fields. Every string getter rebuilds from the fields, and ParseConnectionString is
 * the single path from a string into them, used by the ConnectionString setter, the string
 * constructor and SetConnectionStringEncrypted. Connection opens a SqlConnection to the configured
 * database or to master and records failures in LastError. The query methods use it, or the
 * connection string directly, to list databases, tables and columns and to read, insert and delete
 * rows in the map catalog table, while Crypt converts a built string to Base64 ciphertext and
 * back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using BraneTra.Properties;

namespace BraneTra.Database
{
    /// <summary>
    /// Represents a Microsoft SQL Server database connection
    /// </summary>
    public class ServerConnection
    {
        #region Fields
        /// <summary>
        /// Used only by GetDatabasesORIG, which runs it against master; the DbName alias is the
        /// column name that method reads back from each row.
        /// </summary>
        private const string GET_DBNAMES = "SELECT CATALOG_NAME AS DbName FROM INFORMATION_SCHEMA.SCHEMATA ORDER BY DbName ASC";

        /// <summary>
        /// Passphrase from which Crypt derives its key and IV; GetConnectionStringEncrypted and
        /// SetConnectionStringEncrypted both pass it, so text encrypted under one value can only be
        /// read back under the same value.
        /// </summary>
        private static string PASSWORD = "ENCRYPTION_PASSWORD_PLACEHOLDER";

        private String _connectionString;
        private string _dbName;
        private bool _integratedSecurity;
        private string _otherOptions;
        private string _password;
        private string _serverName;
        private string _userName;
        /// <summary>
        /// Starts empty and is overwritten by Connection and DeleteMapCatalogEntry when they catch
        /// an exception; nothing resets it on success, so it holds the most recent recorded failure
        /// rather than the outcome of the last call.
        /// </summary>
        private string _lastError = String.Empty;
        #endregion

        /// <summary>
        /// Gets/sets the name of the database
        /// </summary>
        public string DatabaseName
        {
            get { return _dbName; }
            set
            {
                _connectionString = null;
                // Trim is called on the incoming value, so a null value throws here instead of
                // being stored.
                _dbName = value.Trim();
            }
        }

        /// <summary>
        /// Gets/sets whether to use windows authentication to log into the database
        /// </summary>
        public bool IntegratedSecurity
        {
            get { return _integratedSecurity; }
            set
            {
                // Switching to Windows authentication discards the stored SQL credentials, so they
                // do not come back if the flag is later set to false again.
                if (value)
                {
                    _userName = String.Empty;
                    _password = String.Empty;
                }
                _connectionString = null;
                _integratedSecurity = value;
            }
        }

        /// <summary>
        /// Gets/sets optional connection properties
        /// </summary>
        public string OtherOptions
        {
            get { return _otherOptions; }
            set
            {
                _connectionString = null;
                _otherOptions = value.Trim();
            }
        }

        /// <summary>
        /// Gets/sets the SQL password when not using windows authentication
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _connectionString = null;
                // Unlike the other text properties the password is not trimmed, so leading or
                // trailing spaces stay part of it.
                _password = value;
            }
        }

        /// <summary>
        /// Gets/sets the name of the server
        /// </summary>
        public string ServerName
        {
            get { return _serverName; }
            set
            {
                _connectionString = null;
                _serverName = value.Trim();
            }
        }

        /// <summary>
        /// Cleared whenever IntegratedSecurity is set to true; HasValidData requires it to be
        /// non-empty under SQL authentication.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                _connectionString = null;
                _userName = value.Trim();
            }
        }

        /// <summary>
        /// Gets/sets a connection string that points to this connection
        /// </summary>
        public String ConnectionString
        {
            // Rebuilt from the fields on every read and always includes the password when one is
            // set, so ToString returns the password too and Equals compares it.
            get { return BuildDatabaseConnectionString(true); }
            set
            {
                // Parsing fills the fields; a string that is empty or contains no ';' leaves them
                // exactly as they were, as ParseConnectionString returns early.
                ParseConnectionString(value);
                _connectionString = value;
            }
        }

        /// <summary>
        /// Gets an ODBC connection string that points to this connection.
        /// Will attempt to locate a DSN if possible.  Otherwise, it will
        /// produce a standard DSN type connection string.
        /// </summary>
        public String ConnectionStringODBC
        {
            // Reads the system and user DSN lists on every access, so the result can change as
            // DSNs are added or removed between reads.
            get { return BuildDatabaseConnectionStringODBC(true); }
        }


        public String ConnectionStringODBCWithoutPassword
        {
            // Same lookup as ConnectionStringODBC but never emits PWD, even when a password is
            // set.
            get { return BuildDatabaseConnectionStringODBC(false); }
        }

        public String LastError
        {
            get
            {
                return _lastError;
            }
        }

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public ServerConnection()
        {
            _serverName = String.Empty;
            _dbName = String.Empty;
            // New instances default to Windows authentication with every text field empty rather
            // than null, which the Length checks in the builders and in HasValidData rely on.
            _integratedSecurity = true;
            _userName = String.Empty;
            _password = String.Empty;
            _otherOptions = String.Empty;
        }

        /// <summary>
        /// This initializes a new instance of the ServerConnection object
        /// off the specified connection string.
        /// </summary>
        /// <param name="connectionString">A database connection string</param>
        public ServerConnection(string connectionString)
            : this()
        {
            // Chaining to the default constructor first means the fields are already non-null if
            // parsing returns early on a short string.
            ConnectionString = connectionString;
        }


        /// <summary>
        /// This initializes a new instance of the ServerConnection object.
        /// </summary>
        /// <param name="serverName">The server name</param>
        /// <param name="dbName">The database name</param>
        /// <param name="integratedSecurity">True to use integrated security</param>
        /// <param name="userName">The SQL server username</param>
        /// <param name="password">The SQL server password</param>
        /// <param name="otherOptions">Other connection option</param>
        public ServerConnection(string serverName, string dbName, bool integratedSecurity, string userName, string password, string otherOptions)
        {
            // Values are stored as given, without the trimming the property setters apply; when
            // integratedSecurity is true the supplied user name and password are dropped.
            _serverName = serverName;
            _dbName = dbName;
            _integratedSecurity = integratedSecurity;
            if (_integratedSecurity)
            {
                _userName = String.Empty;
                _password = String.Empty;
            }
            else
            {
                _userName = userName;
                _password = password;
            }
            _otherOptions = otherOptions;
        }
        #endregion


        public override string ToString()
        {
            return ConnectionString;
        }

        /// <summary>
        /// Two connections are equal when their rebuilt connection strings match, e.g. two
        /// integrated-security instances for the same server and database, since both carry no
        /// credentials.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ServerConnection)
            {
                return (ConnectionString == ((ServerConnection)obj).ConnectionString);
            }

            // Proceed default behavior
            return base.Equals(obj);
        }

        /// <summary>
        /// This will encrypt the connection string.
        /// </summary>
        /// <param name="savePassword">True to include the password in the resulting connection string</param>
        /// <returns>The encrypted connection string</returns>
        public String GetConnectionStringEncrypted(bool savePassword)
        {
            // With savePassword false the string is built without the Password entry, so
            // decrypting it later restores only the user name.
            string cs = BuildDatabaseConnectionString(savePassword);
            return Crypt(cs, PASSWORD, true);
        }

        /// <summary>
        /// This will set a connection string that has been encrypted.
        /// </summary>
        /// <param name="encryptedConnectionString">The encrypted connection string</param>
        /// <returns>True if the string was actually decrypted</returns>
        public bool SetConnectionStringEncrypted(string encryptedConnectionString)
        {
            // Crypt returns null when writing or closing its crypto stream throws, as typically
            // happens for ciphertext made under another passphrase; the fields are then left
            // untouched and false is returned.
            string cs = Crypt(encryptedConnectionString, PASSWORD, false);
            if (cs != null)
            {
                ConnectionString = cs;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a connection to this database.  NOTE:  The responsibility
        /// of closing and disposing of this connection lies with the caller.
        /// </summary>
        /// <param name="useMasterDB">True to use the main DB instead</param>
        /// <returns>A sql connection</returns>
        public SqlConnection Connection(bool useMasterDB)
        {
            SqlConnection connection = null;

            try
            {
                // useMasterDB swaps in a string whose Initial Catalog is master, which lets the
                // database list be read before a database is chosen.
                connection = new SqlConnection((useMasterDB) ? MasterDBConnectionString() : ConnectionString);
                if (connection != null)
                {
                    connection.Open();
                }
            }
            catch (Exception err)
            {
                // Any failure to open is caught, its message kept in LastError and null returned,
                // so callers must test for null rather than catch; the caller owns and must close
                // a returned connection.
                this._lastError = err.Message;
                connection = null;
            }

            return connection;
        }

        /// <summary>
        /// Creates a database connection string.
        /// </summary>
        /// <param name="savePassword">True to include the password.</param>
        /// <returns></returns>
        private string BuildDatabaseConnectionString(bool savePassword)
        {
            // Integrated Credentials
            if (_integratedSecurity)
            {
                // For server 'srv' and database 'Sales' this gives 'Data Source=srv;Initial
                // Catalog=Sales;Integrated Security=SSPI;' followed by any extra options.
                return String.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI;{2}",
                    _serverName, _dbName, _otherOptions);
            }
            else
            {
                // A password is written only when one is set and savePassword is true; both other
                // cases give the same string with just User Id, e.g. 'Data Source=srv;Initial
                // Catalog=Sales;User Id=u;'.
                if (_password.Length > 0)
                {
                    if (savePassword)
                    {
                        return String.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};{4}",
                            _serverName, _dbName, _userName, _password, _otherOptions);
                    }
                    else
                    {
                        return String.Format("Data Source={0};Initial Catalog={1};User Id={2};{3}",
                            _serverName, _dbName, _userName, _otherOptions);
                    }
                }
                return String.Format("Data Source={0};Initial Catalog={1};User Id={2};{3}",  _serverName, _dbName, _userName, _otherOptions);
            }
        }

        /// <summary>
        /// Creates a database connection string.
        /// </summary>
        /// <param name="savePassword">True to include the password.</param>
        /// <returns></returns>
        private string BuildDatabaseConnectionStringODBC(bool savePassword)
        {
            string connectionString = "";
            List<ODBCDSN> entryList;
            int i;

            try
            {
                // System DSNs are added before user DSNs, so when both point at the same server
                // the system entry wins the search below.
                entryList = new List<ODBCDSN>();
                entryList.AddRange(ODBCManager.GetSystemDSNList());
                entryList.AddRange(ODBCManager.GetUserDSNList());

                for (i = 0; i < entryList.Count; i++)
                {
                    // The first DSN whose server name equals _serverName, ignoring case, decides
                    // the string and ends the search; _otherOptions is not carried into any ODBC
                    // form.
                    if (String.Compare(entryList[i].GetDSNServerName(), _serverName, true) == 0)
                    {
                        if (_integratedSecurity)
                        {
                            connectionString = String.Format("DSN={0};Description={1};Trusted_Connection=Yes;SERVER={2};DATABASE={3}",
                                                entryList[i].GetDSNName(), entryList[i].GetDSNDescription(),
                                                 _serverName, _dbName);
                        }
                        else
                        {
                            // PWD appears only when savePassword is true and a password exists;
                            // otherwise only UID is written.
                            if (savePassword && _password.Length > 0)
                            {
                                connectionString = String.Format("DSN={0};Description={1};UID={2};PWD={3};SERVER={4};DATABASE={5}",
                                    entryList[i].GetDSNName(), entryList[i].GetDSNDescription(), _userName,
                                    _password, _serverName, _dbName);
                            }
                            else
                            {
                                connectionString = String.Format("DSN={0};Description={1};UID={2};SERVER={3};DATABASE={4}",
                                    entryList[i].GetDSNName(), entryList[i].GetDSNDescription(), _userName,
                                    _serverName, _dbName);
                            }
                        }
                        return connectionString;
                    }
                }

            }
            catch
            {
                // Nothin'
            }

            // Build one
            if (_integratedSecurity)
            {
                // Reached when no DSN matches or reading the lists throws, including AddRange
                // receiving a null list; the doubled braces format to literal braces around the
                // driver name.
                return String.Format("DRIVER={{SQL Native Client}};Trusted_Connection=Yes;SERVER={0};DATABASE={1}",
                    _serverName, _dbName);
            }
            else
            {
                // Same password rule as the DSN branch: PWD only when savePassword is true and the
                // password is non-empty.
                if (savePassword && _password.Length > 0)
                {
                    return String.Format("DRIVER={{SQL Native Client}};UID={0};PWD={1};SERVER={2};DATABASE={3}",
                        _userName, _password, _serverName, _dbName);
                }
                else
                {
                    return String.Format("DRIVER={{SQL Native Client}};UID={0};SERVER={1};DATABASE={2}",
                        _userName, _serverName, _dbName);
                }
            }
        }

        /// <summary>
        /// Breaks a database connection string into is pieces.
        /// </summary>
        /// <param name="connectionString"></param>
        private void ParseConnectionString(string connectionString)
        {
            // Split it up
            string[] tokens = connectionString.Split(';');
            // Set only by the ODBC-style keys DSN, DBQ, TRUSTED_CONNECTION, SERVER, DATABASE, UID
            // and PWD, never by the ADO.NET-style ones.
            bool tokenMatched = false;

            // A string with no ';' splits into one token and returns here without touching any
            // field, so 'Server=srv' on its own is ignored.
            if (connectionString.Length < 1 || tokens.Length < 2)
            {
                return;
            }

            // Re-initialize
            _serverName = String.Empty;
            _dbName = String.Empty;
            _userName = String.Empty;
            _password = String.Empty;
            _otherOptions = String.Empty;
            // Everything is cleared first and integrated security defaults to false, so only keys
            // present in the string survive, and a string without a Trusted_Connection or
            // Integrated Security key means SQL authentication.
            _integratedSecurity = false;

            // Process all tokens
            for (int i = 0; i < tokens.Length; i++)
            {
                // Keys are upper-cased for a case-insensitive match, but neither key nor value is
                // trimmed, so 'Server = srv' falls into the default branch.
                string[] data = tokens[i].Split('=');
                switch (data[0].ToUpper())
                {
                    // The DSN name is searched in the system list and then the user list, skipping
                    // a null list, and the first match supplies the server name; with no match
                    // _serverName keeps whatever an earlier token set.
                    case "DSN":
                        List<ODBCDSN> entryList = new List<ODBCDSN>();
                        ODBCDSN[] systemDSNList = ODBCManager.GetSystemDSNList();
                        if (!(systemDSNList == null))
                        {
                            entryList.AddRange(systemDSNList);
                        }
                        ODBCDSN[] userDSNList = ODBCManager.GetUserDSNList();
                        if (!(userDSNList == null))
                        {
                            entryList.AddRange(userDSNList);
                        }
                        
                        for (int j = 0; j < entryList.Count; j++)
                        {
                            if (String.Compare(entryList[j].GetDSNName(), data[1], true) == 0)
                            {
                                _serverName = entryList[j].GetDSNServerName();
                                break;
                            }
                        }
                        tokenMatched = true;
                        break;
                    case "DBQ":
                        _serverName = data[1];
                        tokenMatched = true;
                        break;
                    case "TRUSTED_CONNECTION":
                        // Any value other than 'no' or 'false', in any case, turns integrated
                        // security on, so 'Yes', 'True' and 'SSPI' all enable it.
                        _integratedSecurity = String.Compare(data[1], "no", true) != 0 && String.Compare(data[1], "false", true) != 0;
                        tokenMatched = true;
                        break;
                    case "SERVER":
                        _serverName = data[1];
                        tokenMatched = true;
                        break;
                    case "DATABASE":
                        _dbName = data[1];
                        tokenMatched = true;
                        break;
                    case "UID":
                        _userName = data[1];
                        tokenMatched = true;
                        break;
                    case "PWD":
                        _password = data[1];
                        tokenMatched = true;
                        break;
                    // The ADO.NET-style keys fill the same fields but leave tokenMatched false, so
                    // extra options survive when only these keys appear.
                    case "DATA SOURCE":
                        _serverName = data[1];
                        break;
                    case "INITIAL CATALOG":
                        _dbName = data[1];
                        break;
                    case "USER ID":
                        _userName = data[1];
                        break;
                    case "PASSWORD":
                        _password = data[1];
                        break;
                    case "INTEGRATED SECURITY":
                        _integratedSecurity = String.Compare(data[1], "no", true) != 0 && String.Compare(data[1], "false", true) != 0;
                        break;
                    
                    default:
                        // Unknown connection params not in the above went into
                        // Other Connection Params
                        _otherOptions += String.Format(";{0}", tokens[i]);
                        break;
                }
            }

            // If the other connection tokens were used, there could be additional
            // placeholders in the string that would not calculate properly.  Therefore
            // we reset to Other Connection Parms to default value.
            if (tokenMatched)
            {
                // For example 'DSN=Geo;UID=u;Connect Timeout=30' ends with no extra options,
                // because DSN and UID both set the flag.
                _otherOptions = String.Empty;
            }

            return;
        }


        /// <summary>
        /// This will return a list of databases current found on the server.
        /// </summary>
        /// <returns>A list of databases</returns>
        public string[] GetDatabasesORIG()
        {
            DataSet ds = null;

            // Connects to master, since the target database need not exist yet; a failed open
            // leaves ds null and the method returns null.
            SqlConnection connection = Connection(true);
            if (connection != null)
            {
                SqlDataAdapter dataAdapter = null;

                try
                {
                    ds = new DataSet();
                    dataAdapter = new SqlDataAdapter(GET_DBNAMES, connection);
                    dataAdapter.Fill(ds);
                }
                catch (Exception e)
                {
                    // Query errors are shown to the user in a message box, then the partial
                    // DataSet is discarded so the method returns null.
                    MessageBox.Show(e.Message,
                        Resources.ErrorSQLConnection,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    if (ds != null)
                    {
                        ds.Dispose();
                        ds = null;
                    }
                }
                finally
                {
                    if (dataAdapter != null)
                    {
                        dataAdapter.Dispose();
                        dataAdapter = null;
                    }

                    // The connection from Connection belongs to this method and is disposed
                    // whether or not the fill succeeded.
                    connection.Dispose();
                    connection = null;
                }
            }

            string[] dbs = null;

            // Failure and an empty result both give null, never an empty array; names keep the
            // query's ascending order.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                dbs = new string[ds.Tables[0].Rows.Count];
                for (int inx = 0; inx < dbs.Length; inx++)
                {
                    dbs[inx] = ds.Tables[0].Rows[inx]["DbName"].ToString();
                }
            }

            return dbs;
        }

        /// <summary>
        /// Lists database names from master's sysdatabases, filtered on sid, and sorts them with
        /// Array.Sort; zero rows, a failed open or a SqlException all return null, the last after a
        /// message box.
        /// </summary>
        public string[] GetDatabases()
        {
            SqlConnection connection = Connection(true);
            if (connection != null)
            {
                SqlDataAdapter dataAdapter = new SqlDataAdapter("Select name from sysdatabases where sid <> 0x01", connection);
                try
                {
                    DataTable dt = new DataTable("Databases");
                    // Fill returns the number of rows added, so zero means nothing matched and the
                    // method returns null.
                    int rowCount = dataAdapter.Fill(dt);
                    if (dt == null || rowCount <= 0)
                        return null;

                    int inx = 0;
                    string[] dbs = new string[dt.Rows.Count];
                    foreach (DataRow row in dt.Rows)
                        dbs[inx++] = row["name"].ToString();

                    dataAdapter.Dispose();
                    Array.Sort(dbs);
                    return dbs;
                }
                catch (SqlException sqlErr)
                {
                    System.Windows.Forms.MessageBox.Show(String.Format(Resources.ErrorGettingDatabaseList_0, sqlErr.Message), Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return null;
                }
                finally
                {
                    // Close runs on every path once the connection is open, including the early
                    // return for zero rows and the error path.
                    connection.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Passing the connection string instead of an open connection lets Fill open and close its
        /// own connection; any failure returns null rather than throwing, and each row holds
        /// TblName followed by all the schema view's columns.
        /// </summary>
        public DataSet GetTables()
        {
            SqlDataAdapter da = null;
            DataSet ds = null;

            try
            {
                da = new SqlDataAdapter("SELECT tbl.TABLE_NAME as TblName, * FROM INFORMATION_SCHEMA.Tables tbl ORDER BY TblName asc", this.ConnectionString);
                ds = new DataSet();
                da.Fill(ds);
                da.Dispose();
                da = null;
            }
            catch
            {
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }
            }
            finally
            {
                if (da != null)
                {
                    da.Dispose();
                }
            }

            return ds;
        }

        /// <summary>
        /// Returns true only when at least one catalog row matches the table name; dataTable is
        /// filled on success, empty when nothing matched, and null when the query failed.
        /// </summary>
        public bool GetMapCatalogEntry(string table, out DataTable dataTable)
        {
            SqlDataAdapter da = null;
            dataTable = null;

            try
            {
                da = new SqlDataAdapter("SELECT * FROM MAPINFO.MAPINFO_MAPCATALOG WHERE TABLENAME = @table", this.ConnectionString);
                // A null table name is sent as an empty string so the parameter always carries a
                // value.
                da.SelectCommand.Parameters.AddWithValue("@table", table ?? String.Empty);
                dataTable = new DataTable();
                da.Fill(dataTable);
                da.Dispose();
                da = null;
            }
            catch
            {
                if (dataTable != null)
                {
                    dataTable.Dispose();
                    dataTable = null;
                }
            }
            finally
            {
                if (da != null)
                {
                    da.Dispose();
                }
            }

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens one connection, computes the bounding box and counted rows of the point columns,
        /// then inserts one catalog row; false when the connection cannot open, the insert throws
        /// or it affects no row.
        /// </summary>
        public bool SetMapCatalogEntryForPoints(string table, string coordSys, string xColName, string yColName, string symbol)
        {
            bool success = true;
            SqlConnection connection = this.Connection(false);
            if (connection == null)
                return false;
            int result = 0;

            int rowCount = 0;

            double xMin;
            double xMax;
            // When the column holds no non-null value the bounds fall back to 0, so an empty table
            // gives a 0,0 box; with x values 3, 7 and 5 the bounds are 3 and 7.
            if (!GetColumnMinMax(connection, table, xColName, out xMin, out xMax))
            {
                xMin = 0;
                xMax = 0;
            }

            double yMin;
            double yMax;
            if (!GetColumnMinMax(connection, table, yColName, out yMin, out yMax))
            {
                yMin = 0;
                yMax = 0;
            }

            // COUNT over a column skips NULLs, so this is the number of rows that have an x value,
            // not the table's total row count.
            rowCount = GetRowCount(connection, table, xColName);

            if (symbol == null)
            {
                // A null symbol is replaced by a fixed default symbol clause; the verbatim
                // string's doubled quotes become single quote characters.
                symbol = @"Symbol (35,0,6,""MapInfo Symbols"",0,0)";
            }

            try
            {
                using (SqlCommand insert = connection.CreateCommand())
                {
                    // Only caller-supplied and computed values are parameters; the spatial type,
                    // owner, spatial column and rendition type are fixed literals in the
                    // statement.
                    insert.CommandText =
                        "INSERT INTO MAPINFO.MAPINFO_MAPCATALOG " +
                        "(SPATIALTYPE, TABLENAME, OWNERNAME, SPATIALCOLUMN, DB_X_LL, DB_Y_LL, DB_X_UR, DB_Y_UR, COORDINATESYSTEM, SYMBOL, XCOLUMNNAME, YCOLUMNNAME, RENDITIONTYPE, NUMBER_ROWS) " +
                        "VALUES ('4', @table, 'DBO', 'NO_COLUMN', @xMin, @yMin, @xMax, @yMax, @coordSys, @symbol, @xColName, @yColName, 0, @rowCount)";
                    insert.Parameters.AddWithValue("@table", table ?? String.Empty);
                    insert.Parameters.AddWithValue("@coordSys", coordSys ?? String.Empty);
                    insert.Parameters.AddWithValue("@xColName", xColName ?? String.Empty);
                    insert.Parameters.AddWithValue("@yColName", yColName ?? String.Empty);
                    insert.Parameters.AddWithValue("@rowCount", rowCount);
                    insert.Parameters.AddWithValue("@xMin", xMin);
                    insert.Parameters.AddWithValue("@yMin", yMin);
                    insert.Parameters.AddWithValue("@xMax", xMax);
                    insert.Parameters.AddWithValue("@yMax", yMax);
                    insert.Parameters.AddWithValue("@symbol", symbol);

                    result = insert.ExecuteNonQuery();
                }
            }
            catch
            {
                result = 0;
            }
            finally
            {
                // The connection opened at the start of the method is closed here on every path
                // through the insert.
                connection.Close();
            }

            if (result == 0)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Presets min and max to the extremes of double so callers see defined values even on
        /// false; true only when a row is read and MIN is not NULL, which it is for an empty table
        /// or an all-NULL column.
        /// </summary>
        private bool GetColumnMinMax(SqlConnection connection, string table, string columnName, out double min, out double max)
        {
            bool success = false;

            min = double.MinValue;
            max = double.MaxValue;

            using (SqlCommand cmd = connection.CreateCommand())
            {
                // Identifiers cannot be sent as parameters, so the names are bracket-quoted by
                // QuoteIdentifier before being formatted into the SQL.
                cmd.CommandText = String.Format("SELECT MIN({0}) AS MinCol, MAX({0}) AS MaxCol FROM {1}", QuoteIdentifier(columnName), QuoteIdentifier(table));
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    if (rdr.Read() && !rdr.IsDBNull(0))
                    {
                        min = Convert.ToDouble(rdr.GetValue(0));
                        max = Convert.ToDouble(rdr.GetValue(1));
                        success = true;
                    }
                }
            }

            return success;
        }

        private int GetRowCount(SqlConnection connection, string table, string columnName)
        {
            int rowCount = 0;

            using (SqlCommand cmd = connection.CreateCommand())
            {
                // Uses the same column as the x bounds, so the count matches the rows that
                // contributed to the bounding box.
                cmd.CommandText = String.Format("SELECT COUNT({0}) AS TableRowCount FROM {1}", QuoteIdentifier(columnName), QuoteIdentifier(table));
                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    if (rdr.Read())
                    {
                        rowCount = Convert.ToInt32(rdr.GetValue(0));
                    }
                }
            }

            return rowCount;
        }

        /// <summary>
        /// Wraps a name in brackets and doubles each ']', e.g. 'a]b' becomes '[a]]b]' and null
        /// becomes '[]'; a dotted name such as 'dbo.Points' is quoted as the single identifier
        /// '[dbo.Points]'.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? String.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Removes every catalog row for the table; returns false when the delete throws or matches
        /// no row, so deleting a table that has no entry also reports false.
        /// </summary>
        public bool DeleteMapCatalogEntry(string table)
        {
            bool success = true;
            SqlConnection connection = this.Connection(false);
            int result = 0;

            try
            {
                // If Connection returned null, this call throws inside the try and the catch turns
                // it into a false result.
                using (SqlCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "DELETE FROM MAPINFO.MAPINFO_MAPCATALOG WHERE TABLENAME=@table";
                    cmd.Parameters.AddWithValue("@table", table ?? String.Empty);
                    result = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                result = 0;
                _lastError = e.Message;
            }
            finally
            {
                // Guards Close for the case where Connection returned null and no connection was
                // ever opened.
                if (connection != null)
                {
                    connection.Close();
                }
            }

            if (result == 0)
            {
                success = false;
            }

            return success;
        }


        /// <summary>
        /// This will return a dataset of all the table names and
        /// their columns.
        /// </summary>
        /// <returns>A DataSet of {TblName, ColName} information.</returns>
        public DataSet GetTablesAndColumns()
        {
            SqlDataAdapter da = null;
            DataSet ds = null;

            try
            {
                // Joining on both name and schema keeps same-named tables in different schemas
                // from pairing with each other's columns; views are excluded, DType shows a
                // column's user-defined type name when it has one and otherwise its base data
                // type, and rows are ordered by table then column position.
                da = new SqlDataAdapter(
                    "SELECT tbl.TABLE_NAME as TblName," + "col.COLUMN_NAME as ColName, col.ORDINAL_POSITION as inx, " +
                        " CASE WHEN col.DOMAIN_NAME IS NULL THEN col.DATA_TYPE ELSE col.DOMAIN_NAME END AS DType" +
                    " FROM INFORMATION_SCHEMA.Tables tbl" + " INNER JOIN INFORMATION_SCHEMA.Columns col" +
                    " ON (tbl.TABLE_NAME = col.TABLE_NAME AND tbl.TABLE_SCHEMA = col.TABLE_SCHEMA)" +
                    " WHERE tbl.TABLE_TYPE = 'BASE TABLE'" + " ORDER BY TblName asc, inx asc", this.ConnectionString);
                ds = new DataSet();
                da.Fill(ds);
                da.Dispose();
                da = null;
            }
            catch
            {
                if (ds != null)
                {
                    ds.Dispose();
                    ds = null;
                }
            }
            finally
            {
                if (da != null)
                {
                    da.Dispose();
                }
            }

            return ds;
        }

        /// <summary>
        /// Whether the connection parameters are valid or not.
        /// </summary>
        /// <returns>True if the are</returns>
        public bool HasValidData()
        {
            // Server and database are required, plus a user name unless Windows authentication is
            // on; an empty password still counts as valid.
            if (_serverName.Length > 0)
            {
                if (_integratedSecurity || _userName.Length > 0)
                {
                    return (_dbName.Length > 0);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the master database connection string.
        /// </summary>
        /// <returns>The connection string for the master database.</returns>
        private string MasterDBConnectionString()
        {
            if (_integratedSecurity)
            {
                return String.Format("Data Source={0};Initial Catalog=master;Integrated Security=SSPI;{1}", _serverName, _otherOptions);
            }
            else
            {
                // Under SQL authentication the master string always carries the password, because
                // it is only used to open a connection and never saved.
                return String.Format("Data Source={0};Initial Catalog=master;User Id={1};Password={2};{3}", _serverName, _userName, _password, _otherOptions);
            }
        }

        private static string Crypt(string data, string password, bool encrypt)
        {
            // First we need to turn the input string into a byte array.
            // Then, we need to encrypt or decrypt the result.
            // The result is returned as either a Base64 encoded string
            // if encrypted, or regular string if it is decrypted.
            byte[] salt = new byte[] { 
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00
             };
            // PasswordDeriveBytes turns the passphrase and fixed salt into key material, the first
            // 32 bytes becoming the 256-bit key and the next 16 the IV; because both inputs are
            // fixed, the same text always encrypts to the same Base64 output.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, salt);
            Rijndael alg = Rijndael.Create();
            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);
            ICryptoTransform transform = encrypt ? alg.CreateEncryptor() : alg.CreateDecryptor();
            MemoryStream mem = new MemoryStream();
            // Writing through a CryptoStream into memory means the output is only complete after
            // Close flushes the final padded block.
            CryptoStream cs = new CryptoStream(mem, transform, CryptoStreamMode.Write);

            byte[] bytes;
            if (encrypt)
            {
                // Plaintext is UTF-16 (Encoding.Unicode) in both directions, so the decrypted
                // bytes must be decoded with that same encoding.
                bytes = Encoding.Unicode.GetBytes(data);
            }
            else
            {
                // Base64 parsing happens before the try, so text that is not valid Base64 throws
                // FormatException to the caller instead of returning null.
                bytes = Convert.FromBase64String(data);
            }

            try
            {
                cs.Write(bytes, 0, bytes.Length);
                // Close must come before ToArray: it writes the final block on encryption, and on
                // decryption it is where bad padding is detected.
                cs.Close();

                if (encrypt)
                {
                    return Convert.ToBase64String(mem.ToArray());
                }
                else
                {
                    return Encoding.Unicode.GetString(mem.ToArray());
                }
            }
            catch
            {
                // Any failure while transforming returns null, which SetConnectionStringEncrypted
                // reads as the string not having been decrypted.
                return null;
            }
        }
    }
}
