/*
 * Starts the image tools either as a standalone program or as a dialog opened from a host window,
 * and in both cases builds an ImageToolsForm from a command string and a file name. Main turns
 * command-line arguments into that pair and runs the form in its own message loop. Each public
 * ShowImageToolsDlg method instead passes its fixed command and an empty file name, and shows the
 * form non-modally with the host window as owner. Every path checks
 * SingleInstance.IsAlreadyRunning first and creates no form when it returns true.
 */
using System;
using System.Windows.Forms;

using Galrono.Windows.Forms;

namespace ImageTools{
    class Program{
        
        /// <summary>
        /// Holds the form most recently opened by a ShowImageToolsDlg method; each call overwrites
        /// it without closing the earlier form.
        /// </summary>
        private static ImageToolsForm _defaultForm = null;

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread for clipboard and
        /// common dialogs.
        /// </summary>
        [STAThread]
        private static void Main(string[] args){

            // Check that another process is not already running.
            if (!SingleInstance.IsAlreadyRunning()){
                // Unhandled UI-thread exceptions bypass Application.ThreadException and escape
                // Application.Run. This must be set before any window is created.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
                
                // Handle args
                string filename = "";
                string command = "";

				// application specific initialisation
				if(args.Length > 1){
					command = args[0];
					filename = args[1];
				}
				else if (args.Length == 1){
					command = args[0];
				}

                // Visual styles apply only to controls created after this call, so it must precede
                // building the form.
                Application.EnableVisualStyles();
                Application.DoEvents();

                Application.Run(new ImageToolsForm(filename, command));
            }
            else{
                // No message loop has started here, so Main simply returns without showing
                // anything.
                Application.Exit();
            }
        }

        /// <summary>
        /// Returns true once the form is shown, since Show does not wait for it to close. Returns
        /// false when another instance is reported or any exception occurs, and the exception text
        /// is shown in a message box.
        /// </summary>
        public static bool ShowImageToolsDlgClip(int hMainWnd){
            try{
                if (!SingleInstance.IsAlreadyRunning()){
					string cmd = "-clip";
					string fname = string.Empty;
					    
					_defaultForm = new ImageToolsForm(fname, cmd);
					_defaultForm.Show(GetWindowWrapper(hMainWnd));
					return true;
                }
				else{
					return false;						   
				}
            }
            catch (Exception ex){
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same flow as ShowImageToolsDlgClip, using the "-properties" command.
        /// </summary>
        public static bool ShowImageToolsDlgProperties(int hMainWnd){
            try{
                if (!SingleInstance.IsAlreadyRunning()){
					string cmd = "-properties";
					string fname = string.Empty;
					
					_defaultForm = new ImageToolsForm(fname, cmd);
					_defaultForm.Show(GetWindowWrapper(hMainWnd));
					return true;
                }
				else{
					return false;						   
				}
            }
            catch (Exception ex){
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same flow, using the "-convert" command.
        /// </summary>
        public static bool ShowImageToolsDlgConvert(int hMainWnd){
            try{
                if (!SingleInstance.IsAlreadyRunning()){
					string cmd = "-convert";
					string fname = string.Empty;
					
					_defaultForm = new ImageToolsForm(fname, cmd);
					_defaultForm.Show(GetWindowWrapper(hMainWnd));
					
					return true;
                }
				else{
					return false;						   
				}
            }
            catch (Exception ex){
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same flow, using the "-filter" command.
        /// </summary>
        public static bool ShowImageToolsDlgFilter(int hMainWnd){
            try{
                if (!SingleInstance.IsAlreadyRunning()){
						string cmd = "-filter";
						string fname = string.Empty;
						
						_defaultForm = new ImageToolsForm(fname, cmd);
						_defaultForm.Show(GetWindowWrapper(hMainWnd));
					
					return true;
                }
				else{
					return false;						   
				}
            }
            catch (Exception ex){
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same flow, using the "-rotate" command.
        /// </summary>
        public static bool ShowImageToolsDlgRotate(int hMainWnd){
            try{
                if (!SingleInstance.IsAlreadyRunning()){
					string cmd = "-rotate";
					string fname = string.Empty;
					
					_defaultForm = new ImageToolsForm(fname, cmd);
					_defaultForm.Show(GetWindowWrapper(hMainWnd));
					return true;
                }
				else{
					return false;						   
				}
            }
            catch (Exception ex){
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same flow, using the "-modify" command.
        /// </summary>
        public static bool ShowImageToolsDlgModify(int hMainWnd){
            try{
                if (!SingleInstance.IsAlreadyRunning()){
					string cmd = "-modify";
					string fname = string.Empty;
					
					_defaultForm = new ImageToolsForm(fname, cmd);
					_defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
				else{
					return false;						   
				}
            }
            catch (Exception ex){
                MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same flow, using the "-enhance" command.
        /// </summary>
        public static bool ShowImageToolsDlgEnhance(int hMainWnd)
        {
            try
            {
                if (!SingleInstance.IsAlreadyRunning())
                {
                    string cmd = "-enhance";
                    string fname = string.Empty;

                    _defaultForm = new ImageToolsForm(fname, cmd);
                    _defaultForm.Show(GetWindowWrapper(hMainWnd));
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return false;
            }
        }



        /// <summary>
        /// Converts a int wind handle to a proper IWin32 object
        /// </summary>
        /// <param name="hMainWnd"></param>
        /// <returns></returns>
        private static WindowWrapper GetWindowWrapper(int hMainWnd){
            // Form.Show accepts an IWin32Window owner, so the raw handle is wrapped to let the
            // form stay above and minimize with the host window.
            IntPtr hWnd = new IntPtr(hMainWnd);
            return new WindowWrapper(hWnd);
        }
    }
}
