using System;
using System.Collections;
using System.Drawing;
using Galrono.GraphicsStream;
using XDate = ZedGraph.XDate;

namespace Graphing
{
	/// <summary>
	/// A value axis drawn along one edge of a GraphDisplay's axis rectangle: PickScale chooses the
	/// range and step, SetupScaleData maps values to pixels, Draw and Export write the line, tics,
	/// labels and title in the axis's own frame (set up by SetTransformMatrix: x along the axis,
	/// y outward). Without a subclass it is the Z axis, which is never drawn flat.
	/// </summary>
	public class Axis : IAxis
	{
		/// <summary>
		/// These static fields are shared by all axes. A change affects every axis built
		/// afterwards, and TargetSteps is read on each PickScale.
		/// </summary>
		public struct Default
		{
			public static bool IsVisible = true;
			public static bool IsZeroLine = false;
			public static int TargetSteps = 7;
			public static int TargetMinorSteps = 5;
			/// <summary>An automatic minimum drops to zero when it is within this share of the range.</summary>
			public static double ZeroLever = 0.25;
		}

		protected string _title;
		protected bool _isVisible = Default.IsVisible;
		protected bool _isZeroLine = Default.IsZeroLine;
		protected FontSpec _scaleFontSpec = new FontSpec("Arial", 8.0f);
		protected FontSpec _titleFontSpec = new FontSpec("Arial", 10.0f);
		protected double _cross;
		protected bool _crossAuto = true;

		protected double _min, _max = 1, _step = 0.1, _minorStep = 0.02;
		protected int _scaleMag;
		protected float _minPix, _maxPix;
		private PropertyBag _userProperties = new PropertyBag();

		public Axis() : this("") { }

		public Axis(string title)
		{
			_title = title;
			MinAuto = MaxAuto = StepAuto = ScaleMagAuto = true;
			IsTic = IsShowTitle = IsInsideTic = IsOppositeTic = IsMinorInsideTic = IsMinorOppositeTic = true;
			TicSize = 5;
			TicPenWidth = 1;
			Color = Color.Black;
			GridColor = Color.Black;
			GridDashOn = MinorGridDashOn = 1;
			GridDashOff = MinorGridDashOff = 5;
			GridPenWidth = MinorGridPenWidth = 1;
			LabelFormat = "";

			// The names must match the strings in the GetValue and SetValue switches. The values
			// given here are only the bag's defaults; the handlers supply the real ones.
			_userProperties.Properties.Add(new PropertySpec("Title", typeof(string), "Axis", "Axis title", _title));
			_userProperties.Properties.Add(new PropertySpec("Show Title", typeof(bool), "Axis", "Show the axis title", true));
			_userProperties.Properties.Add(new PropertySpec("Show Grid", typeof(bool), "Axis", "Show grid lines", false));
			_userProperties.Properties.Add(new PropertySpec("Axis Color", typeof(Color), "Axis", "Colour of axis line and tics", Color.Black));
			_userProperties.Properties.Add(new PropertySpec("Grid Color", typeof(Color), "Axis", "Colour of grid lines", Color.Black));
			_userProperties.Properties.Add(new PropertySpec("Label Format", typeof(string), "Axis", "Format of scale labels", ""));
			_userProperties.GetValue += new PropertySpecEventHandler(UserProperties_GetValue);
			_userProperties.SetValue += new PropertySpecEventHandler(UserProperties_SetValue);
		}

