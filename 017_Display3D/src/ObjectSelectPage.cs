using System;
using System.Windows.Forms;

using Galrono;
using ETWiz;

namespace Display3D
{
	/// <summary>
	/// Wizard page for choosing how the table's objects are shown: as points or as lines.
	/// </summary>
	public class ObjectSelectPage : InteriorWizardPage
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.RadioButton pointsRadio;
		public System.Windows.Forms.RadioButton linesRadio;
		public System.Windows.Forms.RadioButton tubesRadio;
		private System.ComponentModel.Container components = null;

		public ObjectSelectPage()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectSelectPage));
			this.label1 = new System.Windows.Forms.Label();
			this.pointsRadio = new System.Windows.Forms.RadioButton();
			this.linesRadio = new System.Windows.Forms.RadioButton();
			this.tubesRadio = new System.Windows.Forms.RadioButton();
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
			// pointsRadio
			// 
			resources.ApplyResources(this.pointsRadio, "pointsRadio");
			this.pointsRadio.Name = "pointsRadio";
			this.pointsRadio.Checked = true;
			this.pointsRadio.TabStop = true;
			// 
			// linesRadio
			// 
			resources.ApplyResources(this.linesRadio, "linesRadio");
			this.linesRadio.Name = "linesRadio";
			// 
			// tubesRadio
			// 
			resources.ApplyResources(this.tubesRadio, "tubesRadio");
			this.tubesRadio.Name = "tubesRadio";
			// No 3D command exists for tubes (see Display3DWizard.DisplayObjectsIn3D).
			this.tubesRadio.Enabled = false;
			// 
			// ObjectSelectPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pointsRadio);
			this.Controls.Add(this.linesRadio);
			this.Controls.Add(this.tubesRadio);
			this.Name = "ObjectSelectPage";
			this.Load += new System.EventHandler(this.ObjectSelectPage_Load);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.pointsRadio, 0);
			this.Controls.SetChildIndex(this.linesRadio, 0);
			this.Controls.SetChildIndex(this.tubesRadio, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void ObjectSelectPage_Load(object sender, System.EventArgs e)
		{
			try
			{
				Display3DWizard wiz = (Display3DWizard)this.Wizard;
				//Set default from the last run
				this.pointsRadio.Checked = Convert.ToBoolean(wiz.settings.ReadValue(this.Name, "Point"));
				this.linesRadio.Checked = Convert.ToBoolean(wiz.settings.ReadValue(this.Name, "Line"));
				this.tubesRadio.Checked = Convert.ToBoolean(wiz.settings.ReadValue(this.Name, "Tube"));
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
			// Points and lines each have their own simple / advanced page.
			if(this.pointsRadio.Checked)
				return "PointSimpleAdv";
			if(this.linesRadio.Checked)
				return "LineSimpleAdv";
			MessageBox.Show(this, "You must select points or lines first", "Error");
			return null;
		}

		protected override string OnWizardBack()
		{
			return "TablePage";
		}
	}
}
