using System.ServiceModel;

namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// Interface was implemented for the service provider to communicate
    /// with and serve the client being subscribed using IPC
    /// </summary>
    /// <remarks>
    /// * Session is required. Since every instance of clients will need a
    /// unique service object to presist the state
    /// session = server(client1, client2, client3, ...)
    /// * Callback contract will let us use C# events in the parent or hosting 
    /// clients as that is the preferred way for .net client developers to send/
    /// receive notification.
    // ** In order to send the event to all subscribers, the callback is always
    // cached in the service object, which generated it. This can cause problems
    // when a client closes or crashes and does not unsubscribe from the event.
    // The workaround is to always check if the connection to a subscriber is
    // broken and then mark that subscriber as broken, but not removing it from
    // the observers/subscribers data structure.
    /// </remarks>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IDrillholeEventsCallback))]
    public interface IDrillholeEventsService
    {
        /// <summary>
        /// Subscribe the drillhole project event of the service
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SubscribeToProjectChanged();

        /// <summary>
        /// subscribe the drillhole section event of the service
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SubscribeToSectionChanged();

        /// <summary>
        /// Subscribe the shutdown event for drillhole session
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SubscribeToShutdown();

        /// <summary>
        /// Unsubscribe the drillhole project event of the service
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UnsubscribeFromProjectChanged();

        /// <summary>
        /// Unsubscribe the drillhole section event of the service
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UnsubscribeFromSectionChanged();

        /// <summary>
        /// Unsubscribe the shutdown event for drillhole session
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UnsubscribeFromShutdown();

        /// <summary>
        /// Raise drillhole project event from the service
        /// </summary>
        /// <param name="command">Command to be sent to all instances</param>
        /// <param name="projectName">Project name</param>
        [OperationContract(IsOneWay = true)]
        void RaiseDrillholeProjectChanged(DrillholeProjectOperation command, string projectName);

        /// <summary>
        /// Raise drillhole section event from the service
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RaiseDrillholeSectionChanged(DrillholeSectionOperation command, string sectionName);

        /// <summary>
        /// Raise the termination of drillhole session from the service
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RaiseDrillholeShutdown();
    }
}
