/*
 * Opens the drillhole-subset form either as a standalone app through Main or as a modeless window
 * owned by a host window through ShowSubsetDrillholesDlg. Neither path opens the form when
 * SingleInstance.IsAlreadyRunning returns true.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace SubsetDrillholes
{
	internal class Program
	{
		private static SubsetDrillholeForm _defaultForm;

		[STAThread]
		private static void Main()
		{
			if (!SingleInstance.IsAlreadyRunning())
			{
				Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
				Application.EnableVisualStyles();
				Application.DoEvents();
				Application.Run(new SubsetDrillholeForm());
				return;
			}
			Application.Exit();
		}

		public static bool ShowSubsetDrillholesDlg(int hMainWnd)
		{
			bool loadedSuccessfully;
			try
			{
				if (!SingleInstance.IsAlreadyRunning())
				{
					Program._defaultForm = new SubsetDrillholeForm();
					// Show returns at once, so LoadedSuccessfully is read right after the form is
					// shown, without waiting for it to close.
					Program._defaultForm.Show(Program.GetWindowWrapper(hMainWnd));
					loadedSuccessfully = Program._defaultForm.LoadedSuccessfully;
				}
				else
				{
					loadedSuccessfully = false;
				}
			}
			catch (Exception ex)
			{
				// Any failure is shown in a message box and reported as false.
				MessageBox.Show(ex.ToString());
				loadedSuccessfully = false;
			}
			return loadedSuccessfully;
		}

		private static WindowWrapper GetWindowWrapper(int hMainWnd)
		{
			IntPtr handle = new IntPtr(hMainWnd);
			return new WindowWrapper(handle);
		}
	}
}
