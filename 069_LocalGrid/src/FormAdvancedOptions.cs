/*
 * Shows a dialog that edits a private copy of the advanced numbering options. The constructor
 * copies the caller's values into that copy, and the Load event puts them into the controls.
 * Validating handlers check the numeric boxes through two shared helpers, and each helper sets or
 * clears an error-provider message. When OK is clicked, all enabled, visible children are
 * validated again, and only then is the text parsed back into the copy, which callers read through
 * Options.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace LocalGrid
{
    public partial class FormAdvancedOptions : Form
    {
        /// <summary>
        /// The dialog's own copy, changed only by okButton_Click after validation succeeds.
        /// </summary>
        AdvancedOptions _options;

        public FormAdvancedOptions(AdvancedOptions options)
        {
            InitializeComponent();

            // Don't set this.options or else we create a reference to
            // the arg, and cancel will not be able to restore 
            // the _options.  Create a copy instead.
            _options = new AdvancedOptions();
            // Fields are copied one at a time. A field added to AdvancedOptions must also be added
            // here, in the Load handler and in okButton_Click, or it keeps whatever new
            // AdvancedOptions() gives it.
            _options.FirstLineNumber = options.FirstLineNumber;
            _options.FirstPegNumber = options.FirstPegNumber;
            _options.PegNumberIncrement = options.PegNumberIncrement;
            _options.Offset = options.Offset;
            _options.PegNumberPrefix = options.PegNumberPrefix;
            _options.PegNumberSuffix = options.PegNumberSuffix;
            _options.PegNumberUpDown = options.PegNumberUpDown;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only accept the click if all fields are valid.
            if ( ! this.ValidateChildren(ValidationConstraints.Enabled | ValidationConstraints.Visible) )
            {
                // Reset the DialogResult so the form stays open, then return.
                this.DialogResult = DialogResult.None;
                // Returning here is required because int.Parse and double.Parse below would throw
                // on the text that failed validation.
                return;
            }

            // Update the _options from the form (assuming the data is valid).
            _options.FirstLineNumber = int.Parse(this.textBox1stLineNo.Text);
            _options.FirstPegNumber = int.Parse(this.textBox1stPegNo.Text);
            _options.PegNumberIncrement = int.Parse(this.textBoxpegNoIncrement.Text);
            // Both the TryParse check and the ToString call in the Load handler use the current
            // culture, so the formats they expect and produce agree.
            _options.Offset = double.Parse(this.textBoxOffset.Text);
            _options.PegNumberPrefix = this.textBoxPegNoPrefix.Text;
            _options.PegNumberSuffix = this.textBoxPegNoSuffix.Text;
            _options.PegNumberUpDown = this.checkBoxPegNumberUpDown.Checked;
        }

        /// <summary>
        /// After OK this holds the parsed control values. After Cancel it still holds the values
        /// copied in the constructor.
        /// </summary>
        public AdvancedOptions Options { get { return _options; } }


        // Returns true if textbox contains a positive integer and updates the
        // error provider for the textbox with the appropriate message.
        private bool ValidateControlAsPositiveInteger(Control textbox, Control label, String name)
        {
            bool isValid = false;
            String error = String.Empty;

            // Checks run in order and the first failure sets the message: "" is missing a value,
            // "abc" is not an integer, "0" or "-3" is not positive, and "5" is valid with an empty
            // error.
            if (textbox.Text.Length < 1)
            {
                error = String.Format(Resource.ErrorMustHaveAValue, name);
            }
            else
            {
                int answer;
                if (!int.TryParse(textbox.Text, out answer))
                {
                    error = String.Format(Resource.ErrorMustBeAInteger, name);
                }
                else if (answer <= 0)
                {
                    error = String.Format(Resource.ErrorMustBeAPositiveInteger, name);
                }
                else
                {
                    isValid = true;
                }
            }

            // Setting an empty string clears an icon left by an earlier failed check, so the
            // provider matches the latest text.
            errorProviderAdvancedOptions.SetError(textbox, error);
            return isValid;
        }// ValidateControlAsPositiveInteger


        // Returns true if textbox contains a floating point number and updates the
        // error provider for the textbox with the appropriate message.
        private bool ValidateControlAsDouble(Control textbox, Control label, String name)
        {
            bool isValid = false;
            String error = String.Empty;

            if (textbox.Text.Length < 1)
            {
                error = String.Format(Resource.ErrorMustHaveAValue, name);
            }
            else
            {
                double answer;
                // Unlike the integer check, any parseable number passes here, including zero and
                // negatives.
                if (!double.TryParse(textbox.Text, out answer))
                {
                    error = String.Format(Resource.ErrorMustBeANumber, name);
                }
                else
                {
                    isValid = true;
                }
            }
            errorProviderAdvancedOptions.SetError(textbox, error);
            return isValid;
        }// ValidateControlAsDouble


        private void textBox1stLineNo_Validating(object sender, CancelEventArgs e)
        {
            // Setting Cancel keeps focus in this box until the text is a positive integer. The
            // label's text serves as the field name in the message.
            e.Cancel = ! this.ValidateControlAsPositiveInteger
                (this.textBox1stLineNo, this.label1stLineNo, this.label1stLineNo.Text);
        }// textBox1stLineNo_Validating


        private void textBox1stPegNo_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !this.ValidateControlAsPositiveInteger
                (this.textBox1stPegNo, this.label1stPegNo, this.label1stPegNo.Text);
        }// textBox1stPegNo_Validating


        private void textBoxpegNoIncrement_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !this.ValidateControlAsPositiveInteger
                (this.textBoxpegNoIncrement, this.labelPegNoIncrement, this.labelPegNoIncrement.Text);
        }// textBoxpegNoIncrement_Validating

        /// <summary>
        /// Offset accepts any number, so it uses the double check rather than the positive-integer
        /// one.
        /// </summary>
        private void textBoxOffset_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = !this.ValidateControlAsDouble
                (this.textBoxOffset, this.labelOffset, this.labelOffset.Text);
        }// textBoxOffset_Validating

        private void FormAdvancedOptions_Load(object sender, EventArgs e)
        {
            // Filling the controls from the copy in Load means the first validation runs against
            // these starting values.
            this.textBox1stLineNo.Text = _options.FirstLineNumber.ToString();
            this.textBox1stPegNo.Text = _options.FirstPegNumber.ToString();
            this.textBoxpegNoIncrement.Text = _options.PegNumberIncrement.ToString();
            this.textBoxOffset.Text = _options.Offset.ToString();
            this.textBoxPegNoPrefix.Text = _options.PegNumberPrefix;
            this.textBoxPegNoSuffix.Text = _options.PegNumberSuffix;
            this.checkBoxPegNumberUpDown.Checked = _options.PegNumberUpDown;
        }
    }
}
