namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// This class is implemented typically by a downhole type requiring
	/// a single hole ID - requires the previous interface, too
	/// </summary>
	public interface ISingleHoleDownholeLog:IDownholeLog
	{
		/// <summary>
		/// The holeID for the single downhole log
		/// </summary>
		string HoleID { get; set; }
	}
}
