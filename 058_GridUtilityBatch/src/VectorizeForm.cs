using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// Settings dialog for one Vectorize job, or for several at once when combinedEdit is true.
    /// Its output is a MapInfo TAB vector file, not a grid.
    /// </summary>
    public class VectorizeForm : GridUtilityForm
    {
        private ComboBox comboBoxMode = new ComboBox();
        private CheckBox checkBoxOutlined = new CheckBox();
        private CheckBox checkBoxFilled = new CheckBox();
        private CheckBox checkBoxMatchColouring = new CheckBox();

        /// <summary>
        /// The save filter is fixed to a single TAB entry, picked by index 1, whatever the engine
        /// can write.
        /// </summary>
        public VectorizeForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex)
            : base("Vectorize", combinedEdit, nGridEngine, sGridOpenFilter, nGridOpenAllFormatsIndex, "MapInfo TAB files (*.tab)|*.tab", 1)
        {
            AddRow("Make polygons for:", comboBoxMode);
            // Items follow EnvPages.Vectorize.eMode.
            comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxMode.Items.AddRange(new object[] { "Every grid cell", "Each discrete grid value", "Non-null regions", "Grid extents" });
            checkBoxOutlined.Text = "Outlined";
            checkBoxFilled.Text = "Filled";
            checkBoxMatchColouring.Text = "Match grid colouring";
            AddRow("", checkBoxOutlined);
            AddRow("", checkBoxFilled);
            AddRow("", checkBoxMatchColouring);
            FinishLayout();
        }

        protected override string GetSaveFormat(int nFilterIndex)
        {
            // The format is "TAB" for any filter index, since only TAB output is offered.
            return "TAB";
        }

        public void SetProps(VectorizeProperties props)
        {
            SetFiles(props, props.sOutputVectorFile, props.sOutputFormat);
            // The list index is stored as nMode as is, so the items must keep the order of eMode.
            comboBoxMode.SelectedIndex = props.nMode;
            // A box is ticked only when the stored value equals Yes; any other value shows
            // unticked. GetProps always writes back Yes or No.
            checkBoxOutlined.Checked = props.nOutlined == (int)EnvPages.Vectorize.eState.Yes;
            checkBoxFilled.Checked = props.nFilled == (int)EnvPages.Vectorize.eState.Yes;
            checkBoxMatchColouring.Checked = props.nMatchColouring == (int)EnvPages.Vectorize.eState.Yes;
        }

        public void GetProps(ref VectorizeProperties props)
        {
            GetFiles(props, ref props.sOutputVectorFile, ref props.sOutputFormat);
            props.nMode = comboBoxMode.SelectedIndex;
            props.nOutlined = (int)(checkBoxOutlined.Checked ? EnvPages.Vectorize.eState.Yes : EnvPages.Vectorize.eState.No);
            props.nFilled = (int)(checkBoxFilled.Checked ? EnvPages.Vectorize.eState.Yes : EnvPages.Vectorize.eState.No);
            props.nMatchColouring = (int)(checkBoxMatchColouring.Checked ? EnvPages.Vectorize.eState.Yes : EnvPages.Vectorize.eState.No);
        }
    }
}
