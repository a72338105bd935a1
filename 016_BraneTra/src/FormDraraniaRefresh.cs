using System;
using System.Text;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace BraneTra
{
    /// <summary>
    /// Refreshes the chosen linked server tables open in the host with the server's current rows.
    /// </summary>
    public class FormDraraniaRefresh : UtilityForm
    {
        private readonly ListBox listBoxTables = new ListBox { Left = 12, Top = 30, Width = 300, Height = 160, SelectionMode = SelectionMode.MultiExtended };

        public FormDraraniaRefresh()
        {
            Text = "Refresh Drarania Tables";
            ClientSize = new System.Drawing.Size(324, 236);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Button ok = new Button { Left = 156, Top = 200, Width = 75, Text = "Refresh" };
            Button cancel = new Button { Left = 237, Top = 200, Width = 75, Text = "Cancel" };
            Controls.AddRange(new Control[] { new Label { Left = 12, Top = 10, Width = 300, Text = "Server tables:" }, listBoxTables, ok, cancel });
            CancelButton = cancel;
            ok.Click += buttonOK_Click;
            cancel.Click += (s, e) => Close();
            Load += FormDraraniaRefresh_Load;

            _mapInfo = new MIConnection(false);
            _mapInfo.InitConnection(false);
            ConnectMapInfo(true);
        }

        private void FormDraraniaRefresh_Load(object sender, EventArgs e)
        {
            foreach (string table in _mapInfo.GetTableArray())
            {
                if (_mapInfo.GetTableType(table) == TableType.Linked)
                    listBoxTables.Items.Add(table);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (listBoxTables.SelectedItems.Count < 1)
            {
                AlertUser(Properties.Resources.ErrorNoSelection);
                return;
            }
            StringBuilder errors = new StringBuilder();
            foreach (object table in listBoxTables.SelectedItems)
            {
                if (!_mapInfo.DoRaw(string.Format("Server Refresh {0}", table)))
                    errors.AppendLine().Append(table).Append(": ").Append(_mapInfo.LastErrorDescription());
            }
            if (errors.Length > 0)
            {
                AlertUser(string.Format(Properties.Resources.ErrorRefreshing_0, errors));
                return;
            }
            Close();
        }
    }
}
