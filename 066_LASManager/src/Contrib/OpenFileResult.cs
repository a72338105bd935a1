using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Microsoft.Win32;

namespace LASManager.Contrib
{
    /// <summary>
    /// Coroutine result that shows an open-file dialog; FileName stays empty when it is cancelled.
    /// </summary>
    public class OpenFileResult : IResult
    {
        private readonly string _title;
        private string _initialDirectory;
        private string _filter;

        /// <summary>
        /// Only the title is required. In and FilterFiles are optional and return this, so calls
        /// chain.
        /// </summary>
        public OpenFileResult(string title)
        {
            _title = title;
        }

        public string FileName { get; private set; }

        public event EventHandler<ResultCompletionEventArgs> Completed;

        public OpenFileResult In(string initialDirectory)
        {
            _initialDirectory = initialDirectory;
            return this;
        }

        public OpenFileResult FilterFiles(Func<FileFilter, FileFilter> filters)
        {
            // Each call builds a fresh FileFilter, so a second call replaces the first filter.
            _filter = filters(new FileFilter()).ToString();
            return this;
        }

        public void Execute(CoroutineExecutionContext context)
        {
            var dialog = new OpenFileDialog { Title = _title, InitialDirectory = _initialDirectory, Filter = _filter };
            // ShowDialog returns bool?, and both null and false count as a cancel.
            bool ok = dialog.ShowDialog() == true;
            FileName = ok ? dialog.FileName : string.Empty;
            // Raised before Execute returns. A cancelled dialog is reported as cancelled to the
            // waiting coroutine.
            if (Completed != null)
                Completed(this, new ResultCompletionEventArgs { WasCancelled = !ok });
        }
    }

    /// <summary>
    /// Builds a dialog filter: AddFilter("las").WithDescription("LAS file") gives "LAS file (*.las)|*.las".
    /// </summary>
    public class FileFilter
    {
        private readonly List<string> _filters = new List<string>();
        private string _extension;

        public FileFilter AddFilter(string extension)
        {
            // Remembers the most recent extension so that WithDescription can reuse it.
            _extension = "*." + extension;
            _filters.Add(_extension + "|" + _extension);
            return this;
        }

        public FileFilter WithDescription(string description)
        {
            // Rewrites whatever entry was added last, so call it straight after AddFilter. Called
            // before any entry exists, the index is -1 and it throws.
            _filters[_filters.Count - 1] = string.Format("{0} ({1})|{1}", description, _extension);
            return this;
        }

        public FileFilter AddAllFilesFilter()
        {
            _filters.Add("All files (*.*)|*.*");
            return this;
        }

        public override string ToString()
        {
            // For example, AddFilter("las").WithDescription("LAS file").AddAllFilesFilter() gives
            // "LAS file (*.las)|*.las|All files (*.*)|*.*".
            return string.Join("|", _filters);
        }
    }
}
