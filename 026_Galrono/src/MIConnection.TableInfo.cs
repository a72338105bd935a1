/*
 * Answers questions about tables and their columns, and changes them, in two ways: by building
 * expression strings for Eval and command strings for Do against tables the host already has open,
 * and by reading or rewriting TAB text files on disk without opening them. Many members chain: a
 * table name is turned into its TAB path with GetTablePath and then parsed, and open tables are
 * listed by 1-based index up to GetTableCount. Metadata is written either by editing the file text
 * or, when that throws, through MetaData commands on an open table. Most failures become false, 0,
 * -1, "" or null, but some numeric conversions can still throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Galrono
{
    public partial class MIConnection
    {
        #region Public Methods

        /// <summary>
        /// Reads the TAB file line by line as upper case and stops at the first line that contains
        /// "TYPE NATIVE" or that equals "!VERSION 100" exactly, without trimming. Any exception is
        /// swallowed, so a missing or locked file gives false.
        /// </summary>
        public bool IsNativeTable(string strTablePath)
        {
            bool bResult = false;
            try
            {
                StreamReader fs = new StreamReader(new FileStream(strTablePath, FileMode.Open, FileAccess.Read), Encoding.Default);
                string strLineIn = null;
                string strLineUpper = null;
                // The loop condition checks bResult after reading, so the read that follows a
                // match ends the loop.
                while ((strLineIn = fs.ReadLine()) != null && !bResult)
                {
                    strLineUpper = strLineIn.ToUpper();
                    if (strLineUpper.IndexOf("TYPE NATIVE") >= 0)
                    {
                        bResult = true;
                    }
                    else if (strLineUpper == "!VERSION 100") // Added for V7 tables containing Access link (formerly Type LINKED)
                    {
                        bResult = true;
                    }
                }
                fs.Close();
            }
            catch
            {
            }
            return bResult;
        }

        /// <summary>
        /// Looks up the open table's TAB path with GetTablePath and hands it to GetTabImageFile, so
        /// the result is only as good as that path.
        /// </summary>
        public string GetTableImageFile(string strTable, bool bReturnFullPath)
        {
            string strTablePath = GetTablePath(strTable);
            return (GetTabImageFile(strTablePath, bReturnFullPath));
        }

        /// <summary>
        /// Takes the first quoted name on a line containing "FILE ". A path with a separator after
        /// its first character is resolved against the TAB file's folder; a bare name is joined to
        /// the TAB file's folder. Any error, including a FILE line with no quote, returns "" or
        /// whatever was already read.
        /// </summary>
        public string GetTabImageFile(string strPath, bool bReturnFullPath)
        {
            string strImageFile = "";
            try
            {
                StreamReader fs = new StreamReader(new FileStream(strPath, FileMode.Open, FileAccess.Read), Encoding.Default);
                string strLineIn = null;
                string strLineUpper = null;
                while ((strLineIn = fs.ReadLine()) != null)
                {
                    strLineUpper = strLineIn.ToUpper();
                    if (strLineUpper.IndexOf("FILE ") >= 0)
                    {
                        Char[] chDelimiters = { '"' };
                        String[] strPieces = strLineIn.Split(chDelimiters);
                        // Example: the line FILE "img.tif" splits on quotes into "FILE ",
                        // "img.tif" and "", so index 1 is the first quoted name.
                        strImageFile = strPieces[1];
                        if (bReturnFullPath)
                        {
                            if (strImageFile.IndexOf("/") > 0 || strImageFile.IndexOf("\\") > 0)
                            {
                                // GetFullPath normalises relative steps; for example, "..\img.tif"
                                // under "C:\maps\a.tab" combines to "C:\maps\..\img.tif" and
                                // resolves to "C:\img.tif".
                                strImageFile = System.IO.Path.GetFullPath(Path.Combine(Path.GetDirectoryName(strPath), strImageFile));
                            }
                            else
                            {
                                strImageFile = Path.GetDirectoryName(strPath) + Path.DirectorySeparatorChar + strImageFile;
                            }
                        }

                        // Only the first FILE line counts; later ones are never read.
                        break;
                    }
                }
                fs.Close();
            }
            catch
            {
            }
            return strImageFile;
        }

        /// <summary>
        /// Needs two Eval round trips: the clause text is returned, and the readable name comes
        /// back through the out parameter.
        /// </summary>
        public string GetTableCoordSys(string strTable, out string strCoordSysNiceName)
        {
            string strValue = Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.CoordSysClause));
            strCoordSysNiceName = Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.CoordSysName));
            return strValue;
        }

        public string GetTableCoordSysWithoutBounds(string strTable)
        {
            return Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.CoordSysClauseWithoutBounds));
        }

        public bool GetTableBounds(string strTable, out double dMinX, out double dMinY, out double dMaxX, out double dMaxY)
        {
            bool bResult = true;
            try
            {
                dMinX = System.Convert.ToDouble(Eval(string.Format("Format$(TableInfo({0}, {1}), \"0.0000000000\")", strTable, 25)));
                dMinY = System.Convert.ToDouble(Eval(string.Format("Format$(TableInfo({0}, {1}), \"0.0000000000\")", strTable, 26)));
                dMaxX = System.Convert.ToDouble(Eval(string.Format("Format$(TableInfo({0}, {1}), \"0.0000000000\")", strTable, 27)));
                dMaxY = System.Convert.ToDouble(Eval(string.Format("Format$(TableInfo({0}, {1}), \"0.0000000000\")", strTable, 28)));
            }
            catch
            {
                bResult = false;
                dMinX = 0;
                dMinY = 0;
                dMaxX = 0;
                dMaxY = 0;
            }
            return bResult;
        }

        /// <summary>
        /// Works like GetTableBounds but reads four other TableInfo codes into the same four
        /// outputs, with the same zero-and-false result when any conversion throws.
        /// </summary>
        public bool GetTableDataExtents(string strTable, out double dMinX, out double dMinY, out double dMaxX, out double dMaxY)
        {
            bool bResult = true;
            try
            {
                dMinX = System.Convert.ToDouble(Eval(string.Format("Format$(TableInfo({0}, {1}), \"0.0000000000\")", strTable, 20)));
                dMinY = System.Convert.ToDouble(Eval(string.Format("Format$(TableInfo({0}, {1}), \"0.0000000000\")", strTable, 21)));
                dMaxX = System.Convert.ToDouble(Eval(string.Format("Format$(TableInfo({0}, {1}), \"0.0000000000\")", strTable, 22)));
                dMaxY = System.Convert.ToDouble(Eval(string.Format("Format$(TableInfo({0}, {1}), \"0.0000000000\")", strTable, 23)));
            }
            catch
            {
                bResult = false;
                dMinX = 0;
                dMinY = 0;
                dMaxX = 0;
                dMaxY = 0;
            }
            return bResult;
        }
        /// <summary>
        /// Returns true if the Table is a base table.
        /// </summary>
        /// <param name="strTable"></param>
        public bool GetTableBase(string strTable)
        {
            // A non-numeric or empty Eval result makes Convert.ToInt32 throw; only a Type code of
            // exactly 1 gives true.
            int iBaseProperty = System.Convert.ToInt32(Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.Type)));
            if (iBaseProperty == 1) { return true; }
            return false;
        }

        public bool GetTableEdited(string strTable)
        {
            string strValue = Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.Edited));
            // Only the exact string "T" means edited; any other answer, including "", gives false.
            if (strValue == "T") { return true; }
            return false;
        }

        /// <summary>
        /// Picks the icon by asking the host for the table type and, for non-image types, whether
        /// it is mappable. Image tables split into grid or image icons via IsGridTable; any
        /// TableType not listed in the switch leaves the result null.
        /// </summary>
        public Bitmap GetTableTypeIcon(string table)
        {
            Bitmap bmImage = null;
            TableType eTableType = GetTableType(table);
            switch (eTableType)
            {
                case TableType.Unknown:
                case TableType.Base:
                case TableType.Result:
                case TableType.View:
                case TableType.Linked:
                    if (GetTableMappable(table))
                    {
                        bmImage = Resource.VectorIcon;
                    }
                    else
                    {
                        bmImage = Resource.BrowserIcon;
                    }
                    break;
                case TableType.Image:
                    if (IsGridTable(table))
                    {
                        bmImage = Resource.GridIcon;
                    }
                    else
                    {
                        bmImage = Resource.ImageIcon;
                    }

                    break;
            }
            return bmImage;
        }

        /// <summary>
        /// Works from the TAB file alone, through GetTabInfo. The checks run in a fixed order, so
        /// grid beats image, image beats vector, and vector beats table; a TAB with fields and a
        /// .map file therefore gets the vector icon. A failed read gives null.
        /// </summary>
        public static Bitmap GetTabIcon(string tabPath)
        {
            bool bIsTable;
            bool bIsVector;
            bool bIsGrid;
            bool bIsImage;
            bool bIsNative;

            if (GetTabInfo(tabPath, out bIsTable, out bIsVector, out bIsGrid, out bIsImage, out bIsNative))
            {
                if (bIsGrid) { return Resource.GridIcon; }
                if (bIsImage) { return Resource.ImageIcon; }
                if (bIsVector) { return Resource.VectorIcon; }
                if (bIsTable) { return Resource.BrowserIcon; }

                return null;
            }
            else { return null; }
        }

        /// <summary>
        /// Scans the file and looks for the keyword type odbc. Returns bool to reflect success of read operation.
        /// </summary>
        /// <param name="tabPath">Path to the table</param>
        /// <returns>bool</returns>
        public bool IsTableLive(string tabPath)
        {
            bool isLive = false;
            try
            {
                // The whole file is read and lowercased, so the phrase is found anywhere and in
                // any case.
                string tabData = File.ReadAllText(tabPath);
                tabData = tabData.ToLower();

                // A failed read and a missing phrase both give false, so callers cannot tell them
                // apart.
                if (tabData.IndexOf("type odbc") > 0)
                {
                    isLive = true;
                }
            }
            catch
            {
                isLive = false;
            }

            return isLive;
        }

        /// <summary>
        /// Tests a TAB to determine the TableType (without opening the table)
        /// </summary>
        /// <param name="tabPath"></param>
        /// <param name="isXLS"></param>
        /// <param name="isShapeFile"></param>
        /// <param name="isASCII"></param>
        /// <param name="isLinked"></param>
        public bool GetTableType(string tabPath, out bool isXLS, out bool isShapeFile, out bool isASCII, out bool isLinked)
        {
            bool success = false;

            isXLS = false;
            isShapeFile = false;
            isASCII = false;
            isLinked = false;

            try
            {
                // The four flags are set independently from substring searches over the whole
                // lowercased text, so more than one can be true. The return value only says
                // whether the file could be read.
                string tabData = File.ReadAllText(tabPath);
                tabData = tabData.ToLower();

                if (tabData.IndexOf("type xls") > 0)
                {
                    isXLS = true;
                }
                if (tabData.IndexOf("type shapefile") > 0)
                {
                    isShapeFile = true;
                }
                if (tabData.IndexOf("type ascii") > 0)
                {
                    isASCII = true;
                }
                if (tabData.IndexOf("type linked") > 0)
                {
                    isLinked = true;
                }

                success = true;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Static and disk-only: it scans the lowercased TAB text, classifies it as raster grid or
        /// image, native, having fields, or vector, and returns false only when reading throws. The
        /// flags start false so every out value is defined on failure.
        /// </summary>
        public static bool GetTabInfo(string tabPath, out bool isTable, out bool isVector, out bool isGrid, out bool isImage, out bool isNative)
        {
            bool bSucess = false;

            isTable = false;
            isVector = false;
            isGrid = false;
            isImage = false;
            isNative = false;

            try
            {
                string strTab = File.ReadAllText(tabPath);
                strTab = strTab.ToLower();
                int iMetaData = strTab.IndexOf("begin_metadata");
                // With no metadata block, the limit becomes Int16.MaxValue (32767), so only
                // matches before that offset count; a "fields" at offset 40000 would not set
                // isTable.
                if (iMetaData == -1)
                {
                    iMetaData = System.Int16.MaxValue;
                }

                //check for type raster
                int iRaster = strTab.IndexOf("type \"raster\"");
                // Matches are only taken before the metadata block so that keys or values inside
                // it cannot change the result.
                if (iRaster >= 0 && iRaster < iMetaData)
                {
                    int iGridStyle = strTab.IndexOf("rasterstyle 6 1");
                    // Inside a raster TAB, this style string decides grid against image; without
                    // it the raster is treated as an image.
                    if (iGridStyle >= 0 && iGridStyle < iMetaData)
                    {
                        isGrid = true;
                    }
                    else
                    {
                        isImage = true;
                    }
                }

                // IndexOf > 0 misses a match at offset 0. The "!version 100" check needs the exact
                // line ending "\n" or "\r\n" in the lowercased text.
                if (strTab.IndexOf("type native") > 0 || strTab.IndexOf("!version 100\n") > 0 || strTab.IndexOf("!version 100\r\n") > 0)
                {
                    isNative = true;
                }

                //check for fields
                int iFields = strTab.IndexOf("fields");
                // The first occurrence of "fields" must fall before the metadata block; any
                // earlier use of the word also counts.
                if (iFields >= 0 && iFields < iMetaData)
                {
                    isTable = true;
                }

                //check for .map for vector
                string strMap = Path.ChangeExtension(tabPath, "map");
                if (File.Exists(strMap))
                {
                    isVector = true;
                }

                bSucess = true;
            }
            catch
            {
                bSucess = false;
            }

            return bSucess;
        }

        /// <summary>
        /// The name "Selection", in any case, returns Unknown without asking the host. Otherwise
        /// the numeric Type code is cast straight to TableType; an empty answer gives Unknown, and
        /// non-numeric text makes Convert.ToInt32 throw.
        /// </summary>
        public TableType GetTableType(string strTable)
        {
            if (string.Compare(strTable, "Selection", true) == 0)
            {
                return TableType.Unknown;
            }
            else
            {
                string value = Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.Type));
                if (value != "")
                {
                    return (TableType)System.Convert.ToInt32(value);
                }
                else
                {
                    return TableType.Unknown;
                }
            }
        }

        public bool GetTableOpen(string strTable)
        {
            // Compares the name with each open table's name, by 1-based index, case-sensitively.
            // If none matches, a non-empty path from GetTablePath still counts as open, so names
            // in another case can pass through the fallback.
            int iCount = GetTableCount();
            string strOpenTable;
            bool strFound = false;
            for (int i = 0; i < iCount; i++)
            {
                strOpenTable = Eval(string.Format("TableInfo({0}, {1})", i + 1, (int)TableInfo.Name));
                if (strTable == strOpenTable)
                {
                    strFound = true;
                    break;
                }
            }
            if (!strFound && GetTablePath(strTable).Length > 0) { strFound = true; }
            return strFound;
        }

        /// <summary>
        /// I have to do a case insensitive comparison of paths, since a table may be loaded with the
        /// path in mixed case, but might be specified in lower case.
        /// </summary>
        /// <param name="strTablePath">Full Path to the TAB file</param>
        /// <returns>True if open</returns>
        public bool GetTablePathOpen(string strTablePath)
        {
            int iCount = GetTableCount();
            string strOpenTablePath;
            bool strFound = false;
            // Both sides are lowercased before the exact comparison.
            strTablePath = strTablePath.ToLower();
            for (int i = 0; i < iCount; i++)
            {
                strOpenTablePath = Eval(string.Format("TableInfo({0}, {1})", i + 1, (int)TableInfo.TabFile));
                strOpenTablePath = strOpenTablePath.ToLower();

                if (strTablePath == strOpenTablePath)
                {
                    strFound = true;
                    break;
                }
            }
            return strFound;
        }

        /// <summary>
        /// Returns the name of the first open table whose TAB path matches, ignoring case, or ""
        /// when none does. The name costs a second Eval, made only for the matching index.
        /// </summary>
        public string GetTablePathTableName(string strTablePath)
        {
            int iCount = GetTableCount();
            string strOpenTablePath;
            string strResult = "";
            strTablePath = strTablePath.ToLower();

            for (int i = 0; i < iCount; i++)
            {
                strOpenTablePath = Eval(string.Format("TableInfo({0}, {1})", i + 1, (int)TableInfo.TabFile));
                if (string.Compare(strTablePath, strOpenTablePath, true) == 0)
                {
                    strResult = Eval(string.Format("TableInfo({0}, {1})", i + 1, (int)TableInfo.Name));
                    break;
                }
            }
            return strResult;
        }

        public bool CreateTableIndex(string strTable, string strField)
        {
            // The table and field names are inserted unquoted, so a name that needs quoting must
            // be passed already quoted.
            string strLine = string.Format("Create Index On {0} ({1})", strTable, strField);
            return Do(strLine);
        }

        /// <summary>
        /// An empty coordinate system gives a bare "Create Map For T". Otherwise text that already
        /// contains COORDSYS is appended as it is, text that contains EARTH gets a "CoordSys "
        /// prefix, and anything else gets "CoordSys Earth Projection "; for example, "P" becomes
        /// "Create Map For T CoordSys Earth Projection P".
        /// </summary>
        public bool CreateTableMap(string strTable, string strCoordSys)
        {
            string strLine = string.Format("Create Map For {0}", strTable);
            if (strCoordSys != "")
            {
                string strUpperCase = strCoordSys.ToUpper();
                if (strUpperCase.IndexOf("COORDSYS") >= 0)
                {
                    strLine += string.Format(" {0}", strCoordSys);
                }
                else if (strUpperCase.IndexOf("EARTH") >= 0)
                {
                    strLine += string.Format(" CoordSys {0}", strCoordSys);
                }
                else
                {
                    strLine += string.Format(" CoordSys Earth Projection {0}", strCoordSys);
                }
            }
            return Do(strLine);
        }

        /// <summary>
        /// Declares two Alias variables and assigns them the strings "table.columnX" and
        /// "table.columnY", so CreatePoint in the Update reads each row's column values through the
        /// aliases. bResult is overwritten at each step, so only the Update's result is returned.
        /// </summary>
        public bool CreateTablePoints(string strTable, string columnX, string columnY)
        {
            bool bResult;
            string x = "_xAlias";
            string y = "_yAlias";
            string strLine = string.Format("Dim {0} As Alias", x);
            bResult = Do(strLine);
            strLine = string.Format("Dim {0} As Alias", y);
            bResult = Do(strLine);
            strLine = string.Format("{0} = \"{1}.{2}\"", x, strTable, columnX);
            bResult = Do(strLine);
            strLine = string.Format("{0} = \"{1}.{2}\"", y, strTable, columnY);
            bResult = Do(strLine);
            // Progress bars are switched off around the Update and switched back on after it,
            // whatever the Update's bool result.
            Do("Set ProgressBars Off");
            strLine = string.Format("Update {0} Set Obj = CreatePoint({1}, {2})", strTable, x, y);
            bResult = Do(strLine);
            Do("Set ProgressBars On");
            return bResult;
        }

        /// <summary>
        /// Same Update as CreateTablePoints, but the X and Y expressions are inserted as given, so
        /// they can be any expression over the table's columns, not just column names.
        /// </summary>
        public bool CreateTablePointsUseExpression(string strTable, string expressionX, string expressionY)
        {
            bool bResult;

            Do("Set ProgressBars Off");

            string strLine = string.Format("Update {0} Set Obj = CreatePoint({1}, {2})", strTable, expressionX, expressionY);
            bResult = Do(strLine);

            Do("Set ProgressBars On");

            return bResult;
        }

        public IEnumerable<string> GetColourMapTables()
        {
            // LINQ defers this query: the tables are listed and checked only when the result is
            // enumerated, and again on each enumeration.
            return from t in this.GetTableArray()
                   where this.IsColourTable(t)
                   select t;
        }

        public bool IsColourTable(string tableName)
        {
            // Except yields the required names that are missing from the table's fields, ignoring
            // case, so the table qualifies when none is missing; extra fields are allowed. A null
            // or empty name gives false without asking the host.
            string[] fields = new string[] { "MapCode", "Desc1", "Desc2", "Desc3" };

            return !string.IsNullOrEmpty(tableName) && !fields.Except(this.GetTableFieldArray(tableName), StringComparer.CurrentCultureIgnoreCase).Any();
        }

        /// <summary>
        /// Open tables are addressed by 1-based index, so slot j holds the name of table j+1; zero
        /// tables give an empty array.
        /// </summary>
        public string[] GetTableArray()
        {
            string[] arrTable;
            int iCount = GetTableCount();
            arrTable = new string[iCount];
            for (int j = 0; j < iCount; j++)
            {
                arrTable[j] = Eval(string.Format("TableInfo({0}, {1})", j + 1, (int)TableInfo.Name));
            }
            return arrTable;
        }

        /// <summary>
        /// Keeps an open table only when its flag allows it. Image tables go by IsGridTable to the
        /// grid or raster flag. Result and View tables need bIncludeQuery, then also the vector
        /// flag if mappable or the table flag if not. Base and Linked tables use only the vector or
        /// table flag, and every other type is dropped. For example, a mappable Result table with
        /// bIncludeQuery true but bIncludeVector false is left out.
        /// </summary>
        public string[] GetTableArray(bool bIncludeTable, bool bIncludeVector, bool bIncludeRaster, bool bIncludeGrid, bool bIncludeQuery)
        {
            List<string> arrTable = new List<string>();
            int iCount = GetTableCount();
            for (int j = 0; j < iCount; j++)
            {
                string strTable;
                bool bInclude = true;
                strTable = Eval(string.Format("TableInfo({0}, {1})", j + 1, (int)TableInfo.Name));
                TableType iTableType = GetTableType(strTable);
                switch (iTableType)
                {
                    case TableType.Image:
                        if (IsGridTable(strTable))
                        {
                            if (!bIncludeGrid)
                            {
                                bInclude = false;
                            }
                        }
                        else
                        {
                            if (!bIncludeRaster)
                            {
                                bInclude = false;
                            }
                        }
                        break;

                    case TableType.Result: // RSQ
                    case TableType.View:   // QRY
                        if (!bIncludeQuery)
                        {
                            bInclude = false;
                        }
                        else
                        {
                            if (GetTableMappable(strTable))
                            {
                                if (!bIncludeVector)
                                {
                                    bInclude = false;
                                }
                            }
                            else
                            {
                                if (!bIncludeTable)
                                {
                                    bInclude = false;
                                }
                            }
                        }
                        break;

                    case TableType.Base:
                    case TableType.Linked:
                        if (GetTableMappable(strTable))
                        {
                            if (!bIncludeVector)
                            {
                                bInclude = false;
                            }
                        }
                        else
                        {
                            if (!bIncludeTable)
                            {
                                bInclude = false;
                            }
                        }

                        break;

                    default:
                        bInclude = false;
                        break;
                }
                if (bInclude)
                {
                    arrTable.Add(strTable);
                }
            }
            return arrTable.ToArray();
        }

        /// <summary>
        /// Only the exact answer "T" counts as mappable.
        /// </summary>
        public bool GetTableMappable(string table)
        {
            bool success = false;
            string value = Eval(string.Format("TableInfo({0}, {1})", table, (int)TableInfo.Mappable));
            if (value == "T")
            {
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Unlike GetTablePathTableName, this builds the full name list first and then calls
        /// GetTablePath per table, which costs two Evals per table before the first match.
        /// </summary>
        public string GetTablePathName(string strTablePath)
        {
            string strResult = "";
            string[] arrTable = this.GetTableArray();
            for (int i = 0; i < arrTable.Length; i++)
            {
                if (string.Compare(this.GetTablePath(arrTable[i]), strTablePath, true) == 0)
                {
                    strResult = arrTable[i];
                    break;
                }
            }
            return strResult;
        }

        public string GetQueryPseudoPath(string strTable)
        {
            string strFilePath;
            // The literal "* Selection *" name is redirected to the selection's base table, whose
            // TAB path is read directly.
            if (strTable == "* Selection *")
            {
                // We only want the path if its the only table in the selection
                string strSelTable = this.GetSelectionBaseTable();
                strFilePath = Eval(string.Format("TableInfo({0}, {1})", strSelTable, (int)TableInfo.TabFile));
            }
            else
            {
                strFilePath = this.GetTablePath(strTable);
            }
            // With no path, for example for a query that was never saved, it falls back to
            // "<Personal folder>\<name>.tab", so "Query3" gives "...\Query3.tab"; this file need
            // not exist.
            if (strFilePath.Length < 1)
            {
                strFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format("{0}.tab", strTable));
            }
            return strFilePath;
        }

        public string GetTablePath(string strTable)
        {
            return Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.TabFile));
        }

        public bool GetTableReadOnly(string strTable)
        {
            string strValue = Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.ReadOnly));
            if (strValue == "T") { return true; }
            return false;
        }

        public int GetTableRowCount(string strTable)
        {
            // The "* Selection *" name is answered from GetSelectionCount instead of TableInfo.
            if (strTable == "* Selection *")
            {
                return this.GetSelectionCount();
            }

            int rowCount = 0;
            // An empty or non-numeric answer gives 0, so an unknown table and an empty table look
            // the same.
            if (int.TryParse(Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.NRows)), out rowCount))
            {
                return rowCount;
            }

            return 0;
        }

        public int GetTableRowCount(System.Data.DataRow[] rows)
        {
            return rows.Length;
        }
        public int GetTableRowCount(DataTable[] table)
        {
            return table.Length;
        }
        /// <summary>
        /// UnBoxing stub to allow dynamic switching.
        /// </summary>
        /// <param name="table"></param>
        public int GetTableRowCount(object table)
        {
            // The checks use exact runtime types, so a subclass of DataTable does not match the
            // DataTable branch.
            if (table.GetType() == typeof(string))
            {
                return this.GetTableRowCount((string)table);
            }
            if (table.GetType() == typeof(DataTable))
            {
                return ((DataTable)table).Rows.Count;
            }
            if (table.GetType() == typeof(System.Data.DataRow[]))
            {
                return this.GetTableRowCount((DataRow[])table);
            }
            else return this.GetTableRowCount((string)table);
        }
        /// <summary>
        /// Slot 0 of objectCounts holds the full row count. Slots 1 to 11 tally object types found
        /// by loading each row's object into the "_obj" alias, and only the first maxObjectsToCheck
        /// rows are scanned. For example, with 500 rows and a limit of 100, slot 0 is 500 and the
        /// tallies cover 100 rows. The return value counts the rows whose object loaded, including
        /// those whose type code falls outside 1 to 11 and so isn't tallied.
        /// </summary>
        public int GetTableObjectCount(string strTable, out int[] objectCounts, int maxObjectsToCheck)
        {
            int rowCount = 0;
            rowCount = this.GetTableRowCount(strTable);
            int i;
            int objectCount = 0;
            string objAlias = "_obj";
            objectCounts = new int[12];
            // The array is freshly allocated, so its slots already start at zero.
            for (i = 0; i < (12 - 1); i++)
            {
                objectCounts[i] = 0;
            }
            objectCounts[0] = rowCount;
            if (this.GetTableMappable(strTable))
            {
                int objType;
                if (rowCount > maxObjectsToCheck)
                {
                    rowCount = maxObjectsToCheck;
                }
                for (int k = 0; k < rowCount; k++)
                {
                    // The current record has to be moved before LoadObject, because the object is
                    // loaded from the current row.
                    this.SetTableCurrentRec(strTable, k);
                    if (this.LoadObject(objAlias, strTable, false))
                    {
                        objType = (int)this.GetObjectType(objAlias);
                        if (objType > 0 && objType < objectCounts.Length)
                        {
                            objectCounts[objType]++;
                        }
                        objectCount++;
                    }
                }
            }
            return objectCount;
        }
        /// <summary>
        /// Counts the objects of each type in the table by querying it per object type.
        /// </summary>
        /// <param name="strTable"></param>
        /// <param name="objectCounts"></param>
        public int GetTableObjectCount(string strTable, out int[] objectCounts)
        {
            int rowCount = 0;
            rowCount = this.GetTableRowCount(strTable);
            int i;
            int objectCount = 0;
            ObjectType objType;
            string objQuery;
            string strTable2 = "_GroupQuery";
            objectCounts = new int[13];
            for (i = 0; i < objectCounts.Length; i++)
            {
                objectCounts[i] = 0;
            }

            if (this.GetTableMappable(strTable))
            {
                // The enum is incremented as an integer, so every value in the range is visited; a
                // value with no case in ObjectTypeToMapInfoString gets the empty string in its
                // query.
                for (objType = ObjectType.Arc; (int)objType < objectCounts.Length; objType++)
                {
                    // Check too make sure table is usable
                    objQuery = string.Format(US_CULTURE, "SELECT * FROM {0} WHERE Str$({1}) = \"{2}\"", strTable, "Obj", ObjectTypeToMapInfoString(objType));
                    this.CreateTableQuery(objQuery, strTable2);
                    // Only a query that actually opened is counted and closed, so a failed query
                    // leaves its slot at zero and adds nothing to the total.
                    if (this.GetTableOpen(strTable2))
                    {
                        objectCounts[(int)objType] = GetTableRowCount(strTable2);
                        this.CloseTable(strTable2);
                        objectCount += objectCounts[(int)objType];
                    }
                }

                objectCounts[0] = this.GetTableRowCount(strTable) - objectCount; // Non MapInfo objects
            }

            return objectCount;
        }

        /// <summary>
        /// These strings are compared with Str$(Obj) in GetTableObjectCount, so their exact
        /// spelling matters, as in "Rounded Rectangle", "Polyline" and "Multipoint". Unknown, and
        /// any value without a case, give the empty string.
        /// </summary>
        public static string ObjectTypeToMapInfoString(ObjectType type)
        {
            string s = string.Empty;
            switch (type)
            {
                case ObjectType.Unknown:
                    s = string.Empty;
                    break;
                case ObjectType.Arc:
                    s = "Arc";
                    break;
                case ObjectType.Ellipse:
                    s = "Ellipse";
                    break;
                case ObjectType.Line:
                    s = "Line";
                    break;
                case ObjectType.PolyLine:
                    s = "Polyline";
                    break;
                case ObjectType.Point:
                    s = "Point";
                    break;
                case ObjectType.Frame:
                    s = "Frame";
                    break;
                case ObjectType.Region:
                    s = "Region";
                    break;
                case ObjectType.Rect:
                    s = "Rectangle";
                    break;
                case ObjectType.RoundRect:
                    s = "Rounded Rectangle";
                    break;
                case ObjectType.Text:
                    s = "Text";
                    break;
                case ObjectType.Collection:
                    s = "Collection";
                    break;
                case ObjectType.MultiPoint:
                    s = "Multipoint";
                    break;
            }
            return s;
        }

        public int GetTableFieldCount(string strTable)
        {
            int iCount = 0;
            if (strTable == "* Selection *")
            {
                // "* Selection *" is answered by recursing with the selection's base table.
                iCount = this.GetTableFieldCount(this.GetSelectionBaseTable());
            }
            else
            {
                try
                {
                    // A conversion failure on an empty or non-numeric answer is swallowed, leaving
                    // 0.
                    iCount = System.Convert.ToInt32(Eval(string.Format("TableInfo({0}, {1})", strTable, (int)TableInfo.NCols)));
                }
                catch
                {
                }
            }
            return iCount;
        }
        public bool GetTableFieldIndexed(string strTable, string strField)
        {
            string strValue;
            strValue = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Indexed));
            // Only "T" means indexed.
            if (strValue == "T") { return true; }
            return false;
        }
        public ColumnType GetTableFieldType(string strTable, string strField)
        {
            ColumnType iColumnType;
            string strValue = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Type));
            // An empty answer defaults to Char, so an unknown column reads as Char; a non-numeric
            // answer makes Convert.ToInt32 throw.
            if (strValue.Length == 0) { return ColumnType.Char; }
            iColumnType = (ColumnType)System.Convert.ToInt32(strValue);
            return iColumnType;
        }

        /// <summary>
        /// Also returns the type's size text: the width for Char, "width,decimals" for Decimal (for
        /// example, width 10 and 2 places give "10,2"), and "" for other types. It returns true
        /// even when the column lookup came back empty and the type defaulted to Char.
        /// </summary>
        public bool GetTableFieldType(string strTable, string strField, out ColumnType columnType, out string columnParam)
        {
            string strValue = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Type));
            if (strValue.Length == 0) { columnType = ColumnType.Char; }
            else columnType = (ColumnType)System.Convert.ToInt32(strValue);
            switch (columnType)
            {
                case ColumnType.Char:
                    columnParam = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Width));
                    break;
                case ColumnType.Decimal:
                    int iDecimal = System.Convert.ToInt32(Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.DecimalPlaces)));
                    int iWidth = System.Convert.ToInt32(Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strField, (int)ColumnInfo.Width)));
                    columnParam = string.Format("{0},{1}", iWidth, iDecimal);
                    break;
                default:
                    columnParam = string.Empty;
                    break;
            }
            return true;
        }

        public string GetTableFieldTypeString(string strTable, string strField)
        {
            ColumnType iColumnType;
            string strValue;
            string strValueString = "";
            strValue = strField;
            string value = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strValue, (int)ColumnInfo.Type));
            int iNumber;
            // A non-numeric answer leaves "", as do Graphic and any type without a case below.
            // Char and Decimal add their sizes, as in "Char(20)" or "Decimal(10,2)", which costs
            // extra Evals.
            if (int.TryParse(value, out iNumber))
            {
                iColumnType = (ColumnType)iNumber;
                switch (iColumnType)
                {
                    case ColumnType.Graphic:
                        // NoOp to silence the compiler
                        break;
                    case ColumnType.Char:
                        strValueString = string.Format("Char({0})", Convert.ToInt32(Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strValue, (int)ColumnInfo.Width))));
                        break;
                    case ColumnType.Date:
                        strValueString = "Date";
                        break;
                    case ColumnType.Decimal:
                        strValueString = string.Format("Decimal({0},{1})", Convert.ToInt32(Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strValue, (int)ColumnInfo.Width))), Convert.ToInt32(Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strValue, (int)ColumnInfo.DecimalPlaces))));
                        break;
                    case ColumnType.Float:
                        strValueString = "Float";
                        break;
                    case ColumnType.SmallInt:
                        strValueString = "SmallInt";
                        break;
                    case ColumnType.Integer:
                        strValueString = "Integer";
                        break;
                    case ColumnType.Logical:
                        strValueString = "Logical";
                        break;
                    case ColumnType.Time:
                        strValueString = "Time";
                        break;
                    case ColumnType.DateTime:
                        // DateTime maps to a shared marker constant instead of a literal type
                        // name.
                        strValueString = MIConnection.DATACOLUMN_DATETIME_MARKER;
                        break;
                }
            }
            return strValueString;
        }

        public int GetTableFieldWidth(string strTable, string strCol)
        {
            string strValue = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strCol, (int)ColumnInfo.Width));
            // An empty answer gives 0; non-numeric text makes Convert.ToInt32 throw.
            if (strValue == "") { return 0; }
            return System.Convert.ToInt32(strValue);
        }

        public int GetTableFieldDecimals(string strTable, string strCol)
        {
            string strValue = Eval(string.Format("ColumnInfo({0}, {1}, {2})", strTable, strCol, (int)ColumnInfo.DecimalPlaces));
            // An empty answer gives -1 rather than 0, so "no answer" differs from zero decimal
            // places.
            if (strValue == "") { return -1; }
            return System.Convert.ToInt32(strValue);
        }

        public ColumnType[] GetTableFieldTypeArray(string strTable)
        {
            ColumnType[] arrColumnType;
            string strColumnID;
            int iCount = GetTableFieldCount(strTable);
            arrColumnType = new ColumnType[iCount];
            for (int j = 0; j < iCount; j++)
            {
                // Columns are addressed by 1-based position as COL1, COL2 and so on, not by name.
                strColumnID = string.Format("COL{0}", j + 1);
                arrColumnType[j] = GetTableFieldType(strTable, strColumnID);
            }
            return arrColumnType;
        }

        public string[] GetTableFieldTypeStringArray(string strTable)
        {
            return this.GetTableFieldTypeStringArray(strTable, false);
        }

        public string[] GetTableFieldTypeStringArray(string strTable, bool includeObj)
        {
            string[] arrString;
            string strColumnID;
            int iCount = GetTableFieldCount(strTable);

            int iObjIndex;
            int j;

            // The extra "Graphic" slot is added only when asked for and the table is mappable, and
            // it always goes last. For example, three fields give COL1 to COL3 in slots 0 to 2 and
            // "Graphic" in slot 3.
            if (includeObj && this.GetTableMappable(strTable))
            {
                iCount++;
                iObjIndex = iCount - 1;
            }
            else { iObjIndex = -1; }

            arrString = new string[iCount];
            for (j = 0; j < iCount; j++)
            {
                if (j == iObjIndex)
                {
                    arrString[j] = "Graphic";
                }
                else
                {
                    strColumnID = string.Format("COL{0}", j + 1);
                    arrString[j] = GetTableFieldTypeString(strTable, strColumnID);
                }
            }
            return arrString;
        }

        public bool DeleteTableMetadata(string strTable, string strMetaDataKey, bool bHierarchical)
        {
            string strCommand;
            bool bResult = false;
            // The key is wrapped in double quotes; adding Hierarchical applies the drop to the
            // key's sub-keys as well.
            strCommand = string.Format("MetaData Table {0} DropKey \"{1}\"", strTable, strMetaDataKey);
            if (bHierarchical)
            {
                strCommand += " Hierarchical";
            }
            bResult = this.Do(strCommand);
            return bResult;
        }

        public Hashtable GetTableMetadata(string strTable)
        {
            string strTablePath = GetTablePath(strTable);
            return GetTableFileMetadata(strTablePath);
        }

        public Hashtable GetTableFileMetadata(string strTablePath)
        {
            Hashtable hashReturn = new Hashtable();
            // The pattern splits at a quote plus any following spaces, equals signs and quotes.
            // For example, "\K" = "V" gives "", "\K", "V" and "" (four pieces), and "\K" = "a
            // ""b"" c" gives "", "\K", "a ", "b", "c" and "" (six pieces), which are rejoined as a
            // "b" c.
            string pattern = "[\\\"][\\s=\\\"]*";
            Regex re = new Regex(pattern);
            // A missing file gives an empty table rather than an exception.
            if (!File.Exists(strTablePath)) { return hashReturn; }
            using (StreamReader objStreamReader = new StreamReader(strTablePath))
            {
                string strText;
                string[] arrValues;
                bool isMeta = false;
                while ((strText = objStreamReader.ReadLine()) != null)
                {
                    // Only lines after the begin_metadata line are parsed; a line with no quotes,
                    // such as end_metadata, splits into one piece and is skipped.
                    if (strText.ToLower().IndexOf("begin_metadata") != -1)
                    {
                        isMeta = true;
                    }
                    else if (isMeta)
                    {
                        arrValues = re.Split(strText);
                        // When a key repeats, the first value wins, and lines that split into any
                        // count other than 4 or 6 are skipped.
                        if (arrValues.Length > 1 && !hashReturn.ContainsKey(arrValues[1]))
                        {
                            if (arrValues.Length == 4)
                            {
                                hashReturn.Add(arrValues[1], arrValues[2]);
                            }
                            if (arrValues.Length == 6)
                            {
                                string strValue = arrValues[2] + "\"" + arrValues[3] + "\" " + arrValues[4];
                                hashReturn.Add(arrValues[1], strValue);
                            }
                        }
                    }
                }
                objStreamReader.Close();
            }
            return hashReturn;
        }

        /// <summary>
        /// Tries to rewrite the metadata block in the TAB text directly. If any step throws, it
        /// falls back to the host: it uses the open table with this path, or opens it, replaces
        /// every key under the root through SetTableMetadata, and closes the table only if it was
        /// opened here.
        /// </summary>
        public bool SetTableFileMetadata(string strTablePath, Hashtable metadata, bool replaceExisting)
        {
            bool success = false;
            bool closeTable = false;

            List<string> metaDataFile = new List<string>();

            try
            {
                metaDataFile.AddRange(System.IO.File.ReadAllLines(strTablePath, Encoding.Default));

                // check for existing md
                int metaDataStartIndex = metaDataFile.FindIndex(s => string.Compare(s, "begin_metadata", true) == 0);

                // clean the file of existing md if we are replacing
                if (replaceExisting && metaDataStartIndex > 0)
                {
                    // Replacing removes everything from the begin_metadata line to the end of the
                    // file, including end_metadata and any later lines, so a new block is built
                    // below.
                    while (metaDataFile.Count > metaDataStartIndex)
                    {
                        metaDataFile.RemoveAt(metaDataStartIndex);
                    }

                    metaDataStartIndex = -1;
                }

                if (metaDataStartIndex == -1)
                {
                    // insert the start tag
                    metaDataFile.Add("begin_metadata");
                    metaDataFile.Add("\"\\IsReadOnly\" = \"FALSE\"");
                    metaDataFile.Add("end_metadata");
                    // The insert point becomes the index of end_metadata, so new keys go between
                    // the IsReadOnly entry and the end tag.
                    metaDataStartIndex = metaDataFile.Count - 1;
                }
                else
                {
                    // For an existing block, the new keys go just after begin_metadata, ahead of
                    // the keys already there.
                    metaDataStartIndex++;
                }

                // need to sort output by root container
                var groupedBySubKeys = metadata.Keys.Cast<string>().GroupBy(key => Path.GetDirectoryName(key)).OrderBy(grouping => grouping.Key);
                foreach (var metaDataGrouping in groupedBySubKeys)
                {
                    metaDataFile.Insert(metaDataStartIndex++, string.Format("\"{0}\" = \"{1}\"", metaDataGrouping.Key, string.Empty));
                    foreach (var subDocument in metaDataGrouping)
                    {
                        metaDataFile.Insert(metaDataStartIndex++, string.Format("\"{0}\" = \"{1}\"", subDocument, metadata[subDocument]));
                    }
                }

                File.WriteAllLines(strTablePath, metaDataFile.ToArray(), Encoding.Default);

                success = true;
            }
            catch
            {
                closeTable = true;
                success = false;
            }

            // closeTable is set only in the catch, so the fallback runs only after the file
            // rewrite threw.
            if (!success && closeTable)
            {
                bool closeTable2 = false;
                string table2 = this.GetTablePathName(strTablePath);
                if (string.IsNullOrEmpty(table2))
                {
                    table2 = this.OpenTable(strTablePath);
                    closeTable2 = true;
                }

                if (!string.IsNullOrEmpty(table2))
                {
                    success = this.SetTableMetadata(table2, metadata, "\\", true);

                    if (closeTable2)
                    {
                        this.CloseTable(table2);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Sets the entries of metadataStore that start with strBaseKey on the table.
        /// </summary>
        public bool SetTableMetadata(string strTable, Hashtable metadataStore, string strBaseKey, bool bRemoveExisting)
        {
            // Keys are selected by prefix, so a base of "\Style" also takes "\StyleX". Removing
            // first drops the base key and its hierarchy before the new values are set. bRes keeps
            // only the last key's result, and stays true when no key matches.
            bool bRes = true;
            if (bRemoveExisting)
            {
                this.DeleteTableMetadata(strTable, strBaseKey, true);
            }
            foreach (string strKey in metadataStore.Keys)
            {
                if (strKey.IndexOf(strBaseKey) == 0)
                {
                    bRes = this.SetTableMetadata(strTable, strKey, (string)metadataStore[strKey]);
                }
            }
            return bRes;
        }

        /// <summary>
        /// Returns a metadata for a given Key.
        /// Uses a default value if the key doesnt exist, or has no data.
        /// </summary>
        /// <param name="strTable"></param>
        /// <param name="strMetaDataKey"></param>
        /// <param name="strDefaultValue"></param>
        public string GetTableMetadata(string strTable, string strMetaDataKey, string strDefaultValue)
        {
            string strValue = this.GetTableMetadata(strTable, strMetaDataKey);
            // Both an empty value and an absent key come back as "", so both get the default.
            if (strValue.Length < 1)
            {
                strValue = strDefaultValue;
            }
            return strValue;
        }

        /// <summary>
        /// Returns the full path of the file named on the FILE line of a TAB file.
        /// </summary>
        public string GetSourceFile(string sPathFileTAB)
        {
            string sSourceFile = null;
            try
            {
                StreamReader objStreamReader = new StreamReader(sPathFileTAB, Encoding.Default);
                string sLine;
                string sUpperCase;
                bool isFound;
                while (true)
                {
                    sLine = objStreamReader.ReadLine();
                    if (sLine == null) { break; } // or EOF
                    sLine = sLine.Trim();
                    if (sLine.Length == 0) { continue; } // bypass empty lines
                    sUpperCase = sLine.ToLower();
                    isFound = sUpperCase.StartsWith("file");
                    if (isFound) { break; } // we're out of here
                }
                if (sLine != null)
                {
                    sLine = sLine.Substring(5); // get rid of FILE and leading space(s)
                    if (sLine.StartsWith("\""))
                    {
                        int iChars = sLine.Length;
                        sLine = sLine.Substring(1, iChars - 2); // get rid of leading & trailing quotes
                    }
                    sSourceFile = sLine;
                }
                objStreamReader.Close();
            }
            catch (System.IO.FileNotFoundException)
            {
                return null;
            }
            catch (System.IO.IOException)
            {
                return null;
            }

            if (sSourceFile == null) { return null; } // no FILE data!
            string sPath = Path.GetDirectoryName(sPathFileTAB);
            // Path.Combine returns the second part unchanged when it is rooted, so an absolute
            // FILE path is kept as it is.
            string sPathFileSource = Path.Combine(sPath, sSourceFile);
            // Source file may not exist as is. Hardlinks won't, so this function returns the full path to the expected file
            return sPathFileSource;
        }

        /// <summary>
        /// Returns the value that is attached to the specified table/metadata key.
        /// </summary>
        public string GetTableMetadata(string strTable, string strMetaDataKey)
        {
            string strValue;
            // The key is placed inside double quotes in the expression; the value returned is
            // whatever Eval gives, with no defaulting.
            strValue = Eval(string.Format("GetMetaData$({0}, \"{1}\")", strTable, strMetaDataKey));
            return strValue;
        }

        /// <summary>
        /// This supports all the nonstring objects, by just calling ToString() and SetTableMetadata
        /// </summary>
        public bool SetTableMetadata(string strTable, string strMetaDataKey, object objValue)
        {
            // The value is turned into text by ToString before the string overload runs; a null
            // object would throw here.
            return this.SetTableMetadata(strTable, strMetaDataKey, objValue.ToString());
        }

        /// <summary>
        /// Sets the metadata to the table.
        /// To remove a key you should call DeleteTableMetadata.
        /// </summary>
        /// <param name="strTable"></param>
        /// <param name="strMetaDataKey"></param>
        /// <param name="strValue"></param>
        public bool SetTableMetadata(string strTable, string strMetaDataKey, string strValue)
        {
            bool bRet;
            // An empty key returns false without sending any command, and a null value is stored
            // as "".
            if (strMetaDataKey.Length < 1) { return false; }
            if (strValue == null) { strValue = ""; }
            // Embedded quotes are doubled so the value stays one quoted literal; for example, say
            // "hi" is sent as "say ""hi""".
            strValue = strValue.Replace("\"", "\"\"");
            bRet = this.Do(string.Format("MetaData Table {0} SetKey \"{1}\" To \"{2}\"", strTable, strMetaDataKey, strValue));
            return bRet;
        }

        /// <summary>
        /// Sets a custom label expression on a layer of a map window.
        /// </summary>
        public bool SetTableCustomLabel(int nWinID, string strTable, string strExpression)
        {
            bool bRet = false;

            // The table name and label expression are inserted exactly as given, so the expression
            // must already be valid for the host.
            bRet = this.Do(string.Format("Set Map Window {0} Layer {1} Label With {2}", nWinID, strTable, strExpression));
            return bRet;
        }

        #endregion Public Methods
    }
}
