/*
 * Grid text cell whose mode decides both how it is shown and which editor it uses. Values are
 * always stored as strings. In a date or time mode, the stored text is parsed again on each
 * display and formatted with the cell's Style.Format, and a DateTimePicker-based editor is used.
 * GeneralString mode shows the text as it is and edits it in a plain text box. Setting mode
 * updates Style.Format. Starting an edit swaps in the culture's concrete pattern, so the grid text
 * matches what the picker shows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace TableValidator.General
{
    internal class GeneralCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Starts as GeneralString, the enum's zero value, until mode is set.
        /// </summary>
        private CellMode _mode;
        public enum CellMode
        {
            GeneralString = 0,
            Date = 1,
            Time = 2,
            DateTime = 3
        }
        public GeneralCell()
        {
            // Use the short date format.
            this.Style.Format = "d";
        }

        /// <summary>
        /// Returns an empty string for null. GeneralString returns ToString(). The other modes
        /// parse the text again and format it with Style.Format, and text that does not parse,
        /// DBNull included, shows as empty.
        /// </summary>
        protected override object GetFormattedValue(object value,
        int rowIndex, ref DataGridViewCellStyle cellStyle,
        TypeConverter valueTypeConverter,
        TypeConverter formattedValueTypeConverter,
        DataGridViewDataErrorContexts context)
        {
            if (value == null)
            {
                return string.Empty;
            }
            else if (this.mode == CellMode.GeneralString)
            {
                return value != null ? value.ToString() : string.Empty;
            }
            else
            {
                DateTime time;
                if (DateTime.TryParse(value.ToString(), out time))
                    return time.ToString(this.Style.Format);
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Setting GeneralString leaves Style.Format as it was, which is "d" from the constructor
        /// unless another mode changed it.
        /// </summary>
        public CellMode mode
        {
            get { return this._mode; }
            set
            {
                this._mode = value;
                switch (value)
                {
                    case CellMode.GeneralString:
                        break;
                    case CellMode.Date:
                        this.Style.Format = "d";
                        break;
                    case CellMode.Time:
                        this.Style.Format = "T";
                        break;
                    case CellMode.DateTime:
                        this.Style.Format = "G";
                        break;
                }
            }
        }

        private void updateCellFormat()
        {
            if (this.Value != DBNull.Value || !String.IsNullOrEmpty(this.Value.ToString()))
            {
                this.Value = ((DateTime)this.DefaultNewRowValue).ToString(this.Style.Format);
            }
        }

        /// <summary>
        /// The editor type comes from EditType, which depends on mode, so the branch below follows
        /// the mode that was in force when editing began.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            if (DataGridView.EditingControl.GetType() == typeof(CalendarEditingControl))
            {
                CalendarEditingControl calendarCtl = DataGridView.EditingControl as CalendarEditingControl;
                calendarCtl.Format = DateTimePickerFormat.Custom;
                switch (this.mode)
                {
                    case CellMode.Date:
                        calendarCtl.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('d').First();
                        // Style.Format becomes the culture's first concrete pattern for each mode,
                        // so later displays use the same pattern the picker shows.
                        this.Style.Format = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('d').First();
                        calendarCtl.ShowUpDown = false;
                        break;
                    case CellMode.Time:
                        calendarCtl.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('T').First();
                        this.Style.Format = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('T').First();
                        // Time mode uses the spinner because a calendar has nothing to pick for a
                        // time.
                        calendarCtl.ShowUpDown = true;
                        break;
                    case CellMode.DateTime:
                        calendarCtl.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('G').First();
                        this.Style.Format = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('G').First();
                        calendarCtl.ShowUpDown = false;
                        break;
                }
                // An empty cell starts at today's midnight, and the cell's Value is written back
                // as text in the picker's custom format, because ValueType is String.
                if (this.Value == null || this.Value == DBNull.Value || String.IsNullOrEmpty(this.Value.ToString()))
                {
                    calendarCtl.Value = (DateTime)this.DefaultNewRowValue;
                    this.Value = ((DateTime)this.DefaultNewRowValue).ToString(calendarCtl.CustomFormat.ToString());
                }
                else
                {
                    // If the stored text does not parse, the picker keeps whatever value it
                    // already had.
                    DateTime time;
                    if (DateTime.TryParse(this.Value.ToString(), out time))
                        calendarCtl.Value = time;
                }
            }
            else
            {
                // In text mode the Value is cast to string, so it is expected to hold a string or
                // DBNull; DBNull shows as an empty box.
                DataGridViewTextBoxEditingControl textboxCtl = DataGridView.EditingControl as DataGridViewTextBoxEditingControl;
                if (this.Value == DBNull.Value)
                    textboxCtl.Text = string.Empty;
                else
                    textboxCtl.Text = (string)this.Value;
            }
        }

        // Needed to enable the correct edit control.
        public override Type EditType
        {
            // Mode must be set before an edit starts, because the grid builds its editor from this
            // type.
            get
            {
                if (mode == CellMode.GeneralString)
                    return typeof(DataGridViewTextBoxEditingControl);
                else
                    return typeof(CalendarEditingControl);
            }
        }

        /// <summary>
        /// The value is text in every mode, even when it holds a date.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                return typeof(String);
            }
        }

        // Need to specify a new value when adding new entries in the grid...
        public override object DefaultNewRowValue
        {
            // Today's date with the time part cut to midnight.
            get
            {
                DateTime now = DateTime.Now;
                return new DateTime(now.Year, now.Month, now.Day);
            }
        }
    }
}
