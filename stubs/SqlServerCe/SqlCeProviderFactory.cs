// Stands in for System.Data.SqlServerCe.SqlCeProviderFactory (SQL Server Compact): creates this
// provider's connections, commands, parameters and adapters for code written against DbProviderFactory.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbConnection CreateConnection() { return new SqlCeConnection(); }

        public override DbCommand CreateCommand() { return new SqlCeCommand(); }

        public override DbParameter CreateParameter() { return new SqlCeParameter(); }

        public override DbDataAdapter CreateDataAdapter() { return new SqlCeDataAdapter(); }
    }
}
