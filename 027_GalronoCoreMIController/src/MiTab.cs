using System;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// The MITABtoMFALlib.dll calls this library makes, as 026's Galrono.MiTab declares them, with
    /// this library's own names for the feature and field types (both name sets its files use).
    /// </summary>
    public static class MiTab
    {
        /// <summary>Feature types of the native library (its TABFC_* codes).</summary>
        public enum FeatureType
        {
            /// <summary>
            /// Several names share one code, so ToString of a value may give either name. Compare
            /// values, not names. Unknown is -1.
            /// </summary>
            FEATURE_TYPE_UNKNOWN = -1,
            /// <summary>
            /// NoGeometry and Empty are the same code, 0.
            /// </summary>
            NoGeometry = 0, Empty = 0,
            Point = 1, FEATURE_TYPE_POINT = 1,
            Font = 2, FEATURE_TYPE_TRUETYPE = 2,
            /// <summary>
            /// FontRotateToLine and FEATURE_TYPE_BITMAP share code 3, as Font and
            /// FEATURE_TYPE_TRUETYPE share code 2. The library sees only the number.
            /// </summary>
            FontRotateToLine = 3, FEATURE_TYPE_BITMAP = 3,
            Text = 4, FEATURE_TYPE_TEXT = 4,
            Line = 5, FEATURE_TYPE_LINE = 5,
            FEATURE_TYPE_ARC = 6,
            FEATURE_TYPE_REGION = 7,
            Rectangle = 8, FEATURE_TYPE_RECT = 8,
            Ellipse = 9, FEATURE_TYPE_ELLIPSE = 9,
            FEATURE_TYPE_MULTIPOINT = 10
        }

        /// <summary>Field types of the native library (its TABFT_* codes).</summary>
        public enum FieldType
        {
            /// <summary>
            /// Each field type has two names for the same code, and the codes start at 1.
            /// mitab_mfal_c_add_field takes this code as its int field_type.
            /// </summary>
            TYPE_STRING = 1, FIELD_CHAR = 1,
            TYPE_INTEGER = 2, FIELD_INTEGER = 2,
            TYPE_SMALLINT = 3, FIELD_SMALLINT = 3,
            TYPE_DECIMAL = 4, FIELD_DECIMAL = 4,
            TYPE_FLOAT = 5, FIELD_FLOAT = 5,
            TYPE_DATE = 6, FIELD_DATE = 6,
            TYPE_LOGICAL = 7, FIELD_LOGICAL = 7,
            TYPE_TIME = 8, FIELD_TIME = 8,
            TYPE_DATETIME = 9, FIELD_DATETIME = 9
        }

        /// <summary>
        /// The native call returns a pointer to an ANSI string. The wrapper below copies it into a
        /// managed string and frees nothing, so the buffer stays with the native library. A null
        /// pointer gives a null string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_getlasterrormsg", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_getlasterrormsg();

        public static string mitab_mfal_c_getlasterrormsg()
        {
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_getlasterrormsg());
        }

        /// <summary>
        /// I1 passes bool as one byte, not as the four-byte Win32 BOOL that is the default
        /// marshalling for bool.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_open([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] bool bUseMFALForTABs);

        /// <summary>
        /// The one-argument form always passes true for bUseMFALForTABs.
        /// </summary>
        public static IntPtr mitab_mfal_c_open([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename)
        {
            return mitab_mfal_c_open(filename, true);
        }

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_close(IntPtr mitab_handle);

        /// <summary>
        /// The extent is passed as north, south, east, west, in that order.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_create([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String mif_or_tab, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String mif_projectiondef, double north, double south, double east, double west, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)] bool bUseMFALForTABs);

        /// <summary>
        /// Like the open overload, this form always passes true for bUseMFALForTABs.
        /// </summary>
        public static IntPtr mitab_mfal_c_create([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String filename, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String mif_or_tab, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String mif_projectiondef, double north, double south, double east, double west)
        {
            return mitab_mfal_c_create(filename, mif_or_tab, mif_projectiondef, north, south, east, west, true);
        }

        /// <summary>
        /// field_type takes a FieldType code. indexed and unique are passed as ints.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_add_field(IntPtr handle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String field_name, int field_type, int width, int precision, int indexed, int unique);

        /// <summary>
        /// The bool result is read from one byte as well.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool mitab_mfal_c_commit_fields(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_write_feature(IntPtr handle, IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_next_feature_id(IntPtr handle, int last_feature_id);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_read_feature(IntPtr handle, int feature_id);

        /// <summary>
        /// No wrapper in this class frees anything. Feature and file handles are IntPtr values the
        /// caller keeps and must hand back to destroy_feature and close.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_destroy_feature(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr mitab_mfal_c_create_feature(IntPtr handle, int feature_type);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_field(IntPtr feature, int field_index, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String value);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_text(IntPtr feature, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String text);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_text", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern IntPtr _mitab_mfal_c_get_text(IntPtr feature);

        /// <summary>
        /// The text is copied into a managed string. A null pointer gives null.
        /// </summary>
        public static String mitab_mfal_c_get_text(IntPtr feature)
        {
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_text(feature));
        }

        /// <summary>
        /// Colors travel as ints, and the argument order is fixed by the native signature.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_text_display(IntPtr feature, double angle, double height, double width, int fg_color, int bg_color, int justification, int spacing, int linetype);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_text_angle(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_text_height(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_text_width(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_fgcolor(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_bgcolor(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_justification(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_spacing(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_text_linetype(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_pen(IntPtr feature, int width, int pattern, int color);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_pen_color(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_pen_width(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_pen_pattern(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_brush(IntPtr feature, int fg_color, int bg_color, int pattern, int transparent);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_brush_fgcolor(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_brush_bgcolor(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_brush_pattern(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_brush_transparent(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_font(IntPtr feature, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String font_name);

		[System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_font", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_get_font(IntPtr feature);

		public static String mitab_mfal_c_get_font(IntPtr feature)
		{
			return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_font(feature));
		}

		[System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_symbol(IntPtr feature, int symbol_no, int symbol_size, int symbol_color);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_symbol_color(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_symbol_no(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_symbol_size(IntPtr feature);

        /// <summary>
        /// x and y are passed as pointers to their first elements, and each must hold at least
        /// vertex_count values.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern void mitab_mfal_c_set_points(IntPtr feature, int part, int vertex_count, double[] x, double[] y);

        /// <summary>
        /// The native int is taken as a FeatureType directly. A code with no member gives an
        /// unnamed value, not an exception.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern FeatureType mitab_mfal_c_get_type(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_parts(IntPtr feature);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_vertex_count(IntPtr feature, int part);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_vertex_x(IntPtr feature, int part, int vertex);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_vertex_y(IntPtr feature, int part, int vertex);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_feature_count(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_field_count(IntPtr handle);

        /// <summary>
        /// The native int is taken as a FieldType in the same way.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern FieldType mitab_mfal_c_get_field_type(IntPtr handle, int field);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_field_name", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_get_field_name(IntPtr handle, int field);

        public static String mitab_mfal_c_get_field_name(IntPtr handle, int field)
        {
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_field_name(handle, field));
        }

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_field_width(IntPtr handle, int field);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int mitab_mfal_c_get_field_precision(IntPtr handle, int field);

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", EntryPoint = "mitab_mfal_c_get_field_as_string", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern IntPtr _mitab_mfal_c_get_field_as_string(IntPtr feature, int field);

        /// <summary>
        /// As with the text, the native string is copied, and a null pointer gives null.
        /// </summary>
        public static String mitab_mfal_c_get_field_as_string(IntPtr feature, int field)
        {
            return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(_mitab_mfal_c_get_field_as_string(feature, field));
        }

        [System.Runtime.InteropServices.DllImport("MITABtoMFALlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern double mitab_mfal_c_get_field_as_double(IntPtr feature, int field);
    }
}
