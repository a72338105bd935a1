namespace Galrono.Graph.PointData
{
    /// <summary>
    /// 點資訊有更動通知處理函式
    /// </summary>
    /// <param name="obj">物件</param>
    /// <param name="args">點資訊更動通知事件引數</param>
    public delegate void PointChangedHandler(object obj, PointChangedEventArgs args);
}
