namespace Galrono.Graph.PointData
{
    /// <summary>
    /// A table store whose values are read through a database cache.
    /// </summary>
    public interface ICachedTableStore : ITableStore, IDatabaseCacheProvider
    {
    }
}
