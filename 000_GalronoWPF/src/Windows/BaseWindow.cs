using System;
using System.ComponentModel;
using System.Configuration;
using System.Windows;
using System.Windows.Interop;
using Galrono.Core.MIController;

namespace Galrono.WPF.Windows
{
    /// <summary>
    /// Base of the tools' WPF windows: the host connection (_mapInfo, set by the derived window),
    /// owned by the host main window once connected, and settings saved to a program's exe.config.
    /// </summary>
    public class BaseWindow : Window
    {
        protected GalronoConnection _mapInfo;
        protected IntPtr _hMapInfoMainWnd = IntPtr.Zero;

        public bool ConnectMapInfo()
        {
            _hMapInfoMainWnd = (IntPtr)Convert.ToInt32(_mapInfo.EvalRaw("SystemInfo(9)"));
            new WindowInteropHelper(this).Owner = _hMapInfoMainWnd;
            return true;
        }

        /// <summary>The name this window is known by in usage statistics.</summary>
        public virtual string GetStatsName()
        {
            return Title;
        }

        /// <summary>
        /// Writes each property of the settings object that the program's exe.config holds in its
        /// appSettings.
        /// </summary>
        public void SaveGalronoSettings(object defaultSettingObject, string executableFilePath)
        {
            string exeConfigPath = executableFilePath.Substring(0, executableFilePath.Length - "exe".Length) + "exe.config";
            if (!System.IO.File.Exists(exeConfigPath))
                return;

            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = exeConfigPath;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            foreach (System.Reflection.PropertyInfo property in defaultSettingObject.GetType().GetProperties())
            {
                KeyValueConfigurationElement element = config.AppSettings.Settings[property.Name];
                TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
                if (element != null && converter.CanConvertTo(typeof(string)))
                    element.Value = converter.ConvertToInvariantString(property.GetValue(defaultSettingObject, null));
            }
            config.Save(ConfigurationSaveMode.Modified);
        }
    }
}
