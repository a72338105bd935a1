using System;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies a LogShape as having XLocations, which are usually non-numeric values
	/// (like Sample IDs) that when sent to the control declare the available domain
	/// along with the absolute distances of the values.  This interface is required
	/// of LogShapes that are used in a DualAxisCanvasPane so that the control can
	/// determine the required ranges for zooming.
	/// </summary>
	public interface IXLocated
	{
		/// <summary>
		/// The minimum x-value
		/// </summary>
		double BoundsMinX { get; set; }
		/// <summary>
		/// The maximum x-value
		/// </summary>
		double BoundsMaxX { get; set; }
		/// <summary>
		/// Called whenever the data assigned affect definition
		/// of intervals (i.e. you've changed a HoleID, or something that
		/// impacts adjusting max/mins
		/// </summary>

		event EventHandler GeoLocationChanged;
	}
}
