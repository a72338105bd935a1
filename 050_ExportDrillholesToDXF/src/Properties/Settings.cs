namespace ExportDrillholesToDXF.Properties
{
    /// <summary>
    /// The application's settings object, loaded through UtilityForm.LoadGalronoSettings.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized makes this single shared instance serialize access from several threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }
    }
}
