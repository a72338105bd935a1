namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Implemented if the zoom percentage
	/// is used to attenuate font sizes.
	/// </summary>
	public interface IFontScaleProvider
	{
		/// <summary>
		/// Zoom percentage, 1 is 100%
		/// </summary>
		double Zoom { get; }
	}
}
