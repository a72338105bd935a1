using System.Drawing;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies those controls that are able to take advantage of downhole color tables
	/// (downhole downhole charts for example)
	/// </summary>
	public interface IColorTableConsumer
	{
		/// <summary>
		/// The name of the color Table,if the item
		/// adheres to the ColorTable FillType
		/// </summary>
		string ColorTable { get; set; }
		/// <summary>
		/// Identifies the external table used as a source
		/// when downhole color tables are used
		/// </summary>
		string ColorTableSourceTable { get; set; }

		/// <summary>
		/// Identifies the field in the source table
		/// used as a source when downhole color tables
		/// are used.
		/// </summary>
		string ColorTableSourceField { get; set; }

		/// <summary>
		/// The type of fill to apply to downhole faces
		/// </summary>
		DownholeFillType FillType { get; set; }
		/// <summary>
		/// Identifies the color to fill downhole faces with
		/// (only used when 'FillType' is set to 'SolidColor')
		/// </summary>
		Color FillColor { get; set; }
		/// <summary>
		/// The color to use for a downhole border (Used only if there is
		/// a border, obviously)
		/// </summary>
		Color ForeColor { get; set; }
	}
}
