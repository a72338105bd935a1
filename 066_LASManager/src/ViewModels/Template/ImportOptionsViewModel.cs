/*
 * Edits a set of import options in a dialog. It copies the model's values into its own properties
 * on construction or when ImportOptions is assigned, and copies them back, with aliases trimmed,
 * each time ImportOptions is read. Validation runs through IDataErrorInfo: the binding queries the
 * indexer per property, each answer is recorded in _validProperties, and CanOK turns false
 * whenever any recorded property is invalid. The three aliases must be valid identifiers and must
 * differ from each other, and a null value is required while the global option is on. OK closes
 * only while CanOK holds, and Cancel sets CanOK to false before closing.
 */
using Caliburn.Micro;
using LASManager.Models.Template;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;

namespace LASManager.ViewModels.Template
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class ImportOptionsViewModel : Screen, IDataErrorInfo
    {
        /// <summary>
        /// Holds the latest validation result for each property name, filled in as the binding
        /// queries the indexer; SetViewModel resets it to empty.
        /// </summary>
        private Dictionary<string, Boolean> _validProperties;
        private Boolean _allPropertiesValid;
        private IImportOptions _importOptions;
        public bool _showFieldAliases;
        /// <summary>
        /// Follows Global through SetNullOptions and is never written back to the model.
        /// </summary>
        private bool _nullOptions;
        private String _wellIDAlias;
        private String _depthFromAlias;
        private String _depthToAlias;
        private Boolean _sourceFile;
        private string _nullValue;
        private bool _global;
        private bool _wellTable;
        private bool _parameterTable;

        [ImportingConstructor]
        public ImportOptionsViewModel(IImportOptions importOptions)
        {
            DisplayName = "Import Options";
            _importOptions = importOptions;
            SetViewModel(_importOptions);
        }

        /// <summary>
        /// Reading this property has a side effect: it first writes the current view-model values
        /// into the model, so the returned object carries the dialog's edits. Setting it copies the
        /// new model's values in and resets the validation state.
        /// </summary>
        public IImportOptions ImportOptions
        {
            get
            {
                UpdateBackingModel();
                return _importOptions;
            }
            set
            {
                _importOptions = value;
                SetViewModel(_importOptions);
            }
        }

        public bool ShowFieldAliases
        {
            get { return _showFieldAliases; }
            set 
            { 
                _showFieldAliases = value;
                NotifyOfPropertyChange(() => ShowFieldAliases);
            }
        }

        /// <summary>
        /// Null or empty names pass, so the aliases are optional. Otherwise a name must start with
        /// a letter or underscore, followed only by letters, digits or underscores: "Depth_1"
        /// passes, while "1Depth" and "Depth From" fail. The untrimmed text is checked, so "Depth "
        /// with a trailing space fails even though UpdateBackingModel would trim it.
        /// </summary>
        internal string ValidFieldName(string field)
        {
            Regex fieldNameValidator = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

            if (string.IsNullOrEmpty(field))
            {
                return "";
            }

            if (fieldNameValidator.IsMatch(field))
            {
                return "";
            }
            return "Invalid field name.";
        }

        /// <summary>
        /// The flags and the null value are copied as they are. Trim is guarded because it would
        /// throw on a null alias, so null and empty aliases pass through unchanged.
        /// </summary>
        private void UpdateBackingModel()
        {
            _importOptions.SourceFile = SourceFile;
            _importOptions.NullValue = NullValue;
            _importOptions.Global = Global;
            _importOptions.WellTable = WellTable;
            _importOptions.Parameter = ParameterTable;

            if (!string.IsNullOrEmpty(WellIDAlias))
            {
                _importOptions.WellIDAlias = WellIDAlias.Trim();
            }
            else
            {
                _importOptions.WellIDAlias = WellIDAlias;
            }
            if (!string.IsNullOrEmpty(DepthFromAlias))
            {
                _importOptions.DepthFromAlias = DepthFromAlias.Trim();
            }
            else
            {
                _importOptions.DepthFromAlias = DepthFromAlias;
            }

            if (!string.IsNullOrEmpty(DepthToAlias))
            {
                _importOptions.DepthToAlias = DepthToAlias.Trim();
            }
            else
            {
                _importOptions.DepthToAlias = DepthToAlias;
            }
        }

        /// <summary>
        /// Reports a duplicate when columnValue is non-empty and equals one of the other two
        /// non-empty values under string.Compare, which is case-sensitive. For example, "HoleID"
        /// against ("HoleID", "To") is a duplicate, but "HoleID" against "holeid" is not. An empty
        /// columnValue never counts as a duplicate.
        /// </summary>
        private string CheckDupFieldValues(String columnValue, String value1, string value2)
        {
            String message = "";
            List<string> list = new  List<string>();

            if (!string.IsNullOrEmpty(columnValue))
            {
                if (!string.IsNullOrEmpty(value1))
                {
                    list.Add(value1);
                }

                if (!string.IsNullOrEmpty(value2))
                {
                    list.Add(value2);
                }

                // When both other values are empty, the list stays empty and no comparison runs.
                if (list.Count >= 1)
                {
                    if (list.Where(x => string.Compare(x, columnValue) == 0).Any())
                    {
                        message = "Duplicate field name detected.";
                    }
                }
            }
            return message;
        }

        public Boolean NullOptions
        {
            get { return _nullOptions; }
            set 
            {
                _nullOptions = value;
                NotifyOfPropertyChange(() => NullOptions);
            }
        }

        public String WellIDAlias
        {
            get { return _wellIDAlias; }
            set 
            {
                // Each alias setter also notifies the other two aliases so the binding re-queries
                // their errors, letting a duplicate message appear or clear on every affected
                // field at once.
                _wellIDAlias = value;
                NotifyOfPropertyChange(() => WellIDAlias);
                NotifyOfPropertyChange(() => DepthToAlias);
                NotifyOfPropertyChange(() => DepthFromAlias);
            }
        }

        public String DepthFromAlias
        {
            get { return _depthFromAlias; }
            set 
            {
                _depthFromAlias = value;
                NotifyOfPropertyChange(() => DepthFromAlias);
                NotifyOfPropertyChange(() => DepthToAlias);
                NotifyOfPropertyChange(() => WellIDAlias);
            }
        }

        public String DepthToAlias
        {
            get { return _depthToAlias; }
            set 
            {
                _depthToAlias = value;
                NotifyOfPropertyChange(() => DepthToAlias);
                NotifyOfPropertyChange(() => DepthFromAlias);
                NotifyOfPropertyChange(() => WellIDAlias);
            }
        }

        /// <summary>
        /// NullOptions simply mirrors Global.
        /// </summary>
        internal void SetNullOptions()
        {
            if (Global)
            {
                NullOptions = true;
            }
            else
            {
              NullOptions = false;
            }
        }

        /// <summary>
        /// Values are assigned through the properties so that change notifications fire.
        /// </summary>
        private void SetViewModel(IImportOptions importOptions)
        {
            SourceFile = importOptions.SourceFile;
            NullValue = importOptions.NullValue;
            Global = importOptions.Global;
            WellTable = importOptions.WellTable;
            ParameterTable = importOptions.Parameter;
            WellIDAlias = importOptions.WellIDAlias;
            DepthFromAlias = importOptions.DepthFromAlias;
            DepthToAlias = importOptions.DepthToAlias;

            // Validation state is reset after the assignments, so results recorded for a previous
            // model cannot keep CanOK false.
            _validProperties = new Dictionary<String, Boolean>();

            //  Initially valid
            _allPropertiesValid = true;

            // Called once more after all assignments so that NullOptions matches the loaded
            // Global.
            SetNullOptions();
        }

        public Boolean SourceFile
        {
            get { return _sourceFile; }
            set 
            {
                _sourceFile = value;
                // SourceFile and Global both notify NullValue so its error is recomputed, although
                // only Global affects the check in ValidateNullValue.
                NotifyOfPropertyChange(() => SourceFile);
                NotifyOfPropertyChange(() => NullValue);
                SetNullOptions();
            }
        }

        public string NullValue    
        {
            get { return _nullValue; }
            set 
            {
                _nullValue = value;
                NotifyOfPropertyChange(() => NullValue);
            }
        }

        public Boolean Global
        {
            get { return _global; }
            set 
            {
                _global = value;
                NotifyOfPropertyChange(() => Global);
                NotifyOfPropertyChange(() => NullValue);
                SetNullOptions();
            }
        }

        public Boolean WellTable
        {
            get { return _wellTable; }
            set 
            {
                _wellTable = value;
                NotifyOfPropertyChange(() => WellTable);
            }
        }

        public Boolean ParameterTable
        {
            get { return _parameterTable; }
            set 
            {
                _parameterTable = value;
                NotifyOfPropertyChange(() => ParameterTable);
            }
        }

        /// <summary>
        /// The setter notifies only on an actual change, because ValidateProperties sets this on
        /// every indexer query.
        /// </summary>
        public Boolean CanOK
        {
            get { return _allPropertiesValid; }
            set
            {
                if (_allPropertiesValid != value)
                {
                    _allPropertiesValid = value;
                    NotifyOfPropertyChange(() => CanOK);
                }
            }
        }

        #region IDataErrorInfo Members
        /// <summary>
        /// There is no object-level error; all errors are reported per property.
        /// </summary>
        public string Error
        {
            get { return null; }                    
        }

        /// <summary>
        /// The binding calls this for each bound property. Unknown names return null and are
        /// recorded as valid. Each call also recomputes CanOK from every recorded result, so one
        /// invalid property keeps OK disabled until a later query for it returns no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                String errorMessage = null;

                switch (columnName)
                {
                    case ("NullValue"):
                        errorMessage = ValidateNullValue();
                        break;
                    // An invalid name is reported before any duplicate check, so a field shows
                    // only one message at a time.
                    case ("WellIDAlias"):
                        errorMessage = ValidFieldName(WellIDAlias);

                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = CheckDupFieldValues(WellIDAlias, DepthFromAlias, DepthToAlias);
                        }
                        break;
                    case ("DepthFromAlias"):
                        errorMessage = ValidFieldName(DepthFromAlias);

                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = CheckDupFieldValues(DepthFromAlias, WellIDAlias, DepthToAlias);
                        }
                        break;
                    case ("DepthToAlias"):
                        errorMessage = ValidFieldName(DepthToAlias);

                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = CheckDupFieldValues(DepthToAlias, WellIDAlias, DepthFromAlias);
                        }
                        break;
                    default:
                        //  No error.
                        break;
                }
                // Stored before ValidateProperties runs, so the current answer is included in
                // CanOK.
                _validProperties[columnName] = String.IsNullOrEmpty(errorMessage);
                ValidateProperties();
                return errorMessage;
            }
        }

        /// <summary>
        /// A single false entry is enough to disable OK, and an empty dictionary yields true.
        /// </summary>
        private void ValidateProperties()
        {
            foreach (bool valid in _validProperties.Values)
            {
                if (!valid)
                {
                    CanOK = false;
                    return;
                }
            }
            CanOK = true;
        }

        /// <summary>
        /// Only Global makes a value mandatory. With Global true and NullValue "" this returns the
        /// error; with Global false any NullValue, including an empty one, is accepted.
        /// </summary>
        private string ValidateNullValue()
        {
            string errorMessage = null;

            if (Global && string.IsNullOrEmpty(NullValue))
            {
                errorMessage = "A null value must be supplied when global option(s) are enabled.";
            }
            return errorMessage;
        }

        #endregion
        
        /// <summary>
        /// Does nothing while any recorded property is invalid.
        /// </summary>
        public void OK()
        {
            if (CanOK)
            {
                TryCloseAsync();
            }
        }

        public void Cancel()
        {
            CanOK = false;
            TryCloseAsync();
        }

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            return base.OnDeactivateAsync(close, cancellationToken);
        }
    }
}
