using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;

namespace Galrono.Drillholes.Core
{
    /// <summary>
    /// Implementation for <see cref="IDrillholeEventBroker"/></summary>
    public class DrillholeEventBroker : IDrillholeEventsCallback, IDrillholeEventBroker
    {
        #region Member Variables

        private readonly SynchronizationContext _syncContext;
        private DuplexChannelFactory<IDrillholeEventsService> _pipeFactory;
        private bool _isTerminate;
        private IDrillholeEventsService _broker;
        private DrillholeProjectNotifyCallback _projectNotifyCallback;
        private DrillholeSectionNotifyCallback _sectionNotifyCallback;
        private DrillholeShutdownNotifyCallback _shutdownNotifyCallback;

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DrillholeEventBroker"/> class.
        /// </summary>
        /// <param name="name">Name of this instance</param>
        public DrillholeEventBroker(string name)
        {
            // Saving the thread handle for sync operations for drillhole events handled by other clients
            _syncContext = SynchronizationContext.Current;
            // Notifications are posted to this context, so without one handlers would run on
            // service threads; the constructor refuses to continue.
            if (_syncContext == null)
            {
                throw new Exception("DrillholeEventBroker constructor should be called from a UI thread.");
            }

            // Start the factory
            string serveraddress = string.Format(CultureInfo.InvariantCulture, "net.pipe://{0}/{1}{2}",
                IpcAddressConstants.PortName, IpcAddressConstants.ObjectUri, Marshal.SizeOf(typeof(IntPtr)));
            // No transport security and an unlimited receive timeout keep an idle subscriber's
            // session open for as long as the process waits for events.
            NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
            {
                ReceiveTimeout = TimeSpan.MaxValue
            };

            // The broker itself is the callback instance, so every Notify* call from the service
            // arrives on this object for the life of the factory.
            _pipeFactory = new DuplexChannelFactory<IDrillholeEventsService>(this, pipeBinding, new EndpointAddress(serveraddress));

            // Get the interface
            _broker = _pipeFactory.CreateChannel();
        }

        #endregion Constructor

        #region IDrillholeEventBroker Implementations

        /// <summary>
        /// The subscribe event for drillhole project that has been either 
        /// created, open, modified, closed or deleted
        /// </summary>
        public event DrillholeProjectNotifyCallback DrillholeProjectChanged
        {
            add
            {
                _projectNotifyCallback += value; 
                // The service is told once per handler added, so two handlers mean two subscribe
                // calls; the local delegate is updated first so no notification is lost between
                // the two steps.
                _broker.SubscribeToProjectChanged();
            }
            remove
            {
                _projectNotifyCallback -= value;
                // After shutdown only the local delegate is changed; no unsubscribe call is sent
                // to the service.
                if (!_isTerminate)
                {
                    _broker.UnsubscribeFromProjectChanged();
                }
            }
        }

        /// <summary>
        /// The subscribe event for drillhole section, like PRODIGY Explorer, 
        /// for a drillhole that has been either added, deleted, modified,
        /// opened, closed or renamed
        /// </summary>
        public event DrillholeSectionNotifyCallback DrillholeSectionChanged
        {
            add 
            {
                _sectionNotifyCallback += value; 
                _broker.SubscribeToSectionChanged();
            }
            remove
            {
                _sectionNotifyCallback -= value;
                // After shutdown only the local delegate is changed; no unsubscribe call is sent
                // to the service.
                if (!_isTerminate)
                {
                    _broker.UnsubscribeFromSectionChanged();
                }
            }
        }

        /// <summary>
        /// The subscribe event for the shutdown of drillhole session
        /// </summary>
        public event DrillholeShutdownNotifyCallback DrillholeShutdown
        {
            add 
            { 
                _shutdownNotifyCallback += value; 
                _broker.SubscribeToShutdown(); 
            }
            remove
            {
                _shutdownNotifyCallback -= value;
                // After shutdown only the local delegate is changed; no unsubscribe call is sent
                // to the service.
                if (!_isTerminate)
                {
                    _broker.UnsubscribeFromShutdown();
                }
            }
        }

        #endregion IDrillholeEventBroker Implementations

        #region IDrillholeEventsCallback Implementations

