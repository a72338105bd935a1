/*
 * One row in the LAS file picker: FilePath holds the full path, FileName the display name and
 * IsSelected the check state. FileName and IsSelected raise change notifications for the bound
 * view; FilePath is set once when the row is built and raises none.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;

namespace LASManager.ViewModels.Import
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class LASFilesSelectView : Screen
    {
        [ImportingConstructor]
        public LASFilesSelectView()
        {
        }

        private string _fileName;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                NotifyOfPropertyChange(() => FileName);
            }
        }

        public string FilePath { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }

    }
}
