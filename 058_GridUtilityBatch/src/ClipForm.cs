/*
 * Holds a dialog that edits one ClipProperties record. SetProps copies the record into the
 * controls, the user browses for an input grid, an output grid and a polygon vector file, and
 * GetProps writes the controls back into the caller's record. In combined-edit mode the grid boxes
 * show "..." placeholders, the output browse picks a folder instead of a file, and GetProps only
 * replaces the folder part of the existing output path. The output format name comes from the
 * native grid API using the save dialog's filter index. Picking a vector file also compares its
 * coordinate system with the input grid's.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using Galrono;

namespace GridUtilityBatch
{
    public partial class ClipForm : Form
    {
        /// <summary>
        /// Supplies the localized titles, prompts and messages shown by this dialog, read from the
        /// StringResources table in this assembly.
        /// </summary>
        private ResourceManager resman;

        /// <summary>
        /// When true, the input grid controls and the output text box are disabled, the grid boxes
        /// hold "..." and the output browse selects a folder.
        /// </summary>
        private bool m_bCombinedEdit;
        /// <summary>
        /// Passed to API.GUGetGridSaveName so a save-filter index can be turned into a format name.
        /// </summary>
        private int m_nGridEngine;
        private string m_sGridOpenFilter;
        private int m_nGridOpenAllFormatsIndex;
        private string m_sGridSaveFilter;
        private int m_nGridSaveDefaultIndex;
        /// <summary>
        /// Starts as "ERMapper" and is replaced only by SetProps in non-combined mode or by an OK
        /// in the save dialog; GetProps returns it only in non-combined mode.
        /// </summary>
        private string m_sOutputGridFormat = "ERMapper";
        /// <summary>
        /// May be null, in which case the vector browse offers no open tables.
        /// </summary>
        private MIConnection m_mapInfo;

        public ClipForm(bool combinedEdit, 
                        int nGridEngine, 
                        string sGridOpenFilter, int nGridOpenAllFormatsIndex, 
                        string sGridSaveFilter, int nGridSaveDefaultIndex,
                        MIConnection _mapInfo)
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
            // The output browse button stays enabled, so in combined mode a folder can still be
            // chosen.
            textInputGrid.Enabled = !combinedEdit;
            buttonBrowseInputGrid.Enabled = !combinedEdit;
            textOutputGrid.Enabled = !combinedEdit;
            EnableControls();
        }

        /// <summary>
        /// Path and format fields of props are ignored in combined mode; the checkbox, action and
        /// vector file are copied in both modes. comboBoxAction has two items, so nAction must be
        /// -1, 0 or 1, or the setter throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetProps(ClipProperties props)
        {
            if (m_bCombinedEdit)
            {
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
            comboBoxAction.SelectedIndex = props.nAction;
            textBoxVectorFile.Text = props.sInputVectorFile;
        }

        public void GetProps(ref ClipProperties props)
        {
            if (!m_bCombinedEdit)
            {
                props.sInputGridFile = textInputGrid.Text;
                props.sOutputGridFile = textOutputGrid.Text;
                props.sOutputFormat = m_sOutputGridFormat;
            }
            else
            {
                // If a folder was picked, its path is joined to the existing file name, e.g.
                // folder C:\out with D:\in\a.ers gives C:\out\a.ers. The input grid and format are
                // left unchanged.
                String sFolder = textOutputGrid.Text;
                if (sFolder != "...")
                {
                    String sNewPath = sFolder + "\\" + System.IO.Path.GetFileName(props.sOutputGridFile);
                    props.sOutputGridFile = sNewPath;

                }
            }
            props.bOpenOutputFiles = checkBoxOpenOutputFile.Checked;
            props.nAction = comboBoxAction.SelectedIndex;
            // These are written on every call, so any region or rectangle values already in props
            // are always overwritten.
            props.nRegion = 1; // hard-coded option
            props.dClipRectMinX = 0;
            props.dClipRectMinY = 0;
            props.dClipRectMaxX = 0;
            props.dClipRectMaxY = 0;
            props.sInputVectorFile = textBoxVectorFile.Text;
        }

        private void buttonBrowseInputGrid_Click(object sender, EventArgs e)
        {
            FileDialog dialog = new OpenFileDialog();
            dialog.Filter = m_sGridOpenFilter;
            dialog.FilterIndex = m_nGridOpenAllFormatsIndex;
            dialog.FileName = textInputGrid.Text;
            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                textInputGrid.Text = dialog.FileName;
            }
        }

        private void buttonBrowseOutputGrid_Click(object sender, EventArgs e)
        {
            if (m_bCombinedEdit)
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                DialogResult result = folderBrowserDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    textOutputGrid.Text = folderBrowserDialog.SelectedPath;
                }
            }
            else
            {
                FileDialog dialog = new SaveFileDialog();
                dialog.Filter = m_sGridSaveFilter;
                dialog.FilterIndex = m_nGridSaveDefaultIndex;
                // Seeds the dialog with the current path minus its extension, e.g. C:\g\dem.ers
                // becomes C:\g\dem; an empty box gives an empty name.
                dialog.FileName = textOutputGrid.Text.Length > 0 ?
                                  System.IO.Path.Combine(System.IO.Path.GetDirectoryName(textOutputGrid.Text) ?? "",
                                  System.IO.Path.GetFileNameWithoutExtension(textOutputGrid.Text)) : "";
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // FileDialog.FilterIndex is 1-based and the API index is zero-based, hence the
                    // minus one. Storing the index preselects the same format next time.
                    m_nGridSaveDefaultIndex = dialog.FilterIndex;
                    m_sOutputGridFormat = Marshal.PtrToStringAnsi(API.GUGetGridSaveName(m_nGridEngine, dialog.FilterIndex - 1));
                    textOutputGrid.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Only the vector file is required. If it is empty, a message is shown and the dialog
        /// stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            bool ok = true;
            if (textBoxVectorFile.Text.Length <= 0)
            {
                ok = false;
            }
            if (ok)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(this, resman.GetString("EnterPolygonFile"));
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonBrowseVectorFile_Click(object sender, EventArgs e)
        {
            String filter = "MapInfo TAB files (*.tab)|*.tab|MapInfo MIF files (*.mif)|*.mif|ESRI Shapefiles (*.shp)|*.shp||";
            // Lists tables open in the MapInfo connection so one can be picked instead of a file.
            String[] tableNames = m_mapInfo != null ? m_mapInfo.GetTableArray(false, true, false, false, false) : new String[0];
            String title = resman.GetString("OpenVectorFile");
            String prompt = resman.GetString("SelectAVectorFile");
            String group = resman.GetString("ChooseInputVectorFile");
            OpenFileForm open = new OpenFileForm(tableNames, filter, 0, title, prompt, group, false);
            open.Location = Common.GetLocationToCentreDialog(this, open);

            if (open.ShowDialog(this) == DialogResult.OK && open.sFilePaths != null)
            {
                // Only the first selected path is used.
                int nFileCount = open.sFilePaths.GetLength(0);
                if (nFileCount > 0)
                {
                    String sVectorPath = open.sFilePaths[0];
                    // A picked table name is resolved to its file path through MapInfo.
                    if (open.bFilePathsAreTableNames)
                    {
                        sVectorPath = m_mapInfo.GetTablePath(sVectorPath);
                    }
                    textBoxVectorFile.Text = sVectorPath;

                    // A mismatch only warns; the chosen vector path is kept either way.
                    String sGridCoordSys = Marshal.PtrToStringAnsi(API.GUGetCoordSysFromTABFile(textInputGrid.Text));
                    String sVectorCoordSys = Marshal.PtrToStringAnsi(API.GUGetCoordSysForVectorFile(textBoxVectorFile.Text));
                    if (!Common.CoordSystemsMatch(sGridCoordSys, sVectorCoordSys))
                    {
                        // Both descriptions are cut to the shorter length, e.g. lengths 80 and 60
                        // both show 60 characters.
                        int nMinLen = Common.min(sGridCoordSys.Length, sVectorCoordSys.Length);
                        MessageBox.Show(this, resman.GetString("GridAndVectorNotSameCoordSys") +
                                                "\n" + resman.GetString("Grid") + ": " + sGridCoordSys.Substring(0, nMinLen) +
                                                "\n" + resman.GetString("Vector") + ": " + sVectorCoordSys.Substring(0, nMinLen));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the polygon controls to enabled on every call, whatever the selected action, so the
        /// combo handlers leave the enabled state as it is.
        /// </summary>
        private void EnableControls()
        {
            labelPolygon.Enabled = true;
            textBoxVectorFile.Enabled = true;
            buttonBrowseVectorFile.Enabled = true;
        }

        private void comboBoxAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void comboBoxRegion_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }
    }
}
