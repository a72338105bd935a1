/*
 * Starts the scale bar either as its own application through Main or as a modeless window owned by
 * a caller's window through ShowScalebarDlg. Both paths go ahead only when SingleInstance reports
 * no running instance, then create the form and load its base settings before showing it.
 */
using System;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows.Forms;

namespace Scalebar
{
    static class Program
    {
        private static FormScaleBar _defaultForm;
        
        [STAThread]
        static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning(true))
            {
                // Unhandled UI exceptions are thrown rather than routed to
                // Application.ThreadException.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                _defaultForm = new FormScaleBar();
                _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                Application.Run(_defaultForm);
            }
        }

        /// <summary>
        /// Returns true only when a new form was shown; false when an instance is already running
        /// or creation threw, whose text is shown in a message box.
        /// </summary>
        public static bool ShowScalebarDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning(true))
                {
                    _defaultForm = new FormScaleBar();
                    _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            
            return false;
        }

        /// <summary>
        /// Wraps the raw handle so it can serve as the owner passed to Show.
        /// </summary>
        static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr wMainWnd = new IntPtr(hMainWnd);
            return new WindowWrapper(wMainWnd);
        }
    }
}
