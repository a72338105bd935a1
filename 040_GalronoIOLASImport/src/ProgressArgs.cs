using System;

namespace Galrono.IO.LASImport
{
    /// <summary>
    /// A progress report: a text message (import) or a percentage (validation).
    /// </summary>
    public class ProgressArgs : EventArgs
    {
        public ProgressArgs(string message)
        {
            Message = message;
        }

        public ProgressArgs(int progress)
        {
            Progress = progress;
        }

        public string Message { get; private set; }

        public int Progress { get; private set; }
    }
}
