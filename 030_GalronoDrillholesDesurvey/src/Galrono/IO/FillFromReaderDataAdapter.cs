using System.Data;
using System.Data.Common;

namespace Galrono.IO
{
    /// <summary>
    /// A data adapter that fills a table, or its schema, straight from an open data reader.
    /// </summary>
    public class FillFromReaderDataAdapter : DbDataAdapter
    {
        public int FillFromReader(DataTable dataTable, IDataReader dataReader)
        {
            return Fill(dataTable, dataReader);
        }

        public DataTable FillSchemaFromReader(DataTable dataTable, SchemaType schemaType, IDataReader dataReader)
        {
            return FillSchema(dataTable, schemaType, dataReader);
        }
    }
}
