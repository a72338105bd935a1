/*
 * Backs a dialog that lists columns with checkboxes controlling their visibility. The constructor
 * wires the commands and fills Fields with one row per column lookup, in list order. OK copies
 * each row's Selected back into the matching lookup's IsVisible. OK raises RequestCloseDialog with
 * true and Cancel raises it with false. Rows whose column is metadata-defined are disabled, and OK
 * never writes them back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Galrono.WPF.MVVM;
using SingleRecordEntryDock.Models;
using Enums = Galrono.Core.Enum;

namespace SingleRecordEntryDock.ViewModels
{   
    //ViewModel interface between window RecordEntryView.xaml and controller RecordViewer.cs
    public class FieldsVisibleVM : NotifyPropertyChange, IModalDialogResultVM
    {
        public System.Action CloseAction { get; set; }
        public FieldsVisibleVM(List<ColumnLookup> selectFields)
        {
            OKCommand = new RelayCommand(OK);            
            CancelCommand = new RelayCommand(Cancel);
            SelectedFieldCommand = new RelayCommand(SelectedField);
            // The collection must exist before Display runs, because Display adds rows to it
            // through the Fields property.
            _fields = new ObservableCollection<FieldsVisibleDetailVM>();
            Display(selectFields);            
        }
       
        private bool _fieldChecked;
        /// <summary>
        /// Works as a select-all toggle with inverted effect: setting it true clears Selected on
        /// every enabled row, and setting it false checks them all. Disabled rows keep their state.
        /// </summary>
        public bool FieldChecked
        {
            get
            {                
                return _fieldChecked;
            }
            set
            {
                _fieldChecked = value;
                OnPropertyChanged("FieldChecked");
                foreach (FieldsVisibleDetailVM item in _fields)
                {
                    if (item.Enable) 
                    {
                        item.Selected = !_fieldChecked;
                    }
                }
            }
        }
        
        /// <summary>
        /// Toggles the row passed as the command parameter; a null parameter or one of another type
        /// is ignored.
        /// </summary>
        private void SelectedField(object obj)
        {
            FieldsVisibleDetailVM selectedDetail = obj as FieldsVisibleDetailVM;
            if (selectedDetail == null)
            {
                return;
            }
            selectedDetail.Selected = !selectedDetail.Selected;
        }
        
        #region Commands
        public IRelayCommand SelectAllCommand { get; internal set; }
        public IRelayCommand OKCommand { get; internal set; }
        public IRelayCommand SelectedFieldCommand { get; internal set; }
        public IRelayCommand CancelCommand { get; internal set; }
        
        #endregion

        /// <summary>
        /// This is the caller's own list, not a copy, so the IsVisible changes made by OK are seen
        /// by the caller after the dialog closes.
        /// </summary>
        List<ColumnLookup> _selectedFields;

        public List<ColumnLookup> SelectedFields 
        {
            get
            {
                return _selectedFields;
            }
        }

        /// <summary>
        /// Appends rows without clearing existing ones; OK relies on row i corresponding to lookup
        /// i. Selected and Visible both start from the lookup's IsVisible, and Enable is false for
        /// metadata-defined columns.
        /// </summary>
        public void Display(List<ColumnLookup> selectFields)
        {
            _selectedFields = selectFields;

            foreach (ColumnLookup columnLookup in _selectedFields)
            {
                this.Fields.Add(new FieldsVisibleDetailVM 
                {
                    FieldName = columnLookup.Column.ColumnName,
                    FieldTypeSize = columnLookup.Column.DataType.ToString(),
                    Selected = columnLookup.IsVisible,
                    Visible = columnLookup.IsVisible,
                    Enable = !columnLookup.IsMetadataDefined
                });
            }
        }

        private void OK(object parameter)
        {
            // Rows and lookups are paired by index, and the column name is checked as well, so a
            // row writes back only when both line up and the lookup is not metadata-defined.
            for (int i = 0; i < _fields.Count; i++)
            {
                if (_selectedFields[i].Column.ColumnName == _fields[i].FieldName && !_selectedFields[i].IsMetadataDefined)
                {
                    _selectedFields[i].IsVisible = _fields[i].Selected;
                }
            }
            // Passing true marks the dialog as accepted; Cancel passes false and leaves every
            // lookup unchanged.
            this.OnRequestCloseDialog(new RequestCloseDialogEventArgs(true));
        }

        private void Cancel(object parameter)
        {
            this.OnRequestCloseDialog(new RequestCloseDialogEventArgs(false));
        }

        ObservableCollection<FieldsVisibleDetailVM> _fields;
        
        public ObservableCollection<FieldsVisibleDetailVM> Fields
        {
            get { return _fields; }
            set
            {
                _fields = value;
                OnPropertyChanged("Fields");
            }
        }

        #region IModalDialogResultVM implementation

        public event EventHandler<RequestCloseDialogEventArgs> RequestCloseDialog;

        protected void OnRequestCloseDialog(RequestCloseDialogEventArgs rcde)
        {
            // Copying the delegate to a local before the null check avoids invoking a handler list
            // that was emptied between the check and the call.
            EventHandler<RequestCloseDialogEventArgs> handler = RequestCloseDialog;
            if (handler != null) { handler(this, rcde); }
        }

        #endregion
        /// <summary>
        /// One checkbox row. Selected is the editable state, Visible keeps the lookup's visibility
        /// from when the dialog opened, and Enable decides whether the row can be toggled in bulk
        /// and written back.
        /// </summary>
        public class FieldsVisibleDetailVM : NotifyPropertyChange
        {
            private string _fieldName;
            private string _fieldTypeSize;
            private bool _visible;
            private bool _selected;
            private bool _enable;
            public string FieldName
            {
                get { return _fieldName; }
                set
                {
                    _fieldName = value; OnPropertyChanged("FieldName");
                }
            }
            public string FieldTypeSize
            {
                get { return _fieldTypeSize; }
                set
                {
                    _fieldTypeSize = value; OnPropertyChanged("FieldTypeSize");
                }
            }
            public bool Visible
            {
                get { return _visible; }
                set
                {
                    _visible = value; OnPropertyChanged("Visible");
                }
            }
            public bool Selected
            {
                get { return _selected; }
                set
                {
                    _selected = value;OnPropertyChanged("Selected");
                }
            }
            public bool Enable
            {
                get { return _enable; }
                set
                {
                    _enable = value; OnPropertyChanged("Enable");
                }
            }
        }
    }
}
