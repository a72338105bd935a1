using System;
using System.Drawing;
using System.Globalization;
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.GraphicsStream;

namespace Galrono.Drillholes.Downhole.Engine
{
    /// <summary>
    /// Writes each reading's value as text beside the trace, at the top, centre or bottom of its
    /// interval, coloured and optionally abbreviated through the colour pattern.
    /// </summary>
    internal class TextLabelRender
    {
        /// <summary>
        /// textLabelSize is the smallest interval of the table on the section when the labels are
        /// auto-scaled (the text is then that high), else 0.
        /// </summary>
        public static void Draw(DownholeTextDisplay options, SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg, double textLabelSize, double fontScaleConversion)
        {
            string font;
            int style, size, foreColor, backColor;
            DepthLabelRender.GetFontParts(options.FontClause, out font, out style, out size, out foreColor, out backColor);
            // The clause carries the family in quotes, but the stream takes the bare name.
            outputGS.FontFamily = font.Trim('"');
            // A transparent background keeps the label from boxing out the trace or the shading
            // behind it.
            outputGS.FontBackgroundColor = Color.Transparent;
            // As for the depth labels: points to metres on paper, then to map units at the map scale.
            double fontSize = options.FontScaleMM / 100.0 * 2.54 / 100.0;
            // Example: FontScaleMM 12 gives 0.003048. At MapScale 1000 with a conversion of 1 this
            // is 3.048, and after the 0.623 divisor about 4.89.
            fontSize = (fontSize * options.MapScale / fontScaleConversion) * 1.0 / 0.623;
            // A textLabelSize of 0 or MaxValue means no interval was found, so the computed size
            // stays.
            if (options.AutoScaleLabels && textLabelSize > 0 && textLabelSize < double.MaxValue)
            {
                fontSize = textLabelSize;
            }
            outputGS.FontPointSize = (float)fontSize;
            // Only a specified angle is set here. Along-hole and cross-hole text take their
            // direction from the points given to Text3D.
            outputGS.FontAngle = (options.AngleType == DownholeTextDisplay.Angles.Specified) ? (float)options.Angle : 0f;

            Legend legend = string.IsNullOrEmpty(options.ColorPattern) ? null : new Legend(options.ColorPattern);
            // The sign picks the side and the size is mm on paper. Example: 10 mm at MapScale 2000
            // is 20 map units from the trace.
            double side = (options.Offset < 0) ? -1 : 1;
            double offset = Math.Abs(options.Offset) * options.MapScale / 1000.0;
            // With a single plane every segment uses it; otherwise the segment's SectionPlaneID
            // indexes the array.
            Plane plane = sectionPlanes[(sectionPlanes.Length > 1) ? seg.SectionPlaneID : 0];

            foreach (SegmentReading reading in readings)
            {
                // Only the first field is labelled. Null and DBNull readings draw nothing.
                object value = reading.FieldValues[0];
                if (value == null || value == DBNull.Value)
                {
                    continue;
                }
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                double number;
                // Strings are never reformatted, even when they look numeric, and a negative
                // NumDecimals keeps the raw text. Example: 3.14159 with 2 decimals gives "3.14".
                if (options.NumDecimals >= 0 && !(value is string) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    text = number.ToString("F" + options.NumDecimals, CultureInfo.InvariantCulture);
                }
                Legend.LegendEntry entry = TraceShadeRender.Match(legend, value);
                // The abbreviation replaces the text only when a matching entry has a non-empty
                // comment.
                if (entry != null && options.UseAbbreviation && !string.IsNullOrEmpty(entry.Comment))
                {
                    text = entry.Comment;
                }
                // The clause colour is forced opaque, since a plain RGB integer would give alpha
                // 0.
                outputGS.FontForegroundColor = (entry != null) ? entry.Brush.Foreground : Color.FromArgb(255, Color.FromArgb(foreColor));

                Survey3D first = reading.Points[0];
                Survey3D last = reading.Points[reading.Points.Length - 1];
                Vector3 across = TraceShadeRender.Across(first, last, plane, seg.Survey);
                Survey3D at = TraceShadeRender.At(reading, (int)options.Position);
                GSPoint3D anchor = TraceShadeRender.Shift(at, across, side * offset);
                GSPoint3D copy = new GSPoint3D(anchor.X, anchor.Y, anchor.Z);
                var metadata = TraceShadeRender.Metadata(options.Slot, value);
                switch (options.AngleType)
                {
                    case DownholeTextDisplay.Angles.AlongHole:
                        outputGS.Text3D(anchor, copy, new GSPoint3D(first.X, first.Y, first.Z), new GSPoint3D(last.X, last.Y, last.Z), text, metadata);
                        break;
                    case DownholeTextDisplay.Angles.CrossHole:
                        // The baseline runs from the trace point one unit across, towards the
                        // label's side.
                        outputGS.Text3D(anchor, copy, TraceShadeRender.Shift(at, across, 0), TraceShadeRender.Shift(at, across, side), text, metadata);
                        break;
                    default:
                        outputGS.Text3D(anchor, copy, text, metadata);
                        break;
                }
            }
        }
    }
}
