/*
 * Holds one LAS template in memory: its name and mode, the well ID and depth field names, the
 * source fields with their types and sizes, the target fields, and the import options.
 * TemplateRepository fills these from XML and writes them back. Both field lists are created on
 * first read, so callers can add to them without setting them first.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;


namespace LASManager.Models.Template
{
    [Export(typeof(ITemplateModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TemplateModel : ITemplateModel
    {
        private List<IFromField> _fromFields;
        private List<string> _toFields;
        private IImportOptions _importOptions;

        [ImportingConstructor]
        public TemplateModel(IImportOptions importOptions)
        {
            _importOptions = importOptions;
        }
        
        public string TemplateName { get; set; }
        public TemplateType ModeType { get; set; }
        public string DepthFrom { get; set; }
        public string DepthTo { get; set; }
        public string WellId { get; set; }
        public List<string>WellHoleIDCollection { get; set; }
        
          

        public void ConvertFromFields(List<string> fromFields)
        {
            // A null list leaves FromFields unchanged. Otherwise the old entries are replaced, and
            // each name gets an empty data type and size, which is the form an Append template
            // stores.
            if (fromFields != null)
            {
                FromFields.Clear();
                foreach (var item in fromFields)
                {
                    FromFields.Add(new FromField { Name=item, DataType="", Size="" });
                }
            }
        }


        /// <summary>
        /// Returns an array containing all required fields i.e. WellId, DepthFrom and DepthTo
        /// </summary>
        /// <returns></returns>
        public string[] GetRequiredFields()
        {
            // The order is fixed as well ID, depth from, depth to. Any field that has not been set
            // appears as a null entry.
            return new[] { WellId, DepthFrom, DepthTo };
        }

        /// <summary>
        /// Returns a collection of FromFields names as a string
        /// </summary>
        /// <returns></returns>
        public List<string> GetFromFieldsNamesOnly()
        {
            var fromFieldsNames = new List<string>();
            foreach (var item in FromFields)
            {
                fromFieldsNames.Add(item.Name);
            }
            return fromFieldsNames;
        }

        public List<IFromField> FromFields
        {
            get
            {
                // This getter never returns null: if the setter was given null, the next read
                // builds a new empty list.
                if (_fromFields == null)
                    _fromFields = new List<IFromField>();
                return _fromFields;
            }
            set { _fromFields = value; }
        }


        public List<string> ToFields
        {
            get
            {
                // Works the same way as FromFields: a null list is replaced by a new empty one on
                // read.
                if (_toFields == null)
                    _toFields = new List<string>();
                return _toFields;
            }
            set { _toFields = value; }
        }

        public IImportOptions ImportOptions
        {
            get { return _importOptions; }
            set { _importOptions = value; }
        }
    }
}
