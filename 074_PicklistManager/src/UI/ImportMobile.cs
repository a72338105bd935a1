/*
 * Implements a Windows Forms dialog that imports mobile style files into picklists, in one of two
 * modes chosen at construction. Setup reads the picklist directory from MIConnection, relabels the
 * dialog in picklist mode and fills the combo with the .txt files of a default folder; Browse
 * refills it from a chosen folder. Picking a file copies its name into the import settings control
 * as the picklist name. OK validates the settings, then either splits named styles into point,
 * line and polygon picklists or builds one text picklist, staying open when descriptions repeat.
 * Only the two-argument constructor runs Setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrono;
using Galrono.StylesLibrary.Factory;
using Galrono.StylesLibrary.Picklists;
using Galrono.StylesLibrary.Styles;
using Galrono.StylesLibrary.BaseLibrary;
using PicklistManager.Business;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    public class ImportMobile : Form
    {
        private MIConnection miCon;
        /// <summary>
        /// Picklist directory with trailing backslashes trimmed; every picklist built by OK is
        /// created in this folder.
        /// </summary>
        private string configdir;
        Mode _mode;

        private IContainer components;
        private ImportSettings imSettings;
        private GroupBox gpImportBox;
        private ComboBox cboStyleList;
        private Label label1;
        private Button bntCancel;
        private Button bntOK;
        private Button btnBrowse;
        private ImageList imglistButtons;

        public enum Mode
        {
            NamedStyle,
            MobilePicklist
        }

        public ImportMobile()
        {
            InitializeComponent();
        }

        public ImportMobile(List<string> existingList, Mode mode)
        {
            InitializeComponent();
            // Overrides the list InitializeComponent loaded from resources, so it must follow that
            // call.
            imSettings.existingList = existingList;
            _mode = mode;
            Setup();
        }

        private void Setup()
        {
            string stylesPath = "";

            imSettings.Description = Resources.DiscoMoImported;
            miCon = new MIConnection(true, true);
            configdir = miCon.GetDiscoverPickListDirectory().TrimEnd('\\');

            if (_mode == Mode.MobilePicklist)
            {
                gpImportBox.Text = Resources.MobilePicklist;
                Text = Resources.ImportMobilePicklist;
                label1.Text = Resources.MobilePicklistName;
                stylesPath = MobileStyles.GetPicklistPath();
                // Single import means one picklist name; NamedStyle mode keeps the MultiImport
                // mode set in InitializeComponent, whose three names ImportNamedStyles reads.
                imSettings.importMode = ImportSettings.Mode.SingleImport;
            }
            else stylesPath = MobileStyles.GetStylesPath();

            SetComboSource(stylesPath);
        }

        private void SetComboSource(string stylesPath)
        {
            cboStyleList.Text = "";

            // An invalid folder returns here after the text is cleared, leaving any earlier data
            // source bound.
            if (!MobileStyles.NotNullAndExists(stylesPath)) return;


            var fileInfos = Directory.EnumerateFileSystemEntries(stylesPath).Select(file => new FileInfo(file));
            // Keeps files whose extension is .txt in any case, showing the name without extension
            // and holding the full path as value; "Roads.TXT" shows as "Roads".
            var validStyleFiles =
                fileInfos.Where(file => file.Extension.ToUpper().Equals(".TXT")).Select(file => new
                {
                    name = Path.GetFileNameWithoutExtension(file.Name),
                    path = file.FullName
                }).ToList();
            // Display and value members are set before DataSource, so binding uses the anonymous
            // type's properties; binding raises SelectedValueChanged, which copies the first
            // file's name into the settings.
            cboStyleList.DisplayMember = "name";
            cboStyleList.ValueMember = "path";
            cboStyleList.DataSource = validStyleFiles;

            MobileStyles.GetComboWidth(cboStyleList,
                validStyleFiles.Select(file => file.name).ToList());
        }


        private void bntOK_Click(object sender, EventArgs e)
        {
            if (imSettings.isValid() && !string.IsNullOrWhiteSpace(imSettings.PickListName))
            {
                bool closeOK = true;

                // Named style import always closes the dialog; picklist import can return false to
                // keep it open.
                if (_mode == Mode.NamedStyle)
                    ImportNamedStyles();
                else
                    closeOK = ImportMobilePicklists();

                if (closeOK)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }

            else
                MessageBox.Show(Resources.importMobileError, Resources.PicklistMenuImport, MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
        }

        private bool ImportMobilePicklists()
        {
            List<TextStyle> styles;
            Dictionary<string, List<string>> duplicates;
            bool hasDupes;
            RetrievePicklistForImport(out styles, out duplicates, out hasDupes);
            // Any repeated description cancels the whole import: nothing is saved and the
            // duplicates are shown.
            if (hasDupes)
            {
                WarnDuplicates(duplicates);
                return false;
            }
            var pl = new TextPicklist(configdir, imSettings.PickListName, imSettings.Description, true);
            pl.Styles.AddRange(styles);
            // An empty picklist is not saved but still counts as success.
            if (pl.Styles.Any()) pl.Save();

            return true;
        }

        private static void WarnDuplicates(Dictionary<string, List<string>> duplicates)
        {
            // Keeps descriptions recorded more than once and joins their distinct group names;
            // "Tree" found in groups Park and Street becomes "Park <-> Street", while two in Park
            // give just "Park".
            var dupTable =
                duplicates.Keys.Where(k => duplicates[k].Count > 1)
                    .ToDictionary(k => k, v => string.Join(" <-> ", duplicates[v].Distinct().ToArray()));
            new DuplicateDescriptions(dupTable).ShowDialog();
        }

        private void RetrievePicklistForImport(out List<TextStyle> styles,
            out Dictionary<string, List<string>> duplicates, out bool hasDupes)
        {
            // The combo's value member, so this is the full path of the chosen file.
            string tag = (string)cboStyleList.SelectedValue;

            var mobilePl = MobilePicklistIO.GetPicklist(tag, "", true);
            styles = new List<TextStyle>();
            // Keys compare ignoring case, matching the upper-cased check below; otherwise "tree"
            // after "Tree" would reach the else branch and fail the lookup.
            duplicates = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
            hasDupes = false;
            foreach (TextStyle txtStyle in mobilePl)
            {
                // Styles without a group are attributed to the file name, for the duplicate
                // report.
                var groupName = string.IsNullOrEmpty(txtStyle.Group)
                    ? Path.GetFileNameWithoutExtension(tag)
                    : txtStyle.Group;

                // The first style with a given description is kept; later ones only add their
                // group to the record.
                if (!styles.Any(s => s.Description.ToUpper().Equals(txtStyle.Description.ToUpper())))
                {
                    styles.Add(txtStyle);
                    var groupNames = new List<string> {groupName};
                    duplicates.Add(txtStyle.Description, groupNames);
                }
                else
                {
                    hasDupes = true;
                    duplicates[txtStyle.Description].Add(groupName);
                }
            }
        }

        private void ImportNamedStyles()
        {
            var pWrapper = new MobileNamedStylesIO((string)cboStyleList.SelectedValue);

            // Distinct keeps the first style of each description, compared ignoring case, and
            // drops the rest silently.
            var pointStyles = pWrapper.GetPointStyles().Distinct(new StyleComparer());
            var lineStyles = pWrapper.GetLineStyles().Distinct(new StyleComparer());
            var polygonStyles = pWrapper.GetPolygonStyles().Distinct(new StyleComparer());

            var p = new PointPicklist(configdir, imSettings.PickListNames[0], imSettings.Description, true);
            var l = new LinePicklist(configdir, imSettings.PickListNames[1], imSettings.Description, true);
            var py = new PolygonPicklist(configdir, imSettings.PickListNames[2], imSettings.Description, true);

            p.Styles.AddRange(pointStyles);
            if (p.Styles.Any())p.Save();

            l.Styles.AddRange(lineStyles);
            if (l.Styles.Any()) l.Save();

            py.Styles.AddRange(polygonStyles);
            if (py.Styles.Any()) py.Save();
        }

        /// <summary>
        /// Equality and hash both use the upper-cased description, so equal styles hash alike as
        /// Distinct requires.
        /// </summary>
        private class StyleComparer : IEqualityComparer<StyleBase>
        {
            public bool Equals(StyleBase x, StyleBase y)
            {
                return x.Description.ToUpper().Equals(y.Description.ToUpper());
            }

            public int GetHashCode(StyleBase obj)
            {
                return obj.Description.ToUpper().GetHashCode();
            }
        }

        private void bntCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            string chosenPath = _mode == Mode.NamedStyle
                ? MobileStyles.ChooseMobileStylesDirectory()
                : MobileStyles.ChooseMobilePicklistDirectory();

            // A blank path, as when the chooser is cancelled, leaves the current list in place.
            if (!string.IsNullOrWhiteSpace(chosenPath))
                SetComboSource(chosenPath);
        }

        private void cboStyleList_SelectedValueChanged(object sender, EventArgs e)
        {
            // Blank text is skipped, so clearing the combo does not wipe a name already set.
            if (!string.IsNullOrWhiteSpace(cboStyleList.Text))
                imSettings.PickListName = cboStyleList.Text;
        }

        private void imSettings_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also sets the default MultiImport mode and loads existingList from
        /// resources, both of which the constructors and Setup may override.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ImportMobile));
            gpImportBox = new GroupBox();
            btnBrowse = new Button();
            imglistButtons = new ImageList(components);
            cboStyleList = new ComboBox();
            label1 = new Label();
            bntCancel = new Button();
            bntOK = new Button();
            imSettings = new ImportSettings();
            gpImportBox.SuspendLayout();
            SuspendLayout();
            // 
            // gpImportBox
            // 
            gpImportBox.Controls.Add(btnBrowse);
            gpImportBox.Controls.Add(cboStyleList);
            gpImportBox.Controls.Add(label1);
            gpImportBox.Location = new Point(9, 10);
            gpImportBox.Margin = new Padding(2, 2, 2, 2);
            gpImportBox.Name = "gpImportBox";
            gpImportBox.Padding = new Padding(2, 2, 2, 2);
            gpImportBox.Size = new Size(253, 74);
            gpImportBox.TabIndex = 1;
            gpImportBox.TabStop = false;
            gpImportBox.Text = "Discover Mobile Style";
            // 
            // btnBrowse
            // 
            btnBrowse.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnBrowse.ImageKey = "MI_ICON_OPEN_FILE_16.png";
            btnBrowse.ImageList = imglistButtons;
            btnBrowse.ImeMode = ImeMode.NoControl;
            btnBrowse.Location = new Point(214, 37);
            btnBrowse.Margin = new Padding(2, 2, 2, 2);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new Size(30, 22);
            btnBrowse.TabIndex = 10;
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // imglistButtons
            // 
            imglistButtons.ImageStream = (ImageListStreamer)resources.GetObject("imglistButtons.ImageStream");
            imglistButtons.TransparentColor = Color.Transparent;
            imglistButtons.Images.SetKeyName(0, "MI_ICON_OPEN_FILE_16.png");
            // 
            // cboStyleList
            // 
            cboStyleList.DropDownStyle = ComboBoxStyle.DropDownList;
            cboStyleList.FormattingEnabled = true;
            cboStyleList.Location = new Point(16, 38);
            cboStyleList.Margin = new Padding(2, 2, 2, 2);
            cboStyleList.Name = "cboStyleList";
            cboStyleList.Size = new Size(192, 21);
            cboStyleList.TabIndex = 1;
            cboStyleList.SelectedValueChanged += cboStyleList_SelectedValueChanged;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(14, 18);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(95, 13);
            label1.TabIndex = 0;
            label1.Text = "Mobile Style Name";
            // 
            // bntCancel
            // 
            bntCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bntCancel.DialogResult = DialogResult.Cancel;
            bntCancel.ImeMode = ImeMode.NoControl;
            bntCancel.Location = new Point(186, 226);
            bntCancel.Margin = new Padding(2, 2, 2, 2);
            bntCancel.Name = "bntCancel";
            bntCancel.Size = new Size(76, 23);
            bntCancel.TabIndex = 6;
            bntCancel.Text = "Cancel";
            bntCancel.UseVisualStyleBackColor = true;
            bntCancel.Click += bntCancel_Click;
            // 
            // bntOK
            // 
            bntOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bntOK.ImeMode = ImeMode.NoControl;
            bntOK.Location = new Point(102, 226);
            bntOK.Margin = new Padding(2, 2, 2, 2);
            bntOK.Name = "bntOK";
            bntOK.Size = new Size(76, 23);
            bntOK.TabIndex = 5;
            bntOK.Text = "OK";
            bntOK.UseVisualStyleBackColor = true;
            bntOK.Click += bntOK_Click;
            // 
            // imSettings
            // 
            imSettings.Caption = "";
            imSettings.Description = "";
            imSettings.existingList = (IList<string>)resources.GetObject("imSettings.existingList");
            imSettings.importMode = ImportSettings.Mode.MultiImport;
            imSettings.Location = new Point(9, 76);
            imSettings.Margin = new Padding(2, 2, 2, 2);
            imSettings.MinimumSize = new Size(150, 138);
            imSettings.Name = "imSettings";
            imSettings.PickListName = "";
            imSettings.Size = new Size(253, 138);
            imSettings.TabIndex = 0;
            // 
            // ImportMobile
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(268, 254);
            Controls.Add(bntCancel);
            Controls.Add(bntOK);
            Controls.Add(gpImportBox);
            Controls.Add(imSettings);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(2, 2, 2, 2);
            MaximizeBox = false;
            MaximumSize = new Size(284, 292);
            MinimizeBox = false;
            MinimumSize = new Size(284, 292);
            Name = "ImportMobile";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import Mobile Style";
            gpImportBox.ResumeLayout(false);
            gpImportBox.PerformLayout();
            ResumeLayout(false);
        }
    }
}
