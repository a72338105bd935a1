using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.Security.Principal;
using Galrono;

namespace Intialize
{
    /// <summary>
    /// Per-user first-run setup for one product: registry paths, profile folders, shared files,
    /// MapInfo add-ins and 3D viewer COM registration.
    /// </summary>
    class Program
    {
        public static string Product;
        public static string HKLM_Product;
        public static string HKLM_Product3D;
        public static string HKCU_Product;
        public static string UserSettingsDir;
        public static string UserConfigDir;
        public static string UserTempDir;
        public static string UserMapShopDir;
        public static string UserTenementDir;
        public static string UserPicklistDir;
        public static string Version;
        public static string Version_build;
        public static string InstallDir;
        public static string SecurityDir;
        public static string init_version;
        public static string InstallDir3D;
        public static string InstallDir3Dexe;
        public static int InstallType;

        /// <summary>
        /// HKLM Registry location for all Galrono software in the SOFTWARE\Galrono Registry Key
        /// </summary>
        /// <remarks>Will only be created if Galrono software is installed</remarks>
        public static string HKLM_Galrono
        {
            // OpenSubKey returns null when the key is absent, so this getter throws rather than
            // returning null.
            get
            {
                return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galrono", false).ToString();
            }
        }

        /// <summary>
        /// HKLM Registry location for Galrono software in the SOFTWARE\Galrono\Common Registry Key
        /// </summary>
        /// <remarks>Will only be created if Galrono software is installed</remarks>
        public static string HKLM_Common
        {
            get
            {
                return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galrono\Common", false).ToString();
            }
        }

        /// <summary>
        /// HKLM Registry location for MapInfo Pro in the SOFTWARE\MapInfo\MapInfo\Professional Registry Key
        /// </summary>
        /// <remarks>Will only be created if MapInfo Pro is installed</remarks>
        public static string HKLM_MapInfo
        {
            get
            {
                return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MapInfo\MapInfo\Professional", false).ToString();
            }
        }

        /// <summary>
        /// HKCU Registry location for Galrono Common settings in the SOFTWARE\Galrono\Common Registry Key
        /// </summary>
        public static string HKCU_Common
        {
            get
            {
                // CreateSubKey makes the key when missing, so these HKCU getters do not throw on a
                // fresh profile.
                return Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Galrono\Common").ToString();
            }
        }

        /// <summary>
        /// HKCU Registry location for Galrono Common settings in the SOFTWARE\Galrono\Shared Registry Key
        /// </summary>
        public static string HKCU_Shared
        {
            get
            {
                return Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Galrono\Shared").ToString();
            }
        }

        /// <summary>
        /// HKCU Registry location for MapInfo Pro in the SOFTWARE\MapInfo\MapInfo\Professional Registry Key
        /// </summary>
        public static string HKCU_MapInfo
        {
            get
            {
                return Registry.CurrentUser.CreateSubKey(@"SOFTWARE\MapInfo\MapInfo\Professional").ToString();
            }
        }

