using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

namespace Galrono.Windows.Drillhole
{
	/// <summary>
	/// TextLog Instance
	/// </summary>
	public partial class TextLog : DownholeLogBase, IFontScale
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextLog));
			this.SuspendLayout();
			// 
			// TextLog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "TextLog";
			resources.ApplyResources(this, "$this");
			this.ParentChanged += new System.EventHandler(this.TextLog_ParentChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DepthLabels_Paint);
			this.ResumeLayout(false);

		}
	}
}
