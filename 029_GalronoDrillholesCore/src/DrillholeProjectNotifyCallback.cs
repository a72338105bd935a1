namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// Delegate used to notify the drillhole project event received from another instance
    /// </summary>
    /// <param name="command">Command received from other instances</param>
    /// <param name="projectName">Project name</param>
    public delegate void DrillholeProjectNotifyCallback(DrillholeProjectOperation command, string projectName);
}
