/*
 * Describes a named import template: its import options, well-hole IDs, Append or New mode, depth
 * and well-ID settings, the source and target field lists, and the template's required fields.
 */
namespace LASManager.Models.Template
{
    using System.Collections.Generic;

    public interface ITemplateModel
    {
        IImportOptions ImportOptions { get; set; }
        List<string> WellHoleIDCollection { get; set; }
        string TemplateName { get; set; }

        TemplateType ModeType { get; set; }

        string DepthFrom { get; set; }
        string DepthTo { get; set; }
        string WellId { get; set; }
        
        void ConvertFromFields(List<string> fromFields);
        string[] GetRequiredFields();
        List<string> GetFromFieldsNamesOnly();

        List<IFromField> FromFields { get; set; }
        List<string> ToFields { get; set; }
    }
}
