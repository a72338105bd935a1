/*
 * INI setting that also holds its allowed values as ValidValues; it overrides no read or write, so
 * values go through IniSetting as they are.
 */
namespace QuickSettingsEditor.Model
{
    internal class IniEnumSetting : IniSetting
    {
        private object[] _validValues;
        public object[] ValidValues
        {
            get { return _validValues; }
        }

        public IniEnumSetting(string iniFilePath, string description,
            string key, string setting, object defaultValue, params object[] validValues)
            : base(iniFilePath, description, key, setting, defaultValue)
        {
            _validValues = validValues;
        }
    }
}
