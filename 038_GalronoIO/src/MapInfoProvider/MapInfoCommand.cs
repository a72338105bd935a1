using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Windows.Forms;

namespace Galrono.IO.MapInfoProvider
{
    /// <summary>
    /// MapInfoCommand object for querying and
    /// manipulating data in MapInfo tables
    /// </summary>
    public class MapInfoCommand : DbCommand, IDisposable
    {
        #region Private data
        private string _lastError;
        private string _commandText = "";
        private bool _designTimeVisible;
        private int _commandTimeout;
        private CommandType _commandType;
        private MapInfoConnection _connection;
        private DbParameterCollection _parameters;
        private DbTransaction _transaction;
        private UpdateRowSource _source;
        #endregion Private data

        #region Public properties

        /// <summary>
        /// The last exception raised
        /// </summary>
        public string LastError
        {
            // Only ExecuteNonQuery sets this, and nothing clears it, so after a later success it
            // still holds the earlier message.
            get { return _lastError; }
        }

        /// <summary>
        /// Cancels the execution of a command.
        /// </summary>
        public override void Cancel()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Gets or sets a value indicating whether the command object
        /// should be visible in a Windows Form designer control.
        /// </summary>
        public override bool DesignTimeVisible
        {
            get { return _designTimeVisible; }
            set { _designTimeVisible = value; }
        }

        /// <summary>
        /// Gets or sets the text command to run against the data source.
        /// </summary>
        public override string CommandText
        {
            get { return _commandText; }
            set { _commandText = value; }
        }

        /// <summary>
        /// Gets or sets the wait time before terminating the attempt to
        /// execute a command and generating an error.
        /// </summary>
        public override int CommandTimeout
        {
            get { return _commandTimeout; }
            set
            {
                // Only zero is accepted, and any other value throws NotSupportedException.
                if (value != 0) { throw new NotSupportedException(); }
                _commandTimeout = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how the command is interpreted.
        /// </summary>
        public override CommandType CommandType
        {
            get { return _commandType; }
            set
            {
                // Only CommandType.Text is accepted, because the text is passed straight to the
                // connection.
                if (value != CommandType.Text)
                {
                    throw new Exception("The method or operation is not implemented.");
                }
                _commandType = value;
            }
        }

        /// <summary>
        /// Gets or sets the System.Data.Common.DbConnection used by this instance
        /// of the System.Data.Common.DbCommand.        /// </summary>
        protected override DbConnection DbConnection
        {
            get { return _connection; }
            // Any connection that is not a MapInfoConnection throws InvalidCastException here, but
            // null is allowed through.
            set { _connection = (MapInfoConnection)value; }
        }

        /// <summary>
        /// Gets the collection of query parameters associated with the command.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Gets or sets a value indicating if a command is executed within
        /// a data transaction.
        /// </summary>
        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        /// <summary>
        /// Gets or sets the method to use when applying changes made during
        /// an executing query to the data set.
        /// </summary>
        public override UpdateRowSource UpdatedRowSource
        {
            get { return _source; }
            set { _source = value; }
        }
        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Create a default instance
        /// </summary>
        public MapInfoCommand()
        { }
        /// <summary>
        /// Create an instance and set the command string
        /// </summary>
        /// <param name="strCommand"></param>
        public MapInfoCommand(string strCommand)
        {
            _commandText = strCommand;
        }
        /// <summary>
        /// Create an instance and set the command string and connection
        /// </summary>
        /// <param name="strCommand"></param>
        /// <param name="conn"></param>
        public MapInfoCommand(string strCommand, MapInfoConnection conn)
        {
            _connection = conn;
            _commandText = strCommand;
        }
        #endregion Constructors

        #region Overloaded methods

        void IDisposable.Dispose()
        {
            // Runs the base Dispose(true) and then skips finalization.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Overloaded methods

        #region Public methods

        /// <summary>
        /// Creates a new instance of a System.Data.Common.DbParameter object.
        /// </summary>
        /// <returns></returns>
        protected override DbParameter CreateDbParameter()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Executes a Command object and returns the results.
        /// </summary>
        /// <returns></returns>
        public override int ExecuteNonQuery()
        {
            // make sure Connection object is set
            if (_connection == null)
            {
                throw new InvalidOperationException("Connection must valid and open");
            }

            int iRetVal = 0;
            try
            {
                // open connection
                _connection.Open();
                // execute the command
                _connection.Do(_commandText);
                // close the connection
                _connection.Close();
                // Returns 1 on success, not a count of affected rows.
                iRetVal = 1;
            }
            catch (Exception e)
            {
                // Failures are not rethrown: the message is kept in LastError and -1 is returned.
                _lastError = e.Message;
                iRetVal = -1;
            }
            return iRetVal;
        }

        /// <summary>
        /// Sends the CommandText to the Connection and builds a
        /// IDataReader.DbDataReader object.
        /// </summary>
        /// <param name="behavior"></param>
        /// <returns></returns>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // make sure Connection object is set
            if (_connection == null || _connection.State != ConnectionState.Open)
            {
                // A connection that is set but not open is opened here, so callers need not open
                // it before reading. ExecuteNonQuery instead opens and closes the connection
                // itself.
                if (_connection != null)
                {
                    _connection.Open();
                }
                else
                {
                    throw new InvalidOperationException("Connection must valid and open");
                }
            }

            // execute the query into a base table
            string strTableName = "_" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
            // The query text gets an into clause appended, so CommandText must be a bare select
            // with no into of its own. For example, "Select * From Cities" runs as "Select * From
            // Cities into _ab1cd2ef NoSelect".
            string strBaseCommand = string.Format("{0} into {1} NoSelect", _commandText, strTableName);
            _connection.Do(strBaseCommand);

            // create the reader table and return the reader
            MapInfoDataReader retVal;

            // 32 => CommandBehavior.CloseConnection
            if ((behavior & CommandBehavior.CloseConnection) > 0)
            { retVal = new MapInfoDataReader(strTableName, _connection, true); }
            else // data reader will leave connection open
            {
                retVal = new MapInfoDataReader(strTableName, _connection, false);
            }

            return retVal;
        }

        /// <summary>
        /// Executes the query, and returns the first column of the first row
        /// in the result set returned by the query. Extra columns or rows are
        /// ignored
        /// </summary>
        /// <returns></returns>
        public override object ExecuteScalar()
        {
            // Stays null, not DBNull, when the result has no rows.
            object returnValue = null;
            // ExecuteReader passes the default behavior, so the reader leaves the connection open
            // afterwards.
            using (DbDataReader ddr = ExecuteReader())
            {
                if (ddr.Read())
                {
                    returnValue = ddr[0];
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Creates a prepared version of the command on an instance of
        /// the data source. Not supported.
        /// </summary>
        public override void Prepare()
        {
        }
        #endregion Public methods
    }
}
