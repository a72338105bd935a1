using System;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;


namespace TableValidator.General
{
    /// <summary>
    /// Grid cell whose value is a DateTime edited through CalendarEditingControl; new cells show
    /// the short date pattern "d".
    /// </summary>
    public class CalendarCell : DataGridViewTextBoxCell
    {

        public static Boolean doOnce = true;
        public CalendarCell()
        {
            // Use the short date format.
            this.Style.Format = "d";
        }


        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            try
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                CalendarEditingControl ctl = DataGridView.EditingControl as CalendarEditingControl;
                // Set the value of the editing control to the current cell value.

                if (Value == DBNull.Value)
                {
                    // An empty cell takes today's date at midnight, and that date is written back
                    // into the cell so the picker and the stored value agree.
                    ctl.Value = (DateTime)DefaultNewRowValue;
                    // CanDo is cleared around the write-back so code that checks it can tell this
                    // assignment apart from a user edit; it is set true again right after.
                    Semaphore.CanDo = false;
                    this.Value = ctl.Value;
                    Semaphore.CanDo = true;
                }
                else
                {
                    // The cast throws if the stored value is not a DateTime; any exception here is
                    // caught below and the control keeps whatever it had.
                    ctl.Value = (DateTime)this.Value;
                }
                // With the ShowUpDown property set to true (below), this causes a graphical problem as the calendar appears
                // when in TimeSpan mode. This resolves it...
                ctl.Format = DateTimePickerFormat.Custom;
                // The first short date pattern of the current culture, so the picker shows the
                // same layout as the formatted cell.
                ctl.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('d').First();
                ctl.ShowUpDown = true;
                ctl.ShowUpDown = false;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

        }

        // Needed to enable the correct edit control.
        public override Type EditType
        {
            get
            {
                return typeof(CalendarEditingControl);
            }
        }

        // Needed to specify the value type as the Calendar...
        public override Type ValueType
        {
            get
            {
                return typeof(DateTime);
            }
        }

        // Need to specify a new value when adding new entries in the grid...
        public override object DefaultNewRowValue
        {
            get
            {
                DateTime now = DateTime.Now;
                // Only the date part is kept, so a new row gets today at 00:00:00 rather than the
                // current time.
                return new DateTime(now.Year, now.Month, now.Day);
            }
            
        }
    }
}
