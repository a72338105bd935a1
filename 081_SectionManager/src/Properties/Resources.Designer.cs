namespace SectionManager.Properties {
    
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
                    resourceMan = new global::System.Resources.ResourceManager("SectionManager.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static System.Drawing.Bitmap DELETE_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DELETE_16", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap OPEN_FILE_16 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("OPEN_FILE_16", resourceCulture))); }
        }
        
        internal static System.Drawing.Bitmap saveHS {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("saveHS", resourceCulture))); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only surface and solid 3D models can be clipped to sections; other models are skipped..
        /// </summary>
        internal static string InfoInvalidModalType {
            get { return ResourceManager.GetString("InfoInvalidModalType", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abort.
        /// </summary>
        internal static string LabelAbort {
            get { return ResourceManager.GetString("LabelAbort", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        internal static string LabelClose {
            get { return ResourceManager.GetString("LabelClose", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the project folder.
        /// </summary>
        internal static string LabelProjectFolderPicker {
            get { return ResourceManager.GetString("LabelProjectFolderPicker", resourceCulture); }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more section files already exist. Overwrite them?.
        /// </summary>
        internal static string WarningOverwrite3DVectorSliceFile {
            get { return ResourceManager.GetString("WarningOverwrite3DVectorSliceFile", resourceCulture); }
        }
    }
}
