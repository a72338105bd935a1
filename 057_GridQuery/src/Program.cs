/*
 * Starts the grid query form either as its own process or, through ShowGridQueryDlg, as a modeless
 * window owned by a host window handle, in both cases only when SingleInstance reports no running
 * copy.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace GridQuery
{
  class Program
  {
    [STAThread]
    static void Main()
    {
      if(!SingleInstance.IsAlreadyRunning())
      {
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

        Application.EnableVisualStyles();

        Application.DoEvents();

        Application.Run(new GridQueryForm());
      }
      else
      {
        Application.Exit();
      }
    }

    private static GridQueryForm _defaultForm;

    /// <summary>
    /// Returns true once the form is shown, and false if a copy is already running or creation
    /// throws, in which case the exception text is displayed.
    /// </summary>
    public static bool ShowGridQueryDlg(int hMainWnd)
    {
      try
      {
        if(!SingleInstance.IsAlreadyRunning())
        {
          _defaultForm = new GridQueryForm();

          _defaultForm.Show(GetWindowWrapper(hMainWnd));

          return true;
        }
        else
        {
          return false;
        }
      }
      catch(Exception exc)
      {
        MessageBox.Show(exc.ToString());
        return false;
      }
    }

    private static WindowWrapper GetWindowWrapper(int hMainWnd)
    {
      IntPtr hwnd = new IntPtr(hMainWnd);
      return new WindowWrapper(hwnd);
    }
  }
}
