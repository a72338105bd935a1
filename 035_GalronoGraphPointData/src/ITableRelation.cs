using System.Data;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// 資料表子母關聯
    /// </summary>
    public interface ITableRelation
    {
        /// <summary>
        /// 取得資料表關聯名稱
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 取得父資料表
        /// </summary>
        ITableStore ParentTable { get; }

        /// <summary>
        /// 取得子資料表
        /// </summary>
        ITableStore ChildTable { get; }

        /// <summary>
        /// 取得父資料行集合
        /// </summary>
        IColumnInfo[] ParentColumns { get; }

        /// <summary>
        /// 取得子資料行集合
        /// </summary>
        IColumnInfo[] ChildColumns { get; }

        /// <summary>
        /// 取得子資料行上的約束
        /// </summary>
        ForeignKeyConstraint ChildKeyConstraint { get; }

        /// <summary>
        /// 取得父資料行上的約束。
        /// </summary>
        ForeignKeyConstraint ParentKeyConstraint { get; }

        /// <summary>
        /// 取得關聯的自訂屬性。
        /// </summary>
        PropertyCollection ExtendedProperties { get; }
    }
}
