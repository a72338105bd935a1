using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A button with a drop-down arrow whose ContextMenuStrip opens below it.
    /// </summary>
    public class SplitButton : Button
    {
        private const int ArrowWidth = 14;

        public SplitButton()
        {
            Padding = new Padding(0, 0, ArrowWidth, 0);
        }

        /// <summary>
        /// Shows the button's ContextMenuStrip under its lower-left corner.
        /// </summary>
        public void ShowContextMenuStrip()
        {
            if (ContextMenuStrip != null)
                ContextMenuStrip.Show(this, new Point(0, Height));
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = Width - ArrowWidth + 2, y = Height / 2 - 1;
            Brush brush = Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText;
            pevent.Graphics.FillPolygon(brush, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
        }
    }
}
