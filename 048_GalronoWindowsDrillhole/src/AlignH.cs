using System;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Enum class that identifies the horizontal alignment of a 
	/// board, chart, or other shape... like a title that should show
	/// up on the LEFT, in the CENTER, or on the RIGHT side of the shape.
	///
	/// When used in a call to a shape's Draw() method, AlignH refers to
	/// the shape's bounding box - not the page
	/// </summary>
	public enum AlignH
	{
		/// <summary>
		/// Identifies positioning relative to the LEFT of the page or the shape's bounds
		/// </summary>
		Left,
		/// <summary>
		/// Identifies positioning in the CENTER of the page or the shape's bounds
		/// </summary>
		Center,
		/// <summary>
		/// Identifies positioning relative to the RIGHT of the page or the shape's bounds
		/// </summary>
		Right,
	}
}
