// Stands in for Xceed.Wpf.Toolkit.MessageBox: shows the standard WPF message box.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Xceed's real class shows its own styled window instead.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText)
        {
            return System.Windows.MessageBox.Show(messageText);
        }

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }
}
