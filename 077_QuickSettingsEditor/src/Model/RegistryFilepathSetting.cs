/*
 * Adds no behaviour to RegistrySetting; only its distinct type sets file-path settings apart.
 */
namespace QuickSettingsEditor.Model
{
    internal class RegistryFilePathSetting : RegistrySetting
    {
        public RegistryFilePathSetting(string description,
            string key, string setting, object defaultValue)
            : base(description, key, setting, defaultValue)
        { }
    }
}
