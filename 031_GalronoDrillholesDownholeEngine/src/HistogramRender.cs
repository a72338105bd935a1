using System;
using System.Collections.Generic;
using Galrono.GraphicsStream;
using Galrono.Core.Geometry;
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;

namespace Galrono.Drillholes.Downhole.Engine
{
	/// <summary>
	/// Builds filled histogram bars along a hole trace, one polygon per run of readings, and sends
	/// them to a graphics stream.
	/// </summary>
	internal class HistogramRender
	{
		//-------------------------------------------------------------------
		// This function generates 3D quads at the survey node points
		// that would be connected to make a histogram rendering ribbon 
		// in a complex geometry is in place.
		// The set of quads are then presented to a graphics stream for
		// either on screen rendering, live 3D object creation or segect 
		// for graphics stream output
		//-------------------------------------------------------------------
		public static void Draw(IDownholeDisplay options, SegmentReading[] readings,
			IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg, double sectionVerticalExageration)
		{
			// The "as" cast gives null for any other display type, and CreateHistogram then throws
			// on the first options access.
			CreateHistogram(options as DownholeHistogramDisplay, readings, outputGS,
			  sectionPlanes, seg, sectionVerticalExageration);
		}

		#region private functions

		//
		// Makes the histogram lines for the Downhole mapper
		//
		//-------------------------------------------------------
		// INPUT
		// [in] reading:
		//		Survey point array array of the survey segments
		//	    Data value read from the mapped object like see file
		//		or filter alias etc etc
		// [in] sectionPlane
		//		Main section plane vector: the normal is the facing normal
		//		only in one plane mapping.  The entire plane is the mapping
		//		plane normal in Multi plane mapping.
		// [in] scale
		//		1.0 in meters at 1:5000
		// [in]	offset
		//		distance to plot from the stemline
		// [in] val
		//		the value to plot at the point. Check that magnintude 
		//		and any scale needs have been preapplied
		// [in] plotSide
		//		Hanging wall or footwall (-1 or +1)
		// 
		// OUTPUT
		// [output] points
		//		It is a set of 4 3D points per quadd required 
		//		to draw a histogram rect
		//-------------------------------------------------------
		private static void CreateHistogram(DownholeHistogramDisplay options,
			SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg, double sectionVerticalExageration)
		{
			Survey3D[] pts = seg.Survey;
			double plotValue = 0.0;
			Legend legend = null;
			MIBrush defaultBrush = new MIBrush(options.BrushClause);
			MIPen defaultPen = new MIPen(options.PenClause);

			double mapScale = options.MapScale;
			// A non-positive offset plots on side +1 and a positive offset on side -1; the
			// offset's magnitude is applied separately below.
			double plotSide = (options.Offset <= 0) ? 1 : -1;
			double facing = ((DownholePlotSide)(int)options.PlotSide == DownholePlotSide.Hangingwall) ? -1 : 1;

			const double MM_TO_M = 1.0 / 1000.0;
			if (plotSide == 1)
			{
				// On side +1 the facing flips, so the bars grow in the same screen direction
				// relative to the offset side for either offset sign.
				facing *= -1;
			}

			//this is to convert the amount from mm into m
			double horizScale = options.Scale * mapScale * MM_TO_M;
			// Scale and offset are in mm on paper. At MapScale 5000, an offset of 2 gives 2 * 5000
			// / 1000 = 10 m from the trace.
			double offset = Math.Abs(options.Offset) * mapScale * MM_TO_M;

			// When min >= max, no capping is done, for example when both are zero.
			bool bNoRange = (options.MinDisplayValue >= options.MaxDisplayValue);

			// With no colour pattern, every bar uses the default pen and brush.
			if ((null != options.ColorPattern) && (options.ColorPattern.Length > 0))
				legend = new Legend(options.ColorPattern);

			// This is the last usable perpendicular, shared across all readings. It starts as the
			// unit X axis with length 1 so that a degenerate first segment still has a direction.
			Vector3AndLength VL = new Vector3AndLength(1, 0, 0, 1);

			List<GSPoint3D> points = new List<GSPoint3D>();

			// This reads readings[0] below, so an empty readings array throws.
			int nBottom = readings.Length;
			int decimationDivider = options.Decimation;
			// we start on segment 2 so the first point of segment 1 is after it which means the first point
			// is able to connect for the line to be continous rather than a line at the top of the hole
			Survey3D a_point = readings[0].Points[0];

			//--------------------------------------
			// Loop over all the surveyed intervals
			//--------------------------------------
			for (int i = 0; i < nBottom; i++)
			{
				// The decimation counter runs from 1 to Decimation. Only the reading where the
				// counter resets is read, and the readings between reuse its value and style.
				SegmentReading reading = readings[i];

				// have we enough points to make a polygon? 
				if ((false == options.UseDecimation) ||
					(options.UseDecimation && decimationDivider == options.Decimation) ||
					DPoint3D.Distance(a_point, reading.Points[0], sectionVerticalExageration) > double.MaxValue)
				{
					// The distance test compares against double.MaxValue, so it is never true.
					// Output is flushed only when decimation is off or the counter has wrapped.
					// With decimation off, every reading becomes its own polygon.
					WriteOutput(outputGS, points, options.Slot, plotValue);

					// reset: we have just done a new line or the divider is in no decimation mode
					if (options.UseDecimation)
						decimationDivider = options.Decimation;
				}
				bool readValue = true;
				if (options.UseDecimation)
				{
					if (decimationDivider == options.Decimation)
					{
						decimationDivider = 1;
					}
					else
					{
						decimationDivider++;
						readValue = false;
					}
				}

				if (readValue)
				{
					// Only the first field value is plotted. A value that cannot be converted
					// throws here.
					plotValue = Convert.ToDouble(reading.FieldValues[0]);

					//
					// Check if we want to cap any of the data as we need to store a null value for numerical values
					if (false == bNoRange)
					{
						if (plotValue < (double)options.MinDisplayValue)
						{
							plotValue = (double)options.MinDisplayValue;
						}
						else if (plotValue > (double)options.MaxDisplayValue)
						{
							plotValue = (double)options.MaxDisplayValue;
						}
					}

					if (options.LogTransform)
					{
						if (plotValue > 0)
						{
							// Capping runs before the log. A min of 10 would become a plotted bar
							// of 1.
							plotValue = Math.Log10(plotValue);
						}
						else
						{
							// A value of zero or less gets the raw MinDisplayValue, not its log.
							plotValue = (double)options.MinDisplayValue;
						}
					}

					// The style is set before the rectangle is built, so the polygon written at
					// the next flush uses the style of the latest value read.
					SetOuputStyle(outputGS, plotValue, legend, defaultPen, defaultBrush);
				}

				int idisplay_sp = 0;
				if (1 < sectionPlanes.Length)
				{
					// The segment's plane ID is used only when several planes exist. With a single
					// plane, index 0 is always used.
					idisplay_sp = seg.SectionPlaneID;
				}

				//
				// Create a set of 3D points that form the segments
				//
				CreateHistogramRect(reading, sectionPlanes[idisplay_sp], points, plotValue, plotSide,
				  horizScale, offset, facing, pts, VL);

				// last point of this segment
				int numsegpts = reading.Points.Length;
				// This keeps the reading's end point for the distance test against the next
				// reading's start.
				a_point = reading.Points[numsegpts - 1];
			}
			WriteOutput(outputGS, points, options.Slot, plotValue);
		}

