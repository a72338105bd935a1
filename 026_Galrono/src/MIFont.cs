/*
 * Reads and edits a font clause of the form Name("font",style,size,fore[,back]) by splitting it
 * once into an array of string parts and letting each property read or rewrite one slot in place.
 * The array holds five parts without a back color and six with one, and BackColor is the only
 * member that can grow it. ToString trims the parts and joins them again, always writing six
 * values, and CreateFont builds clause text and hands it to the parsing constructor.
 */
using System;
using System.Globalization;
namespace Galrono
{
	public class MIFont
	{
		/// <summary>
		/// Splitting on these with empty entries removed turns Font("Arial",0,9,0) into Font,
		/// "Arial", 0, 9, 0, so slot 0 holds the clause name and the values start at slot 1.
		/// </summary>
		private static readonly char[] _delimiter = new char[]
		{
			'(',
			',',
			')'
		};

		private string[] _parts;

		public string FontName
		{
			get
			{
				// Drops the first and last characters of slot 1, which are the quotes that the
				// setter and CreateFont write around the name.
				return this._parts[1].Substring(1, this._parts[1].Length - 2);
			}
			set
			{
				this._parts[1] = "\"" + value.Trim() + "\"";
			}
		}

		public int Style
		{
			get
			{
				return Convert.ToInt32(this._parts[2], CultureInfo.InvariantCulture);
			}
			set
			{
				this._parts[2] = value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public int Size
		{
			get
			{
				return Convert.ToInt32(this._parts[3], CultureInfo.InvariantCulture);
			}
			set
			{
				this._parts[3] = value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public int ForeColor
		{
			get
			{
				return Convert.ToInt32(this._parts[4], CultureInfo.InvariantCulture);
			}
			set
			{
				this._parts[4] = value.ToString(CultureInfo.InvariantCulture);
			}
		}

		public int BackColor
		{
			get
			{
				int result;
				// A five-part clause carries no back color, so -1 is reported in its place.
				if (this._parts.Length == 6)
				{
					result = Convert.ToInt32(this._parts[5], CultureInfo.InvariantCulture);
				}
				else
				{
					result = -1;
				}
				return result;
			}
			set
			{
				if (this._parts.Length == 6)
				{
					this._parts[5] = value.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					// On a five-part clause, -1 keeps the array short, and any other value copies
					// the parts into a new six-element array.
					if (value != -1)
					{
						this._parts = new string[]
						{
							this._parts[0],
							this._parts[1],
							this._parts[2],
							this._parts[3],
							this._parts[4],
							value.ToString(CultureInfo.InvariantCulture)
						};
					}
				}
			}
		}

		public MIFont(string fontClause)
		{
			// Null and empty input both raise NullReferenceException. Whitespace-only input trims
			// to empty, splits into no parts and then fails the count check below.
			if (string.IsNullOrEmpty(fontClause))
			{
				throw new NullReferenceException("null font clause");
			}
			fontClause = fontClause.Trim();
			this._parts = fontClause.Split(MIFont._delimiter, StringSplitOptions.RemoveEmptyEntries);
			if (this._parts.Length != 5 && this._parts.Length != 6)
			{
				throw new Exception("wrong number of paramaters in font clause");
			}
		}

		public override string ToString()
		{
			int partCount = this._parts.Length;
			for (int i = 0; i < partCount; i++)
			{
				this._parts[i] = this._parts[i].Trim();
			}
			string result;
			if (this._parts.Length == 6)
			{
				result = string.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3},{4},{5})", new object[]
				{
					this._parts[0],
					this._parts[1],
					this._parts[2],
					this._parts[3],
					this._parts[4],
					this._parts[5]
				});
			}
			else
			{
				result = string.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3},{4},-1)", new object[]
				{
					this._parts[0],
					this._parts[1],
					this._parts[2],
					this._parts[3],
					this._parts[4]
				});
			}
			return result;
		}

		public static MIFont CreateFont(string fontName, int style, int size, int foreColor, int backColor)
		{
			string fontClause;
			// 16777215 and -1 both produce the four-value clause, so BackColor on the result reads
			// -1. Quotes around fontName are trimmed before the name is quoted again.
			if (backColor == 16777215 || backColor == -1)
			{
				fontClause = string.Format(CultureInfo.InvariantCulture, "Font(\"{0}\",{1},{2},{3})", new object[]
				{
					fontName.Trim(new char[]
					{
						'"'
					}),
					style,
					size,
					foreColor
				});
			}
			else
			{
				fontClause = string.Format(CultureInfo.InvariantCulture, "Font(\"{0}\",{1},{2},{3},{4})", new object[]
				{
					fontName.Trim(new char[]
					{
						'"'
					}),
					style,
					size,
					foreColor,
					backColor
				});
			}
			return new MIFont(fontClause);
		}
	}
}
