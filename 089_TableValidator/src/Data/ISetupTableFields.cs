/*
 * Contract for picking the active table among the open vector tables and loading, saving and
 * change-tracking its field metadata.
 */
using System.Collections.Generic;
using System.Data;

namespace TableValidator.Data
{
    internal interface ISetupTableFields
    {
        string ActiveTableName { get; set; }
        IList<string> GetOpenVectorTables();
        string Projection { get;  }
        string WorkingDirectory { get; }
        DataTable GetTableMetadata(string tableName);
        bool SaveTableMetadata();
        bool IsDirty();
    }
}
