using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace windowAnimator
{
    /// <summary>
    /// Picks a date field and an optional start and end date; an unticked date leaves that end
    /// of the range open.
    /// </summary>
    public class FormSubset : Form
    {
        private readonly ComboBox _fieldCombo = new ComboBox();
        private readonly DateTimePicker _startPicker = new DateTimePicker();
        private readonly DateTimePicker _endPicker = new DateTimePicker();

        public FormSubset()
        {
            Text = "Subset";
            ClientSize = new System.Drawing.Size(300, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label field = new Label { Text = "Field:" };
            field.SetBounds(10, 14, 70, 20);
            Label start = new Label { Text = "From:" };
            start.SetBounds(10, 44, 70, 20);
            Label end = new Label { Text = "To:" };
            end.SetBounds(10, 74, 70, 20);
            _fieldCombo.SetBounds(85, 10, 205, 24);
            _fieldCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _startPicker.SetBounds(85, 40, 205, 24);
            _endPicker.SetBounds(85, 70, 205, 24);
            // An unticked date means that end of the range is open, so both start unticked.
            _startPicker.ShowCheckBox = _endPicker.ShowCheckBox = true;
            _startPicker.Format = _endPicker.Format = DateTimePickerFormat.Short;
            _startPicker.Checked = _endPicker.Checked = false;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(130, 112, 75, 26);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(215, 112, 75, 26);
            Controls.AddRange(new Control[] { field, start, end, _fieldCombo, _startPicker, _endPicker, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public List<DataColumn> FieldList
        {
            set
            {
                _fieldCombo.Items.Clear();
                foreach (DataColumn column in value)
                    _fieldCombo.Items.Add(column);
                // DisplayMember makes the list show each column's ColumnName while the items stay
                // DataColumn objects.
                _fieldCombo.DisplayMember = "ColumnName";
                if (_fieldCombo.Items.Count > 0)
                    _fieldCombo.SelectedIndex = 0;
            }
        }

        public FieldDateRange DateRange
        {
            get
            {
                DataColumn column = _fieldCombo.SelectedItem as DataColumn;
                // With no field chosen, the result is a default FieldDateRange.
                if (column == null)
                    return new FieldDateRange();
                // Times are dropped with .Date. An open start becomes DateTime.MinValue and an
                // open end DateTime.MaxValue.
                return new FieldDateRange(column,
                    _startPicker.Checked ? _startPicker.Value.Date : DateTime.MinValue,
                    _endPicker.Checked ? _endPicker.Value.Date : DateTime.MaxValue);
            }
            set
            {
                // A null range, or one with no field, leaves the form as it is.
                if (value == null || value.RangeField == null)
                    return;
                // DataColumn does not override Equals, so the same column instance must be in the
                // list for it to be selected.
                _fieldCombo.SelectedItem = value.RangeField;
                // MinValue or MaxValue at either end means open. Values are only assigned when
                // ticked, since the picker rejects dates outside its own minimum and maximum.
                _startPicker.Checked = value.StartDate != DateTime.MinValue && value.StartDate != DateTime.MaxValue;
                if (_startPicker.Checked)
                    _startPicker.Value = value.StartDate;
                _endPicker.Checked = value.EndDate != DateTime.MinValue && value.EndDate != DateTime.MaxValue;
                if (_endPicker.Checked)
                    _endPicker.Value = value.EndDate;
            }
        }
    }
}