		/// <summary>
		/// Chaining to this(title) gives the copy its own property bag, with handlers bound to the
		/// copy.
		/// </summary>
		public Axis(Axis rhs) : this(rhs._title)
		{
			_isVisible = rhs._isVisible; _isZeroLine = rhs._isZeroLine;
			_scaleFontSpec = new FontSpec(rhs._scaleFontSpec); _titleFontSpec = new FontSpec(rhs._titleFontSpec);
			_cross = rhs._cross; _crossAuto = rhs._crossAuto;
			_min = rhs._min; _max = rhs._max; _step = rhs._step; _minorStep = rhs._minorStep; _scaleMag = rhs._scaleMag;
			MinAuto = rhs.MinAuto; MaxAuto = rhs.MaxAuto; StepAuto = rhs.StepAuto; ScaleMagAuto = rhs.ScaleMagAuto;
			// TextLabels is shared with rhs, not copied.
			Type = rhs.Type; TextLabels = rhs.TextLabels; LabelFormat = rhs.LabelFormat; LabelAngle = rhs.LabelAngle;
			IsTic = rhs.IsTic; IsShowTitle = rhs.IsShowTitle; IsShowGrid = rhs.IsShowGrid; IsShowMinorGrid = rhs.IsShowMinorGrid;
			IsUseTenPower = rhs.IsUseTenPower; IsInsideTic = rhs.IsInsideTic; IsOppositeTic = rhs.IsOppositeTic;
			IsMinorInsideTic = rhs.IsMinorInsideTic; IsMinorOppositeTic = rhs.IsMinorOppositeTic;
			TicSize = rhs.TicSize; TicPenWidth = rhs.TicPenWidth; Color = rhs.Color; GridColor = rhs.GridColor;
		}

		#region Properties
		public double Min { get { return _min; } set { _min = value; } }
		public double Max { get { return _max; } set { _max = value; } }
		public double Step { get { return _step; } set { _step = value; } }
		public bool MinAuto { get; set; }
		public bool MaxAuto { get; set; }
		public bool StepAuto { get; set; }
		public bool ScaleMagAuto { get; set; }
		public int ScaleMag { get { return _scaleMag; } }
		public bool IsTic { get; set; }
		public bool IsInsideTic { get; set; }
		public bool IsOppositeTic { get; set; }
		public bool IsMinorInsideTic { get; set; }
		public bool IsMinorOppositeTic { get; set; }
		public bool IsShowTitle { get; set; }
		public bool IsShowGrid { get; set; }
		public bool IsShowMinorGrid { get; set; }
		public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }
		public bool IsUseTenPower { get; set; }
		public bool IsZeroLine { get { return _isZeroLine; } set { _isZeroLine = value; } }
		public float TicSize { get; set; }
		public float TicPenWidth { get; set; }
		public Color Color { get; set; }
		public Color GridColor { get; set; }
		public float GridDashOff { get; set; }
		public float GridDashOn { get; set; }
		public float GridPenWidth { get; set; }
		public float MinorGridDashOff { get; set; }
		public float MinorGridDashOn { get; set; }
		public float MinorGridPenWidth { get; set; }
		public string Title { get { return _title; } set { _title = value; } }
		public AxisType Type { get; set; }
		public bool IsLog { get { return Type == AxisType.Log; } }
		public string[] TextLabels { get; set; }
		public string LabelFormat { get; set; }
		public int LabelAngle { get; set; }
		public FontSpec TitleFontSpec { get { return _titleFontSpec; } }
		public FontSpec ScaleFontSpec { get { return _scaleFontSpec; } }
		public PropertyBag UserProperties { get { return _userProperties; } }
		/// <summary>The pixel of the axis minimum, set by SetupScaleData.</summary>
		public float MinPix { get { return _minPix; } }

		private void UserProperties_GetValue(object sender, PropertySpecEventArgs e)
		{
			switch (e.Property.Name)
			{
				case "Title": e.Value = Title; break;
				case "Show Title": e.Value = IsShowTitle; break;
				case "Show Grid": e.Value = IsShowGrid; break;
				case "Axis Color": e.Value = Color; break;
				case "Grid Color": e.Value = GridColor; break;
				case "Label Format": e.Value = LabelFormat; break;
			}
		}

