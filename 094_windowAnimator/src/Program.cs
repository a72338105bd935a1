using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace windowAnimator
{
	class Program
	{
		private static WinAnimatorForm _defaultForm = null;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Only one copy may run; a second launch exits at once without showing a window.
			if (!SingleInstance.IsAlreadyRunning())
			{
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
				// Runs before the message loop starts.
				Application.DoEvents();
				// Blocks until the form closes.
				Application.Run(new WinAnimatorForm());
			}
		}

        /// <summary>
        /// Allows for calling from other .NET Assemblies.  This allows us to call the static from C++
        /// so we can launch this Window owned by the calling window.
        /// </summary>
        /// <param name="hMainWnd">Unmanaged Window Handle to our parent (Main) window.</param>
        /// <returns>True if we launch the window, false otherwise.</returns>
        public static bool ShowwindowAnimatorDlg(int hMainWnd)
        {
            try  
            {
                // Shares the single-instance check with Main, so a host call fails while a
                // standalone copy runs.
                if (!SingleInstance.IsAlreadyRunning())
                {
                    // Kept in a static field so the modeless form stays referenced after this
                    // method returns.
                    _defaultForm = new WinAnimatorForm();
                    // Show returns at once; the host's message loop drives the form, which stays
                    // owned by the host window.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception e)
            {
                // Errors are shown here and reported as false rather than thrown into the host.
                MessageBox.Show(e.ToString());
                return false;
            }           
        }

        /// <summary>
        /// Static helper method to convert input hwnd into IWin32Window wrapper which
        /// is useful when attaching managed forms to an unmanaged window (WindowsForms interop).
        /// </summary>
        /// <param name="hMainWnd">Handle to (unmanaged) window in interop clause.</param>
        /// <returns>IWin32Window compatible wrapper of parameter hwnd.</returns>
        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            // The handle arrives as an int, so it holds only 32 bits.
            IntPtr wndHandle = new IntPtr(hMainWnd);
            return new WindowWrapper(wndHandle);
        }
    }
}
