using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;

namespace LASToolkit.Utilities
{
    /// <summary>
    /// Lists the files of a folder for the viewer and import lists, and opens a file in its
    /// associated program.
    /// </summary>
    public static class FileUtility
    {
        public static ObservableCollection<FileInfo> GetFiles(string dirPath, string searchPattern)
        {
            var files = new ObservableCollection<FileInfo>();
            foreach (string filePath in Directory.GetFiles(dirPath, searchPattern))
            {
                files.Add(new FileInfo(Path.GetFileName(filePath), filePath, false));
            }
            return files;
        }

        public static void OpenFile(string filePath)
        {
            Process.Start(filePath);
        }
    }
}
