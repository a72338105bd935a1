/*
 * Opens the table structure manager form, either as a standalone application with each
 * command-line argument passed as a title, or modelessly from a host window whose handle is given.
 * Both paths first ask SingleInstance and open nothing if another instance is reported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace TableStructureManager
{
    internal class Program
    {
        /// <summary>
        /// Keeps the form opened by the dialog path referenced after the method returns.
        /// </summary>
        private static TableStructureManagerForm _defaultForm;

        [STAThread]
        static void Main(string[] args)
        {
            if (!SingleInstance.IsAlreadyRunning())
            {
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

                Application.EnableVisualStyles();
                Application.DoEvents();

                List<string> titles = new List<string>(args);
                Application.Run(new TableStructureManagerForm(titles));
            }
        }

        public static bool ShowTableStructureManagerDlg(Int32 hMainWnd)
        {
            try
            {  
                if(!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new TableStructureManagerForm();
                    // The host handle wraps as owner, so the modeless form stays tied to that
                    // window.
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
                else
                {
                    // False tells the caller nothing was opened.
                    return false;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                return false;
            }
        }

        private static WindowWrapper GetWindowWrapper(Int32 hMainWnd)
        {
            IntPtr ptr = new IntPtr(hMainWnd);
            return new WindowWrapper(ptr);
        }
    }
}
