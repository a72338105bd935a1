namespace Galrono.IO.LASImport
{
    /// <summary>
    /// Per-template import settings; the aliases name the hole ID and depth columns of a new table.
    /// </summary>
    public interface IImportOptions
    {
        bool IsDirty { get; set; }
        bool SourceFile { get; set; }
        bool Global { get; set; }
        string NullValue { get; set; }
        bool UseWellTable { get; set; }
        bool UseParameterTable { get; set; }
        string WellIDAlias { get; set; }
        string DepthFromAlias { get; set; }
        string DepthToAlias { get; set; }
        string WellTableName { get; set; }
        string ParameterTableName { get; set; }
    }
}
