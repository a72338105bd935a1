namespace Graphing
{
	/// <summary>
	/// Horizontal value axis along the bottom of the axis rectangle.
	/// </summary>
	public class XAxis : Axis
	{
		public XAxis() : this("X Axis") { }

		public XAxis(string title) : base(title)
		{
			_isVisible = XAxis.Default.IsVisible;
			_isZeroLine = XAxis.Default.IsZeroLine;
		}

		public XAxis(XAxis rhs) : base(rhs) { }

		public object Clone() { return new XAxis(this); }

		public new struct Default
		{
			public static bool IsVisible = true;
			public static bool IsZeroLine = false;
		}

		/// <summary>
		/// The shift, in pixels, that moves the X axis up to Y = cross; zero when not crossed.
		/// </summary>
		internal override float CalcCrossShift(IGraphDisplay pane)
		{
			if (IsCrossed(pane))
				return ((YAxis)pane.YAxis).Transform(_cross) - ((YAxis)pane.YAxis).MinPix;
			return 0.0f;
		}

		internal override bool IsCrossed(IGraphDisplay pane)
		{
			return !_crossAuto && _cross > pane.YAxis.Min && _cross < pane.YAxis.Max;
		}
	}
}
