namespace PointClassification
{
    /// <summary>
    /// What a legend's classes assign to the objects: a colour, a size or a symbol.
    /// </summary>
    public enum ClassificationMethod
    {
        Colour,
        Size,
        Symbol
    }
}
