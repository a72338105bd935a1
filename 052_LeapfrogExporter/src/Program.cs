/*
 * Shows the export wizard either as its own application or as a window owned by a host window
 * passed by handle, each time only when SingleInstance reports no other running instance.
 */
using System;
using Galrono.Windows.Forms;
using System.Windows.Forms;
using Galrono.Core;
using Galrono.Windows;

namespace LeapfrogExporter
{
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			//Are there any other instances?
			if (SingleInstance.IsAlreadyRunning()) {
				return;
			}

			//Create a new form
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Wizard());
		}

		public static bool ShowLeapfrogExporter(int hMainWnd)
		{
			try {
				//Are there any other instances?
				if (!SingleInstance.IsAlreadyRunning()) {
					UtilityForm f = new Wizard();
					// The host handle becomes the wizard's owner, so the wizard is non-modal and
					// tied to that window.
					f.Show(GetWindowWrapper(hMainWnd));
					return true;
				}
			} catch (Exception e) {
                MessageBox.Show(e.ToString());
            }
            // Reached when another instance exists or showing the wizard threw.
            return false;
		}

		private static WindowWrapper GetWindowWrapper(int hMainWnd)
		{
			// The host supplies the handle as an int, which is widened to IntPtr here.
			IntPtr windowHandle = new IntPtr(hMainWnd);
			return new WindowWrapper(windowHandle);
		}
	}
}
