/*
 * Draws the collar, end-of-hole and section-intersect annotations for one survey segment of a
 * drillhole into a graphics stream. Draw hands every argument to DrawAnnotation. DrawAnnotation
 * sets the stream's font and pen from the display's font clause and derives a text height from the
 * font scale and map scale. It then reads the SegmentPosition flags and the two clipping flags to
 * choose, for each end of the segment, a label, a start or end symbol, or an end-of-hole tick
 * perpendicular to the hole. The collar label and DrawStartOrEndSymbol restore the stream
 * properties they change, while the intersect-label helpers leave their new font size set on the
 * stream.
 */
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.GraphicsStream;
using System;
using System.Drawing;

namespace Galrono.Drillholes.Downhole.Engine
{
    using GraphicsStream = Galrono.GraphicsStream.GraphicsStream;
    /// <summary>
    /// Holds no state of its own; all members are static, and drawing state lives in the graphics
    /// stream passed in.
    /// </summary>
    class AnnotationRender
    {
        static public void Draw(DownholeDepthDisplay options, SegmentPosition segPos, IGraphicsStream outputGS, Plane[] sectionPlanes, bool clippedStart, bool clippedEnd,
            string collarLabel, string eohLabel, string topIntersectLabel, string bottomIntersectLabel, SurveySegment pts, double fontScaleConversion)
        {
            DrawAnnotation(options, segPos, outputGS, sectionPlanes, clippedStart, clippedEnd, collarLabel, eohLabel, topIntersectLabel, bottomIntersectLabel, pts, fontScaleConversion);
        }

