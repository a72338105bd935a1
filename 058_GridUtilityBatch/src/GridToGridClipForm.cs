/*
 * Dialog for editing a grid-to-grid clip step: input, output and secondary grid paths, the output
 * format, the action chosen from a two-entry list, and whether to open output files. The caller
 * builds it with the grid engine and file-filter settings, fills it with SetProps, shows it, and
 * reads the edits back into the same GridToGridClipProperties with GetProps. In combined-edit mode
 * the input and output boxes show "..." and only an output folder can be picked. GetProps then
 * re-homes the existing output file name there, while the secondary grid and action are still read
 * and written.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace GridUtilityBatch
{
    public partial class GridToGridClipForm : Form
    {
        private bool m_bCombinedEdit;
        /// <summary>
        /// Format name that GetProps writes back outside combined mode. SetProps replaces it, and
        /// so does each save dialog that is accepted.
        /// </summary>
        private string m_sOutputGridFormat = "ERMapper";
        private int m_nGridEngine;
        private string m_sGridOpenFilter;
        private int m_nGridOpenAllFormatsIndex;
        private string m_sGridSaveFilter;
        private int m_nGridSaveDefaultIndex;

        public GridToGridClipForm(bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex, string sGridSaveFilter, int nGridSaveDefaultIndex)
        {
            InitializeComponent();
            m_bCombinedEdit = combinedEdit;
            m_nGridEngine = nGridEngine;
            m_sGridOpenFilter = sGridOpenFilter;
            m_nGridOpenAllFormatsIndex = nGridOpenAllFormatsIndex;
            m_sGridSaveFilter = sGridSaveFilter;
            m_nGridSaveDefaultIndex = nGridSaveDefaultIndex;
            textInputGrid.Enabled = ! combinedEdit;
            buttonBrowseInputGrid.Enabled = ! combinedEdit;
            // The output browse button stays enabled in combined mode, so a folder can still be
            // chosen even though the output box is disabled.
            textOutputGrid.Enabled = ! combinedEdit;
        }

        public void SetProps(GridToGridClipProperties props)
        {
            if (m_bCombinedEdit)
            {
                // Placeholder text: while the output box still holds it, GetProps keeps the stored
                // output path unchanged.
                textInputGrid.Text = "...";
                textOutputGrid.Text = "...";
            } else
            {
                textInputGrid.Text = props.sInputGridFile;
                textOutputGrid.Text = props.sOutputGridFile;
                m_sOutputGridFormat = props.sOutputFormat;
            }
            checkBoxOpenOutputFile.Checked = props.bOpenOutputFiles;
            // The secondary grid and action are loaded in both modes, unlike the input and output
            // paths.
            textBoxSecondaryGrid.Text = props.sSecondaryGridFile;
            // nAction indexes the two list entries: 0 clips to the secondary grid's area and 1
            // blanks the area beneath it. An index outside -1 to 1 makes the ComboBox throw.
            comboBoxAction.SelectedIndex = props.nAction;
        }

        public void GetProps(ref GridToGridClipProperties props)
        {
            if (! m_bCombinedEdit)
            {
                props.sInputGridFile = textInputGrid.Text;
                props.sOutputGridFile = textOutputGrid.Text;
                props.sOutputFormat = m_sOutputGridFormat;
            } else
            {
                string sDir = textOutputGrid.Text;
                // Example: folder D:\out and an existing output C:\a\clip1.ers give
                // D:\out\clip1.ers.
                if (sDir != "...")
                {
                    props.sOutputGridFile = sDir + @"\" + Path.GetFileName(props.sOutputGridFile);
                }
            }
            props.bOpenOutputFiles = checkBoxOpenOutputFile.Checked;
            props.sSecondaryGridFile = textBoxSecondaryGrid.Text;
            // Returns -1 when no entry is selected.
            props.nAction = comboBoxAction.SelectedIndex;
        }

        private void buttonBrowseInputGrid_Click(object sender, EventArgs e)
        {
            FileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = m_sGridOpenFilter;
            fileDialog.FilterIndex = m_nGridOpenAllFormatsIndex;
            fileDialog.FileName = textInputGrid.Text;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                textInputGrid.Text = fileDialog.FileName;
            }
        }

        private void buttonBrowseOutputGrid_Click(object sender, EventArgs e)
        {
            if (m_bCombinedEdit)
            {
                FolderBrowserDialog fileBrowse = new FolderBrowserDialog();
                if (fileBrowse.ShowDialog() == DialogResult.OK)
                {
                    textOutputGrid.Text = fileBrowse.SelectedPath;
                }
            } else
            {
                FileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = m_sGridSaveFilter;
                fileDialog.FilterIndex = m_nGridSaveDefaultIndex;
                // Seeds the dialog with the current path minus its extension, so C:\data\out.ers
                // becomes C:\data\out.
                if (textOutputGrid.Text.Trim().Length > 0)
                    fileDialog.FileName = Path.GetDirectoryName(textOutputGrid.Text) + @"\" + Path.GetFileNameWithoutExtension(textOutputGrid.Text);
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Keeps the chosen filter for the next save dialog and maps it to a format
                    // name through the grid engine, converting the one-based FilterIndex to a
                    // zero-based index.
                    m_nGridSaveDefaultIndex = fileDialog.FilterIndex;
                    IntPtr sDefaultExtension = API.GUGetGridSaveName(m_nGridEngine, fileDialog.FilterIndex - 1);
                    m_sOutputGridFormat = Marshal.PtrToStringAnsi(sDefaultExtension);
                    textOutputGrid.Text = fileDialog.FileName;
                }
            }
        }

        private void buttonBrowseSecondaryGrid_Click(object sender, EventArgs e)
        {
            FileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = m_sGridOpenFilter;
            fileDialog.FilterIndex = m_nGridOpenAllFormatsIndex;
            // The dialog opens at the input grid's current path, not at the secondary grid's.
            fileDialog.FileName = textInputGrid.Text;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxSecondaryGrid.Text = fileDialog.FileName;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before closing lets a ShowDialog caller tell OK from Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
