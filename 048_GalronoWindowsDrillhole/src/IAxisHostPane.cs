using System.Drawing;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// Interface for a Control that needs to be able to provide a XAxis and YAxis.
	/// Any control that implements <see cref="ViewSeries" /> must also implement this
	/// interface.
	/// </summary>

	public interface IAxisHostPane
	{
		/// <summary>
		/// The PaintBounds holds the rectangle that the axes and the content bounds inhabit. 
		/// <see cref="XAxis" /> and <see cref="YAxis" />: hold the axes. Content Bounds on the ICanvasSeries 
		/// are bound by these sides.
		/// </summary>
		RectangleF AxisRect { get; }
		/// <summary>
		/// The XAxis is a common x-axis shared by all pane views for a host pane.
		/// This is really a layout idiom, representing the icing. View bounds are Panel bounds
		/// less the axis. This IAxisHostPane holds the PaintBounds (which is less the borders),
		/// and this property, YAxis holds the axes that will be painted.
		/// Controls that implement IAxisHostPane must hold and provide this property.
		/// They are not settable: if created within the class.
		/// </summary>
		XAxis XAxis { get; }
		/// <summary>
		/// The YAxis is a common y-axis shared by all pane views for a HostPane.
		/// This is really a layout idiom, representing the icing. View bounds are Panel bounds
		/// less the axis. This HostPaneContainer holds the PaintBounds (which is less the borders),
		/// and this property, YAxis holds the axes that will be painted.
		/// Controls that implement IAxisHostPane must hold and provide this property. They are not 
		/// settable: if created within the class.
		/// </summary>
		YAxis YAxis { get; }
		/// <summary>
		/// Port of the Panel's Width property
		/// </summary>
		int Width { get; }
		/// <summary>
		/// Port of the Panel's Height property
		/// </summary>
		int Height { get; }

		/// <summary>
		/// Port of the Control's CreateGraphics method
		/// </summary>
		/// <returns>Graphics object</returns>
		Graphics CreateGraphics();

		/// <summary>
		/// Call this when ranges on the XAxis or YAxis have changed.
		/// The ViewSeries will size their views. This is also responsible for drawing the
		/// axes on the HostPane.
		/// </summary>
		/// <param name="g">Graphics device</param>
		void AxisChange(Graphics g);
	}
}
