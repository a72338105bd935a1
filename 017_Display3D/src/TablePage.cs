using System;
using System.Windows.Forms;

using Galrono;
using ETWiz;

namespace Display3D
{
	/// <summary>
	/// Wizard page for choosing the table whose objects are shown in 3D.
	/// </summary>
	public class TablePage : InteriorWizardPage
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.ListBox tableList;
		private System.ComponentModel.Container components = null;

		public TablePage()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TablePage));
			this.label1 = new System.Windows.Forms.Label();
			this.tableList = new System.Windows.Forms.ListBox();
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
			// tableList
			// 
			resources.ApplyResources(this.tableList, "tableList");
			this.tableList.Name = "tableList";
			// 
			// TablePage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tableList);
			this.Name = "TablePage";
			this.Load += new System.EventHandler(this.TablePage_Load);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.tableList, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Lists the open vector tables and selects the table of the previous run if it is open.
		/// </summary>
		private void TablePage_Load(object sender, System.EventArgs e)
		{
			try
			{
				Display3DWizard wiz = (Display3DWizard)this.Wizard;
				//Load the list of tables
				InterfaceHelpers.LoadVectorTablesIntoList(wiz.MapInfo, this.tableList, this.tableList.Items, false, false);

				//Set default
				this.tableList.Text = wiz.settings.ReadValue(this.Name, "Table");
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
			if(this.tableList.SelectedItems.Count < 1)
			{
				MessageBox.Show(this, "You must select a table first", "Error");
				return null;
			}
			return "ObjectSelectPage";
		}

		protected override string OnWizardBack()
		{
			return "SecondPage";
		}
	}
}
