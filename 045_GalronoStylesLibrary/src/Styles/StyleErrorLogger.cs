/*
 * Writes a plain-text report of style descriptions to a log file and can open that file
 * afterwards. The constructor fixes the path once, so Write and Open both use the same file.
 */
using Galrono.StylesLibrary.BaseLibrary;
using Galrono.StylesLibrary.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Galrono.StylesLibrary.Styles
{
    public class StyleErrorLogger
    {
        private string _filePath = Path.GetTempPath();
        private string _fileName = "styles.log";

        /// <summary>
        /// A null or nonexistent directory falls back to the temp folder; the file name is
        /// styles.log either way.
        /// </summary>
        public StyleErrorLogger(string directory)
        {
            if (directory != null && Directory.Exists(directory))
            {
                _filePath = Path.Combine(directory, _fileName);
            }
            else
            {
                _filePath = Path.Combine(_filePath, _fileName);
            }
        }
        public void Write(IEnumerable<StyleBase> styles)
        {
            if (styles != null && styles.Any())
            {
                // Passing false overwrites any earlier report, so the file holds only the latest
                // call's styles; a null or empty sequence leaves an existing file untouched.
                using (StreamWriter sw = new StreamWriter(_filePath, false))
                {
                    sw.WriteLine(Resources.FilePath + _filePath);
                    sw.WriteLine(DateTime.Now);
                    sw.WriteLine(string.Format(Resources.Dups));
                    sw.WriteLine(string.Format("{0}", Resources.Description.PadRight(30)));
                    foreach (var style in styles)
                    {
                        // A null description becomes a blank line; others are padded to 30
                        // characters to line up under the heading.
                        sw.WriteLine(string.Format("{0}", style.Description != null ? style.Description.PadRight(30) : string.Empty));
                    }
                }
            }
        }
        public void Open()
        {
            try
            {
                // Allow the user to read the file.
                Process.Start(_filePath);
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so callers must handle any failure to
                // launch the file.
                throw;
            }
        }
    }
}
