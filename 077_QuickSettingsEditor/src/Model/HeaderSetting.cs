/*
 * Read-only ISetting used as a heading: its name is wrapped in BoldName, writes to Value are
 * discarded, Save does nothing and reports success, and only Grouping can change after
 * construction. OffsetX is stored as given.
 */
namespace QuickSettingsEditor.Model
{
    internal class HeaderSetting : ISetting
    {
        private int _offsetX;
        private BoldName _settingName;
        private string _value;
        private string _description;
        private string _grouping;
        public int OffsetX
        {
            get { return _offsetX; }
        }

        public ISettingName SettingName
        {
            get { return _settingName; }
        }

        public object Value
        {
            get { return _value; }
            // Assignments are dropped, so Value always returns the constructor's settingValue.
            set { }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Grouping { get { return _grouping; } set { _grouping = value; } }

        public bool Save()
        {
            return true;
        }

        public HeaderSetting(string settingName, string settingValue, string description, int offsetX)
        {
            _settingName = new BoldName(settingName);
            _value = settingValue;
            _description = description;
            _offsetX = offsetX;
        }
    }
}
