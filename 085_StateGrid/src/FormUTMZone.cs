using System;
using System.Windows.Forms;

namespace StateGrid
{
    /// <summary>
    /// Picks the UTM zone for the projected grid of VIC and TAS: zone 54 or 55.
    /// </summary>
    public class FormUTMZone : Form
    {
        private RadioButton radioButton54;
        private RadioButton radioButton55;
        private Button buttonOK;
        private Button buttonCancel;

        public FormUTMZone()
        {
            InitializeComponent();
        }

        public string UTMZone
        {
            get { return radioButton54.Checked ? "54" : "55"; }
        }

        private void InitializeComponent()
        {
            this.radioButton54 = new RadioButton();
            this.radioButton55 = new RadioButton();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.radioButton54.Location = new System.Drawing.Point(16, 12);
            this.radioButton54.Size = new System.Drawing.Size(160, 20);
            this.radioButton54.Text = "Zone 54 (centre 141°E)";
            this.radioButton55.Checked = true;
            this.radioButton55.Location = new System.Drawing.Point(16, 36);
            this.radioButton55.Size = new System.Drawing.Size(160, 20);
            this.radioButton55.Text = "Zone 55 (centre 147°E)";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(24, 66);
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(105, 66);
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(192, 98);
            this.Controls.Add(this.radioButton54);
            this.Controls.Add(this.radioButton55);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "UTM Zone";
            this.ResumeLayout(false);
        }
    }
}
