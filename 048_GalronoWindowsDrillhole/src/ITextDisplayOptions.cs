using System.Drawing;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// This interface provides uniform signatures for Text Shape objects
	/// that want to be able to change their display properties.  (If a downhole
	/// log type of control wants to use this functionality is another issue)
	/// </summary>
	public interface ITextDisplayOptions
	{
		/// <summary>
		/// Provides an angle of inclination (degrees)
		/// for the text label
		/// </summary>
		double OrientationDeg { get; }
		/// <summary>
		/// Identifies a font to use for the title
		/// (Title and defined in that text object, but
		/// we're reaching agreement here that the display
		/// options for a text type is larger than the string it
		/// contains - applies generically to the text shape)
		/// </summary>
		Font TitleFont { get; }
	}
}
