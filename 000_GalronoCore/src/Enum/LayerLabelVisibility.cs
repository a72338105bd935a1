namespace Galrono.Core.Enum
{
    /// <summary>
    /// Label visibility of a map layer, as LayerInfo(win, layer, LAYER_INFO_LBL_VISIBILITY)
    /// returns it.
    /// </summary>
    public enum LayerLabelVisibility
    {
        Hidden = 1,
        Visible = 3
    }
}
