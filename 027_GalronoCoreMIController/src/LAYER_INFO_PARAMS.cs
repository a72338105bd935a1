namespace Galrono.Core.MIController
{
    /// <summary>
    /// LayerInfo query codes (026 jEnum.LayerInfo holds them under other names).
    /// </summary>
    public enum LAYER_INFO_PARAMS
    {
        LAYER_INFO_NAME = 1
    }
}
