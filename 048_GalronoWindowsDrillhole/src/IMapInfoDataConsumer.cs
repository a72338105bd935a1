using System.Windows.Forms;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Identifies those LogShape types (mostly SingleHoleLog types) that have a need for
	/// a MapInfo connection for data.  
	/// </summary>
	public interface IMapInfoDataConsumer
	{
		/// <summary>
		/// The MapInfo connection providing data
		/// </summary>
		MIConnection MIConnection { get; set; }
	}
}
