/*
 * Grid column whose default cell template is GeneralCell. It also accepts any other text-box cell
 * as a template.
 */
using System;
using System.Windows.Forms;

namespace TableValidator.General
{
    public class GeneralColumn : DataGridViewColumn
    {
        public GeneralColumn()
            : base(new GeneralCell())
        { }

        public GeneralColumn(DataGridViewCell template)
            : base(template)
        { }

        // The CellTemplate must be a DataGridViewTextBoxCell,
        // otherwise an exception is thrown when
        // a new row is created.
        public override DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            // Null, or any DataGridViewTextBoxCell or subclass such as GeneralCell or
            // CalendarCell, is accepted. Anything else throws InvalidCastException before the
            // template is changed.
            set
            {
                if (value != null && !typeof(DataGridViewTextBoxCell).IsAssignableFrom(value.GetType()))
                {
                    throw new InvalidCastException("Must be a DataGridViewTextBoxCell");
                }
                base.CellTemplate = value;
            }
        }
    }
}
