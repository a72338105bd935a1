/*
 * A WinForms title strip that shows a logo picture box, an optional help picture box and a
 * description drawn in the remaining space over a brand-dependent background image. Setting
 * Branding runs SelectBrand, which picks the background and the text and halo colours. Each of
 * those colour setters calls UpdateText, which rebuilds a cached halo-text bitmap through
 * HaloText.ImageFromText. Paint draws that cached bitmap, or plain text when the halo colour is
 * Transparent. Resize drops the cache and starts a 500 ms timer whose tick rebuilds it and
 * repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Galrono.Windows;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Galrono.Windows.Drawing;

using Galrono.Windows.Properties;

namespace Galrono.Windows.Forms
{
    public class BrandedTitleBar : UserControl
    {
        /// <summary>
        /// SelectBrand only has cases for None, Auto, Discover, Discover3D, Engage and Engage3D;
        /// any other value leaves the background and colours as they were.
        /// </summary>
        public enum Brand
        {
            Auto, None, Discover, Engage, Engage3D,
            Discover3D, EMapper, MapInfo, Mapinfo, MapInfoProDarker, Galrono, Client, Drillholes, Session,
            Section, Surpac, Decisive, EnTunnel, Trimble, GeoCommunity, SegvsServices
        };

        private IContainer components;
        private PictureBox pictureBoxLogo;
        private System.Windows.Forms.Timer timerRefresh;
        private PictureBox pictureBoxHelp;

        #region Properties

        public event EventHandler HelpClick;
        public bool ShowHelp
        {
            get { return pictureBoxHelp.Visible; }
            set { pictureBoxHelp.Visible = value; }
        }

        public System.Drawing.Image Image
        {
            get { return pictureBoxLogo.Image; }
            set { pictureBoxLogo.Image = value; }
        }

        public int ImageWidth
        {
            get { return pictureBoxLogo.Width; }
            set { pictureBoxLogo.Width = value; }
        }

        /// <summary>
        /// Near horizontally and centred vertically; both the halo bitmap and the plain DrawString
        /// path use this same format.
        /// </summary>
        private StringFormat _stringFormat = new StringFormat();

        private string _description = "Text description";

        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [Localizable(true)]
        public string Description
        {
            get { return _description; }
            set 
            { 
                _description = value;
                UpdateText();
            }
        }

        private Color _textColor = Color.White;
        public Color TextColor
        {
            get { return _textColor; }
            set 
            {
                _textColor = value;
                UpdateText();
            }
        }

        private Color _textHaloColor = Color.Black;
        public Color TextHaloColor
        {
            get { return _textHaloColor; }
            set 
            {
                _textHaloColor = value;
                UpdateText();
            }
        }

        private Brand _branding;
        public Brand Branding
        {
            get { return _branding; }
            set
            {
                _branding = value;
                SelectBrand();
            }
        }

        public PictureBoxSizeMode SizeMode
        {
            get { return pictureBoxLogo.SizeMode; }
            set { pictureBoxLogo.SizeMode = value; }
        }

        #endregion

        /// <summary>
        /// Cached rendering of the description with its halo. It is null when the halo is
        /// Transparent or the description is empty, and after a resize until the timer tick
        /// rebuilds it.
        /// </summary>
        private System.Drawing.Image _haloDescriptionBitmap;

        public BrandedTitleBar()
        {
            this.InitializeComponent();

            _stringFormat.Alignment = StringAlignment.Near;
            _stringFormat.LineAlignment = StringAlignment.Center;

            // _branding starts as Auto (value 0), so constructing the control probes the running
            // applications. If none is found, the DiscoverBar background set in
            // InitializeComponent stays.
            SelectBrand();
        }

        #region Private methods

        /// <summary>
        /// Disposes the old bitmap before replacing it. The target size is the control width minus
        /// the logo width, at full height; for example, a 400 px wide control with a 32 px logo
        /// gives a 368 px wide bitmap.
        /// </summary>
        private void UpdateText()
        {
            if (_haloDescriptionBitmap != null)
            {
                _haloDescriptionBitmap.Dispose();
                _haloDescriptionBitmap = null;
            }
            if (TextHaloColor != Color.Transparent && !String.IsNullOrEmpty(_description))
            {
                SizeF size = new SizeF(this.Width - pictureBoxLogo.Width, this.Height);
                _haloDescriptionBitmap = HaloText.ImageFromText(_description, this.Font, _textColor,
                    _textHaloColor, size, _stringFormat);
            }
        }

        private void SelectBrand()
        {
            switch (_branding)
            {
                // TextColor and TextHaloColor each call UpdateText. Setting the halo last means
                // the final rebuild uses both new colours, and a Transparent halo leaves no
                // bitmap.
                case Brand.None:
                    this.BackgroundImage = null;
                    TextColor = Color.Black;
                    TextHaloColor = Color.Transparent;
                    break;
                // Discover is tested first, then Engage, then Engage3D, and the first match wins.
                // If a probe throws, the bar falls back to no background with plain black text.
                case Brand.Auto:
                    try
                    {
                        if (MIConnection.IsDiscoverRunning())
                        {
                            this.BackgroundImage = Resources.DiscoverBar;
                        }
                        else if (MIConnection.IsEngageRunning())
                        {
                            this.BackgroundImage = Resources.EngageBar;
                        }
                        else if (MIConnection.IsEngage3DRunning())
                        {
                            this.BackgroundImage = Resources.EngageBar;
                        }
                        TextColor = Color.White;
                        TextHaloColor = Color.Black;
                    }
                    catch
                    {
                        this.BackgroundImage = null;
                        this.TextColor = Color.Black;
                        this.TextHaloColor = Color.Transparent;
                    }
                    break;
                case Brand.Discover:
                case Brand.Discover3D:
                    this.BackgroundImage = Resources.DiscoverBar;
                    TextColor = Color.White;
                    TextHaloColor = Color.Black;
                    break;
                case Brand.Engage:
                    this.BackgroundImage = Resources.EngageBar;
                    TextColor = Color.White;
                    TextHaloColor = Color.Black;
                    break;
                case Brand.Engage3D:
                    this.BackgroundImage = Resources.EngageBar;
                    TextColor = Color.White;
                    TextHaloColor = Color.Black;
                    break;
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Draws the cached bitmap unscaled at the logo's right edge. Plain text is drawn only when
        /// the halo is Transparent, so a non-transparent halo with no bitmap yet, such as just
        /// after a resize, paints no text until the timer fires.
        /// </summary>
        private void BrandedTitleBar_Paint(object sender, PaintEventArgs e)
        {
            if (_haloDescriptionBitmap != null)
            {
                e.Graphics.DrawImageUnscaled(_haloDescriptionBitmap, pictureBoxLogo.Right, pictureBoxLogo.Top);
            }
            else if (!String.IsNullOrEmpty(_description) && TextHaloColor == Color.Transparent)
            {
                // The help box width is subtracted only while it is visible. For example, a 400 px
                // control with a 32 px logo and a 24 px help box gives 344 px.
                int width = this.Width - pictureBoxLogo.Width;
                if (ShowHelp) width -= pictureBoxHelp.Width;
                RectangleF rectangle = new RectangleF(pictureBoxLogo.Right, pictureBoxLogo.Top,
                    width, this.Height);
                using (Brush brush = new SolidBrush(TextColor))
                {
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

                    e.Graphics.DrawString(_description, this.Font, brush,
                        rectangle, _stringFormat);
                }
            }
        }

        /// <summary>
        /// The old bitmap no longer matches the new size, so it is discarded. The timer is only
        /// enabled if it is idle, so repeated resizes within one interval share a single rebuild.
        /// </summary>
        private void BrandedTitleBar_Resize(object sender, EventArgs e)
        {
            if (_haloDescriptionBitmap != null)
            {
                _haloDescriptionBitmap.Dispose();
                _haloDescriptionBitmap = null;
            }
            if (!timerRefresh.Enabled)
            {
                timerRefresh.Enabled = true;
            }
        }

        /// <summary>
        /// The timer is disabled first so that it fires once per resize burst. It then rebuilds the
        /// bitmap at the current size and requests a repaint.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            timerRefresh.Enabled = false;
            UpdateText();
            this.Invalidate();
        }

        
        #endregion

        private void BrandedTitleBar_Load(object sender, EventArgs e)
        {
            
        }

        private void BrandedTitleBar_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Subscribers receive the help picture box as the sender, not this control.
        /// </summary>
        private void pictureBoxHelp_Click(object sender, EventArgs e)
        {
            // Raise the help clicked event
            if (HelpClick != null)
                HelpClick(sender, e);
        }

        private void pictureBoxHelp_MouseEnter(object sender, EventArgs e)
        {
            // Highlights the help icon while the pointer is over it; MouseLeave restores the
            // transparent background.
            pictureBoxHelp.BackColor = Color.FromKnownColor(KnownColor.InactiveCaptionText );
        }

        private void pictureBoxHelp_MouseLeave(object sender, EventArgs e)
        {
            pictureBoxHelp.BackColor = Color.Transparent;
        }

        /// <summary>
        /// The components container owns the refresh timer, so disposing it stops and releases the
        /// timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and sizes come from the resource file via ApplyResources. The logo and help
        /// images, the initial DiscoverBar background and the 500 ms timer interval are assigned
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrandedTitleBar));
            this.pictureBoxLogo = new PictureBox();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.pictureBoxHelp = new PictureBox();
            ((ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            ((ISupportInitialize)(this.pictureBoxHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.Image = Resources.GalronoStar_32x32;
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 500;
            this.timerRefresh.Tick += new EventHandler(this.timerRefresh_Tick);
            // 
            // pictureBoxHelp
            // 
            this.pictureBoxHelp.BackColor = Color.Transparent;
            resources.ApplyResources(this.pictureBoxHelp, "pictureBoxHelp");
            this.pictureBoxHelp.Image = Resources.Help;
            this.pictureBoxHelp.Name = "pictureBoxHelp";
            this.pictureBoxHelp.TabStop = false;
            this.pictureBoxHelp.MouseLeave += new EventHandler(this.pictureBoxHelp_MouseLeave);
            this.pictureBoxHelp.Click += new EventHandler(this.pictureBoxHelp_Click);
            this.pictureBoxHelp.MouseEnter += new EventHandler(this.pictureBoxHelp_MouseEnter);
            // 
            // BrandedTitleBar
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Resources.DiscoverBar;
            this.Controls.Add(this.pictureBoxHelp);
            this.Controls.Add(this.pictureBoxLogo);
            this.Name = "BrandedTitleBar";
            this.Load += new EventHandler(this.BrandedTitleBar_Load);
            this.Paint += new PaintEventHandler(this.BrandedTitleBar_Paint);
            this.Click += new EventHandler(this.BrandedTitleBar_Click);
            this.Resize += new EventHandler(this.BrandedTitleBar_Resize);
            ((ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            ((ISupportInitialize)(this.pictureBoxHelp)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
