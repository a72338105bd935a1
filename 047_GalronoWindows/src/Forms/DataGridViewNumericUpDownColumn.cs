using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A DataGridView column whose cells show a number with DecimalPlaces decimals and are edited
    /// with a NumericUpDown held between Minimum and Maximum.
    /// </summary>
    public class DataGridViewNumericUpDownColumn : DataGridViewColumn
    {
        public DataGridViewNumericUpDownColumn() : base(new DataGridViewNumericUpDownCell())
        {
        }

        private DataGridViewNumericUpDownCell Template
        {
            get { return (DataGridViewNumericUpDownCell)CellTemplate; }
        }

        public int DecimalPlaces
        {
            get { return Template.DecimalPlaces; }
            set { Template.DecimalPlaces = value; SetToCells(c => c.DecimalPlaces = value); }
        }

        public decimal Minimum
        {
            get { return Template.Minimum; }
            set { Template.Minimum = value; SetToCells(c => c.Minimum = value); }
        }

        public decimal Maximum
        {
            get { return Template.Maximum; }
            set { Template.Maximum = value; SetToCells(c => c.Maximum = value); }
        }

        private void SetToCells(Action<DataGridViewNumericUpDownCell> set)
        {
            if (DataGridView == null)
                return;
            foreach (DataGridViewRow row in DataGridView.Rows)
            {
                DataGridViewNumericUpDownCell cell = row.Cells[Index] as DataGridViewNumericUpDownCell;
                if (cell != null)
                    set(cell);
            }
            DataGridView.InvalidateColumn(Index);
        }
    }

    /// <summary>
    /// Derives from DataGridViewCell, not DataGridViewTextBoxCell: Mono's text box cell swaps in
    /// its own text box editing control.
    /// </summary>
    public class DataGridViewNumericUpDownCell : DataGridViewCell
    {
        public int DecimalPlaces { get; set; }
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }

        public DataGridViewNumericUpDownCell()
        {
            Maximum = 100;
        }

        public override object Clone()
        {
            DataGridViewNumericUpDownCell cell = (DataGridViewNumericUpDownCell)base.Clone();
            cell.DecimalPlaces = DecimalPlaces;
            cell.Minimum = Minimum;
            cell.Maximum = Maximum;
            return cell;
        }

        public override Type EditType
        {
            get { return typeof(NumericUpDownEditingControl); }
        }

        public override Type FormattedValueType
        {
            get { return typeof(string); }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            using (Brush back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                graphics.FillRectangle(back, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            TextRenderer.DrawText(graphics, formattedValue as string, cellStyle.Font, Rectangle.Inflate(cellBounds, -2, 0),
                selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            if (value == null || value == DBNull.Value)
                return string.Empty;
            return Convert.ToDecimal(value, CultureInfo.CurrentCulture).ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            NumericUpDown control = (NumericUpDown)DataGridView.EditingControl;
            control.DecimalPlaces = DecimalPlaces;
            control.Minimum = Minimum;
            control.Maximum = Maximum;
            decimal value;
            if (decimal.TryParse(initialFormattedValue as string, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
                control.Value = Math.Max(Minimum, Math.Min(Maximum, value));
        }
    }

    public class NumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public bool RepositionEditingControlOnValueChange { get { return false; } }
        public Cursor EditingPanelCursor { get { return Cursors.Default; } }

        public object EditingControlFormattedValue
        {
            get { return Value.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture); }
            set
            {
                decimal d;
                if (decimal.TryParse(value as string, NumberStyles.Number, CultureInfo.CurrentCulture, out d))
                    Value = Math.Max(Minimum, Math.Min(Maximum, d));
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style)
        {
            Font = style.Font;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right
                || key == Keys.Home || key == Keys.End || !dataGridViewWantsInputKey;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                Select(0, Text.Length);
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditingControlValueChanged = true;
            if (EditingControlDataGridView != null)
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
