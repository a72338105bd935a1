using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
	/// <summary>
	/// Summary description for LoadingForm.
	/// </summary>
	public class LoadingForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Timer timerOpacity;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// opacity percent
		/// </summary>
		private double startPercent;

		/// <summary>
		/// the starting opacity of the form
		/// </summary>
		public double StartPercent
		{
			get { return startPercent; }
			// Takes an opacity from 0 to 1 and applies it at once.
			set
			{
				startPercent = value;
				this.Opacity = startPercent;
			}
		}

		/// <summary>
		/// Increment accumulator
		/// </summary>
		private double IncStep = 1;

		private bool _IsDiscover = true;

		/// <summary>
		/// Read only in Load, so it must be set before the form is shown.
		/// </summary>
		public bool IsDiscover
		{
			set { _IsDiscover = value; }
			get { return _IsDiscover; }
		}

		private delegate void VoidVoid();

		/// <summary>
		/// Can be called from any thread. Off the UI thread the close is marshalled and waited for,
		/// and any exception from Invoke is swallowed.
		/// </summary>
		public void CloseForm()
		{
			if (this.InvokeRequired)
			{
				try
				{
					this.Invoke(new VoidVoid(base.Close));
				}
				catch
				{
				}
			}
			else
			{
				base.Close();
			}
		}

		public LoadingForm()
		{
			// 
			// reset the initial increment
			//
			IncStep = 1;
		
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Event handlers

		/// <summary>
		/// IncStep starts at 1 and the timer ticks every 1000 ms, so the first tick takes any
		/// opacity below 1 straight to 1. IncStep grows by a quarter per tick (1, 1.25, 1.5625)
		/// only while the opacity is below 1.
		/// </summary>
		private void timerOpacity_Tick(object sender, System.EventArgs e)
		{
			if (this.Opacity < 1)
			{
				// Linear ramp opacity of progress form up to 1
				double opacity = this.Opacity + IncStep;
				
				// Compound here ... get to full opacity in less time
				IncStep += (IncStep/4);

				// but test after increment to avoid overflow
				if (opacity > 1)
					opacity = 1;

				this.Opacity = opacity;
			}
		}

		private void LoadingForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Stops the ramp so no tick touches a closing form.
			timerOpacity.Enabled = false;
		}
		#endregion Event handlers

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadingForm));
			this.timerOpacity = new System.Windows.Forms.Timer(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// timerOpacity
			// 
			this.timerOpacity.Enabled = true;
			this.timerOpacity.Interval = 1000;
			this.timerOpacity.Tick += new System.EventHandler(this.timerOpacity_Tick);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Name = "label1";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// LoadingForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = global::Galrono.Windows.Properties.Resources.DiscoverBar;
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "LoadingForm";
			this.Opacity = 0;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoadingForm_FormClosing);
			this.Load += new System.EventHandler(this.LoadingForm_Load);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#endregion Windows Form Designer generated code

		private void LoadingForm_Load(object sender, System.EventArgs e)
		{
			if (this._IsDiscover)
			{
				this.BackgroundImage = global::Galrono.Windows.Properties.Resources.DiscoverBar;
			}
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
