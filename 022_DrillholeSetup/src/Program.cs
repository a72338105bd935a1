/*
 * Starts the drillhole setup UI, either as a standalone program or from a host window. Main runs
 * one form chosen by the first argument, and the two Show methods open a form owned by a window
 * handle. Every path first checks SingleInstance and does nothing when it reports another instance
 * running.
 */
using System;
using Galrono.Windows.Forms;
using DrillholeSetup.Properties;
using Galrono.Drillholes.Core;
using System.IO.IsolatedStorage;
using System.Windows.Forms;

namespace DrillholeSetup
{
    static class Program
    {
        static FormProjectManager _defaultForm;
        static FormLoadSession _defaultFormLoadSession;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (SingleInstance.IsAlreadyRunning())
                return;

            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // With no arguments the manager form runs. The first argument is lower-cased, so
            // "Load" and "load" both select the session form; any other value exits without
            // showing a form.
            string runMode = "manager";

            if (args.Length > 0)
            {
                runMode = args[0].ToLower();
            }

            switch (runMode)
            {
                case "manager":
                    {
                        Application.Run(new FormProjectManager());

                        break;
                    }

                case "load":
                    {
                        Application.Run(new FormLoadSession());

                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Loads settings into a new project manager form, shows it modeless over the host window
        /// given by the handle, and returns LoadedSuccessfully. Exceptions are shown in a message
        /// box and return false.
        /// </summary>
        public static bool ShowProjectManagerDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning())
                    return false;

                // The form is stored in a static field, so it stays referenced after this method
                // returns.
                _defaultForm = new FormProjectManager();

                _defaultForm.LoadGalronoSettings(Settings.Default);

                _defaultForm.Show(GetWindowWrapper(hMainWnd));

                return _defaultForm.LoadedSuccessfully;

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return false;
            }

        }


        /// <summary>
        /// Same steps as ShowProjectManagerDlg, but for the load-session form.
        /// </summary>
        public static bool ShowLoadSessionDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning())
                    return false;

                _defaultFormLoadSession = new FormLoadSession();

                _defaultFormLoadSession.LoadGalronoSettings(Settings.Default);

                _defaultFormLoadSession.Show(GetWindowWrapper(hMainWnd));

                return _defaultFormLoadSession.LoadedSuccessfully;

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// Converts the int handle to an IntPtr and wraps it, so that Show can take it as the owner
        /// window.
        /// </summary>
        static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // new up a helper object, IWin32Window as Winforms.dialog only takes certain types
            IntPtr ptr = new IntPtr(hMainWnd);
            return new WindowWrapper(ptr);
        }
    }
}
