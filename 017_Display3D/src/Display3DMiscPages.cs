/*
 * Two wizard pages share the hosting Display3DWizard's MapInfo object and its settings IniFile,
 * keyed by each page's Name. MapPage lists the mappers, restores the last "3DMap" choice, and will
 * not move on to "MapGrid" until a map is selected. MapGrid then offers either a constant value or
 * a grid table. It switches to grid mode when a layer of the map chosen on MapPage is a grid
 * table, so MapPage must be loaded first. Otherwise it restores the saved settings and moves on to
 * "LastPage".
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Galrono;
using ETWiz;

namespace Display3D
{
	/// <summary>
	/// Wizard page for selecting the grids used for terrain.
	/// </summary>
	public class MapGrid : InteriorWizardPage
	{
		public System.Windows.Forms.ListBox gridList;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.RadioButton gridRadio;
		public System.Windows.Forms.RadioButton constantRadio;
		public System.Windows.Forms.TextBox constantText;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.ComponentModel.IContainer components;

		public MapGrid()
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapGrid));
			this.gridList = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gridRadio = new System.Windows.Forms.RadioButton();
			this.constantRadio = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.constantText = new System.Windows.Forms.TextBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// m_titleLabel
			// 
			this.m_titleLabel.AccessibleDescription = null;
			this.m_titleLabel.AccessibleName = null;
			resources.ApplyResources(this.m_titleLabel, "m_titleLabel");
			this.errorProvider.SetError(this.m_titleLabel, resources.GetString("m_titleLabel.Error"));
			this.errorProvider.SetIconAlignment(this.m_titleLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_titleLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.m_titleLabel, ((int)(resources.GetObject("m_titleLabel.IconPadding"))));
			// 
			// m_subtitleLabel
			// 
			this.m_subtitleLabel.AccessibleDescription = null;
			this.m_subtitleLabel.AccessibleName = null;
			resources.ApplyResources(this.m_subtitleLabel, "m_subtitleLabel");
			this.m_subtitleLabel.BackColor = System.Drawing.SystemColors.Control;
			this.errorProvider.SetError(this.m_subtitleLabel, resources.GetString("m_subtitleLabel.Error"));
			this.errorProvider.SetIconAlignment(this.m_subtitleLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_subtitleLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.m_subtitleLabel, ((int)(resources.GetObject("m_subtitleLabel.IconPadding"))));
			// 
			// m_headerPanel
			// 
			this.m_headerPanel.AccessibleDescription = null;
			this.m_headerPanel.AccessibleName = null;
			resources.ApplyResources(this.m_headerPanel, "m_headerPanel");
			this.m_headerPanel.BackgroundImage = null;
			this.errorProvider.SetError(this.m_headerPanel, resources.GetString("m_headerPanel.Error"));
			this.m_headerPanel.Font = null;
			this.errorProvider.SetIconAlignment(this.m_headerPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_headerPanel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.m_headerPanel, ((int)(resources.GetObject("m_headerPanel.IconPadding"))));
			// 
			// m_headerPicture
			// 
			this.m_headerPicture.AccessibleDescription = null;
			this.m_headerPicture.AccessibleName = null;
			resources.ApplyResources(this.m_headerPicture, "m_headerPicture");
			this.m_headerPicture.BackgroundImage = null;
			this.errorProvider.SetError(this.m_headerPicture, resources.GetString("m_headerPicture.Error"));
			this.m_headerPicture.Font = null;
			this.errorProvider.SetIconAlignment(this.m_headerPicture, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_headerPicture.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.m_headerPicture, ((int)(resources.GetObject("m_headerPicture.IconPadding"))));
			this.m_headerPicture.ImageLocation = null;
			// 
			// m_headerSeparator
			// 
			this.m_headerSeparator.AccessibleDescription = null;
			this.m_headerSeparator.AccessibleName = null;
			resources.ApplyResources(this.m_headerSeparator, "m_headerSeparator");
			this.m_headerSeparator.BackgroundImage = null;
			this.errorProvider.SetError(this.m_headerSeparator, resources.GetString("m_headerSeparator.Error"));
			this.m_headerSeparator.Font = null;
			this.errorProvider.SetIconAlignment(this.m_headerSeparator, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_headerSeparator.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.m_headerSeparator, ((int)(resources.GetObject("m_headerSeparator.IconPadding"))));
			// 
			// gridList
			// 
			this.gridList.AccessibleDescription = null;
			this.gridList.AccessibleName = null;
			resources.ApplyResources(this.gridList, "gridList");
			this.gridList.BackgroundImage = null;
			this.errorProvider.SetError(this.gridList, resources.GetString("gridList.Error"));
			this.gridList.Font = null;
			this.errorProvider.SetIconAlignment(this.gridList, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gridList.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.gridList, ((int)(resources.GetObject("gridList.IconPadding"))));
			this.gridList.Name = "gridList";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.errorProvider.SetError(this.label1, resources.GetString("label1.Error"));
			this.errorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
			this.label1.Name = "label1";
			// 
			// gridRadio
			// 
			this.gridRadio.AccessibleDescription = null;
			this.gridRadio.AccessibleName = null;
			resources.ApplyResources(this.gridRadio, "gridRadio");
			this.gridRadio.BackgroundImage = null;
			this.errorProvider.SetError(this.gridRadio, resources.GetString("gridRadio.Error"));
			this.errorProvider.SetIconAlignment(this.gridRadio, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gridRadio.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.gridRadio, ((int)(resources.GetObject("gridRadio.IconPadding"))));
			this.gridRadio.Name = "gridRadio";
			this.gridRadio.CheckedChanged += new System.EventHandler(this.gridRadio_CheckedChanged);
			// 
			// constantRadio
			// 
			this.constantRadio.AccessibleDescription = null;
			this.constantRadio.AccessibleName = null;
			resources.ApplyResources(this.constantRadio, "constantRadio");
			this.constantRadio.BackgroundImage = null;
			this.constantRadio.Checked = true;
			this.errorProvider.SetError(this.constantRadio, resources.GetString("constantRadio.Error"));
			this.errorProvider.SetIconAlignment(this.constantRadio, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("constantRadio.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.constantRadio, ((int)(resources.GetObject("constantRadio.IconPadding"))));
			this.constantRadio.Name = "constantRadio";
			this.constantRadio.TabStop = true;
			this.constantRadio.CheckedChanged += new System.EventHandler(this.constantRadio_CheckedChanged);
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.errorProvider.SetError(this.label2, resources.GetString("label2.Error"));
			this.errorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
			this.label2.Name = "label2";
			// 
			// constantText
			// 
			this.constantText.AccessibleDescription = null;
			this.constantText.AccessibleName = null;
			resources.ApplyResources(this.constantText, "constantText");
			this.constantText.BackgroundImage = null;
			this.errorProvider.SetError(this.constantText, resources.GetString("constantText.Error"));
			this.constantText.Font = null;
			this.errorProvider.SetIconAlignment(this.constantText, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("constantText.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.constantText, ((int)(resources.GetObject("constantText.IconPadding"))));
			this.constantText.Name = "constantText";
			this.constantText.Validated += new System.EventHandler(this.constantText_Validated);
			this.constantText.Validating += new System.ComponentModel.CancelEventHandler(this.constantText_Validating);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.errorProvider, "errorProvider");
			// 
			// MapGrid
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.constantText);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.constantRadio);
			this.Controls.Add(this.gridRadio);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.gridList);
			this.errorProvider.SetError(this, resources.GetString("$this.Error"));
			this.Font = null;
			this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
			this.errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
			this.Name = "MapGrid";
			this.Load += new System.EventHandler(this.MapGrid_Load);
			this.Controls.SetChildIndex(this.m_headerPanel, 0);
			this.Controls.SetChildIndex(this.m_headerSeparator, 0);
			this.Controls.SetChildIndex(this.m_titleLabel, 0);
			this.Controls.SetChildIndex(this.m_subtitleLabel, 0);
			this.Controls.SetChildIndex(this.m_headerPicture, 0);
			this.Controls.SetChildIndex(this.gridList, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.gridRadio, 0);
			this.Controls.SetChildIndex(this.constantRadio, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.constantText, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void MapGrid_Load(object sender, System.EventArgs e)
		{
			// This cast sits outside the try block, so a host of any other wizard type throws here
			// instead of being ignored.
			Display3DWizard wiz = (Display3DWizard) this.Wizard;
			IniFile settings = wiz.settings;
			bool useDefaultGrid;

            //Load the list of grids
			useDefaultGrid = true;
			try
			{
				// The helper's return value is compared as a count: with no grids loaded, the list
				// is disabled and the saved default is not applied.
				if(InterfaceHelpers.LoadGridsIntoList(wiz.MapInfo, this.gridList, this.gridList.Items) < 1)
				{
					this.gridList.Enabled = false;
					this.gridList.SetSelected(1,false);
				}
				else
				{
					//Set default
					this.gridList.Text = settings.ReadValue(this.Name, "GridTable");
				}

				//See if one of the layers in the map is a grid table.
				//That grid will be used as the default.
				MapPage page = (MapPage)wiz.GetPage("MapPage");
				// Gets the layer names of the mapper window whose name matches the text currently
				// chosen on MapPage.
				string[] layerList = wiz.MapInfo.GetMapperLayerArray(wiz.MapInfo.GetMapperWindowID(page.mapList.Text));
				for(int i=0; i<layerList.Length; ++i)
				{
					// The first grid-table layer found picks grid mode and skips restoring the
					// saved settings below.
					if(wiz.MapInfo.IsGridTable(layerList[i]))
					{
						this.gridRadio.Checked = true;
						this.gridList.Enabled = true;
						useDefaultGrid = false;
						break;
					}
				}

				//Last resort.
				//use the default values from the ini file grabbed from the last run of the wizard if none of the above works ok
				if(useDefaultGrid)
				{
					// Convert.ToBoolean yields false for a missing value and throws on text other
					// than "True" or "False". The empty catch then leaves the remaining lines
					// unapplied.
					this.constantRadio.Checked = Convert.ToBoolean(settings.ReadValue(this.Name, "Constant"));
				
					this.constantText.Text = settings.ReadValue(this.Name, "ConstantValue");
				
					this.gridRadio.Checked = Convert.ToBoolean(settings.ReadValue(this.Name, "Grid"));
				
					// Both CheckedChanged handlers set enabling without looking at Checked, so
					// whichever fired last would decide. This re-derives gridList.Enabled from the
					// final radio state.
					this.gridList.Enabled = this.gridRadio.Checked;
				}

			}
			catch{}
		}

		/// <summary>
		/// Fires when the radio is checked and when it is unchecked alike, always enabling the text
		/// box and disabling the list.
		/// </summary>
		private void constantRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			this.constantText.Enabled = true;
			this.gridList.Enabled = false;
		}

		private void gridRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			this.constantText.Enabled = false;
			this.gridList.Enabled = true;
			this.gridList.SelectedItem = 0;
		}

		/// <summary>
		/// In constant mode the text must parse as a double; in grid mode a grid must be selected.
		/// Either failure cancels validation, which keeps focus on the box and shows the message
		/// beside it.
		/// </summary>
		private void constantText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if(this.constantRadio.Checked)
					Convert.ToDouble(this.constantText.Text);
				else if(this.gridList.SelectedIndex < 0)
					throw new Exception("You must select a grid to get values from");
			}
			catch(Exception ex)
			{
				e.Cancel = true;
				this.errorProvider.SetError((Control)sender, ex.Message);
			}
		}

		/// <summary>
		/// Clears the error icon once validation succeeds.
		/// </summary>
		private void constantText_Validated(object sender, System.EventArgs e)
		{
			this.errorProvider.SetError((Control)sender, "");
		}

		/// <summary>
		/// Returns early when the base page refuses activation, without touching the buttons.
		/// </summary>
		protected override bool OnSetActive()
		{
			if (! base.OnSetActive())
				return false;

			this.Wizard.SetWizardButtons(WizardButton.Back | WizardButton.Next);

			return true;
		}

		protected override string OnWizardNext()
		{
			// Only grid mode is checked here; the constant text relies on its Validating handler.
			// After the message, null is returned instead of a page name.
			if(this.gridRadio.Checked && this.gridList.SelectedItems.Count < 1)
			{
				MessageBox.Show(this, "You must select a grid first", "Error");
				return null;
			}
			return "LastPage";
		}

		protected override string OnWizardBack()
		{
			return "MapPage";
		}
	}

	/// <summary>
	/// Wizard page for setting the map used for the 3D display.
	/// </summary>
	public class MapPage : InteriorWizardPage
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.ListBox mapList;
		private System.ComponentModel.Container components = null;

		public MapPage()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapPage));
			this.label1 = new System.Windows.Forms.Label();
			this.mapList = new System.Windows.Forms.ListBox();
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).BeginInit();
			this.SuspendLayout();
			// 
			// m_titleLabel
			// 
			this.m_titleLabel.AccessibleDescription = null;
			this.m_titleLabel.AccessibleName = null;
			resources.ApplyResources(this.m_titleLabel, "m_titleLabel");
			// 
			// m_subtitleLabel
			// 
			this.m_subtitleLabel.AccessibleDescription = null;
			this.m_subtitleLabel.AccessibleName = null;
			resources.ApplyResources(this.m_subtitleLabel, "m_subtitleLabel");
			this.m_subtitleLabel.BackColor = System.Drawing.SystemColors.Control;
			// 
			// m_headerPanel
			// 
			this.m_headerPanel.AccessibleDescription = null;
			this.m_headerPanel.AccessibleName = null;
			resources.ApplyResources(this.m_headerPanel, "m_headerPanel");
			this.m_headerPanel.BackgroundImage = null;
			this.m_headerPanel.Font = null;
			// 
			// m_headerPicture
			// 
			this.m_headerPicture.AccessibleDescription = null;
			this.m_headerPicture.AccessibleName = null;
			resources.ApplyResources(this.m_headerPicture, "m_headerPicture");
			this.m_headerPicture.BackgroundImage = null;
			this.m_headerPicture.Font = null;
			this.m_headerPicture.ImageLocation = null;
			// 
			// m_headerSeparator
			// 
			this.m_headerSeparator.AccessibleDescription = null;
			this.m_headerSeparator.AccessibleName = null;
			resources.ApplyResources(this.m_headerSeparator, "m_headerSeparator");
			this.m_headerSeparator.BackgroundImage = null;
			this.m_headerSeparator.Font = null;
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// mapList
			// 
			this.mapList.AccessibleDescription = null;
			this.mapList.AccessibleName = null;
			resources.ApplyResources(this.mapList, "mapList");
			this.mapList.BackgroundImage = null;
			this.mapList.Font = null;
			this.mapList.Name = "mapList";
			// 
			// MapPage
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.mapList);
			this.Font = null;
			this.Name = "MapPage";
			this.Load += new System.EventHandler(this.MapPage_Load);
			this.Controls.SetChildIndex(this.m_headerPanel, 0);
			this.Controls.SetChildIndex(this.m_headerSeparator, 0);
			this.Controls.SetChildIndex(this.m_titleLabel, 0);
			this.Controls.SetChildIndex(this.m_subtitleLabel, 0);
			this.Controls.SetChildIndex(this.m_headerPicture, 0);
			this.Controls.SetChildIndex(this.mapList, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			((System.ComponentModel.ISupportInitialize)(this.m_headerPicture)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Fills the list first, so that setting Text can pick the saved "3DMap" entry; any failure
		/// leaves the list as loaded.
		/// </summary>
		private void MapPage_Load(object sender, System.EventArgs e)
		{
			try
			{
				Display3DWizard wiz = (Display3DWizard)this.Wizard;
				//Load the list of maps
				InterfaceHelpers.LoadMappersIntoList(wiz.MapInfo, this.mapList, this.mapList.Items);

				//Set default
				this.mapList.Text = wiz.settings.ReadValue(this.Name, "3DMap");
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
			if(this.mapList.SelectedItems.Count < 1)
			{
				MessageBox.Show(this, "You must select a map first", "Error");
				return null;
			}
			return "MapGrid";
		}

		protected override string OnWizardBack()
		{
			return "SecondPage";
		}

	}
}
