/*
 * Starts the Tenement form either as a standalone application through Main or as a modeless window
 * owned by a host window handle through ShowTenementDlg, and both paths do nothing when
 * SingleInstance reports another running instance.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace Tenement
{
    static class Program
    {
        /// <summary>
        /// Keeps the form from ShowTenementDlg referenced after that call returns.
        /// </summary>
        static FormTenementApp _defaultForm;

        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                // UI-thread exceptions propagate instead of reaching the default exception dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormTenementApp());
            }
        }

        public static bool ShowTenementDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new FormTenementApp();
                    _defaultForm.LoadGalronoSettings(Tenement.Properties.Settings.Default);
                    // Show is modeless, so true returns immediately while the form stays open over
                    // the host window.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                // Any failure is shown as text and reported to the caller as false.
                MessageBox.Show(exception.ToString());
                return false;
            }

        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr handle = new IntPtr(hMainWnd);
            return new WindowWrapper(handle);
        }
    }
}
