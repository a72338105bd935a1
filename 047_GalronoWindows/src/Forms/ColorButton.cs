using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A button that shows a colour swatch; clicking it opens the colour dialog, and a new pick
    /// raises Changed. Unless genuineTransparent is set, a colour's alpha is not shown, so an
    /// alpha of 0 (as read from a style clause) still shows its red, green and blue.
    /// </summary>
    public class ColorButton : Button
    {
        private Color _color = Color.Black;
        private bool _genuineTransparent = true;

        public event EventHandler Changed;

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool genuineTransparent
        {
            get { return _genuineTransparent; }
            set
            {
                _genuineTransparent = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Texts of the choices a click offers when Alpha is set: Alpha picks full transparency,
        /// MoreColors opens the colour dialog. Without Alpha a click opens the dialog at once.
        /// Automatic names no choice here.
        /// </summary>
        public string MoreColors { get; set; }

        public string Automatic { get; set; }

        public string Alpha { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (string.IsNullOrEmpty(Alpha))
            {
                PickFromDialog();
                return;
            }
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(Alpha, null, delegate { Pick(Color.Transparent); });
            menu.Items.Add(string.IsNullOrEmpty(MoreColors) ? "..." : MoreColors, null, delegate { PickFromDialog(); });
            menu.Show(this, 0, Height);
        }

        private void PickFromDialog()
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = Color.FromArgb(255, _color);
                dialog.FullOpen = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Pick(dialog.Color);
            }
        }

        private void Pick(Color color)
        {
            Color = color;
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle swatch = ClientRectangle;
            swatch.Inflate(-6, -6);
            if (swatch.Width <= 0 || swatch.Height <= 0)
                return;
            Color shown = _genuineTransparent ? _color : Color.FromArgb(255, _color);
            using (Brush brush = new SolidBrush(Enabled ? shown : SystemColors.Control))
            {
                e.Graphics.FillRectangle(brush, swatch);
            }
            e.Graphics.DrawRectangle(Enabled ? Pens.Black : SystemPens.GrayText, swatch);
        }
    }
}
