namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies where a structure is aligned with respect to its
	/// parent or surroudinding items.  For example, borders for downhole
	/// faces are specified as Inside, Center, or Outside, which identifies where
	/// the border is placed 'relative' to the face itself.
	/// </summary>
	public enum AlignP
	{
		/// <summary>
		/// Identifies an 'in' position
		/// </summary>
		Inside,
		/// <summary>
		/// Identifies the center of something, such as the current face,
		/// or the main drawing area.
		/// </summary>
		Center,
		/// <summary>
		/// Identifies the outside of a shape
		/// </summary>
		Outside,
	}
}
