using System;
using System.Windows.Forms;
using Galrono;

namespace Classifer
{
    /// <summary>
    /// Data handling options: how negative, non-numeric and zero channel values are replaced
    /// before classifying, and an optional lookup table of custom replacements whose key field
    /// holds the channel field's name.
    /// </summary>
    public class OptionsForm : Form
    {
        private MIConnection _mapInfo;

        public CheckBox setNegativeCheck;
        public TextBox setNegativeText;
        public CheckBox multNegativeCheck;
        public TextBox multNegativeText;
        public CheckBox setNonNumericCheck;
        public TextBox setNonNumericText;
        public CheckBox setZerosCheck;
        public TextBox setZerosText;
        public CheckBox setCustomCheck;
        public ComboBox tableCombo;
        public ComboBox fieldCombo;
        public ComboBox replaceCombo;
        public ComboBox replaceWithCombo;
        private Label labelTable;
        private Label labelField;
        private Label labelReplace;
        private Label labelReplaceWith;
        private Button okButton;
        private Button cancelButton;

        public OptionsForm(MIConnection mapInfo)
        {
            InitializeComponent();
            _mapInfo = mapInfo;
            // The tables are listed before the caller selects its saved table, so that selection
            // also fills the field lists.
            tableCombo.Items.AddRange(_mapInfo.GetTableArray());
        }

        private void tableCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a table refills all three field lists with its fields, which drops any
            // field picked before. Fields must therefore be selected after the table.
            string[] fields = _mapInfo.GetTableFieldArray((string)tableCombo.SelectedItem);
            foreach (ComboBox combo in new ComboBox[] { fieldCombo, replaceCombo, replaceWithCombo })
            {
                combo.Items.Clear();
                // All three lists get the same fields, because the channel name, replace and
                // replace-with fields all come from the one table.
                combo.Items.AddRange(fields);
            }
        }

        private void setCustomCheck_CheckedChanged(object sender, EventArgs e)
        {
            // The four table controls start disabled and follow this box, so setting Checked from
            // saved options also enables them.
            tableCombo.Enabled = fieldCombo.Enabled = replaceCombo.Enabled = replaceWithCombo.Enabled = setCustomCheck.Checked;
        }

        private void InitializeComponent()
        {
            this.setNegativeCheck = new CheckBox();
            this.setNegativeText = new TextBox();
            this.multNegativeCheck = new CheckBox();
            this.multNegativeText = new TextBox();
            this.setNonNumericCheck = new CheckBox();
            this.setNonNumericText = new TextBox();
            this.setZerosCheck = new CheckBox();
            this.setZerosText = new TextBox();
            this.setCustomCheck = new CheckBox();
            this.tableCombo = new ComboBox();
            this.fieldCombo = new ComboBox();
            this.replaceCombo = new ComboBox();
            this.replaceWithCombo = new ComboBox();
            this.labelTable = new Label();
            this.labelField = new Label();
            this.labelReplace = new Label();
            this.labelReplaceWith = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            CheckBox[] checks = { setNegativeCheck, multNegativeCheck, setNonNumericCheck, setZerosCheck };
            TextBox[] texts = { setNegativeText, multNegativeText, setNonNumericText, setZerosText };
            string[] captions = { "Set negative values to", "Multiply negative values by", "Set non-numeric values to", "Set zero values to" };
            for (int i = 0; i < checks.Length; i++)
            {
                checks[i].Text = captions[i];
                checks[i].Location = new System.Drawing.Point(12, 12 + i * 28);
                checks[i].Size = new System.Drawing.Size(200, 22);
                texts[i].Location = new System.Drawing.Point(220, 12 + i * 28);
                texts[i].Size = new System.Drawing.Size(120, 20);
                this.Controls.Add(checks[i]);
                this.Controls.Add(texts[i]);
            }
            this.setCustomCheck.Text = "Replace values listed in a table";
            this.setCustomCheck.Location = new System.Drawing.Point(12, 128);
            this.setCustomCheck.Size = new System.Drawing.Size(328, 22);
            this.setCustomCheck.CheckedChanged += new EventHandler(this.setCustomCheck_CheckedChanged);
            this.Controls.Add(this.setCustomCheck);
            Label[] labels = { labelTable, labelField, labelReplace, labelReplaceWith };
            ComboBox[] combos = { tableCombo, fieldCombo, replaceCombo, replaceWithCombo };
            string[] comboCaptions = { "Table", "Channel name field", "Replace field", "Replace with field" };
            for (int i = 0; i < combos.Length; i++)
            {
                labels[i].Text = comboCaptions[i];
                labels[i].Location = new System.Drawing.Point(28, 158 + i * 28);
                labels[i].Size = new System.Drawing.Size(150, 20);
                combos[i].DropDownStyle = ComboBoxStyle.DropDownList;
                combos[i].Enabled = false;
                combos[i].Location = new System.Drawing.Point(180, 156 + i * 28);
                combos[i].Size = new System.Drawing.Size(160, 21);
                this.Controls.Add(labels[i]);
                this.Controls.Add(combos[i]);
            }
            this.tableCombo.SelectedIndexChanged += new EventHandler(this.tableCombo_SelectedIndexChanged);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(184, 276);
            this.okButton.Size = new System.Drawing.Size(75, 26);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(265, 276);
            this.cancelButton.Size = new System.Drawing.Size(75, 26);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(352, 314);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Data Handling Options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
