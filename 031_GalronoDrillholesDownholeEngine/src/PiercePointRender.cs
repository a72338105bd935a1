/*
 * Plots one symbol per downhole reading of a survey segment onto a graphics stream, at a point
 * chosen along the reading's interval. Draw hands the display options to CreatePiercePoint, which
 * finds the index of the optional control field, sets the stream's symbol style and calls
 * CreatePoint for each reading against the chosen section plane. CreatePoint may mirror the
 * requested position when the reading's control field is true, then resolves that position to a 3D
 * point, using GetMidPoint and Get3DPoint for midpoints. It writes the point together with its
 * attribute values. The style is set once, before any point is written.
 */
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;
using Galrono.GraphicsStream;
using System;
using System.Collections;
using System.Drawing;

namespace Galrono.Drillholes.Downhole.Engine
{
    /// <summary>
    /// Stateless: all members are static, and the stream and options are passed along as arguments.
    /// </summary>
    internal class PiercePointRender
    {
        #region Methods

        /// <summary>
        /// Only DownholePiercePointDisplay settings are used here, because the options are cast
        /// with as before drawing.
        /// </summary>
        public static void Draw(IDownholeDisplay options, SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg)
        {
            CreatePiercePoint(options as DownholePiercePointDisplay, readings, outputGS, sectionPlanes, seg);
        }

        private static void CreatePiercePoint(DownholePiercePointDisplay options, SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg)
        {
            // A value of -1 means there is no control field: either none is configured or its name
            // is not among the table's fields. CreatePoint then never mirrors the position.
            int ctrlFieldIndex = -1;
            //取得表格的所有字段
            if (string.IsNullOrEmpty(options.Field) == false)
            {
                MIConnection conn = MIConnection.Instance;
                string[] fields = conn.GetTableFieldArray(options.Table);
                // The match is exact and case-sensitive, and the first match wins. The index is
                // later used to read the same position in each reading's FieldValues, so the
                // table's field order is assumed to match the value order.
                for (int i = 0; i < fields.Length; i++)
                {
                    if (options.Field == fields[i])
                    {
                        ctrlFieldIndex = i;
                        break;
                    }
                }
            }

            // Applied once, before the loop, so every point of this segment gets the same symbol
            // style.
            SetOuputStyle(outputGS, options.SymbolClause);

            Survey3D[] segmentPoints = seg.Survey;
            for (int i = 0, icount = readings.Length; i < icount; i++)
            {
                SegmentReading reading = readings[i];
                // With a single plane, every segment uses it. With several planes, the segment's
                // SectionPlaneID selects one. The choice depends only on seg, so it is the same
                // for every reading.
                int planeIndex = 0;
                if (sectionPlanes.Length > 1)
                {
                    planeIndex = seg.SectionPlaneID;
                }
                Plane hzPlane = sectionPlanes[planeIndex];
                CreatePoint(reading, hzPlane, outputGS, options.Position, ctrlFieldIndex, segmentPoints, options.Create3DCoordinates);
            }
 
        }

        /// <summary>
        /// Decodes the symbol clause through MISymbol and copies its shape, colour and size onto
        /// the stream. Font-based symbols also set the font family; other symbols switch font use
        /// off, so font use from a previous style is cleared.
        /// </summary>
        private static void SetOuputStyle(IGraphicsStream outputGS, string defaultSymbol)
        {
            MISymbol sym = new MISymbol(defaultSymbol);
            outputGS.SymbolID = sym.Shape;
            // sym.Color is treated as a packed ARGB integer.
            outputGS.SymbolColor = Color.FromArgb(sym.Color);
            outputGS.SymbolSize = (float)sym.Size;
            if (sym.SymbolType == SymbolType.TrueType)
            {
                outputGS.SymbolUseFont = true;
                outputGS.FontFamily = sym.FontName;
            }
            else
            {
                outputGS.SymbolUseFont = false;
            }
        }

