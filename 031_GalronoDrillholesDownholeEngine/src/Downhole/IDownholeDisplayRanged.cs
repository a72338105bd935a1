namespace Galrono.Drillholes.Downhole
{
    /// <summary>
    /// A display drawn over a value range; UpdateMinMax resets the range to the field's values.
    /// </summary>
    public interface IDownholeDisplayRanged
    {
        double MinDisplayValue { get; set; }
        double MaxDisplayValue { get; set; }
        void UpdateMinMax();
    }
}
