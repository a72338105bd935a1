/*
 * Declares the C# entry points into a native grid utility library, so managed code can create a
 * grid engine, read grid, TAB and vector-file metadata, and run grid operations such as classify,
 * clip, reproject and vectorize. The int returned by GUCreateGridEngine is the engine value that
 * later calls take as pGridEngine, so it must be created first. Each operation that reports
 * progress takes a ProgressCallback followed by an int of caller data. Results come back as an int
 * return value, through ref parameters, through caller-allocated arrays or a StringBuilder buffer,
 * or as an IntPtr to native text that the caller must convert to a string itself.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace GridUtilityBatch
{
    /// <summary>
    /// Holds only static extern declarations and no state, so every call goes straight to the
    /// native library. Each method binds by its own name to an export of ETGridUtilityAPI.dll using
    /// the Cdecl convention. Renaming a method, or changing a parameter's type, order or width, is
    /// not caught when building and only misroutes the call at run time. The library is loaded on
    /// the first call. A missing library or export shows up at that point as DllNotFoundException
    /// or EntryPointNotFoundException. String parameters use the default ANSI marshalling, so paths
    /// and coordinate system strings reach native code as narrow character strings.
    /// </summary>
    class API
    {
        /// <summary>
        /// Signature of the progress hook that the operations take as their callback argument. The
        /// marshaller hands it to native code as a function pointer, so its parameter list must
        /// match what the library calls back with. The delegate instance stays reachable for the
        /// length of the synchronous call it is passed to. If native code kept the pointer after
        /// that call, the caller would have to hold its own reference to the delegate. The meaning
        /// of the returned int is decided by the native side.
        /// </summary>
        public delegate int ProgressCallback( int nCallbackData, float fPercent, int nStage );

        // ********************
        // Common Functionality
        // ********************

        // Create an instance of the grid utility API
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUCreateGridEngine( int nSecProgID,
                                                    String sExePath );

        // Get a handle to the grid handler path
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetGridHandlerPath( Int32 pGridEngine );

        // Creates a tab file built with grid metadata
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUCreateTABFileForGrid( String sGridPath,
                                                         String sCoordSys,
                                                         String sInputTABPath );

        // Gets the coordinate system from a tab file containing grid metadata
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetCoordSysFromTABFile( String sGridPath );

        // ********************************
        // Common GUI and Operation Support
        // ********************************

        // Gets the 'Open Filter' for opening grid files
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetGridOpenFilter( Int32 pGridEngine );

        // Gets the Index of the all recognized grids in the open file dialog box
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUGetGridOpenFilterAllRecognizedIndex( Int32 pGridEngine );

        // Gets the 'Save Filter' for saving grid files
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetGridSaveFilter( Int32 pGridEngine );

        // Gets the Index of the all recognized grids in the save file dialog box
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUGetGridSaveFilterAllRecognizedIndex( Int32 pGridEngine );

        // Gets the Index for saving files by the driver name
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUGetGridSaveIndex( Int32 pGridEngine,
                                                    String sName );

        // Gets the Format name for the filter index
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetGridSaveName( Int32 pGridEngine,
                                                      Int32 nIndex );

        // Gets the default extension for the filter index
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetGridSaveDefaultExtension( Int32 pGridEngine,
                                                                  Int32 nIndex );

        // ********************
        // Grid Utility Methods
        // ********************

        // Gets information about a grid file
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUGridInfo( int pGridEngine,
                                            ProgressCallback callbackFunction,
                                            int pCallbackData,
                                            String sInputGridFile,
                                            ref Int32 pnOutNofColumns,
                                            ref Int32 pnOutNofRows,
                                            ref Int32 pnOutNofBands,
                                            ref double pdOutCellSizeX,
                                            ref double pdOutCellSizeY,
                                            ref double pdMinX,
                                            ref double pdMinY,
                                            ref double pdMaxX,
                                            ref double pdMaxY,
                                            ref float pfNullValue );

        // Gets information about a grid file
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUGridInfoEx( int pGridEngine,
                                            ProgressCallback callbackFunction,
                                            int pCallbackData,
                                            String sInputGridFile,
                                            ref Int32 pnOutNofColumns,
                                            ref Int32 pnOutNofRows,
                                            ref Int32 pnOutNofBands,
                                            ref double pdOutCellSizeX,
                                            ref double pdOutCellSizeY,
                                            ref double pdMinX,
                                            ref double pdMinY,
                                            ref double pdMaxX,
                                            ref double pdMaxY,
                                            ref float pfNullValue,
                                            StringBuilder psMICoordSys,
                                            ref double pdHistMin,
                                            ref double pdHistMax );

        // Classifies a grid dataset
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUClassify( int pGridEngine,
                                            ProgressCallback pCallbackFunction,
                                            int pCallbackData,
                                            String sInputGridFile,
                                            String sOutputGridFile,
                                            String sOutputFormat,
                                            int nNofClasses,
                                            float[] fClassInputMin,
                                            float[] fClassInputMax,
                                            float[] fClassOutputValue );

        // Clips the grid data against a value or a vector file
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUClip( int pGridEngine,
                                        ProgressCallback pCallbackFunction,
                                        int pCallbackData,
                                        String sInputGridFile,
                                        String sOutputGridFile,
                                        String sOutputFormat,
                                        int nAction,
                                        int nRegion,
                                        double dClipRectMinX,
                                        double dClipRectMinY,
                                        double dClipRectMaxX,
                                        double dClipRectMaxY,
                                        String sInputVectorFile );

        // Converts a grid dataset to another format
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUConvert( int pGridEngine,
                                        ProgressCallback callbackFunction,
                                        int pCallbackData,
                                        String sInputGridFile,
                                        String sOutputGridFile,
                                        String sOutputFormat,
                                        int nOutputDataType,
                                        int nOverrideOutputNull,
                                        float fOutputNull );

        // Creates a new Grid dataset
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUCreateGrid( int pGridEngine,
                                              ProgressCallback pCallbackFunction,
                                              int pCallbackData,
                                              String sOutputGridFile,
                                              String sFormat,
                                              int nDataType,
                                              int nOverrideNull,
                                              float fNull,
                                              int nColumns,
                                              int nRows,
                                              int nBands,
                                              double dOriginX,
                                              double dOriginY,
                                              double dCellSizeX,
                                              double dCellSizeY,
                                              int nInitialiseWithNulls,
                                              float fInitialiseValue,
                                              String sCoordSys );

        // Calculates the curvature values for a grid
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUCurvature( int pGridEngine,
                                             ProgressCallback pCallbackFunction,
                                             int pCallbackData,
                                             String sInputGridFile,
                                             String sOutputGridFile,
                                             String sOutputFormat,
                                             int nCurvatureType );

        // Reflects a grid about an axis
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUFlip( int pGridEngine,
                                        ProgressCallback pCallbackFunction,
                                        int pCallbackData,
                                        String sInputGridFile,
                                        String sOutputGridFile,
                                        String sOutputFormat,
                                        int nEastWestFlip,
                                        int nNorthSouthFlip );                                             

        // Clips one grid dataset against another
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUGridToGridClip( int pGridEngine,
                                                  ProgressCallback pCallbackFunction,
                                                  int pCallbackData,
                                                  String sMainGridFile,
                                                  String sSecondaryGridFile,
                                                  int nSecondaryGridBand,
                                                  String sOutputGridFile,
                                                  String sOutputFormat,
                                                  int nAction );

        // Overlays a vector file onto a grid
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUOverlayEx( int pGridEngine,
                                             ProgressCallback pCallbackFunction,
                                             int pCallbackData,
                                             String sInputGridFile,
                                             String sOutputGridFile,
                                             String sOutputFormat,
                                             String sInputVectorFile,
                                             int nOverlayType,
                                             float fOverlayValue,
                                             String sOverlayFieldName,
                                             float fBufferZone,
                                             int nBufferZoneUnits,
                                             int nBackgroundType,
                                             float fBackgroundValue,
                                             int nOverlapOption );

        // Converts raster grid cells into rasterized regions
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GURegionize( int pGridEngine,
                                             ProgressCallback pCallbackFunction,
                                             int pCallbackData,
                                             String sInputGridFile,
                                             String sOutputGridFile,
                                             String sOutputFormat );
                    
        // Calculates a regional summary of one grid for the regions defined in another.
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GURegionStats( int pGridEngine,
                                               ProgressCallback pCallbackFunction,
                                               int pCallbackData,
                                               String sValueGridFile,
                                               String sRegionGridFile,
                                               String sOutputGridFile,
                                               String sOutputFormat,
                                               int nOutputStat );
                                         
        // Replaces grid values
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUReplace( int pGridEngine,
                                           ProgressCallback callbackFunction,
                                           int pCallbackData,
                                           String sInputGridFile,
                                           String sOutputGridFile,
                                           String sOutputFormat,
                                           int nFindNulls,
                                           float fFindRangeMinimum,
                                           float fFindRangeMaximum,
                                           int nReplaceWithNulls,
                                           float fReplaceWithValue );

        // Reprojects a grid
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUReproject( int pGridEngine,
                                             ProgressCallback pCallbackFunction,
                                             int pCallbackData,
                                             String sInputGridFile,
                                             String sOutputGridFile,
                                             String sOutputFormat,
                                             String sSourceCoordSys,
                                             String sTargetCoordSys,
                                             int nUseNTv2GridShift,
                                             int nInterpMethod,
                                             int nMakeCellsSquare );

        // Resamples a grid dataset
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUResample( int pGridEngine,
                                            ProgressCallback callbackFunction,
                                            int pCallbackData,
                                            String sInputGridFile,
                                            String sOutputGridFile,
                                            String sOutputFormat,
                                            double dNewCellSizeX,
                                            double dNewCellSizeY,
                                            int nInterpMethod );
                                       
        // Rotates a grid dataset
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GURotate( int pGridEngine,
                                          ProgressCallback pCallbackFunction,
                                          int pCallbackData,
                                          String sInputGridFile,
                                          String sOutputGridFile,
                                          String sOutputFormat,
                                          double dRotationAngle,
                                          int nRotateAbout,
                                          int nInterpMethod );

        // Scales values and shifts them by values in X, Y and Z
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUScaleAndShift( int pGridEngine,
                                                 ProgressCallback pCallbackFunction,
                                                 int pCallbackData,
                                                 String sInputGridFile,
                                                 String sOutputGridFile,
                                                 String sOutputFormat,
                                                 float fScaleZ,
                                                 float fShiftZ,
                                                 double dShiftX,
                                                 double dShiftY );

        // Calculates the slope values for a grid
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUSlope( int pGridEngine,
                                         ProgressCallback callbackFunction,
                                         int pCallbackData,
                                         String sInputGridFile,
                                         String sOutputGridFile,
                                         String sOutputFormat,
                                         float fPreconditionScale,
                                         int nOutputType,
                                         int nOutputUnits );

        // Creates statistics in a grid 
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUStatisticsEx( int pGridEngine,
                                                ProgressCallback pCallbackFunction,
                                                int pCallbackData,
                                                String sInputGridFile,
                                                String sOutputVectorFile,
                                                String sOutputFormat,
                                                int nAction,
                                                String sInputVectorFile,
                                                String sInputIDField,
                                                int nObjectsToProcess,
                                                String sInputGridCoordSys );

        // Calculates the surface area and roughness of a grid
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUSurfaceArea( int pGridEngine,
                                               ProgressCallback pCallbackFunction,
                                               int pCallbackData,
                                               String sInputGridFile,
                                               String sOutputGridFile,
                                               String sOutputFormat,
                                               int nSurfaceAreaType,
                                               ref double dSurfaceArea,
                                               ref double dPlanarArea,
                                               ref double dRoughness );

        // Vectorizes grid cells into mappable polygons
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUVectorizeEx( int pGridEngine,
                                               ProgressCallback callbackFunction,
                                               int pCallbackData,
                                               String sInputGridFile,
                                               String sOutputGridFile,
                                               String sOutputFormat,
                                               String sCoordSys,
                                               int nMode,
                                               int nFilled,
                                               int nOutline,
                                               String sInputTABPathForMetaData );

        // Gets the coordinate system for a vector file.
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetCoordSysForVectorFile( String sVectorFile );

        // Gets the field names from a vector file
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetFieldNamesForVectorFile( String sVectorFile );

        // Gets the grid path for a given tab file that contains grid metadata
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GUGetTABFileGridPath( String sTABFile );


        /// <summary>
        /// Reads colour range data from the grid metadata held in a TAB file. Like the other TAB
        /// and vector-file helpers, it takes no engine handle. The caller must allocate
        /// pdColourData before the call. Because a double array is blittable, it is pinned and
        /// passed as a pointer to its first element, so anything the library writes there is
        /// visible in the managed array afterwards. nMaxColourRanges goes in by value alongside
        /// that array, and the ref pnNofColourRanges lets the library hand back a count. pdMinValue
        /// and pdMaxValue are also passed by reference and hold whatever the library writes into
        /// them.
        /// </summary>
        [DllImport("ETGridUtilityAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GUGetColourRangesFromTABMetaData( String sTABPath,
                                                                  int nMaxColourRanges,
                                                                  ref double pdMinValue,
                                                                  ref double pdMaxValue,
                                                                  ref Int32 pnNofColourRanges,
                                                                  double[] pdColourData );
    }
}
