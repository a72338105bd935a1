/*
 * Integer INI setting that exposes a minimum and maximum as MinValue and MaxValue; it turns the
 * default into an int but reads and writes the value itself as plain text.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace QuickSettingsEditor.Model
{
    internal class IniNumericSetting : IniSetting, INotifyPropertyChanged
    {
        private int _minValue;
        private int _maxValue;
        public int MinValue
        {
            get { return _minValue; }
        }
        public int MaxValue
        {
            get { return _maxValue; }
        }

        public IniNumericSetting(string iniFilePath, string description,
            string key, string setting, object defaultValue, int minValue, int maxValue)
            : base(iniFilePath, description, key, setting, defaultValue)
        {
            if (defaultValue!=null && defaultValue.ToString().Length > 0)
            {
                // A non-numeric default throws FormatException from the constructor.
                _defaultValue = Convert.ToInt32(defaultValue);
            }
            _minValue = minValue;
            _maxValue = maxValue;
        }

        protected override object GetValue(string key, string setting, object defaultValue)
        {
            try
            {
                // Returns the text as read, neither parsed nor checked against MinValue or
                // MaxValue.
                return _iniFile.ReadValue(key, setting);
            }
            catch
            {
                return defaultValue;
            }
        }

        protected override void SetValue(string key, string setting, object value)
        {
            // A null value throws NullReferenceException here.
            _iniFile.WriteValue(key, setting, value.ToString());
        }

    }

}