		static void WriteOutput(IGraphicsStream outputGS, List<GSPoint3D> points, int slot, double plotValue)
		{
			// A polygon needs at least two points. Smaller buffers are kept and stay in the buffer
			// for the next call.
			if (points.Count > 1)
			{
				var metadata = new System.Collections.ArrayList();
				metadata.Add(slot);
				metadata.Add(plotValue);
				// This closes the ring by repeating the first point before output.
				points.Add(new GSPoint3D(points[0].X, points[0].Y, points[0].Z));
				outputGS.Polygon3D(points.ToArray(), metadata);
				points.Clear();
			}
		}

		/// <summary>
		/// The legend looks up the transformed, capped value. If no range matches, the defaults are
		/// used.
		/// </summary>
		static void SetOuputStyle(IGraphicsStream outputGS, double value, Legend legend, MIPen defaultPen, MIBrush defaultBrush)
		{
			MIBrush brush;
			MIPen pen;
			if (null != legend)
			{
				//
				// We have some numeric value that we can work with
				//
				Legend.LegendEntry legendEntry = legend.Matching(value);
				if (null != legendEntry)
				{
					pen = legendEntry.Pen;
					brush = legendEntry.Brush;
				}
				else
				{
					pen = defaultPen;
					brush = defaultBrush;
				}
			}
			else
			{
				pen = defaultPen;
				brush = defaultBrush;
			}

			// Apply to both pen and fill so we always have an outline
			outputGS.FillPattern = brush.Pattern;
			outputGS.FillForegroundColor = brush.Foreground;
			outputGS.FillBackgroundColor = brush.Background;
			// For example, a pen width of 1 becomes 20 here. Line graphs pass the width through
			// unscaled.
			outputGS.PenWidth = pen.Width * 10 + 10;
			outputGS.PenPattern = pen.Pattern;
			outputGS.PenColor = pen.Foreground;
		}

