/*
 * Reads one colour pattern from a colour table file through ColorTableRenderer.LoadTab and turns
 * each legend entry built from its rows into a StyleLibraryEntry holding the value, range, pen and
 * brush. A table that does not load gives an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galrono.Drillholes.Downhole.Engine;
using Galrono.Windows.Drillhole;

namespace Galrono.Styles
{
    /// <summary>
    /// The entries of one colour pattern (rows of P_Name) in the drillhole colour table, read by
    /// ColorTableRenderer; a row with a P_From value is a ranged entry.
    /// </summary>
    public static class StyleLibrary
    {
        public static List<StyleLibraryEntry> Load(string colorTablePath, string colorPattern)
        {
            List<StyleLibraryEntry> entries = new List<StyleLibraryEntry>();
            DataTable table = ColorTableRenderer.LoadTab(colorTablePath, colorPattern);
            if (table == null)
                return entries;

            List<Legend.LegendEntry> items = Legend.FromDataTable(table.Rows);
            for (int i = 0; i < items.Count; i++)
            {
                StyleLibraryEntry entry = new StyleLibraryEntry();
                entry.ID = items[i].Value;
                entry.From = items[i].From;
                entry.To = items[i].To;
                // Legend item i is paired with table row i, so this needs FromDataTable to return
                // one item per row, in row order.
                entry.IsRanged = table.Rows[i]["P_From"] != DBNull.Value;
                entry.Pen = items[i].Pen;
                entry.Brush = items[i].Brush;
                entries.Add(entry);
            }
            return entries;
        }
    }

    /// <summary>
    /// A row with a P_From value is IsRanged, and From and To then hold its range.
    /// </summary>
    public class StyleLibraryEntry
    {
        public string ID { get; set; }
        public double From { get; set; }
        public double To { get; set; }
        public bool IsRanged { get; set; }
        public MIPen Pen { get; set; }
        public MIBrush Brush { get; set; }
    }
}
