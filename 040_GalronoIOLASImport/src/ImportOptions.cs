/*
 * Holds the settings for a LAS import and validates them for data-bound UI through the
 * IDataErrorInfo indexer. Each property setter stores its value, raises PropertyChanged for itself
 * and for any properties whose validation depends on it, and marks the object dirty. The binding
 * then asks the indexer for each column's error. The indexer records a pass or fail per column in
 * _validProperties and recomputes IsValid from all recorded results. Equality compares every
 * option, with string options compared case-insensitively, so option sets can be compared or
 * copied between instances.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Galrono.IO.LASImport.Properties;
using System;

namespace Galrono.IO.LASImport
{
    public class ImportOptions : IDataErrorInfo, IImportOptions, IEquatable<IImportOptions>, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by every property setter. The indexer saves and restores it so that validation alone
        /// does not mark the options changed.
        /// </summary>
        private bool _isDirty;
        public bool IsDirty
        {
            get => _isDirty;
            set => _isDirty = value;
        }
        /// <summary>
        /// Backing delegate for PropertyChanged. It is read and replaced only through the
        /// compare-exchange loops below and the snapshot in NotifyPropertyChanged.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEvent;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Lock-free subscribe: build the combined delegate from a snapshot and publish it
                // only if the field still holds that snapshot. If another thread changed the field
                // in between, CompareExchange returns the newer value and the loop retries from
                // it.
                PropertyChangedEventHandler handler = PropertyChangedEvent;
                PropertyChangedEventHandler newHandler;
                do
                {
                    newHandler = handler;
                    PropertyChangedEventHandler contextHandler = (PropertyChangedEventHandler)Delegate.Combine(newHandler, value);
                    handler = Interlocked.CompareExchange(ref PropertyChangedEvent, contextHandler, newHandler);
                } while (handler != newHandler);
            }
            remove
            {
                // Same compare-exchange retry loop as add, using Delegate.Remove. Removing a
                // handler that is not subscribed leaves the delegate unchanged.
                PropertyChangedEventHandler handler = PropertyChangedEvent;
                PropertyChangedEventHandler newHandler;
                do
                {
                    newHandler = handler;
                    PropertyChangedEventHandler contextHandler = (PropertyChangedEventHandler)Delegate.Remove(newHandler, value);
                    handler = Interlocked.CompareExchange(ref PropertyChangedEvent, contextHandler, newHandler);
                } while (handler != newHandler);
            }
        }

        private void NotifyPropertyChanged(String info)
        {
            // Reads the field once into a local so that an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChangedEvent;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        public ImportOptions(IImportOptions import)
        {
            Copy(import);
        }

        public ImportOptions()
        {
            _validProperties = new Dictionary<string, bool>();
        }

        public void Copy(IImportOptions import)
        {
            // A null source leaves every option at its default.
            if (import == null) return;

            SourceFile = import.SourceFile;
            Global = import.Global;
            NullValue = import.NullValue;
            UseWellTable = import.UseWellTable;
            UseParameterTable = import.UseParameterTable;
            WellIDAlias = import.WellIDAlias;
            DepthFromAlias = import.DepthFromAlias;
            DepthToAlias = import.DepthToAlias;
            WellTableName = import.WellTableName;
            ParameterTableName = import.ParameterTableName;
            // Each setter above has just set _isDirty to true, so the source's dirty flag is
            // applied last to make the copy match it. IsValid is not copied; it is recomputed when
            // the indexer next runs.
            IsDirty = import.IsDirty;
        }

        private bool _sourceFile;
        public bool SourceFile
        {
            get { return _sourceFile; }
            set
            {
                _sourceFile = value;
                NotifyPropertyChanged("SourceFile");
                _isDirty = true;
            }
        }

        private bool _isValid;
        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                NotifyPropertyChanged("IsValid");
                _isDirty = true;
            }
        }

        private bool _global;
        public bool Global
        {
            get { return _global; }
            set
            {
                _global = value;
                NotifyPropertyChanged("Global");
                // NullValue's error depends on Global, so bound controls are told to ask the
                // indexer for NullValue again.
                NotifyPropertyChanged("NullValue");
                _isDirty = true;
            }
        }

        private string _nullValue;
        public string NullValue
        {
            get { return _nullValue; }
            set
            {
                _nullValue = value;
                //Have to notify sourcefile here as we are in a radio button context.
                NotifyPropertyChanged("SourceFile");
                NotifyPropertyChanged("NullValue");
                _isDirty = true;
            }
        }

        private bool _useWellTable;
        public bool UseWellTable
        {
            get { return _useWellTable; }
            set
            {
                _useWellTable = value;
                NotifyPropertyChanged("UseWellTable");
                _isDirty = true;
            }
        }

        private bool _useParameterTable;
        public bool UseParameterTable
        {
            get { return _useParameterTable; }
            set
            {
                _useParameterTable = value;
                NotifyPropertyChanged("UseParameterTable");
                _isDirty = true;
            }
        }

        private string _wellIDAlias;
        public string WellIDAlias
        {
            get { return _wellIDAlias; }
            set
            {
                // All three aliases are checked against each other for duplicates, so changing one
                // must re-trigger validation of the other two.
                _wellIDAlias = value;
                NotifyPropertyChanged("WellIDAlias");
                NotifyPropertyChanged("DepthFromAlias");
                NotifyPropertyChanged("DepthToAlias");
                _isDirty = true;

            }
        }

        private string _depthFromAlias;
        public string DepthFromAlias
        {
            get { return _depthFromAlias; }
            set
            {
                _depthFromAlias = value;
                NotifyPropertyChanged("DepthFromAlias");
                NotifyPropertyChanged("DepthToAlias");
                NotifyPropertyChanged("WellIDAlias");

                _isDirty = true;
            }
        }

        private string _depthToAlias;
        public string DepthToAlias
        {
            get { return _depthToAlias; }
            set
            {
                _depthToAlias = value;
                NotifyPropertyChanged("DepthToAlias");
                NotifyPropertyChanged("DepthFromAlias");
                NotifyPropertyChanged("WellIDAlias");

                _isDirty = true;
            }
        }

        private string _wellTableName;
        public string WellTableName
        {
            get
            {
                // A null or empty name falls back to "Well" and is stored on first read. Setting
                // "" and then reading returns "Well", so Equals and GetHashCode see the default
                // and never a null.
                if (string.IsNullOrEmpty(_wellTableName))
                {
                    _wellTableName = "Well";
                }
                return _wellTableName;
            }
            set
            {
                _wellTableName = value;
                NotifyPropertyChanged("WellTableName");
                _isDirty = true;

            }
        }

        private string _parameterTableName;
        public string ParameterTableName
        {
            get
            {
                // Same lazy default as WellTableName, here "Parameter".
                if (string.IsNullOrEmpty(_parameterTableName))
                {
                    _parameterTableName = "Parameter";
                }
                return _parameterTableName;
            }

            set
            {
                _parameterTableName = value;
                NotifyPropertyChanged("ParameterTableName");
                _isDirty = true;
            }
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return false;
            // An object that does not implement IImportOptions becomes null through "as" and so
            // compares unequal.
            return Equals(other as IImportOptions);
        }

        public bool Equals(IImportOptions other)
        {
            if (other == null)
            {
                return false;
            }
            // The string options use ignore-case comparison, so a NullValue of "-999.25" matches
            // itself and an alias "DEPTH" equals "depth". Two null strings compare equal.
            return SourceFile == other.SourceFile &&
                   Global == other.Global &&
                   String.Compare(NullValue, other.NullValue, true) == 0 &&
                   UseWellTable == other.UseWellTable &&
                   UseParameterTable == other.UseParameterTable &&
                   String.Compare(WellTableName, other.WellTableName, true) == 0 &&
                   String.Compare(ParameterTableName, other.ParameterTableName, true) == 0 &&
                   String.Compare(WellIDAlias, other.WellIDAlias, true) == 0 &&
                   String.Compare(DepthFromAlias, other.DepthFromAlias, true) == 0 &&
                   String.Compare(DepthToAlias, other.DepthToAlias, true) == 0;

        }
        internal string ValidFieldName(string field)
        {
            // Accepts identifier-style names: a letter or underscore first, then letters, digits
            // or underscores. For example, "Depth_1" and "_id" pass, while "1Depth" and "Well ID"
            // return the invalid-name message.
            Regex regex = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");
            // An empty alias is not reported here; it passes this check.
            if (string.IsNullOrEmpty(field))
            {
                return "";
            }
            if (regex.IsMatch(field))
            {
                return "";
            }
            return Resources.OPTIONS_INVALID_FIELD_NAME;

        }

        /// <summary>
        /// Returns the duplicate message when columnValue equals either non-empty sibling value.
        /// Comparison is case-sensitive, so WellIDAlias "HOLE" with DepthFromAlias "HOLE" is a
        /// duplicate, but "HOLE" with "hole" is not.
        /// </summary>
        internal string CheckDupFieldValues(string columnValue, string value1, string value2)
        {
            String result = "";
            if (!String.IsNullOrEmpty(columnValue))
            {
                var list = new List<string>();
                if (!string.IsNullOrEmpty(value1)) list.Add(value1);
                if (!string.IsNullOrEmpty(value2)) list.Add(value2);
                // If 0 items no duplicates to be found.
                if (list.Count < 1) return result;

                if (list.Where(x => String.Compare(x, columnValue) == 0).Any())
                {
                    result = Resources.OPTIONS_DUP_FIELD_NAME;
                }
            }
            return result;
        }
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // Seed 17, multiplier 23 combine; unchecked lets the products wrap on overflow
                // instead of throwing. Null strings are skipped rather than hashed.
                int hash = 17;
                // Suitable nullity checks etc, of course :)
                hash = hash * 23 + SourceFile.GetHashCode();
                hash = hash * 23 + Global.GetHashCode();
                if (NullValue != null) hash = hash * 23 + NullValue.GetHashCode();
                hash = hash * 23 + UseWellTable.GetHashCode();
                hash = hash * 23 + UseParameterTable.GetHashCode();
                if (ParameterTableName != null) hash = hash * 23 + ParameterTableName.GetHashCode();
                if (WellTableName != null) hash = hash * 23 + WellTableName.GetHashCode(); ;
                if (WellIDAlias != null) hash = hash * 23 + WellIDAlias.GetHashCode(); ;
                if (DepthFromAlias != null) hash = hash * 23 + DepthFromAlias.GetHashCode(); ;
                if (DepthToAlias != null) hash = hash * 23 + DepthToAlias.GetHashCode(); ;
                return hash;
            }
        }

        /// <summary>
        /// No object-level error is reported; all errors come from the per-column indexer.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Maps each column name that the indexer has been asked about to whether its last
        /// validation passed. Columns not handled by the switch record a result of null and so
        /// count as valid.
        /// </summary>
        internal Dictionary<string, bool> _validProperties = new Dictionary<string, bool>();

        public string this[string columnName]
        {
            get
            {
                string result = null;
                // Each alias must first be a valid field name; the duplicate check runs only if
                // that passes, so at most one message is returned.
                switch (columnName)
                {
                    case "NullValue":
                        result = ValidateNullValue();
                        break;
                    case "WellIDAlias":
                        result = ValidFieldName(WellIDAlias);
                        if (string.IsNullOrEmpty(result))
                        {
                            result = CheckDupFieldValues(WellIDAlias, DepthFromAlias, DepthToAlias);
                        }
                        break;
                    case "DepthFromAlias":
                        result = ValidFieldName(DepthFromAlias);
                        if (string.IsNullOrEmpty(result))
                        {
                            result = CheckDupFieldValues(DepthFromAlias, WellIDAlias, DepthToAlias);
                        }
                        break;

                    case "DepthToAlias":
                        result = ValidFieldName(DepthToAlias);
                        if (string.IsNullOrEmpty(result))
                        {
                            result = CheckDupFieldValues(DepthToAlias, WellIDAlias, DepthFromAlias);
                        }
                        break;
                }
                // ValidateProperties sets IsValid, whose setter marks the object dirty, so the
                // prior dirty state is restored afterwards.
                bool wasDirty = _isDirty;
                _validProperties[columnName] = string.IsNullOrEmpty(result);
                ValidateProperties();
                _isDirty = wasDirty;
                return result;
            }
        }

        private void ValidateProperties()
        {
            // IsValid is set to true before the scan and then to false on the first failure, so a
            // failing state raises two IsValid notifications.
            IsValid = true;    // Assume we have valid properties until we prove otherwise.
            foreach (var validProperty in _validProperties.Values)
            {
                if (!validProperty)
                {
                    IsValid = false;
                    return;
                }
            }
        }

        private string ValidateNullValue()
        {
            string result = null;
            // A null value is required only when Global is set; otherwise any value, including
            // empty, passes.
            if (Global)
            {
                if (string.IsNullOrEmpty(NullValue))
                {
                    result = Resources.OPTIONS_NULL_VALUE_REQUIRED;
                    return result;
                }

                // Possible LAS null values ( -999.25 -999 -9999)
                Regex regex = new Regex(@"^-?[0-9]\d*(\.\d+)?$");
                // Requires an optional minus sign, one or more digits, and an optional fraction
                // with at least one digit. So "-999.25" and "0" pass, while "-999." and ".5" and
                // "+5" fail.
                if (!regex.IsMatch(NullValue))
                {
                    result = Resources.TEMPLATE_NULL_VALUE_NUMERIC;
                    return result;
                }
            }
            return result;
        }

    }
}
