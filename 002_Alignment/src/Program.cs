/*
 * Starts an alignment form either as a standalone program with its own message loop or, through
 * ShowAlignmentDlg, as a modeless window owned by a host window handle, refusing in both cases
 * when SingleInstance reports another instance is running.
 */
using Galrono.Windows.Forms;
using System;
using System.Windows.Forms;

namespace Alignment
{
    public enum AlignmentType
    {
        Left = 0,
        CenterVertical = 1,
        Right = 2,
        Top = 3,
        CenterHorizontal = 4,
        Bottom = 5,
        DisperseVertical = 6,
        DisperseHorizontal = 7
    }
    static class Program
    {
        static AlignmentForm _defaultForm;
        [STAThread]
        static void Main()
        {
            if (SingleInstance.IsAlreadyRunning())
            {
                Application.Exit();
                return;
            }
            // Unhandled exceptions on the UI thread propagate instead of being routed to a
            // ThreadException handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

            Application.EnableVisualStyles();
            Application.DoEvents();
            Application.Run(new AlignmentForm());
        }

        public static bool ShowAlignmentDlg(int hMainWnd)
        {
            try
            {
                if (SingleInstance.IsAlreadyRunning())
                    return false;

                _defaultForm = new AlignmentForm();
                // Show returns at once, so the host's message loop must keep this form running.
                _defaultForm.Show(GetWindowWrapper(hMainWnd));
                return true;
            }
            catch (Exception ex)
            {
                // Any failure returns false, the same result as an existing instance.
                MessageBox.Show(ex.ToString());
                return false;
            }
            
        }

        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr ptr = new IntPtr(hMainWnd);
            return new WindowWrapper(ptr);
        }
    }
}
