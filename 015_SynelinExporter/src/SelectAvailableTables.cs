/*
 * User control that moves TableInfo items between an available list and a selected list, each
 * shown in its own list box. Both lists are BindingList instances bound as data sources, so the
 * button handlers edit only the lists and the boxes follow. LoadAvailableTables replaces the
 * available list, and callers read the outcome through SelectedTables. Selection changes in the
 * right-hand box are raised through SelectedTablesListSelectChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Galrono.Export.ProcessTables;
using System.Linq;

namespace SynelinExporter
{
    public partial class SelectAvailableTables : UserControl
    {
        #region Members

        /// <summary>
        /// Each move removes a table from one list and adds it to the other only if absent there,
        /// so a table is not duplicated in the target list.
        /// </summary>
        private BindingList<TableInfo> _availableTables;
        private BindingList<TableInfo> _selectedTables;
        #endregion
        #region Public Methods

        public SelectAvailableTables()
        {
            InitializeComponent();
            _availableTables = new BindingList<TableInfo>();
            _selectedTables = new BindingList<TableInfo>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// LoadAvailableTables swaps in a new list, so a reference taken from here before that call
        /// no longer reflects the control.
        /// </summary>
        public BindingList<TableInfo> AvailableTables
        {
            get { return _availableTables; }
        }

        public BindingList<TableInfo> SelectedTables
        {
            get { return _selectedTables; }
        }
        #endregion
        #region Public Methods

        /// <param name="listIn">This is a list of valid tables to select or unselect</param>
        public void LoadAvailableTables(List<TableInfo> listIn)
        {
            // BindingList wraps the given list instead of copying it, so moves made by the buttons
            // also change listIn. The selected list is not cleared here.
            _availableTables = new BindingList<TableInfo>(listIn);
            lstAvailableTables.DataSource = _availableTables;
        }
        #endregion
        #region Protective Methods

        protected override void OnLoad(EventArgs e)
        {
            // Binds again on load so both boxes show the current lists, whether or not
            // LoadAvailableTables ran before the control was shown.
            lstAvailableTables.DataSource = _availableTables;
            lstSelectedTables.DataSource = _selectedTables;
            base.OnLoad(e);
        }
        #endregion

        public event EventHandler<STLSCEventArgs> SelectedTablesListSelectChanged;

        #region Event Handlers

        private void lstSelectedTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Sends the index of the first selected item, -1 when none, and whether exactly one
            // item is selected.
            if (SelectedTablesListSelectChanged != null)
                SelectedTablesListSelectChanged(this, new STLSCEventArgs(lstSelectedTables.SelectedIndex, lstSelectedTables.SelectedItems.Count == 1));
        }

        private void btnSelectTable_Click(object sender, EventArgs e)
        {
            if (lstAvailableTables.SelectedItems != null)
            {
                // Selected items are copied first because removing items from the bound list
                // changes the box's selection while the loop runs.
                var available = lstAvailableTables.SelectedItems.Cast<TableInfo>().ToList();
                if (available != null && available.Count > 0)
                {
                    var count = available.Count;
                    for (var i = 0; i < count; i++)
                    {
                        var item = available[i];
                        _availableTables.Remove(item);
                        if (!_selectedTables.Contains(item))
                        {
                            _selectedTables.Add(item);
                        }
                    }
                }
            }
        }

        private void btnUnselectTable_Click(object sender, EventArgs e)
        {
            if (lstSelectedTables.SelectedItems != null)
            {
                var selected = lstSelectedTables.SelectedItems.Cast<TableInfo>().ToList();
                if (selected != null && selected.Count > 0)
                {
                    var count = selected.Count;
                    for (var i = 0; i < count; i++)
                    {
                        var item = selected[i];
                        _selectedTables.Remove(item);
                        if (!_availableTables.Contains(item))
                        {
                            _availableTables.Add(item);
                        }
                    }
                }
            }
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            if (lstAvailableTables.Items != null)
            {
                var items = lstAvailableTables.Items.Cast<TableInfo>().ToList();
                foreach (var item in items)
                {
                    if (!_selectedTables.Contains(item))
                    {
                        _selectedTables.Add(item);
                    }
                    // Items are read from the list box, not from _availableTables, and copied
                    // first for the same reason as in the single move.
                    _availableTables.Remove(item);
                }
            }
        }

        private void btnUnselectAll_Click(object sender, System.EventArgs e)
        {
            if (lstSelectedTables.SelectedItems != null)
            {
                // Every item in the selected box moves back, not only the highlighted ones.
                var items = lstSelectedTables.Items.Cast<TableInfo>().ToList();
                foreach (var item in items)
                {
                    if (!_availableTables.Contains(item))
                    {
                        _availableTables.Add(item);
                    }
                    _selectedTables.Remove(item);
                }
            }
        }
        #endregion
    }
}
