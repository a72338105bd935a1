/*
 * Lets the user pick one map window from a list of names and reports that window's ID. The caller
 * fills it with LoadMapWindows, shows it, then reads GetSelectedMapWindowIndex; FormClosing keeps
 * it open while items exist but none is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace SynelinExporter
{
    public partial class MapperWindows : Form
    {
        private BindingList<MapWindow> _windows;

        public MapperWindows()
        {
            InitializeComponent();

            _windows = new BindingList<MapWindow>();
        }

        public void LoadMapWindows(string[] mapWindowNames, int[] mapWindowIDs)
        {
            if (mapWindowNames.Length > 0)
            {
                //Add Windows to List.
                for (int i = 0; i < mapWindowNames.Length; i++)
                {
                    // Pairs names with IDs by position, so mapWindowIDs must be at least as long;
                    // names {A,B} with IDs {4,7} puts ID 7 on B.
                    _windows.Add(new MapWindow { Name = mapWindowNames[i], ID = mapWindowIDs[i] });
                }

                lstMapperWindows.DataSource = _windows;
                lstMapperWindows.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns the chosen window's ID rather than its list position, or -1 with nothing
        /// selected.
        /// </summary>
        public int GetSelectedMapWindowIndex
        {
            get
            {
                if (lstMapperWindows.SelectedItem == null)
                {
                    return -1;
                }
                else
                {
                    return (lstMapperWindows.SelectedItem as MapWindow).ID;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MapperWindows_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (lstMapperWindows.Items.Count > 0 && lstMapperWindows.SelectedItem == null)
            {
                e.Cancel = true;
            }
        }

        private void lstMapperWindows_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // On a modal form this closes it, so a double-click acts as OK.
            DialogResult = DialogResult.OK;
        }
    }
}
