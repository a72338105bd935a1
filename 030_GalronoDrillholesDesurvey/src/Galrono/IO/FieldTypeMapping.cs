namespace Galrono.IO
{
    /// <summary>
    /// The kind of value a field holds when a table is copied into the drillhole cache. The
    /// upper-case names are the ones the SQL Compact bulk import switches on; X and Y stand for the
    /// location of the row's map object.
    /// </summary>
    public enum FieldTypeMapping
    {
        String, DateTime, Double, Coordinate, Angle, Integer, Boolean, X, Y,
        fmCharacter = String, CHAR = String, DATE = DateTime, FLOAT = Double, INTEGER = Integer, LOGICAL = Boolean
    }
}
