using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// Settings dialog for one Shift job, or for several at once when combinedEdit is true.
    /// </summary>
    public class ShiftForm : GridUtilityForm
    {
        private TextBox textBoxShiftX = new TextBox();
        private TextBox textBoxShiftY = new TextBox();

        public ShiftForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex,
                         string sGridSaveFilter, int nGridSaveDefaultIndex)
            : base("Shift", combinedEdit, nGridEngine, sGridOpenFilter, nGridOpenAllFormatsIndex, sGridSaveFilter, nGridSaveDefaultIndex)
        {
            AddRow("Shift X:", textBoxShiftX);
            AddRow("Shift Y:", textBoxShiftY);
            FinishLayout();
        }

        public void SetProps(ShiftProperties props)
        {
            SetFiles(props, props.sOutputGridFile, props.sOutputFormat);
            textBoxShiftX.Text = props.dShiftX.ToString();
            textBoxShiftY.Text = props.dShiftY.ToString();
        }

        public void GetProps(ref ShiftProperties props)
        {
            GetFiles(props, ref props.sOutputGridFile, ref props.sOutputFormat);
            // The text is parsed with the current culture, matching ToString in SetProps.
            props.dShiftX = double.Parse(textBoxShiftX.Text);
            props.dShiftY = double.Parse(textBoxShiftY.Text);
        }

        protected override bool IsValid()
        {
            double d;
            // && stops at the first failing box, so Shift Y is not read while Shift X is bad.
            return ReadDouble(textBoxShiftX, "Shift X", out d) && ReadDouble(textBoxShiftY, "Shift Y", out d);
        }
    }
}
