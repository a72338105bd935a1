/*
 * Wraps a font clause and a map layer so callers can read and change them through properties.
 * MIFont keeps a font clause as the pieces between its parentheses and commas, lets properties
 * edit those pieces and rebuilds the clause in ToString. MILayer holds only its mapper, its
 * zero-based index and the mapper's connection. Its getters build LayerInfo expressions for
 * EvalRaw, and its setters build Set Map Window statements for DoRaw; both add one to the index.
 * Transparency is the one exception: it reads the value out of the mapper's Definition text.
 */
using System;
using System.Text;
using Galrono.Core.Enum;
using System.Globalization;

namespace Galrono.Core.MIController
{
	public class MIFont
	{
		/// <summary>
		/// Splitting on these characters keeps the keyword as the first part and each argument as a
		/// later part.
		/// </summary>
		private static readonly char[] _delimiter = new char[] { '(', ',', ')' };
		private string[] _parts;

		public MIFont(string fontClause)
		{
			if (string.IsNullOrEmpty(fontClause))
				throw new GalronoInvalidParameterException();
			fontClause = fontClause.Trim();
			//  split the string
			_parts = fontClause.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);
			// A clause with five or six parts is accepted. Any other count throws, so every index
			// used by the properties below exists.
			if (_parts.Length != 5 && _parts.Length != 6)
				throw new GalronoInvalidParameterException();
		}

