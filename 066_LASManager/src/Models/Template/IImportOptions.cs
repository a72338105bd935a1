/*
 * Import settings: flags for source file, global, well table and parameter data, a null-value
 * text, and aliases for well ID and depths.
 */
namespace LASManager.Models.Template
{
    public interface IImportOptions
    {
        bool SourceFile { get; set; }
        string NullValue { get; set; }
        bool Global { get; set; }
        bool WellTable { get; set; }
        bool Parameter { get; set; }
        string WellIDAlias { get; set; }
        string DepthFromAlias { get; set; }
        string DepthToAlias { get; set; }
    }
}
