namespace Boundary2Feature {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Boundary2Feature.Resource", typeof(Resource).Assembly);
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
        ///   Looks up a localized string similar to The boundaries could not be exported..
        /// </summary>
        internal static string ErrorExportingBoundaries {
            get {
                return ResourceManager.GetString("ErrorExportingBoundaries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error exporting the boundaries: {0}.
        /// </summary>
        internal static string ErrorExportingBoundaries_0 {
            get {
                return ResourceManager.GetString("ErrorExportingBoundaries_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select at least one boundary table..
        /// </summary>
        internal static string ErrorMustSelectBoundary {
            get {
                return ResourceManager.GetString("ErrorMustSelectBoundary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No drillhole project is open. Open a drillhole project first..
        /// </summary>
        internal static string ErrorNoDrillholeProject {
            get {
                return ResourceManager.GetString("ErrorNoDrillholeProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose an output feature database..
        /// </summary>
        internal static string ErrorNoOutput {
            get {
                return ResourceManager.GetString("ErrorNoOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Boundaries.fdb.
        /// </summary>
        internal static string FilenameOutput {
            get {
                return ResourceManager.GetString("FilenameOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One file per value of {0}.
        /// </summary>
        internal static string ItemMultiFile_0 {
            get {
                return ResourceManager.GetString("ItemMultiFile_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single file.
        /// </summary>
        internal static string ItemSingleFile {
            get {
                return ResourceManager.GetString("ItemSingleFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file exists and will be overwritten..
        /// </summary>
        internal static string WarningFileExists {
            get {
                return ResourceManager.GetString("WarningFileExists", resourceCulture);
            }
        }
    }
}
