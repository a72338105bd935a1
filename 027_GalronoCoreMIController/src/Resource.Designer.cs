namespace Galrono.Core.MIController {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Galrono.Core.MIController.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not connect to MapInfo: {0}
        /// </summary>
        internal static string ErrorBadMapInfoConnection_0 {
            get {
                return ResourceManager.GetString("ErrorBadMapInfoConnection_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The field could not be added to the TAB file.
        /// </summary>
        internal static string ErrorCannotAddFieldToTabFile {
            get {
                return ResourceManager.GetString("ErrorCannotAddFieldToTabFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The column index is out of range.
        /// </summary>
        internal static string ErrorColumnIndexOutOfRange {
            get {
                return ResourceManager.GetString("ErrorColumnIndexOutOfRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The index is out of range.
        /// </summary>
        internal static string ErrorIndexOutOfRange {
            get {
                return ResourceManager.GetString("ErrorIndexOutOfRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid or improper MapInfo coordinate system.
        /// </summary>
        internal static string ErrorInvalidCoordinateSystem {
            get {
                return ResourceManager.GetString("ErrorInvalidCoordinateSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown column type.
        /// </summary>
        internal static string ErrorUnknownColumnType {
            get {
                return ResourceManager.GetString("ErrorUnknownColumnType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The object type is not supported.
        /// </summary>
        internal static string ErrorUnsupportedObjectType {
            get {
                return ResourceManager.GetString("ErrorUnsupportedObjectType", resourceCulture);
            }
        }
    }
}
