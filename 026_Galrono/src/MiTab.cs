using System;

namespace Galrono
{
    /// <summary>
    /// Static-only wrapper over the native library; the private constructor prevents instances.
    /// File, feature and projection handles are raw IntPtr values that nothing here releases.
    /// Callers pair open or create with mitab_mfal_c_close, and create_feature or read_feature with
    /// mitab_mfal_c_destroy_feature.
    /// </summary>
    public class MiTab
    {
        /// <summary>
        ///  TM_Feature
        /// </summary>
        public enum FeatureType
        {
            ///<summary>
            ///The feature has no geometry. 
            ///</summary>
            TABFC_NoGeom = 0,

            ///<summary>
            /// The feature geometry is a point.
            ///</summary>
            TABFC_Point = 1,

            ///<summary>
            /// The feature is a text label as if it were created using a font style point (TABFC_Point) symbol.
            ///</summary>
            TABFC_FontPoint = 2,

            ///<summary>
            /// Custom point symbols are not yet implemented in MITABtoMFALlib.
            ///</summary>
            TABFC_CustomPoint = 3,

            ///<summary>
            /// The feature is a text label with extended text properties.
            ///</summary>
            TABFC_Text = 4,

            ///<summary>
            /// Polylines done the MapInfo TAB way.
            ///</summary>
            TABFC_Polyline = 5,

            ///<summary>
            /// Arcs done the MapInfo TAB way.
            ///</summary>
            TABFC_Arc = 6,

            ///<summary>
            /// Multipolygons (a group of one or more rings) done the MapInfo TAB way.
            ///</summary>
            TABFC_Region = 7,

            ///<summary>
            /// Rectangles changed to Polyline by script.
            ///</summary>
            TABFC_Rectangle = 8,

            ///<summary>
            /// Ellipse changed to Polyline by script.
            ///</summary>
            TABFC_Ellipse = 9,

            ///<summary>
            /// Multipoints (a group of one or more points) done the MapInfo TAB way.
            ///</summary>
            TABFC_MultiPoint = 10,

            ///<summary>
            /// Named by the drillhole cache (041); MITABtoMFALlib returns no such code.
            ///</summary>
            ROWID = 11,
        }
        /// <summary>
        /// Values start at 1, so 0 is not a member. mitab_mfal_c_add_field takes the int cast of
        /// these values. mitab_mfal_c_get_field_type returns this enum directly, so a native value
        /// outside 1 to 9 arrives as an unnamed enum value rather than raising an error.
        /// </summary>
        public enum FieldType
        {
            /**< A fixed length character string (up to 254 bytes). */
            TABFT_Char = 1,

            /**< A 32-bit signed integer. */
            TABFT_Integer = 2,

            /**< A 16-bit signed integer. */
            TABFT_SmallInt = 3,

            /**< A decimal number*/
            TABFT_Decimal = 4,

            /**< A double (double-precision floating point number). */
            TABFT_Float = 5,

            /**< A date Value*/
            TABFT_Date = 6,

            /**< A boolean value*/
            TABFT_Logical = 7,

            /**< A time value*/
            TABFT_Time = 8,

            /**< A datetime value*/
            TABFT_DateTime = 9
        }
        public const int FTString = (int)FieldType.TABFT_Char, FTDecimal = (int)FieldType.TABFT_Decimal, FTDate = (int)FieldType.TABFT_Date,
            FTTime = (int)FieldType.TABFT_Time, FTDateTime = (int)FieldType.TABFT_DateTime, FeatureTypeUnvisualized = (int)FeatureType.TABFC_NoGeom;
        /// <summary>
        /// The text style calls pass and return these as plain ints. Cast the int from
        /// mitab_mfal_c_get_text_justification to this enum to compare it.
        /// </summary>
        public enum Justification
        {
            /**< Left justified text label. */
            TABTJ_Left = 0,

            /**< Centered text label. */
            TABTJ_Center = 1,

            /**< Right justified text label. */
            TABTJ_Right = 2,
        }
        /// <summary>
        /// Passed to mitab_mfal_c_set_text_display as its last argument, linetype, and read back as
        /// an int from mitab_mfal_c_get_text_linetype.
        /// </summary>
        public enum LineSpacing
        {
            /**< No spacing. */
            TABTL_NoLine = 0,

            /**< Simple Spacing. */
            TABTL_Simple = 1,

            /**< Simple Spacing with Arrow. */
            TABTL_Arrow = 2,
        }
        /// <summary>
        /// Passed to mitab_mfal_c_set_text_display as the spacing argument and read back as an int
        /// from mitab_mfal_c_get_text_spacing.
        /// </summary>
        public enum TextSpacing
        {
            /**< Single spacing. */
            TABTS_Single = 0,

            /**< One and a half spacing. */
            TABTS_1_5 = 1,

            /**< Double spacing. */
            TABTS_Double = 2,
        }

        /// <summary>
        /// No instances are needed; every member is static.
        /// </summary>
        private MiTab()
        {
        }

        /// <summary>
        /// Get the version number of the MITABtoMFALlib library.
        /// </summary>
        /// <returns>the version number of the MITABtoMFALlib library.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_getlibversion();

        /// <summary>
        /// Returns the error message that has most recently occurred. Not all MITABtoMFALlib operations cause errors, and not all errors report the result. The error message is stored in a thread specific area, so it is safe to use on multi-processor systems.In this version of the dll, only two error messages are recorded. One from the last SpatialWare operation that failed (an operation involving the SpatialWare Client); the other one from the last non-SpatialWare operation that failed. Since most operations do not involve SpatialWare, this means that in most cases, one only needs to check the non-SpatialWare error message, and in rare cases where SpatialWare is used, one may to have to check the SpatialWare error message to see what went wrong. In doubt, check both! This is also the case where when a non-SpatialWare operation fails when using SpatialWare as a data source. Example: the user queries and accesses a SpatialWare layer, but there is an error accessing the file that stores the MAPINFO coordinate system definition being used by that layer, so dialog boxes used to ask the user for a .dat file containing a .dat file, which would then be stored in the spcsdef column. If something goes wrong opening the dialog box, then one wants to check the last non-SpatialWare error, even though the error has to do with SpatialWare, because it isn't a SpatialWare operation, or error, which has failed.
        /// </summary>
        /// <returns>a string containing an English error message. The string is owned by the MITABtoMFALlib library. It will be destroyed by the next error condition that occurs, or when the library is unloaded.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_getlasterrormsg", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_getlasterrormsg();
        public static string mitab_mfal_c_getlasterrormsg()
        {
            // PtrToStringAnsi copies the native text into a managed string at once. The native
            // message buffer is replaced by the next error, so the copy must be taken before any
            // other library call that can fail. A zero pointer gives null here, not an empty
            // string.
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_getlasterrormsg());
        }

