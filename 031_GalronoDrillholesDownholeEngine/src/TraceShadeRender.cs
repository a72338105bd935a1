using System;
using System.Collections;
using System.Collections.Generic;
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.GraphicsStream;

namespace Galrono.Drillholes.Downhole.Engine
{
    /// <summary>
    /// Draws a band along the trace for each reading, filled by the reading's value through the
    /// colour pattern, or with the display's brush where there is no pattern or no match.
    /// </summary>
    internal class TraceShadeRender
    {
        public static void Draw(DownholeTraceShadeDisplay options, SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg)
        {
            MIBrush defaultBrush = new MIBrush(options.BrushClause);
            MIPen defaultPen = new MIPen(options.PenClause);
            Legend legend = string.IsNullOrEmpty(options.ColorPattern) ? null : new Legend(options.ColorPattern);
            // Offset and width are mm on paper: at MapScale 5000, 2 mm is 10 m.
            double side = (options.Offset < 0) ? -1 : 1;
            double offset = Math.Abs(options.Offset) * options.MapScale / 1000.0;
            double width = options.Scale * options.MapScale / 1000.0;
            Plane plane = sectionPlanes[(sectionPlanes.Length > 1) ? seg.SectionPlaneID : 0];

            foreach (SegmentReading reading in readings)
            {
                object value = reading.FieldValues[0];
                Legend.LegendEntry entry = Match(legend, value);
                MIBrush brush = (entry != null) ? entry.Brush : defaultBrush;
                MIPen pen = (entry != null) ? entry.Pen : defaultPen;
                outputGS.FillPattern = brush.Pattern;
                outputGS.FillForegroundColor = brush.Foreground;
                outputGS.FillBackgroundColor = brush.Background;
                outputGS.PenWidth = pen.Width;
                outputGS.PenPattern = pen.Pattern;
                outputGS.PenColor = pen.Foreground;

                // The band runs down one edge at the offset and back up the other at offset + width.
                int count = reading.Points.Length;
                List<GSPoint3D> inner = new List<GSPoint3D>();
                List<GSPoint3D> outer = new List<GSPoint3D>();
                for (int pt = 0; pt < count; pt++)
                {
                    Survey3D a = reading.Points[Math.Max(pt - 1, 0)];
                    Survey3D b = reading.Points[Math.Min(pt + 1, count - 1)];
                    Vector3 across = Across(a, b, plane, seg.Survey);
                    inner.Add(Shift(reading.Points[pt], across, side * offset));
                    outer.Add(Shift(reading.Points[pt], across, side * (offset + width)));
                }
                if (count > 1)
                {
                    outer.Reverse();
                    inner.AddRange(outer);
                    inner.Add(new GSPoint3D(inner[0].X, inner[0].Y, inner[0].Z));
                    outputGS.Polygon3D(inner.ToArray(), Metadata(options.Slot, value));
                }
            }
        }

        /// <summary>
        /// The legend entry of a value: by range for a number, by category for text.
        /// </summary>
        internal static Legend.LegendEntry Match(Legend legend, object value)
        {
            if (legend == null || value == null || value == DBNull.Value)
            {
                return null;
            }
            double number;
            if (!(value is string) && double.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                return legend.Matching(number);
            }
            return legend.Find(value.ToString());
        }

        /// <summary>
        /// ID, NumVal and StrVal of the output row: the display's slot and the value.
        /// </summary>
        internal static ArrayList Metadata(int slot, object value)
        {
            ArrayList metadata = new ArrayList();
            metadata.Add(slot);
            double number;
            metadata.Add((value != null && double.TryParse(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) ? number : 0.0);
            metadata.Add(Convert.ToString(value));
            return metadata;
        }

        /// <summary>
        /// Unit vector in the section plane at right angles to the trace from a to b. Where a and b
        /// coincide, the enclosing survey interval gives the direction; else the plane's X axis.
        /// </summary>
        internal static Vector3 Across(Survey3D a, Survey3D b, Plane plane, Survey3D[] survey)
        {
            Vector3 along = new Vector3(b.X - a.X, b.Y - a.Y, b.Z - a.Z);
            if (along.Length < 1e-9)
            {
                Survey3D pre, post;
                if (Desurvey.Utilities.GetPointSurveySegment(a, survey, out pre, out post) && pre != null && post != null)
                {
                    along = new Vector3(post.X - pre.X, post.Y - pre.Y, post.Z - pre.Z);
                }
            }
            Vector3 across = along.CrossProduct(plane.Normal);
            if (across.Length < 1e-9)
            {
                return new Vector3(1, 0, 0);
            }
            across.Normalize();
            return across;
        }

        internal static GSPoint3D Shift(Survey3D point, Vector3 direction, double distance)
        {
            return new GSPoint3D(point.X + direction.X * distance, point.Y + direction.Y * distance, point.Z + direction.Z * distance);
        }

        /// <summary>
        /// The point of a reading for a position: its first point, its last, or halfway between.
        /// </summary>
        internal static Survey3D At(SegmentReading reading, int position)
        {
            Survey3D first = reading.Points[0];
            Survey3D last = reading.Points[reading.Points.Length - 1];
            if (position == 0)
            {
                return first;
            }
            if (position == 2)
            {
                return last;
            }
            Survey3D mid = new Survey3D(first);
            mid.X = (first.X + last.X) / 2.0;
            mid.Y = (first.Y + last.Y) / 2.0;
            mid.Z = (first.Z + last.Z) / 2.0;
            return mid;
        }
    }
}
