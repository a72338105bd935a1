/*
 * Describes a point symbol in one of three clause forms, plain, TrueType font or bitmap file, and
 * converts between those clauses and its properties. Every constructor and every update call
 * funnels into setup. Setup assigns all properties at once, so values that belong to another form
 * are reset. Update picks the form from how many pieces the clause splits into, and ToString picks
 * the matching writer from SymbolType.
 */
using System;
namespace Galrono
{
	public class MISymbol
	{
		private string _fontName;

		private string _fileName;

		public SymbolType SymbolType
		{
			get;
			set;
		}

		public int Color
		{
			get;
			set;
		}

		public int Size
		{
			get;
			set;
		}

		public int Shape
		{
			get;
			set;
		}

		public string FontName
		{
			get
			{
				return this._fontName;
			}
			set
			{
				// Every double quote is removed and null stays null, so the clause writers can add
				// their own quotes around the name.
				this._fontName = ((value != null) ? value.Replace("\"", "") : null);
			}
		}

		public int FontStyle
		{
			get;
			set;
		}

		public float Rotation
		{
			get;
			set;
		}

		public string FileName
		{
			get
			{
				return this._fileName;
			}
			set
			{
				this._fileName = ((value != null) ? value.Replace("\"", "") : null);
			}
		}

		public int CustomStyle
		{
			get;
			set;
		}

		public MISymbol(int shape, int color, int size)
		{
			this.setup(SymbolType.MapInfo, shape, color, size, null, 0, 0f, null, 0);
		}

		public MISymbol(string symbolClause)
		{
			this.update(symbolClause);
		}

		private void setup(SymbolType symbolType, int shape, int color, int size, string fontname, int fontstyle, float rotation, string filename, int customstyle)
		{
			this.SymbolType = symbolType;
			this.Shape = shape;
			this.Color = color;
			this.Size = size;
			// Only the font name is trimmed here, and the file name keeps any surrounding spaces.
			this.FontName = ((fontname != null) ? fontname.Trim() : fontname);
			this.FontStyle = fontstyle;
			this.Rotation = rotation;
			this.FileName = filename;
			this.CustomStyle = customstyle;
		}

		public MISymbol(int shape, int color, int size, string fontname, int fontstyle, float rotation)
		{
			if (string.IsNullOrEmpty(fontname))
			{
				throw new ArgumentNullException("font cannot be null");
			}
			this.setup(SymbolType.TrueType, shape, color, size, fontname.Replace("\"", ""), fontstyle, rotation, null, 0);
		}

		public MISymbol(string filename, int color, int size, int customstyle)
		{
			// A bitmap symbol gets shape 0 and an empty font name. A null filename throws
			// NullReferenceException from Replace.
			this.setup(SymbolType.Bitmap, 0, color, size, string.Empty, 0, 0f, filename.Replace("\"", ""), customstyle);
		}

		private string toMI3CompatClause()
		{
			return string.Format("Symbol({0},{1},{2})", this.Shape, this.Color, this.Size);
		}

		private string toTruetypeClause()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Symbol({0},{1},{2},\"{3}\",{4},{5})", new object[]
			{
				this.Shape,
				this.Color,
				this.Size,
				this.FontName,
				this.FontStyle,
				this.Rotation
			});
		}

		private string toCustomClause()
		{
			return string.Format("Symbol(\"{0}\",{1},{2},{3})", new object[]
			{
				this.FileName,
				this.Color,
				this.Size,
				this.CustomStyle
			});
		}

		public override string ToString()
		{
			string result;
			switch (this.SymbolType)
			{
			case SymbolType.Bitmap:
				result = this.toCustomClause();
				break;
			case SymbolType.MapInfo:
				result = this.toMI3CompatClause();
				break;
			case SymbolType.TrueType:
				result = this.toTruetypeClause();
				break;
			// SymbolType.Unknown and any other value produce an empty string. Update never leaves
			// Unknown behind, because every split count maps to one of the three forms.
			default:
				result = string.Empty;
				break;
			}
			return result;
		}

		public void update(string sc)
		{
			this.SymbolType = SymbolType.Unknown;
			char[] separator = new char[]
			{
				'(',
				',',
				')'
			};
			// Empty entries are kept, so the piece count identifies the form. Symbol(35,0,12)
			// gives 5 pieces including a trailing empty one, Symbol("a.bmp",0,12,0) gives 6, and
			// Symbol(35,0,12,"Arial",0,0) gives 8.
			string[] parts = sc.Split(separator);
			if (parts.Length == 6)
			{
				this.SymbolType = SymbolType.Bitmap;
			}
			else
			{
				if (parts.Length == 8)
				{
					this.SymbolType = SymbolType.TrueType;
				}
				else
				{
					// Any other count is read as SymbolType.MapInfo, which needs at least four
					// pieces or the index into parts throws.
					this.SymbolType = SymbolType.MapInfo;
				}
			}
			switch (this.SymbolType)
			{
			case SymbolType.Bitmap:
				// Index 1 holds the quoted file name, followed by color, size and custom style,
				// and shape is fixed at 0.
				this.setup(SymbolType.Bitmap, 0, Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]), string.Empty, 0, 0f, parts[1].Replace("\"", ""), Convert.ToInt32(parts[4]));
				break;
			case SymbolType.MapInfo:
				this.setup(SymbolType.MapInfo, Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]), null, 0, 0f, null, 0);
				break;
			case SymbolType.TrueType:
				// Rotation is parsed as a float with the invariant culture, matching the clause writer.
				this.setup(SymbolType.TrueType, Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]), parts[4].Replace("\"", ""), Convert.ToInt32(parts[5]), Convert.ToSingle(parts[6], System.Globalization.CultureInfo.InvariantCulture), null, 0);
				break;
			}
		}
	}
}
