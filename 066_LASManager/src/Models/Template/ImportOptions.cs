/*
 * Holds import settings as plain properties: several on/off flags, a null-value string, and
 * aliases for the well ID and depth columns. MEF supplies a fresh instance for each import
 * request.
 */
using System.ComponentModel.Composition;

namespace LASManager.Models.Template
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImportOptions : IImportOptions
    {
        [ImportingConstructor]
        public ImportOptions() { }

        public bool SourceFile { get; set; }
        public bool Global { get; set; }
        public string NullValue { get; set; }
        public bool WellTable { get; set; }
        public bool Parameter { get; set; }
        public string WellIDAlias { get; set; }
        public string DepthFromAlias { get; set; }
        public string DepthToAlias { get; set; }
    }
}
