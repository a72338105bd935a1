#pragma warning disable 1591

namespace Galrono {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galrono.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap BrowserIcon {
            get {
                object obj = ResourceManager.GetObject("BrowserIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ErrorBadMapInfoConnection_0 {
            get {
                return ResourceManager.GetString("ErrorBadMapInfoConnection_0", resourceCulture);
            }
        }
        
        internal static string ErrorMatchingWindow {
            get {
                return ResourceManager.GetString("ErrorMatchingWindow", resourceCulture);
            }
        }
        
        internal static string ErrorShellNotRunning {
            get {
                return ResourceManager.GetString("ErrorShellNotRunning", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap GridIcon {
            get {
                object obj = ResourceManager.GetObject("GridIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ImageIcon {
            get {
                object obj = ResourceManager.GetObject("ImageIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string LevelingErrorArrayMismatch {
            get {
                return ResourceManager.GetString("LevelingErrorArrayMismatch", resourceCulture);
            }
        }
        
        internal static string LevelingProgressFieldStatus_0_1_2 {
            get {
                return ResourceManager.GetString("LevelingProgressFieldStatus_0_1_2", resourceCulture);
            }
        }
        
        internal static string LevelingProgressStatus_0_1 {
            get {
                return ResourceManager.GetString("LevelingProgressStatus_0_1", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ThemeIcon {
            get {
                object obj = ResourceManager.GetObject("ThemeIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VectorIcon {
            get {
                object obj = ResourceManager.GetObject("VectorIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
#pragma warning restore 1591
