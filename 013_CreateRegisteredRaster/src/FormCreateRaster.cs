/*
 * Dialog that lists the host's map windows, previews the selected one and exports it as a
 * registered raster table through CreateRasterEngine.CreateRaster. Each activation rebuilds the
 * window list and the preview. Selecting a window derives an output .tab path from its title and
 * keeps any directory already entered. currentWin is shared state that most handlers re-read from
 * the list box. OK runs validation, normalises the extension and detail value, then opens the
 * result in a new map window. Option choices are restored on Load and saved on closing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Galrono.Windows.Forms;
using Microsoft.Win32;
using Galrono;

namespace CreateRegisteredRaster
{
    public class FormCreateRaster : Galrono.Windows.Forms.UtilityForm
    {
        #region Fields
        /// <summary>
        /// Last window object taken from the list box. Most handlers re-read it rather than rely on
        /// it, and LoadWindows uses it to keep the selection across list rebuilds.
        /// </summary>
        MapInfoWindowInfo currentWin = null;

        System.ComponentModel.IContainer components = null;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private Galrono.Windows.Forms.ProgressBar progressBar;
        private Button okBtn;
        private Button cancelBtn;
        private ListBox listBoxWindows;
        private GroupBox groupBoxOuputOptions;
        private Button fileSelectBtn;
        private TextBox outputFileText;
        private Label label5;
        private SaveFileDialog saveFileDialog;
        private CheckBox checkBoxWorldFile;
        private CheckBox checkBoxTransparentBackground;
        private Label label3;
        private Label label2;
        private Label label1;
        private NumericUpDown numericUpDownTransparency;
        private ComboBox comboBoxDetail;
        private ComboBox comboBoxType;
        private Label label4;
        private GalronoPictureBox pictureBoxPreview;
        private GroupBox groupBoxPreview;
        private Label label6;
        private GroupBox groupBox1;
        #endregion

        #region Constructor
        public FormCreateRaster()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The connection must exist before Load, which queries the host version to decide
            // whether GEOTIFF is offered.
            _mapInfo = new Galrono.MIConnection();
            ConnectMapInfo(true);
        }
        #endregion


        #region Properties
        /// <summary>
        /// Horizontal screen resolution captured in Load and passed to CreateRaster. It stays 0
        /// until Load runs.
        /// </summary>
        public float DPI { get; private set; }
        #endregion

        #region FormEvents
        private void FormCreateRaster_Load(object sender, EventArgs e)
        {
            // Item order matters because the saved ImageTypeIndex is restored by position.
            // GEOTIFF, when present, is added last, after the five formats that are always listed.
            comboBoxType.Items.Add(CreateRasterEngine.RasterFormat.ECW);
            comboBoxType.Items.Add(CreateRasterEngine.RasterFormat.BMP);
            comboBoxType.Items.Add(CreateRasterEngine.RasterFormat.PNG);
            comboBoxType.Items.Add(CreateRasterEngine.RasterFormat.JPEG);
            comboBoxType.Items.Add(CreateRasterEngine.RasterFormat.TIFF);
            if (_mapInfo.GetMapInfoVersion() >= 900)
            {
                comboBoxType.Items.Add(CreateRasterEngine.RasterFormat.GEOTIFF);
            }
            // Defaults are set before LoadSettings so that a failed restore leaves these
            // selections in place.
            comboBoxType.SelectedIndex = 0;
            comboBoxDetail.SelectedIndex = 1;
            LoadSettings();

            // The Graphics is disposed right away because only its DpiX is needed.
            using (Graphics g = CreateGraphics())
            {
                DPI = g.DpiX;
            }
        }

        /// <summary>
        /// Runs on every activation, so windows opened, closed or renamed in the host while the
        /// dialog was in the background are picked up.
        /// </summary>
        private void FormCreateRaster_Activated(object sender, EventArgs e)
        {
            LoadWindows();
            UpdatePreview();
        }
        #endregion

        #region Events
        /// <summary>
        /// Rebuilds the list with Mapper windows only and reselects the previously selected window
        /// by ID. When nothing was selected, the host's front window is reselected instead. Host
        /// window indexes run from 1 to windowCount.
        /// </summary>
        private void LoadWindows()
        {
            currentWin = listBoxWindows.SelectedItem as MapInfoWindowInfo;

            int windowCount = _mapInfo.GetWindowCount();
            // The handler is detached so that Clear and reselection do not rewrite the output path
            // or redraw the preview. It is reattached at the end.
            listBoxWindows.SelectedIndexChanged -= new EventHandler(listBoxWindows_SelectedIndexChanged);
            if (currentWin == null)
            {
                currentWin = new MapInfoWindowInfo(_mapInfo.GetFrontWindowID(), "");
            }
            listBoxWindows.Items.Clear();
            int windowID;
            int itemIndex;
            for (int idx = 1; idx <= windowCount; idx++)
            {
                windowID = _mapInfo.GetWindowID(idx);
                if (_mapInfo.GetWindowType(windowID) == Galrono.WindowType.Mapper)
                {
                    itemIndex = listBoxWindows.Items.Add(new MapInfoWindowInfo(windowID, _mapInfo.GetWindowName(windowID)));
                    if ((currentWin != null) && (currentWin.ID == windowID))
                    {
                        listBoxWindows.SelectedIndex = itemIndex;
                        // Only fills an empty output path, so a path the user already set survives
                        // reactivation.
                        if (outputFileText.Text == "")
                        {
                            MapInfoWindowInfo win = listBoxWindows.SelectedItem as MapInfoWindowInfo;
                            outputFileText.Text = Path.Combine(GetProjectTableDir(), String.Format("{0}.tab", _mapInfo.ValidFilename(win.Title)));
                        }
                    }
                }
            }
            listBoxWindows.SelectedIndexChanged += new EventHandler(listBoxWindows_SelectedIndexChanged);
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // Runs the form-level output-path check directly and also validates every child
            // control. Either failure stops the export.
            System.ComponentModel.CancelEventArgs validateArgs = new System.ComponentModel.CancelEventArgs();
            FormCreateRaster_Validating(this, validateArgs);
            if (this.ValidateChildren() == false || validateArgs.Cancel)
            {
                return;
            }

            currentWin = listBoxWindows.SelectedItem as MapInfoWindowInfo;
            if (currentWin == null)
            {
                AlertUser(Properties.Resources.ErrorSelectWindow);
                return;
            }
            
            double detail;
            string outputFile = outputFileText.Text;
            FileInfo fileInfo = new FileInfo(outputFile);
            // Any extension other than .tab gets .tab appended rather than replaced, so roads.png
            // becomes roads.png.tab. An existing .TAB is kept as it is.
            if (fileInfo.Extension.ToLowerInvariant() != ".tab")
            {
                outputFile += ".tab";
            }

            // Detail comes from the combo's text. A non-numeric entry falls back to 1.0.
            if (!double.TryParse(comboBoxDetail.SelectedItem.ToString(), out detail))
            {
                detail = 1.0;
            }
            // Closes any open table with this path before writing to it.
            _mapInfo.CloseTabFile(outputFile);
            if (CreateRasterEngine.CreateRaster(_mapInfo, currentWin.ID, outputFile, (CreateRasterEngine.RasterFormat)comboBoxType.SelectedItem, detail, checkBoxTransparentBackground.Checked, (double)numericUpDownTransparency.Value, checkBoxWorldFile.Checked, DPI))
            {
                // On success the new table is opened and shown in a new map window. On failure the
                // host's last error text is reported.
                string table = _mapInfo.OpenTable(outputFile);
                _mapInfo.NewMapper(table);
            }
            else
            {
                AlertUser(String.Format(Properties.Resources.ErrorCreatingRaster_0, _mapInfo.LastErrorDescription()));
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void fileSelectBtn_Click(object sender, EventArgs e)
        {
            saveFileDialog.FileName = outputFileText.Text;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                SetOuputPath(saveFileDialog.FileName);
            }
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            // The mobile help file is used when it exists, otherwise the standard help path. Both
            // open the same topic ID.
            if (File.Exists(_mapInfo.HelpPathMobile()))
            {
                System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPathMobile(), HelpNavigator.TopicId, "601005");
            }
            else
            {
                System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601005");
            }
        }
        #endregion

        #region Events Methods

        /// <summary>
        /// Returns the RootDir registry value for the current user. It falls back to the Personal
        /// folder when the value is empty or the read throws. One such case is an absent key:
        /// OpenSubKey then returns null and calling GetValue on it throws.
        /// </summary>
        private string GetProjectTableDir()
        {
            string strRootDir;
            try
            {
                strRootDir = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Galrono\Discover\DiscoverMobile").GetValue("RootDir", string.Empty).ToString();
                if (strRootDir.Length < 1)
                {
                    strRootDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                return strRootDir;
            }
            catch
            {
            }
            strRootDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            return strRootDir;
        }

        /// <summary>
        /// Keeps the directory of the current output path, or the project directory when the path
        /// has none, and replaces the file name with the new window's title. For example,
        /// D:\out\old.tab with a window titled Roads gives D:\out\Roads.tab, provided ValidFilename
        /// leaves that title unchanged.
        /// </summary>
        private void listBoxWindows_SelectedIndexChanged(object sender, EventArgs e)
        {
            string outputPath = string.Empty;
            currentWin = listBoxWindows.SelectedItem as MapInfoWindowInfo;
            if (currentWin != null)
            {
                if (outputFileText.Text == "")
                {
                    outputPath = Path.Combine(GetProjectTableDir(), String.Format("{0}.tab", _mapInfo.ValidFilename(currentWin.Title)));
                }
                else
                {
                    // keep the existing path for the file
                    string outputDir = (Path.GetDirectoryName(outputFileText.Text) == "")?GetProjectTableDir():Path.GetDirectoryName(outputFileText.Text);
                    outputPath = Path.Combine(outputDir, String.Format("{0}.tab", _mapInfo.ValidFilename(currentWin.Title)));
                }
                SetOuputPath(outputPath);
                UpdatePreview();
            }
        }

        private void UpdatePreview()
        {
            currentWin = listBoxWindows.SelectedItem as MapInfoWindowInfo;
            // The previous preview bitmap is disposed before it is replaced, so repeated refreshes
            // do not pile up undisposed bitmaps.
            if (pictureBoxPreview.Image != null)
            {
                pictureBoxPreview.Image.Dispose();
                pictureBoxPreview.Image = null;
            }
            if (currentWin != null)
            {
                Bitmap img = _mapInfo.GetMapperImage(currentWin.ID, false);
                if (checkBoxTransparentBackground.Checked)
                {
                    // The top-left pixel's colour is taken as the background and made transparent
                    // throughout the bitmap.
                    img.MakeTransparent(img.GetPixel(0, 0));
                }
                pictureBoxPreview.Image = img;
            }
        }

        /// <summary>
        /// Pairs a host window ID with its title. ToString returns the title, which is what the
        /// sorted list box shows and sorts by.
        /// </summary>
        private class MapInfoWindowInfo
        {
            public string Title;
            public int ID;

            public MapInfoWindowInfo(int winID, string winName)
            {
                Title = winName;
                ID = winID;
            }

            public override string ToString()
            {
                return Title;
            }
        }

        #endregion

        /// <summary>
        /// Normalises the path through ValidFilename and moves the caret past the end so the file
        /// name stays in view. It then runs child validation to refresh the file-exists warning.
        /// </summary>
        private void SetOuputPath(string outputPath)
        {
            outputFileText.Text = _mapInfo.ValidFilename(outputPath);
            outputFileText.SelectionStart = 999;
            this.ValidateChildren();
        }

        private void checkBoxTransparentBackground_CheckedChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        /// <summary>
        /// Sets or clears the error marker on the browse button, and cancels when the output path
        /// is empty.
        /// </summary>
        private void FormCreateRaster_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool error = false;
            if (outputFileText.Text.Length < 1)
            {
                _errorProvider.SetError(fileSelectBtn, Properties.Resources.ErrorMissingOutput);
                error = true;
            }
            else
            {
                _errorProvider.SetError(fileSelectBtn, String.Empty);
            }
            if (error)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A path typed by hand is normalised the same way as a dialog choice once focus leaves the
        /// box.
        /// </summary>
        private void outputFileText_Leave(object sender, EventArgs e)
        {
            SetOuputPath(outputFileText.Text);
        }

        /// <summary>
        /// This is only a warning: an existing file is flagged, but e.Cancel is never set, so it
        /// does not block the export.
        /// </summary>
        private void outputFileText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (File.Exists(outputFileText.Text))
            {
                _warningProvider.SetError(fileSelectBtn, Properties.Resources.WarningFileExists);                    
            }
            else
            {
                _warningProvider.SetError(fileSelectBtn, String.Empty);                    

            }
        }

        private void FormCreateRaster_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        private void LoadSettings()
        {
            // Values are applied in order inside one try. A value that fails, such as an index out
            // of range for a combo, leaves itself and every later value at the defaults set in
            // Load.
            try
            {
                comboBoxType.SelectedIndex = Properties.Settings.Default.ImageTypeIndex;
                comboBoxDetail.SelectedIndex = Properties.Settings.Default.DetailIndex;
                numericUpDownTransparency.Value = Properties.Settings.Default.Transparency;
                checkBoxTransparentBackground.Checked = Properties.Settings.Default.TransparentBackground;
                checkBoxWorldFile.Checked = Properties.Settings.Default.CreateWorldFile;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Transparency is stored as an int, which drops any fraction. Any failure while storing or
        /// saving is swallowed, so closing goes ahead.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                Properties.Settings.Default.ImageTypeIndex = comboBoxType.SelectedIndex;
                Properties.Settings.Default.DetailIndex = comboBoxDetail.SelectedIndex;
                Properties.Settings.Default.Transparency = (int)numericUpDownTransparency.Value;
                Properties.Settings.Default.TransparentBackground = checkBoxTransparentBackground.Checked;
                Properties.Settings.Default.CreateWorldFile = checkBoxWorldFile.Checked;
                base.SaveGalronoSettings(Properties.Settings.Default);
            }
            catch
            {
            }
        }


        #region Dispose
        /// <summary>
        /// Disposes the designer components, then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCreateRaster));
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.progressBar = new Galrono.Windows.Forms.ProgressBar();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.listBoxWindows = new System.Windows.Forms.ListBox();
            this.groupBoxOuputOptions = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDownTransparency = new System.Windows.Forms.NumericUpDown();
            this.comboBoxDetail = new System.Windows.Forms.ComboBox();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxWorldFile = new System.Windows.Forms.CheckBox();
            this.checkBoxTransparentBackground = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.fileSelectBtn = new System.Windows.Forms.Button();
            this.outputFileText = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.pictureBoxPreview = new Galrono.Windows.Forms.GalronoPictureBox();
            this.groupBoxPreview = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBoxOuputOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTransparency)).BeginInit();
            this.groupBoxPreview.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.MapInfo;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = global::CreateRegisteredRaster.Properties.Resources.WinMap;
            this.brandedTitleBar.ImageWidth = 60;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.IsAborting = true;
            this.progressBar.Name = "progressBar";
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // listBoxWindows
            // 
            resources.ApplyResources(this.listBoxWindows, "listBoxWindows");
            this.listBoxWindows.FormattingEnabled = true;
            this.listBoxWindows.Name = "listBoxWindows";
            this.listBoxWindows.Sorted = true;
            this.listBoxWindows.SelectedIndexChanged += new System.EventHandler(this.listBoxWindows_SelectedIndexChanged);
            // 
            // groupBoxOuputOptions
            // 
            resources.ApplyResources(this.groupBoxOuputOptions, "groupBoxOuputOptions");
            this.groupBoxOuputOptions.Controls.Add(this.label6);
            this.groupBoxOuputOptions.Controls.Add(this.numericUpDownTransparency);
            this.groupBoxOuputOptions.Controls.Add(this.comboBoxDetail);
            this.groupBoxOuputOptions.Controls.Add(this.comboBoxType);
            this.groupBoxOuputOptions.Controls.Add(this.label4);
            this.groupBoxOuputOptions.Controls.Add(this.checkBoxWorldFile);
            this.groupBoxOuputOptions.Controls.Add(this.checkBoxTransparentBackground);
            this.groupBoxOuputOptions.Controls.Add(this.label3);
            this.groupBoxOuputOptions.Controls.Add(this.label2);
            this.groupBoxOuputOptions.Controls.Add(this.label1);
            this.groupBoxOuputOptions.Controls.Add(this.fileSelectBtn);
            this.groupBoxOuputOptions.Controls.Add(this.outputFileText);
            this.groupBoxOuputOptions.Controls.Add(this.label5);
            this.groupBoxOuputOptions.Name = "groupBoxOuputOptions";
            this.groupBoxOuputOptions.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // numericUpDownTransparency
            // 
            this.numericUpDownTransparency.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            resources.ApplyResources(this.numericUpDownTransparency, "numericUpDownTransparency");
            this.numericUpDownTransparency.Name = "numericUpDownTransparency";
            // 
            // comboBoxDetail
            // 
            this.comboBoxDetail.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDetail.FormattingEnabled = true;
            this.comboBoxDetail.Items.AddRange(new object[] {
            resources.GetString("comboBoxDetail.Items"),
            resources.GetString("comboBoxDetail.Items1"),
            resources.GetString("comboBoxDetail.Items2"),
            resources.GetString("comboBoxDetail.Items3"),
            resources.GetString("comboBoxDetail.Items4"),
            resources.GetString("comboBoxDetail.Items5"),
            resources.GetString("comboBoxDetail.Items6"),
            resources.GetString("comboBoxDetail.Items7"),
            resources.GetString("comboBoxDetail.Items8"),
            resources.GetString("comboBoxDetail.Items9")});
            resources.ApplyResources(this.comboBoxDetail, "comboBoxDetail");
            this.comboBoxDetail.Name = "comboBoxDetail";
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.Name = "comboBoxType";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBoxWorldFile
            // 
            resources.ApplyResources(this.checkBoxWorldFile, "checkBoxWorldFile");
            this.checkBoxWorldFile.Name = "checkBoxWorldFile";
            this.checkBoxWorldFile.UseVisualStyleBackColor = true;
            // 
            // checkBoxTransparentBackground
            // 
            resources.ApplyResources(this.checkBoxTransparentBackground, "checkBoxTransparentBackground");
            this.checkBoxTransparentBackground.Name = "checkBoxTransparentBackground";
            this.checkBoxTransparentBackground.UseVisualStyleBackColor = true;
            this.checkBoxTransparentBackground.CheckedChanged += new System.EventHandler(this.checkBoxTransparentBackground_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // fileSelectBtn
            // 
            resources.ApplyResources(this.fileSelectBtn, "fileSelectBtn");
            this.fileSelectBtn.ImageList = this._imageList;
            this.fileSelectBtn.Name = "fileSelectBtn";
            this.fileSelectBtn.Click += new System.EventHandler(this.fileSelectBtn_Click);
            // 
            // outputFileText
            // 
            resources.ApplyResources(this.outputFileText, "outputFileText");
            this.outputFileText.Name = "outputFileText";
            this.outputFileText.Leave += new System.EventHandler(this.outputFileText_Leave);
            this.outputFileText.Validating += new System.ComponentModel.CancelEventHandler(this.outputFileText_Validating);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "TAB";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // pictureBoxPreview
            // 
            this.pictureBoxPreview.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this.pictureBoxPreview.Image = null;
            this.pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Zoom;
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.TabStop = false;
            // 
            // groupBoxPreview
            // 
            resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
            this.groupBoxPreview.Controls.Add(this.pictureBoxPreview);
            this.groupBoxPreview.Name = "groupBoxPreview";
            this.groupBoxPreview.TabStop = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.listBoxWindows);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // FormCreateRaster
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxPreview);
            this.Controls.Add(this.groupBoxOuputOptions);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.brandedTitleBar);
            this.Name = "FormCreateRaster";
            this.Activated += new System.EventHandler(this.FormCreateRaster_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCreateRaster_FormClosing);
            this.Load += new System.EventHandler(this.FormCreateRaster_Load);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.FormCreateRaster_Validating);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBoxOuputOptions.ResumeLayout(false);
            this.groupBoxOuputOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTransparency)).EndInit();
            this.groupBoxPreview.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
