using System;
using System.Windows.Forms;

using Galrono;
using ETWiz;

namespace Display3D
{
	/// <summary>
	/// Wizard page for selecting the grid that gives the Z values.
	/// </summary>
	public class GridOnly : InteriorWizardPage
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.ListBox gridList;
		private System.ComponentModel.Container components = null;

		public GridOnly()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridOnly));
			this.label1 = new System.Windows.Forms.Label();
			this.gridList = new System.Windows.Forms.ListBox();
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
			// gridList
			// 
			resources.ApplyResources(this.gridList, "gridList");
			this.gridList.Name = "gridList";
			// 
			// GridOnly
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.gridList);
			this.Name = "GridOnly";
			this.Load += new System.EventHandler(this.GridOnly_Load);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.gridList, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void GridOnly_Load(object sender, System.EventArgs e)
		{
			try
			{
				Display3DWizard wiz = (Display3DWizard)this.Wizard;
				//Load the list of grids
				if(InterfaceHelpers.LoadGridsIntoList(wiz.MapInfo, this.gridList, this.gridList.Items) < 1)
					this.gridList.Enabled = false;
				else
					this.gridList.Text = wiz.settings.ReadValue(this.Name, "GridTable");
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
			if(this.gridList.SelectedItems.Count < 1)
			{
				MessageBox.Show(this, "You must select a grid first", "Error");
				return null;
			}
			return "LastPage";
		}

		protected override string OnWizardBack()
		{
			return "SecondPage";
		}
	}
}
