/*
 * Starts the update form either standalone through Main or, through ShowMultiColumnUpdateDlg, as a
 * modeless window owned by a host window handle. Both paths do nothing when
 * SingleInstance.IsAlreadyRunning returns true.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace MultiColumnUpdate
{
	static class Program
	{
		private static MultiColumnUpdateForm _defaultForm;

		[STAThread]
		static void Main()
		{
			if (!SingleInstance.IsAlreadyRunning())
			{
				Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new MultiColumnUpdateForm());
			}
		}

		/// <summary>
		/// Returns true only after the form is shown. It returns false when an instance is already
		/// running or any step throws, in which case the exception text is shown first.
		/// </summary>
		public static bool ShowMultiColumnUpdateDlg(int hMainWnd)
		{
			try
			{
				if (!SingleInstance.IsAlreadyRunning())
				{
					// The static field keeps the modeless form referenced after this method
					// returns.
					_defaultForm = new MultiColumnUpdateForm();
					_defaultForm.LoadGalronoSettings(Properties.Settings.Default);
					_defaultForm.Show(GetWindowWrapper(hMainWnd));
					return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return false;
			}
		}

		private static WindowWrapper GetWindowWrapper(int hMainWnd)
		{
			IntPtr win = new IntPtr(hMainWnd);
			return new WindowWrapper(win);
		}
	}
}
