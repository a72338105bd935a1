// Stands in for Caliburn.Micro.Contrib: a folder-browse coroutine result and a message box shown
// through the window manager.
using System;
using System.Windows;

namespace Caliburn.Micro.Contrib.Helper
{
    /// <summary>Shows a folder dialog; SelectedPath holds the chosen folder, or the initial one when cancelled.</summary>
    public class BrowseFolderResult : IResult
    {
        private readonly string _description;

        public BrowseFolderResult(string description, string selectedPath)
        {
            _description = description;
            SelectedPath = selectedPath;
        }

        public string SelectedPath { get; private set; }

        public event EventHandler<ResultCompletionEventArgs> Completed;

        public void Execute(CoroutineExecutionContext context)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = _description, SelectedPath = SelectedPath })
            {
                bool ok = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                if (ok)
                    SelectedPath = dialog.SelectedPath;
                if (Completed != null)
                    Completed(this, new ResultCompletionEventArgs { WasCancelled = !ok });
            }
        }
    }
}

namespace Caliburn.Micro
{
    public static class WindowManagerMessageBoxExtensions
    {
        public static MessageBoxResult ShowMessageBox(this IWindowManager windowManager, string message, string title, MessageBoxButton buttons = MessageBoxButton.OK)
        {
            return MessageBox.Show(message, title, buttons);
        }
    }
}
