using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Galrono.GraphicsStream;

namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// Value axis of a strip log, laid along one edge of its pane's AxisRect: the bottom edge for
    /// an X axis (tics and labels below it), the left edge for a Y axis (tics and labels to its
    /// left). Scale, tic values and labels come from Graphing.Axis; drawing and export are in the
    /// pane's control coordinates.
    /// </summary>
    public class Axis : Graphing.Axis
    {
        private readonly bool _vertical;
        private RectangleF _rect;

        protected Axis(string title, bool vertical) : base(title)
        {
            _vertical = vertical;
        }

        public new AxisType Type
        {
            get { return (AxisType)base.Type; }
            set { base.Type = (Graphing.AxisType)value; }
        }

        /// <summary>Values run right to left (X) or top to bottom (Y).</summary>
        public bool IsReverse { get; set; }

        /// <summary>Leaves out a scale label that would overlap the one before it.</summary>
        public bool IsPreventLabelOverlap { get; set; }

        public void PickScale(double minVal, double maxVal, IAxisHostPane pane, Graphics g, float scaleFactor)
        {
            PickScale(minVal, maxVal, (Graphing.IGraphDisplay)null, g, scaleFactor);
        }

        public void SetupScaleData(IAxisHostPane pane)
        {
            _rect = pane.AxisRect;
            _minPix = _vertical ? _rect.Top : _rect.Left;
            _maxPix = _vertical ? _rect.Bottom : _rect.Right;
        }

        /// <summary>Distance of a value from the start of the axis (its top or left end).</summary>
        private float Along(double value)
        {
            double ratio = IsLog
                ? (Math.Log10(value) - Math.Log10(Min)) / (Math.Log10(Max) - Math.Log10(Min))
                : (value - Min) / (Max - Min);
            if (_vertical != IsReverse)
                ratio = 1 - ratio;
            return (float)(ratio * (_maxPix - _minPix));
        }

        /// <summary>Control coordinates of a point at distance along the axis and out from it.</summary>
        private PointF ToPane(float along, float outward)
        {
            return _vertical ? new PointF(_rect.Left - outward, _rect.Top + along) : new PointF(_rect.Left + along, _rect.Bottom + outward);
        }

        public void Draw(Graphics g, Graphics gCenter, IAxisHostPane pane, float scaleFactor)
        {
            if (!IsVisible) return;
            double[] tics = TicValues();
            if (IsShowGrid && gCenter != null)
                using (Pen grid = new Pen(GridColor, GridPenWidth))
                    foreach (double v in tics)
                    {
                        PointF p = ToPane(Along(v), 0);
                        if (_vertical) gCenter.DrawLine(grid, 0, p.Y, pane.Width, p.Y);
                        else gCenter.DrawLine(grid, p.X, 0, p.X, pane.Height);
                    }
            float tic = IsTic ? TicSize * scaleFactor : 0, depth = 0, lastLo = float.MaxValue, lastHi = float.MinValue;
            using (Pen pen = new Pen(Color, TicPenWidth))
            using (Brush brush = new SolidBrush(ScaleFontSpec.FontColor))
            using (Font font = ScaleFontSpec.GetFont(scaleFactor))
            {
                g.DrawLine(pen, ToPane(0, 0), ToPane(_maxPix - _minPix, 0));
                foreach (double v in tics)
                {
                    float x = Along(v);
                    g.DrawLine(pen, ToPane(x, 0), ToPane(x, tic));
                    string label = MakeLabel(v);
                    SizeF size = g.MeasureString(label, font);
                    float extent = _vertical ? size.Height : size.Width, outward = _vertical ? size.Width : size.Height;
                    if (IsPreventLabelOverlap && x - extent / 2 < lastHi && x + extent / 2 > lastLo)
                        continue;
                    lastLo = x - extent / 2; lastHi = x + extent / 2;
                    PointF c = ToPane(x, tic + 1 + outward / 2);
                    g.DrawString(label, font, brush, c.X - size.Width / 2, c.Y - size.Height / 2);
                    depth = Math.Max(depth, outward);
                }
            }
            if (IsShowTitle && !string.IsNullOrEmpty(Title))
                using (Font font = TitleFontSpec.GetFont(scaleFactor))
                using (Brush brush = new SolidBrush(TitleFontSpec.FontColor))
                {
                    SizeF size = g.MeasureString(Title, font);
                    PointF c = ToPane((_maxPix - _minPix) / 2, tic + depth + 2 + size.Height / 2);
                    GraphicsState state = g.Save();
                    g.TranslateTransform(c.X, c.Y);
                    if (_vertical) g.RotateTransform(-90);
                    g.DrawString(Title, font, brush, -size.Width / 2, -size.Height / 2);
                    g.Restore(state);
                }
        }

        /// <summary>Writes the axis line, tics, labels and title to a graphics stream.</summary>
        public void Export(IGraphicsStream gs, IAxisHostPane pane, float scaleFactor)
        {
            if (!IsVisible) return;
            ArrayList metadata = new ArrayList();
            float tic = IsTic ? TicSize * scaleFactor : 0;
            float height = ScaleFontSpec.Size * scaleFactor * 1.5f, depth = 0;
            gs.PenColor = Color;
            gs.PenWidth = TicPenWidth;
            gs.FontForegroundColor = ScaleFontSpec.FontColor;
            gs.FontFamily = ScaleFontSpec.Family;
            gs.FontPointSize = ScaleFontSpec.Size * scaleFactor;
            gs.FontAngle = 0;
            PointF a = ToPane(0, 0), b = ToPane(_maxPix - _minPix, 0);
            gs.Line(a.X, a.Y, b.X, b.Y, metadata);
            foreach (double v in TicValues())
            {
                float x = Along(v);
                a = ToPane(x, 0); b = ToPane(x, tic);
                gs.Line(a.X, a.Y, b.X, b.Y, metadata);
                string label = MakeLabel(v);
                float width = label.Length * ScaleFontSpec.Size * scaleFactor * 0.6f, outward = _vertical ? width : height;
                PointF c = ToPane(x, tic + 1 + outward / 2);
                gs.Text(c.X - width / 2, c.Y - height / 2, c.X + width / 2, c.Y + height / 2, label, metadata);
                depth = Math.Max(depth, outward);
            }
            if (IsShowTitle && !string.IsNullOrEmpty(Title))
            {
                float size = TitleFontSpec.Size * scaleFactor * 1.5f;
                gs.FontForegroundColor = TitleFontSpec.FontColor;
                gs.FontFamily = TitleFontSpec.Family;
                gs.FontPointSize = TitleFontSpec.Size * scaleFactor;
                a = ToPane(0, tic + depth + 2); b = ToPane(_maxPix - _minPix, tic + depth + 2 + size);
                if (_vertical) gs.FontAngle = 90;
                gs.Text(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Title, metadata);
                gs.FontAngle = 0;
            }
        }
    }

    internal static class FontSpecExtensions
    {
        /// <summary>Takes the family, size and style of a font.</summary>
        public static void SetFrom(this Graphing.FontSpec spec, Font font)
        {
            spec.Family = font.FontFamily.Name;
            spec.Size = font.SizeInPoints;
            spec.IsBold = font.Bold;
            spec.IsItalic = font.Italic;
        }
    }

    /// <summary>The horizontal value axis of a log.</summary>
    public class XAxis : Axis
    {
        public XAxis() : this("X Axis") { }
        public XAxis(string title) : base(title, false) { }
    }

    /// <summary>The vertical (depth) axis of a log.</summary>
    public class YAxis : Axis
    {
        public YAxis() : this("Y Axis") { }
        public YAxis(string title) : base(title, true) { }
    }
}
