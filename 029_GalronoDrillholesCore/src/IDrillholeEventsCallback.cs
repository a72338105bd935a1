using System.ServiceModel;

namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// Interface was implemented for callback exposed by server</summary>
    /// <remarks>
    /// * SessionMode is not required. This allows service implementation to
    ///   use the fire and forget approach to send events
    /// * C# event is not supported by WCF callback contracts. Therefore 
    ///   delegates are used as substitute for clients(WCF duplex in this
    ///   case) to receive broadcasted events from service.
    /// </remarks>
    public interface IDrillholeEventsCallback
    {
        /// <summary>
        /// Notify the broadcasting of drillhole project event sent from service
        /// </summary>
        /// <param name="command">Command was sent to all instances</param>
        /// <param name="projectName">Project name</param>
        [OperationContract(IsOneWay = true)]
        void NotifyProjectChanged(DrillholeProjectOperation command, string projectName);

        /// <summary>
        /// Notify the broadcasted drillhole section event sent from service
        /// </summary>
        /// <param name="command">Command was sent to all instances</param>
        /// <param name="sectionName">Drillhole name</param>
        [OperationContract(IsOneWay = true)]
        void NotifySectionChanged(DrillholeSectionOperation command, string sectionName);

        /// <summary>
        /// Notify the termination of drillhole session
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void NotifyShutdown();
    }
}
