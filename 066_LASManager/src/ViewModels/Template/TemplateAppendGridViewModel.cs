/*
 * Drives a grid that maps each field of a drillhole table to a chosen source field, where "(None)"
 * marks a target with no source. FieldCollection holds the shown rows and FromFields the drop-down
 * choices. _fieldCollectionCopy and _fromFieldsCopy keep the full lists, so Filter can rebuild the
 * shown ones after names are excluded. Both load methods clear the rows and the snapshot, add
 * rows, then clone them with Copy. Filter first writes the shown choices back into the snapshot by
 * target name and then rebuilds. A FromField change on any row is re-raised as a FieldCollection
 * change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LASManager.Models.Common;
using LASManager.Properties;

namespace LASManager.ViewModels.Template
{
    [PartCreationPolicy(CreationPolicy.NonShared), Export]
    public class TemplateAppendGridViewModel : Screen, IScreenClear, IDisposable
    {
        #region global variables
        private const string NONE = "(None)";

        private DrillholeProjectModel _drillholeProject;
        /// <summary>
        /// Full set of rows from which Filter rebuilds FieldCollection. After the first Filter, the
        /// shown rows are these same instances rather than clones.
        /// </summary>
        private BindableCollection<FromToFieldViewModel> _fieldCollectionCopy;
        /// <summary>
        /// Full drop-down list, including "(None)", from which Filter removes excluded names.
        /// </summary>
        private BindableCollection<string> _fromFieldsCopy;
        #endregion

        #region properties
        public string _title;
        public BindableCollection<FromToFieldViewModel> _fieldCollection;
        private BindableCollection<string> _fromFields;
        #endregion

        #region constructors
        [ImportingConstructor]
        public TemplateAppendGridViewModel(DrillholeProjectModel drillholeProject)
        {
            _drillholeProject = drillholeProject;
            FieldCollection = new BindableCollection<FromToFieldViewModel>();
            Title = Resources.DOWNHOLE_TABLE_TOFIELDS;
            FromFields = new BindableCollection<string>();
            FieldCollection.CollectionChanged += FieldCollection_CollectionChanged;

            _fieldCollectionCopy = new BindableCollection<FromToFieldViewModel>();
            _fromFieldsCopy = new BindableCollection<string>();
        }

        private void FieldCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
                foreach (FromToFieldViewModel item in e.NewItems)
                    item.PropertyChanged += MyType_PropertyChanged;

            if (e.OldItems != null)
                foreach (FromToFieldViewModel item in e.OldItems)
                    item.PropertyChanged -= MyType_PropertyChanged;
        }

        private void MyType_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only source choices are forwarded; ToField changes raise nothing on the grid.
            if (e.PropertyName == "FromField")
                NotifyOfPropertyChange(() => FieldCollection);
        }

        #endregion

        #region Screen functions
        public void Clear()
        {
            FromFields.Clear();
            FieldCollection.Clear();
            _fieldCollectionCopy.Clear();
            _fromFieldsCopy.Clear();
        }

        /// <summary>
        /// Clones each row so later edits to shown rows do not reach the snapshot. The snapshot is
        /// emptied first, even for a null argument.
        /// </summary>
        void Copy(BindableCollection<FromToFieldViewModel> fieldCollection)
        {
            _fieldCollectionCopy.Clear();

            if (fieldCollection == null)
                return;

            FromToFieldViewModel newField;
            foreach (FromToFieldViewModel field in fieldCollection)
            {
                newField = new FromToFieldViewModel(field);
                _fieldCollectionCopy.Add(newField);
            }
        }

        void UpdateCopy(BindableCollection<FromToFieldViewModel> fieldCollection)
        {
            // Nothing is written back when the shown list is empty.
            if (fieldCollection == null || fieldCollection.Count == 0 || _fieldCollectionCopy == null)
                return;

            FromToFieldViewModel fromToField;
            for (int i = 0; i <= fieldCollection.Count() - 1; i++)
            {
                // Rows are matched by target name, and the first match is updated. A shown row
                // with no match is skipped, and only the source choice is written back.
                fromToField =
                    _fieldCollectionCopy.Where(m => string.Compare(m.ToField, fieldCollection[i].ToField) == 0)
                        .FirstOrDefault();

                if (fromToField != null)
                    fromToField.FromField = fieldCollection[i].FromField;
            }
        }

        public void LoadTableFields(string drillholeTableName)
        {
            if (_fieldCollection != null)
                _fieldCollection.Clear();

            // clear copies too

            if (_fieldCollectionCopy != null)
                _fieldCollectionCopy.Clear();

            // Every target field of the named table starts unmapped, with "(None)" as its source.
            var assayFields = _drillholeProject.GetAssayTableFields(drillholeTableName);

            for (int i = 0; i < assayFields.Count; i++)
            {
                _fieldCollection.Add(new FromToFieldViewModel(NONE, assayFields[i]));
            }

            Copy(_fieldCollection);
        }

        public void UpdateFromFieldsDropDown(List<string> fields)
        {
            if (fields == null)
                return;

            // The setter receives a new collection, so bound drop-downs get the new instance.
            // "(None)" is appended if missing, and the result is mirrored into the snapshot. A
            // null list leaves both as they were.
            FromFields = new BindableCollection<string>(fields);

            if (!_fromFields.Contains(NONE))
                _fromFields.Add(NONE);

            _fromFieldsCopy.Clear();

            foreach (string s in _fromFields)
                _fromFieldsCopy.Add(s);
        }

        /// <summary>
        /// Unmaps every shown and snapshot row. After a Filter the two lists can hold the same
        /// instances, which only sets some rows twice.
        /// </summary>
        public void UpdateFieldCollectionToNone()
        {
            foreach (var f in FieldCollection)
                f.FromField = NONE;

            foreach (var f in _fieldCollectionCopy)
                f.FromField = NONE;
        }

        /// <summary>
        /// Does nothing for a null exclude list, leaving the previous filter in place.
        /// </summary>
        public void Filter(List<string> excludeFields)
        {
            if (_fieldCollection == null || excludeFields == null)
                return;

            UpdateCopy(_fieldCollection);
            _fieldCollection.Clear();

            // Example: with snapshot rows A→X and B→Y and an exclude list {B}, row B→Y becomes
            // (None)→Y and stays visible, and B leaves the drop-down.
            foreach (var fld in _fieldCollectionCopy)
            {
                if (excludeFields.Where(x => string.Compare(x, fld.FromField) == 0).Any())
                    fld.FromField = NONE;

                // Every snapshot row is re-added; the drop-down below is rebuilt with Except,
                // which also drops duplicate names.
                _fieldCollection.Add(fld);
            }

            // Assigns through the setter, so a FromFields change notification is raised here.
            FromFields = new BindableCollection<string>(_fromFieldsCopy.Except(excludeFields));
        }

        public void LoadFromToFields(List<string> fromFields, List<string> toFields)
        {
            // Returns only when both lists are null. A null fromFields keeps the previous
            // drop-down, and a null toFields produces no rows.
            if (fromFields == null && toFields == null)
                return;

            if (_fieldCollection != null)
                _fieldCollection.Clear();

            if (_fieldCollectionCopy != null)
                _fieldCollectionCopy.Clear();

            UpdateFromFieldsDropDown(fromFields);

            // Rows pair the lists by position, and toFields sets the count: from {A} and to {X, Y}
            // give A→X and (None)→Y. Extra source names appear only in the drop-down.
            for (int i = 0; i < (toFields != null ? toFields.Count : 0); i++)
            {
                if (fromFields == null || i > (fromFields.Count - 1))
                    FieldCollection.Add(new FromToFieldViewModel(NONE, toFields[i]));
                else
                    FieldCollection.Add(new FromToFieldViewModel(fromFields[i], toFields[i]));
            }

            Copy(_fieldCollection);
        }

        /// <summary>
        /// Both getters skip rows whose source is null or "(None)" and keep row order, so the two
        /// lists line up index by index as source and target pairs.
        /// </summary>
        public List<string> GetSelectedFromFields()
        {
            return FieldCollection.Select(r => r.FromField).Where(r => r != null && string.CompareOrdinal(r, NONE) != 0).ToList();
        }

        public List<string> GetSelectedToFields()
        {
            return
                FieldCollection.Where(p => p.FromField != null && string.CompareOrdinal(p.FromField, NONE) != 0)
                    .Select(p => p.ToField)
                    .ToList();
        }

        #endregion

        #region bound properties
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyOfPropertyChange(() => Title);
            }
        }

        public BindableCollection<FromToFieldViewModel> FieldCollection
        {
            get { return _fieldCollection; }
            set
            {
                _fieldCollection = value;
                NotifyOfPropertyChange(() => FieldCollection);
            }
        }

        public BindableCollection<string> FromFields
        {
            get { return _fromFields; }
            set
            {
                _fromFields = value;
                NotifyOfPropertyChange(() => FromFields);
            }
        }
        #endregion

        #region IDispose
        /// <summary>
        /// The injected project model is disposed together with this view model.
        /// </summary>
        public void Dispose()
        {
            if (_drillholeProject != null)
                _drillholeProject.Dispose();
        }
        #endregion
    }
}
