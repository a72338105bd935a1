using System;
using System.Windows.Forms;

namespace TableValidator.Exceptions
{
    // Exception class for control state erros
    class InconsistentStateException : Exception  
    {
        /// <summary>
        /// Thrown when a control's state does not hold together.
        /// </summary>
        public InconsistentStateException() : base() {}
        public InconsistentStateException(string message) : base(message) { }
    }
}
