namespace DataGrouping
{
    /// <summary>
    /// Keys of a column's ExtendedProperties that describe an aoristic (from/to time span)
    /// grouping column; the same keys as Graphing.Key and AoristicGroupedPlot's.
    /// </summary>
    public static class MetaDataKeys
    {
        public const int IS_AORISTIC = Graphing.Key.AoristicGroupKey;
        public const int FROM_FIELD = Graphing.Key.AoristicGroupFromKey;
        public const int TO_FIELD = Graphing.Key.AoristicGroupToKey;
    }
}

namespace Graphing
{
    /// <summary>Keys of a column's ExtendedProperties set by the grouping options.</summary>
    public static class Key
    {
        /// <summary>Marks an aoristic grouping column.</summary>
        public const int AoristicGroupKey = 799;
        /// <summary>The field holding the start of each record's time span.</summary>
        public const int AoristicGroupFromKey = 780;
        /// <summary>The field holding the end of each record's time span.</summary>
        public const int AoristicGroupToKey = 781;
    }
}
