using System;
using Galrono.Windows.Forms;

namespace DistanceCalculator
{
	class Program
	{
		/// <summary>
		/// Holds the form opened for the host, so it stays referenced after
		/// ShowDistanceCalculatorDlg returns.
		/// </summary>
		static DistCalcForm _defaultForm;
		
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Only run one instance of this program
			if (SingleInstance.IsAlreadyRunning())
			{
				System.Windows.Forms.Application.Exit();
				return;
			}
			// Unhandled UI-thread exceptions propagate instead of going to the Windows Forms error
			// dialog.
			System.Windows.Forms.Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.ThrowException);
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.DoEvents();
			System.Windows.Forms.Application.Run(new DistCalcForm());
		}

		/// <summary>
		/// Entry point for the host application. Returns true only when a new form was shown; a
		/// running instance or any exception gives false.
		/// </summary>
		public static bool ShowDistanceCalculatorDlg(int hMainWnd)
		{
			/* if we are already running we should not do anything
			 * more than this. Someone else will have all this 
			 * form stuff initiated and accounted for. 
			 */
			try
			{
				if (!SingleInstance.IsAlreadyRunning())
				{
					_defaultForm = new DistCalcForm();
					// Shown modeless with the host window as owner, so this call returns at once.
					_defaultForm.Show(GetWindowWrapper(hMainWnd));
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.ToString());
				return false;
			}
		}

		static WindowWrapper GetWindowWrapper(int hMainWnd)
		{
			IntPtr scHandle = new IntPtr(hMainWnd);
			return new WindowWrapper(scHandle);
		}
	}
}