		private void UserProperties_SetValue(object sender, PropertySpecEventArgs e)
		{
			switch (e.Property.Name)
			{
				// The casts assume the bag hands back the declared type; any other type throws
				// InvalidCastException.
				case "Title": Title = (string)e.Value; break;
				case "Show Title": IsShowTitle = (bool)e.Value; break;
				case "Show Grid": IsShowGrid = (bool)e.Value; break;
				case "Axis Color": Color = (Color)e.Value; break;
				case "Grid Color": GridColor = (Color)e.Value; break;
				case "Label Format": LabelFormat = (string)e.Value; break;
			}
		}
		#endregion

		#region Scale
		/// <summary>
		/// Takes minVal/maxVal where Min/Max are automatic, then picks the step (and rounds the
		/// automatic ends out to it) for the axis type, and the power of ten the labels are shown in.
		/// </summary>
		public void PickScale(double minVal, double maxVal, IGraphDisplay pane, Graphics g, float scaleFactor)
		{
			if (MinAuto) _min = minVal;
			if (MaxAuto) _max = maxVal;
			// Swapping the ends lets reversed input work.
			if (_max < _min) { double t = _min; _min = _max; _max = t; }
			// A zero-width range is widened at its automatic ends. Example: 0..0 becomes -1..1,
			// and 50..50 becomes 40..60.
			if (_max - _min < 1.0e-20)
			{
				double spread = _max == 0 ? 1.0 : Math.Abs(_max) * 0.2;
				if (MaxAuto) _max += spread;
				if (MinAuto) _min -= spread;
			}
			switch (Type)
			{
				case AxisType.Log:
					// A log axis needs a positive minimum. The ends are then rounded out to whole
					// decades. Example: 3..450 becomes 1..1000, and a step of 1 means one decade.
					if (_min <= 0) _min = _max > 1 ? 1 : _max / 10;
					if (MinAuto) _min = Math.Pow(10.0, Math.Floor(Math.Log10(_min)));
					if (MaxAuto) _max = Math.Pow(10.0, Math.Ceiling(Math.Log10(_max)));
					if (StepAuto) _step = 1.0;
					_scaleMag = 0;
					return;
				case AxisType.Text:
				case AxisType.Ordinal:
					// The step is a whole number of categories, and the ends sit half a unit
					// outside. Example: 1..20 gives step 3 and range 0.5..20.5.
					if (StepAuto) _step = Math.Max(1.0, Math.Ceiling((_max - _min) / Default.TargetSteps));
					if (MinAuto) _min = Math.Floor(_min) - 0.5;
					if (MaxAuto) _max = Math.Ceiling(_max) + 0.5;
					_minorStep = _step;
					_scaleMag = 0;
					return;
			}
			// Example: 10..100 gives 10/90 = 0.11, so the minimum drops to 0. 20..100 gives
			// exactly 0.25, so it stays at 20.
			if (MinAuto && _min > 0 && _min / (_max - _min) < Default.ZeroLever) _min = 0;
			if (MaxAuto && _max < 0 && Math.Abs(_max / (_max - _min)) < Default.ZeroLever) _max = 0;
			if (StepAuto) _step = CalcStepSize(_max - _min, Default.TargetSteps);
			// MyMod is never negative for a positive step, so the minimum always moves down.
			// Example: -3 with step 2 becomes -4.
			if (MinAuto) _min = _min - MyMod(_min, _step);
			// The maximum moves up only when it is not already a multiple of the step.
			if (MaxAuto && MyMod(_max, _step) > 1.0e-20) _max = _max - MyMod(_max, _step) + _step;
			// Example: step 20 gives 4, which rounds to a minor step of 5.
			_minorStep = CalcStepSize(_step, Default.TargetMinorSteps);
			if (ScaleMagAuto && Type == AxisType.Linear)
			{
				double big = Math.Max(Math.Abs(_min), Math.Abs(_max));
				int mag = big > 1.0e-20 ? (int)Math.Floor(Math.Log10(big)) : 0;
				// The shown power is a multiple of 3 and is applied only when it exceeds 3 in
				// size. Example: 45000 gives 3, 1000 gives 0, and 0.00012 gives -3, since integer
				// division truncates.
				_scaleMag = Math.Abs(mag) <= 3 ? 0 : (mag / 3) * 3;
			}
		}

