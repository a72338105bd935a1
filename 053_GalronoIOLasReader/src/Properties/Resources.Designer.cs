namespace Galrono.IO.LasReader.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galrono.IO.LasReader.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string DUP_FIELD_NAME {
            get {
                return ResourceManager.GetString("DUP_FIELD_NAME", resourceCulture);
            }
        }
        
        internal static string ERROR_AT_LINENO {
            get {
                return ResourceManager.GetString("ERROR_AT_LINENO", resourceCulture);
            }
        }
        
        internal static string FILENAME_NOTFOUND {
            get {
                return ResourceManager.GetString("FILENAME_NOTFOUND", resourceCulture);
            }
        }
        
        internal static string INVALID_FIELDVALUECOUNT {
            get {
                return ResourceManager.GetString("INVALID_FIELDVALUECOUNT", resourceCulture);
            }
        }
        
        internal static string INVALID_SECTIONLINE {
            get {
                return ResourceManager.GetString("INVALID_SECTIONLINE", resourceCulture);
            }
        }
        
        internal static string LAS_TYPE_NOTSUPPORTED {
            get {
                return ResourceManager.GetString("LAS_TYPE_NOTSUPPORTED", resourceCulture);
            }
        }
        
        internal static string NORECORDS {
            get {
                return ResourceManager.GetString("NORECORDS", resourceCulture);
            }
        }
        
        internal static string VERSION3_NOTSUPPORTED {
            get {
                return ResourceManager.GetString("VERSION3_NOTSUPPORTED", resourceCulture);
            }
        }
        
        internal static string VERSIONATTRIBUTE_NOTSUPPORTED {
            get {
                return ResourceManager.GetString("VERSIONATTRIBUTE_NOTSUPPORTED", resourceCulture);
            }
        }
        
        internal static string WRAPATTRIBUTE_NOTSUPPORTED {
            get {
                return ResourceManager.GetString("WRAPATTRIBUTE_NOTSUPPORTED", resourceCulture);
            }
        }
    }
}
