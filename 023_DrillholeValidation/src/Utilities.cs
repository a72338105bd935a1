using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galrono;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;

namespace DrillholeValidation
{
    /// <summary>
    /// Helpers shared by the validation wizard, its error report and the collar filter.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Writes the errors as CSV lines (error, table, collar, one-based rows, fix at the tolerance).
        /// Without append the file is started afresh with its header line. False when it cannot be written.
        /// </summary>
        public static bool SaveErrors(IValidationError[] errors, double tolerance, string file, bool append)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(file, append))
                {
                    if (!append)
                        writer.WriteLine("Error,Table,Collar,Rows,Fix");
                    foreach (IValidationError error in errors ?? new IValidationError[0])
                    {
                        string rows = string.Join(" ", (error.Rows ?? new int[0]).Select(r => (r + 1).ToString()));
                        writer.WriteLine(string.Join(",", new[] { error.Name, error.Table, error.Collar, rows, error.FixDescription(tolerance) }.Select(Csv)));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static string Csv(string value)
        {
            value = value ?? string.Empty;
            return value.IndexOfAny(new[] { ',', '"', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Closes the query tables the validation errors opened in the host (named "_E" + ticks by ValidationError.CreateQuery).
        /// </summary>
        public static void CloseOpenedTables(MIConnection mapInfo)
        {
            foreach (string table in mapInfo.GetTableArray())
            {
                if (table.StartsWith("_E") && mapInfo.GetTableType(table) == TableType.Result)
                    mapInfo.CloseTable(table);
            }
        }

        /// <summary>
        /// The hole ids of the host selection when it was made on one of the project's collar tables, else null.
        /// </summary>
        public static string[] GetSelectedCollars(MIConnection mapInfo, MapInfoDrillholeProject project)
        {
            string baseTable = mapInfo.GetSelectionBaseTable();
            if (project.DrillholeCollarTable != null && project.DrillholeCollarTable.Name == baseTable)
                return mapInfo.GetTableFieldValueArray(mapInfo.GetSelectionName(), project[DrillholeCollarFields.HoleID]);
            if (project.CosteanCollarTable != null && project.CosteanCollarTable.Name == baseTable)
                return mapInfo.GetTableFieldValueArray(mapInfo.GetSelectionName(), project[CosteanCollarFields.HoleID]);
            return null;
        }

        /// <summary>
        /// Selects the given names; those missing from the list end up unselected. Null leaves the selection alone.
        /// </summary>
        public static void UpdateInterface_ListBoxSelect(ItemSelect listBox, string[] itemsToSelect)
        {
            if (itemsToSelect == null)
                return;

            listBox.TriggerUnSelectAll();
            foreach (string name in itemsToSelect)
                listBox.SelectItem(name);
        }

        /// <summary>
        /// Shows the error's records in a host browser.
        /// </summary>
        public static void ShowErrorsDetails(MIConnection mapInfo, MapInfoDrillholeProject project, IValidationError error)
        {
            error.Show();
        }
    }
}
