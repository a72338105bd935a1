using System;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace BraneTra
{
    /// <summary>
    /// Selects the rows of a linked server table open in the host whose field equals a value,
    /// and shows them in a browser.
    /// </summary>
    public class FormDraraniaSelect : UtilityForm
    {
        private readonly ComboBox comboBoxTable = new ComboBox { Left = 80, Top = 12, Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox comboBoxField = new ComboBox { Left = 80, Top = 40, Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox textBoxValue = new TextBox { Left = 80, Top = 68, Width = 220 };
        private readonly Label labelStatus = new Label { Left = 12, Top = 104, Width = 120 };

        public FormDraraniaSelect()
        {
            Text = "Select Drarania Rows";
            ClientSize = new System.Drawing.Size(312, 136);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Button ok = new Button { Left = 144, Top = 100, Width = 75, Text = "Select" };
            Button cancel = new Button { Left = 225, Top = 100, Width = 75, Text = "Close" };
            Controls.AddRange(new Control[] {
                new Label { Left = 12, Top = 15, Width = 66, Text = "Table:" }, comboBoxTable,
                new Label { Left = 12, Top = 43, Width = 66, Text = "Field:" }, comboBoxField,
                new Label { Left = 12, Top = 71, Width = 66, Text = "Value:" }, textBoxValue, labelStatus, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += buttonOK_Click;
            cancel.Click += (s, e) => Close();
            comboBoxTable.SelectedIndexChanged += comboBoxTable_SelectedIndexChanged;
            Load += FormDraraniaSelect_Load;

            _mapInfo = new MIConnection(false);
            _mapInfo.InitConnection(false);
            ConnectMapInfo(true);
        }

        /// <summary>
        /// True once the form has loaded with at least one server table to select from.
        /// </summary>
        public bool LoadedSuccessfully { get; private set; }

        private void FormDraraniaSelect_Load(object sender, EventArgs e)
        {
            foreach (string table in _mapInfo.GetTableArray())
            {
                if (_mapInfo.GetTableType(table) == TableType.Linked)
                    comboBoxTable.Items.Add(table);
            }
            LoadedSuccessfully = comboBoxTable.Items.Count > 0;
            if (LoadedSuccessfully)
                comboBoxTable.SelectedIndex = 0;
        }

        private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxField.Items.Clear();
            comboBoxField.Items.AddRange(_mapInfo.GetTableFieldArray(comboBoxTable.Text));
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (comboBoxTable.SelectedIndex < 0 || comboBoxField.SelectedIndex < 0)
            {
                AlertUser(Properties.Resources.ErrorNoSelection);
                return;
            }
            string command = string.Format("Select * From {0} Where Str$({1}) = \"{2}\" Into Selection",
                comboBoxTable.Text, comboBoxField.Text, textBoxValue.Text.Replace("\"", "\"\""));
            if (!_mapInfo.DoRaw(command))
            {
                AlertUser(_mapInfo.LastErrorDescription());
                return;
            }
            labelStatus.Text = string.Format(Properties.Resources.StatusRowCount_0, _mapInfo.GetSelectionCount());
            _mapInfo.NewBrowser("Selection");
        }
    }
}
