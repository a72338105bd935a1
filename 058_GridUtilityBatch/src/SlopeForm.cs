using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// Settings dialog for one Slope job, or for several at once when combinedEdit is true.
    /// </summary>
    public class SlopeForm : GridUtilityForm
    {
        private TextBox textBoxScale = new TextBox();
        private ComboBox comboBoxOutputType = new ComboBox();
        private ComboBox comboBoxOutputUnits = new ComboBox();

        public SlopeForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex,
                         string sGridSaveFilter, int nGridSaveDefaultIndex)
            : base("Slope", combinedEdit, nGridEngine, sGridOpenFilter, nGridOpenAllFormatsIndex, sGridSaveFilter, nGridSaveDefaultIndex)
        {
            AddRow("Precondition scale:", textBoxScale);
            AddRow("Output:", comboBoxOutputType);
            AddRow("Units:", comboBoxOutputUnits);
            comboBoxOutputType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxOutputType.Items.AddRange(new object[] { "Slope", "Aspect" });
            comboBoxOutputUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxOutputUnits.Items.AddRange(new object[] { "Degrees", "Percent" });
            FinishLayout();
        }

        public void SetProps(SlopeProperties props)
        {
            SetFiles(props, props.sOutputGridFile, props.sOutputFormat);
            textBoxScale.Text = props.fPreConditionScale.ToString();
            // Indices follow SlopeProperties: 0 is slope and 1 is aspect.
            comboBoxOutputType.SelectedIndex = props.nOutputType;
            // Indices follow SlopeProperties: 0 is degrees and 1 is percent.
            comboBoxOutputUnits.SelectedIndex = props.nOutputUnits;
        }

        public void GetProps(ref SlopeProperties props)
        {
            GetFiles(props, ref props.sOutputGridFile, ref props.sOutputFormat);
            // IsValid reads the scale as a double, but it is stored as a float. Digits beyond
            // float precision, about seven, are dropped.
            props.fPreConditionScale = float.Parse(textBoxScale.Text);
            props.nOutputType = comboBoxOutputType.SelectedIndex;
            props.nOutputUnits = comboBoxOutputUnits.SelectedIndex;
        }

        protected override bool IsValid()
        {
            double d;
            // The two lists are drop-down only, so only the scale needs checking.
            return ReadDouble(textBoxScale, "Precondition scale", out d);
        }
    }
}