        /// <summary>
        /// Notify a project event from another client
        /// </summary>
        /// <param name="command">Command received from other instances</param>
        /// <param name="projectName">Project name</param>
        public void NotifyProjectChanged(DrillholeProjectOperation command, string projectName)
        {
            // Copy the delegate first so a concurrent remove cannot null it between the check and
            // the invoke.
            DrillholeProjectNotifyCallback callback = _projectNotifyCallback;
            if (callback != null)
            {
                // The constructor always sets this context, so the direct invoke below runs only
                // if that rule changes.
                if (_syncContext != null)
                {
                    // Post queues the handler on the UI thread and returns at once; the one-way
                    // callback never waits for the handler, and an exception thrown there surfaces
                    // on the UI thread, not in the service.
                    _syncContext.Post((param) =>
                    {
                        callback.Invoke(command, projectName);
                    }, null);
                }
                else
                {
                    callback.Invoke(command, projectName);
                }
            }
        }

        /// <summary>
        /// Notify a drillhole event from another client
        /// </summary>
        /// <param name="command">Command received from other instances</param>
        /// <param name="sectionName">Drillhole name</param>
        public void NotifySectionChanged(DrillholeSectionOperation command, string sectionName)
        {
            // Copy the delegate first so a concurrent remove cannot null it between the check and
            // the invoke.
            DrillholeSectionNotifyCallback callback = _sectionNotifyCallback;
            if (callback != null)
            {
                if (_syncContext != null)
                {
                    _syncContext.Post((param) =>
                    {
                        callback.Invoke(command, sectionName);
                    }, null);
                }
                else
                {
                    callback.Invoke(command, sectionName);
                }
            }
        }

        /// <summary>
        /// Notify the termination of drillhole session
        /// </summary>
        public void NotifyShutdown()
        {
            // Set before dispatching so that handlers unsubscribing inside the shutdown callback
            // skip the unsubscribe calls and later Raise* calls are dropped instead of being sent.
            _isTerminate = true;
            // Copy the delegate first so a concurrent remove cannot null it between the check and
            // the invoke.
            DrillholeShutdownNotifyCallback callback = _shutdownNotifyCallback;
            if (callback != null)
            {
                if (_syncContext != null)
                {
                    _syncContext.Post((param) =>
                    {
                        callback.Invoke();
                    }, null);
                }
                else
                {
                    callback.Invoke();
                }
            }
        }

        #endregion IDrillholeEventsCallback Implementations

        #region Methods

        /// <summary>
        /// Close the name pipe for client and server usage
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Close()
        {
            // Release underlying channels
            if (_pipeFactory != null)
            {
                try
                {
                    _pipeFactory.Close();
                    // Cleared only after a successful close; if Close throws, the factory is kept
                    // and a later Close tries again.
                    _pipeFactory = null;
                }
                catch (Exception e)
                {
                    // This service is meant to handle its own bad state and not propagate
                    // bad state issues(e.g. unstable network) to onto its applications,
                    // especially in the scope of deregistration for which there are no callers
                    // to retry/log on behalf of this service.  Therefore we just capture the exception.
                    System.Diagnostics.Debug.WriteLine("Unable to close the service reference for Close() - {0}", e.GetType().FullName);
                    // Failures are swallowed in normal runs and only break into an attached
                    // debugger.
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                }
            }
        }

        /// <summary>
        /// Raise drillhole event
        /// </summary>
        /// <param name="command">Command to be sent to all instances</param>
        /// <param name="projectName">Project name</param>
        public void RaiseDrillholeProjectChanged(DrillholeProjectOperation command, string projectName)
        {
            // Once shutdown has been received, raising is silently ignored rather than sent.
            if (!_isTerminate)
            {
                _broker.RaiseDrillholeProjectChanged(command, projectName);
            }
        }

        /// <summary>
        /// Raise drillhole event
        /// </summary>
        /// <param name="command">Command to be sent to all instances</param>
        /// <param name="sectionName">Drillhole name</param>
        public void RaiseDrillholeSectionChanged(DrillholeSectionOperation command, string sectionName)
        {
            // Once shutdown has been received, raising is silently ignored rather than sent.
            if (!_isTerminate)
            {
                _broker.RaiseDrillholeSectionChanged(command, sectionName);
            }
        }

        #endregion Methods
    }
}
