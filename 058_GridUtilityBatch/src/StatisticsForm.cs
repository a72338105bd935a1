using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galrono;

namespace GridUtilityBatch
{
    /// <summary>
    /// Settings dialog for one Statistics job, or for several at once when combinedEdit is true.
    /// The statistics are gathered over the grid's extents, the polygons of a vector file or the
    /// regions of an integer grid, and written to a vector table or a grid.
    /// </summary>
    public class StatisticsForm : GridUtilityForm
    {
        /// <summary>
        /// Used for the region file when regions come from a vector file, and as the save filter
        /// for vector output. The saved format is "TAB" whichever entry is picked.
        /// </summary>
        private const string VectorFilter = "MapInfo TAB files (*.tab)|*.tab|MapInfo MIF files (*.mif)|*.mif|ESRI Shapefiles (*.shp)|*.shp||";
        private ComboBox comboBoxInputType = new ComboBox();
        private TextBox textBoxRegionFile = new TextBox();
        private Button buttonBrowseRegionFile = new Button();
        private ComboBox comboBoxIDField = new ComboBox();
        private ComboBox comboBoxObjects = new ComboBox();
        private ComboBox comboBoxOutputType = new ComboBox();
        private ComboBox comboBoxGridProperty = new ComboBox();
        /// <summary>
        /// Kept so EnableControls can return to the engine's grid formats after vector output was
        /// chosen.
        /// </summary>
        private string m_sGridSaveFilterOfEngine;
        /// <summary>
        /// May be null when there is no host. Browsing then offers no open tables.
        /// </summary>
        private MIConnection m_mapInfo;

        public StatisticsForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex,
                              string sGridSaveFilter, int nGridSaveDefaultIndex, MIConnection _mapInfo)
            : base("Statistics", combinedEdit, nGridEngine, sGridOpenFilter, nGridOpenAllFormatsIndex, sGridSaveFilter, nGridSaveDefaultIndex)
        {
            m_mapInfo = _mapInfo;
            m_sGridSaveFilterOfEngine = sGridSaveFilter;
            // The items of each list follow the EnvPages.Statistics enum it stands for.
            AddList("Regions from:", comboBoxInputType, "Input grid extents", "Vector file", "Integer grid");
            AddRow("Region file:", textBoxRegionFile, buttonBrowseRegionFile, Properties.Resources.Open);
            AddRow("Region ID field:", comboBoxIDField);
            AddList("Objects to process:", comboBoxObjects, "All objects", "Only the biggest object");
            AddList("Output to:", comboBoxOutputType, "Vector file", "Grid file");
            AddList("Grid output value:", comboBoxGridProperty, "Total cells", "Valid cells", "Null cells", "Min", "Max",
                    "Mean", "Range", "Variance", "Standard deviation", "Sum", "Dominant value");
            buttonBrowseRegionFile.Click += new EventHandler(buttonBrowseRegionFile_Click);
            comboBoxInputType.SelectedIndexChanged += delegate { EnableControls(); };
            comboBoxOutputType.SelectedIndexChanged += delegate { EnableControls(); };
            FinishLayout();
        }

        /// <summary>
        /// Makes the combo drop-down only before adding it, so its value is always an item or none.
        /// </summary>
        private void AddList(string sLabel, ComboBox combo, params object[] items)
        {
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Items.AddRange(items);
            AddRow(sLabel, combo);
        }

        public void SetProps(StatisticsProperties props)
        {
            SetFiles(props, props.sOutputFile, props.sOutputFormat);
            // Setting the index fires EnableControls; so does the output type below. The output
            // type is set last, so the save filter ends up matching it.
            comboBoxInputType.SelectedIndex = props.nInputType;
            textBoxRegionFile.Text = props.sInputVectorOrGridFile;
            // Holds the field names saved with the job by an earlier browse. It is null when none
            // were read.
            if (props.sFieldNames != null)
                comboBoxIDField.Items.AddRange(props.sFieldNames);
            // Text rather than an index, so a saved ID field is shown even if it is not among the
            // listed names.
            comboBoxIDField.Text = props.sIDField;
            comboBoxObjects.SelectedIndex = props.nObjectsToProcess;
            comboBoxOutputType.SelectedIndex = props.nOutputType;
            comboBoxGridProperty.SelectedIndex = props.nGridOutputProperty;
        }

