/*
 * Keeps a list of fields for display and editing, and reports each edit as a dirty-data event.
 * LoadFields fills the visible FieldCollection and snapshots it into a private copy that holds
 * every field. Filter first writes the visible edits back into that copy by name, then rebuilds
 * the visible list from the copy without the excluded names, so hidden fields keep their settings.
 * Item-level PropertyChanged listeners are attached as fields enter the visible collection.
 * Changes to IsRequired, Size or DataType are turned into a FieldCollection refresh plus a
 * DataChanged event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using LASToolkit.Utilities;
using Galrono.IO.LASImport;

namespace LASToolkit.ViewModels
{
    public class NewFields: INotifyPropertyChanged
    {
        /// <summary>
        /// Master list used by Filter; after a Filter the visible collection holds these same
        /// instances rather than separate objects.
        /// </summary>
        private ObservableCollection<Field>  _fieldCollectionCopy;
        private ObservableCollection<Field> _fieldCollection;
        private ObservableCollection<string> _dataTypeCollection;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler DataChanged;
        protected virtual void OnDataChanged(EventArgs e)
        {
            // Reading the delegate into a local first means a handler that unsubscribes between
            // the null check and the call cannot cause a null invocation.
            EventHandler handler = DataChanged;
            if (handler != null)
                handler(this, e);
        }

        private void NotifyPropertyChanged(String info) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public NewFields() {
            FieldCollection = new ObservableCollection<Field>();
            // Only this constructor-created collection gets the hook, so item listeners follow
            // adds and removes on it.
            FieldCollection.CollectionChanged += this.FieldCollection_CollectionChanged;

            DataTypeCollection = new ObservableCollection<string>();
            // These two strings are the only choices offered for a field's data type.
            DataTypeCollection.Add("Character");
            DataTypeCollection.Add("Float");

            _fieldCollectionCopy = new ObservableCollection<Field>();
        }

        void FieldCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Field item in e.NewItems)
                {
                    //Add listener for each item on PropertyChanged event
                    item.PropertyChanged +=  MyType_PropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Field item in e.OldItems)
                {
                    //Remove listener, to avoid memory leaks
                    item.PropertyChanged -= MyType_PropertyChanged;
                }   
            }
        }

        /// <summary>
        /// Each assignment goes through MyType_PropertyChanged if Field raises PropertyChanged for
        /// IsRequired, so selecting all of n fields can produce n DataChanged events.
        /// </summary>
        public void SelectAllFields(bool setall)
        {
            foreach (Field fld in _fieldCollection)
            {                
                if (setall)
                    fld.IsRequired = true;
                else
                    fld.IsRequired = false;
            }    
        }

        //Note: does a deep copy
        private void Copy(ObservableCollection<Field> fieldCollection)
        {
            _fieldCollectionCopy.Clear();

            if (fieldCollection == null)
                return;

            foreach (Field fld in fieldCollection)
            {
                Field fieldCopy = new Field(fld);
                _fieldCollectionCopy.Add(fieldCopy);
            }
        }

        /// <summary>
        /// Every one of the three tracked property names has the same effect, and any other
        /// property name is ignored, so no dirty event is raised for it.
        /// </summary>
        void MyType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsRequired")
            {                
                NotifyPropertyChanged("FieldCollection");

                DataStateChangedEventArgs state = new DataStateChangedEventArgs();
                state.IsDirty = true;

                OnDataChanged(state);
            }
            else
                if (e.PropertyName == "Size")
                {                    
                    NotifyPropertyChanged("FieldCollection");

                    var state = new DataStateChangedEventArgs();
                    state.IsDirty = true;

                    OnDataChanged(state);
                }
                else
                    if (e.PropertyName == "DataType")
                    {                        
                        NotifyPropertyChanged("FieldCollection"); //Must refresh here - both Size and DataType change together

                        var state = new DataStateChangedEventArgs();
                        state.IsDirty = true;

                        OnDataChanged(state);
                    }
        }

        /// <summary>
        /// Only fields that are both required and invalid fail the check; an unrequired invalid
        /// field, an empty list or a null collection all give true.
        /// </summary>
        public bool IsValid()
        {
            bool isValid = true;
            
            if (_fieldCollection != null)
            {
                if (_fieldCollection.Where(x => x.IsValid == false && x.IsRequired == true).Any())
                {
                    isValid = false;
                }               
            }

            return isValid;
        }

        public ObservableCollection<Field> FieldCollection
        {
            get { return _fieldCollection; }
            set
            {
                _fieldCollection = value;
                NotifyPropertyChanged("FieldCollection");
            }
        }

        public ObservableCollection<String> DataTypeCollection { 
            get 
            {          
                return _dataTypeCollection; 
            }
            set
            {
                _dataTypeCollection = value;
                NotifyPropertyChanged("DataTypeCollection");
            }
        }

        /// <summary>
        /// Writes the current visible values onto the copy entry with the same name, using a
        /// case-sensitive comparison; with duplicate names only the first copy entry is updated.
        /// </summary>
        private void UpdateCopy(ObservableCollection<Field> fieldCollection)
        {
            // A null or empty visible list leaves the copy untouched, so it keeps its last known
            // values.
            if (fieldCollection == null || fieldCollection.Count == 0 || _fieldCollectionCopy == null)
                return;

            for (int i = 0; i < fieldCollection.Count(); i++)
            {
                Field fld = _fieldCollectionCopy.Where(m => string.Compare(m.Name, fieldCollection[i].Name) == 0).FirstOrDefault();
                //Unit tests might not have a valid field - just move on
                if (fld != null)
                {
                    fld.Name = fieldCollection[i].Name;
                    fld.IsRequired = fieldCollection[i].IsRequired;
                    fld.Size = fieldCollection[i].Size;
                    fld.DataType = fieldCollection[i].DataType;
                    fld.IsValid = fieldCollection[i].IsValid;
                }                
            }
        }

        /// <summary>
        /// With no names given, every field is shown again. Name matching is case-sensitive.
        /// </summary>
        public void Filter(params string[] excludeFields)
        {
            if (_fieldCollection == null || excludeFields == null)
                return;

            // The sync must run before the clear below, or edits made to visible fields would be
            // lost from the copy.
            UpdateCopy(_fieldCollection);

            _fieldCollection.Clear();

            // Example: with copy DEPT, GR, RHOB and Filter("DEPT"), the visible list becomes GR,
            // RHOB in copy order. Calling Filter() gives an empty array, so every field returns;
            // passing a null array skips the method entirely.
            foreach (Field fld in _fieldCollectionCopy)
            {
                if (excludeFields.Where(x => string.Compare(x, fld.Name) == 0).Any() == false)
                    _fieldCollection.Add(fld);
            }
        }
     
        public void LoadFields(List<IField> fields)
        {
            if (_fieldCollection != null)
                _fieldCollection.Clear();

            if (_fieldCollectionCopy != null)
                _fieldCollectionCopy.Clear();


            // The list must not be null, since the foreach would throw.
            foreach (IField fld in fields)
            {
                // Every loaded field gets true as its fourth argument, the position
                // GetSelectedFromFields fills with IsRequired, so all fields begin selected.
                FieldCollection.Add(new Field(fld.Name, fld.DataType, fld.Size, true));
            }

            // The snapshot is taken after the visible list is filled so the copy starts with every
            // loaded field.
            Copy(_fieldCollection);
        }

        /// <summary>
        /// New Field objects are returned, so a caller changing them does not touch the edited
        /// fields or raise DataChanged here.
        /// </summary>
        public List<Field> GetSelectedFromFields()
        {
            List<Field> fields = new List<Field>();
            foreach (Field fld in FieldCollection)
            {
                if (fld.IsRequired)
                {
                    fields.Add(new Field(fld.Name, fld.DataType, fld.Size, fld.IsRequired));
                }                    
            }

            return fields;
        }

        /// <summary>
        /// Both lists are emptied, leaving nothing for a later Filter to restore.
        /// </summary>
        public void Clear()
        {
            if (FieldCollection != null)
                FieldCollection.Clear();

            if (_fieldCollectionCopy != null)
                _fieldCollectionCopy.Clear();
        }
    }

    
}
