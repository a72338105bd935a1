using System;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Tenement.Properties;

namespace Tenement
{
    /// <summary>
    /// Asks where the application report is written; the caller hands the file to the helper.
    /// </summary>
    public class FormReport : Form
    {
        private readonly TextBox textBoxFile = new TextBox();

        public MIConnection MapInfo { get; set; }
        public string SelectedState { get; set; }

        /// <summary>
        /// Reads are trimmed, so spaces around a typed path are ignored.
        /// </summary>
        public string ReportFile
        {
            get { return textBoxFile.Text.Trim(); }
            set { textBoxFile.Text = value; }
        }

        public FormReport()
        {
            Text = "Report";
            ClientSize = new System.Drawing.Size(420, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label label = new Label { Text = "Report file:" };
            label.SetBounds(10, 10, 400, 18);
            textBoxFile.SetBounds(10, 32, 360, 22);
            Button buttonBrowse = new Button { Text = "..." };
            buttonBrowse.SetBounds(378, 30, 32, 26);
            buttonBrowse.Click += buttonBrowse_Click;
            Button buttonOK = new Button { Text = "OK" };
            buttonOK.SetBounds(250, 66, 75, 26);
            buttonOK.Click += buttonOK_Click;
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonCancel.SetBounds(335, 66, 75, 26);
            Controls.AddRange(new Control[] { label, textBoxFile, buttonBrowse, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // The save dialog opens on the current path so the user can adjust it.
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Text files (*.txt)|*.txt", FileName = ReportFile })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ReportFile = dialog.FileName;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only the folder has to exist; the report file itself may be new. A bare name such as
            // "report.txt" has no directory part and is refused, so a full path is required.
            string dir = Path.GetDirectoryName(ReportFile);
            if (ReportFile.Length == 0 || string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                UtilityForm.AlertUser(this, Resources.InvalidFilePathname);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
