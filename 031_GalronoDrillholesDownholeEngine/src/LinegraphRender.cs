using System;
using System.Collections.Generic;
using Galrono.GraphicsStream;
using Galrono.Core.Geometry;
using Galrono.Core.Geometry.ThreeD;
using Galrono.Drillholes.Desurvey;

namespace Galrono.Drillholes.Downhole.Engine
{
	/// <summary>
	/// Draws a line graph: one point per trace segment, placed at the midpoint and pushed out by
	/// offset plus scaled value.
	/// </summary>
	internal class LinegraphRender
	{
		//-------------------------------------------------------------------
		// This function generates multiple 3D quads at the survey node points
		// that when combined will form the polygon ends/terminations/ambiguities
		// need to be acounted fo.  Also the value positions to form the
		// top of the histogram plot
		// that would be connected to make a histogram rendering ribbon 
		// in a complex geometry is in place.
		// The set of quads are then presented to a graphics stream for
		// either on screen rendering, live 3D object creation or segect 
		// for graphics stream output
		//-------------------------------------------------------------------
		public static void Draw(IDownholeDisplay options, SegmentReading[] readings,
			IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg, double sectionVerticalExageration)
		{
			// Any other display type becomes null here and fails on first use.
			CreateLineGraph(options as DownholeLinegraphDisplay, readings, outputGS, sectionPlanes, seg, sectionVerticalExageration);
		}

		#region private functions

		//
		// Makes the line graph pts rather than using polyline/rec trick.
		// It is normally for second phase development but is needed now
		// to support dyn mem drawing xor-ing.
		//
		//-------------------------------------------------------
		// INPUT
		// [in] reading:
		//		Survey point array for all of the survey segments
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
		//		It is a set of 3D points.
		//-------------------------------------------------------
		private static void CreateLineGraph(DownholeLinegraphDisplay options,
			SegmentReading[] readings, IGraphicsStream outputGS, Plane[] sectionPlanes, SurveySegment seg, double sectionVerticalExageration)
		{
			Survey3D[] pts = seg.Survey;
			MIPen defaultPen = new MIPen(options.PenClause);
			// A single pen is set once for the whole hole. Line graphs do not use a legend.
			SetOuputStyle(outputGS, defaultPen);
			
			double mapScale = options.MapScale;
			// The offset sign picks the side, and side +1 flips the facing, as in the histogram.
			double plotSide = (options.Offset <= 0) ? 1 : -1;
			double facing = ((DownholePlotSide)(int)options.PlotSide == DownholePlotSide.Hangingwall) ? -1 : 1;

			const double MM_TO_M = 1.0 / 1000.0;
			if (plotSide == 1)
			{
				facing *= -1;
			}

			//this is to convert the amount from mm into m
			double horizScale = options.Scale * mapScale * MM_TO_M;
			// For example, an offset of 3 mm at scale 2000 gives 3 * 2000 / 1000 = 6 m.
			double offset = Math.Abs(options.Offset) * mapScale * MM_TO_M;

			var metadata = new System.Collections.ArrayList();
			metadata.Add(options.Slot);

			Vector3AndLength VL = new Vector3AndLength(1, 0, 0, 1);
			double plotValue;
			List<GSPoint3D> points = new List<GSPoint3D>();

			// we start on segment 2 so the first point of segment 1 is after it which means the first point
			// is able to connect for the line to be continous rather than a line at the top of the hole
			Survey3D a_point = readings[0].Points[0];

			//--------------------------------------
			// Loop over all the surveyed intervals
			//--------------------------------------
			int nBottom = readings.Length;
			int decimationDivider = options.Decimation;
			for (int i = 0; i < nBottom; i++)
			{
				SegmentReading reading = readings[i];
				// de we have a very steep segment (or continous line break) at a segment point? Break the line if we do.
				if (options.ContinuousLine == false)
				{
					double dist = DPoint3D.Distance(a_point, reading.Points[0], sectionVerticalExageration);
					// The line breaks when the gap from the previous reading's end exceeds MaxGap,
					// or any gap over 0.1 mm when MaxGap is off. The distance includes vertical
					// exaggeration.
					if (options.UseMaxGap && (dist > options.MaxGap) ||
					  false == options.UseMaxGap && dist > 0.0001)
					{
						// have we enough points to make a polyline? 
						if (points.Count > 1)
						{
							outputGS.Polyline3D(points.ToArray(), metadata);
						}
						// The buffer is cleared even when it held only one point, so a lone point
						// is dropped.
						points.Clear();

						// reset: we have just done a new line
						decimationDivider = options.Decimation;
					}
				}
				if (options.UseDecimation)
				{
					if (decimationDivider == options.Decimation)
					{
						decimationDivider = 1;
					}
					else
					{
						decimationDivider++;
						// A skipped reading still moves a_point, so the gap test does not see the
						// skip as a break.
						a_point = reading.Points[reading.Points.Length - 1];
						continue;
					}
				}
				// input data
				plotValue = Convert.ToDouble(reading.FieldValues[0]);
				// A null value leaves a gap in the points, but the line is not split. The counter
				// resets so the next reading is read.
				if (plotValue == options.NumericNullValue)
				{
					decimationDivider = options.Decimation;
					continue;
				}

				//
				// Check if we want to cap any of the data as we need to store a null value for numerical values
				if (options.MinCap && (plotValue < options.MinDisplayValue))
				{
					plotValue = options.MinDisplayValue;
				}
				if (options.MaxCap && (plotValue > options.MaxDisplayValue))
				{
					plotValue = options.MaxDisplayValue;
				}
				// Values outside an uncapped limit are dropped. Capped ones were clamped above, so
				// they never reach this test.
				if (false == options.MinCap && plotValue < options.MinDisplayValue ||
					false == options.MaxCap && plotValue > options.MaxDisplayValue)
				{
					decimationDivider = options.Decimation;
					continue;
				}

				if (options.LogTransform)
				{
					if (plotValue > 0)
					{
						plotValue = Math.Log10(plotValue);
					}
					else
					{
						// As with the histogram, a value of zero or less plots at the raw minimum,
						// not its log.
						plotValue = options.MinDisplayValue;
					}
				}

				int idisplay_sp = 0;
				if (1 < sectionPlanes.Length)
				{
					idisplay_sp = seg.SectionPlaneID;
				}

				//
				// Create a set of 3D points that form the segments
				//
				CreateLine(points, reading, sectionPlanes[idisplay_sp], plotValue, plotSide,
				  horizScale, offset, facing, pts, VL);

				// last point of this segment
				int numsegpts = reading.Points.Length;
				a_point = reading.Points[numsegpts - 1];
			}

			// output whatever remains of the current line
			if (points.Count > 1)
			{
				outputGS.Polyline3D(points.ToArray(), metadata);
			}
		}

