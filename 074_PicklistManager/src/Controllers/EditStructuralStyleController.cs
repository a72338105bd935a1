using System;
using System.Drawing;
using System.Windows.Forms;
using PicklistManager.Business;
using PicklistManager.UI;

namespace PicklistManager.Controllers
{
    /// <summary>
    /// Handles the editing of structure styles which continue to
    /// be archaic.
    /// </summary>
    internal class EditStructuralStyleController
    {
        private Object _structureSymbol;
        private Color _symbolColour;
        private int _symbolSize;

        /// <summary>
        /// Gets the colour.
        /// </summary>
        public Color Colour
        {
            get { return _symbolColour; }
        }

        /// <summary>
        /// Gets the size of the symbol.
        /// </summary>
        public int SymbolSize
        {
            get { return _symbolSize; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditStructuralStyleController"/> class.
        /// </summary>
        /// <param name="listItem">The structure StructureStyle.</param>
        internal EditStructuralStyleController(Object listItem)
        {
            _structureSymbol = listItem;
        }

        /// <summary>
        /// Displays the editor and allows the user to modify the properties
        /// of the structures.
        /// </summary>
        internal bool DisplayEditor()
        {
            bool result = false;

            EditStructuralStyle esFrmStructureStyle;
            esFrmStructureStyle = new EditStructuralStyle();
            esFrmStructureStyle.Colour = CurrentStyleColour();
            esFrmStructureStyle.SymbolSize = CurrentStyleSize();

            if (esFrmStructureStyle.ShowDialog() == DialogResult.OK)
            {
                // The values are copied only on OK, so after a cancel Colour and SymbolSize keep
                // their earlier values.
                _symbolColour = esFrmStructureStyle.Colour;
                _symbolSize = esFrmStructureStyle.SymbolSize;
                result = true;
            }
            // A modal form shown with ShowDialog is not disposed on close, so it is disposed here.
            esFrmStructureStyle.Dispose();
            esFrmStructureStyle = null;

            return result;
        }

        /// <summary>
        /// Gets the current color of the styles.
        /// </summary>
        /// <returns></returns>
        private Color CurrentStyleColour()
        {
            Color result = Color.Black;
            try
            {
                int iColor = BindingObject.GetStyleColour(_structureSymbol);
                // Alpha is forced to 255 so the colour is always fully opaque; for example
                // 0x0000FF becomes opaque blue instead of transparent.
                result = Color.FromArgb(255, Color.FromArgb(iColor));
            }
            catch (Exception)
            {
                result = Color.Black;
            }
            return result;
        }

        /// <summary>
        /// Gets the current size of the styles.
        /// </summary>
        /// <returns></returns>
        private int CurrentStyleSize()
        {
            // 12 is used only if reading fails; a style that is not a structure style gives 0, not
            // 12.
            int result = 12;
            try
            {
                result = BindingObject.GetStyleSize(_structureSymbol);
            }
            catch (Exception)
            {
                result = 12;
            }
            return result;
        }
    }
}
