using System;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace LocationDisplay
{
	internal class Program
	{
    static LocationDisplayForm _defaultForm;

		[STAThread]
		static void Main()
		{
			if (!SingleInstance.IsAlreadyRunning(true))
			{
				Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
				Application.EnableVisualStyles();
				Application.DoEvents();
				Application.Run(new LocationDisplayForm());
			}
			else
			{
				Application.Exit();
			}
		}

		/// <summary>
		/// Called by the host; returns false when another instance is already running, and reuses
		/// the open form instead of creating a second one.
		/// </summary>
		public static bool
			ShowLocationDisplayDlg(Int32 hMainWnd)
		{
			try
			{
				// Ensure the add-in is only loaded once
				if (!Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning(true))
				{
					// If needed, create the main dialog instance,
					// owned by the MapInfo main window

					if (_defaultForm == null || _defaultForm.IsDisposed)
					{
						_defaultForm = new LocationDisplayForm();
						_defaultForm.Show(GetWindowWrapper(hMainWnd));
					}

					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.ToString());
				return false;
			}
		}

		/// <summary>
		/// Wraps the host main window handle so it can act as the owner of the form, keeping the
		/// form above the host.
		/// </summary>
		private static WindowWrapper
			GetWindowWrapper(Int32 hMainWnd)
		{
			// Prepare an unmanaged window wrapper around
			// the MapInfo main window so that the
			// .NET dialog is always-on-top as far as MapInfo

			IntPtr Handle = new IntPtr(hMainWnd);
			return new WindowWrapper(Handle);
		}
	}
}
