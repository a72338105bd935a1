/*
 * Turns collar and survey records for drillholes and costeans, read through a DbCommand, into
 * arrays of Survey3D stations. Each five-argument public method matches the GetSurveyCoordDelegate
 * shape, so it can be placed in a DeSurveyMethodCollection. The _DB methods take stored XYZ
 * directly, while the others start at the collar and step along azimuth and inclination converted
 * with DTOR. Each stepping method runs two queries on the same command in turn, the collar record
 * and then its surveys, and returns null when the collar row is absent. GridValue supplies
 * topography heights for missing elevations, and IsCollarIntersectPolygon tests survey traces
 * against a polygon in plan.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Galrono.Core;
using Galrono.Drillholes;

namespace Galrono.Drillholes.Desurvey
{
    public static class DeSurveyMethods
    {
        /// <summary>
        /// Degrees-to-radians factor; azimuths and inclinations are read in degrees and multiplied
        /// by it before Math.Sin and Math.Cos.
        /// </summary>
        public const double DTOR = Math.PI / 180.0;

        /// <summary>
        /// Wraps the two-argument reader: each stored Z is scaled and then shifted, so a Z of 10
        /// with depthScale 2 and surfaceOffset 5 becomes 25, and Length is scaled to match. A null
        /// result from the reader is passed through unchanged.
        /// </summary>
        public static Survey3D[] GetDrillholeSurveyCoords_DB(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, DbCommand command)
        {
            Survey3D[] points = GetDrillholeSurveyCoords_DB(collarKey, command);
            if (points != null)
            {
                for (int index = 0; index < points.Length; index++)
                {
                    points[index].Z = points[index].Z * depthScale + surfaceOffset;
                    points[index].Length *= depthScale;
                }
            }
            return points;
        }

        /// <summary>
        /// Relies on the survey query's column order: 0 is the integer key, 5 to 7 hold X, Y and Z,
        /// and 8 holds the length, each cast directly, so a null or non-double value in them
        /// throws. Returns null rather than an empty array when no rows come back, which is what
        /// lets a DeSurveyMethodCollection move on to its next method.
        /// </summary>
        public static Survey3D[] GetDrillholeSurveyCoords_DB(string collarKey, DbCommand command)
        {
            List<Survey3D> surveyStations = new List<Survey3D>();

            command.CommandText = QueryFactory.SurveysForCollar(collarKey);

            // With SequentialAccess the columns below are read in rising ordinal order, which that
            // mode expects; keep that order if reads are added.
            using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                while (reader.Read())
                {
                    Survey3D surveyCoord = new Survey3D();
                    surveyCoord.Key = (Int32) reader[0];
                    surveyCoord.X = (Double) reader[5];
                    surveyCoord.Y = (Double) reader[6];
                    surveyCoord.Z = (Double)reader[7];
                    surveyCoord.Length = (Double) reader[8];
                    surveyStations.Add(surveyCoord);
                }
            }
            if (surveyStations.Count > 0)
            {
                return surveyStations.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Applies the same scale and offset as the drillhole version, but to Z only; Length is
        /// returned as read.
        /// </summary>
        public static Survey3D[] GetCosteanSurveyCoords_DB(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, DbCommand command)
        {
            Survey3D[] points = GetCosteanSurveyCoords_DB(collarKey, command);
            if (points != null)
            {
                for (int index = 0; index < points.Length; index++)
                {
                    points[index].Z = points[index].Z * depthScale + surfaceOffset;
                }
            }
            return points;
        }

        /// <summary>
        /// Uses the same columns as the drillhole reader, but a null X, Y, Z or length becomes 0
        /// instead of failing the cast; the key at column 0 must be present.
        /// </summary>
        public static Survey3D[] GetCosteanSurveyCoords_DB(string collarKey, DbCommand command)
        {
            List<Survey3D> surveyStations = new List<Survey3D>();

            command.CommandText = QueryFactory.CosteanSurveysForCollar(collarKey);

            using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                while (reader.Read())
                {
                    Survey3D surveyCoord = new Survey3D();
                    surveyCoord.Key = (Int32)reader[0];
                    object value = reader[5];
                    surveyCoord.X = value != DBNull.Value ? (Double)value : 0;
                    value = reader[6];
                    surveyCoord.Y = value != DBNull.Value ? (Double)value : 0; 
                    value = reader[7];
                    surveyCoord.Z = value != DBNull.Value ? (Double)value : 0;
                    value = reader[8];
                    surveyCoord.Length = value != DBNull.Value ? (Double)value : 0;
                    surveyStations.Add(surveyCoord);
                }
            }
            if (surveyStations.Count > 0)
            {
                return surveyStations.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Places one station at the midpoint of each survey interval. The collar row supplies X
        /// and Y at 2 and 3, Z at 4 (scaled), inclination at 5, azimuth at 6 and total length at 7.
        /// Each leg runs from the previous midpoint to the new one using the previous survey's
        /// orientation, or the collar's for the first leg, and a final leg reaches the collar
        /// length. No output point is made for the collar itself.
        /// </summary>
        public static Survey3D[] GetSurveyCoords_MidPoints(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, DbCommand queryCommand)
        {
            List<Survey3D> output = new List<Survey3D>();

            Survey3D prevStation, curStation;

            double nextAzimuth, nextLength;
            double curLength = 0;
            double curAzimuth, curInclination;
            double intervalLength = 0; 
            // Depth of the previous survey, unscaled; the next interval runs from here to the
            // current survey depth.
            double prevSumLenhts = 0;
            double midLength;
            double horzLength, vertLength; 
            double prevInclination, collarLength;
            double holeLength;
            Int32 holeid = -1;

            queryCommand.CommandText = QueryFactory.CollarRecord(collarKey);

            using (DbDataReader collarReader = queryCommand.ExecuteReader(CommandBehavior.SingleRow))
            {
                if (collarReader.Read())
                {
                    prevStation = new Survey3D();
                    prevStation.X = (Double)collarReader[2];
                    prevStation.Y = (Double)collarReader[3];
                    // Only Z is scaled here; X and Y stay as read, while the leg lengths below are
                    // scaled.
                    prevStation.Z = ((Double)collarReader[4]) * depthScale;
                    collarLength = (Double)collarReader[7];
                    nextAzimuth = (Double)collarReader[6] * DeSurveyMethods.DTOR;
                    curInclination = prevInclination = (Double)collarReader[5] * DeSurveyMethods.DTOR;
                }
                else
                {
                    return null; // cancel and return if you cant find the collar
                }
            }

            queryCommand.CommandText = QueryFactory.SurveysForCollar(collarKey);

            using (DbDataReader reader = queryCommand.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                while (reader.Read())
                {
                    holeid = (Int32)reader[0];
                    holeLength = (Double)reader[2];

                    // Surveys at 0, 40 and 100 give midpoints 0, 20 and 70.
                    intervalLength = (holeLength - prevSumLenhts);
                    midLength = prevSumLenhts + intervalLength / 2;
                    curAzimuth = (Double)reader[3] * DTOR;
                    curInclination = (Double)reader[4] * DTOR;
                    
                    // The step is measured in unscaled depth between midpoints and then scaled, so
                    // with depthScale 2 a move from midpoint 20 to 70 is a leg of 100.
                    nextLength = (midLength - curLength) * depthScale;

                    // The vertical change is sin(inclination) times the leg and the horizontal
                    // reach is cos(inclination) times the leg; with an inclination of -90 degrees,
                    // a leg of 50 drops Z by 50 and moves nothing in plan.
                    vertLength = Math.Sin(prevInclination) * nextLength;
                    horzLength = Math.Cos(prevInclination) * nextLength;

                    curStation = new Survey3D();
                    // Azimuth is measured from the Y axis toward X: 0 degrees moves only Y, and 90
                    // degrees moves only X.
                    curStation.X = prevStation.X + horzLength * Math.Sin(nextAzimuth);
                    curStation.Y = prevStation.Y + horzLength * Math.Cos(nextAzimuth);
                    curStation.Z = prevStation.Z + vertLength;
                    curStation.Key = holeid;
                    curStation.Length = nextLength;
                    output.Add(curStation);
                    
                    // Carries the current survey forward, so the next leg uses this survey's
                    // orientation and starts at this midpoint.
                    prevSumLenhts = holeLength;
                    nextAzimuth = curAzimuth;
                    prevInclination = curInclination;
                    curLength = midLength;
                    
                    prevStation = curStation;
                }

                // Adds a tail from the last midpoint to the collar's total length, still in
                // unscaled depth; with surveys at 0, 40 and 100 and a length of 120, the last
                // midpoint is 70 and the tail is 50. With no survey rows, curLength is 0, so the
                // whole hole becomes one leg along the collar orientation with key -1.
                if (curLength < collarLength)
                {
                    nextLength = (collarLength - curLength) * depthScale;
                    vertLength = Math.Sin(prevInclination) * nextLength;
                    horzLength = Math.Cos(prevInclination) * nextLength;
                    curStation = new Survey3D();
                    curStation.X = prevStation.X + horzLength * Math.Sin(nextAzimuth);
                    curStation.Y = prevStation.Y + horzLength * Math.Cos(nextAzimuth);
                    curStation.Z = prevStation.Z + vertLength;
                    curStation.Length = nextLength;
                    curStation.Key = holeid;
                    output.Add(curStation);
                }
            }

            // Returns an empty array rather than null when neither surveys nor a tail produce a
            // point, and a DeSurveyMethodCollection treats that as a result and stops searching.
            return output.ToArray();
        }

        /// <summary>
        /// Works like the midpoint method, but with a station at each survey depth itself: each leg
        /// runs from the previous survey depth to this one using the previous survey's azimuth and
        /// inclination, starting from the collar's. The collar and survey columns are read at the
        /// same positions.
        /// </summary>
        public static Survey3D[] GetSurveyCoords_PointToPoint(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, DbCommand queryCommand)
        {
            List<Survey3D> output = new List<Survey3D>();

            Survey3D prevStation, curStation;
            
            double nextAzimuth;
            double nextLength;
            double curAzimuth, curInclination;
             double curLength = 0;
            double holeLength;
            double vertLength, horzLength;
            double prevInclination, collarLength;
            int holeid = -1;

            queryCommand.CommandText = QueryFactory.CollarRecord(collarKey);

            using (DbDataReader collarReader = queryCommand.ExecuteReader(CommandBehavior.SingleRow))
            {
                if (collarReader.Read())
                {
                    prevStation = new Survey3D();
                    prevStation.X = (Double)collarReader[2];
                    prevStation.Y = (Double)collarReader[3];
                    prevStation.Z = ((Double)collarReader[4]) * depthScale;
                    collarLength = (Double)collarReader[7];
                    nextAzimuth = (Double)collarReader[6] * DeSurveyMethods.DTOR;
                    curInclination = prevInclination = (Double)collarReader[5] * DeSurveyMethods.DTOR;
                }
                else
                {
                    return null; // cancel and return if you cant find the collar
                }
            }

            queryCommand.CommandText = QueryFactory.SurveysForCollar(collarKey);

            using (DbDataReader reader = queryCommand.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                while (reader.Read())
                {
                    holeid = (Int32)reader[0];
                    holeLength = (Double)reader[2];
                    curAzimuth = (Double)reader[3] * DTOR;
                    curInclination = (Double)reader[4] * DTOR;

                    // With depthScale 1, surveys at 0 and 30 give a zero-length first leg, which
                    // puts a station at the collar position, and then a 30-unit leg.
                    nextLength = (holeLength - curLength) * depthScale;
                    vertLength = Math.Sin(prevInclination) * nextLength;
                    horzLength = Math.Cos(prevInclination) * nextLength;

                    curStation = new Survey3D();
                    curStation.X = prevStation.X + horzLength * Math.Sin(nextAzimuth);
                    curStation.Y = prevStation.Y + horzLength * Math.Cos(nextAzimuth);
                    curStation.Z = prevStation.Z + vertLength;
                    curStation.Key = holeid;
                    curStation.Length = nextLength;
                    output.Add(curStation);
                    curLength = holeLength;
                    nextAzimuth = curAzimuth;
                    prevInclination = curInclination;

                    prevStation = curStation;
                }

                // Extends along the last survey's orientation to the collar length when the
                // surveys stop short; surveys at 0 and 30 with a length of 45 add a 15-unit leg.
                if (curLength < collarLength)
                {
                    nextLength = ((Double)collarLength - curLength) * depthScale;
                    vertLength = Math.Sin(prevInclination) * nextLength;
                    horzLength = Math.Cos(prevInclination) * nextLength;
                    curStation = new Survey3D();
                    curStation.X = prevStation.X + horzLength * Math.Sin(nextAzimuth);
                    curStation.Y = prevStation.Y + horzLength * Math.Cos(nextAzimuth);
                    curStation.Z = prevStation.Z + vertLength;
                    curStation.Length = nextLength;
                    curStation.Key = holeid;
                    output.Add(curStation);
                }
            }

            return output.ToArray();
        }

        /// <summary>
        /// Builds a costean trace from per-segment lengths: survey column 8 is the length of each
        /// segment, not a running distance, and each segment uses its own row's azimuth and
        /// inclination rather than the previous row's. The collar row comes from the costean collar
        /// query and is read at the same column positions as drillhole collars.
        /// </summary>
        public static Survey3D[] GetSurveyCoords_TrenchSegments(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, DbCommand queryCommand)
        {
            List<Survey3D> output = new List<Survey3D>();

            Survey3D prevStation, curStation;
            
            double nextLength, sumLengths = 0;
            double curAzimuth, curInclination;
            double vertLength, horzLength;
            double trenchLength;
            int trenchid = -1;

            queryCommand.CommandText = QueryFactory.CosteanCollarRecord(collarKey);

            using (DbDataReader collarReader = queryCommand.ExecuteReader(CommandBehavior.SingleRow))
            {
                if (collarReader.Read())
                {
                    prevStation = new Survey3D();
                    prevStation.X = (Double)collarReader[2];
                    prevStation.Y = (Double)collarReader[3];
                    // A null collar elevation is taken from the topography grid with a default of
                    // 0, so off the grid the start Z is surfaceOffset times depthScale.
                    if (collarReader[4] == DBNull.Value)
                    {
                        prevStation.Z = DeSurveyMethods.GridValue(hTopoGrid, surfaceOffset, prevStation.X, prevStation.Y, 0) * depthScale;
                    }
                    else
                    {
                        prevStation.Z = ((Double)collarReader[4]) * depthScale;
                    }
                    // The trench length is scaled here, so it compares directly with the scaled
                    // segment sums below.
                    trenchLength = ((Double)collarReader[7]) * depthScale;
                    curAzimuth = (Double)collarReader[6] * DeSurveyMethods.DTOR;
                    curInclination = (Double)collarReader[5] * DeSurveyMethods.DTOR;
                }
                else
                {
                    return null; // cancel and return if you cant find the collar
                }
            }

            queryCommand.CommandText = QueryFactory.CosteanSurveysForCollar(collarKey);

            using (DbDataReader reader = queryCommand.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                while (reader.Read())
                {
                    trenchid = (Int32)reader[0];
                    curAzimuth = (Double)reader[3] * DTOR;
                    // A null inclination makes the segment flat.
                    if (reader[4] != DBNull.Value)
                    {
                        curInclination = (Double)reader[4] * DTOR;
                    }
                    else
                    {
                        curInclination = 0;
                    }

                    nextLength = (Double)reader[8] * depthScale;
                    // sumLengths accumulates scaled lengths; segments of 10 and 15 against a
                    // scaled trench length of 40 leave a 15-unit tail.
                    sumLengths += nextLength;

                    vertLength = Math.Sin(curInclination) * nextLength;
                    horzLength = Math.Cos(curInclination) * nextLength;

                    curStation = new Survey3D();
                    curStation.X = prevStation.X + horzLength * Math.Sin(curAzimuth);
                    curStation.Y = prevStation.Y + horzLength * Math.Cos(curAzimuth);
                    // The previous Z already holds the offset and the scale, so only the
                    // scaled vertical change is added.
                    curStation.Z = prevStation.Z + vertLength;

                    curStation.Key = trenchid;
                    curStation.Length = nextLength;
                    output.Add(curStation);

                    prevStation = curStation;
                }

                // The tail is horizontal and runs along the last row's azimuth, or along the
                // collar azimuth when no rows were read.
                if (sumLengths < trenchLength)
                {
                    nextLength = trenchLength - sumLengths;
                    vertLength = 0;
                    horzLength = nextLength;

                    curStation = new Survey3D();
                    curStation.X = prevStation.X + horzLength * Math.Sin(curAzimuth);
                    curStation.Y = prevStation.Y + horzLength * Math.Cos(curAzimuth);
                    curStation.Z = prevStation.Z + vertLength;
                    curStation.Key = trenchid;
                    curStation.Length = trenchLength - sumLengths;
                    output.Add(curStation);
                }
            }

            return output.ToArray();
        }


        /// <summary>
        /// Builds a costean trace from running distances: survey column 2 is the distance along the
        /// trench, scaled on read. Each leg covers the gap from the previous distance using the
        /// previous row's orientation, beginning with the collar's, as in the point-to-point
        /// drillhole method.
        /// </summary>
        public static Survey3D[] GetSurveyCoords_TrenchSegmentsCumalative(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, DbCommand queryCommand)
        {
            List<Survey3D> output = new List<Survey3D>();

            Survey3D prevStation, curStation;

            double nextAzimuth;
            double prevInclination;
            double nextLength;
            double curAzimuth, curInclination;
            double vertLength, horzLength;
            double trenchLength;
            double prevSumLength = 0; 
            double sumLength = 0;
            int trenchid = -1;

            queryCommand.CommandText = QueryFactory.CosteanCollarRecord(collarKey);

            using (DbDataReader collarReader = queryCommand.ExecuteReader(CommandBehavior.SingleRow))
            {
                if (collarReader.Read())
                {
                    prevStation = new Survey3D();
                    prevStation.X = (Double)collarReader[2];
                    prevStation.Y = (Double)collarReader[3];
                    if (collarReader[4] != DBNull.Value)
                    {
                        prevStation.Z = ((Double)collarReader[4]) * depthScale;
                    }
                    else
                    {
                        prevStation.Z = DeSurveyMethods.GridValue(hTopoGrid, surfaceOffset, prevStation.X, prevStation.Y, 0) * depthScale;
                    }
                    trenchLength = ((Double)collarReader[7]) * depthScale;
                    nextAzimuth = (Double)collarReader[6] * DeSurveyMethods.DTOR;
                    prevInclination = (Double)collarReader[5] * DeSurveyMethods.DTOR;
                }
                else
                {
                    return null; // cancel and return if you cant find the collar
                }
            }

            queryCommand.CommandText = QueryFactory.CosteanSurveysForCollar(collarKey);

            using (DbDataReader reader = queryCommand.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                while (reader.Read())
                {
                    trenchid = (Int32)reader[0];

                    sumLength = (Double)reader[2] * depthScale;
                    curAzimuth = (Double)reader[3] * DTOR;
                    if (reader[4] != DBNull.Value)
                    {
                        curInclination = (Double)reader[4] * DTOR;
                    }
                    else
                    {
                        curInclination = 0;
                    }
                    // Distances 0, 12 and 30 give legs of 0, 12 and 18; the zero leg repeats the
                    // collar position.
                    nextLength = sumLength - prevSumLength;

                    vertLength = Math.Sin(prevInclination) * nextLength;
                    horzLength = Math.Cos(prevInclination) * nextLength;

                    curStation = new Survey3D();
                    curStation.X = prevStation.X + horzLength * Math.Sin(nextAzimuth);
                    curStation.Y = prevStation.Y + horzLength * Math.Cos(nextAzimuth);
                    curStation.Z = prevStation.Z + vertLength;
                    curStation.Key = trenchid;
                    curStation.Length = sumLength - prevSumLength;
                    output.Add(curStation);
                    prevSumLength = sumLength;
                    nextAzimuth = curAzimuth;
                    prevInclination = curInclination;

                    prevStation = curStation;
                }

                // prevSumLength holds the last scaled distance read, or 0 with no rows, so an
                // empty survey list yields one leg of the full trench length along the collar
                // orientation.
                if (prevSumLength < trenchLength)
                {
                    nextLength = trenchLength - prevSumLength;
                    // The tail keeps the last inclination, for its offsets and its vertical change.
                    curInclination = prevInclination;
                    vertLength = Math.Sin(curInclination) * nextLength;
                    horzLength = Math.Cos(curInclination) * nextLength;
                    curStation = new Survey3D();
                    curStation.X = prevStation.X + horzLength * Math.Sin(nextAzimuth);
                    curStation.Y = prevStation.Y + horzLength * Math.Cos(nextAzimuth);
                    curStation.Z = prevStation.Z + vertLength;
                    curStation.Key = trenchid;
                    curStation.Length = nextLength;
                    output.Add(curStation);
                }
            }

            return output.ToArray();
        }

        /// <summary>
        /// Uses stored station coordinates rather than stepping from angles. The output starts with
        /// the collar point (key -1, length 0), then adds each survey row's X and Y with a Z that
        /// is either stored or taken from the grid. Each Length comes from Utilities.GetLength
        /// against the point before it in the output, and a final point may extend the trace to the
        /// collar length.
        /// </summary>
        public static Survey3D[] GetSurveyCoords_TrenchXYZ(string collarKey, IntPtr hTopoGrid, double surfaceOffset, double depthScale, DbCommand queryCommand)
        {
            List<Survey3D> output = new List<Survey3D>();

            Survey3D point;

            // A null collar length leaves -1, so the tail test below stays false while the summed
            // station lengths are at least -1.
            double collarLength = -1;
            double collarAzimuth = 0, stationLength = 0, stationsLength = 0;
            object value;

            queryCommand.CommandText = QueryFactory.CosteanCollarRecord(collarKey);

            using (DbDataReader collarReader = queryCommand.ExecuteReader(CommandBehavior.SingleRow))
            {
                if (collarReader.Read())
                {
                    value = collarReader[6];
                    if (value != DBNull.Value)
                    {
                        // A null collar azimuth leaves 0, so any tail runs along the Y axis.
                        collarAzimuth = (Double)value * DTOR;
                    }

                    point = new Survey3D();
                    point.Key = -1;
                    point.X = (Double)collarReader[2];
                    point.Y = (Double)collarReader[3];

                    value = collarReader[4];
                    if (value != DBNull.Value)
                    {
                        point.Z = ((Double)value) * depthScale;
                    }
                    else
                    {
                        // Unlike a stored Z, which is only scaled, this path adds surfaceOffset
                        // before scaling; off the grid the result is surfaceOffset times
                        // depthScale.
                        point.Z = DeSurveyMethods.GridValue(hTopoGrid, surfaceOffset, point.X, point.Y, 0) * depthScale;
                    }
                    point.Length = 0;
                    output.Add(point);

                    value = collarReader[7];
                    if (value != DBNull.Value)
                    {
                        collarLength = ((Double)value) * depthScale;
                    }
                }
                else
                {
                    return null; // cancel and return if you cant find the collar
                }
            }

            queryCommand.CommandText = QueryFactory.CosteanSurveysForCollar(collarKey);

            using (DbDataReader reader = queryCommand.ExecuteReader(CommandBehavior.SequentialAccess))
            {
                while (reader.Read())
                {
                    point = new Survey3D();
                    point.Key = (Int32)reader[0];
                    point.X = (Double)reader[5];
                    point.Y = (Double)reader[6];
                    value = reader[7];
                    if (value != DBNull.Value)
                    {
                        point.Z = ((Double)value) * depthScale;
                    }
                    else
                    {
                        // The previous Z already holds the offset and the scale, so the default
                        // is taken back out of them; off the grid the point keeps that Z.
                        point.Z = DeSurveyMethods.GridValue(hTopoGrid, surfaceOffset, point.X, point.Y, output[output.Count - 1].Z / depthScale - surfaceOffset) * depthScale;
                    }
                    // The length is measured against the last point in the output before anything
                    // is removed. When GetLength gives 0, that previous point is dropped and this
                    // one takes its place, so even the collar point goes if the first station
                    // gives 0; the length still counts toward stationsLength.
                    point.Length = Utilities.GetLength(output[output.Count - 1], point);
                    if(point.Length == 0)
                        output.RemoveAt(output.Count - 1);
                    output.Add(point);
                    stationsLength += point.Length;
                }

                // A collar length of 50 with station lengths summing to 30 adds a point 20 units
                // in plan from the last point, along the collar azimuth, at the same Z and with
                // key -1.
                if (collarLength > stationsLength)
                {
                    stationLength = collarLength - stationsLength;
                    point = new Survey3D();
                    point.Key = -1;
                    point.X = output[output.Count - 1].X + stationLength * Math.Sin(collarAzimuth);
                    point.Y = output[output.Count - 1].Y + stationLength * Math.Cos(collarAzimuth);
                    point.Z = output[output.Count - 1].Z;
                    point.Length = Utilities.GetLength(output[output.Count - 1], point);
                    output.Add(point);
                }
            }

            return output.ToArray();
        }

        /// <summary>
        /// Looks up a height at (x, y) and always adds surfaceOffset. r starts at 1, which selects
        /// the default; it stays 1 for a zero handle and is forced back to 1 when
        /// GetAnyGridLocationValue returns 0, so the grid Z is used only when the call returns
        /// non-zero and leaves r at 0. Otherwise the result is defaultZ plus the offset, so a
        /// default of 3 and an offset of 2 give 5.
        /// </summary>
        public static double GridValue(IntPtr hTopoGrid, double surfaceOffset, double x, double y, double defaultZ)
        {
            long r = 1;
            double Z = 0;

            if (hTopoGrid != IntPtr.Zero)
            {
                if (Grid.GetAnyGridLocationValue(hTopoGrid, x, y, ref Z, ref r) == 0)
                {
                    r = 1;
                }
            }

            if (r != 0)
            {
                Z = defaultZ + surfaceOffset;
            }
            else
            {
                Z += surfaceOffset;
            }
            return Z;
        }

        /// <summary>
        /// Checks drillhole surveys when a Collar table exists, then costean surveys when a
        /// CosteanCollar table exists, using the same key for both. Consecutive survey rows form
        /// plan segments from columns 5 and 6, and the first segment that touches the polygon
        /// returns true. A survey list with one row forms no segment and so never matches.
        /// </summary>
        public static Boolean IsCollarIntersectPolygon(string collarKey,double[] polyX, double[] polyY, DbCommand command)
        {
            if (DbUtilities.DoesTableExist(command.Connection, "Collar"))
            {
                command.CommandText = QueryFactory.SurveysForCollar(collarKey);

                using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    Survey3D pointStart = new Survey3D();
                    Survey3D pointEnd = new Survey3D();
                    if (reader.Read())
                    {
                        pointStart.X = (Double)reader[5];
                        pointStart.Y = (Double)reader[6];
                        // pointStart takes the end point's coordinates after each test, so rows A,
                        // B and C test A-B and then B-C.
                        while (reader.Read())
                        {
                            pointEnd.X = (Double)reader[5];
                            pointEnd.Y = (Double)reader[6];
                            if (EnterOrIntersectPolygon(pointStart, pointEnd, polyX, polyY) == true)
                            {
                                return true;
                            }
                            pointStart.X = pointEnd.X;
                            pointStart.Y = pointEnd.Y;
                        }
                    }
                }
            }

            if (DbUtilities.DoesTableExist(command.Connection, "CosteanCollar"))
            {
                command.CommandText = QueryFactory.CosteanSurveysForCollar(collarKey);

                using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    Survey3D pointStart = new Survey3D();
                    Survey3D pointEnd = new Survey3D();
                    if (reader.Read())
                    {
                        pointStart.X = (Double)reader[5];
                        pointStart.Y = (Double)reader[6];
                        while (reader.Read())
                        {
                            pointEnd.X = (Double)reader[5];
                            pointEnd.Y = (Double)reader[6];
                            if (EnterOrIntersectPolygon(pointStart, pointEnd, polyX, polyY) == true)
                            {
                                return true;
                            }
                            pointStart.X = pointEnd.X;
                            pointStart.Y = pointEnd.Y;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when either endpoint scores 1 from PointInPolygonNEW1 with a tolerance of
        /// 0.001, or when LineSegmentIntersectPolygon returns true. The endpoint checks come first,
        /// so the segment test runs only when both endpoints miss.
        /// </summary>
        private static Boolean EnterOrIntersectPolygon(Survey3D pointStart, Survey3D pointEnd, double[] polyX, double[] polyY)
        {
            if (Galrono.Core.Geometry.Polygon2D.PointInPolygonNEW1(pointStart.X, pointStart.Y, polyX, polyY, 0.001) == 1)
            {
                return true;
            }
            if (Galrono.Core.Geometry.Polygon2D.PointInPolygonNEW1(pointEnd.X, pointEnd.Y, polyX, polyY, 0.001) == 1)
            {
                return true;
            }
            if (Galrono.Core.Geometry.Polygon2D.LineSegmentIntersectPolygon(pointStart.X, pointStart.Y, pointEnd.X, pointEnd.Y, polyX, polyY) == true)
            {
                return true;
            }
            return false;
        }
    }
}