        /// <summary>
        /// Survey index 0 is the end that gets the collar label or start symbol, and nEnd is the
        /// end that gets the EOH label, end symbol or tick. The options object is written to when
        /// its font scale is zero.
        /// </summary>
        static private void DrawAnnotation(DownholeDepthDisplay options, SegmentPosition segPos, IGraphicsStream outputGS, Plane[] sectionPlanes, bool clippedStart, bool clippedEnd,
            string collarLabel, string eohLabel, string topIntersectLabel, string bottomIntersectLabel, SurveySegment pts, double fontScaleConversion)
        {
            // A zero font scale is replaced by 8 and stored back into options, so the change
            // persists for every later call that shares this options object.
            if (options.FontScaleMM == 0)
                options.FontScaleMM = 8;
            string defaultFont = options.FontClause;
            // The point size set here is replaced before every Text3D call below, because each
            // label path sets FontPointSize from fontSize first.
            SetOuputStyle(outputGS, defaultFont);
            double scale = options.MapScale;

            double fontSize = options.FontScaleMM / 100.0 * 2.54 / 100.0; // FontScale in Inches (1 point = 1/72 inch) measured in meters
            // Example: FontScaleMM 8, MapScale 10000 and fontScaleConversion 1 give 8 / 100 * 2.54
            // / 100 = 0.002032, then 0.002032 * 10000 / 1 / 0.623 ≈ 32.6. That value is the text
            // height, and it also sets label offsets in drawing units.
            fontSize = (fontSize * scale / fontScaleConversion) * 1.0 / 0.623;

            // Length of each arm of the end-of-hole tick, so the whole tick is twice this; at
            // scale 10000 each arm is 10 units.
            double plotSide = scale / 1000.0;

            int nEnd = pts.Survey.Length - 1;
            // The flag test is bitwise, so a value that carries both First and Last enters this
            // block and the Last block below.
            if ((segPos & SegmentPosition.First) == SegmentPosition.First)
            {
                if (!clippedStart && options.ShowCollarLabel)
                {
                    // A multi-line label gets a font size scaled by its line count; a two-line
                    // label at height 32.6 is drawn at 65.2.
                    int dropCnt = collarLabel.Split(new[] { '\n' }).Length;
                    outputGS.FontPointSize = (float)(fontSize * dropCnt);
                    float oldFontAngle = outputGS.FontAngle;
                    // The collar label is drawn at 45 degrees, and the earlier angle is put back
                    // afterwards so later text keeps its own angle.
                    outputGS.FontAngle = 45;
                    GSPoint3D ptCollar = new GSPoint3D(pts.Survey[0].X, pts.Survey[0].Y, pts.Survey[0].Z + fontSize); // fontSize is header height in same units as ptTop
                    outputGS.Text3D(ptCollar, new GSPoint3D(ptCollar.X, ptCollar.Y, ptCollar.Z), collarLabel, null);
                    outputGS.FontAngle = oldFontAngle;
                }
                // When the start is clipped, a start symbol and the top-intersect label mark this
                // end instead of the collar label.
                if (clippedStart)
                {
                    if (options.ShowEOHLabelAndTick)
                        DrawStartOrEndSymbol(pts.Survey[0], true, outputGS);
                    if (options.ShowTopIntersectLabel)
                        DrawTopIntersectLabel(pts.Survey[0], topIntersectLabel, fontSize, outputGS);
                }
                // Exact equality leaves out a value that also carries Last, whose bottom end is
                // handled in the Last block instead.
                if (segPos == SegmentPosition.First) // There is only one segment so we need to clip the other end as well
                {
                    if (options.ShowEOHLabelAndTick)
                        DrawStartOrEndSymbol(pts.Survey[nEnd], false, outputGS);
                    if (options.ShowBottomIntersectLabel)
                        DrawBottomIntersectLabel(pts.Survey[nEnd], bottomIntersectLabel, fontSize, outputGS);
                }
            }
            if ((segPos & SegmentPosition.Last) == SegmentPosition.Last)
            {
                // The EOH label sits below the last point by the line-scaled font size plus half
                // the text height; at height 32.6 a one-line label is placed 32.6 + 16.3 = 48.9
                // below.
                if (!clippedEnd && options.ShowEOHCollarLabel)
                {
                    int dropCnt = eohLabel.Split(new[] { '\n' }).Length;
                    outputGS.FontPointSize = (float)(fontSize * dropCnt);
                    GSPoint3D ptEOH = new GSPoint3D(pts.Survey[nEnd].X, pts.Survey[nEnd].Y, pts.Survey[nEnd].Z - outputGS.FontPointSize - fontSize / 2); // fontSize is header height in same units as ptEOH
                    outputGS.Text3D(ptEOH, new GSPoint3D(ptEOH.X, ptEOH.Y, ptEOH.Z), eohLabel, null);
                }
                // When the end is clipped, an end symbol and the bottom-intersect label mark this
                // end instead of the EOH label and tick.
                if (clippedEnd)
                {
                    if (options.ShowEOHLabelAndTick)
                        DrawStartOrEndSymbol(pts.Survey[nEnd], false, outputGS);
                    if (options.ShowBottomIntersectLabel)
                        DrawBottomIntersectLabel(pts.Survey[nEnd], bottomIntersectLabel, fontSize, outputGS);
                }
                else
                {
                    // Plane 0 is used whenever only one section plane is supplied.
                    int nPlane = 0;
                    if (sectionPlanes.Length > 1)       // Add EOH lines in 3D
                    {
                        nPlane = pts.SectionPlaneID;
                        // A negative SectionPlaneID is replaced by the plane the stream reports as
                        // closest to the second-to-last point, or by plane 0 when that lookup
                        // returns null.
                        if (nPlane < 0)
                        {
                            GSProjectPlane gsPlane = GSUtilities.PickClosestPlane(pts.Survey[nEnd - 1], outputGS as GraphicsStream, false);
                            if (gsPlane != null)
                                nPlane = gsPlane.PlaneID;
                            else
                                nPlane = 0;
                        }
                    }
                    // The tick takes its direction from the last two survey points, so this path
                    // reads Survey[nEnd - 1].
                    if (options.ShowEOHLabelAndTick)
                        DrawDownholeEOHLine(pts.Survey[nEnd - 1], pts.Survey[nEnd], sectionPlanes[nPlane], outputGS, plotSide);
                }
            }
            // Exactly Last, not combined with First: the top end of this same segment also gets
            // its start symbol and top-intersect label here.
            if (segPos == SegmentPosition.Last) // There is only one segment so we need to clip the other end as well
            {
                if (options.ShowEOHLabelAndTick)
                    DrawStartOrEndSymbol(pts.Survey[0], true, outputGS);
                if (options.ShowTopIntersectLabel)
                    DrawTopIntersectLabel(pts.Survey[0], topIntersectLabel, fontSize, outputGS);
            }
            // With neither flag set, both end symbols are drawn. The intersect labels here are
            // drawn only when ShowEOHLabelAndTick is also on, because that option gates the whole
            // block.
            if (segPos == 0 && options.ShowEOHLabelAndTick)                // If we had no gaps one end clips the other end
            {
                DrawStartOrEndSymbol(pts.Survey[0], true, outputGS);
                DrawStartOrEndSymbol(pts.Survey[pts.Survey.Length - 1], false, outputGS);
                if (options.ShowTopIntersectLabel)
                    DrawTopIntersectLabel(pts.Survey[0], topIntersectLabel, fontSize, outputGS);
                if (options.ShowBottomIntersectLabel)
                    DrawBottomIntersectLabel(pts.Survey[pts.Survey.Length - 1], bottomIntersectLabel, fontSize, outputGS);
            }
        }

        /// <summary>
        /// Places the label one text height above the point, with the font size scaled by line
        /// count; that size stays set on the stream after the method returns.
        /// </summary>
        static private void DrawTopIntersectLabel(Survey3D survey, string topIntersectLabel, double TH, IGraphicsStream outputGS)
        {
            int dropCnt = topIntersectLabel.Split(new[] { '\n' }).Length;
            outputGS.FontPointSize = (float)(TH * dropCnt);
            GSPoint3D ptText = new GSPoint3D(survey.X, survey.Y, survey.Z + TH); // TH is header height in same units as ptStart
            outputGS.Text3D(ptText, new GSPoint3D(ptText.X, ptText.Y, ptText.Z), topIntersectLabel, null);
        }

