using System;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies a LogShape as having ZLocations, which are usually non-numeric values
	/// (like Sample IDs) that when sent to the control declare the available domain
	/// along with the absolute distances of the values.  This interface is required
	/// of LogShapes that are used in a DualAxisCanvasPane so that the control can
	/// determine the required ranges for zooming.
	/// </summary>
	public interface IZLocated
	{
		/// <summary>
		/// The minimum z-value
		/// </summary>
		double BoundsMinZ { get; set; }
		/// <summary>
		/// The maximum z-value
		/// </summary>
		double BoundsMaxZ { get; set; }

		/// <summary>
		/// Called whenever the data assigned affect definition
		/// of intervals.
		/// (i.e. you've changed a HoleID, or something that
		/// impacts adjusting max/mins)
		/// </summary>
		event EventHandler GeoLocationChanged;
	}
}
