namespace Galrono.StylesLibrary.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Galrono.StylesLibrary.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate styles found:.
        /// </summary>
        internal static string Dups {
            get {
                return ResourceManager.GetString("Dups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File path: .
        /// </summary>
        internal static string FilePath {
            get {
                return ResourceManager.GetString("FilePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing lines....
        /// </summary>
        internal static string importLines {
            get {
                return ResourceManager.GetString("importLines", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing points....
        /// </summary>
        internal static string importPoints {
            get {
                return ResourceManager.GetString("importPoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing polygons....
        /// </summary>
        internal static string importPolygons {
            get {
                return ResourceManager.GetString("importPolygons", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Line {
            get {
                object obj = ResourceManager.GetObject("Line", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Point {
            get {
                object obj = ResourceManager.GetObject("Point", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
