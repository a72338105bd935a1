using System;
using System.Drawing;
using System.Windows.Forms;

namespace Profiler
{
    /// <summary>
    /// Options of one profile graph: value offset and scaling, base colour and smoothing.
    /// </summary>
    public class FormGridOptions : Form
    {
        private NumericUpDown _offset = new NumericUpDown();
        private NumericUpDown _scaling = new NumericUpDown();
        private Galrono.Windows.Forms.ColorButton _color = new Galrono.Windows.Forms.ColorButton();
        private CheckBox _smooth = new CheckBox();

        public FormGridOptions()
        {
            Text = "Profile Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 170);
            // Both spin boxes share four decimals and a range of ±1,000,000,000. Offset and
            // Scaling pass through decimal, so a value outside that range makes the setter throw
            // instead of clamping.
            foreach (NumericUpDown n in new NumericUpDown[] { _offset, _scaling })
            {
                n.DecimalPlaces = 4;
                n.Minimum = -1000000000;
                n.Maximum = 1000000000;
                n.Width = 120;
            }
            AddRow("Offset", _offset, 12);
            AddRow("Scaling", _scaling, 42);
            _color.Width = 120;
            AddRow("Colour", _color, 72);
            _smooth.Text = "Smooth";
            _smooth.Location = new Point(12, 102);
            Controls.Add(_smooth);
            // Each button closes the dialog with its DialogResult, and Enter and Escape map to
            // them below.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(92, 135) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 135) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void AddRow(string label, Control control, int y)
        {
            // The label sits 3 pixels below its control's top so the text lines up with the box.
            // Rows are 30 pixels apart.
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            control.Location = new Point(128, y);
            Controls.Add(control);
        }

        public double Offset
        {
            get { return (double)_offset.Value; }
            // Beyond ±1e9 this throws ArgumentOutOfRangeException, and NaN or infinity cannot be
            // cast to decimal at all.
            set { _offset.Value = (decimal)value; }
        }

        public double Scaling
        {
            get { return (double)_scaling.Value; }
            set { _scaling.Value = (decimal)value; }
        }

        public Color BaseColor
        {
            get { return _color.Color; }
            set { _color.Color = value; }
        }

        public bool Smooth
        {
            get { return _smooth.Checked; }
            set { _smooth.Checked = value; }
        }
    }
}
