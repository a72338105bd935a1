/*
 * Starts the section-creator form, either as a standalone application through Main or as a
 * modeless window owned by a host window through ShowMultiSectionCreatorDlg. Both paths open a
 * form only when SingleInstance.IsAlreadyRunning returns false.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace MultiSectionCreator
{
    class Program
    {
        private static MultiSectionCreator.SectionCreatorForm _defaultForm;

        [STAThread]
        static void Main()
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                // UI-thread exceptions are rethrown instead of going to a thread-exception
                // handler.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.DoEvents();
                Application.Run(new MultiSectionCreator.SectionCreatorForm());
            }
            else
            {
                Application.Exit();
            }
        }
        
        /// <summary>
        /// hMainWnd is the host's window handle, wrapped as the owner of the form. The form stays
        /// referenced in _defaultForm, and any exception is shown in a message box and reported as
        /// false.
        /// </summary>
        public static bool ShowMultiSectionCreatorDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new MultiSectionCreator.SectionCreatorForm();
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return false;
            }
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr windowHandle = new IntPtr(hMainWnd);
            return new WindowWrapper(windowHandle);
        }
    }
}
