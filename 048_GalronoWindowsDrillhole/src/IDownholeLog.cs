using System.Data.Common;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// This class is implemented typically by a downhole log type
	/// needed for zooming and updates
	/// </summary>
	public interface IDownholeLog
	{
		/// <summary>
		/// The 'from' field (depth)
		/// </summary>
		string DepthFromField { get; set; }
		/// <summary>
		/// The 'to' field (depth)
		/// </summary>
		string DepthToField { get; set; }
		/// <summary>
		/// The name of the field in the table that holds
		/// the holeID values
		/// </summary>
		string HoleIDField { get; set; }

		/// <summary>
		/// The table name
		/// (NOTE: we need to put table name here, but we can't assume
		/// that all the information we are manipulating is tables obtained
		/// from a database.)
		/// </summary>
		string Table { get; set; }
		/// <summary>
		/// The LogView containing foreign tables
		/// </summary>
		LogView LogView { get;  set; }

		
	}
}
