using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Galrono.IO.LASImport;

namespace LASToolkit.ViewModels
{
    /// <summary>
    /// The templates of one folder and the one being edited, for the template manager window.
    /// </summary>
    public class TemplateManager
    {
        private readonly TemplateRepository _templateRepository;

        public TemplateManager(string templateDirectory)
        {
            _templateRepository = new TemplateRepository(templateDirectory);
            Templates = new ObservableCollection<ITemplate>();
        }

        public ObservableCollection<ITemplate> Templates { get; private set; }

        public ITemplate CurrentTemplate { get; set; }

        /// <summary>
        /// The names that a new template may not take.
        /// </summary>
        public List<string> TemplateNames
        {
            get { return Templates.Select(x => x.Name).ToList(); }
        }

        /// <summary>
        /// Reads the folder again and chooses the named template, or the first when none has that
        /// name (TemplateSelect passes an empty name when nothing is chosen).
        /// </summary>
        public void LoadTemplates(string name)
        {
            Templates = new ObservableCollection<ITemplate>(_templateRepository.GetAllTemplates());
            CurrentTemplate = Templates.FirstOrDefault(x => string.Compare(x.Name, name) == 0) ?? Templates.FirstOrDefault();
        }

        /// <summary>
        /// The new template is listed and chosen; it reaches the folder when it is saved.
        /// </summary>
        public ITemplate AddTemplate(string name, bool append)
        {
            ITemplate template = _templateRepository.Create();
            template.Name = name;
            template.ModeType = append ? TemplateType.Append : TemplateType.New;
            Templates.Add(template);
            CurrentTemplate = template;
            return template;
        }

        /// <summary>
        /// Takes the curves and well identifiers of a LAS file as the choices for the hole ID and
        /// depth fields, and gives the curves as the fields of a new table.
        /// </summary>
        public List<IField> LoadLasFields(IList<string> curves, Dictionary<string, string> wellInfo)
        {
            CurrentTemplate.WellIdentifiers.Clear();
            foreach (string key in wellInfo.Keys)
            {
                CurrentTemplate.WellIdentifiers.Add(key);
            }
            CurrentTemplate.NamedFromFields = new ObservableCollection<string>(curves);
            return curves.Select(x => (IField)new Field(x, "Float", "")).ToList();
        }

        /// <summary>
        /// The fields chosen in the grid replace the template's; Append templates pair each source
        /// field with the table field at the same position.
        /// </summary>
        public bool SaveTemplate(List<IField> fromFields, List<string> toFields)
        {
            CurrentTemplate.FromFields.Clear();
            CurrentTemplate.FromFields.AddRange(fromFields);
            CurrentTemplate.ToFields.Clear();
            CurrentTemplate.ToFields.AddRange(toFields.Select(x => (IField)new Field(x)));
            return _templateRepository.Save(CurrentTemplate);
        }

        /// <summary>
        /// Removes the template file (a template never saved has none) and chooses the first
        /// template left.
        /// </summary>
        public void DeleteTemplate()
        {
            _templateRepository.Delete(CurrentTemplate);
            Templates.Remove(CurrentTemplate);
            CurrentTemplate = Templates.FirstOrDefault();
        }
    }
}
