/*
 * Drives a grid of new template fields, each a FromFieldViewModel with name, data type, size and
 * required flag, offering two data type choices taken from resource strings. LoadFields builds one
 * required row per field and clones the rows into _fieldCollectionCopy. Filter writes the shown
 * rows' values back into that snapshot by field name, then shows only the snapshot rows whose
 * names are not excluded. IsValid checks the required rows, and GetSelectedFromFields turns
 * required rows into model fields. Edits to a row's IsRequired, Size or DataType are re-raised as
 * a FieldCollection change.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LASManager.Models.Template;
using LASManager.Properties;

namespace LASManager.ViewModels.Template
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class TemplateNewGridViewModel : Screen, IScreenClear
    {
        #region properties

        /// <summary>
        /// Full set of rows. Hidden rows stay here with their last values, so a later Filter can
        /// show them again.
        /// </summary>
        private BindableCollection<FromFieldViewModel> _fieldCollectionCopy;

        BindableCollection<FromFieldViewModel> _fieldCollection;
        private BindableCollection<string> _dataTypeCollection;
        #endregion

        #region constructors
        [ImportingConstructor]
        public TemplateNewGridViewModel()
        {
            FieldCollection = new BindableCollection<FromFieldViewModel>();
            FieldCollection.CollectionChanged += FieldCollection_CollectionChanged;
            DataTypeCollection = new BindableCollection<string>();
            DataTypeCollection.Add(Resources.FIELD_CHARACTER);
            DataTypeCollection.Add(Resources.FIELD_FLOAT);
            _fieldCollectionCopy = new BindableCollection<FromFieldViewModel>();
        }

        private void FieldCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
              if (e.NewItems!=null)
                  foreach (FromFieldViewModel item in e.NewItems)
                      item.PropertyChanged += MyType_PropertyChanged;

            if (e.OldItems != null)
                foreach (FromFieldViewModel item in e.OldItems)
                      item.PropertyChanged -= MyType_PropertyChanged;
        }
        #endregion

        #region Screen functions
        void Copy(BindableCollection<FromFieldViewModel> fieldCollection)
        {
            _fieldCollectionCopy.Clear();

            if (fieldCollection == null)
                return;

            FromFieldViewModel newField;
            foreach (var field in fieldCollection)
            {
                // The copy constructor assigns the validation dictionary by reference, so each
                // clone shares it with its source row.
                newField = new FromFieldViewModel(field);
                _fieldCollectionCopy.Add(newField);
            }
        }

        private void MyType_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsRequired" || e.PropertyName=="Size" || e.PropertyName=="DataType")
                NotifyOfPropertyChange(() => FieldCollection);
        }

        /// <summary>
        /// Only required rows count: a failed row that is not required does not make the grid
        /// invalid. A row's IsValid reflects only the columns its indexer has checked.
        /// </summary>
        public bool IsValid()
        {
            bool isValid = true;
            
            if (_fieldCollection != null)
            {
                if (_fieldCollection.Where(x => x.IsValid == false && x.IsRequired).Any())
                    isValid = false;
            }

            return isValid;
        }

        public BindableCollection<FromFieldViewModel> FieldCollection
        {
            get { return _fieldCollection; }
            set
            {
                _fieldCollection = value;
                NotifyOfPropertyChange(() => FieldCollection);
            }
        }

        public BindableCollection<string> DataTypeCollection
        {
            get { return _dataTypeCollection; }
            set
            {
                _dataTypeCollection = value;
                NotifyOfPropertyChange(() => DataTypeCollection);
            }
        }

        void UpdateCopy(BindableCollection<FromFieldViewModel> fieldCollection)
        {
            // Nothing is written back when the shown list is empty.
            if (fieldCollection == null || fieldCollection.Count == 0 || _fieldCollectionCopy == null)
                return;

            FromFieldViewModel fromTemplateField;
            for (int i = 0; i <= fieldCollection.Count() - 1; i++)
            {
                // Rows are matched by field name, and the first match is updated; a shown row with
                // no match is skipped.
                fromTemplateField =
                    _fieldCollectionCopy.Where(m => string.Compare(m.FromField, fieldCollection[i].FromField) == 0)
                        .FirstOrDefault();

                if (fromTemplateField != null)
                {
                    fromTemplateField.FromField = fieldCollection[i].FromField;
                    fromTemplateField.IsRequired = fieldCollection[i].IsRequired;
                    // Size is assigned before DataType, so a "Float" row ends with an empty Size.
                    // The validation dictionary is then shared by reference.
                    fromTemplateField.Size = fieldCollection[i].Size;
                    fromTemplateField.DataType = fieldCollection[i].DataType;
                    fromTemplateField.SizeReadOnly = fieldCollection[i].SizeReadOnly;
                    fromTemplateField._validProperties = fieldCollection[i]._validProperties;
                }
            }
        }

        /// <summary>
        /// A null exclude list is ignored, leaving the last filter in place.
        /// </summary>
        public void Filter(List<string> excludeFields)
        {
            if (_fieldCollection == null || excludeFields == null)
                return;

            UpdateCopy(_fieldCollection);
            _fieldCollection.Clear();

            // Example: snapshot rows Depth, Grade and Note with exclude list {Grade} show Depth
            // and Note. Grade stays in the snapshot and reappears when a later list omits it.
            // Excluded rows are hidden here, not reset.
            foreach (var fld in _fieldCollectionCopy)
            {
                if (excludeFields.Where(x => string.Compare(x, fld.FromField) == 0).Any())
                    continue;

                _fieldCollection.Add(fld);
            }
        }

        /// <summary>
        /// Each given field becomes a required row, and the rows are then cloned into the snapshot,
        /// replacing any earlier one.
        /// </summary>
        public void LoadFields(List<IFromField> fields)
        {
            if (_fieldCollection != null)
                _fieldCollection.Clear();

            if (_fieldCollectionCopy != null)
                _fieldCollectionCopy.Clear();

            foreach (IFromField fld in fields)
            {
                FieldCollection.Add(new FromFieldViewModel(fld.Name, fld.DataType, fld.Size, true));
            }

            Copy(_fieldCollection);
        }

        /// <summary>
        /// Rows that are not required are left out; each kept row becomes a new model object with
        /// its name, data type and size.
        /// </summary>
        public List<IFromField> GetSelectedFromFields()
        {
            var newFields = new List<IFromField>();
            foreach (var vm in FieldCollection)
            {
                if (vm.IsRequired)
                    newFields.Add(new FromField(vm.FromField,vm.DataType,vm.Size));
            }

            return newFields;
        }

        /// <summary>
        /// Empties the shown rows and the snapshot; the data type choices are kept.
        /// </summary>
        public void Clear()
        {
            if (FieldCollection != null)
                FieldCollection.Clear();

            if (_fieldCollectionCopy != null)
                _fieldCollectionCopy.Clear();
        }
        #endregion
    }
}
