/*
 * Settings dialog whose properties read and write its controls directly, so callers set them
 * before showing it and read them back after it closes. The OK and Cancel buttons close it through
 * their DialogResult values. Adding new sections is a check box that enables or disables the two
 * radio buttons choosing where sections go. The path can be typed or picked with a folder browser.
 */
using System;
using System.Windows.Forms;
using SectionManager.Properties;

namespace SectionManager
{
    public partial class FormSettings : Form
    {
        public string ProjectName
        {
            get { return textBoxProjectName.Text; }
            set { textBoxProjectName.Text = value; }
        }

        public string ProjectPath
        {
            get { return textBoxProjectPath.Text; }
            set { textBoxProjectPath.Text = value; }
        }

        public bool AddNewSections
        {
            get { return checkBoxAddNewToSectionManager.Checked; }
            set
            {
                checkBoxAddNewToSectionManager.Checked = value;
                // Setting Checked raises CheckedChanged only when the value changes, so the
                // handler is called directly to sync the radio buttons' enabled state even when it
                // doesn't change.
                checkBoxAddNewToSectionManager_CheckedChanged(null, null);
            }
        }

        public bool AddSectionInSubDirectory
        {
            get
            {
                // Returns false when neither radio button is checked.
                if (radioButtonAddInDirectory.Checked)
                {
                    return true;
                }
                
                return false;
            }
            set
            {
                if (value)
                {
                    radioButtonAddInDirectory.Checked = true;
                }
                else
                {
                    // Radio buttons in the same group box uncheck each other, so checking one
                    // clears the other.
                    radioButtonAddToRoot.Checked = true;
                }
            }
        }

        public FormSettings()
        {
            InitializeComponent();
        }

        private void FormSettings_Load(object sender, EventArgs e)
        {
            // Moves the caret to the end so the tail of a long path is visible.
            textBoxProjectPath.SelectionStart = textBoxProjectPath.Text.Length;
        }

        private void checkBoxAddNewToSectionManager_CheckedChanged(object sender, EventArgs e)
        {
            radioButtonAddToRoot.Enabled = checkBoxAddNewToSectionManager.Checked;
            radioButtonAddInDirectory.Enabled = checkBoxAddNewToSectionManager.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
        }

        private void buttonProjectPath_Click(object sender, EventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = Resources.LabelProjectFolderPicker;
            // Opens the browser at the currently entered path.
            folderBrowserDialog.SelectedPath = textBoxProjectPath.Text;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                textBoxProjectPath.Text = folderBrowserDialog.SelectedPath;
                textBoxProjectPath.SelectionStart = textBoxProjectPath.Text.Length;
            }
        }
    }
}
