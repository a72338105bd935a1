namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// One item of a downhole display setting: what is drawn beside the traces of a section,
    /// from which table and field, and at which map scale.
    /// </summary>
    public interface IDownholeDisplay
    {
        DownholeDisplayType DownholeType { get; }
        bool Active { get; set; }
        bool IsDirty { get; set; }
        /// <summary>1-based position of the item in its store; the engine sets it on each run.</summary>
        int Slot { get; set; }
        string Table { get; set; }
        string Field { get; set; }
        double MapScale { get; set; }
        bool MapScaleOverride { get; set; }
        double Offset { get; set; }
    }
}
