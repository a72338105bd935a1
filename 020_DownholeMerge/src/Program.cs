/*
 * Runs the downhole merge form in one of two ways: as a standalone Windows Forms application
 * through Main, or as a modeless window over a host window whose handle arrives as an int through
 * ShowDownholeMergeDlg. Both paths create the form only when SingleInstance.IsAlreadyRunning
 * returns false.
 */
using System;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows.Forms;

namespace DownholeMerge
{
    public static class Program
    {
        /// <summary>
        /// Holds the form opened by ShowDownholeMergeDlg; each successful call replaces it.
        /// </summary>
        private static DownholeMergeForm _defaultForm;

        [STAThread]
        static void Main(string[] args)
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                // ThrowException mode lets unhandled UI-thread exceptions propagate instead of
                // routing them to the Application.ThreadException handler.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                DownholeMergeForm mergeForm = new DownholeMergeForm();
                Application.Run(mergeForm);
            }
            else
                Application.Exit();
        }

       /// <summary>
       /// Returns false when the instance check fails or any exception is caught, after showing
       /// that exception in a message box.
       /// </summary>
       public static bool ShowDownholeMergeDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new DownholeMergeForm();

                    // Show is modeless, so LoadedSuccessfully is read right after the form is
                    // shown, while it stays owned by the host window.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));

                    return _defaultForm.LoadedSuccessfully;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr mainWindowHandle = new IntPtr(hMainWnd);
            return new WindowWrapper(mainWindowHandle);
        }
    }


}