        /// <summary>
        /// Returns the error number that associated with the last error message. This may be useful if the calling system wants to determine the error, and then do appropriate handling without parsing the message.
        /// </summary>
        /// <returns>error number. This corresponds to the MIE_* (mapinfo error codes). The error codes are currently defined / explained in tabtypes.h</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_getlasterrorno();

        /// <summary>
        /// Opens up a pointer to a mitab file. The file does not have to exist for this call to work.
        /// </summary>
        /// <param name="filename">name of the file to open.</param>
        /// <param name="bUseMFALForTABs">Boolean - True to use the MFAL interface, False to use MITAB api. default value makes it use MFAL. false will use the native MITAB files for TAB files.</param>
        /// <returns>a reference to the file that can be used with the other MITAB functions or 0 if the call fails.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_open([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] bool bUseMFALForTABs);

        /// <summary>
        /// Opens up a pointer to a mitab file. The file does not have to exist for this call to work.
        /// </summary>
        /// <param name="filename">name of the file to open.</param>
        /// <returns>a reference to the file that can be used with the other MITAB functions or 0 if the call fails.</returns>
        public static IntPtr mitab_mfal_c_open([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename)
        {
            // This overload always selects the MFAL interface. Call the two-argument form with
            // false to use native MITAB for TAB files.
            return mitab_mfal_c_open(filename, true);
        }

        /// <summary>
        /// Closes an open mitab file.
        /// </summary>
        /// <param name="mitab_handle">Handle of an MITAB file previously opened with mitab_c_open() or created with mitab_mfal_c_create().</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_close(IntPtr mitab_handle);

        /// <summary>
        /// Creates a new mitab tab file.
        /// </summary>
        /// <param name="filename">name of the file to open.</param>
        /// <param name="mif_or_tab">one of MIF or TAB.</param>
        /// <param name="mif_projectiondef">a string that is of the format "CoordSys %s %s" or "CoordSys NonEarth %s %s". The first %s argument is the "Earth" or "NonEarth", the second %s is a string of bounds, such as "Bounds (-180, -90) (180,90)" or "Bounds (-512.5, -512.5) (512.5, 512.5" So the full string would look like "CoordSys Earth Bounds (-180, -90) (180,90)" or in the Non Earth case "CoordSys NonEarth Bounds (-512.5, -512.5) (512.5, 512.5"</param>
        /// <param name="north">the north value for the bounding box of your current coordinate system</param>
        /// <param name="south">the south value for the bounding box of your current coordinate system</param>
        /// <param name="east">the east value for the bounding box of your current coordinate system</param>
        /// <param name="west">the west value for the bounding box of your current coordinate system</param>
        /// <param name="bUseMFALForTABs">true (default) to use the MFAL interface, false to use MITAB api. false will use the native MITAB files for TAB files.</param>
        /// <returns>0, if it fails, otherwise you can use this handle in other calls.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_create([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String mif_or_tab, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String mif_projectiondef, double north, double south, double east, double west, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] bool bUseMFALForTABs);

        /// <summary>
        /// Creates a new mitab tab file.
        /// </summary>
        /// <param name="filename">name of the file to open.</param>
        /// <param name="mif_or_tab">one of MIF or TAB.</param>
        /// <param name="mif_projectiondef">a string that is of the format "CoordSys %s %s" or "CoordSys NonEarth %s %s". The first %s argument is the "Earth" or "NonEarth", the second %s is a string of bounds, such as "Bounds (-180, -90) (180,90)" or "Bounds (-512.5, -512.5) (512.5, 512.5" So the full string would look like "CoordSys Earth Bounds (-180, -90) (180,90)" or in the Non Earth case "CoordSys NonEarth Bounds (-512.5, -512.5) (512.5, 512.5"</param>
        /// <param name="north">the north value for the bounding box of your current coordinate system</param>
        /// <param name="south">the south value for the bounding box of your current coordinate system</param>
        /// <param name="east">the east value for the bounding box of your current coordinate system</param>
        /// <param name="west">the west value for the bounding box of your current coordinate system</param>
        /// <returns>0, if it fails, otherwise you can use this handle in other calls.</returns>
        public static IntPtr mitab_mfal_c_create([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String mif_or_tab, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String mif_projectiondef, double north, double south, double east, double west)
        {
            // This overload always selects the MFAL interface. Use the full overload with false to
            // create TAB files through native MITAB.
            return mitab_mfal_c_create(filename, mif_or_tab, mif_projectiondef, north, south, east, west, true);
        }

        /// <summary>
        /// Adds a new field to the mif/mid / tab. Once you set a field definition, the feature definition will have a corresponding geometry that you can set.
        /// </summary>
        /// <param name="handle">: the file handle returned from mitab_mfal_c_create(). You cannot add a field after writing a feature. </param>
        /// <param name="field_name"> Will be the field name. No weird characters or spaces allowed.</param>
        /// <param name="field_type">int representing an enum (FieldType) when there is a corresponding value from the enum (see mitab_mfal_c_get_field_type).</param>
        /// <param name="width">the width you want the field to be. So, if you have an integer you may want width 5 to get 00123</param>
        /// <param name="precision">this is used for decimal points. In the previous example, you used a precision of 2 to get 00123.00</param>
        /// <param name="indexed">default value is FALSE, NOT YET SUPPORTED</param>
        /// <param name="unique">default value is FALSE, NOT YET SUPPORTED</param>
        /// <returns>Returns 0 upon failure . Returns 1 after the field is added</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_add_field(IntPtr handle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String field_name, int field_type, int width, int precision, int indexed, int unique);

        /// <summary>
        /// Just a call to let the MITAB interface know that all fields have been set. You cannot add fields after writing features. You need to use this call so that the app knows that you are done setting the fields before writing features.
        /// </summary>
        /// <param name="handle">: the file handle returned from mitab_mfal_c_create(). You cannot add a field after writing a feature.</param>
        /// <returns>Returns TRUE or FALSE.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool mitab_mfal_c_commit_fields(IntPtr handle);

        /// <summary>
        /// Returns a boolean representing whether or not the feature has been deleted.
        /// </summary>
        /// <param name="feature">The feature, created or read from the file</param>
        /// <returns>true or false, indicating whether or not the feature has been deleted</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool mitab_mfal_c_get_deleted(IntPtr feature);


        /// <summary>
        /// Writes a feature to a file that you have created / opened for writing. You get to define the type of geometry that you are going to write (using the TM_TAB_Feature_Type) enum. Only certain geometries are supported. Look at the TM_TAB_Feature_Type enum for descriptions of how to set up various types of features.
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="feature">feature that already exists (returned from mitab_mfal_c_create_feature)</param>
        /// <returns>the feature, untouched - with its ID set - or NULL if something goes wrong (such as a write error).</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_write_feature(IntPtr handle, IntPtr feature);
        /// <summary>
        /// Given a feature ID, returns the next feature ID in the file (skipping over deleted features.)
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="last_feature_id">feature id of the feature that you just read. Useful for skipping over deleted features.</param>
        /// <returns>0, if there are no more features, or an error. Otherwise, the next valid feature ID. This ID can then be used as an input to the mitab_mfal_c_read_feature.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_next_feature_id(IntPtr handle, int last_feature_id);


        /// <summary>
        /// Reads a feature from the file that is open at feature_id. Cannot be used on a Tab file that is not open for reading.
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="feature_id">feature ID obtained either from mitab_mfal_c_next_feature_id() or mitab_mfal_c_create_feature().</param>
        /// <returns>the feature, or NULL if something goes wrong.
        /// If: The feature queried isn't the current file index?
        /// It will call the correct mitab funtion because of the mitab Reader’s class structure ‘select’ function. It just abstracts the fact that the user doesn’t really know which feature he/she is at; yes they can find out, but likely does not always know.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_read_feature(IntPtr handle, int feature_id);

        /// <summary>
        /// Safely destroy a feature, releasing the memory and any contents of the memory. Call mitab_mfal_c_destroy_feature() after you are done with a feature to avoid memory leaks.
        /// </summary>
        /// <param name="feature">feature to destroy</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_destroy_feature(IntPtr feature);

        /// <summary>
        /// Finds out the feature's rowid, should be called only for table only or layer/table inside a workspace and NOT for standalone layers
        /// </summary>
        /// <param name="feature">a write or read feature</param>
        /// <returns>a rowid</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_feature_id(IntPtr feature);


        /// <summary>
        /// Creates a tab feature that you can write to a file
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create that you want this feature to write.</param>
        /// <param name="feature_type">the kind of feature (an int representing the enum TM_Feature_Type) you want to create. You can create lots of things, but here are a few of the typical ones:
        /// TABFC_Point = 0x01, /* Point */
        /// TABFC_FontPoint = 0x02, /* Text Labels of Font style Points; replaced by Text Point shortly*/
        /// TABFC_Text = 0x04, /* Text Labels with Text Style*/
        /// TABFC_Polyline = 0x05, /* Polyline */
        /// TABFC_Region = 0x07, /* Region */
        /// TABFC_Ellipse = 0x09, /* Ellipse */
        /// But also: TABFC_NoGeom = 0x00, /* No Geometry - not very useful*/
        /// TABFC_Arc = 0x06, /* Arc style, period*/
        /// TABFC_MultiPoint = 0x0A, /* Multi Point*/</param>
        /// <returns>the new feature, or NULL if something goes wrong. You can now set the feature’s geometry (with mitab_mfal_c_set_points), attributes (field_count), styles, etc.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_create_feature(IntPtr handle, int feature_type);

        /// <summary>
        /// Sets the value of the selected field.
        /// </summary>
        /// <param name="feature">feature that you have just read or are in the process of creating.</param>
        /// <param name="field_index">which field are you updating</param>
        /// <param name="value">a string</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_field(IntPtr feature, int field_index, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String value);

        /// <summary>
        /// Sets the text of a feature. If you are writing a text feature, then call this function to set the text that will get used for a text point - when you render your feature, this is the text you want to show to the user.
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <param name="text">the text you want to show, or NULL to turn off any existing text.</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_text(IntPtr feature, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String text);

        /// <summary>
        /// Returns the text of the feature or NULL if the text wasn’t set
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>the text you want to show to the user, or NULL</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_text", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr _mitab_mfal_c_get_text(IntPtr feature);

        /// <summary>
        /// Returns the text of the feature or NULL if the text wasn’t set
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>the text you want to show to the user, or NULL</returns>
        public static String mitab_mfal_c_get_text(IntPtr feature)
        {
            // A zero pointer, returned when no text is set, gives null. Otherwise the text is
            // copied into a managed string.
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_text(feature));
        }
        /// <summary>
        /// Sets the text style, if you are creating label features.
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <param name="angle">angle - In DEGREES. Between 0 and 360. Increases counter clockwise (so 0 is pointing to the right, 90 is pointing towards the top, 180 is pointing to the left and 270 is pointing towards the bottom.).</param>
        /// <param name="height">height - Using system, whatever that is (meters or inches). Not our problem. If you care about legibility, do not make this +infinity.</param>
        /// <param name="width">width - Using system, whatever that is. Again, if you care about legibility, don’t make this too huge.</param>
        /// <param name="fg_color">Foreground color</param>
        /// <param name="linetype">Line Type Defined like this:
        /// TABTL_NoLine = 0,
        /// TABTL_Simple = 1,
        /// TABTL_Arrow =2,
        /// TABTL_NoLine will use background colour, while the other two options first must define an outline colour.</param>
        /// <param name="bg_color">Background color</param>
        /// <param name="justification">Justification Defined like this:
        /// TABTJ_Left = 0,
        /// TABTJ_Center = 1,
        /// TABTJ_Right = 2.</param>
        /// <param name="spacing">Text Spacing Defined like this:
        /// TABTS_Single = 0,
        /// TABTS_1_5 = 1,
        /// TABTS_Double = 2.</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_text_display(IntPtr feature, double angle, double height, double width, int fg_color, int bg_color, int justification, int spacing, int linetype);

        /// <summary>
        /// Gets the text angle if you are reading label features.
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>angle - In DEGREES. Between 0 and 360. Increases counter clockwise (so 0 is pointing to the right, 90 is pointing towards the top, 180 is pointing to the left and 270 is pointing towards the bottom.).</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_text_angle(IntPtr feature);

        /// <summary>
        /// Gets the height of the text as set in the text style, if you are reading label features
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>height - Using system, whatever that is (meters or inches). Not our problem. If you care about legibility, do not make this +infinity.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_text_height(IntPtr feature);

        /// <summary>
        /// Gets the width of the text as set in the text style, if you are reading label features
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>width - Using system, whatever that is. Again, if you care about legibility, don’t make this too huge.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_text_width(IntPtr feature);

        /// <summary>
        /// Gets the foreground color of the text as set in the text style, if you are reading label features
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>Foreground color</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_fgcolor(IntPtr feature);

        /// <summary>
        /// Gets the background color of the text, as set in the text style if you are reading label features
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>Background color</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_bgcolor(IntPtr feature);

        /// <summary>
        /// Gets the justification of the text as set in the text style, if you are reading label features
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>Justification. Integer corresponding to this enum:
        /// TABTJ_Left = 0,
        /// TABTJ_Center = 1,
        /// TABTJ_Right = 2.
        /// Don't forget that you can test this value with Justification.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_justification(IntPtr feature);

        /// <summary>
        /// Gets the spacing of the text as set in the text style, if you are reading label features
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>Text Spacing. Integer corresponding to this enum:
        /// TABTS_Single = 0,
        /// TABTS_1_5 = 1,
        /// TABTS_Double = 2
        /// Don't forget that you can test this value with TextSpacing.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_spacing(IntPtr feature);

        /// <summary>
        /// Gets the line type of the text as set in the text style, if you are reading label features
        /// </summary>
        /// <param name="feature">feature that you are reading or updating. Only works for FontPoints (labels) and Text features (which might be the same).</param>
        /// <returns>Line Type. Integer corresponding to this enum::
        /// TABTL_NoLine = 0,
        /// TABTL_Simple = 1,
        /// TABTL_Arrow = 2
        /// Don't forget that you can test this value with LineSpacing.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_linetype(IntPtr feature);

		/// <summary>
		/// Sets the line style - for a polyline, arc or region
		/// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
		/// <param name="width">line width in pixels</param>
		/// <param name="pattern">line style pattern - an integer generated with MICOLLEC.MITABPEN2PATTERN function</param>
        /// <param name="color">line color in #RRGGBB or HTML formet #RRGGBB</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_pen(IntPtr feature, int width, int pattern, int color);

        /// <summary>
        /// Gets the line color - for a polyline, arc or region
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>color in #RRGGBB or HTML formet #RRGGBB</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_pen_color(IntPtr feature);

        /// <summary>
        /// Gets the pen width - for a polyline, arc or region
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>line width in pixels</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_pen_width(IntPtr feature);

		/// <summary>
		/// Gets the pen pattern - for a polyline, arc or region
		/// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
		/// <returns>line style pattern - an integer MICOLLEC.MITABPATTERN2PEN converts it to Galrono pattern number</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_pen_pattern(IntPtr feature);


        /// <summary>
        /// Sets the fill styles - for a region, rectangle or ellipse - foreground and background color will only be used with non-moscribe brush pattern.
        /// </summary>
        /// <param name="feature">feature that you are reading or updating or creating.</param>
        /// <param name="fg_color">RGB color in RRGGBB</param>
        /// <param name="bg_color">RGB color in RRGGBB</param>
        /// <param name="pattern">brush pattern an integer, use TABPATTERN2FILL to convert it to Galrono standard</param>
        /// <param name="transparent">transparent 1 or 0</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_brush(IntPtr feature, int fg_color, int bg_color, int pattern, int transparent);

        /// <summary>
        /// Gets the brush foreground color - for a region, rectangle or ellipse
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>"RGB" color in Moscribe format, use MICOLLEC.MscColor2Rgb to convert to RRGGBB format</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_brush_fgcolor(IntPtr feature);

        /// <summary>
        /// Gets the brush background color - for a region, rectangle or ellipse
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>"RGB" color in Moscribe format, use MICOLLEC.MscColor2Rgb to convert to RRGGBB format</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_brush_bgcolor(IntPtr feature);

        /// <summary>
        /// Gets the brush fill pattern - for a region, rectangle or ellipse
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>brush pattern an integer, use MICOLLEC.MITABFILL2PATTERN to convert it to Moscribe standard</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_brush_pattern(IntPtr feature);

        /// <summary>
        /// Gets the brush transparency - for a region, rectangle or ellipse
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>1 if brush is transparent or 0 for solid</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_brush_transparent(IntPtr feature);

        /// <summary>
        /// Sets the font name - used for a text point (label)
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <param name="font_name">font name as string</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_font(IntPtr feature, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String font_name);

		/// <summary>
		/// Returns the font name for a text point feature
		/// </summary>
		/// <param name="feature">feature that you are reading or updating.</param>
		/// <returns>font name as string</returns>
		[System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_font", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_get_font(IntPtr feature);
		/// <summary>
		/// Returns the font name for a text point feature
		/// </summary>
		/// <param name="feature">feature that you are reading or updating.</param>
		/// <returns>font name as string</returns>
		public static String mitab_mfal_c_get_font(IntPtr feature)
		{
			// A zero pointer gives null. Otherwise the font name is copied into a managed string
			// before it is returned.
			return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_font(feature));
		}
		/// <summary>
		/// Sets the font point symbol - used for points
		/// </summary>
		/// <param name="feature">feature that you are reading or updating.</param>
		/// <param name="symbol_no">symbol number as int</param>
		/// <param name="symbol_size">the symbol size</param>
		/// <param name="symbol_color">color as int in RRGGBB format</param>
		[System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_symbol(IntPtr feature, int symbol_no, int symbol_size, int symbol_color);

        /// <summary>
        /// Gets the color of a font point symbol
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>color in RRGGBB format</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_symbol_color(IntPtr feature);

        /// <summary>
        /// Gets the symbol number
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>symbol number as int</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_symbol_no(IntPtr feature);

        /// <summary>
        /// Gets the symbol size
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <returns>symbol size as int</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_symbol_size(IntPtr feature);

        /// <summary>
        /// Sets the geometry or part of the geometry of the feature. Use with polylines, regions (polygons) or with text to set the insertion point.
        /// </summary>
        /// <param name="feature">feature that you are updating or creating.</param>
        /// <param name="part">what part are you setting - this is usually just to explicitly indicate that this is the first and only part of the polyline.</param>
        /// <param name="vertex_count">the number of vertices that we are going to set in this call.</param>
        /// <param name="x">an array of x coordinates of size vertex_count. If you are converting from degrees to meters, they should be in meters.</param>
        /// <param name="y">an array of y coordinates of size vertex_count. If you are converting from degrees to meters, they should be in meters.</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_points(IntPtr feature, int part, int vertex_count, double[] x, double[] y);

        /// <summary>
        /// Define an arc start and stop points
        /// </summary>
        /// <param name="feature">feature that you are updating or creating.</param>
        /// <param name="center_x">arc center point</param>
        /// <param name="center_y">arc center point</param>
        /// <param name="x_radius">x radius of the arc</param>
        /// <param name="y_radius">y radius of the arc</param>
        /// <param name="start_angle">arc start angle</param>
        /// <param name="end_angle">arc end angle</param>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_arc(IntPtr feature, double center_x, double center_y, double x_radius, double y_radius, double start_angle, double end_angle);

        /// <summary>
        /// returns the type of geometry that this feature has
        /// </summary>
        /// <param name="feature">a write or read feature</param>
        /// <returns>An integer that is equal to, in order, one of these:
        ///     TABFC_Point,
        ///     TABFC_FontPoint,
        ///     TABFC_Text,
        ///     TABFC_Polyline,
        ///     TABFC_Region,
        ///     TABFC_Ellipse,
        ///     TABFC_NoGeom,
        ///     TABFC_Arc or
        ///     TABFC_MultiPoint</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern FeatureType mitab_mfal_c_get_type(IntPtr feature);

        /// <summary>
        /// How many different loops are there in the feature or how many sub-geometries are there? So, a polyline with one group of vertices will return 0, eg, the part you pass should be 0. 
        /// </summary>
        /// <param name="feature">feature you want to query.</param>
        /// <returns>the number of parts (0 based)</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_parts(IntPtr feature);

        /// <summary>
        ///How many vertices are there in this part of the feature?
        /// </summary>
        /// <param name="feature">feature you want to query.</param>
        /// <param name="part">which part do you want to query (either 0 or call mitab_mfal_c_get_parts to find out how many zero based parts there are).</param>
        /// <returns>the number of vertices in the part</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_vertex_count(IntPtr feature, int part);


        /// <summary>
        /// Gets the X coordinate of the nth vertex of the nth part of this feature.
        /// </summary>
        /// <param name="feature">feature you are querying.</param>
        /// <param name="part">Which part are you getting - either 0 or call mitab_mfal_c_get_parts to find out how many zero based parts there are.</param>
        /// <param name="vertex">Which vertex in the part - between 0 and the value returned by mitab_mfal_c_get_vertex_count(-1);</param>
        /// <returns>double (which you will have to cast into an int) for the x value.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_vertex_x(IntPtr feature, int part, int vertex);

        /// <summary>
        /// Gets the Y coordinate of the nth vertex of the nth part of this feature.
        /// </summary>
        /// <param name="feature">feature you are querying.</param>
        /// <param name="part">Which part are you getting - either 0 or call mitab_mfal_c_get_parts to find out how many zero based parts there are.</param>
        /// <param name="vertex">Which vertex in the part - between 0 and the value returned by mitab_mfal_c_get_vertex_count(-1);</param>
        /// <returns>double (which you will have to cast into an int) for the Y value</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_vertex_y(IntPtr feature, int part, int vertex);

        /// <summary>
        /// Returns the number of features in the file.
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <returns>-1 if something goes wrong, otherwise the feature count.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_feature_count(IntPtr handle);

        /// <summary>
        /// Returns the number of fields in a file. Cannot be zero.
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <returns>number of Fields in the file as positive int.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_field_count(IntPtr handle);

        /// <summary>
        /// Gets the field type for the nth field. Fields are an ordered set, where each field in the file is identified by a number.
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="field">Field index</param>
        /// <returns>a number corresponding to the enum TM_Field_Type. Its name is MITAB_Field_Type. Possible values are: one of:
        /// TABFT_Char = 1,
        /// TABFT_Integer = 2,
        /// TABFT_SmallInt = 3,
        /// TABFT_Decimal = 4,
        /// TABFT_Float = 5,
        /// TABFT_Date = 6,
        /// TABFT_Logical = 7,
        /// TABFT_Time = 8,
        /// TABFT_DateTime = 9,
        /// Don't forget that you can test for these values with FieldType.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern FieldType mitab_mfal_c_get_field_type(IntPtr handle, int field);

        /// <summary>
        /// Gets the field name for the nth field
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="field">Field index</param>
        /// <returns>a string representing the field name.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_field_name", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_get_field_name(IntPtr handle, int field);

        /// <summary>
        /// Gets the field name for the nth field
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="field">Field index</param>
        /// <returns>a string representing the field name.</returns>
        public static String mitab_mfal_c_get_field_name(IntPtr handle, int field)
        {
            // A zero pointer gives null, for example when the native call has no name to return
            // for this index.
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_field_name(handle, field));
        }

        /// <summary>
        /// Gets the field width for the nth field
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="field">Field index</param>
        /// <returns>an integer representing the field width in the MIF file.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_field_width(IntPtr handle, int field);

        /// <summary>
        /// Gets the field precision for the nth field
        /// </summary>
        /// <param name="handle">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="field">Field index</param>
        /// <returns>an integer representing the field precision in the MIF file.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_field_precision(IntPtr handle, int field);

        /// <summary>
        /// Gets the field value for the nth field of the feature. This call is valid to be made when the feature is being written, for example, intra-record interdependencies.
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <param name="field">Field index</param>
        /// <returns>a string representing the field value.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_field_as_string", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_get_field_as_string(IntPtr feature, int field);

        /// <summary>
        /// Gets the field value for the nth field of the feature. This call is valid to be made when the feature is being written, for example, intra-record interdependencies.
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <param name="field">Field index</param>
        /// <returns>a string representing the field value.</returns>
        public static String mitab_mfal_c_get_field_as_string(IntPtr feature, int field)
        {
            // The value is copied into a managed string. A zero pointer from the native call gives
            // null, not an empty string.
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_field_as_string(feature, field));
        }

