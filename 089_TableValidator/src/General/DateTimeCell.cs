/*
 * Calendar cell that shows and edits both date and time. Display uses the general G format. After
 * the base editor setup, the picker's custom format is replaced by the culture's first G pattern,
 * and the spinner is turned off so the drop-down calendar stays available.
 */
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace TableValidator.General
{
    // Cell that is displayed as a DateTimePicker control
    public class DateTimeCell : CalendarCell
    {
        public DateTimeCell()
        {
            // Use the G format.
            this.Style.Format = "G";
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // The base call has already set the picker's value, so only its format is changed
            // here.
            CalendarEditingControl ctl = DataGridView.EditingControl as CalendarEditingControl;

            ctl.Format = DateTimePickerFormat.Custom;
            ctl.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('G').First();
            ctl.ShowUpDown = false;
        }
    }
}
