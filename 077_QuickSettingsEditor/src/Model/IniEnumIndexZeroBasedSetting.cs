/*
 * Enumerated INI setting kept as a zero-based position in ValidValues: reading uses the stored
 * number directly as an index, and saving writes the entry's position.
 */
using System;
using System.Windows;

namespace QuickSettingsEditor.Model
{
    internal class IniEnumIndexZeroBasedSetting : IniSetting
    {
        private object[] _validValues;
        public object[] ValidValues
        {
            get { return _validValues; }
        }

        public IniEnumIndexZeroBasedSetting(string iniFilePath, string description,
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
                // Example: a stored "0" yields ValidValues[0]; a non-numeric, negative or
                // too-large number falls back to the default.
                return _validValues[Convert.ToInt32(v)];
            }
            catch
            {
                return defaultValue;
            }
        }

        protected override void SetValue(string key, string setting, object value)
        {
            // Looks up the inherited _value rather than the value parameter; an entry not in the
            // list is written as "-1".
            int valueIndex = Array.IndexOf(_validValues,_value);
            _iniFile.WriteValue(key, setting, valueIndex.ToString());             
        }
    }
}
