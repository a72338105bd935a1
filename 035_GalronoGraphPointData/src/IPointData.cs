using System.Drawing;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// 點繪圖層資料
    /// </summary>
    public interface IPointData
    {
        /// <summary>
        /// 通知點線圖層，本點有與其他物件相互參考時，該物件下達刪除命令，點線圖層在執行刪除前，以相關作業，讓其他物件自行移除相關參考。
        /// </summary>
        /// <param name="points">發下刪除命令的繪圖資料</param>
        void RemovedFromPoints(Points points);

        /// <summary>
        /// 取得或設定純量資料來源
        /// </summary>
        IRowStore DataSource { get; set; }

        /// <summary>
        /// 是否需要在指定欄位處理表格資料
        /// </summary>
        /// <param name="field">欄位索引值</param>
        /// <returns>需要處理則傳回真，否則傳回假。</returns>
        bool NeedInit(int field);

        /// <summary>
        /// 讓點線圖層根據 field 重新讀取屬於自己的純量值。此作業也同時會依據 Bin 內判斷結果，設定是否 Selected 的值
        /// </summary>
        /// <param name="field">指定欄位</param>
        /// <returns>更新成功傳回真，否則傳回否。</returns>
        bool UpdateRowFields(int field);

        /// <summary>
        /// 初始化依 field 從 DataSource 將 row 資料匯入 color、size....等自身屬性中。例如 Field 設定 Color 時，從 row 匯出內含 R、G、B 與 A 四個欄位，則會將該四個欄位值匯入自身的 Color 屬性中。
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        bool InitRowField(int field);

        /// <summary>
        /// 讓點線圖層，依現行內存的純量值，存回 DataBase 中。
        /// </summary>
        /// <returns></returns>
        bool UpdateRowFields();

        /// <summary>
        /// 取得或設定 x, y 座標的 x
        /// </summary>
        float X { get; set; }

        /// <summary>
        /// 取得或設定 x, y 座標的 y
        /// </summary>
        float Y { get; set;}

        /// <summary>
        /// 在指定 index 中，取得或設定 x 或 y 的值。
        /// </summary>
        /// <param name="index">座標索引，0 時，指定 x 座標，1 時，指定 y。其他為不合法索引值</param>
        /// <returns>失敗拋出例外</returns>
        float this[int index] { get; set;}

        /// <summary>
        /// 取得或設定 ARGB 色
        /// </summary>
        Color Color { get; set;}

        /// <summary>
        /// 取得或設定位圖粒子的索引
        /// </summary>
        int TextureIndex { get; set;}

        /// <summary>
        /// 取得或設定 點 尺寸大小
        /// </summary>
        float Size { get; set;}

        /// <summary>
        /// 取得或設定是否被挑選的旗標
        /// </summary>
        bool Selected { get; set; }

        /// <summary>
        /// 取得或設定必要背景繪製資訊
        /// </summary>
        BinData Bin { get; set; }

        /// <summary>
        /// 取得 Hash Code
        /// </summary>
        /// <returns>傳回的 Hash Code</returns>
        int GetHashCode();

        /// <summary>
        /// 取得 Data Base 索引
        /// </summary>
        int Key { get; }

        /// <summary>
        /// 取得表格資料索引值
        /// </summary>
        int TableIndex { get; }

        /// <summary>
        /// 通知所有已繪製過的圖示，若為選取狀態時，其所屬的圖框需要重繪。
        /// </summary>
        void TriggerPointBinChanged();

        /// <summary>
        /// 點資訊更動通知事件
        /// </summary>
        event PointChangedHandler OnPointChanged;
    }
}
