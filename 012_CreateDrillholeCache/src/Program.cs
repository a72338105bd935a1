/*
 * Resolves a drillhole project, decides whether its cache needs rebuilding, and if so shows
 * FormCreateCache beside the main window returned by the MIConnection. Arguments set the desurvey,
 * change-check and prevalidated options and the project name; without -project, the name comes
 * from the MIConnection. The form's ExitCode becomes the process exit code, so callers receive a
 * CacheReturnCode number.
 */
using System;
using System.Windows.Forms;

using Galrono;
using Galrono.IO;
using Galrono.IO.MapInfoProvider;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;

namespace CreateDrillholeCache
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            Application.EnableVisualStyles();
            Application.DoEvents();

            string arg_ProjectName = string.Empty;
            bool arg_Desurvey = true;
            bool arg_CheckChange = true;
            bool arg_PreValidatedProject = false;

            MIConnection miConn = new MIConnection();

            // 1. Open data stores
            DataStore ds = new DataStore(MapInfoProvider.Instance);
            ds.Connect("DRILLHOLE");

            // 2. - get drillhole project
            for (int i = 0; i < args.Length; i++)
            {
                // Switches match case-insensitively, -project takes the following argument as the
                // name, and unknown arguments are ignored.
                switch (args[i].ToLower())
                {
                    case "-skipdesurvey":
                        arg_Desurvey = false;
                        break;
                    // -checkchange clears arg_CheckChange, which enables the in-sync check further
                    // down; the Ctrl-key message box shows this value as ForceImport.
                    case "-checkchange":
                        arg_CheckChange = false;
                        break;
                    case "-prevalidated":
                        arg_PreValidatedProject = true;
                        break;
                    case "-project":
                        ++i;
                        arg_ProjectName = args[i];
                        break;
                }
            }

            if(String.IsNullOrEmpty(arg_ProjectName))
            {
                arg_ProjectName = miConn.GetDrillholeProject();
            }

            if(String.IsNullOrEmpty(arg_ProjectName))
            {
                return (int)CacheReturnCode.CRITICAL;
            }

            MapInfoDrillholeProject drillholeProject = new MapInfoDrillholeProject(ds, arg_ProjectName);

            // Holding Ctrl at startup shows the parsed options before any check or import runs.
            if (NativeWIN32.IsKeyDown(Keys.ControlKey))
            {
                MessageBox.Show(
                    String.Format("Desurvey = {0}, ForceImport = {1}, PreValidatedProject = {2}, ProjectName = {3}",
                    arg_Desurvey, arg_CheckChange, arg_PreValidatedProject, arg_ProjectName),
                    "Import Options", MessageBoxButtons.OK);
            }

            if (!Import.IsImportPossible(drillholeProject))
            {
                return (int)CacheReturnCode.CRITICAL; ;
            }

            // Returns SUCCESS without showing the form only when -checkchange was given, the
            // project is not prevalidated, and the cache file exists and is in sync.
            if (!arg_CheckChange && !arg_PreValidatedProject && !Import.IsImportNeeded(drillholeProject))
            {
                return (int)CacheReturnCode.SUCCESS;
            }

            Application.EnableVisualStyles();
            FormCreateCache saveForm = new FormCreateCache(miConn, ds, drillholeProject);
            saveForm.Desurvey = arg_Desurvey;
            saveForm.ForceImport = arg_CheckChange;
            saveForm.PrevalidatedProject = arg_PreValidatedProject;
            saveForm.ProjectName = arg_ProjectName;

            WindowWrapper msWin = new WindowWrapper(miConn.GetMainWindow());
            NativeWIN32.RECT rect = new NativeWIN32.RECT();
            NativeWIN32.GetWindowRect(msWin.Handle, out rect);
            // Aligns the form's bottom-right corner with the main window's: for a window ending at
            // (1600, 900) and a 400 by 200 form, the form is placed at (1200, 700).
            saveForm.Location = new System.Drawing.Point(rect.Right - saveForm.Width, rect.Bottom - saveForm.Height);

            saveForm.Show(msWin);

            Application.Run(saveForm);

            return (int)saveForm.ExitCode;
        }
    }

    /// <summary>
    /// Members are process exit codes numbered from SUCCESS 0 to DOES_NOT_EXIST 5, so reordering
    /// them changes the numbers callers receive.
    /// </summary>
    public enum CacheReturnCode 
    {
	    SUCCESS = 0,
	    IGNORE_ERRORS,
	    REQUIRES_VALIDATION,
	    CANCEL,
	    CRITICAL,
        DOES_NOT_EXIST
    }
}
