namespace Galrono.IO.LASImport
{
    /// <summary>
    /// Sink for import progress and error messages.
    /// </summary>
    public interface ILog
    {
        void LogInfo(string text, LogType logType);
    }
}
