namespace Galrono.Core.MIController
{
    /// <summary>
    /// WindowInfo query codes (026 jEnum.WindowInfo and 038 ConnectionEnums.WindowInfo hold the
    /// same codes under other names).
    /// </summary>
    public enum WINDOW_INFO
    {
        WIN_INFO_NAME = 1,
        WIN_INFO_TYPE = 3,
        WIN_INFO_WIDTH = 4,
        WIN_INFO_HEIGHT = 5,
        WIN_INFO_WINSTATE = 9,
        WIN_INFO_TABLE = 10,
        WIN_INFO_HWND = 12,
        // The statements that recreate the window (WIN_INFO_CLONEWINDOW).
        WIN_INFO_COMMAND = 15,
        WIN_INFO_EXPORT_BORDER_COLOR = 35
    }
}
