namespace PointClassification.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("PointClassification.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        internal static string ColorCustom {
            get {
                return ResourceManager.GetString("ColorCustom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exponential.
        /// </summary>
        internal static string ColorExp {
            get {
                return ResourceManager.GetString("ColorExp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        internal static string ColorGroup {
            get {
                return ResourceManager.GetString("ColorGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        internal static string ColorLinear {
            get {
                return ResourceManager.GetString("ColorLinear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logarithmic.
        /// </summary>
        internal static string ColorLog {
            get {
                return ResourceManager.GetString("ColorLog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean.
        /// </summary>
        internal static string ColorMean {
            get {
                return ResourceManager.GetString("ColorMean", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (10 classes).
        /// </summary>
        internal static string ColorPercent10 {
            get {
                return ResourceManager.GetString("ColorPercent10", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (4 classes).
        /// </summary>
        internal static string ColorPercent4 {
            get {
                return ResourceManager.GetString("ColorPercent4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (5 classes).
        /// </summary>
        internal static string ColorPercent5 {
            get {
                return ResourceManager.GetString("ColorPercent5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (adjustable).
        /// </summary>
        internal static string ColorPercentAdj {
            get {
                return ResourceManager.GetString("ColorPercentAdj", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rank.
        /// </summary>
        internal static string ColorRank {
            get {
                return ResourceManager.GetString("ColorRank", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation.
        /// </summary>
        internal static string ColorStdDev {
            get {
                return ResourceManager.GetString("ColorStdDev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper Tail (6 classes).
        /// </summary>
        internal static string ColorUTale6 {
            get {
                return ResourceManager.GetString("ColorUTale6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper Tail (8 classes).
        /// </summary>
        internal static string ColorUTale8 {
            get {
                return ResourceManager.GetString("ColorUTale8", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Colour.
        /// </summary>
        internal static string ColumnColor {
            get {
                return ResourceManager.GetString("ColumnColor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        internal static string ColumnCount {
            get {
                return ResourceManager.GetString("ColumnCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string ColumnDescription {
            get {
                return ResourceManager.GetString("ColumnDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LowerBound.
        /// </summary>
        internal static string ColumnLowerBound {
            get {
                return ResourceManager.GetString("ColumnLowerBound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percent.
        /// </summary>
        internal static string ColumnPercent {
            get {
                return ResourceManager.GetString("ColumnPercent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        internal static string ColumnSize {
            get {
                return ResourceManager.GetString("ColumnSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Symbol.
        /// </summary>
        internal static string ColumnSymbol {
            get {
                return ResourceManager.GetString("ColumnSymbol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to UpperBound.
        /// </summary>
        internal static string ColumnUpperBound {
            get {
                return ResourceManager.GetString("ColumnUpperBound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (Default).
        /// </summary>
        internal static string DefaultLut {
            get {
                return ResourceManager.GetString("DefaultLut", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The ranges cannot be adjusted: each range needs a lower bound below its upper bound..
        /// </summary>
        internal static string ErrorCannotAdjustRanges {
            get {
                return ResourceManager.GetString("ErrorCannotAdjustRanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error loading legend method: {0}.
        /// </summary>
        internal static string ErrorLoadingLegendMethod_0 {
            get {
                return ResourceManager.GetString("ErrorLoadingLegendMethod_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error saving legend method: {0}.
        /// </summary>
        internal static string ErrorSavingLegendMethod_0 {
            get {
                return ResourceManager.GetString("ErrorSavingLegendMethod_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Colour legend files (*.clg)|*.clg|All files (*.*)|*.*.
        /// </summary>
        internal static string FileSpecLegendColour {
            get {
                return ResourceManager.GetString("FileSpecLegendColour", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to clg.
        /// </summary>
        internal static string FileSpecLegendColourExt {
            get {
                return ResourceManager.GetString("FileSpecLegendColourExt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Size legend files (*.slg)|*.slg|All files (*.*)|*.*.
        /// </summary>
        internal static string FileSpecLegendSize {
            get {
                return ResourceManager.GetString("FileSpecLegendSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to slg.
        /// </summary>
        internal static string FileSpecLegendSizeExt {
            get {
                return ResourceManager.GetString("FileSpecLegendSizeExt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Symbol legend files (*.ylg)|*.ylg|All files (*.*)|*.*.
        /// </summary>
        internal static string FileSpecLegendSymbol {
            get {
                return ResourceManager.GetString("FileSpecLegendSymbol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ylg.
        /// </summary>
        internal static string FileSpecLegendSymbolExt {
            get {
                return ResourceManager.GetString("FileSpecLegendSymbolExt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0 - 30%.
        /// </summary>
        internal static string Item0_30 {
            get {
                return ResourceManager.GetString("Item0_30", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 0 - 60%.
        /// </summary>
        internal static string Item0_60 {
            get {
                return ResourceManager.GetString("Item0_60", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 30 - 60%.
        /// </summary>
        internal static string Item30_60 {
            get {
                return ResourceManager.GetString("Item30_60", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 60 - 80%.
        /// </summary>
        internal static string Item60_80 {
            get {
                return ResourceManager.GetString("Item60_80", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 80 - 90%.
        /// </summary>
        internal static string Item80_90 {
            get {
                return ResourceManager.GetString("Item80_90", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 90 - 95%.
        /// </summary>
        internal static string Item90_95 {
            get {
                return ResourceManager.GetString("Item90_95", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 95 - 98%.
        /// </summary>
        internal static string Item95_98 {
            get {
                return ResourceManager.GetString("Item95_98", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 98 - 100%.
        /// </summary>
        internal static string Item98_100 {
            get {
                return ResourceManager.GetString("Item98_100", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 98 - 99%.
        /// </summary>
        internal static string Item98_99 {
            get {
                return ResourceManager.GetString("Item98_99", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 99 - 100%.
        /// </summary>
        internal static string Item99_100 {
            get {
                return ResourceManager.GetString("Item99_100", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Above mean.
        /// </summary>
        internal static string ItemAboveMean {
            get {
                return ResourceManager.GetString("ItemAboveMean", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Below mean.
        /// </summary>
        internal static string ItemBelowMean {
            get {
                return ResourceManager.GetString("ItemBelowMean", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0:0.##}% - {1:0.##}%.
        /// </summary>
        internal static string ItemCustomPercentileRange_0_1 {
            get {
                return ResourceManager.GetString("ItemCustomPercentileRange_0_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to MapInfo Symbols.
        /// </summary>
        internal static string ItemDefaultFont {
            get {
                return ResourceManager.GetString("ItemDefaultFont", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean + 2 SD to maximum.
        /// </summary>
        internal static string ItemMean2StDev_Maximum {
            get {
                return ResourceManager.GetString("ItemMean2StDev_Maximum", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean + 1 SD to mean + 2 SD.
        /// </summary>
        internal static string ItemMeanStDev_Mean2StDev {
            get {
                return ResourceManager.GetString("ItemMeanStDev_Mean2StDev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean - 1 SD to mean + 1 SD.
        /// </summary>
        internal static string ItemMeanStDev_MeanStDev {
            get {
                return ResourceManager.GetString("ItemMeanStDev_MeanStDev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minimum to mean - 1 SD.
        /// </summary>
        internal static string ItemMinimum_MeanStDev {
            get {
                return ResourceManager.GetString("ItemMinimum_MeanStDev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Colour.
        /// </summary>
        internal static string LabelColour {
            get {
                return ResourceManager.GetString("LabelColour", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        internal static string LabelCount {
            get {
                return ResourceManager.GetString("LabelCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string LabelDescription {
            get {
                return ResourceManager.GetString("LabelDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &gt;=.
        /// </summary>
        internal static string LabelGreaterThanEqualToo {
            get {
                return ResourceManager.GetString("LabelGreaterThanEqualToo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt;.
        /// </summary>
        internal static string LabelLessThan {
            get {
                return ResourceManager.GetString("LabelLessThan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New item.
        /// </summary>
        internal static string LabelNewItem {
            get {
                return ResourceManager.GetString("LabelNewItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to %.
        /// </summary>
        internal static string LabelPercent {
            get {
                return ResourceManager.GetString("LabelPercent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        internal static string LabelSize {
            get {
                return ResourceManager.GetString("LabelSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Symbol.
        /// </summary>
        internal static string LabelSymbol {
            get {
                return ResourceManager.GetString("LabelSymbol", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Load legend.
        /// </summary>
        internal static string PromptLoadLegend {
            get {
                return ResourceManager.GetString("PromptLoadLegend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save legend.
        /// </summary>
        internal static string PromptSaveLegend {
            get {
                return ResourceManager.GetString("PromptSaveLegend", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        internal static string SizeCustom {
            get {
                return ResourceManager.GetString("SizeCustom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exponential.
        /// </summary>
        internal static string SizeExp {
            get {
                return ResourceManager.GetString("SizeExp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        internal static string SizeGroup {
            get {
                return ResourceManager.GetString("SizeGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        internal static string SizeLinear {
            get {
                return ResourceManager.GetString("SizeLinear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logarithmic.
        /// </summary>
        internal static string SizeLog {
            get {
                return ResourceManager.GetString("SizeLog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean.
        /// </summary>
        internal static string SizeMean {
            get {
                return ResourceManager.GetString("SizeMean", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (10 classes).
        /// </summary>
        internal static string SizePercent10 {
            get {
                return ResourceManager.GetString("SizePercent10", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (4 classes).
        /// </summary>
        internal static string SizePercent4 {
            get {
                return ResourceManager.GetString("SizePercent4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (5 classes).
        /// </summary>
        internal static string SizePercent5 {
            get {
                return ResourceManager.GetString("SizePercent5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (adjustable).
        /// </summary>
        internal static string SizePercentAdj {
            get {
                return ResourceManager.GetString("SizePercentAdj", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rank.
        /// </summary>
        internal static string SizeRank {
            get {
                return ResourceManager.GetString("SizeRank", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation.
        /// </summary>
        internal static string SizeStdDev {
            get {
                return ResourceManager.GetString("SizeStdDev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper Tail (6 classes).
        /// </summary>
        internal static string SizeUTale6 {
            get {
                return ResourceManager.GetString("SizeUTale6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper Tail (8 classes).
        /// </summary>
        internal static string SizeUTale8 {
            get {
                return ResourceManager.GetString("SizeUTale8", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        internal static string SymbolCustom {
            get {
                return ResourceManager.GetString("SymbolCustom", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exponential.
        /// </summary>
        internal static string SymbolExp {
            get {
                return ResourceManager.GetString("SymbolExp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        internal static string SymbolGroup {
            get {
                return ResourceManager.GetString("SymbolGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        internal static string SymbolLinear {
            get {
                return ResourceManager.GetString("SymbolLinear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logarithmic.
        /// </summary>
        internal static string SymbolLog {
            get {
                return ResourceManager.GetString("SymbolLog", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean.
        /// </summary>
        internal static string SymbolMean {
            get {
                return ResourceManager.GetString("SymbolMean", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (10 classes).
        /// </summary>
        internal static string SymbolPercent10 {
            get {
                return ResourceManager.GetString("SymbolPercent10", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (4 classes).
        /// </summary>
        internal static string SymbolPercent4 {
            get {
                return ResourceManager.GetString("SymbolPercent4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (5 classes).
        /// </summary>
        internal static string SymbolPercent5 {
            get {
                return ResourceManager.GetString("SymbolPercent5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile (adjustable).
        /// </summary>
        internal static string SymbolPercentAdj {
            get {
                return ResourceManager.GetString("SymbolPercentAdj", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rank.
        /// </summary>
        internal static string SymbolRank {
            get {
                return ResourceManager.GetString("SymbolRank", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation.
        /// </summary>
        internal static string SymbolStdDev {
            get {
                return ResourceManager.GetString("SymbolStdDev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper Tail (6 classes).
        /// </summary>
        internal static string SymbolUTale6 {
            get {
                return ResourceManager.GetString("SymbolUTale6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper Tail (8 classes).
        /// </summary>
        internal static string SymbolUTale8 {
            get {
                return ResourceManager.GetString("SymbolUTale8", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom styles cannot be set on grouped ranges..
        /// </summary>
        internal static string WarningNoCustumStyleOnGroups {
            get {
                return ResourceManager.GetString("WarningNoCustumStyleOnGroups", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap MI_ICON_OPEN_FILE_16 {
            get {
                object obj = ResourceManager.GetObject("MI_ICON_OPEN_FILE_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MI_ICON_SAVE_FILE_16 {
            get {
                object obj = ResourceManager.GetObject("MI_ICON_SAVE_FILE_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap add16 {
            get {
                object obj = ResourceManager.GetObject("add16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap delete16 {
            get {
                object obj = ResourceManager.GetObject("delete16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sign_forbidden {
            get {
                object obj = ResourceManager.GetObject("sign_forbidden", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
