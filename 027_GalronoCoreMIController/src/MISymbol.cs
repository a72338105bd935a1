/*
 * Parses a symbol clause and treats its part count as its kind. Four parts are Simple (name,
 * shape, color, size), five are Custom (name, quoted file, color, size, style), and seven are Font
 * (name, shape, color, size, quoted font, style, rotation). Properties read and write those parts
 * by position, returning a fixed value or throwing GalronoInvalidOperationException when the kind
 * lacks the part. ToString and ToMakeSymbolString rebuild the clause from the trimmed parts.
 * GetSymbolAsType writes a clause of another kind and parses it into a new instance.
 */
using System;
using Galrono;
using System.Globalization;

namespace Galrono.Core.MIController
{
    public class MISymbol
    {
        private static readonly char[] _delimiter = new char[] { '(', ',', ')' };
        private SymbolType _symbolType;
        private string[] _parts;

        /// <summary>
        /// Every property, ToString and ToMakeSymbolString index _parts by this kind, so the kind
        /// must match the layout of _parts. The setter changes only the kind.
        /// </summary>
        public SymbolType SymbolType
        {
            get { return _symbolType; }
            set { _symbolType = value; }
        }

        public MISymbol(string symbolClause)
        {
            if (string.IsNullOrEmpty(symbolClause))
            {
                throw new GalronoInvalidParameterException();
            }
            symbolClause = symbolClause.Trim();
            // Parts keep surrounding spaces until ToString or ToMakeSymbolString trims them, and
            // FileName and Font trim on their own.
            _parts = symbolClause.Split(_delimiter, StringSplitOptions.RemoveEmptyEntries);

            if (_parts.Length == 5)
            {
                _symbolType = SymbolType.Custom;
            }
            else if (_parts.Length == 7)
            {
                _symbolType = SymbolType.Font;
            }
            else if (_parts.Length == 4)
            {
                _symbolType = SymbolType.Simple;
            }
            else
            {
                throw new GalronoInvalidParameterException();
            }
        }

