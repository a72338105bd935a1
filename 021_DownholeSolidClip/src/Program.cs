/*
 * Starts the clipping dialog either as a standalone application through Main or from a host
 * through ShowDownholeSolidClipDlg, which receives the host's main window handle. Both entry
 * points return at once if another instance is already running. The hosted path loads saved
 * settings, shows the form without blocking and reports whether loading succeeded.
 */
using Galrono.Windows.Forms;
using System;
using System.Windows.Forms;

namespace DownholeSolidClip
{
    static class Program
    {
        /// <summary>
        /// Holds the hosted form after ShowDownholeSolidClipDlg returns, because Show does not
        /// block.
        /// </summary>
        static FormDownholeSolidClip _defaultForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (SingleInstance.IsAlreadyRunning())
                return;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormDownholeSolidClip());
        }

        public static bool ShowDownholeSolidClipDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning())
                    return false;

                _defaultForm = new FormDownholeSolidClip();
                _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                // Load runs while the form is first shown, so LoadedSuccessfully already reflects
                // PickStore when it is read on the next line.
                _defaultForm.Show(GetWindowWrapper(hMainWnd));
                return _defaultForm.LoadedSuccessfully;
            }
            catch (Exception e)
            {
                // Any failure while creating or showing the form is shown in full and reported to
                // the host as false.
                MessageBox.Show(e.ToString());
                return false;
            }
        }


        static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // create a windows wrapper object to hold the main window hwnd
            IntPtr main_window = new IntPtr(hMainWnd);
            return new WindowWrapper(main_window);
        }
    }
}
