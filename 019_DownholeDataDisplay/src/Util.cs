/*
 * Loads, saves and converts downhole display settings, and fills Windows Forms controls from a
 * running MapInfo session reached through MIConnection.Instance. Section settings come from an XML
 * setup file next to the section tables. If that file is missing, they are rebuilt from the
 * section table's legacy metadata through the chain LoadDownholeDataFromSection,
 * CreateDownholeDisplayFromMetadata and LoadDownholeGenericDisplayFromMetadata. Min/max helpers
 * scan the tables behind each section and write the range into text boxes. The legend pattern list
 * is cached in _legendCache until RunLegendEditor clears it, so a rescan only follows a launch of
 * the editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.Downhole;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using Galrono.Windows.Forms;

namespace DownholeDataDisplay
{
    /// <summary>
    /// Every member is static. The only shared state is the legend name cache, so calls depend on
    /// each other only through that cache and the MapInfo session.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// Legend names without their ".leg" extension, filled on the first LoadPatternList call.
        /// It is reset to null by RunLegendEditor so that edits made in the editor show up on the
        /// next load.
        /// </summary>
        private static string[] _legendCache;

        #region Static Methods and Properties

        /// <summary>
        /// Appends to the caller's list rather than replacing it, so entries already in settings
        /// are kept. The stores are read from xs_disp.cfg in the Discover configuration directory.
        /// </summary>
        public static void LoadDiscoverSettings(MIConnection mapInfo, List<DownholeStore> settings)
        {
            var savedSettings = Path.Combine(mapInfo.GetDiscoverConfigDirectory(), "xs_disp.cfg");
            settings.AddRange(DownholeStore.LoadFrom(savedSettings));
        }

        /// <summary>
        /// Always returns a store and never null. It is either the deserialized XML setup, a store
        /// built from legacy section metadata, or an empty store named after the section when
        /// neither source yields anything.
        /// </summary>
        public static DownholeStore LoadSectionSettings(string section, bool showWarning)
        {
            IDownholeDisplay[] values;

            // The section's tables are located through the "D" table first and the "A" table as a
            // fallback. Both live in the same directory, which is where the setup file is
            // expected.
            var path = Path.GetDirectoryName(MIConnection.Instance.GetTablePath(section + "D"));

            if (string.IsNullOrEmpty(path))
            {
                path = Path.GetDirectoryName(MIConnection.Instance.GetTablePath(section + "A"));
            }

            // The resource template gives the preferred file name. The plain "<section>.setup.xml"
            // name is used only when the templated file does not exist in that directory.
            var setupFile = Path.Combine(path, string.Format(Properties.Resources.SettingsPathTemplate_0, section));

            if (!File.Exists(setupFile))
            {
                setupFile = Path.Combine(path, section + ".setup.xml");
            }

            // first try to deserialize
            DownholeStore savedData = Galrono.Drillholes.Downhole.Util.LoadFromXML(setupFile, true);

            if (savedData == null)
            {
                // Next try extracting the data from Discover configuration.
                var section_setup = new DownholeStore(section);

                // This is the legacy path. Display definitions are read from the "A" table
                // metadata, and the count returned is how many were read before the first gap or
                // error.
                if (DownholeDataDisplay.Util.LoadDownholeDataFromSection(section, out values) > 0)
                {
                    if (showWarning)
                    {
                        // The warning appears only when the caller asks for it and legacy data was
                        // actually found.
                        UtilityForm.AlertUser(FormDownholeData.Instance, Properties.Resources.WarningLegacySectionSettings);
                    }

                    section_setup.Clear();
                    section_setup.AddRange(values);

                    if (values.Length > 0)
                    {
                        // The legacy format holds a scale per display. The first display's
                        // MapScale is taken as the store-wide scale, and the guard keeps the empty
                        // case safe.
                        section_setup.GlobalScale = values[0].MapScale;
                    }

                    return section_setup;
                }
                else
                {
                    // Otherwise no settings are available for this section, so caller
                    // will have blank settings.
                    return section_setup;
                }
            }
            else
            {
                return savedData;
            }
        }

        /// <summary>
        /// Replaces every character that is invalid in a file name on this OS with '_'. For
        /// example, "a:b" becomes "a_b".
        /// </summary>
        public static string FixFilename(string filename, bool allowDirSeperator)
        {
            List<char> invalidChars = new List<char>();

            string output = filename;

            // Get the invalid filename characters on this O.S.
            invalidChars.AddRange(Path.GetInvalidFileNameChars());

            // Only the backslash is removed from the invalid set. Other characters in that set,
            // such as '/' on Windows, are still replaced even when directory separators are
            // allowed.
            if (allowDirSeperator)
            {
                invalidChars.Remove('\\');
            }

            foreach (char c in invalidChars)
            {
                output = output.Replace(c, '_');
            }

            return output;
        }

        /// <summary>
        /// Renders the given displays into the "PreviewDownhole" table and then refreshes the
        /// picture box. It returns false without touching the picture box if
        /// ApplySectionDownholeData fails.
        /// </summary>
        public static bool UpdatePreview(GalronoPictureBox pictureBoxPreview, params IDownholeDisplay[] downholeData)
        {
            var tables = new List<string>();   
     
            tables.Add("PreviewDownhole");

            Cursor.Current = Cursors.WaitCursor; 

            if (DownholeStore.ApplySectionDownholeData(
                    MIConnection.Instance,
                    tables,
                    false, 
                    false,
                    null,
                    downholeData))
            {
                // MapInfo is brought to the front and given a fixed two-second pause before the
                // window image is captured by UpdatePreviewBitmap.
                MIConnection.Instance.SetMapInfoFront();

                Thread.Sleep(2000);//wait for maps to update

                UpdatePreviewBitmap(pictureBoxPreview);

                // The wait cursor is reset on both the success and failure paths.
                Cursor.Current = Cursors.Default;
                return true;
            }

            Cursor.Current = Cursors.Default;
            return false;
        }

        /// <summary>
        /// Opens a temporary mapper window over FormDownholeData's preview tables. It sizes that
        /// window to the picture box, zooms to the full extent, captures an image and closes the
        /// window again. It returns false only when there are no preview tables.
        /// </summary>
        public static bool UpdatePreviewBitmap(GalronoPictureBox pictureBoxPreview)
        {
            MIConnection miConnection = MIConnection.Instance;
            DataStore drillDataStore = DataStore.DefaultStore;
            string[] tables = FormDownholeData.Instance.PreviewTables;
            Image previewImage = null;

            if (tables == null)
            {
                return false;
            }

            var mapper = ((MapInfoConnection)drillDataStore.Connection).NewMapper(
                -300,
                0,
                tables);

            // A mapper id of 0 means no window was created. In that case previewImage stays null,
            // the picture box is cleared, and the method still returns true.
            if (mapper != 0)
            {
                miConnection.SetWindowSize(mapper, (double)pictureBoxPreview.Width, (double)pictureBoxPreview.Height, "mm");
                ((MapInfoConnection)drillDataStore.Connection).ZoomEntireMapper(mapper);
                previewImage = ((MapInfoConnection)drillDataStore.Connection).WindowImage(mapper, 1.0);
                ((MapInfoConnection)drillDataStore.Connection).CloseWindow(mapper);
            }

            // The scroll position is read before swapping the image and restored after, so
            // replacing the image does not jump the view back to the origin.
            Point scrollPosition = pictureBoxPreview.AutoScrollPosition;
            Image previousImage = pictureBoxPreview.Image;
            pictureBoxPreview.Image = previewImage;
            pictureBoxPreview.AutoScrollPosition = scrollPosition;

            // The old image is disposed only after the picture box has let go of it, so the
            // control never paints a disposed image.
            if (previousImage != null)
            {
                previousImage.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Starts the external LegendEditor.exe for the drillhole colour table. It does not wait
        /// for the editor to finish; the optional callback runs when the process exits.
        /// </summary>
        public static void RunLegendEditor(EventHandler callbackWhenComplete)
        {
            // The cache is cleared before launch, so the next LoadPatternList call rescans the
            // legend directory and picks up anything saved in the editor.
            _legendCache = null;
            Process p = new Process();
            string tablePath = MIConnection.Instance.GetDrillholeColorTablePath();

            p.EnableRaisingEvents = false;

            // The executable is looked up in the Discover program directory first. Otherwise it is
            // assumed to be in the Plug-Ins subfolder, and that second path is not checked for
            // existence.
            if (File.Exists(MIConnection.Instance.GetDiscoverProgramDirectory() + @"\LegendEditor.exe"))
            {
                p.StartInfo.FileName = MIConnection.Instance.GetDiscoverProgramDirectory() + @"\LegendEditor.exe";
            }
            else
            {
                p.StartInfo.FileName = MIConnection.Instance.GetDiscoverProgramDirectory() + @"\Plug-Ins\LegendEditor.exe";
            }

            // When the AppDomain name ends in ".MBX", the current process ID is passed. Otherwise
            // the parent process ID from MIConnection is passed.
            if (AppDomain.CurrentDomain.FriendlyName.ToUpperInvariant().EndsWith(".MBX", StringComparison.Ordinal))
            {
                // We're hosted in the MBX, so we shouldn't pass the our own PID
	            // as the parent.  Instead, we should looking for the MapInfo
	            // instance we're loaded into.
	            if (Path.GetFileNameWithoutExtension(MIConnection.Instance.HelpPath()).ToLower() == "discover")
                {
                    p.StartInfo.Arguments = string.Format(CultureInfo.InvariantCulture, "-disc -mapinfo -downhole -PID {0} -TABPath \"{1}\"", Process.GetCurrentProcess().Id, tablePath);
                }
                else
                {
                    p.StartInfo.Arguments = string.Format(CultureInfo.InvariantCulture, "-engage3D -mapinfo -PID {0} -TABPath \"{1}\"", Process.GetCurrentProcess().Id, tablePath);
                }
            }
            else if (Path.GetFileNameWithoutExtension(MIConnection.Instance.HelpPath()).ToLower() == "discover")
            {
                p.StartInfo.Arguments = string.Format(CultureInfo.InvariantCulture, "-disc -mapinfo -downhole -PID {0} -TABPath \"{1}\"", MIConnection.GetParentProcessID(), tablePath);
            }
            else
            {
                p.StartInfo.Arguments = string.Format(CultureInfo.InvariantCulture, "-engage3D -mapinfo -PID {0} -TABPath \"{1}\"", MIConnection.GetParentProcessID(), tablePath);
            }

            // The Exited handler is attached and EnableRaisingEvents is set before Start. This way
            // a quick exit of the editor still raises the event.
            if (callbackWhenComplete != null) p.Exited += callbackWhenComplete;
            p.EnableRaisingEvents = true;
            p.Start();
        }

        /// <summary>
        /// Refills the combo with a "no colour pattern" entry followed by the cached legend names.
        /// It tries to keep the user's current selection, and falls back to the "no colour pattern"
        /// entry when nothing was selected.
        /// </summary>
        public static void LoadPatternList(ComboBox combo)
        {
            string currentPatternName = null;

            if (combo.SelectedItem != null)
            {
                currentPatternName = combo.SelectedItem.ToString();
            }

            if (_legendCache == null)
            {
                // The LUT directory comes from the current user's registry value. The same default
                // path is used both when the key is absent and when GetValue returns null.
                string directory = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Galrono\Common", "LUT_PATH", @"C:\Program Files\Galrono\Common\LUT\") ?? @"C:\Program Files\Galrono\Common\LUT\";
                string fileExtension = "*.leg";
                DirectoryInfo di = new DirectoryInfo(directory);
                FileInfo[] fis = di.GetFiles(fileExtension, SearchOption.TopDirectoryOnly);
                var patterns = new List<string>();

                for (int j = 0, fisLength = fis.Length; j < fisLength; j++)
                {
                    string name = fis[j].Name;
                    // Four characters are cut from the end of each name to drop ".leg", so
                    // "Gold.leg" is listed as "Gold".
                    patterns.Add(name.Substring(0, name.Length - 4));
                }

                _legendCache = patterns.ToArray();
            }

            // The selection text was captured before Clear, because clearing the items also resets
            // SelectedItem.
            combo.Items.Clear();
            combo.Items.Add(Properties.Resources.LabelNoColourPattern);
            combo.Items.AddRange(_legendCache);

            if (currentPatternName != null)
            {
                combo.SelectedItem = currentPatternName;
            }
            else
            {
                combo.SelectedItem = Properties.Resources.LabelNoColourPattern;
            }
        }

        /// <summary>
        /// Converts every store in Discover's xs_disp.cfg into a separate "&lt;Name&gt;.downhole"
        /// XML file under a "Discover Imported" subfolder of the saved-settings path. It returns
        /// how many files saved successfully.
        /// </summary>
        public static int ImportDiscoverCfg()
        {
            int num_settings_processed = 0;

            var settings = new List<DownholeStore>();

            LoadDiscoverSettings(MIConnection.Instance, settings);

            var newPath = Path.Combine(FormDownholeData.Instance.SavedSettingsPath, "Discover Imported");

            // The folder is created on demand, so the first import works on a fresh settings
            // directory.
            if (!Directory.Exists(newPath))
            {
                Directory.CreateDirectory(newPath);
            }

            foreach (DownholeStore s in settings)
            {
                var newFilename = Path.Combine(newPath, s.Name + ".downhole");

                if (Galrono.Drillholes.Downhole.Util.SaveToXML(s, newFilename))
                {
                    num_settings_processed++;
                }
            }

            return num_settings_processed;
        }

        /// <summary>
        /// Gathers every saved .downhole file under the plugin settings tree, removes duplicate
        /// names, and writes the result as a single xs_disp.cfg in the Discover configuration
        /// directory. It returns SaveTo's result.
        /// </summary>
        public static bool ExportDiscoverCfg(string directory)
        {
            bool retVal;

            var settings = new List<DownholeStore>();
            var newFilename = Path.Combine(MIConnection.Instance.GetDiscoverConfigDirectory(), "xs_disp.cfg");

            // Load saved settings from Plugin data directory
            LoadAllFromXML(FormDownholeData.Instance.SavedSettingsPath, settings);

            // Clear duplicates in settings
            for (int i = 0; i < settings.Count; i++)
            {
                for (int j = i + 1; j < settings.Count; j++)
                {
                    if (i != j && settings[i].Name == settings[j].Name)
                    {
                        settings.RemoveAt(j);
                        j--;
                    }
                }
            }

            retVal = DownholeStore.SaveTo(
                newFilename,
                settings.ToArray());

            return retVal;
        }

        /// <summary>
        /// Recusively load all .downdhole files from every directory, provided that
        /// the dir argument is the root of the save directory.
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="settings"></param>
        private static void LoadAllFromXML(string dir, List<DownholeStore> settings)
        {
            string[] files = Directory.GetFiles(dir, Properties.Resources.ItemDownholeFiles);
            DownholeStore downholeData;

            for (int i = 0; i < files.Length; i++)
            {
                downholeData = Galrono.Drillholes.Downhole.Util.LoadFromXML(files[i], false);

                if (downholeData != null)
                {
                    downholeData.Name = Path.GetFileNameWithoutExtension(files[i]);
                    settings.Add(downholeData);
                }
            }
            
            string[] dirs = Directory.GetDirectories(dir);

            for (int i = 0; i < dirs.Length; i++)
            {
                LoadAllFromXML(dirs[i], settings);
            }
        }

        /// <summary>
        /// Returns the zero-based position of field in the table's field list. It returns -1 for a
        /// null argument, for a field that is not present, or when the MapInfo lookup throws.
        /// </summary>
        public static int FieldNameToIndex(string table, string field)
        {
            if (table == null || field == null)
            {
                return -1;
            }

            try
            {
                string[] fieldNames = MIConnection.Instance.GetTableFieldArray(table);
                return Array.IndexOf(fieldNames, field);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Inverse of FieldNameToIndex. An out-of-range index, including a negative one, returns an
        /// empty string rather than throwing.
        /// </summary>
        public static string FieldIndexToName(string table, int fieldIndex)
        {
            string[] fieldNames = MIConnection.Instance.GetTableFieldArray(table);

            if (fieldIndex >= 0 &&
                fieldIndex < fieldNames.Length)
            {
                return fieldNames[fieldIndex];
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Should be obsolete.  But the file may still exist and so we need to support this legacy
        /// code.
        /// </summary>
        /// <param name="patternName"></param>
        /// <returns></returns>
        public static int ColorPatternNameToIndex(string patternName)
        {
            string dholeColorTablePath, tableHandle, tableField;

            dholeColorTablePath = MIConnection.Instance.GetDrillholeColorTablePath();
            // The colour table is opened only for the distinct P_Name lookup and closed before
            // searching. The result is the pattern's position among the distinct names, or -1 if
            // it is absent.
            tableHandle = MIConnection.Instance.OpenTable(dholeColorTablePath);
            tableField = "P_Name";
            string[] uniqueFields = MIConnection.Instance.GetTableFieldDistinctArray(tableHandle, tableField);
            MIConnection.Instance.CloseTable(tableHandle);
            return Array.IndexOf(uniqueFields, patternName);
        }

        /// <summary>
        /// Fills the shared fields of any display type from the Disp_&lt;index&gt; entries. The
        /// source table and the xs_sc scale are read from the metadata of the display's own table,
        /// not from the section metadata. It always returns true.
        /// </summary>
        private static bool LoadDownholeGenericDisplayFromMetadata(IDownholeDisplay downholeData, Hashtable sectionMetadata, int index)
        {
            string table, sourceTable, column;

            table = sectionMetadata[string.Format(CultureInfo.InvariantCulture, "\\Discover\\xsects\\Disp_{0}\\table", index)].ToString();
            sourceTable = MIConnection.Instance.GetTableMetadata(table, @"\Discover\xsects\source");
            column = sectionMetadata[string.Format(CultureInfo.InvariantCulture, "\\Discover\\xsects\\Disp_{0}\\column", index)].ToString();
            double scale = Statistics.ToDouble(MIConnection.Instance.GetTableMetadata(table, @"\Discover\xsects\xs_sc"));

            // Cleanup field name
            if (char.IsDigit(column[column.Length - 1]) && column[column.Length - 2] == '_')
            {
                column = column.Substring(0, column.Length - 2);
            }

            downholeData.Table = sourceTable;
            downholeData.Field = column;
            downholeData.MapScale = scale;

            return true;
        }

        private static DownholeTextDisplay CreateDownholeTextDisplayFromMetadata(Hashtable sectionMetadata, int index)
        {
            DownholeTextDisplay retVal = new DownholeTextDisplay();

            LoadDownholeGenericDisplayFromMetadata(retVal, sectionMetadata, index);
            
            return retVal;
        }

        private static DownholeLinegraphDisplay CreateDownholeLinegraphDisplayFromMetadata(Hashtable sectionMetadata, int index)
        {
            DownholeLinegraphDisplay retVal = new DownholeLinegraphDisplay();

            LoadDownholeGenericDisplayFromMetadata(retVal, sectionMetadata, index);

            return retVal;
        }

        private static DownholeHistogramDisplay CreateDownholeHistogramDisplayFromMetadata(Hashtable sectionMetadata, int index)
        {
            DownholeHistogramDisplay retVal = new DownholeHistogramDisplay();

            LoadDownholeGenericDisplayFromMetadata(retVal, sectionMetadata, index);

            return retVal;
        }

        private static DownholeTraceShadeDisplay CreateDownholeTraceShadeDisplayFromMetadata(Hashtable sectionMetadata, int index)
        {
            DownholeTraceShadeDisplay retVal = new DownholeTraceShadeDisplay();

            LoadDownholeGenericDisplayFromMetadata(retVal, sectionMetadata, index);

            return retVal;
        }

        private static DownholeStructureDisplay CreateDownholeStructureDisplayFromMetadata(Hashtable sectionMetadata, int index)
        {
            DownholeStructureDisplay retVal = new DownholeStructureDisplay();

            LoadDownholeGenericDisplayFromMetadata(retVal, sectionMetadata, index);

            return retVal;
        }

        private static IDownholeDisplay CreateDownholeDisplayFromMetadata(Hashtable sectionMetadata, int index)
        {
            IDownholeDisplay retVal = null;

            // The legacy type keyword picks the concrete display class. An unknown keyword throws,
            // and LoadDownholeDataFromSection catches that exception and stops its scan.
            switch (sectionMetadata[string.Format(CultureInfo.InvariantCulture, "\\Discover\\xsects\\Disp_{0}\\type", index)].ToString())
            {
                case "text":
                    retVal = CreateDownholeTextDisplayFromMetadata(sectionMetadata, index);
                    break;

                case "line":
                    retVal = CreateDownholeLinegraphDisplayFromMetadata(sectionMetadata, index);
                    break;

                case "hist":
                    retVal = CreateDownholeHistogramDisplayFromMetadata(sectionMetadata, index);
                    break;

                case "shade":
                    retVal = CreateDownholeTraceShadeDisplayFromMetadata(sectionMetadata, index);
                    break;

                case "struc":
                    retVal = CreateDownholeStructureDisplayFromMetadata(sectionMetadata, index);
                    break;

                default:
                    throw new ArgumentException(string.Format("Unknown section downhole type '{0}'", sectionMetadata[string.Format(@"\Discover\xsects\Disp_{0}\type", index)].ToString()));
            }

            return retVal;
        }

        /// <summary>
        /// Reads display definitions Disp_1, Disp_2 and so on from the section's "A" table
        /// metadata. The out array is always set, and the return value is its length.
        /// </summary>
        public static int LoadDownholeDataFromSection(string sectionName, out IDownholeDisplay[] downholeDataArray)
        {
            MIConnection miConnection = MIConnection.Instance;
            List<IDownholeDisplay> values = new List<IDownholeDisplay>();

            try
            {
                Hashtable sectionMetadata = miConnection.GetTableMetadata(sectionName + "A");
                bool more;
                int j = 1;

                do
                {
                    // Numbering must be consecutive from 1, and the scan stops at the first
                    // missing index. For example, with Disp_1, Disp_2 and Disp_4 present, only two
                    // displays are returned.
                    if (sectionMetadata.Contains(string.Format(CultureInfo.InvariantCulture, "\\Discover\\xsects\\Disp_{0}\\type", j)))
                    {
                        IDownholeDisplay newDisplay = CreateDownholeDisplayFromMetadata(sectionMetadata, j);

                        if (newDisplay != null)
                        {
                            values.Add(newDisplay);
                        }

                        more = true;
                        ++j; // next display
                    }
                    else
                    {
                        more = false;
                    }
                } while (more);
            }
            catch
            { }

            downholeDataArray = values.ToArray();

            return downholeDataArray.Length;
        }

        /// <summary>
        /// Runs "SELECT field FROM table" into the temporary query table _SectionQueryMinMax, takes
        /// the range of that query without excluding null values, and then closes it. The out
        /// values stay NaN unless the query was created.
        /// </summary>
        public static bool GetSectonMinMaxValue(string table, string field, out double minValue, out double maxValue)
        {
            MIConnection miConnection = MIConnection.Instance;
            bool retVal = false;
            minValue = Double.NaN;
            maxValue = Double.NaN;

            const string tableQueryName = "_SectionQueryMinMax";

            // The table name must be longer than one character, while a field name of any
            // non-empty length passes this check.
            if (field != null &&
                field.Length > 0 &&
                table != null &&
                table.Length > 1)
            {
                string queryTable = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}", field, table);

                if (miConnection.CreateTableQuery(queryTable, tableQueryName))
                {
                    retVal = GetTableMinMaxValue(tableQueryName, field, out minValue, out maxValue, false);
                    miConnection.CloseTable(tableQueryName);
                }
            }
            return retVal;
        }

        /// <summary>
        /// With excludeNullValue set, the overload that receives nullValue is called, so that
        /// sentinel (default -999) is not part of the range. Otherwise the plain overload is used.
        /// </summary>
        public static bool GetTableMinMaxValue(string table, string field, out double minValue, out double maxValue, bool excludeNullValue = false, short nullValue = -999)
        {
            MIConnection miConnection = MIConnection.Instance;
            bool retVal;

            if (excludeNullValue)
            {
                retVal = miConnection.GetTableFieldRange(table, field, nullValue, out minValue, out maxValue);
            }
            else
            {
                retVal = miConnection.GetTableFieldRange(table, field, out minValue, out maxValue);
            }
            return retVal;
        }

        /// <summary>
        /// This method is the fastest and simplest, because it doesn't iterate through every section.  It simply gets the information
        /// from the supplied table.
        /// </summary>
        /// <param name="sections"></param>
        /// <param name="comboBoxTable"></param>
        /// <param name="comboBoxField"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public static bool SetTableSectionMinMax(string[] sections, string table, string field, out double minValue, out double maxValue, bool excludeNullValue = false, short nullValue = -999)
        {
            bool retVal = false;

            minValue = Double.NaN;
            maxValue = Double.NaN;

            if (!string.IsNullOrEmpty(table) &&
                !string.IsNullOrEmpty(field))
            {
                MIConnection mapInfo = MIConnection.Instance;
                if (sections != null &&
                    sections.Length > 0)
                {
                    for (int i = 0; i < sections.Length; i++)
                    {
                        MapInfoDrillholeSection section = new MapInfoDrillholeSection((MapInfoDrillholeProject)DrillholeProject.DefaultProject, sections[i]);
                        string[] files = section.DownholeFiles;

                        // In each section, the first downhole file whose source matches is the
                        // only one used. Both break statements leave this inner loop, so a section
                        // whose matching file lacks a usable field adds nothing and the next
                        // section is tried.
                        for (int f = 0; f < files.Length; f++)
                        {
                            string sourceTable = mapInfo.GetTablePathTableName(files[f]);
                            string source = mapInfo.GetTableMetadata(sourceTable, @"\Discover\xsects\source");

                            if (source == table)
                            {
                                string[] tableFields = mapInfo.GetTableFieldArray(sourceTable);
                                string fieldToQuery = null;

                                // The field name may carry a suffix in the section table. The
                                // exact name is tried first, then "_1", "_2" and "_AVG". So for
                                // field AU with only AU_2 and AU_AVG present, AU_2 is queried.
                                if (Array.IndexOf(tableFields, field) != -1)
                                {
                                    fieldToQuery = field;
                                }
                                else if (Array.IndexOf(tableFields, field + "_1") != -1)
                                {
                                    fieldToQuery = field + "_1"; // 2nd priority
                                }
                                else if (Array.IndexOf(tableFields, field + "_2") != -1)
                                {
                                    fieldToQuery = field + "_2"; // third priority
                                }
                                else if (Array.IndexOf(tableFields, field + "_AVG") != -1)
                                {
                                    fieldToQuery = field + "_AVG"; // Last priority
                                }

                                double sectionMin, sectionMax;
                                if (fieldToQuery == null || !GetTableMinMaxValue(sourceTable, fieldToQuery, out sectionMin, out sectionMax, excludeNullValue, nullValue))
                                {
                                    break;
                                }

                                // retVal doubles as a "have a value yet" flag. The first section
                                // seeds min and max, and later ones widen them. For example,
                                // ranges [2,10] and [-1,5] give min -1 and max 10.
                                minValue = retVal ? Math.Min(minValue, sectionMin) : sectionMin;
                                maxValue = retVal ? Math.Max(maxValue, sectionMax) : sectionMax;
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
                else if (GetTableMinMaxValue(table, field, out minValue, out maxValue, excludeNullValue, nullValue))
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// This method does get tables used by each section.
        /// </summary>
        /// <param name="sections"></param>
        /// <param name="comboBoxTable"></param>
        /// <param name="comboBoxField"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public static bool SetTableSectionMinMax(string[] sections, ComboBox comboBoxTable, ComboBox comboBoxField, out double minValue, out double maxValue, bool excludeNullValue = false, short nullValue = -999)
        {
            bool retVal = false;
            minValue = Double.NaN;
            maxValue = Double.NaN;

            if (comboBoxTable.SelectedItem != null &&
                comboBoxField.SelectedItem != null)
            {
                string table = comboBoxTable.SelectedItem.ToString();
                string field = comboBoxField.SelectedItem.ToString();

                retVal = SetTableSectionMinMax(
                    sections,
                    table,
                    field,
                    out minValue,
                    out maxValue,
                    excludeNullValue,
                    nullValue);
            }
            else
            {
                Galrono.Windows.Forms.UtilityForm.AlertUser(comboBoxTable.FindForm(), Properties.Resources.ErrorNoTableAndFieldForReset);   
            }
            return retVal;
        }

        /// <summary>
        /// This method is the fastest and simplest, because it doesn't iterate through every section.  It simply gets the information
        /// from the supplied table.
        /// </summary>
        /// <param name="sections"></param>
        /// <param name="comboBoxTable"></param>
        /// <param name="comboBoxField"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public static bool SetTableSectionMinMax(string[] sections, string table, string field, TextBox textBoxMin, TextBox textBoxMax, bool setMin, bool setMax, bool excludeNullValue = false, short nullValue = -999)
        {
            bool retVal = false;
            double minValue = Double.NaN;
            double maxValue = Double.NaN;

            if (!string.IsNullOrEmpty(table) &&
                !string.IsNullOrEmpty(field))
            {
                retVal = SetTableSectionMinMax(
                    sections,
                    table,
                    field,
                    out minValue,
                    out maxValue,
                    excludeNullValue,
                    nullValue); 
            }
            else
            {
                Galrono.Windows.Forms.UtilityForm.AlertUser(textBoxMin.FindForm(), Properties.Resources.ErrorNoTableAndFieldForReset);
            }

            if (retVal)
            {
                if (setMin) textBoxMin.Text = minValue.ToString();
                if (setMax) textBoxMax.Text = maxValue.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// This method does get tables used by each section.
        /// </summary>
        /// <param name="sections"></param>
        /// <param name="comboBoxTable"></param>
        /// <param name="comboBoxField"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public static bool SetTableSectionMinMax(string[] sections, ComboBox comboBoxTable, ComboBox comboBoxField, TextBox textBoxMin, TextBox textBoxMax, bool setMin, bool setMax)
        {
            bool retVal = false;
            double minValue = Double.NaN;
            double maxValue = Double.NaN;

            if (comboBoxTable.SelectedItem != null &&
                comboBoxField.SelectedItem != null)
            {
                string table = comboBoxTable.SelectedItem.ToString();
                string field = comboBoxField.SelectedItem.ToString();

                retVal = SetTableSectionMinMax(sections,
                                               table,
                                               field,
                                               out minValue,
                                               out maxValue);
            }
            else
            {
                Galrono.Windows.Forms.UtilityForm.AlertUser(comboBoxTable.FindForm(), Properties.Resources.ErrorNoTableAndFieldForReset);
            }

            if (retVal)
            {
                if (setMin) textBoxMin.Text = minValue.ToString();
                if (setMax) textBoxMax.Text = maxValue.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// Returns the pen chosen in MapInfo's pen picker, returned as produced by CurrentPen().
        /// The session's pen is set to strPen beforehand when one is supplied, and the previous
        /// current pen is restored afterwards either way.
        /// </summary>
        public static string PopupPenDialog(string strPen)
        {
            MIConnection mapInfo = MIConnection.Instance;
            // The pen in force before the dialog is saved first, because the Set Style calls
            // change the session-wide current pen.
            string strCurrentStyle = mapInfo.EvalRaw("CurrentPen()"), globalStyle;

            if (strPen != null &&
                strPen.Length > 0)
            {
                globalStyle = string.Format(CultureInfo.InvariantCulture, "Set Style {0}", strPen);
                mapInfo.DoRaw(globalStyle);
            }

            mapInfo.RunMenuCommand(MenuCommand.FormatPickPen);

            mapInfo.SetMapInfoFront();

            mapInfo.RunMenuCommand(MenuCommand.FileCloseTable);

            string result = mapInfo.EvalRaw("CurrentPen()");

            globalStyle = string.Format(CultureInfo.InvariantCulture, "Set Style {0}", strCurrentStyle);
            mapInfo.DoRaw(globalStyle);

            return result;
        }

        /// <summary>
        /// Widens the drop-down list to fit its longest item. The width never goes below the
        /// combo's own width unless the screen edge forces it lower, and the drop-down is not
        /// allowed to run past the right edge of the combo's screen.
        /// </summary>
        public static void SetComboBoxDropDownWidth(object sender)
        {
            ComboBox comboBox = sender as ComboBox;

            if (comboBox == null || !comboBox.IsHandleCreated)
            {
                return;
            }

            using (Graphics g = comboBox.CreateGraphics())
            {
                int horizDist = comboBox.Width;
                Font comboFont = comboBox.Font;
                // Scroll bar width is added only when there are more items than MaxDropDownItems,
                // since only then does the list show a vertical scroll bar.
                int vertScrollBarWidth = (comboBox.Items.Count > comboBox.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
                int tmpDist;
                string s;

                foreach (object item in comboBox.Items)
                {
                    s = comboBox.GetItemText(item);

                    if (!String.IsNullOrEmpty(s))
                    {
                        tmpDist = (int)g.MeasureString(s, comboFont).Width + vertScrollBarWidth;

                        if (horizDist < tmpDist)
                        {
                            horizDist = tmpDist;
                        }
                    }
                }

                //Adjust the location of the dropdown list box when it would flow off the right edge of the screen
                int vert = comboBox.PointToScreen(new Point(0, 0)).X;
                // The width is clamped to the space between the combo's left edge in screen
                // coordinates and the screen's right edge. For example, with a screen right edge
                // of 1920, the combo at X 1800 and a widest item of 200, the result is 120.
                if (horizDist > Screen.FromControl(comboBox).Bounds.Right - vert)
                {
                    horizDist = Screen.FromControl(comboBox).Bounds.Right - vert;
                }

                // If the combo starts at or beyond the screen's right edge, the clamp gives zero
                // or less, and the combo width is used instead.
                if (horizDist <= 0)
                {
                    horizDist = comboBox.Width;
                }

                comboBox.DropDownWidth = horizDist;
            }
        }

        #endregion Static Methods and Properties
    }
}
