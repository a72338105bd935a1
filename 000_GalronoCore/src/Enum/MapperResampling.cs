namespace Galrono.Core.Enum
{
    /// <summary>
    /// A mapper's image resampling setting.
    /// </summary>
    public enum MapperResampling
    {
        MAPPER_RESAMPLE_CUBIC_CONVOLUTION,
        MAPPER_RESAMPLE_NEAREST_NEIGHBOUR
    }
}
