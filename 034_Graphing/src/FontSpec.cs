using System.Drawing;

namespace Graphing
{
	/// <summary>
	/// The font of an axis's scale labels or title: family, size in points, style, colour and the
	/// angle the text is turned by in the axis's own frame.
	/// </summary>
	public class FontSpec
	{
		public FontSpec(string family, float size) { Family = family; Size = size; FontColor = Color.Black; }
		public FontSpec(FontSpec rhs)
		{
			Family = rhs.Family; Size = rhs.Size; IsBold = rhs.IsBold; IsItalic = rhs.IsItalic;
			FontColor = rhs.FontColor; Angle = rhs.Angle;
		}

		public string Family { get; set; }
		public float Size { get; set; }
		public bool IsBold { get; set; }
		public bool IsItalic { get; set; }
		public Color FontColor { get; set; }
		public float Angle { get; set; }

		public Font Font
		{
			get { return GetFont(1.0f); }
		}

		public Font GetFont(float scaleFactor)
		{
			FontStyle style = (IsBold ? FontStyle.Bold : FontStyle.Regular) | (IsItalic ? FontStyle.Italic : FontStyle.Regular);
			return new Font(Family, System.Math.Max(1.0f, Size * scaleFactor), style);
		}
	}
}
