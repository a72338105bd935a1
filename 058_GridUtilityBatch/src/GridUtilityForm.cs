using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GridUtilityBatch
{
    /// <summary>
    /// The part the job dialogs share, as in CurvatureForm: input and output grid with browse
    /// buttons, "open output" and OK/Cancel. In combined edit (several rows) the input is fixed and
    /// the output box holds a folder. Each dialog adds its own rows with AddRow.
    /// </summary>
    public class GridUtilityForm : Form
    {
        protected TextBox textInputGrid = new TextBox();
        protected TextBox textOutputGrid = new TextBox();
        protected Button buttonBrowseInputGrid = new Button();
        protected Button buttonBrowseOutputGrid = new Button();
        protected CheckBox checkBoxOpenOutputFile = new CheckBox();
        protected Button buttonOK = new Button();
        protected Button buttonCancel = new Button();

        protected bool m_bCombinedEdit;
        protected int m_nGridEngine;
        protected string m_sGridOpenFilter;
        protected int m_nGridOpenAllFormatsIndex;
        protected string m_sGridSaveFilter;
        protected int m_nGridSaveDefaultIndex;
        protected string m_sOutputGridFormat = "ERMapper";
        private int m_nNextRowY = 10;

        public GridUtilityForm(string sTitle, bool combinedEdit, int nGridEngine, string sGridOpenFilter, int nGridOpenAllFormatsIndex,
                               string sGridSaveFilter, int nGridSaveDefaultIndex)
        {
            m_bCombinedEdit = combinedEdit;
            m_nGridEngine = nGridEngine;
            m_sGridOpenFilter = sGridOpenFilter;
            m_nGridOpenAllFormatsIndex = nGridOpenAllFormatsIndex;
            m_sGridSaveFilter = sGridSaveFilter;
            m_nGridSaveDefaultIndex = nGridSaveDefaultIndex;

            Text = sTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            textInputGrid.ReadOnly = true;
            textOutputGrid.ReadOnly = true;
            AddRow("Input grid:", textInputGrid, buttonBrowseInputGrid, Properties.Resources.Open);
            AddRow("Output file:", textOutputGrid, buttonBrowseOutputGrid, Properties.Resources.Save);
            buttonBrowseInputGrid.Click += new EventHandler(buttonBrowseInputGrid_Click);
            buttonBrowseOutputGrid.Click += new EventHandler(buttonBrowseOutputGrid_Click);

            // The output browse button stays enabled in combined edit so a folder can be picked.
            textInputGrid.Enabled = !combinedEdit;
            buttonBrowseInputGrid.Enabled = !combinedEdit;
            textOutputGrid.Enabled = !combinedEdit;

            checkBoxOpenOutputFile.Text = "Open output file";
            buttonOK.Text = "OK";
            buttonCancel.Text = "Cancel";
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Adds one row: a label, the control and an optional browse button to its right.
        /// </summary>
        protected void AddRow(string sLabel, Control control, Button browse = null, Image image = null)
        {
            Label label = new Label();
            label.Text = sLabel;
            label.SetBounds(10, m_nNextRowY + 3, 150, 20);
            control.SetBounds(165, m_nNextRowY, 300, 23);
            Controls.Add(label);
            Controls.Add(control);
            if (browse != null)
            {
                browse.SetBounds(470, m_nNextRowY - 1, 30, 25);
                browse.Image = image;
                Controls.Add(browse);
            }
            m_nNextRowY += 30;
        }

        /// <summary>
        /// Puts the "open output" box and OK/Cancel under the rows; each dialog calls it last.
        /// </summary>
        protected void FinishLayout()
        {
            checkBoxOpenOutputFile.SetBounds(165, m_nNextRowY, 300, 23);
            buttonOK.SetBounds(320, m_nNextRowY + 35, 85, 25);
            buttonCancel.SetBounds(415, m_nNextRowY + 35, 85, 25);
            Controls.Add(checkBoxOpenOutputFile);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            ClientSize = new Size(515, m_nNextRowY + 70);
        }

        protected void SetFiles(GridUtilityProperties props, string sOutputFile, string sOutputFormat)
        {
            if (m_bCombinedEdit)
            {
                textInputGrid.Text = "...";
                textOutputGrid.Text = "...";
            }
            else
            {
                textInputGrid.Text = props.sInputGridFile;
                textOutputGrid.Text = sOutputFile;
                m_sOutputGridFormat = sOutputFormat;
            }
            checkBoxOpenOutputFile.Checked = props.bOpenOutputFiles;
        }

        /// <summary>
        /// Outside combined edit the paths and format come from the dialog. In combined edit only
        /// the folder of each job's own output changes ("..." leaves it as it is).
        /// </summary>
        protected void GetFiles(GridUtilityProperties props, ref string sOutputFile, ref string sOutputFormat)
        {
            if (!m_bCombinedEdit)
            {
                props.sInputGridFile = textInputGrid.Text;
                sOutputFile = textOutputGrid.Text;
                sOutputFormat = m_sOutputGridFormat;
            }
            else if (textOutputGrid.Text != "...")
            {
                sOutputFile = textOutputGrid.Text + "\\" + Path.GetFileName(sOutputFile);
            }
            props.bOpenOutputFiles = checkBoxOpenOutputFile.Checked;
        }

        private void buttonBrowseInputGrid_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = m_sGridOpenFilter;
            dlg.FilterIndex = m_nGridOpenAllFormatsIndex;
            dlg.FileName = textInputGrid.Text;
            if (dlg.ShowDialog() == DialogResult.OK)
                textInputGrid.Text = dlg.FileName;
        }

        private void buttonBrowseOutputGrid_Click(object sender, EventArgs e)
        {
            if (m_bCombinedEdit)
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                    textOutputGrid.Text = dlg.SelectedPath;
            }
            else
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = m_sGridSaveFilter;
                dlg.FilterIndex = m_nGridSaveDefaultIndex;
                if (textOutputGrid.Text.Trim().Length > 0)
                    dlg.FileName = Path.GetDirectoryName(textOutputGrid.Text) + "\\" + Path.GetFileNameWithoutExtension(textOutputGrid.Text);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_nGridSaveDefaultIndex = dlg.FilterIndex;
                    m_sOutputGridFormat = GetSaveFormat(dlg.FilterIndex);
                    textOutputGrid.Text = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// The engine's format name for a save filter; FilterIndex is 1-based, the engine's 0-based.
        /// Vectorize overrides it, as its formats are not grid formats.
        /// </summary>
        protected virtual string GetSaveFormat(int nFilterIndex)
        {
            return Marshal.PtrToStringAnsi(API.GUGetGridSaveName(m_nGridEngine, nFilterIndex - 1));
        }

        /// <summary>
        /// The dialog's own check before OK; a dialog whose entries can't be read says so and
        /// returns false.
        /// </summary>
        protected virtual bool IsValid()
        {
            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (IsValid())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Reads a number typed in a box, or tells the user which entry is wrong.
        /// </summary>
        protected bool ReadDouble(TextBox box, string sName, out double dValue)
        {
            if (double.TryParse(box.Text, out dValue))
                return true;
            MessageBox.Show(this, sName + " must be a number.");
            box.Focus();
            return false;
        }
    }
}
