/*
 * Starts the tenement search form, either as its own application through Main or as a modeless
 * window owned by a host window through ShowTenementSearchDlg. Both paths check SingleInstance
 * first and open nothing when it reports a running instance.
 */
namespace TenementSearch
{
    using System;
    using System.Windows.Forms;

    using Galrono.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// Holds the form opened by ShowTenementSearchDlg; Main does not set it.
        /// </summary>
        private static FormTenementSearch _defaultForm;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if(SingleInstance.IsAlreadyRunning())
            {
                return;
            }

            // ThrowException lets UI-thread exceptions propagate instead of being routed to the
            // Application.ThreadException handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormTenementSearch());
        }

        public static bool ShowTenementSearchDlg(int hMainWnd)
        {
            try
            {
                // The host gets false here rather than a second form.
                if (SingleInstance.IsAlreadyRunning())
                {
                    return false;
                }

                _defaultForm = new FormTenementSearch();

                // Show returns at once, so true means the form opened, not that a search finished.
                _defaultForm.Show(GetWindowWrapper(hMainWnd));

                return true;
            }
            catch (System.Exception ex)
            {
                // Failures are shown to the user and reported as false instead of reaching the
                // host caller.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return false;
            }
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // The host passes the owner handle as an int, which is widened to IntPtr here.
            IntPtr hwnd = new System.IntPtr(hMainWnd);
            return new WindowWrapper(hwnd);
        }
    }
}
