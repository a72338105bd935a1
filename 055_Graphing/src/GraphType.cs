namespace Graphing
{
    /// <summary>The kinds of graph the factory builds (the ribbon's graph buttons and the plug-in host).</summary>
    public enum GraphType
    {
        Scatter, Map, Line, Lines, LineGroupSets, XYPoints, VerticalBar, HorizontalBar, Histogram,
        VerticalHistogram, HorizontalHistogram, Bubble, BoxAndWisker, Pie, Probability, Clock, RectClock,
        Rose, Ternary, Threeway, Stereo, Stereogram
    }

    /// <summary>What a mouse button does in a graph window.</summary>
    public enum Tool
    {
        SelectRect, SelectRectLive, SelectFree, AddPoly, SelectGraph, Pan, Spin, ZoomIn, ZoomOut
    }

    /// <summary>The point property a legend method sets.</summary>
    public enum ClassificationMethod
    {
        Colour, Size, Symbol
    }

    /// <summary>A value with the row it came from.</summary>
    public struct KeyedValue
    {
        public int Key;
        public double Value;
    }

    /// <summary>A key and its value.</summary>
    public struct KeyValue
    {
        public object Key;
        public object Value;
    }
}
