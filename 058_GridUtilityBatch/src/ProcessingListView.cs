/*
 * A ListView that creates, in order, the five columns the batch rows use: utility, input, output,
 * settings and status, with widths in pixels.
 */
using System.Windows.Forms;

namespace GridUtilityBatch
{
    class ProcessingListView
        : ListView
    {
        public ProcessingListView()
            : base()
        {
            Columns.Add("Utility", 100, HorizontalAlignment.Left);
            Columns.Add("Input", 160, HorizontalAlignment.Left);
            Columns.Add("Output", 160, HorizontalAlignment.Left);
            Columns.Add("Settings", 160, HorizontalAlignment.Left);
            Columns.Add("Status", 260, HorizontalAlignment.Left);
        }
    }
}
