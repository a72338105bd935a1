/*
 * Calendar cell for time-only values, shown with the long time T format. In the editor, the base
 * setup is followed by switching the picker to the culture's first T pattern with the up-down
 * spinner, so no drop-down calendar appears.
 */
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace TableValidator.General
{
    // Cell that is displayed as a DateTimePicker control
    public class TimeCell : CalendarCell
    {
        public TimeCell()
        {
            // Use the long time format.
            this.Style.Format = "T";
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            CalendarEditingControl ctl = DataGridView.EditingControl as CalendarEditingControl;
            // This Time format is replaced by Custom in the next step; only the custom pattern and
            // the spinner remain in effect.
            ctl.Format = DateTimePickerFormat.Time;

            ctl.Format = DateTimePickerFormat.Custom;
            ctl.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('T').First();
            ctl.ShowUpDown = true;
        }
    }
}
