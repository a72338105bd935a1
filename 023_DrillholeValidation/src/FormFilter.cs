/*
 * Dialog for choosing which collar hole IDs to process. On load it reads hole IDs from the
 * drillhole and costean collar tables through the MapInfo connection. IDs in the exclusion list go
 * on the unselected side and the rest on the selected side. The user moves IDs between the sides
 * by double-clicking or by taking the current MapInfo selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;

namespace DrillholeValidation
{
    public partial class FormFilter : Form
    {
        public FormFilter(MIConnection mapInfo, MapInfoDrillholeProject project)
        {
            InitializeComponent();

            _mapInfo = mapInfo;
            _project = project;
        }

        private MIConnection _mapInfo;
        private MapInfoDrillholeProject _project;

        private string[] _excludedCollars = new string[0];

        /// <summary>
        /// The setter only seeds the list used on load, so it must be set before the form loads.
        /// The getter reads the current unselected side and converts each item with ToString.
        /// </summary>
        public String[] ExcludeCollars
        {
            get
            {
                return Array.ConvertAll(itemSelectCollars.UnSelectedItems, x => x.ToString());
            }
            set
            {
                _excludedCollars = value;
            }

        }

        private void FormFilter_Load(Object sender, EventArgs e)
        {
            LoadCollarsToProcess();
        }

        private void LoadCollarsToProcess()
        {
            var collars = new List<string>();

            if (_project.DrillholeCollarTable != null)
            {
                collars.AddRange(_mapInfo.GetTableFieldValueArray(_project.DrillholeCollarTable.Name, _project[DrillholeCollarFields.HoleID]));
            }

            if (_project.CosteanCollarTable != null)
            {
                collars.AddRange(_mapInfo.GetTableFieldValueArray(_project.CosteanCollarTable.Name, _project[CosteanCollarFields.HoleID]));
            }

            // IDs found in both tables stay duplicated. Excluded IDs that appear in neither table
            // still show as unselected, because the exclusion array is used as given.
            collars.RemoveAll(x => _excludedCollars.Contains(x));

            itemSelectCollars.SelectedItems = collars.ToArray();
            itemSelectCollars.UnSelectedItems = _excludedCollars;
        }

        private void buttonPopulateFromMapInfo_Click(Object sender, EventArgs e)
        {
            var collarIds = Utilities.GetSelectedCollars(_mapInfo, _project);

            // A null result leaves both lists as they are.
            if (collarIds != null)
                Utilities.UpdateInterface_ListBoxSelect(itemSelectCollars, collarIds);
        }

        /// <summary>
        /// Double-clicking an item moves it to the other side.
        /// </summary>
        private void itemSelectCollars_ItemSelected_DoubleClick(Object sender, AddingNewEventArgs e)
        {
            itemSelectCollars.TriggerUnSelect();
        }

        private void itemSelectCollars_ItemUnSelected_DoubleClick(Object sender, AddingNewEventArgs e)
        {
            itemSelectCollars.TriggerSelect();
        }
    }
}
