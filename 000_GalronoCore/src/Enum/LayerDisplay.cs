namespace Galrono.Core.Enum
{
    /// <summary>
    /// Map layer display modes, as LayerInfo(win, layer, LAYER_INFO_DISPLAY) returns them:
    /// off, graphic (the layer's own styles) and global (one style for the whole layer).
    /// </summary>
    public enum LayerDisplay
    {
        Hidden = 0,
        Graphic = 1,
        Exclusive = 2
    }
}
