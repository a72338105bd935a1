using System.ComponentModel;

namespace ContextMenus
{
    /// <summary>
    /// Has the NotifyOnPropertyChanged method to raise the generic PropertyChanged event for property change notification.
    /// Derived class is required to use NotifyOnPropertyChanged(propertyName) in setter of Properties
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raise the generic PropertyChanged event.
        /// </summary>
        /// <param name="strPropertyName"></param>
        public void NotifyOnPropertyChanged(string strPropertyName)
        {
            // PropertyChanged is null until something subscribes, and invoking it then would
            // throw, so raising with no listeners does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strPropertyName));
            }
        }

    }
}
