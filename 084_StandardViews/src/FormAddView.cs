using System;
using System.Windows.Forms;

namespace StandardViews
{
    /// <summary>
    /// Names a new view. The captured centre, zoom and window size are shown for reference; only
    /// the description is edited and read back.
    /// </summary>
    public class FormAddView : Form
    {
        private TextBox textDescription;
        private Label labelDescription;
        private Label labelValues;
        private Button okBtn;
        private Button cancelBtn;
        private double _centerX, _centerY, _sizeX, _sizeY, _zoom;

        public FormAddView()
        {
            InitializeComponent();
        }

        public string Description
        {
            get { return textDescription.Text; }
            set { textDescription.Text = value; }
        }

        public double CenterX { set { _centerX = value; ShowValues(); } }
        public double CenterY { set { _centerY = value; ShowValues(); } }
        public double SizeX { set { _sizeX = value; ShowValues(); } }
        public double SizeY { set { _sizeY = value; ShowValues(); } }
        public double Zoom { set { _zoom = value; ShowValues(); } }

        private void ShowValues()
        {
            labelValues.Text = String.Format("Centre: {0:F6}, {1:F6}\nZoom: {2:G6} km\nWindow size: {3:G4} x {4:G4}",
                _centerX, _centerY, _zoom, _sizeX, _sizeY);
        }

        private void InitializeComponent()
        {
            this.labelDescription = new Label();
            this.textDescription = new TextBox();
            this.labelValues = new Label();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.SuspendLayout();
            this.labelDescription.Location = new System.Drawing.Point(8, 10);
            this.labelDescription.Size = new System.Drawing.Size(70, 16);
            this.labelDescription.Text = "Description:";
            this.textDescription.Location = new System.Drawing.Point(80, 8);
            this.textDescription.Size = new System.Drawing.Size(232, 20);
            this.labelValues.Location = new System.Drawing.Point(8, 36);
            this.labelValues.Size = new System.Drawing.Size(304, 48);
            this.okBtn.DialogResult = DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(156, 90);
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.Text = "OK";
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(237, 90);
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.Text = "Cancel";
            this.AcceptButton = this.okBtn;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(320, 121);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textDescription);
            this.Controls.Add(this.labelValues);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add View";
            this.ResumeLayout(false);
        }
    }
}
