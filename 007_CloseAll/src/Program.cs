using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;


namespace CloseAll
{
	/// <summary>
	/// MapInfo Professional Utility - Close All Tables
	/// </summary>
	public class Program
	{
			/// <summary>
			/// This field holds the last form that was opened, so a reference to it stays after the
			/// call returns.
			/// </summary>
			static CloseAllForm _defaultForm;

		#region Methods (3) 

		// Public Methods (2) 

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Check that we aren't already running
			if ( SingleInstance.IsAlreadyRunning() == false )
			{
				// Setup the Unhandled Exception and Visual styles handlers
				Application.SetUnhandledExceptionMode( UnhandledExceptionMode.ThrowException );
				Application.EnableVisualStyles();
				// Pending window messages are handled once, after visual styles are enabled and
				// before the form is created.
				Application.DoEvents();

				// Run the application
				Application.Run( new CloseAllForm() );
			}
		}

		/// <summary>
		/// Show the dialog
		/// </summary>
		/// <returns>bool Success</returns>
		public static bool ShowCloseAllDlg( int hMainWnd )
		{
			// Any failure while the form is being created or shown is shown to the user as a
			// message box, and false is returned instead of throwing to the caller.
			try
			{
				// Check that we aren't already running
				if ( SingleInstance.IsAlreadyRunning() == false )
				{
					_defaultForm = new CloseAllForm();
					// The form is shown without blocking, so true only means the form was opened,
					// not that any tables were closed.
					_defaultForm.Show( GetWindowWrapper( hMainWnd ) );

					return true;
				}
				else
					return false;

			}
			catch ( Exception e )
			{
				MessageBox.Show( e.ToString() );
				return false;
			}
		}

		// Private Methods (1) 

		/// <summary>
		/// Gets the window wrapper to use as the parent for the dialogs.
		/// </summary>
		/// <param name="hMainWnd">The h main WND.</param>
		/// <returns></returns>
		private static WindowWrapper GetWindowWrapper( int hMainWnd )
		{
			// The int handle from the caller is wrapped so the form is owned by that window and
			// stays in front of it.
			IntPtr hWnd = new IntPtr( hMainWnd );
			return new WindowWrapper( hWnd );
		}
		#endregion Methods 
	}
}
