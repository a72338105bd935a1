namespace Leveling.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Leveling.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Gauss.
        /// </summary>
        internal static string FieldGauss {
            get {
                return ResourceManager.GetString("FieldGauss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log.
        /// </summary>
        internal static string FieldLogTransform {
            get {
                return ResourceManager.GetString("FieldLogTransform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LogZScore.
        /// </summary>
        internal static string FieldLogZscore {
            get {
                return ResourceManager.GetString("FieldLogZscore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LogMean.
        /// </summary>
        internal static string FieldLog_Mean {
            get {
                return ResourceManager.GetString("FieldLog_Mean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mean.
        /// </summary>
        internal static string FieldMean {
            get {
                return ResourceManager.GetString("FieldMean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Median.
        /// </summary>
        internal static string FieldMedian {
            get {
                return ResourceManager.GetString("FieldMedian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MedianMAD.
        /// </summary>
        internal static string FieldMedianMAD {
            get {
                return ResourceManager.GetString("FieldMedianMAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percentile.
        /// </summary>
        internal static string FieldPercentile {
            get {
                return ResourceManager.GetString("FieldPercentile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SD.
        /// </summary>
        internal static string FieldStandardDeviation {
            get {
                return ResourceManager.GetString("FieldStandardDeviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary_{0}_{1}_{2}.
        /// </summary>
        internal static string FieldSummaryGrouped_0_1_2 {
            get {
                return ResourceManager.GetString("FieldSummaryGrouped_0_1_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SummaryRaw_{0}_{1}_{2}.
        /// </summary>
        internal static string FieldSummaryRawGrouped_0_1_2 {
            get {
                return ResourceManager.GetString("FieldSummaryRawGrouped_0_1_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SummaryRaw_{0}_{1}.
        /// </summary>
        internal static string FieldSummaryRaw_0_1 {
            get {
                return ResourceManager.GetString("FieldSummaryRaw_0_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary_{0}_{1}.
        /// </summary>
        internal static string FieldSummary_0_1 {
            get {
                return ResourceManager.GetString("FieldSummary_0_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variance.
        /// </summary>
        internal static string FieldVariance {
            get {
                return ResourceManager.GetString("FieldVariance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ZScore.
        /// </summary>
        internal static string FieldZscore {
            get {
                return ResourceManager.GetString("FieldZscore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (All Data).
        /// </summary>
        internal static string ItemAllData {
            get {
                return ResourceManager.GetString("ItemAllData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The input and output value arrays do not match..
        /// </summary>
        internal static string LevelingErrorArrayMismatch {
            get {
                return ResourceManager.GetString("LevelingErrorArrayMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Levelling {0}: field {1} into {2}.
        /// </summary>
        internal static string LevelingProgressFieldStatus_0_1_2 {
            get {
                return ResourceManager.GetString("LevelingProgressFieldStatus_0_1_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Levelling {0} into {1}.
        /// </summary>
        internal static string LevelingProgressStatus_0_1 {
            get {
                return ResourceManager.GetString("LevelingProgressStatus_0_1", resourceCulture);
            }
        }
    }
}
