using System;
using System.Data;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// The columns of a cached table. Columns are added to and removed from the cache first, and
    /// the schema columns follow only when the cache took the change.
    /// </summary>
    public class DatabaseCacheColumnCollection : DataColumnCollectionBackingStore
    {
        private IDatabaseCache _cache;

        public DatabaseCacheColumnCollection(IDatabaseCache cache, DataColumnCollection columns)
            : base(columns)
        {
            _cache = cache;
        }

        public override IColumnInfo Add(string columnName, Type type)
        {
            if (!_cache.AddColumn(columnName, type))
                return null;
            return base.Add(columnName, type);
        }

        public override bool Remove(string columnName)
        {
            if (!_cache.RemoveColumn(columnName))
                return false;
            return base.Remove(columnName);
        }
    }
}
