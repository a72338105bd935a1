/*
 * Holds a setting's display name, set once at construction and exposed read-only as an
 * ISettingName.
 */
namespace QuickSettingsEditor.Model
{
    public class BoldName : ISettingName
    {
        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public BoldName(string name)
        {
            _name = name;
        }
    }
}
