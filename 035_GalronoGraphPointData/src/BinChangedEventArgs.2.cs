/*
 * Declares the callback signature for bin-change notifications: sender plus BinChangedEventArgs.
 */
namespace Galrono.Graph.PointData
{
    public delegate void BinChangedHandler(object obj, BinChangedEventArgs args);
}
