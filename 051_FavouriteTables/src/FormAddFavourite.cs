using System;
using System.IO;
using System.Windows.Forms;

namespace FavouriteTables
{
    /// <summary>
    /// Asks for a favourite's description and file; the file dialog offers the files of the
    /// current list's type.
    /// </summary>
    public class FormAddFavourite : Form
    {
        private readonly TextBox textBoxDescription = new TextBox { Left = 90, Top = 12, Width = 290 };
        private readonly TextBox textBoxFile = new TextBox { Left = 90, Top = 42, Width = 260 };
        private readonly Button buttonBrowse = new Button { Left = 354, Top = 41, Width = 26, Height = 22, Text = "..." };
        private readonly Button buttonOK = new Button { Left = 220, Top = 78, Width = 75, Text = "OK" };
        /// <summary>
        /// Cancel closes the form through its DialogResult alone. OK has no DialogResult, so
        /// buttonOK_Click decides whether the form closes.
        /// </summary>
        private readonly Button buttonCancel = new Button { Left = 305, Top = 78, Width = 75, Text = "Cancel", DialogResult = DialogResult.Cancel };

        public FormAddFavourite()
        {
            Text = "Favourite";
            ClientSize = new System.Drawing.Size(392, 112);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] {
                new Label { Left = 8, Top = 15, Width = 80, Text = "Description:" }, textBoxDescription,
                new Label { Left = 8, Top = 45, Width = 80, Text = "File:" }, textBoxFile, buttonBrowse, buttonOK, buttonCancel });
            // Enter runs the same validation as clicking OK, and Escape closes the form as
            // cancelled.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            buttonBrowse.Click += buttonBrowse_Click;
            buttonOK.Click += buttonOK_Click;
        }

        public string Description
        {
            get { return textBoxDescription.Text; }
            set { textBoxDescription.Text = value; }
        }

        public string FilePath
        {
            get { return textBoxFile.Text; }
            set { textBoxFile.Text = value; }
        }

        public FavouriteType CurrentType { get; set; }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // The filter follows CurrentType at the time of the click, so set CurrentType
                // before browsing. Every type other than Workspace or MBX browses tables.
                switch (CurrentType)
                {
                    case FavouriteType.Workspace: dialog.Filter = "Workspaces (*.wor)|*.wor"; break;
                    case FavouriteType.MBX: dialog.Filter = "MapBasic applications (*.mbx)|*.mbx"; break;
                    default: dialog.Filter = "Tables (*.tab)|*.tab"; break;
                }
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FilePath = dialog.FileName;
                    // A description the user has typed is kept. Only an empty one takes the file
                    // name, so "C:\data\roads.tab" gives "roads".
                    if (Description.Length == 0)
                        Description = Path.GetFileNameWithoutExtension(dialog.FileName);
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty, and the form stays open. The values returned
            // are not trimmed.
            if (Description.Trim().Length == 0 || FilePath.Trim().Length == 0)
            {
                MessageBox.Show(this, "Enter a description and a file.", Text);
                return;
            }
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }
    }
}
