using System;
using System.Runtime.InteropServices;
using Galrono;

namespace CommandSearch
{
    /// <summary>The host main window the search box works with, brought to the front for commands.</summary>
    public static class Util
    {
        [DllImport("user32.dll")]
        private static extern bool IsWindowEnabled(IntPtr hWnd);

        private static IntPtr _mapInfoWindow = IntPtr.Zero;

        public static void Init(IntPtr mapInfoWindow)
        {
            _mapInfoWindow = mapInfoWindow;
        }

        public static void SetMapInfoFront()
        {
            if (_mapInfoWindow != IntPtr.Zero)
            {
                NativeWIN32.SetForegroundWindow(_mapInfoWindow);
                NativeWIN32.SetFocus(_mapInfoWindow);
            }
        }

        /// <summary>True while the host main window is disabled by a utility's modal window.</summary>
        public static bool IsMapInfoRunningUtil()
        {
            return _mapInfoWindow != IntPtr.Zero && !IsWindowEnabled(_mapInfoWindow);
        }

        public static void AlertUser(string message)
        {
            System.Windows.MessageBox.Show(message, "Command Search");
        }
    }
}
