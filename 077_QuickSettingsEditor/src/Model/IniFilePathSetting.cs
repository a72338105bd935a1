/*
 * INI setting for a file path that also carries a file-dialog filter; WindowSettings passes Filter
 * to its OpenFileDialog when browsing for this setting.
 */
using System.Windows;

namespace QuickSettingsEditor.Model
{
    internal class IniFilePathSetting : IniSetting
    {
        private string _filter;
        public string Filter
        {
            get { return _filter; }
        }
        public IniFilePathSetting(string iniFilePath, string description,
            string key, string setting, object defaultValue, string filter)
            : base(iniFilePath, description, key, setting, defaultValue)
        {
            _filter = filter;
        }
    }
}
