using System;
using Galrono;

namespace GridColouring
{
    /// <summary>
    /// A draggable marker on the histogram chart: a break (range) or a stretch/band limit.
    /// </summary>
    public class HistogramChartHandle : MetaRange
    {
    }

    /// <summary>
    /// Raised by HistogramChart when the model changes: code 1 for a changed break or limit, 2 for
    /// an added break; the range is null for stretch changes.
    /// </summary>
    public class HistogramChartEventArgs : EventArgs
    {
        public MetaRange _range;
        public int _nCode;

        public HistogramChartEventArgs(MetaRange range, int nCode)
        {
            _range = range;
            _nCode = nCode;
        }
    }

    public class HistogramEventArgs : EventArgs
    {
    }
}
