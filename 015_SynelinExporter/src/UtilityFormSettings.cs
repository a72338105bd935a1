using System.ComponentModel;
using System.Configuration;
using System.IO;
using Galrono.Windows.Forms;

namespace SynelinExporter
{
    /// <summary>
    /// UtilityForm has no LoadGalronoSettings2 (its twin UtilityControl has); until it has, this
    /// reads the settings of the program at executableFilePath (the host runs the forms, so the
    /// running exe is not this program): appSettings, then userSettings, of its exe.config.
    /// </summary>
    internal static class UtilityFormSettings
    {
        public static void LoadGalronoSettings2(this UtilityForm form, object defaultSettingObject, string executableFilePath)
        {
            string exeConfigPath = executableFilePath + ".config";
            if (!File.Exists(exeConfigPath))
                return;

            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = exeConfigPath;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

            var values = new System.Collections.Generic.Dictionary<string, string>();
            foreach (KeyValueConfigurationElement kvp in config.AppSettings.Settings)
                values[kvp.Key] = kvp.Value;
            ConfigurationSectionGroup userSettings = config.SectionGroups["userSettings"];
            if (userSettings != null)
            {
                foreach (ConfigurationSection section in userSettings.Sections)
                {
                    ClientSettingsSection clientSection = section as ClientSettingsSection;
                    if (clientSection == null)
                        continue;
                    foreach (SettingElement setting in clientSection.Settings)
                        values[setting.Name] = setting.Value.ValueXml.InnerText;
                }
            }

            foreach (var property in defaultSettingObject.GetType().GetProperties())
            {
                TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
                if (values.ContainsKey(property.Name) && property.CanWrite && converter.CanConvertFrom(typeof(string)))
                    property.SetValue(defaultSettingObject, converter.ConvertFromInvariantString(values[property.Name]), null);
            }
        }
    }
}
