/*
 * Names shared by the update check: the UPDATE_ values are read and written through RegAccess
 * under the per-user settings key, and BUILD_KEY is read from the machine-wide key.
 */
namespace CheckForUpdates
{
    public class Constants
    {
        public const string UPDATE_LAST_DISPLAY_VERSION = "UpdateLastDisplayVersion";
        public const string UPDATE_CHECK_DATE = "UpdateCheckDate";
        public const string UPDATE_DISPLAY_DATE = "UpdateDisplayDate";
        public const string UPDATE_CHECK_FREQUENCY = "UpdateCheckFrequency";
        public const string UPDATE_FORCE_DISPLAY_FREQUENCY = "UpdateForceDisplayFrequency";
        public const string BUILD_KEY = "Build";
        /// <summary>
        /// Compared against ProgName after ToUpper, so any casing of the argument matches.
        /// </summary>
        public const string DISCOVER = "DISCOVER";
        public const string INSTALLATION_TYPE = "InstallationType";
    }
}
