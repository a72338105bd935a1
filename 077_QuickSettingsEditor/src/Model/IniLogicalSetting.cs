/*
 * Boolean INI setting written as the text TRUE or FALSE and read back ignoring case, with its
 * default turned into a bool by the constructor.
 */
using System;
using System.Windows;

namespace QuickSettingsEditor.Model
{
    internal class IniLogicalSetting : IniSetting
    {
        public IniLogicalSetting(string iniFilePath, string description,
            string key, string setting, object defaultValue)
            : base(iniFilePath, description, key, setting, defaultValue)
        {
            // Only "TRUE" in any case becomes true; any other non-empty default becomes false, and
            // a null or empty default stays as the base class stored it.
            if (defaultValue!=null && defaultValue.ToString().Length > 0)
            {
                if (defaultValue.ToString().ToUpper() == "TRUE")
                {
                    _defaultValue = true;
                }
                else             
                {
                    _defaultValue = false;
                }
            }
        }

        protected override object GetValue(string key, string setting, object defaultValue)
        {
            try
            {
                string v = _iniFile.ReadValue(key,setting).ToUpper();
                // Any other text, including an empty string, reads as false.
                if (v == "TRUE")
                {
                    return true;
                }
                return false;
            }
            catch
            {
                // The default is returned as an int here, so true gives 1 and false or null gives
                // 0.
                return Convert.ToInt32(defaultValue);
            }
        }

        protected override void SetValue(string key, string setting, object value)
        {
            // A value that is not a bool throws InvalidCastException.
            if ( ((bool)value) == true)
            {
                _iniFile.WriteValue(key, setting, "TRUE");
            }
            else
            {
                _iniFile.WriteValue(key, setting, "FALSE");
            }
        }
    }
}
