/*
 * Lays out a container by stretching every child over its whole display rectangle, so all children
 * overlap exactly, then invalidates the container.
 */
using System;
using System.Windows.Forms.Layout;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;

namespace Galrono.Windows.Drillhole
{
    public class MultiLoglLayout : LayoutEngine
    {
        public override bool Layout(object container, System.Windows.Forms.LayoutEventArgs layoutEventArgs)
        {
            Control parent = container as Control;
            // Zero-size or childless containers are left as they are; returning false in every
            // case means the container's parent is not laid out again.
            if (parent.Width <= 0 || parent.Height <= 0) return false;

            if (parent.Controls.Count < 1) return false;

            Rectangle rect = parent.DisplayRectangle;
            foreach (Control control in parent.Controls)
            {
                control.Location = new Point(rect.X, rect.Y);
                control.Size = new Size(rect.Width, rect.Height);
            }

            parent.Invalidate();

            return false;
        }
    }
}