		static void SetOuputStyle(IGraphicsStream outputGS, MIPen pen)
		{
			outputGS.PenWidth = (float)pen.Width;
			outputGS.PenPattern = pen.Pattern;
			outputGS.PenColor = pen.Foreground;
		}

		//
		// This function generates lines - one per input reading (called as part of a loop presumably).
		// Input reading must be a db row with a value and points.
		//
		//
		static void CreateLine(List<GSPoint3D> points, SegmentReading reading,
		  Plane sectionPlane, double plotValue, double plotSide, double horizScale,
		  double offset, double facing, Survey3D[] pts, Vector3AndLength VL)
		{
			// for each of the survey points - no need since more than two has been removed at preprocessing and some others looped
			int numsegpts = reading.Points.Length;
			for (int pt = 1; pt < numsegpts; pt++)
			{
				// Zero-length points after the first are skipped, so duplicate nodes add no extra
				// graph points.
				if (reading.Points[pt].Length == 0.0 && pt > 1) continue;
				Vector3 segNormal = new Vector3(
				  reading.Points[pt - 1].X - reading.Points[pt].X,
				  reading.Points[pt - 1].Y - reading.Points[pt].Y,
				  reading.Points[pt - 1].Z - reading.Points[pt].Z);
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
					// Only the measure end is needed here. The line joins the tips, not the bases.
					double lengthMeasure = (offset + plotValue * horizScale * facing) / varLength;

					GSPoint3D a_pt = new GSPoint3D(
									  reading.Points[pt - 1].X + ((reading.Points[pt].X - reading.Points[pt - 1].X) / 2.0) + (varX * lengthMeasure),
									  reading.Points[pt - 1].Y + ((reading.Points[pt].Y - reading.Points[pt - 1].Y) / 2.0) + (varY * lengthMeasure),
									  reading.Points[pt - 1].Z + ((reading.Points[pt].Z - reading.Points[pt - 1].Z) / 2.0) + (varZ * lengthMeasure));

					points.Add(a_pt);
				}
			}
		}
		#endregion
	}
}
