/*
 * Enumerated INI setting kept as a one-based position in ValidValues: reading maps the stored
 * number to an entry, and saving writes the entry's position plus one.
 */
using System;
using System.Windows;

namespace QuickSettingsEditor.Model
{
    internal class IniEnumIndexOneBasedSetting : IniSetting
    {
        private object[] _validValues;
        public object[] ValidValues
        {
            get { return _validValues; }
        }

        public IniEnumIndexOneBasedSetting(string iniFilePath, string description,
            string key, string setting, object defaultValue, params object[] validValues)
            : base(iniFilePath, description, key, setting, defaultValue)
        {
            _validValues = validValues;
        }

        protected override object GetValue(string key, string setting, object defaultValue)
        {
            try
            {
                object v = _iniFile.ReadValue(key,setting);
                // Example: a stored "1" yields ValidValues[0]; a non-numeric or out-of-range
                // number, including "0", falls back to the default.
                return _validValues[Convert.ToInt32(v) - 1];
            }
            catch
            {
                return defaultValue;
            }
        }

        protected override void SetValue(string key, string setting, object value)
        {
            // Looks up the inherited _value rather than the value parameter; an entry not in the
            // list gives -1, written as "0".
            int valueIndex = Array.IndexOf(_validValues,_value);
            _iniFile.WriteValue(key, setting, (valueIndex+1).ToString());
        }
    }
}