        public void GetProps(ref StatisticsProperties props)
        {
            GetFiles(props, ref props.sOutputFile, ref props.sOutputFormat);
            props.nInputType = comboBoxInputType.SelectedIndex;
            props.sInputVectorOrGridFile = textBoxRegionFile.Text;
            props.sIDField = comboBoxIDField.Text;
            // The listed names are saved with the job, so reopening it shows them without asking
            // the engine again.
            string[] sFieldNames = new string[comboBoxIDField.Items.Count];
            comboBoxIDField.Items.CopyTo(sFieldNames, 0);
            props.sFieldNames = sFieldNames;
            props.nObjectsToProcess = comboBoxObjects.SelectedIndex;
            props.nOutputType = comboBoxOutputType.SelectedIndex;
            props.nGridOutputProperty = comboBoxGridProperty.SelectedIndex;
        }

        private bool IsGridOutput
        {
            // The list order must match EnvPages.Statistics.eOutputType for this comparison to
            // hold.
            get { return comboBoxOutputType.SelectedIndex == (int)EnvPages.Statistics.eOutputType.OutputToGrid; }
        }

        private void EnableControls()
        {
            // Only the grid-extents input needs no region file or ID field.
            bool bRegions = comboBoxInputType.SelectedIndex != (int)EnvPages.Statistics.eInputType.InputGridBBox;
            textBoxRegionFile.Enabled = bRegions;
            buttonBrowseRegionFile.Enabled = bRegions;
            comboBoxIDField.Enabled = bRegions;
            comboBoxGridProperty.Enabled = IsGridOutput;
            // A table is saved as TAB; a grid in one of the engine's grid formats.
            m_sGridSaveFilter = IsGridOutput ? m_sGridSaveFilterOfEngine : VectorFilter;
        }

        protected override string GetSaveFormat(int nFilterIndex)
        {
            // Vector output is always recorded as "TAB", whichever filter entry was chosen.
            return IsGridOutput ? base.GetSaveFormat(nFilterIndex) : "TAB";
        }

        protected override bool IsValid()
        {
            // Only checks that a region file is named, not that it exists.
            if (comboBoxInputType.SelectedIndex != (int)EnvPages.Statistics.eInputType.InputGridBBox && textBoxRegionFile.Text.Length == 0)
            {
                MessageBox.Show(this, "Choose the region file.");
                return false;
            }
            return true;
        }

        private void buttonBrowseRegionFile_Click(object sender, EventArgs e)
        {
            bool bIntegerGrid = comboBoxInputType.SelectedIndex == (int)EnvPages.Statistics.eInputType.UseIntegerGrid;
            // Tables open in the host are offered as in ClipForm; none without a host.
            string[] tableNames = m_mapInfo != null ? m_mapInfo.GetTableArray(false, !bIntegerGrid, false, bIntegerGrid, false) : new string[0];
            OpenFileForm open = new OpenFileForm(tableNames, bIntegerGrid ? m_sGridOpenFilter : VectorFilter,
                bIntegerGrid ? m_nGridOpenAllFormatsIndex : 0, "Open region file", "Select a region file", "Choose region file", false);
            open.Location = Common.GetLocationToCentreDialog(this, open);
            // Cancelling or choosing nothing leaves the region file and field list as they were.
            if (open.ShowDialog(this) != DialogResult.OK || open.sFilePaths == null || open.sFilePaths.Length == 0)
                return;
            string sPath = open.sFilePaths[0];
            // A host table name is turned into its file path. For an integer grid, it then becomes
            // the table's image file.
            if (open.bFilePathsAreTableNames)
            {
                sPath = m_mapInfo.GetTablePath(sPath);
                if (bIntegerGrid)
                    sPath = m_mapInfo.GetTabImageFile(sPath, true);
            }
            textBoxRegionFile.Text = sPath;
            // An integer grid has no fields, so the ID list is left untouched.
            if (!bIntegerGrid)
            {
                // The engine lists the vector file's fields for the region ID choice.
                comboBoxIDField.Items.Clear();
                // The names come back as one ANSI string. It is split on commas, semicolons,
                // newlines or tabs, with empty parts dropped. For example, "ID,Name;;Area" gives
                // ID, Name and Area.
                string sFields = Marshal.PtrToStringAnsi(API.GUGetFieldNamesForVectorFile(sPath));
                comboBoxIDField.Items.AddRange(sFields.Split(new char[] { ',', ';', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }
    }
}
