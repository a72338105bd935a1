using System;
using System.Windows.Forms;

using Galrono;
using ETWiz;

namespace Display3D
{
	/// <summary>
	/// Wizard page for choosing what to show in 3D: a map window or the objects of a table.
	/// </summary>
	public class SecondPage : InteriorWizardPage
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.RadioButton MapRadio;
		public System.Windows.Forms.RadioButton tableRadio;
		private System.ComponentModel.Container components = null;

		public SecondPage()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecondPage));
			this.label1 = new System.Windows.Forms.Label();
			this.MapRadio = new System.Windows.Forms.RadioButton();
			this.tableRadio = new System.Windows.Forms.RadioButton();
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
			// MapRadio
			// 
			resources.ApplyResources(this.MapRadio, "MapRadio");
			this.MapRadio.Name = "MapRadio";
			this.MapRadio.Checked = true;
			this.MapRadio.TabStop = true;
			// 
			// tableRadio
			// 
			resources.ApplyResources(this.tableRadio, "tableRadio");
			this.tableRadio.Name = "tableRadio";
			// 
			// SecondPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.MapRadio);
			this.Controls.Add(this.tableRadio);
			this.Name = "SecondPage";
			this.Load += new System.EventHandler(this.SecondPage_Load);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.MapRadio, 0);
			this.Controls.SetChildIndex(this.tableRadio, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Restores the choice of the previous run; a missing or unreadable value keeps the map.
		/// </summary>
		private void SecondPage_Load(object sender, System.EventArgs e)
		{
			try
			{
				Display3DWizard wiz = (Display3DWizard)this.Wizard;
				this.MapRadio.Checked = Convert.ToBoolean(wiz.settings.ReadValue(this.Name, "3DMap"));
				this.tableRadio.Checked = Convert.ToBoolean(wiz.settings.ReadValue(this.Name, "Table"));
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
			// A map goes on to the map pages, a table to the table pages.
			if(this.MapRadio.Checked)
				return "MapPage";
			return "TablePage";
		}

		protected override string OnWizardBack()
		{
			return "FirstPage";
		}
	}
}
