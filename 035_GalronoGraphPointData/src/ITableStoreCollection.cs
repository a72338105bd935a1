using System.Collections.Generic;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// SS_Tables
    /// </summary>
    public interface ITableStoreCollection : System.Collections.Generic.IEnumerable<ITableStore>
        , System.Collections.IEnumerable
    {
        /// <summary>
        /// 取得第 n 個 ITableStore
        /// </summary>
        ITableStore this[int index] { get; }

        /// <summary>
        /// 使用名稱取得 ITableStore
        /// </summary>
        ITableStore this[string name] { get;}

        /// <summary>
        /// 加入一個 ITableStore
        /// </summary>
        /// <param name="table">ITableStore</param>
        void Add(ITableStore table);

        /// <summary>
        /// 從集合中移除指定的 ITableStore
        /// </summary>
        /// <param name="table">ITableStore</param>
        void Remove(ITableStore table);

        /// <summary>
        /// 從集合中移除指定索引的 ITableStore
        /// </summary>
        /// <param name="removeTableIndex">ITableStore 索引</param>
        void RemoveAt(int removeTableIndex);
    }
}
