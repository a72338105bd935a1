namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// An enum class that allows the user to select
	/// </summary>
	public enum FillType
	{
		/// <summary>
		/// There is no fill for this pie slice, bar, point, or other
		/// </summary>
		None,
		/// <summary>
		/// A simple solid color fill
		/// </summary>
		Solid,
		/// <summary>
		/// A brush fill - similiar to the Windows brush (like a halftone matrix)
		/// </summary>
		Brush,
		/// <summary>
		/// An X-directional gradient fill. That is, the color changes across the shape
		/// as the x-value changes.
		/// </summary>
		GradientByX,
		/// <summary>
		/// A Y-directional gradient fill. That is, the color changes across the shape
		/// as the y-value changes.
		/// </summary>
		GradientByY,
		/// <summary>
		/// A Z-directional gradient fill. That is, the color changes across the shape
		/// as the z-value changes.  Typically this is used for downhole charts, where
		/// Z is tied to depth, but it could also be a height above topography
		/// which in a downhole log is the same as using depth.
		/// </summary>
		GradientByZ,
	}
}
