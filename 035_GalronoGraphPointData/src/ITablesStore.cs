namespace Galrono.Graph.PointData
{
    /// <summary>
    /// SS_Tables
    /// </summary>
    public interface ITablesStore
    {
        /// <summary>
        /// 取得表格集合
        /// </summary>
        ITableStoreCollection Tables { get; }

        /// <summary>
        /// 取得資料表的關聯。
        /// </summary>
        IRelationCollection Relationships { get; }
    }
}
