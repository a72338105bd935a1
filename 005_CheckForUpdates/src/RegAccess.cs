using System;
using Microsoft.Win32;


namespace CheckForUpdates
{
    /// <summary>
    /// Reads and writes string values under the per-user DiscoverBase key.
    /// </summary>
    public class RegAccess
    {

        /// <summary>
        /// Make sure a value exists in the registry before accessing it, if not it is created. The
        /// value is returned either way.
        /// </summary>
        /// <param name="valueName">The name of the value to find or create.</param>
        /// <param name="initialvalue">The initial value to use if the registry value does not exist.</param>
        public static string ensureRegistrySet(string valueName, string initialvalue)
        {
            String registryPath = CheckForUpdates.Properties.Settings.Default.DiscoverBase;
            Object regValue = null;
            // The key is opened for writing and must already exist; OpenSubKey returns null when
            // it does not, and the next line then throws.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryPath, true);
            regValue = rk.GetValue(valueName);
            if (regValue == null)
            {
                rk.SetValue(valueName, initialvalue);
                // A seeded default is returned as given, so callers parse it the same way as a
                // stored value.
                regValue = initialvalue.ToString();
            }
            return regValue.ToString();
        }

        /// <summary>
        /// Sets a value in the registry.
        /// </summary>
        /// <param name="valueName">The value to update</param>
        /// <param name="newValue">The new value</param>
        public static void updateRegValue(string valueName, string newValue)
        {
            String registryPath = CheckForUpdates.Properties.Settings.Default.DiscoverBase;
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryPath, true);
            rk.SetValue(valueName, newValue);
        }
    }


}
