namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// Differentiate what operation a drillhole project has taken
    /// </summary>
    public enum DrillholeProjectOperation
    {
        /// <summary>Unknown operation</summary>
        Unknown = 0,
        /// <summary>The operation of creating a drillhole project</summary>
        Create = 1,
        /// <summary>The operation of opening a drillhole project</summary>
        Open = 2,
        /// <summary>The operation of closing a drillhole project</summary>
        Close = 3,
        /// <summary>The operation of modifying the information of drillhole project</summary>
        Modify = 4,
        /// <summary>The operation of deleting a drillhole project</summary>
        Delete = 5
    }
}
