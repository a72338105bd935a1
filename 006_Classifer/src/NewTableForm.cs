using System;
using System.IO;
using System.Windows.Forms;

namespace Classifer
{
    /// <summary>
    /// Output options for a new table: its file and the source fields copied beside the class
    /// field.
    /// </summary>
    public class NewTableForm : Form
    {
        public TextBox outputTableEdit;
        public CheckedListBox fieldList;
        private Label labelOutput;
        private Label labelFields;
        private Button browseButton;
        private Button okButton;
        private Button cancelButton;
        private SaveFileDialog saveFileDialog;

        public NewTableForm()
        {
            InitializeComponent();
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            // GetDirectoryName throws on a path with invalid characters. In that case the raw text
            // is used as the file name alone.
            try
            {
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(outputTableEdit.Text);
                saveFileDialog.FileName = Path.GetFileName(outputTableEdit.Text);
            }
            catch
            {
                saveFileDialog.FileName = outputTableEdit.Text;
            }
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                outputTableEdit.Text = saveFileDialog.FileName;
                // The caret moves to the end so the file name, not the folder, stays visible in
                // the narrow box.
                outputTableEdit.SelectionStart = outputTableEdit.Text.Length;
            }
        }

        private void InitializeComponent()
        {
            this.outputTableEdit = new TextBox();
            this.fieldList = new CheckedListBox();
            this.labelOutput = new Label();
            this.labelFields = new Label();
            this.browseButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.SuspendLayout();
            this.labelOutput.Text = "Output table";
            this.labelOutput.Location = new System.Drawing.Point(12, 12);
            this.labelOutput.Size = new System.Drawing.Size(300, 18);
            this.outputTableEdit.Location = new System.Drawing.Point(12, 32);
            this.outputTableEdit.Size = new System.Drawing.Size(268, 20);
            this.browseButton.Text = "...";
            this.browseButton.Location = new System.Drawing.Point(286, 30);
            this.browseButton.Size = new System.Drawing.Size(30, 23);
            this.browseButton.Click += new EventHandler(this.browseButton_Click);
            this.labelFields.Text = "Fields copied to the new table";
            this.labelFields.Location = new System.Drawing.Point(12, 62);
            this.labelFields.Size = new System.Drawing.Size(300, 18);
            this.fieldList.CheckOnClick = true;
            this.fieldList.Location = new System.Drawing.Point(12, 82);
            this.fieldList.Size = new System.Drawing.Size(304, 184);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(160, 276);
            this.okButton.Size = new System.Drawing.Size(75, 26);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(241, 276);
            this.cancelButton.Size = new System.Drawing.Size(75, 26);
            this.saveFileDialog.DefaultExt = "tab";
            this.saveFileDialog.Filter = "MapInfo tables (*.tab)|*.tab";
            this.Controls.AddRange(new Control[] { labelOutput, outputTableEdit, browseButton, labelFields, fieldList, okButton, cancelButton });
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(328, 314);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "New Table";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
