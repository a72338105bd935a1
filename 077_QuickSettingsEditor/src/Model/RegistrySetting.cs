/*
 * ISetting backed by one registry value: Value reads it on first access, the setter records edits,
 * and Save writes only edited values, converted to the type already stored there.
 */
using System;
using Microsoft.Win32;

namespace QuickSettingsEditor.Model
{
    internal class RegistrySetting : ISetting
    {
        private ISettingName _settingName;
        private string _grouping;
        private string _key;
        private string _setting;
        private object _defaultValue;
        private object _value;
        private bool _changed;

        #region ISetting Members

        public ISettingName SettingName
        {
            get { return _settingName; }
        }

        public string Description 
        {
            // Example: key "HKEY_CURRENT_USER\Software\App" and setting "Path" give
            // "HKEY_CURRENT_USER\Software\App\Path".
            get { return string.Format("{0}\\{1}", _key, _setting); }
        }

        public string Grouping 
        { 
            get { return _grouping; }
            set { _grouping = value; }
        }

        public object Value
        {
            get
            {
                // A null result, as when the key does not exist, leaves _value null, so the next
                // read queries the registry again.
                if (_value == null)
                {
                    // initial value unknown so that need to get current one
                    _value = GetValue(_key, _setting, _defaultValue);
                }
                return _value;
            }
            set
            {
                // This compares references, so an equal string or number from a new object still
                // marks the setting changed.
                if (value != _value)
                {
                    _changed = true;
                    _value = value;
                }
            }
        }

        public RegistrySetting(string settingName,
            string key, string setting, object defaultValue)
        {
            _settingName = new NormalName(settingName);
            _key = key;
            _setting = setting;
            _defaultValue = defaultValue;
        }

        protected virtual object GetValue(string key, string setting, object defaultValue)
        {
            return Registry.GetValue(key, setting, defaultValue);
        }

        protected virtual void SetValue(string key, string setting, object value)
        {
            object currentValue = GetValue(key, setting, null);
            if (currentValue != null)
            {
                // Example: a stored DWORD 5 and a new string "7" become int 7, so the value stays
                // a DWORD; a value that cannot convert throws out of Save.
                value = Convert.ChangeType(value, currentValue.GetType());
            }
            Registry.SetValue(key, setting, value);
        }

        public virtual bool Save()
        {
            if (_changed)
            {
                SetValue(_key, _setting, _value);
                // Cleared only after the write succeeds, so a write that throws leaves the setting
                // marked for the next Save.
                _changed = false;
            }
            return true;
        }
        #endregion
    }
}
