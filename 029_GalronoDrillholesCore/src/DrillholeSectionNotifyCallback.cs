namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// Delegate used to notify the drillhole section event received from another instance
    /// </summary>
    /// <param name="command">Command received from other instances</param>
    /// <param name="sectionName">Drillhole name</param>
    public delegate void DrillholeSectionNotifyCallback(DrillholeSectionOperation command, string sectionName);
}