        /// <summary>
        /// Gets the field value for the nth field of the feature. This call is valid to be made when the feature is being written, for example, intra-record interdependencies.
        /// </summary>
        /// <param name="feature">feature that you are reading or updating.</param>
        /// <param name="field">Field index</param>
        /// <returns>a double representing the field value.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_field_as_double(IntPtr feature, int field);


        /// <summary>
        /// Gets the projection information as a handle.
        /// </summary>
        /// <param name="dataset">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <returns>Opaque projection information.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_get_projinfo(IntPtr dataset);

        /// <summary>
        /// Sets the projection information for the file. Any features written to the file, will use this datum.
        /// </summary>
        /// <param name="dataset">file handle made from mitab_mfal_c_open or mitab_mfal_c_create.</param>
        /// <param name="projinfo"> an opaque projection reference from the geo.dll.</param>
        /// <returns>An integer number indicating the success or failure of the operation. Zero indicates success while a nonzero value indicates that the operation failed. </returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_set_projinfo(IntPtr dataset, IntPtr projinfo);

        /// <summary>
        /// Get the projection information as an MIF string.
        /// </summary>
        /// <param name="dataset">dataset from which to fetch information</param>
        /// <returns>a string MIF coord sys projection description</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_mif_coordsys", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_get_mif_coordsys(IntPtr dataset);

