namespace Galrono.Core.MIController
{
    /// <summary>
    /// MapperInfo query codes (026 jEnum.MapperInfo and 038 ConnectionEnums.MapperInfo hold the
    /// same codes under other names).
    /// </summary>
    public enum MAPPER_INFO
    {
        MAPPER_INFO_ZOOM = 1,
        MAPPER_INFO_SCALE = 2,
        MAPPER_INFO_CENTERX = 3,
        MAPPER_INFO_CENTERY = 4,
        MAPPER_INFO_LEFT = 5,
        MAPPER_INFO_BOTTOM = 6,
        MAPPER_INFO_RIGHT = 7,
        MAPPER_INFO_TOP = 8,
        MAPPER_INFO_LAYERS = 9,
        MAPPER_INFO_XYUNIT = 11,
        MAPPER_INFO_DISTUNIT = 12,
        MAPPER_INFO_AREAUNIT = 13,
        MAPPER_INFO_COORDSYS_CLAUSE = 17,
        // The coordinate system's name, which MIMapper hands to MICoordSys as its name.
        MAPPER_INFO_COORDSYS_BOUNDS = 18,
        MAPPER_INFO_DISTTYPE = 20,
        MAPPER_INFO_COORDSYS_CLAUSE_WITH_BOUNDS = 22,
        MAPPER_INFO_IMAGE_REPROJECTION = 25,
        MAPPER_INFO_IMAGE_RESAMPLING = 26
    }
}
