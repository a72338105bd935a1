using System.Windows.Forms;

namespace Galrono.Windows.Controls
{
    /// <summary>
    /// Lets the user pick one name from a list of servers or databases.
    /// </summary>
    public class FormPickServer : Form
    {
        private readonly ListBox listBox = new ListBox { Left = 8, Top = 8, Width = 264, Height = 200 };

        private FormPickServer(string title, string[] names)
        {
            Text = title;
            ClientSize = new System.Drawing.Size(280, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            listBox.Items.AddRange(names);
            Button ok = new Button { Left = 116, Top = 216, Width = 75, Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Left = 197, Top = 216, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };
            listBox.DoubleClick += (s, e) => { if (listBox.SelectedItem != null) DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[] { listBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public static string DoPickServer(string[] servers)
        {
            return Pick("Choose a server", servers);
        }

        public static string DoPickDatabase(string[] databases)
        {
            return Pick("Choose a database", databases);
        }

        /// <summary>
        /// The chosen name, or an empty string when nothing is chosen.
        /// </summary>
        private static string Pick(string title, string[] names)
        {
            using (FormPickServer form = new FormPickServer(title, names))
            {
                if (form.ShowDialog() == DialogResult.OK && form.listBox.SelectedItem != null)
                    return form.listBox.SelectedItem.ToString();
                return string.Empty;
            }
        }
    }
}
