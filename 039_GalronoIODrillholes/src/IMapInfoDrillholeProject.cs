namespace Galrono.IO.Drillholes
{
    /// <summary>
    /// A drillhole project kept in the host: its folder, connection, cache and setup file.
    /// </summary>
    public interface IMapInfoDrillholeProject : IDrillholeProject
    {
        Galrono.IO.MapInfoProvider.IMapInfoConnection MapInfoConnection { get; }
        string ProjectPath { get; set; }
        string CachePath { get; }
        bool Validate { get; set; }

        bool SaveMetadata();
    }
}
