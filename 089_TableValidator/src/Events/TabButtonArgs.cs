using System;
using System.Linq;

namespace TableValidator.Events
{
    // This class is inherited from EventArgs and is used to handle the tools tab's buttons
    public class TabButtonArgs : EventArgs
    {
        /// <summary>
        /// Carries the name of the tools-tab button that raised the event.
        /// </summary>
        public TabButtonArgs(string tab)
        {
            Tab = tab;
        }

        public string Tab { get; set; }
    }
}
