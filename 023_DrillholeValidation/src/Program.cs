/*
 * Opens the project validation form for the project named on the command line and, when asked to,
 * builds that project's import after the form closes. CreateForm reads the arguments, and Main
 * checks the form's result only after Application.Run returns.
 */
using System;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.Desurvey;
using Galrono.Windows.Forms;

namespace DrillholeValidation
{
    public static class Program
    {
        /// <summary>
        /// Started by ValidationEngine.RunProjectValidation as: DrillholeValidation.exe -project "name" [-triggerImport].
        /// With -triggerImport a validation that passes goes on to build the project's cache.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FormProjectValidation form = CreateForm(args);
            Application.Run(form);
            // The import runs only when the flag was given and the form closed with OK.
            if (form.TriggerImport && form.DialogResult == DialogResult.OK)
                ImportEngine.RunImportProjectUtility(form.ProjectName, true, true, true);
        }

        public static FormProjectValidation CreateForm(string[] args)
        {
            Arguments arguments = new Arguments(args);
            FormProjectValidation form = new FormProjectValidation(MIConnection.Instance);
            form.ProjectName = arguments["project"];
            // Only whether the flag is present counts. Any value given with it is ignored.
            form.TriggerImport = arguments["triggerImport"] != null;
            return form;
        }
    }
}
