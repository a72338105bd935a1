namespace Galrono.GraphicsStream
{
    /// <summary>
    /// Keys of the metadata a column carries (in its ExtendedProperties, by the key's number).
    /// </summary>
    public enum Metadata
    {
        /// <summary>The column is a date grouping made from a time span (an aoristic column).</summary>
        DateType = 799
    }
}
