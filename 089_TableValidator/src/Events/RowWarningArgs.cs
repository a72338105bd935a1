using System;

namespace TableValidator.Events
{
    /// <summary>
    /// Carries the warning message a table model raises about its rows.
    /// </summary>
    public class RowWarningArgs : EventArgs
    {
        public RowWarningArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
