// Stands in for System.Data.SqlServerCe.SqlCeTransaction (SQL Server Compact): a SQLite transaction
// on the connection's database file.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        SqlCeConnection connection;
        SqliteTransaction inner;
        IsolationLevel isolationLevel;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.inner = inner;
            this.isolationLevel = isolationLevel;
            connection.InTransaction = true;
        }

        protected override DbConnection DbConnection { get { return connection; } }

        public override IsolationLevel IsolationLevel { get { return isolationLevel; } }

        public override void Commit()
        {
            inner.Commit();
            connection.InTransaction = false;
        }

        public override void Rollback()
        {
            inner.Rollback();
            connection.InTransaction = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && connection.InTransaction)
            {
                // An unfinished transaction is rolled back, as with SQL Server Compact.
                inner.Dispose();
                connection.InTransaction = false;
            }
            base.Dispose(disposing);
        }
    }
}
