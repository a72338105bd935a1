/*
 * Adds nothing to IniSetting; its own type is all that sets this brush setting apart from other
 * INI settings.
 */
using System.Windows;

namespace QuickSettingsEditor.Model
{
    internal class IniMapInfoBrushSetting : IniSetting
    {

        public IniMapInfoBrushSetting(string iniFilePath, string description,
            string key, string setting, object defaultValue)
            : base(iniFilePath, description, key, setting, defaultValue)
        {
        }
    }
}
