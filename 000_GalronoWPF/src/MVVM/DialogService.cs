using System;
using System.Windows;

namespace Galrono.WPF.MVVM
{
    /// <summary>A view model shown as a modal dialog; it asks to close with a result.</summary>
    public interface IModalDialogResultVM
    {
        event EventHandler<RequestCloseDialogEventArgs> RequestCloseDialog;
    }

    public class RequestCloseDialogEventArgs : EventArgs
    {
        public RequestCloseDialogEventArgs(bool dialogResult)
        {
            DialogResult = dialogResult;
        }

        public bool DialogResult { get; private set; }
    }

    /// <summary>
    /// Shows a view model modally in a window whose content is the view model (its view comes from
    /// a DataTemplate), closing with the result the view model asks for.
    /// </summary>
    public class DialogService
    {
        public bool? ShowDialog(string title, IModalDialogResultVM viewModel, double width, double height)
        {
            Window window = new Window { Title = title, Content = viewModel, Width = width, Height = height, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                window.Owner = Application.Current.MainWindow;
            EventHandler<RequestCloseDialogEventArgs> close = (s, e) => window.DialogResult = e.DialogResult;
            viewModel.RequestCloseDialog += close;
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                viewModel.RequestCloseDialog -= close;
            }
        }
    }
}
