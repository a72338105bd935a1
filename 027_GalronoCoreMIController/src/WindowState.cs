namespace Galrono.Core.MIController
{
    /// <summary>
    /// Window states as WindowInfo(id, WIN_INFO_STATE) returns them (0 is normal).
    /// </summary>
    public enum WindowState
    {
        Min = 1,
        Max = 2
    }
}
