/*
 * Computes a rounded scale bar length from how many world units one map pixel spans, then lays the
 * bar out once as a list of pixel-space parts. OnPaint draws those parts on the control, and
 * SaveTo turns the same parts into map objects in a table. Both callers go through Layout, so the
 * painted and the saved bars match for the control's current size, font, style and segment count.
 * Every property setter invalidates the control, so a change repaints with a fresh layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// Draws a scale bar for a map MapPixelWidth pixels wide that spans MapWorldWidth in Units.
    /// The bar length is the largest 1, 2 or 5 times a power of ten that fits the control, cut
    /// into Segments parts and labelled at each break. SaveTo writes the same bar into a table in
    /// the coordinates of a host map window.
    /// </summary>
    public class ScaleBar : Control
    {
        /// <summary>
        /// Chooses which parts Layout produces for each segment; STEPPED_LINE uses lines, every
        /// other style uses rectangles.
        /// </summary>
        public enum Style { Single, SingleAlternating, Alternating, Hollow, STEPPED_LINE }

        /// <summary>
        /// Bar thickness in pixels; Alternating splits it into two rows of 4.
        /// </summary>
        const int BarHeight = 8;

        Style _style = Style.Single;
        string _units = "m";
        int _segments = 2;
        bool _labelsAbove = true;
        int _mapPixelWidth = 100;
        double _mapWorldWidth = 1000;
        Color _background = Color.White;

        public ScaleBar()
        {
            // Layout depends on the client width, so ResizeRedraw repaints the whole bar after a
            // resize; double buffering keeps the clear-then-draw steps from flickering.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Style ScaleBarStyle { get { return _style; } set { _style = value; Invalidate(); } }
        public string Units { get { return _units; } set { _units = value; Invalidate(); } }
        /// <summary>
        /// Clamped to at least 1, so the per-segment width in Layout never divides by zero.
        /// </summary>
        public int Segments { get { return _segments; } set { _segments = Math.Max(1, value); Invalidate(); } }
        public bool LabelsAbove { get { return _labelsAbove; } set { _labelsAbove = value; Invalidate(); } }
        public int MapPixelWidth { get { return _mapPixelWidth; } set { _mapPixelWidth = value; Invalidate(); } }
        public double MapWorldWidth { get { return _mapWorldWidth; } set { _mapWorldWidth = value; Invalidate(); } }
        public Color ScaleBarBackground { get { return _background; } set { _background = value; Invalidate(); } }

        /// <summary>
        /// The largest 1, 2 or 5 times a power of ten (in Units) whose bar fits in the given
        /// pixels; 0 when the map width is unknown. For example 180 px at 25 m/px (4500 m) gives 2000.
        /// </summary>
        public double BarLength(int availablePixels)
        {
            // The negated test also rejects a NaN world width.
            if (_mapPixelWidth <= 0 || !(_mapWorldWidth > 0) || availablePixels <= 0) return 0;
            // max is the world distance the given pixels cover. For example, 73 px at 10 units per
            // pixel gives 730, so power is 100 and the result is 500.
            double max = availablePixels * _mapWorldWidth / _mapPixelWidth;
            double power = Math.Pow(10, Math.Floor(Math.Log10(max)));
            // Tries the largest multiplier first, so the first one that fits is the longest round
            // value.
            foreach (double m in new double[] { 5, 2, 1 })
            {
                if (m * power <= max) return m * power;
            }
            return power;
        }

        /// <summary>
        /// One drawable piece of the bar in pixels relative to the bar's origin, shared by OnPaint
        /// and SaveTo.
        /// </summary>
        class Part
        {
            public RectangleF Rect;      // a segment (Fill may be empty) or, with IsLine, a line from its top-left to bottom-right
            public bool IsLine;
            public Color Fill = Color.Empty;
            public string Text;          // a label centred at Rect's X, its top at Rect's Y
        }

        string Label(double value, bool last)
        {
            // Up to six significant digits, so 2000 prints as "2000".
            string s = value.ToString("G6");
            return last ? s + " " + _units : s;
        }

        /// <summary>
        /// The bar in pixels: x from the bar's left end, y down from the top of the label row (or
        /// of the bar when labels are below).
        /// </summary>
        List<Part> Layout(out float width, out float height)
        {
            List<Part> parts = new List<Part>();
            float textHeight = TextRenderer.MeasureText("0", Font).Height;
            // Space is reserved for the widest label, the unit-bearing last one, using the bar
            // that would fit the full width. That label is centred on the bar's right end and
            // would otherwise run past the control.
            float lastLabel = TextRenderer.MeasureText(Label(BarLength(Math.Max(1, ClientSize.Width)), true), Font).Width;
            int available = (int)(ClientSize.Width - Padding.Horizontal - lastLabel);
            double length = BarLength(available);
            // Turns the chosen length back into pixels. For example, 2000 m at 100 px per 1000 m
            // gives 200 px.
            float pixels = (float)(length * _mapPixelWidth / _mapWorldWidth);
            width = pixels;
            height = textHeight + BarHeight;
            // width and height are still set when nothing fits, so callers always get sizes.
            if (length <= 0) return parts;

            float barTop = _labelsAbove ? textHeight : 0;
            float textTop = _labelsAbove ? 0 : BarHeight;
            float step = pixels / _segments;
            for (int i = 0; i < _segments; i++)
            {
                float x = i * step;
                bool odd = i % 2 == 1;
                switch (_style)
                {
                    case Style.Single:
                        parts.Add(new Part { Rect = new RectangleF(x, barTop, step, BarHeight), Fill = ForeColor });
                        break;
                    case Style.SingleAlternating:
                        parts.Add(new Part { Rect = new RectangleF(x, barTop, step, BarHeight), Fill = odd ? _background : ForeColor });
                        break;
                    case Style.Alternating:
                        parts.Add(new Part { Rect = new RectangleF(x, barTop, step, BarHeight / 2), Fill = odd ? _background : ForeColor });
                        // The lower row swaps the two colours, giving a checkerboard across the
                        // segments.
                        parts.Add(new Part { Rect = new RectangleF(x, barTop + BarHeight / 2, step, BarHeight / 2), Fill = odd ? ForeColor : _background });
                        break;
                    case Style.Hollow:
                        parts.Add(new Part { Rect = new RectangleF(x, barTop, step, BarHeight) });
                        break;
                    case Style.STEPPED_LINE:
                        // Horizontal runs alternate between the bar's bottom (even segments) and
                        // top (odd segments), each joined by a vertical at the segment's left
                        // edge.
                        float y = odd ? barTop : barTop + BarHeight;
                        parts.Add(new Part { Rect = new RectangleF(x, y, step, 0), IsLine = true });
                        parts.Add(new Part { Rect = new RectangleF(x, barTop, 0, BarHeight), IsLine = true });
                        break;
                }
            }
            if (_style == Style.STEPPED_LINE)
            {
                // Closes the stepped line with a vertical at the bar's right end.
                parts.Add(new Part { Rect = new RectangleF(pixels, barTop, 0, BarHeight), IsLine = true });
            }
            // Adds one label per break, segments plus one in all. For example, 2000 with 2
            // segments gives "0", "1000" and "2000 m".
            for (int i = 0; i <= _segments; i++)
            {
                parts.Add(new Part { Rect = new RectangleF(i * step, textTop, 0, textHeight), Text = Label(length * i / _segments, i == _segments) });
            }
            return parts;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(_background);
            float width, height;
            List<Part> parts = Layout(out width, out height);
            // Shifts the bar right by half a digit's width, so the "0" label centred on the left
            // end is not clipped.
            float left = Padding.Left + TextRenderer.MeasureText("0", Font).Width / 2f;
            // Centres the bar vertically within the padding, never above the top padding.
            float top = Padding.Top + Math.Max(0, (ClientSize.Height - Padding.Vertical - height) / 2);
            using (Pen pen = new Pen(ForeColor))
            using (SolidBrush text = new SolidBrush(ForeColor))
            using (StringFormat centre = new StringFormat { Alignment = StringAlignment.Center })
            {
                foreach (Part p in parts)
                {
                    RectangleF r = p.Rect;
                    r.Offset(left, top);
                    if (p.Text != null)
                    {
                        e.Graphics.DrawString(p.Text, Font, text, r.X, r.Y, centre);
                    }
                    else if (p.IsLine)
                    {
                        e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                    }
                    else
                    {
                        if (!p.Fill.IsEmpty)
                        {
                            using (SolidBrush fill = new SolidBrush(p.Fill)) e.Graphics.FillRectangle(fill, r);
                        }
                        // Filled rectangles also get an outline; Hollow parts have no fill, so
                        // they get only the outline.
                        e.Graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                    }
                }
            }
        }

        static int RGB(Color c)
        {
            // Packs the colour as one integer. For example, pure red gives 255 × 65536 = 16711680.
            return c.R * 65536 + c.G * 256 + c.B;
        }

        /// <summary>
        /// Writes the bar as shown into a new mappable table at filename, in the coordinate system
        /// of map window winID, with the bar's top-left corner at (x, y). One map unit per pixel is
        /// taken from the window's x extent over MapPixelWidth.
        /// </summary>
        public bool SaveTo(MIConnection mi, int winID, string filename, double x, double y)
        {
            const string table = "__Galrono__ScaleBar_";
            const string obj = "__Galrono__ScaleBarObj_";
            mi.SetCoordSysWindow(winID);
            double xmin, ymin, xmax, ymax;
            // Fails before any table is created if the window's extents cannot be read.
            if (!mi.GetMapperExtents(winID, out xmin, out ymin, out xmax, out ymax) || _mapPixelWidth <= 0) return false;
            // Map units per control pixel. For example, an x extent of 5000 over 100 px gives 50.
            double unitsPerPixel = (xmax - xmin) / _mapPixelWidth;

            // The table has one 32-character Label column beside its objects.
            if (!mi.CreateTable(table, filename, new string[] { "Label" }, new ColumnType[] { ColumnType.Char }, new string[] { "32" })) return false;
            bool ok = mi.CreateTableMap(table, mi.GetMapperCoordSys(winID)) && mi.CreateObjectVariable(obj);
            mi.SetCoordSysWindow(winID);

            float width, height;
            string pen = string.Format("Pen (1, 2, {0})", RGB(ForeColor));
            foreach (Part p in Layout(out width, out height))
            {
                // Pixel y grows downward but map y grows upward, so offsets are subtracted from y.
                double x1 = x + p.Rect.Left * unitsPerPixel, y1 = y - p.Rect.Top * unitsPerPixel;
                double x2 = x + p.Rect.Right * unitsPerPixel, y2 = y - p.Rect.Bottom * unitsPerPixel;
                string label = "";
                string create;
                if (p.Text != null)
                {
                    // The text box is the label's measured width, centred on the break, and spans
                    // the label row from its bottom (y2) to its top (y1).
                    double half = TextRenderer.MeasureText(p.Text, Font).Width * unitsPerPixel / 2;
                    label = p.Text;
                    create = string.Format(MIConnection.US_CULTURE, "Create Text Into Variable {0} \"{1}\" ({2}, {3}) ({4}, {5}) Font (\"{6}\", 0, {7}, {8}) Justify Center",
                        obj, p.Text, x1 - half, y2, x1 + half, y1, Font.Name, (int)Math.Round(Font.SizeInPoints), RGB(ForeColor));
                }
                else if (p.IsLine)
                {
                    create = string.Format(MIConnection.US_CULTURE, "Create Line Into Variable {0} ({1}, {2}) ({3}, {4}) {5}", obj, x1, y1, x2, y2, pen);
                }
                else
                {
                    // An empty fill gets a pattern-1 brush; a set fill gets a solid brush of that
                    // colour.
                    string brush = p.Fill.IsEmpty ? "Brush (1, 0, 16777215)" : string.Format("Brush (2, {0}, {0})", RGB(p.Fill));
                    create = string.Format(MIConnection.US_CULTURE, "Create Rect Into Variable {0} ({1}, {2}) ({3}, {4}) {5} {6}", obj, x1, y1, x2, y2, pen, brush);
                }
                // After the first failure, ok short-circuits the later create and insert calls, so
                // no further objects are written; the loop still runs to the end.
                ok = ok && mi.DoRaw(create) && mi.InsertTableFieldValue(table, "Obj, Label", obj + ", \"" + label + "\"");
            }
            // Cleanup runs whether or not the objects were written.
            mi.DestroyObjectVariable(obj);
            // SaveTable comes first in the expression, so the table is saved even after an earlier
            // failure.
            ok = mi.SaveTable(table) && ok;
            mi.CloseTable(table);
            return ok;
        }
    }
}
