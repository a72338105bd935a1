/*
 * Defines element-level reads and writes over tabular data supplied by an IDataRetriever, with
 * per-column caching requests, adding and removing columns, and row selection by a where clause.
 */
using System.Collections.Generic;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// Interface for viewing the Cache
    /// </summary>
    public interface IDatabaseCache
    {
        IDataRetriever DataPageRetriever { get; }

        object RetrieveElement(int rowIndex, int columnIndex);

        float RetrieveElementAsFloat(int rowIndex, int columnIndex);

        void SetColumnCacheWanted(int column);

        bool HasColumnCache(int column);

        bool AddColumn(string columnName, System.Type type);

        bool RemoveColumn(string columnName);

        bool SetElement(int rowIndex, int columnIndex, object value);

        /// <summary>
        /// Yields matching rows as IRowStore, the same row accessor type that point data exposes
        /// through DataSource.
        /// </summary>
        IEnumerable<IRowStore> Select(string whereClause);
    }
}
