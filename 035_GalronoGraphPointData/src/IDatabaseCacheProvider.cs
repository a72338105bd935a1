namespace Galrono.Graph.PointData
{
    /// <summary>
    /// Lets a table expose its cached data.
    /// </summary>
    public interface IDatabaseCacheProvider
    {
        //Data that is being managed with caching
        IDatabaseCache Cache { get;}
    }
}
