using System.Windows.Forms;

namespace BraneTra
{
    /// <summary>
    /// Chooses which kinds of server tables the import lists: base tables, views, system tables.
    /// </summary>
    public class FormAdvancedTableFilter : Form
    {
        private readonly CheckBox checkBoxDatabase = new CheckBox { Left = 12, Top = 12, Width = 220, Text = "Show database tables" };
        private readonly CheckBox checkBoxView = new CheckBox { Left = 12, Top = 38, Width = 220, Text = "Show views" };
        private readonly CheckBox checkBoxSystem = new CheckBox { Left = 12, Top = 64, Width = 220, Text = "Show system tables" };

        public FormAdvancedTableFilter()
        {
            Text = "Table Filter";
            ClientSize = new System.Drawing.Size(244, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Left = 76, Top = 96, Width = 75, Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Left = 157, Top = 96, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { checkBoxDatabase, checkBoxView, checkBoxSystem, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public bool ShowDatabaseTables
        {
            get { return checkBoxDatabase.Checked; }
            set { checkBoxDatabase.Checked = value; }
        }

        public bool ShowSystemTables
        {
            get { return checkBoxSystem.Checked; }
            set { checkBoxSystem.Checked = value; }
        }

        public bool ShowViewTables
        {
            get { return checkBoxView.Checked; }
            set { checkBoxView.Checked = value; }
        }
    }
}
