/*
 * Writes text lines to one UTF-8 log file, opening and closing it on every write, and counts how
 * many lines were logged as errors. Refresh empties or creates the file, and LogInfo appends
 * through WriteLine.
 */
using System;
using System.IO;
using System.Text;

namespace LASManager.Models.Common
{
    internal class LogFile : ILog
    {
        private int _errorCount;
        private string _filePath;

        public string FilePath
        {
            get
            {
                return this._filePath;
            }
        }

        public int ErrorCount
        {
            get { return _errorCount; }
        }

        public LogFile(string filePath)
        {
            _filePath = filePath;
            _errorCount = 0;
        }

        /// <summary>
        /// Truncates the file to zero length, creating it if absent; the error count is not reset
        /// here.
        /// </summary>
        public void Refresh()
        {
            using (StreamWriter sw = File.CreateText(_filePath))
            {
                sw.Write("");
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Writes the contents of the text to the log file
        /// </summary>
        /// <param name="text"></param>
        public void LogInfo(string text, LogType logType = LogType.Info)
        {
            this.WriteLine(text, true, logType);
        }

        /// <summary>
        /// With append false the file is overwritten so it holds only this line; Error entries
        /// raise the count whatever the append mode.
        /// </summary>
        internal void WriteLine(string text, Boolean append, LogType logType)
        {
            try
            {
                using (var streamwriter = new StreamWriter(_filePath, append, Encoding.UTF8))
                {
                    if (logType == LogType.Error)
                    {
                        _errorCount += 1;
                    }
                    streamwriter.WriteLine(text);
                    streamwriter.Flush();
                    streamwriter.Close();
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
