using System;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// Wraps a native window handle (the host's main window) so that it can own a form.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr ip)
        {
            Handle = ip;
        }

        public System.IntPtr Handle
        {
            get;
            private set;
        }
    }
}
