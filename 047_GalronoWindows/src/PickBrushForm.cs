using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Galrono.Windows
{
    /// <summary>
    /// Brush picker: fill pattern, foreground and background colours (or a transparent
    /// background), and optionally the border pen, giving a brush clause and a pen clause.
    /// </summary>
    public class PickBrushForm : Form
    {
        private ListBox listBoxPattern;
        private Galrono.Windows.Forms.ColorButton colorButtonForeground;
        private Galrono.Windows.Forms.ColorButton colorButtonBackground;
        private CheckBox checkBoxTransparent;
        private PickPenButton pickPenButton;
        private Button okBtn;
        private Button cancelBtn;

        /// <summary>
        /// The defaults are a solid pattern (2) in black with a transparent background.
        /// </summary>
        private int _brushPattern = 2;
        private Color _brushForegroundColor = Color.Black;
        private Color _brushBackgroundColor = Color.Transparent;
        private int _penPattern = 2;
        private int _penWidth = 1;
        private Color _penColor = Color.Black;
        private bool _showPenPicker = true;

        public int BrushPattern
        {
            get { return _brushPattern; }
            set { _brushPattern = value; }
        }

        public Color BrushForegroundColor
        {
            get { return _brushForegroundColor; }
            set { _brushForegroundColor = value; }
        }

        public Color BrushBackgroundColor
        {
            get { return _brushBackgroundColor; }
            set { _brushBackgroundColor = value; }
        }

        public int PenPattern
        {
            get { return _penPattern; }
            set { _penPattern = value; }
        }

        public int PenWidth
        {
            get { return _penWidth; }
            set { _penWidth = value; }
        }

        public Color PenColor
        {
            get { return _penColor; }
            set { _penColor = value; }
        }

        public bool ShowPenPicker
        {
            get { return _showPenPicker; }
            set { _showPenPicker = value; }
        }

        /// <summary>
        /// A transparent background is written as -1; colours are read back fully opaque.
        /// </summary>
        public string BrushClause
        {
            get { return new MIBrush(_brushPattern, _brushForegroundColor, _brushBackgroundColor).BrushClause; }
            set
            {
                // == matches only Color.Transparent itself, not every colour with zero alpha. Any
                // other colour is forced fully opaque.
                MIBrush brush = new MIBrush(value);
                _brushPattern = brush.Pattern;
                _brushForegroundColor = Color.FromArgb(255, brush.Foreground);
                _brushBackgroundColor = brush.Background == Color.Transparent ? Color.Transparent : Color.FromArgb(255, brush.Background);
            }
        }

        public string PenClause
        {
            get { return new MIPen(_penWidth, _penPattern, _penColor).PenClause; }
            set
            {
                MIPen pen = new MIPen(value);
                _penWidth = pen.Width;
                _penPattern = pen.Pattern;
                // The pen colour is always stored opaque, whatever alpha the clause gives.
                _penColor = Color.FromArgb(255, pen.Foreground);
            }
        }

        public PickBrushForm()
        {
            this.listBoxPattern = new ListBox();
            this.colorButtonForeground = new Galrono.Windows.Forms.ColorButton();
            this.colorButtonBackground = new Galrono.Windows.Forms.ColorButton();
            this.checkBoxTransparent = new CheckBox();
            this.pickPenButton = new PickPenButton();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            Label labelForeground = new Label();
            Label labelBackground = new Label();

            // Each row is painted by listBoxPattern_DrawItem as a preview, 20 px high.
            this.listBoxPattern.DrawMode = DrawMode.OwnerDrawFixed;
            this.listBoxPattern.ItemHeight = 20;
            this.listBoxPattern.SetBounds(12, 12, 160, 244);
            this.listBoxPattern.DrawItem += new DrawItemEventHandler(this.listBoxPattern_DrawItem);
            this.listBoxPattern.MouseDoubleClick += new MouseEventHandler(this.listBoxPattern_MouseDoubleClick);
            labelForeground.Text = "Foreground:";
            labelForeground.SetBounds(184, 16, 80, 20);
            this.colorButtonForeground.SetBounds(268, 12, 60, 26);
            labelBackground.Text = "Background:";
            labelBackground.SetBounds(184, 52, 80, 20);
            this.colorButtonBackground.SetBounds(268, 48, 60, 26);
            this.checkBoxTransparent.Text = "Transparent";
            this.checkBoxTransparent.SetBounds(184, 82, 144, 22);
            this.checkBoxTransparent.CheckedChanged += new EventHandler(this.checkBoxTransparent_CheckedChanged);
            this.pickPenButton.SetBounds(184, 116, 144, 30);
            this.okBtn.Text = "OK";
            this.okBtn.SetBounds(184, 230, 70, 26);
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.SetBounds(258, 230, 70, 26);

            this.Text = "Region Style";
            this.ClientSize = new Size(340, 268);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.Controls.AddRange(new Control[] { this.listBoxPattern, labelForeground, this.colorButtonForeground,
                labelBackground, this.colorButtonBackground, this.checkBoxTransparent, this.pickPenButton,
                this.okBtn, this.cancelBtn });
            // The fields are copied into the controls on Load. Set the properties and clauses
            // before showing the form, or they will not appear.
            this.Load += new EventHandler(this.PickBrushForm_Load);
        }

        private void PickBrushForm_Load(object sender, EventArgs e)
        {
            // Pattern 1 is no fill and 2 solid; the hatch patterns run from 3 to 71.
            for (int i = 1; i <= 71; i++)
                this.listBoxPattern.Items.Add(i);
            // The list index is the pattern number minus 1, clamped to the 71 rows. Pattern 0
            // selects row 0, and pattern 90 selects row 70.
            this.listBoxPattern.SelectedIndex = Math.Max(0, Math.Min(70, _brushPattern - 1));
            this.colorButtonForeground.Color = _brushForegroundColor;
            bool transparent = _brushBackgroundColor == Color.Transparent;
            // While the background is transparent, the button shows white, so unticking the box
            // starts from a real colour.
            this.colorButtonBackground.Color = transparent ? Color.White : _brushBackgroundColor;
            this.checkBoxTransparent.Checked = transparent;
            this.colorButtonBackground.Enabled = !transparent;
            this.pickPenButton.Visible = _showPenPicker;
            if (_showPenPicker)
                this.pickPenButton.PenClause = PenClause;
        }

        private void checkBoxTransparent_CheckedChanged(object sender, EventArgs e)
        {
            this.colorButtonBackground.Enabled = !this.checkBoxTransparent.Checked;
            // The previews read the check box when drawn, so they must be repainted to show or
            // hide the background.
            this.listBoxPattern.Invalidate();
        }

        private void listBoxPattern_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                // The 2 px inset leaves the selection highlight visible around the preview.
                Rectangle bounds = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Width - 4, e.Bounds.Height - 4);
                // Row index + 1 is the pattern number. Each preview bitmap is disposed as soon as
                // it is drawn.
                using (Bitmap image = GetPreviewImage(e.Index + 1, this.colorButtonForeground.Color,
                    this.checkBoxTransparent.Checked ? Color.Transparent : this.colorButtonBackground.Color))
                {
                    e.Graphics.DrawImage(image, bounds);
                }
                e.Graphics.DrawRectangle(Pens.Gray, bounds);
            }
            e.DrawFocusRectangle();
        }

        private void listBoxPattern_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.listBoxPattern.SelectedIndex >= 0)
                this.okBtn_Click(sender, null);
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            // With nothing selected, OK does nothing and the form stays open.
            if (this.listBoxPattern.SelectedIndex < 0)
                return;

            _brushPattern = this.listBoxPattern.SelectedIndex + 1;
            _brushForegroundColor = this.colorButtonForeground.Color;
            _brushBackgroundColor = this.checkBoxTransparent.Checked ? Color.Transparent : this.colorButtonBackground.Color;
            if (_showPenPicker)
                PenClause = this.pickPenButton.PenClause;

            this.DialogResult = DialogResult.OK;
            // Callers read the chosen values from the properties after ShowDialog returns OK.
            this.Close();
        }

        /// <summary>
        /// The pattern drawn in the colours: 1 leaves only the background, 2 is solid, 3 to 8 are
        /// horizontal, vertical, both diagonals, cross and diagonal cross, and later patterns take
        /// the other hatch styles in turn.
        /// </summary>
        public Bitmap GetPreviewImage(int pattern, Color foreColor, Color backColor)
        {
            // The caller owns the returned bitmap and must dispose it.
            Bitmap image = new Bitmap(40, 16);
            using (Graphics g = Graphics.FromImage(image))
            {
                Rectangle rect = new Rectangle(0, 0, image.Width, image.Height);
                Color fore = Color.FromArgb(255, foreColor);
                // Only the exact Color.Transparent value keeps zero alpha. Every other colour is
                // drawn opaque.
                Color back = backColor == Color.Transparent ? Color.Transparent : Color.FromArgb(255, backColor);
                if (pattern == 1)
                {
                    using (Brush brush = new SolidBrush(back))
                        g.FillRectangle(brush, rect);
                }
                else if (pattern == 2)
                {
                    using (Brush brush = new SolidBrush(fore))
                        g.FillRectangle(brush, rect);
                }
                else
                {
                    using (Brush brush = new HatchBrush(HatchStyleOf(pattern), fore, back))
                        g.FillRectangle(brush, rect);
                }
            }
            return image;
        }

        private static HatchStyle HatchStyleOf(int pattern)
        {
            switch (pattern)
            {
                case 3: return HatchStyle.Horizontal;
                case 4: return HatchStyle.Vertical;
                case 5: return HatchStyle.BackwardDiagonal;
                case 6: return HatchStyle.ForwardDiagonal;
                case 7: return HatchStyle.Cross;
                case 8: return HatchStyle.DiagonalCross;
                // Patterns from 9 upward walk through HatchStyle values 0 to SolidDiamond, then
                // wrap. 9 gives 0, 61 gives SolidDiamond, and 62 gives 0 again.
                default: return (HatchStyle)((pattern - 9) % ((int)HatchStyle.SolidDiamond + 1));
            }
        }
    }
}
