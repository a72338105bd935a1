namespace Galrono.Core.MIController
{
    /// <summary>
    /// Layer numbers for LayerInfo: the first is 0, the cosmetic layer.
    /// </summary>
    public enum LAYER_INFO
    {
        LAYER_INFO_FIRST = 0
    }
}
