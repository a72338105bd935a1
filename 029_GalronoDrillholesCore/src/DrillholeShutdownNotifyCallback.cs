namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// Delegate used to notify the shutdown event of drillhole service
    /// </summary>
    public delegate void DrillholeShutdownNotifyCallback();
}
