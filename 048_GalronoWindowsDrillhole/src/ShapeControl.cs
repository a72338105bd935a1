using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// A plain outline shape drawn in ForeColor with a pen BorderWidth wide: a rectangle, or a
    /// horizontal or vertical line through the middle of the control.
    /// </summary>
    public class ShapeControl : Control
    {
        public enum ShapeType { Rectangle, HorizonalLine, VerticalLine }

        protected ShapeType _shape = ShapeType.Rectangle;
        private int _borderWidth = 1;

        public ShapeControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
        }

        [Category("Appearance"), PropertyUserShow]
        public virtual ShapeType Shape
        {
            get { return _shape; }
            set { _shape = value; Invalidate(); }
        }

        [Category("Appearance"), PropertyUserShow]
        public virtual int BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(ForeColor, _borderWidth))
            {
                float half = _borderWidth / 2f;
                switch (_shape)
                {
                    case ShapeType.HorizonalLine:
                        e.Graphics.DrawLine(pen, 0, Height / 2f, Width, Height / 2f);
                        break;
                    case ShapeType.VerticalLine:
                        e.Graphics.DrawLine(pen, Width / 2f, 0, Width / 2f, Height);
                        break;
                    default:
                        e.Graphics.DrawRectangle(pen, half, half, Width - _borderWidth, Height - _borderWidth);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A shape that is a straight line; the default size is a long thin horizontal strip.
    /// </summary>
    public class LineControl : ShapeControl
    {
        public LineControl()
        {
            Size = new Size(100, 3);
        }
    }
}
