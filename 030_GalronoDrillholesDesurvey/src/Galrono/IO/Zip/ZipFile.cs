using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Galrono.IO.Zip
{
    /// <summary>
    /// A zip archive on disk, written and read through SharpZipLib. AddDirectory stores a
    /// directory's files under names relative to the given root; Save writes them.
    /// </summary>
    public class ZipFile : IDisposable
    {
        private readonly string _path;
        private readonly List<KeyValuePair<string, string>> _directories = new List<KeyValuePair<string, string>>();

        public ZipFile(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Nothing is opened here. The path is only kept, as the constructor does.
        /// </summary>
        public static ZipFile Read(string path)
        {
            return new ZipFile(path);
        }

        /// <summary>
        /// Nothing is read from disk until Save. Each file's entry name is cut from its full path
        /// by the length of rootDirectory, so directory must lie under rootDirectory.
        /// </summary>
        public void AddDirectory(string directory, string rootDirectory)
        {
            _directories.Add(new KeyValuePair<string, string>(directory, rootDirectory));
        }

        public void Save()
        {
            using (var zip = ICSharpCode.SharpZipLib.Zip.ZipFile.Create(_path))
            {
                zip.BeginUpdate();
                foreach (var d in _directories)
                {
                    // The root ends in exactly one separator so that Substring drops it. For
                    // example, root C:\data with file C:\data\a\b.csv gives entry a/b.csv, because
                    // zip entry names use forward slashes.
                    string root = Path.GetFullPath(d.Value).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    foreach (string file in Directory.GetFiles(d.Key, "*", SearchOption.AllDirectories))
                        zip.Add(file, Path.GetFullPath(file).Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/'));
                }
                // Every Add is held back until CommitUpdate writes the archive.
                zip.CommitUpdate();
            }
        }

        public void ExtractAll(string directory, bool overwrite)
        {
            // The nulls give no overwrite prompt and no file or directory filter. The final true
            // restores each entry's stored time.
            new FastZip().ExtractZip(_path, directory, overwrite ? FastZip.Overwrite.Always : FastZip.Overwrite.Never, null, null, null, true);
        }

        /// <summary>
        /// No handle stays open between calls, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
