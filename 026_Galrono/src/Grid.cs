using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace Galrono
{
    ///<summary> 
    ///A <c>Class</c> for performing actions with MapInfo grids and grid tables.
    ///</summary>
    public class Grid 
    {
        #region GhxLibrary
        /// <summary>
        /// All native entry points use cdecl and pass strings as ANSI, so paths with characters
        /// outside the system code page may not reach the library intact.
        /// </summary>
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetAnyGridValue(IntPtr hGridHandle, int nX, int nY, ref double dCellValue, ref int bIsNull);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetAnyGridLocationValue(IntPtr hGridHandle, double fX, double fY, ref double dCellValue, ref Int64 bIsNull);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OpenAnyGridEx(String strFile, String strTab);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetImageRego(String strTabFile, int nYSize, int nXSize, ref double fMinX, ref double fMinY, ref double fMaxX, ref double fMaxY, ref double fCellX, ref double fCellY);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr OpenAnyGrid(String strFile);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CloseAnyGrid(IntPtr hGridHandle);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetAnyGridSize(IntPtr hGridHandle, ref int nX, ref int nY);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetAnyGridRawRegistrationInfo(String strGridFilePath, ref double dMinX, ref double dMaxX, ref double dMinY, ref double dMaxY, ref double dCellX, ref double dCellY);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageLocation2Pixel(String strTabPath, int nYSize, int nXSize, double fX, double fY, ref int nX, ref int nY);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImagePixel2Location(String strTabPath, int nYSize, int nXSize, int nX, int nY, ref double fX, ref double fY);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetAnyGridMinMaxOnly(IntPtr hGridHandle, ref double dMinCellValue, ref double dMaxCellValue);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CalcPercentileBreaks(IntPtr hMapInfoWnd, String strGridFilePath, int nNumBreaks, double[] percentileBreaksArray, double[] valueBreaksArray, int nReportError);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CalcValueBreaks(IntPtr hMapInfoWnd, String strGridFilePath, int nNumBreaks, double[] valueBreaksArray, double[] percentileBreaksArray, int nReportError);
        [DllImport("ETgrid2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CalcHistogram(IntPtr hMapInfoWnd, String strGridFilePath, double[] valueBreaksArray, int nReportError);
        #endregion GhxLibrary

        #region Private Members
        private MIConnection mapInfo;
        private ArrayList _dXArray = new ArrayList();
        private ArrayList _dYArray = new ArrayList();
        #endregion Private Members

        /// <summary> 
        /// The class constructor.
        /// </summary>
        /// <param name="mapInfoData"> A MIConnection object which allows communication with MapInfo.  </param>
        public Grid(MIConnection mapInfoData)
        {
            this.mapInfo = mapInfoData;
        }

        /// <summary> 
        /// Retrieve a list of the grid registration points from a MapInfo table.
        /// </summary>
        /// <param name="strTablePath">A String containing the path and filename of the MapInfo table to read from. </param>
        /// <param name="imagePixelX">An int[] containing the pixel-x values of each registration point.</param>
        /// <param name="imagePixelY">An int[] containing the pixel-y values of each registration point.</param>
        /// <param name="imageLocX">An int[] containing the image-x values of each registration point.</param>
        /// <param name="imageLocY">An int[] containing the image-y values of each registration point. </param>
        /// <returns>int indicating the number of registration points found.</returns>
        public static int GetImageRegoPoints(String strTablePath, out int[] imagePixelX, out int[] imagePixelY, out double[] imageLocX, out double[] imageLocY)
        {
            int count = 0;
            int n1 = 0, n2 = 0, n3 = 0, n4 = 0;
            ArrayList dPixelXArray = new ArrayList();
            ArrayList dPixelYArray = new ArrayList();
            ArrayList dXArray = new ArrayList();
            ArrayList dYArray = new ArrayList();

            imagePixelX = null;
            imagePixelY = null;
            imageLocX = null;
            imageLocY = null;

            // Read the MapInfo table definition
            StreamReader infile = new StreamReader(new FileStream(strTablePath, FileMode.Open), System.Text.Encoding.Default);
            String line = infile.ReadLine();            
            while (line != null)
            {
                line = line.ToUpper();  // to make sure MapInfo keywords are in upper-case for reading
                // Only lines with " LABEL " are read, and they are upper-cased first so keyword
                // case in the file does not matter. The surrounding spaces keep it from matching
                // inside longer words.
                n1 = line.IndexOf(" LABEL ");
                if (n1 > -1)
                {
                    // Get registration pixel locations
                    n2 = line.IndexOf('(');
                    n4 = line.IndexOf(',');
                    n3 = line.IndexOf(')');
                    if (n2 > -1 && n4 > n2 && n3 > n4)
                    {
                        double dX = Statistics.ToDouble(line.Substring(n2 + 1, n4 - n2 - 1));
                        double dY = Statistics.ToDouble(line.Substring(n4 + 1, n3 - n4 - 1));
                        
                        // The second pair, searched for after the first ")", holds the pixel
                        // column and row. In the example above it is (0,0).
                        n2 = line.IndexOf('(', n3);
                        n4 = line.IndexOf(',', n2);
                        n3 = line.IndexOf(')', n2);
                        if (n2 > -1 && n4 > n2 && n3 > n4)
                        {
                            // Pixel positions must be whole numbers. Convert.ToInt32 throws
                            // FormatException on text such as "1.5", and that exception leaves
                            // this method.
                            int dPixelX = Convert.ToInt32(line.Substring(n2 + 1, n4 - n2 - 1));
                            int dPixelY = Convert.ToInt32(line.Substring(n4 + 1, n3 - n4 - 1));
                            // All four lists are added to together, so the output arrays stay the
                            // same length and entry i of each belongs to one point.
                            dXArray.Add(dX);
                            dYArray.Add(dY);
                            dPixelXArray.Add(dPixelX);
                            dPixelYArray.Add(dPixelY);
                            count++;
                        }
                    }
                }
                line = infile.ReadLine();
            }
            infile.Close();
            // ArrayList.ToArray with an element type gives typed arrays. With no LABEL lines they
            // are empty, never null.
            imagePixelX = (int[])dPixelXArray.ToArray(typeof(int));
            imagePixelY = (int[])dPixelYArray.ToArray(typeof(int));
            imageLocX = (double[])dXArray.ToArray(typeof(double));
            imageLocY = (double[])dYArray.ToArray(typeof(double));

            return count;
        }
        
        /// <summary> 
        /// Create a grid table.
        /// </summary>
        /// <param name="strTabPath">A String containing the filename of the grid table to create. </param>
        /// <param name="strRasterPath">A String containing the filename of the grid file that corresponds to the grid table. This may be only the filename or the path and filename.  It must be the ".tif" or ".img" image file; note that this can affect registration of the grid.</param>
        /// <param name="nX">An int specifying the grid width.</param>
        /// <param name="nY">An int specifying the grid height.</param>
        /// <param name="dMinX">A double specifying the minimum grid extent easting.</param>
        /// <param name="dMinY">A double specifying the minimum grid extent northing.</param>
        /// <param name="dMaxX">A double specifying the maximum grid extent easting. </param>
        /// <param name="dMaxY">A double specifying the maximum grid extent northing. </param>
        /// <param name="strCoordSys">A String specifying the MapInfo coordinate system of the grid. An example is "Earth Projection 8, 104, 'AGD66', 149, -32, -28, -32".</param>
        /// <param name="bGrid">A Boolean flag specifying whether or not to create the table in "grid" mode (true) or "image" mode (false). Note that this only affects the display of the table in MapInfo.</param>
        /// <returns>bool indicating success.</returns>
        public static bool CreateImageTabFile(String strTabPath, String strRasterPath, int nX, int nY, double dMinX, double dMinY, double dMaxX, double dMaxY, String strCoordSys, bool bGrid)
        {
            bool bSuccess = true;

            // The file is created before the try block, so a failure to create it throws instead
            // of returning false.
            StreamWriter outfile = MIConnection.CreateText(strTabPath);

            // Coord sys
            String strMICoordSys;
            if (strCoordSys.Length > 0)
            {
                String strCSComp = strCoordSys.ToUpper();
                // A string already containing "COORDSYS" is used as is. One containing "EARTH"
                // only gets the "CoordSys " prefix. Anything else is taken as bare projection
                // parameters and gets "CoordSys Earth Projection ".
                if (strCSComp.IndexOf("COORDSYS") >= 0)
                    // this is already a full "Coordsys ..." string
                    strMICoordSys = strCoordSys;
                else if (strCSComp.IndexOf("EARTH") >= 0)
                    strMICoordSys = String.Format(MIConnection.US_CULTURE, "CoordSys {0}", strCoordSys);
                else
                    strMICoordSys = String.Format(MIConnection.US_CULTURE, "CoordSys Earth Projection {0}", strCoordSys);
            }
            else
            {
                // An empty coordinate system writes an indented blank line in the CoordSys
                // position of the table.
                strMICoordSys = strCoordSys;
            }

            
            try
            {
                outfile.WriteLine("!table");
                outfile.WriteLine("!version 550");
                outfile.WriteLine("!charset WindowsLatin1");
                outfile.WriteLine("");
                outfile.WriteLine("Definition Table");
                // Only the file name is written, so the raster must sit in the same folder as the
                // .tab file.
                outfile.WriteLine("  File \"{0}\"", Path.GetFileName(strRasterPath));
                outfile.WriteLine("  Type \"RASTER\"");
                // The four corners map the top-left (minX, maxY) to pixel (0,0) and the
                // bottom-right (maxX, minY) to (nX-1, nY-1). Row 0 is therefore the northern edge.
                // For example, a 100 x 50 grid puts Pt 3 at pixel (99,49).
                outfile.WriteLine(string.Format(MIConnection.US_CULTURE, "  ({0},{1}) ({2},{3}) Label \"Pt 1\",", dMinX, dMaxY, 0, 0));
                outfile.WriteLine(string.Format(MIConnection.US_CULTURE, "  ({0},{1}) ({2},{3}) Label \"Pt 2\",", dMaxX, dMaxY, nX - 1, 0));
                outfile.WriteLine(string.Format(MIConnection.US_CULTURE, "  ({0},{1}) ({2},{3}) Label \"Pt 3\",", dMaxX, dMinY, nX - 1, nY - 1));
                outfile.WriteLine(string.Format(MIConnection.US_CULTURE, "  ({0},{1}) ({2},{3}) Label \"Pt 4\"", dMinX, dMinY, 0, nY - 1));
                outfile.WriteLine("  {0}", strMICoordSys);
                // Units are always written as metres, whatever coordinate system is given.
                outfile.WriteLine("  Units \"m\"");
                if (bGrid)
                {
                    // RasterStyle 6 1 is what makes the table open in grid mode rather than image
                    // mode.
                    outfile.WriteLine("  RasterStyle 6 1");                    
                }
            }
            catch
            {
                bSuccess = false;
            }
            outfile.Close();

            return bSuccess;
        }

        /// <summary> 
        /// Retrieve the path to the directory containing grid color table files as specified in the MapInfo registry.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <returns>A string containing the path to the grid color table directory.</returns>
        public static String GetColorTablesDirectory(MIConnection mapInfo)
        {
            String strSelectedPath;

            // User
            RegistryKey rkSetup = Registry.CurrentUser.OpenSubKey("Software\\Galrono\\Discover\\Setup");
            // The lookup order is the Discover Setup key under the current user, then the Common
            // key under the current user, then the Common key under the local machine. A key is
            // passed over when it is missing or lacks LUT_Path.
            if (rkSetup == null || rkSetup.GetValue("LUT_Path") == null)
            {
                rkSetup = Registry.CurrentUser.OpenSubKey("Software\\Galrono\\Common");
            }
            // LocalMachine
            if (rkSetup == null || rkSetup.GetValue("LUT_Path") == null)
            {
                rkSetup = Registry.LocalMachine.OpenSubKey("Software\\Galrono\\Common");
            }
            
            // With no LUT_Path anywhere, the Discover configuration directory is used.
            if (rkSetup == null || rkSetup.GetValue("LUT_Path") == null)
                strSelectedPath = mapInfo.GetDiscoverConfigDirectory();
            else
                strSelectedPath = (String)rkSetup.GetValue("LUT_Path");

            return strSelectedPath;
        }

        /// <summary> 
        /// Retrieve a list of all available grid color tables.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="bRemovePaths"> A Boolean specifying whether or not to remove paths from the filename.</param>
        /// <returns>A string[] array containing the list of color tables.</returns>
        public static String[] GetColorTablesArray(MIConnection mapInfo, bool bRemovePaths)
        {
            ArrayList colorTableList = new ArrayList();
            String strSelectedPath;

            // Uses the same registry fall-back order as GetColorTablesDirectory.
            RegistryKey rkSetup = Registry.CurrentUser.OpenSubKey("Software\\Galrono\\Discover\\Setup");
            if (rkSetup == null || rkSetup.GetValue("LUT_Path") == null)
            {
                rkSetup = Registry.CurrentUser.OpenSubKey("Software\\Galrono\\Common");
            }
            if (rkSetup == null || rkSetup.GetValue("LUT_Path") == null)
            {
                rkSetup = Registry.LocalMachine.OpenSubKey("Software\\Galrono\\Common");
            }

            if (rkSetup == null || rkSetup.GetValue("LUT_Path") == null)
                strSelectedPath = mapInfo.GetDiscoverConfigDirectory();
            else
                strSelectedPath = (String)rkSetup.GetValue("LUT_Path");


            // Files are listed by extension in the order .CLR, .LUT, .TBL, .VCP. Names that differ
            // only by extension appear more than once when paths are removed.
            String[] TableList = Directory.GetFiles(strSelectedPath, "*.CLR");
            foreach (String strFilename in TableList)
            {
                if (bRemovePaths)
                    colorTableList.Add(Path.GetFileNameWithoutExtension(strFilename).ToLower());
                else
                    colorTableList.Add(strFilename);
            }

            TableList = Directory.GetFiles(strSelectedPath, "*.LUT");
            foreach (String strFilename in TableList)
            {
                if (bRemovePaths)
                    colorTableList.Add(Path.GetFileNameWithoutExtension(strFilename).ToLower());
                else
                    colorTableList.Add(strFilename);
            }

            TableList = Directory.GetFiles(strSelectedPath, "*.TBL");
            foreach (String strFilename in TableList)
            {
                if (bRemovePaths)
                    colorTableList.Add(Path.GetFileNameWithoutExtension(strFilename).ToLower());
                else
                    colorTableList.Add(strFilename);
            }

            TableList = Directory.GetFiles(strSelectedPath, "*.VCP");
            foreach (String strFilename in TableList)
            {
                if (bRemovePaths)
                    colorTableList.Add(Path.GetFileNameWithoutExtension(strFilename).ToLower());
                else
                    colorTableList.Add(strFilename);
            }

            return (String[])colorTableList.ToArray(typeof(String));
        }

        /// <summary> 
        /// Retrieve the <c>ColorTableType</c> of a color table file.
        /// </summary>
        /// <param name="strColorTablePath">A String containing the filename of the color table.</param>
        /// <returns> ColorTableType indicating the type of the color table.</returns>
        public static ColorTableType GetColorTableType(String strColorTablePath)
        {
            ColorTableType tableType = ColorTableType.Unknown;
            String line;
            String strFileExt = Path.GetExtension(strColorTablePath).ToLower();

            // read first line of the files
            try
            {
                FileInfo f = new FileInfo(strColorTablePath);
                using (StreamReader infile = new StreamReader(f.OpenRead(), System.Text.Encoding.Default))
                {
                    // Only the first line decides the type, so comments or blank lines at the top
                    // of a file change the result.
                    line = infile.ReadLine();
                }
            }
            catch
            {
                // An unreadable or missing file returns Unknown rather than throwing.
                // LoadColorTable turns Unknown into greyscale or an empty table.
                return tableType;
            }
            if (line == null)
                return tableType;
            line = line.ToLower();

            // The order of checks matters. A .clr file whose first line starts with "!" is
            // DiscoverCLR before the "colormap" test is reached. A .clr file with neither marker
            // also falls back to DiscoverCLR at the end.
            if (line.IndexOf("!") == 0 && strFileExt == ".clr")
                tableType = ColorTableType.DiscoverCLR;
            else if (strFileExt == ".vcp")
                tableType = ColorTableType.VerticalMapperVCP;
            else if (strFileExt == ".lut")
                tableType = ColorTableType.ProfileAnalysisLUT;
            else if (strFileExt == ".tbl" && line.IndexOf("{") != -1)
            {
                String strDataSplitPattern = @"\s+";
                Regex dataSplitReg = new Regex(strDataSplitPattern);
                line = line.Trim(new char[] { '{', '}', ' ', '\t' });
                String[] splitArray = dataSplitReg.Split(line);
                if (splitArray.Length >= 5)
                    tableType = ColorTableType.GeosoftValueTBL;
                else
                    tableType = ColorTableType.GeosoftTBL;
            }
            else if (line.IndexOf("lookuptable begin") != -1)
                tableType = ColorTableType.ProfileAnalysisLUT;
            else if (line.IndexOf("colormap") != -1 && strFileExt == ".clr")
                tableType = ColorTableType.PercentCLR;
            else if (strFileExt == ".clr")
                tableType = ColorTableType.DiscoverCLR;
            return tableType;
        }

        /// <summary> 
        /// Convert a CMYK colour to a Color.
        /// </summary>
        /// <param name="cyan">A int specifying the cyan color component value.</param>
        /// <param name="magenta">A int specifying the magenta color component value.</param>
        /// <param name="yellow">A int specifying the yellow color component value.</param>
        /// <param name="black">A int specifying the black color component value.</param>
        /// <returns> Color after conversion.</returns>
        public static Color CMYKToColor(int cyan, int magenta, int yellow, int black)
        {
            int R, G, B;
            Color clr;
            double n1f, n2f, n3f, n4f, dbRf, dbGf, dbBf;
            n1f = ((double) cyan);
            n2f = ((double) magenta);
            n3f = ((double) yellow);
            n4f = ((double) black);
            // All four components are treated as 0 to 255, not as 0 to 100 percent.
            n1f /= 255;
            n2f /= 255;
            n3f /= 255;
            n4f /= 255;

            // Black is folded into each channel before inversion: channel = c*(1-k) + k, then 255
            // minus that, rounded by adding 0.5 and truncating. For example, C = 255 with K = 0
            // gives R = 0, K = 255 gives black whatever the other inks, and all zeros gives white
            // (255,255,255).
            dbRf = n1f * (1.0 - n4f) + n4f;
            dbGf = n2f * (1.0 - n4f) + n4f;
            dbBf = n3f * (1.0 - n4f) + n4f;

            dbRf = (1.0 - dbRf) * 255 + 0.5;
            dbGf = (1.0 - dbGf) * 255 + 0.5;
            dbBf = (1.0 - dbBf) * 255 + 0.5;

            R = (int) dbRf;
            G = (int) dbGf;
            B = (int) dbBf;

            clr = Color.FromArgb(R, G, B);
            return clr;
        }

        /// <summary> 
        /// Load a percentile-based color table.
        /// </summary>
        /// <param name="strColorTablePath">A String containing the path and filename of the color table. </param>
        /// <param name="dPercentBreaks">A double[] array containing the percentile breaks.</param>
        /// <returns> Color[] array containing the colors.</returns>
        public static Color[] LoadPercentColorTable(String strColorTablePath, out double[] dPercentBreaks)
        {
            ArrayList colorTable = new ArrayList();
            ArrayList percentBreakTable = new ArrayList();
            String strDataSplitPattern = @"\s+";
            Regex dataSplitReg = new Regex(strDataSplitPattern);
            StreamReader infile;
            String line;
            String[] values;
            bool bReadColors;

            ColorTableType clrType = GetColorTableType(strColorTablePath);
            if (clrType == ColorTableType.PercentCLR)
            {
                infile = new StreamReader(strColorTablePath);
                try
                {
                    bReadColors = false;
                    while ((line = infile.ReadLine()) != null)
                    {
                        // The "ColorMap" match is case-sensitive here, while GetColorTableType
                        // matches "colormap" on a lower-cased line. A file whose header is in
                        // different case can be typed PercentCLR yet give no colours here.
                        if (line.IndexOf("ColorMap") >= 0)
                            bReadColors = true;
                        else if (bReadColors)
                        {
                            line = line.Trim();
                            values = dataSplitReg.Split(line);
                            if (values.Length >= 4)
                            {
                                try
                                {
                                    percentBreakTable.Add(Statistics.ToDouble(values[0]));
                                    colorTable.Add(Color.FromArgb(Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3])));
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (infile != null)
                        infile.Dispose();
                }
            }

            // Non-percent tables give two empty arrays rather than an error.
            dPercentBreaks = (double[])percentBreakTable.ToArray(typeof(double));
            return (Color[])colorTable.ToArray(typeof(Color));
        }

        /// <summary>
        /// Load a color table that has explicit value breaks.
        /// </summary>
        /// <param name="strColorTablePath">A String containing the path and filename of the color table. </param>
        /// <param name="dValueBreaks">A double[] array containing the value breaks.</param>
        /// <returns> Color[] array containing the colors.</returns>
        public static Color[] LoadValueColorTable(String strColorTablePath, out double[] dValueBreaks)
        {
            // convert this table into an array of colors in the range [0,255]
            List<Color> clrTableList = new List<Color>();
            List<double> valueBreakTable = new List<double>();
            String strDataSplitPattern = @"\s+";
            Regex dataSplitReg = new Regex(strDataSplitPattern);
            StreamReader infile;
            String line;
            String[] values;

            ColorTableType clrType = GetColorTableType(strColorTablePath);
            // Only GeosoftValueTBL and VCP tables carry value breaks. Every other type gives empty
            // arrays.
            switch (clrType)
            {
                case ColorTableType.GeosoftValueTBL:
                    infile = new StreamReader(strColorTablePath);
                    try
                    {
                        while ((line = infile.ReadLine()) != null)
                        {
                            if (line.IndexOf("{") == -1)
                            {
                                line = line.Trim();
                                values = dataSplitReg.Split(line);
                                if (values.Length >= 5)
                                {
                                    try
                                    {
                                        valueBreakTable.Add(Statistics.ToDouble(values[0]));
                                        // In a value TBL row the columns are value, K, C, M, Y.
                                        // Black is passed last because CMYKToColor takes it as its
                                        // fourth argument.
                                        clrTableList.Add(CMYKToColor(Convert.ToInt32(values[2]), Convert.ToInt32(values[3]), Convert.ToInt32(values[4]), Convert.ToInt32(values[1])));
                                    }
                                    catch
                                    {
                                    }
                                }

                            }
                        }
                    }
                    finally
                    {
                        if (infile != null)
                            infile.Dispose();
                    }
                    break;
                case ColorTableType.VerticalMapperVCP:
                    infile = new StreamReader(strColorTablePath);
                    try
                    {
                        while ((line = infile.ReadLine()) != null)
                        {
                            line = line.Trim();
                            values = dataSplitReg.Split(line);
                            if (values.Length >= 4)
                            {
                                try
                                {
                                    valueBreakTable.Add(Statistics.ToDouble(values[0]));
                                    clrTableList.Add(Color.FromArgb(Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3])));
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (infile != null)
                            infile.Dispose();
                    }
                    break;
            }
            dValueBreaks = valueBreakTable.ToArray();
            return clrTableList.ToArray();
        }

        /// <summary> 
        /// Save a percentile breaks-defined color table.
        /// </summary>
        /// <param name="strColorTablePath">A String containing the path and filename of the color table. </param>
        /// <param name="colorTable"> An array of Colors containing the color table colors.</param>
        /// <param name="dPercentBreaks">A double[] array containing the percentile breaks.</param>
        /// <returns>bool indicating success.</returns>
        public static bool SavePercentColorTable(String strColorTablePath, Color[] colorTable, double[] dPercentBreaks)
        {
            bool bSuccess = true;
            try
            {
                using (StreamWriter outfile = MIConnection.CreateText(strColorTablePath))
                {
                    // The "ColorMap" header is what GetColorTableType needs to type a .clr file as
                    // PercentCLR. Each row holds the percentile followed by R, G and B.
                    outfile.WriteLine("ColorMap 1 1");
                    for (int i = 0; i < colorTable.Length; i++)
                        outfile.WriteLine("{0} {1} {2} {3}", dPercentBreaks[i], colorTable[i].R, colorTable[i].G, colorTable[i].B);
                }
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary> 
        /// Load a color table.
        /// </summary>
        /// <param name="strStdNameOrPath">A String containing the path and filename of the color table. </param>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="bGreyScaleIfNotFound">A Boolean specifying whether or not to generate a monochromatic color table if the table is not found.</param>
        /// <returns>Color[] array containing the colors.</returns>
        public static Color[] LoadColorTable(MIConnection mapInfo, String strStdNameOrPath, bool bGreyScaleIfNotFound)
        {
            ArrayList colorTable = new ArrayList();
            String strTablePath;
            String strDataSplitPattern = @"\s+";
            Regex dataSplitReg = new Regex(strDataSplitPattern);

            // Determine full color table path
            if (Path.GetDirectoryName(strStdNameOrPath) != "")
                strTablePath = strStdNameOrPath;
            else if (mapInfo != null)
                strTablePath = mapInfo.GetDiscoverConfigDirectory() + Path.DirectorySeparatorChar + strStdNameOrPath + ".clr";
            else
                strTablePath = strStdNameOrPath + ".clr";
    
            // Load color table

            String line;
            String[] values;
            StreamReader infile;
            bool bReadColors;
            switch (GetColorTableType(strTablePath))
            {
                case ColorTableType.DiscoverCLR:
                    infile = new StreamReader(strTablePath);
                    try
                    {
                        while ((line = infile.ReadLine()) != null)
                        {
                            // Any line containing "!" anywhere is skipped, not only the title
                            // line. Column 0, the index, is ignored, and colours come from columns
                            // 1 to 3.
                            if (line.IndexOf("!") == -1)
                            {
                                line = line.Trim();
                                values = dataSplitReg.Split(line);
                                if (values.Length >= 4)
                                {
                                    try
                                    {
                                        // Rows with non-numeric fields are skipped silently, and
                                        // so are components outside 0 to 255, because
                                        // Color.FromArgb throws for those.
                                        colorTable.Add(Color.FromArgb(Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3])));
                                    }
                                    catch
                                    {
                                    }
                                }

                            }
                        }
                    }
                    finally
                    {
                        if (infile != null)
                            infile.Dispose();
                    }
                    break;
                case ColorTableType.GeosoftTBL:
                    infile = new StreamReader(strTablePath);
                    try
                    {
                        while ((line = infile.ReadLine()) != null)
                        {
                            if (line.IndexOf("{") == -1)
                            {
                                line = line.Trim();
                                values = dataSplitReg.Split(line);
                                if (values.Length >= 4)
                                {
                                    try
                                    {
                                        // In a plain TBL row the columns are K, C, M, Y. Column 0
                                        // is black and is passed last for the same reason.
                                        colorTable.Add(CMYKToColor(Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3]), Convert.ToInt32(values[0])));
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (infile != null)
                            infile.Dispose();
                    }
                    break;
                case ColorTableType.GeosoftValueTBL:
                    infile = new StreamReader(strTablePath);
                    try
                    {
                        while ((line = infile.ReadLine()) != null)
                        {
                            if (line.IndexOf("{") == -1)
                            {
                                line = line.Trim();
                                values = dataSplitReg.Split(line);
                                if (values.Length >= 5)
                                {
                                    try
                                    {
                                        // Same column layout as the value TBL reader: the value is
                                        // in column 0 and is not used when only colours are
                                        // wanted.
                                        colorTable.Add(CMYKToColor(Convert.ToInt32(values[2]), Convert.ToInt32(values[3]), Convert.ToInt32(values[4]), Convert.ToInt32(values[1])));
                                    }
                                    catch
                                    {
                                    }
                                }

                            }
                        }
                    }
                    finally
                    {
                        if (infile != null)
                            infile.Dispose();
                    }
                    break;
                case ColorTableType.ProfileAnalysisLUT:
                    infile = new StreamReader(strTablePath);
                    try
                    {
                        bReadColors = false;
                        while ((line = infile.ReadLine()) != null)
                        {
                            // Rows are read only after a line containing "LUT". That covers the
                            // "lookuptable begin" header if it is written in upper case, because
                            // the match is case-sensitive.
                            if (line.IndexOf("LUT") >= 0)
                                bReadColors = true;
                            else if (bReadColors)
                            {
                                line = line.Trim();
                                values = dataSplitReg.Split(line);
                                if (values.Length >= 4)
                                {
                                    try
                                    {
                                        // These components are 16-bit, from 0 to 65535, and are
                                        // scaled down to 8 bits. For example, 65535 gives 255 and
                                        // 32768 gives 127.
                                        colorTable.Add(Color.FromArgb((int)(Statistics.ToDouble(values[1]) / 65535 * 255), (int)(Statistics.ToDouble(values[2]) / 65535 * 255), (int)(Statistics.ToDouble(values[3]) / 65535 * 255)));
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (infile != null)
                            infile.Dispose();
                    }
                    break;
                case ColorTableType.PercentCLR:
                    infile = new StreamReader(strTablePath);
                    try
                    {
                        double dPValue;
                        int ctIndCount = 256;
                        int ctIndBase = 0;
                        int ctIndStart;
                        int ctIndEnd;
                        Color clrSta = Color.Transparent;
                        Color clrEnd = Color.Transparent;
                        Color tmpClr;
                        double diff_r;
                        double diff_g;
                        double diff_b;
                        bReadColors = false;
                        while ((line = infile.ReadLine()) != null)
                        {
                            if (line.IndexOf("ColorMap") >= 0)
                                bReadColors = true;
                            else if (bReadColors)
                            {
                                line = line.Trim();
                                values = dataSplitReg.Split(line);
                                if (values.Length >= 4)
                                {
                                    try
                                    {
                                        dPValue = Statistics.ToDouble(values[0]);
                                        ctIndStart = ctIndBase;
                                        // Maps a percentile onto a 256-entry index. For example
                                        // 50% gives (int)(0.5 * 255) = 127 and 100% gives 255.
                                        // Values above 100% are held at index 255.
                                        ctIndEnd = (int)(dPValue / 100.0 * (ctIndCount - 1));
                                        if (ctIndEnd > 255)
                                            ctIndEnd = 255;
                                        // The first row fills every index from 0 up to its own
                                        // break with one flat colour, so the table starts solid
                                        // rather than ramping up from black. Color.Transparent
                                        // marks that no row has been read yet.
                                        if (clrSta == Color.Transparent)
                                        {
                                            clrSta = Color.FromArgb(Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3]));
                                            clrEnd = clrSta;
                                            diff_r = 0.0;
                                            diff_g = 0.0;
                                            diff_b = 0.0;
                                        }
                                        else
                                        {
                                            // Each segment starts from the colour of the previous
                                            // row, so consecutive rows join up without a gap.
                                            clrSta = clrEnd;
                                            clrEnd = Color.FromArgb(Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3]));
                                            // The step size is the colour change divided by the
                                            // index distance from the next unfilled index to this
                                            // row's end. For example, with a previous end of 127
                                            // and a new end of 255, red going from 0 to 128 gives
                                            // 128 / 128 = 1 per index.
                                            diff_r = (double)(clrEnd.R - clrSta.R) / (double)(ctIndEnd - ctIndBase);
                                            diff_g = (double)(clrEnd.G - clrSta.G) / (double)(ctIndEnd - ctIndBase);
                                            diff_b = (double)(clrEnd.B - clrSta.B) / (double)(ctIndEnd - ctIndBase);
                                        }
                                        // ctIndBase only moves forward and runs across all rows. A
                                        // row whose end index is below the current base adds no
                                        // colours, so breaks must increase for each row to add
                                        // entries.
                                        while (ctIndBase <= ctIndEnd)
                                        {
                                            // The offset is measured from where this row started
                                            // filling, so the ramp begins exactly at the previous
                                            // row's end colour.
                                            tmpClr = Color.FromArgb((int)(clrSta.R + (ctIndBase - ctIndStart) * diff_r), (int)(clrSta.G + (ctIndBase - ctIndStart) * diff_g), (int)(clrSta.B + (ctIndBase - ctIndStart) * diff_b));
                                            colorTable.Add(tmpClr);
                                            ctIndBase++;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (infile != null)
                            infile.Dispose();
                    }
                    break;
                case ColorTableType.VerticalMapperVCP:
                    infile = new StreamReader(strTablePath);
                    try
                    {
                        while ((line = infile.ReadLine()) != null)
                        {
                            line = line.Trim();
                            values = dataSplitReg.Split(line);
                            if (values.Length >= 4)
                            {
                                try
                                {
                                    colorTable.Add(Color.FromArgb(Convert.ToInt32(values[1]), Convert.ToInt32(values[2]), Convert.ToInt32(values[3])));
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (infile != null)
                            infile.Dispose();
                    }
                    break;
                case ColorTableType.Unknown:
                    if (bGreyScaleIfNotFound)
                    {
                        // When bGreyScaleIfNotFound is set, an unknown or missing table becomes a
                        // 256-step grey ramp from black to white. Otherwise the result is an empty
                        // array.
                        for (int i = 0; i < 256; i++)
                        {
                            colorTable.Add(Color.FromArgb(i, i, i));
                        }
                    }
                    break;
            }

            return (Color[])colorTable.ToArray(typeof(Color));
        }

        /// <summary> 
        /// Save a color table.
        /// </summary>
        /// <param name="strColorTablePath">A String containing the path and filename of the color table. </param>
        /// <param name="colorTable"> An array of Colors containing the color table colors.</param>
        /// <param name="bInterpolate">A Boolean specifying whether or not to interpolate the colors.</param>
        /// <returns> bool indicating success.</returns>
        public static bool SaveColorTable(String strColorTablePath, Color[] colorTable, bool bInterpolate)
        {
            String strCltTitle = Path.GetFileNameWithoutExtension(strColorTablePath);
            int nIndex;
            Color curColor;
            double dCltPercent;
            bool bSuccess = true;

            // At 256 or more colours every output slot already has its own source colour, so
            // blending would only mix neighbours.
            if (bInterpolate && colorTable.Length >= 256)
                // With 256 or more colors there's no point interpolating.
                bInterpolate = false;

            try
            {
                using (StreamWriter tableFile = MIConnection.CreateText(strColorTablePath))
                {
                    // The leading "!" title line is what GetColorTableType looks for, so the file
                    // reads back as DiscoverCLR when its extension is .clr.
                    tableFile.WriteLine("!{0}", strCltTitle);

                    // The output always has exactly 256 entries numbered 0 to 255, whatever the
                    // input length. Each line has the form " index R G B".
                    for (int i = 0; i < 256; i++)
                    {
                        if (bInterpolate)
                        {
                            // Maps output index i onto a fractional position in the source table.
                            // For example, with 2 colours and i = 128: 128/255 * 1 = 0.502. That
                            // blends colour 0 and colour 1 with weight 0.502, which is about the
                            // midpoint.
                            dCltPercent = ((double)(i) / 255) * (colorTable.Length - 1);
                            Color clrFirst = colorTable[(int)Math.Floor(dCltPercent)];
                            Color clrSecond = colorTable[(int)Math.Ceiling(dCltPercent)];
                            // At whole-number positions, floor and ceiling are equal and the
                            // remainder is 0, so the exact source colour is written.
                            Double remainder = dCltPercent - Math.Floor(dCltPercent);

                            curColor = Color.FromArgb((int)(clrFirst.R + ((clrSecond.R - clrFirst.R) * remainder)),
                                                     (int)(clrFirst.G + ((clrSecond.G - clrFirst.G) * remainder)),
                                                     (int)(clrFirst.B + ((clrSecond.B - clrFirst.B) * remainder)));
                        }
                        else
                        {
                            // Without interpolation, the index is truncated towards the lower
                            // colour. For example, with 4 colours, i = 100 gives (int)(100/255 *
                            // 3) = 1, so each colour fills a band of about 64 entries.
                            nIndex = (int)(((double)(i) / 255) * (colorTable.Length - 1));
                            curColor = colorTable[nIndex];
                        }
                        tableFile.WriteLine(" {0} {1} {2} {3}", i, curColor.R, curColor.G, curColor.B);
                    }
                }
            }
            catch
            {
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>  
        /// Apply a color table to a grid.<br></br>
        /// This makes a copy of the colortable in valid ET format in the grid's file system
        /// location.
        /// In other words, it copies a colortable into the same folder as the grid and
        /// gives it the same filename + .clr extension.  This now becomes the grid's
        /// current default color table.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="strColorTablePath">A String containing the path and filename of the color table. </param>
        /// <returns>bool indicating success.</returns>
        public static bool SetColorTable(MIConnection mapInfo, String strTable, String strColorTablePath)
        {
            bool bSuccess = true;
            String strGridPath = mapInfo.GetTablePath(strTable);
            // The grid's colour table always lives next to its table file, with the same name and
            // a .clr extension, and it overwrites any existing one.
            String strColorTablePathCopy = Path.ChangeExtension(strGridPath, ".clr");
            String strLUTName = Path.GetFileNameWithoutExtension(strColorTablePath);

            try
            {
                // A DiscoverCLR file is copied byte for byte. Any other format is loaded and
                // rewritten as a 256-entry interpolated .clr file.
                if (GetColorTableType(strColorTablePath) == ColorTableType.DiscoverCLR)
                {
                    File.Copy(strColorTablePath, strColorTablePathCopy, true);
                    // The stored LUT name has no directory or extension, so only the source file's
                    // base name is kept.
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\LUT", strLUTName);
                }
                else
                {
                    // mapInfo is passed in, so a source path without a directory resolves against
                    // the configuration directory.
                    Color[] clrTable = LoadColorTable(mapInfo, strColorTablePath, false);
                    SaveColorTable(strColorTablePathCopy, clrTable, true);
                    mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\LUT", strLUTName);
                }
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary> 
        /// Set the data extents to use for coloring the grid.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="dMinColor">A double specifying the minimum color data value.</param>
        /// <param name="dMaxColor">A double specifying the maximum color data value.</param>
        /// <param name="bClipColor">A Boolean specifying whether or not to clip the color to the minimum and maximum data values.</param>
        /// <returns> bool indicating success.</returns>
        public static bool SetColoringDataExtents(MIConnection mapInfo, String strTable, double dMinColor, double dMaxColor, bool bClipColor)
        {
            bool bSuccess = true;
            // The "R" format round-trips the exact double, and the US culture keeps "." as the
            // decimal separator whatever the user's locale.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Value To Colour", dMinColor.ToString("R",MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Value To Colour", dMaxColor.ToString("R", MIConnection.US_CULTURE));
            // Clipping is stored as "1" or "0".
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\ClipMinMaxColour", (bClipColor) ? "1" : "0");
            return bSuccess;
        }
      
        /// <summary>
        /// Get the minimum and maximum values of a grid.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="tableName">A String containing the name of the grid table.</param>
        /// <param name="minValue">A double containing the minimum grid value.</param>
        /// <param name="maxValue">A double containing the maximum grid value.</param>
        /// <returns>bool indicating success.</returns>
        public static bool GetAnyGridMinMax(MIConnection mapInfo, String tableName, out double minValue, out double maxValue)
        {
            String strImageFile = mapInfo.GetTableImageFile(tableName, true);
            bool bMinMaxReady = false;
            IntPtr hGridHandle;
            minValue = double.NaN;
            maxValue = double.NaN;

            // A .ghx file next to the image is tried first, and reading the grid through the
            // native library is the fall-back. The same pattern is used by the break and histogram
            // methods below.
            String strGHXFile = Path.ChangeExtension(strImageFile, ".ghx");
            if (File.Exists(strGHXFile))
            {
                try
                {
                    // Get the values from the GHX file.
                    Histogram histogram = new Histogram(strGHXFile);
                    minValue = histogram.MinValue;
                    maxValue = histogram.MaxValue;
                    bMinMaxReady = true;
                }
                catch
                {
                    // Fall back to reading the grid file directly.
                    hGridHandle = Grid.OpenAnyGrid(strImageFile);
                    if (hGridHandle != System.IntPtr.Zero)
                    {
                        Grid.GetAnyGridMinMaxOnly(hGridHandle, ref minValue, ref maxValue);
                        Grid.CloseAnyGrid(hGridHandle);
                        // Success is reported once a handle opened. The native call's own return
                        // value is not checked, so the values may still be NaN.
                        bMinMaxReady = true;
                    }
                }
            }
            else
            {
                hGridHandle = Grid.OpenAnyGrid(strImageFile);
                if (hGridHandle != System.IntPtr.Zero)
                {
                    Grid.GetAnyGridMinMaxOnly(hGridHandle, ref minValue, ref maxValue);
                    Grid.CloseAnyGrid(hGridHandle);
                    bMinMaxReady = true;
                }
            }
            return bMinMaxReady;
        }

        /// <summary>
        /// Create a histogram of a grid.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="tableName">A String containing the name of the grid table.</param>
        /// <param name="binCount">An int containing the number of bins in the histogram.</param>
        /// <param name="minValue">A double containing the minimum grid value.</param>
        /// <param name="maxValue">A double containing the maximum grid value.</param>
        /// <param name="progressCallback">A <c>IProgressCallback</c> object allowing the histogram creation progress to be monitored.</param>
        /// <returns>A <c>Histogram</c> object representing the histogram or null if the histogram could not be determined.</returns>
        public static Histogram CreateHistogram(MIConnection mapInfo, String tableName, int binCount, double minValue, double maxValue, IProgressCallback progressCallback)
        {
            IntPtr hGridHandle = IntPtr.Zero;
            int nX = 0;
            int nY = 0;
            int X;
            int Y;
            int bIsNull = 0;
            double dValue = double.NaN;

            Histogram histogram = null;

            String strImageFile = mapInfo.GetTableImageFile(tableName, true);

            String strGHXFile = Path.ChangeExtension(strImageFile, ".ghx");
            if (File.Exists(strGHXFile))
            {
                try
                {
                    // Bin count and range come from the caller, so bins read from the .ghx file
                    // use the requested layout.
                    histogram = new Histogram(strGHXFile, binCount, minValue, maxValue);
                }
                catch
                {
                    histogram = null;
                }
                // A .ghx histogram without bin counts is treated as missing, and the grid is
                // scanned instead.
                if (histogram != null && histogram.BinCounts == null)
                    histogram = null;
            }

            if (histogram == null)
            {
                try
                {
                    hGridHandle = Grid.OpenAnyGrid(strImageFile);
                    if (hGridHandle == System.IntPtr.Zero)
                        return null;

                    histogram = new Histogram(binCount, minValue, maxValue);

                    Grid.GetAnyGridSize(hGridHandle, ref nX, ref nY);
                    if (progressCallback != null)
                        progressCallback.Begin(0, nX);
                    // Columns are the outer loop, so progress is reported once per column from 0
                    // to nX-1.
                    for (X = 0; X < nX; X++)
                    {
                        if (progressCallback != null)
                        {
                            // Check if abort requested
                            if (progressCallback.IsAborting)
                            {
                                // The handle is closed and set to zero before returning, so the
                                // finally block does not close it a second time.
                                Grid.CloseAnyGrid(hGridHandle);
                                hGridHandle = System.IntPtr.Zero;
                                // On abort the progress callback is ended here. The End call after
                                // the try block is not reached, because the method has already
                                // returned.
                                progressCallback.End();
                                return null;
                            }
                            progressCallback.StepTo(X);
                        }

                        for (Y = 0; Y < nY; Y++)
                        {
                            Grid.GetAnyGridValue(hGridHandle, X, Y, ref dValue, ref bIsNull);
                            // Null cells are left out of the histogram completely.
                            if (bIsNull == 0)
                            {
                                // Not a null value
                                histogram.AddData(dValue);

                            }
                        }
                    }
                }
                catch
                {
                    histogram = null;
                }
                finally
                {
                    if (hGridHandle != System.IntPtr.Zero)
                        Grid.CloseAnyGrid(hGridHandle);
                }
                if (progressCallback != null)
                    progressCallback.End();
            }
            return histogram;
        }

        /// <summary> 
        /// Set the histogram used for coloring a grid.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="histogram">A <c>Histogram</c> object to set on the grid.</param>
        /// <returns> bool indicating success.</returns>
        public static bool SetHistogram(MIConnection mapInfo, String strTable, Histogram histogram)
        {
            // The remaining items are written only if the bin count was stored. GetHistogram takes
            // a bin count of 0 to mean no histogram.
            bool bSuccess = mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Histogram\\BinCount",
                histogram.BinCounts.Length.ToString(MIConnection.US_CULTURE));
            if (bSuccess)
            {
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Histogram\\MinValue",
                    histogram.MinValue.ToString(MIConnection.US_CULTURE));
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Histogram\\MaxValue",
                    histogram.MaxValue.ToString(MIConnection.US_CULTURE));
                String strMetadataItem;
                String strValue;
                for (int i = 0; i < histogram.BinCounts.Length; i++)
                {
                    // Bins are stored as separate items "Bin 0", "Bin 1" and so on, numbered from
                    // 0 to match BinCounts.
                    strMetadataItem = String.Format(MIConnection.US_CULTURE, "\\Galrono\\Grid\\Histogram\\Bin {0}", i);
                    strValue = String.Format(MIConnection.US_CULTURE, "{0}", histogram.BinCounts[i]);
                    mapInfo.SetTableMetadata(strTable, strMetadataItem, strValue);
                }
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Histogram\\SmallerCount",
                    histogram.SmallerCount.ToString(MIConnection.US_CULTURE));
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Histogram\\LargerCount",
                    histogram.LargerCount.ToString(MIConnection.US_CULTURE));
            }
            return bSuccess;
        }
        
        /// <summary> 
        /// Get the histogram for a grid.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <returns>A <c>Histogram</c> object representing the histogram or null if the histogram could not be determined.</returns>
        public static Histogram GetHistogram(MIConnection mapInfo, String strTable)
        {
            String strMetadataItem;
            String strValue;
            int n;
            int binCount;
            double minValue;
            double maxValue;
            Histogram histogram = null;

            // Int32.Parse throws on a value that is not an integer. A missing item falls back to
            // "0", so no histogram is returned.
            binCount = Int32.Parse(mapInfo.GetTableMetadata(strTable,
                "\\Galrono\\Grid\\Histogram\\BinCount", "0"));
            minValue = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable,
                "\\Galrono\\Grid\\Histogram\\MinValue", "0"));
            maxValue = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable,
                "\\Galrono\\Grid\\Histogram\\MaxValue", "0"));

            if (binCount > 0)
            {
                histogram = new Histogram(binCount, minValue, maxValue);

                for (int i = 0; i < histogram.BinCounts.Length; i++)
                {
                    strMetadataItem = String.Format(MIConnection.US_CULTURE, "\\Galrono\\Grid\\Histogram\\Bin {0}", i);
                    strValue = mapInfo.GetTableMetadata(strTable, strMetadataItem, "0");
                    // A missing bin reads as 0 rather than failing.
                    n = Int32.Parse(strValue);
                    histogram.BinCounts[i] = n;
                }

                histogram.SmallerCount = Int32.Parse(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Histogram\\SmallerCount", "0"));
                histogram.LargerCount = Int32.Parse(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Histogram\\LargerCount", "0"));
            }
            return histogram;
        }

        /// <summary>
        /// Set a grid's coloring to be linear.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="bColorClip">A Boolean specifying whether or not to perform color clipping.</param>
        /// <returns>bool indicating success.</returns>
        public static bool SetColoringLinear(MIConnection mapInfo, String strTable, bool bColorClip)
        {
            bool bSuccess = true;
            // Type 1 marks linear colouring. Any stored break ranges are deleted so they cannot be
            // picked up later.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Type", "1");
            mapInfo.DeleteTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring", true);
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\ClipMinMaxColour", (bColorClip) ? "1" : "0");
            return bSuccess;
        }


        /// <summary>
        /// Calculate the value breaks corresponding to the supplied percentile breaks.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table.</param>
        /// <param name="percentileBreaksArray">A double[] array containing the percentile breaks.</param>
        /// <returns>A double[] array containing the calculated value breaks.</returns>
        public static double[] CalcValueBreaks(MIConnection mapInfo, String strTable, double[] percentileBreaksArray)
        {
            int nBreakCount = percentileBreaksArray.Length;
            double[] valueBreaksArray = new double[nBreakCount];
            // retVal stays 1 when the .ghx path succeeds, so only a native call can change the
            // result.
            int retVal = 1;

            String strImageFile = mapInfo.GetTableImageFile(strTable, true);

            String strGHXFile = Path.ChangeExtension(strImageFile, ".ghx");
            if (File.Exists(strGHXFile))
            {
                try
                {
                    Histogram histogram = new Histogram(strGHXFile);
                    valueBreaksArray = histogram.CalcValuesForPercentileBreaks(percentileBreaksArray);
                    double dMinValue = histogram.MinValue;
                    double dMaxValue = histogram.MaxValue;
                    bool bRealValueEncountered = false;
                    for (int i = 0; i < valueBreaksArray.Length; i++)
                    {
                        // NaN breaks lie outside the data. Those before the first real value
                        // become the minimum, and those after it become the maximum. For example,
                        // [NaN, 3, NaN] becomes [min, 3, max].
                        if (Double.IsNaN(valueBreaksArray[i]))
                        {
                            // Assume clipping
                            if (bRealValueEncountered)
                                valueBreaksArray[i] = dMaxValue;
                            else
                                valueBreaksArray[i] = dMinValue;
                        }
                        else
                            bRealValueEncountered = true;
                    }
                }
                catch
                {
                    // The native fall-back also fills valueBreaksArray in place. Its final
                    // argument of 1 asks it to report errors itself.
                    retVal = CalcPercentileBreaks(mapInfo.GetMainWindow(), strImageFile, percentileBreaksArray.Length,
                    percentileBreaksArray, valueBreaksArray, 1);
                }
            }
            else
            {
                retVal = CalcPercentileBreaks(mapInfo.GetMainWindow(), strImageFile, percentileBreaksArray.Length,
                    percentileBreaksArray, valueBreaksArray, 1);
            }
            if (retVal != 1)
                return null;

            return valueBreaksArray;
        }

        /// <summary>
        /// Calculate the percentile breaks corresponding to the supplied value breaks.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table.</param>
        /// <param name="valueBreaksArray">A double[] array containing the value breaks.</param>
        /// <returns>A double[] array containing the calculated percentile breaks.</returns>
        public static double[] CalcPercentileBreaks(MIConnection mapInfo, String strTable, double[] valueBreaksArray)
        {
            int nBreakCount = valueBreaksArray.Length;
            double[] percentileBreaksArray = new double[nBreakCount];
            int retVal = 1;

            String strImageFile = mapInfo.GetTableImageFile(strTable, true);

            String strGHXFile = Path.ChangeExtension(strImageFile, ".ghx");
            if (File.Exists(strGHXFile))
            {
                try
                {
                    Histogram histogram = new Histogram(strGHXFile);
                    percentileBreaksArray = histogram.CalcPercentileForValuesBreaks(valueBreaksArray);
                    bool bRealValueEncountered = false;
                    for (int i = 0; i < percentileBreaksArray.Length; i++)
                    {
                        // The same clipping rule as for value breaks, in percent: leading NaNs
                        // become 0 and trailing NaNs become 100.
                        if (Double.IsNaN(percentileBreaksArray[i]))
                        {
                            // Assume clipping
                            if (bRealValueEncountered)
                                percentileBreaksArray[i] = 100.0;
                            else
                                percentileBreaksArray[i] = 0.0;
                        }
                        else
                            bRealValueEncountered = true;
                    }
                }
                catch
                {
                    retVal = CalcValueBreaks(mapInfo.GetMainWindow(), strImageFile, valueBreaksArray.Length,
                    valueBreaksArray, percentileBreaksArray, 1);
                }
            }
            else
            {
                retVal = CalcValueBreaks(mapInfo.GetMainWindow(), strImageFile, valueBreaksArray.Length,
                    valueBreaksArray, percentileBreaksArray, 1);
            }

            if (retVal != 1)
                return null;

            return percentileBreaksArray;
        }


        /// <summary> 
        /// Set a grid's coloring to be a linear auto-clipped distribution.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="dDataLowPercentClip">A double specifying the lower data percentile clip.</param>
        /// <param name="dDataHighPercentClip">A double specifying the upper data percentile clip.</param>
        /// <param name="bColorClip">A Boolean specifying whether or not to perform color clipping.</param>
        /// <returns>bool indicating success.</returns>
        public static bool SetColoringAutoClip(MIConnection mapInfo, String strTable, double dDataLowPercentClip, double dDataHighPercentClip, bool bColorClip)
        {
            bool bSuccess = true;
            double[] percentileBreaksArray = new double[2];
            double[] valueBreaksArray = new double[2];
            String strTableImageFile = mapInfo.GetTableImageFile(strTable, true);
            String strMIData;
            String strLUTData;
            int retVal;

            percentileBreaksArray[0] = dDataLowPercentClip;
            percentileBreaksArray[1] = dDataHighPercentClip;

            String strGHXFile = Path.ChangeExtension(strTableImageFile, ".ghx");
            if (File.Exists(strGHXFile))
            {
                try
                {
                    Histogram histogram = new Histogram(strGHXFile);
                    valueBreaksArray = histogram.CalcValuesForPercentileBreaks(percentileBreaksArray);
                    // If either clip value is NaN, the grid falls back to linear colouring and the
                    // method returns false.
                    if (Double.IsNaN(valueBreaksArray[0]) ||
                        Double.IsNaN(valueBreaksArray[1]))
                    {
                        SetColoringLinear(mapInfo, strTable, bColorClip);
                        return false;
                    }
                }
                catch
                {
                    retVal = CalcPercentileBreaks(mapInfo.GetMainWindow(), strTableImageFile, 2, percentileBreaksArray, valueBreaksArray, 1);
                    if (retVal != 1)
                    {
                        SetColoringLinear(mapInfo, strTable, bColorClip);
                        return false;
                    }
                }
            }
            else
            {
                retVal = CalcPercentileBreaks(mapInfo.GetMainWindow(), strTableImageFile, 2, percentileBreaksArray, valueBreaksArray, 1);
                if (retVal != 1)
                {
                    SetColoringLinear(mapInfo, strTable, bColorClip);
                    return false;
                }
            }
            // Type 2 marks auto-clip colouring. Each range is stored as "percentile% value", for
            // example "2% 13.7".
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Type", "2");
            // Old colouring ranges are removed before the new ones are written, so no entries from
            // a longer earlier set remain.
            mapInfo.DeleteTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring", true);
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges", percentileBreaksArray.Length.ToString(MIConnection.US_CULTURE));
            for (int i = 0; i < percentileBreaksArray.Length; i++)
            {
                strMIData = String.Format(MIConnection.US_CULTURE, "\\Galrono\\Grid\\Display\\Colouring\\Range {0}", i + 1);
                strLUTData = String.Format(MIConnection.US_CULTURE, "{0}% {1}", percentileBreaksArray[i], valueBreaksArray[i]);
                mapInfo.SetTableMetadata(strTable, strMIData, strLUTData);
            }
            return bSuccess;
        }

        /// <summary> 
        /// Set a grid's coloring to use histogram equalization.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="bRecomputeHistogram">A Boolean specifying whether or not to recompute the histogram used for equalization.</param>
        /// <param name="bColorClip">A Boolean specifying whether or not to perform color clipping.</param>
        /// <returns>bool indicating success.</returns>
        public static bool SetColoringHistEqualization(MIConnection mapInfo, String strTable, bool bRecomputeHistogram, bool bColorClip)
        {
            bool bSuccess = true;
            double[] valueBreaksArray = new double[16];
            String strTableImageFile = mapInfo.GetTableImageFile(strTable, true);
            String strMIData;
            String strLUTData;
            double dMinValue;

            // The type is set to 3 before the breaks are computed, so it stays set even when the
            // method falls back to linear colouring.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Type", "3");

            // When recomputing is not asked for, the existing breaks are kept only if exactly 16
            // ranges are stored. Any other count forces a recompute.
            if (!bRecomputeHistogram)
            {
                if (mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges", "") != "16")
                    bRecomputeHistogram = true;
            }

            if (bRecomputeHistogram)
            {
                String strGHXFile = Path.ChangeExtension(strTableImageFile, ".ghx");
                if (File.Exists(strGHXFile))
                {
                    try
                    {
                        Histogram histogram = new Histogram(strGHXFile);
                        // Sixteen equal steps of 6.25%, ending at 100%. Each bin therefore holds
                        // about a sixteenth of the cells, which is what equalizes the colouring.
                        valueBreaksArray = histogram.CalcValuesForPercentileBreaks(new double[] { 6.25, 12.5, 18.75, 25.0, 31.25, 37.5, 43.75, 50.0, 56.25, 62.5, 68.75, 75.0, 81.25, 87.5, 93.75, 100.0 } );
                        if (Double.IsNaN(valueBreaksArray[0]) ||
                            Double.IsNaN(valueBreaksArray[1]))
                        {
                            SetColoringLinear(mapInfo, strTable, bColorClip);
                            return false;
                        }
                    }
                    catch
                    {
                        int retVal = CalcHistogram(mapInfo.GetMainWindow(), strTableImageFile, valueBreaksArray, 1);
                        if (retVal != 1)
                        {
                            SetColoringLinear(mapInfo, strTable, bColorClip);
                            return false;
                        }
                    }
                }
                else
                {
                    int retVal = CalcHistogram(mapInfo.GetMainWindow(), strTableImageFile, valueBreaksArray, 1);
                    if (retVal != 1)
                    {
                        SetColoringLinear(mapInfo, strTable, bColorClip);
                        return false;
                    }
                }

                mapInfo.DeleteTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring", true);
                if (mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Value To Colour") != "")
                    dMinValue = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Value To Colour"));
                else
                    dMinValue = double.NaN;
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges", valueBreaksArray.Length.ToString(MIConnection.US_CULTURE));
                // Range 0 holds the lower bound taken from "Min Cell Value To Colour", or NaN when
                // that item is empty. Ranges 1 to 16 hold the upper breaks.
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Range 0", dMinValue.ToString(MIConnection.US_CULTURE));
                for (int i = 0; i < valueBreaksArray.Length; i++)
                {
                    strMIData = String.Format(MIConnection.US_CULTURE, "\\Galrono\\Grid\\Display\\Colouring\\Range {0}", i + 1);
                    strLUTData = valueBreaksArray[i].ToString(MIConnection.US_CULTURE);
                    mapInfo.SetTableMetadata(strTable, strMIData, strLUTData);
                }
            }
            return bSuccess;
        }

        /// <summary> 
        /// Set a grid's coloring to use explicit percentile-based value-breaks.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="percentileBreaksArray">A double[] array containing the percentile breaks.</param>
        /// <param name="colorArray">An array of Colors containing the grid colors.</param>
        /// <param name="interpolate">A Boolean specifying whether or not to interpolate the colors.</param>
        /// <returns>bool indicating success.</returns>
        public static bool SetColoringPercentileBreaks(MIConnection mapInfo, String strTable, double[] percentileBreaksArray,
            System.Drawing.Color[] colorArray, bool interpolate)
        {
            bool bSuccess = true;
            double[] valueBreaksArray = new double[percentileBreaksArray.Length];
            String strTableImageFile = mapInfo.GetTableImageFile(strTable, true);
            String strLUTData;
            String strMIData;
            int nLUTCount = 0;

            // Type 4 marks percentile-break colouring. Sun shading is turned off whenever explicit
            // breaks are set.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Type", "4");
            mapInfo.DeleteTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring", true);
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShading", "Off");
            if (interpolate)
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\\\InterpolateColor", "1");
            else
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\\\InterpolateColor", "0");

            int retVal;
            String strGHXFile = Path.ChangeExtension(strTableImageFile, ".ghx");
            if (File.Exists(strGHXFile))
            {
                try
                {
                    Histogram histogram = new Histogram(strGHXFile);
                    valueBreaksArray = histogram.CalcValuesForPercentileBreaks(percentileBreaksArray);
                    double dMinValue = histogram.MinValue;
                    double dMaxValue = histogram.MaxValue;
                    bool bRealValueEncountered = false;
                    for (int i = 0; i < valueBreaksArray.Length; i++)
                    {
                        if (Double.IsNaN(valueBreaksArray[i]))
                        {
                            // Assume clipping
                            if (bRealValueEncountered)
                                valueBreaksArray[i] = dMaxValue;
                            else
                                valueBreaksArray[i] = dMinValue;
                        }
                        else
                            bRealValueEncountered = true;
                    }

                    if (Double.IsNaN(valueBreaksArray[0]) ||
                        Double.IsNaN(valueBreaksArray[1]))
                    {
                        // If the breaks cannot be computed, the colours are still saved as the
                        // grid's .clr file, so the grid is left with a linear display of the
                        // chosen colours.
                        SaveColorTable(Path.ChangeExtension(mapInfo.GetTablePath(strTable), ".clr"), colorArray, true);
                        SetColoringLinear(mapInfo, strTable, false);
                        return false;
                    }
                }
                catch
                {
                    retVal = CalcPercentileBreaks(mapInfo.GetMainWindow(), strTableImageFile, percentileBreaksArray.Length,
                    percentileBreaksArray, valueBreaksArray, 1);
                    if (retVal != 1)
                    {
                        SaveColorTable(Path.ChangeExtension(mapInfo.GetTablePath(strTable), ".clr"), colorArray, true);
                        SetColoringLinear(mapInfo, strTable, false);
                        return false;
                    }
                }
            }
            else
            {
                retVal = CalcPercentileBreaks(mapInfo.GetMainWindow(), strTableImageFile, percentileBreaksArray.Length,
                    percentileBreaksArray, valueBreaksArray, 1);
                if (retVal != 1)
                {
                    SaveColorTable(Path.ChangeExtension(mapInfo.GetTablePath(strTable), ".clr"), colorArray, true);
                    SetColoringLinear(mapInfo, strTable, false);
                    return false;
                }
            }

            for (int i = 0; i < percentileBreaksArray.Length; i++)
            {
                // Geosoft Oasis Montaj converts colourmaps into linear-value coloured grids which often go over the whole data range
                // and include 0s.  As such we need to remove any breaks at 0% because this will break interpolation.
                if (interpolate || percentileBreaksArray[i] != 0)
                {
                    nLUTCount++;
                    strMIData = String.Format(MIConnection.US_CULTURE, "\\Galrono\\Grid\\Display\\Colouring\\Range {0}", nLUTCount);
                    // A colour with zero alpha is written with a fourth component so that its
                    // transparency survives. Other colours are written as three components.
                    if (colorArray[i].A == 0)
                        strLUTData = String.Format(MIConnection.US_CULTURE, "{0}% {1} RGB({2},{3},{4},{5})", percentileBreaksArray[i],
                              valueBreaksArray[i], (int)colorArray[i].R, (int)colorArray[i].G, (int)colorArray[i].B, (int)colorArray[i].A);
                    else
                        strLUTData = String.Format(MIConnection.US_CULTURE, "{0}% {1} RGB({2},{3},{4})", percentileBreaksArray[i],
                              valueBreaksArray[i], (int)colorArray[i].R, (int)colorArray[i].G, (int)colorArray[i].B);
                    mapInfo.SetTableMetadata(strTable, strMIData, strLUTData);
                }
            }
            // The range count is written after the loop, because dropped 0% breaks make it smaller
            // than the input length.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges", nLUTCount.ToString(MIConnection.US_CULTURE));
            return bSuccess;
        }

        /// <summary> 
        /// Set a grid's coloring to use explicit value-based breaks.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="valueBreaksArray">A double[] array containing the value breaks.</param>
        /// <param name="colorArray">An array of Colors containing the grid colors.</param>
        /// <param name="interpolate">A Boolean specifying whether or not to interpolate the colors.</param>
        /// <returns>bool indicating success.</returns>
        public static bool SetColoringValuesBreaks(MIConnection mapInfo, String strTable, double[] valueBreaksArray,
            System.Drawing.Color[] colorArray, bool interpolate)
        {
            bool bSuccess = true;
            double[] percentileBreaksArray = new double[valueBreaksArray.Length];
            String strTableImageFile = mapInfo.GetTableImageFile(strTable, true);
            String strLUTData;
            String strMIData;

            // Type 5 marks value-break colouring. The percentiles are derived from the values and
            // stored alongside them in the same "p% v RGB(...)" format.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Type", "5");
            mapInfo.DeleteTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring", true);
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShading", "Off");
            if (interpolate)
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\\\InterpolateColor", "1");
            else
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\\\InterpolateColor", "0");

            int retVal;
            String strGHXFile = Path.ChangeExtension(strTableImageFile, ".ghx");
            if (File.Exists(strGHXFile))
            {
                try
                {
                    Histogram histogram = new Histogram(strGHXFile);
                    percentileBreaksArray = histogram.CalcPercentileForValuesBreaks(valueBreaksArray);
                    bool bRealValueEncountered = false;
                    for (int i = 0; i < percentileBreaksArray.Length; i++)
                    {
                        if (Double.IsNaN(percentileBreaksArray[i]))
                        {
                            // Assume clipping
                            if (bRealValueEncountered)
                                percentileBreaksArray[i] = 100.0;
                            else
                                percentileBreaksArray[i] = 0.0;
                        }
                        else
                            bRealValueEncountered = true;
                    }
                    if (Double.IsNaN(percentileBreaksArray[0]) ||
                        Double.IsNaN(percentileBreaksArray[1]))
                    {
                        SaveColorTable(Path.ChangeExtension(mapInfo.GetTablePath(strTable), ".clr"), colorArray, true);
                        SetColoringLinear(mapInfo, strTable, false);
                        return false;
                    }
                }
                catch
                {
                    retVal = CalcValueBreaks(mapInfo.GetMainWindow(), strTableImageFile, valueBreaksArray.Length,
                    valueBreaksArray, percentileBreaksArray, 1);
                    if (retVal != 1)
                    {
                        SaveColorTable(Path.ChangeExtension(mapInfo.GetTablePath(strTable), ".clr"), colorArray, true);
                        SetColoringLinear(mapInfo, strTable, false);
                        return false;
                    }
                }
            }
            else
            {
                retVal = CalcValueBreaks(mapInfo.GetMainWindow(), strTableImageFile, valueBreaksArray.Length,
                    valueBreaksArray, percentileBreaksArray, 1);
                if (retVal != 1)
                {
                    SaveColorTable(Path.ChangeExtension(mapInfo.GetTablePath(strTable), ".clr"), colorArray, true);
                    SetColoringLinear(mapInfo, strTable, false);
                    return false;
                }
            }
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges", valueBreaksArray.Length.ToString(MIConnection.US_CULTURE));
            for (int i = 0; i < valueBreaksArray.Length; i++)
            {
                strMIData = String.Format(MIConnection.US_CULTURE, "\\Galrono\\Grid\\Display\\Colouring\\Range {0}", i + 1);
                // colorArray must be at least as long as valueBreaksArray. There is one colour per
                // break.
                if (colorArray[i].A == 0)
                    strLUTData = String.Format(MIConnection.US_CULTURE, "{0}% {1} RGB({2},{3},{4},{5})", percentileBreaksArray[i],
                          valueBreaksArray[i], (int)colorArray[i].R, (int)colorArray[i].G, (int)colorArray[i].B, (int)colorArray[i].A);
                else
                    strLUTData = String.Format(MIConnection.US_CULTURE, "{0}% {1} RGB({2},{3},{4})", percentileBreaksArray[i],
                          valueBreaksArray[i], (int)colorArray[i].R, (int)colorArray[i].G, (int)colorArray[i].B);
                mapInfo.SetTableMetadata(strTable, strMIData, strLUTData);
            }
            return bSuccess;
        }


        /// <summary>
        /// Load the percentile and value breaks, colors, and color interpolation flag that are set on a grid.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="percentBreaks">A double[] array containing the percentile breaks.</param>
        /// <param name="valueBreaks">A double[] array containing the value breaks.</param>
        /// <param name="colorArray">A Color[] array containing the colors.</param>
        /// <param name="bInterpolateColors">A Boolean specifying whether or not to interpolate between the colors.</param>
        /// <param name="nAdvanced">An int as defined as follows: 1 = STDDEV, 2 = MEAN, 3 = NATURAL</param>
        /// <returns>bool indicating success.</returns>
        public static bool LoadColoringPercentValueBreaks(MIConnection mapInfo, String strTable, out double[] percentBreaks,
                out double[] valueBreaks, out System.Drawing.Color[] colorArray, out bool bInterpolateColors, out int nAdvanced)
        {
            bool bSuccess = true;
            int nNumEntries;
            String strMICoordSys;
            String strLatCol;
            String strLongCol;
            String strMIData;
            String strLUTData;
            String[] dataElements;
            // The character class splits on any run of whitespace, commas, double quotes, the
            // letters R, G, B and A, percent signs and parentheses. So "50% 12.5 RGB(255,0,0)"
            // splits into "50", "12.5", "255", "0", "0" and a trailing empty element left by the
            // closing parenthesis, which gives six elements. Any new letter or symbol in the
            // stored range format has to be added here, or it will stay glued to a number.
            String strClrPattern = "[\\s,\"RGB\"\"RGBA\"%()]+";
            Regex dataSplitReg = new Regex(strClrPattern);
            int iInterp;
            try
            {
                // A missing or non-numeric range count gives empty output arrays and success.
                nNumEntries = Convert.ToInt32(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Ranges"));
            }
            catch
            {
                nNumEntries = 0;
            }
            nAdvanced = 0;
            String strAdvanced = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\Advanced");
            if (strAdvanced != null)
            {
                // Matches are case-sensitive. An unrecognised or empty value leaves nAdvanced at
                // 0.
                if (strAdvanced.Equals("STDDEV"))
                    nAdvanced = 1;
                else if (strAdvanced.Equals("MEAN"))
                    nAdvanced = 2;
                else if (strAdvanced.Equals("NATURAL"))
                    nAdvanced = 3;
            }
            percentBreaks = new double[nNumEntries];
            valueBreaks = new double[nNumEntries];
            colorArray = new System.Drawing.Color[nNumEntries];
            // Only "1" turns interpolation on. Anything else, including a missing item, turns it
            // off.
            if (int.TryParse(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Colouring\\\\InterpolateColor"), out iInterp))
                bInterpolateColors = (iInterp == 1);
            else
                bInterpolateColors = false;
            bool bAlpha;
            int nOffset;
            String strAlpha;
            for (int i = 0; i < nNumEntries && bSuccess != false; i++)
            {
                strMIData = String.Format(MIConnection.US_CULTURE, "\\Galrono\\Grid\\Display\\Colouring\\Range {0}", i + 1);
                strLUTData = mapInfo.GetTableMetadata(strTable, strMIData);
                dataElements = dataSplitReg.Split(strLUTData);
                // An entry with fewer than five elements stops the loop and makes the method
                // return false. The arrays keep the entries already filled, and the rest stay at
                // zero or default values.
                if (dataElements.Length >= 5)
                {
                    percentBreaks[i] = Statistics.ToDouble(dataElements[0]);
                    valueBreaks[i] = Statistics.ToDouble(dataElements[1]);
                    // Element 2 equal to "=" moves the colour components one place to the right.
                    // Otherwise they start at index 2, straight after the percentile and the
                    // value.
                    bAlpha = dataElements[2] == "=";
                    nOffset = (bAlpha) ? 3 : 2;
                    // These three locals are reused as the red, green and blue strings of the
                    // range entry, whatever their names say.
                    strMICoordSys = dataElements[nOffset++];
                    strLatCol = dataElements[nOffset++];
                    strLongCol = dataElements[nOffset++];

                    // When no usable fourth component is present, the colour is fully opaque.
                    strAlpha = "255";
                    if ((bAlpha && dataElements.Length >= 7)
                        || (!bAlpha && dataElements.Length >= 6))
                    {
                        // A component of "0" in the slot after blue turns the whole entry into
                        // transparent black. It becomes ARGB(0,0,0,0), not just a colour with zero
                        // alpha.
                        if (dataElements[nOffset] == "0")
                            strMICoordSys = strLatCol = strLongCol = strAlpha = "0";
                    }

                    colorArray[i] = System.Drawing.Color.FromArgb(Convert.ToInt32(strAlpha), Convert.ToInt32(strMICoordSys), Convert.ToInt32(strLatCol), Convert.ToInt32(strLongCol));
                }
                else
                    bSuccess = false;
            }
            return bSuccess;
        }
        
        /// <summary>
        /// Set the coloring of a grid to be the same as that of another grid.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table. </param>
        /// <param name="strDisplayParamTable">A String containing the name of the grid table whose color parameters you wish to use.</param>
        /// <param name="dGridMin">A double specifying the minimum data value.</param>
        /// <param name="dGridMax">A double specifying the maximum data value.</param>
        /// <returns>bool indicating success.</returns>
        public static bool SetColoringSameAsTable(MIConnection mapInfo, String strTable, String strDisplayParamTable,
            double dGridMin, double dGridMax)
        {
            bool bSuccess = true;
            String strGridImageFile, strDispImageFile;
            String strCurDataValue;
            String strMaxDataValue;
            String strClipValue;

            // First, apply colortable
            strGridImageFile = mapInfo.GetTableImageFile(strTable, true);
            strDispImageFile = mapInfo.GetTablePath(strDisplayParamTable);
            // The source grid's .clr file is applied first, through SetColorTable.
            SetColorTable(mapInfo, strTable, Path.ChangeExtension(strDispImageFile, ".clr"));

            // Second, copy coloring meta-data
            mapInfo.DeleteTableMetadata(strTable, "\\Galrono\\Grid\\Display", true);

            strCurDataValue = mapInfo.GetTableMetadata(strDisplayParamTable, "\\Galrono\\Grid\\Display\\Min Cell Value To Colour");
            strMaxDataValue = mapInfo.GetTableMetadata(strDisplayParamTable, "\\Galrono\\Grid\\Display\\Max Cell Value To Colour");
            strClipValue = mapInfo.GetTableMetadata(strDisplayParamTable, "\\Galrono\\Grid\\Display\\ClipMinMaxColour");
            // Discover grids now use "Min Cell Value to Colour"
            if (strCurDataValue == "")
                strCurDataValue = dGridMin.ToString(MIConnection.US_CULTURE);
            if (strMaxDataValue == "")
                strMaxDataValue = dGridMax.ToString(MIConnection.US_CULTURE);
            if (strClipValue == "")
                strClipValue = "0";

            // Remove unwanted metadata items
            // Saved color string shouldn't be copied.
            Hashtable metaData = mapInfo.GetTableMetadata(strDisplayParamTable);
            // Per-grid data limits are taken out of the copy and replaced below with the target's
            // own values, so only the colouring settings carry over.
            metaData.Remove("\\Galrono\\Grid\\Display\\MinCellValue");
            metaData.Remove("\\Galrono\\Grid\\Display\\MinCellValue");
            metaData.Remove("\\Galrono\\Grid\\Display\\Min Cell Value To Colour");
            metaData.Remove("\\Galrono\\Grid\\Display\\Max Cell Value To Colour");
            metaData.Remove("\\Galrono\\Grid\\Display\\Standard_Deviation");
            // Set them on the new table
            mapInfo.SetTableMetadata(strTable, metaData, "\\Galrono\\Grid\\Display", true);

            // Set metadata on the new table
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\MinCellValue", dGridMin.ToString(MIConnection.US_CULTURE));
            // The target's true minimum and maximum are written after the bulk copy, so they
            // override anything the copy brought in.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\MaxCellValue", dGridMax.ToString(MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Value To Colour", strCurDataValue);
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Value To Colour", strMaxDataValue);
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\ClipMinMaxColour", strClipValue);


            return bSuccess;
        }

        /// <summary>
        /// Get the MapInfo grid color inflections for a grid color table.
        /// </summary>
        /// <param name="colorTable">A Color[] array containing the grid color chart.</param>
        /// <param name="dGridMinValue">A double containing the minimum grid value.</param>
        /// <param name="dGridMaxValue">A double containing the maximum grid value.</param>
        /// <returns>A string containing the grid color inflections.</returns>
        public static String GetColoringInflections(Color[] colorTable, double dGridMinValue, double dGridMaxValue)
        {
            // Encode to a "MapInfo"-style grid color inflection string
            StringBuilder encodedColorString = new StringBuilder();
            double dGridRange = dGridMaxValue - dGridMinValue;

            double dPercent;
            int nInd;
            int packedColor;
            bool bOversampled = false;
            int nNumColors;

            // Inflection strings carry at most 255 colours, so longer tables are sampled down
            // rather than cut off.
            if (colorTable.Length > 255)
            {
                bOversampled = true;
                nNumColors = 255;
            }
            else
            {
                bOversampled = false;
                nNumColors = colorTable.Length;
            }
            // With a single colour nNumSpaces is 0, so dPercent becomes 0/0 = NaN for that one
            // entry.
            int nNumSpaces = nNumColors - 1;

            encodedColorString.Append(String.Format(MIConnection.US_CULTURE, "Inflect {0} at", nNumColors));
            for (int j = 0; j < nNumColors; j++)
            {
                dPercent = ((double)j) / ((double)nNumSpaces);
                if (bOversampled)
                {
                    // When a table has more than 255 colours, it is resampled to 255 evenly spaced
                    // entries by rounding. For example, with 256 colours and j = 127: dPercent =
                    // 127/254 = 0.5, and nInd = floor(0.5 * 255 + 0.5) = 128.
                    nInd = (int)Math.Floor((dPercent * (colorTable.Length - 1)) + 0.5);
                }
                else
                {
                    nInd = j;
                }
                // Packs the colour into one 24-bit integer as R*65536 + G*256 + B. For example,
                // pure red (255,0,0) becomes 16711680.
                packedColor = (colorTable[nInd].R * 256 * 256) + (colorTable[nInd].G * 256) + colorTable[nInd].B;
                // Each inflection places its colour at a value spread linearly between the minimum
                // and maximum. For example, with min 0, max 100 and 3 colours, the positions are
                // 0, 50 and 100.
                encodedColorString.AppendFormat(MIConnection.US_CULTURE, " {0}:{1}", packedColor, dPercent * dGridRange + dGridMinValue);
            }
            return encodedColorString.ToString();
        }

        /// <summary>
        /// Redisplay a grid, usually after changing the coloring.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table.</param>
        /// <returns>bool indicating success.</returns>
        public static bool RedisplayGrid(MIConnection mapInfo, String strTable)
        {
            bool bSuccess = true;
            String strMaxValue;
            String strMinValue;
            double dMinValue;
            double dMaxValue;

            System.Drawing.Color[] colorArray;

            strMinValue = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Min Cell Value To Colour");
            strMaxValue = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\Max Cell Value To Colour");
            // The colouring limits come from metadata, and the colour table from the grid's own
            // .clr file, or greyscale if that file is missing.
            dMinValue = Statistics.ToDouble(strMinValue);
            dMaxValue = Statistics.ToDouble(strMaxValue);

            colorArray = Grid.LoadColorTable(mapInfo, Path.ChangeExtension(mapInfo.GetTablePath(strTable), ".clr"), true);
            String inflections = Grid.GetColoringInflections(colorArray, dMinValue, dMaxValue);

            // Apply to any containing tables
            int[] imageIDs;
            int[] gridIDs;

            // The inflections are applied to every map window that shows the table as an image.
            // The result reflects only the last window.
            if (mapInfo.GetTableMapperUsage(strTable, out imageIDs, out gridIDs) > 0)
            {
                for (int i = 0; i < imageIDs.Length; i++)
                {
                    // nb: if table isn't mapped in a gridded window it will fail here
                    bSuccess = mapInfo.SetTableInflections(imageIDs[i], strTable, inflections);
                }
            }

            return bSuccess;
        }
      
        /// <summary>
        /// Get a grid's sun shading parameters.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table.</param>
        /// <param name="bSunShading">A Boolean specifying whether or not sun shading is enabled.</param>
        /// <param name="dAngle">A double specifying the azimuth of the light source.</param>
        /// <param name="dElevation">A double specifying the elevation of the light source.</param>
        /// <param name="dIntensity">A double specifying the intensity of the light source.</param>
        /// <param name="dSaturation">A double specifying the saturation of the light source.</param>
        /// <param name="dSunShadow">A double specifying the sun shadow depth.</param>
        /// <returns>bool indicating success.</returns>
        public static bool GetSunShading(MIConnection mapInfo, String strTable,
            out bool bSunShading,      
            out double dAngle,
            out double dElevation,
            out double dIntensity,
            out double dSaturation,
            out double dSunShadow)
        {
            String strTemp;

            // Both "ON" and "1" in any letter case count as enabled, although SetSunShading writes
            // "1" or "0".
            strTemp = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShading", "0").ToUpper();
            if (strTemp == "ON" || strTemp == "1")
                bSunShading = true;
            else
                bSunShading = false;

            // Defaults when unset: azimuth 45, elevation 60, colour saturation 0, intensity 100,
            // shadow depth 50.
            dAngle = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunAzimuthDeg", "45"));
            dElevation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunElevation", "60"));
            dSaturation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunColorSaturation", "0"));
            dIntensity = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunIntensitySaturation", "100"));
            dSunShadow = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShadowDepth", "50"));
            // Returns the enabled flag, not whether the values were read successfully.
            return bSunShading;
        }

        /// <summary>
        /// Set a grid's sun shading parameters.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table.</param>
        /// <param name="bSunShading">A Boolean specifying whether or not sun shading is enabled.</param>
        /// <param name="dAngle">A double specifying the azimuth of the light source.</param>
        /// <param name="dElevation">A double specifying the elevation of the light source.</param>
        /// <param name="dIntensity">A double specifying the intensity of the light source.</param>
        /// <param name="dSaturation">A double specifying the saturation of the light source.</param>
        /// <param name="dSunShadow">A double specifying the sun shadow depth.</param>
        public static void SetSunShading(MIConnection mapInfo, string strTable,
            bool bSunShading,
            double dAngle,
            double dElevation,
            double dIntensity,
            double dSaturation,
            double dSunShadow)
        {
            if (bSunShading)
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShading", "1");
            else
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShading", "0");

            // Values are stored with one decimal place. For example, 45.27 is stored as "45.3", so
            // small changes can be lost on the round trip.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunAzimuthDeg", dAngle.ToString("0.0", MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunElevation", dElevation.ToString("0.0", MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunColorSaturation", dSaturation.ToString("0.0", MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunIntensitySaturation", dIntensity.ToString("0.0", MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunShadowDepth", dSunShadow.ToString("0.0", MIConnection.US_CULTURE));
        }


        /// <summary>
        /// Get a grid's sun shading highlight parameters.  This is a sun shading effect that only applies to areas of constant color.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table.</param>
        /// <param name="bSunHighlight">A Boolean specifying whether or not sun shading is enabled.</param>
        /// <param name="dAngle">A double specifying the azimuth of the light source.</param>
        /// <param name="dElevation">A double specifying the elevation of the light source.</param>
        /// <param name="dIntensity">A double specifying the intensity of the light source.</param>
        /// <param name="dSaturation">A double specifying the saturation of the light source.</param>
        /// <returns>bool indicating success.</returns>
        public static bool GetSunShadingHighligh(MIConnection mapInfo, String strTable,
            out bool bSunHighlight,
            out double dAngle,
            out double dElevation,
            out double dIntensity,
            out double dSaturation)
        {
            String strTemp;

            strTemp = mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlight", "0").ToUpper();
            if (strTemp == "ON" || strTemp == "1")
                bSunHighlight = true;
            else
                bSunHighlight = false;

            // Highlight defaults: azimuth 315, elevation 60, saturation 0, intensity 50.
            dAngle = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightAzimuth", "315"));
            dElevation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightElevation", "60"));
            dSaturation = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightSaturation", "0"));
            dIntensity = Statistics.ToDouble(mapInfo.GetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightIntensity", "50"));
            // Returns the enabled flag, not whether the values were read successfully.
            return bSunHighlight;
        }

        /// <summary>
        /// Set a grid's sun shading highlight parameters.  This is a sun shading effect that only applies to areas of constant color.
        /// </summary>
        /// <param name="mapInfo">A MIConnection object which allows communication with MapInfo. </param>
        /// <param name="strTable">A String containing the name of the grid table.</param>
        /// <param name="bSunHighlight">A Boolean specifying whether or not sun shading is enabled.</param>
        /// <param name="dAngle">A double specifying the azimuth of the light source.</param>
        /// <param name="dElevation">A double specifying the elevation of the light source.</param>
        /// <param name="dIntensity">A double specifying the intensity of the light source.</param>
        /// <param name="dSaturation">A double specifying the saturation of the light source.</param>
        public static void SetSunShadingHighligh(MIConnection mapInfo, String strTable,
            bool bSunHighlight,
            double dAngle,
            double dElevation,
            double dIntensity,
            double dSaturation)
        {
            if (bSunHighlight)
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlight", "1");
            else
                mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlight", "0");

            // Uses the same one-decimal storage as the main sun shading settings.
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightAzimuth", dAngle.ToString("0.0", MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightElevation", dElevation.ToString("0.0", MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightSaturation", dSaturation.ToString("0.0", MIConnection.US_CULTURE));
            mapInfo.SetTableMetadata(strTable, "\\Galrono\\Grid\\Display\\SunHighlightIntensity", dIntensity.ToString("0.0", MIConnection.US_CULTURE));
        }
    }
}
