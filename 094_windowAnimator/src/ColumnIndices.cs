namespace windowAnimator
{
    /// <summary>
    /// Positions of the range table's columns, in the order AdvancedColoring.SetupDataTableStructure
    /// adds them.
    /// </summary>
    public enum ColumnIndices
    {
        Description,
        LowerBound,
        UpperBound,
        Count,
        Percent
    }
}
