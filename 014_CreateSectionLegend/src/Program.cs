/*
 * Starts the legend form either as a standalone single-instance application or as a modeless
 * window owned by a host's main window handle.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace CreateSectionLegend
{
	static class Program
	{
        static CreateLegendForm _defaultForm;

		[STAThread]
		static void Main()
		{
			if (SingleInstance.IsAlreadyRunning())
				return;

			// Unhandled exceptions on the UI thread are thrown rather than passed to a
			// ThreadException handler.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			_defaultForm = new CreateLegendForm();
            _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
			Application.Run(_defaultForm);
		}

        /// <summary>
        /// Returns false when another instance is running, or when creating the form throws, in
        /// which case the exception text is shown. Otherwise it reports whether the form loaded
        /// successfully.
        /// </summary>
        public static bool ShowCreateSectionLegendDlg(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    _defaultForm = new CreateLegendForm();
                    _defaultForm.LoadGalronoSettings(Properties.Settings.Default);
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return _defaultForm.LoadedSuccessfully;
                }

                return false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Wraps the raw host handle so it can serve as the owner of the form.
        /// </summary>
        private static WindowWrapper GetWindowWrapper(int hMainWnd)
        {
            IntPtr main = new IntPtr(hMainWnd);
            return new WindowWrapper(main);
        }
    }
}
