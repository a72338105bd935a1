using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Galrono.IO.LASImport
{
    /// <summary>
    /// An import template: which LAS curves go to which downhole table fields (Append), or which
    /// curves make up a new downhole table (New), with the hole ID and depth curves and the options.
    /// </summary>
    public interface ITemplate
    {
        string Name { get; set; }
        string FilePath { get; set; }
        TemplateType ModeType { get; set; }
        bool IsAppend { get; }
        bool IsDirty { get; set; }

        /// <summary>The well information mnemonic (WELL, UWI or API) whose value is the hole ID.</summary>
        string WellId { get; set; }
        string DepthFrom { get; set; }
        string DepthTo { get; set; }
        ObservableCollection<string> WellIdentifiers { get; }

        /// <summary>LAS curves; in Append mode paired by position with ToFields.</summary>
        List<IField> FromFields { get; }
        List<IField> ToFields { get; }
        ObservableCollection<string> NamedFromFields { get; set; }
        ImportOptions ImportOptions { get; set; }

        /// <summary>WellId, DepthFrom and DepthTo, in that order.</summary>
        string[] GetRequiredFields();
    }
}
