using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace TenementSearch
{
    /// <summary>
    /// Adds or edits one tenement table alias: the alias and the .TAB file it stands for. OK is
    /// refused while the alias is empty, names another entry's alias, or no table file is given.
    /// </summary>
    public class FormTenementTable : Form
    {
        private readonly TextBox textBoxAlias = new TextBox();
        private readonly TextBox textBoxTable = new TextBox();
        /// <summary>
        /// This keeps the alias as it was passed in, so a rename can be told apart from keeping the
        /// same alias.
        /// </summary>
        private string _alias = String.Empty;
        private Dictionary<string, string> _AliasTableDictionary;

        public FormTenementTable()
        {
            Text = "Tenement Table";
            ClientSize = new System.Drawing.Size(420, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label labelAlias = new Label { Text = "Alias:" };
            labelAlias.SetBounds(10, 14, 60, 20);
            Label labelTable = new Label { Text = "Table:" };
            labelTable.SetBounds(10, 44, 60, 20);
            textBoxAlias.SetBounds(75, 10, 335, 22);
            textBoxTable.SetBounds(75, 40, 250, 22);
            Button buttonBrowse = new Button { Text = "Browse..." };
            buttonBrowse.SetBounds(335, 38, 75, 26);
            buttonBrowse.Click += buttonBrowse_Click;
            Button buttonOK = new Button { Text = "OK" };
            buttonOK.SetBounds(250, 76, 75, 26);
            buttonOK.Click += buttonOK_Click;
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonCancel.SetBounds(335, 76, 75, 26);
            Controls.AddRange(new Control[] { labelAlias, labelTable, textBoxAlias, textBoxTable, buttonBrowse, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// The alias being edited (empty for a new one); after OK, the alias entered.
        /// </summary>
        public string Alias
        {
            get { return textBoxAlias.Text.Trim(); }
            // The setter records the original alias as well as showing it.
            set { _alias = value; textBoxAlias.Text = value; }
        }

        public string TableName
        {
            get { return textBoxTable.Text.Trim(); }
        }

        public Dictionary<string, string> AliasTableDictionary
        {
            set { _AliasTableDictionary = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string table;
            // When editing, the table box is filled from the alias's existing entry.
            if (_AliasTableDictionary != null && _AliasTableDictionary.TryGetValue(_alias, out table))
                textBoxTable.Text = table;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "MapInfo tables (*.tab)|*.tab";
                dialog.FileName = TableName;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textBoxTable.Text = dialog.FileName;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string message = null;
            // The first failing check gives the only message shown.
            if (Alias.Length == 0)
                message = Properties.Resources.MissingAlias;
            else if (Alias != _alias && _AliasTableDictionary != null && _AliasTableDictionary.ContainsKey(Alias))
                message = Properties.Resources.ExistingAlias;
            else if (TableName.Length == 0)
                message = Properties.Resources.MissingTableName;
            if (message != null)
            {
                UtilityForm.AlertUser(this, message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
