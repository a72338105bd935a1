namespace Galrono.Windows.Drillhole
{
    partial class IntervalLog
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntervalLog));
            this.SuspendLayout();
            // 
            // IntervalLog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "IntervalLog";
            resources.ApplyResources(this, "$this");
            this.ParentChanged += new System.EventHandler(this.IntervalLabelLog_ParentChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DepthLabels_Paint);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
