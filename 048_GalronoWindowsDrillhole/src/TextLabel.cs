/*
 * A user control that draws a text template whose brace placeholders are expanded by TextLookup,
 * with optional rotation, font scaling and alignment. On each paint it picks the control that
 * supplies placeholder values: a bound control, a bound name resolved lazily, or the parent chain.
 * The chosen text goes to RenderText, which draws onto the screen Graphics. ExportText places the
 * same text on an IGraphicsStream. Font scale follows the zoom of the top-level ancestor and is
 * refreshed whenever the parent changes.
 */
using System;
using System.ComponentModel;

namespace Galrono.Windows.Drillhole
{
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using Galrono.GraphicsStream;

    [Designer(typeof (TextLabelDesigner))]
    [ToolboxBitmap(typeof (TextLabel), "images.label.bmp")]
    public class TextLabel : UserControl, IFontScale, IOptionDisplay
    {
        private bool m_printViewOnly;
        private double m_orientationDeg = 0;
        /// <summary>
        /// m_boundControl is the live control used for expansion; m_boundControlName keeps its name
        /// so the binding can be serialized and found again later.
        /// </summary>
        private Control m_boundControl;
        private string m_boundControlName;

        [Category("Printing")]
        [PropertyUserShow]
        public bool PrintViewOnly
        {
            get { return m_printViewOnly; }
            set { m_printViewOnly = value; }
        }

