namespace Galrono.Core.MIController
{
    /// <summary>
    /// Distance calculation of a mapper, as MapperInfo(id, MAPPER_INFO_DIST_CALC_TYPE) returns it
    /// (0 is spherical).
    /// </summary>
    public enum DistanceType
    {
        DISTANCE_TYPE_CARTESIAN = 1
    }
}
