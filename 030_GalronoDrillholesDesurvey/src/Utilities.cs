/*
 * Static helpers for laying out drillhole cross-sections through a MapInfo session and for
 * sampling grids along them. SetupSectionFromLine supplies the per-segment origin, bearing and
 * lengths. The envelope builder uses these to trim its buffer beyond the line ends, and
 * AddLineCornerIntersection uses them to place distance markers at each vertex. The envelope lives
 * in a MapBasic object variable named _GalronoBufferObj; CollarsWithinEnvelope queries it by that
 * same name, and SaveEnvelope writes it into a table or a mapper's cosmetic layer. Intersection
 * builders turn table objects crossed by the section line into Intersection lists merged with
 * those vertex markers. Grid and unit helpers sample surfaces into point profiles and convert
 * between length units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Galrono.Core.Geometry;
using Galrono.GraphicsStream;
using Galrono.IO.Drillholes;

using System.Drawing;
using System.Data.Common;
using System.Data;

namespace Galrono.Drillholes.Desurvey
{
    public static class Utilities
    {
        /// <summary>
        /// Multiplies degree values before Math.Sin and Math.Cos in CreateSectionLine and
        /// GetRegionCutPoints, while SetupSectionFromLine converts the other way with 180 /
        /// Math.PI.
        /// </summary>
        private const double DegreesToRadians = 0.01745329238474369;

        /// <summary>
        /// Reports the start vertex of segment segmentStartPoint as the section origin, along with
        /// that segment's length and north-based bearing and the length of the whole polyline. For
        /// points (0,0), (3,4), (3,10) and segment 0, the origin is (0,0), the segment length is 5
        /// and the total is 5 + 6 = 11. The index must be below sectionLine.Length, because the
        /// origin is read before any check. Passing the last index leaves length and bearing at 0,
        /// since no segment starts there.
        /// </summary>
        public static void SetupSectionFromLine(IPoint2D[] sectionLine, int segmentStartPoint,
            out double sectOriginX, out double sectOriginY, out double sectOriginZ, out double sectSegmentLength, out double sectTotalLength, out double sectSegmentOrientationDeg)
        {
            sectOriginX = sectionLine[segmentStartPoint].X;
            sectOriginY = sectionLine[segmentStartPoint].Y;
            // Z is read only when the first vertex is an IGSPoint3D. The cast is then applied to
            // the chosen vertex, so that vertex must be one too or an InvalidCastException is
            // thrown.
            if (sectionLine[0] is IGSPoint3D)
                sectOriginZ = ((IGSPoint3D)sectionLine[segmentStartPoint]).Z;
            else
                sectOriginZ = 0;

            sectTotalLength = 0;
            sectSegmentOrientationDeg = 0;
            sectSegmentLength = 0;
            double deltaX, deltaY;
            // Every segment is measured so the total covers the full line; only the chosen one
            // also sets the returned segment length and bearing.
            for (int i = 0; i < sectionLine.Length - 1; i++)
            {
                deltaX = sectionLine[i + 1].X - sectionLine[i].X;
                deltaY = sectionLine[i + 1].Y - sectionLine[i].Y;
                if (i == segmentStartPoint)
                {
                    // Atan2 gives a counter-clockwise angle from +X in degrees (90 for a segment
                    // heading +Y). Core.Geometry converts it into the north-based convention that
                    // the returned bearing uses.
                    double mathThetaDeg = Math.Atan2(deltaY, deltaX) * 180 / Math.PI;
                    double northThetaDeg = Galrono.Core.Geometry.Utilities.MathBasedDegToNorthBasedDeg(mathThetaDeg);
                    sectSegmentOrientationDeg = northThetaDeg;
                    sectSegmentLength = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                    sectTotalLength += sectSegmentLength;
                }
                else
                {
                    sectTotalLength += Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                }
            }
        }

        /// <summary>
        /// Builds a two-point line starting at the origin and sectLength long. Cosine drives X and
        /// sine drives Y, so the angle runs counter-clockwise from +X: origin (100, 200) with
        /// length 50 at 90 degrees ends near (100, 250), and at 0 degrees it ends at (150, 200).
        /// </summary>
        public static DPoint[] CreateSectionLine(double sectOriginX, double sectOriginY, double sectLength, double sectOrientationDeg)
        {
            double orientRad = sectOrientationDeg * DegreesToRadians;
            DPoint[] sectionLine = new DPoint[2] { new DPoint(), new DPoint() };

            sectionLine[0].X = sectOriginX;
            sectionLine[0].Y = sectOriginY;
            sectionLine[1].X = sectionLine[0].X + (sectLength * Math.Cos(orientRad));
            sectionLine[1].Y = sectionLine[0].Y + (sectLength * Math.Sin(orientRad));

            return sectionLine;
        }

        /// <summary>
        /// Builds a buffered corridor around the section line inside the MapInfo session and
        /// returns the name of the MapBasic variable holding it. It returns null when the polyline
        /// could not be created or the last Erase reported failure. The buffer reaches
        /// envelopeWidth in collarUnits on each side of the line. Two rectangles then erase the
        /// parts beyond the first and last vertices, and the result gets brush and pen styles so it
        /// can be shown or saved with SaveEnvelope.
        /// </summary>
        public static string CreateSectionEnvelopeObject(MIConnection mapInfo, IPoint2D[] sectionLine, double envelopeWidth, string collarUnits)
        {
            string mapBasicCommand;
            // _GalronoObj first holds the section polyline and is then reused for each cut
            // rectangle. _GalronoBufferObj holds the corridor and is the name
            // CollarsWithinEnvelope later queries.
            string objVar = "_GalronoObj";
            string objRegVar = "_GalronoBufferObj";

            double[] array_x = new double[sectionLine.Length];
            double[] array_y = new double[sectionLine.Length];

            bool success = false;

            double sectOriginX, sectOriginY, sectOriginZ, sectLength, sectTotalLength, sectOrientationDeg;

            mapInfo.CreateObjectVariable(objVar);

            for (int i = 0; i < sectionLine.Length; i++)
            {
                array_x[i] = sectionLine[i].X;
                array_y[i] = sectionLine[i].Y;
            }

            // If the polyline cannot be created nothing else runs, and with success still false,
            // null is returned.
            if (mapInfo.CreatePolyLineIntoExistingVariable(objVar, array_x, array_y))
            {
                // the variable has been created, now buffer it on both sides
                mapInfo.CreateObjectVariable(objRegVar);
                // The MapBasic call is Buffer(object, resolution, width, units): 20 is the
                // resolution used to smooth curves, and the unit name is quoted as MapBasic
                // expects a string there.
                mapBasicCommand = String.Format("{0} = Buffer({1}, {2}, {3}, \"{4}\")",
                    objRegVar, objVar, 20, envelopeWidth, collarUnits);
                success = mapInfo.DoRaw(mapBasicCommand);

                // Cut off the buffer ends beyond the first and last points of the line
                double[] dX, dY;

                // The first segment's bearing orients the start cut. A negative width makes
                // GetRegionCutPoints place its rectangle behind the first vertex, away from the
                // line.
                SetupSectionFromLine(sectionLine, 0, out sectOriginX, out sectOriginY, out sectOriginZ, out sectLength, out sectTotalLength, out sectOrientationDeg);
                GetRegionCutPoints(-envelopeWidth, sectOrientationDeg, sectionLine[0].X, sectionLine[0].Y, out dX, out dY);
                mapInfo.CreateRegion(objVar, dX, dY);
                // Erase removes the rectangle's area from the corridor in place. Each later DoRaw
                // overwrites success, so only the final Erase decides the return value.
                mapBasicCommand = String.Format("{0} = Erase({0}, {1})", objRegVar, objVar);
                success = mapInfo.DoRaw(mapBasicCommand);

                // Length - 2 selects the last segment; its bearing with a positive width puts the
                // second rectangle beyond the last vertex.
                SetupSectionFromLine(sectionLine, sectionLine.Length - 2, out sectOriginX, out sectOriginY, out sectOriginZ, out sectLength, out sectTotalLength, out sectOrientationDeg);
                GetRegionCutPoints(envelopeWidth, sectOrientationDeg, sectionLine[sectionLine.Length - 1].X, sectionLine[sectionLine.Length - 1].Y, out dX, out dY);
                mapInfo.CreateRegion(objVar, dX, dY);
                mapBasicCommand = String.Format("{0} = Erase({0}, {1})", objRegVar, objVar);
                success = mapInfo.DoRaw(mapBasicCommand);

                // Brush pattern 1 and pen pattern 6 are passed as plain numbers, and the pen
                // colour is set to red before both clauses are applied to the corridor variable.
                MIBrush brush = new MIBrush(1);
                MIPen pen = new MIPen((MIPen.KnownPatterns)6);
                pen.Foreground = System.Drawing.Color.Red;

                mapInfo.SetObjectBrush(objRegVar, brush.BrushClause);
                mapInfo.SetObjectPen(objRegVar, pen.PenClause);
            }

            if (success)
                return objRegVar;

            return null;
        }

        /// <summary>
        /// Builds the outline of a cutting rectangle attached to (startX, startY). Bearings here
        /// are north-based, so width * sin and width * cos give an offset along the segment, and
        /// the same with 90 subtracted gives one across it.
        /// </summary>
        private static void GetRegionCutPoints(double width, double orientDeg, double startX, double startY, out double[] dX, out double[] dY)
        {
            double orientRad = (orientDeg - 90) * DegreesToRadians;
            double orientRadPP = (orientDeg) * DegreesToRadians;
            double offsetSectionX = width * Math.Sin(orientRadPP);
            double offsetSectionY = width * Math.Cos(orientRadPP);
            double offsetX = width * Math.Sin(orientRad);
            double offsetY = width * Math.Cos(orientRad);

            dX = new double[5];
            dY = new double[5];

            // The first four vertices form a rectangle 3 * |width| across, centred on the start
            // point, and 3 * |width| long. It extends forward along the bearing for a positive
            // width and backward for a negative one. Bearing 90, width 10 at (0,0) gives about
            // (0,15), (30,15), (30,-15), (0,-15).
            dX[0] = startX + offsetX * 1.5;
            dY[0] = startY + offsetY * 1.5;

            dX[1] = dX[0] + (offsetSectionX * 3);
            dY[1] = dY[0] + (offsetSectionY * 3);

            dX[2] = dX[1] - (offsetX * 3);
            dY[2] = dY[1] - (offsetY * 3);

            dX[3] = dX[2] - (offsetSectionX * 3);
            dY[3] = dY[2] - (offsetSectionY * 3);

            dX[4] = dX[3] - (offsetX * 1.5);
            dY[4] = dY[3] - (offsetY * 1.5);
        }

        /// <summary>
        /// Returns sectOriginX when the orientation is within 0.5 degree of 90 or 270, and 0
        /// otherwise. For example, 89.7 gives sectOriginX and 45 gives 0.
        /// </summary>
        public static double ComputeSectionFalseOrigin(double sectOrientationDeg, double sectOriginX)
        {
            double tolerance = 0.5;

            double dir90 = Math.Abs(sectOrientationDeg);
            double dir270 = Math.Abs(sectOrientationDeg - 90);
            double dir180 = Math.Abs(sectOrientationDeg - 180);
            double dir0 = Math.Abs(sectOrientationDeg - 270);

            if (dir270 < tolerance || dir0 < tolerance)
                return sectOriginX;

            return 0;
        }

        /// <summary>
        /// Uses the line's end points. Within 0.5 degree of 0 it returns the smaller Y of the first
        /// and last vertices; within 0.5 of 90 it returns the smaller X. Any other orientation,
        /// including 180 and 270, gives 0. For example, 90 with end X values 500 and 300 returns
        /// 300.
        /// </summary>
        public static double ComputeSectionFalseOrigin(double sectOrientationDeg, IPoint2D[] sectionLine)
        {
            double tolerance = 0.5;

            double dir90 = Math.Abs(sectOrientationDeg);
            double dir270 = Math.Abs(sectOrientationDeg - 90);
            double dir180 = Math.Abs(sectOrientationDeg - 180);
            double dir0 = Math.Abs(sectOrientationDeg - 270);

            if (dir90 < tolerance)
                return Math.Min(sectionLine[0].Y, sectionLine[sectionLine.Length - 1].Y);
            if (dir270 < tolerance)
                return Math.Min(sectionLine[0].X, sectionLine[sectionLine.Length - 1].X);

            return 0;
        }
        /// <summary>
        /// Returns the collarField values of collars lying entirely within the envelope. It returns
        /// null when bufferObjectName is null, which is what CreateSectionEnvelopeObject returns on
        /// failure. Apart from that check, the query always reads the MapBasic variable
        /// _GalronoBufferObj, so the envelope must still be held under that name.
        /// </summary>
        public static string[] CollarsWithinEnvelope(MIConnection mapInfo, string collarTable, string collarField, string bufferObjectName)
        {
            if (bufferObjectName == null)
                return null;

            string[] holeIds;
            string queryClause;
            string objectVariableName = "_GalronoBufferObj";
            string queryName = "_SelectedCollars";

            queryClause = String.Format("SELECT * FROM {0} WHERE Obj Entirely Within {1}",
                collarTable, objectVariableName);
            mapInfo.CreateTableQuery(queryClause, queryName);
            holeIds = mapInfo.GetTableFieldValueArray(queryName, collarField);
            // The temporary query table is closed only after the field values have been copied
            // into holeIds.
            mapInfo.CloseTable(queryName);

            return holeIds;
        }

        /// <summary>
        /// Inserts the envelope object into the "Obj" column of the table. A null or empty table
        /// name returns false without touching the session.
        /// </summary>
        public static bool SaveEnvelope(MIConnection mapInfo, string sectionEnvelopeObj, string table)
        {
            bool success = false;
            if (!String.IsNullOrEmpty(table))
                success = mapInfo.InsertTableFieldValue(table, "Obj", sectionEnvelopeObj);
            return success;
        }
        /// <summary>
        /// Targets the cosmetic layer of the mapper with that ID by resolving its layer name and
        /// reusing the table overload.
        /// </summary>
        public static bool SaveEnvelope(MIConnection mapInfo, string sectionEnvelopeObj, int mapperID)
        {
            string envelopeLayer = mapInfo.GetMapperCosmeticLayerName(mapperID);
            return SaveEnvelope(mapInfo, sectionEnvelopeObj, envelopeLayer);
        }
        /// <summary>
        /// Intersects the section polyline with every polygon, adds a LANVARIO_SLN marker at each
        /// vertex, then sorts and groups by ID. The session coordinate system is switched to the
        /// polygon table first, so the vertex coordinates are read in those units.
        /// </summary>
        public static Intersection[] CreateIntersectionsForSectionLine(MIConnection mapInfo, IPoint2D[] sectionLine,
            string polygonTableName, string polygonIDField)
        {
            List<Intersection> intersectionsSectionLineWithDrape = new List<Intersection>();

            string int_objVarName = "_sectionLineObj";
            double[] int_objDef_x = new double[sectionLine.Length];
            double[] int_objDef_y = new double[sectionLine.Length];
            int k;
            string coordSysTable;

            for (k = 0; k < int_objDef_x.Length; k++)
            {
                int_objDef_x[k] = sectionLine[k].X;
                int_objDef_y[k] = sectionLine[k].Y;
            }

            // Both the session coordinate system and the unit name passed to
            // GetObjectIntersections come from the polygon table, so the section line's X and Y
            // are interpreted in that table's system.
            mapInfo.SetCoordSysTable(mapInfo.GetTableCoordSysWithoutBounds(polygonTableName));
            string coordSysUnits = mapInfo.GetCoordSysUnits(mapInfo.GetTableCoordSys(polygonTableName, out coordSysTable));

            // The object variable is declared with a MapBasic Dim before the polyline is written
            // into it.
            mapInfo.DoRaw(String.Format("Dim {0} As Object", int_objVarName));
            mapInfo.CreatePolyLineIntoExistingVariable(int_objVarName, int_objDef_x, int_objDef_y);

            intersectionsSectionLineWithDrape.AddRange(Intersection.GetObjectIntersections(coordSysUnits, polygonTableName, polygonIDField, int_objVarName, false, false));

            // Vertex markers use Color.Transparent and include both ends, so every vertex has an
            // entry in the sorted, grouped result alongside the polygon crossings.
            AddLineCornerIntersection(sectionLine, intersectionsSectionLineWithDrape, Color.Transparent, false);
            intersectionsSectionLineWithDrape.Sort(Intersection.IntersectionSorter);
            Intersection.GroupLikeIDs(intersectionsSectionLineWithDrape);
            return intersectionsSectionLineWithDrape.ToArray();
        }
        /// <summary>
        /// Intersects the section line with contour lines and converts each contour's contourZField
        /// value with the grid scale and offset, then depthScale. It merges in the drape
        /// intersections passed in and returns the sorted run between the first and last entries
        /// that carry a profile value. An empty array comes back when that run has fewer than two
        /// entries.
        /// </summary>
        public static Intersection[] CreateContourIntersectionsForSectionLine(MIConnection mapInfo, IPoint2D[] sectionLine,
            string contourTableName, string contourZField, Intersection[] intersectionsSectionLineWithDrape,
            double depthScale, double gridScale, double gridOffset)
        {
            List<Intersection> topoIntersections = new List<Intersection>();

            string int_objVarName = "_sectionLineObj";
            double[] int_objDef_x = new double[sectionLine.Length];
            double[] int_objDef_y = new double[sectionLine.Length];
            int k;
            string coordSysTable;

            for (k = 0; k < int_objDef_x.Length; k++)
            {
                int_objDef_x[k] = sectionLine[k].X;
                int_objDef_y[k] = sectionLine[k].Y;
            }
            // Unlike the polygon variant this calls SetCoordSys; the contour table's system and
            // units again drive how the line is built and measured.
            mapInfo.SetCoordSys(mapInfo.GetTableCoordSysWithoutBounds(contourTableName));
            string coordSysUnits = mapInfo.GetCoordSysUnits(mapInfo.GetTableCoordSys(contourTableName, out coordSysTable));

            mapInfo.DoRaw(String.Format("Dim {0} As Object", int_objVarName));
            mapInfo.CreatePolyLineIntoExistingVariable(int_objVarName, int_objDef_x, int_objDef_y);
            topoIntersections.AddRange(Intersection.GetObjectIntersections(coordSysUnits, contourTableName, contourZField, int_objVarName, false, true));
            int numTopoIntersections = topoIntersections.Count;
            for (int i = 0; i < numTopoIntersections; i++)
            {
                // A contour value of 250 with gridScale 1 and gridOffset 10 becomes 260, and
                // depthScale 0.5 turns it into 130. Only contour entries are converted, since the
                // drape intersections are added afterwards.
                double newIntValue = topoIntersections[i].ProfileValue * gridScale + gridOffset;
                newIntValue *= depthScale;
                topoIntersections[i].ProfileValue = newIntValue;
            }

            // The drape entries are merged, sorted and grouped together with the contours, so they
            // fall between contour crossings in one ordering.
            topoIntersections.AddRange(intersectionsSectionLineWithDrape);
            topoIntersections.Sort(Intersection.IntersectionSorter);
            Intersection.GroupLikeIDs(topoIntersections);

            if (sectionLine.Length > 2)
            {
                int currPlaneId = 0;
                for (int i = 0; i < topoIntersections.Count - 1; i++)
                {
                    if (topoIntersections[i].ID.StartsWith("LANVARIO_SLN"))
                        currPlaneId = Int32.Parse(topoIntersections[i].ID.Substring(8));

                    topoIntersections[i].PlaneId = currPlaneId;
                }
            }

            // Remove topo or intersections that are beyond limits, since they can cause the profile to be incorrect,
            // creating lines that don't get plotted because they are outside the canvas
            numTopoIntersections = topoIntersections.Count;
            // beginInd becomes the first entry with a ProfileValue. On the way the latest
            // non-transparent colour is remembered and copied onto that entry, so it takes the
            // colour of the nearest coloured entry at or before it.
            int beginInd = 0;
            Color closestPlaneColor = Color.Transparent;
            for (int i = 0; i < numTopoIntersections; i++)
            {
                if (topoIntersections[i].Color != Color.Transparent)
                    closestPlaneColor = topoIntersections[i].Color;
                if (!double.IsNaN(topoIntersections[i].ProfileValue))
                {
                    topoIntersections[i].Color = closestPlaneColor;
                    beginInd = i;
                    break;
                }
            }

            // endInd is the last entry with a ProfileValue. For values [NaN, NaN, 120, 130, NaN],
            // beginInd is 2, endInd is 3, and two entries are kept.
            int endInd = numTopoIntersections - 1;
            for (int i = numTopoIntersections - 1; i >= 0; i--)
            {
                if (!double.IsNaN(topoIntersections[i].ProfileValue))
                {
                    endInd = i;
                    break;
                }
            }

            int countToKeep = endInd - beginInd + 1;

            // A single valued entry gives countToKeep 1, and an empty array is returned rather
            // than a one-point profile.
            if (countToKeep > 1)
            {
                // The tail is removed before the head so endInd still indexes the right entry when
                // the tail is cut.
                if (endInd < topoIntersections.Count - 1)
                    topoIntersections.RemoveRange(endInd + 1, topoIntersections.Count - endInd - 1);
                if (beginInd > 0)
                    topoIntersections.RemoveRange(0, beginInd);

                return topoIntersections.ToArray();
            }

            return new Intersection[0];
        }

        /// <summary>
        /// Appends one Point intersection per vertex, with IDs LANVARIO_SLN0, LANVARIO_SLN1 and so
        /// on, carrying the distance along the line to that vertex. Vertices (0,0), (100,0),
        /// (100,50) give SLN0 at 0, SLN1 at 100 and SLN2 at 150. With excludeFirstAndLast only SLN1
        /// remains, since vertex 0 is skipped and the final marker is removed again. A line with
        /// fewer than two vertices adds nothing.
        /// </summary>
        public static void AddLineCornerIntersection(IPoint2D[] sectionLine, List<Intersection> intersections, System.Drawing.Color lineColor, bool excludeFirstAndLast)
        {
            int i = 0;
            int limit = sectionLine.Length - 1;
            double totalLength, totalActualLength = 0.0;
            for (i = 0; i < limit; i++)
            {
                double segSOrigX, segSOrigY, segSOrigZ, segSegLength, segSegOrientDeg;
                // SetupSectionFromLine is used here only for the segment length; the running sum
                // totalActualLength gives each marker its distance.
                SetupSectionFromLine(sectionLine, i, out segSOrigX, out segSOrigY, out segSOrigZ, out segSegLength, out totalLength, out segSegOrientDeg);
                totalActualLength += segSegLength;

                if (i == 0)
                {
                    if (!excludeFirstAndLast)
                        intersections.Add(new Intersection("LANVARIO_SLN" + 0, sectionLine[0].X, sectionLine[0].Y, ObjectType.Point, lineColor, 0.0, double.NaN, false));
                    intersections.Add(new Intersection("LANVARIO_SLN" + (i + 1), sectionLine[i + 1].X, sectionLine[i + 1].Y, ObjectType.Point, lineColor, segSegLength, double.NaN, false));
                }
                else
                {
                    intersections.Add(new Intersection("LANVARIO_SLN" + (i + 1), sectionLine[i + 1].X, sectionLine[i + 1].Y, ObjectType.Point, lineColor, totalActualLength, double.NaN, false));
                }
            }

            if (excludeFirstAndLast)
            {
                intersections.RemoveAt(intersections.Count - 1);
            }
        }


        #region Cosmetic-related Utilities
        /// <summary>
        /// Converts a point size into a text height in depth units at the given map scale. The
        /// formula is pointSize / 100 times 0.0254 (metres per inch), then scale divided by the
        /// depth unit's metre factor, then a fixed factor. Larger scales give taller text, and with
        /// depthUnits "ft" the height is 1 / 0.3048 times the metre value.
        /// </summary>
        public static float FontSizeToTextHeight(float pointSize, double scale, string depthUnits)
        {
            double depthUnitsFactor = ToMetersConversionFactor(depthUnits);

            double textHeight = (pointSize / 100d) * (0.0254) * (scale / depthUnitsFactor) * 1.6051364365971108;
            return (float)textHeight;
        }

        /// <summary>
        /// 2 mm at scale 1000 with depthUnits "m" gives 2 * (1000 / 1) * 0.001 = 2; with "ft" the
        /// result is 2 / 0.3048, about 6.56.
        /// </summary>
        public static double MillimetersToPixels(double mm, double scale, string depthUnits)
        {
            double units = ToMetersConversionFactor(depthUnits);
            return mm * (scale / units) * .001;
        }



        #endregion
        #region Units Transformation
        /// <summary>
        /// Returns how many metres one unit of the named unit holds, matched case-insensitively;
        /// "survey ft" needs that single space. A null units string throws NullReferenceException
        /// from ToLower.
        /// </summary>
        public static double ToMetersConversionFactor(string units)
        {
            double convFactor;

            switch (units.ToLower())
            {
                case "km": convFactor = 1000; break;
                case "cm": convFactor = 0.01; break;
                case "mm": convFactor = 0.001; break;
                case "in": convFactor = 0.0254; break;
                case "ft": convFactor = 0.3048; break;
                case "survey ft": convFactor = 0.3048006; break;
                case "yd": convFactor = 0.9144; break;
                case "mi": convFactor = 1609.34; break;
                case "nmi": convFactor = 1852; break;
                default: convFactor = 1; break; // m, in cases where "elements" are not supported (like grid rows/columns)
            }

            return convFactor;
        }

        /// <summary>
        /// Returns the factor that turns a value in depthUnits into tableUnits: metres per depth
        /// unit divided by metres per table unit. tableUnits "ft" with depthUnits "m" gives 1 /
        /// 0.3048, about 3.281; both "m" gives 1.
        /// </summary>
        public static double DepthConversionFactor(string tableUnits, string depthUnits)
        {
            double metersConversion = ToMetersConversionFactor(tableUnits);
            double convFactor;

            switch (depthUnits.ToLower())
            {
                case "km": convFactor = 1000 / metersConversion; break;
                case "cm": convFactor = 0.01 / metersConversion; break;
                case "mm": convFactor = 0.001 / metersConversion; break;
                case "in": convFactor = 0.0254 / metersConversion; break;
                case "ft": convFactor = 0.3048 / metersConversion; break;
                case "survey ft": convFactor = 0.3048006 / metersConversion; break;
                case "yd": convFactor = 0.9144 / metersConversion; break;
                case "mi": convFactor = 1609.34 / metersConversion; break;
                case "nmi": convFactor = 1852d / metersConversion; break;
                case "m": convFactor = 1 / metersConversion; break;
                // An unrecognised depth unit gives 1 whatever the table units are, unlike "m",
                // which still divides by the table's factor.
                default: convFactor = 1; break;
            }

            return convFactor;
        }
        #endregion

        /// <summary>
        /// Calculate the 3D length between two point
        /// </summary>
        /// <param name="point1">X, Y, Z of first point</param>
        /// <param name="point2">X, Y, Z of second point</param>
        /// <returns></returns>
        public static double GetLength(IPoint3D point1, IPoint3D point2)
        {
            double deltaX = point2.X - point1.X;
            double deltaY = point2.Y - point1.Y;
            double deltaZ = point2.Z - point1.Z;

            return Math.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        }




        #region 3D / DxdZ Calculations

        /// <summary>
        /// Returns an axis-aligned box built from the per-axis minimum and maximum over all points.
        /// A null or empty array yields a box running from negative to positive infinity on every
        /// axis instead of throwing.
        /// </summary>
        public static BoundingBox GetBounds(Survey3D[] points)
        {
            DPoint3D min, max;

            if (points == null || points.Length == 0)
            {
                min = new DPoint3D(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);
                max = new DPoint3D(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
            }
            else
            {
                // Starting from the first point rather than from infinities means a single point
                // gives a zero-size box at that point.
                min = new DPoint3D(points[0]);
                max = new DPoint3D(points[0]);

                for (int i = 1; i < points.Length; i++)
                {
                    if (points[i].X < min.X)
                        min.X = points[i].X;
                    if (points[i].Y < min.Y)
                        min.Y = points[i].Y;
                    if (points[i].Z < min.Z)
                        min.Z = points[i].Z;

                    if (points[i].X > max.X)
                        max.X = points[i].X;
                    if (points[i].Y > max.Y)
                        max.Y = points[i].Y;
                    if (points[i].Z > max.Z)
                        max.Z = points[i].Z;
                }
            }

            return new BoundingBox(new DPoint3D[] { min, max });
        }

        /// <summary>
        /// Finds the fixed point horizontally nearest to (x, y), ignoring Z, and returns true with
        /// a new Survey3D built from it. A null or empty array returns false with a default
        /// Survey3D. Squared distances pick the same point as true distances, and on a tie the
        /// earlier point wins because only a strictly smaller value replaces the minimum.
        /// </summary>
        public static bool ClosestFixedPoint(double x, double y, Survey3D[] fixedPoints, out Survey3D closestPoint)
        {
            double hypotenuse, hypotenuseMin;
            int iClosestIndex = 0;
            if (fixedPoints == null || fixedPoints.Length < 1)
            {
                closestPoint = new Survey3D();
                return false;
            }

            hypotenuseMin = DistComparer(x, y, fixedPoints[0].X, fixedPoints[0].Y);
            for (int i = 1; i < fixedPoints.Length; i++)
            {
                hypotenuse = DistComparer(x, y, fixedPoints[i].X, fixedPoints[i].Y);
                if (hypotenuse < hypotenuseMin)
                {
                    hypotenuseMin = hypotenuse;
                    iClosestIndex = i;
                }
            }

            if (iClosestIndex < fixedPoints.Length)
            {
                closestPoint = new Survey3D(fixedPoints[iClosestIndex]);
                return true;
            }

            closestPoint = new Survey3D();
            return false;
        }

        /// <summary>Return the distance squared(Cartesian version)</summary>
        public static double DistComparer(double x1, double y1, double x2, double y2)
        {
            // Skipping the square root keeps the ordering that ClosestFixedPoint needs for its
            // comparisons.
            double x = x2 - x1, y = y2 - y1;
            return x * x + y * y;
        }

        /// <summary>
        /// Returns the next index where the survey depth could apply to the from depth
        /// * Index could be past the from if there is not survey data after the from specified
        /// </summary>
        /// <param name="startIndex">Start looking at survey index</param>
        /// <param name="surveyDHDepths">Drillhole depths array</param>
        /// <param name="from">Survey depth</param>
        public static int GetSurveyIndexAfter(int startIndex, double[] surveyDHDepths, double from)
        {
            // Scanning from startIndex, the first depth strictly greater than from wins. With
            // depths [0, 50, 100], from 60 returns 2, and from 50 also returns 2 because equality
            // does not count.
            int i = startIndex;

            for (; i < surveyDHDepths.Length; i++)
            {
                if (surveyDHDepths[i] > from)
                    return i;
            }

            // When no depth exceeds from, the index is clamped to the last entry: from 150 over
            // [0, 50, 100] returns 2. An empty array therefore returns -1, and a startIndex past
            // the end returns the last index.
            if (i > surveyDHDepths.Length - 1)
                i = surveyDHDepths.Length - 1;

            return i;
        }

        /// <summary>
        /// Returns the last index where the survey depth could apply to the from depth
        /// * -1 if no index is applicable
        /// </summary>
        /// <param name="startIndex">Start looking at survey index</param>
        /// <param name="surveyDHDepths">Drillhole depths array</param>
        /// <param name="from">Sample beginning depth</param>
        /// <param name="to">Sample ending depth</param>
        public static int GetSurveyIndexBefore(int startIndex, double[] surveyDHDepths, double from, double to)
        {
            // Returns the first index at or after startIndex whose depth lies within [from, to],
            // both ends included, or -1. With depths [0, 50, 100], from 40 to 50 returns 1, and
            // from 60 to 90 returns -1.
            for (int i = startIndex; i < surveyDHDepths.Length; i++)
            {
                if (surveyDHDepths[i] >= from && surveyDHDepths[i] <= to)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// This function returns the survey line segment where the point provided belongs in the drillhole array
        /// * It searches the array vertically(including same position different depth points), since a point could not be
        /// contained within the beginning of the term with the next surveyCoord (companion point does exist in this case)
        /// </summary>
        /// <param name="point">Point to search for</param>
        /// <param name="surveyCoords">Survey bounds</param>
        public static bool GetPointSurveySegment(Survey3D point, Survey3D[] surveyCoords, out Survey3D startSegment, out Survey3D endSegment)
        {
            Survey3D startIter;
            Survey3D endIter;
            // Walks consecutive survey pairs and returns the first pair whose bounding box
            // contains the point, or false with null segments when none does. Element 0 is read
            // unconditionally, so the array must hold at least one point; with exactly one there
            // are no pairs and false is returned.
            startIter = surveyCoords[0]; // initialize start return value, and ensure iteration in for loop will satisfy conditions
            for (int i = 1; i < surveyCoords.Length; i++)
            {
                endIter = surveyCoords[i];
                BoundingBox segmentBounds = new BoundingBox(new IPoint3D[] { startIter, endIter });
                if (segmentBounds.Contains(point.X, point.Y, point.Z))
                {
                    startSegment = startIter;
                    endSegment = endIter;
                    return true;
                }
                else if (point.X != endIter.X || point.Y != endIter.Y || point.Z != endIter.Z)
                    startIter = endIter;
            }

            startSegment = null;
            endSegment = null;
            return false;
        }

        #endregion

        #region Grid-related Calculations
        /// <summary>
        /// Opens the grid file behind topoTable through the Grid library and returns its native
        /// handle, the one GetGridValues and the polyline builders sample. A null or empty
        /// topoTable returns IntPtr.Zero and leaves the cell sizes untouched. The cell sizes are
        /// assigned from the fifth and sixth values GetAnyGridRawRegistrationInfo writes out, held
        /// here in the locals named maxY and maxZ.
        /// </summary>
        public static IntPtr OpenGridTable(MIConnection mapInfo, string topoTable, ref double topoCellSizeX, ref double topoCellSizeY)
        {
            IntPtr hGrid = IntPtr.Zero;
            if (!String.IsNullOrEmpty(topoTable))
            {
                // open the grid
                double minX = 0, minY = 0, minZ = 0, maxX = 0, maxY = 0, maxZ = 0;
                string gridPath = mapInfo.GetTableImageFile(topoTable, true);

                hGrid = Grid.OpenAnyGridEx(gridPath, mapInfo.GetTablePath(topoTable));
                Grid.GetAnyGridRawRegistrationInfo(gridPath, ref minX, ref minZ, ref minY, ref maxX, ref maxY, ref maxZ);

                topoCellSizeX = maxY;
                topoCellSizeY = maxZ;
            }
            else
                hGrid = IntPtr.Zero;

            return hGrid;
        }

        /// <summary>
        /// Samples the grid at the centre of each cell of the box into a [cellsX, cellsY] array
        /// indexed by column, then row. It writes nullValue wherever the grid has no value or the
        /// lookup fails.
        /// </summary>
        public static float[,] GetGridValues(IntPtr hGrid, double minX, double maxX, double minY, double maxY, double cellSizeX, double cellSizeY, double nullValue)
        {
            double value = 0;
            // The counts round down, so a partial last cell is dropped: a width of 11 with cell
            // size 4 gives 2 columns, centred at 2 and 6.
            int cellsX = (int)((maxX - minX) / cellSizeX), // round down
                    cellsY = (int)((maxY - minY) / cellSizeY);
            float[,] gridArray = new float[cellsX, cellsY];
            long isNull = 0;
            int m = 0, n = 0;
            for (double x = minX + (cellSizeX / 2); x < maxX; x += cellSizeX)
            {
                n = 0;
                for (double y = minY + (cellSizeY / 2); y < maxY; y += cellSizeY)
                {
                    // A zero return from the lookup is treated like a null cell, so whatever it
                    // left in value is replaced.
                    if (Grid.GetAnyGridLocationValue(hGrid, x, y, ref value, ref isNull) == 0)
                        isNull = 1;
                    if (isNull != 0)
                        value = nullValue;

                    // The centre loops can reach a centre beyond the counted cells, such as x = 10
                    // in the width-11 example. This check stops writing there so the array bounds
                    // hold.
                    if (m < cellsX && n < cellsY)
                    {
                        gridArray[m, n] = (float)value;
                        n++;
                    }
                    else
                        break;
                }
                m++;
            }

            return gridArray;
        }

        /// <summary>
        /// Widens the caller's bounds in place so they also cover the grid's registered X and Y
        /// extent; bounds already larger than the grid are kept.
        /// </summary>
        public static void AdjustBoundToGrid(string gridPath, ref double minX, ref double maxX, ref double minY, ref double maxY)
        {
            double gridMinX = 0, gridMinY = 0, gridMinZ = 0, gridMaxX = 0, gridMaxY = 0, gridMaxZ = 0;

            Grid.GetAnyGridRawRegistrationInfo(gridPath, ref gridMinX, ref gridMaxX, ref gridMinY, ref gridMaxY, ref gridMinZ, ref gridMaxZ);

            minX = Math.Min(minX, gridMinX);
            minY = Math.Min(minY, gridMinY);
            maxX = Math.Max(maxX, gridMaxX);
            maxY = Math.Max(maxY, gridMaxY);
        }

        /// <summary>
        /// Samples the grid at evenly spaced points from (x1, y1) to (x2, y2), returning one 3D
        /// point per sample, with the exact end points first and last. Valid values become value *
        /// gridScale + gridOffset, then are multiplied by depthScale. A null sample takes the
        /// unscaled Z of the horizontally nearest tie point, or 0 when tiePoints is null, so the
        /// line is never split.
        /// </summary>
        public static GSPoint3D[] CreatePolylineFromGrid(IntPtr hGrid, double x1, double y1, double x2, double y2, double increment, Survey3D[] tiePoints,
            double gridScale, double gridOffset, double depthScale)
        {
            List<GSPoint3D> point3DList = new List<GSPoint3D>();
            double x, y, z = 0.0, deltaX, deltaY;
            long isNull = 0;
            double zTieDefault = 0;
            double deltaXEnd = x2 - x1;
            double deltaYEnd = y2 - y1;
            double envLength = Math.Sqrt(deltaXEnd * deltaXEnd + deltaYEnd * deltaYEnd);
            // The step count is (length + 0.5) / increment rounded down, with a floor of 2, and
            // the step is then stretched to fit. A 100-unit line with increment 30 gives 3 steps
            // of 33.33 and 4 points; a 10-unit line gives 2 steps and 3 points.
            int incrementCount = (int)((envLength + 0.5) / increment);

            #region Adjust calc factors so increments are aligned, and increment count is an integer

            if (incrementCount < 2)
                incrementCount = 2;

            deltaX = deltaXEnd / (double)incrementCount;
            deltaY = deltaYEnd / (double)incrementCount;
            #endregion
            for (int i = 0; i <= incrementCount; i++)
            {
                if (i == 0)
                {
                    x = x1;
                    y = y1;
                }
                else if (i == incrementCount)
                {
                    x = x2;
                    y = y2;
                }
                else
                {
                    x = x1 + i * deltaX;
                    y = y1 + i * deltaY;
                }
                if (Grid.GetAnyGridLocationValue(hGrid, x, y, ref z, ref isNull) == 0)
                    isNull = 1;

                // Convert or tie points if the grids have null values
                if (isNull == 1)
                {
                    if (tiePoints != null)
                    {
                        Survey3D closestPoint;
                        ClosestFixedPoint(x, y, tiePoints, out closestPoint);
                        z = closestPoint.Z;
                    }
                    else
                        z = zTieDefault;
                }
                else
                {
                    z = z * gridScale + gridOffset;
                    z *= depthScale;
                }

                point3DList.Add(new GSPoint3D(x, y, z));
            }

            return point3DList.ToArray();
        }
        /// <summary>
        /// Samples the same way as CreatePolylineFromGrid, without adding 0.5 to the length.
        /// Instead of filling nulls, it splits the profile into separate runs of valid samples and
        /// drops runs shorter than two points. Samples valid, valid, null, valid, null, valid,
        /// valid give runs [0, 1] and [5, 6], and sample 3 is dropped. With no two neighbouring
        /// valid samples the list is empty.
        /// </summary>
        public static List<List<GSPoint3D>> CreatePolylinesFromGrid(IntPtr hGrid, double x1, double y1, double x2, double y2, double increment, Survey3D[] tiePoints,
            double gridScale, double gridOffset, double depthScale)
        {
            List<List<GSPoint3D>> gSPoint3DListList = new List<List<GSPoint3D>>();
            List<GSPoint3D> gSPoint3DList = new List<GSPoint3D>();
            double x, y, z = 0.0, deltaX, deltaY;
            long isNull = 0;
            double deltaXEnd = x2 - x1;
            double deltaYEnd = y2 - y1;
            double envLength = Math.Sqrt(deltaXEnd * deltaXEnd + deltaYEnd * deltaYEnd);
            int incrementCount = (int)((envLength) / increment);

            #region Adjust calc factors so increments are aligned, and increment count is an integer

            if (incrementCount < 2)
                incrementCount = 2;

            deltaX = deltaXEnd / (double)incrementCount;
            deltaY = deltaYEnd / (double)incrementCount;
            #endregion
            for (int i = 0; i <= incrementCount; i++)
            {
                if (i == 0)
                {
                    x = x1;
                    y = y1;
                }
                else if (i == incrementCount)
                {
                    x = x2;
                    y = y2;
                }
                else
                {
                    x = x1 + i * deltaX;
                    y = y1 + i * deltaY;
                }
                if (Grid.GetAnyGridLocationValue(hGrid, x, y, ref z, ref isNull) == 0)
                    isNull = 1;

                // Split the polyline where the grid has null values
                if (isNull == 1)
                {
                    // A null ends the current run: a run of two or more points is kept and a fresh
                    // list started, while a shorter one is cleared and reused.
                    if (gSPoint3DList.Count >= 2)
                    {
                        gSPoint3DListList.Add(gSPoint3DList);
                        gSPoint3DList = new List<GSPoint3D>();
                    }
                    else
                        gSPoint3DList.Clear();
                }
                else
                {
                    z = z * gridScale + gridOffset;
                    z *= depthScale;

                    gSPoint3DList.Add(new GSPoint3D(x, y, z));
                }
            }
            // The final run is kept after the loop under the same two-point rule.
            if (gSPoint3DList.Count >= 2)
                gSPoint3DListList.Add(gSPoint3DList);

            return gSPoint3DListList;
        }
        #endregion

        /// <summary>
        /// Fills a label template in two passes. Fixed tokens for hole name, units and depth are
        /// replaced first. Then, only if a '{' or '[' remains, the hole's collar record is read to
        /// fill collar tokens by column position and {field} tokens by field name. The collar query
        /// is written into command.CommandText, replacing the command's earlier text. If no collar
        /// row is found, the remaining tokens are left as they are.
        /// </summary>
        public static string ExpandLabelTemplate(DbCommand command, IDrillholeProject project, string labelTemplate, SurveyModes surveyMode, string holeID, double depth)
        {
            StringBuilder sb = new StringBuilder(labelTemplate);
            List<String> availableFields = new List<string>();

            sb.Replace("[HOLE_NAME]", holeID);
            sb.Replace("[DEPTH_UNITS]", project.DepthUnits);
            sb.Replace("[UNITS]", project.MapUnits);
            // The "#0.##" format keeps at most two decimals and drops trailing zeros, so 12.5
            // prints as "12.5" and 3 as "3".
            sb.Replace("[DEPTH]", depth.ToString("#0.##"));

            string toprocess = sb.ToString();
            if (toprocess.IndexOfAny(new char[] { '{', '[' }) >= 0)
            {
                string table;
                // Costean holes use the costean collar table and its fields, and every other
                // survey mode uses the drillhole collar table. The table name is later passed to
                // DbMetadata.
                if (surveyMode == SurveyModes.Costean)
                {
                    availableFields.AddRange(project.CosteanCollarTable.FieldNames);
                    command.CommandText = QueryFactory.CosteanCollarRecord(holeID);
                    table = "CosteanCollar";
                }
                else
                {
                    availableFields.AddRange(project.DrillholeCollarTable.FieldNames);
                    command.CommandText = QueryFactory.CollarRecord(holeID);
                    table = "Collar";
                }

                using (DbDataReader dr = command.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        // Collar tokens are read by ordinal, so they depend on the collar query
                        // returning north, east, RL, dip and azimuth at columns 2 to 6 and the
                        // depth at column 13. The dip, azimuth and depth aliases each get the same
                        // values as their counterparts.
                        sb.Replace("[HOLE_COLLAR_NORTH]", dr[2].ToString());
                        sb.Replace("[HOLE_COLLAR_EAST]", dr[3].ToString());
                        sb.Replace("[HOLE_COLLAR_RL]", dr[4].ToString());
                        sb.Replace("[HOLE_DIP]", dr[5].ToString());
                        sb.Replace("[HOLE_AZIMUTH]", dr[6].ToString());
                        sb.Replace("[HOLE_BOTTOM_DEPTH]", dr[13].ToString());
                        sb.Replace("[HOLE_COLLAR_DIP]", dr[5].ToString());
                        sb.Replace("[HOLE_COLLAR_AZIMUTH]", dr[6].ToString());
                        sb.Replace("[HOLE_TOTAL_DEPTH]", dr[13].ToString());

                        // toprocess was captured before the collar tokens were replaced, so this
                        // test sees the template as it stood after the fixed tokens.
                        if (toprocess.IndexOf('{') >= 0)
                        {
                            DbConnection conn = command.Connection;
                            DataTable schemaTable = dr.GetSchemaTable();

                            int ordinal = 0;
                            string escapedFieldContainer;
                            foreach (DataRow row in schemaTable.Rows)
                            {
                                string columnName = (string)row[0];

                                // Column 0 of each schema row holds the column name, which
                                // DbMetadata maps to the field's original name for the {name}
                                // token. The ordinal counts schema rows in column order, so each
                                // name is paired with its own value.
                                columnName = DbMetadata.GetMetadata(conn, table, columnName, DbMetadata.METADATA_ORIG_FIELD, columnName).ToString();

                                escapedFieldContainer = "{" + columnName + "}";
                                sb.Replace(escapedFieldContainer, dr[ordinal].ToString());
                                ordinal++;
                            }
                        }
                    }
                }

                toprocess = sb.ToString();
            }

            return toprocess;
        }

        public static bool PointsEqual(IPoint3D point1, IPoint3D point2)
        {
            // X and Y must match exactly. Z is compared only when both points have one, so a NaN Z
            // on either side matches any Z.
            if (point1.X == point2.X && point1.Y == point2.Y)
            {
                if (double.IsNaN(point1.Z) || double.IsNaN(point2.Z))
                    return true;
                else if (point1.Z == point2.Z)
                    return true;
            }
            return false;
        }
    }


}
