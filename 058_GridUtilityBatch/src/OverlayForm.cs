/*
 * Modal editor for an OverlayProperties record: SetProps copies a record into the controls, the
 * user edits them, and after an OK result GetProps copies them back. In combined-edit mode
 * (m_bCombinedEdit) the form edits settings shared by several records, so the input and output
 * grid boxes show "..." and the output browse button picks a folder instead of a file. The vector
 * file is chosen through OpenFileForm, which fills comboBoxOverlayField with its field names and
 * compares its coordinate system with the input grid's. EnableControls keeps the value, field and
 * overlap controls enabled only for the overlay and background choices that use them.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Resources;
using System.Reflection;

using Galrono; //for MapInfo-.NET comms.

namespace GridUtilityBatch
{
    public partial class OverlayForm : Form
    {
        /// <summary>
        /// Looks up message text in the GridUtilityBatch.Resources.StringResources table.
        /// </summary>
        private ResourceManager resman;
        private bool m_bCombinedEdit;
        private int m_nGridEngine;
        private string m_sGridOpenFilter;
        private int m_nGridOpenAllFormatsIndex;
        /// <summary>
        /// SetProps sets this from props, and buttonBrowseOutputGrid_Click replaces it whenever a
        /// file is chosen. GetProps writes it back only outside combined edit.
        /// </summary>
        private string m_sOutputGridFormat = "ERMapper";
        private string m_sGridSaveFilter;
        /// <summary>
        /// Updated after each save dialog, so the next dialog opens on the filter last chosen.
        /// </summary>
        private int m_nGridSaveDefaultIndex;

        /// <summary>
        /// May be null; buttonBrowseVectorFile_Click then offers an empty list.
        /// </summary>
        private MIConnection m_mapInfo;

        public OverlayForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex, 
            string sGridSaveFilter, int nGridSaveDefaultIndex, MIConnection _mapInfo)
        {
            InitializeComponent();

            resman = new ResourceManager("GridUtilityBatch.Resources.StringResources", Assembly.GetExecutingAssembly());

            m_mapInfo = _mapInfo;
            m_bCombinedEdit = combinedEdit;

            m_nGridEngine = nGridEngine;
            m_sGridOpenFilter = sGridOpenFilter;
            m_nGridOpenAllFormatsIndex = nGridOpenAllFormatsIndex;
            m_sGridSaveFilter = sGridSaveFilter;
            m_nGridSaveDefaultIndex = nGridSaveDefaultIndex;

            // In combined edit the grid boxes hold only the "..." placeholder. The output browse
            // button stays enabled so that a folder can still be chosen.
            textInputGrid.Enabled = !combinedEdit;
            buttonBrowseInputGrid.Enabled = !combinedEdit;
            textOutputGrid.Enabled = !combinedEdit;
            // This runs before any SelectedIndex is set, so the dependent controls start disabled.
            // SetProps later sets the indices, which raises SelectedIndexChanged and runs
            // EnableControls again.
            EnableControls();
        }

        public void SetProps(OverlayProperties props)
        {
            if (m_bCombinedEdit)
            {
                // "..." is the marker GetProps checks to tell that no folder was chosen.
                textInputGrid.Text = "...";
                textOutputGrid.Text = "...";
            }
            else
            {
                textInputGrid.Text = props.sInputGridFile;
                textOutputGrid.Text = props.sOutputGridFile;
                m_sOutputGridFormat = props.sOutputFormat;
            }
            checkBoxOpenOutputFile.Checked = props.bOpenOutputFiles;
            textBoxVectorFile.Text = props.sInputVectorFile;
            comboBoxOverlayValue.SelectedIndex = props.nOverlayType;
            textBoxOverlayValue.Text = props.fOverlayValue.ToString();
            comboBoxOverlayField.Text = props.sOverlayFieldName;
            // A null list counts as empty, matching GetProps, which stores null when the combo box
            // has no items.
            int n = props.sFieldNames == null ? 0 : props.sFieldNames.Count<string>();
            comboBoxOverlayField.Items.Clear();
            for (int i = 0; i < n; i++)
            {
                int newInd = comboBoxOverlayField.Items.Add(props.sFieldNames[i]);
                // The field whose name equals sOverlayFieldName becomes selected. If none matches,
                // nothing is selected and GetProps reads back an empty name.
                if (props.sFieldNames[i] == props.sOverlayFieldName)
                {
                    comboBoxOverlayField.SelectedIndex = newInd;
                }
            }
            textBoxBufferZone.Text = props.fBufferZone.ToString();
            comboBoxBufferZoneUnits.SelectedIndex = props.nBufferZoneUnits;
            comboBoxBackgroundValue.SelectedIndex = props.nBackgroundType;
            textBoxBackgroundValue.Text = props.fBackgroundValue.ToString();
            comboBoxOverlapOption.SelectedIndex = props.nOverlapOption;
        }

        /// <summary>
        /// Expects the three value text boxes to parse as floats, which buttonOK_Click checks
        /// before it closes with OK.
        /// </summary>
        public void GetProps(ref OverlayProperties props)
        {
            if (!m_bCombinedEdit)
            {
                props.sInputGridFile = textInputGrid.Text;
                props.sOutputGridFile = textOutputGrid.Text;
                props.sOutputFormat = m_sOutputGridFormat;
            }
            else
            {
                string sFolderPath = textOutputGrid.Text;
                // While the box still shows "...", no folder was picked and sOutputGridFile keeps
                // its value.
                if (sFolderPath != "...")
                {
                    // Only the folder changes and the record keeps its own file name, e.g. folder
                    // C:\out with stored D:\grids\a.ers gives C:\out\a.ers.
                    props.sOutputGridFile = sFolderPath + @"\" + Path.GetFileName(props.sOutputGridFile);
                }
            }
            props.bOpenOutputFiles = checkBoxOpenOutputFile.Checked;
            props.sInputVectorFile = textBoxVectorFile.Text;
            props.nOverlayType = comboBoxOverlayValue.SelectedIndex;
            props.fOverlayValue = float.Parse(textBoxOverlayValue.Text);
            props.sOverlayFieldName = comboBoxOverlayField.SelectedIndex < 0 ? "" : comboBoxOverlayField.Items[comboBoxOverlayField.SelectedIndex].ToString();
            int n = comboBoxOverlayField.Items.Count;
            props.sFieldNames = n == 0 ? null : new string[n];
            for (int i = 0; i < n; i++)
            {
                props.sFieldNames[i] = comboBoxOverlayField.Items[i].ToString();
            }
            props.fBufferZone = float.Parse(textBoxBufferZone.Text);
            props.nBufferZoneUnits = comboBoxBufferZoneUnits.SelectedIndex;
            props.nBackgroundType = comboBoxBackgroundValue.SelectedIndex;
            props.fBackgroundValue = float.Parse(textBoxBackgroundValue.Text);
            props.nOverlapOption = comboBoxOverlapOption.SelectedIndex;
        }

        private void buttonBrowseInputGrid_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = m_sGridOpenFilter;
            ofd.FilterIndex = m_nGridOpenAllFormatsIndex;
            ofd.FileName = textInputGrid.Text;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                textInputGrid.Text = ofd.FileName;
            }
        }

        private void buttonBrowseOutputGrid_Click(object sender, EventArgs e)
        {
            if (m_bCombinedEdit)
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();                
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    textOutputGrid.Text = fbd.SelectedPath;
                }
            }
            else
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = m_sGridSaveFilter;
                sfd.FilterIndex = m_nGridSaveDefaultIndex;
                if (textOutputGrid.Text.Length > 0)
                {
                    // The extension is dropped so that the dialog supplies the one for the chosen
                    // filter.
                    sfd.FileName = Path.GetDirectoryName(textOutputGrid.Text) + @"\" + Path.GetFileNameWithoutExtension(textOutputGrid.Text);
                }
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    m_nGridSaveDefaultIndex = sfd.FilterIndex;
                    // FilterIndex is 1-based but the call receives index minus one, so choosing
                    // the second filter passes 1. The returned ANSI string becomes the format that
                    // GetProps stores.
                    m_sOutputGridFormat = Marshal.PtrToStringAnsi(API.GUGetGridSaveName(m_nGridEngine, sfd.FilterIndex - 1));
                    textOutputGrid.Text = sfd.FileName; 
                }
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            float fValue;
            // fValue serves only as a scratch target, because GetProps parses each box again.
            if (!float.TryParse(textBoxOverlayValue.Text, out fValue) || !float.TryParse(textBoxBufferZone.Text, out fValue) ||
                !float.TryParse(textBoxBackgroundValue.Text, out fValue))
            {
                System.Windows.Forms.MessageBox.Show(this, resman.GetString("OverlayValuesNotNumbers"));
                return;
            }
            // Besides the three numbers above, the vector file is the only entry checked.
            bool bAllEntered = (textBoxVectorFile.Text.Length > 0);
            if (bAllEntered)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(this, resman.GetString("EnterPolygonFile"));
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void buttonBrowseVectorFile_Click(object sender, EventArgs e)
        {
            // Passed to OpenFileForm for its file dialog, together with a filter index of 0.
            string sVectorFilter = "MapInfo TAB files (*.tab)|*.tab|MapInfo MIF files (*.mif)|*.mif||";
            string[] sVectorHeaders;
            if (m_mapInfo != null)
            {
                // Fills the list part of OpenFileForm. Entries picked from it are names, which are
                // converted to paths below.
                sVectorHeaders = m_mapInfo.GetTableArray(false, true, false, false, false);
            }
            else
            {
                sVectorHeaders = new string[] {}; 
            }
            string sTitle = resman.GetString("OpenVectorFile");
            string sSubTitle = resman.GetString("SelectAVectorFile");
            string sPopupPrompt = resman.GetString("ChooseInputVectorFile");
            OpenFileForm frmVector = new OpenFileForm(sVectorHeaders, sVectorFilter, 0, sTitle, sSubTitle, sPopupPrompt, false);
            frmVector.Location = Common.GetLocationToCentreDialog(this, frmVector);
            if (frmVector.ShowDialog(this) == DialogResult.OK)
            {
                if (frmVector.sFilePaths != null)
                {
                    int n = frmVector.sFilePaths.GetLength(0);
                    if (n > 0)
                    { 
                        // OpenFileForm is opened in single-selection mode, so only the first entry
                        // is used.
                        string sSelectedInputPolygonFilePath = frmVector.sFilePaths[0];
                        if (frmVector.bFilePathsAreTableNames)
                        {
                            // A list pick is a table name rather than a path, so the connection is
                            // asked for its file path.
                            sSelectedInputPolygonFilePath = m_mapInfo.GetTablePath(sSelectedInputPolygonFilePath);
                        }
                        this.textBoxVectorFile.Text = sSelectedInputPolygonFilePath;

                        //Get field names for the selected vector file and copy that into the combo box.
                        string sFieldList = Marshal.PtrToStringAnsi(API.GUGetFieldNamesForVectorFile(sSelectedInputPolygonFilePath));
                        // A null or empty field list leaves the previous combo box items in place.
                        if (sFieldList != null && sFieldList.Length > 0)
                        {
                            string[] sFields = sFieldList.Split(new char[] { ',' });
                            int nFields = sFields.Length;
                            this.comboBoxOverlayField.Items.Clear();
                            for (int i = 0; i < nFields; i++)
                            {
                                string sFieldName = sFields[i];
                                this.comboBoxOverlayField.Items.Add(sFieldName);
                            }
                            if (nFields > 0)
                            {
                                this.comboBoxOverlayField.SelectedIndex = 0;   
                            }
                        }

                        // Compares the coordinate system of the current input grid box with the
                        // new vector file's. A mismatch only shows a warning, and the vector file
                        // stays selected.
                        string sGridCoordSys = Marshal.PtrToStringAnsi(API.GUGetCoordSysFromTABFile(this.textInputGrid.Text));
                        string sVectorCoordSys = Marshal.PtrToStringAnsi(API.GUGetCoordSysForVectorFile(this.textBoxVectorFile.Text));
                        if (!Common.CoordSystemsMatch(sGridCoordSys, sVectorCoordSys))
                        {
                            // Both descriptions are cut to the same length n1, taken from
                            // Common.min of their two lengths.
                            int n1 = Common.min(sGridCoordSys.Length, sVectorCoordSys.Length);
                            MessageBox.Show(this,
                                resman.GetString("GridAndVectorNotSameCoordSys") +
                                "\n" + resman.GetString("Grid") + ": " + sGridCoordSys.Substring(0, n1) +
                                "\n" + resman.GetString("Vector") + ": " + sVectorCoordSys.Substring(0, n1));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Index 2 of comboBoxOverlayValue enables the fixed value box, and index 3 enables the
        /// field and overlap choices. Index 2 of comboBoxBackgroundValue enables the background
        /// value box. Any other index, including -1 when nothing is selected, disables them.
        /// </summary>
        private void EnableControls()
        {
            textBoxOverlayValue.Enabled = (comboBoxOverlayValue.SelectedIndex == 2);
            comboBoxOverlayField.Enabled = (comboBoxOverlayValue.SelectedIndex == 3);
            comboBoxOverlapOption.Enabled = (comboBoxOverlayValue.SelectedIndex == 3);
            textBoxBackgroundValue.Enabled = (comboBoxBackgroundValue.SelectedIndex == 2);
        }

        private void comboBoxOverlayValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void comboBoxBackgroundValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        
    }
}
