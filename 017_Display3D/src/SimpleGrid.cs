using System;
using System.Windows.Forms;

using Galrono;
using ETWiz;

namespace Display3D
{
	/// <summary>
	/// Wizard page for the simple display: where the Z of each object comes from, a field of the
	/// table, a grid or a constant, alone or together.
	/// </summary>
	public class SimpleGrid : InteriorWizardPage
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.CheckBox fieldCheck;
		public System.Windows.Forms.ComboBox fieldList;
		public System.Windows.Forms.CheckBox gridCheck;
		public System.Windows.Forms.ComboBox gridList;
		public System.Windows.Forms.CheckBox constantCheck;
		public System.Windows.Forms.TextBox constantText;
		private System.ComponentModel.Container components = null;

		public SimpleGrid()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleGrid));
			this.label1 = new System.Windows.Forms.Label();
			this.fieldCheck = new System.Windows.Forms.CheckBox();
			this.fieldList = new System.Windows.Forms.ComboBox();
			this.gridCheck = new System.Windows.Forms.CheckBox();
			this.gridList = new System.Windows.Forms.ComboBox();
			this.constantCheck = new System.Windows.Forms.CheckBox();
			this.constantText = new System.Windows.Forms.TextBox();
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
			// fieldCheck
			// 
			resources.ApplyResources(this.fieldCheck, "fieldCheck");
			this.fieldCheck.Name = "fieldCheck";
			this.fieldCheck.CheckedChanged += new System.EventHandler(this.zSource_CheckedChanged);
			// 
			// fieldList
			// 
			resources.ApplyResources(this.fieldList, "fieldList");
			this.fieldList.Name = "fieldList";
			this.fieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// 
			// gridCheck
			// 
			resources.ApplyResources(this.gridCheck, "gridCheck");
			this.gridCheck.Name = "gridCheck";
			this.gridCheck.CheckedChanged += new System.EventHandler(this.zSource_CheckedChanged);
			// 
			// gridList
			// 
			resources.ApplyResources(this.gridList, "gridList");
			this.gridList.Name = "gridList";
			this.gridList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// 
			// constantCheck
			// 
			resources.ApplyResources(this.constantCheck, "constantCheck");
			this.constantCheck.Name = "constantCheck";
			this.constantCheck.Checked = true;
			this.constantCheck.CheckedChanged += new System.EventHandler(this.zSource_CheckedChanged);
			// 
			// constantText
			// 
			resources.ApplyResources(this.constantText, "constantText");
			this.constantText.Name = "constantText";
			// 
			// SimpleGrid
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label1);
			this.Controls.Add(this.fieldCheck);
			this.Controls.Add(this.fieldList);
			this.Controls.Add(this.gridCheck);
			this.Controls.Add(this.gridList);
			this.Controls.Add(this.constantCheck);
			this.Controls.Add(this.constantText);
			this.Name = "SimpleGrid";
			this.Load += new System.EventHandler(this.SimpleGrid_Load);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.fieldCheck, 0);
			this.Controls.SetChildIndex(this.fieldList, 0);
			this.Controls.SetChildIndex(this.gridCheck, 0);
			this.Controls.SetChildIndex(this.gridList, 0);
			this.Controls.SetChildIndex(this.constantCheck, 0);
			this.Controls.SetChildIndex(this.constantText, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Lists the grids and restores the previous run's choices. The fields are listed when the
		/// page is shown, because they belong to the table chosen on TablePage.
		/// </summary>
		private void SimpleGrid_Load(object sender, System.EventArgs e)
		{
			Display3DWizard wiz = (Display3DWizard)this.Wizard;
			IniFile settings = wiz.settings;
			try
			{
				//Load the list of grids
				if(InterfaceHelpers.LoadGridsIntoList(wiz.MapInfo, this.gridList, this.gridList.Items) > 0)
					this.gridList.Text = settings.ReadValue(this.Name, "GridTable");

				//Set defaults from the last run
				this.constantText.Text = settings.ReadValue(this.Name, "ZConstant");
				this.gridCheck.Checked = Convert.ToBoolean(settings.ReadValue(this.Name, "UseGridZ"));
				this.fieldCheck.Checked = Convert.ToBoolean(settings.ReadValue(this.Name, "UseFieldZ"));
				this.constantCheck.Checked = Convert.ToBoolean(settings.ReadValue(this.Name, "UseConstantZ"));
			}
			catch{}
			zSource_CheckedChanged(this, EventArgs.Empty);
		}

		private void zSource_CheckedChanged(object sender, System.EventArgs e)
		{
			this.fieldList.Enabled = this.fieldCheck.Checked;
			this.gridList.Enabled = this.gridCheck.Checked;
			this.constantText.Enabled = this.constantCheck.Checked;
		}

		protected override bool OnSetActive()
		{
			if (! base.OnSetActive())
				return false;

			Display3DWizard wiz = (Display3DWizard)this.Wizard;
			try
			{
				// All the table's fields are listed in table order, so the list index plus one is
				// the field's column number in the command.
				TablePage page = (TablePage)wiz.GetPage("TablePage");
				InterfaceHelpers.LoadTableFieldsIntoList(wiz.MapInfo, page.tableList.Text, this.fieldList, this.fieldList.Items, -1, false);
				if(this.fieldList.SelectedIndex < 0)
					this.fieldList.Text = wiz.settings.ReadValue(this.Name, "ZField");
			}
			catch{}

			this.Wizard.SetWizardButtons(WizardButton.Back | WizardButton.Next);

			return true;
		}

		protected override string OnWizardNext()
		{
			double zConstant;
			if(this.fieldCheck.Checked && this.fieldList.SelectedIndex < 0)
			{
				MessageBox.Show(this, "You must select a field first", "Error");
				return null;
			}
			if(this.gridCheck.Checked && this.gridList.SelectedIndex < 0)
			{
				MessageBox.Show(this, "You must select a grid first", "Error");
				return null;
			}
			if(this.constantCheck.Checked && !Double.TryParse(this.constantText.Text, out zConstant))
			{
				MessageBox.Show(this, "The constant Z must be a number", "Error");
				return null;
			}
			return "LastPage";
		}

		protected override string OnWizardBack()
		{
			ObjectSelectPage page = (ObjectSelectPage)((Display3DWizard)this.Wizard).GetPage("ObjectSelectPage");
			if(page.linesRadio.Checked)
				return "LineSimpleAdv";
			return "PointSimpleAdv";
		}
	}
}
