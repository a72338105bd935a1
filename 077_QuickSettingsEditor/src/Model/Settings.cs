/*
 * Builds the list of editable settings from a tab-separated option file and later writes them all
 * back through Save. The constructor picks the option file, reads it line by line, and treats
 * lines with two or three fields as instructions. Instructions set the INI target, the current
 * grouping, the window title and minimum sizes, and the OK message. Lines with four or more fields
 * become ISetting objects whose type is chosen by the first field. SettingOptionFile and
 * OtherFiles are read during construction, so they must be assigned first. WindowTitle, the
 * minimum sizes and OnOKMessage may be overwritten as the file is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace QuickSettingsEditor.Model
{
    /// <summary>
    /// Being a List of ISetting, it is enumerated and indexed directly by callers. Its order
    /// follows the setting lines of the option file, and instruction lines add no entries.
    /// </summary>
    class Settings : List<ISetting>
    {
        /// <summary>
        /// Null selects the executable's path with its extension changed to .txt.
        /// </summary>
        public static string SettingOptionFile = null;
        /// <summary>
        /// Full paths searched by file name when an INI_MAPPING instruction is resolved; null skips
        /// that search.
        /// </summary>
        public static List<string> OtherFiles = null;
        public static string WindowTitle = "Settings";
        public static int WindowMinWidth = 350;
        public static int WindowMinHeight = 200;
        /// <summary>
        /// Stays null unless the file has an ON_OK_MESSAGE instruction.
        /// </summary>
        public static string OnOKMessage = null;

        public Settings()
        {
            // With no main window, or inside a designer, no file is read and four fixed registry
            // settings are added instead.
            if (Application.Current.MainWindow == null || System.ComponentModel.DesignerProperties.GetIsInDesignMode(Application.Current.MainWindow))
            {
                Add(new RegistryEnumSetting("Parenting Type", @"HKEY_CURRENT_USER\Software\Galrono\Discover\Setup", "ParentingType", "OWNER", "OWNER", "ONTOP"));
                Add(new RegistrySetting("RSS Delay", @"HKEY_CURRENT_USER\Software\Galrono\Discover\Setup", "RSSDelay", "7"));
                Add(new RegistryDirectorySetting("Config Directory", @"HKEY_CURRENT_USER\Software\Galrono\Discover\Setup", "ConfigDir", ""));
                Add(new RegistryFilePathSetting("Common Projection File", @"HKEY_CURRENT_USER\Software\Galrono\Common", "PROJ_FILE", ""));
            }
            else
            {
                string defaultFile;

                // For example, an executable at C:\App\Editor.exe gives C:\App\Editor.txt.
                if (SettingOptionFile == null)
                    defaultFile = System.IO.Path.ChangeExtension(Application.ResourceAssembly.Location, "txt");
                else
                    defaultFile = SettingOptionFile;

                if (System.IO.File.Exists(defaultFile))
                {
                    // Holds the fifth field: the default value for most types, the sort order for
                    // HEADER, or the default image name for INI_ENUM_IMAGE_ONEBASED.
                    string defDescriptor = String.Empty;
                    //read the default file
                    string[] lines = System.IO.File.ReadAllLines(defaultFile);
                    // Both persist across lines: INI_* settings read before any INI_MAPPING get a
                    // null file, and a grouping applies to every later setting until the next
                    // GROUPING line.
                    string iniFile = null;
                    string groupingName = null;

                    foreach (string str in lines)
                    {
                        // Fields are split on tabs with no trimming. "WINDOW_TITLE<tab>My Editor"
                        // gives two fields and is an instruction, while a blank line gives one
                        // empty field.
                        string[] field = str.Split('\t');

                        // Handle instructions
                        if (field.Length < 4)
                        {
                            // Lines with no tab, including blank lines, are skipped.
                            if (field.Length <= 1)
                                continue;

                            // Keywords are upper-cased first, so case does not matter; unknown
                            // instruction names are silently ignored.
                            switch (field[0].ToUpper())
                            {
                                case "INI_MAPPING":
                                    iniFile = field[1];
                                    iniFile = FindFilePath(iniFile);
                                    break;
                                case "WINDOW_TITLE":
                                    WindowTitle = field[1];
                                    break;
                                case "WINDOW_MIN_WIDTH":
                                    // TryParse writes 0 on failure, so the default is put back
                                    // explicitly.
                                    if (!int.TryParse(field[1], out WindowMinWidth))
                                        WindowMinWidth = 350;
                                    break;
                                case "WINDOW_MIN_HEIGHT":
                                    if (!int.TryParse(field[1], out WindowMinHeight))
                                        WindowMinHeight = 200;
                                    break;
                                case "GROUPING":
                                    groupingName = field[1];
                                    break;
                                case "ON_OK_MESSAGE":
                                    OnOKMessage = field[1];
                                    break;
                            }

                            // Instruction lines never add a setting, so the grouping step at the
                            // end of the loop is bypassed.
                            continue;
                        }

                        // Fields 1 to 3 go unchanged to the setting's constructor; only the fifth
                        // and later fields are interpreted here.
                        if (field.Length >= 5)
                            defDescriptor = field[4];
                        else
                            defDescriptor = String.Empty;

                        switch (field[0].ToUpper())
                        {
                            case "HEADER":
                                {
                                    int sortOrder = 0;
                                    // A missing or non-numeric fifth field gives sort order 0.
                                    if (!int.TryParse(defDescriptor, out sortOrder))
                                        sortOrder = 0;

                                    Add(new HeaderSetting(field[1], field[2], field[3], sortOrder));
                                }
                                break;
                            case "TEXT":
                            case "REG_TEXT":
                                Add(new RegistrySetting(field[1], field[2], field[3], defDescriptor));
                                break;
                            case "ENUM":
                            case "REG_ENUM":
                                {
                                    // Choices are the fields after the default. "ENUM, name, key,
                                    // value, OWNER, OWNER, ONTOP" gives default OWNER and choices
                                    // OWNER and ONTOP; with exactly five fields the choice array
                                    // is empty.
                                    List<string> values = new List<string>(field.Skip(5));
                                    Add(new RegistryEnumSetting(field[1], field[2], field[3], defDescriptor, values.ToArray()));
                                }
                                break;
                            case "DIR":
                            case "REG_DIR":
                                Add(new RegistryDirectorySetting(field[1], field[2], field[3], defDescriptor));
                                break;
                            case "FILE":
                            case "REG_FILE":
                                Add(new RegistryFilePathSetting(field[1], field[2], field[3], defDescriptor));
                                break;
                            case "INI_TEXT":
                                Add(new IniSetting(iniFile, field[1], field[2], field[3], defDescriptor));
                                break;
                            case "INI_ENUM":
                                {
                                    List<string> iniValues = new List<string>(field.Skip(5));
                                    Add(new IniEnumSetting(iniFile, field[1], field[2], field[3], defDescriptor, iniValues.ToArray()));
                                }
                                break;
                            case "INI_ENUM_INDEX_ONEBASED":
                                {
                                    List<string> iniValues = new List<string>(field.Skip(5));
                                    Add(new IniEnumIndexOneBasedSetting(iniFile, field[1], field[2], field[3], defDescriptor, iniValues.ToArray()));
                                }
                                break;
                            case "INI_ENUM_INDEX_ZEROBASED":
                                {
                                    List<string> iniValues = new List<string>(field.Skip(5));

                                    Add(new IniEnumIndexZeroBasedSetting(iniFile, field[1], field[2], field[3], defDescriptor, iniValues.ToArray()));
                                }
                                break;
                            case "INI_ENUM_IMAGE_ONEBASED":
                                {
                                    // Image paths are resolved against one directory. If the
                                    // default image exists next to the executable, every choice is
                                    // combined with that directory; otherwise the INI file's
                                    // directory is used.
                                    string ownerPath = System.IO.Path.GetDirectoryName(Application.ResourceAssembly.Location);
                                    List<string> iniValues = new List<string>(field.Skip(5));


                                    // For example, a default of "a.png" found in C:\App becomes
                                    // C:\App\a.png, and a choice "b.png" becomes C:\App\b.png,
                                    // whatever directory the option file gave.
                                    if (System.IO.File.Exists(System.IO.Path.Combine(ownerPath, defDescriptor)))
                                    {
                                        //this is the normal operating mode, both the image and the option text file are in the same director
                                        // note that the location in the option text file IS IGNORED
                                        for (int i = 0; i < iniValues.Count; i++)
                                            iniValues[i] = System.IO.Path.Combine(ownerPath, iniValues[i]);

                                        defDescriptor = System.IO.Path.Combine(ownerPath, defDescriptor);
                                    }
                                    else
                                    {	//go back to previous mode
                                        //this exist mostly for testing, the images must be in the same directory as the INI and other files
                                        //the option text file must be in the same directory as the executable
                                        ownerPath = System.IO.Path.GetDirectoryName(iniFile);

                                        for (int i = 0; i < iniValues.Count; i++)
                                            iniValues[i] = System.IO.Path.Combine(ownerPath, iniValues[i]);

                                        defDescriptor = System.IO.Path.Combine(ownerPath, defDescriptor);
                                    }

                                    Add(new IniEnumImageOneBasedSetting(iniFile, field[1], field[2], field[3], defDescriptor, iniValues.ToArray()));
                                }
                                break;
                            case "INI_DIR":
                                Add(new IniDirectorySetting(iniFile, field[1], field[2], field[3], defDescriptor));
                                break;
                            case "INI_FILE":
                                {
                                    // The sixth field, when present, replaces the all-files
                                    // filter.
                                    String strFilter = "All Files (*.*)|*.*";
                                    if (field.Length > 5)
                                        strFilter = field[5];
                                    Add(new IniFilePathSetting(iniFile, field[1], field[2], field[3], defDescriptor, strFilter));
                                }
                                break;
                            case "INI_MAPINFO_PEN":
                                Add(new IniMapInfoPenSetting(iniFile, field[1], field[2], field[3], defDescriptor));
                                break;
                            case "INI_MAPINFO_BRUSH":
                                Add(new IniMapInfoBrushSetting(iniFile, field[1], field[2], field[3], defDescriptor));
                                break;
                            case "INI_MAPINFO_SYMBOL":
                                Add(new IniMapInfoSymbolSetting(iniFile, field[1], field[2], field[3], defDescriptor));
                                break;
                            case "INI_MAPINFO_FONT":
                                Add(new IniMapInfoFontSetting(iniFile, field[1], field[2], field[3], defDescriptor));
                                break;
                            case "INI_MAPINFO_COORDSYS":
                                Add(new IniMapInfoCoordSysSetting(iniFile, field[1], field[2], field[3], defDescriptor));
                                break;
                            case "INI_NUMERIC":
                                {
                                    // Absent bounds leave the full int range. A bound that is
                                    // present but not a number becomes 0, because TryParse writes
                                    // 0 on failure.
                                    int minVal = int.MinValue, maxVal = int.MaxValue;
                                    if (field.Length > 5)
                                        int.TryParse(field[5], out minVal);
                                    if (field.Length > 6)
                                        int.TryParse(field[6], out maxVal);

                                    Add(new IniNumericSetting(iniFile, field[1], field[2], field[3], defDescriptor, minVal, maxVal));
                                }
                                break;
                            case "INI_LOGICAL":
                                Add(new IniLogicalSetting(iniFile, field[1], field[2], field[3], defDescriptor));
                                break;
                            default:
                                break;
                        }

                        // Tags the setting just added with the grouping active at this line.
                        if (Count > 0)
                            this[Count - 1].Grouping = groupingName;
                    }
                }
                else
                    System.Windows.MessageBox.Show(String.Format("The setting file '{0}' is missing. No setting loaded.", defaultFile));
            }
        }

        /// <summary>
        /// Resolves an INI file name in three steps. It first takes the first OtherFiles entry
        /// whose file name matches, ignoring case. Next it tries the executable's directory, and
        /// otherwise it returns the name as given. For example, "app.ini" with OtherFiles holding
        /// D:\data\App.ini returns D:\data\App.ini.
        /// </summary>
        static String FindFilePath(String filename)
        {
            //if there is a list of other files, see if we can match "partially" on the listing
            if (OtherFiles != null)
            {
                // When OtherFiles is set, the name is lowercased here, so both later fallbacks use
                // the lowercase form.
                filename = filename.ToLower();
                foreach (string str in OtherFiles)
                {
                    if (String.Equals(System.IO.Path.GetFileName(str), filename, StringComparison.OrdinalIgnoreCase))		//just the filename
                        return str;
                }
            }

            // maybe it is in the current application directory
            string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ResourceAssembly.Location), filename);
            if (System.IO.File.Exists(path))
                return path;

            return filename;
        }

        

        /// <returns>The number of settings that are applied</returns>
        public int Save()
        {
            // Every setting's Save is called, even after one returns false; only those returning
            // true are counted.
            int count = 0;
            foreach(ISetting setting in this)
            {
                if (setting.Save())
                    count++;
            }

            return count;   
        }
    }
}
