/*
 * Draws one tick per structure reading that has a dip. Each tick's direction comes from the dip
 * type, its colour from the legend match, and it is centred on the reading's top, middle or bottom
 * point. The Across, Match, At, Shift and Metadata helpers of TraceShadeRender do the shared
 * geometry and output rows. With more than one section plane, the segment's SectionPlaneID picks
 * the plane.
 */
using System;
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.GraphicsStream;

namespace Galrono.Drillholes.Downhole.Engine
{
    /// <summary>
    /// Draws a tick through the trace for each structure reading, along the line where the
    /// structure's plane cuts the section.
    /// </summary>
    internal class StructureRender
    {
        /// <summary>
        /// The readings hold the dip, then the dip direction and the colour value when those
        /// fields are set. A true dip with a dip direction is cut with the section plane; a true
        /// dip alone is drawn as an apparent dip across the section; the core angles are measured
        /// from the trace (parallel) or from its normal (perpendicular).
        /// </summary>
        public static void Draw(DownholeStructureDisplay options, SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg)
        {
            MIPen pen = new MIPen(options.PenClause);
            outputGS.PenWidth = pen.Width;
            outputGS.PenPattern = pen.Pattern;
            Legend legend = string.IsNullOrEmpty(options.ColorPattern) ? null : new Legend(options.ColorPattern);
            bool hasDipDirection = !string.IsNullOrEmpty(options.DipDirectionField);
            // The dip is always value 0. A dip direction, when set, takes value 1 and pushes the
            // colour value to 2.
            int colorIndex = hasDipDirection ? 2 : 1;
            // TickLength is mm on paper, so 5 mm at MapScale 2000 is 10 m, drawn 5 m to each side
            // of the point.
            double halfLength = options.TickLength * options.MapScale / 1000.0 / 2.0;
            Plane plane = sectionPlanes[(sectionPlanes.Length > 1) ? seg.SectionPlaneID : 0];
            const double DTOR = Math.PI / 180.0;

            foreach (SegmentReading reading in readings)
            {
                object dipValue = reading.FieldValues[0];
                // A reading without a dip draws nothing.
                if (dipValue == null || dipValue == DBNull.Value)
                {
                    continue;
                }
                double dip = Convert.ToDouble(dipValue) * DTOR;
                Survey3D first = reading.Points[0];
                Survey3D last = reading.Points[reading.Points.Length - 1];
                Vector3 across = TraceShadeRender.Across(first, last, plane, seg.Survey);
                // Lies in the section plane at right angles to across, so it follows the trace as
                // seen in the section.
                Vector3 along = across.CrossProduct(plane.Normal);
                Vector3 tick;
                if (options.DipType == DownholeStructureDisplay.DipTypes.DipTrueOrAbsolute)
                {
                    if (hasDipDirection && reading.FieldValues[1] != null && reading.FieldValues[1] != DBNull.Value)
                    {
                        double dipDirection = Convert.ToDouble(reading.FieldValues[1]) * DTOR;
                        // The pole is the structure plane's unit normal: dip 0 gives (0, 0, 1).
                        // Its cross product with the section normal lies in both planes, so it is
                        // the plane's trace on the section.
                        Vector3 pole = new Vector3(Math.Sin(dipDirection) * Math.Sin(dip), Math.Cos(dipDirection) * Math.Sin(dip), Math.Cos(dip));
                        tick = plane.Normal.CrossProduct(pole);
                    }
                    else
                    {
                        Vector3 horizontal = plane.Normal.CrossProduct(new Vector3(0, 0, 1));
                        // A horizontal section plane has a vertical normal, so the cross product
                        // is zero and the X axis stands in.
                        if (horizontal.Length < 1e-9)
                        {
                            horizontal = new Vector3(1, 0, 0);
                        }
                        horizontal.Normalize();
                        // Tilts the horizontal down by the dip: 30° gives 0.87 of the horizontal
                        // and -0.5 in Z.
                        tick = new Vector3(horizontal.X * Math.Cos(dip), horizontal.Y * Math.Cos(dip), horizontal.Z * Math.Cos(dip) - Math.Sin(dip));
                    }
                }
                else
                {
                    // Parallel angles turn the tick from the trace by the dip. Perpendicular
                    // angles turn it by the complement, so 60° gives 30°.
                    double angle = (options.DipType == DownholeStructureDisplay.DipTypes.ApparentDipParallelToCore) ? dip : (Math.PI / 2.0) - dip;
                    tick = new Vector3(along.X * Math.Cos(angle) + across.X * Math.Sin(angle),
                                       along.Y * Math.Cos(angle) + across.Y * Math.Sin(angle),
                                       along.Z * Math.Cos(angle) + across.Z * Math.Sin(angle));
                }
                // A tick of zero length, as when the pole lies along the section normal, falls
                // back to across.
                if (tick.Length < 1e-9)
                {
                    tick = across;
                }
                tick.Normalize();

                // With no colour field, or too few values, Match gets null and the pen's own
                // colour is used.
                object colorValue = (!string.IsNullOrEmpty(options.ColorField) && reading.FieldValues.Length > colorIndex) ? reading.FieldValues[colorIndex] : null;
                Legend.LegendEntry entry = TraceShadeRender.Match(legend, colorValue);
                outputGS.PenColor = (entry != null) ? entry.Pen.Foreground : pen.Foreground;

                // TOP (0) takes the first point, BOTTOM (2) the last, and CENTER the midpoint.
                Survey3D at = TraceShadeRender.At(reading, (int)options.Position);
                outputGS.Line3D(TraceShadeRender.Shift(at, tick, -halfLength), TraceShadeRender.Shift(at, tick, halfLength), TraceShadeRender.Metadata(options.Slot, dipValue));
            }
        }
    }
}
