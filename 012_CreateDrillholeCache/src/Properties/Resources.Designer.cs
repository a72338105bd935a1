namespace CreateDrillholeCache.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("CreateDrillholeCache.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Bitmap Cache_Invalid {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Cache_Invalid", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Cache_Refresh {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Cache_Refresh", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Cache_Valid {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Cache_Valid", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cache file {0} is read-only..
        /// </summary>
        internal static string CacheFileReadOnly_0 {
            get {
                return ResourceManager.GetString("CacheFileReadOnly_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The drillhole project's cache holds data that failed validation..
        /// </summary>
        internal static string CacheInvalidData {
            get {
                return ResourceManager.GetString("CacheInvalidData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cache database {0} could not be deleted..
        /// </summary>
        internal static string ErrorDeletingDatabase_0 {
            get {
                return ResourceManager.GetString("ErrorDeletingDatabase_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore the errors.
        /// </summary>
        internal static string IgnoreText {
            get {
                return ResourceManager.GetString("IgnoreText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aborting....
        /// </summary>
        internal static string LabelAborting {
            get {
                return ResourceManager.GetString("LabelAborting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project directory {0} is read-only..
        /// </summary>
        internal static string ProjectDirectoryReadOnly_0 {
            get {
                return ResourceManager.GetString("ProjectDirectoryReadOnly_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh the cache.
        /// </summary>
        internal static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing {0}.
        /// </summary>
        internal static string StatusImporting_0 {
            get {
                return ResourceManager.GetString("StatusImporting_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate the project each time it is used.
        /// </summary>
        internal static string VerifyOnUse {
            get {
                return ResourceManager.GetString("VerifyOnUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string cancelText {
            get {
                return ResourceManager.GetString("cancelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The drillhole project's cache could not be built..
        /// </summary>
        internal static string criticalError {
            get {
                return ResourceManager.GetString("criticalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cache Error.
        /// </summary>
        internal static string criticalWindowTitle {
            get {
                return ResourceManager.GetString("criticalWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cache needs updating.
        /// </summary>
        internal static string needsUpdate {
            get {
                return ResourceManager.GetString("needsUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cache Validation.
        /// </summary>
        internal static string nonCriticalWindowTitle {
            get {
                return ResourceManager.GetString("nonCriticalWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh Project.
        /// </summary>
        internal static string refreshProject {
            get {
                return ResourceManager.GetString("refreshProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The drillhole project's cache does not exist and must be refreshed..
        /// </summary>
        internal static string refreshRequired {
            get {
                return ResourceManager.GetString("refreshRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cache is up to date.
        /// </summary>
        internal static string upToDate {
            get {
                return ResourceManager.GetString("upToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate the project.
        /// </summary>
        internal static string validateText {
            get {
                return ResourceManager.GetString("validateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cache will be refreshed.
        /// </summary>
        internal static string willUpdate {
            get {
                return ResourceManager.GetString("willUpdate", resourceCulture);
            }
        }
    }
}
