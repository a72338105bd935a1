/*
 * Bundles the inputs the clip engine reads once at the start of a run, covering what to import,
 * what to clip and how the outputs are named and registered.
 */
using System;
using Galrono;

namespace DownholeSolidClip
{
    public class ClippingInfo
    {
        private string _filename;
        private string[] _downholeTables;
        /// <summary>
        /// Inserted between each source file's name and its extension to name the clipped table's
        /// file.
        /// </summary>
        private string _tableSuffix;
        private bool _addToProject;
        /// <summary>
        /// Optional; null turns off progress reporting and cancellation.
        /// </summary>
        private IProgressCallback _progress;

        public string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public string[] DownholeTables
        {
            get { return _downholeTables; }
            set { _downholeTables = value; }
        }

        public string TableSuffix
        {
            get { return _tableSuffix; }
            set { _tableSuffix = value; }
        }

        public bool AddToProject
        {
            get { return _addToProject; }
            set { _addToProject = value; }
        }

        public IProgressCallback Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }
    }
}
