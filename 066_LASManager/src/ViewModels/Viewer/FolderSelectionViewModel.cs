/*
 * Lists the files of a chosen folder and loads the selected one. FolderPicker or
 * SetStartupDirectory fills Files using Filter as the search pattern. Setting SelectedFile
 * rebuilds the full path, reads the file through a reader from the factory, and publishes a
 * LASFileSelectedEvent; the last reader is kept for Open. SetAttributes must run before listing,
 * since it supplies Filter, and picking a folder also publishes a LASDataFolderEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Galrono.IO.LasReader;
using Galrono.WPF.CaliburnMicro;
using LASManager.Models.Factories;

namespace LASManager.ViewModels.Viewer
{
    [Export(typeof(FolderSelectionViewModel))]
    public class FolderSelectionViewModel : Screen
    {
        private readonly IEventAggregator _events;
        private readonly IWindowManager _windowManager;
        private ILasReader _reader;
        private readonly ILASReaderFactory _lasReaderFactory;
        private string _filter;
        private string _dialogTitle;
        private string _folderPath;
        private string _folderHeader;
        private BindableCollection<string> _files;
        private string _selectedFile;

        [ImportingConstructor]
        public FolderSelectionViewModel(IEventAggregator events, IWindowManager windowManager, ILASReaderFactory lasReaderFactory)
        {
            _events = events;
            _windowManager = windowManager;
            _lasReaderFactory = lasReaderFactory;
        }

        public void SetAttributes(string dialogTitle, string filter, string displayName)
        {
            DialogTitle = dialogTitle;
            Filter = filter;
            DisplayName = displayName;
        }

        public string Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Reads .las file 
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public ILasReader ReadFile(string filePath)
        {
            try
            {
                // A new reader is created for each file. If Read throws, the message is shown and
                // that reader is still returned; if Create throws, the previous _reader is
                // returned, which SelectedFile has already set to null.
                _reader = _lasReaderFactory.Create();
                _reader.Read(filePath);
            }
            catch (Exception ex)
            {
                _windowManager.ShowMessageBox(ex.Message, "LAS Reader");
            }
            return _reader;
        }

        internal string GetFullFilePath(string directoryPath, string fileName)
        {
            // Names in Files lack their extension, so it is added back: folder D:\logs and name
            // WELL1 give D:\logs\WELL1.las.
            return (directoryPath + "\\") + fileName + ".las";
        }

        /// <summary>
        /// Opens file with its associated application
        /// </summary>
        public void Open()
        {
            if (_reader != null)
            {
                // Does nothing when no file was read or the file no longer exists; otherwise the
                // shell opens it with the application registered for its type.
                if (File.Exists(_reader.FilePath))
                {
                    Process.Start(_reader.FilePath);
                }
            }
        }

        public string DialogTitle
        {
            get { return _dialogTitle; }
            set { _dialogTitle = value; }
        }

        public string FolderPath
        {
            get { return _folderPath; }
            set
            {
                _folderPath = value;
                NotifyOfPropertyChange(() => FolderPath);
            }
        }

        public string FolderHeader
        {
            get { return _folderHeader; }
            set
            {
                _folderHeader = value;
                NotifyOfPropertyChange(() => FolderHeader);
            }
        }

        public BindableCollection<string> Files
        {
            get { return _files; }
            set
            {
                _files = value;
                NotifyOfPropertyChange(() => Files);
            }
        }

        public string SelectedFile
        {
            get { return _selectedFile; }
            set
            {
                _selectedFile = value;
                NotifyOfPropertyChange(() => SelectedFile);
                
                // The old reader is dropped before reading, and the event is published on every
                // assignment, with a null reader when the selection is cleared.
                _reader = null;
                if (_selectedFile != null)
                {
                    var path = GetFullFilePath(FolderPath, _selectedFile);
                    _reader = ReadFile(path);
                }
                _events.Publish(new LASFileSelectedEvent { Reader = _reader });
            }
        }

        public void SetStartupDirectory(string path)
        {
            // The header is cleared first, so an empty or nonexistent path leaves it blank while
            // FolderPath and Files keep their old values.
            FolderHeader = string.Empty;
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                var files = new BindableCollection<string>();
                FolderPath = path;
                var dir = new DirectoryInfo(FolderPath);
                // Only the top folder is searched; a null Filter makes GetFiles throw.
                foreach (var f in dir.GetFiles(_filter, SearchOption.TopDirectoryOnly))
                {
                    files.Add(Path.GetFileNameWithoutExtension(f.Name));
                }
                Files = files;

                if (Files.Count > 0)
                {
                    // DisplayName LAS with 12 matches gives "LAS Files (12)"; selecting the first
                    // file then reads it and publishes the event.
                    FolderHeader = string.Format("{0} Files ({1})", DisplayName, Convert.ToString(Files.Count()));
                    SelectedFile = Files[0];
                }
                else
                {
                    FolderHeader = string.Format("{0} Files ({1})", DisplayName, 0);
                    // An empty folder still publishes a selection event, with a null reader.
                    SelectedFile = null;
                }
            }
        }

        public IEnumerable<IResult> FolderPicker()
        {
            // Run as a Caliburn.Micro coroutine: the code after the yield resumes once the folder
            // dialog has finished.
            var result = new Caliburn.Micro.Contrib.Helper.BrowseFolderResult(_dialogTitle, _folderPath);
            
            yield return result;
            if (result != null)
            {
                /* Initialize with initial directory */
                SetStartupDirectory(result.SelectedPath);
                // Published with SelectedPath even when SetStartupDirectory ignored it as empty or
                // missing.
                _events.Publish(new LASDataFolderEvent { Folder = result.SelectedPath });
            }
        }
    }

    /// <summary>
    /// Tells subscribers which folder was picked.
    /// </summary>
    public class LASDataFolderEvent
    {
        public string Folder { get; set; }
    }
}
