using System;
using System.Windows.Forms;
using Galrono.Windows;
using Galrono.Windows.Forms;

namespace PicklistManager
{
    internal static class Program
    {
        #region Main Entry Point
        /// <summary>
        /// Main entry point.
        /// Runs the picklist manager as a single instance application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Passing true differs from the check in DisplayDlg, which passes no argument; when an
            // instance is running, Main exits without starting a message loop.
            if (!SingleInstance.IsAlreadyRunning(true))
            {
                //bomb if there are any unhandled exceptions.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new UI.ManagePicklists(args));
            }
        }
        #endregion


        #region Public Function to Call When Already Running in Same AppDoamian
        /// <summary>
        /// Shows the Picklist manager Dlg
        /// </summary>
        /// <param name="hMainWnd">the parent window handle</param>
        public static bool ShowPicklistManagerDlg(int hMainWnd)
        {
            try
            {
                string[] args = { "-DisplayMode", "Manage" };
                return DisplayDlg(args, hMainWnd);
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and reported to the host as false rather than
                // thrown across into the host.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Shows the Apply Object Style Dlg
        /// </summary>
        /// <param name="hMainWnd">the parent window handle</param>
        public static bool ShowApplyObjectStyleDlg(int hMainWnd)
        {
            try
            {
                string[] args = { "-DisplayMode", "ApplyObjectStyle" };
                return DisplayDlg(args, hMainWnd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Shows the Apply Structure Symbols Dlg
        /// </summary>
        /// <param name="hMainWnd">the parent window handle</param>
        public static bool ShowApplyStructSymbolsDlg(int hMainWnd)
        {
            try
            {
                string[] args = { "-DisplayMode", "ApplyStructSymbols" };
                return DisplayDlg(args, hMainWnd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Shows the Apply Picklist values  Dlg
        /// </summary>
        /// <param name="hMainWnd">the parent window handle</param>
        public static bool ShowApplyPicklistDlg(int hMainWnd)
        {
            try
            {
                string[] args = { "-DisplayMode", "ApplyPicklist" };
                return DisplayDlg(args, hMainWnd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Shared by the four Show methods; the args select the dialog's display mode. Returns
        /// false without showing anything when SingleInstance reports an instance already running,
        /// so callers only get true when a dialog was opened.
        /// </summary>
        private static bool DisplayDlg(string[] args, int hMainWnd)
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                UtilityForm toolform = new UI.ManagePicklists(args);
                // Settings are loaded here only; the standalone path in Main passes just the
                // command-line args.
                toolform.LoadGalronoSettings(PicklistManager.Properties.Settings.Default);
                // Shown modeless over the host window, so this returns at once and true means the
                // dialog opened, not that the user finished with it.
                toolform.Show(GetWindowWrapper(hMainWnd));

                return true;
            }
            return false;
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // The int handle is widened to IntPtr so the host window can act as the owner.
            IntPtr ptr = new IntPtr(hMainWnd);
            return new WindowWrapper(ptr);
        }
        #endregion
    }
}
