/*
 * Starts the importer either as a standalone Windows Forms application or as a window owned by a
 * host window handle, and in both cases does not start it when another instance is already
 * running. Main runs the form on the application message loop, while ShowgINTImporterDlg loads
 * saved settings into the form and shows it modelessly over the host window.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace gINTImporter
{
    static class Program
    {
        /// <summary>
        /// Keeps the form shown by ShowgINTImporterDlg referenced after that method has returned.
        /// </summary>
        private static FormgINT _defaultForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
		[STAThread]
        static void Main()
        {
            // run single instances only
            if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
            {
                // enable common exception dialog
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormgINT());
            }
        }

        /// <summary>
        /// show the gINT Importer as a child window in the MapInfo window
        /// </summary>
        /// <returns>bool</returns>
        public static bool ShowgINTImporterDlg(int hMainWnd)
        {
            // Any failure is shown to the user as text and reported as false, so a host caller
            // never receives the exception.
            try
            {
                if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new FormgINT();
                    _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }

                return false;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // The int handle passed by the host becomes the owner of the modeless form.
            IntPtr hWnd = new IntPtr(hMainWnd);
            return new WindowWrapper(hWnd);
        }
    }
}
