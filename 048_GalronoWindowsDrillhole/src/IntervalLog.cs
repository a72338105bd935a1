/*
 * Draws depth labels with tick marks at the From and To depths of each interval in a table, both
 * for screen painting and for export to a graphics stream. Both paths query the depths through
 * _logView and map each depth to a control Y with DepthToControlY, skipping positions that come
 * back NaN. Each label box is two label heights tall and starts one label height above its tick,
 * so MiddleLeft or MiddleRight text is centred on the tick. Alignment chooses the edge the tick is
 * drawn from, and the settings' setters repaint and raise property change.
 */
using System;
using System.ComponentModel;

using System.Drawing;

using System.Windows.Forms;
using Galrono.GraphicsStream;

namespace Galrono.Windows.Drillhole
{
    [ToolboxBitmap(typeof(IntervalLog), "images.interval.bmp"),
        Designer(typeof(DrillholeLogDesigner))]
    public partial class IntervalLog : DownholeLogBase, IFontScale
    {
        /// <summary> scale for Font - used to allow zooming of the log </summary>
        private float _fontScale = 1f;

        /// <summary>
        /// The gap in pixels between the end of a tick and the label box; with the default tick of
        /// 5, left-aligned text starts at X = 7.
        /// </summary>
        const float _xLabelTickSpacing = 2.0f;

        // Width of tick marks before label
        private float _tickSize;
        /// <summary>
        /// The tick length in pixels; it is also added to the label offset, so a longer tick pushes
        /// the text further in.
        /// </summary>
        [Category("Appearance"), PropertyUserShow]
        public float TickSize
        {
            get { return _tickSize; }
            set { _tickSize = value; Invalidate(); OnPropertyChanged("TickSize"); }
        }

        // Turn on and off label for "From" values
        [Category("Appearance"), PropertyUserShow]
        private bool _labelFrom;
        public bool LabelFrom
        {
            get { return _labelFrom; }
            set { _labelFrom = value; Invalidate(); OnPropertyChanged("LabelFrom"); }
        }

        // Turn on and off label for "To" values
        private bool _labelTo;
        [Category("Appearance"), PropertyUserShow]
        public bool LabelTo
        {
            get { return _labelTo; }
            set { _labelTo = value; Invalidate(); OnPropertyChanged("LabelTo"); }
        }

