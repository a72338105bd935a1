namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Allows certain objects to identify themselves as not being
	/// visible in the screen view, but only in the print view.
	/// </summary>
	public interface IOptionDisplay
	{
		/// <summary>
		/// If this object is only visible in the print view mode, if true
		/// this object will not be rendered in the control's screen view.
		/// </summary>
		bool PrintViewOnly { get ; }
	}
}
