using System;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace BraneTra
{
    /// <summary>
    /// Opens a saved server table (the .tab an import wrote, which keeps its query and
    /// connection) in the host: in a map when it is mappable, else in a browser.
    /// </summary>
    public class FormDraraniaTemplate : UtilityForm
    {
        private readonly TextBox textBoxFile = new TextBox { Left = 12, Top = 30, Width = 330 };
        private readonly Button buttonBrowse = new Button { Left = 348, Top = 28, Width = 30, Text = "..." };
        private readonly OpenFileDialog openFileDialog = new OpenFileDialog { Filter = "MapInfo tables (*.tab)|*.tab" };

        public FormDraraniaTemplate()
        {
            Text = "Open Drarania Table";
            ClientSize = new System.Drawing.Size(390, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Button ok = new Button { Left = 222, Top = 64, Width = 75, Text = "Open" };
            Button cancel = new Button { Left = 303, Top = 64, Width = 75, Text = "Cancel" };
            Controls.AddRange(new Control[] { new Label { Left = 12, Top = 10, Width = 360, Text = "Saved server table:" }, textBoxFile, buttonBrowse, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            buttonBrowse.Click += buttonBrowse_Click;
            ok.Click += buttonOK_Click;
            cancel.Click += (s, e) => Close();

            _mapInfo = new MIConnection(false);
            _mapInfo.InitConnection(false);
            ConnectMapInfo(true);
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            openFileDialog.FileName = textBoxFile.Text;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                textBoxFile.Text = openFileDialog.FileName;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!File.Exists(textBoxFile.Text))
            {
                AlertUser(Properties.Resources.ErrorSelectFileFirst);
                return;
            }
            string table = _mapInfo.OpenTable(textBoxFile.Text);
            if (table.Length < 1)
            {
                AlertUser(_mapInfo.LastErrorDescription());
                return;
            }
            if (_mapInfo.GetTableMappable(table))
                _mapInfo.NewMapper(table);
            else
                _mapInfo.NewBrowser(table);
            SaveGalronoSettings(Properties.Settings.Default);
            Close();
        }
    }
}
