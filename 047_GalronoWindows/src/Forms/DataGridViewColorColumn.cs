using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
    /// <summary>
    /// A DataGridView column whose cells show a Color value as a swatch; clicking a cell opens
    /// the colour dialog, and the pick is committed as an edit (CellEndEdit is raised).
    /// </summary>
    public class DataGridViewColorColumn : DataGridViewColumn
    {
        public DataGridViewColorColumn() : base(new DataGridViewColorCell())
        {
            ValueType = typeof(Color);
        }
    }

    public class DataGridViewColorCell : DataGridViewCell, IDataGridViewEditingCell
    {
        private Color _editingColor;

        public override Type ValueType { get { return typeof(Color); } }
        public override Type FormattedValueType { get { return typeof(Color); } }
        public override Type EditType { get { return null; } }

        public object EditingCellFormattedValue
        {
            get { return _editingColor; }
            set { _editingColor = (Color)value; }
        }

        public bool EditingCellValueChanged { get; set; }

        public object GetEditingCellFormattedValue(DataGridViewDataErrorContexts context)
        {
            return _editingColor;
        }

        public void PrepareEditingCellForEdit(bool selectAll)
        {
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            return value is Color ? value : Color.Empty;
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            System.ComponentModel.TypeConverter formattedValueTypeConverter, System.ComponentModel.TypeConverter valueTypeConverter)
        {
            return formattedValue;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            using (Brush back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                graphics.FillRectangle(back, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            if (!(formattedValue is Color) || ((Color)formattedValue).IsEmpty)
                return;
            Rectangle swatch = Rectangle.Inflate(cellBounds, -4, -3);
            swatch.Width--; swatch.Height--;
            using (Brush brush = new SolidBrush((Color)formattedValue))
                graphics.FillRectangle(brush, swatch);
            graphics.DrawRectangle(Pens.Black, swatch);
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            if (DataGridView == null || ReadOnly || e.RowIndex < 0)
                return;
            using (ColorDialog dialog = new ColorDialog())
            {
                object value = GetValue(e.RowIndex);
                if (value is Color)
                    dialog.Color = (Color)value;
                if (dialog.ShowDialog(DataGridView) != DialogResult.OK)
                    return;
                DataGridView.CurrentCell = this;
                if (!DataGridView.BeginEdit(false))
                    return;
                _editingColor = dialog.Color;
                EditingCellValueChanged = true;
                DataGridView.NotifyCurrentCellDirty(true);
                DataGridView.EndEdit();
            }
        }
    }
}
