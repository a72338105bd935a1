/*
 * Picks a command from the arguments and, only while the shell runs, opens the download URL, shows
 * the startup balloon, or runs the preview form. NOTIFY has no Application.Run and pumps messages
 * by hand until the balloon is gone.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Galrono;

namespace OnlineKB
{
    class Program
    {        
        [STAThread]
        static void Main(string[] args)
        {
            // UI-thread exceptions are thrown instead of going to Application.ThreadException.
            // This call has to come before any window is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            System.Diagnostics.Debug.Print("Arg count: " + args.Length);

            string argCommand = "";

            // With two or more arguments the second one is the command: for "x URL" it is URL.
            if (args.Length > 1)
            {
                argCommand = args[1];
            }
            else if(args.Length > 0)
            {
                argCommand = args[0];
            }

            //if url param is blank we want to just display preview
            if (argCommand == "")
            {
                argCommand = "NOTIFY";
            }
            
            // When run as a startup tool, creating the shared MapInfo connection can fail
            // because its named mutex already exists. To avoid these errors nothing is
            // done unless the shell is running.
            if (MIConnection.IsGalronoShellRunning() == false)
                return ;

            switch (argCommand)
            {
                case "URL":                    
                    try
                    {                                                
                        System.Diagnostics.Process.Start(Properties.Settings.Default.DownloadURL);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    break;
                case "NOTIFY":

                    // A second NOTIFY instance exits without showing anything.
                    if (Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning(true))
                        break;

                    Application.EnableVisualStyles();
                    Application.DoEvents();

                    // False means there are no feed items, so nothing is shown and the process
                    // ends.
                    if (!FormPreview.ShowLoadAlert())
                        break;

                    // Without a message loop, the balloon animates, fades and closes only while
                    // DoEvents runs. The loop ends once the balloon is disposed or the flag turns
                    // false. Sleep(0) gives up the rest of the time slice.
                    while (FormPreview.AlertInstance != null && !FormPreview.AlertInstance.IsDisposed && FormPreview.CloseToolWhenAlertCloses)
                    {
                        Thread.Sleep(0);
                        Application.DoEvents();
                    }

                    break;
                default:

                    // Any other command opens the preview form under a normal message loop, unless
                    // an instance is already running.
                    if (Galrono.Windows.Forms.SingleInstance.IsAlreadyRunning() == false)
                    {
                        Application.EnableVisualStyles();
                        Application.DoEvents();
                        Application.Run(new FormPreview()); 
                    }

                    break;
            }
        }   
    }
}
