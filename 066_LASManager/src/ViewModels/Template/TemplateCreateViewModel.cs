/*
 * Dialog that asks for a template name. The caller can fill ExistingTemplates to reject names
 * already in use. The name is checked through the IDataErrorInfo indexer for display, and again by
 * OK, which sets Valid and closes only if the name passes. Cancel sets Valid to false and closes,
 * and Valid starts false from construction, so it is true only after OK has accepted a name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using System.ComponentModel.Composition;

namespace LASManager.ViewModels.Template
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TemplateCreateViewModel : Screen, IDataErrorInfo
    {
        private Boolean _valid;
        private Boolean _new;
        private Boolean _append;
        private String _templateName;

        [ImportingConstructor]
        public TemplateCreateViewModel()
        {
            TemplateName = "";
            DisplayName = "Create Template";
            _valid = false;
        }

        /// <summary>
        /// When null, no duplicate check is made; otherwise Contains compares names exactly and
        /// case-sensitively.
        /// </summary>
        public BindableCollection<String> ExistingTemplates { get; set; }

        /// <summary>
        /// Plain property with no change notification; only OK and Cancel assign it.
        /// </summary>
        public Boolean Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        public Boolean New
        {
            get { return _new; }
            set
            {
                _new = value;
                NotifyOfPropertyChange(() => New);
            }
        }

        public Boolean Append
        {
            get { return _append; }
            set
            {
                _append = value;
                NotifyOfPropertyChange(() => Append);
            }
        }

        public String TemplateName
        {
            get { return _templateName; }
            set
            {
                _templateName = value;
                NotifyOfPropertyChange(() => TemplateName);
            }
        }

        #region IDataErrorInfo Members
        public string Error
        {
            get { return null; }                    
        }

        /// <summary>
        /// Only TemplateName is validated, and any other property name gets null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                String errorMessage = null;

                switch (columnName)
                {
                    case ("TemplateName"):
                        errorMessage = ValidateTemplateName();
                        break;
                    default:
                        break;
                }
                return errorMessage;
            }
        }

        /// <summary>
        /// Whitespace-only names such as "   " count as empty. The duplicate check uses the
        /// untrimmed name, so "Main " does not match an existing "Main". Success returns an empty
        /// string, which string.IsNullOrEmpty in OK treats the same as null.
        /// </summary>
        private string ValidateTemplateName()
        {
            if (String.IsNullOrEmpty(TemplateName) || (TemplateName.Trim().Length == 0))
            {
                return "Empty template names are not valid.";
            }

            if ((ExistingTemplates != null) && 
                (ExistingTemplates.Contains(TemplateName))) 
            {
                return "A template with this name already exists.";
            }
            return string.Empty;
        }

        #endregion
        
        /// <summary>
        /// Rechecks the name directly rather than relying on results the indexer produced earlier.
        /// </summary>
        public void OK()
        {
            Valid = string.IsNullOrEmpty(ValidateTemplateName());
            if (Valid)
            {
                TryCloseAsync();
            }
        }

        public void Cancel()
        {
            Valid = false;
            TryCloseAsync();
        }
    }
}
