/*
 * Wraps three native libraries (ETCoordSys.dll, SynelinUtilities.dll and RGBUtilities.dll) in
 * P/Invoke declarations and adds a few managed helpers around them. Strings go in as ANSI pointers
 * under the default marshalling, and text comes back through the fixed-size STRINGBUFFER passed by
 * ref, which the helpers then read as a managed string. The managed wrappers shape the arguments,
 * such as geometry selectors, bool to 0/1 and rectangle corners to origin plus size, and
 * ReprojectRectangle also parses the native text reply. Most native entry points return an int,
 * and GetError, getRGBUtilitiesError and getSynelinUtilitiesError turn the listed codes into
 * message text. Long-running exports and warps take a ProgressCallback that native code calls
 * during the work.
 */
using Galrono.Core.Geometry;
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Galrono.CHelperUtilities
{
    /// <summary>
    /// Static holder with no fields, so calls share no managed state; any state between calls lives
    /// inside the native libraries.
    /// </summary>
    public static class CUtilities
    {
        #region Structures

        /// <summary>
        /// Sequential layout makes the struct match a C struct whose only member is a fixed
        /// character array, so native code can write straight into it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct STRINGBUFFER
        {
            /// <summary>
            /// ByValTStr with SizeConst 1024 embeds a 1024-character array in the struct; with the
            /// default Ansi char set the native side sees a 1024-byte buffer. On return, the text
            /// up to the first null character becomes szText, so native writers must fit the reply
            /// and its terminator in 1024 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string szText;
        }

        #endregion

        #region Constants

        // Geometry constants
        public const int GEOMETRY_POINT = 1;
        public const int GEOMETRY_POLYLINE = 2;
        public const int GEOMETRY_POLYGON = 3;

        // interpolation constants
        public const int INTERPOLATE_NEARESTNEIGHBOUR = 1;
        public const int INTERPOLATE_BILINEAR = 2;
        public const int INTERPOLATE_BICUBIC = 3;

        #endregion

        #region Delegates

        /// <summary>
        /// The marshaller turns a delegate passed to an export into a native function pointer,
        /// which works only while the delegate object is reachable. Within a single synchronous
        /// export call, the argument itself keeps it alive.
        /// </summary>
        public delegate int ProgressCallback(int nCallbackData, float fPercent, int nStage);

        #endregion

        #region Exports

        /// <summary>
        /// The three buffers are passed in and out, so the native side can read the starting
        /// category and member and overwrite them with the choice. The two int flags are C-style
        /// booleans. The returned pointer refers to native memory; this class neither copies nor
        /// frees it, so callers must read it with Marshal themselves.
        /// </summary>
        [DllImport("ETCoordSys.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ETCS_ChooseProjection")]
        public static extern System.IntPtr ETCS_ChooseProjection(ref STRINGBUFFER sCategory, ref STRINGBUFFER sMember, ref STRINGBUFFER psPrompt, int pbRequestedERMapperDialog, int bShowEnter);

        /// <summary>
        /// gets the current coordinate system
        /// </summary>
        /// <returns>returns a pointer to the projection string</returns>
        [DllImport("ETCoordSys.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ETCS_GetDefaultProjectionCoordSys")]
        public static extern System.IntPtr ETCS_GetDefaultProjectionCoordSys();

        /// <summary>
        /// gets default CATEGORY
        /// </summary>
        /// <returns>returns a pointer to the projection string</returns>
        [DllImport("ETCoordSys.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ETCS_GetDefaultProjectionCategory")]
        public static extern System.IntPtr ETCS_GetDefaultProjectionCategory();

        /// <summary>
        /// gets default MEMBER
        /// </summary>
        [DllImport("ETCoordSys.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ETCS_GetDefaultProjectionMember")]
        public static extern System.IntPtr ETCS_GetDefaultProjectionMember();

        /// <summary>
        /// gets the corresponding CATEGORY and MEMBER for a synelin coord sys string
        /// </summary>
        /// <returns>true if found</returns>
        [DllImport("ETCoordSys.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ETCS_FindCoordSys")]
        public static extern int ETCS_FindCoordSys(string sCoordSys, ref STRINGBUFFER psCategory, ref STRINGBUFFER psMember);

        /// <summary>
        /// converts a chosen projection to a MIF CoordSys string
        /// </summary>
        /// <returns>returns a pointer to the CoordSys string</returns>
        [DllImport("ETCoordSys.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ETCS_ConvertToMIFCoordSysString")]
        public static extern System.IntPtr ETCS_ConvertToMIFCoordSysString(ref STRINGBUFFER psProjection);

        #endregion

        /// <summary>
        /// Allocates an empty buffer, lets ExtractProjectionVectTAB fill it, and returns the buffer
        /// text as the coordinate-system string.
        /// </summary>
        public static string ExtractVectTABCoordSys(string strPathFileVectorTAB)
        {
            // A fresh struct has szText null, which the marshaller sends as a zeroed buffer, so
            // the native side starts from an empty string.
            STRINGBUFFER sResult = new STRINGBUFFER();

            // use this method to extract the string that represents its coord sys
            ExtractProjectionVectTAB(strPathFileVectorTAB, ref sResult);

            return sResult.szText;
        }

        /// <summary>
        /// Passes GEOMETRY_POINT (1) as the selector to CountGeometryVectTAB and returns the native
        /// int unchanged.
        /// </summary>
        public static int countPoints(string sPathFileVectTAB)
        {
            return CountGeometryVectTAB(sPathFileVectTAB, GEOMETRY_POINT);
        }

        /// <summary>
        /// Same call as countPoints with GEOMETRY_POLYLINE (2) as the selector.
        /// </summary>
        public static int countPolylines(string sPathFileVectTAB)
        {
            return CountGeometryVectTAB(sPathFileVectTAB, GEOMETRY_POLYLINE);
        }

        /// <summary>
        /// Same call as countPoints with GEOMETRY_POLYGON (3) as the selector.
        /// </summary>
        public static int countPolygons(string sPathFileVectTAB)
        {
            return CountGeometryVectTAB(sPathFileVectTAB, GEOMETRY_POLYGON);
        }

        #region SynelinUtilities

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetSynelinUtilitiesVersion")]
        public static extern int GetSynelinUtilitiesVersion();

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DetectGeometryVectTAB")]
        public static extern int DetectGeometryVectTAB(string sFileIn);

        /// <summary>
        /// The three count wrappers above call this with nGeometryType set to 1, 2 or 3, taken from
        /// the GEOMETRY constants.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CountGeometryVectTAB")]
        public static extern int CountGeometryVectTAB(string sFileIn, int nGeometryType);

        /// <summary>
        /// Writes the file's coordinate-system text into the by-ref buffer; ExtractVectTABCoordSys
        /// reads that text back as szText.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExtractProjectionVectTAB")]
        public static extern int ExtractProjectionVectTAB(string sFileVectTAB, ref STRINGBUFFER sCoordSysOut);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExtractColumnVectTAB")]
        public static extern int ExtractColumnVectTAB(string sFileVectTAB, int nColumnType, ref STRINGBUFFER sColumnOut);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "EqualProjection")]
        public static extern int EqualProjection(string sProj1, string sProj2);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CanReproject")]
        public static extern int CanReproject(string sCoordSysFrom, string sCoordSysTo);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GridShiftSupported")]
        public static extern int GridShiftSupported(string sProjSrc, string sProjDst);

        /// <summary>
        /// nGridShift is an int flag, in the same form ReprojectRectangle builds from its bool (1
        /// on, 0 off). The callback is invoked from native code while the export runs.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportTABtoTAB")]
        public static extern int ExportTABtoTAB(string sFileInTAB, string sFileOutTAB, string sCoordSysTo, int nGridShift,
                                                CUtilities.ProgressCallback callbackFunction);

        /// <summary>
        /// The bool bWriteTAB is marshalled by default as a 4-byte Win32 BOOL, so the native side
        /// receives 0 or 1 in an int-sized slot.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportGridToGrid")]
        public static extern int ExportGridToGrid(string sFileInGrid, string sFileInGridTAB, string sFileOutGrid,
                                                  double dFract, string sCoordSysTo, int nGridShift, int nMethod, bool bWriteTAB,
                                                  CUtilities.ProgressCallback callbackFunction);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportGridToImage")]
        public static extern int ExportGridToImage(string sFileInGrid, string sFileInGridTAB, string sFileOutImg, int nBand, double dFract, bool bWriteTAB,
                                                  CUtilities.ProgressCallback callbackFunction);

        /// <summary>
        /// ExportPoint, ExportPolyline and ExportPolygon share one parameter list and differ only
        /// in entry point, each taking a single double for Z.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPoint")]  
        public static extern int ExportPoint(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, double dHeightZ,string sCustom,
                                             CUtilities.ProgressCallback callbackFunction);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPolyline")]  
        public static extern int ExportPolyline(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, double dHeightZ, string sCustom, 
                                                CUtilities.ProgressCallback callbackFunction);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPolygon")]  
        public static extern int ExportPolygon(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, double dHeightZ, 
                                               string sCustom, CUtilities.ProgressCallback callbackFunction);

        /// <summary>
        /// The FieldZ variants replace the double Z of the plain exports with a string field name,
        /// sFieldZ.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPointFieldZ")]  
        public static extern int ExportPointFieldZ(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, string sFieldZ,
                                                   string sCustom, CUtilities.ProgressCallback callbackFunction);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPolylineFieldZ")]  
        public static extern int ExportPolylineFieldZ(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, string sFieldZ,
                                                      string sCustom, CUtilities.ProgressCallback callbackFunction);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPolygonFieldZ")]  
        public static extern int ExportPolygonFieldZ(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, string sFieldZ,
                                                     string sCustom, CUtilities.ProgressCallback callbackFunction);

        /// <summary>
        /// The GridZ variants take a grid file and band together with nMethod, an offset and a
        /// null-replacement value in place of a fixed Z.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPointGridZ")]  
        public static extern int ExportPointGridZ(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, int nMethod, string sFileGridZ,
                                                 int nBand, double dOffset, double dNullReplace, string sCustom, CUtilities.ProgressCallback callbackFunction);
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPolylineGridZ")]  
        public static extern int ExportPolylineGridZ(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, int nMethod, string sFileGridZ,
                                                    int nBand, double dOffset, double dNullReplace, string sCustom, CUtilities.ProgressCallback callbackFunction);
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportPolygonGridZ")]  
        public static extern int ExportPolygonGridZ(string sFileInTAB, string sFileOut, string sCoordSysTo, int nGridShift, int nMethod, string sFildGridZ,
                                                    int nBand, double dOffset, double dNullReplace, string sCustom, CUtilities.ProgressCallback callbackFunction);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportWireFrame")]
        public static extern int ExportWireFrame(string sFileGrid, int nBand, double dFract, double dScaleZ, string sFileOutPt, string sFileOutTri,
                                                 string sCoordSysTo, int nGridShift, int nMethod, CUtilities.ProgressCallback callbackFunction);

        /// <summary>
        /// ReprojectRectangle calls this with its grid-shift flag and parses its reply. The reply
        /// text is expected to hold four comma-separated numbers: origin X, origin Y, width and
        /// height.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReprojectRectangleNTV2")]
        private static extern int ReprojectRectangleNTV2(string sCoordSysSrc, string sCoordSysTo, int nNTV2, double dX, double dY, 
                                                        double dW, double dH, ref STRINGBUFFER sRectOut);

        /// <summary>
        /// Shares its name with the public ReprojectRectangle; C# tells the two apart by their
        /// parameter lists, since this one starts with two strings and the public one starts with a
        /// DRect.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ReprojectRectangle")]
        private static extern int ReprojectRectangle(string sCoordSysSrc, string sCoordSysTo, double dX, double dY,
                                                      double dW, double dH, ref STRINGBUFFER sRectOut);

        /// <summary>
        /// Converts the rectangle to origin plus size, has native code reproject it, and rebuilds
        /// corners from the reply. For example, MinX 100, MinY 200, MaxX 150, MaxY 260 is sent as
        /// 100, 200, 50, 60; a reply of "10.5, 20, 5, 6" gives DRect(10.5, 20, 15.5, 26).
        /// </summary>
        public static DRect ReprojectRectangle(DRect rectIn, string sCoordSysSrc, string sCoordSysDst, bool bGridShift)
        {
            // A null source or destination system returns null before any native call is made.
            // rectIn itself must not be null, because its corners are read straight away.
            if (sCoordSysSrc == null) return null;
            if (sCoordSysDst == null) return null;

            double dX = rectIn.MinX;
            double dY = rectIn.MinY;
            // Width and height are corner differences, so a rectangle whose Max is below its Min
            // sends a negative size.
            double dW = rectIn.MaxX - rectIn.MinX;
            double dH = rectIn.MaxY - rectIn.MinY;

            // Converts the bool to the 0/1 int that the native entry point takes.
            int nGridShift = bGridShift ? 1 : 0;

            STRINGBUFFER bufRectFrm = new STRINGBUFFER();
            // The grid-shift variant is used in every case, with the flag deciding whether a shift
            // is applied.
            ReprojectRectangleNTV2(sCoordSysSrc, sCoordSysDst, nGridShift, dX, dY, dW, dH, ref bufRectFrm);
            string strRect = bufRectFrm.szText;

            char[] delims = { ',' };
            // Splitting on commas needs at least four fields: fewer makes the indexing below throw
            // IndexOutOfRangeException, and extra fields are ignored. Trim removes spaces around
            // each number, so "1, 2" parses the same as "1,2".
            string[] vals = strRect.Split(delims);

            // Values are parsed with the invariant culture, since the native reply uses a dot as
            // the decimal separator whatever the current culture is.
            double dNewX = double.Parse(vals[0].Trim(), CultureInfo.InvariantCulture);
            double dNewY = double.Parse(vals[1].Trim(), CultureInfo.InvariantCulture);
            double dNewW = double.Parse(vals[2].Trim(), CultureInfo.InvariantCulture);
            double dNewH = double.Parse(vals[3].Trim(), CultureInfo.InvariantCulture);

            // Corners are rebuilt as origin plus size, which matches the origin-plus-size form
            // sent to the native call.
            return new DRect(dNewX, dNewY, dNewX + dNewW, dNewY + dNewH);
        }

        #region Exports

        /// <summary>
        /// The four drillhole exports share the same parameter list, with nFlag passed as a plain
        /// int and progress reported through the callback.
        /// </summary>
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportDrillholeStatic")]
        public static extern int ExportDrillholeStatic(string sFileIn, string sFileOut, string sCoordSysTo, int nFlag,string sCustom,
                                                CUtilities.ProgressCallback callbackFunction);
        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportDrillholeCollar")]
        public static extern int ExportDrillholeCollar(string sFileIn, string sFileOut, string sCoordSysTo,
                                                       int nFlag, string sCustom, CUtilities.ProgressCallback callbackFunction);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportDrillholeSurvey")]
        public static extern int ExportDrillholeSurvey(string sFileIn, string sFileOut, string sCoordSysTo,
                                                       int nFlag, string sCustom, CUtilities.ProgressCallback callbackFunction);

        [DllImport("SynelinUtilities.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExportDrillholeSample")]
        public static extern int ExportDrillholeSample(string sFileIn, string sFileOut, string sCoordSysTo,
                                                       int nFlag, string sCustom, CUtilities.ProgressCallback callbackFunction);
        #endregion

        #endregion

        #region RGBUtilities

        /// <summary>
        /// returns version number;
        /// </summary>
        /// <returns>version number</returns>
        [DllImport("RGBUtilities.dll")]
        public static extern int GetRGBUtilitiesVersion();

        /// <summary>
        /// The four doubles are passed by ref so native code can write the image bounds into them.
        /// sProj receives the projection text in a 1024-character buffer.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilGetImageBounds(string s, string sFileTAB, ref double dX, ref double dY, ref double dWidth, ref double dHeight, ref STRINGBUFFER sProj);

        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilHasPolygons(string sFilePoly);

        /// <summary>
        /// Works like ImageUtilGetImageBounds but for a polygon file, with no TAB parameter.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilGetPolyBounds(string s, ref double dX, ref double dY, ref double dWidth, ref double dHeight, ref STRINGBUFFER sProj);

        /// <summary>
        /// nNullRGB and nNullOpacity are plain ints, and dFract is passed through unchanged.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilClipECW(string sFileIn, string sFilePoly, string sFileOut, string sTempDir, int nClip, int nNullRGB, int nNullOpacity, double dFract, ProgressCallback callbackFunction);

        /// <summary>
        /// The ECW variants of warp, export and clip take no sFileTAB argument, unlike
        /// ImageUtilWarp, ImageUtilExport and ImageUtilClip below.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilWarpECW(String sFileIn, String sFileOut, String sProjectionOut, String sTempDir, int nMethod,
                                int nGridShift, int nNullRGB, int nNullOpacity, double dFract, ProgressCallback callbackFunction);


        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilExportECW(String sFileIn, String sFileOut, String sProjectionOut, String sTempDir, int nMethod,
                                int nGridShift, int nNullRGB, int nNullOpacity, double dFract, ProgressCallback callbackFunction);


        /// <summary>
        /// Native code writes the header key/value text into the by-ref buffer, so the reply is
        /// capped at what fits in 1024 characters.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilReadHeaderKVP(String sFileImg, String sFileTAB, ref STRINGBUFFER sKVP);

        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilClip(string sFileIn, string sFileTAB, String sFilePoly, String sFileOut,
                                       string sTempDir, int nClip, int nNullRGB, int nNullOpacity, double dFract,
                                       ProgressCallback callbackFunction);

        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilWarp(String sFileIn, String sFileTAB, String sFileOut, String sProjectionOut, String sTempDir, int nMethod,
                                int nGridShift, int nNullRGB, int nNullOpacity, double dFract, ProgressCallback callbackFunction);


        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ImageUtilExport(String sFileIn, String sFileTAB, String sFileOut, String sProjectionOut, String sTempDir, int nMethod,
                                int nGridShift, int nNullRGB, int nNullOpacity, double dFract, ProgressCallback callbackFunction);

        #endregion

        /// <summary>
        /// Maps RGBUtilities codes to fixed English text; GetError gives resource-based text for
        /// the same codes. Codes that are not listed, such as -3, -4 or any positive value, fall
        /// through and return an empty string.
        /// </summary>
        public static string getRGBUtilitiesError(int nError)
        {
            String ss = "";
            switch (nError)
            {
                // Success gives the same empty string as an unlisted code, so an empty result
                // alone does not tell them apart.
                case 0:  // OK
                    break;
                case -1:
                    ss = "Bad Scale. Need 0 < Scale <= 100%";
                    break;
                case -2:
                    ss = "Failed to recognize input image format";
                    break;
                // The case order inside a switch does not matter, so -19 placed among the small
                // codes changes nothing.
                case -19:
                    ss = "Incorrectly registered image detected, please rectify image registration to export.";
                    break;
                case -5:
                    ss = "Can't open input grid for phase 2 processing";
                    break;
                case -6:
                    ss = "Can't open output grid for phase 2 processing";
                    break;
                case -7:
                    ss = "Can't resolve output image type";
                    break;
                case -8:
                    ss = "Failed to [de]compress image";
                    break;
            }
            return ss;
        }


        /// <summary>
        /// Gives localized text for both native libraries. Their code ranges do not overlap,
        /// positive for SynelinUtilities and negative for RGBUtilities, so the two switches below
        /// never both match a value. Unknown codes give string.Empty.
        /// </summary>
        public static string GetError(int errorId)
        {
            // Stays empty unless one of the two switches below matches.
            string sResults = string.Empty;

            switch (errorId)
            { 
                // For example, GetError(41) gives EXPORT_WRITE_GRID_ERROR, GetError(-7) gives
                // IMAGE_TYPE_ERROR, and GetError(0) matches neither switch and gives string.Empty.
                case 30:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.SYNELIN_READ_ERROR;
                    break;
                case 31:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.SYNELIN_WRITE_ERROR;
                    break;
                case 32:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.REPROJECT_ERROR;
                    break;
                case 40:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.EXPORT_READ_GRID_ERROR;
                    break;
                case 41:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.EXPORT_WRITE_GRID_ERROR;
                    break;
                case 42:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.READ_TAB_ERROR;
                    break;
                case 43:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.WRITE_TAB_ERROR;
                    break;
                // Codes 32 and 44 both map to REPROJECT_ERROR, so the message alone cannot tell
                // which one occurred.
                case 44:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.REPROJECT_ERROR;
                    break;
                default:
                    break;
            }

            // rgb utilities
            switch (errorId)
            {
                // Runs even when the first switch has already matched, so only one of the two may
                // list any given code.
                case -1:  // BAD_SCALE
                    sResults = Galrono.CHelperUtilities.Properties.Resources.SCALE_ERROR;
                    break;
                case -2: // FAILED_TO_RECOGNIZE_INPUT_IMAGE
                    sResults = Galrono.CHelperUtilities.Properties.Resources.UNRECOGNISABLE_IMAGE_ERROR;
                    break;
                case -19: // INCORRECT_REGISTERED_IMAGE
                    sResults = Galrono.CHelperUtilities.Properties.Resources.RECTIFY_IMAGE_ERROR;
                    break;
                case -5:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.INPUT_GRID_ERROR;
                    break;
                case -6:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.OUTPUT_GRID_ERROR;
                    break;
                case -7:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.IMAGE_TYPE_ERROR;
                    break;
                case -8:
                    sResults = Galrono.CHelperUtilities.Properties.Resources.DECOMPRESS_IMAGE_ERROR;
                    break;
                default:
                    break;
            }
            return sResults;
        }

        /// <summary>
        /// Gives fixed English text for SynelinUtilities codes. Unlisted codes, including 0, give
        /// an empty string. These messages mirror the resource strings used by GetError but are not
        /// localized.
        /// </summary>
        public static string getSynelinUtilitiesError(int nError)
        {
            String ss="";
            switch(nError)
            {
                // These cases cover the same codes that the first switch in GetError handles.
                case 30:
                    ss="Error. Can't read synelin file";
                    break;
                case 31:
                    ss="Error. Can't write synelin file";
                    break;
                case 32:
                    ss="Error. Can't reproject";
                    break;
                case 40:
                    ss="Error. Can't read grid file";
                    break;
                case 41:
                    ss="Error. Can't write grid file";
                    break;
                case 42:
                    ss="Error. Can't read TAB file";
                    break;
                case 43:
                    ss="Error. Can't write TAB file";
                    break;
                // Like 32, this gives "Error. Can't reproject", so the two codes produce the same
                // message.
                case 44:
                    ss="Error. Can't reproject";
                    break;
                default:
                    break;
            }
            return ss;
        }

    }
}
