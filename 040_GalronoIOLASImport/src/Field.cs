/*
 * Holds one column description of an import template (a name, a data type and a size) and reports
 * changes and validation results to bound views. Setting DataType to "Float" empties Size and
 * locks it, and setting IsRequired re-announces DataType and Size so their checks are read again.
 * The IDataErrorInfo indexer checks Size and DataType, records each column's outcome in
 * _validProperties and recomputes IsValid from all recorded outcomes. Equality and hashing compare
 * Name, DataType and Size without regard to case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Galrono.IO.LASImport
{
    public class Field : IField, IEquatable<IField>, INotifyPropertyChanged, IDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the named property; when nothing is subscribed the event
        /// field is null and no call is made.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private bool _isValid;

        /// <summary>
        /// True only when no column checked by the indexer has recorded a failure;
        /// ValidateProperties recomputes it after each check, and it raises no change notification.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set {
                _isValid = value;
            }
        }

        private bool _sizeReadOnly;

        private string _dataType;

        private string _size;

        public bool _isRequired;

        private string _name;
        /// <summary>
        /// Maps each validated column name to whether its last check passed; entries persist, so a
        /// failed column keeps IsValid false until it is checked again and passes.
        /// </summary>
        internal Dictionary<string,bool> _validProperties = new Dictionary<string, bool>();
        /// <summary>
        /// Leaves every property at its default: strings null and IsValid false.
        /// </summary>
        public Field() { }

        public Field(string name, string dataType) : this(name, dataType, "",false) { }

        public Field(string name) : this(name, "", "",false)
        { }


        public Field(string name, string dataType, string size, bool isRequired=true)
        {
            this.Name = name;
            this.IsRequired = isRequired;
            this.DataType = dataType;
            // Comes after DataType: for "Float" the DataType setter empties Size, and this line
            // puts the passed size back while SizeReadOnly stays true.
            this.Size = size;

            _validProperties=new Dictionary<string, bool>();

            IsValid = true;
        }

        public Field(Field copy)
        {
            this.Copy(copy);
        }

        /// <summary>
        /// Does nothing for null. Size is copied before DataType, so copying a "Float" field ends
        /// with Size empty because the DataType setter clears it; the validity dictionary is
        /// assigned by reference, so both fields then share one.
        /// </summary>
        public void Copy(Field copy)
        {
            if (copy == null) return;
            this.Name = copy.Name;
            this.IsRequired = copy.IsRequired;
            this.Size = copy.Size;
            this.DataType = copy.DataType;
            this.SizeReadOnly = copy.SizeReadOnly;
            this._validProperties = copy._validProperties;
        }

        public bool SizeReadOnly
        {
            get { return _sizeReadOnly; }
            set
            {
                _sizeReadOnly = value;
                NotifyPropertyChanged("SizeReadOnly");
            }

        }
        public String DataType
        {
            get { return _dataType; }
            set
            {
                _dataType = value;
                NotifyPropertyChanged("DataType");
                // Ordinal, case-sensitive match: only the exact text "Float" locks and empties
                // Size; any other type unlocks Size without changing its value.
                if (String.CompareOrdinal(_dataType, "Float") == 0)
                {
                    this.SizeReadOnly = true;
                    this.Size = "";
                }
                else
                {
                    this.SizeReadOnly = false;
                }
                NotifyPropertyChanged("Size");
            }
        }

        public String Size
        {
            get { return _size; }
            set
            {
                _size = value;
                NotifyPropertyChanged("Size");
                
            }
        }

        public bool IsRequired
        {
            get { return _isRequired; }
            set {
                _isRequired = value;
                // DataType and Size are re-announced because the indexer's checks for both depend
                // on IsRequired.
                NotifyPropertyChanged("IsRequired");
                NotifyPropertyChanged("DataType");
                NotifyPropertyChanged("Size");
            
            }
        }

        public String Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public override bool Equals(object other)
        {
            if (other == null) return false;
            else
                return this.Equals(other as IField);
        }

        /// <summary>
        /// Names, types and sizes are compared ignoring case, so "Depth"/"Float" equals
        /// "DEPTH"/"float", and two nulls compare equal; IsRequired and SizeReadOnly take no part.
        /// </summary>
        public bool Equals(IField other)
        {
            if (other == null)
            {
                return false;
            }
             
            else
                return ((String.Compare(this.DataType, other.DataType, true) == 0)
                        && (String.Compare(this.Size, other.Size, true) == 0)
                        && (String.Compare(this.Name, other.Name, true) == 0));
        }

        /// <summary>
        /// Starts at 17 and, for each non-null string of the three, computes result*23 plus its
        /// case-insensitive hash, to line up with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 17;
            if (DataType != null) result = result * 23 + StringComparer.CurrentCultureIgnoreCase.GetHashCode(DataType);
            if (Size != null) result = result * 23 + StringComparer.CurrentCultureIgnoreCase.GetHashCode(Size);
            if (Name != null) result = result * 23 + StringComparer.CurrentCultureIgnoreCase.GetHashCode(Name);
            return result;
        }

        public override string ToString()
        {
            return Name;
        }

        #region IDataErrorInfo 

        public string Error
        {
            // No object-level error is reported, only per-column messages from the indexer.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                string error=null;

                switch (columnName)
                {
                    case "Size":
                        // Size is checked only for required "Character" fields; for any other type
                        // the error stays null and the column counts as valid. Example:
                        // "Character", required, Size "300" parses but exceeds 254, so the width
                        // message is returned and IsValid turns false.
                        if (string.Compare(this._dataType, "Character")==0 && IsRequired)
                        {
                            int size;
                            if (int.TryParse(_size, out size) && size >= 1 && size <= 254)
                            {
                                // An empty string, not null, so the column still counts as valid
                                // at the dictionary update below.
                                error = "";
                            }
                            else
                            {
                                error = Properties.Resources.TEMPLATE_WIDTH_ERROR;
                            }
                        }
                        break;
                    case "DataType":
                        if (String.IsNullOrEmpty(_dataType) && IsRequired)
                        {
                            error = "Error";
                        }
                        break;
                    default:
                        break;
                }
                // Every queried column gets an entry, including columns with no rule, which always
                // record true.
                _validProperties[columnName] = String.IsNullOrEmpty(error);
                this.ValidateProperties();
                
                return error;
            }
        }
        #endregion
        private void ValidateProperties()
        {
            IsValid = true;
            foreach (var item in _validProperties.Values)
            {
                if (!item)
                {
                    IsValid = false;
                    break;
                }
            }
        }
    }
}