		//
		// This function generates histogram rects - one per input reading (called as part of a loop presumably).
		// Input reading must be a db row with a value and points for the section reading.
		// It outputs 4 points that hopefully correctly generate a rect which will be filled with the "value" corresponding colour
		//
		// NOTE: It outputs in a weird order; [x][x+1][x+y][x+y+1]. very weird.
		//
		static void CreateHistogramRect(SegmentReading reading, Plane sectionPlane, List<GSPoint3D> points, double plotValue,
		  double plotSide, double horizScale, double offset, double facing, Survey3D[] pts, Vector3AndLength VL)
		{
			// for each of the survey points - no need since more than two has been removed at preprocessing and some others looped
			int numsegpts = reading.Points.Length;
			// Each pair of consecutive points yields one quad. A reading with fewer than two
			// points adds nothing.
			for (int pt = 1; pt < numsegpts; pt++)
			{
				Vector3 segNormal = new Vector3(
				  reading.Points[pt - 1].X - reading.Points[pt].X,
				  reading.Points[pt - 1].Y - reading.Points[pt].Y,
				  reading.Points[pt - 1].Z - reading.Points[pt].Z);
				// Crossing the segment direction with the plane normal gives the in-plane
				// perpendicular along which the bars are offset.
				Vector3 var = segNormal.CrossProduct(sectionPlane.Normal);

				double varX = plotSide * var.X;
				double varY = plotSide * var.Y;
				double varZ = plotSide * var.Z;
				double varLength = Math.Sqrt(varX * varX + varY * varY + varZ * varZ);

				// in the case of a continous line something has gone wrong - happens in the 0 thickness
				// zone/point due to a vertical step or offset change. In such a case, we move up to 
				// the previous segment and calculate off that information before reverting back to it
				// if and when we can - should/ is normal
				if (varLength < 1e-09)
				{
					Survey3D post, pre;
					// This falls back to the survey segment containing this point when the
					// reading's own segment is too short or parallel to the normal.
					Desurvey.Utilities.GetPointSurveySegment(reading.Points[pt], pts, out pre, out post);
					if (null != post && null != pre)
					{
						segNormal = new Vector3(
						  pre.X - post.X,
						  pre.Y - post.Y,
						  pre.Z - post.Z);
						var = segNormal.CrossProduct(sectionPlane.Normal);

						varX = plotSide * var.X;
						varY = plotSide * var.Y;
						varZ = plotSide * var.Z;
						varLength = Math.Sqrt(varX * varX + varY * varY + varZ * varZ);
					}
				}

				if (varLength < 1e-09)
				{
					// If the fallback also fails, the last good perpendicular from VL is reused,
					// and a good one replaces it for later segments.
					varX = VL.A;
					varY = VL.B;
					varZ = VL.C;
					varLength = VL.D;
				}
				else
				{
					VL.A = varX;
					VL.B = varY;
					VL.C = varZ;
					VL.D = varLength;
				}

				if (varLength != 0)
				{
					// Dividing by varLength turns the unnormalised perpendicular into distances in
					// metres: base at the offset, top at offset + value * horizScale * facing.
					double lengthBase = offset / varLength;
					double lengthMeasure = (offset + plotValue * horizScale * facing) / varLength;

					GSPoint3D a_pt = new GSPoint3D(
					  reading.Points[pt - 1].X + (varX * lengthBase),
					  reading.Points[pt - 1].Y + (varY * lengthBase),
					  reading.Points[pt - 1].Z + (varZ * lengthBase));

					GSPoint3D b_pt = new GSPoint3D(
					  reading.Points[pt - 1].X + (varX * lengthMeasure),
					  reading.Points[pt - 1].Y + (varY * lengthMeasure),
					  reading.Points[pt - 1].Z + (varZ * lengthMeasure));

					//Clockwise
					GSPoint3D c_pt = new GSPoint3D(
					  reading.Points[pt].X + (varX * lengthBase),
					  reading.Points[pt].Y + (varY * lengthBase),
					  reading.Points[pt].Z + (varZ * lengthBase));

					GSPoint3D d_pt = new GSPoint3D(
					  reading.Points[pt].X + (varX * lengthMeasure),
					  reading.Points[pt].Y + (varY * lengthMeasure),
					  reading.Points[pt].Z + (varZ * lengthMeasure));

					//Polygon does not need closing.  If it does then use good pointer handling as this one doesn't
					int crtIdx = points.Count;

					// The first quad is stored as base-top-top-base (a, b, d, c), so its tops sit
					// in the middle and its bases at the ends.
					if (0 == crtIdx)
					{
						points.Add(a_pt);
						points.Add(b_pt);
						points.Add(d_pt);
						points.Add(c_pt);
					}
					else
					{
						// just add the d_pt and the c_pt to close the poly 
						// at the same location for the next segment
						int halfPoints = (crtIdx - 2) >> 1; // size is 1 larger than the actual
						// Inserting at the middle adds the new top next to the previous tops and
						// the new base next to the previous bases. This keeps a single ring that
						// runs down the tops and back up the bases. For example, at count 4,
						// halfPoints is 1, and the points are inserted at indices 3 and 4.
						points.Insert(crtIdx - halfPoints, d_pt);
						points.Insert(crtIdx - halfPoints + 1, c_pt);
					}
				}
			}
		}
		#endregion
	}
}
