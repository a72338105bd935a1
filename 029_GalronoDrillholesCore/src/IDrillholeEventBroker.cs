namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// The broker that broadcasts drillhole events to all drillhole client instances
    /// </summary>
    public interface IDrillholeEventBroker
    {
        /// <summary>
        /// Raise drillhole event
        /// </summary>
        /// <param name="command">Command to be sent to all instances</param>
        /// <param name="projectName">Project name</param>
        void RaiseDrillholeProjectChanged(DrillholeProjectOperation command, string projectName);

        /// <summary>
        /// Raise drillhole event
        /// </summary>
        /// <param name="command">Command to be sent to all instances</param>
        /// <param name="sectionName">Drillhole name</param>
        void RaiseDrillholeSectionChanged(DrillholeSectionOperation command, string sectionName);

        /// <summary>
        /// The subscribe event for drillhole project that has been either 
        /// created, open, modified, closed or deleted
        /// </summary>
        event DrillholeProjectNotifyCallback DrillholeProjectChanged;

        /// <summary>
        /// The subscribe event for drillhole section, like PRODIGY Explorer, 
        /// for a drillhole that has been either added, deleted, modified, opened, 
        /// closed or renamed
        /// </summary>
        event DrillholeSectionNotifyCallback DrillholeSectionChanged;

        /// <summary>
        /// The subscribe event for the shutdown of drillhole session
        /// </summary>
        event DrillholeShutdownNotifyCallback DrillholeShutdown;
    }
}