		/// <summary>
		/// A "nice" step (1, 2 or 5 times a power of ten) that cuts range into about targetSteps.
		/// </summary>
		public static double CalcStepSize(double range, double targetSteps)
		{
			// Example: range 100 over 7 gives 14.3, so the step is 10. Range 170 gives 24.3, so
			// the step is 20. The range must be positive.
			double tempStep = range / targetSteps;
			double mag = Math.Floor(Math.Log10(tempStep));
			double magPow = Math.Pow(10.0, mag);
			double magMsd = (int)(tempStep / magPow + .5);
			if (magMsd > 5.0) magMsd = 10.0;
			else if (magMsd > 2.0) magMsd = 5.0;
			else if (magMsd > 1.0) magMsd = 2.0;
			return magMsd * magPow;
		}

		protected static double MyMod(double x, double y)
		{
			// The result lies in [0, y) for positive y, unlike %, which keeps the sign of x.
			if (y == 0) return 0;
			double temp = x / y;
			return y * (temp - Math.Floor(temp));
		}

		public void SetupScaleData(IGraphDisplay pane)
		{
			// This must run before Transform, Draw or Export, which read the pixel ends.
			if (this is YAxis) { _minPix = pane.AxisRect.Top; _maxPix = pane.AxisRect.Bottom; }
			else { _minPix = pane.AxisRect.Left; _maxPix = pane.AxisRect.Right; }
		}

		/// <summary>The pane pixel of a value: left to right along X, bottom to top along Y.</summary>
		public float Transform(double x)
		{
			double ratio;
			if (IsLog)
				ratio = (SafeLog(x) - SafeLog(_min)) / (SafeLog(_max) - SafeLog(_min));
			else
				ratio = (x - _min) / (_max - _min);
			if (this is YAxis)
				return (float)(_maxPix - (_maxPix - _minPix) * ratio);
			return (float)(_minPix + (_maxPix - _minPix) * ratio);
		}

		/// <summary>
		/// Clamping to -20 keeps zero and negative values from giving infinite logs.
		/// </summary>
		private static double SafeLog(double x) { return x > 1.0e-20 ? Math.Log10(x) : -20.0; }

		/// <summary>The values that get a major tic, lowest first.</summary>
		public double[] TicValues()
		{
			ArrayList values = new ArrayList();
			if (_step <= 0 || _max <= _min) return new double[0];
			if (IsLog)
			{
				// The 1e-9 slack keeps rounding from dropping the end tics. Example: 1..1000 gives
				// 1, 10, 100 and 1000.
				for (double p = Math.Ceiling(SafeLog(_min) - 1.0e-9); p <= SafeLog(_max) + 1.0e-9; p += Math.Max(1.0, Math.Round(_step)))
					values.Add(Math.Pow(10.0, p));
			}
			else
			{
				double first = Math.Ceiling(_min / _step - 1.0e-9) * _step;
				// The slack keeps the top tic, and the count is capped at 1000.
				for (int i = 0; first + i * _step <= _max + _step * 1.0e-9 && i < 1000; i++)
					values.Add(first + i * _step);
			}
			return (double[])values.ToArray(typeof(double));
		}

