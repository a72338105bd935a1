/*
 * Starts the WinLoG importer form either as its own application through Main or, from a host
 * program, as a modeless window owned by the host's window handle; both paths skip showing it when
 * SingleInstance reports another instance.
 */
using Galrono;
using Galrono.Windows.Forms;
using WinLoGImporter;
using System;
using System.Windows.Forms;

namespace WinLoGImporter
{
	static class Program
	{
      private static FormWinLoG _defaultForm;
      
		[STAThread]
		static void Main()
		{
            if (!SingleInstance.IsAlreadyRunning())
            {
                // Unhandled UI exceptions are rethrown rather than routed to the default error
                // dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormWinLoG());
            }
		}

        public static bool ShowWinLoGImporterDlg(int hMainWnd)
        {
            try
            {
                // Returns false without a form when another instance is running; any exception is
                // shown in full and also yields false.
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new FormWinLoG();
                    _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
                else
                    return false;
            }
            catch (Exception Err)
            {
                MessageBox.Show(Err.ToString());
                return false;
            }            
        }  
      
      private static WindowWrapper GetWindowWrapper(int hMainWnd)
      {
          IntPtr hTemp = new IntPtr(hMainWnd);
          return new WindowWrapper(hTemp);
      }
	}
}
