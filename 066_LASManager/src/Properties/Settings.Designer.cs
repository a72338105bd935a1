namespace LASManager.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableLogging {
            get {
                return ((bool)(this["EnableLogging"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\\Discover\\xsects\\dhdata\\DFrom")]
        public string DEPTH_FROM_KEY {
            get {
                return ((string)(this["DEPTH_FROM_KEY"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\\Discover\\xsects\\dhdata\\DH")]
        public string DEPTH_HOLEID_KEY {
            get {
                return ((string)(this["DEPTH_HOLEID_KEY"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\\Discover\\xsects\\dhdata\\DTo")]
        public string DEPTH_TO_KEY {
            get {
                return ((string)(this["DEPTH_TO_KEY"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LASConfig.ini")]
        public string LASConfig {
            get {
                return ((string)(this["LASConfig"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".LasTmpl")]
        public string LASTemplateExtension {
            get {
                return ((string)(this["LASTemplateExtension"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\\LAS Templates")]
        public string LASTemplatesDirectoryName {
            get {
                return ((string)(this["LASTemplatesDirectoryName"]));
            }
        }
    }
}
