using System;
using System.Collections.Generic;
using System.Collections;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// ITableRelation 集合
    /// </summary>
    public interface IRelationCollection : IEnumerable<ITableRelation>
    {
        /// <summary>
        /// 取得第 n 個 ITableRelation
        /// </summary>
        ITableRelation this[int index] { get; }

        /// <summary>
        /// 取得 ITableRelation 數量
        /// </summary>
        int Count { get; }

        /// <summary>
        /// 加入 ITableRelation
        /// </summary>
        /// <param name="relationship">關聯</param>
        void Add(ITableRelation relationship);

        /// <summary>
        /// 刪除 ITableRelation
        /// </summary>
        /// <param name="relationship">關聯</param>
        void Remove(ITableRelation relationship);

        /// <summary>
        /// 刪除所有項目
        /// </summary>
        void Clear();

        /// <summary>
        /// 自指定索引位置起，將集合項目複製至 ITableRelation 陣列
        /// </summary>
        /// <param name="array">ITableRelation 陣列</param>
        /// <param name="startIndex">複製起始索引</param>
        void CopyTo(ITableRelation[] array, int startIndex);

        /// <summary>
        /// 增加一段範圍
        /// </summary>
        /// <param name="tables">集合</param>
        void AddRange(IEnumerable<ITableRelation> tables);

        /// <summary>
        /// 當集合內容變更時
        /// </summary>
        event EventHandler CollectionChanged;
    }
}
