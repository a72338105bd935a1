namespace SingleRecordEntryDock.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SingleRecordEntryDock.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string FAILED_ADD_RECORD {
            get {
                return ResourceManager.GetString("FAILED_ADD_RECORD", resourceCulture);
            }
        }
        
        internal static string FAILED_ADD_RECORD_ERROR {
            get {
                return ResourceManager.GetString("FAILED_ADD_RECORD_ERROR", resourceCulture);
            }
        }
        
        internal static string FAILED_DELETE_RECORD {
            get {
                return ResourceManager.GetString("FAILED_DELETE_RECORD", resourceCulture);
            }
        }
        
        internal static string FAILED_DELETE_RECORD_ERROR {
            get {
                return ResourceManager.GetString("FAILED_DELETE_RECORD_ERROR", resourceCulture);
            }
        }
        
        internal static string FAILED_LOAD_TABLE {
            get {
                return ResourceManager.GetString("FAILED_LOAD_TABLE", resourceCulture);
            }
        }
        
        internal static string FAILED_SAVE_TABLE {
            get {
                return ResourceManager.GetString("FAILED_SAVE_TABLE", resourceCulture);
            }
        }
        
        internal static string FILTERED_ICON {
            get {
                return ResourceManager.GetString("FILTERED_ICON", resourceCulture);
            }
        }
        
        internal static string FieldMustBeVisible {
            get {
                return ResourceManager.GetString("FieldMustBeVisible", resourceCulture);
            }
        }
        
        internal static string FieldValueDefaultValue {
            get {
                return ResourceManager.GetString("FieldValueDefaultValue", resourceCulture);
            }
        }
        
        internal static string FieldValueGreaterThanMinDateTimeValue {
            get {
                return ResourceManager.GetString("FieldValueGreaterThanMinDateTimeValue", resourceCulture);
            }
        }
        
        internal static string FieldValueGreaterThanMinDateValue {
            get {
                return ResourceManager.GetString("FieldValueGreaterThanMinDateValue", resourceCulture);
            }
        }
        
        internal static string FieldValueGreaterThanMinNumericValue {
            get {
                return ResourceManager.GetString("FieldValueGreaterThanMinNumericValue", resourceCulture);
            }
        }
        
        internal static string FieldValueGreaterThanMinTimeValue {
            get {
                return ResourceManager.GetString("FieldValueGreaterThanMinTimeValue", resourceCulture);
            }
        }
        
        internal static string FieldValueLessThanMaxDateTimeValue {
            get {
                return ResourceManager.GetString("FieldValueLessThanMaxDateTimeValue", resourceCulture);
            }
        }
        
        internal static string FieldValueLessThanMaxDateValue {
            get {
                return ResourceManager.GetString("FieldValueLessThanMaxDateValue", resourceCulture);
            }
        }
        
        internal static string FieldValueLessThanMaxNumericValue {
            get {
                return ResourceManager.GetString("FieldValueLessThanMaxNumericValue", resourceCulture);
            }
        }
        
        internal static string FieldValueLessThanMaxTimeValue {
            get {
                return ResourceManager.GetString("FieldValueLessThanMaxTimeValue", resourceCulture);
            }
        }
        
        internal static string FieldValueOptional {
            get {
                return ResourceManager.GetString("FieldValueOptional", resourceCulture);
            }
        }
        
        internal static string RESYNCHRONISE_ERROR {
            get {
                return ResourceManager.GetString("RESYNCHRONISE_ERROR", resourceCulture);
            }
        }
        
        internal static string SRE {
            get {
                return ResourceManager.GetString("SRE", resourceCulture);
            }
        }
        
        internal static string STRUCTURE_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STRUCTURE_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string SYNCHRONISED_FAILED_ERROR {
            get {
                return ResourceManager.GetString("SYNCHRONISED_FAILED_ERROR", resourceCulture);
            }
        }
        
        internal static string SYNCHRONISE_COMPLETE {
            get {
                return ResourceManager.GetString("SYNCHRONISE_COMPLETE", resourceCulture);
            }
        }
        
        internal static string SYNCHRONISE_FAILED {
            get {
                return ResourceManager.GetString("SYNCHRONISE_FAILED", resourceCulture);
            }
        }
        
        internal static string TABLE_ICON {
            get {
                return ResourceManager.GetString("TABLE_ICON", resourceCulture);
            }
        }
        
        internal static string TABLE_SAVED {
            get {
                return ResourceManager.GetString("TABLE_SAVED", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_ALL_FIELDS_VISIBLE {
            get {
                return ResourceManager.GetString("TOOLTIP_ALL_FIELDS_VISIBLE", resourceCulture);
            }
        }
        
        internal static string TOOLTIP_FIELDS_HIDDEN {
            get {
                return ResourceManager.GetString("TOOLTIP_FIELDS_HIDDEN", resourceCulture);
            }
        }
    }
}
