using System;
using System.Drawing;
using System.Windows.Forms;

namespace PicklistManager.UI
{
    /// <summary>
    /// Edits the colour and size of a structure symbol.
    /// </summary>
    public class EditStructuralStyle : Form
    {
        private Button colourBtn;
        private NumericUpDown sizeEdit;

        public EditStructuralStyle()
        {
            Label colourLabel = new Label(), sizeLabel = new Label();
            Button okBtn = new Button(), cancelBtn = new Button();
            colourBtn = new Button();
            sizeEdit = new NumericUpDown();
            colourLabel.Text = Properties.Resources.Colour; colourLabel.SetBounds(12, 16, 70, 18);
            colourBtn.SetBounds(88, 12, 60, 24);
            colourBtn.Click += new EventHandler(colourBtn_Click);
            sizeLabel.Text = Properties.Resources.Size; sizeLabel.SetBounds(12, 48, 70, 18);
            sizeEdit.SetBounds(88, 46, 60, 20);
            // Sizes are limited to 1 through 48.
            sizeEdit.Minimum = 1; sizeEdit.Maximum = 48;
            okBtn.Text = "OK"; okBtn.DialogResult = DialogResult.OK; okBtn.SetBounds(52, 84, 75, 24);
            cancelBtn.Text = "Cancel"; cancelBtn.DialogResult = DialogResult.Cancel; cancelBtn.SetBounds(133, 84, 75, 24);
            Controls.AddRange(new Control[] { colourLabel, colourBtn, sizeLabel, sizeEdit, okBtn, cancelBtn });
            AcceptButton = okBtn; CancelButton = cancelBtn;
            ClientSize = new Size(220, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false; MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit Structural Symbol";
        }

        public Color Colour
        {
            // The colour is kept as the button's back colour, so the button always shows the
            // current choice.
            get { return colourBtn.BackColor; }
            set { colourBtn.BackColor = value; }
        }

        public int SymbolSize
        {
            get { return (int)sizeEdit.Value; }
            // Values outside the range are clamped, because NumericUpDown throws on an
            // out-of-range value; 60 becomes 48 and 0 becomes 1.
            set { sizeEdit.Value = Math.Max(sizeEdit.Minimum, Math.Min(sizeEdit.Maximum, value)); }
        }

        private void colourBtn_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                // The dialog opens on the current colour, and Cancel leaves that colour unchanged.
                dialog.Color = Colour;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Colour = dialog.Color;
            }
        }
    }
}
