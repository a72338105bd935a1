using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Galrono.Windows.Drillhole
{
	public partial class DepthLog : DownholeLogBase, IAxisHostPane
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DepthLog));
			this.SuspendLayout();
			// 
			// DepthLog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "DepthLog";
			resources.ApplyResources(this, "$this");
			this.ParentChanged += new System.EventHandler(this.DepthLabelLog_ParentChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DepthLabels_Paint);
			this.FontChanged += new System.EventHandler(this.DepthLabelLog_FontChanged);
			this.ResumeLayout(false);

		}
	}
}
