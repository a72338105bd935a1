/*
 * Offers the saved import templates from the repository and tracks the chosen one. Assigning
 * SelectedTemplate looks up the template, publishes a LASTemplateSelected message through the
 * event aggregator and sets a display label for its mode, so every selection change drives
 * ImportViewModel. RefreshTemplates and OpenTemplateManager clear state, reload the names and pick
 * a selection. The IDataErrorInfo indexer sets IsValid, which ImportViewModel reads before
 * importing.
 */
using Caliburn.Micro;
using System.Collections.Generic;
using System.Linq;
using LASManager.Properties;
using LASManager.Utilities;
using System.ComponentModel;
using System.ComponentModel.Composition;
using LASManager.Models.Template;
using LASManager.ViewModels.Template;
using Galrono.WPF.CaliburnMicro;

namespace LASManager.ViewModels.Import
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LASTemplateSelectViewModel : Screen,
        IDataErrorInfo
    {
        
        private ITemplateRepository _templateRepository;
        private IWindowManager _windowManager;
        private TemplateViewModel _templateViewModel;
        private IEventAggregator _events;
        private string _templateType;
        private BindableCollection<string> _templates;
        private string _selectedTemplate;

        
        [ImportingConstructor]
        public LASTemplateSelectViewModel(IEventAggregator events,  ITemplateRepository templateRepository, IWindowManager windowManager, TemplateViewModel templateViewModel)
        {
            _templateRepository = templateRepository;
            _windowManager = windowManager;
         
            _templateViewModel = templateViewModel;
            _events = events;
            
            _validProperties = new Dictionary<string, bool>();
           
        }

        public void OnLoad()
        {
            RefreshTemplates();
        }

        public string DirectoryPath { get; set; }
        
        public string TemplateType 
        { 
            get
            {
                return _templateType;
            }
            set
            {
                _templateType = value;
                NotifyOfPropertyChange(() => TemplateType);
            }
        }
        
        public BindableCollection<string>  Templates
        {
            get 
            { 
                return _templates;
            }
            set
            {
                _templates = value;
                NotifyOfPropertyChange(() => Templates);
            }
        }
        
        /// <summary>
        /// Also clears the shared template editor's fields; IsValid stays false until the indexer
        /// runs again.
        /// </summary>
        public void Clear()
        {
            _validProperties.Clear();
            _templateViewModel.ClearTemplateFields();
            TemplateType = null;
            Templates = null;
            SelectedTemplate = null;
            IsValid = false;
        }

        /// <summary>
        /// Selects the first template, which publishes its message; with no templates the selection
        /// becomes an empty string and the type label is cleared.
        /// </summary>
        public void RefreshTemplates()
        {
            Clear();
            Templates = _templateRepository.GetAll().ToBindableCollection();
            if (Templates != null && Templates.Count > 0)
            {
                SelectedTemplate = Templates[0];
            }
            else { SelectedTemplate = ""; }

            if(string.IsNullOrEmpty(SelectedTemplate))
            {
                TemplateType = null;
            }
        }

        /// <summary>
        /// The template manager is shown modally, and templates may change there, so the list is
        /// reloaded afterwards. The previous name is kept if it still exists, otherwise the first
        /// template is chosen; with no templates the selection stays null from Clear.
        /// </summary>
        public void OpenTemplateManager()
        {
            var currentTemplate = SelectedTemplate;
            _windowManager.ShowDialog(_templateViewModel, null, null);
            Clear();
            Templates = _templateRepository.GetAll().ToBindableCollection();
            
            if (Templates != null && Templates.Count > 0)
            {
                string selection = Templates.Where(s => s == currentTemplate).FirstOrDefault();
                if (selection != null)
                {
                    SelectedTemplate = selection;
                }
                else
                {
                    SelectedTemplate = Templates[0];
                }
            }
        }

        public string SelectedTemplate 
        { 
            get 
            { 
                return _selectedTemplate; 
            }
            set
            {
                _selectedTemplate = value;
                NotifyOfPropertyChange(() => SelectedTemplate);

                // A null selection only raises the notification; a name the repository does not
                // return also publishes nothing and leaves TemplateType unchanged.
                if (_selectedTemplate != null)
                {
                    ITemplateModel template = _templateRepository.Get(_selectedTemplate);
                    if (template != null)
                    {
                        _events.Publish(new LASTemplateSelected() { Template = template });
                        // Any mode other than Append is labelled as New.
                        if(template.ModeType == LASManager.Models.Template.TemplateType.Append)
                        {
                            TemplateType = Resources.TEMPLATE_TYPE_APPEND;
                        }
                        else
                        {
                            TemplateType = Resources.TEMPLATE_TYPE_NEW;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plain auto-property without change notification; it is set by Clear and
        /// ValidateProperties.
        /// </summary>
        public bool IsValid { get; set; }
        
        #region ValidateProperties

        public string Error { get { return null; } }

        /// <summary>
        /// Only SelectedTemplate is validated, and a null or empty value fails; every other name is
        /// recorded as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string error = null;
                switch (columnName)
                {
                    case "SelectedTemplate":
                        {
                            error = string.IsNullOrEmpty(SelectedTemplate) ? Resources.TEMPLATE_SELECT : "";
                            break;
                        }
                }

                _validProperties[columnName] = string.IsNullOrEmpty(error);
                ValidateProperties();
                return error;
            }
        }

        /// <summary>
        /// Holds the last result for each queried property; IsValid is true only when every
        /// recorded result is true.
        /// </summary>
        private Dictionary<string, bool> _validProperties;
        private void ValidateProperties()
        {
            foreach (bool b in _validProperties.Values)
            {
                if (!b)
                {
                    IsValid = false;
                    return;
                }
            }

            IsValid = true;
        }
        #endregion

    }
}
