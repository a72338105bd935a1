namespace Galrono.Core.MIController
{
    /// <summary>
    /// Table types as TableInfo(table, TAB_INFO_TYPE) returns them; Selection has no host code.
    /// </summary>
    public enum TableType
    {
        Selection = 0,
        Base = 1,
        Result = 2,
        View = 3,
        Image = 4,
        Linked = 5
    }
}
