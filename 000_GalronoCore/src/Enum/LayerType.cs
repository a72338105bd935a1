namespace Galrono.Core.Enum
{
    /// <summary>
    /// Map layer types, as LayerInfo(win, layer, LAYER_INFO_TYPE) returns them.
    /// </summary>
    public enum LayerType
    {
        Normal = 0,
        Cosmetic = 1,
        Image = 2,
        Thematic = 3,
        Grid = 4
    }
}
