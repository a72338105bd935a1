/*
 * Starts the import form in one of two ways: as a standalone program, taking the grid format from
 * the first command-line argument, or from a host through three static methods that each set a
 * fixed format. Every path first calls SingleInstance.IsAlreadyRunning and opens nothing when it
 * returns true. The static methods share _defaultForm, so while one form is open, later calls
 * return true without creating another.
 */
using System;
using System.Windows.Forms;

namespace ImportGrid
{
	/// <summary>
	/// Interaction with the Application
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Holds the modeless form opened by the host-facing methods; it is replaced only once it
		/// has been disposed.
		/// </summary>
		private static ImportGridForm _defaultForm;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
			{
				// ThrowException makes exceptions on the UI thread propagate instead of going to
				// Application.ThreadException.
				Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				ImportGridForm form = new ImportGridForm();
				// Without an argument, the form keeps its default MINEX format.
				if (args.Length > 0)
				{
					form.Format = args[0];
				}
				Application.Run(form);
			}
		}

		#region DLL support

		public static bool ShowImportGridDlg(int hMainWnd)
		{
			try
			{
				if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
				{
					if (_defaultForm == null || _defaultForm.IsDisposed)
					{
						_defaultForm = new ImportGridForm();
						// An empty format reaches the default case in ImportGridForm_Load, which
						// alerts and uses the generic header reader.
						_defaultForm.Format = string.Empty;
						_defaultForm.Show(GetWindowWrapper(hMainWnd));
					}

					return true;
				}
				return false;
			}
			catch (Exception exception)
			{
				// Exceptions are shown in a message box and turned into a false result instead of
				// propagating to the host.
				System.Windows.Forms.MessageBox.Show(exception.ToString());
				return false;
			}
		}

		public static bool ShowImportGridDlgMINEX(int hMainWnd)
		{
			try
			{
				if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
				{
					if (_defaultForm == null || _defaultForm.IsDisposed)
					{
						_defaultForm = new ImportGridForm();
						_defaultForm.Format = "MINEX";
						_defaultForm.Show(GetWindowWrapper(hMainWnd));
					}

					return true;
				}
				return false;
			}
			catch (Exception exception)
			{
				System.Windows.Forms.MessageBox.Show(exception.ToString());
				return false;
			}
		}

		public static bool ShowImportGridDlgESRI_ASCII(int hMainWnd)
		{
			try
			{
				if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning())
				{
					if (_defaultForm == null || _defaultForm.IsDisposed)
					{
						_defaultForm = new ImportGridForm();
						_defaultForm.Format = "ESRI_ASCII";
						_defaultForm.Show(GetWindowWrapper(hMainWnd));
					}

					return true;
				}
				return false;
			}
			catch (Exception exception)
			{
				System.Windows.Forms.MessageBox.Show(exception.ToString());
				return false;
			}
		}

		private static Galrono.Windows.Forms.WindowWrapper GetWindowWrapper(int hMainWnd)
		{
			// The host passes its window handle as an int, and wrapping it lets the form be shown
			// as owned by that window.
			IntPtr hwndParent = new IntPtr(hMainWnd);
			return new Galrono.Windows.Forms.WindowWrapper(hwndParent);
		}
		#endregion

	}
}
