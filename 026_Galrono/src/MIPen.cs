/*
 * Holds a line style as width, pattern number and foreground color, converts it to and from a
 * Pen(width,pattern,color) clause, and draws polylines in that style through a native library. The
 * clause parser writes straight into the three fields through out parameters. XML serialization
 * carries the pen only through PenClause, because the other public properties are ignored.
 * DrawLine and MapInfoPenCount both pass the native calls the path returned by
 * MIConnection.GetMapInfoPenFile.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
namespace Galrono
{
	public class MIPen
	{
		private struct API_Point
		{
			public int x;

			public int y;
		}

		public enum KnownPatterns
		{
			Empty = 1,
			Solid = 2,
			Dotted = 3,
			Dashed = 6,
			Dash_dot = 14,
			TrainLines = 29,
			ArrowEnd = 59,
			/// <summary>
			/// ArrowStart and ArrowBothEnds take the next values after ArrowEnd, which are 60 and
			/// 61.
			/// </summary>
			ArrowStart,
			ArrowBothEnds
		}

		private int _pattern;

		private Color _foreground;

		private int _width;

		[DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "DrawMIStyleLine")]
		private static extern void DrawMIStyleLine(int hDC, string strPenFilePath, int penStyle, int penColour, int penWidth, MIPen.API_Point[] points, int numberOfPoints);

		[DllImport("dialogs.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "GetMapInfoPenCount")]
		private static extern int GetMapInfoPenCount(string strPenFilePath);

		public string PenClause
		{
			get
			{
				// The color is packed by RGB, so a width-1 solid pure red pen gives
				// Pen(1,2,16711680).
				return string.Format("Pen({0},{1},{2})", this._width, this._pattern, MIPen.RGB((int)this._foreground.R, (int)this._foreground.G, (int)this._foreground.B));
			}
			set
			{
				// When the parse fails, the fields have already been reset to width 1, solid and
				// black before the exception is thrown.
				if (!MIPen.TryParse(value, out this._width, out this._pattern, out this._foreground))
				{
					throw new ArgumentException("Could not parse pen clause");
				}
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public int Pattern
		{
			get
			{
				return this._pattern;
			}
			set
			{
				this._pattern = value;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public Color Foreground
		{
			get
			{
				return this._foreground;
			}
			set
			{
				this._foreground = value;
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public int Width
		{
			get
			{
				return this._width;
			}
			set
			{
				this._width = value;
			}
		}

		public MIPen() : this(1, (int)MIPen.KnownPatterns.Solid, Color.Black)
		{
		}

		public MIPen(MIPen.KnownPatterns pattern) : this(1, (int)pattern, Color.Black)
		{
		}

		public MIPen(int pattern) : this(1, pattern, Color.Black)
		{
		}

		public MIPen(int pattern, Color foreground) : this(1, pattern, foreground)
		{
		}

		public MIPen(int width, int pattern, Color foreground)
		{
			this._width = width;
			this._pattern = pattern;
			this._foreground = foreground;
		}

		public MIPen(string penClause)
		{
			if (!MIPen.TryParse(penClause, out this._width, out this._pattern, out this._foreground))
			{
				throw new ArgumentException("Could not parse pen clause");
			}
		}

		public override string ToString()
		{
			return this.PenClause;
		}

		public void DrawLine(Graphics g, Point[] points)
		{
			if (points != null && points.Length >= 2)
			{
				int pointCount = points.Length;
				MIPen.API_Point[] apiPoints = new MIPen.API_Point[pointCount];
				for (int i = 0; i < pointCount; i++)
				{
					apiPoints[i].x = points[i].X;
					apiPoints[i].y = points[i].Y;
				}
				// Swaps the R and B arguments so that ToArgb yields a value with red in the low
				// byte and blue in bits 16 to 23 for the native call.
				Color color = Color.FromArgb(0, (int)this._foreground.B, (int)this._foreground.G, (int)this._foreground.R);
				int pattern = this._pattern;
				// Pattern values above 128 are reduced by 128 before drawing, so 130 is drawn as
				// 2.
				if (pattern > 128)
				{
					pattern -= 128;
				}
				// The device context is taken only for the native call and released straight after
				// it, and the Graphics object cannot be drawn on in between.
				IntPtr hdc = g.GetHdc();
				MIPen.DrawMIStyleLine(hdc.ToInt32(), MIConnection.GetMapInfoPenFile(), pattern, color.ToArgb(), this._width, apiPoints, pointCount);
				g.ReleaseHdc(hdc);
			}
		}

		public static int MapInfoPenCount
		{
			get
			{
				return MIPen.GetMapInfoPenCount(MIConnection.GetMapInfoPenFile());
			}
		}

		public static long RGB(int nRed, int nGreen, int nBlue)
		{
			// Only values above 255 are clamped, so RGB(300,0,0) and RGB(255,0,0) both give
			// 16711680.
			if (nRed > 255)
			{
				nRed = 255;
			}
			if (nGreen > 255)
			{
				nGreen = 255;
			}
			if (nBlue > 255)
			{
				nBlue = 255;
			}
			return (long)(nRed * 65536 + nGreen * 256 + nBlue);
		}

		private static bool TryParse(string penClause, out int width, out int pattern, out Color foreground)
		{
			char[] separator = new char[]
			{
				',',
				'(',
				')'
			};
			// Empty entries are kept, so Pen(1,2,0) splits into Pen, 1, 2, 0 and a trailing empty
			// string, which makes five parts. Four parts occur when the closing parenthesis is
			// missing.
			string[] parts = penClause.Split(separator);
			switch (parts.Length)
			{
			case 4:
			case 5:
				width = Convert.ToInt32(parts[1]);
				pattern = Convert.ToInt32(parts[2]);
				// Color.FromArgb reads the number as 0xRRGGBB, which matches RGB, and the outer
				// call forces full opacity. Non-numeric parts throw FormatException instead of
				// returning false.
				foreground = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(parts[3])));
				return true;
			}
			width = 1;
			pattern = (int)MIPen.KnownPatterns.Solid;
			foreground = Color.Black;
			return false;
		}
	}
}
