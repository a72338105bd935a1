using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GridColouring
{
    /// <summary>
    /// Lists the named colouring settings saved by FormSettingsSave and opens the chosen one.
    /// </summary>
    public class FormSettingsLoad : Form
    {
        /// <summary>
        /// Set only when an entry was chosen with Load. Callers read it because closing leaves the
        /// dialog result at Cancel.
        /// </summary>
        public bool bOpened;
        public string sOpenedPathFile;
        public string sOpenedName;

        protected readonly ListBox _list = new ListBox();
        protected readonly Button _btnOK = new Button();

        /// <summary>
        /// Named settings are kept as text files in the user's application data folder.
        /// </summary>
        public static string SettingsDirectory
        {
            get
            {
                // Roaming application data. The folder is created on each read (no-op if present),
                // so listing and saving never meet a missing folder.
                string sDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Galrono", "Grid Colouring");
                Directory.CreateDirectory(sDir);
                return sDir;
            }
        }

        public static string PathOfName(string sName)
        {
            // The list shows file names without ".txt", so a listed name maps straight back to its
            // file.
            return Path.Combine(SettingsDirectory, sName + ".txt");
        }

        public FormSettingsLoad()
        {
            Text = "Load Settings";
            ClientSize = new Size(260, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            _list.SetBounds(10, 10, 240, 205);
            // Double-click goes through the virtual handler, so in FormSettingsDelete it deletes.
            _list.DoubleClick += new EventHandler(ok_Click);
            _btnOK.Text = "Load";
            _btnOK.Location = new Point(94, 225);
            _btnOK.Click += new EventHandler(ok_Click);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, 225) };
            Controls.AddRange(new Control[] { _list, _btnOK, cancel });
            CancelButton = cancel;
            // The list shows the files present when the form is built; Delete refills it after
            // each deletion.
            FillList();
        }

        protected void FillList()
        {
            _list.Items.Clear();
            foreach (string sPath in Directory.GetFiles(SettingsDirectory, "*.txt"))
                _list.Items.Add(Path.GetFileNameWithoutExtension(sPath));
        }

        protected virtual void ok_Click(object sender, EventArgs e)
        {
            // With nothing selected the click is ignored and the form stays open.
            if (_list.SelectedItem == null)
                return;
            sOpenedName = (string)_list.SelectedItem;
            sOpenedPathFile = PathOfName(sOpenedName);
            bOpened = true;
            Close();
        }
    }

    /// <summary>
    /// Deletes named colouring settings.
    /// </summary>
    public class FormSettingsDelete : FormSettingsLoad
    {
        public FormSettingsDelete()
        {
            Text = "Delete Settings";
            _btnOK.Text = "Delete";
        }

        /// <summary>
        /// Stays open so several settings can be deleted; bOpened is never set.
        /// </summary>
        protected override void ok_Click(object sender, EventArgs e)
        {
            if (_list.SelectedItem == null)
                return;
            string sName = (string)_list.SelectedItem;
            if (MessageBox.Show(this, "Delete the settings \"" + sName + "\"?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // File.Delete does not throw when the file is already gone.
            File.Delete(PathOfName(sName));
            FillList();
        }
    }

    /// <summary>
    /// Saves the current colouring settings under a name.
    /// </summary>
    public class FormSettingsSave : Form
    {
        /// <summary>
        /// Must be set before OK is pressed.
        /// </summary>
        public Galrono.MetaHolder meta;
        public bool bSaved;
        public string sSavedName;

        private readonly TextBox _textName = new TextBox();

        public FormSettingsSave()
        {
            Text = "Save Settings";
            ClientSize = new Size(260, 75);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            _textName.SetBounds(10, 10, 240, 20);
            Button ok = new Button { Text = "Save", Location = new Point(94, 42) };
            ok.Click += new EventHandler(ok_Click);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, 42) };
            Controls.AddRange(new Control[] { _textName, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void SetSaveName(string sName)
        {
            _textName.Text = sName;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            string sName = _textName.Text.Trim();
            // Empty names, or names with characters invalid in a file name, are ignored and the
            // form stays open.
            if (sName.Length == 0 || sName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return;
            string sPath = FormSettingsLoad.PathOfName(sName);
            // An existing file with that name is only replaced after Yes.
            if (File.Exists(sPath) && MessageBox.Show(this, "Replace the settings \"" + sName + "\"?", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // On failure meta.sError is shown and the form stays open so another name can be
            // tried.
            if (!meta.SaveToFile(sPath))
            {
                MessageBox.Show(this, meta.sError, Text);
                return;
            }
            sSavedName = sName;
            bSaved = true;
            Close();
        }
    }

    /// <summary>
    /// Asks for the number of breaks of a "(N)" generate choice.
    /// </summary>
    public class FormNumBreaks : Form
    {
        public int Method;
        public string Category;
        public bool TextOnly;
        /// <summary>
        /// True only after OK; NumBreaks is valid only then.
        /// </summary>
        public bool Result;
        public int NumBreaks;

        private readonly NumericUpDown _numBreaks = new NumericUpDown();

        public FormNumBreaks()
        {
            Text = "Number of Breaks";
            ClientSize = new Size(260, 75);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            Label label = new Label { Text = "Breaks:", AutoSize = true, Location = new Point(10, 13) };
            _numBreaks.SetBounds(90, 10, 160, 20);
            // Between 1 and 256 breaks, defaulting to 5.
            _numBreaks.Minimum = 1;
            _numBreaks.Maximum = 256;
            _numBreaks.Value = 5;
            Button ok = new Button { Text = "OK", Location = new Point(94, 42) };
            ok.Click += (s, e) => { NumBreaks = (int)_numBreaks.Value; Result = true; Close(); };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(175, 42) };
            Controls.AddRange(new Control[] { label, _numBreaks, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Read in OnLoad so Category can be set after construction and before the form is
            // shown.
            if (!string.IsNullOrEmpty(Category))
                Text = Category;
        }
    }
}
