namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// This class is implemented typically by a downhole type requiring
	/// a single hole ID AND a single Field (like a histogram, pie chart, or bar chart) - requires the previous interfaces, too
	/// </summary>

	public interface ISingleHoleSingleFieldDownholeLog:ISingleHoleDownholeLog,IDownholeLog,IZLocated
	{
		/// <summary>
		/// This is the FIELD name to use for numerical plotting, and the like
		/// </summary>
		string PlotField { get; set; }
		/// <summary>
		/// Changes how null values are handled in the downhole log
		/// </summary>
		NullHandlingOptions NullHandling
		{ get; set; }
	}
}
