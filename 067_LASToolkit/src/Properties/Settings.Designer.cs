namespace LASToolkit.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LASDirectoryPathViewer {
            get {
                return ((string)(this["LASDirectoryPathViewer"]));
            }
            set {
                this["LASDirectoryPathViewer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LASDirectoryPathImport {
            get {
                return ((string)(this["LASDirectoryPathImport"]));
            }
            set {
                this["LASDirectoryPathImport"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OptionalTablesOutputDir {
            get {
                return ((string)(this["OptionalTablesOutputDir"]));
            }
            set {
                this["OptionalTablesOutputDir"] = value;
            }
        }
    }
}
