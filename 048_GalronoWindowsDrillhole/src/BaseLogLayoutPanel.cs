using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// Panel designed to display multiple log controls that have headers, footers and column headings.
    /// Since headers, footers and column headings all have rotatable text, it can also be used to render style returns.
    /// </summary>
    [ToolboxBitmap(typeof(BaseLogLayoutPanel), "images.layoutPanel.bmp")]
    [Designer(typeof(DrillholePanelDesigner))]
    public class BaseLogLayoutPanel : Panel, IFontScale
    {
        public const float DEGREES_TO_RADIANS = 0.017453292f;    // pi / 180.0
        public const float RADIANS_TO_DEGREES = 57.295776f;      // 180 / pi.

        private float _fontScale = 1.0f;

        private LayoutEngine _layoutEngine;

        protected bool _showMainTitle;
        protected bool _showColumnTitles;
        protected ContentAlignment _mainTitleAlign;
        protected ContentAlignment _columnTitleAlign;
        protected bool _showHeaderBorders;
        protected bool _showLogBorders;

        /// <summary>
        /// Both sizes keep the values from the last CalcColumnTitleSizes call. Painting and layout
        /// read them as they are, and they are 0 until that call runs.
        /// </summary>
        private int _columnTitleSize;
        private int _mainTitleSize;

        /// <summary>
        /// Sets a value that determines if the title will be drawn at the top of the control.
        /// </summary>
        public bool ShowMainTitle
        {
            get
            {
                return _showMainTitle;
            }
            set
            {
                // Layout runs only on a real change, because title visibility changes the header
                // sizes.
                if (_showMainTitle != value)
                {
                    _showMainTitle = value;
                    PerformLayout();
                }
            }
        }

        /// <summary>
        /// Sets a value that determines if the column titles will be drawn at the top of the control.
        /// </summary>
        public bool ShowColumnTitles
        {
            get
            {
                return _showColumnTitles;
            }
            set
            {
                // Same as ShowMainTitle: layout runs only when the value actually changes.
                if (_showColumnTitles != value)
                {
                    _showColumnTitles = value;
                    PerformLayout();
                }
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the main title.
        /// </summary>
        public ContentAlignment MainTitleAlign
        {
            get { return _mainTitleAlign; }
            set
            {
                // Alignment only moves text inside existing bands, so a repaint is enough.
                _mainTitleAlign = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the column titles
        /// </summary>
        public ContentAlignment ColumnTitleAlign
        {
            get { return _columnTitleAlign; }
            set
            {
                _columnTitleAlign = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines if the headers, footers and column titles should have a border.
        /// </summary>
        public bool ShowHeaderBorders
        {
            get { return _showHeaderBorders; }
            set
            {
                _showHeaderBorders = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value that determines if there should be borders between the various log controls.
        /// </summary>
        public bool ShowLogBorders
        {
            get { return _showLogBorders; }
            set
            {
                _showLogBorders = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the orientation of the log panel.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                // The cast requires LayoutEngine to return a BaseLogLayoutPanelLayout. An override
                // returning any other engine would throw here.
                return ((BaseLogLayoutPanelLayout)LayoutEngine).Orientation;
            }
            set
            {
                ((BaseLogLayoutPanelLayout)LayoutEngine).Orientation = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// Gets or sets the Font scale.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float FontScale
        {
            get { return _fontScale; }
            set
            {
                // Layout always runs because the scale changes the measured title sizes.
                _fontScale = value;
                PerformLayout();
            }
        }

        /// <summary>
        /// Gets the width (or height depending on Orientation) of the column title.
        /// </summary>
        [Browsable(false)]
        public int ColumnTitleSize
        {
            get { return _columnTitleSize; }
        }

        /// <summary>
        /// Gets the width (or height depending on Orientation) of the main title.
        /// </summary>
        [Browsable(false)]
        public int MainTitleSize
        {
            get { return _mainTitleSize; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseLogLayoutPanel"/> class.
        /// </summary>
        public BaseLogLayoutPanel()
        {
            InitializeComponent();

            _mainTitleAlign = ContentAlignment.MiddleCenter;
            _columnTitleAlign = ContentAlignment.MiddleCenter;

            _showMainTitle = false;
            _showColumnTitles = false;
            // By default both kinds of border are on and both titles are off.
            _showHeaderBorders = true;
            _showLogBorders = true;

            // Going through the property creates the layout engine and runs a first layout.
            Orientation = Orientation.Horizontal;
        }

        /// <summary>
        /// Returns a value indicating if we are in design mode.
        /// </summary>
        /// <returns><c>true</c> if this instance is in design mode; otherwise, <c>false</c>.</returns>
        public bool IsDesignMode()
        {
            return DesignMode;
        }

        /// <summary>
        /// Gets the layout engine.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                // Created on first access so every caller, including the constructor's Orientation
                // setter, shares one instance.
                if (_layoutEngine == null)
                    _layoutEngine = new BaseLogLayoutPanelLayout();

                return _layoutEngine;
            }
        }

        /// <summary>
        /// Raises the paint event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Orientation is read once so every render step below uses the same value.
            Orientation orentation = Orientation;

            base.OnPaint(e);

            if (DesignMode)
            {
                using (Pen p = new Pen(Color.FromKnownColor(KnownColor.ControlDark)))
                {
                    p.DashStyle = DashStyle.Dot;
                    // Dotted outline marks the panel's extent in the designer only.
                    e.Graphics.DrawRectangle(p, Margin.Left - 1, Margin.Top - 1, Width - Margin.Right - 1, Height - Margin.Bottom - 1);
                }

                // Help text shows only while the panel has no children, and only in the designer.
                if (Controls.Count < 1)
                    e.Graphics.DrawString(Resource.HelpLogPanel, Font, Brushes.Red, ClientRectangle);
            }

            // Titles are drawn first so the border lines land on top of them.
            if (_showMainTitle)
                RenderPanelTitle(e.Graphics, orentation);

            if (_showColumnTitles)
                RenderColumnTitles(e.Graphics, orentation);

            if (_showHeaderBorders)
                RenderHeaderBorders(e.Graphics, orentation);

            if (_showLogBorders)
                RenderLogBorders(e.Graphics, orentation);
        }

        /// <summary>Render the main title</summary>
        /// <param name="g">Device to draw to.</param>
        /// <param name="orentation">orietnation of log.</param>
        private void RenderPanelTitle(Graphics g, Orientation orentation)
        {
            Rectangle rect = ClientRectangle;

            string expandedText = TextLookup.ExpandTextRecursive(Text, this);

            // rectange is the whole control (almost) becuase of align property.
            if (orentation == Orientation.Vertical)
            {
                // In vertical layout the title is a band across the top, _mainTitleSize high.
                rect.Height = _mainTitleSize;
                TextLabel.RenderText(g, Font, this, expandedText, 0.0, rect, _fontScale, _mainTitleAlign);
            }
            else
            {
                // In horizontal layout the band runs down the left edge and the text is turned -90
                // degrees to fit it.
                rect.Width = _mainTitleSize;
                TextLabel.RenderText(g, Font, this, expandedText, -90.0, rect, _fontScale, _mainTitleAlign);
            }
        }

        /// <summary>Render the column titles</summary>
        /// <param name="g">Device to draw to.</param>
        /// <param name="orentation">orietnation of log.</param>
        private void RenderColumnTitles(Graphics g, Orientation orentation)
        {
            // rectange is the whole control (almost) becuase of align property.
            if (orentation == Orientation.Vertical)
            {
                foreach (Control control in Controls)
                {
                    Rectangle rect = control.Bounds;
                    // Each column title sits just after the main title band and spans its
                    // control's width.
                    rect.Y = _mainTitleSize;
                    rect.Height = _columnTitleSize;
                    double angle;
                    Font titleFont;

                    if (control is ITextDisplayOptions)
                    {
                        angle = ((ITextDisplayOptions)control).OrientationDeg;
                        titleFont = ((ITextDisplayOptions)control).TitleFont;
                    }
                    else
                    {
                        angle = 0.0;
                        titleFont = control.Font;
                    }

                    TextLabel.RenderText(g, titleFont, control, control.Text, angle, rect, _fontScale, _columnTitleAlign);
                }
            }
            else
            {
                foreach (Control control in Controls)
                {
                    Rectangle rect = control.Bounds;
                    // Each column title sits just right of the main title band and spans its
                    // control's height.
                    rect.X = _mainTitleSize;
                    rect.Width = _columnTitleSize;
                    double angle;
                    Font titleFont;

                    if (control is ITextDisplayOptions)
                    {
                        // The control's own angle is offset by -90 so titles keep their relative
                        // turn in the rotated band.
                        angle = -90.0 + ((ITextDisplayOptions)control).OrientationDeg; // reverse orientation.
                        titleFont = ((ITextDisplayOptions)control).TitleFont;
                    }
                    else
                    {
                        angle = -90.0;
                        titleFont = control.Font;
                    }

                    TextLabel.RenderText(g, titleFont, control, control.Text, angle, rect, _fontScale, _columnTitleAlign);
                }
            }

        }

        /// <summary>Render the headers, footers and column titles</summary>
        /// <param name="g">Device to draw to.</param>
        /// <param name="orentation">orientation of log.</param>
        private void RenderHeaderBorders(Graphics g, Orientation orentation)
        {
            using (Pen p = new Pen(ForeColor))
            {
                if (_showMainTitle)
                {
                    // border below main-title
                    if (orentation == Orientation.Vertical)
                        g.DrawLine(p, ClientRectangle.Left, _mainTitleSize, ClientRectangle.Right, _mainTitleSize);
                    else
                        g.DrawLine(p, _mainTitleSize, ClientRectangle.Top, _mainTitleSize, ClientRectangle.Bottom);
                }

                if (_showColumnTitles)
                {
                    // The column title band starts where the main title ends and stops after
                    // _columnTitleSize.
                    int firstBorderPos = _mainTitleSize;
                    int secondBorderPos = _mainTitleSize + _columnTitleSize;

                    // border below column titles and between column titles
                    if (orentation == Orientation.Vertical)
                    {
                        // border below column titles
                        g.DrawLine(p, ClientRectangle.Left, secondBorderPos, ClientRectangle.Right, secondBorderPos);
                        // lines between column titles
                        for (int i = 1; i < Controls.Count; i++)
                        {
                            // The divider sits at the start of this control's leading margin.
                            // Starting at index 1 puts lines only between controls, so 0 or 1
                            // child draws none.
                            int columnBorderPos = Controls[i].Left - Controls[i].Margin.Left;
                            g.DrawLine(p, columnBorderPos, firstBorderPos, columnBorderPos, secondBorderPos);
                        }
                    }
                    else
                    {
                        // border below column titles
                        g.DrawLine(p, secondBorderPos, ClientRectangle.Top, secondBorderPos, ClientRectangle.Bottom);

                        // lines between column titles
                        for (int i = 1; i < Controls.Count; i++)
                        {
                            int columnBorderPos = Controls[i].Top - Controls[i].Margin.Top;
                            g.DrawLine(p, firstBorderPos, columnBorderPos, secondBorderPos, columnBorderPos);
                        }
                    }
                }

                // border around everything
                g.DrawLine(p, ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Right, ClientRectangle.Top);
                // Right and Bottom lie one pixel past the client area, so the far edges are drawn
                // at -1 to stay visible.
                g.DrawLine(p, ClientRectangle.Left, ClientRectangle.Bottom - 1, ClientRectangle.Right, ClientRectangle.Bottom - 1);

                g.DrawLine(p, ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Left, ClientRectangle.Bottom);
                g.DrawLine(p, ClientRectangle.Right - 1, ClientRectangle.Top, ClientRectangle.Right - 1, ClientRectangle.Bottom);
            }
        }

        /// <summary>Render the borders between logs</summary>
        /// <param name="g">Device to draw.</param>
        /// <param name="orentation">Orientation of the logs.</param>
        private void RenderLogBorders(Graphics g, Orientation orentation)
        {
            using (Pen p = new Pen(ForeColor))
            {
                if (orentation == Orientation.Vertical)
                {
                    for (int i = 1; i < Controls.Count; i++)
                    {
                        int columnBorderPos = Controls[i].Left - Controls[i].Margin.Left;
                        // Log dividers start below both title bands so they don't cross the
                        // headers.
                        g.DrawLine(p, columnBorderPos, _mainTitleSize + _columnTitleSize, columnBorderPos, ClientRectangle.Bottom);
                    }
                }
                else
                {
                    for (int i = 1; i < Controls.Count; i++)
                    {
                        int columnBorderPos = Controls[i].Top - Controls[i].Margin.Top;
                        g.DrawLine(p, _mainTitleSize + _columnTitleSize, columnBorderPos, ClientRectangle.Right, columnBorderPos);
                    }
                }
            }
        }

        /// <summary>
        /// Measures the sizes of the titles.
        /// </summary>
        /// <returns>Returns the size of the column title</returns>
        internal int CalcColumnTitleSizes()
        {
            using (Graphics g = CreateGraphics())
            {
                // calc the maintitle size.
                if (_showMainTitle)
                {
                    string expandedText = TextLookup.ExpandText(Text, this);

                    // Measures with the font scaled by _fontScale, matching how the title is
                    // drawn.
                    using (Font titleFont = new Font(Font.FontFamily, Font.Size * _fontScale, Font.Style))
                    {
                        SizeF measureTextSize = g.MeasureString(expandedText, titleFont);
                        // Pads the text height by 10% and rounds to the nearest pixel. A height of
                        // 18 gives 19.8 + 0.5 = 20.3, which floors to 20.
                        _mainTitleSize = (int)Math.Floor(measureTextSize.Height * 1.1f + 0.5); // allows 10% spacing to left and right
                    }
                }
                else
                {
                    _mainTitleSize = 0;
                }

                // calc the column title size.
                if (_showColumnTitles)
                {
                    // Saves the graphics state so the rotations below can be undone.
                    GraphicsState state = g.Save();

                    _columnTitleSize = 0;

                    foreach (Control c in Controls)
                    {
                        // Controls without ITextDisplayOptions are measured unrotated.
                        double orientation = 0.0;

                        if (c is ITextDisplayOptions)
                            orientation = ((ITextDisplayOptions)c).OrientationDeg;

                        // Rotates by the control's own angle before its title is measured.
                        g.RotateTransform((float)orientation);
                        double radians = orientation * DEGREES_TO_RADIANS;

                        // expand the text
                        string expandedText = TextLookup.ExpandText(c.Text, c);
                        SizeF s;

                        using (Font f = new Font(c.Font.FontFamily, c.Font.Size * _fontScale, c.Font.Style))
                        {
                            s = g.MeasureString(expandedText, f);
                        }

                        // Needed extent across the band is the rotated text's projection, widened
                        // by 20%, or the text height, whichever is larger, then padded another
                        // 10%. At 90 degrees, a 60 by 15 text gives 72, then 79.2, rounded up to
                        // 80. At 0 degrees the sine term is 0, so 15 becomes 16.5 and rounds up to
                        // 17.
                        double required = Math.Abs(Math.Sin(radians) * s.Width * 1.2);
                        required = Math.Max(required, s.Height) * 1.1f; // allows 10% spacing to left and right

                        // Keeps the largest need over all children, so the band fits the tallest
                        // title. With no children it stays 0.
                        if (required > _columnTitleSize)
                            _columnTitleSize = (int)Math.Ceiling(required);

                        // RotateTransform multiplies onto the current transform, so it is cleared
                        // each pass to stop angles from piling up across controls.
                        g.ResetTransform();
                    }

                    // Puts back the graphics state saved before the loop.
                    g.Restore(state);
                }
                else
                {
                    _columnTitleSize = 0;
                }
            }
            // Total depth of the header bands. It is 0 when both titles are hidden.
            return _columnTitleSize + _mainTitleSize;
        }

        /// <summary>
        /// Merge Form property -> Language with BaseLogLayoutPanel
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseLogLayoutPanel));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            ControlAdded += new ControlEventHandler(LayoutPanel_ControlAdded);
            ParentChanged += new EventHandler(BaseLogLayoutPanel_ParentChanged);
            ResumeLayout(false);
        }

        protected override void OnResize(EventArgs eventargs) // redraw on resize
        {
            // A full repaint, children included, is forced only when the main title is shown.
            // Update paints at once, before the base resize handling runs.
            if (_showMainTitle)
            {
                Invalidate(true);
                Update();
            }

            base.OnResize(eventargs);
        }

        /// <summary>
        /// Fix for adding a BaseLogLayoutPanel to the VS designer.
        /// </summary>
        private void LayoutPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            // A panel dropped into a nested panel is moved up to that panel's parent, since adding
            // a control to a new collection takes it out of its current one.
            if (e.Control is BaseLogLayoutPanel && Parent is BaseLogLayoutPanel)
                Parent.Controls.Add(e.Control);
        }

        private void BaseLogLayoutPanel_ParentChanged(object sender, EventArgs e)
        {
            // Font scale is applied again on every parent change.
            TextLabel.SetFontScale(this);
        }
    }
}
