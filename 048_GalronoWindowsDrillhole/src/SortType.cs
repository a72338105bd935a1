namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Created by the <see cref="CanvasPane.ScaleRange>" procedures so that 
	/// a series can be sorted by y-value or x-value
	/// </summary>
	public enum SortType
	{
		/// <summary>
		/// Sort to y-numeric order, lowest y first
		/// </summary>
		YValues,
		/// <summary>
		///  Sort to x order
		/// </summary>
		XValues,
	}
}
