/*
 * Runs the Display3D wizard. It loads an INI settings file from the user's roaming config folder
 * and adds the pages in their display order. At the end it turns the choices made on those pages
 * into one semicolon-separated command, which it runs as disc3d.mbx through the MapInfo
 * connection. Pages are found by their Name with GetPage, cast to their concrete types and read
 * directly through their public controls, so the page names and control fields used here must
 * match those classes. SaveSettings writes the same choices to the INI file, one section per page,
 * and LastPage calls it and then DisplayObjectsIn3D when Finish is pressed.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using ETWiz;


namespace Display3D
{
	public class Display3DWizard : ETWiz.WizardForm
	{
        /// <summary>
        /// Holds Display3D.ini in the folder from GetAppPath. It is set only by the constructor
        /// outside the designer, and each page's values are stored under a section named after that
        /// page.
        /// </summary>
        public Galrono.IniFile settings;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Read-only access to the connection used here for the shell name, the mapper window IDs
        /// and running the MBX command.
        /// </summary>
        public Galrono.MIConnection MapInfo
        {
            get { return _mapInfo; }
        }

		public Display3DWizard()
		{
            // Runs before InitializeComponent so that the resources it loads are picked for the
            // regional culture instead of the current UI culture.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

            // Setup needs a live MapInfo connection and a real file path, so it is skipped in
            // design mode or inside a process named devenv. In that case settings stays null and
            // no pages are added.
            if (!DesignMode && System.Diagnostics.Process.GetCurrentProcess().ProcessName != "devenv")
            {
                // GetAppPath reads _mapInfo.ShellName(), so _mapInfo must already be usable here,
                // inside the constructor.
                string strConfigFile = System.IO.Path.Combine(this.GetAppPath(), "Display3D.ini");
                settings = new Galrono.IniFile(strConfigFile);

                //add all the pages in the correct sequence
                this.Controls.AddRange(new Control[]{
                    new FirstPage(),   //first page
                    new SecondPage(),  //Display an mapper grid or table data
                    new MapPage(),     //Mapper Grid Selection
                    new MapGrid(),     //Mapper -  Select grid and Z value
                    new TablePage(),   //Select table
                    new ObjectSelectPage(),  //Select objects to display
                    new LineSimpleAdv(),     //simple / advanced pages 
                    new PointSimpleAdv(),
                    new SimpleGrid(),        //simple grid 
                    new GridOnly(),    //Grid selection
                    new LastPage()     //Last page to finish it all off with
                });
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Display3DWizard));
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_backButton
            // 
            resources.ApplyResources(this.m_backButton, "m_backButton");
            this._errorProvider.SetError(this.m_backButton, resources.GetString("m_backButton.Error"));
            this._warningProvider.SetError(this.m_backButton, resources.GetString("m_backButton.Error1"));
            this._errorProvider.SetIconAlignment(this.m_backButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_backButton.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.m_backButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_backButton.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.m_backButton, ((int)(resources.GetObject("m_backButton.IconPadding"))));
            this._warningProvider.SetIconPadding(this.m_backButton, ((int)(resources.GetObject("m_backButton.IconPadding1"))));
            this._toolTip.SetToolTip(this.m_backButton, resources.GetString("m_backButton.ToolTip"));
            // 
            // m_nextButton
            // 
            resources.ApplyResources(this.m_nextButton, "m_nextButton");
            this._errorProvider.SetError(this.m_nextButton, resources.GetString("m_nextButton.Error"));
            this._warningProvider.SetError(this.m_nextButton, resources.GetString("m_nextButton.Error1"));
            this._errorProvider.SetIconAlignment(this.m_nextButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_nextButton.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.m_nextButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_nextButton.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.m_nextButton, ((int)(resources.GetObject("m_nextButton.IconPadding"))));
            this._warningProvider.SetIconPadding(this.m_nextButton, ((int)(resources.GetObject("m_nextButton.IconPadding1"))));
            this._toolTip.SetToolTip(this.m_nextButton, resources.GetString("m_nextButton.ToolTip"));
            // 
            // m_cancelButton
            // 
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this._errorProvider.SetError(this.m_cancelButton, resources.GetString("m_cancelButton.Error"));
            this._warningProvider.SetError(this.m_cancelButton, resources.GetString("m_cancelButton.Error1"));
            this._errorProvider.SetIconAlignment(this.m_cancelButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_cancelButton.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.m_cancelButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_cancelButton.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.m_cancelButton, ((int)(resources.GetObject("m_cancelButton.IconPadding"))));
            this._warningProvider.SetIconPadding(this.m_cancelButton, ((int)(resources.GetObject("m_cancelButton.IconPadding1"))));
            this._toolTip.SetToolTip(this.m_cancelButton, resources.GetString("m_cancelButton.ToolTip"));
            // 
            // m_finishButton
            // 
            resources.ApplyResources(this.m_finishButton, "m_finishButton");
            this._errorProvider.SetError(this.m_finishButton, resources.GetString("m_finishButton.Error"));
            this._warningProvider.SetError(this.m_finishButton, resources.GetString("m_finishButton.Error1"));
            this._errorProvider.SetIconAlignment(this.m_finishButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_finishButton.IconAlignment"))));
            this._warningProvider.SetIconAlignment(this.m_finishButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_finishButton.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.m_finishButton, ((int)(resources.GetObject("m_finishButton.IconPadding"))));
            this._warningProvider.SetIconPadding(this.m_finishButton, ((int)(resources.GetObject("m_finishButton.IconPadding1"))));
            this._toolTip.SetToolTip(this.m_finishButton, resources.GetString("m_finishButton.ToolTip"));
            // 
            // m_separator
            // 
            resources.ApplyResources(this.m_separator, "m_separator");
            this._warningProvider.SetError(this.m_separator, resources.GetString("m_separator.Error"));
            this._errorProvider.SetError(this.m_separator, resources.GetString("m_separator.Error1"));
            this._warningProvider.SetIconAlignment(this.m_separator, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_separator.IconAlignment"))));
            this._errorProvider.SetIconAlignment(this.m_separator, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("m_separator.IconAlignment1"))));
            this._errorProvider.SetIconPadding(this.m_separator, ((int)(resources.GetObject("m_separator.IconPadding"))));
            this._warningProvider.SetIconPadding(this.m_separator, ((int)(resources.GetObject("m_separator.IconPadding1"))));
            this._toolTip.SetToolTip(this.m_separator, resources.GetString("m_separator.ToolTip"));
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // _errorProvider
            // 
            resources.ApplyResources(this._errorProvider, "_errorProvider");
            // 
            // _warningProvider
            // 
            resources.ApplyResources(this._warningProvider, "_warningProvider");
            // 
            // Display3DWizard
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "Display3DWizard";
            this._toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.Display3DWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        private void Display3DWizard_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Gives the Config folder under the user's roaming application data, for example
        /// ...\AppData\Roaming\Galrono\&lt;shell name&gt;\Config.
        /// </summary>
        public string GetAppPath()
        {
            // The path is only combined here and is not created or checked. The shell name puts
            // each shell's INI file in its own folder.
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Galrono\" + _mapInfo.ShellName() + "\\Config");
        }

        /// <summary>
        /// Scans the wizard's pages by Name. If several pages match, the last one wins. If none
        /// match it returns null, and the callers' member reads then throw into their catch blocks.
        /// </summary>
        public ETWiz.WizardPage GetPage(string strPage)
        {

            ArrayList Pages = this.Pages;
            ETWiz.WizardPage Page = null;

            foreach (ETWiz.WizardPage pageTemp in Pages)
            {
                if (pageTemp.Name == strPage)
                {
                    Page = pageTemp;
                }
            }
            return (Page);
        }

        /// <summary>
        /// Writes each page's current choices into the INI file under a section named after the
        /// page, and returns true only if every write finishes. Check states are stored through
        /// bool.ToString, so they read "True" or "False". On the first exception it shows the
        /// message and returns false; writes made before that point are not undone here.
        /// </summary>
        public bool SaveSettings()
        {
            bool save = false;
            ETWiz.WizardPage oPage = null;

            try
            {
                //save second page settings
                oPage = this.GetPage("SecondPage");
                this.settings.WriteValue(oPage.Name, "3DMap", ((Display3D.SecondPage)oPage).MapRadio.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "Table", ((Display3D.SecondPage)oPage).tableRadio.Checked.ToString());

                //save map page settings
                oPage = this.GetPage("MapPage");
                // The visible text of the list is saved, not its index, so the map is found by
                // name when the settings are read again.
                this.settings.WriteValue(oPage.Name, "3DMap", ((Display3D.MapPage)oPage).mapList.Text);

                oPage = this.GetPage("MapGrid");
                this.settings.WriteValue(oPage.Name, "Constant", ((Display3D.MapGrid)oPage).constantRadio.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "ConstantValue", ((Display3D.MapGrid)oPage).constantText.Text);
                this.settings.WriteValue(oPage.Name, "Grid", ((Display3D.MapGrid)oPage).gridRadio.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "GridTable", ((Display3D.MapGrid)oPage).gridList.Text);

                oPage = this.GetPage("TablePage");
                this.settings.WriteValue(oPage.Name, "Table", ((Display3D.TablePage)oPage).tableList.Text);

                oPage = this.GetPage("ObjectSelectPage");
                this.settings.WriteValue(oPage.Name, "Point", ((Display3D.ObjectSelectPage)oPage).pointsRadio.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "Line", ((Display3D.ObjectSelectPage)oPage).linesRadio.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "Tube", ((Display3D.ObjectSelectPage)oPage).tubesRadio.Checked.ToString());

                oPage = this.GetPage("PointSimpleAdv");
                this.settings.WriteValue(oPage.Name, "Simple", ((Display3D.PointSimpleAdv)oPage).simpleRadio.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "Advanced", ((Display3D.PointSimpleAdv)oPage).advancedRadio.Checked.ToString());

                oPage = this.GetPage("LineSimpleAdv");
                this.settings.WriteValue(oPage.Name, "Simple", ((Display3D.LineSimpleAdv)oPage).simpleRadio.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "Advanced", ((Display3D.LineSimpleAdv)oPage).advancedRadio.Checked.ToString());

                oPage = this.GetPage("SimpleGrid");
                this.settings.WriteValue(oPage.Name, "UseGridZ", ((Display3D.SimpleGrid)oPage).gridCheck.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "UseFieldZ", ((Display3D.SimpleGrid)oPage).fieldCheck.Checked.ToString());
                this.settings.WriteValue(oPage.Name, "UseConstantZ", ((Display3D.SimpleGrid)oPage).constantCheck.Checked.ToString());
                // SimpleGrid shares the key name GridTable with MapGrid and GridOnly; the values
                // stay apart only because each is written under its own page section.
                this.settings.WriteValue(oPage.Name, "GridTable", ((Display3D.SimpleGrid)oPage).gridList.Text);
                this.settings.WriteValue(oPage.Name, "ZField", ((Display3D.SimpleGrid)oPage).fieldList.Text);
                this.settings.WriteValue(oPage.Name, "ZConstant", ((Display3D.SimpleGrid)oPage).constantText.Text);

                oPage = this.GetPage("GridOnly");
                this.settings.WriteValue(oPage.Name, "GridTable", ((Display3D.GridOnly)oPage).gridList.Text);

                save = true;
            }
            catch (Exception Ex)
            {
                System.Windows.Forms.MessageBox.Show(Ex.Message);
            }

            return (save);

        }

        /// <summary>
        /// Builds the command for disc3d.mbx from the page choices and runs it. It returns false if
        /// building threw or if the MapInfo call returned false. SecondPage picks the path: the map
        /// radio exports a mapper window; otherwise ObjectSelectPage picks points or lines, and the
        /// matching Simple/Advanced page picks between ExportTableAsDXF and Create3DPoints or
        /// Create3DLines.
        /// </summary>
        public bool DisplayObjectsIn3D()
        {
            bool Display = false;
            ETWiz.WizardPage oWizardPage = null;
            ETWiz.WizardPage oWizardPageOption = null;
            // Stays empty if neither the points nor the lines radio is checked on the table path,
            // and that empty string is still sent on.
            string mbxCommand = "";

            try
            {
                oWizardPage = this.GetPage("SecondPage");

                if (((Display3D.SecondPage)oWizardPage).MapRadio.Checked)
                {
                    // The bracketed placeholders are swapped one at a time below. For example,
                    // window ID 12, window Map1 and constant 5 give ExportMapperIn3D;12;Map1;;5.
                    mbxCommand = "ExportMapperIn3D;[WINID];[WINNAME];[GRIDNAME];[ZVALUE]";

                    //get mapper name and id
                    oWizardPage = this.GetPage("MapPage");
                    mbxCommand = mbxCommand.Replace("[WINNAME]", ((Display3D.MapPage)oWizardPage).mapList.Text);
                    // The window ID is looked up in MapInfo by the mapper name chosen on MapPage
                    // and inserted with ToString.
                    mbxCommand = mbxCommand.Replace("[WINID]", _mapInfo.GetMapperWindowID(((Display3D.MapPage)oWizardPage).mapList.Text).ToString());

                    oWizardPage = this.GetPage("MapGrid");
                    // With a constant Z, GRIDNAME becomes empty, so its field between the
                    // semicolons stays but is blank.
                    if (((Display3D.MapGrid)oWizardPage).constantRadio.Checked)
                    {
                        // get constant Z Value to use
                        mbxCommand = mbxCommand.Replace("[GRIDNAME]", "");
                        mbxCommand = mbxCommand.Replace("[ZVALUE]", ((Display3D.MapGrid)oWizardPage).constantText.Text);
                    }
                    else
                    {
                        //get grid name for Z value
                        mbxCommand = mbxCommand.Replace("[GRIDNAME]", ((Display3D.MapGrid)oWizardPage).gridList.Text);
                        // In this branch too, ZVALUE is filled from the constant text box, next to
                        // the grid name.
                        mbxCommand = mbxCommand.Replace("[ZVALUE]", ((Display3D.MapGrid)oWizardPage).constantText.Text);
                    }
                }
                else
                {
                    //get the correct mbx command
                    oWizardPage = this.GetPage("ObjectSelectPage");

                    if (((Display3D.ObjectSelectPage)oWizardPage).pointsRadio.Checked)
                    {
                        //simple / advanced
                        oWizardPage = this.GetPage("PointSimpleAdv");
                        oWizardPageOption = this.GetPage("LineSimpleAdv");

                        if (((Display3D.PointSimpleAdv)oWizardPage).simpleRadio.Checked)
                        {
                            // The DXF template ends with a semicolon. Table Roads with field index
                            // 3, no grid and no constant gives ExportTableAsDXF;Roads;3;;;.
                            mbxCommand = "ExportTableAsDXF;[TABLENAME];[ZCOLINDEX];[GRIDNAME];[ZVALUE];";
                            oWizardPage = this.GetPage("TablePage");
                            mbxCommand = mbxCommand.Replace("[TABLENAME]", ((Display3D.TablePage)oWizardPage).tableList.Text);

                            oWizardPage = this.GetPage("SimpleGrid");
                            if (((Display3D.SimpleGrid)oWizardPage).fieldCheck.Checked)
                            {
                                // The index is one-based: the first field (SelectedIndex 0) sends
                                // 1, so 0 can mean no field. A list with nothing selected
                                // (SelectedIndex -1) also sends 0.
                                mbxCommand = mbxCommand.Replace("[ZCOLINDEX]", Convert.ToString(((Display3D.SimpleGrid)oWizardPage).fieldList.SelectedIndex + 1));
                            }
                            else
                            {   //zero to signify no index
                                mbxCommand = mbxCommand.Replace("[ZCOLINDEX]", "0");
                            }
                            // The three SimpleGrid checks are read independently, so grid, field
                            // and constant can be sent together or all left empty.
                            if (((Display3D.SimpleGrid)oWizardPage).gridCheck.Checked)
                            {
                                mbxCommand = mbxCommand.Replace("[GRIDNAME]", ((Display3D.SimpleGrid)oWizardPage).gridList.Text);
                            }
                            else
                            {
                                mbxCommand = mbxCommand.Replace("[GRIDNAME]", "");
                            }
                            if (((Display3D.SimpleGrid)oWizardPage).constantCheck.Checked)
                            {
                                mbxCommand = mbxCommand.Replace("[ZVALUE]", ((Display3D.SimpleGrid)oWizardPage).constantText.Text);
                            }
                            else
                            {
                                mbxCommand = mbxCommand.Replace("[ZVALUE]", "");
                            }
                        }
                        else
                        {
                            mbxCommand = "Create3DPoints;[TABLENAME]";
                            oWizardPage = this.GetPage("TablePage");
                            // Advanced points send only the table name, for example
                            // Create3DPoints;Roads.
                            mbxCommand = mbxCommand.Replace("[TABLENAME]", ((Display3D.TablePage)oWizardPage).tableList.Text);
                        }
                    }
                    else if (((Display3D.ObjectSelectPage)oWizardPage).linesRadio.Checked)
                    {
                        //simple / advanced
                        oWizardPage = this.GetPage("PointSimpleAdv");
                        oWizardPageOption = this.GetPage("LineSimpleAdv");

                        // For lines, the Simple/Advanced choice is read from LineSimpleAdv through
                        // oWizardPageOption, while the points branch reads PointSimpleAdv.
                        if (((Display3D.LineSimpleAdv)oWizardPageOption).simpleRadio.Checked)
                        {
                            // Uses the same DXF template and SimpleGrid mapping as the points
                            // branch; only the page that chose Simple differs.
                            mbxCommand = "ExportTableAsDXF;[TABLENAME];[ZCOLINDEX];[GRIDNAME];[ZVALUE];";
                            oWizardPage = this.GetPage("TablePage");
                            mbxCommand = mbxCommand.Replace("[TABLENAME]", ((Display3D.TablePage)oWizardPage).tableList.Text);

                            oWizardPage = this.GetPage("SimpleGrid");
                            if (((Display3D.SimpleGrid)oWizardPage).fieldCheck.Checked)
                            {
                                mbxCommand = mbxCommand.Replace("[ZCOLINDEX]", Convert.ToString(((Display3D.SimpleGrid)oWizardPage).fieldList.SelectedIndex + 1));
                            }
                            else
                            {   //zero to signify no index
                                mbxCommand = mbxCommand.Replace("[ZCOLINDEX]", "0");
                            }
                            if (((Display3D.SimpleGrid)oWizardPage).gridCheck.Checked)
                            {
                                mbxCommand = mbxCommand.Replace("[GRIDNAME]", ((Display3D.SimpleGrid)oWizardPage).gridList.Text);
                            }
                            else
                            {
                                mbxCommand = mbxCommand.Replace("[GRIDNAME]", "");
                            }
                            if (((Display3D.SimpleGrid)oWizardPage).constantCheck.Checked)
                            {
                                mbxCommand = mbxCommand.Replace("[ZVALUE]", ((Display3D.SimpleGrid)oWizardPage).constantText.Text);
                            }
                            else
                            {
                                mbxCommand = mbxCommand.Replace("[ZVALUE]", "");
                            }

                        }
                        else
                        {
                            // Advanced lines send only the table name, for example
                            // Create3DLines;Roads.
                            mbxCommand = "Create3DLines;[TABLENAME]";
                            oWizardPage = this.GetPage("TablePage");
                            mbxCommand = mbxCommand.Replace("[TABLENAME]", ((Display3D.TablePage)oWizardPage).tableList.Text);
                        }
                    }

                }
                // Reached only if every page lookup and replacement above succeeded.
                Display = true;
            }
            catch (Exception Ex)
            {
                System.Windows.Forms.MessageBox.Show(Ex.Message);
            }

            if (Display)
            {
                // The command runs only if it was built without an exception, and the result
                // becomes whatever DoMBXCommand returns for disc3d.mbx.
                Display = _mapInfo.DoMBXCommand("disc3d.mbx", mbxCommand);
            }

            return (Display);
        }
    }
}
