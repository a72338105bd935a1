using System;
using Galrono;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using Galrono.Projections;
using System.Drawing;
using System.IO;
using Microsoft.Win32;

namespace CreateRegisteredRaster
{
    public class CreateRasterEngine
    {
        #region Enums
        public enum RasterFormat
        {
            PNG,
            JPEG,
            BMP,
            TIFF,
            GEOTIFF,
            ECW
        }
        #endregion

        #region ECW Wrapper
        [DllImport("ECWCompressor.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 CompressECW([MarshalAs(UnmanagedType.LPStr)] string sourceImagePath, [MarshalAs(UnmanagedType.LPStr)] string destECWImagePath, float compression);
        [DllImport("ECWCompressor.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 CompressRegisteredECW([MarshalAs(UnmanagedType.LPStr)] string sourceImagePath, [MarshalAs(UnmanagedType.LPStr)] string destECWImagePath, float compression, float topLeftX, float topLeftY, float pixelWidth, float pixelHeight);
        [DllImport("ECWCompressor.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern Int32 CompressRegisteredECWEx([MarshalAs(UnmanagedType.LPStr)] string sourceImagePath, [MarshalAs(UnmanagedType.LPStr)] string destECWImagePath, float compression, float topLeftX, float topLeftY, float pixelWidth, float pixelHeight, string projection, string datum);
        #endregion

        #region Public Methods
        /// <summary>
        /// Exports the window at dpi × detail resolution and optionally converts it to ECW. It then
        /// writes a world file if asked, and registers the image as a raster table sharing the
        /// window's coordinate system. It returns false if the save fails or the table does not end
        /// up at outputTable.
        /// </summary>
        public static bool CreateRaster(MIConnection mapInfo, int winID, string outputTable, RasterFormat format, double detail, bool tranparentBackground, double transparencyPercent, bool createWorldFile, float dpi)
        {
            bool success = false;
            double transparency = transparencyPercent / 100.0;
            string units = "in";
            double width, height;
            string outputImage;

            int MapInfoVersion = mapInfo.GetMapInfoVersion();


            mapInfo.GetWindowSize(winID, out width, out height, units);
            // The pixel size is window inches × detail × dpi, truncated. Example: 5 in × 2 detail
            // × 96 dpi = 960 px. The save below uses width × detail in inches at dpi, so the
            // saved image has these pixel counts.
            int imageWidth = (int)(width * detail * dpi);
            int imageHeight = (int)(height * detail * dpi);

            string imageFormat;
            string imageExtension;
            switch (format)
            {
                case RasterFormat.TIFF:
                    imageFormat = format.ToString();
                    imageExtension = "tif";
                    break;
                case RasterFormat.GEOTIFF:
                    //For MIC 9.0 when exporting as GeoTiff via MapBasic it exports as a stripped Geotiff
                    //          that is not supported by ECW Compressor.  Instead we export in Tiff format
                    //          which exports as type Geotiff when exported via MapBasic for MIC 9.1.  
                    if( MapInfoVersion < 900 )
                        imageFormat = "TIFF";
                    else
                        imageFormat = format.ToString();
                    imageExtension = "tif";
                    break;
                case RasterFormat.ECW:
                    // ECW output is first saved as a PNG, which the native compressor then
                    // converts. The PNG is removed after a successful conversion.
                    imageFormat = "PNG";
                    imageExtension = "png";
                    break;
                default:
                    imageFormat = format.ToString();
                    imageExtension = imageFormat.ToLower();
                    break;
            }
            outputImage = System.IO.Path.ChangeExtension(outputTable, imageExtension);
            success = SaveMapperImage(mapInfo, winID, outputImage, imageFormat, width * detail, height * detail, units, dpi);

            if (!success)
                return false;

            //Get Window CoordSys
            mapInfo.SetCoordSysWindow(winID);
            string coordSysName;
            string coordSys = mapInfo.GetMapperCoordSys(winID, out coordSysName);

            double minx, miny, maxx, maxy;
            mapInfo.GetMapperExtents(winID, out minx, out miny, out maxx, out maxy);

            //Calculate Pixel Width and Height (1.00 = 1inch)
            double pixelWidth = (maxx - minx) / (imageWidth);
            // Pixel size is map units per output pixel, so it uses the same detail × dpi product
            // as the image size. Example: a 100 map-unit span over 4 inches at detail 1 and 96 dpi
            // gives 384 pixels, so each pixel is about 0.26 units. A window with zero width or
            // height yields a zero pixel count, and the division then gives infinity or NaN.
            double pixelHeight = (maxy - miny) / (imageHeight);
           
            if (format == RasterFormat.ECW)
            {
                string outputECWImage = System.IO.Path.ChangeExtension(outputImage, "ecw");

                //Convert Coordinate System Strings to project and datum
                string mapInfoPath = System.IO.Path.Combine(mapInfo.GetMapInfoProgramDirectory(), "MAPINFOW.PRJ");

                string projection = null;
                string datum = null;
                int epsg = -1;
                ProjectionInfo[] pis = ProjectionManager.LoadMatchingProjections(mapInfoPath, coordSysName);
                if (pis.Length > 0)
                {
                    epsg = pis[0].EPSG;
                    // A match without an EPSG code is mapped to 0, which is passed on as a local
                    // code rather than as -1. When there is no match at all, projection and datum
                    // stay null, and the unregistered-projection compressor entry point is used.
                    if (epsg == -1)
                        epsg = 0;   //Not a valid EPSG use local
                    ProjectionInfo.EPSGCodeToMapInfoProjectionAndDatum(epsg, out projection, out datum);
                }

                // The top-left corner is passed as (minx, maxy) because row 0 of the image is the
                // northern edge. The coordinates are narrowed to float for the native call, which
                // loses precision on large projected coordinates. The compression factor is fixed
                // at 1.
                if (ConvertImageToECWUsingDll(outputImage, outputECWImage, 1, (float)minx, (float)maxy, (float)pixelWidth, (float)pixelHeight,projection,datum))
                {
                    //Delete the png
                    try { File.Delete(outputImage); }
                    catch { }
                    // The PNG is deleted and the path switched to the ECW only when compression
                    // reports success. If compression fails, the PNG stays on disk and is the file
                    // that gets registered below.
                    outputImage = outputECWImage;
                }
            }

            if(createWorldFile)
                success = mapInfo.CreateWorldFile(outputImage, minx, maxy, pixelWidth, pixelHeight);       //MapBasic create Even if registered, do it anyway

            //Register Image
            int[] imageWidthX = new int[3] { 0, imageWidth, 0 };
            int[] imageHeightY = new int[3] { 0, 0, imageHeight };
            double[] minxX = new double[3] { minx, maxx, minx };
            // The three control points are the image's top-left (0,0), top-right (imageWidth,0)
            // and bottom-left (0,imageHeight), paired with (minx,maxy), (maxx,maxy) and
            // (minx,miny). Image rows grow downward, so row 0 maps to maxy.
            double[] maxyY = new double[3] { maxy , maxy, miny };

            string imageTable = mapInfo.RegisterRaster(outputImage, coordSys, imageWidthX, imageHeightY, minxX, maxyY, false);

            string imageTablePath = mapInfo.GetTablePath(imageTable);
            // The table is closed before its .TAB file is edited for transparency, so the edits
            // act on the file, not on an open table.
            mapInfo.CloseTable(imageTable);

            if (tranparentBackground)
                mapInfo.SetImageTabTransparentColor(imageTablePath, Color.White);
            // The percentage is truncated to an int here. The fractional transparency computed at
            // the start is not used.
            mapInfo.SetImageTabTransparentPercent(imageTablePath, (int)transparencyPercent);

            // The registered table must land at the path the caller asked for (case-insensitive).
            // Otherwise the call reports failure even though the image and table were written.
            if (String.Compare(outputTable, imageTablePath, true) != 0)
                success = false;

            return success;
        }

        /// <summary>
        /// Saves the window image with the export border turned off, then restores the previous
        /// border setting read through WindowInfo attribute 35. The border is restored only when
        /// the save succeeds. On failure it stays off.
        /// </summary>
        public static bool SaveMapperImage(MIConnection mapInfo, int nWinID, string filename, string format, double winWidth, 
                                                    double winHeight, string units, float dpi)
        {
            string command;

            string borderStatus = mapInfo.EvalRaw(
                                    String.Format("WindowInfo({0}, {1})",
                                            nWinID, 35)).ToUpper();

            mapInfo.DoRaw(String.Format("Set Window {0} Export Border Off", nWinID));

            // US_CULTURE keeps the decimal point in the width and height independent of the user's
            // locale. Placeholder {5} supplies the units for both dimensions.
            command = String.Format(MIConnection.US_CULTURE, "Save Window {0} As \"{1}\" Type \"{2}\" Width {3} Units \"{5}\" Height {4} Units \"{5}\" Resolution {6}", nWinID, filename, format, winWidth, winHeight, units, dpi);
            bool bRes = mapInfo.DoRaw(command);

            if (bRes)
            {
                mapInfo.DoRaw(String.Format("Set Window {0} Export Border {1}",
                         nWinID, borderStatus));
            }

            return bRes;
        }

        /// <summary>
        /// Any existing ECW is deleted first so a stale file is not mistaken for new output. The
        /// registered-projection entry point is used only when both projection and datum are
        /// non-empty. The native return value counts as success only when it is positive.
        /// </summary>
        public static bool ConvertImageToECWUsingDll(string imagePath, string ecwImagePath, int compressionFactor, float topLeftX, float topLeftY, float pixelWidth, float pixelHeight, string projection, string datum)
        {
            int lSuccess = 0;
            //Delete File first
            try { File.Delete(ecwImagePath); }
            catch { }

            float cFactor = (float)compressionFactor;
            if( projection != null && datum != null && projection.Length > 0 && datum.Length > 0 )
                lSuccess = CompressRegisteredECWEx(imagePath, ecwImagePath, cFactor, topLeftX, topLeftY, pixelWidth, pixelHeight,projection,datum);
            else
                lSuccess = CompressRegisteredECW(imagePath, ecwImagePath, cFactor, topLeftX, topLeftY, pixelWidth, pixelHeight);
                         
            if (lSuccess > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Runs the external ecw_compress.exe, searching installed versions 6.4 through 7.2 in
        /// order. Only the 7.2 lookup has a default install path, so the search always ends with
        /// some path to test. Success means only that the output file exists after the process
        /// exits; the exit code is not checked.
        /// </summary>
        public static Boolean ConvertImageToECWUsingCompressor(string imagePath, string ecwImagePath, int compressionFactor)
        {
            bool success = false;

            //Find Image Compressor install
            string erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 6.4", "Path", string.Empty);

            if (String.IsNullOrEmpty(erPath))
                erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 6.5", "Path", string.Empty);

            if (String.IsNullOrEmpty(erPath))
                erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 6.6", "Path", string.Empty);

            if (String.IsNullOrEmpty(erPath))
                erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 6.7", "Path", string.Empty);

            if (String.IsNullOrEmpty(erPath))
                erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 6.8", "Path", string.Empty);

            if (String.IsNullOrEmpty(erPath))
                erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 6.9", "Path", string.Empty);

            if (String.IsNullOrEmpty(erPath))
                erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 7.0", "Path", string.Empty);

            if (String.IsNullOrEmpty(erPath))
                erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 7.1", "Path", string.Empty);

            if (String.IsNullOrEmpty(erPath))
                erPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Earth Resource Mapping\ER Mapper Image Compressor 7.2", "Path", @"C:\Program Files\Earth Resource Mapping\ER Mapper Image Compressor 7.2" ) ?? @"C:\Program Files\Earth Resource Mapping\ER Mapper Image Compressor 7.2";

            erPath = System.IO.Path.Combine(erPath, @"bin\win32\ecw_compress.exe");

            // If the executable is missing, the method returns false without starting any process.
            if (!System.IO.File.Exists(erPath)) //ER Install is not where expected
                return false;
            try
            {
                System.Diagnostics.Process convertImage = new System.Diagnostics.Process();
                convertImage.EnableRaisingEvents = false;
                convertImage.StartInfo.CreateNoWindow = true;
                convertImage.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                convertImage.StartInfo.FileName = erPath;
                convertImage.StartInfo.Arguments = String.Format("\"{0}\" -o \"{1}\" -c {2} -rgb", imagePath, ecwImagePath, compressionFactor);
                convertImage.Start();
                // This blocks with no timeout until the compressor exits.
                convertImage.WaitForExit();

                if (System.IO.File.Exists(ecwImagePath))
                    success = true;
            }
            catch
            {
                success = false;
            }
            return success;
        }
        #endregion
    }

    public class EcwAPI
    {
	    // Return values from NCScbmOpenFile and NCScbmSetView
	    public enum NCSError
	    {
	            NCS_SUCCESS,
	            NCS_QUEUE_NODE_CREATE_FAILED,
	            NCS_FILE_OPEN_FAILED,
	            NCS_FILE_LIMIT_REACHED,
	            /* File too large and it would take up too much memory */
	            NCS_FILE_SIZE_LIMIT_REACHED,

	            /* Not enough memory to perform operation on file */
	            NCS_FILE_NO_MEMORY,
            
                /* Not enough clients are available */
            	NCS_CLIENT_LIMIT_REACHED,
            
	            /* A file was already open for this view */
	            NCS_DUPLICATE_OPEN,

	            NCS_PACKET_REQUEST_NYI,
	            NCS_PACKET_TYPE_ILLEGAL,
	            NCS_DESTROY_CLIENT_DANGLING_REQUESTS,
	            NCS_UNKNOWN_CLIENT_UID,
	            NCS_COULDNT_CREATE_CLIENT,
	            NCS_NET_COULDNT_RESOLVE_HOST,
	            NCS_NET_COULDNT_CONNECT,
	            NCS_NET_RECV_TIMEOUT,
	            NCS_NET_HEADER_SEND_FAILURE,
	            NCS_NET_HEADER_RECV_FAILURE,

	            /* Failed to send packet */
	            NCS_NET_PACKET_SEND_FAILURE,

	            /* Failed to get packet, error in recv. no data received */
	            NCS_NET_PACKET_RECV_FAILURE,

	            /* Requested not authorised to access server, 401 HTTP error */
	            NCS_NET_401_UNAUTHORISED,

	            /* Not permitted to access server resource, 403 HTTP error */
	            NCS_NET_403_FORBIDDEN,

	            NCS_NET_404_NOT_FOUND,

	            /* Requested not authorised to access proxy server, 407 HTTP error */
	            NCS_NET_407_PROXYAUTH,

	            /* Unexpected response to request, but not an error condition */
	            NCS_NET_UNEXPECTED_RESPONSE,

	            NCS_NET_BAD_RESPONSE,
	            NCS_NET_ALREADY_CONNECTED,
	            NCS_INVALID_CONNECTION,
	            NCS_WINSOCK_FAILURE,

	            /* Internal error resolving symbols when required */
	            NCS_SYMBOL_ERROR,

	            NCS_OPEN_DB_ERROR,
	            NCS_DB_QUERY_FAILED,
	            NCS_DB_SQL_ERROR,
	            NCS_GET_LAYER_FAILED,
	            NCS_DB_NOT_OPEN,
	            NCS_QT_TYPE_UNSUPPORTED,
	            /*--- PREF ---*/
	            NCS_PREF_INVALID_USER_KEY,
	            NCS_PREF_INVALID_MACHINE_KEY,
	            NCS_REGKEY_OPENEX_FAILED,
	            NCS_REGQUERY_VALUE_FAILED,
	            NCS_INVALID_REG_TYPE,

	            /*--- Generic ---*/
	            NCS_INVALID_ARGUMENTS,

	            /* Generic error to wrap any error from NCSEcw */
	            NCS_ECW_ERROR,

	            /* Generic server error */
	            NCS_SERVER_ERROR,

	            /* Catch All */
	            NCS_UNKNOWN_ERROR,
	            NCS_EXTENT_ERROR,

	            /* Couldn't allocate memory needed for operation */
	            NCS_COULDNT_ALLOC_MEMORY,
            
	            /* Invalid value for argument */
	            NCS_INVALID_PARAMETER,
            
                /* Read or write error */
                /* This error will be returned if there was a disk or network error during a read or write operation */
                NCS_FILEIO_ERROR,
                NCS_COULDNT_OPEN_COMPRESSION,
                NCS_COULDNT_PERFORM_COMPRESSION,
                NCS_GENERATED_TOO_MANY_OUTPUT_LINES,
                NCS_USER_CANCELLED_COMPRESSION,
                NCS_COULDNT_READ_INPUT_LINE,
                NCS_INPUT_SIZE_EXCEEDED,
            
                /* Region request values out of range of model */
                NCS_REGION_OUTSIDE_FILE,

                NCS_NO_SUPERSAMPLE,

	            /* Cell size is zero */
            	NCS_ZERO_SIZE,

	            /* Image has too many bands */
            	NCS_TOO_MANY_BANDS,

                /* Band Nr is incorrect, due to a change in previous or following ECW API
                   version. */
                NCS_INVALID_BAND_NR,
                NCS_INPUT_SIZE_TOO_SMALL,

                NCS_INCOMPATIBLE_PROTOCOL_VERSION,

                NCS_WININET_FAILURE,
                NCS_COULDNT_LOAD_WININET,

                NCS_FILE_INVALID_SETVIEW,
                NCS_FILE_NOT_OPEN,
                NCS_JNI_REFRESH_NOT_IMPLEMENTED,
                NCS_INCOMPATIBLE_COORDINATE_SYSTEMS,
                NCS_INCOMPATIBLE_COORDINATE_DATUM,
                NCS_INCOMPATIBLE_COORDINATE_PROJECTION,
                NCS_INCOMPATIBLE_COORDINATE_UNITS,
                NCS_COORDINATE_CANNOT_BE_TRANSFORMED,
                NCS_GDT_ERROR,
                NCS_NET_PACKET_RECV_ZERO_LENGTH,
                NCS_UNSUPPORTEDLANGUAGE,
                NCS_CONNECTION_LOST,
                NCS_COORD_CONVERT_ERROR,
                NCS_METABASE_OPEN_FAILED,
                NCS_METABASE_GET_FAILED,
                NCS_NET_HEADER_SEND_TIMEOUT,
                /* Internal error involving cross language jni calls */
                NCS_JNI_ERROR,

                NCS_DB_INVALID_NAME,
                NCS_SYMBOL_COULDNT_RESOLVE_HOST,
                NCS_INVALID_ERROR_ENUM,

                /* NCSfile error codes */
                NCS_FILE_EOF,
                NCS_FILE_NOT_FOUND,
                NCS_FILE_INVALID,
                NCS_FILE_SEEK_ERROR,
                NCS_FILE_NO_PERMISSIONS,
                NCS_FILE_OPEN_ERROR,
                NCS_FILE_CLOSE_ERROR,
                NCS_FILE_IO_ERROR,
                NCS_SET_EXTENTS_ERROR,
                NCS_FILE_PROJECTION_MISMATCH,

                NCS_GDT_UNKNOWN_PROJECTION,
                NCS_GDT_UNKNOWN_DATUM,
                NCS_GDT_USER_SERVER_FAILED,
                NCS_GDT_REMOTE_PATH_DISABLED,
                NCS_GDT_BAD_TRANSFORM_MODE,
                NCS_GDT_TRANSFORM_OUT_OF_BOUNDS,
                
                NCS_LAYER_DUPLICATE_LAYER_NAME,
                NCS_LAYER_INVALID_PARAMETER,
                
                NCS_PIPE_CREATE_FAILED,
                NCS_FILE_MKDIR_EXISTS,
                NCS_FILE_MKDIR_PATH_NOT_FOUND,
                NCS_ECW_READ_CANCELLED,
                NCS_JP2_GEODATA_READ_ERROR,
                NCS_JP2_GEODATA_WRITE_ERROR,
                NCS_JP2_GEODATA_NOT_GEOREFERENCED,
                NCS_PROGRESSIVE_VIEW_TOO_LARGE,
                /* This must the last error */
                NCS_MAX_ERROR_NUMBER
	    };

	    // Return value from RefreshCallback
	    public enum NCSEcwReadStatus
	    {
		    NCSECW_READ_OK,
		    NCSECW_READ_FAILED,
		    NCSECW_READ_CANCELLED
	    };

	    #region NCScb delegates
	    // Refresh callback received whenever the NCScb_Server decompresses more image data.
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	    public delegate NCSEcwReadStatus RefreshCallback(IntPtr pNCSFileView);
	    #endregion

	#region ECW Server Config
	    /* Call this method to open an image for viewing.
	 
	       szUrlPath can be one of the following:
	       a) A Path to an image file that opening with the ER Mapper C# Wrapper.

	       pChangeCallback - passing NULL will cause the NCSViewRefreshCallback callback
	       to be called by NCScb_Server when more image data is available.

	       The return value of NCSViewRefreshCallback should be NCSECW_READ_OK to continue
	       to receive more image data. If NCSECW_READ_CANCECCELL is returned, the current SetView
	       (and NCScbmSetView) call will terminate. If NCSECW_READ_FAILED is returned,
	       the current SetView (and NCScbmSetView) call will terminate.

	       Input:
		       szUrlPath           Path to the ECW image on the server.
		       pChangeCallback     Callback to be called when more image data
								   is avaiable, return

	       Output:
		       pNCSFileView        Handle returned by the wrapper

	       Return Value:
		       NCSError

	       Note: Failure to supply a Progress callback function could cause NCScbmSetView
		       calls to not return until image data has been downloaded from the web server,
		       depending on various factors such as network speed and latency, requested
		       view size, image compression rate, etc...

		       If NCSError is NCS_FILE_OPEN_ERROR, the ECW C#Wrapper dlls may requires
		       the MSVCRT.DLL be located in the Windows System Directory. Copy the
		       file from drive:/Program Files/Common Files/Earthresource/NCSEcw/Bin/MSVCRT.DLL
		       to drive:\WINDOWS\SYSTEM32
	     */


        [DllImport("NcsEcw", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        internal static extern NCSError NCScbmOpenFileView(string szUrlPath, out IntPtr pNCSFileView, RefreshCallback callback);
            #endregion
        
    }
}
