using System.Windows.Forms;

namespace BraneTra.Database
{
    /// <summary>
    /// Asks for the SQL Server login name and password.
    /// </summary>
    public class FormSecurityCredentials : Form
    {
        private readonly TextBox textBoxUser = new TextBox { Left = 90, Top = 12, Width = 180 };
        private readonly TextBox textBoxPassword = new TextBox { Left = 90, Top = 40, Width = 180, UseSystemPasswordChar = true };

        public FormSecurityCredentials()
        {
            Text = "SQL Server Login";
            ClientSize = new System.Drawing.Size(282, 108);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Left = 114, Top = 72, Width = 75, Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Left = 195, Top = 72, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] {
                new Label { Left = 8, Top = 15, Width = 80, Text = "Login:" }, textBoxUser,
                new Label { Left = 8, Top = 43, Width = 80, Text = "Password:" }, textBoxPassword, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string UserName
        {
            get { return textBoxUser.Text; }
            set { textBoxUser.Text = value; }
        }

        public string UserPassword
        {
            get { return textBoxPassword.Text; }
            set { textBoxPassword.Text = value; }
        }
    }
}
