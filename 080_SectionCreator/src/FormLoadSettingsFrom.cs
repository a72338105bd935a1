using System;
using System.Windows.Forms;
using Galrono.IO.Drillholes;

namespace SectionCreator
{
    /// <summary>
    /// Lists the sections and plans of the project; OK returns the one picked in Selected.
    /// </summary>
    public partial class FormLoadSettingsFrom : Form
    {
        public FormLoadSettingsFrom()
        {
            InitializeComponent();
        }

        public DrillholeSectionManager SectionManager { get; set; }

        public MapInfoDrillholeSection Selected
        {
            // This is null when nothing is picked or when the picked item is not a
            // MapInfoDrillholeSection.
            get { return listBoxSections.SelectedItem as MapInfoDrillholeSection; }
        }

        private void FormLoadSettingsFrom_Load(object sender, EventArgs e)
        {
            // The manager is refreshed before listing so the list shows the project's current
            // sections; the list box sorts them by their text.
            SectionManager.Refresh();
            foreach (DrillholeSection section in SectionManager)
                listBoxSections.Items.Add(section);
        }

        private void listBoxSections_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on empty space selects nothing and leaves the dialog open.
            if (listBoxSections.SelectedItem != null)
                DialogResult = DialogResult.OK;
        }
    }
}
