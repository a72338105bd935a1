using System;
using System.Windows.Forms;

namespace TableValidator.General
{
    /// <summary>
    /// Column that hosts CalendarCell, or a subclass such as DateTimeCell or TimeCell, passed as
    /// the template.
    /// </summary>
    public class CalendarColumn : DataGridViewColumn
    {
        public CalendarColumn()
            : base(new CalendarCell())
        { }

        public CalendarColumn(DataGridViewCell template)
            : base(template)
        { }

        // The CellTemplate must be a CalendarCell,
        // otherwise an exception is thrown when
        // a new row is created.
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // Null is let through to the base; any cell that is not a CalendarCell or a
                // subclass of it is rejected.
                if (value != null && !typeof(CalendarCell).IsAssignableFrom(value.GetType()))
                {
                    throw new InvalidCastException("Must be a CalendarCell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
