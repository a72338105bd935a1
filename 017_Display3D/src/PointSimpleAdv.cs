using System;
using System.Windows.Forms;

using Galrono;
using ETWiz;

namespace Display3D
{
	/// <summary>
	/// Wizard page for choosing between a simple point display, with a Z from a field, grid or
	/// constant, and the advanced 3D points.
	/// </summary>
	public class PointSimpleAdv : InteriorWizardPage
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.RadioButton simpleRadio;
		public System.Windows.Forms.RadioButton advancedRadio;
		private System.ComponentModel.Container components = null;

		public PointSimpleAdv()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointSimpleAdv));
			this.label1 = new System.Windows.Forms.Label();
			this.simpleRadio = new System.Windows.Forms.RadioButton();
			this.advancedRadio = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).BeginInit();
			this.SuspendLayout();
			// 
			// m_titleLabel
			// 
			resources.ApplyResources(this.m_titleLabel, "m_titleLabel");
			// 
			// m_subtitleLabel
			// 
			resources.ApplyResources(this.m_subtitleLabel, "m_subtitleLabel");
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// simpleRadio
			// 
			resources.ApplyResources(this.simpleRadio, "simpleRadio");
			this.simpleRadio.Name = "simpleRadio";
			this.simpleRadio.Checked = true;
			this.simpleRadio.TabStop = true;
			// 
			// advancedRadio
			// 
			resources.ApplyResources(this.advancedRadio, "advancedRadio");
			this.advancedRadio.Name = "advancedRadio";
			// 
			// PointSimpleAdv
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.simpleRadio);
			this.Controls.Add(this.advancedRadio);
			this.Name = "PointSimpleAdv";
			this.Load += new System.EventHandler(this.PointSimpleAdv_Load);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.simpleRadio, 0);
			this.Controls.SetChildIndex(this.advancedRadio, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void PointSimpleAdv_Load(object sender, System.EventArgs e)
		{
			try
			{
				Display3DWizard wiz = (Display3DWizard)this.Wizard;
				//Set default from the last run
				this.simpleRadio.Checked = Convert.ToBoolean(wiz.settings.ReadValue(this.Name, "Simple"));
				this.advancedRadio.Checked = Convert.ToBoolean(wiz.settings.ReadValue(this.Name, "Advanced"));
			}
			catch{}
		}

		protected override bool OnSetActive()
		{
			if (! base.OnSetActive())
				return false;

			this.Wizard.SetWizardButtons(WizardButton.Back | WizardButton.Next);

			return true;
		}

		protected override string OnWizardNext()
		{
			// The simple display asks where Z comes from; the advanced one needs nothing more.
			if(this.simpleRadio.Checked)
				return "SimpleGrid";
			return "LastPage";
		}

		protected override string OnWizardBack()
		{
			return "ObjectSelectPage";
		}
	}
}
