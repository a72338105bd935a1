using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;

namespace Galrono.GraphicsStream
{
    /// <summary>
    /// Writes what it is sent as a XAML layout: a Viewbox holding a Canvas of lines, polylines,
    /// polygons, points (ellipses) and text, in the stream's pen, fill, symbol and font. Given
    /// a coordinate system and placement, they are kept in the Canvas's Tag for locating the
    /// layout in the world. Writing starts with Start (or the first shape); Finish writes what is
    /// held so far, and BatchFinish writes it and ends it, so several exports share one file.
    /// </summary>
    public class GSXamlOutput : GraphicsStream
    {
        private readonly string _filename;
        private readonly string _placement;
        private StringBuilder _body;
        private double _maxX, _maxY;

        public GSXamlOutput(IGraphicsStream nextExporter, string filename) : base(nextExporter)
        {
            _filename = filename;
        }

        public GSXamlOutput(IGraphicsStream nextExporter, string filename, string coordSys, double originX, double originY, double scaleX, double scaleY)
            : this(nextExporter, filename)
        {
            // Stored as "coordSys;originX;originY;scaleX;scaleY". The R format with the invariant
            // culture reads back to the same doubles, e.g. 1.5 gives "1.5" under any locale.
            _placement = string.Join(";", new[] { coordSys, N(originX), N(originY), N(scaleX), N(scaleY) });
        }

        private static string N(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Brush(Color color)
        {
            // XAML's #AARRGGBB order, alpha first; e.g. opaque red gives #FFFF0000.
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Only the maxima are tracked, since the canvas starts at 0,0; negative coordinates never
        /// grow it.
        /// </summary>
        private void Extend(double x, double y)
        {
            _maxX = Math.Max(_maxX, x);
            _maxY = Math.Max(_maxY, y);
        }

        private StringBuilder Body
        {
            get
            {
                // A shape sent before Start begins the body itself.
                if (_body == null)
                    Start();
                return _body;
            }
        }

        /// <summary>Begins the body, or goes on with the one a batch has begun.</summary>
        public override bool Start()
        {
            // An existing body is kept, so a batch goes on; the extents reset only with a new
            // body.
            if (_body == null)
            {
                _body = new StringBuilder();
                _maxX = _maxY = 0;
            }
            return base.Start();
        }

        public override bool Finish()
        {
            if (_body == null)
                return false;
            // Escaped because coordSys may hold quotes or angle brackets.
            string tag = _placement == null ? string.Empty : string.Format(" Tag=\"{0}\"", SecurityElement.Escape(_placement));
            // Overwrites the file. The body is not cleared here, so a later Finish rewrites the
            // file with everything held since Start.
            File.WriteAllText(_filename, string.Format(CultureInfo.InvariantCulture,
                "<Viewbox xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">\n<Canvas Width=\"{0}\" Height=\"{1}\"{2}>\n{3}</Canvas>\n</Viewbox>\n",
                N(Math.Max(1, _maxX)), N(Math.Max(1, _maxY)), tag, _body));
            return base.Finish();
        }

        /// <summary>Ends a file written over several exports.</summary>
        public bool BatchFinish()
        {
            bool written = Finish();
            // Clearing the body makes the next Start begin new content.
            _body = null;
            return written;
        }

        private string Points(IGSPoint[] points)
        {
            StringBuilder sb = new StringBuilder();
            foreach (IGSPoint p in points)
            {
                Extend(p.X, p.Y);
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", N(p.X), N(p.Y));
            }
            // The trailing space is trimmed.
            return sb.ToString().Trim();
        }

        public override bool Line(IGSPoint point1, IGSPoint point2, ArrayList metadata)
        {
            Extend(point1.X, point1.Y);
            Extend(point2.X, point2.Y);
            Body.AppendFormat(CultureInfo.InvariantCulture, "<Line X1=\"{0}\" Y1=\"{1}\" X2=\"{2}\" Y2=\"{3}\" Stroke=\"{4}\" StrokeThickness=\"{5}\"/>\n",
                N(point1.X), N(point1.Y), N(point2.X), N(point2.Y), Brush(PenColor), N(PenWidth));
            // The next stage is still called, but this stage always reports the shape as written.
            return base.Line(point1, point2, metadata) || true;
        }

        public override bool Polyline(IGSPoint[] points, ArrayList metadata)
        {
            Body.AppendFormat(CultureInfo.InvariantCulture, "<Polyline Points=\"{0}\" Stroke=\"{1}\" StrokeThickness=\"{2}\"/>\n", Points(points), Brush(PenColor), N(PenWidth));
            return base.Polyline(points, metadata) || true;
        }

        public override bool Polygon(IGSPoint[] points, ArrayList metadata)
        {
            // Only the fill foreground colour is written.
            Body.AppendFormat(CultureInfo.InvariantCulture, "<Polygon Points=\"{0}\" Stroke=\"{1}\" StrokeThickness=\"{2}\" Fill=\"{3}\"/>\n",
                Points(points), Brush(PenColor), N(PenWidth), Brush(FillForegroundColor));
            return base.Polygon(points, metadata) || true;
        }

        public override bool Point(IGSPoint point, ArrayList metadata)
        {
            // The ellipse is centred on the point; size 6 at (10,10) gives Left 7 and Top 7, and
            // the extent reaches 13.
            double r = SymbolSize / 2;
            Extend(point.X + r, point.Y + r);
            Body.AppendFormat(CultureInfo.InvariantCulture, "<Ellipse Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" Width=\"{2}\" Height=\"{2}\" Fill=\"{3}\"/>\n",
                N(point.X - r), N(point.Y - r), N(SymbolSize), Brush(SymbolColor));
            return base.Point(point, metadata) || true;
        }

        public override bool Text(IGSPoint point1, IGSPoint point2, string strText, ArrayList metadata)
        {
            // Only the anchor counts toward the size, not the text's extent.
            Extend(point1.X, point1.Y);
            Body.AppendFormat(CultureInfo.InvariantCulture, "<TextBlock Canvas.Left=\"{0}\" Canvas.Top=\"{1}\" FontFamily=\"{2}\" FontSize=\"{3}\" Foreground=\"{4}\">{5}<TextBlock.RenderTransform><RotateTransform Angle=\"{6}\"/></TextBlock.RenderTransform></TextBlock>\n",
                N(point1.X), N(point1.Y), SecurityElement.Escape(FontFamily), N(FontPointSize), Brush(FontForegroundColor), SecurityElement.Escape(strText), N(-FontAngle));
            return base.Text(point1, point2, strText, metadata) || true;
        }
    }
}
