using System.Collections.Generic;
using System.Collections;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// SS_Row 集合
    /// </summary>
    public interface IRowCollection : IEnumerable<IRowStore>
    {
        /// <summary>
        /// 取得第 n 筆 SS_Row
        /// </summary>
        IRowStore this[int rowIndex] { get;}

        /// <summary>
        /// 取得資料列總數
        /// </summary>
        int Count { get; }
    }
}
