/*
 * Holds the import settings of one template: source file, well table, parameter and global flags,
 * a resistivity value, a null marker, and aliases for the well ID and depth columns. ApplyFrom
 * copies every setting from another instance.
 */
using System.ComponentModel.Composition;

namespace LASManager.Models.Template
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImportOptions:IImportOptions
    {
        public bool SourceFile { get; set; }
        public bool WellTable { get; set; }
        public bool Parameter { get; set; }
        public bool Global { get; set; }
        public double Resistivity { get; set; }
        public string NullValue { get;  set; }
        public string WellIDAlias { get; set; }
        public string DepthFromAlias { get; set; }
        public string DepthToAlias { get; set; }
        /// <summary>
        /// The values are copied into this object, so the two instances stay separate afterwards. A
        /// null argument throws before any property is set.
        /// </summary>
        public void ApplyFrom(IImportOptions importOptions)
        {
            SourceFile = importOptions.SourceFile;
            WellTable = importOptions.WellTable;
            Parameter = importOptions.Parameter;
            Global = importOptions.Global;
            Resistivity = importOptions.Resistivity;
            NullValue = importOptions.NullValue;
            WellIDAlias = importOptions.WellIDAlias;
            DepthFromAlias = importOptions.DepthFromAlias;
            DepthToAlias = importOptions.DepthToAlias;
        }
    }
}
