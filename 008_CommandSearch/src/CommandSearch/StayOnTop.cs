using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace CommandSearch
{
    /// <summary>
    /// Keeps a window above the host main window (owned by it) and tells when the host comes to the
    /// front or goes to the back, and when the host window is gone.
    /// </summary>
    public class StayOnTop
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern IntPtr GetAncestor(IntPtr hWnd, uint flags);

        private const uint GA_ROOTOWNER = 3;

        public event EventHandler OnInvalidWindow;
        public event EventHandler OnBottomWindowForeground;
        public event EventHandler OnBottomWindowNonForeground;

        private readonly IntPtr _bottomWindow;
        private readonly IntPtr _topWindow;
        private readonly DispatcherTimer _timer;
        private bool _bottomForeground = true;

        public StayOnTop(IntPtr bottomWindow, IntPtr topWindow, Window window)
        {
            _bottomWindow = bottomWindow;
            _topWindow = topWindow;
            // Owning the window by the host keeps it above the host and lets it minimize with it.
            new WindowInteropHelper(window).Owner = bottomWindow;
            // Polls four times a second at background priority on the window's own dispatcher, so
            // the events arrive on its UI thread.
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(250), DispatcherPriority.Background, OnTick, window.Dispatcher);
            // Polling stops when the window closes, so ticks never run for a closed window.
            window.Closed += (s, e) => _timer.Stop();
        }

        private void OnTick(object sender, EventArgs e)
        {
            // The timer stops once the host window is gone, so OnInvalidWindow is raised only once
            // from here.
            if (!IsWindow(_bottomWindow))
            {
                _timer.Stop();
                Raise(OnInvalidWindow);
                return;
            }
            IntPtr foreground = GetForegroundWindow();
            // The host counts as in front when this window has the focus, or any window whose root
            // owner is the host, such as its dialogs.
            bool bottomForeground = foreground == _topWindow || GetAncestor(foreground, GA_ROOTOWNER) == _bottomWindow;
            // Events fire only on a change. The state starts as in front, so no
            // OnBottomWindowForeground comes if the host is already in front at the first tick.
            if (bottomForeground != _bottomForeground)
            {
                _bottomForeground = bottomForeground;
                Raise(bottomForeground ? OnBottomWindowForeground : OnBottomWindowNonForeground);
            }
        }

        /// <summary>Tells OnInvalidWindow when the host shell is no longer running.</summary>
        public void CheckDiscoverRunning()
        {
            // Unlike OnTick, this does not stop the timer and may raise OnInvalidWindow on every
            // call.
            if (!Galrono.MIConnection.IsDiscoverRunning())
                Raise(OnInvalidWindow);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
