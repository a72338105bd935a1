/*
 * Wraps a name string given at construction and exposes it read-only; IniSetting uses it for
 * names.
 */
namespace QuickSettingsEditor.Model
{
    public class NormalName : ISettingName
    {
        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public NormalName(string name)
        {
            _name = name;
        }
    }
}
