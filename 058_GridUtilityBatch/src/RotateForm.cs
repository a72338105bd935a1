using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// Settings dialog for one Rotate job, or for several at once when combinedEdit is true.
    /// </summary>
    public class RotateForm : GridUtilityForm
    {
        private TextBox textBoxAngle = new TextBox();
        private ComboBox comboBoxRotateAbout = new ComboBox();
        private ComboBox comboBoxInterp = new ComboBox();

        public RotateForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex,
                          string sGridSaveFilter, int nGridSaveDefaultIndex)
            : base("Rotate", combinedEdit, nGridEngine, sGridOpenFilter, nGridOpenAllFormatsIndex, sGridSaveFilter, nGridSaveDefaultIndex)
        {
            AddRow("Rotation angle (degrees):", textBoxAngle);
            AddRow("Rotate about:", comboBoxRotateAbout);
            AddRow("Interpolation:", comboBoxInterp);
            comboBoxRotateAbout.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRotateAbout.Items.AddRange(new object[] { "Grid centre", "Grid origin" });
            comboBoxInterp.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxInterp.Items.AddRange(new object[] { "Bilinear", "Bicubic", "Nearest neighbour" });
            FinishLayout();
        }

        public void SetProps(RotateProperties props)
        {
            SetFiles(props, props.sOutputGridFile, props.sOutputFormat);
            textBoxAngle.Text = props.dRotationAngle.ToString();
            // The list index is stored as nRotateAbout: 0 is centre and 1 is origin, the order
            // RotateProperties and its list text use.
            comboBoxRotateAbout.SelectedIndex = props.nRotateAbout;
            // The index is stored as nInterpMethod as is. The items must therefore keep the order
            // of the INTERP_ values that InterpName reads.
            comboBoxInterp.SelectedIndex = props.nInterpMethod;
        }

        public void GetProps(ref RotateProperties props)
        {
            GetFiles(props, ref props.sOutputGridFile, ref props.sOutputFormat);
            // ToString in SetProps and Parse here both use the current culture, so a shown value
            // reads back the same.
            props.dRotationAngle = double.Parse(textBoxAngle.Text);
            props.nRotateAbout = comboBoxRotateAbout.SelectedIndex;
            props.nInterpMethod = comboBoxInterp.SelectedIndex;
        }

        /// <summary>
        /// Only the angle is typed. Both lists are drop-down only and cannot hold free text.
        /// </summary>
        protected override bool IsValid()
        {
            double d;
            return ReadDouble(textBoxAngle, "Rotation angle", out d);
        }
    }
}
