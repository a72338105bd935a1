/*
 * Dialog for choosing the picture of a point symbol. The combo box lists two fixed entries, then
 * one entry per cached texture. A combo index therefore maps to SymbolIndex by subtracting 2: item
 * 0 gives -2, item 1 gives -1, and item 2 gives texture 0. Load selects the current symbol's item,
 * and only the OK handler writes the choice back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Graphing
{
    public partial class UIEditorPointForm : Form
    {
        ResourceManager _resources = ResourceManager.Instance;
        private UIPointSymbol _symbol = new UIPointSymbol();

        public UIPointSymbol Symbol
        {
            get
            {
                return _symbol;

            }
            set
            {
                _symbol = value;
            }
        }

        public UIEditorPointForm()
        {
            InitializeComponent();
        }

        private void UIEditorPointForm_Load(object sender, EventArgs e)
        {
            // Populate the picture combo box
            pictureDefault.Items.Add(Resource.LabelUseBasePoint);
            pictureDefault.Items.Add(Resource.LabelPointItem);
            for (int i = 0; i < _resources.TextureCount; i++)
            {
                TextureNode node = _resources.GetTextureNode(i);
                pictureDefault.Items.Add(node.Name);
            }

            // For example, SymbolIndex 3 selects item 5, which is the fourth texture.
            pictureDefault.SelectedIndex = _symbol.SymbolIndex + 2;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            _symbol.SymbolIndex = pictureDefault.SelectedIndex - 2;
        }

        /// <summary>
        /// Owner-drawn: texture rows draw the bitmap at the left with the text 16 pixels in; the
        /// two fixed rows draw text only.
        /// </summary>
        private void pictureDefault_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            // Draw the text and image for this index
            // (Make sure the index is not -1 which means add new chart).
            if (e.Index >= 0)
            {
                // pictures start at the third slot
                if (e.Index > 1)
                {
                    int texIndex = e.Index - 2;
                    TextureNode node = _resources.GetTextureNode(texIndex);
                    // The node is null if the texture index lies past the cache; then only the
                    // text is drawn.
                    if (node != null)
                        e.Graphics.DrawImageUnscaled(node.Bitmap, e.Bounds.X + 1, e.Bounds.Y);
                    e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), Font, new SolidBrush(e.ForeColor), e.Bounds.X + 16, e.Bounds.Y);

                }
                else
                {
                    e.Graphics.DrawString(((ComboBox)sender).Items[e.Index].ToString(), Font, new SolidBrush(e.ForeColor), e.Bounds.X, e.Bounds.Y);
                }
            }

            e.DrawFocusRectangle();
        }
    }
}
