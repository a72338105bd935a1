using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// Settings dialog for one Resample job, or for several at once when combinedEdit is true.
    /// </summary>
    public class ResampleForm : GridUtilityForm
    {
        private TextBox textBoxCellSizeX = new TextBox();
        private TextBox textBoxCellSizeY = new TextBox();
        private ComboBox comboBoxInterp = new ComboBox();

        public ResampleForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex,
                            string sGridSaveFilter, int nGridSaveDefaultIndex)
            : base("Resample", combinedEdit, nGridEngine, sGridOpenFilter, nGridOpenAllFormatsIndex, sGridSaveFilter, nGridSaveDefaultIndex)
        {
            AddRow("New cell size X:", textBoxCellSizeX);
            AddRow("New cell size Y:", textBoxCellSizeY);
            AddRow("Interpolation:", comboBoxInterp);
            // Items follow GridUtilityProperties.INTERP_*, so the index is the method.
            comboBoxInterp.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxInterp.Items.AddRange(new object[] { "Bilinear", "Bicubic", "Nearest neighbour" });
            FinishLayout();
        }

        public void SetProps(ResampleProperties props)
        {
            SetFiles(props, props.sOutputGridFile, props.sOutputFormat);
            // ToString and the double.Parse in GetProps both use the current culture, so a value
            // round-trips.
            textBoxCellSizeX.Text = props.dNewCellSizeX.ToString();
            textBoxCellSizeY.Text = props.dNewCellSizeY.ToString();
            // nInterpMethod must be -1 to 2, or setting SelectedIndex throws.
            comboBoxInterp.SelectedIndex = props.nInterpMethod;
        }

        public void GetProps(ref ResampleProperties props)
        {
            GetFiles(props, ref props.sOutputGridFile, ref props.sOutputFormat);
            // Parse throws on text that isn't a number.
            props.dNewCellSizeX = double.Parse(textBoxCellSizeX.Text);
            props.dNewCellSizeY = double.Parse(textBoxCellSizeY.Text);
            props.nInterpMethod = comboBoxInterp.SelectedIndex;
        }

        protected override bool IsValid()
        {
            double d;
            // The && stops at the first box that fails, so only that one is reported. The value in
            // d is not kept; only whether both boxes parse matters.
            return ReadDouble(textBoxCellSizeX, "New cell size X", out d) && ReadDouble(textBoxCellSizeY, "New cell size Y", out d);
        }
    }
}
