using System;
using System.Windows.Forms;
using Tenement.Properties;

namespace Tenement
{
    /// <summary>
    /// Sets the workspace (.wor) or table opened before an application is defined, kept in the
    /// user's registry as ConfigFile; an empty value means the user opens a map window first.
    /// </summary>
    public class FormConfigure : Form
    {
        private readonly TextBox textBoxFile = new TextBox();

        public FormConfigure()
        {
            Text = "Configure";
            ClientSize = new System.Drawing.Size(420, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label label = new Label { Text = Resources.SelectTableOrWorkspace };
            label.SetBounds(10, 10, 400, 18);
            textBoxFile.SetBounds(10, 32, 360, 22);
            // A missing ConfigFile value reads as empty, which leaves the box blank.
            textBoxFile.Text = Application.UserAppDataRegistry.GetValue("ConfigFile", "") as string;
            Button buttonBrowse = new Button { Text = "..." };
            buttonBrowse.SetBounds(378, 30, 32, 26);
            buttonBrowse.Click += buttonBrowse_Click;
            Button buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttonOK.SetBounds(250, 66, 75, 26);
            // This is saved only on OK, and Cancel never writes. The value is trimmed, so a box
            // holding only spaces is stored as empty, meaning the user opens a map window first.
            buttonOK.Click += (s, e) => Application.UserAppDataRegistry.SetValue("ConfigFile", textBoxFile.Text.Trim());
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonCancel.SetBounds(335, 66, 75, 26);
            Controls.AddRange(new Control[] { label, textBoxFile, buttonBrowse, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // Only workspaces and tables are offered, matching the two kinds of value ConfigFile
            // may hold.
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Workspaces and tables (*.wor;*.tab)|*.wor;*.tab" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textBoxFile.Text = dialog.FileName;
        }
    }
}
