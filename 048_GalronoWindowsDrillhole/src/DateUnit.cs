namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// When an axis is set to have a 'Date' type, sometimes it is
	/// useful to set the scaled Text to use the number of months, or
	/// number of years.
	/// </summary>
	public enum DateUnit
	{
		/// <summary>
		/// Valus are year numbers (i.e. 2006, 2007, 2007...)
		/// </summary>
		Year,
		/// <summary>
		/// Values are month numbers (1=january, 2=february, etc.)
		/// </summary>
		Month,
		/// <summary>
		/// Values are day numbers (1-31)
		/// </summary>
		Day,
		/// <summary>
		/// Values are 0-23
		/// </summary>
		Hour,
		/// <summary>
		/// Values are 0 - 60.
		/// </summary>
		Minute,
		/// <summary>
		/// Values are 0 - 60.
		/// </summary>
		Second,
	}
}
