using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PointClassification
{
    /// <summary>
    /// Registry and colour look-up table helpers for the classification controls.
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Reads a string from the current user's key, then the machine's; def when neither has it.
        /// </summary>
        public static string GetRegistryString(string key, string name, string def)
        {
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey k = root.OpenSubKey(key))
                {
                    string value = k == null ? null : k.GetValue(name) as string;
                    if (value != null)
                        return value;
                }
            }
            return def;
        }

        /// <summary>
        /// Lists the default table, then the colour table files (.clr, .lut, .tbl, .vcp) in the
        /// directory by file name, which the combo's handler joins back onto the directory.
        /// </summary>
        public static void LoadLUTStore(string directory, ComboBox combo)
        {
            combo.Items.Clear();
            combo.Items.Add(Properties.Resources.DefaultLut);
            if (Directory.Exists(directory))
            {
                foreach (string ext in new[] { "*.clr", "*.lut", "*.tbl", "*.vcp" })
                    foreach (string file in Directory.GetFiles(directory, ext))
                        combo.Items.Add(Path.GetFileName(file));
            }
            combo.SelectedIndex = 0;
        }

        /// <summary>
        /// The table index step that spreads count classes from the first colour to the last.
        /// </summary>
        public static float GetColorIndexShift(Color[] colorTable, int count)
        {
            if (colorTable == null || colorTable.Length == 0 || count < 2)
                return 0;
            return (float)(colorTable.Length - 1) / (count - 1);
        }

        public static Color GetColorAtIndex(Color[] colorTable, float index)
        {
            if (colorTable == null || colorTable.Length == 0)
                return Color.Transparent;
            int i = (int)Math.Round(index);
            return colorTable[Math.Max(0, Math.Min(colorTable.Length - 1, i))];
        }
    }
}