		/// <summary>
		/// The label of a tic: text labels by position (1 is the first), dates as dates, numbers in
		/// LabelFormat (divided by 10^ScaleMag when that is shown apart).
		/// </summary>
		public string MakeLabel(double value)
		{
			switch (Type)
			{
				case AxisType.Text:
					int index = (int)Math.Round(value) - 1;
					// A value of 1 maps to TextLabels[0]; non-integer values get no label.
					return TextLabels != null && index >= 0 && index < TextLabels.Length && Math.Abs(value - Math.Round(value)) < 1.0e-9 ? TextLabels[index] : "";
				case AxisType.Date:
					return XDate.ToString(value, LabelFormat.Length > 0 ? LabelFormat : "d");
				case AxisType.Ordinal:
					return Math.Round(value).ToString();
			}
			// Labels are divided whenever ScaleMag is non-zero, but FullTitle states the power
			// only when IsUseTenPower is set.
			if (_scaleMag != 0 && !IsLog)
				value /= Math.Pow(10.0, _scaleMag);
			// Rounding residue such as 0.1*3-0.3 would otherwise print as a tiny exponent instead
			// of 0.
			if (Math.Abs(value) < Math.Abs(_step) * 1.0e-9) value = 0;
			return LabelFormat.Length > 0 ? value.ToString(LabelFormat) : value.ToString("g6");
		}

		private string FullTitle
		{
			get { return _scaleMag != 0 && IsUseTenPower ? _title + " (10^" + _scaleMag + ")" : _title; }
		}
		#endregion

		#region Drawing
		/// <summary>Moves the origin to the start of the axis, x along it and y outward.</summary>
		public virtual void SetTransformMatrix(Graphics g, Graphics gCenter, IGraphDisplay pane, float scaleFactor)
		{
			g.TranslateTransform(pane.AxisRect.Left, pane.AxisRect.Bottom);
			if (gCenter != null)
				gCenter.TranslateTransform(0, pane.AxisRect.Height);
		}

		internal virtual float CalcCrossShift(IGraphDisplay pane) { return 0.0f; }

		internal virtual bool IsCrossed(IGraphDisplay pane) { return false; }

		private float AlongAxis(double value) { return Math.Abs(Transform(value) - (this is YAxis ? _minPix : _minPix)); }

		/// <summary>
		/// The depth the tics, labels and title take out from the axis line, in pixels.
		/// skipSmallFactor leaves the title out of the measure.
		/// </summary>
		public float GetAxisSizePreview(Graphics g, IGraphDisplay pane, float scaleFactor, bool skipSmallFactor)
		{
			if (!_isVisible) return 0;
			float depth = IsTic ? TicSize * scaleFactor : 0;
			float labels = 0;
			using (Font font = _scaleFontSpec.GetFont(scaleFactor))
			{
				// Labels turned more than 30 degrees from the axis take their width as depth. This
				// must match Draw so the reserved space equals the drawn space.
				bool across = Math.Abs(Math.Sin((_scaleFontSpec.Angle + LabelAngle) * Math.PI / 180.0)) > 0.5;
				foreach (double v in TicValues())
				{
					SizeF size = g.MeasureString(MakeLabel(v), font);
					labels = Math.Max(labels, across ? size.Width : size.Height);
				}
			}
			// This 2-pixel gap matches the one before the title in Draw.
			depth += labels + 2;
			if (IsShowTitle && _title.Length > 0 && !skipSmallFactor)
				using (Font font = _titleFontSpec.GetFont(scaleFactor))
					depth += g.MeasureString(FullTitle, font).Height;
			return depth;
		}

