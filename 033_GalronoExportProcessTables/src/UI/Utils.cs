/*
 * Extension methods that colour DataGridView cells: read-only cells take the grid's background
 * colour, while editable cells, and any cell passed to SetBlueBackColour, get the
 * GradientInactiveCaption system colour.
 */
using System.Windows.Forms;
using static System.Math;
using PointF = System.Drawing.PointF;
using Color = System.Drawing.Color;
using System.Drawing;

namespace Galrono.Export.ProcessTables.UI
{
    public static class Utils
    {
        public static void FormatCell(this DataGridViewCell cell)
        {
            if (cell.ReadOnly)
            {
                cell.Style.BackColor = cell.DataGridView.BackgroundColor;
                // Returning here keeps the editable colour below from overwriting the read-only
                // one.
                return;
            }
            cell.Style.BackColor = Color.FromKnownColor(KnownColor.GradientInactiveCaption);
        }

        public static void SetBlueBackColour(this DataGridViewCell cell)
        {
            cell.Style.BackColor = Color.FromKnownColor(KnownColor.GradientInactiveCaption);
        }
    }
}
