using System;
using System.Drawing;
using System.Windows.Forms;

namespace Graphing.Support
{
    /// <summary>Options of playing through the visibility groups: the time per group and whether to loop.</summary>
    public class PlayerSettingForm : Form
    {
        private readonly NumericUpDown _interval = new NumericUpDown();
        private readonly CheckBox _loop = new CheckBox();

        public PlayerSettingForm()
        {
            Text = "Player Options";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(240, 80);
            Label label = new Label { Text = "Time per group (ms):", Location = new Point(8, 12), AutoSize = true };
            _interval.Location = new Point(140, 10);
            _interval.Width = 90;
            // Minimum and Maximum are set before Value, because Value must lie between them and
            // the default Maximum is 100.
            _interval.Minimum = 10;
            _interval.Maximum = 60000;
            _interval.Increment = 100;
            // The stored interval is raised to at least 10 to fit the minimum.
            _interval.Value = Math.Max(10, VisibilityManager.Instance.AnimationInterval);
            // Changes apply at once; the form has no OK or Cancel.
            _interval.ValueChanged += (s, e) => VisibilityManager.Instance.AnimationInterval = (int)_interval.Value;
            _loop.Text = "Loop";
            _loop.Location = new Point(8, 44);
            _loop.Checked = VisibilityManager.Instance.AnimationLoop;
            _loop.CheckedChanged += (s, e) => VisibilityManager.Instance.AnimationLoop = _loop.Checked;
            Controls.AddRange(new Control[] { label, _interval, _loop });
        }
    }
}