        /// <summary>
        /// Places the label below the point, mirroring DrawTopIntersectLabel; the drop is the
        /// line-scaled font size plus half the text height.
        /// </summary>
        static private void DrawBottomIntersectLabel(Survey3D survey, string bottomIntersectLabel, double TH, IGraphicsStream outputGS)
        {
            int dropCnt = bottomIntersectLabel.Split(new[] { '\n' }).Length;
            outputGS.FontPointSize = (float)(TH * dropCnt);
            GSPoint3D ptText = new GSPoint3D(survey.X, survey.Y, survey.Z - outputGS.FontPointSize - TH / 2); // TH is header height in same units as ptStart
            outputGS.Text3D(ptText, new GSPoint3D(ptText.X, ptText.Y, ptText.Z), bottomIntersectLabel, null);
        }

        /// <summary>
        /// The cross product of the last leg and the plane normal gives a direction that lies in
        /// the section plane and is perpendicular to the leg. The tick runs offset units each way
        /// from the end point along that direction.
        /// </summary>
        static private void DrawDownholeEOHLine(Survey3D startSegment, Survey3D endSegment, Plane sectionPlane, IGraphicsStream outputGS, double offset)
        {
            // draw End of hole lines 
            Vector3 xxx = new Vector3(endSegment.X - startSegment.X, endSegment.Y - startSegment.Y, endSegment.Z - startSegment.Z);
            Vector3 vNormal = xxx.CrossProduct(sectionPlane.Normal);
            double a = vNormal.X;
            double b = vNormal.Y;
            double c = vNormal.Z;
            double d = Math.Sqrt(a * a + b * b + c * c);
            // d is zero when the leg has zero length or runs along the plane normal; in that case
            // no tick is drawn.
            if (d != 0)
            {
                GSPoint3D ptEnd = new GSPoint3D(endSegment.X + offset * a / d, endSegment.Y + offset * b / d, endSegment.Z + offset * c / d);
                GSPoint3D ptBack = new GSPoint3D(endSegment.X - offset * a / d, endSegment.Y - offset * b / d, endSegment.Z - offset * c / d);
                outputGS.Line3D(ptBack, ptEnd, null);
            }
        }

        /// <summary>
        /// Draws a font-glyph marker at the point, then restores every symbol and font property it
        /// changed, so the caller's symbol settings survive the call.
        /// </summary>
        static private void DrawStartOrEndSymbol(Survey3D survey3D, bool bStart, IGraphicsStream outputGS)
        {
            // save symbol
            Color oldSymbClr = outputGS.SymbolColor;
            int oldSymbID = outputGS.SymbolID;
            float oldSymbSize = outputGS.SymbolSize;
            bool oldSymbUseFont = outputGS.SymbolUseFont;
            string oldFontFamily = outputGS.FontFamily;
            // draw symbol
            outputGS.FontFamily = "ET GeoExplore";
            outputGS.SymbolUseFont = true;
            outputGS.SymbolSize = 9;
            if (bStart)
                outputGS.SymbolID = 111; //ET GeoExplore Code for Start Symbol
            else
                outputGS.SymbolID = 113; //ET GeoExplore Code for end Symbol
            outputGS.SymbolColor = Color.Black;
            GSProjectPlane.XYZ pt;
            pt = new GSProjectPlane.XYZ();
            pt.X = survey3D.X;
            pt.Y = survey3D.Y;
            pt.Z = survey3D.Z;
            outputGS.Point3D(pt, null);

            //restore symbol
            outputGS.FontFamily = oldFontFamily;
            outputGS.SymbolUseFont = oldSymbUseFont;
            outputGS.SymbolSize = oldSymbSize;
            outputGS.SymbolID = oldSymbID;
            outputGS.SymbolColor = oldSymbClr;
        }

        static private void SetOuputStyle(IGraphicsStream outputGS, string defaultFont)
        {
            string font;
            int style;
            int size;
            int foreColor;
            int backColor;

            // The parse result is not checked. When the clause does not parse, the family comes
            // back empty and the size comes back as 0.
            DepthLabelRender.GetFontParts(defaultFont, out font, out style, out size, out foreColor, out backColor);
            outputGS.FontFamily = font.Trim('"');
            outputGS.FontPointSize = size;
            // Alpha is forced to 255, so a packed RGB integer whose high byte is zero still gives
            // an opaque colour.
            outputGS.FontForegroundColor = Color.FromArgb(255, Color.FromArgb(foreColor));
            outputGS.FontBackgroundColor = Color.Transparent;
            outputGS.PenWidth = 1f;
            outputGS.PenColor = Color.Black;
            outputGS.PenPattern = 2;
        }

    }
}
