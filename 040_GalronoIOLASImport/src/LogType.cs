namespace Galrono.IO.LASImport
{
    /// <summary>
    /// Severity attached to each logged message.
    /// </summary>
    public enum LogType
    {
        Error,
        Info,
        None
    }
}
