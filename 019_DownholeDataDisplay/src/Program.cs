using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace DownholeDataDisplay
{
    static class Program
    {
        /// <summary>
        /// Shared by Main and ShowDownholeDataDisplayDlg; whichever path runs last replaces the
        /// reference.
        /// </summary>
        private static FormDownholeData _defaultForm;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                // Unhandled UI-thread exceptions propagate out of Application.Run rather than
                // going to the default error dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                _defaultForm = new FormDownholeData();
          
                _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                Application.Run(_defaultForm);
            }
        }

      /// <summary>
      /// Display the Downhole Data Display dialog
      /// </summary>
      /// <param name="hMainWnd">Handle (hwnd) to the parent window</param>
      /// <returns>True if the dialog was opened successfully. False otherwise.</returns>
        public static bool ShowDownholeDataDisplayDlg(int hMainWnd)
        {
            try
            {
                // When another instance already holds the display, no window is opened and false
                // is returned.
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new FormDownholeData();
                    _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                    // Shown modeless and owned by the host window, so it stays above the host and
                    // this call returns immediately.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return _defaultForm.LoadedSuccessfully;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the form is reported to the user and the
                // method returns false.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Wrap up the host application's window handle
        /// </summary>
        /// <param name="hMainWnd">The host application's window handle</param>
        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // The int handle is widened to IntPtr.
            IntPtr ipWindow = new IntPtr(hMainWnd);
            return new WindowWrapper(ipWindow);
        }
    }
}
