using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Galrono.WPF.Windows
{
    /// <summary>
    /// Shows a view in a tool window beside the host main window (owned by it), and closes it.
    /// </summary>
    public class DockController
    {
        private Window _window;

        public void ShowDockWindow(int hMainWnd, UserControl view, bool isRibbonUI, bool isReloaded)
        {
            if (_window == null)
            {
                _window = new Window { Content = view, Width = 320, Height = 600, WindowStyle = WindowStyle.ToolWindow, ShowInTaskbar = false };
                _window.Closed += (s, e) => { _window.Content = null; _window = null; };
                new WindowInteropHelper(_window).Owner = new IntPtr(hMainWnd);
            }
            _window.Show();
            _window.Activate();
        }

        public void Close()
        {
            if (_window != null)
                _window.Close();
        }
    }
}
