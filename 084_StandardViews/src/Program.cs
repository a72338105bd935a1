/*
 * Starts the view form in one of two ways: as its own application, or through ShowStandardViewsDlg
 * as a modeless window owned by a host window handle. Both paths open nothing when SingleInstance
 * reports that an instance is already running.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace StandardViews {
   static class Program {
      static FormStandardViews _defaultForm;

      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      static void Main() {
         if (SingleInstance.IsAlreadyRunning() == false) {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            // Enable Common Controls (this must be called before an window is instantiated)
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormStandardViews());
         }
      }

      /// <summary>
      /// Returns true only when the form was created and shown. The host handle is wrapped so the
      /// host window owns the form. Any exception is shown in a message box and reported as false.
      /// </summary>
      public static bool ShowStandardViewsDlg(int hMainWnd) {
         try {
            if (SingleInstance.IsAlreadyRunning() == false) {
               _defaultForm = new FormStandardViews();
               _defaultForm.Show(GetWindowWrapper(hMainWnd));
               return true;
            }
            return false;
         }
         catch (Exception ex) {
            MessageBox.Show(ex.ToString());
            return false;
         }
      }

      static WindowWrapper GetWindowWrapper(int hMainWnd) {
         IntPtr hWnd = new IntPtr(hMainWnd);
         return new WindowWrapper(hWnd);
      }
   }
}
