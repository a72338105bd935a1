using System.ComponentModel;

namespace Galrono.WPF.MVVM
{
    /// <summary>Base of the view models: raises PropertyChanged for a named property.</summary>
    public abstract class NotifyPropertyChange : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