        /// <summary>
        /// Get the projection information as an MIF string.
        /// </summary>
        /// <param name="dataset">dataset from which to fetch information</param>
        /// <returns>a string MIF coord sys projection description</returns>
        public static String mitab_mfal_c_get_mif_coordsys(IntPtr dataset)
        {
            // A zero pointer gives null. Otherwise the CoordSys text is copied into a managed
            // string.
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_mif_coordsys(dataset));
        }

        /// <summary>
        /// Get the extended projection information as an MIF string <br/>
        /// Extended mif_coordsys contains the coordsys MIF string with fictitious parameters instead of zeros in the parameters of projection MEAN_LINE Central_Meridian.
        /// </summary>
        /// <param name="dataset">dataset from which to fetch information</param>
        /// <returns>a string MIF coord sys projection description</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_extended_mif_coordsys", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_get_extended_mif_coordsys(IntPtr dataset);

        /// <summary>
        /// Get the extended projection information as an MIF string <br/>
        /// Extended mif_coordsys contains the coordsys MIF string with fictitious parameters instead of zeros in the parameters of projection MEAN_LINE Central_Meridian.
        /// </summary>
        /// <param name="dataset">dataset from which to fetch information</param>
        /// <returns>a string MIF coord sys projection description</returns>
        public static String mitab_mfal_c_get_extended_mif_coordsys(IntPtr dataset)
        {
            // A zero pointer gives null. Otherwise the extended CoordSys text is copied into a
            // managed string.
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_extended_mif_coordsys(dataset));
        }

        /// <summary>
        /// Loads an external coordinate system table for reprojection purposes.
        /// </summary>
        /// <param name="filename">the name of an ini type file to load the projections from.</param>
        /// <returns>returns true if when the file passed into the function was successfully loaded , returns false if the file passed into the function was not loaded successfully.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_load_coordsys_table([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename);


        /// <summary>
        /// Returns if the ring is an interior or otherwise ring
        /// </summary>
        /// <param name="feature">feature that you are updating or creating.</param>
        /// <param name="requestedringindex">an id that represents the ring index of the feature.</param>
        /// <returns>a truthy value if the ring is at an index of one or more, a falsy value if the index is zero.</returns>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_is_interior_ring(IntPtr feature, int requestedringindex);

        /// <summary>
        /// Converts the data types of .NET data columns to the MITAB field types used by this library.
        /// </summary>
        /// <param name="columnArray">A series of data columns whose types we need to convert</param>
        /// <returns>a series of MITAB field types</returns>
        public static int[] ColumnTypeToMiTabType(params System.Data.DataColumn[] columnArray)
        {
            int[] rc;
            int itemIndex = 0;

            // The output array is sized to the input, so rc[i] always describes columnArray[i]. An
            // empty input gives an empty array. A null array throws at Length, and a null element
            // throws at DataType.
            rc = new int[columnArray.Length];
            foreach (System.Data.DataColumn column in columnArray)
            {
                Type columntype = column.DataType;
                // Types are matched exactly against the listed ones. Any other column type, such
                // as Int64, Byte or Guid, falls through to the final else and is written as a Char
                // field.
                if (columntype == typeof(System.String))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Char;
                else if (columntype == typeof(System.DateTime))
                {
                    // Only the presence of these extended property keys is tested; their values
                    // are ignored. They are checked in this order, so a column carrying both
                    // DateOnly and TimeOnly becomes Date. A DateTime column with none of the keys
                    // is also written as a Date field.
                    if (column.ExtendedProperties.Contains("DateOnly"))
                        rc[itemIndex] = (int)MiTab.FieldType.TABFT_Date;
                    else if (column.ExtendedProperties.Contains("TimeOnly"))
                        rc[itemIndex] = (int)MiTab.FieldType.TABFT_Time;
                    else if (column.ExtendedProperties.Contains("DateTime"))
                        rc[itemIndex] = (int)MiTab.FieldType.TABFT_DateTime;
                    else
                        rc[itemIndex] = (int)MiTab.FieldType.TABFT_Date;
                }
                else if (columntype == typeof(System.Double))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Float;
                else if (columntype == typeof(System.Single))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Float;
                else if (columntype == typeof(System.Single))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Float;
                else if (columntype == typeof(System.Int32))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Integer;
                else if (columntype == typeof(System.Boolean))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Logical;
                else if (columntype == typeof(System.Int16))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_SmallInt;
                else if (columntype == typeof(System.Decimal))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Decimal;
                else
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Char;
                // The index advances once per column, including fallback cases, so positions never
                // shift.
                ++itemIndex;
            }
            return rc;
        }
        /// <summary>
        /// Converts .NET system types to the MITAB field types used by this library.
        /// </summary>
        /// <param name="typeArray">A series of system types we need to convert</param>
        /// <returns>a series of MITAB field types</returns>
        public static int[] SystemTypeToMiTabType(params System.Type[] typeArray)
        {
            int[] rc;
            int itemIndex = 0;

            // The output array is sized to the input. An empty input gives an empty array, a null
            // array throws at Length, and a null element matches no branch and falls to Char.
            rc = new int[typeArray.Length];
            foreach (System.Type columntype in typeArray)
            {
                // Unlike ColumnTypeToMiTabType, there are no extended properties to inspect here.
                // DateTime therefore always maps to Date. Decimal is not matched and falls through
                // to Char.
                if (columntype == typeof(System.String))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Char;
                else if (columntype == typeof(System.DateTime))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Date;
                else if (columntype == typeof(System.Double))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Float;
                else if (columntype == typeof(System.Single))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Float;
                else if (columntype == typeof(System.Single))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Float;
                else if (columntype == typeof(System.Int32))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Integer;
                else if (columntype == typeof(System.Boolean))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Logical;
                else if (columntype == typeof(System.Int16))
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_SmallInt;
                else
                    rc[itemIndex] = (int)MiTab.FieldType.TABFT_Char;
                // The index advances once per type, including fallback cases, so rc[i] always
                // matches typeArray[i].
                ++itemIndex;
            }
            return rc;
        }

        /// <summary>
        /// Several object types share one feature type. Frame, Rect and RoundRect all become
        /// TABFC_Rectangle, and Line and PolyLine both become TABFC_Polyline, so the mapping cannot
        /// be turned back into the original ObjectType.
        /// </summary>
        public static MiTab.FeatureType[] ObjectTypeToMiTabFeatureType(params ObjectType[] typeArray)
        {
            MiTab.FeatureType[] rc;
            int itemIndex = 0;

            // The result has the same length and order as typeArray. Every slot starts at 0
            // (TABFC_NoGeom) until a case below overwrites it. An empty input gives an empty
            // array, and a null array throws at Length.
            rc = new MiTab.FeatureType[typeArray.Length];
            foreach (ObjectType columntype in typeArray)
            {
                switch (columntype)
                {
                    case ObjectType.Arc:
                        rc[itemIndex] = FeatureType.TABFC_Arc;
                        break;
                    case ObjectType.Ellipse:
                        rc[itemIndex] = FeatureType.TABFC_Ellipse;
                        break;
                    case ObjectType.Frame:
                        rc[itemIndex] = FeatureType.TABFC_Rectangle;
                        break;
                    case ObjectType.Line:
                        rc[itemIndex] = FeatureType.TABFC_Polyline;
                        break;
                    case ObjectType.Point:
                        rc[itemIndex] = FeatureType.TABFC_Point;
                        break;
                    case ObjectType.PolyLine:
                        rc[itemIndex] = FeatureType.TABFC_Polyline;
                        break;
                    case ObjectType.Rect:
                        rc[itemIndex] = FeatureType.TABFC_Rectangle;
                        break;
                    case ObjectType.Region:
                        rc[itemIndex] = FeatureType.TABFC_Region;
                        break;
                    case ObjectType.RoundRect:
                        rc[itemIndex] = FeatureType.TABFC_Rectangle;
                        break;
                    case ObjectType.Text:
                        rc[itemIndex] = FeatureType.TABFC_Text;
                        break;
                    // Object types not listed above leave their slot at the array's starting value
                    // 0, which is TABFC_NoGeom. The result therefore never has a gap, but such
                    // objects come back as features with no geometry type.
                    default:
                        break;
                }
                // The index advances even when no case matched, so the slot for an unmatched
                // object type stays at TABFC_NoGeom rather than taking a later object's type.
                ++itemIndex;
            }
            return rc;
        }

        /// <summary>
        /// Copies style, then geometry, from one native feature to another, reading every value
        /// through the native getters. The label text, font name and field values are not copied.
        /// rc is never changed, so the result is true on every path.
        /// </summary>
        public static bool CopyFeature(IntPtr hSourceFeature, IntPtr hDestFeature)
        {
            bool rc = true;
            int nParts, nVertices;
            double[] pX, pY;

            // The part count is read before the style step. The style setters called below write
            // to the destination only and do not touch the source's geometry.
            nParts = MiTab.mitab_mfal_c_get_parts(hSourceFeature);

            // Only the style calls that match the source's type are made. TABFC_Text,
            // TABFC_MultiPoint, TABFC_NoGeom and TABFC_CustomPoint fall to the default case, so
            // for them only geometry is copied.
            switch (MiTab.mitab_mfal_c_get_type(hSourceFeature))
            {
                case MiTab.FeatureType.TABFC_Point:
                    // Symbol number, size and colour are read from the source one by one and
                    // written in a single call.
                    MiTab.mitab_mfal_c_set_symbol(hDestFeature, MiTab.mitab_mfal_c_get_symbol_no(hSourceFeature), MiTab.mitab_mfal_c_get_symbol_size(hSourceFeature), MiTab.mitab_mfal_c_get_symbol_color(hSourceFeature));
                    break;
                case MiTab.FeatureType.TABFC_Polyline:
                    MiTab.mitab_mfal_c_set_pen(hDestFeature,
                        MiTab.mitab_mfal_c_get_pen_width(hSourceFeature),
                        MiTab.mitab_mfal_c_get_pen_pattern(hSourceFeature),
                        MiTab.mitab_mfal_c_get_pen_color(hSourceFeature)
                        );
                    break;
                case MiTab.FeatureType.TABFC_Region:
                case MiTab.FeatureType.TABFC_Rectangle:
                case MiTab.FeatureType.TABFC_Ellipse:
                    MiTab.mitab_mfal_c_set_pen(hDestFeature,
                        MiTab.mitab_mfal_c_get_pen_width(hSourceFeature),
                        MiTab.mitab_mfal_c_get_pen_pattern(hSourceFeature),
                        MiTab.mitab_mfal_c_get_pen_color(hSourceFeature)
                        );

                    MiTab.mitab_mfal_c_set_brush(hDestFeature,
                        MiTab.mitab_mfal_c_get_brush_fgcolor(hSourceFeature),
                        MiTab.mitab_mfal_c_get_brush_bgcolor(hSourceFeature),
                        MiTab.mitab_mfal_c_get_brush_pattern(hSourceFeature),
                        MiTab.mitab_mfal_c_get_brush_transparent(hSourceFeature)
                        );
                    break;
                // Arcs get both a pen and a brush here, copied the same way as the region,
                // rectangle and ellipse group above.
                case MiTab.FeatureType.TABFC_Arc:
                    MiTab.mitab_mfal_c_set_pen(hDestFeature,
                        MiTab.mitab_mfal_c_get_pen_width(hSourceFeature),
                        MiTab.mitab_mfal_c_get_pen_pattern(hSourceFeature),
                        MiTab.mitab_mfal_c_get_pen_color(hSourceFeature)
                        );

                    MiTab.mitab_mfal_c_set_brush(hDestFeature,
                        MiTab.mitab_mfal_c_get_brush_fgcolor(hSourceFeature),
                        MiTab.mitab_mfal_c_get_brush_bgcolor(hSourceFeature),
                        MiTab.mitab_mfal_c_get_brush_pattern(hSourceFeature),
                        MiTab.mitab_mfal_c_get_brush_transparent(hSourceFeature)
                        );
                    break;
                // Only the display settings of the label are copied. mitab_mfal_c_set_text and
                // mitab_mfal_c_set_font are not called, so the destination keeps whatever text and
                // font it already had.
                case MiTab.FeatureType.TABFC_FontPoint:
                    // The arguments follow the extern's parameter order: fg_color, bg_color,
                    // justification, spacing, linetype. The parameter docs list linetype earlier,
                    // so keep the extern's order if this call is edited or reordered.
                    MiTab.mitab_mfal_c_set_text_display(hDestFeature,
                        MiTab.mitab_mfal_c_get_text_angle(hSourceFeature),
                        MiTab.mitab_mfal_c_get_text_height(hSourceFeature),
                        MiTab.mitab_mfal_c_get_text_width(hSourceFeature),
                        MiTab.mitab_mfal_c_get_text_fgcolor(hSourceFeature),
                        MiTab.mitab_mfal_c_get_text_bgcolor(hSourceFeature),
                        MiTab.mitab_mfal_c_get_text_justification(hSourceFeature),
                        MiTab.mitab_mfal_c_get_text_spacing(hSourceFeature),
                        MiTab.mitab_mfal_c_get_text_linetype(hSourceFeature)
                        );
                    break;
                default:
                    break;
            }

            // Each part index below nParts is read from the source and written to the same index
            // on the destination, so the part order is kept.
            for (int i = 0; i < nParts; ++i)
            {
                nVertices = MiTab.mitab_mfal_c_get_vertex_count(hSourceFeature, i);
                // Fresh arrays are allocated for each part, sized to that part's vertex count, so
                // the vertex_count passed to set_points always equals the array lengths. A part
                // with zero vertices passes two empty arrays.
                pX = new double[nVertices];
                pY = new double[nVertices];
                for (int j = 0; j < nVertices; ++j)
                {
                    // Each coordinate is a separate native call. A part of 1000 vertices costs
                    // 2000 calls, plus one for the count.
                    pX[j] = MiTab.mitab_mfal_c_get_vertex_x(hSourceFeature, i, j);
                    pY[j] = MiTab.mitab_mfal_c_get_vertex_y(hSourceFeature, i, j);
                }
                // The destination part index matches the source part index i.
                MiTab.mitab_mfal_c_set_points(hDestFeature, i, nVertices, pX, pY);

            }
            return rc;
        }

        // Alternative version
        public static bool CopyFeature(MIConnection mapInfo, String strObject, IntPtr hDestFeature)
        {
            // Same copy as above, but style and points come from a MapInfo object expression read
            // through mapInfo, while hDestFeature supplies the type. rc is never changed, so this
            // always returns true.
            bool rc = true;
            int nParts, nVertices;
            double[] pX, pY;
            String strSymbol;
            String strPen;
            String strBrush;
            int hBrush;

            // Exactly one part is written. All vertices returned for the object go into part 0, so
            // an object with several rings or sections is written as a single vertex list.
            nParts = 1;

            // The switch uses the destination's type because the source here is a MapInfo object
            // expression, not a feature. hDestFeature must already have been created with the
            // wanted feature type. Any type not matched below gets no pen, brush, symbol or text
            // style, only points.
            switch (MiTab.mitab_mfal_c_get_type(hDestFeature))
            {
                case MiTab.FeatureType.TABFC_Point:
                    // The symbol clause is fetched once, and each property is taken from that same
                    // string, so all three values describe one symbol.
                    strSymbol = mapInfo.GetObjectSymbol(strObject);
                    MiTab.mitab_mfal_c_set_symbol(hDestFeature,
                                                  mapInfo.GetSymbolShape(strSymbol),
                                                  mapInfo.GetSymbolSize(strSymbol),
                                                  mapInfo.GetSymbolColor(strSymbol));
                    break;
                case MiTab.FeatureType.TABFC_Polyline:
                    // The pen clause is fetched once and width, pattern and colour are read from
                    // it.
                    strPen = mapInfo.GetObjectPen(strObject);
                    MiTab.mitab_mfal_c_set_pen(hDestFeature,
                        mapInfo.GetPenWidth(strPen),
                        mapInfo.GetPenPattern(strPen),
                        mapInfo.GetPenColor(strPen)
                        );
                    break;
                case MiTab.FeatureType.TABFC_Region:
                case MiTab.FeatureType.TABFC_Rectangle:
                case MiTab.FeatureType.TABFC_Ellipse:
                    // Region, rectangle and ellipse all take a pen for the outline and a brush for
                    // the fill.
                    strPen = mapInfo.GetObjectPen(strObject);
                    MiTab.mitab_mfal_c_set_pen(hDestFeature,
                        mapInfo.GetPenWidth(strPen),
                        mapInfo.GetPenPattern(strPen),
                        mapInfo.GetPenColor(strPen)
                        );

                    // The brush clause is fetched once and foreground, background and pattern are
                    // read from it.
                    strBrush = mapInfo.GetObjectBrush(strObject);
                    // Transparency is fixed at 0, which the brush docs describe as solid. Any
                    // transparency on the MapInfo object is therefore not carried over to the
                    // written feature.
                    hBrush = 0;
                    MiTab.mitab_mfal_c_set_brush(hDestFeature,
                        mapInfo.GetBrushForeground(strBrush),
                        mapInfo.GetBrushBackground(strBrush),
                        mapInfo.GetBrushPattern(strBrush),
                        hBrush
                        );
                    break;
                case MiTab.FeatureType.TABFC_Arc:
                    strPen = mapInfo.GetObjectPen(strObject);
                    MiTab.mitab_mfal_c_set_pen(hDestFeature,
                                               mapInfo.GetPenWidth(strPen),
                                               mapInfo.GetPenPattern(strPen),
                                               mapInfo.GetPenColor(strPen));

                    // As for regions, the arc's brush transparency is forced to 0 below.
                    strBrush = mapInfo.GetObjectBrush(strObject);
                    hBrush = 0;
                    MiTab.mitab_mfal_c_set_brush(hDestFeature,
                        mapInfo.GetBrushForeground(strBrush),
                        mapInfo.GetBrushBackground(strBrush),
                        mapInfo.GetBrushPattern(strBrush),
                        hBrush
                        );
                    break;
                case MiTab.FeatureType.TABFC_FontPoint:
                    // The label style is not read from the MapInfo object. Every FontPoint gets
                    // angle 0, height 10, width 10, foreground and background colour 0, left
                    // justification, single spacing and no line, whatever the source looked like.
                    MiTab.mitab_mfal_c_set_text_display(hDestFeature, 0, 10, 10, 0, 0, (int)MiTab.Justification.TABTJ_Left, (int)MiTab.TextSpacing.TABTS_Single, (int)MiTab.LineSpacing.TABTL_NoLine);
                    break;
                default:
                    break;
            }

            // With nParts fixed at 1, this loop runs once.
            for (int i = 0; i < nParts; ++i)
            {
                // The count returned here is passed on as vertex_count, so it has to agree with
                // the lengths of the pX and pY arrays filled through the out parameters.
                nVertices = mapInfo.GetObjectPoints(strObject, out pX, out pY);

                MiTab.mitab_mfal_c_set_points(hDestFeature, i, nVertices, pX, pY);
            }
            return rc;
        }
    }
}
