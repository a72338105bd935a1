namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Abstraction of a view axis (a vertical value axis on the side,
	/// not an annotation) 
	/// for those Panes that are scrollable and resizable and need to 
	/// control the X and Y axis range.
	/// </summary>
	public interface IValueAxis:IAxisHostPane
	{
		/// <summary>
		/// True if the value axis (the line themselves) should be displayed
		/// </summary>
		bool ShowValueAxis
		{ get; set; }
		/// <summary>
		/// If true, the axis min will adjust over content as you move
		/// around (or zoom). If false, the user has specified precise
		/// min, max, adhere to those ranges for display. Actually this
		/// adherence should also allow previous editions of the property
		/// to hang around, but that probably does not matter.
		/// </summary> 
		bool AxisAutoMin
		{ get; set; }
		/// <summary>
		/// The minimum value of this axis
		/// </summary>
		double AxisMin
		{ get; set; }
		/// <summary>
		/// If true, the axis max will adjust over content as you move
		/// around (or zoom). If false, the user has specified precise
		/// min, max, adhere to those ranges for display. Actually this
		/// adherence should also allow previous editions of the property
		/// to hang around, but that probably does not matter.
		/// </summary> 
		bool AxisAutoMax
		{ get; set; }
		/// <summary>
		/// The maximum value of this axis
		/// </summary>
		double AxisMax
		{ get; set; }

		/// <summary>
		/// If the Axis Increment is automatically calculated by the control.
		/// That usually means (and is wise to have in this case) a smart
		/// decimal adjusting mechanism to keep the precission of gridline values
		/// in track.
		/// </summary>
		bool AxisAutoIncrement
		{ get; set; }

		/// <summary>
		/// The distance between grid lines (in the same unit as Axis Min and Max)
		/// </summary>
		double AxisIncrement
		{ get; set; }

	}

}