        public override string ToString()
        {
            for (int partCount = _parts.Length, i = 0; i < partCount; i++)
            {
                _parts[i] = _parts[i].Trim();
            }

            // Each kind uses exactly the part count the constructor accepted for it, so no index
            // goes past the array.
            if (_symbolType == SymbolType.Simple)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3})",
                                        _parts[0],
                                        _parts[1],
                                        _parts[2],
                                        _parts[3]);
            }
            else if (_symbolType == SymbolType.Font)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3},{4},{5},{6})",
                                        _parts[0],
                                        _parts[1],
                                        _parts[2],
                                        _parts[3],
                                        _parts[4],
                                        _parts[5],
                                        _parts[6]);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}({1},{2},{3},{4})",
                                        _parts[0],
                                        _parts[1],
                                        _parts[2],
                                        _parts[3],
                                        _parts[4]);
            }
        }

        public string ToMakeSymbolString()
        {
            for (int partCount = _parts.Length, i = 0; i < partCount; i++)
            {
                _parts[i] = _parts[i].Trim();
            }

            if (_symbolType == SymbolType.Simple)
            {
                // The first part gets a prefix, e.g. Symbol(35,0,12) becomes MakeSymbol(35,0,12).
                // A Font clause becomes MakeFontSymbol(...) and a Custom clause becomes
                // MakeCustomSymbol(...).
                return string.Format(CultureInfo.InvariantCulture, "Make{0}({1},{2},{3})",
                                        _parts[0],
                                        _parts[1],
                                        _parts[2],
                                        _parts[3]);
            }
            else if (_symbolType == SymbolType.Font)
            {
                return string.Format(CultureInfo.InvariantCulture, "MakeFont{0}({1},{2},{3},{4},{5},{6})",
                                        _parts[0],
                                        _parts[1],
                                        _parts[2],
                                        _parts[3],
                                        _parts[4],
                                        _parts[5],
                                        _parts[6]);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "MakeCustom{0}({1},{2},{3},{4})",
                                        _parts[0],
                                        _parts[1],
                                        _parts[2],
                                        _parts[3],
                                        _parts[4]);
            }
        }

        public MISymbol GetSymbolAsType(SymbolType destinationType)
        {
            // When the kind already matches, this same instance is returned rather than a copy, so
            // later changes to the result also change the original.
            if (_symbolType != destinationType)
            {
                string newSymbolString = string.Empty;
                switch (_symbolType)
                {
                    case SymbolType.Simple:
                        if (destinationType == SymbolType.Custom)
                        {
                            // Simple to Custom uses the file PIN1-32 with style 0 and keeps color
                            // and size, e.g. Symbol(35,255,12) becomes Symbol("PIN1-32",255,12,0),
                            // which has five parts.
                            newSymbolString = string.Format(CultureInfo.InvariantCulture, "Symbol(\"{0}\",{1},{2},0)",
                                "PIN1-32", this.Color, this.Size);
                        }
                        else if (destinationType == SymbolType.Font)
                        {
                            // Simple to Font keeps shape, color and size and adds the font
                            // "MapInfo Symbols" with style 0 and rotation 0, giving seven parts.
                            newSymbolString = string.Format(CultureInfo.InvariantCulture, "Symbol({0},{1},{2},\"MapInfo Symbols\", 0, 0)",
                                this.Shape, this.Color, this.Size);
                        }
                        break;
                    case SymbolType.Font:
                        if (destinationType == SymbolType.Custom)
                        {
                            // Font to Custom keeps color, size and style, while shape, font and
                            // rotation are dropped.
                            newSymbolString = string.Format(CultureInfo.InvariantCulture, "Symbol(\"{0}\",{1},{2},{3})",
                                "PIN1-32", this.Color, this.Size, this.Style);
                        }
                        else if (destinationType == SymbolType.Simple)
                        {
                            // Font to Simple keeps shape, color and size, while font, style and
                            // rotation are dropped.
                            newSymbolString = string.Format(CultureInfo.InvariantCulture, "Symbol({0},{1},{2})",
                                this.Shape, this.Color, this.Size);
                        }
                        break;
                    case SymbolType.Custom:
                        if (destinationType == SymbolType.Font)
                        {
                            // Custom has no shape part, so 32 is used, the same value the Shape
                            // getter reports for Custom. File name and style are dropped.
                            newSymbolString = string.Format(CultureInfo.InvariantCulture, "Symbol({0},{1},{2},\"MapInfo Symbols\", 0, 0)",
                               32, this.Color, this.Size);
                        }
                        else if (destinationType == SymbolType.Simple)
                        {
                            newSymbolString = string.Format(CultureInfo.InvariantCulture, "Symbol({0},{1},{2})",
                               32, this.Color, this.Size);
                        }
                        break;
                }
                // A combination with no matching branch leaves the string empty, which the
                // constructor rejects with GalronoInvalidParameterException.
                return new MISymbol(newSymbolString);
            }
            else
            {
                return this;
            }
        }

        public int Shape
        {
            get
            {
                if (_symbolType == SymbolType.Font ||
                    _symbolType == SymbolType.Simple)
                {
                    return Convert.ToInt32(_parts[1], CultureInfo.InvariantCulture);
                }
                else
                {
                    // Custom symbols report the fixed shape 32, and the setter below refuses to
                    // change it.
                    return 32;
                }
            }
            set
            {
                if (_symbolType == SymbolType.Font ||
                    _symbolType == SymbolType.Simple)
                {
                    _parts[1] = value.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new GalronoInvalidOperationException();
                }
            }
        }

        public string FileName
        {
            get
            {
                if (_symbolType == SymbolType.Custom)
                {
                    // Strips the first and last characters of the trimmed part, which are the
                    // quotes, e.g. "PIN1-32" gives PIN1-32. Other kinds have no file and give an
                    // empty string.
                    return _parts[1].Trim().Substring(1, _parts[1].Trim().Length - 2);
                }
                return string.Empty;
            }
            set
            {
                if (_symbolType == SymbolType.Custom)
                {
                    // The quotes are added back so ToString writes a quoted file name, and value
                    // must not be null since it is trimmed.
                    _parts[1] = "\"" + value.Trim() + "\"";
                }
                else
                {
                    throw new GalronoInvalidOperationException();
                }
            }
        }

        public int Color
        {
            get
            {
                // Color and Size sit at the same positions in all three kinds, so these accessors
                // need no kind check.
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

        public int Style
        {
            get
            {
                // Style sits at index 5 for Font and index 4 for Custom. Simple has none, so it
                // reads as 0 and writing it throws.
                if (_symbolType == SymbolType.Font)
                {
                    return Convert.ToInt32(_parts[5], CultureInfo.InvariantCulture);
                }
                else if (_symbolType == SymbolType.Custom)
                {
                    return Convert.ToInt32(_parts[4], CultureInfo.InvariantCulture);
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (_symbolType == SymbolType.Font)
                {
                    _parts[5] = value.ToString(CultureInfo.InvariantCulture);
                }
                else if (_symbolType == SymbolType.Custom)
                {
                    _parts[4] = value.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new GalronoInvalidOperationException();
                }
            }
        }

        public float Rotation
        {
            get
            {
                if (_symbolType == SymbolType.Font)
                {
                    return Convert.ToSingle(_parts[6], CultureInfo.InvariantCulture);
                }
                return 0f;
            }
            set
            {
                if (_symbolType == SymbolType.Font)
                {
                    // The "F" format with the invariant culture writes two decimals, e.g. 45
                    // becomes "45.00".
                    _parts[6] = value.ToString("F", CultureInfo.InvariantCulture);
                }
                else
                {
                    throw new GalronoInvalidOperationException();
                }
            }
        }

        public string Font
        {
            get
            {
                if (_symbolType == SymbolType.Font)
                {
                    // Removes the surrounding quotes from the trimmed font part.
                    return _parts[4].Trim().Substring(1, _parts[4].Trim().Length - 2);
                }
                else if (_symbolType == SymbolType.Simple)
                {
                    // Simple symbols report a fixed font name, but the setter throws for them
                    // because they have no font part to change.
                    return "MapInfo 3.0 Compatible";
                }
                return string.Empty;
            }
            set
            {
                if (_symbolType == SymbolType.Font)
                {
                    _parts[4] = "\"" + value.Trim() + "\"";
                }
                else
                {
                    throw new GalronoInvalidOperationException();
                }
            }
        }
    }
}
