using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Galrono;

namespace GridColouring
{
    /// <summary>
    /// Picks the grid tables to colour from the grids open in the host. SelectedGrids is the
    /// '|'-separated list of checked grids; the primary grid is the one whose settings are shown.
    /// </summary>
    public class SelectGridForm : Form
    {
        private readonly MIConnection _mapInfo;
        private readonly CheckedListBox _list = new CheckedListBox();
        private readonly ComboBox _comboPrimary = new ComboBox();
        private string _sSelectedGrids = "";

        public string PrimaryGrid { get; set; }

        public string SelectedGrids
        {
            get { return _sSelectedGrids; }
            // Null is stored as an empty string, so the Split in OnLoad always has a string to
            // work on.
            set { _sSelectedGrids = value ?? ""; }
        }

        public SelectGridForm(MIConnection mapInfo)
        {
            _mapInfo = mapInfo;
            Text = "Select Grids";
            ClientSize = new Size(300, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            _list.SetBounds(10, 10, 280, 220);
            _list.CheckOnClick = true;
            // ItemCheck fires before the checked state changes, so FillPrimary is deferred until
            // CheckedItems includes the click.
            _list.ItemCheck += (s, e) => BeginInvoke(new MethodInvoker(FillPrimary));
            Label label = new Label { Text = "Primary grid:", AutoSize = true, Location = new Point(10, 243) };
            _comboPrimary.SetBounds(90, 240, 200, 21);
            _comboPrimary.DropDownStyle = ComboBoxStyle.DropDownList;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(134, 290) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(215, 290) };
            ok.Click += new EventHandler(ok_Click);
            Controls.AddRange(new Control[] { _list, label, _comboPrimary, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InterfaceHelpers.LoadGridsIntoList(_mapInfo, _list, _list.Items, true, "colorgrid");
            // Empty entries are dropped, so an empty list checks no grid.
            List<string> selected = new List<string>(_sSelectedGrids.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            for (int i = 0; i < _list.Items.Count; i++)
                _list.SetItemChecked(i, selected.Contains(_list.Items[i].ToString()));
            FillPrimary();
        }

        private void FillPrimary()
        {
            // The shown choice survives a refill; on the first fill the combo is empty and
            // PrimaryGrid is used instead.
            string current = _comboPrimary.SelectedItem as string ?? PrimaryGrid;
            _comboPrimary.Items.Clear();
            foreach (object item in _list.CheckedItems)
                _comboPrimary.Items.Add(item.ToString());
            int index = current == null ? -1 : _comboPrimary.Items.IndexOf(current);
            // If the previous primary is no longer checked, the first checked grid takes over;
            // with none checked there is no selection.
            _comboPrimary.SelectedIndex = index >= 0 ? index : (_comboPrimary.Items.Count > 0 ? 0 : -1);
        }

        private void ok_Click(object sender, EventArgs e)
        {
            List<string> grids = new List<string>();
            foreach (object item in _list.CheckedItems)
                grids.Add(item.ToString());
            if (grids.Count == 0)
            {
                // The OK button's own result would close the dialog, so None keeps it open while
                // nothing is checked.
                DialogResult = DialogResult.None;
                return;
            }
            // An empty combo falls back to the first checked grid.
            PrimaryGrid = (string)_comboPrimary.SelectedItem ?? grids[0];
            // The primary grid leads the list, as FirstSelectedGrid reads the first name.
            grids.Remove(PrimaryGrid);
            grids.Insert(0, PrimaryGrid);
            _sSelectedGrids = string.Join("|", grids.ToArray());
        }
    }
}
