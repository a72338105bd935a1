/*
 * Static helpers that build chains of graphics-stream stages which project drillholes onto a
 * section or plan, cut desurveyed holes against those projections, and draw hole annotations into
 * a stream. The construction methods place a GSProjectPlane, or a GSProjectPlanes container
 * holding one plane per polyline leg, in front of optional translate and vertical-exaggeration
 * stages and the caller's output stream. ClipSurveyToStream finds a plane stage along a chain's
 * Next links, detaches its downstream while it clips, and splits a survey into SurveySegment runs
 * with depths measured along the hole. Several annotation methods put their label text in metadata
 * slot 2 for the duration of a call and then reset that slot to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using Galrono.IO.Drillholes;
using Galrono.GraphicsStream;
using Galrono.Core.Geometry;


namespace Galrono.Drillholes.Desurvey
{
    using GraphicsStream = Galrono.GraphicsStream.GraphicsStream;

    public static class GSUtilities
    {
        /// <summary>
        /// Lets the clipping loop call either GSProjectPlane.ClipLine or GSProjectPlanes.ClipLine
        /// through one signature. The two points are updated in place to the ends of the kept
        /// piece, and the out flags report which end was moved. The caller treats a true return as
        /// "some part of the leg is kept".
        /// </summary>
        private delegate bool ClipLineDelegate(ref GSProjectPlane.XYZ w1, ref GSProjectPlane.XYZ w2, out bool w1Clipped, out bool w2Clipped);

        public static SurveySegment[] ClipSurveyToSectionEnvelope(double offset, double verticalExaggeration, double verticalExaggerationBaseZ, double sectOriginX, double sectOriginY, double sectOriginZ,
                                                                  double envelopeWidth, double sectLength, double sectOrientationDeg, Survey3D[] survey, out bool clippedFirst, out bool clippedLast)
        {
            // The stream built here has no output stream and no event handlers, so it is used only
            // for clipping. Any offset or exaggeration stages it creates sit after the plane and
            // are detached during the clipping pass.
            IGraphicsStream gs = ConstuctSectionProjectionStream(null, offset, verticalExaggeration, verticalExaggerationBaseZ, sectOriginX, sectOriginY, sectOriginZ, envelopeWidth, sectLength, sectOrientationDeg, null, null);
            return ClipSurveyToStream(gs, survey, out clippedFirst, out clippedLast);
        }


        public static SurveySegment[] ClipSurveyToPolySectionEnvelope(IPoint2D[] sectionLine, double envelopeWidth,
                                                                        double verticalExaggeration, double verticalExaggerationBaseZ,
                                                                        bool processLineCorners, Survey3D[] survey, out bool clippedFirst, out bool clippedLast)
        {
            // When processLineCorners is true, every plane except the last is lengthened by
            // envelopeWidth, so legs that cross a polyline corner are not cut off at the corner.
            IGraphicsStream gs = ConstructPolySectionProjectionStream(null, sectionLine, envelopeWidth, verticalExaggeration, verticalExaggerationBaseZ, processLineCorners, null, null);
            return ClipSurveyToStream(gs, survey, out clippedFirst, out clippedLast);
        }


        /// <summary>
        /// Returns the parts of the hole that survive clipping, each as a SurveySegment of copied
        /// stations with depths measured from the first station. Segments are tagged with a plane
        /// ID, or -1 when there is a single plane or no plane at all. clippedFirst is set when the
        /// first leg is dropped or its start is cut, and clippedLast is set the same way for the
        /// last leg. Both flags stay false when the survey has only one station.
        /// </summary>
        public static SurveySegment[] ClipSurveyToStream(IGraphicsStream gs, Survey3D[] survey, out bool clippedFirst, out bool clippedLast)
        {
            List<SurveySegment> output = new List<SurveySegment>();
            List<Survey3D> outputSurvey = new List<Survey3D>();
            List<double> outputDepth = new List<double>();
            IGraphicsStream oldNext = null;
            IGraphicsStream projStream = null;
            GSProjectPlane oldProjPlane = null;
            ClipLineDelegate ClipLine = null;
            bool isPolyPlanes = false;
            int planeID = -1;

            clippedFirst = false;
            clippedLast = false;

            //Get the project planes graphics stream;
            projStream = GetProjectPlanes((GraphicsStream)gs);
            // A multi-plane container is searched for first, and a single plane is used only when
            // no container is on the chain. isPolyPlanes switches on the plane-change handling
            // inside the loop.
            if (projStream != null)
            {
                ClipLine = new ClipLineDelegate(((GSProjectPlanes)projStream).ClipLine);
                oldNext = projStream.Next;
                isPolyPlanes = true;
            }
            else
            {
                projStream = GetProjectPlane((GraphicsStream)gs);
                if (projStream != null)
                {
                    ClipLine = new ClipLineDelegate(((GSProjectPlane)projStream).ClipLine);
                    planeID = ((GSProjectPlane)projStream).PlaneID;
                    oldNext = projStream.Next;
                    isPolyPlanes = false;
                }
            }

            // With no plane to clip against, the whole hole is returned as one segment of station
            // copies. Its depths come from DeSurveyEngine.GetDepths and its plane ID is -1.
            if (projStream == null)
            {
                //No project planes exist so we can just return the survey
                Survey3D[] currSurveyCopy = new Survey3D[survey.Length];
                int i;
                for (i = 0; i < currSurveyCopy.Length; i++)
                {
                    currSurveyCopy[i] = survey[i].Copy();
                }

                SurveySegment segment = new SurveySegment(currSurveyCopy, DeSurveyEngine.GetDepths(currSurveyCopy), planeID);
                output.Add(segment);
            }
            else
            {
                GSProjectPlane.XYZ prevPoint, currPoint;
                Survey3D intersect1 = null;
                Survey3D intersect2 = null;
                bool clipped1 = false;
                bool clipped2 = false;
                bool currentSegClipped = false;
                double totalLength = 0;
                double depth;
                int i, count;

                // The plane's downstream stage is detached for the whole pass and put back at the
                // end when one existed.
                projStream.Next = null;
                count = survey.Length;
                // A single station is clipped as a zero-length line from the point to itself. When
                // it is kept, the segment holds two copies of that station, both at depth 0.
                if (count == 1)
                {
                    prevPoint.X = survey[0].X;
                    prevPoint.Y = survey[0].Y;
                    prevPoint.Z = survey[0].Z;

                    currPoint.X = survey[0].X;
                    currPoint.Y = survey[0].Y;
                    currPoint.Z = survey[0].Z;

                    currentSegClipped = ClipLine(ref prevPoint, ref currPoint, out clipped1, out clipped2);

                    if (currentSegClipped)
                    {
                        outputSurvey.Add(survey[0]);
                        outputSurvey.Add(survey[0]);

                        outputDepth.Add(0);
                        outputDepth.Add(0);
                    }
                }
                else
                {
                    // Each pass handles the leg from station i-1 to station i. Before the call,
                    // prevPoint and currPoint hold the raw stations; afterwards they hold the
                    // clipped ends.
                    for (i = 1; i < count; i++)
                    {
                        prevPoint.X = survey[i - 1].X;
                        prevPoint.Y = survey[i - 1].Y;
                        prevPoint.Z = survey[i - 1].Z;

                        currPoint.X = survey[i].X;
                        currPoint.Y = survey[i].Y;
                        currPoint.Z = survey[i].Z;

                        currentSegClipped = ClipLine(ref prevPoint, ref currPoint, out clipped1, out clipped2);

                        // The first leg decides clippedFirst: the hole is marked as cut at its top
                        // when that leg is dropped completely or its start was moved.
                        if (i == 1)
                        {
                            if (!currentSegClipped || clipped1)
                                clippedFirst = true;
                        }
                        // oldProjPlane is non-null only when the previous leg was kept, so this
                        // check compares the planes of two consecutive kept legs. When they
                        // differ, the open segment is closed, so that each segment lies on one
                        // plane.
                        if (isPolyPlanes && oldProjPlane != null)
                        {
                            //Look for plane changes... a plane intersect)
                            if (currentSegClipped && (oldProjPlane != ((GSProjectPlanes)projStream).LastPlaneUsed &&
                                                      outputSurvey.Count > 0))
                            {
                                // The last point of the closed segment is copied here. It becomes
                                // the first point of the next segment, so that drawn pieces join
                                // at the corner. Its Length is zeroed because it will start a new
                                // segment.
                                Survey3D lastPoint = outputSurvey[outputSurvey.Count - 1].Copy();
                                double lastDepth = outputDepth[outputDepth.Count - 1];
                                bool doInsert = true;

                                // When the open segment holds only one point, this leg's clipped
                                // start is appended to it. That gives the closed segment two
                                // points, and no join point is carried over. The segment is still
                                // tagged with the old plane's ID, because planeID is updated only
                                // further down.
                                if (outputSurvey.Count == 1)
                                {
                                    //Don't count this segment if its the only point...
                                    intersect1 = survey[i - 1].Copy();

                                    intersect1.X = prevPoint.X;
                                    intersect1.Y = prevPoint.Y;
                                    intersect1.Z = prevPoint.Z;

                                    // totalLength is the hole depth at station i-1, so the depth
                                    // of a point on this leg is that depth plus the point's
                                    // distance from station i-1.
                                    depth = totalLength + DPoint3D.Distance(survey[i - 1], intersect1);

                                    outputSurvey.Add(intersect1);
                                    outputDepth.Add(depth);
                                    doInsert = false;
                                }

                                //Save the current segment
                                SurveySegment segment = new SurveySegment(outputSurvey.ToArray(), outputDepth.ToArray(), planeID);
                                output.Add(segment);
                                outputSurvey.Clear();
                                outputDepth.Clear();

                                if (doInsert)
                                {
                                    //Add the last point from the previous segment to the tail of the new segment
                                    lastPoint.Length = 0;

                                    outputSurvey.Add(lastPoint);
                                    outputDepth.Add(lastDepth);
                                }
                            }
                        }
                        if (currentSegClipped)
                        {
                            if (isPolyPlanes)
                            {
                                // In this branch, LastPlaneUsed is the plane that kept this leg
                                // during the ClipLine call above.
                                planeID = ((GSProjectPlanes)projStream).LastPlaneUsed.PlaneID;
                            }

                            // The start of the kept piece is either the moved point or station i-1
                            // itself. Example: with totalLength 30 and the start moved 4 along the
                            // leg, the new point is recorded at depth 34. When the start was not
                            // moved, the point is recorded at depth 30.
                            if (clipped1)
                            {
                                intersect1 = survey[i - 1].Copy();

                                intersect1.X = prevPoint.X;
                                intersect1.Y = prevPoint.Y;
                                intersect1.Z = prevPoint.Z;

                                depth = totalLength + DPoint3D.Distance(survey[i - 1], intersect1);
                            }
                            else
                            {
                                intersect1 = survey[i - 1].Copy();
                                depth = totalLength;
                            }

                            // Length on an output point holds its straight distance from the
                            // previous point in the same segment, and 0 for a segment's first
                            // point.
                            if (outputSurvey.Count == 0)
                                intersect1.Length = 0;
                            else
                                intersect1.Length = DPoint3D.Distance(intersect1, outputSurvey[outputSurvey.Count - 1]);


                            outputSurvey.Add(intersect1);
                            outputDepth.Add(depth);

                            // When the end was moved, the cut point closes this piece. When it was
                            // not, station i is not added now; it is added as the start of the
                            // next leg, or after the loop if this was the last leg.
                            if (clipped2)
                            {
                                intersect2 = survey[i].Copy();
                                intersect2.X = currPoint.X;
                                intersect2.Y = currPoint.Y;
                                intersect2.Z = currPoint.Z;

                                if (outputSurvey.Count == 0)
                                    intersect2.Length = 0;
                                else
                                    intersect2.Length = DPoint3D.Distance(intersect2, outputSurvey[outputSurvey.Count - 1]);

                                outputSurvey.Add(intersect2);

                                depth = totalLength + DPoint3D.Distance(survey[i - 1], intersect2);
                                outputDepth.Add(depth);
                            }
                            else
                                intersect2 = survey[i];

                            // When the end was cut, the piece left the envelope, so the segment
                            // gathered so far is written out; if the end is not cut, the segment
                            // stays open for the next piece.
                            if (clipped1 || clipped2)
                            {
                                if (clipped2)
                                {
                                    if (outputSurvey.Count > 1)
                                    {
                                        SurveySegment segment = new SurveySegment(outputSurvey.ToArray(), outputDepth.ToArray(), planeID);
                                        output.Add(segment);
                                        outputSurvey.Clear();
                                        outputDepth.Clear();
                                    }
                                }
                            }
                        }
                        else
                            if (outputSurvey.Count > 0)
                            {
                                SurveySegment segment = new SurveySegment(outputSurvey.ToArray(), outputDepth.ToArray(), planeID);
                                output.Add(segment);
                                outputSurvey.Clear();
                                outputDepth.Clear();
                            }

                        // survey[i].Length is added as the step from station i-1, which makes
                        // totalLength the depth at station i for the next pass.
                        totalLength += survey[i].Length;

                        //Save the old plane
                        if (isPolyPlanes)
                        {
                            // The plane is remembered only for a kept leg, so a dropped leg
                            // between two kept legs leads to a plain restart rather than a corner
                            // join.
                            if (currentSegClipped)
                                oldProjPlane = ((GSProjectPlanes)projStream).LastPlaneUsed;
                            else
                                oldProjPlane = null;
                        }
                    }
                    // When the last leg was kept with its end untouched, the final station is
                    // appended at the full accumulated depth. It is copied first, because
                    // intersect2 still refers to the caller's station.
                    if (currentSegClipped)
                    {
                        if (!clipped2)
                        {
                            intersect2 = intersect2.Copy();
                            if (outputSurvey.Count == 0)
                                intersect2.Length = 0;
                            else
                                intersect2.Length = DPoint3D.Distance(intersect2, outputSurvey[outputSurvey.Count - 1]);

                            outputSurvey.Add(intersect2);
                            outputDepth.Add(totalLength);
                        }
                    }

                    if (!currentSegClipped || clipped2)
                        clippedLast = true;
                }

                // Whatever segment is still open after the loop, including the single-station
                // case, is emitted here.
                if (outputSurvey.Count > 0)
                {
                    SurveySegment segment = new SurveySegment(outputSurvey.ToArray(), outputDepth.ToArray(), planeID);
                    output.Add(segment);
                }
            }
            if (oldNext != null)
                projStream.Next = oldNext;

            return output.ToArray();
        }


        /// <summary>
        /// Chooses the projection for a DrillholeSection. A horizontal plan gets a plan plane only
        /// when the envelope is used; otherwise it gets a plain GraphicsStream in front of next. A
        /// polyline section gets one plane per leg with corner extension, and any other section
        /// gets a single plane. For non-plan sections without an envelope, all four ClipAtPlane
        /// flags are cleared on the planes.
        /// </summary>
        public static IGraphicsStream ConstuctProjectionStream(GraphicsStream next, DrillholeSection section,
                                                                    GSProjectPlane.LineClipEventHandler OnLineClipHandler,
                                                                    GSProjectPlane.LineOutputEventHandler OnLineOutputHandler)
        {
            GraphicsStream gs = null;

            if (section.IsHorizontalPlan)
            {
                if (section.IsEnvelopeUsed)
                    gs = ConstuctPlanProjectionStream(next, section.Z, section.Width, OnLineClipHandler, OnLineOutputHandler);
                else
                    gs = new GraphicsStream(next);
            }
            else
            {
                if (section.IsPolylineSection)
                {
                    DrillholeSection.Point[] pline = section.PolylineSection;
                    GSPoint[] ptArray = new GSPoint[pline.Length];

                    int i;
                    for (i = 0; i < pline.Length; i++)
                        ptArray[i] = new GSPoint(pline[i].X, pline[i].Y);

                    gs = ConstructPolySectionProjectionStream(next, ptArray, section.Width, section.VerticalExageration, section.VerticalExagerationBaseZ, true, OnLineClipHandler, OnLineOutputHandler);
                }
                else
                {
                    gs = ConstuctSectionProjectionStream(next, section.Offset, section.VerticalExageration, section.VerticalExagerationBaseZ,
                                                        section.StartEasting, section.StartNorthing, section.Z, section.Width, section.Length, section.OrientationDeg,
                                                        OnLineClipHandler, OnLineOutputHandler);
                }
                if (section.IsEnvelopeUsed == false)
                    SetPlaneClipping(gs, false, false, false, false);
            }
            return gs;
        }


        /// <summary>
        /// The chain is built from the back. next is wrapped first by a vertical-exaggeration stage
        /// (only when the factor is not 1) and then by an X translate (only when the offset is not
        /// 0). The plane is put in front, so data flows plane, then translate, then exaggeration,
        /// then next.
        /// </summary>
        public static GSProjectPlane ConstuctSectionProjectionStream(GraphicsStream next,
                                                                    double offset, double verticalExaggeration, double verticalExaggerationBaseZ,
                                                                    double sectOriginX, double sectOriginY, double sectOriginZ,
                                                                    double envelopeWidth, double sectLength, double sectOrientationDeg,
                                                                    GSProjectPlane.LineClipEventHandler OnLineClipHandler,
                                                                    GSProjectPlane.LineOutputEventHandler OnLineOutputHandler)
        {
            if (verticalExaggeration != 1)
            {
                GSVerticalExaggeration vertExaggeration = new GSVerticalExaggeration(null);
                vertExaggeration.ExaggerateY = true;
                vertExaggeration.VerticalExaggeration = verticalExaggeration;
                vertExaggeration.VerticalExaggerationOrigin = verticalExaggerationBaseZ;
                vertExaggeration.Next = next;
                next = vertExaggeration;
            }

            if (offset != 0)
            {
                GSTranslate translate = new GSTranslate(null);
                // The offset moves the projected section along X, so that polyline legs are laid
                // out end to end. It is narrowed to float here.
                translate.X = (float)offset;
                translate.Next = next;
                next = translate;
            }
            GSProjectPlane projPlane = new GSProjectPlane(null);

            projPlane.SetPlane(sectOriginX, sectOriginY, sectOriginZ, envelopeWidth, sectLength, sectOrientationDeg);
            if (OnLineClipHandler != null)
                projPlane.OnLineClipped += OnLineClipHandler;
            if (OnLineOutputHandler != null)
                projPlane.OnLineOutput += OnLineOutputHandler;
            projPlane.Next = next;
            return projPlane;
        }


        /// <summary>
        /// Builds one plane per leg of the polyline, with PlaneID equal to the leg index, and
        /// stores them in a GSProjectPlanes container. A line with fewer than two points gives no
        /// planes, and then no Next link is set.
        /// </summary>
        public static GSProjectPlanes ConstructPolySectionProjectionStream(GraphicsStream gsOutput, IPoint2D[] sectionLine,
                                                                            double envelopeWidth, double verticalExaggeration, double verticalExaggerationBaseZ,
                                                                            bool processLineCorners,
                                                                            GSProjectPlane.LineClipEventHandler lineClippedHandler,
                                                                            GSProjectPlane.LineOutputEventHandler lineOutputHandler)
        {
            List<GSProjectPlane> planes = new List<GSProjectPlane>();
            GSProjectPlanes projPlanes = new GSProjectPlanes(null);
            List<double> checkLength = new List<double>();
            double sectOriginX, sectOriginY, sectOriginZ;
            double sectLength;
            double planeLength;
            double sectOrientationRad;
            double sectOrientation;
            double sectOffset;
            int segmentCount = sectionLine.Length - 1;
            int lastSegment = segmentCount - 1;
            int i;

            sectOffset = 0;
            for (i = 0; i < segmentCount; i++)
            {
                Utilities.SetupSectionFromLine(sectionLine, i, out sectOriginX, out sectOriginY, out sectOriginZ, out sectLength, out sectOrientationRad, out sectOrientation);

                //add length to definition if required
                if (processLineCorners == true && i != lastSegment)
                    planeLength = sectLength + envelopeWidth;
                else
                    planeLength = sectLength;

                GSProjectPlane plane = ConstuctSectionProjectionStream(gsOutput, sectOffset, verticalExaggeration, verticalExaggerationBaseZ, sectOriginX, sectOriginY, sectOriginZ, envelopeWidth, planeLength,
                                            sectOrientation, lineClippedHandler, lineOutputHandler);

                plane.PlaneID = i;
                planes.Add(plane);
                checkLength.Add(sectLength);

                // Offsets build up from the true leg lengths. Example: legs of 100 and 50 give
                // plane 0 an offset of 0 and plane 1 an offset of 100.
                sectOffset += sectLength;
            }
            projPlanes.Planes = planes.ToArray();
            projPlanes.PlaneCheckLength = checkLength.ToArray();
            if (planes.Count > 0)
                GraphicsStream.SetNext(projPlanes, planes[0]);

            return projPlanes;
        }


        /// <summary>
        /// A plan projection has a single plane set from an elevation and an envelope width, with
        /// no offset or exaggeration stage.
        /// </summary>
        public static GSProjectPlane ConstuctPlanProjectionStream(GraphicsStream next,
                                                            double sectOriginZ, double envelopeWidth,
                                                            GSProjectPlane.LineClipEventHandler OnLineClipHandler, GSProjectPlane.LineOutputEventHandler OnLineOutputHandler)
        {
            GSProjectPlane projPlane = new GSProjectPlane(null);

            projPlane.SetPlane(sectOriginZ, envelopeWidth);
            if (OnLineClipHandler != null)
                projPlane.OnLineClipped += OnLineClipHandler;
            if (OnLineOutputHandler != null)
                projPlane.OnLineOutput += OnLineOutputHandler;
            projPlane.Next = next;
            return projPlane;
        }


        /// <summary>
        /// Draws a tick along X through the end point, 2 × tickLength long, with the depth label
        /// two font sizes below it in Z. Example: holeDepth -87.26 with units "m" gives the label
        /// "87.3m". The name parameter is not used.
        /// </summary>
        public static void AnnotationEOH(GraphicsStream gs, ArrayList metadata, double holeDepth,
                                        IGSPoint3D endPoint, string name, double tickLength, string depthUnits)
        {
            Survey3D pt1 = new Survey3D(endPoint);
            Survey3D pt2 = new Survey3D(endPoint);

            pt1.X -= tickLength;
            pt2.X += tickLength;

            gs.Line3D(pt1, pt2, metadata);

            pt1 = new Survey3D(endPoint);
            pt2 = new Survey3D(endPoint);
            pt1.Z -= gs.FontPointSize * 2;
            pt2.Z -= gs.FontPointSize * 2;
            metadata[2] = string.Format("{0:#0.0}{1}", Math.Abs(holeDepth), depthUnits);
            gs.Text3D(pt1, pt2, metadata[2].ToString(), metadata);
            metadata[2] = string.Empty;
        }


        public static void AnnotationCollar(GraphicsStream gs, ArrayList metadata, IGSPoint3D point, string name)
        {
            Survey3D pt1 = new Survey3D(point);
            Survey3D pt2 = new Survey3D(point);

            // The font angle is reset to 0 afterwards rather than restored, so callers that rely
            // on another angle must set it again.
            gs.FontAngle = 45;
            metadata[2] = name;
            gs.Text3D(pt1, pt2, name, metadata);
            metadata[2] = string.Empty;
            gs.FontAngle = 0;
        }


        public static void AnnotationCollar2D(GraphicsStream gs, ArrayList metadata, IGSPoint point, string name)
        {
            // The 2D point goes through Survey3D so that the same label path as the 3D collar can
            // be used, drawn with Text instead of Text3D.
            Survey3D pt1 = new Survey3D(point);
            Survey3D pt2 = new Survey3D(point);

            gs.FontAngle = 45;
            metadata[2] = name;
            gs.Text(pt1, pt2, name, metadata);
            metadata[2] = string.Empty;
            gs.FontAngle = 0;
        }


        public static void AnnotationCollarEOH(GraphicsStream gs, ArrayList metadata, IGSPoint3D point, string name)
        {
            Survey3D pt1 = new Survey3D(point);
            Survey3D pt2 = new Survey3D(point);

            // The name is placed 1.1 font sizes below the point.
            pt1.Z -= gs.FontPointSize * 1.1;
            pt2.Z -= gs.FontPointSize * 1.1;

            metadata[2] = name;
            gs.Text3D(pt1, pt2, name, metadata);
            metadata[2] = string.Empty;
        }


        /// <summary>
        /// Returns false for fewer than two ticks. Otherwise it draws every tick, using the leg
        /// towards the next tick to set its direction; the last tick reuses the previous direction.
        /// tickLabelEveryNth must be positive: with 5, ticks at indices 0, 5, 10 and so on are
        /// labelled.
        /// </summary>
        public static bool AnnotationTicks(GraphicsStream gs, ArrayList metadata, Survey3D[] tickCoords,
                                            double labelOffset, double tickLength,
                                            PlotTypes plotType, SurveyModes surveyMode, int tickLabelEveryNth)
        {
            if (tickCoords.Length < 2)
                return false;

            int count = tickCoords.Length - 1;
            double prevTickOrientation = 0;
            double prevTickDip = 0;
            Survey3D currTick;
            bool labelTick;
            GSProjectPlanes projPlanes = GetProjectPlanes(gs);
            // With a single plane, its orientation is fixed for all ticks. For a plan, the plane
            // is dropped, so ticks lie flat and point across the hole.
            GSProjectPlane projPlane = PickClosestPlane(tickCoords[0], gs, false);
            if (projPlane != null)
            {
                if (plotType == PlotTypes.Plan)
                    projPlane = null;
                else
                    prevTickOrientation = -projPlane.OrientationFromNorthDeg * 0.01745329238474369;
            }

            int i;
            for (i = 0; i < tickCoords.Length; i++)
            {
                currTick = tickCoords[i];

                if (i < count)
                {
                    if (projPlanes != null)
                    {
                        // With several planes, each tick uses the plane picked for it. A tick for
                        // which no plane is picked is skipped completely.
                        projPlane = PickClosestPlane(currTick, projPlanes, false);
                        if (projPlane == null)
                            continue;
                        prevTickOrientation = -projPlane.OrientationFromNorthDeg * 0.01745329238474369;
                    }

                    if (projPlane != null)
                    {
                        prevTickDip = GetProjectedLineDipRad(projPlane, currTick, tickCoords[i + 1]);
                    }
                    else
                    {
                        // For a plan without a plane, the tick points at a right angle to the
                        // hole's direction at that tick, and prevTickDip stays 0.
                        prevTickOrientation = Galrono.Core.Geometry.Utilities.LineOrientationNorthBasedRad(currTick, tickCoords[i + 1]);
                        prevTickOrientation += Math.PI / 2;
                    }
                }

                labelTick = (i % tickLabelEveryNth) == 0;
                CreateLabeledTick(gs, metadata, currTick, labelTick, labelOffset, tickLength, prevTickDip, prevTickOrientation, projPlane);
            }
            return true;
        }


        /// <summary>
        /// Draws a tick from the station along the unit direction given by the dip and the azimuth,
        /// which is measured from +Y towards +X. Example: dip 0 and azimuth π/2 give (1, 0, 0). The
        /// label is drawn only when the tick line is reported visible.
        /// </summary>
        private static void CreateLabeledTick(GraphicsStream gs, ArrayList metadata, Survey3D currentTick, bool labelTick,
                                            double labelOffset, double tickLength, double dipRad, double orientationRad,
                                            GSProjectPlane plane)
        {
            GSPoint3D pt1 = new GSPoint3D();
            GSPoint3D pt2 = new GSPoint3D();
            string txt = currentTick.Length.ToString();
            double dx, dy, dz;

            dx = Math.Cos(dipRad) * Math.Sin(orientationRad);
            dy = Math.Cos(dipRad) * Math.Cos(orientationRad);
            dz = Math.Sin(dipRad);

            // Slot 1 carries the tick's Length value with both the line and the label, and slot 2
            // holds the label text only while the label is drawn.
            metadata[1] = currentTick.Length;
            metadata[2] = string.Empty;

            pt1.X = currentTick.X;
            pt1.Y = currentTick.Y;
            pt1.Z = currentTick.Z;

            pt2.X = pt1.X + dx * tickLength;
            pt2.Y = pt1.Y + dy * tickLength;
            pt2.Z = pt1.Z + dz * tickLength;

            bool lineVisible = gs.Line3D(pt1, pt2, metadata);

            if (lineVisible == true && labelTick == true)
            {
                metadata[2] = txt;

                pt1.X = currentTick.X + dx * labelOffset;
                pt1.Y = currentTick.Y + dy * labelOffset;
                // The label sits labelOffset along the tick direction and is lowered by half a
                // font size. Its start and end points are the same point.
                pt1.Z = currentTick.Z + dz * labelOffset - gs.FontPointSize / 2f;

                pt2.X = pt1.X;
                pt2.Y = pt1.Y;
                pt2.Z = pt1.Z;

                if (plane == null)
                    gs.Text3D(pt1, pt2, txt, metadata);
                else
                {
                    // Clipping is turned off on the plane only while the label is drawn, so text
                    // near the envelope edge is kept, and the previous setting is restored
                    // afterwards.
                    bool allowClipping = plane.AllowClipping;

                    plane.AllowClipping = false;
                    gs.Text3D(pt1, pt2, txt, metadata);
                    plane.AllowClipping = allowClipping;
                }

            }
        }


        /// <summary>
        /// Moves both ticks into the plane's eye space with its current camera and finds the dip of
        /// the line between them in that space's X–Z plane, ignoring Y. The sign is flipped before
        /// the value is returned.
        /// </summary>
        private static double GetProjectedLineDipRad(GSProjectPlane plane, Survey3D tick1, Survey3D tick2)
        {
            double dipRad;

            GSProjectPlane.XYZ c1, c2, x;

            x.X = tick1.X;
            x.Y = tick1.Y;
            x.Z = tick1.Z;

            plane.Trans_World2Eye(x, out c1, plane.CurrentCamera);

            x.X = tick2.X;
            x.Y = tick2.Y;
            x.Z = tick2.Z;

            plane.Trans_World2Eye(x, out c2, plane.CurrentCamera);

            double ori, dip;
            Galrono.Core.Geometry.Utilities.LineOrientationDipRad(c1.X, 0, c1.Z, c2.X, 0, c2.Z, out ori, out dip);

            dipRad = -dip;

            return dipRad;
        }


        public static void AnnotationHoleEntryExit(GraphicsStream gs, ArrayList metadata, double x, double y,
                                                double origX, double origY, double origZ,
                                                bool entry, bool showCollarLabel, string holeID)
        {
            // The font family is saved so it can be put back at the end. The symbol settings
            // changed here are not restored.
            string famName = gs.FontFamily;

            gs.SymbolUseFont = true;
            gs.SymbolSize = 9;
            gs.FontFamily = "ET GeoExplore";
            gs.FontAngle = 0;

            if (entry == true)
            {
                //entry
                gs.SymbolID = 111;
                gs.Point(new GSPoint(x, y), metadata);

                // The collar label is drawn with the caller's font, not the symbol font.
                if (showCollarLabel == true)
                {
                    GSPoint pt = new GSPoint(x, y);
                    gs.FontFamily = famName;
                    AnnotationCollar2D(gs, metadata, pt, holeID);
                }
            }
            else
            {
                //exit
                gs.SymbolID = 113;
                gs.Point(new GSPoint(x, y), metadata);
            }

            gs.FontFamily = famName;
        }


        //Returns null if not found
        public static IGraphicsStream GetPlaneID(IGraphicsStream graphicsStream, int planeID)
        {
            IGraphicsStream curr;
            if (planeID == -1)
                return graphicsStream;

            curr = graphicsStream;
            while (curr != null)
            {
                if (curr is GSProjectPlane)
                {
                    if (((GSProjectPlane)curr).PlaneID == planeID)
                        return curr;
                }
                else
                    if (curr is GSProjectPlanes)
                    {
                        foreach (GSProjectPlane plane in ((GSProjectPlanes)curr).Planes)
                            if (plane.PlaneID == planeID)
                                return plane;
                    }
                curr = curr.Next;
            }
            return null;
        }


        /// <summary>
        /// Maps each plane ID to its stream, with -1 mapped to the head of the chain.
        /// Dictionary.Add throws on a repeated ID, including a plane that itself uses -1.
        /// </summary>
        public static Dictionary<int, IGraphicsStream> SplitPlanes(IGraphicsStream stream)
        {
            Dictionary<int, IGraphicsStream> dic = new Dictionary<int, IGraphicsStream>();

            dic.Add(-1, stream);
            while (stream != null)
            {
                if (stream is GSProjectPlane)
                    dic.Add(((GSProjectPlane)stream).PlaneID, stream);
                else
                    if (stream is GSProjectPlanes)
                    {
                        foreach (GSProjectPlane plane in ((GSProjectPlanes)stream).Planes)
                            dic.Add(plane.PlaneID, plane);
                    }
                stream = stream.Next;
            }
            return dic;
        }


        /// <summary>
        /// Sets AllowClipping on every member of the first container on the chain and also on the
        /// first stand-alone plane found.
        /// </summary>
        public static void SetPlaneClipping(IGraphicsStream stream, bool clipping)
        {
            GSProjectPlanes planes = GetProjectPlanes(stream);

            if (planes != null)
            {
                foreach (GSProjectPlane plane in planes.Planes)
                    plane.AllowClipping = clipping;
            }
            {
                GSProjectPlane plane = GetProjectPlane(stream);

                if (plane != null)
                    plane.AllowClipping = clipping;
            }
        }


        /// <summary>
        /// Applies the four edge flags to every member of the first container on the chain and also
        /// to the first stand-alone plane found.
        /// </summary>
        public static void SetPlaneClipping(IGraphicsStream stream, bool clipFront, bool clipBack, bool clipStart, bool clipEnd)
        {
            GSProjectPlanes planes = GetProjectPlanes(stream);

            if (planes != null)
            {
                foreach (GSProjectPlane plane in planes.Planes)
                {
                    plane.ClipAtPlaneFront = clipFront;
                    plane.ClipAtPlaneBack = clipBack;
                    plane.ClipAtPlaneStart = clipStart;
                    plane.ClipAtPlaneEnd = clipEnd;
                }
            }
            {
                GSProjectPlane plane = GetProjectPlane(stream);

                if (plane != null)
                {
                    plane.ClipAtPlaneFront = clipFront;
                    plane.ClipAtPlaneBack = clipBack;
                    plane.ClipAtPlaneStart = clipStart;
                    plane.ClipAtPlaneEnd = clipEnd;
                }
            }
        }


        /// <summary>
        /// The first plane stage along the chain decides the result. A stand-alone plane is
        /// returned whatever the point, and a container picks among its members.
        /// </summary>
        public static GSProjectPlane PickClosestPlane(IGSPoint3D point, IGraphicsStream stream, bool reverseSearch)
        {
            while (stream != null)
            {
                if (stream is GSProjectPlane)
                    return stream as GSProjectPlane;

                if (stream is GSProjectPlanes)
                    return PickClosestPlane(point, stream as GSProjectPlanes, reverseSearch);

                stream = stream.Next;
            }
            return null;
        }


        public static GSProjectPlane PickClosestPlane(IGSPoint3D point, GSProjectPlanes planes, bool reverseSearch)
        {
            GSProjectPlane outPlane = null;

            if (reverseSearch)
                outPlane = planes.PickClosestPlaneReverse(point);
            else
                outPlane = planes.PickClosestPlane(point);

            return outPlane;
        }


        /// <summary>
        /// Returns the first container on the Next chain, or null when there is none.
        /// </summary>
        public static GSProjectPlanes GetProjectPlanes(IGraphicsStream stream)
        {
            while (stream != null)
            {
                if (stream is GSProjectPlanes)
                    return stream as GSProjectPlanes;

                stream = stream.Next;
            }
            return null;
        }


        /// <summary>
        /// Returns the first stand-alone plane on the Next chain, or null when there is none.
        /// </summary>
        public static GSProjectPlane GetProjectPlane(IGraphicsStream stream)
        {
            while (stream != null)
            {
                if (stream is GSProjectPlane)
                    return stream as GSProjectPlane;

                stream = stream.Next;
            }
            return null;
        }


        /// <summary>
        /// Returns the first stage of this type on the Next chain, or null when there is none.
        /// </summary>
        public static GSMapInfoOutput GetMapInfoOutput(IGraphicsStream stream)
        {
            while (stream != null)
            {
                if (stream is GSMapInfoOutput)
                    return stream as GSMapInfoOutput;

                stream = stream.Next;
            }
            return null;
        }


        /// <summary>
        /// Draws the surface line between each pair of consecutive intersections. With a grid
        /// handle, the line follows the grid; otherwise, when tie points are given, it is a
        /// straight line whose end heights come from the tie points nearest each end. intersections
        /// must hold at least one entry, because the first entry is read before the loop.
        /// </summary>
        public static void SaveSurfaceLine(GraphicsStream gs, ArrayList metadata, MIPen style,
                                            Intersection[] intersections, IntPtr hGrid,
                                            double cellSize,
                                            Survey3D[] tiePoints,
                                            double depthScale, double gridScale, double gridOffset)
        {
            Survey3D prevTie = null;
            Survey3D prevIntersect = null;
            // Slot 0 gets a running number that starts at 200 and goes up by one for each pair,
            // including pairs skipped for having the same XY.
            int currentPlane = 200;
            GSPoint3D[] pline;
            GSPoint3D pt1 = new GSPoint3D();
            GSPoint3D pt2 = new GSPoint3D();

            gs.PenPattern = style.Pattern;
            gs.PenWidth = (float)style.Width;
            gs.PenColor = style.Foreground;
            metadata[1] = 0;

            //Set-up first intersection...
            Utilities.ClosestFixedPoint(intersections[0].X, intersections[0].Y, tiePoints, out prevIntersect);

            for (int i = 0; i < intersections.Length - 1; i++)
            {
                metadata[0] = currentPlane;

                if (intersections[i].Color != Color.Transparent)
                {
                    //if we are re-entering into a different hole, go back to the default penColor
                    if (i > 0 && intersections[i].Distance > intersections[i - 1].Distance && (string)metadata[2] == intersections[i].ID)
                    {
                        gs.PenColor = style.Foreground;
                        metadata[2] = string.Empty;
                    }
                    else
                    {
                        gs.PenColor = intersections[i].Color;
                        metadata[2] = intersections[i].ID;
                    }
                }

                if (intersections[i].X != intersections[i + 1].X || intersections[i].Y != intersections[i + 1].Y)
                {
                    //Create a line3D from the intersection coords
                    if (hGrid != IntPtr.Zero)
                    {
                        pline = Utilities.CreatePolylineFromGrid(hGrid,
                                                                intersections[i].X,
                                                                intersections[i].Y,
                                                                intersections[i + 1].X,
                                                                intersections[i + 1].Y,
                                                                cellSize,
                                                                tiePoints,
                                                                gridScale, gridOffset, depthScale);
                        gs.Polyline3D(pline, metadata);
                    }
                    else
                    {
                        if (tiePoints != null)
                        {
                            // The tie point found for the previous end gives this line's start
                            // height, and the tie point nearest the new end becomes the start for
                            // the next line.
                            prevTie = prevIntersect;
                            Utilities.ClosestFixedPoint(intersections[i + 1].X, intersections[i + 1].Y, tiePoints, out prevIntersect);
                            pt1.X = intersections[i].X; pt1.Y = intersections[i].Y; pt1.Z = prevTie.Z;
                            pt2.X = intersections[i + 1].X; pt2.Y = intersections[i + 1].Y; pt2.Z = prevIntersect.Z;
                            gs.Line3D(pt1, pt2, metadata);
                        }
                    }
                }
                currentPlane++;
            }
        }
    }
}
