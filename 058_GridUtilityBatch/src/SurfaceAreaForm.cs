using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// Settings dialog for one Surface area job, or for several at once when combinedEdit is true.
    /// </summary>
    public class SurfaceAreaForm : GridUtilityForm
    {
        private ComboBox comboBoxType = new ComboBox();

        public SurfaceAreaForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex,
                               string sGridSaveFilter, int nGridSaveDefaultIndex)
            : base("Surface area", combinedEdit, nGridEngine, sGridOpenFilter, nGridOpenAllFormatsIndex, sGridSaveFilter, nGridSaveDefaultIndex)
        {
            AddRow("Calculate:", comboBoxType);
            // Items follow EnvPages.SurfaceArea.eSurfaceAreaType.
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.Items.AddRange(new object[] { "Surface area", "Surface roughness" });
            FinishLayout();
        }

        public void SetProps(SurfaceAreaProperties props)
        {
            SetFiles(props, props.sOutputGridFile, props.sOutputFormat);
            // The list index is stored as nSurfaceAreaType as is, so the items must keep the
            // enum's order.
            comboBoxType.SelectedIndex = props.nSurfaceAreaType;
        }

        /// <summary>
        /// Only the list choice is read here. Nothing is typed, so there is no IsValid override.
        /// </summary>
        public void GetProps(ref SurfaceAreaProperties props)
        {
            GetFiles(props, ref props.sOutputGridFile, ref props.sOutputFormat);
            props.nSurfaceAreaType = comboBoxType.SelectedIndex;
        }
    }
}
