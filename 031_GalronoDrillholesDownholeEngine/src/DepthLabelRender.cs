/*
 * Draws depth ticks and optional depth labels at fixed depth intervals along one survey segment of
 * a drillhole. CreateDepthLabel walks consecutive survey points and carries the running depth and
 * the next interval number from one leg to the next. For each interval depth that falls inside a
 * leg, it interpolates a position and hands it to CreateDepthLabelRect. CreateDepthLabelRect
 * offsets the tick and label sideways, along the leg crossed with the section plane normal, and
 * falls back to a stored direction when that cross product vanishes. GetFontParts parses font
 * clauses for this class and for AnnotationRender.
 */
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.GraphicsStream;
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace Galrono.Drillholes.Downhole.Engine
{
    class DepthLabelRender
    {
        static public void Draw(IDownholeDisplay options, SegmentPosition segPos, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment pts, double depthConversion, double fontScaleConversion)
        {
            CreateDepthLabel(options as DownholeDepthDisplay, segPos, outputGS, sectionPlanes, pts, depthConversion, fontScaleConversion);
        }

        static private void CreateDepthLabel(DownholeDepthDisplay options, SegmentPosition segPos, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment pts, double depthConversion, double fontScaleConversion)
        {
            // Nothing is drawn, labels included, unless depth ticks are on.
            if (!options.ShowDepthTicks)
                return;
            if (options.FontScaleMM == 0)
                options.FontScaleMM = 8;
            string defaultFont = options.FontClause;
            SetOuputStyle(outputGS, defaultFont);
            double scale = options.MapScale;
            // The sign of Offset picks the side and only its magnitude sets the distance; Offset
            // -5 at scale 10000 gives sign -1 and offset 50.
            double sign = options.Offset > 0 ? 1 : -1;
            // Passed as the label's extra reach beyond offset along the tick direction.
            double szOffsetOnPlane = scale * 1.0 / 1000.0;         // Divide chains by 1000 to get millimetres
            double offset = Math.Abs(options.Offset) * scale * 1.0 / 1000.0;         // Divide chains by 1000 to get millimetres

            double fontSize = options.FontScaleMM / 100.0 * 2.54 / 100.0; // FontScale in Inches (1 point = 1/72 inch) measured in meters
            fontSize = (fontSize * scale / fontScaleConversion) * 1.0 / 0.623;

            double plotSide = scale / 1000.0;

            outputGS.FontPointSize = (float)fontSize;
            Survey3D start;
            Survey3D end;
            int nShowEvery = options.ShowEveryNthLabel;                     // annotate one every n
            // Interval length in the survey's depth units: DepthInterval converted by
            // depthConversion.
            double segLength = options.DepthInterval * depthConversion;

            // The first interval number lies strictly past the segment's start depth. With
            // Depths[0] 23 and segLength 10, (int)2.3 + 1 = 3, so the first tick falls at depth
            // 30; a start of exactly 20 also gives 3.
            double intervalCount = (int)(pts.Depths[0] / segLength) + 1;
            double equalSegLength = pts.Depths[0];
            bool bShowLabel = options.ShowLabels;

            // Fallback tick direction (unit X), passed to every CreateDepthLabelRect call for legs
            // whose own perpendicular vanishes.
            Vector3AndLength VL = new Vector3AndLength(1.0, 0, 0, 1);

            // A segment starting at depth 0 gets a "0" tick at its first point, because the loop
            // below starts at interval 1; this path reads Survey[1].
            if (pts.Depths[0] == 0) // if start of first annotation is at thre start of the hole draw some idea of scale
            {
                GSPoint3D ptFirst = new GSPoint3D(pts.Survey[0].X, pts.Survey[0].Y, pts.Survey[0].Z);
                string szDist = "0";
                int nPlane = 0;
                if (sectionPlanes.Length > 1)
                {
                    nPlane = pts.SectionPlaneID;
                }
                if (bShowLabel && options.ShowDistanceFromSectionPlane)
                    szDist += " / " + GetDistanceToPlane(ptFirst, sectionPlanes[nPlane]).ToString("0.0");

                CreateDepthLabelRect(ptFirst, sectionPlanes[nPlane], outputGS, szDist, sign, szOffsetOnPlane, offset, pts.Survey[0], pts.Survey[1], bShowLabel, options.Slot, VL, plotSide);
            }
            for (int i = 1, n = pts.Survey.Length; i < n; i++)
            {
                end = pts.Survey[i];
                start = pts.Survey[i - 1];
                int nPlane = 0;
                if (sectionPlanes.Length > 1)
                {
                    nPlane = pts.SectionPlaneID;
                }
                Plane sectionPlane = sectionPlanes[nPlane];
                // Distance from the next interval depth to the leg's end. A leg starting at 23
                // with length 12 and interval 3 at depth 30 gives 23 + 12 - 30 = 5, so a tick is
                // drawn. Interval 4 at depth 40 then gives -5, and the loop stops.
                double remainingLengthOfSegment = equalSegLength + end.Length - (intervalCount) * segLength;
                while (remainingLengthOfSegment >= 0)
                {
                    GSPoint3D ptStart;
                    // Fraction along the leg, (30 - 23) / 12 ≈ 0.58 in the example; a zero-length
                    // leg puts the tick at its start point.
                    if (end.Length > 0)
                        ptStart = Get3DPoint(start, end, (intervalCount * segLength - equalSegLength) / end.Length);
                    else
                        ptStart = new GSPoint3D(start.X, start.Y, start.Z);
                    // The label shows the depth converted back to display units, using default
                    // number formatting.
                    string szDepth = (intervalCount * segLength / depthConversion).ToString();
                    int intervalNumber = (int)(intervalCount / nShowEvery);
                    // Only intervals that are multiples of ShowEveryNthLabel get a label; with n =
                    // 5, intervals 5, 10 and 15 are labelled and the others still get ticks.
                    bShowLabel = options.ShowLabels & intervalNumber * nShowEvery == intervalCount;
                    if (bShowLabel && options.ShowDistanceFromSectionPlane)
                        szDepth += " / " + GetDistanceToPlane(ptStart, sectionPlane).ToString("0.0");
                    CreateDepthLabelRect(ptStart, sectionPlane, outputGS, szDepth, sign, szOffsetOnPlane, offset, start, end, bShowLabel, options.Slot, VL, plotSide);

                    intervalCount++;
                    remainingLengthOfSegment = equalSegLength + end.Length - (intervalCount) * segLength;
                }
                // Advances the running depth so the next leg starts where this one ended.
                equalSegLength += end.Length;
            }
        }

        static private double GetDistanceToPlane(GSPoint3D pt, Plane sectionPlane)
        {
            Vector3 normal = sectionPlane.Normal;
            if (normal.X == 0 && sectionPlane.Normal.Y == 0)
            {
                return pt.Z;
            }
            else return -sectionPlane.GetDistanceToPlane(new Vector3(pt));
        }

        /// <summary>
        /// Linear interpolation; lengthPercent is a 0-to-1 fraction, not a percentage.
        /// </summary>
        static private GSPoint3D Get3DPoint(Survey3D startPoint, Survey3D endPoint, double lengthPercent)
        {
            GSPoint3D pt = new GSPoint3D();
            pt.X = startPoint.X + (endPoint.X - startPoint.X) * lengthPercent;
            pt.Y = startPoint.Y + (endPoint.Y - startPoint.Y) * lengthPercent;
            pt.Z = startPoint.Z + (endPoint.Z - startPoint.Z) * lengthPercent;
            return pt;
        }

        static private void SetOuputStyle(IGraphicsStream outputGS, string defaultFont)
        {
            string font;
            int style;
            int size;
            int foreColor;
            int backColor;

            GetFontParts(defaultFont, out font, out style, out size, out foreColor, out backColor);
            outputGS.FontFamily = font.Trim('"');
            outputGS.FontPointSize = size;
            outputGS.FontForegroundColor = Color.FromArgb(255, Color.FromArgb(foreColor));
            outputGS.FontBackgroundColor = Color.Transparent;
            outputGS.PenWidth = 1f;
            outputGS.PenColor = Color.Black;
            outputGS.PenPattern = 2;
        }

        /// <summary>
        /// The caller passes its side sign as plotSide and its tick length as tickLength. The
        /// perpendicular is the leg crossed with the plane normal, scaled by that sign, so a
        /// negative sign flips the tick and label to the other side.
        /// </summary>
        static private void CreateDepthLabelRect(
            GSPoint3D ptStart, Plane sectionPlane,
            IGraphicsStream outputGS, string textValue,
            double plotSide, double horizScale, double offset,
            Survey3D startSegment, Survey3D endSegment, bool bDrawLabel, int slot, Vector3AndLength VL,
            double tickLength)
        {
            Vector3 vSegment = new Vector3(endSegment.X - startSegment.X, endSegment.Y - startSegment.Y, endSegment.Z - startSegment.Z);
            Vector3 vNormal = vSegment.CrossProduct(sectionPlane.Normal);

            double ptTempStarta = vNormal.X * plotSide;
            double ptTempStartb = vNormal.Y * plotSide;
            double ptTempStartc = vNormal.Z * plotSide;
            double d = Math.Sqrt(ptTempStarta * ptTempStarta + ptTempStartb * ptTempStartb + ptTempStartc * ptTempStartc);
            // A near-zero perpendicular (zero-length leg, or leg along the plane normal) reuses
            // the stored direction; any other perpendicular is stored into VL.
            if (d < 1e-9)
            {
                ptTempStarta = VL.A;
                ptTempStartb = VL.B;
                ptTempStartc = VL.C;
                d = VL.D;
            }

            else
            {
                VL.A = ptTempStarta;
                VL.B = ptTempStartb;
                VL.C = ptTempStartc;
                VL.D = d;
            }
            if (d != 0)
            {
                // Both offsets are divided by d, so they measure true distance along the
                // perpendicular. With offset 50 and horizScale 10 the label spans 50 to 60 units
                // from the tick point, and ptTop is the far end.
                double offsetTop = offset / d;
                double offsetBase = (offset + horizScale) / d;
                GSPoint3D ptTop = new GSPoint3D(ptStart.X + ptTempStarta * offsetBase, ptStart.Y + ptTempStartb * offsetBase, ptStart.Z + ptTempStartc * offsetBase);
                GSPoint3D ptBase = new GSPoint3D(ptStart.X + ptTempStarta * offsetTop, ptStart.Y + ptTempStartb * offsetTop, ptStart.Z + ptTempStartc * offsetTop);
                if (bDrawLabel)
                {
                    // On the negative side the text runs from the far end to the near end, so its
                    // baseline keeps the same direction as on the positive side.
                    if (plotSide < 0)
                        outputGS.Text3D(ptTop, new GSPoint3D(ptTop.X, ptTop.Y, ptTop.Z), new GSPoint3D(ptTop.X, ptTop.Y, ptTop.Z), ptBase, textValue, null);
                    else
                        outputGS.Text3D(ptBase, new GSPoint3D(ptBase.X, ptBase.Y, ptBase.Z), new GSPoint3D(ptBase.X, ptBase.Y, ptBase.Z), ptTop, textValue, null);
                }
                // The tick runs tickLength along the unit perpendicular from the depth point;
                // scale 10000 gives a tick of 10 units.
                GSPoint3D ptEnd = new GSPoint3D(ptStart.X + tickLength * ptTempStarta / d, ptStart.Y + tickLength * ptTempStartb / d, ptStart.Z + tickLength * ptTempStartc / d);
                GSPoint3D ptBack = new GSPoint3D(ptStart.X, ptStart.Y, ptStart.Z);
                ArrayList xl = new ArrayList();
                // The slot number is the tick line's only attribute.
                xl.Add(slot);
                outputGS.Line3D(ptBack, ptEnd, xl);
            }
        }

        static public bool GetFontParts(string fontClause, out string font, out int style, out int size, out int foreColor, out int backColor)
        {
            char[] c = new char[] { '(', ',', ')' };
            // Splitting on '(', ',' and ')' turns a clause such as Font ("name",0,8,0) into six
            // parts with an empty last element; with a background colour there are seven. str[1]
            // keeps its quotes, and callers trim them.
            string[] str = fontClause.Split(c);
            if (!(str.Length == 6 || str.Length == 7))
            {
                font = "";
                style = 0;
                size = 0;
                foreColor = 0;
                backColor = 0;
                return false;
            }
            font = str[1];
            // A non-numeric style, size or foreground value makes Convert.ToInt32 throw
            // FormatException instead of returning false.
            style = Convert.ToInt32(str[2], CultureInfo.InvariantCulture);
            size = Convert.ToInt32(str[3], CultureInfo.InvariantCulture);
            if (size == 0)
                size = 10;
            foreColor = Convert.ToInt32(str[4], CultureInfo.InvariantCulture);
            // The background colour is optional: in a six-part clause str[5] is the empty tail,
            // which fails to parse and gives -1.
            if (!int.TryParse(str[5], out backColor))
                backColor = -1;
            return true;
        }
    }
}
