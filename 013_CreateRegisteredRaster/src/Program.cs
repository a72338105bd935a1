/*
 * Starts the raster dialog in one of two ways: standalone through Main, or as a window owned by a
 * host window through ShowCreateRegisteredRasterDlg. Both paths create nothing when SingleInstance
 * reports a running instance, and both load saved settings before showing the form.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using Galrono;

namespace CreateRegisteredRaster
{
    static class Program
    {
        /// <summary>
        /// The form to display on load.
        /// </summary>
        static FormCreateRaster _defaultForm = null;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                // Makes UI-thread exceptions propagate instead of being routed to
                // Application.ThreadException.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                _defaultForm = new FormCreateRaster();
                _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                Application.Run(_defaultForm);
            }
        }

        /// <summary>
        /// Display form from MapBasic.  Called from MapBasic.
        /// </summary>
        /// <param name="hMainWnd"></param>
        /// <returns></returns>
        public static bool ShowCreateRegisteredRasterDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new FormCreateRaster();
                    _defaultForm.LoadGalronoSettings(CreateRegisteredRaster.Properties.Settings.Default);
                    // Shown modelessly with the wrapped host handle as owner, so no message loop
                    // is started here.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
                return false;
            }
            catch (Exception X)
            {
                // Any failure is shown in a message box and reported as false rather than thrown
                // to the caller.
                MessageBox.Show(X.ToString());
                return false;
            }
        }

        /// <summary>
        /// Converts the host's integer window handle into an owner object for Show.
        /// </summary>
        private static Galrono.Windows.Forms.WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr ptr = new IntPtr(hMainWnd);
            return new Galrono.Windows.Forms.WindowWrapper(ptr);
        }
    }
}
