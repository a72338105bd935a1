namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// The roles of a downhole data (assay) table's columns; the X/Y/Z pairs hold the desurveyed
    /// interval ends.
    /// </summary>
    public enum AssayFields
    {
        HoleID, From, To, X_From, Y_From, Z_From, X_To, Y_To, Z_To,
        // assay value columns the structure validation checks
        Au, Cu, Mo, Pb, Zn, Ag
    }
}
