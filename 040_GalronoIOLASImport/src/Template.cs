using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Galrono.IO.LASImport
{
    public class Template : ITemplate
    {
        private readonly List<IField> _fromFields = new List<IField>();
        private readonly List<IField> _toFields = new List<IField>();
        private readonly ObservableCollection<string> _wellIdentifiers = new ObservableCollection<string>();
        private ImportOptions _importOptions = new ImportOptions();

        public string Name { get; set; }
        public string FilePath { get; set; }
        public TemplateType ModeType { get; set; }
        public bool IsDirty { get; set; }
        public string WellId { get; set; }
        public string DepthFrom { get; set; }
        public string DepthTo { get; set; }
        public ObservableCollection<string> NamedFromFields { get; set; }

        public bool IsAppend
        {
            get { return ModeType == TemplateType.Append; }
        }

        public ObservableCollection<string> WellIdentifiers
        {
            get { return _wellIdentifiers; }
        }

        public List<IField> FromFields
        {
            get { return _fromFields; }
        }

        public List<IField> ToFields
        {
            get { return _toFields; }
        }

        public ImportOptions ImportOptions
        {
            get { return _importOptions; }
            set { _importOptions = value; }
        }

        public string[] GetRequiredFields()
        {
            return new[] { WellId, DepthFrom, DepthTo };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
