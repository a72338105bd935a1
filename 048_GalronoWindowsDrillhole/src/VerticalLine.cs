/*
 * Vertical line control built on LineControl: its width is pinned to the border width plus two
 * pixels while its height can grow freely. The constructor swaps the default width and height and
 * starts at a fixed width of 3.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrono.Windows.Drillhole
{
    [Designer(typeof(ShapeDesigner))]
    [ToolboxBitmapAttribute(typeof(LineControl), "images.vline.bmp")]
    public class VerticalLine
        : LineControl
    {
        [Browsable(false)]
        public override Galrono.Windows.Drillhole.LineControl.ShapeType Shape
        {
            get
            {
                return base.Shape;
            }
            set
            {
                base.Shape = value;
            }
        }

        public override int BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                // A BorderWidth of 4 gives a fixed width of 6 and a minimum height of 6.
                int newSize = value+2;
                MinimumSize = new Size(newSize, newSize);
                MaximumSize = new Size(newSize, int.MaxValue);
                base.BorderWidth = value;
            }
        }
        #region Constructor
        public VerticalLine()
        {
            _shape = ShapeType.VerticalLine;
            // Swapping width and height turns the default landscape size into a tall one before
            // the size limits apply.
            this.Size = new Size(this.Size.Height, this.Size.Width);
            MinimumSize = new Size(3, 3);
            // Width is capped at the same 3 as the minimum, so it stays fixed until BorderWidth is
            // set.
            MaximumSize = new Size(3, int.MaxValue);
        }
        #endregion // Constructor
    }
}
