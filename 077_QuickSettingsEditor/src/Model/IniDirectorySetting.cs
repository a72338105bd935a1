/*
 * Adds no behaviour to IniSetting; only its distinct type sets it apart from other INI settings.
 */
namespace QuickSettingsEditor.Model
{
    internal class IniDirectorySetting : IniSetting
    {
        public IniDirectorySetting(string iniFilePath, string description,
            string key, string setting, object defaultValue)
            : base(iniFilePath, description, key, setting, defaultValue)
        { }
    }
}
