namespace Galrono.Core.MIController
{
    /// <summary>
    /// Column types as ColumnInfo(table, col, COL_INFO_TYPE) returns them. The files of this
    /// library name them in several ways; each name stands for the same host code.
    /// </summary>
    public enum ColumnType
    {
        Char = 1, CHAR = 1, Character = 1, miColTypeChar = 1, MI_COLTYPE_CHAR = 1,
        Decimal = 2, DECIMAL = 2, miColTypeDecimal = 2, MI_COLTYPE_DECIMAL = 2,
        Float = 3, FLOAT = 3, miColTypeFloat = 3, MI_COLTYPE_FLOAT = 3,
        Integer = 4, INTEGER = 4, miColTypeInt = 4, MI_COLTYPE_INTEGER = 4,
        // INT is the host's SmallInt (MIColumn writes it as "SmallInt").
        SmallInt = 5, INT = 5, miColTypeSmallInt = 5, MI_COLTYPE_SMALLINT = 5,
        Date = 6, DATE = 6, miColTypeDate = 6, MI_COLTYPE_DATE = 6,
        Logical = 7, LOGICAL = 7, miColTypeLogical = 7, MI_COLTYPE_LOGICAL = 7,
        Graphic = 8,
        Time = 37, TIME = 37, miColTypeTime = 37, MI_COLTYPE_TIME = 37,
        DateTime = 38, DATETIME = 38, miColTypeDatetime = 38, MI_COLTYPE_DATETIME = 38,
        // No host code: the host never reports it, and MIColumn gives it no type text.
        LONGCHAR = -2
    }
}
