/*
 * Tags passed with each log message: error, info or none.
 */
namespace LASManager.Models.Common
{
    public enum LogType
    {
        Error,
        Info,
        None
    }
}
