namespace Galrono.Core.Enum
{
    /// <summary>
    /// A mapper's image reprojection setting (None, Always, Auto).
    /// </summary>
    public enum MapperReprojection
    {
        MAPPER_REPROJECT_NONE,
        MAPPER_REPROJECT_ALWAYS,
        MAPPER_REPROJECT_AUTO
    }
}
