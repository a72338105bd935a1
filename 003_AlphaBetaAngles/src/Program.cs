/*
 * Starts the converter form either as a standalone application through Main, or as a modeless
 * dialog owned by a host window whose handle is passed in as an int. The dialog path opens the
 * form only when no other instance is running. It returns false for a running instance or any
 * exception, which is shown in a message box.
 */
using System;
using System.Windows.Forms;
using Galrono.Windows.Forms;

namespace AlphaBetaAngles
{    
    public class Program
    {
        [STAThread]
        public static void Main( string[] args  )
        {

            Application.Run( new UI.AlphaBetaConverter() );
        }

        public static bool ShowAlphaBetaAnglesDlg( int hMainWnd )
        {
            try
            {
                if ( !SingleInstance.IsAlreadyRunning() )
                {
                    Application.SetUnhandledExceptionMode( UnhandledExceptionMode.ThrowException );

                    Application.EnableVisualStyles();
                    Application.DoEvents();

                    UI.AlphaBetaConverter dlg = new UI.AlphaBetaConverter();
                                        
                    // Show is modeless and returns at once, so true means the form opened, not
                    // that it closed.
                    dlg.Show( GetWindowWrapper( hMainWnd ) );
                    
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch ( Exception exc )
            {
                MessageBox.Show( exc.ToString() );
                return false;
            }
        }        

        /// <summary>
        /// Wrap an IWin32Window around an unmanaged HWND
        /// </summary>
        static WindowWrapper GetWindowWrapper( int hMainWnd )
        {
            IntPtr hwnd = new IntPtr( hMainWnd );
            return new WindowWrapper( hwnd );
        }
    }
}
