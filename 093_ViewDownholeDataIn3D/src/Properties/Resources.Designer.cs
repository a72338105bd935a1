namespace ViewDownholeDataIn3D.Properties {
    
    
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
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ViewDownholeDataIn3D.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to drillhole project..
        /// </summary>
        internal static string ErrorNoDrillholeProject {
            get {
                return ResourceManager.GetString("ErrorNoDrillholeProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The drillhole project has changed or been closed. The tool will close..
        /// </summary>
        internal static string ErrorDrillholeProjectChanged {
            get {
                return ResourceManager.GetString("ErrorDrillholeProjectChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must specify a filename for the output file..
        /// </summary>
        internal static string ErrorNoFilename {
            get {
                return ResourceManager.GetString("ErrorNoFilename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The output file name or path contains invalid characters..
        /// </summary>
        internal static string InvalidPathFileName {
            get {
                return ResourceManager.GetString("InvalidPathFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The output folder does not exist..
        /// </summary>
        internal static string NonExistsDirectory {
            get {
                return ResourceManager.GetString("NonExistsDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a downhole table..
        /// </summary>
        internal static string PleaseSelectATable {
            get {
                return ResourceManager.GetString("PleaseSelectATable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please set the output table..
        /// </summary>
        internal static string PleaseSetOutputTable {
            get {
                return ResourceManager.GetString("PleaseSetOutputTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File already exists. It will be overwritten..
        /// </summary>
        internal static string WarningFileExists {
            get {
                return ResourceManager.GetString("WarningFileExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Icon", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Interval {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Interval", resourceCulture)));
            }
        }
    }
}
