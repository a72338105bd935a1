namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies a LogShape as supporting 'font scaling''.  That is, increasing (or decreasing) the
	/// size of the font with respect to the zoom level.
	/// </summary>
	public interface IFontScale
	{
		/// <summary>
		/// A floating point value that scales the font size
		/// </summary>
		float FontScale { get; set; }
	}
}
