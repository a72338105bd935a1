using System.Drawing;
using System.Windows.Forms;

namespace DrillholeValidation
{
    /// <summary>
    /// A button column whose buttons show ButtonImage; the grid's CellClick tells the click.
    /// </summary>
    public class DataGridViewImageButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewImageButtonColumn()
        {
            // Every cell added to the column paints the image.
            CellTemplate = new DataGridViewImageButtonCell();
        }

        public Image ButtonImage { get; set; }

        class DataGridViewImageButtonCell : DataGridViewButtonCell
        {
            protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
                DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {
                // Passing a null formattedValue draws the button without text, so only the image
                // shows on it.
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, null, errorText, cellStyle, advancedBorderStyle, paintParts);
                Image image = OwningColumn is DataGridViewImageButtonColumn ? ((DataGridViewImageButtonColumn)OwningColumn).ButtonImage : null;
                if (image != null)
                    graphics.DrawImage(image, cellBounds.X + (cellBounds.Width - image.Width) / 2, cellBounds.Y + (cellBounds.Height - image.Height) / 2, image.Width, image.Height);
            }
        }
    }
}
