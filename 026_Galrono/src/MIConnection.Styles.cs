/*
 * Reads and rewrites MapInfo style clauses held as strings, such as Symbol(...), Font(...),
 * Pen(...) and Brush(...), and applies them to map objects or to the current style by building
 * MapBasic statements for Eval and Do. Most getters split a clause on '(', ',' and ')' and read a
 * field by position. The number of parts tells the symbol forms apart: 5 for a plain symbol, 6 for
 * a bitmap symbol and 8 for a font symbol, each count including the empty part after ')'. The
 * setters rebuild a clause from those same parts, and the object and style setters put a Make,
 * MakeFont or MakeCustom prefix before the clause they send. Around these sit helpers that run
 * commands and workspaces, convert colours, map MapInfo column types to .NET types, list table
 * fields by type and convert distance units.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace Galrono
{
    public partial class MIConnection

    {
        #region Private/Public Variables and Properties

        /// <summary>
        /// Static, so one lock object is shared by every MIConnection in the process.
        /// </summary>
        private static object _mapInfoCommunicationLock = new object();

        /// <summary>
        /// Static slot for a single MIConnection; it starts as null.
        /// </summary>
        private static MIConnection _instance = null;

        #endregion
        /// <summary>
        /// Reads the style field by position. It uses parts[5] of a font symbol such as
        /// Symbol(35,255,12,"Arial",17,0), which splits into 8 parts, or parts[4] of a bitmap
        /// symbol such as Symbol("pin.bmp",255,12,0), which splits into 6. Any other part count,
        /// including the 5-part plain symbol, returns 0. Convert.ToInt32 throws FormatException if
        /// the chosen part is not a number.
        /// </summary>
        public int GetSymbolStyle(string strSymbolClause)
        {
            int nStyle = 0;
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);
            if (parts.Length == 8)
            {
                nStyle = Convert.ToInt32(parts[5]);
            }
            else if (parts.Length == 6)
            {
                nStyle = Convert.ToInt32(parts[4]);
            }

            return nStyle;
        }

        /// <summary>
        /// Rebuilds the clause part by part and replaces only the style field. Stopping at Length -
        /// 1 skips the empty part after ')'. For a plain 5-part symbol neither style index is
        /// reached, so the values come back unchanged. A string with none of the delimiters gives a
        /// single part, the loop never runs and the result is an empty string.
        /// </summary>
        public string SetSymbolStyle(string strSymbolClause, int nStyle)
        {
            string strOut = "";
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);

            for(int iClause=0; iClause<(parts.Length - 1); iClause++)
            {
                // Index 5 is the style only in the 8-part font symbol form. In the 6-part bitmap
                // form, the style sits at index 4 instead. Spaces inside the original parts are kept.
                if (iClause == 5 || (iClause == 4 && parts.Length == 6))
                {
                    strOut += nStyle.ToString();
                }
                else
                {
                    strOut += parts[iClause];
                }

                // Punctuation is rebuilt from position, not copied: '(' after the keyword, ')'
                // after the last real part and ',' between the rest. Example:
                // Symbol("pin.bmp",255,12,0) with style 4 becomes Symbol("pin.bmp",255,12,4).
                if (iClause == 0)
                {
                    strOut += "(";
                }
                else if (iClause == (parts.Length - 2))
                {
                    strOut += ")";
                }
                else
                {
                    strOut += ",";
                }
            }


            return strOut;
        }

        /// <summary>
        /// Only the 8-part font symbol carries a rotation, read from parts[6]. Plain and bitmap
        /// clauses return 0. Example: Symbol(35,255,12,"Arial",17,45) gives 45.
        /// </summary>
        public int GetSymbolRotation(string strSymbolClause)
        {
            int nRotation = 0;
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);
            if (parts.Length == 8)
            {
                nRotation = Convert.ToInt32(parts[6]);
            }

            return nRotation;
        }

        /// <summary>
        /// Replaces the part at index 6 and rebuilds the clause with the same punctuation rules as
        /// SetSymbolStyle. The loop reaches index 6 only when the clause has 8 or more parts, so
        /// plain and bitmap forms come back with their values unchanged.
        /// </summary>
        public string SetSymbolRotation(string strSymbolClause, int nRotation)
        {
            string strOut = "";
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);

            for (int iClause = 0; iClause < (parts.Length - 1); iClause++)
            {
                if (iClause == 6)
                {
                    strOut += nRotation.ToString();
                }
                else
                {
                    strOut += parts[iClause];
                }

                if (iClause == 0)
                {
                    strOut += "(";
                }
                else if (iClause == (parts.Length - 2))
                {
                    strOut += ")";
                }
                else
                {
                    strOut += ",";
                }
            }

            return strOut;
        }

        /// <summary>
        /// Classifies a clause by its part count: 6 parts is a bitmap symbol, 8 is a TrueType font
        /// symbol, and any other count of 2 or more is a MapInfo symbol. The Split runs before the
        /// try, so a null clause throws instead of yielding Unknown.
        /// </summary>
        public SymbolType GetSymbolType(string strSymbolClause)
        {
            SymbolType st;
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);

            try
            {
                // Let's see if there is only one element in the passed string- this would mean that
                // just the MapInfo symbol code was passed in, so return the Font Style attribute value
                if (parts.Length < 2)
                {
                    string strSymbolCode = strSymbolClause;
                    // A bare code with no delimiters, such as 35, is wrapped as StyleAttr(35, 7)
                    // and sent through Eval.
                    string strQuery = String.Format("StyleAttr({0}, {1})", strSymbolCode, 7);
                    // The reply from Eval is converted to an int and cast to SymbolType. A reply
                    // that is not a number throws, and the catch turns that into
                    // SymbolType.Unknown. The cast accepts any integer, including one with no
                    // named member.
                    st = (SymbolType)Convert.ToInt32(Eval(strQuery));
                }
                else if (parts.Length == 6)
                {
                    st = SymbolType.Bitmap;
                }
                else if (parts.Length == 8)
                {
                    st = SymbolType.TrueType;
                }
                else
                {
                    st = SymbolType.MapInfo;
                }
            }
            catch
            {
                st = SymbolType.Unknown;
            }

            return st;
        }

        /// <summary>
        /// Asks MapInfo for the value through StyleAttr instead of splitting the string. The clause
        /// goes into the query exactly as given, so it must be something MapInfo can evaluate.
        /// </summary>
        public int GetSymbolChar(string strSymbolClause)
        {
            string strQuery = String.Format("StyleAttr({0}, {1})", strSymbolClause, 1);
            return Convert.ToInt32(Eval(strQuery));
        }

        /// <summary>
        /// Returns parts[2], which holds the colour in the plain, bitmap and font forms alike, for
        /// example 255 from Symbol(35,255,12). A clause with fewer than three parts throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int GetSymbolColor(string strSymbolClause)
        {
            int nColor = 0;
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);
            nColor = Convert.ToInt32(parts[2]);
            return nColor;
        }

        /// <summary>
        /// Returns parts[1]. In a bitmap clause that part is the quoted file name, so
        /// Convert.ToInt32 throws FormatException there.
        /// </summary>
        public int GetSymbolShape(string strSymbolClause)
        {
            int nShape = 0;
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);
            nShape = Convert.ToInt32(parts[1]);
            return nShape;
        }

        /// <summary>
        /// Same rebuild as SetSymbolSize, writing nShape into index 1. Example: Symbol(35,255,12)
        /// with shape 40 becomes Symbol(40,255,12).
        /// </summary>
        public string SetSymbolShape(string strSymbolClause, int nShape)
        {
            string strOut = "";
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);

            for (int iClause = 0; iClause < (parts.Length - 1); iClause++)
            {
                if (iClause == 1)
                {
                    strOut += nShape.ToString();
                }
                else
                {
                    strOut += parts[iClause];
                }

                if (iClause == 0)
                {
                    strOut += "(";
                }
                else if (iClause == (parts.Length - 2))
                {
                    strOut += ")";
                }
                else
                {
                    strOut += ",";
                }
            }

            return strOut;
        }

        /// <summary>
        /// Writes nSize into index 3 and copies the other parts. Example: Symbol(35,255,12) splits
        /// into Symbol, 35, 255, 12 and an empty last part. For size 20 the loop emits Symbol(,
        /// then 35, and 255, and finally 20), giving Symbol(35,255,20).
        /// </summary>
        public string SetSymbolSize(string strSymbolClause, int nSize)
        {
            string strOut = "";
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);

            for (int iClause = 0; iClause < (parts.Length - 1); iClause++)
            {
                if (iClause == 3)
                {
                    strOut += nSize.ToString();
                }
                else
                {
                    strOut += parts[iClause];
                }

                if (iClause == 0)
                {
                    strOut += "(";
                }
                else if (iClause == (parts.Length - 2))
                {
                    strOut += ")";
                }
                else
                {
                    strOut += ",";
                }
            }

            return strOut;
        }

        /// <summary>
        /// Reads parts[3], which holds the size in all three symbol forms. A clause with fewer than
        /// four parts throws IndexOutOfRangeException.
        /// </summary>
        public int GetSymbolSize(string strSymbolClause)
        {
            int nSize = 0;
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);
            nSize = Convert.ToInt32(parts[3]);
            return nSize;
        }

        /// <summary>
        /// Passes the integer value of the enum to LocateFile$ through Eval and returns the path
        /// text that MapInfo sends back.
        /// </summary>
        public string GetLocation(MapInfoLocations location)
        {
            string strLocation;
            string strQuery = String.Format("LocateFile$({0})", (int)location);
            strLocation = Eval(strQuery);
            return strLocation;
        }

        /// <summary>
        /// Only a 6-part bitmap clause is rebuilt: the new file replaces parts[1], and colour, size
        /// and style are copied. Other forms are returned as passed. The file is inserted verbatim,
        /// so the caller must supply any quotes, in the same form that GetSymbolFile returns.
        /// </summary>
        public string SetSymbolFile(string strSymbolClause, string file)
        {
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);
            string strOut = strSymbolClause;

            if (parts.Length == 6)
            {
                strOut = String.Format("Symbol({0},{1},{2},{3})", file, parts[2], parts[3], parts[4]);
            }

            return strOut;
        }

        /// <summary>
        /// The name returned for a bitmap clause keeps its surrounding quotes. GetSymbolBitmap
        /// strips them before it builds a path.
        /// </summary>
        public string GetSymbolFile(string strSymbolClause)
        {
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);

            // Bitmap
            if (parts.Length == 6)
            {
                return parts[1];
            }

            // TrueType and MapInfo
            return string.Empty;
        }

        /// <summary>
        /// Loads the bitmap named in parts[1] from MapInfo's custom symbol directory, which it
        /// finds through GetLocation. Any exception while locating or loading the file returns
        /// null. The caller owns the returned image and should dispose it.
        /// </summary>
        public Bitmap GetSymbolBitmap(string strSymbolClause)
        {
            char[] splitter = { '(', ',', ')' };
            string[] parts = strSymbolClause.Split(splitter);
            Bitmap bitmap = null;

            try
            {
                // Quotes are removed from the file name before the paths are combined, so
                // "pin.bmp" becomes pin.bmp under the custom symbol directory.
                string fullname = Path.Combine(GetLocation(MapInfoLocations.CustomSymbolDir), parts[1].Replace("\"", ""));
                bitmap = (Bitmap)Bitmap.FromFile(fullname);
            }
            catch (Exception)
            {
                bitmap = null;
            }

            return bitmap;
        }

        /// <summary>
        /// winID is not used; this overload forwards to the single-argument form.
        /// </summary>
        public string GetObjectFont(string strObject, int winID)
        {
            return GetObjectFont(strObject);
        }

        /// <summary>
        /// Returns the object's Font clause as text from Eval, in the form that GetFontParts
        /// parses.
        /// </summary>
        public string GetObjectFont(string strObject)
        {
            string strQuery = String.Format("ObjectInfo({0}, {1})", strObject, (int)ObjectInfo.Font);
            return Eval(strQuery);
        }

        /// <summary>
        /// Extracts the individual parts of the Font() clause
        /// </summary>
        /// <param name="fontClause">The Font() clause to extract parts from</param>
        /// <param name="font">[out] The font family name (including "")</param>
        /// <param name="style">[out] The font style code</param>
        /// <param name="size">[out] The size of the font</param>
        /// <param name="foreColor">[out] The font (text) color</param>
        /// <param name="backColor">[out] The font's background color (if background style</param>
        /// <returns>True if successful; otherwise false</returns>
        public bool GetFontParts(string fontClause, out string font, out int style, out int size, out int foreColor, out int backColor)
        {
            //Is in the form Font("family Name",style,size,fontColor)
            char[] splitter = { '(', ',', ')' };
            // A four-argument Font clause splits into 6 parts, with an empty parts[5] after ')'. A
            // five-argument clause with a back colour splits into 7 parts. Example:
            // Font("Arial",1,0,255) gives font "Arial", style 1, size 10 after the zero check,
            // fore colour 255, and back colour -1 because parts[5] is empty.
            string[] parts = fontClause.Split(splitter);
            // Any other part count sets every out value to an empty string or zero and reports
            // false.
            if (parts.Length != 6 && parts.Length != 7)
            {
                font = "";
                style = 0;
                size = 0;
                foreColor = 0;
                backColor = 0;
                return false;
            }

            font = parts[1];
            style = Convert.ToInt32(parts[2]);
            size = Convert.ToInt32(parts[3]);
            if (size == 0)
            {
                size = 10;
            }
            foreColor = Convert.ToInt32(parts[4]);
            // TryParse is used instead of Convert because in the four-argument form this part is
            // the empty string after ')'. The -1 then means no back colour, which is the value
            // SetFontParts checks for.
            if (!int.TryParse(parts[5], out backColor))
            {
                backColor = -1;
            }

            return true;
        }

        /// <summary>
        /// Sets the font attributes for the passed in parts
        /// </summary>
        /// <param name="font">The font family name</param>
        /// <param name="style">The style of the font to set</param>
        /// <param name="size">The size of the font to set</param>
        /// <param name="foreColor">The font's foreground color</param>
        /// <param name="backColor">The background color of the font (only use if background style set)</param>
        /// <returns>A Font() clause based on the given parameters</returns>
        public string SetFontParts(string font, int style, int size, int foreColor, int backColor)
        {
            // Color.Transparent.ToArgb() is 16777215 (alpha 0 over RGB white). A back colour equal
            // to RGB white, as RGB(255,255,255) produces, is therefore dropped along with -1.
            // Quotes are trimmed from the family so that a name taken from GetFontParts is not
            // quoted twice. Example: Arial, style 1, size 10, fore 255, back -1 gives
            // Font("Arial",1,10,255).
            if (backColor == Color.Transparent.ToArgb() || backColor == -1)
            {
                return String.Format("Font(\"{0}\",{1},{2},{3})", font.Trim(new char[] { '\"' }), style, size, foreColor);
            }

            return String.Format("Font(\"{0}\",{1},{2},{3},{4})", font.Trim(new char[] { '\"' }), style, size, foreColor, backColor);
        }

        /// <summary>
        /// Ensures that the passed in font parts are valid in Font(), and fixes problems
        /// </summary>
        /// <param name="font">The name of the font family</param>
        /// <param name="style">The font style</param>
        /// <param name="size">The font size</param>
        /// <param name="foreColor">The foreground (text) color</param>
        /// <param name="backColor">The background color (if background style set)</param>
        public string SetMakeFontParts(string font, int style, int size, int foreColor, int backColor)
        {
            // Unlike SetFontParts, this always emits five arguments, and a transparent back colour
            // is written as -1 instead of being left out. Example: Arial, 0, 9, 0 with
            // Color.Transparent.ToArgb() gives Font("Arial",0,9,0,-1).
            if (backColor == Color.Transparent.ToArgb())
            {
                backColor = -1;
            }
            return string.Format(@"Font(""{0}"",{1},{2},{3},{4})", font.Trim(new char[]{'\"'}), style, size, foreColor, backColor);
        }

        public string GetObjectText(string strObject)
        {
            string strObjectText;
            // The object's text is fetched with an ObjectInfo query through Eval.
            string strQuery = String.Format("ObjectInfo({0}, {1})", strObject, 3);
            strObjectText = Eval(strQuery);
            return strObjectText;
        }

        /// <summary>
        /// Chooses the style clause that carries the colour for each object type: the symbol for
        /// points, the pen for lines, the brush foreground for closed shapes and the font fore
        /// colour for text. Returns 0 when no branch sets a value. This includes a text font that
        /// GetFontParts rejects, because that call sets its out values to zero.
        /// </summary>
        public int GetObjectColor(string strObject)
        {
            int nColor = 0;
            switch (GetObjectType(strObject))
            {
                case ObjectType.Point:
                    nColor = GetSymbolColor(GetObjectSymbol(strObject));
                    break;
                case ObjectType.Line:
                case ObjectType.PolyLine:
                    nColor = GetPenColor(GetObjectPen(strObject));
                    break;
                case ObjectType.Ellipse:
                case ObjectType.Region:
                case ObjectType.Rect:
                case ObjectType.RoundRect:
                    nColor = GetBrushForeground(GetObjectBrush(strObject));
                    break;
                case ObjectType.Text:
                    // Only the fore colour is kept; the other font parts are discarded.
                    string junk; int junk2, junk3, junk4;
                    GetFontParts(GetObjectFont(strObject), out junk, out junk2, out junk3, out nColor, out junk4);
                    break;
                default:
                    // Objects may have a brush, pen, or symbol define their color. Try in that order
                    string strBrush = GetObjectBrush(strObject);
                    // An empty brush clause falls through to the pen. If both are empty, the
                    // colour stays 0.
                    if (strBrush.Length > 0)
                    {
                        nColor = GetBrushForeground(strBrush);
                    }
                    else
                    {
                        string strPen = GetObjectPen(strObject);
                        if (strPen.Length > 0)
                        {
                            nColor = GetPenColor(strPen);
                        }
                    }
                    break;
            }

            return nColor;
        }

        /// <summary>
        /// Rebuilds the object's symbol, brush or pen clause with the new colour and applies it
        /// with one Alter Object statement, returning the result of Do. Object types other than
        /// point, region, rect, line and polyline return false without sending anything.
        /// </summary>
        public bool SetObjectColor(string strObject, int nColor)
        {
            bool bSet;
            string strQuery;
            ObjectInfo oi;
            string strClause;
            switch (GetObjectType(strObject))
            {
                case ObjectType.Point:
                    // The pattern matches each run of characters that are not commas or
                    // parentheses. Symbol(35,255,12) therefore yields Symbol, 35, 255 and 12, four
                    // matches with the keyword at index 0. Spaces stay inside the matches.
                    string p_strPattern = "([^,\\(\\)])+";
                    // Points are altered through the ObjectInfo.Pen code, the same code
                    // SetObjectSymbol uses for symbols.
                    oi = ObjectInfo.Pen;
                    strClause = GetObjectSymbol(strObject);
                    MatchCollection p_mc = Regex.Matches(strClause, p_strPattern);
                    // Seven or more matches means a font symbol: the colour replaces the second
                    // argument and the other five are kept. Exactly five means a custom bitmap
                    // symbol, whose colour is also the second argument. Four or more means a plain symbol.
                    // Anything shorter leaves the object unchanged and returns false.
                    if (p_mc.Count >= 7)
                    {
                        // Example: Symbol(35,255,12,"Arial",17,0) with colour 65280 becomes
                        // MakeFontSymbol(35,65280,12,"Arial",17,0).
                        strClause = string.Format("MakeFontSymbol({0},{1},{2},{3},{4},{5})",
                                        p_mc[1],nColor,p_mc[3],p_mc[4],p_mc[5],p_mc[6]);
                    }
                    else if (p_mc.Count == 5)
                    {
                        strClause = string.Format("MakeCustomSymbol({0},{1},{2},{3})", p_mc[1], nColor, p_mc[3], p_mc[4]);
                    }
                    else if (p_mc.Count >= 4)
                    {
                        // Example: Symbol(35,255,12) with colour 65280 becomes
                        // MakeSymbol(35,65280,12).
                        strClause = string.Format("MakeSymbol({0},{1},{2})", p_mc[1], nColor, p_mc[3]);
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case ObjectType.Region:
                case ObjectType.Rect:
                    string strPattern = "([^,\\(\\)])+";
                    oi = ObjectInfo.Brush;
                    strClause = GetObjectBrush(strObject);
                    MatchCollection mc = Regex.Matches(strClause, strPattern);//get all attributes of the brush clause
                    if (mc.Count >= 4)// the first attribut is the actual brush function- we need to check to make sure are dealing with a brush function here
                    {
                        if (mc[1].ToString() == "1") //change solid background to pattern background style keeping the clause correct
                        {
                            // Foreground and background are both set to nColor. Example:
                            // Brush(1,0,16777215) with colour 255 becomes MakeBrush(2,255,255).
                            strClause = string.Format("MakeBrush({0},{1},{2})", 2, nColor, nColor);
                        }
                        else //change style between Pattern backgrond and MapInfo backround styles keeping all attributes together
                        {
                            // The pattern in mc[1] is copied as text. Example:
                            // Brush(2,16711680,16777215) with colour 255 becomes
                            // MakeBrush(2,255,255).
                            strClause = string.Format("MakeBrush({0},{1},{2})", mc[1], nColor, nColor);
                        }
                    }
                    else //no valid brush function make a solid backgournd shading brush
                    {
                        strClause = string.Format("MakeBrush({0},{1},{2})", 2, nColor, nColor);
                    }
                    break;
                case ObjectType.Line:
                case ObjectType.PolyLine:
                    string patternPen = "([^,\\(\\)])+";
                    oi = ObjectInfo.Pen;
                    strClause = GetObjectPen(strObject);
                    MatchCollection m = Regex.Matches(strClause, patternPen);
                    // Width m[1] and pattern m[2] are kept and only the colour changes, so
                    // Pen(1,2,0) becomes MakePen(1,2,255) for colour 255. The pen clause must
                    // produce at least three matches, or the indexer throws
                    // ArgumentOutOfRangeException.
                    strClause = string.Format("MakePen({0},{1},{2})", m[1], m[2], nColor);
                    break;
                default:
                    return false;
            }

            // Sends the rebuilt clause as the value for the chosen info code. The return is
            // whatever Do reports for this single statement.
            strQuery = string.Format("Alter Object {0} Info {1}, {2}", strObject, (int)oi, strClause);
            bSet = Do(strQuery);
            return bSet;
            
        }

        /// <summary>
        /// The pen clause is passed without its Make prefix, so Pen(1,2,0) becomes MakePen(1,2,0)
        /// in the Alter Object statement.
        /// </summary>
        public bool SetObjectPen(string strObject, string penClause)
        {
            bool bSet;
            string strQuery = string.Format("Alter Object {0} Info {1}, Make{2}", strObject, (int)ObjectInfo.Pen, penClause);
            bSet = Do(strQuery);
            return bSet;
        }

        /// <summary>
        /// Same pattern as SetObjectPen for a Brush(...) clause, which becomes MakeBrush(...).
        /// </summary>
        public bool SetObjectBrush(string strObject, string brushClause)
        {
            bool bSet;
            string strQuery = string.Format("Alter Object {0} Info {1}, Make{2}", strObject, (int)ObjectInfo.Brush, brushClause);
            bSet = Do(strQuery);
            return bSet;
        }

        /// <summary>
        /// The clause is appended straight after MakeFontSymbol, so it must be only the
        /// parenthesised argument list, for example (35,255,12,"Arial",17,0). SetObjectSymbol takes
        /// full Symbol(...) clauses.
        /// </summary>
        public bool SetFontSymbol(string strObject, string symbolClause)
        {
            bool bSet = false;

            string strQuery = string.Format("Alter Object {0} Info {1}, MakeFontSymbol{2}", strObject, (int)ObjectInfo.Pen, symbolClause);
            bSet = Do(strQuery);

            return bSet;
        }

        /// <summary>
        /// Chooses the Make, MakeFont or MakeCustom prefix from GetSymbolType, so a Symbol(...)
        /// clause becomes MakeSymbol, MakeFontSymbol or MakeCustomSymbol. An Unknown type sends
        /// nothing and returns false.
        /// </summary>
        public bool SetObjectSymbol(string strObject, string symbolClause)
        {
            bool bSet = false;
            string strQuery;
            // Based on the type of symbol given, set the object's symbol
            switch ( GetSymbolType(symbolClause) )
            {
                case SymbolType.MapInfo:
                    strQuery = string.Format("Alter Object {0} Info {1}, Make{2}", strObject, (int)ObjectInfo.Pen, symbolClause);
                    bSet = Do(strQuery);
                    break;
                case SymbolType.TrueType:
                    strQuery = string.Format("Alter Object {0} Info {1}, MakeFont{2}", strObject, (int)ObjectInfo.Pen, symbolClause);
                    bSet = Do(strQuery);
                    break;
                case SymbolType.Bitmap:
                    strQuery = string.Format("Alter Object {0} Info {1}, MakeCustom{2}", strObject, (int)ObjectInfo.Pen, symbolClause);
                    bSet = Do(strQuery);
                    break;
            }

            return bSet;
        }

        /// <summary>
        /// Same selection as SetObjectSymbol, but it sets the current style with Set Style Symbol
        /// instead of altering an object. An Unknown type returns false without sending a
        /// statement.
        /// </summary>
        public bool SetStyleSymbol(string symbolClause)
        {
            bool bSet = false;
            string strQuery;
            // Based on the type of symbol given, set the style symbol
            switch ( GetSymbolType(symbolClause) )
            {
                case SymbolType.MapInfo:
                    strQuery = string.Format("Set Style Symbol Make{0}", symbolClause);
                    bSet = Do(strQuery);
                    break;
                case SymbolType.TrueType:
                    strQuery = string.Format("Set Style Symbol MakeFont{0}", symbolClause);
                    bSet = Do(strQuery);
                    break;
                case SymbolType.Bitmap:
                    strQuery = string.Format("Set Style Symbol MakeCustom{0}", symbolClause);
                    bSet = Do(strQuery);
                    break;
            }
            return bSet;
        }

        /// <summary>
        /// Sends MakeFont(...) for the object. If Do fails, it retries once with -1 added as the
        /// last argument.
        /// </summary>
        public bool SetObjectFont(string strObject, string fontClause)
        {
            bool bSet;
            string strQuery = string.Format("Alter Object {0} Info {1}, Make{2}", strObject, (int)ObjectInfo.Font, fontClause);
            bSet = Do(strQuery);
            // See if we succeeded. We didn't? Ok, we are in the midst of a boundary, or at least a region- take colors away
            if (!bSet)
            {
                // The retry strips the last character of the trimmed statement and appends ,-1).
                // Example: ...MakeFont("Arial",0,10,0) becomes ...MakeFont("Arial",0,10,0,-1).
                // This relies on the statement ending in ')', as it does when fontClause does.
                strQuery = strQuery.Trim();
                strQuery = strQuery.Substring(0, strQuery.Length - 1);
                strQuery += ",-1)";
                bSet = Do(strQuery);
            }
            return bSet;
        }

        /// <summary>
        /// Opens the file with FileMode.Create, which overwrites an existing file, and wraps it in
        /// a StreamWriter using code page 28591. Any exception returns null instead of propagating,
        /// so callers must check for null before writing. Disposing the writer closes the
        /// underlying stream.
        /// </summary>
        public static StreamWriter CreateText(string filename)
        {
            StreamWriter swCreated;
            
            try
            {
                swCreated = new StreamWriter(new FileStream(filename, FileMode.Create), Encoding.GetEncoding(28591));
            }
            catch
            {
                swCreated = null;
            }
            return swCreated;
        }

        public string GetMenuText(int nCommand)
        {
            string strMenu;
            string strQuery = string.Format("MenuitemInfoByID({0}, {1}) ", nCommand, 6);
            strMenu = Eval(strQuery);
            // If the returned string is the same as nCommand, then there was no menu item to read
            if (strMenu == nCommand.ToString())
            {
                strMenu = string.Empty;
            }
            return strMenu;
        }

        /// <summary>
        /// Writes strCommand into a temporary workspace file and runs it with RunApplication. The
        /// file is then deleted whatever the run returned.
        /// </summary>
        public bool RestoreCloneWindow(string strCommand)
        {
            bool bRun;
            // Create a file with a WOR extension in a path that MapInfo knows about - we will run it to clone the window
            string strWORTemp = Path.Combine(_strTempDir, "_DiscTempWindowClone.wor");
            // CreateText returns null when the file cannot be created.
            using (StreamWriter sw = CreateText(Path.Combine(_strTempDir, strWORTemp)))
            {
                // The header lines come before the command text. The command is written with
                // Write, not WriteLine, so it must supply its own line breaks.
                sw.WriteLine("!Workspace");
                sw.WriteLine("!Version 550");
                sw.WriteLine("!Charset WindowsLatin1");
                sw.Write(strCommand);
                sw.Close();
            }
            bRun = RunApplication(strWORTemp);

            // Deleted after RunApplication returns, regardless of its result.
            File.Delete(strWORTemp);

            // Now, if the last error happens to be the coord sys one, don't do anything
            if (!bRun && m_strLastError.IndexOf("Invalid clause [") >= 0)
            {
                bRun = true;
                m_strLastError = "";
            }
            return bRun;
        }

        public bool RunCommand(string strCommand)
        {
            return Do(strCommand);
        }

        public bool RunApplication(string strApp)
        {
            bool bRun;
            // The path is placed inside double quotes in the Run Application statement.
            string strQuery = string.Format("Run Application \"{0}\"", strApp);
            bRun = Do(strQuery);
            return bRun;
        }

        /// <summary>
        /// Sets command info 8 to the command value first and then runs the menu command, so the
        /// value is already set when the command starts. Only the result of the Run Menu Command
        /// statement is returned.
        /// </summary>
        public bool RunMenuCommand(MenuCommand command)
        {
            bool bRun;
            string strQuery = string.Format("Set Command Info 8 to {0}", (int)command);
            bRun = Do(strQuery);

            strQuery = string.Format("Run Menu Command {0}", (int)command);
            bRun = Do(strQuery);

            return bRun;
        }

        /// <summary>
        /// Same sequence as the enum overload, but the statement uses Run Menu Command ID with the
        /// raw integer.
        /// </summary>
        public bool RunMenuCommand(int nCommand)
        {
            bool bRun;
            string strQuery = string.Format("Set Command Info 8 to {0}", nCommand);
            bRun = Do(strQuery);

            strQuery = string.Format("Run Menu Command ID {0}", nCommand);
            bRun = Do(strQuery);

            return bRun;
        }

        /// <summary>
        /// Sets command info 8 as RunMenuCommand does, then sends RunProgram;n to the main MBX
        /// through DoMBXCommand. Only the result of the MBX call is returned.
        /// </summary>
        public bool RunProgramCommand(int nCommand)
        {
            bool bRun;
            string strQuery = string.Format("Set Command Info 8 to {0}", nCommand);
            bRun = Do(strQuery);

            bRun = DoMBXCommand(_strMainMbx, string.Format("RunProgram;{0}", nCommand));

            return bRun;
        }

        /// <summary>
        /// Packs the three channels as red*65536 + green*256 + blue. For example, RGB(255,128,0) =
        /// 16711680 + 32768 + 0 = 16744448. Values above 255 are clamped; negative values pass
        /// through unchanged.
        /// </summary>
        public int RGB(int nRed, int nGreen, int nBlue)
        {
            // No higher than 255 per color set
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
            // Create our color. Cool colors, ain't they?
            return (nRed * (256 * 256)) + (nGreen * 256) + nBlue;
        }

        /// <summary>
        /// Uses the same packing as RGB, so Color.Blue gives 255. Color.Transparent, and any colour
        /// whose Name lowercases to ffffff, map to -1, the no-colour value that the font methods
        /// use. Alpha is ignored for all other colours.
        /// </summary>
        public static int ColorToRGB(System.Drawing.Color color)
        {
            if (color == System.Drawing.Color.Transparent || color.Name.ToLower() == "ffffff")
            {
                return -1;
            }
            return (color.R * (256 * 256)) + (color.G * 256) + color.B;
        }

        /// <summary>
        /// Returns a boxed default for each column type: an empty string for Char and new
        /// DateTime(), which is DateTime.MinValue, for the date and time types. Decimal, Float and
        /// Graphic get 0.0 as a double, Integer and SmallInt get 0 as an int, Logical gets false,
        /// and any other type gets null.
        /// </summary>
        public object ColumnTypeNullValue(ColumnType type)
        {
            switch (type)
            {
                case ColumnType.Char:
                    return "";
                case ColumnType.Date:
                case ColumnType.Time:
                case ColumnType.DateTime:
                    return new DateTime();
                case ColumnType.Decimal:
                    return 0.0;
                case ColumnType.Float:
                    return 0.0;
                case ColumnType.Graphic:
                    return 0.0;
                case ColumnType.Integer:
                    return 0;
                case ColumnType.Logical:
                    return false;
                case ColumnType.SmallInt:
                    return 0;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps each column type to a .NET type, keeping the order and length of the input. Graphic
        /// maps to double like Decimal and Float, and any type not listed defaults to double. An
        /// empty array gives an empty result.
        /// </summary>
        public Type[] ColumnTypeToSystemType(params ColumnType[] typeArray)
        {
            Type[] types;
            int nIndex = 0;

            types = new Type[typeArray.Length];
            foreach (ColumnType type in typeArray)
            {
                switch (type)
                {
                    case ColumnType.Char:
                        types[nIndex] = typeof(string);
                        break;
                    case ColumnType.Date:
                    case ColumnType.Time:
                    case ColumnType.DateTime:
                        types[nIndex] = typeof(DateTime);
                        break;
                    case ColumnType.Decimal:
                    case ColumnType.Float:
                    case ColumnType.Graphic:
                        types[nIndex] = typeof(double);
                        break;
                    case ColumnType.Integer:
                        types[nIndex] = typeof(int);
                        break;
                    case ColumnType.Logical:
                        types[nIndex] = typeof(bool);
                        break;
                    case ColumnType.SmallInt:
                        types[nIndex] = typeof(short);
                        break;
                    default:
                        types[nIndex] = typeof(double);
                        break;
                }
                nIndex++;
            }
            return types;
        }

        /// <summary>
        /// Parses MapInfo type names into ColumnType. Char and Decimal are found by case-sensitive
        /// substring, so sized forms such as Char(20) or Decimal(8,2) match. Every other name must
        /// equal its keyword, ignoring case. Unrecognised names become Float, and a null element
        /// throws NullReferenceException at the first IndexOf.
        /// </summary>
        public ColumnType[] ColumnTypeToColumnType(params string[] typeArray)
        {
            ColumnType[] types;
            int nIndex = 0;

            types = new ColumnType[typeArray.Length];
            foreach (string type in typeArray)
            {
                if (type.IndexOf("Char") >= 0)
                {
                    types[nIndex] = ColumnType.Char;
                }
                else if (string.Compare(type, "date", true) == 0)
                {
                    types[nIndex] = ColumnType.Date;
                }
                else if (string.Compare(type, "time", true) == 0)
                {
                    types[nIndex] = ColumnType.Time;
                }
                else if (string.Compare(type, "datetime", true) == 0)
                {
                    types[nIndex] = ColumnType.DateTime;
                }
                else if (type.IndexOf("Decimal") >= 0)
                {
                    types[nIndex] = ColumnType.Decimal;
                }
                else if (string.Compare(type, "float", true) == 0)
                {
                    types[nIndex] = ColumnType.Float;
                }
                else if (string.Compare(type, "graphic", true) == 0)
                {
                    types[nIndex] = ColumnType.Graphic;
                }
                else if (string.Compare(type, "integer", true) == 0)
                {
                    types[nIndex] = ColumnType.Integer;
                }
                else if (string.Compare(type, "logical", true) == 0)
                {
                    types[nIndex] = ColumnType.Logical;
                }
                else if (string.Compare(type, "smallint", true) == 0)
                {
                    types[nIndex] = ColumnType.SmallInt;
                }
                else
                {
                    types[nIndex] = ColumnType.Float;
                }
                nIndex++;
            }
            return types;
        }

        /// <summary>
        /// Uses the same name rules as ColumnTypeToColumnType but returns .NET types directly.
        /// Date, time and datetime all become DateTime, and unrecognised names become double.
        /// </summary>
        public Type[] ColumnTypeToSystemType(params string[] typeArray)
        {
            Type[] types;
            int nIndex = 0;

            types = new Type[typeArray.Length];
            foreach (string type in typeArray)
            {
                if (type.IndexOf("Char") >= 0)
                {
                    types[nIndex] = typeof(string);
                }
                else if (string.Compare(type, "date", true) == 0)
                {
                    types[nIndex] = typeof(DateTime);
                }
                else if (string.Compare(type, "time", true) == 0)
                {
                    types[nIndex] = typeof(DateTime);
                }
                else if (string.Compare(type, "datetime", true) == 0)
                {
                    types[nIndex] = typeof(DateTime);
                }
                else if (type.IndexOf("Decimal") >= 0)
                {
                    types[nIndex] = typeof(double);
                }
                else if (string.Compare(type, "float", true) == 0)
                {
                    types[nIndex] = typeof(double);
                }
                else if (string.Compare(type, "graphic", true) == 0)
                {
                    types[nIndex] = typeof(double);
                }
                else if (string.Compare(type, "integer", true) == 0)
                {
                    types[nIndex] = typeof(int);
                }
                else if (string.Compare(type, "logical", true) == 0)
                {
                    types[nIndex] = typeof(bool);
                }
                else if (string.Compare(type, "smallint", true) == 0)
                {
                    types[nIndex] = typeof(short);
                }
                else
                {
                    types[nIndex] = typeof(double);
                }
                nIndex++;
            }
            return types;
        }

        /// <summary>
        /// Reverse mapping for .NET types; unrecognised types become Char. GetMapInfoVersion is
        /// queried for each DateTime element: a reported version of 900 or more selects DateTime,
        /// and anything lower selects Date.
        /// </summary>
        public ColumnType[] SystemTypeToColumnType(params Type[] typeArray)
        {
            ColumnType[] types;
            int nIndex = 0;

            types = new ColumnType[typeArray.Length];
            foreach (Type type in typeArray)
            {
                if (type == typeof(string))
                {
                    types[nIndex] = ColumnType.Char;
                }
                else if (type == typeof(DateTime))
                {
                    if (GetMapInfoVersion() >= 900)
                    {
                        types[nIndex] = ColumnType.DateTime;
                    }
                    else
                    {
                        types[nIndex] = ColumnType.Date;
                    }
                }
                else if (type == typeof(double))
                {
                    types[nIndex] = ColumnType.Float;
                }
                else if (type == typeof(int))
                {
                    types[nIndex] = ColumnType.Integer;
                }
                else if (type == typeof(bool))
                {
                    types[nIndex] = ColumnType.Logical;
                }
                else if (type == typeof(short))
                {
                    types[nIndex] = ColumnType.SmallInt;
                }
                else
                {
                    types[nIndex] = ColumnType.Char;
                }
                nIndex++;
            }
            return types;
        }

        /// <summary>
        /// Maps a DataColumn to a column type by its DataType. A DateTime column is narrowed by
        /// marker keys in ExtendedProperties, checked date-only first, then time-only, then
        /// datetime. When no marker is present, it gets Date.
        /// </summary>
        public ColumnType GetColumnType(DataColumn column)
        {
            Type type = column.DataType;
            ColumnType ct;
            if (type == typeof(string))
            {
                ct = ColumnType.Char;
            }
            else if (type == typeof(DateTime))
            {
                if (column.ExtendedProperties.Contains(DATACOLUMN_DATEONLY_MARKER))
                {
                    ct = ColumnType.Date;
                }
                else if (column.ExtendedProperties.Contains(DATACOLUMN_TIMEONLY_MARKER))
                {
                    ct = ColumnType.Time;
                }
                else if (column.ExtendedProperties.Contains(DATACOLUMN_DATETIME_MARKER))
                {
                    ct = ColumnType.DateTime;
                }
                else
                {
                    ct = ColumnType.Date;
                }
            }
            else if (type == typeof(double))
            {
                ct = ColumnType.Float;
            }
            else if (type == typeof(int))
            {
                ct = ColumnType.Integer;
            }
            else if (type == typeof(bool))
            {
                ct = ColumnType.Logical;
            }
            else if (type == typeof(short))
            {
                ct = ColumnType.SmallInt;
            }
            else
            {
                ct = ColumnType.Char;
            }

            return ct;
        }

        /// <summary>
        /// Walks every field of the table and asks for each type by internal name, COL1, COL2 and
        /// so on (iCol + 1). It collects the names of the Char fields, and GetTableFieldName
        /// receives the zero-based iCol. This costs one type query per field, plus one name query
        /// for each match.
        /// </summary>
        public List<string> GetCharFields(string strTable)
        {
            List<string> charFields = new List<string>();
            int nFields = GetTableFieldCount(strTable);
            string strInternalName;
            ColumnType ct;
            for (int iCol = 0; iCol < nFields; iCol++)
            {
                strInternalName = string.Format("COL{0}", iCol + 1);
                ct = GetTableFieldType(strTable, strInternalName);
                if (ct == ColumnType.Char)
                {
                    charFields.Add(GetTableFieldName(strTable, iCol));
                }
            }
            return charFields;
        }

        /// <summary>
        /// Same walk as GetCharFields, keeping Decimal, Float, Integer and SmallInt fields.
        /// Graphic, Logical and the date types are left out.
        /// </summary>
        public List<string> GetNumericFields(string strTable)
        {
            List<string> numericFields = new List<string>();
            int nFields = GetTableFieldCount(strTable);
            string strInternalName;
            ColumnType ct;
            for (int iCol = 0; iCol < nFields; iCol++)
            {
                strInternalName = string.Format("COL{0}", iCol + 1);
                ct = GetTableFieldType(strTable, strInternalName);
                if (ct == ColumnType.Decimal || ct == ColumnType.Float || ct == ColumnType.Integer || ct == ColumnType.SmallInt)
                {
                    numericFields.Add(GetTableFieldName(strTable, iCol));
                }
            }
            return numericFields;
        }

        /// <summary>
        /// Gets the projection of the TAB on the top most map window. If the TAB is not 
        /// in projection (NONE), the return will be an empty string (i.e. "")
        /// </summary>
        /// <returns>False if no projection is current or no windows are open. True, otherwise</returns>
        public bool GetProjection(out string strProjection, out string strProjectionNiceName)
        {
            // MapInfo is brought to the front before the MBX is queried. The nice name is
            // requested only after a non-empty projection string comes back.
            SetMapInfoFront();
            strProjection = DoMBXQuery(_strMainMbx, "PROJECTION SELECTION");
            if (strProjection != "")
            {
                strProjectionNiceName = DoMBXQuery(_strMainMbx, "LAST PROJECTION NICENAME");
                return true;
            }
            strProjectionNiceName = "";
            return false;
        }

        public void SetMapInfoFront()
        {
            // Both calls use the handle from GetMainWindow, which is fetched separately for each
            // call.
            NativeWIN32.SetForegroundWindow(GetMainWindow());
            NativeWIN32.SetFocus(GetMainWindow());
        }

        /// <summary>
        /// This utility function converts distances between types of units. It is setup to only allow around
        /// 90% of the MapInfo unit system - so Links are not permitted. Also WARNING!!! survey/feet work fine- 
        /// not so for inches, international/feet and yards.
        /// </summary>
        /// <param name="value">Value that is to be converted</param>
        /// <param name="fromUnit">Unit that the given value represents</param>
        /// <param name="toUnit">Unit that you want the original value converted to</param>
        /// <returns>Value in unit you wanted. The value is left unchanged for an unknown unit</returns>
        public static double ConvertUnits(double value, string fromUnit, string toUnit)
        {
            // First convert given value to meters
            switch (fromUnit)
            {
                // Units are matched as exact, case-sensitive strings. An unrecognised fromUnit is
                // treated as already in metres, and an unrecognised toUnit leaves the value in
                // metres. Example: 2 mi to km is 2 * 1609.344 = 3218.688 m, then * .001 = 3.218688
                // km.
                case "km":
                    value = value * (double)1000;
                    break;
                case "cm":
                    value = value * .01;
                    break;
                case "m":
                    break;
                case "mm":
                    value = value * .001;
                    break;
                case "in":
                    value = value * .0254;
                    break;
                case "ft":
                // ft and survey ft share the factor .3048 here, and they also share 3.28083 in the
                // second switch.
                case "survey ft":
                    value = value * .3048;
                    break;
                case "yd":
                    value = value * .9144;
                    break;
                case "mi":
                    value = value * 1609.344;
                    break;
                case "nmi":
                    value = value * (double)1852;
                    break;
                default:
                    break;
            }

            // Next convert value to user's requested unit
            switch (toUnit)
            {
                case "km":
                    value = value * .001;
                    break;
                case "cm":
                    value = value * (double)100;
                    break;
                case "m":
                    break;
                case "mm":
                    value = value * (double)1000;
                    break;
                case "in":
                    // The factors in this second switch are rounded constants rather than exact
                    // reciprocals of the first switch. For example, 1 in goes to .0254 m and back
                    // to about 0.999997 in.
                    value = value * 39.36996;
                    break;
                case "ft":
                case "survey ft":
                    value = value * 3.28083;
                    break;
                case "yd":
                    value = value * 1.09361;
                    break;
                case "mi":
                    value = value * .0006214;
                    break;
                case "nmi":
                    value = value * .00054;
                    break;
                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Public static en-US culture, whose decimal separator is '.', for formatting or parsing
        /// numbers regardless of the user's locale.
        /// </summary>
        public static CultureInfo US_CULTURE = new CultureInfo("en-US");
    }
}
