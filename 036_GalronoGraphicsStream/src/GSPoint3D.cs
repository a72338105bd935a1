/*
 * Mutable three-dimensional point with double coordinates, which the graphics stream's 3D
 * convenience overloads build from separate coordinate values.
 */
using Galrono.Core.Geometry;

namespace Galrono.GraphicsStream
{
	public class GSPoint3D :IGSPoint3D
	{
		protected double _X;
		protected double _Y;
		protected double _Z;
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
		public double Z
		{
			set 
			{
				_Z = value;
			}
			get
			{
				return _Z;
			}
		}
		/// <summary>
		/// Leaves all three coordinates at zero.
		/// </summary>
		public GSPoint3D()
		{
			//No operation.
		}
		public GSPoint3D(double x, double y, double z)
		{
			_X = x;
			_Y = y;
			_Z = z;
		}
	}
}
