using System;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Tenement.Properties;

namespace Tenement
{
    /// <summary>
    /// Defines the application region: a new region (name and directory) or an existing
    /// application table, the UTM zone (VIC/TAS), and whether sub-blocks are picked on the map
    /// or typed in. The front map window, in its normal state, is the one the region is drawn in.
    /// </summary>
    public class FormDefineApp : Form
    {
        /// <summary>
        /// Names longer than this are refused on OK. The check runs after the empty and
        /// invalid-character checks, so each fault gets its own message.
        /// </summary>
        private const int MaxRegionNameLength = 25;
        private readonly RadioButton radioNew = new RadioButton { Text = "New region", Checked = true };
        private readonly RadioButton radioExisting = new RadioButton { Text = "Existing region" };
        private readonly TextBox textBoxRegion = new TextBox();
        private readonly TextBox textBoxDir = new TextBox();
        private readonly Button buttonBrowse = new Button { Text = "..." };
        private readonly ComboBox comboBoxZone = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly RadioButton radioInteractive = new RadioButton { Text = "Select sub-blocks on the map", Checked = true };
        private readonly RadioButton radioManual = new RadioButton { Text = "Type in sub-blocks" };
        private readonly Label labelRegion = new Label();

        public string SelectedState { get; set; }
        public string SelectedDatum { get; set; }
        public string UTMZone { get; set; }
        public MIConnection MapInfo { get; set; }
        public string AppRegion { get; private set; }
        public string AppDir { get; private set; }
        public bool NewRegion { get { return radioNew.Checked; } }
        public bool DefineInteractively { get { return radioInteractive.Checked; } }
        public int WinID { get; private set; }

        public FormDefineApp()
        {
            Text = "Define Application";
            ClientSize = new System.Drawing.Size(420, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            radioNew.SetBounds(10, 10, 150, 22);
            radioExisting.SetBounds(170, 10, 150, 22);
            labelRegion.SetBounds(10, 40, 400, 18);
            textBoxRegion.SetBounds(10, 60, 400, 22);
            Label labelDir = new Label { Text = Resources.SelectAppDir };
            labelDir.SetBounds(10, 90, 400, 18);
            textBoxDir.SetBounds(10, 110, 360, 22);
            buttonBrowse.SetBounds(378, 108, 32, 26);
            Label labelZone = new Label { Text = "UTM zone:" };
            labelZone.SetBounds(10, 144, 80, 20);
            comboBoxZone.SetBounds(95, 140, 80, 24);
            comboBoxZone.Items.AddRange(new object[] { "54", "55" });
            radioInteractive.SetBounds(10, 172, 220, 22);
            radioManual.SetBounds(235, 172, 175, 22);
            Panel panelMethod = new Panel();
            // OK has no DialogResult, so a failed check leaves the dialog open. buttonOK_Click
            // sets DialogResult only after every check passes.
            Button buttonOK = new Button { Text = "OK" };
            buttonOK.SetBounds(250, 214, 75, 26);
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttonCancel.SetBounds(335, 214, 75, 26);
            // The kind radios sit in their own panel so they form a separate group from the
            // sub-block method radios. Without it, ticking one of the four would untick the other
            // three.
            Panel panelKind = new Panel();
            panelKind.SetBounds(0, 0, 420, 36);
            panelKind.Controls.AddRange(new Control[] { radioNew, radioExisting });
            panelMethod.SetBounds(0, 168, 420, 30);
            // The method radios were placed in form coordinates. Inside panelMethod, whose top is
            // 168, they need a top of 4 to stay at 172 on the form.
            radioInteractive.Top = radioManual.Top = 4;
            panelMethod.Controls.AddRange(new Control[] { radioInteractive, radioManual });
            Controls.AddRange(new Control[] { panelKind, labelRegion, textBoxRegion, labelDir, textBoxDir, buttonBrowse,
                labelZone, comboBoxZone, panelMethod, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            radioNew.CheckedChanged += (s, e) => UpdateKind();
            buttonBrowse.Click += buttonBrowse_Click;
            buttonOK.Click += buttonOK_Click;
            // This sets the label and the directory box for the initial New state, since
            // CheckedChanged has not fired yet.
            UpdateKind();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only Victoria and Tasmania are drawn in a UTM projection.
            bool utm = SelectedState == "VIC" || SelectedState == "TAS";
            comboBoxZone.Enabled = utm;
            // With no zone given, VIC defaults to 54 and any other state to 55. For states outside
            // VIC and TAS the box is disabled and its value is never read back.
            comboBoxZone.SelectedItem = string.IsNullOrEmpty(UTMZone) ? (SelectedState == "VIC" ? "54" : "55") : UTMZone;
            textBoxDir.Text = Application.UserAppDataRegistry.GetValue("AppDir", "") as string;
        }

        private void UpdateKind()
        {
            // In existing mode the same box holds the full path of the application .tab rather
            // than a region name.
            labelRegion.Text = radioNew.Checked ? Resources.InputNewRegion : Resources.InvalidExistingRegionFile;
            // Only a new region needs a directory. An existing one takes its directory from the
            // table's path.
            textBoxDir.Enabled = radioNew.Checked;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (radioNew.Checked)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = Resources.SelectAppDir, SelectedPath = textBoxDir.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        textBoxDir.Text = dialog.SelectedPath;
            }
            else
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = Resources.TabFileFilter, Title = Resources.SelectExistingRegion })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        textBoxRegion.Text = dialog.FileName;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string region = textBoxRegion.Text.Trim();
            if (radioNew.Checked)
            {
                if (region.Length == 0 || region.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                { UtilityForm.AlertUser(this, Resources.InvalidFileName); return; }
                if (region.Length > MaxRegionNameLength)
                { UtilityForm.AlertUser(this, Resources.TooLongRegionName); return; }
                if (!Directory.Exists(textBoxDir.Text))
                { UtilityForm.AlertUser(this, Resources.InvalidAppDir); return; }
                // An existing region table of the same name is never overwritten. For example,
                // region "North" in dir is refused if dir\North.tab exists.
                if (File.Exists(Path.Combine(textBoxDir.Text, region + ".tab")))
                { UtilityForm.AlertUser(this, Resources.RegionAlreadyExists); return; }
                AppRegion = region;
                AppDir = textBoxDir.Text;
                // The directory is remembered for the next new region only. Existing regions do
                // not change the stored AppDir.
                Application.UserAppDataRegistry.SetValue("AppDir", AppDir);
            }
            else
            {
                if (!File.Exists(region))
                { UtilityForm.AlertUser(this, Resources.InvalidFilePathname); return; }
                AppRegion = region;
                AppDir = Path.GetDirectoryName(region);
            }
            // The region is drawn in the front window, so it must be a map window in its normal
            // state.
            int winID = MapInfo.GetFrontWindowID();
            if (MapInfo.GetWindowType(winID) != WindowType.Mapper)
            { UtilityForm.AlertUser(this, Resources.OpenMapperToContinue); return; }
            if (MapInfo.GetWindowState(winID) != Galrono.WindowState.Normal)
            { UtilityForm.AlertUser(this, Resources.WarningWinNotNormal); return; }
            WinID = winID;
            // UTMZone is only replaced for VIC and TAS. Otherwise it keeps whatever value the
            // caller set.
            if (comboBoxZone.Enabled)
                UTMZone = (string)comboBoxZone.SelectedItem;
            DialogResult = DialogResult.OK;
        }
    }
}
