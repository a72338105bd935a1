using System;

namespace Galrono
{
	/// <summary>
	/// A transform performed on a 2D image or object.  Can be used to calculate transformation matrices too.
	/// </summary>
	public class Transform2D
	{
		/// <summary>
		/// Transform a point by rotation.
		/// </summary>
		/// <param name="x">X-coordinate</param>
		/// <param name="y">Y-coordinate</param>
		/// <param name="angleDeg">Angle (degrees)</param>
		public static void Project ( ref double x, ref double y, double angleDeg )
		{
			// Rotation only, with no shift.
			Project ( ref x, ref y, angleDeg, 0.0, 0.0 );
		}
		/// <summary>
		/// Transform a point by rotation and translation (Assumes a scaling factor of 1.0 for X and Y scaling)
		/// </summary>
		/// <param name="x">X-coordinate</param>
		/// <param name="y">Y-coordinate</param>
		/// <param name="angleDeg">Angle (degrees)</param>
		/// <param name="translateX">X-axis shift</param>
		/// <param name="translateY">Y-axis shift</param>
		public static void Project ( ref double x, ref double y, double angleDeg, double translateX, double translateY )
		{
			// Unit scale and unit shear keep the combined formula a pure rotation plus shift.
			Project ( ref x, ref y, 1.0, 1.0, 1.0, 1.0, angleDeg, translateX, translateY );
		}
		/// <summary>
		/// Transform a point by scaling, shearing, rotation and translation.
		/// </summary>
		/// <param name="x">X-coordinate</param>
		/// <param name="y">Y-coordinate</param>
		/// <param name="scaleX">X-axis scaling factor</param>
		/// <param name="scaleY">Y-axis scaling factor</param>
		/// <param name="shearX">X-axis shear factor</param>
		/// <param name="shearY">Y-axis shear factor</param>
		/// <param name="angleDeg">Angle (degrees)</param>
		/// <param name="translateX">X-axis shift</param>
		/// <param name="translateY">Y-axis shift</param>
		public static void Project ( ref double x, ref double y, double scaleX, double scaleY, double shearX, double shearY, double angleDeg, double translateX, double translateY )
		{
			double tmpX, tmpY;

			// Convert angle to radians
			double angleRad = angleDeg*( Math.PI/180.0 );
			// The rotation terms are multiplied by the scale and shear factors rather than
			// composed as separate matrices, so with all four factors at 1.0 this is a plain
			// rotation: rotating (1, 0) by 90 gives about (0, -1) before translation.
			tmpX = scaleX*Math.Cos(angleRad)*x + shearX*Math.Sin(angleRad)*y + translateX;
			tmpY = -shearY*Math.Sin(angleRad)*x + scaleY*Math.Cos(angleRad)*y + translateY;

			// Both results are computed into temporaries first because the second formula still
			// needs the original x.
			x = tmpX;
			y = tmpY;
		}
		/// <summary>
		/// Get the anti-clockwise rotation angle between two points.
		/// </summary>
		public static double GetRotation ( double dX1, double dY1, double dX2, double dY2 )
		{
			double dX = dX2-dX1;
			double dY = dY2-dY1;
			// Math.Atan only returns -90..90 degrees, so the quadrant branches below fold the
			// result into 0..360; dX of zero gives a dY/dX of plus or minus infinity, or NaN when
			// both points coincide.
			double dAngle = Math.Atan(dY/dX)*57.29577951;
			if ( dX < 0.0 && dY >= 0.0 )
			{
				dAngle = 180.0+dAngle;
			}
			else if ( dX < 0.0 && dY < 0.0 )
			{
				dAngle = 180.0+dAngle;
			}
			else if ( dX > 0.0 && dY < 0.0 )
			{
				dAngle = 360.0+dAngle;
			}
			// Converting to 90 minus the angle measures from the Y axis: a step of (1, 1) gives
			// 45, and a step of (0, 1) gives 0.
			dAngle = 90.0-dAngle;
			if ( dAngle > 360.0 ) dAngle -= 360.0;
			else if ( dAngle < 0.0 ) dAngle += 360.0;
			return dAngle;
		}
	}
}
