namespace Galrono
{
    /// <summary>
    /// Host window types, as WindowInfo(id, WIN_INFO_TYPE) returns them.
    /// </summary>
    public enum WindowType
    {
        Unknown,
        Mapper,
        Browser,
        Layout,
        Graph,
        ButtonPad = 19,
        Toolbar = 25,
        CartLegend = 27,
        ThreeDMap,
        Help = 1001,
        MapBasic,
        Message,
        Ruler = 1007,
        Info,
        Legend,
        Statistics,
        MapInfo
    }
}
