using Galrono.Core.Geometry;

namespace Galrono.GraphicsStream
{
	/// <summary>
	/// A 2D point passed down a graphics stream.
	/// </summary>
	public interface IGSPoint : IPoint2D
	{
	}
}
