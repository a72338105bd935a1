/*
 * Declares the handler signature and a data-free argument type for bin change and bin emptied
 * events.
 */
using System;

namespace Galrono.Graph.PointData
{
    public delegate void BinChangedHandler(object obj, BinChangedEventArgs args);

    public class BinChangedEventArgs : EventArgs
    {
        public static readonly new BinChangedEventArgs Empty = new BinChangedEventArgs();

        public BinChangedEventArgs() { }
    }
}
