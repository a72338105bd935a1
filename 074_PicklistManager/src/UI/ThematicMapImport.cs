/*
 * Turns one thematic map from the current map window into a point, line or polygon picklist. The
 * constructor asks ThematicMapReader for the window's thematic layers, shows the window name and
 * binds its maps to the combo box. Selecting a map stores it in _currentThMap, proposes its name
 * and checks the radio button matching its object type. On OK the ImportSettings control is
 * validated. importTableStyles then converts the map's style values through the reader for the
 * checked type and saves them as a picklist, and the dialog closes with OK; a failure there shows
 * an error box instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Galrono;
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Factory;
using PicklistManager.Properties;

namespace PicklistManager.UI
{
    public class ThematicMapImport : Form
    {
        private MIConnection miCon;
        private ThematicMapWindow _thMapWindow;
        private ThematicMap _currentThMap;
        private ThematicMapReader _tmr;
        /// <summary>
        /// Number of unsupported formats the reader reported while loading layers, exposed as
        /// InvalidLayerCount.
        /// </summary>
        private int _invalidLayerCount;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button bntCancel;
        private System.Windows.Forms.Button bntOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox picRegion;
        private System.Windows.Forms.PictureBox picLine;
        private System.Windows.Forms.PictureBox picPoint;
        private System.Windows.Forms.Label lblTypeRegion;
        private System.Windows.Forms.Label lblTypeLine;
        private System.Windows.Forms.Label lblTypePoint;
        private System.Windows.Forms.RadioButton optRegion;
        private System.Windows.Forms.RadioButton optLine;
        private System.Windows.Forms.RadioButton optPoint;
        private ImportSettings isSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cboThemes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblMapWindow;
        private System.Windows.Forms.TextBox txtMapWindow;

        public int InvalidLayerCount
        {
            get
            {
                return _invalidLayerCount;
            }
        }
        /// <summary>
        /// False when the reader returned no map window or the window has no thematic maps.
        /// </summary>
        public bool HasValidLayers
        {
            get
            {
                if (_thMapWindow == null || _thMapWindow.ThematicMaps.Count <= 0)
                    return false;
                else
                    return true;
            }
        }

        public ThematicMapImport(List<string> existingList)
        {
            miCon = new MIConnection(true, true);
            _tmr = new ThematicMapReader();
            // Setup must come first, because it creates the controls that the following lines
            // fill.
            Setup();
            _thMapWindow = _tmr.GetMapThematicMapLayers();
            _invalidLayerCount = _tmr.GetUnsupportedFormatsFound;
            if (_thMapWindow != null)
            {
                txtMapWindow.Text = _thMapWindow.Name;
                // Binding may select the first map and raise SelectedValueChanged, which sets
                // _currentThMap. If no map gets selected, the field stays null and the proposed
                // name below is empty.
                cboThemes.DataSource = _thMapWindow.ThematicMaps;
            }
            isSettings.PickListName = _currentThMap == null ? string.Empty : _currentThMap.Name;
            isSettings.existingList = existingList;
        }

        private void Setup()
        {
            InitializeComponent();

            // The picture and label beside each radio button also check that button when clicked.
            this.picPoint.Click += new EventHandler(SetPointOption);
            this.lblTypePoint.Click += new EventHandler(SetPointOption);
            this.picLine.Click += new EventHandler(SetLineOption);
            this.lblTypeLine.Click += new EventHandler(SetLineOption);
            this.picRegion.Click += new EventHandler(SetRegionOption);
            this.lblTypeRegion.Click += new EventHandler(SetRegionOption);
        }

        private void SetPointOption(object sender, EventArgs e)
        {
            optPoint.Checked = true;
        }
        private void SetLineOption(object sender, EventArgs e)
        {
            optLine.Checked = true;
        }
        private void SetRegionOption(object sender, EventArgs e)
        {
            optRegion.Checked = true;
        }

        private void importTableStyles()
        {
            Galrono.StylesLibrary.BaseLibrary.PicklistBaseStyle pickList = null;
            string picklistdir = miCon.GetDiscoverPickListDirectory().TrimEnd(new char[] { '\\' });

            // Only the branch for the checked radio button runs. Each branch takes its name from
            // PickListNames at index 0 for point, 1 for line and 2 for region, and passes the
            // thematic map's name as the constructor's third argument.
            if (optPoint.Checked)
            {
                StylesCollection<Galrono.StylesLibrary.Styles.PointStyle> styles = _tmr.GetPointStylesFromThematicStyles(_currentThMap.StyleValues);
                Galrono.StylesLibrary.Picklists.PointPicklist point = new Galrono.StylesLibrary.Picklists.PointPicklist(picklistdir,
                    isSettings.PickListNames[0],
                    _currentThMap.Name, true);
                point.Styles.AddRange(styles);
                pickList = point;
            }
            else if (optLine.Checked)
            {
                StylesCollection<Galrono.StylesLibrary.Styles.LineStyle> styles = _tmr.GetLineStylesFromThematicStyles(_currentThMap.StyleValues);
                Galrono.StylesLibrary.Picklists.LinePicklist line = new Galrono.StylesLibrary.Picklists.LinePicklist(picklistdir,
                    isSettings.PickListNames[1],
                    _currentThMap.Name, true);
                line.Styles.AddRange(styles);
                pickList = line;
            }
            else if (optRegion.Checked)
            {
                StylesCollection<Galrono.StylesLibrary.Styles.PolygonStyle> styles = _tmr.GetPolygonStylesFromThematicStyles(_currentThMap.StyleValues);
                Galrono.StylesLibrary.Picklists.PolygonPicklist polygon = new Galrono.StylesLibrary.Picklists.PolygonPicklist(picklistdir,
                    isSettings.PickListNames[2],
                    _currentThMap.Name, true);
                polygon.Styles.AddRange(styles);
                pickList = polygon;
            }

            // The description is assigned after construction, so the text from the settings
            // control is the one saved.
            pickList.Description = isSettings.Description;
            pickList.Save();
        }

        private void bntOK_Click(object sender, EventArgs e)
        {
            if (!isSettings.isValid())
            {
                MessageBox.Show(Resources.ThematicMapImportError, Resources.errorInvalidImportCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // The OK button's own DialogResult of OK is applied to the form before this
                // handler runs, so it is reset to None to keep the dialog open for correction.
                this.DialogResult = DialogResult.None;
                return;
            }
            try
            {
                // Any exception thrown while converting or saving is reported with the colour-map
                // error box.
                importTableStyles();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.colourMapError, Resources.colourMapErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            
        }

        private void cboThemes_SelectedValueChanged(object sender, EventArgs e)
        {
            // Ignores changes that leave no value selected.
            if (cboThemes.SelectedValue != null)
            {
                _currentThMap = (ThematicMap)cboThemes.SelectedItem;
                if (_currentThMap != null)
                {
                    isSettings.PickListName = _currentThMap.Name;
                    // Object types other than point and line fall back to the region option, which
                    // is also the option the designer checks by default.
                    switch (_currentThMap.ContainedType())
                    {
                        case ObjectType.Point:
                            SetPointOption(null, null);
                            break;
                        case ObjectType.Line:
                            SetLineOption(null, null);
                            break;
                        case ObjectType.Region:
                            SetRegionOption(null, null);
                            break;
                        default:
                            SetRegionOption(null, null);
                            break;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// isSettings is set to MultiImport here, unlike the single-import settings in the other
        /// dialogs. OK and Cancel are made the form's Enter and Escape buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThematicMapImport));
            this.bntCancel = new System.Windows.Forms.Button();
            this.bntOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.picRegion = new System.Windows.Forms.PictureBox();
            this.picLine = new System.Windows.Forms.PictureBox();
            this.picPoint = new System.Windows.Forms.PictureBox();
            this.lblTypeRegion = new System.Windows.Forms.Label();
            this.lblTypeLine = new System.Windows.Forms.Label();
            this.lblTypePoint = new System.Windows.Forms.Label();
            this.optRegion = new System.Windows.Forms.RadioButton();
            this.optLine = new System.Windows.Forms.RadioButton();
            this.optPoint = new System.Windows.Forms.RadioButton();
            this.isSettings = new ImportSettings();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtMapWindow = new System.Windows.Forms.TextBox();
            this.cboThemes = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblMapWindow = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRegion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPoint)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bntCancel
            // 
            resources.ApplyResources(this.bntCancel, "bntCancel");
            this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.UseVisualStyleBackColor = true;
            // 
            // bntOK
            // 
            resources.ApplyResources(this.bntOK, "bntOK");
            this.bntOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bntOK.Name = "bntOK";
            this.bntOK.UseVisualStyleBackColor = true;
            this.bntOK.Click += new System.EventHandler(this.bntOK_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.picRegion);
            this.groupBox1.Controls.Add(this.picLine);
            this.groupBox1.Controls.Add(this.picPoint);
            this.groupBox1.Controls.Add(this.lblTypeRegion);
            this.groupBox1.Controls.Add(this.lblTypeLine);
            this.groupBox1.Controls.Add(this.lblTypePoint);
            this.groupBox1.Controls.Add(this.optRegion);
            this.groupBox1.Controls.Add(this.optLine);
            this.groupBox1.Controls.Add(this.optPoint);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // picRegion
            // 
            resources.ApplyResources(this.picRegion, "picRegion");
            this.picRegion.Name = "picRegion";
            this.picRegion.TabStop = false;
            // 
            // picLine
            // 
            resources.ApplyResources(this.picLine, "picLine");
            this.picLine.Name = "picLine";
            this.picLine.TabStop = false;
            // 
            // picPoint
            // 
            resources.ApplyResources(this.picPoint, "picPoint");
            this.picPoint.Name = "picPoint";
            this.picPoint.TabStop = false;
            // 
            // lblTypeRegion
            // 
            resources.ApplyResources(this.lblTypeRegion, "lblTypeRegion");
            this.lblTypeRegion.Name = "lblTypeRegion";
            // 
            // lblTypeLine
            // 
            resources.ApplyResources(this.lblTypeLine, "lblTypeLine");
            this.lblTypeLine.Name = "lblTypeLine";
            // 
            // lblTypePoint
            // 
            resources.ApplyResources(this.lblTypePoint, "lblTypePoint");
            this.lblTypePoint.Name = "lblTypePoint";
            // 
            // optRegion
            // 
            resources.ApplyResources(this.optRegion, "optRegion");
            this.optRegion.Checked = true;
            this.optRegion.Name = "optRegion";
            this.optRegion.TabStop = true;
            this.optRegion.UseVisualStyleBackColor = true;
            // 
            // optLine
            // 
            resources.ApplyResources(this.optLine, "optLine");
            this.optLine.Name = "optLine";
            this.optLine.UseVisualStyleBackColor = true;
            // 
            // optPoint
            // 
            resources.ApplyResources(this.optPoint, "optPoint");
            this.optPoint.Name = "optPoint";
            this.optPoint.UseVisualStyleBackColor = true;
            // 
            // isSettings
            // 
            resources.ApplyResources(this.isSettings, "isSettings");
            this.isSettings.Caption = "";
            this.isSettings.Description = "";
            this.isSettings.existingList = ((System.Collections.Generic.IList<string>)(resources.GetObject("isSettings.existingList")));
            this.isSettings.importMode = ImportSettings.Mode.MultiImport;
            this.isSettings.Name = "isSettings";
            this.isSettings.PickListName = "";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtMapWindow);
            this.panel1.Controls.Add(this.cboThemes);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.lblMapWindow);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // txtMapWindow
            // 
            resources.ApplyResources(this.txtMapWindow, "txtMapWindow");
            this.txtMapWindow.Name = "txtMapWindow";
            // 
            // cboThemes
            // 
            this.cboThemes.FormattingEnabled = true;
            resources.ApplyResources(this.cboThemes, "cboThemes");
            this.cboThemes.Name = "cboThemes";
            this.cboThemes.SelectedValueChanged += new System.EventHandler(this.cboThemes_SelectedValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblMapWindow
            // 
            resources.ApplyResources(this.lblMapWindow, "lblMapWindow");
            this.lblMapWindow.Name = "lblMapWindow";
            // 
            // ThematicMapImport
            // 
            this.AcceptButton = this.bntOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bntCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.isSettings);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bntCancel);
            this.Controls.Add(this.bntOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThematicMapImport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRegion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPoint)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
