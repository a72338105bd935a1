/*
 * Dialog that lets the user pick either entries from a supplied list (m_sFilesOpenInMapInfo) or
 * files from disk, and hands the choice back through the public sFilePaths and
 * bFilePathsAreTableNames fields. The caller constructs it, shows it modally and, when
 * DialogResult is OK, reads sFilePaths. bFilePathsAreTableNames tells whether those strings came
 * from the list (true) or from the file dialog (false). OK stays disabled until the list has a
 * selection, and double-clicking the list acts like OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace GridUtilityBatch
{
    public partial class OpenFileForm : Form
    {
        private string m_sFileFilter;
        private int m_nAllRecognizedFileFormatsIndex;
        private string[] m_sFilesOpenInMapInfo;
        private string m_sPopupPrompt;
        private bool m_bMultipleFiles;
        public string[] sFilePaths;
        public bool bFilePathsAreTableNames;
        
        public OpenFileForm(string[] sFilesOpenInMapInfo, string  sFileFilter, 
            int nAllRecognizedFileFormatsIndex, string sTitle, string sSubTitle,
            string sPopupPrompt, bool bMultipleFiles)
        {
            InitializeComponent();

            // Reset here so that a result from Browse reports false; only buttonOK_Click sets it
            // to true.
            bFilePathsAreTableNames = false;

            m_sFilesOpenInMapInfo = sFilesOpenInMapInfo;
            m_sFileFilter = sFileFilter;
            m_nAllRecognizedFileFormatsIndex = nAllRecognizedFileFormatsIndex;
            // Enabled again by listBoxOpenGrids_SelectedIndexChanged once at least one entry is
            // selected.
            buttonOK.Enabled = false;
            int n = m_sFilesOpenInMapInfo.GetLength(0);
            for (int i = 0; i < n; i++)
            {
 	            listBoxOpenGrids.Items.Add(m_sFilesOpenInMapInfo[i]);
            }
            Text = sTitle;
            labelSelectFilesOpenInMI.Text = sSubTitle;
            m_sPopupPrompt = sPopupPrompt;
            // Replaces the MultiExtended mode set in the designer, so a single-pick caller gets
            // one selection in the list as well as in the file dialog.
            this.listBoxOpenGrids.SelectionMode = bMultipleFiles ? SelectionMode.MultiExtended : SelectionMode.One;
            this.m_bMultipleFiles = bMultipleFiles;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Multiselect = m_bMultipleFiles;
            ofd.Filter = m_sFileFilter;
            // Used as the file dialog's FilterIndex, which chooses the filter shown first.
            ofd.FilterIndex = m_nAllRecognizedFileFormatsIndex;
            ofd.Title = m_sPopupPrompt;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                int n = ofd.FileNames.Count<string>();                
                sFilePaths = new string[n];
                for (int i = 0; i < n; i++)
                {
                    sFilePaths[i] = ofd.FileNames[i];
                }
                // A file pick closes the whole form and skips the list. If the file dialog is
                // cancelled, the form stays open.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close(); 
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            int n = listBoxOpenGrids.SelectedItems.Count;
            // With no selection nothing happens, which also covers a double-click that leaves
            // nothing selected.
            if (n > 0)
            {                
                sFilePaths = new string[n];
                for (int i = 0; i < n; i++)
                {
                    sFilePaths[i] = listBoxOpenGrids.SelectedItems[i].ToString();
                }

                bFilePathsAreTableNames = true;

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }

        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void listBoxOpenGrids_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonOK.Enabled = listBoxOpenGrids.SelectedItems.Count > 0;
        }

        private void listBoxOpenGrids_DoubleClick(object sender, EventArgs e)
        {
            buttonOK_Click(sender, e);
        }                     
    }
}
