using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using PicklistManager.Properties;

namespace PicklistManager.Business
{
    class MobileStyles
    {
        private static string stylesPath;
        private static string picklistPath;

        /// <summary>
        /// Also stores the result so ChooseMobileStylesDirectory can use it as the starting folder.
        /// </summary>
        internal static string GetStylesPath()
        {
            string savedFolder = Settings.Default.DiscoMoNameStylesFolder;
            stylesPath = GetPath(savedFolder, Settings.Default.DiscoMoStylesRegFolder);
            return stylesPath;
        }

        /// <summary>
        /// Normalises the name of the style i.e. if it ends in txt
        /// return the file name with no extension.
        /// </summary>
        /// <param name="styleName">Name of the style.</param>
        /// <returns></returns>
        internal static string NormaliseFileName(string styleName)
        {
            // Only a .txt ending is stripped, in any case; other extensions are left as they are.
            // Path.GetFileNameWithoutExtension also drops any folder part.
            if (styleName.EndsWith(@".txt", StringComparison.CurrentCultureIgnoreCase))
            {
                styleName = Path.GetFileNameWithoutExtension(styleName);
            }

            return styleName;
        }

        /// <summary>
        /// Gets the default path.
        /// </summary>
        /// <param name="savedFolder">The savedFolder.</param>
        /// <param name="regFolder">The regFolder.</param>
        /// <returns></returns>
        internal static string GetPath(string savedFolder, string regFolder)
        {
            // A saved folder wins only when it still exists on disk; otherwise the registry
            // setting is used.
            string folderPath = "";
            /// look into the saved path.
            if (NotNullAndExists(savedFolder))
            {
                return savedFolder;
            }

            // look at the registry.
            var sector = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Settings.Default.DiscoMoReg);

            if (sector != null)
            {
                // get it.
                var strValue = sector.GetValue(Settings.Default.DiscoMoRegValue);

                // A missing registry value gives an empty string. A value that is not a string
                // makes the as cast yield null, which Path.Combine rejects.
                folderPath = strValue == null ? "" : Path.Combine(strValue as string, regFolder);
                return folderPath;
            }
          
            // An empty string means neither source was available.
            return "";
        }

        /// <summary>
        /// Gets the pick list path.
        /// </summary>
        /// <returns></returns>
        internal static string GetPicklistPath()
        {
            // Also stores the result so ChooseMobilePicklistDirectory can use it as the starting
            // folder.
            string savedFolder = Settings.Default.DiscoMoPicklistFolder;
            picklistPath = GetPath(savedFolder, Settings.Default.DiscoMoPicklistRegFolder);
            return picklistPath;
        }

        /// <summary>
        /// Chooses the directory.
        /// </summary>
        /// <param name="savedFolder">The saved folder.</param>
        /// <param name="initialPath">The initial path.</param>
        /// <param name="updateProperty">The update property.</param>
        /// <returns></returns>
        internal static string ChooseDirectory(string savedFolder, string initialPath, Action<string> updateProperty)
        {
            FolderBrowserDialog fbDialog = new FolderBrowserDialog();

            fbDialog.Description = Resources.ChooseFile;

            // The saved folder is preferred; the initial path is only a fallback, and a folder
            // that no longer exists is ignored.
            if (NotNullAndExists(savedFolder))
            {
                fbDialog.SelectedPath = savedFolder;
            }
            else if (NotNullAndExists(initialPath))
            {
                fbDialog.SelectedPath = initialPath;
            }


            if (fbDialog.ShowDialog() == DialogResult.OK)
            {
                // updateProperty writes the choice into Settings before Save persists it, so the
                // order of these two calls matters.
                updateProperty(fbDialog.SelectedPath);
                Settings.Default.Save();
                return fbDialog.SelectedPath;
            }

            // An empty string means the user cancelled.
            return string.Empty;
        }

        /// <summary>
        /// Chooses the mobile picklist directory.
        /// </summary>
        /// <returns></returns>
        internal static string ChooseMobilePicklistDirectory()
        {
            string savedFolder = Settings.Default.DiscoMoPicklistFolder;

            // picklistPath is null until GetPicklistPath has run, in which case no starting folder
            // is preset.
            string folderPath = ChooseDirectory(savedFolder, picklistPath, (s) => { Settings.Default.DiscoMoPicklistFolder = s; });

            return folderPath;
        }

