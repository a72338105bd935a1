/*
 * Rectangle outline control: a ShapeControl whose constructor sets the shape to Rectangle. Its
 * Shape property only forwards to the base and is hidden from the property grid.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Galrono.Windows.Drillhole
{
    [Designer(typeof(ShapeDesigner))]
    [ToolboxBitmapAttribute(typeof(RectangleBorder), "images.rectborder.bmp")]
    public class RectangleBorder : ShapeControl
	{
        [Browsable(false)]
        public override Galrono.Windows.Drillhole.ShapeControl.ShapeType Shape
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


		public RectangleBorder()
		{
            Shape = ShapeType.Rectangle;
		}
    }
}