        // Lefft or Right aligned tick marks
        private LeftRightAlignment _alignment;
        [Category("Appearance"), PropertyUserShow]
        public LeftRightAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; Invalidate(); OnPropertyChanged("Alignment"); }
        }

        /// <summary>
        /// Hidden from the property grid and serialization; it is passed to RenderText and
        /// ExportText as a text scale, and its setter repaints without raising a property change.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public float FontScale
        {
            get { return _fontScale; }
            set { _fontScale = value; Invalidate(); }
        }

        /// <summary>
        /// The defaults label only To depths with 5-pixel ticks; DrillholeLogDesigner keeps the
        /// "Intervals" text after the designer initializes a new component.
        /// </summary>
        public IntervalLog()
        {
            InitializeComponent();

            // Generic properties
            _tickSize = 5f;
            _labelFrom = false;
            _labelTo = true;
            this.Text = "Intervals";
        }

        private void DepthLabels_Paint(object sender, PaintEventArgs e)
        {
            // When OnPaintPreview returns true, painting stops there.
            if (OnPaintPreview(e.Graphics)) { return; }

            // Without a valid connection, the preview reads "No Data Loaded".
            if (!IsConnectionValid())
            {
                DrawPreview(e.Graphics, null);
                return;
            }

            // Dirty is cleared only after a render completes; a failure shows the exception
            // message in red instead.
            try
            {
                Render(e.Graphics);
                Dirty = false;
            }
            catch (Exception exc)
            {
                DrawPreview(e.Graphics, exc.Message);
            }
        }

        private void Render(Graphics g)
        {
            // return numeric results
            double[] dFrom = _logView.QueryNumeric(Table, DepthFromField);
            double[] dTo = _logView.QueryNumeric(Table, DepthToField);

            float y;
            // convert double position to screen position
            int x = (int) (_xLabelTickSpacing + _tickSize);
            // "XXX" is measured only to get the font's line height.
            SizeF sizeLabel = g.MeasureString("XXX", Font);

            // The box width leaves x pixels for the tick and gap; its height is twice the line
            // height.
            Rectangle rect = new Rectangle(0, 0, Width - x, (int)(2 * sizeLabel.Height));

            for (int i = 0; i < dFrom.Length; i++)
            {
                if (_labelFrom)
                {
                    // A NaN From position makes continue skip the rest of that interval, including
                    // its To label.
                    y = DepthToControlY(dFrom[i]);
                    // on drawing problem
                    if (float.IsNaN(y)) { continue; }
                    rect.Y = (int)(y - sizeLabel.Height);
                    DrawLabel(g, rect, y, dFrom[i].ToString());
                }
                if (_labelTo)
                {
                    y = DepthToControlY(dTo[i]);
                    if (float.IsNaN(y)) { continue; }
                    rect.Y = (int)(y - sizeLabel.Height);
                    DrawLabel(g, rect, y, dTo[i].ToString());
                }
            }
        }

        private void DrawLabel(Graphics g, Rectangle rect, float tickLocation, string label)
        {
            ContentAlignment align;

            // Left alignment draws the tick from X = 0 and starts text after the gap; right
            // alignment draws the tick inward from Width and ends the text box x pixels short of
            // it.
            if (_alignment == LeftRightAlignment.Left)
            {
                rect.X = (int)(_xLabelTickSpacing + _tickSize);
                align = ContentAlignment.MiddleLeft;
                g.DrawLine(Pens.Black, 0.0f, tickLocation, _tickSize, tickLocation);
            }
            else
            {
                rect.X = 0;
                align = ContentAlignment.MiddleRight;
                g.DrawLine(Pens.Black, Width, tickLocation, Width - _tickSize, tickLocation);
            }

            // Rotation 0 draws the label horizontally with the shared TextLabel routine and the
            // current font scale.
            Galrono.Windows.Drillhole.TextLabel.RenderText(g, Font, this, label, 0, rect,
                                                       _fontScale, align);
        }

        #region Export

        /// <summary>
        /// export the log components to GraphicsStream if parent of a logpanel
        /// </summary>
        public override void Export(IGraphicsStream gs, System.Collections.ArrayList metadata)
        {
            // return numeric results
            double[] dFrom = _logView.QueryNumeric(Table, DepthFromField);
            double[] dTo = _logView.QueryNumeric(Table, DepthToField);

            float y;
            // convert double position to screen position
            int x = (int)(_xLabelTickSpacing + _tickSize);
            // Export has no Graphics to measure text, so a fixed 10-pixel line height is used;
            // boxes are 20 tall and start 10 above the tick.
            SizeF sizeLabel = new SizeF(30, 10);

            Rectangle rect = new Rectangle(0, 0, Width - x, (int)(2 * sizeLabel.Height));

            for (int i = 0; i < dFrom.Length; i++)
            {
                if (_labelFrom)
                {
                    y = DepthToControlY(dFrom[i]);
                    // on drawing problem
                    if (float.IsNaN(y)) { continue; }
                    rect.Y = (int)(y - sizeLabel.Height);
                    ExportLabel(gs, metadata, rect, y, dFrom[i].ToString());
                }
                if (_labelTo)
                {
                    y = DepthToControlY(dTo[i]);
                    if (float.IsNaN(y)) { continue; }
                    rect.Y = (int)(y - sizeLabel.Height);
                    ExportLabel(gs, metadata, rect, y, dTo[i].ToString());
                }
            }
        }


        private void ExportLabel(IGraphicsStream gs, System.Collections.ArrayList metadata, Rectangle rect, float tickLocation, string label)
        {
            // Ticks are exported as 1-pixel black lines, matching Pens.Black on screen.
            gs.PenColor = Color.Black;
            gs.PenWidth = 1;
            ContentAlignment align;


            // The branches mirror DrawLabel, emitting the same tick and text box through the
            // graphics stream with the metadata list attached.
            if (_alignment == LeftRightAlignment.Left)
            {
                rect.X = (int)(_xLabelTickSpacing + _tickSize);
                align = ContentAlignment.MiddleLeft;
                gs.Line(new GSPoint(0.0f, tickLocation), new GSPoint(_tickSize, tickLocation), metadata);
            }
            else
            {
                rect.X = 0;
                align = ContentAlignment.MiddleRight;
                gs.Line(new GSPoint(Width, tickLocation), new GSPoint(Width - _tickSize, tickLocation), metadata);
            }

            Galrono.Windows.Drillhole.TextLabel.ExportText(gs, metadata, Font, this, label, 0, rect,
                                                       _fontScale, align);
        }
        #endregion

        private void DrawPreview(Graphics g, string message)
        {
            // A null message means there is no data rather than an error.
            if (message == null) { message = "No Data Loaded"; }
            g.DrawString(String.Format("Interval Labels - {0}", message), Font, Brushes.Red, ClientRectangle);
        }

        private void IntervalLabelLog_ParentChanged(object sender, EventArgs e)
        {
            // The control passes itself to TextLabel.SetFontScale each time it gets a new parent.
            TextLabel.SetFontScale(this);
        }
    }
}