        private static void CreatePoint(SegmentReading reading, Plane sectionPlane, IGraphicsStream outputGS, DownholePiercePointDisplay.Positions plotPosition, int controlFieldIndex, Survey3D[] pts, bool add3DXYZ)
        {
            int ptsCount = reading.Points.Length;
            bool bTop = false;
            // A true value in the control field mirrors the requested position. Top and Bottom
            // swap, HighestRL and LowestRL swap, and Closest and Furthest swap, while MidPoint
            // stays. The cast requires the field value to be a boxed bool.
            if (controlFieldIndex >= 0)
            {
                bTop = (bool)(reading.FieldValues[controlFieldIndex]);
                if (bTop)
                {
                    //图例颠倒
                    if (plotPosition == DownholePiercePointDisplay.Positions.Top)
                    {
                        plotPosition = DownholePiercePointDisplay.Positions.Bottom;
                    }
                    else if (plotPosition == DownholePiercePointDisplay.Positions.Bottom)
                    {
                        plotPosition = DownholePiercePointDisplay.Positions.Top;
                    }
                    else if (plotPosition == DownholePiercePointDisplay.Positions.HighestRL)
                    {
                        plotPosition = DownholePiercePointDisplay.Positions.LowestRL;
                    }
                    else if (plotPosition == DownholePiercePointDisplay.Positions.LowestRL)
                    {
                        plotPosition = DownholePiercePointDisplay.Positions.HighestRL;
                    }
                    else if (plotPosition == DownholePiercePointDisplay.Positions.Closest)
                    {
                        plotPosition = DownholePiercePointDisplay.Positions.Furthest;
                    }
                    else if (plotPosition == DownholePiercePointDisplay.Positions.Furthest)
                    {
                        plotPosition = DownholePiercePointDisplay.Positions.Closest;
                    }
                }
            }

            // The attribute row written with the point holds every field value of the reading in
            // order. Then comes the name of the position actually used, after any mirroring, and
            // then optionally X, Y and Z.
            ArrayList lstValues = new ArrayList();
            foreach (object objv in reading.FieldValues)
            {
                lstValues.Add(objv);
            }
            // Stays empty for a position not listed below; such a position then reaches the
            // exception further down.
            string strPosition = string.Empty;
            switch (plotPosition)
            {
                case DownholePiercePointDisplay.Positions.MidPoint:
                    strPosition = "Mid";
                    break;
                case DownholePiercePointDisplay.Positions.Top:
                    strPosition = "Top";
                    break;
                case DownholePiercePointDisplay.Positions.Bottom:
                    strPosition = "Bottom";
                    break;
                case DownholePiercePointDisplay.Positions.HighestRL:
                    strPosition = "HighestRL";
                    break;
                case DownholePiercePointDisplay.Positions.LowestRL:
                    strPosition = "LowestRL";
                    break;
                case DownholePiercePointDisplay.Positions.Closest:
                    strPosition = "Closest";
                    break;
                case DownholePiercePointDisplay.Positions.Furthest:
                    strPosition = "Furthest";
                    break;
            }
            lstValues.Add(strPosition);
            GSPoint3D endPt;
            Survey3D[] points = reading.Points;
            if (plotPosition == DownholePiercePointDisplay.Positions.Top)
            {
                // Top and Bottom are the first and last points of the reading's interval in stored
                // order, regardless of elevation.
                endPt = new GSPoint3D(points[0].X, points[0].Y, points[0].Z);
            }
            else if (plotPosition == DownholePiercePointDisplay.Positions.Bottom)
            {
                endPt = new GSPoint3D(points[ptsCount - 1].X, points[ptsCount - 1].Y, points[ptsCount - 1].Z);
            }
            else if (plotPosition == DownholePiercePointDisplay.Positions.MidPoint)
            {
                endPt = GetMidPoint(reading.Points);
            }
            else if (plotPosition == DownholePiercePointDisplay.Positions.HighestRL)
            {
                // Only the two end points are compared by Z, and the first point wins a tie.
                // Intermediate points are not considered.
                if (points[0].Z >= points[ptsCount - 1].Z)
                {
                    endPt = new GSPoint3D(points[0].X, points[0].Y, points[0].Z);
                }
                else
                {
                    endPt = new GSPoint3D(points[ptsCount - 1].X, points[ptsCount - 1].Y, points[ptsCount - 1].Z);
                }
            }
            else if (plotPosition == DownholePiercePointDisplay.Positions.LowestRL)
            {
                if (points[0].Z <= points[ptsCount - 1].Z)
                {
                    endPt = new GSPoint3D(points[0].X, points[0].Y, points[0].Z);
                }
                else
                {
                    endPt = new GSPoint3D(points[ptsCount - 1].X, points[ptsCount - 1].Y, points[ptsCount - 1].Z);
                }
            }
            else if (plotPosition == DownholePiercePointDisplay.Positions.Closest)
            {
                // Measures the distance from each end point to the section plane. Closest picks
                // the smaller distance, and the first point wins a tie.
                double topLen = sectionPlane.GetDistanceToPlane(new Vector3(points[0].X, points[0].Y, points[0].Z));
                double bottomLen = sectionPlane.GetDistanceToPlane(new Vector3(points[ptsCount - 1].X, points[ptsCount - 1].Y, points[ptsCount - 1].Z));
                if (topLen <= bottomLen)
                {
                    endPt = new GSPoint3D(points[0].X, points[0].Y, points[0].Z);
                }
                else
                {
                    endPt = new GSPoint3D(points[ptsCount - 1].X, points[ptsCount - 1].Y, points[ptsCount - 1].Z);
                }
            }
            else if (plotPosition == DownholePiercePointDisplay.Positions.Furthest)
            {
                // Mirror of Closest: the larger distance wins, and the first point still wins a
                // tie.
                double topLen = sectionPlane.GetDistanceToPlane(new Vector3(points[0].X, points[0].Y, points[0].Z));
                double bottomLen = sectionPlane.GetDistanceToPlane(new Vector3(points[ptsCount - 1].X, points[ptsCount - 1].Y, points[ptsCount - 1].Z));
                if (topLen >= bottomLen)
                {
                    endPt = new GSPoint3D(points[0].X, points[0].Y, points[0].Z);
                }
                else
                {
                    endPt = new GSPoint3D(points[ptsCount - 1].X, points[ptsCount - 1].Y, points[ptsCount - 1].Z);
                }
            }
            else
            {
                throw new Exception("Unknown DownholePiercePointDisplay Positions");
            }
            // The coordinates go after the position name, so they are the last three values of the
            // attribute row.
            if (add3DXYZ)
            {
                lstValues.Add(endPt.X);
                lstValues.Add(endPt.Y);
                lstValues.Add(endPt.Z);
            }
            outputGS.Point3D(endPt, lstValues);
        }

