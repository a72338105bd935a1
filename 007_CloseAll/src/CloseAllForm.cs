using System;
using System.Windows.Forms;
using Galrono;
using System.Drawing;
using Galrono.Windows.Forms;

namespace CloseAll
{
	/// <summary>
	/// Summary description for CloseAllForm.
	/// </summary>
	public class CloseAllForm : UtilityForm
	{
		#region Fields (10) 

		private Button cancelBtn;
		private System.ComponentModel.IContainer components;
		ImageList imageList;
		private Button okBtn;
		private ListBox tableList;
		private Button unusedBtn;
		private Button queriesBtn;
		private Button allBtn;
		private Button noneBtn;
		private Button helpBtn;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the <see cref="CloseAllForm"/> class.
		/// </summary>
		public CloseAllForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Connect to MapInfo.  If already running, 
			// connect to the existing instance.
			_mapInfo = new MIConnection();
			// The connection is made in the constructor, before Load selects the unused tables,
			// because that selection queries the application.
			ConnectMapInfo(true);
		}

		#endregion Constructors 

		#region Methods (16) 

		// Protected Methods (1) 

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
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
		// Private Methods (15) 

		/// <summary>
		/// Handles the Activated event of the CloseAllForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void CloseAllForm_Activated( object sender, System.EventArgs e )
		{
			// The list is rebuilt on every activation so that tables opened or closed in the main
			// application while this window was in the background are shown.
			LoadTablesList();
		}

		/// <summary>
		/// Handles the Load event of the CloseAllForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void CloseAllForm_Load( object sender, System.EventArgs e )
		{
			// Select unused tables
			LoadTablesList();
			unusedBtn_Click( null, null );
		}