        /// <summary>
        /// User's Application Data directory in the current user's profile.
        /// </summary>
        public static string Appdatadir
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }
        }

        static void Main(string[] args)
        {
            // Determines the Galrono software to find the information from the Windows registry
            if (args.Length == 0)
            {
                DirectoryInfo full = new DirectoryInfo(Directory.GetCurrentDirectory());
                // Without an argument the product is taken from the working folder name, so the
                // tool must be started from the product folder.
                Product = full.Name.ToString();
            }

            else
                Product = args[0];

            try
            {
                // OpenSubKey returns null for a missing key, so ToString throws and lands in the
                // catch, which reports a bad install.
                HKLM_Product = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galrono\" + Product, false).ToString();

                if (Product == "Discover")
                {
                    HKLM_Product3D = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galrono\Discover 3D", false).ToString();
                }
                else if (Product == "Engage3D")
                {
                    HKLM_Product3D = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galrono\" + Product, false).ToString();
                }
                else if (Product == "Engage")
                {
                    HKLM_Product3D = null;
                }
            }
            catch
            {
                MessageBox.Show(@"Error: This product (" + Product + ") does not appear to have installed correctly.");
                return;
            }

            try
            {
                // CreateSubKey opens or creates the user's key; the key's full name string is kept
                // for later GetValue and SetValue calls.
                HKCU_Product = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Galrono\" + Product).ToString();

                UserSettingsDir = Path.Combine(Appdatadir, "Galrono", Product);
                if (!Directory.Exists(UserSettingsDir))
                    Directory.CreateDirectory(UserSettingsDir);

                UserConfigDir = Path.Combine(Appdatadir, "Galrono", Product, "Config");
                if (!Directory.Exists(UserConfigDir))
                    Directory.CreateDirectory(UserConfigDir);

                UserTempDir = Path.Combine(Appdatadir, "Galrono", Product, "Temp");
                if (!Directory.Exists(UserTempDir))
                    Directory.CreateDirectory(UserTempDir);

                UserMapShopDir = Path.Combine(Appdatadir, "Galrono", Product, "MapShop");
                if (!Directory.Exists(UserMapShopDir))
                    Directory.CreateDirectory(UserMapShopDir);

                if (Product == "Discover")
                {
                    UserTenementDir = Path.Combine(Appdatadir, "Galrono", Product, "Tenements");
                    if (!Directory.Exists(UserTenementDir))
                        Directory.CreateDirectory(UserTenementDir);

                    UserPicklistDir = Path.Combine(Appdatadir,"Galrono", Product, "Picklists");
                    if (!Directory.Exists(UserPicklistDir))
                        Directory.CreateDirectory(UserPicklistDir);
                }
            }
            catch
            {
                MessageBox.Show(@"Error: Unable to write to this current user's profile.");
                return;
            }

            try
            {
                Version = (string)Registry.GetValue(HKLM_Product, "Version", "0.0.0");

                Version_build = (string)Registry.GetValue(HKLM_Product, "Build", "0.0.0");

                InstallDir = (string)Registry.GetValue(HKLM_Product, "Installation", null);

                // Used as the root of the Web Sync add-in path when the key has no value.
                SecurityDir = (string)Registry.GetValue(HKLM_Galrono, "SecurityDirectory", @"C:\Program Files\Galrono\");

                if (HKLM_Product3D != null)
                {
                    InstallDir3D = (string)Registry.GetValue(HKLM_Product3D, "Installation", null);
                    InstallDir3Dexe = (string)Registry.GetValue(HKLM_Product3D, "ProgramPath", null);
                }

                if (Product == "Discover")
                    InstallType = (int)Registry.GetValue(HKLM_Product, "InstallationType", 0);

            }
            catch
            {
                MessageBox.Show(@"Error: This" + Product + " does not appeared to be installed correctly.");
                return;
            }

            //Fetch Initialized version
            init_version = (string)Registry.GetValue(HKCU_Product, "Initialized", "0.0.0");

            string IniFileBase = Path.Combine(InstallDir, Product + ".ini");
            string IniFileUser = Path.Combine(UserSettingsDir, Product + ".ini");

            // Writes the user ini, so the program folder entry is refreshed on every run, not only
            // on setup runs.
            IniFile ini_user = new IniFile(IniFileUser);
            ini_user.WriteValue("Directories", Product + " Program Files Directory", InstallDir);
            MIConnection _mapInfo = new MIConnection(false);
            IniFile ini = null;

            // Verify if it's needed to initialize
            _mapInfo.InitConnection(false);
            // Records whether setup ran, so the usage prompt can be shown on a non-"T" ini value
            // only after an upgrade.
            bool isFirstRun = false;
            // With no arguments the setup always runs; with a product argument it runs only when
            // the installed major version is above the one stored under "Initialized" ("0.0.0"
            // when absent).
            if (args.Length == 0 || Compare(init_version, Version ) )
            {
                isFirstRun = true;

                // Galrono Common files, which contain PEN File, Projections File and Tubeshapes File in HKLM registry area
                GalronoCommonFiles();

                // Write Registry Key
                DiscoverRegKey();

                // Initialize User profile
                ini = IniFileSetup(InstallDir, Appdatadir, UserSettingsDir, UserConfigDir, UserTempDir, UserTenementDir, UserMapShopDir, UserPicklistDir);

                if (_mapInfo.MapInfoApp != null)
                {
                    // The version is stored only when a MapInfo session was reached, so a run
                    // without one repeats the setup next time.
                    Registry.SetValue(HKCU_Product, "Initialized", Version);
                }
            }


            // Convert Grid Legend file to polybuilder file
            // Specify filenames
            string fileName = Path.Combine(UserConfigDir, "xs_colr.tab");
            string CleargridLegendEditor = Path.Combine(InstallDir, "Plug-Ins", "leg2tab.exe");

            // Launch LEG2TAB if both files exist
            if (File.Exists(CleargridLegendEditor) & File.Exists(fileName))
            {
                // The file name is quoted because profile paths may contain spaces.
                string ProcessArgument = "-leg2tab" + " \"" + fileName + "\"";
                Process.Start(CleargridLegendEditor, ProcessArgument);
            }

            // Setup MapInfo
            SetupMapInfo(_mapInfo, Version, InstallDir, InstallType, SecurityDir, InstallDir3Dexe); // Note - do not move up from bottom

            if(_mapInfo.MapInfoApp != null)
            {
                SetupStats(ini,isFirstRun);
            }
        }

        private static void SetupStats(IniFile ini, bool isFirstRun)
        {
            try
            {
                // Always reads the Discover key whatever the product; a missing key throws and the
                // catch drops the whole step.
                string HKLM_Product = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galrono\Discover").ToString();
                string section = "Auto Start";
                string key = "UsageService";
                string reg_key = Registry.GetValue(HKLM_Product, "ShowUsageOptIn", "").ToString();
                bool bShow = true;

                if (ini == null)
                {
                    string AppdataDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Galrono\Discover");
                    // Without a setup run this pass, the existing user ini of Discover is read.
                    ini = new IniFile(System.IO.Path.Combine(AppdataDir, "Discover.ini"));
                }

                // "0" hides the prompt and "1" turns usage on silently; any other non-empty value
                // falls through to the ini check.
                if (!string.IsNullOrEmpty(reg_key))
                {
                    if (reg_key.Equals("0"))
                    {
                        bShow = false;
                    }
                    else if (reg_key.Equals("1"))
                    {
                        bShow = false;

                        //On
                        ini.WriteValue(section, key, "T");
                    }
                    else
                    {
                        bShow = true;
                    }
                }

                if (bShow)
                {
                    string ini_str = ini.ReadValue(section, key);
                    if (string.IsNullOrEmpty(ini_str))
                    {
                        bShow = true;
                    }
                    else if (ini_str.ToUpper().Equals("T"))
                    {
                        // "T" means the user already opted in, so no prompt.
                        bShow = false;
                    }
                    else
                    {
                        bShow = isFirstRun;
                    }

                    if (bShow)
                    {
                        string dllPath = Assembly.GetExecutingAssembly().Location;
                        dllPath = System.IO.Path.GetDirectoryName(dllPath);
                        dllPath += string.Format(@"\{0}", "Galrono.UsageClient.exe");

                        if (File.Exists(dllPath))
                        {
                            // Launched only when the client exe sits beside this program.
                            Process.Start(dllPath, "-ALLOWTIMEOUT");
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private static void SetupMapInfo(MIConnection _mapInfo, string Version, string InstallDir, int InstallType, string SecurityDir, string InstallDir3Dexe)
        {
            // Setup Mapinfo
            // Determine Mapinfo version and set appropriate registry keys
            string MIDir = null;
            string MIVersion = null;

            // Without an in-process MapInfo session the version and folder come from the HKLM
            // MapInfo key instead.
            if(_mapInfo.MapInfoApp == null) //MapInfo64
            {
                MIDir = (string)Registry.GetValue(HKLM_MapInfo, "ProgramDirectory", null);
                MIVersion = Registry.GetValue(HKLM_MapInfo, "Version", null).ToString();
            }
            else
            {
                int x = MIConnection.Instance.GetMapInfoVersion();
                MIVersion = x.ToString();
                MIDir = MIConnection.Instance.GetMapInfoProgramDirectory();
            }

            string description;
            // Type 1 is only read for Discover; other products keep 0.
            if (InstallType == 1)
                description = Product + " " + Version + " MapInfo Pro";
            else
                description = Product + " " + Version;

            // Register discover add-ins in the reigstry
            if (Product == "Discover")
            {
                // HKCU_MapInfo is the full "HKEY_CURRENT_USER\..." name used by
                // Registry.GetValue/SetValue, while the _Write path is relative for CreateSubKey.
                string MIReg_Tool50000 = Path.Combine(HKCU_MapInfo, MIVersion, @"Tools\50000");
                string MIReg_Tool50000_Write = Path.Combine(@"SOFTWARE\MapInfo\MapInfo\Professional", MIVersion, @"Tools\50000");
                // Registry.SetValue creates the key as well, so this opens the path before the
                // Autoload read.
                Registry.CurrentUser.CreateSubKey(MIReg_Tool50000_Write);
                // An existing Autoload value is kept so a user who turned the tool off keeps it
                // off; new keys default to 1.
                int Autoload50000 = (int)Registry.GetValue(MIReg_Tool50000, "Autoload", 1);
                Registry.SetValue(MIReg_Tool50000, "Autoload", Autoload50000, RegistryValueKind.DWord);
                Registry.SetValue(MIReg_Tool50000, "Location", Path.Combine(InstallDir, Product + ".mbx"));
                Registry.SetValue(MIReg_Tool50000, "Owner", "USER_DEFINED");
                Registry.SetValue(MIReg_Tool50000, "Title", description);
                Registry.SetValue(MIReg_Tool50000, "Description", description);

                string MIReg_Tool50001 = Path.Combine(HKCU_MapInfo, MIVersion, @"Tools\50001");
                string MIReg_Tool50001_Write = Path.Combine(@"SOFTWARE\MapInfo\MapInfo\Professional", MIVersion, @"Tools\50001");
                Registry.CurrentUser.CreateSubKey(MIReg_Tool50001_Write);
                int Autoload50001 = (int)Registry.GetValue(MIReg_Tool50001, "Autoload", 1);
                Registry.SetValue(MIReg_Tool50001, "Autoload", Autoload50001, RegistryValueKind.DWord);
                Registry.SetValue(MIReg_Tool50001, "Location", Path.Combine(SecurityDir, "Discover Web Sync", "Discover Web Sync.mbx"));
                Registry.SetValue(MIReg_Tool50001, "Owner", "USER_DEFINED");
                Registry.SetValue(MIReg_Tool50001, "Title", "Discover Web");
                Registry.SetValue(MIReg_Tool50001, "Description", "Share location-based information. Publish your MapInfo workspaces to the cloud in one easy step. For information on Discover Web, visit www.vendor.example");

                //Reset MI pen file - remove dpi scaling
                string AppDataPath = Path.Combine(Appdatadir, @"MapInfo\MapInfo\Professional", MIVersion);
                if (!Directory.Exists(AppDataPath))
                    Directory.CreateDirectory(AppDataPath);

                string MIPenSource = Path.Combine(AppDataPath, "Mapinfow.pen");
                string MIPenSource_Backup = Path.Combine(AppDataPath, "Mapinfow_backup.pen");
                // HKCU PEN_FILE is set by GalronoCommonFiles; on a run that skipped that step it
                // holds the earlier value, and a missing value throws here.
                string MIPenGalrono = Registry.GetValue(HKCU_Common, "PEN_FILE", null).ToString();

                // The MapInfo pen file is backed up before it is replaced with the Galrono one.
                if (File.Exists(MIPenSource))
                    System.IO.File.Copy(MIPenSource, MIPenSource_Backup, true);
                System.IO.File.Copy(MIPenGalrono, MIPenSource, true);
            }

            if (Product == "Engage")
            {
                string MIReg_Tool50002 = Path.Combine(HKCU_MapInfo, MIVersion, @"Tools\50002");
                string MIReg_Tool50002_Write = Path.Combine(@"SOFTWARE\MapInfo\MapInfo\Professional", MIVersion, @"Tools\50002");
                Registry.CurrentUser.CreateSubKey(MIReg_Tool50002_Write);
                int Autoload50002 = (int)Registry.GetValue(MIReg_Tool50002, "Autoload", 1);
                Registry.SetValue(MIReg_Tool50002, "Autoload", Autoload50002, RegistryValueKind.DWord);
                Registry.SetValue(MIReg_Tool50002, "Location", Path.Combine(InstallDir, Product + ".mbx"));
                Registry.SetValue(MIReg_Tool50002, "Owner", "USER_DEFINED");
                Registry.SetValue(MIReg_Tool50002, "Title", description);
                Registry.SetValue(MIReg_Tool50002, "Description", description);
            }

            if (Product == "Engage3D")
            {
                string MIReg_Tool50003 = Path.Combine(HKCU_MapInfo, MIVersion, @"Tools\50003");
                string MIReg_Tool50003_Write = Path.Combine(@"SOFTWARE\MapInfo\MapInfo\Professional", MIVersion, @"Tools\50003");
                Registry.CurrentUser.CreateSubKey(MIReg_Tool50003_Write);
                int Autoload50003 = (int)Registry.GetValue(MIReg_Tool50003, "Autoload", 1);
                Registry.SetValue(MIReg_Tool50003, "Autoload", Autoload50003, RegistryValueKind.DWord);
                Registry.SetValue(MIReg_Tool50003, "Location", Path.Combine(InstallDir, Product + ".mbx"));
                Registry.SetValue(MIReg_Tool50003, "Owner", "USER_DEFINED");
                Registry.SetValue(MIReg_Tool50003, "Title", description);
                Registry.SetValue(MIReg_Tool50003, "Description", description);
            }

            // Grid handler copy
            string GridHandlerInstalled = "Galrono_Grid_Handlers_" + Product + "_" + Version + ".txt";
            GridHandlerInstalled = Path.Combine(MIDir, GridHandlerInstalled);
            string MIGridhandlers = Path.Combine(InstallDir, "MIGridHandlers");
            // The marker file named after product and version records a finished copy; while it
            // exists in the MapInfo folder the copy and the elevation prompt are skipped.
            if (!(File.Exists(GridHandlerInstalled)) && (Directory.Exists(MIGridhandlers)))
            {
                // Ask for an administrator account if the current user lacks it
                if (!(IsAdministrator()))
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Initialize.ElevateForm(Product));
                    // The non-admin run stops here, so grid handlers are not copied and the COM
                    // classes are not registered until an elevated run gets past this check.
                    return;
                    
                }
                CopyGridHandlers(Version, InstallDir, MIDir, MIVersion, GridHandlerInstalled, MIGridhandlers);
                PAComregister(InstallDir3Dexe);

            }
        }

        private static void CopyGridHandlers(string Version, string InstallDir, string MIDir, string MIVersion, string GridHandlerInstalled, string MIGridhandlers)
        {
            {
                // Delete all the Galrono grid handlers before copying any new code
                // Create a MapInfo directory object
                DirectoryInfo dir = new DirectoryInfo(MIDir);
                // Loop through all files that match the search pattern
                foreach (FileInfo delfile in dir.GetFiles("Galrono*.*"))
                {
                    // try catch is used to make the program continue to delete the possible files.
                    // If the program is running this file is still in use and has to be in use since it should be initialised.
                    // Almost certanly the grid handlers will remain intact and just not get deleted.
                    try
                    {
                        // A file still held open by a running process cannot be deleted; it is
                        // left as it is and the loop moves on.
                        delfile.Delete();
                    }
                    catch { }
                }

                {
                    // Copy all files from MIGridhandlers directory to the MapInfo directory
                    string[] filePaths = System.IO.Directory.GetFiles(MIGridhandlers);
                    {
                        for (int i = 0; i < filePaths.Length; i++)
                        {
                            FileInfo fileinfo = new FileInfo(filePaths[i]);
                            if (System.IO.Directory.Exists(MIDir))
                            {
                                // Try to copy the files... The savvy developer would be checking if the file has write permission set

                                try
                                {
                                    // Existing files are overwritten, and a failed copy of one
                                    // file is skipped without stopping the rest.
                                    System.IO.File.Copy(filePaths[i], System.IO.Path.Combine(MIDir, fileinfo.Name), true);
                                }
                                catch { }
                            }
                        }
                        {
                            string GridHandlerInstalled_desc = "The grid handler's installed for Mapinfo " + MIVersion + " are the " + Product + " " + Version;
                            // The marker is written even when some copies failed, so a later run
                            // will not retry them.
                            System.IO.File.WriteAllText(GridHandlerInstalled, GridHandlerInstalled_desc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copy supplied ini file to the new ini file under the user profile.
        /// </summary>
        /// <param name="InstallDir">Installation Directory</param>
        /// <param name="Appdatadir">Current user's Application data directory</param>
        /// <param name="UserSettingsDir">sub folder off Appdatadir where the user ini file is located</param>
        /// <param name="UserConfigDir">sub folder off Appdatadir where the user config folder is located</param>
        /// <param name="UserTempDir">sub folder off Appdatadir where the user temp folder is located</param>
        /// <param name="UserTenementDir">sub folder off Appdatadir where the user tenement folder is located</param>
        /// <param name="UserMapShopDir">sub folder off Appdatadir where the user mapshop folder is located</param>
        /// <param name="UserPicklistDir">sub folder off Appdatadir where the user picklist folder is located</param>
        private static IniFile IniFileSetup(string InstallDir, string Appdatadir, string UserSettingsDir, string UserConfigDir, string UserTempDir, string UserTenementDir, string UserMapShopDir, string UserPicklistDir)
        {
            // Setup prefered IniFile names
            string IniFileBase = Path.Combine(InstallDir, Product + ".ini");
            string IniFileUser = Path.Combine(UserSettingsDir, Product + ".ini");

            // Setup prefered directory references
            IniFile ini_base = new IniFile(IniFileBase);

            //Get default directories:
            string ini_base_configDir = ini_base.ReadValue("Directories", Product + " Config Directory");
            string ini_base_TenementDir = ini_base.ReadValue("Directories", Product + " Tenement Files Directory");
            string ini_base_MapShopDir = ini_base.ReadValue("Directories", Product + " MapShop Files Directory");
            string ini_base_PicklistDir = ini_base.ReadValue("Directories", Product + " Picklist Directory");

            IniFile ini_user;

            // An older user ini lets its named folders be merged into the new ones without
            // overwriting; only those four folders are carried over.
            if (File.Exists(IniFileUser))
            {
                ini_user = new IniFile(IniFileUser);

                // Copy the contents of the Config, Tenement Files, MapShop Files and Picklist dirs named in the existing user ini
                // into the user's new directories, without overwriting existing files.
                // if the products ini file doesn't have the correct definitions already in it then we won't have anything to copy
                // but other files won't be harmed.

                // Please DO NOT copy all the ini files. The DataMigration can break if it's not needed.

                
                string user_ini_configDir = ini_user.ReadValue("Directories", Product + " Config Directory");
                DeepCopy(UserConfigDir, user_ini_configDir, false);

                string user_ini_TenementDir = ini_user.ReadValue("Directories", Product + " Tenement Files Directory");
                DeepCopy(UserTenementDir, user_ini_TenementDir, false);

                string user_ini_MapShopDir = ini_user.ReadValue("Directories", Product + " MapShop Files Directory");
                DeepCopy(UserMapShopDir, user_ini_MapShopDir, false);

                string user_ini_PicklistDir = ini_user.ReadValue("Directories", Product + " Picklist Directory");
                DeepCopy(UserPicklistDir, user_ini_PicklistDir, false);
            }

            //Create new ini in the new installation
            IniFile ini_new = new IniFile(IniFileUser);
            ini_new.WriteValue("Directories", Product + " Program Files Directory", InstallDir);
            ini_new.WriteValue("Directories", Product + " Config Directory", UserConfigDir);
            ini_new.WriteValue("Directories", Product + " Temp Directory", UserTempDir);
            ini_new.WriteValue("Directories", Product + " Tenement Files Directory", UserTenementDir);
            ini_new.WriteValue("Directories", Product + " MapShop Files Directory", UserMapShopDir);
            ini_new.WriteValue("Directories", Product + " Picklist Directory", UserPicklistDir);
            ini_new.WriteValue("Directories", Product + " Picture Directory", "");
            ini_new.WriteValue("Word Processor", "Word Processor", "Notepad.exe");
            ini_new.WriteValue("Button Bar", "Button Bar Status", "1 0 10 10 1 0 20 10 1 0 30 10 1 0 40 10");
            ini_new.WriteValue("Grid Format", "Grid Format", "GalronoERMapper_L.ghz");
            ini_new.WriteValue("Use Grid Handlers", "Use Grid Handlers", "1");
            ini_new.WriteValue("Workspace Autosaves", "Workspace Autosave", "300");
            ini_new.WriteValue("Enhanced Legend", "Use Enhanced Legend", "1");
            ini_new.WriteValue("Map Status Bar Display", "Map Status Bar Display", "1");
            ini_new.WriteValue("Auto Start", "CommandSearch", "T");
            ini_new.WriteValue("Auto Start", "UpdatesCheck", "T");
            ini_new.WriteValue("Disc3D", "Temp Directory", UserTempDir);

            // Copy new files to the config, picklist and Tenement directories
            DeepCopy(UserConfigDir, ini_base_configDir, false);
            DeepCopy(UserTenementDir, ini_base_TenementDir, false);
            DeepCopy(UserMapShopDir, ini_base_MapShopDir, false);
            DeepCopy(UserPicklistDir, ini_base_PicklistDir, false);

            // Create temp directories if doesn't exist
            if (!System.IO.Directory.Exists(UserTempDir))
            {
                System.IO.Directory.CreateDirectory(UserTempDir);
            }

            // Copy Polybuilder.ini to the user settings folder
            File.Copy(Path.Combine(InstallDir, @"Plug-Ins\Polybuilder.ini"), Path.Combine(UserSettingsDir, "Polybuilder.ini"), true);

            return ini_new;
        }

        /// <summary>
        /// Discover specific Registry Keys
        /// </summary>
        private static void DiscoverRegKey()
        {
            // Discover specific registry keys goes here
            string HKCU_Discover_Setup = Path.Combine(HKCU_Product, "Setup");
            Registry.SetValue(HKCU_Discover_Setup, "ConfigDir", UserConfigDir);
            Registry.SetValue(HKCU_Discover_Setup, "UserLevel", "STANDARD");

            string HKCU_Discover_Grid = Path.Combine(HKCU_Product, "Grid");
            Registry.SetValue(HKCU_Discover_Grid, "DefaultWriteFormat", "ERMapper");
            Registry.SetValue(HKCU_Discover_Grid, "LUT", "pseudocolor.lut");
            Registry.SetValue(HKCU_Discover_Grid, "SampleHuge", "0.01%");
            Registry.SetValue(HKCU_Discover_Grid, "SampleLarge", "1%");
            Registry.SetValue(HKCU_Discover_Grid, "SampleMedium", "10%");
            Registry.SetValue(HKCU_Discover_Grid, "SampleSmall", "100%");
            Registry.SetValue(HKCU_Discover_Grid, "Stretch", "Histogram");
            Registry.SetValue(HKCU_Discover_Grid, "VMapperWrite", "Y");
        }

        /// <summary>
        /// Create Galrono's common files and registry keys.
        /// </summary>
        private static void GalronoCommonFiles()
        {
            // Resolve %appdata% to real address through environment variable
            string appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Create Galrono folder
            string GalronoAppdata = Path.Combine(appdata, @"Galrono\Common");
            if (!Directory.Exists(GalronoAppdata))
                Directory.CreateDirectory(GalronoAppdata);
            
            // Copy and retrieve PEN file
            // Get current pen_file reference from HKLM
            string ENCOMpen = (string)Registry.GetValue(HKLM_Common, "PEN_FILE", null);

            // Setup target destination
            string UserPenDir = Path.Combine(GalronoAppdata, "PenFile");
            string UserPenFile = Path.Combine(UserPenDir, "MapInfow.pen");
            string UserPenFile_Backup = Path.Combine(UserPenDir, "MapInfow_backup.pen");

            // Create target dir if not exist
            if (!Directory.Exists(UserPenDir))
                Directory.CreateDirectory(UserPenDir);

            // File refreshed on each launch:
            if (File.Exists(UserPenFile))
                System.IO.File.Copy(UserPenFile, UserPenFile_Backup, true);
            System.IO.File.Copy(ENCOMpen, UserPenFile, true);

            // Update HKCU PEN path
            Registry.SetValue(HKCU_Common, "PEN_FILE", UserPenFile);


            // Copy assoc proj file Galrono default or Discover default (controls what projs are in the
            // MapInfo Custom Projections folder.  MapInfo Native.def and Galrono.def are the defaults.
            
            // Retrieve installation file, then user file (are default values in files?)
            string HKLM_assoc_proj_file = (string)Registry.GetValue(HKLM_Common, "ASSOC_PROJ_FILE", null);
            string HKCU_assoc_proj_file = (string)Registry.GetValue(HKCU_Common, "ASSOC_PROJ_FILE", null);

            // New user file target name
            string Assoc_proj_file_newName = Path.Combine(GalronoAppdata, "Define File Projections.xml");

            // Prefer user file
            if (HKCU_assoc_proj_file != null)
                HKLM_assoc_proj_file = HKCU_assoc_proj_file;

            // Check it doesn't proess the install folder version if it is already in the Roaming profile.

            //if a user has explicitly defined an ASSOC_PROJ_FILE it will be different and we'll take that as the new dest.
            // if the MCUF exists

            if (HKLM_assoc_proj_file != Assoc_proj_file_newName)
                {
                if (File.Exists(HKLM_assoc_proj_file))
                    System.IO.File.Copy(HKLM_assoc_proj_file, Assoc_proj_file_newName, true);
                }

            // Update HKCU assoc proj path
            Registry.SetValue(HKCU_Common, "ASSOC_PROJ_FILE", Assoc_proj_file_newName); 



            // Copy Tubeshapes.ets file (are default values in files?)
            // Get current tubshape_file reference from HKLM
            string ENCOMets = (string)Registry.GetValue(HKLM_Common, "TUBESHAPE_FILE", null);

            // Setup target destination
            string UserEtsDir = Path.Combine(GalronoAppdata, "Tubeshapes");
            string UserEtsFile = Path.Combine(UserEtsDir, "Tubeshapes.ets");
            string UserEtsFile_Backup = Path.Combine(UserEtsDir, "Tubeshapes_backup.ets");

            // Create target dir if not exist
            if (!Directory.Exists(UserEtsDir))
                Directory.CreateDirectory(UserEtsDir);

            // File refreshed on each launch:
            if (File.Exists(UserEtsFile))
                System.IO.File.Copy(UserEtsFile, UserEtsFile_Backup, true);
            // A missing HKLM value gives null and Copy throws, leaving the later common files
            // unset.
            System.IO.File.Copy(ENCOMets, UserEtsFile, true);

            // Update HKCU .ets path
            Registry.SetValue(HKCU_Common, "TUBESHAPE_FILE", UserEtsFile);

            // Copy Projections folder (are default values in files?)

            //Get the folder - this remains masked from our users. Will never see this project file.

            // Get current projection foleder reference from HKLM
            string GALRONO_HKLM_proj = (string)Registry.GetValue(HKLM_Common, "PROJ_FILE", null);
            string GALRONO_user_proj = (string)Registry.GetValue(HKCU_Common, "PROJ_FILE", null);
            // The last 9 characters are cut off the HKLM path to leave its folder:
            // "C:\X\Proj\Galrono.prj" becomes "C:\X\Proj\". This holds only while the file name is
            // exactly "Galrono.prj".
            int PP_Length = GALRONO_HKLM_proj.Length - 9; // Length of off Galrono.prj is 9
            string ENCOMproj_dir = GALRONO_HKLM_proj.Substring(0, PP_Length);

            // Setup target destination
            string UserProjDir = Path.Combine(GalronoAppdata, "Projections");
            string UserProjFile = Path.Combine(UserProjDir, "Galrono.prj");
            string UserProjFile_Backup = Path.Combine(UserProjDir, "Galrono_backup.prj");

            // Create target dir if not exist
            if (!Directory.Exists(UserProjDir))
                Directory.CreateDirectory(UserProjDir);

            // File refreshed on each launch:
            if (File.Exists(GALRONO_user_proj))
                System.IO.File.Copy(GALRONO_user_proj, UserProjFile_Backup, true);

            // The whole projection folder is refreshed with overwrite, so the user's Galrono.prj is
            // replaced after it has been backed up from the HKCU path above.
            DeepCopy(UserProjDir, ENCOMproj_dir, true);

            // Update HKCU projection path
            Registry.SetValue(HKCU_Common, "PROJ_FILE", UserProjFile);


            // Copy Legend_LUT/LUT files (are default values in files?)
            // Get current lut folder reference from HKLM
            string HKLM_LUTdir = (string)Registry.GetValue(HKLM_Common, "LUT_PATH", null);
            string HKCU_LUTfile = (string)Registry.GetValue(HKCU_Common, "LUT_PATH", null);

            // Setup target destination
            string newLUTdir = Path.Combine(GalronoAppdata, "Legends_LUT");

            // An existing HKCU LUT path is used as the source, so user legends are carried into
            // the new folder before the key is pointed at it.
            if (HKCU_LUTfile != null)
                HKLM_LUTdir = HKCU_LUTfile;

            DeepCopy(newLUTdir, HKLM_LUTdir, true);

            // Update HKCU LUT path
            Registry.SetValue(HKCU_Common, "LUT_PATH", newLUTdir);

            // Copy Fill_Patterns folder (are default values in files?)
            // Get current brush folder reference from HKLM
            string ENCOMbrush_dir = (string)Registry.GetValue(HKLM_Common, "BRUSH_PATH", null);

            // Setup target destination
            string UserBrushDir = Path.Combine(GalronoAppdata, "Fill_Patterns");

            // File refreshed on each launch:
            DeepCopy(UserBrushDir, ENCOMbrush_dir, true);

            // Update HKCU brush path
            Registry.SetValue(HKCU_Common, "BRUSH_PATH", UserBrushDir);


            // Copy IGRF files (are default values in files?)
            // Get current IGRF data reference from HKLM
            string GALRONO_IGRF_dir = (string)Registry.GetValue(HKLM_Common, "IGRF_FILES", null);

            // Setup target destination
            string UserIGRFDir = Path.Combine(GalronoAppdata, "IGRFData");

            // File refreshed on each launch:
            DeepCopy(UserIGRFDir, GALRONO_IGRF_dir, true);

            // Update HKCU IGRF path
            Registry.SetValue(HKCU_Common, "IGRF_FILES", UserIGRFDir);


            // Copy Native Grid Shift files (are default values in files?)
            // Get current PROJ_GRIDSHIFT_PATH data reference from HKLM
            string GALRONO_Grid_Shift_dir = (string)Registry.GetValue(HKLM_Common, "PROJ_GRIDSHIFT_PATH", null);

            // Setup target destination
            string UserGridShiftDir = Path.Combine(GalronoAppdata, "NTv2");

            // File refreshed on each launch:
            DeepCopy(UserGridShiftDir, GALRONO_Grid_Shift_dir, true);

            // Update HKCU PROJ_GRIDSHIFT_PATH data reference
            Registry.SetValue(HKCU_Common, "PROJ_GRIDSHIFT_PATH", UserGridShiftDir);


            
            // Copy SkyMap settings files (are default values in files?)
            // Get current SKYMAP_PATH data reference from HKLM
            string GALRONO_Skymap_dir = (string)Registry.GetValue(HKLM_Common, "SKYMAP_PATH", null);

            // Setup target destination
            string UserSKYMAPDir = Path.Combine(GalronoAppdata, "SkyMap");

            // File refreshed on each launch:
            DeepCopy(UserSKYMAPDir, GALRONO_Skymap_dir, true);

            // Update HKCU SKYMAP_PATH data reference
            Registry.SetValue(HKCU_Common, "SKYMAP_PATH", UserSKYMAPDir);
        }

        /// <summary>
        /// Deeply copies the contents from the original directory to the defined copy directory. The new directory will contain the same file structure as the original.
        /// </summary>
        /// <param name="folder">New folder name to which the original is copied to</param>
        /// <param name="old_folder">Original folder name, which is to be copied</param>
        /// <param name="overwrite">Sets, whether to overwrite existing files. Set to <value>true</value> to allow files to be overwritten.</param>
        private static void DeepCopy(string folder, string old_folder, bool overwrite)
        {
            // If new or original folder doesn't exist, return back
            if (string.IsNullOrEmpty(folder))
                return;

            if (string.IsNullOrEmpty(old_folder))
                return;

            // If original doesn't exist, return back
            DirectoryInfo original = new DirectoryInfo(old_folder);
            DirectoryInfo destination = new DirectoryInfo(folder);

            if (!original.Exists)
                return;

            // Copying a folder onto itself is treated as nothing to do, which is the case when the
            // HKCU path already points at the user copy.
            if (original.FullName == destination.FullName)
                return;

            // Abort is destination is the sub-folder of the origins.
            if (destination.FullName.Contains(original.FullName))
            {
                MessageBox.Show("Error: Unable to copy files to a sub-folder of the source. Copying " + original.FullName + " to " + destination.FullName);
                return;
            }

            // Create the new folder, if it doesn't exist
            if (!destination.Exists)
            {
                try
                {
                    destination.Create();
                }
                catch
                {
                    MessageBox.Show("Error: Unable to create new folder. Copying " + original.FullName + " to " + destination.FullName);
                    return;
                }
            }
            

            // Check all the sub folders in the original folder, recursive
            foreach (DirectoryInfo sub_original in original.GetDirectories())
            {
                // Create sub folders in new folder
                DirectoryInfo sub_destination = destination.CreateSubdirectory(sub_original.Name);
                // Service fucntion to copy the contents of sub folders to the new version
                DeepCopy(sub_destination.ToString(), sub_original.FullName.ToString(), overwrite);
            }

            // Copy all files from original to the new directory
            foreach (FileInfo file in original.GetFiles())
            {
                try
                {
                    // With overwrite false, files the user already has are kept and only missing
                    // ones are added.
                    file.CopyTo(Path.Combine(destination.FullName, file.Name), overwrite);
                }
                catch
                {
                    // Errors are shown only when the source file vanished; a refused copy of an
                    // existing file, including one skipped because it is already there, stays
                    // silent.
                    if(!file.Exists)
                    {
                        MessageBox.Show("Error: Error encountered copying files. Copying " + file.Name + " from " + original.FullName + " to " + destination.FullName);
                    }
                }

            }
        }

        /// <summary>
        /// Re-register .EGS with Explorer
        /// </summary>
        /// <param name="InstallDir3Dexe"></param>
        private static void PAComregister(string InstallDir3Dexe)
        {
            // re-register egs
            string Hkey = Registry.ClassesRoot.ToString();
            // The ",0" suffix picks the first icon in the exe.
            string iconlocation = InstallDir3Dexe + ",0";
            string NewCommand = InstallDir3Dexe + " \"%1\"";
            try
            {
                string HKCR_PA_InterfaceCOM_CLSID = Path.Combine(Hkey, @"PA.InterfaceCOM\CLSID\");
                Registry.SetValue(HKCR_PA_InterfaceCOM_CLSID, "", "{5283A785-8AA7-11D4-AA10-00104B0D1B3F}");

                string HKCR_CLSID_5283A785_8AA7_11D4_AA10_00104B0D1B3F = Path.Combine(Hkey, @"CLSID\{5283A785-8AA7-11D4-AA10-00104B0D1B3F}\");
                Registry.SetValue(HKCR_CLSID_5283A785_8AA7_11D4_AA10_00104B0D1B3F, "", "PA.InterfaceCOM");

                string HKCR_5283A785_8AA7_11D4_AA10_00104B0D1B3F_InprocHandler32 = Path.Combine(Hkey, @"CLSID\{5283A785-8AA7-11D4-AA10-00104B0D1B3F}\InprocHandler32\");
                Registry.SetValue(HKCR_5283A785_8AA7_11D4_AA10_00104B0D1B3F_InprocHandler32, "", "ole32.dll");

                string HKCR_5283A785_8AA7_11D4_AA10_00104B0D1B3F_LocalServer32 = Path.Combine(Hkey, @"CLSID\{5283A785-8AA7-11D4-AA10-00104B0D1B3F}\LocalServer32\");
                Registry.SetValue(HKCR_5283A785_8AA7_11D4_AA10_00104B0D1B3F_LocalServer32, "", InstallDir3Dexe);

                string HKCR_5283A785_8AA7_11D4_AA10_00104B0D1B3F_ProgID = Path.Combine(Hkey, @"CLSID\{5283A785-8AA7-11D4-AA10-00104B0D1B3F}\ProgID\");
                Registry.SetValue(HKCR_5283A785_8AA7_11D4_AA10_00104B0D1B3F_ProgID, "", "PA.InterfaceCOM");

                string HKCR_PA_InterfaceDatasetCOM_CLSID = Path.Combine(Hkey, @"PA.InterfaceDatasetCOM\CLSID\");
                Registry.SetValue(HKCR_PA_InterfaceDatasetCOM_CLSID, "", "{14209D2B-E0BD-4002-927B-922BEA5A5F9A}");

                string HKCR_CLSID_14209D2B_E0BD_4002_927B_922BEA5A5F9A = Path.Combine(Hkey, @"CLSID\{14209D2B-E0BD-4002-927B-922BEA5A5F9A}\");
                Registry.SetValue(HKCR_CLSID_14209D2B_E0BD_4002_927B_922BEA5A5F9A, "", "PA.InterfaceDatasetCOM");

                string HKCR_14209D2B_E0BD_4002_927B_922BEA5A5F9A_InprocHandler32 = Path.Combine(Hkey, @"CLSID\{14209D2B-E0BD-4002-927B-922BEA5A5F9A}\InprocHandler32\");
                Registry.SetValue(HKCR_14209D2B_E0BD_4002_927B_922BEA5A5F9A_InprocHandler32, "", "ole32.dll");

                string HKCR_14209D2B_E0BD_4002_927B_922BEA5A5F9A_LocalServer32 = Path.Combine(Hkey, @"CLSID\{14209D2B-E0BD-4002-927B-922BEA5A5F9A}\LocalServer32\");
                Registry.SetValue(HKCR_14209D2B_E0BD_4002_927B_922BEA5A5F9A_LocalServer32, "", InstallDir3Dexe);

                string HKCR_14209D2B_E0BD_4002_927B_922BEA5A5F9A_ProgID = Path.Combine(Hkey, @"CLSID\{14209D2B-E0BD-4002-927B-922BEA5A5F9A}\ProgID\");
                Registry.SetValue(HKCR_14209D2B_E0BD_4002_927B_922BEA5A5F9A_ProgID, "", "PA.InterfaceDatasetCOM");

                string HKCR_PA_InterfaceFeaturesCOM_CLSID = Path.Combine(Hkey, @"PA.InterfaceFeaturesCOM\CLSID\");
                Registry.SetValue(HKCR_PA_InterfaceFeaturesCOM_CLSID, "", "{F6CFE059-BFA9-4C43-AF05-78626C6F6CDA}");

                string HKCR_CLSID_F6CFE059_BFA9_4C43_AF05_78626C6F6CDA = Path.Combine(Hkey, @"CLSID\{F6CFE059-BFA9-4C43-AF05-78626C6F6CDA}\");
                Registry.SetValue(HKCR_CLSID_F6CFE059_BFA9_4C43_AF05_78626C6F6CDA, "", "PA.InterfaceFeaturesCOM");

                string HKCR_F6CFE059_BFA9_4C43_AF05_78626C6F6CDA_InprocHandler32 = Path.Combine(Hkey, @"CLSID\{F6CFE059-BFA9-4C43-AF05-78626C6F6CDA}\InprocHandler32\");
                Registry.SetValue(HKCR_F6CFE059_BFA9_4C43_AF05_78626C6F6CDA_InprocHandler32, "", "ole32.dll");

                string HKCR_F6CFE059_BFA9_4C43_AF05_78626C6F6CDA_LocalServer32 = Path.Combine(Hkey, @"CLSID\{F6CFE059-BFA9-4C43-AF05-78626C6F6CDA}\LocalServer32\");
                Registry.SetValue(HKCR_F6CFE059_BFA9_4C43_AF05_78626C6F6CDA_LocalServer32, "", InstallDir3Dexe);

                string HKCR_F6CFE059_BFA9_4C43_AF05_78626C6F6CDA_ProgID = Path.Combine(Hkey, @"CLSID\{F6CFE059-BFA9-4C43-AF05-78626C6F6CDA}\ProgID\");
                Registry.SetValue(HKCR_F6CFE059_BFA9_4C43_AF05_78626C6F6CDA_ProgID, "", "PA.InterfaceFeaturesCOM");

                string HKCR_PA_InterfaceLineCOM_CLSID = Path.Combine(Hkey, @"PA.InterfaceLineCOM\CLSID\");
                Registry.SetValue(HKCR_PA_InterfaceLineCOM_CLSID, "", "{9EEE901C-09B8-4933-9386-1C5BC34A588C}");

                string HKCR_CLSID_9EEE901C_09B8_4933_9386_1C5BC34A588C = Path.Combine(Hkey, @"CLSID\{9EEE901C-09B8-4933-9386-1C5BC34A588C}\");
                Registry.SetValue(HKCR_CLSID_9EEE901C_09B8_4933_9386_1C5BC34A588C, "", "PA.InterfaceLineCOM");

                string HKCR_9EEE901C_09B8_4933_9386_1C5BC34A588C_InprocHandler32 = Path.Combine(Hkey, @"CLSID\{9EEE901C-09B8-4933-9386-1C5BC34A588C}\InprocHandler32\");
                Registry.SetValue(HKCR_9EEE901C_09B8_4933_9386_1C5BC34A588C_InprocHandler32, "", "ole32.dll");

                string HKCR_9EEE901C_09B8_4933_9386_1C5BC34A588C_LocalServer32 = Path.Combine(Hkey, @"CLSID\{9EEE901C-09B8-4933-9386-1C5BC34A588C}\LocalServer32\");
                Registry.SetValue(HKCR_9EEE901C_09B8_4933_9386_1C5BC34A588C_LocalServer32, "", InstallDir3Dexe);

                string HKCR_9EEE901C_09B8_4933_9386_1C5BC34A588C_ProgID = Path.Combine(Hkey, @"CLSID\{9EEE901C-09B8-4933-9386-1C5BC34A588C}\ProgID\");
                Registry.SetValue(HKCR_9EEE901C_09B8_4933_9386_1C5BC34A588C_ProgID, "", "PA.InterfaceLineCOM");

                string HKCR_PA_InterfaceNewDatasetCOM_CLSID = Path.Combine(Hkey, @"PA.InterfaceNewDatasetCOM\CLSID\");
                Registry.SetValue(HKCR_PA_InterfaceNewDatasetCOM_CLSID, "", "{E42D2E19-5CE4-4CAA-8044-16B3AFB15E5F}");

                string HKCR_CLSID_E42D2E19_5CE4_4CAA_8044_16B3AFB15E5F = Path.Combine(Hkey, @"CLSID\{E42D2E19-5CE4-4CAA-8044-16B3AFB15E5F}\");
                Registry.SetValue(HKCR_CLSID_E42D2E19_5CE4_4CAA_8044_16B3AFB15E5F, "", "PA.InterfaceNewDatasetCOM");

                string HKCR_E42D2E19_5CE4_4CAA_8044_16B3AFB15E5F_InprocHandler32 = Path.Combine(Hkey, @"CLSID\{E42D2E19-5CE4-4CAA-8044-16B3AFB15E5F}\InprocHandler32\");
                Registry.SetValue(HKCR_E42D2E19_5CE4_4CAA_8044_16B3AFB15E5F_InprocHandler32, "", "ole32.dll");

                string HKCR_E42D2E19_5CE4_4CAA_8044_16B3AFB15E5F_LocalServer32 = Path.Combine(Hkey, @"CLSID\{E42D2E19-5CE4-4CAA-8044-16B3AFB15E5F}\LocalServer32\");
                Registry.SetValue(HKCR_E42D2E19_5CE4_4CAA_8044_16B3AFB15E5F_LocalServer32, "", InstallDir3Dexe);

                string HKCR_E42D2E19_5CE4_4CAA_8044_16B3AFB15E5F_ProgID = Path.Combine(Hkey, @"CLSID\{E42D2E19-5CE4-4CAA-8044-16B3AFB15E5F}\ProgID\");
                Registry.SetValue(HKCR_E42D2E19_5CE4_4CAA_8044_16B3AFB15E5F_ProgID, "", "PA.InterfaceNewDatasetCOM");

                string HKCR_PA_InterfaceSurveyCOM_CLSID = Path.Combine(Hkey, @"PA.InterfaceSurveyCOM\CLSID\");
                Registry.SetValue(HKCR_PA_InterfaceSurveyCOM_CLSID, "", "{227E5CF8-962B-4772-9CB9-7F62DE5A9B87}");

                string HKCR_CLSID_227E5CF8_962B_4772_9CB9_7F62DE5A9B87 = Path.Combine(Hkey, @"CLSID\{227E5CF8-962B-4772-9CB9-7F62DE5A9B87}\");
                Registry.SetValue(HKCR_CLSID_227E5CF8_962B_4772_9CB9_7F62DE5A9B87, "", "PA.InterfaceSurveyCOM");

                string HKCR_227E5CF8_962B_4772_9CB9_7F62DE5A9B87_InprocHandler32 = Path.Combine(Hkey, @"CLSID\{227E5CF8-962B-4772-9CB9-7F62DE5A9B87}\InprocHandler32\");
                Registry.SetValue(HKCR_227E5CF8_962B_4772_9CB9_7F62DE5A9B87_InprocHandler32, "", "ole32.dll");

                string HKCR_227E5CF8_962B_4772_9CB9_7F62DE5A9B87_LocalServer32 = Path.Combine(Hkey, @"CLSID\{227E5CF8-962B-4772-9CB9-7F62DE5A9B87}\LocalServer32\");
                Registry.SetValue(HKCR_227E5CF8_962B_4772_9CB9_7F62DE5A9B87_LocalServer32, "", InstallDir3Dexe);

                string HKCR_227E5CF8_962B_4772_9CB9_7F62DE5A9B87_ProgID = Path.Combine(Hkey, @"CLSID\{227E5CF8-962B-4772-9CB9-7F62DE5A9B87}\ProgID\");
                Registry.SetValue(HKCR_227E5CF8_962B_4772_9CB9_7F62DE5A9B87_ProgID, "", "PA.InterfaceSurveyCOM");

                string HKCR_CLSID_53851A2B_0623_4bbb_BA2D_1BCFCC71187C = Path.Combine(Hkey, @"CLSID\{53851A2B-0623-4bbb-BA2D-1BCFCC71187C}\");
                Registry.SetValue(HKCR_CLSID_53851A2B_0623_4bbb_BA2D_1BCFCC71187C, "", "Discover3D Document");

                string HKCR_53851A2B_0623_4bbb_BA2D_1BCFCC71187C_DefaultIcon = Path.Combine(Hkey, @"CLSID\{53851A2B-0623-4bbb-BA2D-1BCFCC71187C}\DefaultIcon\");
                Registry.SetValue(HKCR_53851A2B_0623_4bbb_BA2D_1BCFCC71187C_DefaultIcon, "", iconlocation);

                string HKCR_53851A2B_0623_4bbb_BA2D_1BCFCC71187C_InprocHandler32 = Path.Combine(Hkey, @"CLSID\{53851A2B-0623-4bbb-BA2D-1BCFCC71187C}\InprocHandler32\");
                Registry.SetValue(HKCR_53851A2B_0623_4bbb_BA2D_1BCFCC71187C_InprocHandler32, "", "ole32.dll");

                string HKCR_53851A2B_0623_4bbb_BA2D_1BCFCC71187C_LocalServer32 = Path.Combine(Hkey, @"CLSID\{53851A2B-0623-4bbb-BA2D-1BCFCC71187C}\LocalServer32\");
                Registry.SetValue(HKCR_53851A2B_0623_4bbb_BA2D_1BCFCC71187C_LocalServer32, "", InstallDir3Dexe);

                string HKCR_53851A2B_0623_4bbb_BA2D_1BCFCC71187C_ProgID = Path.Combine(Hkey, @"CLSID\{53851A2B-0623-4bbb-BA2D-1BCFCC71187C}\ProgID\");
                Registry.SetValue(HKCR_53851A2B_0623_4bbb_BA2D_1BCFCC71187C_ProgID, "", "Discover3D.Document");

                string HKCR_Discover_3D_Document = Path.Combine(Hkey, @"Discover3D.Document");
                Registry.SetValue(HKCR_Discover_3D_Document, "", "Discover3D Document");

                string HKCR_Discover_3D_Document_CLSID = Path.Combine(Hkey, @"Discover3D.Document\CLSID");
                Registry.SetValue(HKCR_Discover_3D_Document_CLSID, "", "{53851A2B-0623-4bbb-BA2D-1BCFCC71187C}");

                string HKCR_Discover_3D_Document_DefaultIcon = Path.Combine(Hkey, @"Discover3D.Document\DefaultIcon");
                Registry.SetValue(HKCR_Discover_3D_Document_DefaultIcon, "", iconlocation);

                string HKCR_Discover_3D_Document_shell_open_command = Path.Combine(Hkey, @"Discover3D.Document\shell\open\command");
                Registry.SetValue(HKCR_Discover_3D_Document_shell_open_command, "", NewCommand);

                // Maps the .egs extension to the document ProgID registered above, which supplies
                // its icon and open command.
                string HKCR_egs = Path.Combine(Hkey, @".egs");
                Registry.SetValue(HKCR_egs, "", "Discover3D.Document");
            }
            catch { }
        }

        /// <summary>
        /// Compare version codes.
        /// </summary>
        /// <param name="previous">Previous version code string</param>
        /// <param name="current">Current version code string</param>
        /// <returns>Indicates whether current version is newer than previous version</returns>
        private static bool Compare(string previous, string current)
        {
            bool bPass = false;
            // A bare number such as "3" gets ".0.0" appended, since System.Version needs at least
            // a major and minor part; "3" becomes "3.0.0".
            if (!previous.Contains("."))
                previous += ".0.0";
            if (!current.Contains("."))
                current += ".0.0";

            try
            {
                System.Version v_current = new System.Version(current);
                System.Version v_previous = new System.Version(previous);

                // Only a rise in the major number counts as newer: "2.9.0" against "3.0.0" is
                // true, "3.0.0" against "3.5.2" is false, so minor and build releases skip the
                // per-user setup when a product name is passed.
                bPass = v_current.Major > v_previous.Major;
            }
            catch
            {
                // Any version string that System.Version cannot parse, such as text or a part
                // above int range, forces the setup to run again.
                bPass = true;
            }

            return bPass;
        }

        /// <summary>
        /// Determine if the current user has administrator rights
        /// </summary>
        /// <returns></returns>
        private static bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            // Under UAC this is true only for an elevated process, not merely an admin account.
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