		public void Draw(Graphics g, Graphics gCenter, IGraphDisplay pane, float scaleFactor)
		{
			if (!_isVisible) return;
			System.Drawing.Drawing2D.Matrix saved = g.Transform;
			System.Drawing.Drawing2D.Matrix savedCenter = gCenter != null ? gCenter.Transform : null;
			// The finally block restores both transforms even if drawing throws, so the pane's
			// Graphics is never left shifted.
			try
			{
				SetTransformMatrix(g, gCenter, pane, scaleFactor);
				float length = Math.Abs(_maxPix - _minPix);
				float tic = TicSize * scaleFactor;
				using (Pen pen = new Pen(Color, TicPenWidth))
				using (Brush brush = new SolidBrush(_scaleFontSpec.FontColor))
				using (Font font = _scaleFontSpec.GetFont(scaleFactor))
				{
					g.DrawLine(pen, 0, 0, length, 0);
					float labelDepth = 0;
					foreach (double v in TicValues())
					{
						float x = AlongAxis(v);
						if (IsTic)
							g.DrawLine(pen, x, 0, x, tic);
						if (IsShowGrid && gCenter != null)
							using (Pen grid = new Pen(GridColor, GridPenWidth))
								gCenter.DrawLine(grid, x, 0, x, -(this is YAxis ? pane.AxisRect.Width : pane.AxisRect.Height));
						string label = MakeLabel(v);
						SizeF size = g.MeasureString(label, font);
						DrawText(g, label, font, brush, x, tic + 1, _scaleFontSpec.Angle + LabelAngle, size);
						labelDepth = Math.Max(labelDepth, Math.Abs(Math.Sin((_scaleFontSpec.Angle + LabelAngle) * Math.PI / 180.0)) > 0.5 ? size.Width : size.Height);
					}
					if (IsShowTitle && _title.Length > 0)
						using (Font titleFont = _titleFontSpec.GetFont(scaleFactor))
						using (Brush titleBrush = new SolidBrush(_titleFontSpec.FontColor))
						{
							SizeF size = g.MeasureString(FullTitle, titleFont);
							DrawText(g, FullTitle, titleFont, titleBrush, length / 2, tic + labelDepth + 2, _titleFontSpec.Angle, size);
						}
				}
			}
			finally
			{
				g.Transform = saved;
				if (gCenter != null) gCenter.Transform = savedCenter;
			}
		}

		/// <summary>Draws text centred on x, its near edge at depth y, turned by angle about its centre.</summary>
		private static void DrawText(Graphics g, string text, Font font, Brush brush, float x, float y, float angle, SizeF size)
		{
			bool across = Math.Abs(Math.Sin(angle * Math.PI / 180.0)) > 0.5;
			float half = (across ? size.Width : size.Height) / 2;
			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			g.TranslateTransform(x, y + half);
			// The angle is negated because GDI+ turns clockwise, so positive angles draw
			// counter-clockwise.
			g.RotateTransform(-angle);
			g.DrawString(text, font, brush, -size.Width / 2, -size.Height / 2);
			g.Restore(state);
		}

		/// <summary>Writes the axis line, tics, labels and title to a graphics stream in the axis's own frame.</summary>
		public void Export(IGraphicsStream exporter, IGraphDisplay pane, float scaleFactor)
		{
			if (!_isVisible) return;
			ArrayList ops = new ArrayList();
			float length = Math.Abs(_maxPix - _minPix);
			float tic = TicSize * scaleFactor;
			exporter.PenColor = Color;
			exporter.PenWidth = TicPenWidth;
			exporter.Line(0f, 0f, length, 0f, ops);
			exporter.FontForegroundColor = _scaleFontSpec.FontColor;
			exporter.FontFamily = _scaleFontSpec.Family;
			exporter.FontPointSize = _scaleFontSpec.Size * scaleFactor;
			// With no Graphics to measure, the height is taken as 1.5 times the size, and each
			// character as 0.6 times the size wide.
			float height = _scaleFontSpec.Size * scaleFactor * 1.5f;
			foreach (double v in TicValues())
			{
				float x = AlongAxis(v);
				if (IsTic)
					exporter.Line(x, 0f, x, tic, ops);
				string label = MakeLabel(v);
				float half = label.Length * _scaleFontSpec.Size * scaleFactor * 0.3f;
				exporter.Text(x - half, tic + 1, x + half, tic + 1 + height, label, ops);
			}
			if (IsShowTitle && _title.Length > 0)
			{
				exporter.FontForegroundColor = _titleFontSpec.FontColor;
				exporter.FontFamily = _titleFontSpec.Family;
				exporter.FontPointSize = _titleFontSpec.Size * scaleFactor;
				exporter.Text(0f, tic + 2 * height, length, tic + 2 * height + _titleFontSpec.Size * scaleFactor * 1.5f, FullTitle, ops);
			}
		}
		#endregion
	}
}
