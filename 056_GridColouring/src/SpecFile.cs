using Galrono;

namespace GridColouring
{
    /// <summary>
    /// The display types (methods) of a grid colouring, as stored in its metadata.
    /// </summary>
    public static class SpecFile
    {
        public const int _nStretch = MetaHolder.DISPLAY_TYPE_LINEAR;
        public const int _nStretchAutoClip = MetaHolder.DISPLAY_TYPE_AUTOCLIP;
        public const int _nStretchHistEq = MetaHolder.DISPLAY_TYPE_HISTOGRAM;
        public const int _nPercentageBreaks = MetaHolder.DISPLAY_TYPE_PERCENTAGE_RANGES;
        public const int _nValueBreaks = MetaHolder.DISPLAY_TYPE_VALUE_RANGES;
        public const int _nPercentileBreaks = MetaHolder.DISPLAY_TYPE_PERCENTILE_RANGES;
        public const int _nRGB = MetaHolder.DISPLAY_TYPE_RGB;
    }

    /// <summary>
    /// Advanced range methods, numbered as MetaHolder.ADVANCED_TYPE_*.
    /// </summary>
    public enum AdvancedType
    {
        Stddev = MetaHolder.ADVANCED_TYPE_STDDEV,
        Mean = MetaHolder.ADVANCED_TYPE_MEAN
    }
}
