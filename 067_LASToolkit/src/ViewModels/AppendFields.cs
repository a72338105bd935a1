/*
 * Keeps a list of target-to-source field mappings for a downhole table, together with the source
 * names a user may pick from, where NONE marks an unmapped target. Loaders fill the live
 * FieldCollection and then snapshot it into _fieldCollectionCopy. Filter writes the live choices
 * back into that snapshot and rebuilds the live rows and FromFields from the snapshots, so
 * excluded sources drop out and can return on a later call. A change to any watched row's
 * FromField raises a FieldCollection notice and a dirty DataChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using LASToolkit.Utilities;
using Galrono.IO.LASImport;

namespace LASToolkit.ViewModels
{
    public class AppendFields : INotifyPropertyChanged
    {
        /// <summary>
        /// Sentinel source name for an unmapped target; the GetSelected methods drop rows holding
        /// it.
        /// </summary>
        private const string NONE = "(None)";
        public string _title;
        public ObservableCollection<FromToField> _fieldCollection;
        /// <summary>
        /// Snapshot of the mapping rows that Filter rebuilds the live list from; after Filter, both
        /// lists hold the same row objects.
        /// </summary>
        private ObservableCollection<FromToField> _fieldCollectionCopy;
        private ObservableCollection<string> _fromFields;
        /// <summary>
        /// Full list of source choices including NONE, kept so Filter can derive a reduced dropdown
        /// without losing names.
        /// </summary>
        private ObservableCollection<string> _fromFieldsCopy;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler DataChanged;

        protected virtual void OnDataChanged(EventArgs e)
        {
            var handler = DataChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public AppendFields()
        {
            FieldCollection = new ObservableCollection<FromToField>();
            FromFields = new ObservableCollection<string>();
            // Rows raise changes to this class only once they sit in FieldCollection; setter calls
            // made while a row is being built happen before it is added.
            FieldCollection.CollectionChanged += FieldCollection_CollectionChanged;
            Title = "Downhole Table Fields";
            _fieldCollectionCopy = new ObservableCollection<FromToField>();
            _fromFieldsCopy = new ObservableCollection<string>();
        }

        private void FieldCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (FromToField item in e.NewItems)
                {
                    //Add listener for each item on PropertyChanged event
                    item.PropertyChanged += MyType_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (FromToField item in e.OldItems)
                {
                    //Remove listener for each item on PropertyChanged event
                    item.PropertyChanged -= MyType_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Only FromField changes count as edits, and each one sends its own
        /// DataStateChangedEventArgs with IsDirty set. Setting many rows, as
        /// UpdateFieldCollectionToNone does, therefore raises one event per row.
        /// </summary>
        private void MyType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FromField")
            {
                NotifyPropertyChanged("FieldCollection");
                var evtArgs = new DataStateChangedEventArgs();
                evtArgs.IsDirty = true;
                OnDataChanged(evtArgs);
            }
        }

        public void Clear()
        {
            FromFields.Clear();
            FieldCollection.Clear();
            _fieldCollectionCopy.Clear();
            _fromFieldsCopy.Clear();
        }

        /// <summary>
        /// Fills the snapshot with new row objects made by the FromToField copy constructor, so
        /// edits to live rows reach it only through UpdateCopy. A null source leaves it empty.
        /// </summary>
        private void Copy(ObservableCollection<FromToField> fieldCollection)
        {
            _fieldCollectionCopy.Clear();

            if (fieldCollection == null) return;
            foreach (var item in fieldCollection)
            {
                var fld = new FromToField(item);
                _fieldCollectionCopy.Add(fld);
            }

        }

        /// <summary>
        /// Writes each live row's FromField into the first snapshot row with the same ToField. Live
        /// rows with no match are skipped, and a null or empty live list leaves the snapshot as it
        /// was.
        /// </summary>
        private void UpdateCopy(ObservableCollection<FromToField> fieldCollection)
        {
            if (fieldCollection == null || fieldCollection.Count == 0 || _fieldCollectionCopy == null) return;

            for (int i = 0; i <= fieldCollection.Count() - 1; i++)
            {
                var matchFld = _fieldCollectionCopy.Where(m => string.Compare(m.ToField, fieldCollection[i].ToField) == 0).FirstOrDefault();
                if (matchFld != null)
                    matchFld.FromField = fieldCollection[i].FromField;
            }
            
        }

        /// <summary>
        /// Every target starts unmapped, so [Depth, GR] gives Depth←(None) and GR←(None); the
        /// snapshot is taken afterwards.
        /// </summary>
        public void LoadTableFields(List<string> tableFields)
        {
            if (_fieldCollection != null)
                _fieldCollection.Clear();

            if (_fieldCollectionCopy != null)
                _fieldCollectionCopy.Clear();

            for (int i = 0; i < tableFields.Count; i++)
            {
                _fieldCollection.Add(new FromToField(NONE, tableFields[i]));
            }

            Copy(_fieldCollection);
        }

        /// <summary>
        /// A null list leaves the dropdown as it is. Otherwise the new list replaces FromFields,
        /// NONE is appended if absent, so [A, B] becomes [A, B, (None)], and the result is mirrored
        /// into _fromFieldsCopy for Filter.
        /// </summary>
        public void UpdateFromFieldsDropDown(List<string> fields)
        {
            if (fields == null)
                return;

            FromFields = new ObservableCollection<string>(fields);

            if (!_fromFields.Contains(NONE))
                _fromFields.Add(NONE);

            _fromFieldsCopy.Clear();

            foreach (var fld in _fromFields)
            {
                _fromFieldsCopy.Add(fld);
            }
        }

        /// <summary>
        /// Resets both the live rows and the snapshot rows, so a later Filter cannot bring old
        /// choices back from the snapshot.
        /// </summary>
        public void UpdateFieldCollectionToNone()
        {
            foreach (var fld in FieldCollection)
                fld.FromField = NONE;

            foreach (var fld in _fieldCollectionCopy)
                fld.FromField = NONE;
        }

        public void Filter(params string[] excludeFields)
        {
            if (_fieldCollection == null || excludeFields == null)
                return;

            // Saving the live choices first keeps user edits, because the live list is then
            // cleared and refilled with the snapshot's row objects. A row reset to NONE here is
            // reset in the snapshot too, so it stays unmapped after later calls.
            UpdateCopy(_fieldCollection);
            _fieldCollection.Clear();
            foreach (FromToField fld in _fieldCollectionCopy)
            {
                if (excludeFields.Where(x => (string.Compare(x, fld.FromField) == 0)).Any())
                {
                    fld.FromField = NONE;
                }
                _fieldCollection.Add(fld);
            }
            
            // For example, choices [A, B, C, (None)] filtered by [B] give [A, C, (None)], and a
            // target mapped to B becomes (None). Except also drops duplicates. The setter raises
            // a FromFields change notice.
            FromFields = new ObservableCollection<string>(_fromFieldsCopy.Except(excludeFields));
        }
        

        /// <summary>
        /// Pairs the lists by index: from [A, B] and to [X, Y, Z] give X←A, Y←B, Z←(None). Extra
        /// source names only reach the dropdown. With sources null but targets given, the dropdown
        /// keeps its old contents.
        /// </summary>
        public void LoadFromToFields(List<string> fromFields, List<string> toFields)
        {
            if (fromFields == null && toFields == null)
                return;

            if (_fieldCollection != null)
                _fieldCollection.Clear();

            if (_fieldCollectionCopy != null)
                _fieldCollectionCopy.Clear();

            UpdateFromFieldsDropDown(fromFields);

            for (int i = 0; toFields != null && i < toFields.Count; i++)
            {
                if (fromFields == null || i > (fromFields.Count - 1))
                    FieldCollection.Add(new FromToField(NONE, toFields[i]));
                else
                    FieldCollection.Add(new FromToField(fromFields[i], toFields[i]));
            }

            Copy(_fieldCollection);
        }

        /// <summary>
        /// Both GetSelected methods apply the same test, so their lists line up by index in
        /// FieldCollection order.
        /// </summary>
        public List<string> GetSelectedFromFields()
        {
            return FieldCollection.Select(r => r.FromField).Where(r => r != null && string.CompareOrdinal(r, NONE) != 0).ToList();
        }

        public List<string> GetSelectedToFields()
        {
            return FieldCollection.Where(p => p.FromField != null && string.CompareOrdinal(p.FromField, NONE) != 0).Select(p => p.ToField).ToList();
        }


        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        public ObservableCollection<FromToField> FieldCollection
        {
            get { return _fieldCollection; }
            set
            {
                _fieldCollection = value;
                NotifyPropertyChanged("FieldCollection");
            }
        }


        public ObservableCollection<string> FromFields
        {
            get { return _fromFields; }
            set
            {
                _fromFields = value;
                NotifyPropertyChanged("FromFields");
            }
        }

    }

    public class FromToField : INotifyPropertyChanged
    {
        private string _fromField;
        private string _toField;

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public FromToField(string fromField, string toField)
        {
            FromField = fromField;
            ToField = toField;
        }

        /// <summary>
        /// With a null argument both fields stay null.
        /// </summary>
        public FromToField(FromToField copy)
        {
            Copy(copy);
        }

        public void Copy(FromToField copy)
        {
            if (copy == null)
                return;

            FromField = copy.FromField;
            ToField = copy.ToField;
        }

        public string FromField
        {
            get { return _fromField; }
            set
            {
                _fromField = value;
                NotifyPropertyChanged("FromField");
            }
        }

        public string ToField
        {
            get { return _toField; }
            set
            {
                _toField = value;
                NotifyPropertyChanged("ToField");
            }
        }

    }
}
