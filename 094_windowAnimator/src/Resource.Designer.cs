namespace windowAnimator {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("windowAnimator.Resource", typeof(Resource).Assembly);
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
        ///   Looks up a localized string similar to The video file could not be written; another application may be using it..
        /// </summary>
        internal static string AnotherAppWithMovie {
            get {
                return ResourceManager.GetString("AnotherAppWithMovie", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A frame generated from a query cannot be updated..
        /// </summary>
        internal static string CannotUpdateQueryFrame {
            get {
                return ResourceManager.GetString("CannotUpdateQueryFrame", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to AM / PM.
        /// </summary>
        internal static string ColorAMPM {
            get {
                return ResourceManager.GetString("ColorAMPM", resourceCulture);
            }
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
        ///   Looks up a localized string similar to Day of month.
        /// </summary>
        internal static string ColorDayOfMonth {
            get {
                return ResourceManager.GetString("ColorDayOfMonth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Day of week.
        /// </summary>
        internal static string ColorDayOfWeek {
            get {
                return ResourceManager.GetString("ColorDayOfWeek", resourceCulture);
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
        ///   Looks up a localized string similar to Hour.
        /// </summary>
        internal static string ColorHour {
            get {
                return ResourceManager.GetString("ColorHour", resourceCulture);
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
        ///   Looks up a localized string similar to Minute.
        /// </summary>
        internal static string ColorMinute {
            get {
                return ResourceManager.GetString("ColorMinute", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        internal static string ColorMonth {
            get {
                return ResourceManager.GetString("ColorMonth", resourceCulture);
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
        ///   Looks up a localized string similar to Second.
        /// </summary>
        internal static string ColorSecond {
            get {
                return ResourceManager.GetString("ColorSecond", resourceCulture);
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
        ///   Looks up a localized string similar to Unique values.
        /// </summary>
        internal static string ColorUnique {
            get {
                return ResourceManager.GetString("ColorUnique", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Year.
        /// </summary>
        internal static string ColorYear {
            get {
                return ResourceManager.GetString("ColorYear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Year and month.
        /// </summary>
        internal static string ColorYearMonth {
            get {
                return ResourceManager.GetString("ColorYearMonth", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Year and week.
        /// </summary>
        internal static string ColorYearWeek {
            get {
                return ResourceManager.GetString("ColorYearWeek", resourceCulture);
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
        ///   Looks up a localized string similar to Do you want to save the current animation?.
        /// </summary>
        internal static string DoYouWantToSaveAni {
            get {
                return ResourceManager.GetString("DoYouWantToSaveAni", resourceCulture);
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
        ///   Looks up a localized string similar to The front window must be a map window to capture a frame..
        /// </summary>
        internal static string ErrorCapturingWindow {
            get {
                return ResourceManager.GetString("ErrorCapturingWindow", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The animation could not be loaded..
        /// </summary>
        internal static string ErrorLoadingAnimation {
            get {
                return ResourceManager.GetString("ErrorLoadingAnimation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error loading file: {0}.
        /// </summary>
        internal static string ErrorLoadingFile_0 {
            get {
                return ResourceManager.GetString("ErrorLoadingFile_0", resourceCulture);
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
        ///   Looks up a localized string similar to The animation file could not be saved..
        /// </summary>
        internal static string ErrorSavingAniFile {
            get {
                return ResourceManager.GetString("ErrorSavingAniFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error saving file: {0}.
        /// </summary>
        internal static string ErrorSavingFile_0 {
            get {
                return ResourceManager.GetString("ErrorSavingFile_0", resourceCulture);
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
        ///   Looks up a localized string similar to Error saving frame {0} to the video file: {1}.
        /// </summary>
        internal static string ErrorSavingVideoFile_0_1 {
            get {
                return ResourceManager.GetString("ErrorSavingVideoFile_0_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The frames do not all have the same size. Continue?.
        /// </summary>
        internal static string FrameSizesDontMatch {
            get {
                return ResourceManager.GetString("FrameSizesDontMatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Frame {0}.
        /// </summary>
        internal static string Frame_0 {
            get {
                return ResourceManager.GetString("Frame_0", resourceCulture);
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
        ///   Looks up a localized string similar to AM.
        /// </summary>
        internal static string LabelAM {
            get {
                return ResourceManager.GetString("LabelAM", resourceCulture);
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
        ///   Looks up a localized string similar to (null).
        /// </summary>
        internal static string LabelNull {
            get {
                return ResourceManager.GetString("LabelNull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PM.
        /// </summary>
        internal static string LabelPM {
            get {
                return ResourceManager.GetString("LabelPM", resourceCulture);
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
        ///   Looks up a localized string similar to The video file has been created..
        /// </summary>
        internal static string MoveGenFinished {
            get {
                return ResourceManager.GetString("MoveGenFinished", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The table has no Date or DateTime field..
        /// </summary>
        internal static string NoDateOrDateTimeFieldInTable {
            get {
                return ResourceManager.GetString("NoDateOrDateTimeFieldInTable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are no frames to play..
        /// </summary>
        internal static string NoFramesToPlay {
            get {
                return ResourceManager.GetString("NoFramesToPlay", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to There are no frames to save..
        /// </summary>
        internal static string NoFramesToSave {
            get {
                return ResourceManager.GetString("NoFramesToSave", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One or more files could not be opened: {0}.
        /// </summary>
        internal static string OneOrMoreFilesCouldNotBeOpened_0 {
            get {
                return ResourceManager.GetString("OneOrMoreFilesCouldNotBeOpened_0", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a table first..
        /// </summary>
        internal static string SelectTableFirst {
            get {
                return ResourceManager.GetString("SelectTableFirst", resourceCulture);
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

        /// <summary>
        ///   Looks up a localized string similar to Frame {0} is not the same size as frame {1}..
        /// </summary>
        internal static string WarningSizeMismatch_0_1 {
            get {
                return ResourceManager.GetString("WarningSizeMismatch_0_1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The map window must be in its normal (not minimised or maximised) state..
        /// </summary>
        internal static string WarningWinNotNormal {
            get {
                return ResourceManager.GetString("WarningWinNotNormal", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Movie {
            get {
                object obj = ResourceManager.GetObject("Movie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
