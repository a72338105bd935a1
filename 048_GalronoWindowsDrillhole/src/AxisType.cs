namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// A special enum class identifies the type of values to be displayed along a certain axis
	/// (x-axis or y-axis)
	/// </summary>
	public enum AxisType 
	{
		/// <summary>
		/// For numeric values and a general linear or arithmetic scale
		/// </summary>
		Linear,
		/// <summary>
		/// For numeric values that should be displayed as powers of 10.  In this case the Scale
		/// Min and Max values will be displayed accordingly (e.g. Min=2 would be displayed as 1000 and
		/// Max=5 would be displayed as 100,000).
		/// </summary>
		Log,
		/// <summary>
		/// Used for dates and times.  Typically these values are stored in the database
		/// as the number of days since January 1, 1900 and this allows us to consistently
		/// scale the axis over different time periods.
		/// </summary>
		Date,
		/// <summary>
		/// Used for text-based or non-quantitative data.  A 'text axis' has an ordinal value (discussed
		/// in 'ordinal') and also a text value associated with each position.  For example, for a
		/// bar chart the ordinal might indicate the position along the axis (i.e. the order, going left
		/// to right, the bars show up) and the text value is displayed as the label for that position
		/// on the axis.  The associated text and ordinal value are always kept together.
		/// </summary>
		Text,
		/// <summary>
		/// Used in conjuction with the 'text' axis.  The ordinal is a 1-based numeric value indicating
		/// the position along the axis for a bar chart.  However, for a pie chart the ordinal indicates
		/// the position of the start of a slide (arranged in order from 12, or straight up from the center,
		/// going clockwise).  So, an ordinal of '3' would be a slice that starts 90 degrees from baseline.
		/// </summary>
		Ordinal,
	}
}
