using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Galrono.IO.Drillholes;
using Galrono.Windows.Forms;
using System.Globalization;


namespace Galrono.Windows.Drillhole
{
    /// <summary>
    /// This dialog allows editing of the expression used to build a drillhole label.
    /// </summary>
    public partial class FormLabelEditor : Form
    {
        #region Variables

        /// <summary>
        /// A token list that can contain all the term currently available in the
        /// collar file.
        /// </summary>
        private List<string> _columnArray = new List<string>();

        /// <summary>
        /// A list of universal collar terms.
        /// </summary>
        private List<string> _universalArray = new List<string>();

        /// <summary>
        /// The collar table associated with the editor.
        /// </summary>
        private DrillholeTable _collarTable;

        /// <summary>
        /// Used instead of _collarTable when _isTrench is set.
        /// </summary>
        private DrillholeTable _trenchCollarTable;


        /// <summary>
        /// Selects which collar table supplies the column tokens.
        /// </summary>
        private bool _isTrench;

        /// <summary>
        /// Indicates that these are from the bottom view.
        /// </summary>
        private bool _bottomLabel;
        #endregion

        #region Constructor

        /// <summary>
        /// Initialize a new instance of the FormLabelEditor class.
        /// </summary>
        public FormLabelEditor()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Perform now to load once layout is active and visiable.
        /// </summary>
        /// <param name="sender">The object which sends this event.</param>
        /// <param name="e">The event arguemnt that contains the event data.</param>
        private void FormLabelEditor_Load(object sender, EventArgs e)
        {
            // Build the column tokens from the collar table.
            if (!_isTrench)
            {
                // The table chosen by IsTrench must be assigned before the form loads. The other
                // table may stay unset.
                foreach (string column in _collarTable.FieldNames)
                {
                    // For example, column "HOLE_ID" becomes "{HOLE_ID}"; the doubled braces in the
                    // template are literal braces.
                    _columnArray.Add(string.Format(COLUMN_TEMPLATE, column));
                }
            }
            else
            {
                foreach (string column in _trenchCollarTable.FieldNames)
                {
                    _columnArray.Add(string.Format(COLUMN_TEMPLATE, column));
                }
            }
            // Universal tokens are wrapped in brackets, for example "[HOLE_NAME]". The combo box
            // lists them in this order.
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "HOLE_NAME"));
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "HOLE_COLLAR_EAST"));
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "HOLE_COLLAR_NORTH"));
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "HOLE_COLLAR_RL"));
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "HOLE_TOTAL_DEPTH"));
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "HOLE_COLLAR_AZIMUTH"));
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "HOLE_COLLAR_DIP"));
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "DEPTH_UNITS"));
            _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "UNITS"));
            if (_bottomLabel)
            {
                // The DEPTH token is offered only for bottom labels.
                _universalArray.Add(string.Format(UNIVERSAL_TEMPLATE, "DEPTH"));
            }
            // This must run after both token lists are filled, because it adds one highlight
            // descriptor per token.
            SetupToken(expressionText);

            // Populate the combo boxes.
            comboBoxColumns.Items.Add(Resource.LabelAddColumn); // Place holder.
            // The placeholder takes index 0, so token items start at index 1.
            comboBoxColumns.Items.AddRange(_columnArray.ToArray());
            // Setting index 0 raises SelectedIndexChanged, which the handler ignores.
            comboBoxColumns.SelectedIndex = 0;

            comboBoxUniversal.Items.Add(Resource.LabelAddUniversal); // Place holder.
            comboBoxUniversal.Items.AddRange(_universalArray.ToArray());
            comboBoxUniversal.SelectedIndex = 0;
        }

        /// <summary>
        /// Handle column combo box selection event, so when an item 
        /// is selected, the text is appened to the current cursor location.
        /// </summary>
        /// <param name="sender">The object which sends this event.</param>
        /// <param name="e">The event arguemnt that contains the event data.</param>
        private void comboBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Append the values as the selected index changed.
            // Ignore place holder, which is index 0.
            if (comboBoxColumns.SelectedIndex > 0)
            {
                // Resetting the index to 0 below re-enters this handler, which then does nothing.
                // It also lets the same item be chosen again.
                string column = (string)comboBoxColumns.SelectedItem;
                InsertText(expressionText, column);

                // Reset selection.
                comboBoxColumns.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handle universal combo box selection event, so when an item 
        /// is selected, the text is appened to the current cursor location.
        /// </summary>
        /// <param name="sender">The object which sends this event.</param>
        /// <param name="e">The event arguemnt that contains the event data.</param>
        private void comboBoxUniversal_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Append the values as the selected index changed.
            // Ignore place holder, which is index 0.
            if (comboBoxUniversal.SelectedIndex > 0)
            {
                // Same pattern as the column combo box: the reset to index 0 re-enters the handler
                // harmlessly.
                string universal = (string)comboBoxUniversal.SelectedItem;
                InsertText(expressionText, universal);

                // Reset selection.
                comboBoxUniversal.SelectedIndex = 0;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Setup syntax highlighting by building descriptors
        /// table which is used for referencing column names.
        /// </summary>
        /// <param name="control">The SyntaxHighlightingTextBox target.</param>
        private void SetupToken(SyntaxHighlightingTextBox control)
        {
            string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            
            control.CaseSensitive = false;
            control.Seperators.Add(' ');
            control.Seperators.Add('\r');
            control.Seperators.Add('\n');
            // The list separator depends on the culture, for example ',' or ';'; only its first
            // character is used.
            control.Seperators.Add(listSeparator[0]);
            control.Seperators.Add('(');
            control.Seperators.Add(')');
            control.Seperators.Add('[');
            control.Seperators.Add(']');

            // Setup auto completing .
            control.FilterAutoComplete = true;

            // Setup highlighting.
            control.HighlightDescriptors.Add(new HighlightDescriptor("{", "}", Color.Green, null, DescriptorType.Boundary, DescriptorRecognition.Inclusive, false));
            control.HighlightDescriptors.Add(new HighlightDescriptor("[", "]", Color.Blue, null, DescriptorType.Boundary, DescriptorRecognition.Inclusive, false));

            foreach (string column in _columnArray)
            {
                // Each column token is highlighted green as exact text, matching the column combo
                // box colour.
                control.HighlightDescriptors.Add(new HighlightDescriptor(column, Color.Green, null, DescriptorType.Text, DescriptorRecognition.Exclusive, true));
            }

            foreach (string universal in _universalArray)
            {
                // Universal tokens are highlighted blue, matching the universal combo box colour.
                control.HighlightDescriptors.Add(new HighlightDescriptor(universal, Color.Blue, null, DescriptorType.Text, DescriptorRecognition.Exclusive, true));
            }
        }

        /// <summary>
        /// Insert text at the focused cursor position.
        /// If the current cursor is located inside a column token, the token is replaced.
        /// </summary>
        /// <param name="control">The SyntaxHighlightingTextBox target.</param>
        /// <param name="newText">The new text to insert or replace.</param>
        private void InsertText(SyntaxHighlightingTextBox control, string newText)
        {
            // The original selection is kept so it can be restored when no token surrounds it.
            int start = control.SelectionStart;
            int length = control.SelectionLength;

            // Check to see if we are inside a token, so
            // we can do a replace instead of an insert.
            // ex.  [FROM_DEPTH], we want to replace this column
            // with a new column definition.
            if (length > 0 && start > 0)
            {
                // Select the selection text plus surronding tokenizers.
                control.SelectionStart = start - 1;
                // Widen the selection by one character on each side so the enclosing delimiters
                // can be checked. For example, with "[DEPTH]" at index 10 and "DEPTH" selected
                // (start 11, length 5), the selection becomes start 10, length 7. The start > 0
                // test keeps start - 1 from going negative.
                control.SelectionLength = length + 2;

                // If we selected text without the token indictors, then
                // we want to delete the current selection and just insert
                // the new text case.
                if ((control.SelectedText[0] == '[' && control.SelectedText[control.SelectedText.Length - 1] == ']')
                    || (control.SelectedText[0] == '{' && control.SelectedText[control.SelectedText.Length - 1] == '}'))
                {
                    // Only the delimited token is removed here; the new token is written in its
                    // place further down.
                    control.SelectedText = "";
                }
                else if (control.SelectedText[0] == '"' && control.SelectedText[control.SelectedText.Length - 1] == '"')
                {
                    // Replace existing column expression with the new expression
                    // and also change the double quotes to [] indicators.
                    control.SelectedText = "";
                    // A quoted token keeps its quotes, so brackets in the new token become quotes.
                    // Column tokens use braces, so only universal tokens are changed here.
                    newText = newText.Replace('[', '"');
                    newText = newText.Replace(']', '"');
                }
                else
                {
                    // Restore the selection to what it was before.
                    control.SelectionStart = start;
                    // The delimiters did not match, so only the user's original selection is
                    // replaced.
                    control.SelectionLength = length;
                }
            }
            
            // With no selection this inserts at the caret; otherwise it replaces the selected
            // text.
            control.SelectedText = newText;
            // Focus goes back to the text box so typing can continue after choosing from a
            // drop-down.
            this.ActiveControl = control;
        }


        /// <summary>
        /// Switch automatic completion of the expression on or off.
        /// </summary>
        /// <param name="sender">The object which sends this event.</param>
        /// <param name="e">The event arguemnt that contains the event data.</param>
        private void checkBoxAutoComplete_CheckedChanged(object sender, EventArgs e)
        {
            // Set the checked flag.
            expressionText.AlwaysAutoComplete = checkBoxAutoComplete.Checked;
        }
        #endregion
    }
}
