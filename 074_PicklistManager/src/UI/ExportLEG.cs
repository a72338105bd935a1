using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Galrono.StylesLibrary.Factory;
using Galrono.StylesLibrary.Styles;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    /// <summary>
    /// Writes the polygon styles of a picklist to a .LEG legend in the legend folder
    /// (HKCU\Software\Galrono\Common, LUT_Path, the folder ImportLEG reads).
    /// </summary>
    public class ExportLEG : Form
    {
        private IEnumerable<PolygonStyle> _styles;
        private TextBox folderEdit, nameEdit;
        private DrillholeLegend _legend;

        /// <summary>
        /// The styles are stored without being enumerated; they are read only when the export runs.
        /// </summary>
        public ExportLEG(IEnumerable<PolygonStyle> styles, string name)
        {
            _styles = styles;
            Label folderLabel = new Label(), nameLabel = new Label();
            Button browseBtn = new Button(), okBtn = new Button(), cancelBtn = new Button();
            folderEdit = new TextBox(); nameEdit = new TextBox();
            folderLabel.Text = "Folder:"; folderLabel.SetBounds(12, 15, 70, 18);
            folderEdit.SetBounds(88, 12, 256, 20);
            browseBtn.Text = "..."; browseBtn.SetBounds(350, 10, 30, 24);
            browseBtn.Click += new EventHandler(browseBtn_Click);
            nameLabel.Text = Resources.fileName; nameLabel.SetBounds(12, 44, 70, 18);
            nameEdit.SetBounds(88, 41, 292, 20);
            okBtn.Text = Resources.Export; okBtn.SetBounds(224, 76, 75, 24);
            okBtn.Click += new EventHandler(okBtn_Click);
            cancelBtn.Text = Resources.CancelButton; cancelBtn.DialogResult = DialogResult.Cancel; cancelBtn.SetBounds(305, 76, 75, 24);
            Controls.AddRange(new Control[] { folderLabel, folderEdit, browseBtn, nameLabel, nameEdit, okBtn, cancelBtn });
            AcceptButton = okBtn; CancelButton = cancelBtn;
            ClientSize = new Size(392, 112);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.PicklistMenuExportLeg;
            RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"Software\Galrono\Common");
            // When the key or the LUT_Path value is missing, the folder starts empty and the user
            // must browse for one.
            folderEdit.Text = reg == null ? "" : (string)reg.GetValue("LUT_Path", "");
            nameEdit.Text = name;
        }

        private void browseBtn_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = folderEdit.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    folderEdit.Text = dialog.SelectedPath;
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            string name = nameEdit.Text.Trim();
            // The name is trimmed; an empty name and a missing folder both show the same message
            // and keep the dialog open.
            if (name.Length == 0 || !Directory.Exists(folderEdit.Text))
            {
                MessageBox.Show(this, Resources.ExportLegMissingFileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // ".leg" is appended to the name, and any answer other than Yes to the overwrite
            // prompt cancels the export and leaves the dialog open.
            if (File.Exists(Path.Combine(folderEdit.Text, name + ".leg"))
                && MessageBox.Show(this, Resources.PicklistExportLegOverwriteFile, Resources.ExportLegDuplicateFile, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The legend writer connects to the host, so it is made on the first export.
            if (_legend == null)
                _legend = new DrillholeLegend();
            _legend.ExportToLeg(_styles, folderEdit.Text, name);
            // OK is returned only after the export call has finished.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
