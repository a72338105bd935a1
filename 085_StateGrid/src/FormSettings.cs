using System;
using System.Windows.Forms;

namespace StateGrid
{
    /// <summary>
    /// Label options kept in the user's registry as "On" or "Off": BlockLabel (block layer
    /// labels) and SubBlockLabel (sub-block labels drawn by the helper). Saved on OK.
    /// </summary>
    public class FormSettings : Form
    {
        private CheckBox checkBoxBlockLabel;
        private CheckBox checkBoxSubBlockLabel;
        private Button buttonOK;
        private Button buttonCancel;

        public FormSettings()
        {
            InitializeComponent();
            checkBoxBlockLabel.Checked = (Application.UserAppDataRegistry.GetValue("BlockLabel", "On") as string) != "Off";
            checkBoxSubBlockLabel.Checked = (Application.UserAppDataRegistry.GetValue("SubBlockLabel", "On") as string) != "Off";
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Application.UserAppDataRegistry.SetValue("BlockLabel", checkBoxBlockLabel.Checked ? "On" : "Off");
            Application.UserAppDataRegistry.SetValue("SubBlockLabel", checkBoxSubBlockLabel.Checked ? "On" : "Off");
        }

        private void InitializeComponent()
        {
            this.checkBoxBlockLabel = new CheckBox();
            this.checkBoxSubBlockLabel = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.checkBoxBlockLabel.Location = new System.Drawing.Point(16, 12);
            this.checkBoxBlockLabel.Size = new System.Drawing.Size(180, 20);
            this.checkBoxBlockLabel.Text = "Show block labels";
            this.checkBoxSubBlockLabel.Location = new System.Drawing.Point(16, 36);
            this.checkBoxSubBlockLabel.Size = new System.Drawing.Size(180, 20);
            this.checkBoxSubBlockLabel.Text = "Show sub-block labels";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(40, 66);
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(121, 66);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(208, 98);
            this.Controls.Add(this.checkBoxBlockLabel);
            this.Controls.Add(this.checkBoxSubBlockLabel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Label Settings";
            this.ResumeLayout(false);
        }
    }
}
