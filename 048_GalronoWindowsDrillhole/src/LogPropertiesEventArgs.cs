using System;
using System.ComponentModel.Design;

namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// Event arg used when designer wants to view properties of a control properties window.
    /// </summary>
    public class LogPropertiesEventArgs : EventArgs
    {
        /// <summary>
        /// The handler can report its edits through this service. It is null when the designer host
        /// offers no change service.
        /// </summary>
        public IComponentChangeService ComponentChangeService;

        public LogPropertiesEventArgs(IComponentChangeService componentChangeService)
        {
            ComponentChangeService = componentChangeService;
        }
    }
}
