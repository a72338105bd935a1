using Galrono.Core.Geometry;

namespace Galrono.GraphicsStream
{
	/// <summary>
	/// A 3D point passed down a graphics stream; a projection hands it on as a 2D point.
	/// </summary>
	public interface IGSPoint3D : IPoint3D, IGSPoint
	{
	}
}