        /// <summary>
        /// Chooses the mobile styles directory.
        /// </summary>
        /// <returns></returns>
        internal static string ChooseMobileStylesDirectory()
        {
            string savedFolder = Settings.Default.DiscoMoNameStylesFolder;

            // stylesPath is null until GetStylesPath has run, in which case no starting folder is
            // preset.
            string folderPath = ChooseDirectory(savedFolder, stylesPath, (s) => { Settings.Default.DiscoMoNameStylesFolder = s; });

            return folderPath;
        }

        /// <summary>
        /// Nots the null and exists.
        /// </summary>
        /// <param name="savedFolder">The saved folder.</param>
        /// <returns></returns>
        internal static bool NotNullAndExists(string savedFolder)
        {
            return savedFolder != null && Directory.Exists(savedFolder);
        }

        /// <summary>
        /// resize the combobox drop down width.
        /// </summary>
        /// <param name="senderComboBox">senderComboBox is the ComboBox on which you want to apply</param>
        /// <param name="itemsList">itemsList is a List of string containing the dataSource of the ComboBox</param>
        internal static void GetComboWidth(ComboBox senderComboBox, List<string> itemsList)
        {
            /// Create Graphics class object by calling CreateGraphics method of ComboBox
            int width = senderComboBox.DropDownWidth;
            // The width only ever grows, so the drop-down is never made narrower than its current
            // width.
            using (Graphics g = senderComboBox.CreateGraphics())
            {
                /// Get the Font in which the ComboBox is being displayed
                Font font = senderComboBox.Font;
                /// If scroll bar is not shown, and there are too many items, cut short items get partially hidden.
                int vertScrollBarWidth =
                    (senderComboBox.Items.Count > senderComboBox.MaxDropDownItems)
                    ? SystemInformation.VerticalScrollBarWidth : 0;

                int newWidth;
                foreach (string s in itemsList)
                {
                    newWidth = (int)g.MeasureString(s, font).Width + vertScrollBarWidth;
                    if (width < newWidth)
                    {
                        width = newWidth;
                    }
                }
            }
            senderComboBox.DropDownWidth = width;
        }

        /// <summary>
        /// Validates the style description.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <returns>
        ///   <c>true</c> if the specified description is valid; otherwise, <c>false</c>.
        /// </returns>
        internal static bool ValidateStyleDescription(string description)
        {
            // All spaces are removed first, so "= >" is rejected just like "=>".
            description = description.Replace(" ","");

            // A description is rejected if it starts with one of these markers, equals [READONLY]
            // ignoring case, or contains [$] or [*DEFAULT*].
            if (description.StartsWith("=>")
               || description.StartsWith("->")
               || description.ToUpper().Equals("[READONLY]")
               || description.Contains("[$]")
               || description.Contains("[*DEFAULT*]"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the style descriptions.
        /// </summary>
        /// <param name="styles">The styles.</param>
        /// <returns></returns>
        internal static bool ValidateStyleDescriptions(IEnumerable<Galrono.StylesLibrary.BaseLibrary.StyleBase> styles)
        {
            // Stops at the first invalid description; an empty list counts as valid.
            foreach (Galrono.StylesLibrary.BaseLibrary.StyleBase style in styles)
            {
                if (!ValidateStyleDescription(style.Description))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the line width of the style.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <returns></returns>
        public static bool ValidateLineWidth(Galrono.StylesLibrary.BaseLibrary.StyleBase style)
        {
            // Only line styles are limited; every other style passes.
            if (!(style is Galrono.StylesLibrary.Styles.LineStyle))
            {
                return true;
            }

            int lineWidth = ((Galrono.StylesLibrary.Styles.LineStyle)style).Width;

            // Widths from 0 up to 7 pass and 8 or more fail; negative widths are not rejected.
            if (lineWidth > 7)
            {
                return false;
            }

            return true;
        }
    }
}
