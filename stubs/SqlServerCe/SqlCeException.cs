// Stands in for System.Data.SqlServerCe.SqlCeException (SQL Server Compact): the error raised by the
// provider, carrying the SQLite error it wraps as InnerException.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeException : DbException
    {
        public SqlCeException(string message) : base(message) { }

        public SqlCeException(string message, Exception innerException) : base(message, innerException) { }
    }
}
