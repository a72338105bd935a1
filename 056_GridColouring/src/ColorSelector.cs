using System;
using System.Drawing;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace GridColouring
{
    /// <summary>
    /// Carries the colour and both flags as they stood when OK was pressed.
    /// </summary>
    public class ColorSelectorEventArgs : EventArgs
    {
        public Color _color;
        public bool _bTransparent;
        public bool _bAutomatic;

        public ColorSelectorEventArgs(Color color, bool bTransparent, bool bAutomatic)
        {
            _color = color;
            _bTransparent = bTransparent;
            _bAutomatic = bAutomatic;
        }
    }

    /// <summary>
    /// A small popup at a screen point to choose a break's colour, or make it transparent or
    /// automatic; OK raises ColorSelected.
    /// </summary>
    public class ColorSelector : Form
    {
        public delegate void ColorSelectorEventHandler(object sender, ColorSelectorEventArgs e);
        public event ColorSelectorEventHandler ColorSelected;

        private readonly ColorButton _colorBtn = new ColorButton();
        private readonly CheckBox _checkTransparent = new CheckBox();
        private readonly CheckBox _checkAutomatic = new CheckBox();

        /// <summary>
        /// pt is in screen coordinates; the Manual start position makes the form use it as given.
        /// </summary>
        public ColorSelector(Point pt, Color color, bool bTransparent, bool bAutomatic)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            Text = Resource.LabelColorColumn;
            Location = pt;
            ClientSize = new Size(170, 110);

            _colorBtn.SetBounds(8, 8, 154, 23);
            // Shown opaque, because transparency is chosen with its own check box.
            _colorBtn.Color = Color.FromArgb(255, color);
            _checkTransparent.SetBounds(8, 36, 154, 20);
            _checkTransparent.Text = "Transparent";
            _checkTransparent.Checked = bTransparent;
            _checkAutomatic.SetBounds(8, 56, 154, 20);
            _checkAutomatic.Text = Resource.AutomaticColour;
            _checkAutomatic.Checked = bAutomatic;
            Button ok = new Button { Text = "OK", Location = new Point(87, 80) };
            ok.Click += new EventHandler(ok_Click);
            Controls.AddRange(new Control[] { _colorBtn, _checkTransparent, _checkAutomatic, ok });
            AcceptButton = ok;
        }

        /// <summary>
        /// OK only raises ColorSelected and leaves the form open; a handler has to close it.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            if (ColorSelected != null)
                ColorSelected(this, new ColorSelectorEventArgs(_colorBtn.Color, _checkTransparent.Checked, _checkAutomatic.Checked));
        }
    }
}