		/// <summary>
		/// Closes the selected tables.
		/// </summary>
		private void CloseSelectedTables()
		{
			bool closeTable = true;
			bool selectedAll = false;

			// The count is taken before any table is closed, so closing tables inside the loop
			// cannot change whether everything counted as selected.
			if ( tableList.SelectedItems.Count == tableList.Items.Count )
				selectedAll = true;

			for( int i = 0; i < tableList.SelectedItems.Count ; i++ )
			{
				// The names come from the list's own selection, which is not reloaded here, so
				// table names that are closed do not shift the items still to come.
				string tableName = (string)tableList.SelectedItems[i];
				closeTable = true;
				// Grid tables are only kept when the whole list is not selected; with everything
				// selected each table is closed, grid tables included.
				if ( !selectedAll && tableName.Length > 7 && tableName.Substring(0, 7) == "Autogrd" )
				{
					// A grid table is kept only when its name equals "Autogrd" followed by the
					// window ID it reports, so "Autogrd12" is kept only if it reports window 12;
					// any other "Autogrd..." name is closed like a normal table.
					int windowID = _mapInfo.GetTableWindowID( tableName );
					string autoGrid = string.Format( "Autogrd{0}", windowID );
					
					//If both conditions are met(condition 1: table selected is an auto grid,
					//condition 2: another table has an auto grid of the same name)
					//display warning message.
					if ( tableName == autoGrid )
					{
						string message = string.Format(Resource.WarningAutoGrid_0, autoGrid);

						// The user is warned once for each grid table that is kept, and the loop
						// then goes on with the rest of the selection.
						AlertUser( message );
						closeTable = false;
					}
				}

				if (closeTable)
				{
					_mapInfo.CloseTable( tableName, true );
				}
			}
		}
		
		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CloseAllForm));
			tableList = new ListBox();
			cancelBtn = new Button();
			okBtn = new Button();
			unusedBtn = new Button();
			imageList = new ImageList(components);
			queriesBtn = new Button();
			allBtn = new Button();
			noneBtn = new Button();
			helpBtn = new Button();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			SuspendLayout();
			// 
			// _imageList
			// 
			_imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			_imageList.Images.SetKeyName(0, "");
			_imageList.Images.SetKeyName(1, "");
			// 
			// _errorProvider
			// 
			resources.ApplyResources(this._errorProvider, "_errorProvider");
			// 
			// _warningProvider
			// 
			resources.ApplyResources(this._warningProvider, "_warningProvider");
			// 
			// tableList
			// 
			this.tableList.AccessibleDescription = null;
			this.tableList.AccessibleName = null;
			resources.ApplyResources(this.tableList, "tableList");
			this.tableList.BackgroundImage = null;
			this._errorProvider.SetError(this.tableList, resources.GetString("tableList.Error"));
			this._warningProvider.SetError(this.tableList, resources.GetString("tableList.Error1"));
			this.tableList.Font = null;
			this._warningProvider.SetIconAlignment(this.tableList, ((ErrorIconAlignment)(resources.GetObject("tableList.IconAlignment"))));
			this._errorProvider.SetIconAlignment(this.tableList, ((ErrorIconAlignment)(resources.GetObject("tableList.IconAlignment1"))));
			this._errorProvider.SetIconPadding(this.tableList, ((int)(resources.GetObject("tableList.IconPadding"))));
			this._warningProvider.SetIconPadding(this.tableList, ((int)(resources.GetObject("tableList.IconPadding1"))));
			this.tableList.Name = "tableList";
			this.tableList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._toolTip.SetToolTip(this.tableList, resources.GetString("tableList.ToolTip"));
			this.tableList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.tableList_MouseDoubleClick );
			// 
			// cancelBtn
			// 
			this.cancelBtn.AccessibleDescription = null;
			this.cancelBtn.AccessibleName = null;
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.BackgroundImage = null;
			this._warningProvider.SetError(this.cancelBtn, resources.GetString("cancelBtn.Error"));
			this._errorProvider.SetError(this.cancelBtn, resources.GetString("cancelBtn.Error1"));
			this.cancelBtn.Font = null;
			this._errorProvider.SetIconAlignment(this.cancelBtn, ((ErrorIconAlignment)(resources.GetObject("cancelBtn.IconAlignment"))));
			this._warningProvider.SetIconAlignment(this.cancelBtn, ((ErrorIconAlignment)(resources.GetObject("cancelBtn.IconAlignment1"))));
			this._warningProvider.SetIconPadding(this.cancelBtn, ((int)(resources.GetObject("cancelBtn.IconPadding"))));
			this._errorProvider.SetIconPadding(this.cancelBtn, ((int)(resources.GetObject("cancelBtn.IconPadding1"))));
			this.cancelBtn.Name = "cancelBtn";
			this._toolTip.SetToolTip(this.cancelBtn, resources.GetString("cancelBtn.ToolTip"));
			this.cancelBtn.Click += new System.EventHandler( this.cancelBtn_Click );
			// 
			// okBtn
			// 
			this.okBtn.AccessibleDescription = null;
			this.okBtn.AccessibleName = null;
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.BackgroundImage = null;
			this._warningProvider.SetError(this.okBtn, resources.GetString("okBtn.Error"));
			this._errorProvider.SetError(this.okBtn, resources.GetString("okBtn.Error1"));
			this.okBtn.Font = null;
			this._errorProvider.SetIconAlignment(this.okBtn, ((ErrorIconAlignment)(resources.GetObject("okBtn.IconAlignment"))));
			this._warningProvider.SetIconAlignment(this.okBtn, ((ErrorIconAlignment)(resources.GetObject("okBtn.IconAlignment1"))));
			this._warningProvider.SetIconPadding(this.okBtn, ((int)(resources.GetObject("okBtn.IconPadding"))));
			this._errorProvider.SetIconPadding(this.okBtn, ((int)(resources.GetObject("okBtn.IconPadding1"))));
			this.okBtn.Name = "okBtn";
			this._toolTip.SetToolTip(this.okBtn, resources.GetString("okBtn.ToolTip"));
			this.okBtn.Click += new System.EventHandler( this.okBtn_Click );
			// 
			// unusedBtn
			// 
			this.unusedBtn.AccessibleDescription = null;
			this.unusedBtn.AccessibleName = null;
			resources.ApplyResources(this.unusedBtn, "unusedBtn");
			this.unusedBtn.BackgroundImage = null;
			this._warningProvider.SetError(this.unusedBtn, resources.GetString("unusedBtn.Error"));
			this._errorProvider.SetError(this.unusedBtn, resources.GetString("unusedBtn.Error1"));
			this.unusedBtn.Font = null;
			this._errorProvider.SetIconAlignment(this.unusedBtn, ((ErrorIconAlignment)(resources.GetObject("unusedBtn.IconAlignment"))));
			this._warningProvider.SetIconAlignment(this.unusedBtn, ((ErrorIconAlignment)(resources.GetObject("unusedBtn.IconAlignment1"))));
			this._warningProvider.SetIconPadding(this.unusedBtn, ((int)(resources.GetObject("unusedBtn.IconPadding"))));
			this._errorProvider.SetIconPadding(this.unusedBtn, ((int)(resources.GetObject("unusedBtn.IconPadding1"))));
			this.unusedBtn.ImageList = this.imageList;
			this.unusedBtn.Name = "unusedBtn";
			this._toolTip.SetToolTip(this.unusedBtn, resources.GetString("unusedBtn.ToolTip"));
			this.unusedBtn.Click += new System.EventHandler( this.unusedBtn_Click );
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			// 
			// queriesBtn
			// 
			this.queriesBtn.AccessibleDescription = null;
			this.queriesBtn.AccessibleName = null;
			resources.ApplyResources(this.queriesBtn, "queriesBtn");
			this.queriesBtn.BackgroundImage = null;
			this._warningProvider.SetError(this.queriesBtn, resources.GetString("queriesBtn.Error"));
			this._errorProvider.SetError(this.queriesBtn, resources.GetString("queriesBtn.Error1"));
			this.queriesBtn.Font = null;
			this._errorProvider.SetIconAlignment(this.queriesBtn, ((ErrorIconAlignment)(resources.GetObject("queriesBtn.IconAlignment"))));
			this._warningProvider.SetIconAlignment(this.queriesBtn, ((ErrorIconAlignment)(resources.GetObject("queriesBtn.IconAlignment1"))));
			this._warningProvider.SetIconPadding(this.queriesBtn, ((int)(resources.GetObject("queriesBtn.IconPadding"))));
			this._errorProvider.SetIconPadding(this.queriesBtn, ((int)(resources.GetObject("queriesBtn.IconPadding1"))));
			this.queriesBtn.ImageList = this.imageList;
			this.queriesBtn.Name = "queriesBtn";
			this._toolTip.SetToolTip(this.queriesBtn, resources.GetString("queriesBtn.ToolTip"));
			this.queriesBtn.Click += new System.EventHandler( this.queriesBtn_Click );
			// 
			// allBtn
			// 
			this.allBtn.AccessibleDescription = null;
			this.allBtn.AccessibleName = null;
			resources.ApplyResources(this.allBtn, "allBtn");
			this.allBtn.BackgroundImage = null;
			this._warningProvider.SetError(this.allBtn, resources.GetString("allBtn.Error"));
			this._errorProvider.SetError(this.allBtn, resources.GetString("allBtn.Error1"));
			this.allBtn.Font = null;
			this._errorProvider.SetIconAlignment(this.allBtn, ((ErrorIconAlignment)(resources.GetObject("allBtn.IconAlignment"))));
			this._warningProvider.SetIconAlignment(this.allBtn, ((ErrorIconAlignment)(resources.GetObject("allBtn.IconAlignment1"))));
			this._warningProvider.SetIconPadding(this.allBtn, ((int)(resources.GetObject("allBtn.IconPadding"))));
			this._errorProvider.SetIconPadding(this.allBtn, ((int)(resources.GetObject("allBtn.IconPadding1"))));
			this.allBtn.ImageList = this.imageList;
			this.allBtn.Name = "allBtn";
			this._toolTip.SetToolTip(this.allBtn, resources.GetString("allBtn.ToolTip"));
			this.allBtn.Click += new System.EventHandler( this.allBtn_Click );
			// 
			// noneBtn
			// 
			this.noneBtn.AccessibleDescription = null;
			this.noneBtn.AccessibleName = null;
			resources.ApplyResources(this.noneBtn, "noneBtn");
			this.noneBtn.BackgroundImage = null;
			this._warningProvider.SetError(this.noneBtn, resources.GetString("noneBtn.Error"));
			this._errorProvider.SetError(this.noneBtn, resources.GetString("noneBtn.Error1"));
			this.noneBtn.Font = null;
			this._errorProvider.SetIconAlignment(this.noneBtn, ((ErrorIconAlignment)(resources.GetObject("noneBtn.IconAlignment"))));
			this._warningProvider.SetIconAlignment(this.noneBtn, ((ErrorIconAlignment)(resources.GetObject("noneBtn.IconAlignment1"))));
			this._warningProvider.SetIconPadding(this.noneBtn, ((int)(resources.GetObject("noneBtn.IconPadding"))));
			this._errorProvider.SetIconPadding(this.noneBtn, ((int)(resources.GetObject("noneBtn.IconPadding1"))));
			this.noneBtn.Name = "noneBtn";
			this._toolTip.SetToolTip(this.noneBtn, resources.GetString("noneBtn.ToolTip"));
			this.noneBtn.Click += new System.EventHandler( this.noneBtn_Click );
			// 
			// helpBtn
			// 
			this.helpBtn.AccessibleDescription = null;
			this.helpBtn.AccessibleName = null;
			resources.ApplyResources(this.helpBtn, "helpBtn");
			this.helpBtn.BackgroundImage = null;
			this._warningProvider.SetError(this.helpBtn, resources.GetString("helpBtn.Error"));
			this._errorProvider.SetError(this.helpBtn, resources.GetString("helpBtn.Error1"));
			this.helpBtn.Font = null;
			this._errorProvider.SetIconAlignment(this.helpBtn, ((ErrorIconAlignment)(resources.GetObject("helpBtn.IconAlignment"))));
			this._warningProvider.SetIconAlignment(this.helpBtn, ((ErrorIconAlignment)(resources.GetObject("helpBtn.IconAlignment1"))));
			this._warningProvider.SetIconPadding(this.helpBtn, ((int)(resources.GetObject("helpBtn.IconPadding"))));
			this._errorProvider.SetIconPadding(this.helpBtn, ((int)(resources.GetObject("helpBtn.IconPadding1"))));
			this.helpBtn.Name = "helpBtn";
			this._toolTip.SetToolTip(this.helpBtn, resources.GetString("helpBtn.ToolTip"));
			this.helpBtn.Click += new System.EventHandler( this.helpBtn_Click );
			// 
			// CloseAllForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.helpBtn);
			this.Controls.Add(this.noneBtn);
			this.Controls.Add(this.allBtn);
			this.Controls.Add(this.queriesBtn);
			this.Controls.Add(this.unusedBtn);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.tableList);
			this.Font = null;
			this.Icon = null;
			this.Name = "CloseAllForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this._toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.CloseAllForm_Load);
			this.Activated += new System.EventHandler(this.CloseAllForm_Activated);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Loads the tables list.
		/// </summary>
		private void LoadTablesList()
		{
			// Save current selection
			string[] selectedTables = new string[tableList.SelectedItems.Count];
			// The selection is copied to an array first because reloading the list clears its
			// items and with them the selected items.
			tableList.SelectedItems.CopyTo(selectedTables, 0);

			// Get tables list
			InterfaceHelpers.LoadAllTablesIntoList(_mapInfo, tableList, tableList.Items, false, false, "");
		
			// Restore previous selection
			tableList.ClearSelected();
			int i;
			// Selection is restored by matching names, so a table that has since been closed is
			// dropped and a new table starts unselected.
			foreach ( string str in selectedTables )
			{
				for ( i = 0 ; i < tableList.Items.Count ; i++ )
				{
						if ( (string)tableList.Items[i] == str )
							tableList.SetSelected( i, true );
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the cancelBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void cancelBtn_Click( object sender, System.EventArgs e )
		{
			Close();
		}

		/// <summary>
		/// Handles the Click event of the helpBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void helpBtn_Click( object sender, System.EventArgs e )
		{
			// The help topic is picked by this fixed topic ID inside the help file that the
			// application reports.
			Help.ShowHelp( this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601063" );
		}
	
		/// <summary>
		/// Selects the unused tables in the tableList.
		/// </summary>
		private void SelectUnused()
		{
			// Select all unused tables
			for( int i = 0; i < tableList.Items.Count; i++ )
			{
				// These selection helpers only add to the current selection and never clear it, so
				// pressing several buttons in turn combines their picks.
				if ( !_mapInfo.GetTableUsed( (string)tableList.Items[i] ) )
					tableList.SetSelected( i, true );
			}
		}

		/// <summary>
		/// Selects the queries in the tableList.
		/// </summary>
		private void SelectQueries()
		{
			// Select all queries
			for( int i = 0; i < tableList.Items.Count; i++ )
			{
				if ( _mapInfo.GetTableType( (string)tableList.Items[i] ) == TableType.Result )
					tableList.SetSelected( i, true );
			}
		}

		/// <summary>
		/// Selects all the items in the tableList.
		/// </summary>
		private void SelectAll()
		{
			// Select all tables
			for( int i = 0; i < tableList.Items.Count; i++ )
			{
				tableList.SetSelected( i, true );
			}
		}

		/// <summary>
		/// Deselects all the items in the tableList.
		/// </summary>
		private void SelectNone()
		{
			tableList.ClearSelected();
		}

		/// <summary>
		/// Handles the Click event of the unusedBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void unusedBtn_Click( object sender, System.EventArgs e )
		{
			SelectUnused();
		}

		/// <summary>
		/// Handles the Click event of the queriesBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void queriesBtn_Click( object sender, System.EventArgs e )
		{
			SelectQueries();
		}

		/// <summary>
		/// Handles the Click event of the allBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void allBtn_Click( object sender, System.EventArgs e )
		{
			SelectAll();
		}

		/// <summary>
		/// Handles the Click event of the noneBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void noneBtn_Click( object sender, System.EventArgs e )
		{
			SelectNone();
		}

		/// <summary>
		/// Handles the Click event of the okBtn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void okBtn_Click( object sender, System.EventArgs e )
		{
			// With nothing selected, OK leaves the form open and does nothing.
			if( tableList.SelectedItems.Count > 0 )
			{
				//Close the selected tables and close the form
				CloseSelectedTables();
				Close();
			}
		}

		/// <summary>
		/// Handles the MouseDoubleClick event of the tableList control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		private void tableList_MouseDoubleClick( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			// Only a double-click on the item that is the current selected index closes tables; a
			// double-click on empty space or on another row does nothing.
			if ( tableList.SelectedItems.Count > 0 && tableList.IndexFromPoint( e.X, e.Y ) == tableList.SelectedIndex )
			{
				//Close the selected tables, and update the list
				CloseSelectedTables();
				// The form stays open after a double-click, so the list is reloaded to drop the
				// tables that were just closed.
				LoadTablesList();
			}
		}
		#endregion Methods 
	}
}
