/*
 * A modal dialog lets the user pick one of three export formats for a style collection, then opens
 * the matching export dialog with the styles and name it was given. The constructor greys out
 * options that don't fit the styles, and clicking any label or icon checks the radio button beside
 * it. OK runs the checked exporter, waits for it to close, then closes this form with OK. Cancel
 * closes the form through its DialogResult.
 */
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Styles;
using Galrono.Windows.Forms;
using PicklistManager.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PicklistManager.UI
{
    public class frmExport : Form
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, so bntOK_Click substitutes an
        /// empty sequence.
        /// </summary>
        private StylesCollection<StyleBase> stylesForExport;
        private string name;
        private IContainer components;
        private BrandedTitleBar brandedTitleBar1;
        private Button bntOK;
        private Button bntCancel;
        private ImageList imageList1;
        private RadioButton optTypeMobilePicklist;
        private RadioButton optTypeMobileNamedStyles;
        private RadioButton optTypeLeg;
        private Label lblTypeMobilePicklist;
        private Label lblTypeMobileNamedStyle;
        private Label lblTypeLeg;
        private PictureBox picTypeMobilePicklist;
        private PictureBox picTypeMobileNamedStyles;
        private PictureBox picTypeLeg;
        private GroupBox groupBox1;

        public frmExport()
        {
            this.InitializeComponent();
            this.SetHandlers();
        }

        public frmExport(StylesCollection<StyleBase> styles, string name)
        {
            this.InitializeComponent();
            this.name = name;
            this.stylesForExport = styles;
            // OfType filters by runtime type. For example, two text styles and one polygon style
            // keep the legend option enabled but disable the mobile named-styles option.
            if (!styles.OfType<PolygonStyle>().Any<PolygonStyle>())
            {
                this.lblTypeLeg.Enabled = false;
                this.picTypeLeg.Enabled = false;
                this.optTypeLeg.Enabled = false;
            }
            if (styles.OfType<TextStyle>().Any<TextStyle>())
            {
                this.lblTypeMobileNamedStyle.Enabled = false;
                this.optTypeMobileNamedStyles.Enabled = false;
                this.picTypeMobileNamedStyles.Enabled = false;
            }
            // Handlers are attached after InitializeComponent because the labels and pictures
            // exist only once it has run.
            this.SetHandlers();
        }

        private void SetHandlers()
        {
            this.lblTypeLeg.Click += new EventHandler(this.SelectLegOption);
            this.picTypeLeg.Click += new EventHandler(this.SelectLegOption);
            this.lblTypeMobileNamedStyle.Click += new EventHandler(this.SelectMobileStylesOption);
            this.picTypeMobileNamedStyles.Click += new EventHandler(this.SelectMobileStylesOption);
            this.lblTypeMobilePicklist.Click += new EventHandler(this.SelectMobilePicklistOption);
            this.picTypeMobilePicklist.Click += new EventHandler(this.SelectMobilePicklistOption);
        }

        /// <summary>
        /// Gives the label and icon the same effect as clicking the radio button itself.
        /// </summary>
        private void SelectLegOption(object sender, EventArgs e)
        {
            this.optTypeLeg.Checked = true;
        }

        private void SelectMobileStylesOption(object sender, EventArgs e)
        {
            this.optTypeMobileNamedStyles.Checked = true;
        }

        private void SelectMobilePicklistOption(object sender, EventArgs e)
        {
            this.optTypeMobilePicklist.Checked = true;
        }

        private void bntOK_Click(object sender, EventArgs e)
        {
            // The three checks are independent, but the radio buttons share one group box, so at
            // most one is checked and at most one exporter opens. If none is checked, the form
            // still closes with OK.
            if (this.optTypeLeg.Checked)
            {
                // Only polygon styles reach the legend exporter.
                using (ExportLEG exportLeg = new ExportLEG((this.stylesForExport ?? Enumerable.Empty<StyleBase>()).OfType<PolygonStyle>(), this.name))
                    exportLeg.ShowDialog();
            }
            if (this.optTypeMobileNamedStyles.Checked)
            {
                using (ExportMobile exportMobile = new ExportMobile(this.stylesForExport ?? Enumerable.Empty<StyleBase>(), this.name))
                    exportMobile.ShowDialog();
            }
            if (this.optTypeMobilePicklist.Checked)
            {
                using (ExportMobilePicklists exportMobilePicklists = new ExportMobilePicklists(this.stylesForExport ?? Enumerable.Empty<StyleBase>(), this.name))
                    exportMobilePicklists.ShowDialog();
            }
            // Set whatever the export dialog returned.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed-border layout. The Cancel button closes the form through its DialogResult
        /// alone, with no handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmExport));
            this.brandedTitleBar1 = new BrandedTitleBar();
            this.bntOK = new Button();
            this.bntCancel = new Button();
            this.imageList1 = new ImageList(this.components);
            this.optTypeMobilePicklist = new RadioButton();
            this.optTypeMobileNamedStyles = new RadioButton();
            this.optTypeLeg = new RadioButton();
            this.lblTypeMobilePicklist = new Label();
            this.lblTypeMobileNamedStyle = new Label();
            this.lblTypeLeg = new Label();
            this.picTypeMobilePicklist = new PictureBox();
            this.picTypeMobileNamedStyles = new PictureBox();
            this.picTypeLeg = new PictureBox();
            this.groupBox1 = new GroupBox();
            ((ISupportInitialize)this.picTypeMobilePicklist).BeginInit();
            ((ISupportInitialize)this.picTypeMobileNamedStyles).BeginInit();
            ((ISupportInitialize)this.picTypeLeg).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.brandedTitleBar1.BackgroundImageLayout = ImageLayout.None;
            this.brandedTitleBar1.Branding = BrandedTitleBar.Brand.None;
            this.brandedTitleBar1.Description = "Export picklist to external file";
            this.brandedTitleBar1.Dock = DockStyle.Top;
            this.brandedTitleBar1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic);
            this.brandedTitleBar1.Image = (Image)componentResourceManager.GetObject("brandedTitleBar1.Image");
            this.brandedTitleBar1.ImageWidth = 47;
            this.brandedTitleBar1.Location = new Point(0, 0);
            this.brandedTitleBar1.Margin = new Padding(5);
            this.brandedTitleBar1.Name = "brandedTitleBar1";
            this.brandedTitleBar1.Padding = new Padding(0, 6, 0, 0);
            this.brandedTitleBar1.ShowHelp = false;
            this.brandedTitleBar1.Size = new Size(344, 43);
            this.brandedTitleBar1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.brandedTitleBar1.TabIndex = 7;
            this.brandedTitleBar1.TextColor = Color.Black;
            this.brandedTitleBar1.TextHaloColor = Color.Transparent;
            this.bntOK.Anchor = AnchorStyles.Right;
            this.bntOK.ImeMode = ImeMode.NoControl;
            this.bntOK.Location = new Point(125, 200);
            this.bntOK.Margin = new Padding(3, 2, 3, 2);
            this.bntOK.Name = "bntOK";
            this.bntOK.Size = new Size(101, 28);
            this.bntOK.TabIndex = 5;
            this.bntOK.Text = "OK";
            this.bntOK.UseVisualStyleBackColor = true;
            this.bntOK.Click += new EventHandler(this.bntOK_Click);
            this.bntCancel.Anchor = AnchorStyles.Right;
            this.bntCancel.DialogResult = DialogResult.Cancel;
            this.bntCancel.ImeMode = ImeMode.NoControl;
            this.bntCancel.Location = new Point(231, 200);
            this.bntCancel.Margin = new Padding(3, 2, 3, 2);
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.Size = new Size(101, 28);
            this.bntCancel.TabIndex = 6;
            this.bntCancel.Text = "Cancel";
            this.bntCancel.UseVisualStyleBackColor = true;
            this.imageList1.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Legend editor 16.bmp");
            this.imageList1.Images.SetKeyName(1, "MI_16.bmp");
            this.imageList1.Images.SetKeyName(2, "MI_ICON_NEW_MAPPER_16.png");
            this.imageList1.Images.SetKeyName(3, "STYLES16.jpg");
            this.imageList1.Images.SetKeyName(4, "ThematicMapLayer_16.png");
            this.optTypeMobilePicklist.AutoSize = true;
            this.optTypeMobilePicklist.ImeMode = ImeMode.NoControl;
            this.optTypeMobilePicklist.Location = new Point(28, 67);
            this.optTypeMobilePicklist.Margin = new Padding(3, 2, 3, 2);
            this.optTypeMobilePicklist.Name = "optTypeMobilePicklist";
            this.optTypeMobilePicklist.Size = new Size(17, 16);
            this.optTypeMobilePicklist.TabIndex = 12;
            this.optTypeMobilePicklist.UseVisualStyleBackColor = true;
            this.optTypeMobileNamedStyles.AutoSize = true;
            this.optTypeMobileNamedStyles.ImeMode = ImeMode.NoControl;
            this.optTypeMobileNamedStyles.Location = new Point(28, 106);
            this.optTypeMobileNamedStyles.Margin = new Padding(3, 2, 3, 2);
            this.optTypeMobileNamedStyles.Name = "optTypeMobileNamedStyles";
            this.optTypeMobileNamedStyles.Size = new Size(17, 16);
            this.optTypeMobileNamedStyles.TabIndex = 13;
            this.optTypeMobileNamedStyles.UseVisualStyleBackColor = true;
            this.optTypeLeg.AutoSize = true;
            this.optTypeLeg.ImeMode = ImeMode.NoControl;
            this.optTypeLeg.Location = new Point(28, 29);
            this.optTypeLeg.Margin = new Padding(3, 2, 3, 2);
            this.optTypeLeg.Name = "optTypeLeg";
            this.optTypeLeg.Size = new Size(17, 16);
            this.optTypeLeg.TabIndex = 15;
            this.optTypeLeg.UseVisualStyleBackColor = true;
            this.lblTypeMobilePicklist.AutoSize = true;
            this.lblTypeMobilePicklist.ImeMode = ImeMode.NoControl;
            this.lblTypeMobilePicklist.Location = new Point(137, 67);
            this.lblTypeMobilePicklist.Name = "lblTypeMobilePicklist";
            this.lblTypeMobilePicklist.Size = new Size(146, 17);
            this.lblTypeMobilePicklist.TabIndex = 16;
            this.lblTypeMobilePicklist.Text = "Mobile Picklist (*.TXT)";
            this.lblTypeMobileNamedStyle.AutoSize = true;
            this.lblTypeMobileNamedStyle.ImeMode = ImeMode.NoControl;
            this.lblTypeMobileNamedStyle.Location = new Point(137, 106);
            this.lblTypeMobileNamedStyle.Name = "lblTypeMobileNamedStyle";
            this.lblTypeMobileNamedStyle.Size = new Size(134, 17);
            this.lblTypeMobileNamedStyle.TabIndex = 17;
            this.lblTypeMobileNamedStyle.Text = "Mobile Style (*.TXT)";
            this.lblTypeLeg.AutoSize = true;
            this.lblTypeLeg.ImeMode = ImeMode.NoControl;
            this.lblTypeLeg.Location = new Point(137, 29);
            this.lblTypeLeg.Name = "lblTypeLeg";
            this.lblTypeLeg.Size = new Size(107, 17);
            this.lblTypeLeg.TabIndex = 19;
            this.lblTypeLeg.Text = "Legend (*.LEG)";
            this.picTypeMobilePicklist.Image = (Image)componentResourceManager.GetObject("picTypeMobilePicklist.Image");
            this.picTypeMobilePicklist.ImeMode = ImeMode.NoControl;
            this.picTypeMobilePicklist.Location = new Point(80, 64);
            this.picTypeMobilePicklist.Margin = new Padding(3, 2, 3, 2);
            this.picTypeMobilePicklist.Name = "picTypeMobilePicklist";
            this.picTypeMobilePicklist.Size = new Size(21, 20);
            this.picTypeMobilePicklist.SizeMode = PictureBoxSizeMode.Zoom;
            this.picTypeMobilePicklist.TabIndex = 20;
            this.picTypeMobilePicklist.TabStop = false;
            this.picTypeMobileNamedStyles.Image = (Image)componentResourceManager.GetObject("picTypeMobileNamedStyles.Image");
            this.picTypeMobileNamedStyles.ImeMode = ImeMode.NoControl;
            this.picTypeMobileNamedStyles.Location = new Point(80, 103);
            this.picTypeMobileNamedStyles.Margin = new Padding(3, 2, 3, 2);
            this.picTypeMobileNamedStyles.Name = "picTypeMobileNamedStyles";
            this.picTypeMobileNamedStyles.Size = new Size(21, 20);
            this.picTypeMobileNamedStyles.SizeMode = PictureBoxSizeMode.Zoom;
            this.picTypeMobileNamedStyles.TabIndex = 21;
            this.picTypeMobileNamedStyles.TabStop = false;
            this.picTypeLeg.Image = Resources.Legend_editor_16;
            this.picTypeLeg.ImeMode = ImeMode.NoControl;
            this.picTypeLeg.Location = new Point(80, 27);
            this.picTypeLeg.Margin = new Padding(3, 2, 3, 2);
            this.picTypeLeg.Name = "picTypeLeg";
            this.picTypeLeg.Size = new Size(21, 20);
            this.picTypeLeg.SizeMode = PictureBoxSizeMode.Zoom;
            this.picTypeLeg.TabIndex = 22;
            this.picTypeLeg.TabStop = false;
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.picTypeLeg);
            this.groupBox1.Controls.Add(this.picTypeMobileNamedStyles);
            this.groupBox1.Controls.Add(this.picTypeMobilePicklist);
            this.groupBox1.Controls.Add(this.lblTypeLeg);
            this.groupBox1.Controls.Add(this.lblTypeMobileNamedStyle);
            this.groupBox1.Controls.Add(this.lblTypeMobilePicklist);
            this.groupBox1.Controls.Add(this.optTypeLeg);
            this.groupBox1.Controls.Add(this.optTypeMobileNamedStyles);
            this.groupBox1.Controls.Add(this.optTypeMobilePicklist);
            this.groupBox1.Location = new Point(17, 50);
            this.groupBox1.Margin = new Padding(3, 2, 3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(3, 2, 3, 2);
            this.groupBox1.Size = new Size(315, 146);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "File Types";
            this.AutoScaleDimensions = new SizeF(8f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(344, 237);
            this.Controls.Add(this.brandedTitleBar1);
            this.Controls.Add(this.bntOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bntCancel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new Size(380, 319);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(350, 250);
            this.Name = nameof(frmExport);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Export Picklist";
            ((ISupportInitialize)this.picTypeMobilePicklist).EndInit();
            ((ISupportInitialize)this.picTypeMobileNamedStyles).EndInit();
            ((ISupportInitialize)this.picTypeLeg).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
