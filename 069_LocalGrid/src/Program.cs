/*
 * Opens the grid form either as a standalone application or from a host that passes its main
 * window handle. Both paths ask SingleInstance first and do nothing if another instance is
 * running. The hosted path keeps the form in a static field and returns whether it was shown.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace LocalGrid
{
    internal static class Program
    {
        private static LocalGridForm _defaultForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (SingleInstance.IsAlreadyRunning())
                return;
            // Unhandled UI-thread exceptions propagate instead of going to a ThreadException
            // handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LocalGridForm());
        }
        
        public static bool ShowLocalGridDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
				{
					_defaultForm = new LocalGridForm();
                    // Passing an owner shows the form modelessly above the host window and returns
                    // at once.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
					return true;
				}
            	return false;
            }
            catch (Exception ex)
            {
                // Any failure is shown as the full exception text and reported as false.
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

		/// <summary>
		/// Converts the host's integer handle to an IntPtr and wraps it so it can serve as the
		/// form's owner window.
		/// </summary>
		private static WindowWrapper GetWindowWrapper(int hMainWnd)
		{
			var hwnd = new IntPtr(hMainWnd);
			return new WindowWrapper(hwnd);
		}
    }
}
