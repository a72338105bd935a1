/*
 * Shows an export folder in a read-only box that changes only through a folder browser or the
 * ProjectPath setter; callers can test the folder with ProjectPathExists.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SynelinExporter
{
    public partial class Project : UserControl
    {
        public Project()
        {
            InitializeComponent();

            toolTip1.SetToolTip(btnBrowseFolder, Properties.Resources.TOOLTIP_FOLDER_EXPORT);
        }

        public string ProjectPath
        {
            get { return txtProjectPath.Text; }
            set { txtProjectPath.Text = value; }
        }

        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.Description = "Select a directory where the files will be exported.";

            // Opens the browser at the current folder only when that folder still exists on disk.
            if (!string.IsNullOrEmpty(ProjectPath) && Directory.Exists(ProjectPath))
            {
                folderBrowserDialog1.SelectedPath = ProjectPath;
            }
            
            DialogResult result = folderBrowserDialog1.ShowDialog(this);

            // Cancel leaves the current path unchanged.
            if (result == DialogResult.OK)
            {
                ProjectPath = folderBrowserDialog1.SelectedPath;
            }
        }

       
        public bool ProjectPathExists()
        {
            return Directory.Exists(ProjectPath);
        }
    }
}
