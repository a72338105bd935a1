/*
 * A WPF user control that hands loading, filtering, clearing, validation and the selection of
 * fields to a view model, and keeps an IsDirty flag. The view model's DataChanged event sets the
 * flag, and LoadFields and Clear reset it to false. One button toggles between selecting and
 * unselecting every field and swaps two images. GetSelectedFromFields copies the fields the view
 * model returns into new Field objects.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galrono.IO.LASImport;
using LASToolkit.Utilities;

namespace LASToolkit.Views
{
    /// <summary>
    /// Interaction logic for NewFields.xaml
    /// </summary>
    public partial class NewFields : UserControl
    {
        private ViewModels.NewFields _newFieldsViewModel;
        /// <summary>
        /// Toggle state; it starts false, so the first click unselects all fields and shows the
        /// unselect image, and the second click selects them all.
        /// </summary>
        private bool _selectAll;

        public NewFields()
        {
            InitializeComponent();

            _newFieldsViewModel = new ViewModels.NewFields();
            DataContext = _newFieldsViewModel;

            UnselectAllImage.Visibility = Visibility.Hidden;

            SelectAll.Click += SelectAll_Click;

            _newFieldsViewModel.DataChanged += _newFieldsViewModel_DataChanged;

            IsDirty = false;
        }

        private void _newFieldsViewModel_DataChanged(object sender, EventArgs e)
        {
            // The flag copies the IsDirty value carried by the view model's
            // DataStateChangedEventArgs.
            var args = e as DataStateChangedEventArgs;
            this.IsDirty = args.IsDirty;
        }

        public bool IsDirty { get; set; }

        public bool IsValid()
        {
            return _newFieldsViewModel.IsValid();
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (_selectAll)
            {
                SelectAllImage.Visibility = Visibility.Visible;
                UnselectAllImage.Visibility = Visibility.Hidden;
                _newFieldsViewModel.SelectAllFields(true);
            }
            else
            {
                UnselectAllImage.Visibility = Visibility.Visible;
                SelectAllImage.Visibility = Visibility.Hidden;
                _newFieldsViewModel.SelectAllFields(false);
            }

            // Flipped after acting, so each click does the opposite of the last.
            _selectAll = !_selectAll;
        }

        public void LoadFields(List<IField> fields)
        {
            _newFieldsViewModel.LoadFields(fields);
            // Reset after loading so any DataChanged raised during the load is overridden.
            IsDirty = false;
        }

        public void Filter(params string[] fieldList)
        {
            _newFieldsViewModel.Filter(fieldList);
        }
        
        public void Clear()
        {
            _newFieldsViewModel.Clear();
            IsDirty = false;
        }

        public List<IField> GetSelectedFromFields()
        {
            var newFields = _newFieldsViewModel.GetSelectedFromFields();

            var tmp = new List<IField>();

            foreach (var field in newFields)
            {
                // Each returned field becomes a new Field with the same name, type and size,
                // always built with true as its last argument.
                tmp.Add(new Field(field.Name, field.DataType, field.Size, true));
            }

            return tmp;
        }
    }
}