		public override string ToString()
		{
			// The parts are trimmed in place, so they may still carry spaces until ToString is
			// first called.
			for (int i = 0, len = _parts.Length; i < len; i++)
			{
				_parts[i] = _parts[i].Trim();
			}
			if (_parts.Length == 6)
				return string.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3},{4},{5})",
					_parts[0], _parts[1], _parts[2], _parts[3], _parts[4], _parts[5]);
			// A five-part font is written with -1 as its sixth argument, so the output always has
			// five arguments.
			return string.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3},{4},-1)",
					_parts[0], _parts[1], _parts[2], _parts[3], _parts[4]);
		}

		public static MIFont CreateFont(string fontName, int style, int size, int foreColor, int backColor)
		{
			string text;
			// White (0x00ffffff) and -1 leave out the back color, which gives a five-part font
			// whose BackColor reads -1.
			if (backColor == 0x00ffffff || backColor == -1)
				text = string.Format(CultureInfo.InvariantCulture, "Font(\"{0}\",{1},{2},{3})",
					fontName.Trim('"'), style, size, foreColor);
			else
				text = string.Format(CultureInfo.InvariantCulture, "Font(\"{0}\",{1},{2},{3},{4})",
					fontName.Trim('"'), style, size, foreColor, backColor);
			return new MIFont(text);
		}

		public string FontName
		{
			get
			{
				// This drops the first and last characters, taking them to be the quotes the
				// setter adds.
				return _parts[1].Substring(1, _parts[1].Length - 2);
			}
			set
			{
				_parts[1] = "\"" + value.Trim() + "\"";
			}
		}
		public int Style
		{
			get
			{
				return Convert.ToInt32(_parts[2], CultureInfo.InvariantCulture);
			}
			set
			{
				_parts[2] = value.ToString(CultureInfo.InvariantCulture);
			}
		}
		public int Size
		{
			get
			{
				return Convert.ToInt32(_parts[3], CultureInfo.InvariantCulture);
			}
			set
			{
				_parts[3] = value.ToString(CultureInfo.InvariantCulture);
			}
		}
		public int ForeColor
		{
			get
			{
				return Convert.ToInt32(_parts[4], CultureInfo.InvariantCulture);
			}
			set
			{
				_parts[4] = value.ToString(CultureInfo.InvariantCulture);
			}
		}
		public int BackColor
		{
			get
			{
				// A font with no sixth part reports -1.
				if (_parts.Length == 6)
					return Convert.ToInt32(_parts[5], CultureInfo.InvariantCulture);
				return -1;
			}
			set
			{
				// A five-part font grows to six parts only for a value other than -1. Setting -1
				// on it changes nothing.
				if (_parts.Length == 6)
					_parts[5] = value.ToString(CultureInfo.InvariantCulture);
				else if(value != -1)
				{
					string[] newParts = new string[]{_parts[0], _parts[1], _parts[2], _parts[3], _parts[4], value.ToString(CultureInfo.InvariantCulture) };
					_parts = newParts;
				}
			}
		}
	}

	public class MILayer
	{
		#region Private Members
		/// <summary>
		/// Taken from the mapper when the layer is built. Every read and write goes through it.
		/// </summary>
		private MIProConnection _connection;
		private MIMapper _Mapper;
		/// <summary>
		/// Zero-based position in the mapper. Each expression and statement below sends _Id + 1.
		/// </summary>
		private int _Id;
		#endregion Private Members
		
		#region MILayer Derived API

		public MILayer(MIMapper mapper, int id)
		{
			_Mapper = mapper;
			_Id = id;
			_connection = mapper.Connection;
		}
		/// <summary>
		/// WARNING:  Position of this layer in a mapper is
		/// ZERO based and must be refigured governing MI's
		/// 1 based ordering.
		/// </summary>
		public int Id
		{
			get
			{
				return _Id;
			}
		}

		public string Name
		{
			get
			{
				return _connection.EvalRaw(
										string.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
											_Mapper.WindowId, _Id + 1, (int)LAYER_INFO_PARAMS.LAYER_INFO_NAME));
			}
		}

		public LayerType LayerType
		{
			get
			{
				string ret = _connection.EvalRaw(
										string.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
											_Mapper.WindowId, _Id + 1, 24));
				// The text returned by EvalRaw must be an integer, or Convert throws. The number
				// is then cast to LayerType.
				return (LayerType)Convert.ToInt32(ret, CultureInfo.InvariantCulture);
			}
		}
		public LayerDisplay Display
		{
			get
			{
				string ret = _connection.EvalRaw(
										string.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
											_Mapper.WindowId, _Id + 1, 9));
				return (LayerDisplay)Convert.ToInt32(ret, CultureInfo.InvariantCulture);
			}
			set
			{
				 string statement;
				// Only these three display values map to a keyword. Any other value throws before
				// a statement is sent.
				if (value == LayerDisplay.Graphic)
					statement = "Graphic";
				else if (value == LayerDisplay.Hidden)
					statement = "Off";
				else if (value == LayerDisplay.Exclusive)
					statement = "Global";
				else
					throw new GalronoInvalidParameterException();
		
				string cmd = string.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Layer {1} Display {2} ",
					_Mapper.WindowId, _Id + 1, statement);		
				_connection.DoRaw(cmd);
			}
		}

		/// <summary>
		/// Flag which identifies if this layer is selectable (true) or
		/// not selectable (false).
		/// </summary>
		public bool Selectable
		{
			get
			{
				string ret = _connection.EvalRaw(
										string.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
											_Mapper.WindowId, _Id + 1, 3));
				// Only the exact text "T" counts as true. Any other result, empty included, is
				// false.
				return ret == "T";
			}
			set
			{
				string strValue;
				if (value)
					strValue = "on";
				else
					strValue = "off";
				string cmd = string.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Layer {1} Selectable {2} ",
				_Mapper.WindowId, _Id + 1, strValue);
				_connection.DoRaw(cmd);
			}
		}

		/// <summary>
		/// Flag which identifies if this layer is editable (true) 
		/// or not editable (false).
		/// </summary>
		public bool Editable
		{
			get
			{
				string ret = _connection.EvalRaw(
										string.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
											_Mapper.WindowId, _Id + 1, 2));
				return ret == "T";
			}
			set
			{
				string strValue;
				if (value)
					strValue = "on";
				else
					strValue = "off";
				string cmd = string.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Layer {1} Editable {2} ",
				_Mapper.WindowId, _Id + 1, strValue);
				_connection.DoRaw(cmd);
			}
		}

		public bool DrawLabelForVisibleObjects()
		{
			string cmd = string.Format(CultureInfo.InvariantCulture, "AutoLabel Window {0} Layer {1} ",
				_Mapper.WindowId, _Id + 1);
			return _connection.DoRaw(cmd);
		}
		public bool AutoLabel
		{
			get
			{
				string str = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
						_Mapper.WindowId, _Id + 1, 28));
				return str == "T";
			}
			set
			{
				if (value == true)
				{
					// Setting true or false each sends a statement right away. The getter reads
					// the state back from LayerInfo.
					string cmd = string.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Layer {1} Label Auto On",
						_Mapper.WindowId, _Id + 1);
					_connection.DoRaw(cmd);
				}
				else
				{
					string cmd = string.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Layer {1} Label Auto Off",
						_Mapper.WindowId, _Id + 1);
					_connection.DoRaw(cmd);
				}
			}
			
		}

		public LayerLabelVisibility LabelVisibility
		{
			get
			{
				string str = _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
						_Mapper.WindowId, _Id + 1, 25));
				// int.Parse throws if the result is not an integer text.
				int vis = int.Parse(str, CultureInfo.InvariantCulture);
				return (LayerLabelVisibility)vis;
			}
			set
			{
				if(value == LayerLabelVisibility.Visible)
				{
					string cmd = string.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Layer {1} Label Visibility On",
						_Mapper.WindowId, _Id + 1);
					_connection.DoRaw(cmd);
				}
				else if (value == LayerLabelVisibility.Hidden)
				{
					string cmd = string.Format(CultureInfo.InvariantCulture, "Set Map Window {0} Layer {1} Label Visibility Off",
						_Mapper.WindowId, _Id + 1);
					_connection.DoRaw(cmd);
				}
				else
					throw new GalronoInvalidParameterException();
			}
		}
		public string LabelExpression
		{
			get
			{
				return _connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "LayerInfo({0}, {1}, {2})",
						_Mapper.WindowId, _Id + 1, 15));
			}
			set
			{
				// The value is inserted unquoted, so it must already be a valid label expression.
				_connection.DoRaw(string.Format(CultureInfo.InvariantCulture,
					"Set Map Window {0} Layer {1} Label With {2} ", this._Mapper.WindowId, this._Id + 1, value));
			}
		}

		public bool SetInflections(int[] colors, double[] values)
		{
			// The count comes from colors, so values needs at least as many entries. The two
			// arrays are paired by index.
			int count = colors.Length;
			StringBuilder bld = new StringBuilder();
			bld.Append(string.Format(CultureInfo.InvariantCulture, "Inflect {0} at", count));

			for (int i = 0; i < count; i++)
			{
				// For example, colors {255, 65280} and values {0, 10.5} give "Inflect 2 at 255:0
				// 65280:10.5".
				bld.AppendFormat(CultureInfo.InvariantCulture, " {0}:{1}", colors[i], values[i]);
			}

			return _connection.DoRaw(string.Format(CultureInfo.InvariantCulture,
					"Set Map Window {0} Layer {1} {2}", this._Mapper.WindowId, this._Id + 1, bld.ToString()));
		}
		public int Transparency
		{
			get
			{
				#region ansible coding comments
				/***
				 * example mapper definition text
				 * VIEW MAP WINDOW 1 LAYER 1 DISPLAY GLOBAL COSMETIC LAYER 1 FROM 
				 *  TABLE res_Zips FROM 
				 * MAP WINDOW 1 TRANSLUCENCY 100 LAYERED WHERE LayerIndex = 0 Interactive 
				 * COSMETIC LAYER 2 FROM TABLE res_Zips
				 * FROM MAP WINDOW 1 TRANSLUCENCY 100 LAYERED 
				 * WHERE LayerIndex = 0 Interactive COSMETIC LAYER 3 FROM TABLE 
				 * res_Zips FROM MAP WINDOW 1 TRANSLUCENCY 100 LAYERED 
				 * WHERE LayerIndex = 0 Interactive COSMETIC LAYER 4 FROM TABLE res_Zips 
				 * FROM MAP WINDOW 1 TRANSLUCENCY 100 LAYERED WHERE LayerIndex = 0 Interactive 
				 * 
				 * the following is typical but from the 32 bit vantage
				 * 
				 * view Map Window 1 Layer 1 Display Global CosMetic Layer 1 From Table res_Zips From
				 * MAP Window 1 TranslUCENcy 70 Alpha 178 NORT_UP
				 * Where LayerIndex = 0 Interactive
				 *
				 * the 64 bit has introduced extra random spaces, multiple spaces and variances
				 * of case within the clause
				 * ***/
				#endregion ansible coding comments

				string definition = this._Mapper.Definition.ToUpperInvariant();

				int transparency = 0;
				// With more than one layer, the text is cut down to this layer's part so that a
				// later layer's TRANSLUCENCY is not read instead.
				if (_Mapper.LayerCount > 1)
				{

					// A layer with _Id 2 searches for "LAYER 3".
					string strLayerToSearch = string.Format(CultureInfo.InvariantCulture, "LAYER {0}", _Id + 1);
					int posOfLayer = definition.IndexOf(strLayerToSearch, StringComparison.OrdinalIgnoreCase);
					int posOfNextLayer = definition.IndexOf("LAYER ", posOfLayer + 1, StringComparison.OrdinalIgnoreCase);
					// IndexOf returns -1 when no later "LAYER " exists. The cut then runs to the
					// end of the text.
					if (posOfNextLayer < posOfLayer)
						posOfNextLayer = definition.Length - 1;
					// The length counts both ends, so the slice runs from "LAYER n" up to and
					// including the first character of the next match.
					definition = definition.Substring(posOfLayer, (posOfNextLayer - posOfLayer + 1));
				}

				int pos;
				// The spaces and digits after "TRANSLUCENCY " are parsed with NumberStyles.Any so
				// that leading spaces are accepted.
				int offset = definition.IndexOf("TRANSLUCENCY ", StringComparison.OrdinalIgnoreCase);
				// 13 is the length of "TRANSLUCENCY ". The scan skips spaces and then digits, so
				// "TRANSLUCENCY  70 ALPHA" takes "  70" and reads 70.
				if (offset > 0)
				{
					//  Made revision for x64.  Got confused by date time string
					int end = offset + 13;
					while (end < definition.Length && definition[end] == ' ')
						end++;
					while (end < definition.Length && char.IsDigit(definition[end]))
						end++;
					transparency = int.Parse(definition.Substring(offset + 13, end - offset - 13), 
						NumberStyles.Any, CultureInfo.InvariantCulture);
				}
				pos = definition.IndexOf("ALPHA ", StringComparison.OrdinalIgnoreCase);
				// If ALPHA is present, it replaces any TRANSLUCENCY value. The five characters
				// after "ALPHA " are read as an alpha from 0 to 255 and turned into a percentage.
				// For example, 178 gives (255 - 178) / 255 * 100 = 30.19, which is truncated to
				// 30.
				if (pos > 0)
				{
					transparency = (int)((255.0 - GalronoUtilities.ToDouble(definition.Substring(pos + 6, 5))) / 255.0 * 100.0);
				}
				return transparency;
			}
			set
			{
				// The value is sent as given as the TRANSLUCENCY percentage, with no range check.
				string cmd = string.Format(CultureInfo.InvariantCulture,
					"Set Map Window {0} Layer {1} TRANSLUCENCY {2}",
					this._Mapper.WindowId, this._Id + 1, value);
				_connection.DoRaw(cmd);
			}
		}

		#endregion
	}
}
