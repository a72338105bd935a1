/*
 * Opens FormSelectByStyle either as a standalone application from Main or, from
 * ShowSelectByStyleDlg, as a modeless window owned by a host window handle. Both paths open the
 * form only when SingleInstance.IsAlreadyRunning returns false.
 */
using Galrono.Windows.Forms;
using System;
using System.Windows.Forms;

namespace SelectByStyle
{
	static class Program
	{
		static FormSelectByStyle _defaultForm;

		[STAThread]
		static void Main()
		{
			if (!SingleInstance.IsAlreadyRunning())
			{
				Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new FormSelectByStyle());
			}
		}

		public static bool ShowSelectByStyleDlg(int hMainWnd)
		{
			try
			{
				if (!SingleInstance.IsAlreadyRunning())
				{
					_defaultForm = new FormSelectByStyle();
					// Show returns immediately, so the static field holds the hosted form's
					// reference. The wrapped handle makes the host window its owner.
					_defaultForm.Show(GetWindowWrapper(hMainWnd));
					return true;
				}
				else
					return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
		}

		static WindowWrapper GetWindowWrapper(int hMainWnd)
		{
			IntPtr ptrHwnd = new IntPtr(hMainWnd);
			return new WindowWrapper(ptrHwnd);
		}
	}
}
