namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// These fill types are used specifically for downhole log Faces
	/// </summary>
	public enum DownholeFillType
	{
		/// <summary>
		/// No fill at all (either no border or the area DOES NOT have any intra-level grid lines)
		/// </summary>
		None,
		/// <summary>
		/// A simple solid color fill
		/// </summary>
		SolidColour,
		/// <summary>
		/// An extended colour fill based on a color reference table
		/// </summary>
		ColorTable,
	}
}
