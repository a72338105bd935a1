/*
 * Represents one value stored in an INI file, identified by a key and a setting name. Value reads
 * the file only on first access through GetValue and caches the result; if the read throws, the
 * default is used instead. Assigning Value marks the setting as changed and raises
 * PropertyChanged. Save writes back through SetValue only when a change is pending. Subclasses can
 * override these steps.
 */
using Galrono;
using System.ComponentModel;

namespace QuickSettingsEditor.Model
{
    internal class IniSetting : ISetting, INotifyPropertyChanged
    {
        protected IniFile _iniFile;

        private ISettingName _settingName;
        private string _grouping;

        protected string _key;
        protected string _setting;

        protected object _defaultValue;
        protected object _value;

        protected bool _changed;

        public ISettingName SettingName => _settingName;

        /// <summary>
        /// Key and setting joined by a backslash, e.g. "Video" and "Width" give "Video\Width".
        /// </summary>
        public string Description => $"{_key}\\{_setting}";

        public string Grouping
        {
            get { return _grouping; }
            set { _grouping = value; }
        }

        public virtual object Value
        {
            get
            {
                // A null cache means not yet read, so if the read yields null, every later get
                // reads the file again.
                if (_value == null)
                {
                    _value = GetValue(_key, _setting, _defaultValue);
                }

                return _value;
            }
            set
            {
                // Compares object references, so a boxed value equal to the current one still
                // counts as a change.
                if (value != _value)
                {
                    _changed = true;
                    _value = value;

                    Notify("Value");
                }
            }
        }

        public IniSetting(string iniFilePath, string settingName, string key, string setting, object defaultValue)
        {
            _iniFile = new IniFile(iniFilePath);
            _settingName = new NormalName(settingName);

            _key = key;
            _setting = setting;
            _defaultValue = defaultValue;
        }

        protected virtual object GetValue(string key, string setting, object defaultValue)
        {
            try
            {
                return _iniFile.ReadValue(key, setting);
            }
            catch
            {
                return defaultValue;
            }
        }

        protected virtual void SetValue(string key, string setting, object value)
        {
            // The value is written as its ToString() text.
            _iniFile.WriteValue(key, setting, value.ToString());
        }

        public virtual bool Save()
        {
            if (_changed)
            {
                SetValue(_key, _setting, _value);
                // Cleared only after SetValue returns, so if the write throws, the change stays
                // pending for the next Save.
                _changed = false;
            }

            // Reports true whether or not anything was written.
            return true;
        }

        #region Property Notify
        public event PropertyChangedEventHandler PropertyChanged;
        internal void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }
}
