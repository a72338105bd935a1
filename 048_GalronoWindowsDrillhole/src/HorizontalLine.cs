/*
 * Horizontal line control built on LineControl: its height is pinned to the border width plus two
 * pixels while its width can grow freely. The constructor starts at a fixed height of 3, and each
 * BorderWidth change resets the size limits before passing the width on.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrono.Windows.Drillhole
{
    [ToolboxBitmapAttribute(typeof(LineControl), "images.hline.bmp")]
    [Designer(typeof(ShapeDesigner))]
    public class HorizontalLine
        : LineControl
    {

        // This new shape setting in a derived class hides it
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
                // Two pixels are added to the pen width, so a BorderWidth of 5 fixes the height at
                // 7 and gives a minimum width of 7.
                int newSize = value + 2;
                MinimumSize = new Size(newSize, newSize);
                MaximumSize = new Size(int.MaxValue, newSize);
                base.BorderWidth = value;
            }
        }
        #region Constructor
        public HorizontalLine()
        {
            // Assigns the field directly rather than going through the Shape property.
            _shape = ShapeType.HorizonalLine;
            MinimumSize = new Size(3, 3);
            // Height is capped at the same 3 as the minimum, so it stays fixed until BorderWidth
            // is set.
            MaximumSize = new Size(int.MaxValue, 3);
        }
        #endregion // Constructor
    }
}
