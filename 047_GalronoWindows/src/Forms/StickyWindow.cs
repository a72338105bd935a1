using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// Makes a form stick to the screen's working area edges and to the other open forms of the
    /// application when it is moved within a few pixels of them.
    /// </summary>
    public class StickyWindow
    {
        private const int Gap = 20;
        private readonly Form _form;
        private bool _snapping;

        public StickyWindow(Form form)
        {
            _form = form;
            _form.Move += OnMove;
        }

        private void OnMove(object sender, EventArgs e)
        {
            if (_snapping || _form.WindowState != FormWindowState.Normal)
                return;
            Rectangle r = _form.Bounds;
            int x = r.X, y = r.Y;
            Rectangle area = Screen.FromControl(_form).WorkingArea;
            x = Snap(x, r.Width, area.Left, area.Right);
            y = Snap(y, r.Height, area.Top, area.Bottom);
            foreach (Form other in Application.OpenForms)
            {
                if (other == _form || !other.Visible)
                    continue;
                Rectangle o = other.Bounds;
                if (r.Bottom >= o.Top && r.Top <= o.Bottom)
                    x = Snap(x, r.Width, o.Right, o.Left);
                if (r.Right >= o.Left && r.Left <= o.Right)
                    y = Snap(y, r.Height, o.Bottom, o.Top);
            }
            if (x != r.X || y != r.Y)
            {
                _snapping = true;
                _form.Location = new Point(x, y);
                _snapping = false;
            }
        }

        // Moves the edge that lies within Gap of low (left/top) or high (right/bottom) onto it.
        private static int Snap(int pos, int size, int low, int high)
        {
            if (Math.Abs(pos - low) < Gap)
                return low;
            if (Math.Abs(pos + size - high) < Gap)
                return high - size;
            return pos;
        }
    }
}
