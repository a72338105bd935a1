using System;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Enum class that identifies the vertical alignment of a 
	/// board, chart, or other shape... like a title that should show
	/// up on the TOP, in the CENTER, or on the BOTTOM side of the shape.
	///
	/// When used in a call to a shape's Draw() method, AlignV refers to
	/// the shape's bounding box - not the page
	/// </summary>
	public enum AlignV
	{
		/// <summary>
		/// Identifies positioning relative to the TOP of the page or the shape's bounds
		/// </summary>
		Top,
		/// <summary>
		/// Identifies positioning in the CENTER of the page or the shape's bounds
		/// </summary>
		Center,
		/// <summary>
		/// Identifies positioning relative to the BOTTOM of the page or the shape's bounds
		/// </summary>
		Bottom,
	}
}
