/*
 * Starts the wizard in one of two ways, and only when SingleInstance reports no running instance.
 * Main runs it as the application's main form. ShowDisplay3DDlg shows it modeless, owned by a
 * window whose handle arrives as an int, and returns true only when the form was shown.
 */
using Galrono.Windows.Forms;
using System;
using System.Windows.Forms;

namespace Display3D
{
    static class Program
    {
        /// <summary>
        /// Holds the modeless wizard after ShowDisplay3DDlg returns.
        /// </summary>
        static Display3DWizard _defaultForm = null;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                // Unhandled UI-thread exceptions are thrown instead of being routed to an
                // Application.ThreadException handler.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.Run(new Display3DWizard());
            }
        }

        public static bool ShowDisplay3DDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new Display3DWizard();
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any failure while creating or showing the form is reported in a message box, and
                // false is returned.
                MessageBox.Show(e.ToString());
            }

            return false;
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr ptr = new IntPtr(hMainWnd);
            return new WindowWrapper(ptr);
        }
    }
}
