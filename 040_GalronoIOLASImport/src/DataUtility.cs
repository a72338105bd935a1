using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Galrono.Core.MIController;
using Galrono.IO.LASImport.Properties;

namespace Galrono.IO.LASImport
{
    /// <summary>
    /// Builds the in-memory tables of an import and checks hole IDs.
    /// </summary>
    public static class DataUtility
    {
        /// <summary>
        /// Append: an empty copy of the project's downhole table. New: hole ID (text, 254), depth
        /// from and depth to (float) under the template's aliases or WellID/From/To, then one column
        /// per template from field, "Character" ones as text of the field's size, the rest float.
        /// </summary>
        public static DataTable GetDownholeDataStore(ITemplate template, DrillholeProject drillholeProject, GalronoConnection mapInfo)
        {
            DataTable table = null;
            if (template.ModeType == TemplateType.Append)
            {
                if (drillholeProject.DownholeTable != null)
                    table = new MIDataTableReader(drillholeProject.DownholeTable).CreateDataTableBasedOnTable();
            }
            else
            {
                ImportOptions options = template.ImportOptions;
                table = new DataTable(drillholeProject.NewTableName);
                table.Locale = CultureInfo.InvariantCulture;
                table.Columns.Add(string.IsNullOrEmpty(options.WellIDAlias) ? "WellID" : options.WellIDAlias, typeof(string)).MaxLength = 254;
                table.Columns.Add(string.IsNullOrEmpty(options.DepthFromAlias) ? "From" : options.DepthFromAlias, typeof(double));
                table.Columns.Add(string.IsNullOrEmpty(options.DepthToAlias) ? "To" : options.DepthToAlias, typeof(double));
                foreach (IField field in template.FromFields)
                {
                    if (string.Compare(field.DataType, "Character", true) == 0)
                        table.Columns.Add(field.Name, typeof(string)).MaxLength = Convert.ToInt32(field.Size);
                    else
                        table.Columns.Add(field.Name, typeof(double));
                }
            }
            if (table == null)
                throw new ImportException(Resources.IMPORT_UNABLE_TO_CREATE_DATASTORE);
            return table;
        }

        /// <summary>
        /// A Well or Parameter table: Hole_ID, Name, Unit, Value, Description, all text of 254.
        /// </summary>
        public static DataTable CreateLASDatastore(string name)
        {
            var table = new DataTable(name);
            foreach (string column in new[] { "Hole_ID", "Name", "Unit", "Value", "Description" })
                table.Columns.Add(column, typeof(string)).MaxLength = 254;
            return table;
        }

        /// <summary>
        /// The value of the well information item (WELL, UWI or API) named by wellId, ignoring
        /// case; null when the file has none.
        /// </summary>
        public static string GetHoleIdValue(Dictionary<string, string> wellHoleId, string wellId)
        {
            return wellHoleId == null ? null : wellHoleId.Where(x => string.Compare(x.Key, wellId, true) == 0).Select(x => x.Value).FirstOrDefault();
        }

        /// <summary>
        /// A hole ID must be non-empty and no longer than the hole ID column.
        /// </summary>
        public static bool ValidateHoleID(string holeID, int maxLength, out string error)
        {
            error = string.Empty;
            if (string.IsNullOrEmpty(holeID) || holeID.Length > maxLength)
            {
                error = string.Format(Resources.HOLE_ID_ERROR, holeID, maxLength);
                return false;
            }
            return true;
        }
    }
}
