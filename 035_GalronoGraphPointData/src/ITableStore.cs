using System;
using System.Collections.Generic;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// 字串資料表
    /// </summary>
    public interface ITableStore
    {
        /// <summary>
        /// 資料行變更事件
        /// </summary>
        event EventHandler<EventArgsTableChanged> ColumnChanged;

        /// <summary>
        /// 取得資料表名稱
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 取得欄位
        /// </summary>
        IColumnInfoCollection Columns { get; }

        /// <summary>
        /// 取得資料列集合
        /// </summary>
        IRowCollection Rows { get; }

        /// <summary>
        /// 取得或設定資料值
        /// </summary>
        object this[int rowIndex, int colIndex] { get; set; }

        /// <summary>
        /// 取得筆數
        /// </summary>
        int RowCount { get; }

        /// <summary>
        /// 取得資料表所屬的 ITablesStore
        /// </summary>
        ITablesStore Database { get; }

        /// <summary>
        /// 取得自訂屬性
        /// </summary>
        System.Data.PropertyCollection ExtendedProperties { get; }

        /// <summary>
        /// 取得第 n 個欄位值集合
        /// </summary>
        /// <param name="columnIndex">欄位索引</param>
        /// <returns>IEnumerable&lt;object&gt;</returns>
        IEnumerable<object> ColumnValues(int columnIndex);

        /// <summary>
        /// 查詢符合條件的資料，並傳回符合查詢條件的資料列
        /// </summary>
        /// <param name="whereClause">查詢條件，不需寫上 where</param>
        /// <returns>SS_Row</returns>
        IEnumerable<IRowStore> Select(string whereClause);

        /// <summary>
        /// 開始更新作業
        /// </summary>
        void BeginUpdate();

        /// <summary>
        /// 結束更新作業
        /// </summary>
        void EndUpdate();

        /// <summary>
        /// 關閉
        /// </summary>
        void Close();
    }
}
