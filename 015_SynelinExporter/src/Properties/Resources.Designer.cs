namespace SynelinExporter.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SynelinExporter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap _thumb_250892 {
            get {
                object obj = ResourceManager.GetObject("_thumb_250892", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ARCASCII {
            get {
                return ResourceManager.GetString("ARCASCII", resourceCulture);
            }
        }
        
        internal static string ASK_OVERWRITE {
            get {
                return ResourceManager.GetString("ASK_OVERWRITE", resourceCulture);
            }
        }
        
        internal static string BMP {
            get {
                return ResourceManager.GetString("BMP", resourceCulture);
            }
        }
        
        internal static string BUTTON_NEXT {
            get {
                return ResourceManager.GetString("BUTTON_NEXT", resourceCulture);
            }
        }
        
        internal static string BUTTON_OK {
            get {
                return ResourceManager.GetString("BUTTON_OK", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap MelraTraLogo {
            get {
                object obj = ResourceManager.GetObject("MelraTraLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string CREATE_DIR_FAIL {
            get {
                return ResourceManager.GetString("CREATE_DIR_FAIL", resourceCulture);
            }
        }
        
        internal static string ERMAPPER {
            get {
                return ResourceManager.GetString("ERMAPPER", resourceCulture);
            }
        }

        internal static string EXTENDED_PRECISION {
            get {
                return ResourceManager.GetString("EXTENDED_PRECISION", resourceCulture);
            }
        }
        
        internal static string FILES_EXPORT_SUCCESS {
            get {
                return ResourceManager.GetString("FILES_EXPORT_SUCCESS", resourceCulture);
            }
        }
        
        internal static string GRID_HEADER {
            get {
                return ResourceManager.GetString("GRID_HEADER", resourceCulture);
            }
        }
        
        internal static string GRID_IMAGE_HEADER {
            get {
                return ResourceManager.GetString("GRID_IMAGE_HEADER", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Grid_Overlay_Buffer {
            get {
                object obj = ResourceManager.GetObject("Grid_Overlay_Buffer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string GRID_SHIFT_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("GRID_SHIFT_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string IMAGE_HEADER {
            get {
                return ResourceManager.GetString("IMAGE_HEADER", resourceCulture);
            }
        }
        
        internal static string IMAGE_TABLE_ISSUES {
            get {
                return ResourceManager.GetString("IMAGE_TABLE_ISSUES", resourceCulture);
            }
        }
        
        internal static string INT_BICUBIC {
            get {
                return ResourceManager.GetString("INT_BICUBIC", resourceCulture);
            }
        }
        
        internal static string INT_BILINEAR {
            get {
                return ResourceManager.GetString("INT_BILINEAR", resourceCulture);
            }
        }
        
        internal static string INT_NEAREST_NEIGHBOUR {
            get {
                return ResourceManager.GetString("INT_NEAREST_NEIGHBOUR", resourceCulture);
            }
        }
        
        internal static string INVALID_TABLES_DETECTED {
            get {
                return ResourceManager.GetString("INVALID_TABLES_DETECTED", resourceCulture);
            }
        }
        
        internal static string INVALID_TABLES_DETECTED_REQUIRED {
            get {
                return ResourceManager.GetString("INVALID_TABLES_DETECTED_REQUIRED", resourceCulture);
            }
        }
        
        internal static string JPG {
            get {
                return ResourceManager.GetString("JPG", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap left {
            get {
                object obj = ResourceManager.GetObject("left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MI_ICON_OPEN_FILE_16 {
            get {
                object obj = ResourceManager.GetObject("MI_ICON_OPEN_FILE_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Next {
            get {
                object obj = ResourceManager.GetObject("Next", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NO_DRILLHOLE_PROJECT {
            get {
                return ResourceManager.GetString("NO_DRILLHOLE_PROJECT", resourceCulture);
            }
        }
        
        internal static string NO_GEOMETRY {
            get {
                return ResourceManager.GetString("NO_GEOMETRY", resourceCulture);
            }
        }
        
        internal static string NO_MAP_WINDOWS {
            get {
                return ResourceManager.GetString("NO_MAP_WINDOWS", resourceCulture);
            }
        }
        
        internal static string NO_TABLES_TO_EXPORT {
            get {
                return ResourceManager.GetString("NO_TABLES_TO_EXPORT", resourceCulture);
            }
        }
        
        internal static string NO_TABS_SELECTED {
            get {
                return ResourceManager.GetString("NO_TABS_SELECTED", resourceCulture);
            }
        }
        
        internal static string NON_EARTH_FULL_UNITS {
            get {
                return ResourceManager.GetString("NON_EARTH_FULL_UNITS", resourceCulture);
            }
        }
        
        internal static string NON_EARTH_METRES {
            get {
                return ResourceManager.GetString("NON_EARTH_METRES", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap photo_landscape_buffer {
            get {
                object obj = ResourceManager.GetObject("photo_landscape_buffer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PNG {
            get {
                return ResourceManager.GetString("PNG", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap previous {
            get {
                object obj = ResourceManager.GetObject("previous", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PROJECT_HEADER {
            get {
                return ResourceManager.GetString("PROJECT_HEADER", resourceCulture);
            }
        }
        
        internal static string PROJECT_NAME_NULL {
            get {
                return ResourceManager.GetString("PROJECT_NAME_NULL", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Projection_icon {
            get {
                object obj = ResourceManager.GetObject("Projection_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PROJECTION_NULL {
            get {
                return ResourceManager.GetString("PROJECTION_NULL", resourceCulture);
            }
        }
        
        internal static string REPROJECT_SOME {
            get {
                return ResourceManager.GetString("REPROJECT_SOME", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap right {
            get {
                object obj = ResourceManager.GetObject("right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string SINGLE_PRECISION {
            get {
                return ResourceManager.GetString("SINGLE_PRECISION", resourceCulture);
            }
        }
        
        internal static string SUPPLY_GRID {
            get {
                return ResourceManager.GetString("SUPPLY_GRID", resourceCulture);
            }
        }
        
        internal static string SURFER {
            get {
                return ResourceManager.GetString("SURFER", resourceCulture);
            }
        }
        
        internal static string TABLES_VALID_INCOMPLETE {
            get {
                return ResourceManager.GetString("TABLES_VALID_INCOMPLETE", resourceCulture);
            }
        }
        
        internal static string TIF {
            get {
                return ResourceManager.GetString("TIF", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_FOLDER_EXPORT {
            get {
                return ResourceManager.GetString("TOOLTIP_FOLDER_EXPORT", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_PROJECTION {
            get {
                return ResourceManager.GetString("TOOLTIP_PROJECTION", resourceCulture);
            }
        }
        
        internal static string VALID_OUTPUT_DIRECTORY {
            get {
                return ResourceManager.GetString("VALID_OUTPUT_DIRECTORY", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Vector_Buffer {
            get {
                object obj = ResourceManager.GetObject("Vector_Buffer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string VECTOR_HEADER {
            get {
                return ResourceManager.GetString("VECTOR_HEADER", resourceCulture);
            }
        }
    }
}
