/*
 * Mutable two-dimensional point with double coordinates, built by the graphics stream's float and
 * double overloads.
 */
using Galrono.Core.Geometry;

namespace Galrono.GraphicsStream
{
	public class GSPoint :IGSPoint
	{
		protected double _X;
		protected double _Y;
		public double X
		{
			set 
			{
				_X = value;
			}
			get
			{
				return _X;
			}
		}
		public double Y
		{
			set 
			{
				_Y = value;
			}
			get
			{
				return _Y;
			}
		}
		/// <summary>
		/// Leaves both coordinates at zero.
		/// </summary>
		public GSPoint()
		{
			//No operation.
		}
		public GSPoint(double x, double y)
		{
			_X = x;
			_Y = y;
		}
	}
}
