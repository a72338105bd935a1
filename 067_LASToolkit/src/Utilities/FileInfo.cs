/*
 * Holds one file's name, path, selection flag and invalid flag as a bindable object. Every
 * property setter stores its value and then raises PropertyChanged with that property's name, so a
 * bound list can refresh a single row. ToString returns the name for plain display.
 */
using System.ComponentModel;
using System.IO;

namespace LASToolkit.Utilities
{
    public class FileInfo : INotifyPropertyChanged
    {
        #region Fields
        string _fileName;
        bool _invalid;
        string _filePath;
        bool _isSelected;
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises nothing when no handler is attached, so the setters also work on an unbound
        /// instance.
        /// </summary>
        void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        /// <summary>
        /// The setters run here too, but no handler can be attached yet, so these notices reach
        /// nobody; Invalid always starts false.
        /// </summary>
        public FileInfo(string fileName, string filePath, bool isSelected)
        {
            FileName = fileName;
            FilePath = filePath;
            IsSelected = isSelected;
            Invalid = false;
        }

        #region Properties
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; NotifyPropertyChanged("FileName"); }
        }

        public bool Invalid
        {
            get { return _invalid; }
            set { _invalid = value; NotifyPropertyChanged("Invalid"); }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; NotifyPropertyChanged("FilePath"); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
        }
        #endregion
        public override string ToString()
        {
            return FileName;
        }
    }
}
