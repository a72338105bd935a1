/*
 * Adds no behaviour to RegistrySetting; only its distinct type sets directory settings apart.
 */
namespace QuickSettingsEditor.Model
{
    internal class RegistryDirectorySetting : RegistrySetting
    {
        public RegistryDirectorySetting(string description,
            string key, string setting, object defaultValue)
            : base(description, key, setting, defaultValue)
        { }
    }
}
