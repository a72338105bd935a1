/*
 * Opens a TableSplitForm, either as its own application or as a modeless window owned by a host
 * window handle, and does so only when SingleInstance reports no other running copy.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace TableSplit
{
  class Program
  {
    [STAThread]
    static void Main()
    {
      if (!SingleInstance.IsAlreadyRunning())
      {
        // Unhandled UI-thread exceptions are thrown rather than sent to a ThreadException handler.
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
        Application.EnableVisualStyles();
        Application.DoEvents();
        Application.Run(new TableSplitForm());
      }
    }

    private static TableSplitForm _defaultForm;

    public static bool ShowTableSplitDlg(int hMainWnd)
    {
      try
      {
        if (!SingleInstance.IsAlreadyRunning())
        {
          _defaultForm = new TableSplitForm();
          // Wrapping the handle gives Show an owner window, so the form stays tied to the host.
          _defaultForm.Show(GetWindowWrapper(hMainWnd));
          return true;
        }
        return false;
      }
      catch (Exception ex)
      {
        // Any failure is shown as full exception text, and false is returned.
        MessageBox.Show(ex.ToString());
        return false;
      }
    }

    private static WindowWrapper GetWindowWrapper(int hMainWnd)
    {
      var winPtr = new IntPtr(hMainWnd);
      return new WindowWrapper(winPtr);
    }
  }
}
