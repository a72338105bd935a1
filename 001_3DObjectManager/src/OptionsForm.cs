using System;
using System.IO;
using System.Windows.Forms;
using Galrono;

namespace _3DObjectManager
{
	/// <summary>
	/// Options of the 3D object manager: the folder that holds the pictures offered for the
	/// objects. A relative folder is taken from the application path.
	/// </summary>
	public class OptionsForm : Form
	{
		public MIConnection _mapInfo;
		public TextBox directoriesEdit;
		private Label directoriesLabel;
		private Button browseBtn;
		private Button okBtn;
		private Button cancelBtn;
		private FolderBrowserDialog folderBrowserDialog;

		public OptionsForm()
		{
			InitializeComponent();
		}

		private void browseBtn_Click(object sender, EventArgs e)
		{
			string dir = directoriesEdit.Text;
			// A relative folder is resolved against the application path so the dialog opens
			// there. Choosing a folder replaces the text with an absolute path.
			if (!Path.IsPathRooted(dir))
			{
				dir = Path.Combine(Application.StartupPath, dir);
			}
			folderBrowserDialog.SelectedPath = dir;
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
			{
				directoriesEdit.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void InitializeComponent()
		{
			this.directoriesLabel = new Label();
			this.directoriesEdit = new TextBox();
			this.browseBtn = new Button();
			this.okBtn = new Button();
			this.cancelBtn = new Button();
			this.folderBrowserDialog = new FolderBrowserDialog();
			this.SuspendLayout();
			this.directoriesLabel.Text = "Picture directory";
			this.directoriesLabel.Location = new System.Drawing.Point(12, 12);
			this.directoriesLabel.Size = new System.Drawing.Size(300, 18);
			this.directoriesEdit.Location = new System.Drawing.Point(12, 32);
			this.directoriesEdit.Size = new System.Drawing.Size(300, 20);
			this.browseBtn.Text = "...";
			this.browseBtn.Location = new System.Drawing.Point(318, 30);
			this.browseBtn.Size = new System.Drawing.Size(30, 23);
			this.browseBtn.Click += new EventHandler(this.browseBtn_Click);
			this.okBtn.Text = "OK";
			this.okBtn.DialogResult = DialogResult.OK;
			this.okBtn.Location = new System.Drawing.Point(192, 66);
			this.okBtn.Size = new System.Drawing.Size(75, 26);
			this.cancelBtn.Text = "Cancel";
			this.cancelBtn.DialogResult = DialogResult.Cancel;
			this.cancelBtn.Location = new System.Drawing.Point(273, 66);
			this.cancelBtn.Size = new System.Drawing.Size(75, 26);
			this.Controls.AddRange(new Control[] { directoriesLabel, directoriesEdit, browseBtn, okBtn, cancelBtn });
			this.AcceptButton = this.okBtn;
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(360, 104);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Options";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
