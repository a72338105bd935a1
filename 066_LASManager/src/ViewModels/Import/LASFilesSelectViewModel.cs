/*
 * Lists the LAS files found in a directory read from configuration as selectable rows, and hands
 * the full paths of the selected rows to ImportViewModel. OnLoad rebuilds the list and then ticks
 * every row, so all files start selected even though LoadLASFiles adds them unticked.
 */
using Caliburn.Micro;
using LASManager.Models.Common;
using LASManager.Properties;
using LASManager.Utilities;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.IO;

namespace LASManager.ViewModels.Import
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LASFilesSelectViewModel : Screen
    {
        private const string LAS_FILE_EXTENSION_WILDCARD = @"*.Las";

        private LasConfigModel _config;
        private BindableCollection<LASFilesSelectView> _lasFiles;

       
        [ImportingConstructor]
        public LASFilesSelectViewModel()
        {
            _lasFiles = new BindableCollection<LASFilesSelectView>();
            _config = new LasConfigModel();
        }

        public void OnLoad()
        {
             LoadLASFiles();
             SelectAll();
        }

        public void LoadLASFiles()
        {
            _lasFiles.Clear();
            string configSetting = _config.LoadConfigSetting();
            // An empty setting or a missing directory leaves the list empty rather than failing.
            if (!string.IsNullOrEmpty(configSetting) && Directory.Exists(configSetting))
            {
                // Only the top directory is searched; the pattern matches files by extension.
                string[] lasFiles = Directory.GetFiles(configSetting, LAS_FILE_EXTENSION_WILDCARD);
                foreach (string las in lasFiles)
                {
                    _lasFiles.Add(new LASFilesSelectView() { FileName = Path.GetFileNameWithoutExtension(las), IsSelected = false, FilePath = las });
                }
            }
        }

        public List<string> GetSelectedLASFiles()
        {
            if (_lasFiles != null)
            {
                // Returns the full paths of ticked rows in list order; returns null only when
                // LASFiles has been set to null.
                return _lasFiles.Where(s => s.IsSelected == true).Select(s => s.FilePath).ToList();
            }
            return null;
        }

        /// <summary>
        /// Sets IsSelected on each row, and its notifications update the bound checkboxes.
        /// </summary>
        public void SelectAll()
        {
            foreach (LASFilesSelectView item in LASFiles)
            {
                item.IsSelected = true;
            }
        }

        public void UnSelectAll()
        {
            foreach (LASFilesSelectView item in LASFiles)
            {
                item.IsSelected = false;
            }
        }

        public BindableCollection<LASFilesSelectView> LASFiles
        {
            get
            {
                return _lasFiles;
            }
            set
            {
                _lasFiles = value;
                NotifyOfPropertyChange(() => LASFiles);
            }
        }
    }
}
