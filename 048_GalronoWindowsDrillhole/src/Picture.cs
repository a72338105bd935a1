/*
 * Picture box for report layouts whose Text is handed to TextLookup.ExpandImage before every
 * paint, with the image scaled by Zoom. It also holds a label orientation, a print-only flag and a
 * title font for use through IOptionDisplay and ITextDisplayOptions. Changes to Text and
 * orientation repaint the parent as well.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Galrono.Windows.Drillhole
{
    [Designer(typeof(PictureDesigner))]
    [ToolboxBitmapAttribute(typeof(Picture), "images.picture.bmp")]
    public class Picture : PictureBox, IOptionDisplay, ITextDisplayOptions
    {
        /// <summary>
        /// A new picture starts out marked as print-view-only.
        /// </summary>
        private bool _printViewOnly = true;
        private double _orientationDeg = 0.0;
        private Font _titleFont;

        [Browsable(true), Category("Label"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PropertyUserShow]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Both this control and its parent are repainted, so anything the parent draws
                // from this text is refreshed too.
                Invalidate();
                if (Parent != null)
                {
                    Parent.Invalidate();
                }
            }
        }
        
        [PropertyUserShow]
        [Category("Printing")]
        public bool PrintViewOnly
        {
            get
            {
                return _printViewOnly;
            }
            set
            {
                _printViewOnly = value;
            }
        }

        /// <summary>
        /// The -180 to 180 range lives only in the attribute; the setter below stores any value
        /// without clamping.
        /// </summary>
        [PropertyUserShow, PropertyMinMax(-180d, 180d, false)]
        [Category("Label")]
        public double OrientationDeg
        {
            get
            {
                return _orientationDeg;
            }
            set
            {
                _orientationDeg = value;
                Invalidate();
                // Passing "Bounds" as the affected property makes layout handlers treat the change
                // as a bounds change.
                PerformLayout(this, "Bounds");
                if (Parent != null)
                {
                    Parent.Invalidate();
                    Parent.PerformLayout();
                }
            }
        }

        [PropertyUserShow]
        [Category("Appearance")]
        public Font TitleFont
        {
            get
            {
                return _titleFont;
            }
            set
            {
                // Unlike Text and OrientationDeg, changing the title font triggers no repaint.
                _titleFont = value;
            }
        }

        public Picture()
		{
            SizeMode = PictureBoxSizeMode.Zoom;
            // The title font starts as the same Font object the control already uses.
            _titleFont = Font;
		}

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Runs before the base paint, so the base draws whatever image this call leaves on the
            // control.
            TextLookup.ExpandImage(Text, this);
            base.OnPaint(pe);
        }
    }
}
