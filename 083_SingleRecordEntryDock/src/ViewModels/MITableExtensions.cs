using System.Globalization;
using Galrono.Core.MIController;

namespace SingleRecordEntryDock.ViewModels
{
    /// <summary>
    /// The table kind query OpenTablesVM asks of MITable (027's MITable has no GetType with these flags).
    /// </summary>
    internal static class MITableExtensions
    {
        /// <summary>
        /// Result: a query/selection table; mappable: a raster/grid (image) table, which holds no records;
        /// system: a temporary table (TableInfo TAB_INFO_TEMP); locked: the table is in use.
        /// </summary>
        internal static bool GetType(this MITable table, out bool isResultTable, out bool isMappableTable, out bool isSystemTable, out bool isLockedTable)
        {
            TableType type = table.TableType;
            isResultTable = type == TableType.Result || type == TableType.Selection;
            isMappableTable = type == TableType.Image;
            isSystemTable = table.Connection.EvalRaw(string.Format(CultureInfo.InvariantCulture, "TableInfo({0}, {1})", table.Name, 7 /*tab_info_temp*/)) == "T";
            isLockedTable = table.IsInUse;
            return true;
        }
    }
}
