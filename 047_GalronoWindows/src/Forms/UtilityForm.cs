using System;
using System.Configuration;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Xml;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// Base of the utility forms: the Form twin of UtilityControl, with the host connection, the
    /// shared error/warning providers, tool tip and image list, AlertUser, the Galrono settings
    /// files and usage stats.
    /// </summary>
    public class UtilityForm : Form
    {
        protected MIConnection _mapInfo;
        private Galrono.UsageStats.StatsReporter stats = null;

        protected ImageList _imageList;
        protected ErrorProvider _errorProvider;
        protected IntPtr _hMapInfoMainWnd;
        protected ToolTip _toolTip;
        protected ErrorProvider _warningProvider;

        private IContainer components;

        public UtilityForm()
        {
            this.components = new Container();
            this._imageList = new ImageList(this.components);
            this._errorProvider = new ErrorProvider(this.components);
            this._toolTip = new ToolTip(this.components);
            this._warningProvider = new ErrorProvider(this.components);
            this._imageList.TransparentColor = System.Drawing.Color.Silver;
            this._errorProvider.ContainerControl = this;
            this._toolTip.ShowAlways = true;
            this._warningProvider.ContainerControl = this;
        }

        public string CurrentApplicationPath
        {
            get
            {
                return Path.GetDirectoryName(AppDomain.CurrentDomain.FriendlyName);
            }
        }

        /// <summary>
        /// True when the form runs inside the host, which owns it through the window handle it
        /// passes to Show; false when the form's own program started it with Application.Run.
        /// </summary>
        public bool UseOwnerParenting
        {
            get
            {
                return Assembly.GetEntryAssembly() != this.GetType().Assembly;
            }
        }

        private bool _insideMapInfo = false;

        /// <summary>
        /// Keeps the form above the host (and every other window) while true.
        /// </summary>
        public bool OnTopMapInfo
        {
            get { return this.TopMost; }
            set { this.TopMost = value; }
        }

        /// <summary>
        /// While true the form is a child window inside the host's MDI client (or main window
        /// when the host has none); false makes it a free top-level window again.
        /// </summary>
        public bool InsideMapInfo
        {
            get { return _insideMapInfo; }
            set
            {
                IntPtr hParent = IntPtr.Zero;
                if (value)
                {
                    hParent = _mapInfo.GetMDIClientWindow();
                    if (hParent == IntPtr.Zero) hParent = _hMapInfoMainWnd;
                }
                NativeWIN32.SetParent(this.Handle, hParent);
                _insideMapInfo = value;
            }
        }

        /// <summary>Menu handler: the clicked item's check turns OnTopMapInfo on or off.</summary>
        protected void _keepOnTopMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            item.Checked = !item.Checked;
            OnTopMapInfo = item.Checked;
        }

        /// <summary>Menu handler: the clicked item's check turns InsideMapInfo on or off.</summary>
        protected void _showInsideMapInfoMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            item.Checked = !item.Checked;
            InsideMapInfo = item.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns true whenever InitConnection and GetMainWindow return without throwing.
        /// </summary>
        public bool ConnectMapInfo()
        {
            _mapInfo.InitConnection("");

            _hMapInfoMainWnd = _mapInfo.GetMainWindow();

            return true;
        }

        public bool ConnectMapInfo(bool ensureGalronoShellRunning)
        {
            _mapInfo.InitConnection(ensureGalronoShellRunning);

            _hMapInfoMainWnd = _mapInfo.GetMainWindow();

            return true;
        }

        private delegate void BoolStringInvoker( string value );

        public void AlertUser( string message )
        {
            if ( this.InvokeRequired == true )
            {
                this.Invoke( new BoolStringInvoker( AlertUser ), message );
                return;
            }

            MessageBox.Show( this, message, GetProductName() );
        }

        public static string GetProductName()
        {
            return UtilityControl.GetProductName();
        }

        public DialogResult AlertUser( string message, MessageBoxButtons buttons )
        {
            return MessageBox.Show( this, message, GetProductName(), buttons );
        }
        public DialogResult AlertUser( string message, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return MessageBox.Show( this, message, GetProductName(), buttons, icon );
        }
        public DialogResult AlertUser( string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return MessageBox.Show( this, message, caption, buttons, icon );
        }

        public static void AlertUser( Control control, string message )
        {
            UtilityControl.AlertUser( control, message );
        }
        public static DialogResult AlertUser( Control control, string message, MessageBoxButtons buttons )
        {
            return UtilityControl.AlertUser( control, message, buttons );
        }
        public static DialogResult AlertUser( Control control, string message, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return UtilityControl.AlertUser( control, message, buttons, icon );
        }
        public static DialogResult AlertUser( Control control, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            return UtilityControl.AlertUser( control, message, caption, buttons, icon );
        }

        /// <summary>
        /// Usage stats run from load to close, as in UtilityControl.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            stats = Galrono.UsageStats.StatsReporter.StartNew(_mapInfo, GetProductName());
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (stats != null)
            {
                stats.Stop();
                stats = null;
            }
            base.OnFormClosed(e);
        }

        Dictionary<string, string> _SettingDic = new Dictionary<string, string>();

        public void LoadGalronoSettings(object defaultSettingObject)
        {
            LoadGalronoSettings2(defaultSettingObject, AppDomain.CurrentDomain.FriendlyName);
        }

        public void LoadGalronoSettings2(object defaultSettingObject, string executableFilePath)
        {
            string fileName = executableFilePath;
            // The last three characters are replaced, not appended to. For example, "Tool.exe"
            // gives "Tool." + "exe.config" = "Tool.exe.config". A name ending in anything but
            // "exe" still gets "exe.config", so "Tool.dll" gives "Tool.exe.config".
            string exeConfigPath = fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config";
            if (!System.IO.File.Exists(exeConfigPath))
                return;

            System.Configuration.ExeConfigurationFileMap map = new System.Configuration.ExeConfigurationFileMap();
            map.ExeConfigFilename = exeConfigPath;
            System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(map, System.Configuration.ConfigurationUserLevel.None);

            foreach (System.Configuration.KeyValueConfigurationElement kvpElement in config.AppSettings.Settings)
            {
                // Add throws on a key already present, so appSettings can be loaded only once into
                // a given dictionary.
                _SettingDic.Add(kvpElement.Key, kvpElement.Value);
            }

            // Order sets precedence. First come shipped appSettings, then shipped userSettings,
            // then the per-user file. The later sources use the indexer, so their values replace
            // earlier ones.
            UtilityControl.LoadUserSettingsSection(config, _SettingDic);

            string configDirPath = GetCurrentUserConfigDirectory();

            // The per-user directory is created even when no per-user file exists yet.
            if (!Directory.Exists(configDirPath))
                Directory.CreateDirectory(configDirPath);

            System.IO.FileInfo fInfo = new System.IO.FileInfo(fileName);
            // The extension is dropped and ".config" is appended. For example, "Tool.exe" gives
            // "Tool.config" inside the per-user directory.
            string exeConfigName = fInfo.Name.Substring(0, fInfo.Name.Length - fInfo.Extension.Length) + ".config";
            exeConfigPath = Path.Combine(configDirPath, exeConfigName);

            if (System.IO.File.Exists(exeConfigPath))
            {
                ExeConfigurationFileMap map2 = new ExeConfigurationFileMap();
                map2.ExeConfigFilename = exeConfigPath;
                Configuration config2 = ConfigurationManager.OpenMappedExeConfiguration(map2, ConfigurationUserLevel.None);

                UtilityControl.LoadUserSettingsSection(config2, _SettingDic);
            }

            System.Type defaultSettingType = defaultSettingObject.GetType();

            System.Reflection.PropertyInfo[] properties;
            properties = defaultSettingType.GetProperties();

            // Properties are matched by exact name. Those with no entry, or no converter from
            // string, keep the values the caller set. Conversion uses the invariant culture, so
            // stored numbers and dates are independent of the user's locale.
            for (int i = 0, j = properties.Length; i < j; i++)
            {
                if (_SettingDic.ContainsKey(properties[i].Name))
                {
                    Type propType = properties[i].PropertyType;
                    TypeConverter converter = TypeDescriptor.GetConverter(propType);

                    if (converter != null && converter.CanConvertFrom(typeof(string)))
                    {
                        properties[i].SetValue(defaultSettingObject, converter.ConvertFromInvariantString(_SettingDic[properties[i].Name]), new object[0]);
                    }
                }
            }
        }

        private String GetCurrentUserConfigDirectory()
        {
            String appName = _mapInfo.ShellName();

            String userIniPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Galrono\\" + appName + ".ini");

            IniFile ini = new IniFile(userIniPath);

            // The INI file under the roaming application data folder may redirect the config
            // directory. When that value is missing or empty, the directory falls back to a folder
            // named after the shell under the same root.
            String userConfigDir = ini.ReadValue("Directories", "Discover Config Directory");
            if (string.IsNullOrEmpty(userConfigDir))
            {
                // Use default config directory
                userConfigDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Galrono\\" + appName);
            }

            return userConfigDir;
        }

        public void SaveGalronoSettings(object defaultSettingObject)
        {
            System.Type defaultSettingType = defaultSettingObject.GetType();

            System.Reflection.PropertyInfo[] properties;
            properties = defaultSettingType.GetProperties();

            for (int i = 0, j = properties.Length; i < j; i++)
            {
                if (_SettingDic.ContainsKey(properties[i].Name))
                {
                    Type propType = properties[i].PropertyType;
                    TypeConverter converter = TypeDescriptor.GetConverter(propType);

                    if (converter != null && converter.CanConvertTo(typeof(string)))
                    {
                        _SettingDic[properties[i].Name] = converter.ConvertToInvariantString(properties[i].GetValue(defaultSettingObject, new object[0]));
                    }
                }
            }

            string fileName = AppDomain.CurrentDomain.FriendlyName;
            string exeConfigPath = fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config";
            if (!System.IO.File.Exists(exeConfigPath))
                return;


            string configDirPath = GetCurrentUserConfigDirectory();

            if (!Directory.Exists(configDirPath))
                Directory.CreateDirectory(configDirPath);

            System.IO.FileInfo fInfo = new System.IO.FileInfo(fileName);
            string exeConfigName = fInfo.Name.Substring(0, fInfo.Name.Length - fInfo.Extension.Length) + ".config";
            exeConfigPath = Path.Combine(configDirPath, exeConfigName);

            // The user file is overwritten with the shipped config on every save. Only
            // userSettings values are then reapplied, so any other edits in the user file are
            // lost.
            System.IO.File.Copy(fileName.Substring(0, fileName.Length - "exe".Length) + "exe.config", exeConfigPath, true);

            ExeConfigurationFileMap map2 = new ExeConfigurationFileMap();
            map2.ExeConfigFilename = exeConfigPath;
            Configuration config2 = ConfigurationManager.OpenMappedExeConfiguration(map2, ConfigurationUserLevel.None);

            UtilityControl.SaveUserSettingsSection(config2, _SettingDic);

            config2.Save(ConfigurationSaveMode.Full);
        }

    }
}
