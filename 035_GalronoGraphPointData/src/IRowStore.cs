namespace Galrono.Graph.PointData
{
    /// <summary>
    /// SS_Tables SS_Row
    /// </summary>
    public interface IRowStore
    {
        /// <summary>
        /// 取得資料表
        /// </summary>
        ITableStore Table { get;            }



        /// <summary>
        /// 取得資料行資訊集合
        /// </summary>
        IColumnInfoCollection Columns { get; }

        /// <summary>
        /// 使用資料行索引存取資料行值
        /// </summary>
        /// <param name="index">資料行索引</param>
        /// <returns>資料行值</returns>
        object this[int index] { get; set; }

        /// <summary>
        /// 使用資料行名稱存取資料行值
        /// </summary>
        /// <param name="name">資料行名稱</param>
        /// <returns>資料行值</returns>
        object this[string name] { get; set; }
    }
}
