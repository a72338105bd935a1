/*
 * Lets the user pick a pen's line pattern, width and colour, passed in and out through PenWidth,
 * PenPattern, PenColor or the combined PenClause string. Load copies the fields into the controls,
 * and only the OK path copies them back, so after Cancel the properties still hold what the caller
 * set. Each pattern row is painted by one shared MIPen whose Pattern is set to that row's number
 * just before it draws.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Galrono.Windows
{
	/// <summary>
	/// Summary description for PickPenForm.
	/// </summary>
	public class PickPenForm : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox listBoxLineStyle;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.NumericUpDown numericUpDownPenWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Galrono.Windows.Forms.ColorButton colorButtonPenColor;
        private System.Windows.Forms.ImageList imageListLineStyles;

        // The Pen drawn is the pattern
        private MIPen _ListItemPen = new MIPen(1, 1, Color.Black);
        public int PenWidth
        {
            get { return _penWidth; }
            set { _penWidth = value; }
        }

        public int PenPattern
        {
            get { return _penPattern; }
            set { _penPattern = value; }
        }

        public Color PenColor
        {
            get { return _penColor; }
            set { _penColor = value; }
        }
        /// <summary>
        /// The colour is written with its alpha cleared, so only RGB reaches the number: width 2,
        /// pattern 5 and pure red give Pen(2, 5, 16711680).
        /// </summary>
        public string PenClause
        {
            get { return string.Format("Pen({0}, {1}, {2})",  _penWidth, _penPattern,Color.FromArgb(0, _penColor).ToArgb()); }

            // Splitting Pen(2, 5, 16711680) on commas and parentheses gives five parts, the last
            // one empty; without the closing parenthesis there are four. Any other count leaves
            // all three fields unchanged, and the colour comes back with alpha 255.
            set
            {
                char[] delimiters = new char[3] { ',', '(', ')' };

                string[] split = value.Split(delimiters);

                switch (split.Length)
                {
                    case 4:
                    case 5:
                        _penWidth = Convert.ToInt32(split[1]);
                        _penPattern = Convert.ToInt32(split[2]);
                        _penColor = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(split[3])));
                        break;
                    default:
                        break;
                }
            }
        }

        private int _penWidth = 1;
        private int _penPattern = 2;
        private Color _penColor = Color.Black;


		public PickPenForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void PickPenForm_Load(object sender, System.EventArgs e)
        {
            // Controls a Pen's pattern box for the MapInfo line styles
            this.listBoxLineStyle.ItemHeight = 16;

            for (int i = 0, iCt = MIPen.MapInfoPenCount; i < iCt; i++)
                this.listBoxLineStyle.Items.Add(i + 1);
            
            // Patterns are 1-based, so pattern 1 selects row 0. The width must already lie in the
            // spinner's 1 to 7 range set by InitializeComponent, or setting Value throws.
            this.listBoxLineStyle.SelectedIndex = _penPattern - 1;
            this.colorButtonPenColor.Color = _penColor;
            this.numericUpDownPenWidth.Value = _penWidth;
        }

        private void listBoxLineStyle_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            e.DrawBackground();

            // The line crosses the row's vertical middle, one pixel in from the left and two from
            // the right: a row at X 0, Y 32, 100 wide and 16 high gets a line from (1, 40) to (98,
            // 40).
            _ListItemPen.Pattern = e.Index + 1;
            Point[] ptList = new Point[2];
            ptList[0].X = e.Bounds.X + 1;
            ptList[0].Y = e.Bounds.Y + e.Bounds.Height / 2;
            ptList[1].X = e.Bounds.X + e.Bounds.Width - 2;
            ptList[1].Y = e.Bounds.Y + e.Bounds.Height / 2;
            _ListItemPen.DrawLine(e.Graphics, ptList);

            e.DrawFocusRectangle();
        }

        private void listBoxLineStyle_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.listBoxLineStyle.SelectedIndex >= 0)
                this.okBtn_Click(sender, null);
        }

        private void okBtn_Click(object sender, System.EventArgs e)
        {
            // With no row selected the fields stay as they were, though the button's own
            // DialogResult of OK still closes the form with OK.
            if (this.listBoxLineStyle.SelectedIndex < 0)
                return;

            _penColor = this.colorButtonPenColor.Color;
            _penPattern = this.listBoxLineStyle.SelectedIndex + 1;
            _penWidth = (int)this.numericUpDownPenWidth.Value;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Create the image that will display the pen preview in the picker dialog
        /// </summary>
        /// <param name="penStyle"></param>
        /// <param name="color"></param>
        /// <returns>The image with the styled pen</returns>
        public Bitmap GetPreviewImage(int penStyle, Color color)
        {
            // penStyle is 1-based like the list, so style 1 takes image 0. Only fully opaque
            // pixels are recoloured, so partly transparent pixels keep their colour and edges are
            // not filled in.
            Bitmap image = (Bitmap)imageListLineStyles.Images[penStyle-1];
            for (int x = 0; x < image.Size.Width; x++)
            {
                for (int y = 0; y < image.Size.Height; y++)
                {
                    Color c = image.GetPixel(x, y);
                    if (c.A == 255)
                        image.SetPixel(x, y, color);
                }
            }
            return image;
        }

        private void listBoxLineStyle_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            // With OwnerDrawVariable each row's height comes from this handler rather than from
            // ItemHeight.
            e.ItemHeight = 16;
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickPenForm));
            this.listBoxLineStyle = new System.Windows.Forms.ListBox();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.numericUpDownPenWidth = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.imageListLineStyles = new System.Windows.Forms.ImageList(this.components);
            this.colorButtonPenColor = new Galrono.Windows.Forms.ColorButton();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPenWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxLineStyle
            // 
            resources.ApplyResources(this.listBoxLineStyle, "listBoxLineStyle");
            this.listBoxLineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBoxLineStyle.Name = "listBoxLineStyle";
            this.listBoxLineStyle.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxLineStyle_MouseDoubleClick);
            this.listBoxLineStyle.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxLineStyle_DrawItem);
            this.listBoxLineStyle.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBoxLineStyle_MeasureItem);
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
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
            // numericUpDownPenWidth
            // 
            resources.ApplyResources(this.numericUpDownPenWidth, "numericUpDownPenWidth");
            this.numericUpDownPenWidth.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numericUpDownPenWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPenWidth.Name = "numericUpDownPenWidth";
            this.numericUpDownPenWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // imageListLineStyles
            // 
            this.imageListLineStyles.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLineStyles.ImageStream")));
            this.imageListLineStyles.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLineStyles.Images.SetKeyName(0, "MapInfoLineStyle1.png");
            this.imageListLineStyles.Images.SetKeyName(1, "MapInfoLineStyle2.png");
            this.imageListLineStyles.Images.SetKeyName(2, "MapInfoLineStyle3.png");
            this.imageListLineStyles.Images.SetKeyName(3, "MapInfoLineStyle4.png");
            this.imageListLineStyles.Images.SetKeyName(4, "MapInfoLineStyle5.png");
            this.imageListLineStyles.Images.SetKeyName(5, "MapInfoLineStyle6.png");
            this.imageListLineStyles.Images.SetKeyName(6, "MapInfoLineStyle7.png");
            this.imageListLineStyles.Images.SetKeyName(7, "MapInfoLineStyle8.png");
            this.imageListLineStyles.Images.SetKeyName(8, "MapInfoLineStyle9.png");
            this.imageListLineStyles.Images.SetKeyName(9, "MapInfoLineStyle10.png");
            this.imageListLineStyles.Images.SetKeyName(10, "MapInfoLineStyle11.png");
            this.imageListLineStyles.Images.SetKeyName(11, "MapInfoLineStyle12.png");
            this.imageListLineStyles.Images.SetKeyName(12, "MapInfoLineStyle13.png");
            this.imageListLineStyles.Images.SetKeyName(13, "MapInfoLineStyle14.png");
            this.imageListLineStyles.Images.SetKeyName(14, "MapInfoLineStyle15.png");
            this.imageListLineStyles.Images.SetKeyName(15, "MapInfoLineStyle16.png");
            this.imageListLineStyles.Images.SetKeyName(16, "MapInfoLineStyle17.png");
            this.imageListLineStyles.Images.SetKeyName(17, "MapInfoLineStyle18.png");
            this.imageListLineStyles.Images.SetKeyName(18, "MapInfoLineStyle19.png");
            this.imageListLineStyles.Images.SetKeyName(19, "MapInfoLineStyle20.png");
            this.imageListLineStyles.Images.SetKeyName(20, "MapInfoLineStyle21.png");
            this.imageListLineStyles.Images.SetKeyName(21, "MapInfoLineStyle22.png");
            this.imageListLineStyles.Images.SetKeyName(22, "MapInfoLineStyle23.png");
            this.imageListLineStyles.Images.SetKeyName(23, "MapInfoLineStyle24.png");
            this.imageListLineStyles.Images.SetKeyName(24, "MapInfoLineStyle25.png");
            this.imageListLineStyles.Images.SetKeyName(25, "MapInfoLineStyle26.png");
            this.imageListLineStyles.Images.SetKeyName(26, "MapInfoLineStyle27.png");
            this.imageListLineStyles.Images.SetKeyName(27, "MapInfoLineStyle28.png");
            this.imageListLineStyles.Images.SetKeyName(28, "MapInfoLineStyle29.png");
            this.imageListLineStyles.Images.SetKeyName(29, "MapInfoLineStyle30.png");
            this.imageListLineStyles.Images.SetKeyName(30, "MapInfoLineStyle31.png");
            this.imageListLineStyles.Images.SetKeyName(31, "MapInfoLineStyle32.png");
            this.imageListLineStyles.Images.SetKeyName(32, "MapInfoLineStyle33.png");
            this.imageListLineStyles.Images.SetKeyName(33, "MapInfoLineStyle34.png");
            this.imageListLineStyles.Images.SetKeyName(34, "MapInfoLineStyle35.png");
            this.imageListLineStyles.Images.SetKeyName(35, "MapInfoLineStyle36.png");
            this.imageListLineStyles.Images.SetKeyName(36, "MapInfoLineStyle37.png");
            this.imageListLineStyles.Images.SetKeyName(37, "MapInfoLineStyle38.png");
            this.imageListLineStyles.Images.SetKeyName(38, "MapInfoLineStyle39.png");
            this.imageListLineStyles.Images.SetKeyName(39, "MapInfoLineStyle40.png");
            this.imageListLineStyles.Images.SetKeyName(40, "MapInfoLineStyle41.png");
            this.imageListLineStyles.Images.SetKeyName(41, "MapInfoLineStyle42.png");
            this.imageListLineStyles.Images.SetKeyName(42, "MapInfoLineStyle43.png");
            this.imageListLineStyles.Images.SetKeyName(43, "MapInfoLineStyle44.png");
            this.imageListLineStyles.Images.SetKeyName(44, "MapInfoLineStyle45.png");
            this.imageListLineStyles.Images.SetKeyName(45, "MapInfoLineStyle46.png");
            this.imageListLineStyles.Images.SetKeyName(46, "MapInfoLineStyle47.png");
            this.imageListLineStyles.Images.SetKeyName(47, "MapInfoLineStyle48.png");
            this.imageListLineStyles.Images.SetKeyName(48, "MapInfoLineStyle49.png");
            this.imageListLineStyles.Images.SetKeyName(49, "MapInfoLineStyle50.png");
            this.imageListLineStyles.Images.SetKeyName(50, "MapInfoLineStyle51.png");
            this.imageListLineStyles.Images.SetKeyName(51, "MapInfoLineStyle52.png");
            this.imageListLineStyles.Images.SetKeyName(52, "MapInfoLineStyle53.png");
            this.imageListLineStyles.Images.SetKeyName(53, "MapInfoLineStyle54.png");
            this.imageListLineStyles.Images.SetKeyName(54, "MapInfoLineStyle55.png");
            this.imageListLineStyles.Images.SetKeyName(55, "MapInfoLineStyle56.png");
            this.imageListLineStyles.Images.SetKeyName(56, "MapInfoLineStyle57.png");
            this.imageListLineStyles.Images.SetKeyName(57, "MapInfoLineStyle58.png");
            this.imageListLineStyles.Images.SetKeyName(58, "MapInfoLineStyle59.png");
            this.imageListLineStyles.Images.SetKeyName(59, "MapInfoLineStyle60.png");
            this.imageListLineStyles.Images.SetKeyName(60, "MapInfoLineStyle61.png");
            this.imageListLineStyles.Images.SetKeyName(61, "MapInfoLineStyle62.png");
            this.imageListLineStyles.Images.SetKeyName(62, "MapInfoLineStyle63.png");
            this.imageListLineStyles.Images.SetKeyName(63, "MapInfoLineStyle64.png");
            this.imageListLineStyles.Images.SetKeyName(64, "MapInfoLineStyle65.png");
            this.imageListLineStyles.Images.SetKeyName(65, "MapInfoLineStyle66.png");
            this.imageListLineStyles.Images.SetKeyName(66, "MapInfoLineStyle67.png");
            this.imageListLineStyles.Images.SetKeyName(67, "MapInfoLineStyle68.png");
            this.imageListLineStyles.Images.SetKeyName(68, "MapInfoLineStyle69.png");
            this.imageListLineStyles.Images.SetKeyName(69, "MapInfoLineStyle70.png");
            this.imageListLineStyles.Images.SetKeyName(70, "MapInfoLineStyle71.png");
            this.imageListLineStyles.Images.SetKeyName(71, "MapInfoLineStyle72.png");
            this.imageListLineStyles.Images.SetKeyName(72, "MapInfoLineStyle73.png");
            this.imageListLineStyles.Images.SetKeyName(73, "MapInfoLineStyle74.png");
            this.imageListLineStyles.Images.SetKeyName(74, "MapInfoLineStyle75.png");
            this.imageListLineStyles.Images.SetKeyName(75, "MapInfoLineStyle76.png");
            this.imageListLineStyles.Images.SetKeyName(76, "MapInfoLineStyle77.png");
            // 
            // colorButtonPenColor
            // 
            resources.ApplyResources(this.colorButtonPenColor, "colorButtonPenColor");
            this.colorButtonPenColor.Color = System.Drawing.Color.Black;
            this.colorButtonPenColor.Name = "colorButtonPenColor";
            this.colorButtonPenColor.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.colorButtonPenColor);
            this.Controls.Add(this.numericUpDownPenWidth);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.listBoxLineStyle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Name = "PickPenForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PickPenForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPenWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
    }
}