        [Category("Label")]
        [Browsable(true)]
        [PropertyUserShow]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                this.Invalidate(); // cause redraw
            }
        }

        /// <summary>
        /// The -180 to 180 limits are only declared in the attribute; the setter stores any value
        /// it is given and repaints.
        /// </summary>
        [Category("Label")]
        [PropertyMinMax(-180, 180, false)]
        [PropertyUserShow]
        public double OrientationDeg
        {
            get { return m_orientationDeg; }
            set
            {
                m_orientationDeg = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// This multiplies the base font size when drawing; 1 means unscaled.
        /// </summary>
        private float _fontScale = 1f;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float FontScale
        {
            get { return _fontScale; }
            set
            {
                _fontScale = value;
                Invalidate();
            }
        }

        private ContentAlignment _textAlign = ContentAlignment.MiddleLeft;

        [PropertyUserShow]
        [Category("Label")]
        public ContentAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                _textAlign = value;
                Invalidate();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("Which control to expand labels from")]
        [Browsable(true)]
        public Control BoundControl
        {
            get { return m_boundControl; }
            set
            {
                m_boundControl = value;
                // The name comes from the designer site, which is what BoundControlName reports
                // for a sited control.
                if (m_boundControl != null) m_boundControlName = m_boundControl.Site.Name;
                else m_boundControlName = null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public string BoundControlName
        {
            get
            {
                // A resolved control gives its site name, or its Name when unsited; before
                // resolution the stored name is returned.
                if (m_boundControl != null)
                    return m_boundControl.Site != null ? m_boundControl.Site.Name : m_boundControl.Name;
                else
                    return m_boundControlName;
            }
            set { m_boundControlName = value; }
        }

        public TextLabel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Set default values
            this.BackColor = Color.Transparent;
            // The default is a placeholder template that is expanded at paint time rather than
            // shown literally.
            this.Text = "{HoleID}";
            m_printViewOnly = true;
        }

        private void ScaledLabel_Paint(object sender, PaintEventArgs e)
        {
            string s;
            // A binding set only by name is resolved on the first paint. If the search finds
            // nothing, m_boundControl stays null and the search runs again on the next paint.
            if ((m_boundControl != null) || (m_boundControlName != null))
            {
                if (m_boundControl == null)
                {
                    // The search starts from the form (or root) so that any control in the same
                    // form can be bound, not only siblings.
                    var c = FindTopSearchLevel(this);
                    m_boundControl = FindControlByName(ref m_boundControlName, c);
                }
                s = TextLookup.ExpandTextRecursive(Text, m_boundControl);
            }
            else if (Parent != null)
            {
                s = TextLookup.ExpandTextRecursive(Text, Parent);
                // Leftover braces mean some placeholders were not known to the parent. The partly
                // expanded string is expanded again from the top level.
                if (s.IndexOf('{') >= 0) // Didn't expand fully, try from higher level
                {
                    var c = FindTopSearchLevel(this);
                    s = TextLookup.ExpandTextRecursive(s, c);
                }
            }
            else
                s = TextLookup.ExpandTextRecursive(Text, this);
            RenderText(e.Graphics, Font, this, s, m_orientationDeg, ClientRectangle,
                       _fontScale, _textAlign);
        }

        /// <summary>
        /// Climbs until it reaches the first Form or a control with no parent. Nested forms stop at
        /// the innermost one, and a control with no parent returns itself.
        /// </summary>
        public static Control FindTopSearchLevel(Control item)
        {
            Control top = item;
            while (top.Parent != null)
            {
                top = top.Parent;
                if (top is Form) break;
            }
            return top;
        }

        /// <summary>
        /// Looks up the chain of parent controls to find one of the given type
        /// </summary>
        public static Control FindParentOfType(Control item, Type type)
        {
            // The start item itself is never tested. Only an exact type match counts, so derived
            // types are passed over.
            if (item == null) return null;
            while (item.Parent != null)
            {
                item = item.Parent;
                if (item.GetType() == type) return item;
            }
            return null;
        }

        /// <summary>
        /// Depth-first search in Controls order. A sited control is matched only by its site name
        /// and an unsited one only by Name. The ref name is never modified.
        /// </summary>
        public static Control FindControlByName(ref string name, Control parent)
        {
            Control found = null;

            foreach (Control item in parent.Controls)
            {
                if (item.Site != null)
                {
                    if (item.Site.Name == name)
                        return item;
                }
                else if (item.Name == name)
                    return item;

                if (item.Controls.Count > 0)
                {
                    found = FindControlByName(ref name, item);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        public static SizeF RenderText(Graphics g, Font baseFont, Control control, string text, double orient,
                                       Rectangle rect, float fontScale, ContentAlignment alignment)
        {
            var textSize = new SizeF(0, 0);
            // A zero or negative area draws nothing and reports a zero size.
            if ((rect.Height <= 0) || (rect.Width <= 0))
                return textSize;
            Brush brush = new SolidBrush(control.ForeColor);
            var sf = new StringFormat();


            float midx = 0, midy = 0;
            // Saved so that the rotation transforms below are undone by the Restore call, leaving
            // the caller's Graphics unchanged.
            GraphicsState savedState = g.Save();

            string expandedText = TextLookup.ExpandText(text, control);

            sf.Trimming = StringTrimming.None;
            bool isRotated;
            using (var ft = new Font(baseFont.FontFamily, baseFont.Size * fontScale, baseFont.Style))
            {
                textSize = g.MeasureString(expandedText, ft);
                isRotated = orient != 0;

                // midx and midy form the rotation pivot. Left and right cases inset it from the
                // edge by the text height, not the width. For a 200x50 rect, text height 16 and
                // MiddleRight, the pivot is (184, 25). Width/2 is integer division, so a width of
                // 201 gives 100.
                switch (alignment)
                {
                    case ContentAlignment.BottomCenter:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Far;
                        midx = rect.Width/2;
                        midy = rect.Height - textSize.Height;
                        break;
                    case ContentAlignment.BottomLeft:
                        sf.Alignment = StringAlignment.Near;
                        sf.LineAlignment = StringAlignment.Far;
                        midx = textSize.Height + 0;
                        midy = rect.Height - textSize.Height;
                        break;
                    case ContentAlignment.BottomRight:
                        sf.Alignment = StringAlignment.Far;
                        sf.LineAlignment = StringAlignment.Far;
                        midx = rect.Width - textSize.Height;
                        midy = rect.Height - textSize.Height;
                        break;
                    case ContentAlignment.MiddleCenter:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        midx = rect.Width/2;
                        midy = rect.Height/2;
                        break;
                    case ContentAlignment.MiddleLeft:
                        sf.Alignment = StringAlignment.Near;
                        sf.LineAlignment = StringAlignment.Center;
                        midx = textSize.Height + 0;
                        midy = rect.Height/2;
                        break;
                    case ContentAlignment.MiddleRight:
                        sf.Alignment = StringAlignment.Far;
                        sf.LineAlignment = StringAlignment.Center;
                        midx = rect.Width - textSize.Height;
                        midy = rect.Height/2;
                        break;
                    case ContentAlignment.TopCenter:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Near;
                        midx = rect.Width/2;
                        midy = textSize.Height + 0;
                        break;
                    case ContentAlignment.TopLeft:
                        sf.Alignment = StringAlignment.Near;
                        sf.LineAlignment = StringAlignment.Near;
                        midx = textSize.Height + 0;
                        midy = textSize.Height + 0;
                        break;
                    case ContentAlignment.TopRight:
                        sf.Alignment = StringAlignment.Far;
                        sf.LineAlignment = StringAlignment.Near;
                        midx = rect.Width - textSize.Height;
                        midy = textSize.Height + 0;
                        break;
                }
                if (isRotated)
                {
                    // Translate, rotate, translate back turns the drawing about the pivot instead
                    // of about the Graphics origin.
                    g.TranslateTransform(rect.X + midx, rect.Y + midy);
                    g.RotateTransform((float) orient);
                    g.TranslateTransform(-(rect.X + midx), -(rect.Y + midy));
                    // The rect is grown to a square centred on the original so rotated text has
                    // room in both directions. A 200x50 rect becomes 200x200 with Y moved up by
                    // 75.
                    int max = Math.Max(rect.Width, rect.Height);
                    rect.X = rect.X - (max - rect.Width)/2;
                    rect.Y = rect.Y - (max - rect.Height)/2;
                    rect.Width = max;
                    rect.Height = max;
                }

                // The StringFormat alignment, not the pivot, positions the text inside the
                // possibly enlarged rect.
                g.DrawString(expandedText, ft, brush, rect, sf);
            }
            g.Restore(savedState);
            // The size measured before rotation is returned, not the rotated bounds.
            return textSize;
        }

        /// <summary>
        /// Mirrors RenderText but writes to a graphics stream. The angle is handed to the stream as
        /// a font property instead of a transform, and measuring uses TextRenderer rather than
        /// Graphics.MeasureString.
        /// </summary>
        public static SizeF ExportText(IGraphicsStream gs,
                                       ArrayList metadata,
                                       Font baseFont, Control control,
                                       string text, double orient, Rectangle rect,
                                       float fontScale, ContentAlignment alignment)
        {
            var textSize = new SizeF(0, 0);
            if ((rect.Height <= 0) || (rect.Width <= 0))
                return textSize;

            gs.FontForegroundColor = control.ForeColor;

            string expandedText = TextLookup.ExpandText(text, control);
            using (var ft = new Font(baseFont.FontFamily, baseFont.Size*fontScale, baseFont.Style))
            {
                // Set up font
                gs.FontFamily = baseFont.FontFamily.Name;
                gs.FontPointSize = baseFont.Size*fontScale;
                textSize = TextRenderer.MeasureText(expandedText, ft);
                bool isRotated = (orient != 0);

                if (isRotated)
                {
                    gs.FontAngle = (float) orient;
                  
                    // Same square enlargement as RenderText, so both outputs get the same text
                    // box.
                    int max = Math.Max(rect.Width, rect.Height);
                    rect.X = rect.X - (max - rect.Width)/2;
                    rect.Y = rect.Y - (max - rect.Height)/2;
                    rect.Width = max;
                    rect.Height = max;
                }

                // The box is passed as its top-left and bottom-right corners, together with the
                // caller's metadata list.
                gs.Text(new GSPoint(rect.Left, rect.Top), new GSPoint(rect.Right, rect.Bottom), expandedText, metadata);
            }
            return textSize;
        }

        private void ScaledLabel_ParentChanged(object sender, EventArgs e)
        {
            // Reparenting can change the top-level ancestor, so the zoom-based scale is
            // recomputed.
            SetFontScale(this);
        }

        public static void SetFontScale(Control control)
        {
            // If the top level is not an IFontScaleProvider, the scale is left as it was. Zoom is
            // a percentage, so 150 gives 1.5. The control passed in must implement IFontScale.
            var formFontScaler = FindTopSearchLevel(control) as IFontScaleProvider;
            if (formFontScaler == null) return;
            ((IFontScale) control).FontScale = (float) (formFontScaler.Zoom/100);
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Wires the Paint and ParentChanged handlers. AutoScaleMode None turns off automatic form
        /// scaling, so sizing comes only from FontScale.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (TextLabel));
            this.SuspendLayout();
            // 
            // TextLabel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "TextLabel";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ScaledLabel_Paint);
            this.ParentChanged += new System.EventHandler(this.ScaledLabel_ParentChanged);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
