namespace CheckForUpdates.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.updates.example/discover/check/2013standalone ")]
        public string DiscoverUpdateRSSStandalone {
            get {
                return ((string)(this["DiscoverUpdateRSSStandalone"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\Galrono\\Discover\\Setup")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string DiscoverBase {
            get {
                return ((string)(this["DiscoverBase"]));
            }
            set {
                this["DiscoverBase"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HKEY_LOCAL_MACHINE\\SOFTWARE\\Galrono\\Discover\\")]
        public string DiscoverHKLMBase {
            get {
                return ((string)(this["DiscoverHKLMBase"]));
            }
            set {
                this["DiscoverHKLMBase"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.updates.example/discover/check/2013bundle")]
        public string DiscoverUpdateRSSBundle {
            get {
                return ((string)(this["DiscoverUpdateRSSBundle"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Galrono\\Discover\\")]
        public string DiscoverHKLMBaseInstallation {
            get {
                return ((string)(this["DiscoverHKLMBaseInstallation"]));
            }
            set {
                this["DiscoverHKLMBaseInstallation"] = value;
            }
        }
    }
}
