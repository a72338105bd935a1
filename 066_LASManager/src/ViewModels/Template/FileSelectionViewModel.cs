/*
 * Lets the user pick a LAS file in an open-file dialog, reads it with a reader from the injected
 * factory, and publishes the file's definition names and well hole IDs as a LasFileLoadedEvent.
 * LoadLasFile is a Caliburn.Micro coroutine: the dialog runs at the yield, and the code after it
 * resumes only once the dialog has a result. A failed read clears FilePath and shows the exception
 * message instead of publishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using LASManager.Models.Factories;
using LASManager.Models.Common;
using Galrono.IO.LasReader;
using System.IO;
using Galrono.WPF.CaliburnMicro;
using LASManager.Properties;
using LASManager.Contrib;

namespace LASManager.ViewModels.Template
{
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export]
    public class FileSelectionViewModel : Screen
    {
        private IEventAggregator _events;
        private ILASReaderFactory _lasReaderFactory;
        private IWindowManager _windowsManager;
        private string _filePath;
        /// <summary>
        /// Created here rather than injected; it supplies the starting folder for the dialog.
        /// </summary>
        private LasConfigModel _config;

        [ImportingConstructor]
        public FileSelectionViewModel(IWindowManager windowsManager, IEventAggregator events, ILASReaderFactory lasReaderFactory)
        {
            _events = events;
            _lasReaderFactory = lasReaderFactory;
            _windowsManager = windowsManager;
            _config = new LasConfigModel();
        }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                NotifyOfPropertyChange(() => FilePath);
            }
        }

        public IEnumerable<IResult> LoadLasFile()
        {
            var openFileResult = new OpenFileResult(Resources.OPEN_LAS_FILE);

            // The saved folder is used only when it is non-empty and still exists on disk;
            // otherwise the dialog opens in its default location.
            string initialDirectory = _config.LoadConfigSetting();

            if (!string.IsNullOrEmpty(initialDirectory) && Directory.Exists(initialDirectory))
            {
                openFileResult.In(initialDirectory);
            }

            openFileResult.FilterFiles(x => x.AddFilter("las").WithDescription("LAS file").AddAllFilesFilter());

            yield return openFileResult;

            // An empty file name means no file came back from the dialog, so nothing is read or
            // published and FilePath keeps its previous value.
            if (!string.IsNullOrEmpty(openFileResult.FileName))
            {
                FilePath = openFileResult.FileName;

                try
                {
                    // Read runs before the event is built, so any exception it throws skips the
                    // publish and lands in the catch.
                    ILasReader lasFile = _lasReaderFactory.Create();
                    lasFile.Read(FilePath);
                    
                    _events.Publish(new LasFileLoadedEvent()
                    {
                        DefinitionCollection = lasFile.LasDefinitions.Select(s => s.Name).ToList(),
                        WellholeIDCollection = lasFile.WellInfo.WellHoleId.Select(x => x.Key).ToList()
                    });
                }
                catch (Exception exc)
                {
                    // FilePath was set before reading, so it is reset here so that the view does
                    // not show a file that failed to load.
                    FilePath = "";
                    _windowsManager.ShowMessageBox(exc.Message, Resources.LAS_TEMPLATE_MANAGER);
                }
            }
        }
    }

    
    /// <summary>
    /// Message carrying name lists taken from the loaded file, published only after a successful
    /// read.
    /// </summary>
    public class LasFileLoadedEvent
    {
        public IList<string> WellholeIDCollection { get; set; }
        public IList<string> DefinitionCollection { get; set; }
    }
}
