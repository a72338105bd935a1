// Stands in for System.Data.SqlServerCe.SqlCeDataAdapter (SQL Server Compact): fills DataTables and
// their schema from a SqlCeCommand; the work is DbDataAdapter's over SqlCeDataReader.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter() { }
    }
}
