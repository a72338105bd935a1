/*
 * Adds nothing to IniSetting; its own type is all that sets this font setting apart from other INI
 * settings.
 */
using System.Windows;

namespace QuickSettingsEditor.Model
{
    internal class IniMapInfoFontSetting : IniSetting
    {

        public IniMapInfoFontSetting(string iniFilePath, string description,
            string key, string setting, object defaultValue)
            : base(iniFilePath, description, key, setting, defaultValue)
        {
        }
    }
}
