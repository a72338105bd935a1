/*
 * A WPF user control that creates its own view model, binds it as the DataContext and forwards
 * field loading, filtering, selection queries and clearing to it. The control keeps an IsDirty
 * flag that the view model drives through its DataChanged event, while loading and clearing reset
 * it to false.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using LASToolkit.Utilities;
using Galrono.IO.LASImport;

namespace LASToolkit.Views
{
    /// <summary>
    /// Interaction logic for AppendFields.xaml
    /// </summary>
    public partial class AppendFields : UserControl
    {
        private ViewModels.AppendFields _appendFieldsViewModel;

        public bool IsDirty { get; set; }
        public AppendFields()
        {
            this.InitializeComponent();
            this._appendFieldsViewModel = new ViewModels.AppendFields();
            this.DataContext = this._appendFieldsViewModel;
            this._appendFieldsViewModel.DataChanged += new System.EventHandler(this._appendFieldsViewModel_DataChanged);
        }

        private void _appendFieldsViewModel_DataChanged(object sender, System.EventArgs e)
        {
            // Expects DataChanged to carry DataStateChangedEventArgs, whose IsDirty value is
            // copied onto the control.
            DataStateChangedEventArgs e1 = e as DataStateChangedEventArgs;
            this.IsDirty = e1.IsDirty;
        }

        public void LoadFromToFields(List<string> fromFields, List<string> toFields)
        {
            this._appendFieldsViewModel.LoadFromToFields(fromFields, toFields);
            // Set after the load, so any DataChanged raised while loading is overridden and a
            // fresh load reads as clean.
            this.IsDirty = false;
        }

        public void Filter(params string[] fieldList)
        {
            this._appendFieldsViewModel.Filter(fieldList);
        }

        public void LoadTableFields(List<string> downholeTableFields)
        {
            this._appendFieldsViewModel.LoadTableFields(downholeTableFields);
        }

        public List<string> GetSelectedFromFields()
        {
            return this._appendFieldsViewModel.GetSelectedFromFields();
        }

        public List<string> GetSelectedToFields()
        {
            return this._appendFieldsViewModel.GetSelectedToFields();
        }

        public void Clear()
        {
            this._appendFieldsViewModel.Clear();
            this.IsDirty = false;
        }

        /// <summary>
        /// Refreshes the from-field drop-down, then resets the field collection to none; IsDirty
        /// changes here only through DataChanged.
        /// </summary>
        public void Update(List<string> fields)
        {
            this._appendFieldsViewModel.UpdateFromFieldsDropDown(fields);
            this._appendFieldsViewModel.UpdateFieldCollectionToNone();
        }
    }
}
