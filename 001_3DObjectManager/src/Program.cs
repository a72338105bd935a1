/*
 * Starts the object manager form either as a standalone program through Main, or as a modeless
 * window owned by a host that passes its main window handle. Both paths ask SingleInstance first
 * and open nothing when it reports a running instance. The host path keeps the form in a static
 * field and returns success as a boolean.
 */
using Galrono.Windows.Forms;
using System;
using System.Windows.Forms;

namespace _3DObjectManager
{
    // --- CLASS - Program ---
    static class Program
    {
        #region VARIABLES/PROPERTIES

        /// <summary>
        /// Set only by the host entry point, so the shown form stays referenced after that method
        /// returns.
        /// </summary>
        private static ObjectManagerForm _defaultForm;

        #endregion VARIABLES/PROPERTIES

        #region STATIC METHODS

        [STAThread]
        static void Main()
        {
            // Allow only a single instance of the program to run.
            if (SingleInstance.IsAlreadyRunning() == false)
            {
                // Show the Main window.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();

                Application.DoEvents();

                Application.Run(new ObjectManagerForm());
            }

            else
            {
                Application.Exit();
            }
        }
        #endregion STATIC METHODS

        #region TRIBON

        public static bool Show3DObjectManagerDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning() == false)
                {
                    _defaultForm = new ObjectManagerForm();
                    // Show returns immediately, so the form depends on the host's message loop
                    // rather than blocking like Application.Run.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;

                }
                else
                {
                    return false;
                }
            }
            catch (Exception f)
            {
                // Any failure is shown to the user and becomes a false result instead of
                // propagating into the host.
                System.Windows.Forms.MessageBox.Show(f.ToString());
                return false;
            }
        }

        /// <summary>
        /// Gets the window wrapper for the process.
        /// </summary>
        /// <param name="mainWindowHandle">The main window handle.</param>
        /// <returns></returns>
        private static WindowWrapper GetWindowWrapper(int mainWindowHandle)
        {
            IntPtr mainWindowPtr = new IntPtr(mainWindowHandle);
            return new WindowWrapper(mainWindowPtr);
        }

        #endregion TRIBON
    }
}
