/*
 * Starts the section creator form in one of two ways: standalone through Main, or as a modeless
 * window owned by a caller's window, passed as an integer handle, through ShowSectionCreatorDlg.
 * Both paths create a new form, load the default settings into it before showing it, and keep it
 * in the shared _defaultForm field.
 */
using System;
using System.Windows.Forms;

namespace SectionCreator
{
    static class Program
    {
        private static SectionCreatorForm _defaultForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Unhandled exceptions are rethrown rather than sent to the Windows Forms thread
            // exception dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            _defaultForm = new SectionCreatorForm();
            _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
            Application.Run(_defaultForm);
        }
        public static bool ShowSectionCreatorDlg(int hMainWnd)
        {
            try
            {
                if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new SectionCreatorForm();
                    _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return _defaultForm.LoadedSuccessfully;
                }
                // If another instance is reported running, no form is created and the caller gets
                // false.
                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }
        private static Galrono.Windows.Forms.WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr hWnd = new IntPtr(hMainWnd);
            return new Galrono.Windows.Forms.WindowWrapper(hWnd);
        }
    }
}
