namespace GridColouring
{
    /// <summary>
    /// A strongly-typed resource class for the strings in Resource.resx.
    /// </summary>
    internal class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("GridColouring.Resource", typeof(Resource).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        ///   Looks up a localized string similar to None of the breaks use automatic colours. Change all breaks to automatic colours?.
        /// </summary>
        internal static string AskChangeToAutomatic
        {
            get { return ResourceManager.GetString("AskChangeToAutomatic", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatic Colour.
        /// </summary>
        internal static string AutomaticColour
        {
            get { return ResourceManager.GetString("AutomaticColour", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The maximum value to colour is larger than the maximum cell value of the grid..
        /// </summary>
        internal static string CellValueTooLarge
        {
            get { return ResourceManager.GetString("CellValueTooLarge", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The minimum value to colour is smaller than the minimum cell value of the grid..
        /// </summary>
        internal static string CellValueTooSmall
        {
            get { return ResourceManager.GetString("CellValueTooSmall", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Clear.
        /// </summary>
        internal static string Clear
        {
            get { return ResourceManager.GetString("Clear", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current Settings.
        /// </summary>
        internal static string CurrentSettings
        {
            get { return ResourceManager.GetString("CurrentSettings", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom Settings.
        /// </summary>
        internal static string CustomSettings
        {
            get { return ResourceManager.GetString("CustomSettings", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Equalization Percentage.
        /// </summary>
        internal static string EqualizationPercentage
        {
            get { return ResourceManager.GetString("EqualizationPercentage", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Equalization Percentile.
        /// </summary>
        internal static string EqualizationPercentile
        {
            get { return ResourceManager.GetString("EqualizationPercentile", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The high clip must be between 0 and 100..
        /// </summary>
        internal static string ErrorHightClipRange
        {
            get { return ResourceManager.GetString("ErrorHightClipRange", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to load the colour table {0}..
        /// </summary>
        internal static string ErrorLUTLoad
        {
            get { return ResourceManager.GetString("ErrorLUTLoad", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to load the settings file .
        /// </summary>
        internal static string ErrorLoadSettings
        {
            get { return ResourceManager.GetString("ErrorLoadSettings", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error loading the colour table..
        /// </summary>
        internal static string ErrorLoadingColourTable
        {
            get { return ResourceManager.GetString("ErrorLoadingColourTable", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The low clip must be less than the high clip..
        /// </summary>
        internal static string ErrorLowClipGreaterThanHighClip
        {
            get { return ResourceManager.GetString("ErrorLowClipGreaterThanHighClip", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The low clip must be between 0 and 100..
        /// </summary>
        internal static string ErrorLowClipRange
        {
            get { return ResourceManager.GetString("ErrorLowClipRange", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to A histogram is needed to generate breaks or automatic colours. Recompute the histogram first..
        /// </summary>
        internal static string ErrorNoHistToGenerate
        {
            get { return ResourceManager.GetString("ErrorNoHistToGenerate", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter a number..
        /// </summary>
        internal static string ErrorNotNumber
        {
            get { return ResourceManager.GetString("ErrorNotNumber", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to set the colour inflections of the grid..
        /// </summary>
        internal static string ErrorUnableToSetInflections
        {
            get { return ResourceManager.GetString("ErrorUnableToSetInflections", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter a value between {0} and {1}..
        /// </summary>
        internal static string ErrorValidRange_0_1
        {
            get { return ResourceManager.GetString("ErrorValidRange_0_1", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The colour table editor (LUTEditor.exe) was not found..
        /// </summary>
        internal static string LUTEditorNotFoundLabel
        {
            get { return ResourceManager.GetString("LUTEditorNotFoundLabel", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Colour.
        /// </summary>
        internal static string LabelColorColumn
        {
            get { return ResourceManager.GetString("LabelColorColumn", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        internal static string LabelCountColumn
        {
            get { return ResourceManager.GetString("LabelCountColumn", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        internal static string LabelCountColumnHeaderText
        {
            get { return ResourceManager.GetString("LabelCountColumnHeaderText", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt;Current&gt;.
        /// </summary>
        internal static string LabelItemCurrentLUT
        {
            get { return ResourceManager.GetString("LabelItemCurrentLUT", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentage.
        /// </summary>
        internal static string LabelPercentageColumn
        {
            get { return ResourceManager.GetString("LabelPercentageColumn", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt; %.
        /// </summary>
        internal static string LabelPercentageColumnHeaderText
        {
            get { return ResourceManager.GetString("LabelPercentageColumnHeaderText", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile.
        /// </summary>
        internal static string LabelPercentileColumn
        {
            get { return ResourceManager.GetString("LabelPercentileColumn", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt; Percentile.
        /// </summary>
        internal static string LabelPercentileColumnHeaderText
        {
            get { return ResourceManager.GetString("LabelPercentileColumnHeaderText", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        internal static string LabelValueColumn
        {
            get { return ResourceManager.GetString("LabelValueColumn", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to &lt; Value.
        /// </summary>
        internal static string LabelValueColumnHeaderText
        {
            get { return ResourceManager.GetString("LabelValueColumnHeaderText", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear Percentage.
        /// </summary>
        internal static string LinearPercentage
        {
            get { return ResourceManager.GetString("LinearPercentage", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear Percentile.
        /// </summary>
        internal static string LinearPercentile
        {
            get { return ResourceManager.GetString("LinearPercentile", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mean Breaks.
        /// </summary>
        internal static string MeanBreaks
        {
            get { return ResourceManager.GetString("MeanBreaks", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modify Grid Display.
        /// </summary>
        internal static string ModifyGridDisplay
        {
            get { return ResourceManager.GetString("ModifyGridDisplay", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Natural Breaks.
        /// </summary>
        internal static string NaturalBreaks
        {
            get { return ResourceManager.GetString("NaturalBreaks", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentage Breaks.
        /// </summary>
        internal static string PercentageBreaks
        {
            get { return ResourceManager.GetString("PercentageBreaks", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentage Levels.
        /// </summary>
        internal static string PercentageLevels
        {
            get { return ResourceManager.GetString("PercentageLevels", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile Breaks.
        /// </summary>
        internal static string PercentileBreaks
        {
            get { return ResourceManager.GetString("PercentileBreaks", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentile Levels.
        /// </summary>
        internal static string PercentileLevels
        {
            get { return ResourceManager.GetString("PercentileLevels", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transparency ({0}%).
        /// </summary>
        internal static string StatusTransparency_0
        {
            get { return ResourceManager.GetString("StatusTransparency_0", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Standard Deviation Breaks.
        /// </summary>
        internal static string StdDevBreaks
        {
            get { return ResourceManager.GetString("StdDevBreaks", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use Automatic Colours.
        /// </summary>
        internal static string UseAutomatic
        {
            get { return ResourceManager.GetString("UseAutomatic", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value Breaks.
        /// </summary>
        internal static string ValueBreaks
        {
            get { return ResourceManager.GetString("ValueBreaks", Culture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value Levels.
        /// </summary>
        internal static string ValueLevels
        {
            get { return ResourceManager.GetString("ValueLevels", Culture); }
        }
    }
}
