using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Factory;
using Galrono.StylesLibrary.Styles;
using PicklistManager.Business;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    /// <summary>
    /// Writes the point, line and polygon styles of a picklist to a mobile named-styles file.
    /// </summary>
    public class ExportMobile : Form
    {
        private IEnumerable<StyleBase> _styles;
        protected TextBox folderEdit, nameEdit;

        public ExportMobile(IEnumerable<StyleBase> styles, string name)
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
            okBtn.Text = Resources.Export; okBtn.SetBounds(224, 100, 75, 24);
            okBtn.Click += new EventHandler(okBtn_Click);
            cancelBtn.Text = Resources.CancelButton; cancelBtn.DialogResult = DialogResult.Cancel; cancelBtn.SetBounds(305, 100, 75, 24);
            Controls.AddRange(new Control[] { folderLabel, folderEdit, browseBtn, nameLabel, nameEdit, okBtn, cancelBtn });
            AcceptButton = okBtn; CancelButton = cancelBtn;
            ClientSize = new Size(392, 136);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.Export;
            // These virtual calls run from the base constructor, so a derived override executes
            // before the derived constructor body; overrides must not read fields set there.
            folderEdit.Text = GetFolder();
            nameEdit.Text = MobileStyles.NormaliseFileName(name);
        }

        protected virtual string GetFolder()
        {
            return MobileStyles.GetStylesPath();
        }

        protected virtual string ChooseFolder()
        {
            return MobileStyles.ChooseMobileStylesDirectory();
        }

        private void browseBtn_Click(object sender, EventArgs e)
        {
            string folder = ChooseFolder();
            if (!string.IsNullOrEmpty(folder))
                folderEdit.Text = folder;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // The name is normalised the same way as in the constructor, and ".txt" is appended
            // later.
            string name = MobileStyles.NormaliseFileName(nameEdit.Text.Trim());
            if (name.Length == 0 || !Directory.Exists(folderEdit.Text))
            {
                MessageBox.Show(this, Resources.DescriptionNotProvided, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Mobile files reserve some description markers and limit line widths.
            if (!MobileStyles.ValidateStyleDescriptions(_styles))
            {
                MessageBox.Show(this, Resources.WarningInvalidSubstring, Resources.InvalidSubstringCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Every style must pass ValidateLineWidth; one failure blocks the whole export.
            if (!_styles.All(MobileStyles.ValidateLineWidth))
            {
                MessageBox.Show(this, Resources.InvalidLineStyles, Resources.InvalidLineStylesCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // This path must match the one Export writes, or the overwrite prompt checks the wrong
            // file.
            string path = Path.Combine(folderEdit.Text, name + ".txt");
            if (File.Exists(path) && MessageBox.Show(this, Resources.FileExists, Resources.FileExistsCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Any failure in Export shows the error and keeps the dialog open.
            try
            {
                Export(folderEdit.Text, name, _styles);
            }
            catch (Exception)
            {
                MessageBox.Show(this, Resources.ExportMobileNamedStyleserror, Resources.ExportMobileNamedStylesErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The MapInfo notice is informational only, and the export still runs afterwards.
        /// </summary>
        protected virtual void Export(string folder, string name, IEnumerable<StyleBase> styles)
        {
            // Symbols of the old MapInfo set have no mobile equivalent.
            if (styles.OfType<PointStyle>().Any(p => p.PointStyleType == SymbolType.MapInfo))
                MessageBox.Show(this, Resources.MISymbolDetected, Resources.MISymbolsCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            new MobileNamedStylesIO(styles).ExportStylesToMobileStyles(Path.Combine(folder, name + ".txt"));
        }
    }

    /// <summary>
    /// Writes the descriptions of a picklist to a mobile picklist file, with one category file
    /// per group.
    /// </summary>
    public class ExportMobilePicklists : ExportMobile
    {
        private CheckBox categoriesCheck, readOnlyCheck;

        public ExportMobilePicklists(IEnumerable<StyleBase> styles, string name) : base(styles, name)
        {
            categoriesCheck = new CheckBox(); readOnlyCheck = new CheckBox();
            categoriesCheck.Text = Resources.PicklistCategory; categoriesCheck.SetBounds(88, 70, 140, 20);
            // By default one category file is written per group.
            categoriesCheck.Checked = true;
            // These check boxes fill the gap the base form leaves between the name row (y 41) and
            // the buttons (y 100).
            readOnlyCheck.Text = "[Read Only]"; readOnlyCheck.SetBounds(234, 70, 146, 20);
            Controls.AddRange(new Control[] { categoriesCheck, readOnlyCheck });
            Text = Resources.MobilePicklist;
        }

        protected override string GetFolder()
        {
            return MobileStyles.GetPicklistPath();
        }

        protected override string ChooseFolder()
        {
            return MobileStyles.ChooseMobilePicklistDirectory();
        }

        /// <summary>
        /// This override does not show the MapInfo notice, but the description and line-width
        /// checks in okBtn_Click still apply.
        /// </summary>
        protected override void Export(string folder, string name, IEnumerable<StyleBase> styles)
        {
            new MobilePicklistIO().WriteStylesToFile(folder, name, styles, categoriesCheck.Checked, readOnlyCheck.Checked);
        }
    }
}
