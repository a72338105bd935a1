/*
 * Represents one editable template field (name, data type, size and required flag) for binding,
 * and validates it through IDataErrorInfo. The DataType setter ties Size to the type: a type of
 * "Float" makes Size read-only and empty. Each call to the indexer records whether that column
 * passed in a dictionary and recomputes IsValid from every recorded result. IsValid therefore
 * reflects only the columns checked so far. Copy transfers the editable values from another
 * instance.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using System.ComponentModel;
using System.ComponentModel.Composition;
using LASManager.Properties;

namespace LASManager.ViewModels.Template
{
    public class FromFieldViewModel : Screen, IDataErrorInfo
    {
        #region global variables
        private string _fromField;
        private bool _sizeReadOnly;
        private string _dataType;
        private string _size;
        public bool _isRequired;
        /// <summary>
        /// Maps a column name to whether its last check passed. Copy shares this instance by
        /// reference, so results recorded through either object count toward the other's next
        /// IsValid recomputation.
        /// </summary>
        internal Dictionary<string,bool> _validProperties;
        #endregion

        #region properties
        /// <summary>
        /// Starts true and is recomputed only by the indexer: false while any recorded column last
        /// failed.
        /// </summary>
        public bool IsValid { get; set; }
        #endregion
        #region constructors
        public FromFieldViewModel(string fromField, string dataType, string size, bool isRequired)
        {
            FromField = fromField;
            IsRequired = isRequired;
            DataType = dataType;
            // Size is assigned after DataType, so the given size stands even when the type is
            // "Float".
            Size = size;
            _validProperties = new Dictionary<string, bool>();
            IsValid = true;
        }
        
        public FromFieldViewModel(FromFieldViewModel copy)
        {
            Copy(copy);
        }
        #endregion

        #region Screen functions
        public void Copy(FromFieldViewModel copy)
        {
            if (copy == null)
                return;

            FromField = copy.FromField;
            IsRequired = copy.IsRequired;
            Size = copy.Size;
            // Size is assigned before DataType, so a "Float" source leaves the copy with an empty
            // Size.
            DataType = copy.DataType;
            SizeReadOnly = copy.SizeReadOnly;
            _validProperties = copy._validProperties;

        }
        #endregion

        #region bound properties
        public string FromField
        {
            get { return _fromField; }
            set
            {
                _fromField = value;
                NotifyOfPropertyChange(() => FromField);
            }
        }

        public bool SizeReadOnly
        {
            get { return _sizeReadOnly; }
            set
            {
                _sizeReadOnly = value;
                NotifyOfPropertyChange(()=>SizeReadOnly);
            }
        }

        public string DataType
        {
            get { return _dataType; }
            set
            {
                _dataType = value;
                NotifyOfPropertyChange(() => DataType);
                // Ordinal, case-sensitive match: only exactly "Float" locks and clears Size, and
                // any other value, including null, unlocks it.
                if (string.CompareOrdinal(_dataType, "Float") == 0)
                {
                    SizeReadOnly = true;
                    Size = "";
                }
                else
                    SizeReadOnly = false;

                // Raised on both paths so bindings re-query the Size column's validation after a
                // type change, e.g. from "Character" to "Float".
                NotifyOfPropertyChange(()=>Size);
            }
        }

        public string Size
        {
            get { return _size; }
            set
            {
                _size = value;
                NotifyOfPropertyChange(() => Size);
            }
        }

        public Boolean IsRequired
        {
            get { return _isRequired; }
            set
            {
                _isRequired = value;
                NotifyOfPropertyChange(() => IsRequired);
                // The Size and DataType checks both depend on IsRequired, so their validation is
                // re-queried when it changes.
                NotifyOfPropertyChange(()=> DataType);
                NotifyOfPropertyChange(()=>Size);
            }
        }
        #endregion

        #region IDataErrorInfo
        public string Error
        {
            // No object-level error is reported; all messages come from the per-column indexer.
            get { return null; }
        }

        /// <summary>
        /// Returns null when no rule applies, an empty string for a Size that passes, or a resource
        /// message on failure.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                int i;
                switch (columnName)
                {
                    case "Size":
                        // Size is checked only for a required field of type "Character"
                        // (culture-sensitive compare): "12" passes, while "0", "255" or "abc" fail
                        // with the width message.
                        if (string.Compare(_dataType, "Character") == 0)
                        {
                            if (IsRequired)
                            {
                                if (int.TryParse(_size, out i) && i >= 1 && i <= 254)
                                    result = "";
                                else
                                    result = Resources.FIELD_WIDTH_1TO254;
                            }
                        }
                        break;

                    case "DataType":
                        if (string.IsNullOrEmpty(_dataType) && IsRequired)
                            result = Resources.DATA_TYPE_NULL;
                        break;
                }

                // A null or empty result counts as valid, so a column name with no rule is stored
                // as passing.
                _validProperties[columnName] = string.IsNullOrEmpty(result);
                ValidateProperties();
                return result;
            }
        }

        /// <summary>
        /// Stops at the first recorded failure; an empty dictionary leaves IsValid true.
        /// </summary>
        private void ValidateProperties()
        {
            IsValid = true;
            foreach (var _validProperty in _validProperties)
            {
                if (_validProperty.Value == false)
                {
                    IsValid = false;
                    return;
                }
            }
        }
        #endregion
    }
}
