namespace Galrono.Core.Enum
{
    /// <summary>
    /// Host window types, as WindowInfo(id, WIN_INFO_TYPE) returns them.
    /// </summary>
    public enum WindowType
    {
        Mapper = 1,
        MI_WINDOWTYPE_MAP = 1,
        Browser = 2
    }
}