        /// <summary>
        /// Finds the point half way along the interval by cumulative length. Each point's Length is
        /// treated as the length of the piece ending at that point, so pts[0].Length normally adds
        /// nothing. Example: lengths 0, 4 and 6 give a total of 10 and a target of 5. The running
        /// sum reaches 10 at index 2, the excess is 5, and the result lies 1 - 5/6 = 1/6 of the way
        /// from pts[1] to pts[2].
        /// </summary>
        private static GSPoint3D GetMidPoint(Survey3D[] pts)
        {
            double sum = 0;
            int ptsCount = pts.Length;
            for (int i = 0; i < ptsCount; i++)
            {
                sum += pts[i].Length;
            }
            double targetLen = sum / 2;
            if (targetLen > 0)
            {
                sum = 0;
                int firstIndex = 0;
                for (int i = 0; i < ptsCount; i++)
                {
                    sum += pts[i].Length;
                    if (sum >= targetLen)
                    {
                        firstIndex = i;
                        break;
                    }
                }
                double excessLen = sum - targetLen;
                Survey3D pt1 = pts[firstIndex - 1];
                Survey3D pt2 = pts[firstIndex];
                return Get3DPoint(pt1, pt2, 1 - (excessLen / pt2.Length));
            }
            else
            {
                // A zero total length collapses the midpoint to the first point.
                return new GSPoint3D(pts[0].X, pts[0].Y, pts[0].Z);
            }
        }

        /// <summary>
        /// Linear interpolation on each axis. A lengthPercent of 0 gives startPoint, 1 gives
        /// endPoint, and 0.25 gives a point a quarter of the way from start to end.
        /// </summary>
        private static GSPoint3D Get3DPoint(Survey3D startPoint, Survey3D endPoint, double lengthPercent)
        {
            GSPoint3D pt = new GSPoint3D();
            pt.X = startPoint.X + (endPoint.X - startPoint.X) * lengthPercent;
            pt.Y = startPoint.Y + (endPoint.Y - startPoint.Y) * lengthPercent;
            pt.Z = startPoint.Z + (endPoint.Z - startPoint.Z) * lengthPercent;
            return pt;
        }

        #endregion
    }
}
