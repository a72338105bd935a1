namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// Differentiate what operation a drillhole section has taken
    /// </summary>
    public enum DrillholeSectionOperation
    {
        /// <summary>Unknown operation</summary>
        Unknown = 0,
        /// <summary>The operation of adding a drillhole</summary>
        Add = 1,
        /// <summary>The operation of opening a drillhole</summary>
        Open = 2,
        /// <summary>The operation of closing a drillhole</summary>
        Close = 3,
        /// <summary>The operation of modifying the collar, survey, etc. of drillhole</summary>
        Modify = 4,
        /// <summary>The operation of deleting a drillhole</summary>
        Delete = 5,
        /// <summary>The operation of renaming a drillhole</summary>
        Rename = 6
    }
}
