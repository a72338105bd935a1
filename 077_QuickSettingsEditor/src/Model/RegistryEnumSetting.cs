/*
 * Registry setting that also carries its allowed values as ValidValues; it overrides no read or
 * write, so values go through RegistrySetting unchanged.
 */
namespace QuickSettingsEditor.Model
{
    internal class RegistryEnumSetting : RegistrySetting
    {
        private object[] _validValues;
        public object[] ValidValues
        {
            get { return _validValues; }
        }

        public RegistryEnumSetting(string description,
            string key, string setting, object defaultValue, params object[] validValues)
            : base(description, key, setting, defaultValue)
        {
            _validValues = validValues;
        }
    }
}
