/*
 * Tests whether a directory is writable by writing a small temporary file in it and then deleting
 * it.
 */
using System.Security.AccessControl;
using System.IO;
using System.Windows.Forms;
using Galrono.Drillholes.Core;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;

namespace DrillholeSetup
{
    public class GalronoDirectoryUtility
    {
        /// <summary>
        /// Check if a directory has write access
        /// </summary>
        /// <param name="DirectoryPath"></param>
        /// <returns></returns>
        public static bool CanWriteTo(string DirectoryPath)
        {
            // An existing file with this name is deleted first, so the write starts fresh.
            string path = Path.Combine(DirectoryPath, "_galrono_tmp.txt");
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                StreamWriter writer = new StreamWriter(path);
                writer.WriteLine("test");
                writer.Close();
                // The file must exist after the write for the directory to count as writable.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any exception, such as a missing directory or denied access, counts as not
                // writable.
                return false;
            }
            return true;
        }
    }
}
