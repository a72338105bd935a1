/*
 * Clips registered images with vector polygons, or reprojects them into another coordinate system,
 * in one dialog whose mode is fixed once from the command-line arguments. It lists the open image
 * tables from _mapInfo and keeps a parallel list of ImageInfo entries, filled from each tab file
 * and from header key:value text returned by RGBUtilities.dll. Pressing OK runs validateUserInput;
 * doProcessing then copies every UI choice into m_ fields and starts a BackgroundWorker, which
 * calls ImageUtilClip or ImageUtilWarp for each selected image. The native progress callback
 * writes m_nPercentage, and a one-second timer moves it onto the progress bar. On completion the
 * outputs are opened and the dialog closes; otherwise the controls are re-enabled and any error
 * code is shown as a message.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Galrono.Windows.Forms;
using Galrono;
using System.Text;
using ImageUtility.Properties;

namespace ImageUtility.UI
{
	/// <summary>
	/// UI state lives in controls on the UI thread, while a snapshot of the settings sits in the m_
	/// fields, which are the only values the worker thread reads.
	/// </summary>
	public class ImageReproject : UtilityForm
	{
		/// <summary>
		/// Both modes share the form, but only the options group of the chosen mode is shown, and
		/// the mode does not change after SetupUI.
		/// </summary>
		internal enum Display_Mode { IMAGE_REPROJECT, IMAGE_CLIP };
		Display_Mode _displayMode;

        /// <summary>
        /// Read-only view of the mode set in SetupUI. The help button, validateUserInput and
        /// doProcessing use it to choose between the clip branch and the reproject branch.
        /// </summary>
        internal Display_Mode DisplayMode
        {
            get { return _displayMode; }
        }

		/// <summary>
		/// CoordSys line of the selected image or images, or empty when the selection mixes
		/// projections. EnableGridShift compares it with _strProjectionDst.
		/// </summary>
		string sCurrentCoordSys = "";
		/// <summary>
		/// Holds the projection string returned by the chooser in btnFile_Click, which is passed
		/// unchanged to ImageUtilWarp. It stays empty until a projection is chosen.
		/// </summary>
		string _strProjectionDst = "";      // native projection format
		string _strProjectionNiceName = "Non-Earth (meters)";    // nice name
		/// <summary>
		/// Runs on the UI thread and copies m_nPercentage into the progress bar, because the native
		/// callback only writes that integer from the worker thread.
		/// </summary>
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();        // progress bar

		/// <summary>
		/// Last category and member picked in the projection chooser. They are passed back in the
		/// next time so the chooser can start from them.
		/// </summary>
		string _sPreviousCategory;
		string _sPreviousMember;
		/// <summary>
		/// Remembers the custom output folder while Source Folder is selected, so that switching
		/// back to Custom Folder restores it.
		/// </summary>
		string _strFolderCustom;

        /// <summary>
        /// Kept parallel to lstImageTables.Items: index i of one describes index i of the other,
        /// and every selection loop in the form depends on that.
        /// </summary>
        List<ImageInfo> listImageInfo = new List<ImageInfo>();
        List<string> listVectorTableName = new List<string>();
        /// <summary>
        /// True from the start of doProcessing until the worker completes or validation fails;
        /// ImageReproject_Activated leaves the list alone while it is set.
        /// </summary>
        bool bInProcessing;

        /// <summary>
        /// Last progress value reported by MyCallback, truncated to an int. timer_Tick applies it
        /// only when it lies in 0..100.
        /// </summary>
        int m_nPercentage;
        BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Snapshot of the ImageInfo entries selected when OK was pressed. The worker iterates this
        /// list instead of reading the list box.
        /// </summary>
        List<ImageInfo> m_listProcess = new List<ImageInfo>();
        /// <summary>
        /// Output tab paths and their base names for each image that succeeded, added in pairs so
        /// RunWorkerCompleted can open path i under alias i.
        /// </summary>
        List<string> m_listToOpenTAB = new List<string>();
        List<string> m_listToOpenFile = new List<string>();

        /// <summary>
        /// Set by the Stop button. MyCallback reports it to the native routine, and
        /// TimeConsumingOperation stops after the current image.
        /// </summary>
        bool bHalt;

		// warp input
		string m_sSuffix;
		/// <summary>
		/// Resampling percentage in the range (0, 100], divided by 100 before the native call.
		/// </summary>
		double m_dScale;
        bool m_bImageFolder;
        string m_sTextFolder;
		string m_sTempDir;
		bool m_bEnabledNTv2;
        string m_sOutputExt;
        /// <summary>
        /// Background colour packed as 0x00RRGGBB; doProcessing derives it from the colour button.
        /// </summary>
        int m_nNullRGB;
        int m_nNullOpacity;

		// Clip input
		bool m_bClip;
		/// <summary>
		/// 0 when Clip Outside Polygon is checked and 1 otherwise; passed to the native clip as
		/// nClip.
		/// </summary>
		int m_nClipOutside;
		/// <summary>
		/// Holds either the path of the polygon table or, for '* Selection *', inline text of
		/// POLYSTART x y ... POLYEND groups built in doProcessing.
		/// </summary>
		string m_sFileVec;

		// Reproject input
		string m_sProjOut;
		/// <summary>
		/// Set to the cmbInterpolation index plus one: 1 for Nearest Neighbour, 2 for Bilinear, 3
		/// for Bicubic.
		/// </summary>
		int m_nMethod;          // interpolation method
		/// <summary>
		/// 1 only when NTv2 was both checked and enabled when the job started, otherwise 0. It also
		/// decides whether rbMethodNTv2 is re-enabled afterwards.
		/// </summary>
		int m_nGridShift;
		
		// common
		int m_nError;

        /// <summary>
        /// Index chosen in cmbPolygonTables, stored by validateUserInput; -1 means nothing is
        /// chosen.
        /// </summary>
        int nSelectedClipTable = -1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters here. SetupUI picks the mode first, and _mapInfo must be connected before
        /// loadImageListInitial and loadVectorList query its tables.
        /// </summary>
        public ImageReproject(string[] args)
		{
			InitializeComponent();
            SetupUI(args);

            _mapInfo = new MIConnection(true, true);
            ConnectMapInfo(true);

            textScale.Text = "100";
            labelProcessing.Text = "";

            // listboxdisplay                        
            lstImageTables.Items.Clear();
            // When exactly one image table is open, it is preselected and showSelected(true)
            // proposes a scale for it.
            int nListCount = loadImageListInitial();
            if (nListCount == 1)
            {
                lstImageTables.SetSelected(0, true);
                showSelected(true);
            }

            loadVectorList();

            // default
            rbMethodNTv2.Enabled = false;
			// NTv2 starts disabled; EnableGridShift turns it on only once the source and
			// destination projections support a grid shift.
			cmbInterpolation.SelectedIndex = 0;     // "Nearest Neighbour"
			// Overrides the designer's Custom Folder default, so output goes next to the source
			// image until the user picks a folder.
			rbImageFolder.Checked = true;
            // Index 2 of cmbFormat is png, which matches the index-to-extension switches in
            // validateUserInput and doProcessing.
            cmbFormat.SelectedIndex = 2;    // png

			// The timer runs for the whole life of the form. timer_Tick only moves the bar, which
			// stays hidden while no job runs.
			timer.Tick += new EventHandler(timer_Tick);
			timer.Interval = 1000;
			timer.Enabled = true;
			timer.Start();

            // Cancellation support is switched on, but stopping itself goes through bHalt and
            // MyCallback.
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			backgroundWorker1.WorkerSupportsCancellation = true;
			backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundWorker1_DoWork);
			backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
		}

        /// <summary>
        /// Clip is the default mode. The first argument equal, ignoring case, to clip, -clip,
        /// reproject or -reproject decides the mode; for example, {"x", "-Reproject"} gives
        /// IMAGE_REPROJECT. The method then sets the title bar text and calls showPanel.
        /// </summary>
        private void SetupUI(string[] args)
        {
            _displayMode = Display_Mode.IMAGE_CLIP;

            for (int i = 0; i < args.Length; ++i)
            {
                string arg = args[i].ToLower();

                if (arg == "clip" || arg == "-clip")
                {
                    _displayMode = Display_Mode.IMAGE_CLIP;
                    break;
                }
                else if (arg == "reproject" || arg == "-reproject")
                {
                    _displayMode = Display_Mode.IMAGE_REPROJECT;
                    break;
                }
            }

            if (_displayMode == Display_Mode.IMAGE_CLIP)
            {
                brandedTitleBar.Image = ImageUtility.Properties.Resources.ImageClip;
                brandedTitleBar.Description = "Clip registered image(s) with vector polygon(s).";
            }
            else if (_displayMode == Display_Mode.IMAGE_REPROJECT)
            {
                brandedTitleBar.Description = "Reproject registered image(s) into another coordinate system.";
                // Reproject mode starts on the Standard method, so NTv2 can only be chosen after
                // EnableGridShift allows it.
                rbMethodDefault.Checked = true;
            }

            showPanel(_displayMode);
        }

        /// <summary>
        /// Shows only the options group of the given mode, docks it to fill, and sizes pnlImageClip
        /// to that group's height plus 15 pixels for the branding gap. It also sets the window
        /// title and the default suffix, _reproject or _clipped; validateUserInput requires a
        /// suffix when output goes to the source folder.
        /// </summary>
        private void showPanel(Display_Mode dmode)
        {
            const int brandingHeight = 15;

            if (dmode == Display_Mode.IMAGE_REPROJECT)
            {
                grpClipOptions.Visible = false;
                pnlImageClip.Height = grpReprojectionOptions.Height + brandingHeight;
                grpReprojectionOptions.Visible = true;
                grpReprojectionOptions.Dock = DockStyle.Fill;
                this.Text = Resources.Title_ImageReproject;
                textSuffix.Text = "_reproject";
            }
            else if (dmode == Display_Mode.IMAGE_CLIP)
            {
                grpReprojectionOptions.Visible = false;
                grpClipOptions.Visible = true;
                pnlImageClip.Height = grpClipOptions.Height + brandingHeight;
                grpClipOptions.Dock = DockStyle.Fill;
                this.Text = Resources.Tile_ImageClip;
                labelClipMsg.Text = "";
                labelClipMsg2.Text = "";
                textSuffix.Text = "_clipped";
            }
        }

        /// <summary>
        /// Opens the help topic for the current mode, using the help file path reported by
        /// _mapInfo.
        /// </summary>
        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            if (DisplayMode == Display_Mode.IMAGE_REPROJECT)
                Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, Settings.Default.HelpId_ImageReproject);
            else
                Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, Settings.Default.HelpId_ImageClip);
        }

        /// <summary>
        /// Close window
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs each time the form regains focus, so tables opened or closed elsewhere in the
        /// meantime are picked up. It remembers the selected table names and rebuilds the list only
        /// when the current image table names differ in count or order. After a rebuild the same
        /// names are reselected and the size fields are refreshed without a new scale suggestion.
        /// </summary>
        private void ImageReproject_Activated(object sender, EventArgs e)
		{
			// Skipped while bInProcessing is set, so the list indices taken for a job stay valid.
			if (this.bInProcessing)
			{
				return;
			}

            List<string> listCurrentlySelected = new List<string>();
            int nMyCount = this.listImageInfo.Count;
            for (int i = 0; i < nMyCount; i++)
            {
                if (lstImageTables.GetSelected(i) == true)
                {
                    listCurrentlySelected.Add(listImageInfo[i].strTableName);
                }
            }

            // compare the list of table names against the table names loaded in listImageInfo
            List<string> listCurrentFrontWindowTables = this.GetFrontWindowImageTableNames();
            int nFrontWindowCount = listCurrentFrontWindowTables.Count;
            bool bRefresh = false;
            // Names are compared position by position, so three tables that are the same but in a
            // different order still count as a change.
            if (nMyCount != nFrontWindowCount)
            {
                bRefresh = true;
            }
            else
            {
                for (int i = 0; i < nFrontWindowCount; i++)
                {
                    string strMyTable = listImageInfo[i].strTableName;
                    string strBonusTable = listCurrentFrontWindowTables[i];
                    if (strMyTable.CompareTo(strBonusTable) != 0)
                    {
                        bRefresh = true;
                        break;
                    }
                }
            }

            if (bRefresh)
            {
                loadImageListInitial();

                // reselect
                int ncSelectedCount = listCurrentlySelected.Count;
                // Tables are matched by exact name; a table that has since been closed is simply
                // not reselected.
                for (int i = 0; i < ncSelectedCount; i++)
                {
                    string strSelectedTable = listCurrentlySelected[i];

                    for (int j = 0; j < nFrontWindowCount; j++)
                    {
                        string strFrontTable = listImageInfo[j].strTableName;
                        if (strFrontTable.CompareTo(strSelectedTable) == 0)
                        {
                            lstImageTables.SetSelected(j, true);
                            break;
                        }
                    }
                }

                showSelected(false);

            }

            // In clip mode the polygon combo is reloaded on every activation, not only when
            // something changed.
            if (this._displayMode == Display_Mode.IMAGE_CLIP)
            {
                loadVectorList();
            }


		}

        /// <summary>
        /// Collects the names of open tables from _mapInfo whose type is Image, leaving out grid
        /// tables. The order follows GetTableArray.
        /// </summary>
        private System.Collections.Generic.List<string> GetFrontWindowImageTableNames()
        {
            List<string> listTables = new List<string>();

            string[] tableNames = _mapInfo.GetTableArray();
            if (tableNames.Length > 0)
            {
                foreach (string name in tableNames)
                {
                    TableType ttype = _mapInfo.GetTableType(name);
                    if (ttype == TableType.Image && !_mapInfo.IsGridTable(name))
                    {
                        listTables.Add(name);
                    }
                }
            }

            return listTables;
        }

        /// <summary>
        /// Rebuilds lstImageTables and listImageInfo together so their indices match. For each
        /// table it resolves the raster file named in the tab and reads its width and height. It
        /// also reads the tab's CoordSys line, the coordinate system text from _mapInfo, and the
        /// supporterr and recterr values from the native header text. It returns the number of
        /// tables loaded.
        /// </summary>
        private int loadImageListInitial()
        {
            int nCount = 0;

            lstImageTables.Items.Clear();
            this.listImageInfo = new List<ImageInfo>();

            List<string> listImageTables = GetFrontWindowImageTableNames();

            foreach (string strTable in listImageTables)
            {
                lstImageTables.Items.Add(strTable);

                string strCoordSys;
                // This text, as _mapInfo reports it, becomes strProjNice, which is shown to the
                // user. strCoordSys comes from the tab file itself.
                _mapInfo.GetTableCoordSys(strTable, out strCoordSys);

                ImageInfo imageInfo = new ImageInfo();
                imageInfo.strTableName = strTable;
                imageInfo.strPathFileTAB = _mapInfo.GetTablePath(strTable);
                imageInfo.strPathFileIMG = this.getSourceFile(imageInfo.strPathFileTAB);
                Size zeSize = this.getImageSize(imageInfo.strPathFileIMG);
                imageInfo.nWidth = zeSize.Width;
                imageInfo.nHeight = zeSize.Height;
                imageInfo.strCoordSys = getCoordSys(imageInfo.strPathFileTAB);
                imageInfo.strProjNice = strCoordSys;


                // The 4096-space buffer matches the struct's SizeConst, so the native reader has a
                // full buffer for its key:value lines.
                ImageUtility.UI.ImageReproject.STRINGBUFFER sKVP;
                sKVP = new ImageUtility.UI.ImageReproject.STRINGBUFFER();
                sKVP.szText = new string(' ', 4 * 1024);
                ImageUtilReadHeaderKVP(imageInfo.strPathFileIMG, imageInfo.strPathFileTAB, ref sKVP);

                string sSupp = this.getKeyValue(sKVP.szText, "supporterr");
                // A value of -20 here later blocks processing in validateUserInput and shows as
                // unsupported variant in calculateUse.
                int nSupp = int.Parse(sSupp);
                imageInfo.nSupportedErr = nSupp;

                string sRecErr = this.getKeyValue(sKVP.szText, "recterr");
                // A value of -19 marks an image not rectified from corner control points;
                // validateUserInput and calculateUse react to it the same way.
                int nRect = int.Parse(sRecErr);
                imageInfo.nRectifiedError = nRect;

                
                listImageInfo.Add(imageInfo);

                nCount++;
            }

            return nCount;
        }

        /// <summary>
        /// Refills cmbPolygonTables from _mapInfo through InterfaceHelpers, passing the previously
        /// selected name along with the request.
        /// </summary>
        private void loadVectorList()
        {
            // Store in cache any previous table selection...
            string previousSelectedTable = (string)cmbPolygonTables.SelectedItem;
            // Refresh combo box...
            cmbPolygonTables.Items.Clear();

            bool bBareFiles = true;
            bool bHidden = true;
            bool bMinusSelection = false;

            InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo, cmbPolygonTables, cmbPolygonTables.Items, bBareFiles, bHidden, previousSelectedTable, bMinusSelection);
        }

        /// <summary>
        /// Gathers the vertices of the first 50 rows of the clip table, or of the current selection
        /// for '* Selection *', into one flat PointF array. The image table's coordinate system is
        /// set first, so GetObjectPoints returns coordinates in that system. Points from all
        /// objects are appended without separators, and the method returns null when no row yields
        /// any points.
        /// </summary>
        private PointF[] LoadClipObject(string strClipTable, string sourceImageTable)
        {
            string o_strClipObj = @"_clipObj";
            double[] rgdX, rgdY;

            System.Collections.ArrayList alpPoints = new System.Collections.ArrayList();

            if (strClipTable == "* Selection *")
            {
                strClipTable = _mapInfo.GetSelectionName();
            }

            // set target image table a the current CoordSys. The polygon can then be in any coordsys. 
            _mapInfo.SetCoordSysTable(sourceImageTable);

            int count = _mapInfo.GetTableRowCount(strClipTable);
            // At most 50 rows are read; every loop over clip objects in this form uses the same
            // cap.
            if (count > 50) count = 50;

            for (int i = 0; i < count; ++i)
            {
                if (_mapInfo.SetTableCurrentRec(strClipTable, i))
                {
                    _mapInfo.LoadObject(o_strClipObj, strClipTable, false);
                    if ((_mapInfo.GetObjectPoints(o_strClipObj, out rgdX, out rgdY)) > 0)
                    {
                        for (int j = 0; j < rgdX.Length; ++j)
                        {
                            alpPoints.Add(new PointF((float)rgdX[j], (float)rgdY[j]));
                        }
                    }
                }
            }

            if (alpPoints.Count == 0)
            {
                return null;
            }
            return (PointF[])alpPoints.ToArray(typeof(PointF));
        }


		/// <summary>
		/// Reads width and height from the header key:value text of the raster file on its own,
		/// passing no tab; int.Parse throws if either value is not a number.
		/// </summary>
		private Size getImageSize(string sPathFileImg)
        {
			STRINGBUFFER sKVP;
			sKVP = new STRINGBUFFER();
			sKVP.szText = new string(' ', 4 * 1024);
			ImageUtilReadHeaderKVP(sPathFileImg, null, ref sKVP);

			string sWidth = this.getKeyValue(sKVP.szText, "width");
			string sHeight = this.getKeyValue(sKVP.szText, "height");
			int nWidth = int.Parse(sWidth);
			int nHeight = int.Parse(sHeight);

			return new Size(nWidth, nHeight);
		}

        /// <summary>
        /// 'CoordSys' line. 
        /// </summary>
        /// <param name="sPathFileTAB"></param>
        /// <returns></returns>
        public string getCoordSys(string sPathFileTAB)
        {
            // Returns the first trimmed line of the tab that starts with 'CoordSys Earth
            // Projection', or null when there is no such line or the file cannot be read. A tab
            // without that line therefore yields null, which EnableGridShift treats as having no
            // source projection.
            string sCoordSys = null; 

            try
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(sPathFileTAB, System.Text.Encoding.Default);
                string s = null;
                while ((s = sr.ReadLine()) != null)
                {
                    s = s.Trim();
                    if (s.Length == 0)
                        continue;
                    else if (s.StartsWith("CoordSys Earth Projection"))
                    {
                        sCoordSys = s;
                        break;
                    }
                }
                sr.Close();
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }

            return sCoordSys;
        }

        /// <summary>
        /// Ignores changes that leave nothing selected. Otherwise it refreshes the size and
        /// projection fields without suggesting a scale.
        /// </summary>
        private void lstImageTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            int nIndex = lstImageTables.SelectedIndex;
            if (nIndex < 0) return;

            this.showSelected(false);
        }

        /// <summary>
        /// Fills the size and scaled size fields for the selection and, in reproject mode, the
        /// current projection field. A single selection shows that image's values; several show
        /// their common values or 'Mixed'. With bSuggest it also writes a proposed scale into
        /// textScale, from which calculateUse derives the scaled size.
        /// </summary>
        private void showSelected(bool bSuggest)
        {
            // one or more selected?
            int nMyCount = this.listImageInfo.Count;
            int nSelectedCount = 0;
            for (int i = 0; i < nMyCount; i++)
            {
                if (lstImageTables.GetSelected(i) == true)
                {
                    nSelectedCount++;
                }
            }

            bool bMultiple = (nSelectedCount > 1);

            if (!bMultiple)
            {
                // For a multi-extended list, SelectedIndex returns the first selected index, which
                // in this branch is the only one.
                int nSelectedIndex = lstImageTables.SelectedIndex;
                if (nSelectedIndex < 0)
                {
                    return;
                }

                string strTable = (string)lstImageTables.Items[nSelectedIndex];
                string strPathTAB = listImageInfo[nSelectedIndex].strPathFileTAB;
                string strPathIMG = listImageInfo[nSelectedIndex].strPathFileIMG;
                int nWidth = listImageInfo[nSelectedIndex].nWidth;
                int nHeight = listImageInfo[nSelectedIndex].nHeight;

                int nRectErr = listImageInfo[nSelectedIndex].nRectifiedError;
                int nSupportedErr = listImageInfo[nSelectedIndex].nSupportedErr;

                textSize.Text = nWidth + " x " + nHeight;

                if (bSuggest)
                {
                    // first suggest a scale
                    string suggested = "100";
                    // Caps the suggestion so the larger side becomes 10000 pixels. For example,
                    // 25000 x 8000 gives 10000 / 25000 * 100 = 40, so the suggestion is '40';
                    // images up to 10000 pixels keep 100.
                    const int R = 10000;
                    int max = Math.Max(nWidth, nHeight);
                    if (max > R)
                    {
                        double rfactor = (double)R / max;
                        double rpercent = rfactor * 100;
                        suggested = string.Format("{0}", rpercent);
                    }
                    textScale.Text = suggested;
                }

                string dimensions = this.calculateUse(nWidth, nHeight, nSupportedErr, nRectErr);
                textScaledSize.Text = dimensions;
            }
            else
            {
                // check if the selected tables have same size:
                bool bAllHaveSameSize = true;
                int nWidth = 0;
                int nHeight = 0;
                bool bFirstSizeSet = false;
                // is there an image table selected?
                int nMyCount2 = this.listImageInfo.Count;
                for (int i = 0; i < nMyCount2; i++)
                {
                    // is this the selected one? Then check for sizes
                    if (lstImageTables.GetSelected(i) == true)
                    {
                        // get the size
                       int nWidth2 = listImageInfo[i].nWidth;
                       int nHeight2 = listImageInfo[i].nHeight;

                       if (!bFirstSizeSet)
                       {
                           nWidth = nWidth2;
                           nHeight = nHeight2;
                           bFirstSizeSet = true;
                       }
                       else
                       {
                           if (nWidth2 != nWidth || nHeight2 != nHeight)
                           {
                               bAllHaveSameSize = false;
                               break; 
                           }
                       }
                    }
                }

                if (bAllHaveSameSize)
                {
                    textSize.Text = nWidth + " x " + nHeight;

                    if (bSuggest)
                    {
                        // first suggest a scale
                        string suggested = "100";
                        const int R = 10000;
                        int max = Math.Max(nWidth, nHeight);
                        if (max > R)
                        {
                            double rfactor = (double)R / max;
                            double rpercent = rfactor * 100;
                            suggested = string.Format("{0}", rpercent);
                        }
                        textScale.Text = suggested;
                    }

                    // For a multi-selection the supported and rectified errors are passed as 0, so
                    // the scaled size carries no per-image warning.
                    string dimensions = this.calculateUse(nWidth, nHeight, 0, 0);
                    textScaledSize.Text = dimensions;
                }
                else
                {
                    textSize.Text = "Mixed";
                    textScaledSize.Text = "Mixed";
                }
            }         


            // Clip mode has no projection fields, so the rest of the method applies only to
            // reprojection.
            if (this._displayMode == Display_Mode.IMAGE_CLIP)
            {
                return;
            }

            if (this._displayMode == Display_Mode.IMAGE_REPROJECT)
            {
                if (!bMultiple)
                {
                    int nSelectedIndex = lstImageTables.SelectedIndex;
                    sCurrentCoordSys = listImageInfo[nSelectedIndex].strCoordSys;
                    txtCurrentProjection.Text = listImageInfo[nSelectedIndex].strProjNice;
                }
                else
                {
                    // check if the selected tables are in a single, same coordinate system.
                    bool bOneProjection = true;
                    string sCommonCoordSys = "";
                    string sCommonProjNice = "";
                    // is there an image table selected?
                    int nMyCount3 = this.listImageInfo.Count;
                    bool bFirstName = false;
                    for (int i = 0; i < nMyCount3; i++)
                    {
                        if (lstImageTables.GetSelected(i) == true)
                        {
                            // Projections are compared by their display names, and the CoordSys
                            // line of the first selected image stands for all of them.
                            if (!bFirstName)
                            {
                                sCommonCoordSys = listImageInfo[i].strCoordSys;
                                sCommonProjNice = listImageInfo[i].strProjNice;
                                bFirstName = true;
                            }
                            else if (sCommonProjNice.CompareTo(listImageInfo[i].strProjNice) != 0)
                            {
                                bOneProjection = false;
                                break;
                            }
                        }
                    }


                    if (bOneProjection)
                    {
                        sCurrentCoordSys = sCommonCoordSys;
                        txtCurrentProjection.Text = sCommonProjNice;
                    }
                    else
                    {
                        // A mixed selection clears sCurrentCoordSys, which makes EnableGridShift
                        // disable NTv2.
                        sCurrentCoordSys = "";
                        txtCurrentProjection.Text = "Mixed";
                    }

                }

                // A grid-shift is defined by :
                // all the source images in same coordsys
                // output not the same
                // can we interpolate between the two coordsys?
                this.EnableGridShift();
            }
        }

        /// <summary>
        /// Shows a status for the chosen clip source. A table is classified from its file by the
        /// native ImageUtilHasPolygons. For '* Selection *', up to 50 objects are loaded here, and
        /// regions, ellipses, rectangles and rounded rectangles count as polygons.
        /// </summary>
        private void cmbPolygonTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            int nHasPoly = -1;

            string strSelectedName = (string)cmbPolygonTables.SelectedItem;
            if (strSelectedName != "* Selection *")
            {
                string strClipPath = _mapInfo.GetTablePath(strSelectedName);
                nHasPoly = ImageUtilHasPolygons(strClipPath);
            }
            else
            {
                strSelectedName = _mapInfo.GetSelectionName();
                string o_strClipObj = "_clipObj";

                int nPolygonCount = 0;
                int nOtherCount = 0;

                int count = _mapInfo.GetTableRowCount(strSelectedName);
                if (count > 50)
                {
                    count = 50;
                }

                for (int i = 0; i < count; ++i)
                {
                    if (_mapInfo.SetTableCurrentRec(strSelectedName, i))
                    {
                        _mapInfo.LoadObject(o_strClipObj, strSelectedName, false);
                        ObjectType eObjType = _mapInfo.GetObjectType(o_strClipObj);
                        bool isPolygon = (eObjType == ObjectType.Region || eObjType == ObjectType.Ellipse || eObjType == ObjectType.Rect || eObjType == ObjectType.RoundRect);
                        if (isPolygon)
                        {
                            nPolygonCount++;
                        }
                        else
                        {
                            nOtherCount++;
                        }
                    }
                }

                // 0 if none found, 1 if all polygons, 2 if some polygons, -1 if some error happened
                if (nPolygonCount == 0)
                    nHasPoly = 0;
                else if (nPolygonCount > 0 && nOtherCount == 0)
                    nHasPoly = 1;
                else if (nPolygonCount > 0 && nOtherCount > 0)
                    nHasPoly = 2;
                else
                    nHasPoly = -1;
            }

            // For example, 3 regions and 2 lines give 2, shown as 'Mixed file', and only the
            // polygons are used later; 0 polygons gives 'Cannot clip' in red.
            if (nHasPoly == 0)
            {
                labelClipMsg.Text = "No polygons found";
                labelClipMsg2.Text = "Cannot clip";
                labelClipMsg.ForeColor = System.Drawing.Color.Red;
                labelClipMsg2.ForeColor = System.Drawing.Color.Red;
                return;
            }
            else if (nHasPoly == 1)
            {
                labelClipMsg.Text = "All polygons";
                labelClipMsg2.Text = "";
                labelClipMsg.ForeColor = System.Drawing.Color.Gray;
                labelClipMsg2.ForeColor = System.Drawing.Color.Gray;
            }
            else if (nHasPoly == 2)
            {
                labelClipMsg.Text = "Mixed file";
                labelClipMsg2.Text = "Using polygons only";
                labelClipMsg.ForeColor = System.Drawing.Color.Orange;
                labelClipMsg2.ForeColor = System.Drawing.Color.Orange;
            }
            else
            {
                labelClipMsg.Text = "Error";
                labelClipMsg.ForeColor = System.Drawing.Color.Red;
                labelClipMsg2.Text = "";
            }
        }

        /// <summary>
        /// locate the raw source file pointed by the tab
        /// </summary>
        /// <param name="sTabFile"></param>
        /// <returns></returns>
        private string getSourceFile(string sTabFile)
        {
            // Joins the tab file's folder, up to and including its last backslash, with the source
            // file name stored in the tab. 'C:\maps\a.tab' naming 'a.jpg' gives 'C:\maps\a.jpg'; a
            // tab path with no backslash gives the bare file name.
            TabInfo tabInfo = new TabInfo();
            tabInfo.LoadFromFile(sTabFile);

            string sFile = tabInfo._sFileSrc;
            int n = sTabFile.LastIndexOf('\\');
            string sFolder = sTabFile.Substring(0, n + 1);
            return sFolder + sFile;
        }

        /// <summary>
        /// Extract value of key sKey in the result returned by ImageUtilReadHeaderKVP
        /// 
        /// A key-value pair has the form key:value\n
        /// 
        /// Keys: width, height, 
        /// recterr (fatal error if image is found to not be rectified when trying to reproject)
        /// supporterr (fatal error if image is found to be an unsupported variant when trying to reproject)
        /// 
        /// </summary>
        /// <param name="sSource"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        private string getKeyValue(string sSource, string sKey)
        {
			// Takes the text after the first occurrence of the key plus a colon, up to the next
			// newline. For 'width:1024\nheight:768\n' and key height, the key starts at 11, the
			// value at 18 and the newline at 21, so the result is '768'.
			string sVal = "";

			string sColon = sKey + ":";
			int nColon = sSource.IndexOf(sColon);
			int nBegin = nColon + sColon.Length;
			int nEnd = sSource.IndexOf('\n', nBegin);
			int nLength = nEnd - nBegin;
			sVal = sSource.Substring(nBegin, nLength);
			
			return sVal;
        }

        /// <summary>
        /// Performs the same lookup and parses the result as an integer; int.Parse throws on text
        /// that is not a number.
        /// </summary>
        private int getKeyInt(string sSource, string sKey)
        {
            string sVal = this.getKeyValue(sSource, sKey);
            return int.Parse(sVal);
        }

        /// <summary>
        /// Runs every check before a job, showing a message box and returning false at the first
        /// failure. In order: an image is selected; in clip mode, a clip source with polygons whose
        /// bounds share each image's projection and overlap it; in reproject mode, a destination
        /// projection. Then come a scale in (0, 100], an existing custom folder, a valid suffix,
        /// and no image flagged -20 or -19. Last, the user confirms when outputs may be
        /// overwritten.
        /// </summary>
        private bool validateUserInput()
        {
            int nImageIndex = lstImageTables.SelectedIndex;
            if (nImageIndex < 0)
            {
                string error = "Please select an image from the list";
                MessageBox.Show(this, error);
                return false;
            }

            if (this.DisplayMode == Display_Mode.IMAGE_CLIP)
            {
                // Stored in the field rather than a local variable.
                nSelectedClipTable = cmbPolygonTables.SelectedIndex;
                if (nSelectedClipTable < 0)
                {
                    string error = "Please select a clip polygon";
                    MessageBox.Show(this, error);
                    return false;
                }

                // Test the image rectangle against the polygon rectangle
                int nHasPoly = -1;
                bool bGetPolyBounds = false;
                double dXp1 = 0;
                double dYp1 = 0;
                double dWidth1 = 0;
                double dHeight1 = 0;
                // Pre-filled buffer into which the native bounds call writes the polygon table's
                // projection text.
                STRINGBUFFER psProjClip = new STRINGBUFFER(); psProjClip.szText = new string(' ', 1024);

                string strSelectedName = (string)cmbPolygonTables.SelectedItem;
                if (strSelectedName != "* Selection *")
                {
                    string strFilePoly = _mapInfo.GetTablePath(strSelectedName);
                    nHasPoly = ImageUtilHasPolygons(strFilePoly);
                    ImageUtilGetPolyBounds(strFilePoly, ref dXp1, ref dYp1, ref dWidth1, ref dHeight1, ref psProjClip);
                    // Bounds and projection text are only available for a table file, so the
                    // overlap and projection checks below are skipped for '* Selection *'.
                    bGetPolyBounds = true; // used in next bit
                }
                else
                {
                    strSelectedName = _mapInfo.GetSelectionName();
                    string o_strClipObj = "_clipObj";

                    int nPolygonCount = 0;
                    int nOtherCount = 0;

                    int count = _mapInfo.GetTableRowCount(strSelectedName);
                    if (count > 50)
                    {
                        count = 50;
                    }

                    for (int i = 0; i < count; ++i)
                    {
                        if (_mapInfo.SetTableCurrentRec(strSelectedName, i))
                        {
                            _mapInfo.LoadObject(o_strClipObj, strSelectedName, false);
                            ObjectType eObjType = _mapInfo.GetObjectType(o_strClipObj);
                            bool isPolygon = (eObjType == ObjectType.Region || eObjType == ObjectType.Ellipse || eObjType == ObjectType.Rect || eObjType == ObjectType.RoundRect);
                            if (isPolygon)
                            {
                                nPolygonCount++;
                            }
                            else
                            {
                                nOtherCount++;
                            }
                        }
                    }

                    // 0 if none found, 1 if all polygons, 2 if some polygons, -1 if some error happened
                    if (nPolygonCount == 0)
                        nHasPoly = 0;
                    else if (nPolygonCount > 0 && nOtherCount == 0)
                        nHasPoly = 1;
                    else if (nPolygonCount > 0 && nOtherCount > 0)
                        nHasPoly = 2;
                    else
                        nHasPoly = -1;
                }

                if (nHasPoly == 0)
                {
                    string error = "No polygon objects detected in the selected polygon table. Please select another table to perform clip.";
                    MessageBox.Show(this, error);
                    return false;
                }

                // check if the clip table intersects with the input image(s), and give error message if not
                if (bGetPolyBounds)
                {
                    double dX1 = dXp1;
                    double dX2 = dX1 + dWidth1;
                    double dY1 = dYp1;
                    double dY2 = dY1 + dHeight1;

                    int nNameCount = listImageInfo.Count;
                    for (int i = 0; i < nNameCount; i++)
                    {
                        if (lstImageTables.GetSelected(i) == true)
                        {
                            ImageInfo o = listImageInfo[i];
                            string strPathTAB = o.strPathFileTAB;
                            string strPathIMG = o.strPathFileIMG;

                            double dXp2 = 0;
                            double dYp2 = 0;
                            double dWidth2 = 0;
                            double dHeight2 = 0;
                            STRINGBUFFER psProjImage = new STRINGBUFFER();
                            psProjImage.szText = new string(' ', 1024);
                            // Each selected image's bounds and projection text come from the
                            // native call; any EqualProjection result other than 1 is reported as
                            // differing projections.
                            ImageUtilGetImageBounds(strPathIMG, strPathTAB, ref dXp2, ref dYp2, ref dWidth2, ref dHeight2, ref psProjImage);
                            double dX3 = dXp2;
                            double dX4 = dX3 + dWidth2;
                            double dY3 = dYp2;
                            double dY4 = dY3 + dHeight2;

                            // check projection equality
                            if (EqualProjection(psProjClip.szText, psProjImage.szText) != 1)
                            {
                                string error = "Polygon table and selected image table(s) are located in different projection systems. Please reproject either polygon table or image table(s) to perform clip.";
                                MessageBox.Show(this, error);
                                return false;
                            }

                            // Rectangle overlap test: left and top are the larger starts, right
                            // and bottom the smaller ends. A polygon spanning x 0..10 against an
                            // image spanning x 5..20 gives 5..10, width 5, so it passes. A width
                            // or height of 0 or less means the boxes only touch or lie apart.
                            double dXleft = Math.Max(dX1, dX3);
                            double dYtop = Math.Max(dY1, dY3);
                            double dXright = Math.Min(dX2, dX4);
                            double dYbottom = Math.Min(dY2, dY4);

                            double dWidth = dXright - dXleft;
                            double dHeight = dYbottom - dYtop;

                            if (dWidth <= 0 || dHeight <= 0)
                            {
                                string error = "No polygon objects in the selected polygon table overlap the selected image table(s). Please select another table to perform clip.";
                                MessageBox.Show(this, error);
                                return false;
                            }
                        }
                    }
                }
            }
            else if (this.DisplayMode == Display_Mode.IMAGE_REPROJECT)
            {
                // The text box is only filled by btnFile_Click, so empty text means no projection
                // has been picked.
                string sProj = this.projectionLabel.Text;
                if (sProj.Trim().Length == 0)
                {
                    string error = "Please select a projection";
                    MessageBox.Show(this, error);
                    return false;
                }
            }

            // scales: we want 0% < x <= 100%
            double dScale;
            // TryParse keeps non-numeric text from throwing. 0.5 passes, while 0 and 150 fail.
            if (!double.TryParse(textScale.Text, out dScale) || dScale <= 0 || dScale > 100)
            {
                string error = "The resampling percentage must be greater than zero and less than or equal to one hundred.";
                MessageBox.Show(this, error);
                return false;
            }

            // output directory must exist if custom folder is selected:
            if (this.rbCustomFolder.Checked)
            {
                string sFolder = txtFolder.Text;
                bool bExists = System.IO.Directory.Exists(sFolder);
                if (!bExists)
                {
                    string error = "The output directory does not exist";
                    MessageBox.Show(this, error);
                    return false;
                }
            }

            // suffix must be present if source folder option, and can only contain letters, digits and underscore, dash, dot
            string suffix = textSuffix.Text;
            int nSuffix = suffix.Length;
            // Without a suffix in the source folder, the output base name would equal the input's;
            // with a custom folder an empty suffix is allowed.
            if (rbImageFolder.Checked && nSuffix == 0)
            {
                string error = "Please supply a suffix to avoid overwriting the input.";
                MessageBox.Show(this, error);
                return false;
            }

            // Char.IsLetterOrDigit
            bool bFailSuffix = false;
            // Each character must be a letter, digit, underscore, dash or dot, so '_v2.small'
            // passes and 'a b' fails on the space.
            for (int i = 0; i < nSuffix; ++i)
            {
                char c = suffix[i];
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '-' && c != '.')
                {
                    bFailSuffix = true;
                    break;
                }
            }

            if (bFailSuffix)
            {
                string error = "The suffix can only contain letters,numbers,_,-,.";
                MessageBox.Show(this, error);
                return false;
            }

            // The codes come from the header values loaded in loadImageListInitial: -20 is an
            // unsupported variant, -19 is not rectified from corner points.
            int nMyCount = this.listImageInfo.Count;
            for (int i = 0; i < nMyCount; i++)
            {
                if (lstImageTables.GetSelected(i) == true)
                {
                    ImageInfo aInfo = listImageInfo[i];

                    if (aInfo.nSupportedErr == -20)
                    {
                        string strErr = "Image " + aInfo.strTableName + " is an unsupported variant. Use a paint tool to convert your image to png or jpg.";
                        MessageBox.Show(this, strErr);
                        return false;
                    }

                    if (aInfo.nRectifiedError == -19)
                    {
                        string strErr2 = "Image " + aInfo.strTableName + " is not rectified using image corners (see tab file). This process requires control points at the image's corners. Use Images > Rectify Image to correctly generate these.";
                        MessageBox.Show(this, strErr2);
                        return false;
                    }

                    continue;
                }
            }


            // Builds each selected image's output name the same way TimeConsumingOperation does,
            // then looks for an existing image or tab under that name.
            bool bMayOverwrite = false;
            for (int i = 0; i < nMyCount; i++)
            {
                if (lstImageTables.GetSelected(i) == true)
                {
                    ImageInfo oInfo = listImageInfo[i];

                    string strPathTAB = oInfo.strPathFileTAB;
                    string strPathImg = oInfo.strPathFileIMG;
                    string strFileImage = System.IO.Path.GetDirectoryName(strPathImg);
                    bool isSourceDir = rbImageFolder.Checked;
                    string strExt = ".png";
                    // Maps the format index to an extension: 0 bmp, 1 jpg, 2 png, 3 tif, and png
                    // for any other index.
                    switch (cmbFormat.SelectedIndex)
                    {
                        case 0: strExt = ".bmp"; break;
                        case 1: strExt = ".jpg"; break;
                        case 2: strExt = ".png"; break;
                        case 3: strExt = ".tif"; break;
                    }
                    string destFolder = (isSourceDir) ? strFileImage : txtFolder.Text;
                    string strSuffix = textSuffix.Text;
                    string strInBase = System.IO.Path.GetFileNameWithoutExtension(strPathImg);
                    string strOutBase = this.GetFreeFileName(
                                        destFolder,     // folder
                                        strInBase + strSuffix,    // filebase
                                        strExt);        // extension
                    string strOutFile = destFolder + @"\" + strOutBase + strExt;
                    string strOutTAB = destFolder + @"\" + strOutBase + ".tab";

                    if (System.IO.File.Exists(strOutFile))
                    {
                        bMayOverwrite = true;
                        break;
                    }

                    if (System.IO.File.Exists(strOutTAB))
                    {
                        bMayOverwrite = true;
                        break;
                    }
                }
            }

            // Asks once for all images; answering No cancels the whole run.
            if (bMayOverwrite)
            {
                DialogResult o = MessageBox.Show(
                    "Some existing output files will be overwritten. Continue?",
                    "Overwrite",
                    MessageBoxButtons.YesNo);
                if (o == DialogResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Signature of the progress callback the native clip and warp routines are given;
        /// MyCallback answers 1 after a stop request and 0 otherwise.
        /// </summary>
        public delegate int ProgressCallback(int nCallbackData, float fPercent, int nStage);

        /// <summary>
        /// Called from the native routine on the worker thread. It only stores the truncated
        /// percentage, so 37.8 becomes 37, and nCallbackData and nStage are ignored.
        /// </summary>
        public int MyCallback(int nCallbackData, float fProgress, int nStage)
        {
            m_nPercentage = (int)fProgress;
            return (bHalt ? 1 : 0);
        }

        /// <summary>
        /// Values outside 0..100 are ignored, so the bar never receives an out-of-range value.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (0 <= m_nPercentage && m_nPercentage <= 100)
            {
                this.progressbar.Value = m_nPercentage;
            }
        }

        /// <summary>
        /// Returns fileBase, or fileBase followed by 2, 3 and so on: the first name for which
        /// neither name plus extension nor name plus .tab exists in the folder. With
        /// img_clipped.png present it returns img_clipped2. Numbering starts at 2 because n is
        /// incremented from 1 before use.
        /// </summary>
        private string GetFreeFileName(string folder, string fileBase, string extension)
        {
            int n = 1;
            bool bOpen = false;
            string freeFileName = fileBase;
            while (!bOpen)
            {
                bool isFreeFile = (!System.IO.File.Exists(Path.Combine(folder, freeFileName + extension)));
                bool isFreeTab = (!System.IO.File.Exists(Path.Combine(folder, freeFileName + ".tab")));
                if (!isFreeFile || !isFreeTab)
                {
                    freeFileName = fileBase + (++n).ToString();
                }
                else
                {
                    bOpen = true;
                }
            }
            return freeFileName;
        }

        /// <summary>
        /// Validates the input, snapshots the selection and all settings into m_ fields, disables
        /// the controls and starts the worker. The snapshot means the worker reads plain fields
        /// while the UI thread stays responsive. The controls stay disabled until
        /// RunWorkerCompleted re-enables them.
        /// </summary>
        private void doProcessing()
        {
            // Set before validation, so that message boxes shown there, which deactivate and
            // reactivate the form, do not trigger a list reload in ImageReproject_Activated.
            this.bInProcessing = true;

            if (!validateUserInput())
            {
                this.bInProcessing = false;
                return;
            }

            m_listProcess.Clear();
            // go through input table list a real quick
            int nMyCount = this.listImageInfo.Count;
            string sProcessImage = "";
            for (int i = 0; i < nMyCount; i++)
            {
                if (lstImageTables.GetSelected(i) == true)
                {
                    ImageInfo oInfo = listImageInfo[i];
	                m_listProcess.Add(oInfo);

                    // Keeps the name of the first selected table; its coordinate system is used
                    // when a selection is turned into clip polygons.
                    if (sProcessImage.Length == 0) sProcessImage = oInfo.strTableName;
                    continue;
                }
            }

            m_sSuffix = this.textSuffix.Text;
            m_dScale = double.Parse(this.textScale.Text);
            m_bImageFolder = rbImageFolder.Checked;
            m_sTextFolder = txtFolder.Text;
            m_sTempDir = _mapInfo.GetTempDirectory();
            m_bEnabledNTv2 = rbMethodNTv2.Enabled;
            m_sOutputExt = ".png";
            switch (cmbFormat.SelectedIndex)
            {
                case 0: m_sOutputExt = ".bmp"; break;
                case 1: m_sOutputExt = ".jpg"; break;
                case 2: m_sOutputExt = ".png"; break;
                case 3: m_sOutputExt = ".tif"; break;
            }

            // The clip colour button applies in clip mode and the null colour button in reproject
            // mode.
            System.Drawing.Color cNull = btnClipColour.Color;
            if (DisplayMode == Display_Mode.IMAGE_REPROJECT) cNull = btnNullColour.Color;
            // The default colour is 0x00FFFFFF, used when the chosen colour is fully transparent.
            // Otherwise the colour is packed as R<<16 + G<<8 + B; for example, R 10, G 20, B 30
            // gives 655360 + 5120 + 30 = 660510, which is 0x000A141E. The alpha is passed
            // separately as m_nNullOpacity.
            int nRed = 0x00ff0000;
            int nGreen = 0x0000ff00;
            int nBlue = 0x000000ff;
            m_nNullRGB = nRed + nGreen + nBlue;
            m_nNullOpacity = cNull.A;
            if (m_nNullOpacity != 0)
            {
                nRed = cNull.R;
                nRed <<= 16;
                nGreen = cNull.G;
                nGreen <<= 8;
                nBlue = cNull.B;
                m_nNullRGB = nRed + nGreen + nBlue;

            }

            if (DisplayMode == Display_Mode.IMAGE_CLIP)
            {
                // for polygon, convert all objects to polygons and produce a POLYSTART/POLYEND string
                m_bClip = true;
                // Outside checked passes 0; inside checked passes 1.
                m_nClipOutside = rbClipOutsidePolygon.Checked ? 0 : 1;
                m_sFileVec = "";
                string strPolygonName = (string)cmbPolygonTables.SelectedItem;
                if (strPolygonName != "* Selection *")
                {
                    // For a table, the native routine receives the file path and reads the
                    // polygons itself.
                    m_sFileVec = _mapInfo.GetTablePath(strPolygonName);
                }
                else
                {
                    // For a selection, the polygons are serialized as text: each becomes
                    // 'POLYSTART x1 y1 x2 y2 ... POLYEND', and polygons are joined by single
                    // spaces. Coordinates are in the first selected image's system because
                    // SetCoordSysTable is called before the objects are read.
                    strPolygonName = _mapInfo.GetSelectionName();
                    string o_strClipObj = "_clipObj";
                    double[] rgdX, rgdY;

                    bool bHasStarted = false;
                    _mapInfo.SetCoordSysTable(sProcessImage);
                    int count = _mapInfo.GetTableRowCount(strPolygonName);
                    if (count > 50)
                    {
                        count = 50;
                    }

                    for (int i = 0; i < count; ++i)
                    {
                        if (_mapInfo.SetTableCurrentRec(strPolygonName, i))
                        {
                            _mapInfo.LoadObject(o_strClipObj, strPolygonName, false);
                            ObjectType eObjType = _mapInfo.GetObjectType(o_strClipObj);
                            bool isPolygon = (eObjType == ObjectType.Region || eObjType == ObjectType.Ellipse || eObjType == ObjectType.Rect || eObjType == ObjectType.RoundRect);

                            // Non-polygon objects and objects without points are skipped, which
                            // matches the 'Using polygons only' status.
                            if (isPolygon && (_mapInfo.GetObjectPoints(o_strClipObj, out rgdX, out rgdY)) > 0)
                            {
                                if (bHasStarted)
                                {
                                    this.m_sFileVec = this.m_sFileVec + " ";
                                }

                                this.m_sFileVec = this.m_sFileVec + "POLYSTART";
                                bHasStarted = true;

                                // Regions, rectangles and rounded rectangles contribute their
                                // points as returned; ellipses are rebuilt below.
                                if (eObjType != ObjectType.Ellipse)
                                {
                                    for (int j = 0; j < rgdX.Length; ++j)
                                    {
                                        this.m_sFileVec = this.m_sFileVec + " " + rgdX[j] + " " + rgdY[j];
                                    }
                                }
                                else
                                {
                                    // an ellipse: convert to polygon
                                    double xmin = Double.PositiveInfinity;
                                    double xmax = Double.NegativeInfinity;
                                    double ymin = Double.PositiveInfinity;
                                    double ymax = Double.NegativeInfinity;
                                    double xa = 0;
                                    double ya = 0;
                                    for (int j = 0; j < rgdX.Length; ++j)
                                    {
                                        xa = rgdX[j];
                                        ya = rgdY[j];
                                        if (xa < xmin) xmin = xa;
                                        if (xa > xmax) xmax = xa;
                                        if (ya < ymin) ymin = ya;
                                        if (ya > ymax) ymax = ya;
                                    }

                                    // The ellipse is rebuilt from the bounding box of its points:
                                    // a centre, half-extents, then 33 points at angles 0 to 2π in
                                    // 32 steps, the last repeating the first to close the ring.
                                    // Points spanning x 0..4 and y 0..2 give centre (2, 1), dx 2,
                                    // dy 1 and first vertex (4, 1).
                                    double xc = (xmin + xmax) * 0.5;
                                    double yc = (ymin + ymax) * 0.5;
                                    double dx = xc - xmin; double dy = yc - ymin;

                                    int N = 32;
                                    double d = (2.0 * System.Math.PI) / N;
                                    double th = 0;
                                    for (int j = 0; j <= N; ++j)
                                    {
                                        xa = xc + dx * System.Math.Cos(th);
                                        ya = yc + dy * System.Math.Sin(th);
                                        this.m_sFileVec = this.m_sFileVec + " " + xa + " " + ya;
                                        th += d;
                                    }
                                }

                                this.m_sFileVec = this.m_sFileVec + " POLYEND";
                            }
                        }
                    }

                }
            }
            else if (this.DisplayMode == Display_Mode.IMAGE_REPROJECT)
            {
                // output
                this.m_sProjOut = this._strProjectionDst;

                // method
                this.m_nMethod = cmbInterpolation.SelectedIndex + 1;

                // project method
                bool bNTv2 = (this.rbMethodNTv2.Checked) && (this.rbMethodNTv2.Enabled);
                this.m_nGridShift = (bNTv2) ? 1 : 0;
            }

            // prep GUI
            this.Cursor = Cursors.WaitCursor;
            // bHalt is reset for each job. Then every input control is disabled, so no setting can
            // change after the snapshot.
            this.bHalt = false;
            this.progressbar.Visible = true;
            this.progressbar.Value = 1;
            this.btnStop.Visible = true;
            this.btnStop.Enabled = true;
            this.lstImageTables.Enabled = false;
            this.textScale.Enabled = false;
            this.cmbPolygonTables.Enabled = false;
            this.btnClipColour.Enabled = false;
            this.rbClipInsidePolygon.Enabled = false;
            this.rbClipOutsidePolygon.Enabled = false;
			this.btnProjection.Enabled = false;
            this.rbMethodDefault.Enabled = false;
			this.rbMethodNTv2.Enabled = false;
            this.cmbInterpolation.Enabled = false;
            this.btnNullColour.Enabled = false;
            this.rbImageFolder.Enabled = false;
            this.rbCustomFolder.Enabled = false;
            this.textSuffix.Enabled = false;
            this.cmbFormat.Enabled = false;
            this.btnFolder.Enabled = false;
            this.btnOK.Enabled = false;
            this.btnClose.Enabled = false;
            // DoEvents repaints the disabled controls and the visible progress bar before the
            // worker starts.
            System.Windows.Forms.Application.DoEvents();

            // GO!
            this.backgroundWorker1.RunWorkerAsync(2000);
        }

        /// <summary>
        /// Runs on a pool thread. RunWorkerCompleted reads m_nError, bHalt and the output lists
        /// rather than e.Result, and the 2000 argument is passed through as the sleep period.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            int nSleepPeriod = (int)e.Argument;
            e.Result = TimeConsumingOperation(bw, nSleepPeriod);

            if (bw.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Processes m_listProcess in order, naming each output as validateUserInput did and
        /// calling ImageUtilClip or ImageUtilWarp with the same callback. A success records the
        /// output tab and base name. The first nonzero code is kept in m_nError and ends the loop,
        /// as does a stop request, so later images are left unprocessed.
        /// </summary>
        private int TimeConsumingOperation(BackgroundWorker bw, int sleepPeriod)
        {
            int nResult = 0;
            this.m_nError = 0;
            this.m_listToOpenTAB.Clear();
            this.m_listToOpenFile.Clear();

            // do actual processing here (may be long-running)
            // remember updates to UI require marshaling back on UI thread.
            for (int i = 0; i < this.m_listProcess.Count(); i++)
            {
                ImageInfo oInfo = m_listProcess[i];

                string sInputImageTableName = oInfo.strTableName;
                string sPathFileTAB = oInfo.strPathFileTAB;
                string sPathFileIMG = oInfo.strPathFileIMG;

                // now format the output
                string strInDir = Path.GetDirectoryName(sPathFileIMG);
                string strInExt = Path.GetExtension(sPathFileIMG);
                // Output goes next to the source raster or into the custom folder chosen when the
                // job started.
                string strFileTargetBase = (this.m_bImageFolder) ? strInDir : this.m_sTextFolder;
                string strInBase = Path.GetFileNameWithoutExtension(sPathFileIMG);

                // Determine output filename by appending the suffix,and checking whether there is already such file in output folder. If so, we append a number after the suffix.
                string strOutBase = strInBase + this.m_sSuffix;
                strOutBase = GetFreeFileName(
                        strFileTargetBase,     // folder
                        strOutBase,    // filebase
                        this.m_sOutputExt);        // extension

                // The native routine writes the raster at this path; the tab with the same base
                // name is the file opened afterwards.
                string strBaseOut = strFileTargetBase + @"\" + strOutBase + this.m_sOutputExt;
                string strBaseOutTAB = strFileTargetBase + @"\" + strOutBase + ".tab";
                // Converts the percentage to a fraction, so 40 becomes 0.4.
                double aScale = this.m_dScale / 100.0;
                int nErrorCode = 0;
                if (this.m_bClip)
                {
                    nErrorCode = ImageUtilClip(sPathFileIMG,
                            sPathFileTAB,
                            this.m_sFileVec,
                            strBaseOut,
                            this.m_sTempDir,
                            this.m_nClipOutside,
                            this.m_nNullRGB,
                        this.m_nNullOpacity,
                            aScale,
                            new ProgressCallback(MyCallback));
                }
                else
                {
                    nErrorCode = ImageUtilWarp(sPathFileIMG,
                        sPathFileTAB,
                        strBaseOut,
                            this.m_sProjOut,
                            this.m_sTempDir,
                            this.m_nMethod,
                            this.m_nGridShift,
                            this.m_nNullRGB,
                        this.m_nNullOpacity,
                            aScale,
                        new ProgressCallback(MyCallback));
                }

                // Checked after the call returns, so a stop takes effect between images; the
                // halted image's output is not recorded.
                if (this.bHalt)
                {
                    break;
                }

                if (nErrorCode == 0)
                {
                    // open later
                    m_listToOpenTAB.Add(strBaseOutTAB);
                    m_listToOpenFile.Add(strOutBase);
                }
                else
                {
                    m_nError = nErrorCode; // immediately fail
                    break;
                }

            } // each selected image

            return nResult;
        }

        /// <summary>
        /// Runs back on the UI thread. On full success each output tab is opened under its base
        /// name and shown in a new map, then the dialog closes. Otherwise, and also after that
        /// close call, the controls are re-enabled; a stop returns quietly and an error code gets a
        /// message.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (this.m_nError == 0 && !this.bHalt)
            {
                int nCount = this.m_listToOpenTAB.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    string strPath = m_listToOpenTAB[i];
                    string strBase = m_listToOpenFile[i];
                    _mapInfo.OpenTableAs(strPath, strBase, false);
                    _mapInfo.NewMapper(strBase);
                }

                this.Close();
            }

            // un-prep GUI
            this.progressbar.Value = 0;
            this.progressbar.Visible = false;
            this.btnStop.Enabled = false;
            this.btnStop.Visible = false;
            this.Cursor = Cursors.Default;
            this.lstImageTables.Enabled = true;
            this.textScale.Enabled = true;
            this.cmbPolygonTables.Enabled = true;
            this.btnClipColour.Enabled = true;
            this.rbClipInsidePolygon.Enabled = true;
            this.rbClipOutsidePolygon.Enabled = true;
            this.btnProjection.Enabled = true;
            this.cmbInterpolation.Enabled = true;
            this.rbMethodDefault.Enabled = true;
            // NTv2 becomes available again only if it was used for this job; in clip mode
            // m_nGridShift stays 0.
            this.rbMethodNTv2.Enabled = (this.m_nGridShift == 1);
            this.btnNullColour.Enabled = true;
            this.rbImageFolder.Enabled = true;
            this.rbCustomFolder.Enabled = true;
            this.textSuffix.Enabled = true;
            this.cmbFormat.Enabled = true;
            // The browse button is enabled only while Custom Folder is selected, the same rule the
            // radio handlers apply.
            this.btnFolder.Enabled = (this.rbCustomFolder.Checked);
            this.btnOK.Enabled = true;
            this.btnClose.Enabled = true;
            this.labelProcessing.Text = "";
            System.Windows.Forms.Application.DoEvents();

            this.bInProcessing = false;

            if (this.bHalt)
            {   // user was not forced to close by error, so give option to close
                return;
            } 

            // show error message
            string strError = null;

            // The codes come from ImageUtilClip or ImageUtilWarp, and -3 and -4 read differently
            // for clip and reproject. A code not listed here, such as -20, produces no message.
            switch (m_nError)
            {
                case 0:
                    break;
                case -1:
                    strError = "Bad Scale. Need 0 < Scale <= 100%";
                    break;
                case -2:
                    strError = "Failed to recognize input image format";
                    break;
                case -3:
                    strError = (this.m_bClip)
                                    ? "Bad clip file. Aborting."
                                    : "Non-earth image projection detected in either the Input table or output projection. Non-earth projections are not supported with image reprojection.";
                    break;
                case -4:
                    strError = (this.m_bClip)
                                    ? "No intersection of clip and image. Aborting."
                                    : "Cannot reproject between selected coordinate systems.";
                    break;
                case -5:
                    strError = "Can't open input grid for phase 2 processing";
                    break;
                case -6:
                    strError = "Can't open output grid for phase 2 processing";
                    break;
                case -7:
                    strError = "Can't resolve output image type";
                    break;
                case -8:
                    strError = "Failed to [de]compress image";
                    break;
                case -19: // IU_ERRORCODE_NOT_RECTIFIED
                    strError = "Can't use a non-rectified image. Use Images>Rectify Image to correct the registration of the image.";
                    break;
            }

            if (strError != null)
            {
                MessageBox.Show(strError, "Error");
            }
        }

        /// <summary>
        /// Opens the native projection chooser, seeded with the last category and member. A null or
        /// empty result leaves the previous destination in place. Otherwise the returned text
        /// becomes _strProjectionDst, the member name is shown, and the full text becomes its
        /// tooltip. Grid-shift availability is then rechecked for the new pair.
        /// </summary>
        private void btnFile_Click(object sender, EventArgs e)
        {
            STRINGBUFFER sCategory = new STRINGBUFFER();
            STRINGBUFFER sMember = new STRINGBUFFER();
            STRINGBUFFER sPrompt = new STRINGBUFFER();

            sCategory.szText = _sPreviousCategory;
            sMember.szText = _sPreviousMember;
            sPrompt.szText = String.Empty;

            try
            {
                IntPtr pString = ETCS_ChooseProjection(ref sCategory, ref sMember, ref sPrompt, 0, 0);
                string sSelection = Marshal.PtrToStringAnsi(pString);
                if (sSelection == null || sSelection.Length == 0)
                {
                    return;
                }
                _sPreviousCategory = sCategory.szText;
                _sPreviousMember = sMember.szText;
                _strProjectionDst = sSelection;
                _strProjectionNiceName = String.Format("{0}", _sPreviousMember);

                projectionLabel.Text = _strProjectionNiceName;
                this._toolTip.SetToolTip(this.projectionLabel, String.Format("{0}", _strProjectionDst));
            }
            catch (Exception ex)
            {
                // Exceptions from the native call, such as a DllNotFoundException, are shown to
                // the user instead of propagating.
                AlertUser(ex.Message);
            }

            this.EnableGridShift();

            this.ValidateChildren();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            doProcessing();
        }

        /// <summary>
        /// Only an OK result replaces the folder text; the text box itself is read-only.
        /// </summary>
        private void btnFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            DialogResult o = dlg.ShowDialog();
            if (o == DialogResult.OK)
            {
                txtFolder.Text = dlg.SelectedPath;
            }
        }

        private void cmbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private bool EqualsNoCase(string a, string b)
        {
            return string.Equals(a, b, System.StringComparison.CurrentCultureIgnoreCase);
        }
        private bool StartsWithNoCase(string sIn, string sPrefix)
        {
            return sIn.StartsWith(sPrefix, System.StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// NTv2 is offered only when both the source CoordSys and the destination projection are
        /// non-empty and GridShiftSupported returns a positive value. Whenever it is not offered,
        /// Standard is checked, so NTv2 never stays selected while disabled.
        /// </summary>
        private void EnableGridShift()
        {
            string sSrc = this.sCurrentCoordSys;
            string sDst = this._strProjectionDst;

            if (sSrc == null || sDst == null || sSrc.Length == 0 || sDst.Length == 0)
            {
                this.chkBoxGridShift.Checked = false;
                this.chkBoxGridShift.Enabled = false;
                this.rbMethodDefault.Checked = true;
                this.rbMethodNTv2.Enabled = false;
				return;
			}

            int c = GridShiftSupported(sSrc, sDst);
            bool b = c > 0;

            this.chkBoxGridShift.Enabled = b;
			this.rbMethodNTv2.Enabled = b;
            if (!b)
			{
				this.rbMethodDefault.Checked = true;
			}
        }

        /// <summary>
        /// Only sets the flag. The running native call sees it through MyCallback, and the loop
        /// stops before the next image.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            this.bHalt = true;

            this.Cursor = Cursors.Default;
        }

        private void textScale_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Recomputes the scaled size after each key, so it follows the typed text.
        /// </summary>
        private void textScale_KeyUp(object sender, KeyEventArgs e)
        {
            showSelected(false);
        }

        /// <summary>
        /// Formats the output size for the scale in textScale; for example, 40 on 25000 x 8000
        /// gives '10000 x 3200'. Scales outside (0, 100] or non-numeric text give 'error'. A side
        /// that truncates below 1, such as 0.1 percent of 500, adds ' (error)'. Otherwise -19 adds
        /// ' (not rectified)', and only then is -20 checked for ' (unsupported variant)'.
        /// </summary>
        private string calculateUse(int nWidth, int nHeight, int nSupportedErr, int nRectErr)
        {
            string strScale = this.textScale.Text;
            try
            {
                double dScale = double.Parse(strScale);
                if (dScale <= 0)
                {
                    return "error";
                }

                if (dScale > 100)
                {
                    return "error";
                }

                double dFactor = 0.01 * dScale;
                int nOutW = (int)((dFactor * nWidth));
                int nOutH = (int)((dFactor * nHeight));

                string sOut = nOutW + " x " + nOutH;

                if (nOutW < 1 || nOutH < 1)
                {
                    sOut = sOut + " (error)";
                }
                else if (nRectErr == -19)
                {
                    sOut = sOut + " (not rectified)";
                }
                else if (nSupportedErr == -20)
                {
                    sOut = sOut + " (unsupported variant)";
                }

                return sOut;
            }
            catch (FormatException)
            {
                return "error";
            }
        }

        private void brandedTitleBar_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Whenever this radio button changes state, stores the custom folder text, clears the box
        /// and disables the browse button.
        /// </summary>
        private void rbImageFolder_CheckedChanged(object sender, EventArgs e)
        {
            this._strFolderCustom = this.txtFolder.Text.Trim();
            btnFolder.Enabled = false;
            this.txtFolder.Text = "";
        }

        /// <summary>
        /// Re-enables browsing and restores the stored folder, if there is one.
        /// </summary>
        private void rbCustomFolder_CheckedChanged(object sender, EventArgs e)
        {
            this.btnFolder.Enabled = true;
            if (this._strFolderCustom != null && this._strFolderCustom.Length > 0)
            {
                this.txtFolder.Text = this._strFolderCustom;
            }
        }

        /// <summary>
        /// Disposes the designer components before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageReproject));
        	this.pnlBrandedTitleBar = new System.Windows.Forms.Panel();
        	this.pnlOutputOptions = new System.Windows.Forms.Panel();
        	this.grpOutputOptions = new System.Windows.Forms.GroupBox();
        	this.cmbFormat = new System.Windows.Forms.ComboBox();
        	this.label1 = new System.Windows.Forms.Label();
        	this.chkBoxGridShift = new System.Windows.Forms.CheckBox();
        	this.labelProcessing = new System.Windows.Forms.Label();
        	this.textSuffix = new System.Windows.Forms.TextBox();
        	this.labelSuffix = new System.Windows.Forms.Label();
        	this.txtFolder = new System.Windows.Forms.TextBox();
        	this.btnFolder = new System.Windows.Forms.Button();
        	this.rbCustomFolder = new System.Windows.Forms.RadioButton();
        	this.rbImageFolder = new System.Windows.Forms.RadioButton();
        	this.lblImageSuffix = new System.Windows.Forms.Label();
        	this.btnClose = new System.Windows.Forms.Button();
        	this.btnOK = new System.Windows.Forms.Button();
        	this.btnStop = new System.Windows.Forms.Button();
        	this.progressbar = new System.Windows.Forms.ProgressBar();
        	this.pnlContent = new System.Windows.Forms.Panel();
        	this.pnlImageOptions = new System.Windows.Forms.Panel();
        	this.grpImageTables = new System.Windows.Forms.GroupBox();
        	this.label2 = new System.Windows.Forms.Label();
        	this.textScaledSize = new System.Windows.Forms.TextBox();
        	this.labelPC = new System.Windows.Forms.Label();
        	this.textScale = new System.Windows.Forms.TextBox();
        	this.labelScale = new System.Windows.Forms.Label();
        	this.textSize = new System.Windows.Forms.TextBox();
        	this.lstImageTables = new System.Windows.Forms.ListBox();
        	this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
        	this.pnlImageClip = new System.Windows.Forms.Panel();
        	this.grpReprojectionOptions = new System.Windows.Forms.GroupBox();
        	this.rbMethodNTv2 = new System.Windows.Forms.RadioButton();
        	this.rbMethodDefault = new System.Windows.Forms.RadioButton();
        	this.label3 = new System.Windows.Forms.Label();
        	this.btnNullColour = new Galrono.Windows.Forms.ColorButton();
        	this.lblInterpolation = new System.Windows.Forms.Label();
        	this.cmbInterpolation = new System.Windows.Forms.ComboBox();
        	this.projectionLabel = new System.Windows.Forms.TextBox();
        	this.lblFile = new System.Windows.Forms.Label();
        	this.btnProjection = new System.Windows.Forms.Button();
        	this.lblNullColour = new System.Windows.Forms.Label();
        	this.txtCurrentProjection = new System.Windows.Forms.TextBox();
        	this.lblCurrentProjection = new System.Windows.Forms.Label();
        	this.grpClipOptions = new System.Windows.Forms.GroupBox();
        	this.labelClipMsg2 = new System.Windows.Forms.Label();
        	this.labelClipMsg = new System.Windows.Forms.Label();
        	this.btnClipColour = new Galrono.Windows.Forms.ColorButton();
        	this.lblClipColour = new System.Windows.Forms.Label();
        	this.rbClipInsidePolygon = new System.Windows.Forms.RadioButton();
        	this.rbClipOutsidePolygon = new System.Windows.Forms.RadioButton();
        	this.cmbPolygonTables = new System.Windows.Forms.ComboBox();
        	this.lblPolygonTable = new System.Windows.Forms.Label();
        	((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
        	this.pnlOutputOptions.SuspendLayout();
        	this.grpOutputOptions.SuspendLayout();
        	this.pnlContent.SuspendLayout();
        	this.pnlImageOptions.SuspendLayout();
        	this.grpImageTables.SuspendLayout();
        	this.pnlImageClip.SuspendLayout();
        	this.grpReprojectionOptions.SuspendLayout();
        	this.grpClipOptions.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// _imageList
        	// 
        	this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
        	this._imageList.Images.SetKeyName(0, "");
        	this._imageList.Images.SetKeyName(1, "");
        	// 
        	// pnlBrandedTitleBar
        	// 
        	this.pnlBrandedTitleBar.AutoSize = true;
        	this.pnlBrandedTitleBar.Dock = System.Windows.Forms.DockStyle.Right;
        	this.pnlBrandedTitleBar.Location = new System.Drawing.Point(418, 0);
        	this.pnlBrandedTitleBar.Name = "pnlBrandedTitleBar";
        	this.pnlBrandedTitleBar.Size = new System.Drawing.Size(0, 540);
        	this.pnlBrandedTitleBar.TabIndex = 0;
        	// 
        	// pnlOutputOptions
        	// 
        	this.pnlOutputOptions.BackColor = System.Drawing.SystemColors.Control;
        	this.pnlOutputOptions.Controls.Add(this.grpOutputOptions);
        	this.pnlOutputOptions.Controls.Add(this.btnClose);
        	this.pnlOutputOptions.Controls.Add(this.btnOK);
        	this.pnlOutputOptions.Controls.Add(this.btnStop);
        	this.pnlOutputOptions.Controls.Add(this.progressbar);
        	this.pnlOutputOptions.Dock = System.Windows.Forms.DockStyle.Bottom;
        	this.pnlOutputOptions.Location = new System.Drawing.Point(0, 358);
        	this.pnlOutputOptions.Name = "pnlOutputOptions";
        	this.pnlOutputOptions.Size = new System.Drawing.Size(418, 182);
        	this.pnlOutputOptions.TabIndex = 1;
        	// 
        	// grpOutputOptions
        	// 
        	this.grpOutputOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.grpOutputOptions.Controls.Add(this.cmbFormat);
        	this.grpOutputOptions.Controls.Add(this.label1);
        	this.grpOutputOptions.Controls.Add(this.chkBoxGridShift);
        	this.grpOutputOptions.Controls.Add(this.labelProcessing);
        	this.grpOutputOptions.Controls.Add(this.textSuffix);
        	this.grpOutputOptions.Controls.Add(this.labelSuffix);
        	this.grpOutputOptions.Controls.Add(this.txtFolder);
        	this.grpOutputOptions.Controls.Add(this.btnFolder);
        	this.grpOutputOptions.Controls.Add(this.rbCustomFolder);
        	this.grpOutputOptions.Controls.Add(this.rbImageFolder);
        	this.grpOutputOptions.Controls.Add(this.lblImageSuffix);
        	this.grpOutputOptions.Location = new System.Drawing.Point(4, 6);
        	this.grpOutputOptions.Name = "grpOutputOptions";
        	this.grpOutputOptions.Size = new System.Drawing.Size(408, 131);
        	this.grpOutputOptions.TabIndex = 41;
        	this.grpOutputOptions.TabStop = false;
        	this.grpOutputOptions.Text = "Output Options";
        	// 
        	// cmbFormat
        	// 
        	this.cmbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.cmbFormat.FormattingEnabled = true;
        	this.cmbFormat.Items.AddRange(new object[] {
        	"bmp",
        	"jpg",
        	"png",
        	"tif"});
        	this.cmbFormat.Location = new System.Drawing.Point(288, 99);
        	this.cmbFormat.Name = "cmbFormat";
        	this.cmbFormat.Size = new System.Drawing.Size(67, 21);
        	this.cmbFormat.TabIndex = 24;
        	// 
        	// label1
        	// 
        	this.label1.AutoSize = true;
        	this.label1.Location = new System.Drawing.Point(53, 21);
        	this.label1.Name = "label1";
        	this.label1.Size = new System.Drawing.Size(36, 13);
        	this.label1.TabIndex = 23;
        	this.label1.Text = "Folder";
        	// 
        	// chkBoxGridShift
        	// 
        	this.chkBoxGridShift.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.chkBoxGridShift.AutoSize = true;
        	this.chkBoxGridShift.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.chkBoxGridShift.Location = new System.Drawing.Point(247, 21);
        	this.chkBoxGridShift.Name = "chkBoxGridShift";
        	this.chkBoxGridShift.Size = new System.Drawing.Size(133, 17);
        	this.chkBoxGridShift.TabIndex = 17;
        	this.chkBoxGridShift.Text = "NTv2 grid-shift method";
        	this.chkBoxGridShift.UseVisualStyleBackColor = true;
        	this.chkBoxGridShift.Visible = false;
        	// 
        	// labelProcessing
        	// 
        	this.labelProcessing.AutoSize = true;
        	this.labelProcessing.ForeColor = System.Drawing.SystemColors.ActiveCaption;
        	this.labelProcessing.Location = new System.Drawing.Point(343, 102);
        	this.labelProcessing.Name = "labelProcessing";
        	this.labelProcessing.Size = new System.Drawing.Size(59, 13);
        	this.labelProcessing.TabIndex = 22;
        	this.labelProcessing.Text = "Processing";
        	this.labelProcessing.Visible = false;
        	// 
        	// textSuffix
        	// 
        	this.textSuffix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.textSuffix.Location = new System.Drawing.Point(109, 99);
        	this.textSuffix.Name = "textSuffix";
        	this.textSuffix.Size = new System.Drawing.Size(173, 20);
        	this.textSuffix.TabIndex = 21;
        	// 
        	// labelSuffix
        	// 
        	this.labelSuffix.AutoSize = true;
        	this.labelSuffix.Location = new System.Drawing.Point(50, 101);
        	this.labelSuffix.Name = "labelSuffix";
        	this.labelSuffix.Size = new System.Drawing.Size(52, 13);
        	this.labelSuffix.TabIndex = 20;
        	this.labelSuffix.Text = "File Suffix";
        	// 
        	// txtFolder
        	// 
        	this.txtFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.txtFolder.Enabled = false;
        	this.txtFolder.Location = new System.Drawing.Point(109, 70);
        	this.txtFolder.Name = "txtFolder";
        	this.txtFolder.ReadOnly = true;
        	this.txtFolder.Size = new System.Drawing.Size(246, 20);
        	this.txtFolder.TabIndex = 13;
        	// 
        	// btnFolder
        	// 
        	this.btnFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        	this.btnFolder.Image = global::ImageUtility.Properties.Resources.SaveIcon;
        	this.btnFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.btnFolder.Location = new System.Drawing.Point(362, 69);
        	this.btnFolder.Name = "btnFolder";
        	this.btnFolder.Size = new System.Drawing.Size(26, 22);
        	this.btnFolder.TabIndex = 14;
        	this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
        	// 
        	// rbCustomFolder
        	// 
        	this.rbCustomFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
        	this.rbCustomFolder.AutoSize = true;
        	this.rbCustomFolder.Checked = true;
        	this.rbCustomFolder.Location = new System.Drawing.Point(109, 42);
        	this.rbCustomFolder.Name = "rbCustomFolder";
        	this.rbCustomFolder.Size = new System.Drawing.Size(92, 17);
        	this.rbCustomFolder.TabIndex = 3;
        	this.rbCustomFolder.TabStop = true;
        	this.rbCustomFolder.Text = "Custom Folder";
        	this.rbCustomFolder.UseVisualStyleBackColor = true;
        	this.rbCustomFolder.CheckedChanged += new System.EventHandler(this.rbCustomFolder_CheckedChanged);
        	// 
        	// rbImageFolder
        	// 
        	this.rbImageFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
        	this.rbImageFolder.AutoSize = true;
        	this.rbImageFolder.Location = new System.Drawing.Point(109, 19);
        	this.rbImageFolder.Name = "rbImageFolder";
        	this.rbImageFolder.Size = new System.Drawing.Size(91, 17);
        	this.rbImageFolder.TabIndex = 2;
        	this.rbImageFolder.Text = "Source Folder";
        	this.rbImageFolder.UseVisualStyleBackColor = true;
        	this.rbImageFolder.CheckedChanged += new System.EventHandler(this.rbImageFolder_CheckedChanged);
        	// 
        	// lblImageSuffix
        	// 
        	this.lblImageSuffix.AutoSize = true;
        	this.lblImageSuffix.Location = new System.Drawing.Point(65, 74);
        	this.lblImageSuffix.Name = "lblImageSuffix";
        	this.lblImageSuffix.Size = new System.Drawing.Size(36, 13);
        	this.lblImageSuffix.TabIndex = 1;
        	this.lblImageSuffix.Text = "Folder";
        	// 
        	// btnClose
        	// 
        	this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        	this.btnClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.btnClose.Location = new System.Drawing.Point(333, 148);
        	this.btnClose.Margin = new System.Windows.Forms.Padding(2);
        	this.btnClose.Name = "btnClose";
        	this.btnClose.Size = new System.Drawing.Size(76, 23);
        	this.btnClose.TabIndex = 40;
        	this.btnClose.Text = "Close";
        	this.btnClose.UseVisualStyleBackColor = true;
        	this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
        	// 
        	// btnOK
        	// 
        	this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        	this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.btnOK.Location = new System.Drawing.Point(251, 148);
        	this.btnOK.Margin = new System.Windows.Forms.Padding(2);
        	this.btnOK.Name = "btnOK";
        	this.btnOK.Size = new System.Drawing.Size(76, 23);
        	this.btnOK.TabIndex = 39;
        	this.btnOK.Text = "OK";
        	this.btnOK.UseVisualStyleBackColor = true;
        	this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
        	// 
        	// btnStop
        	// 
        	this.btnStop.Location = new System.Drawing.Point(167, 148);
        	this.btnStop.Name = "btnStop";
        	this.btnStop.Size = new System.Drawing.Size(73, 23);
        	this.btnStop.TabIndex = 19;
        	this.btnStop.Text = "Cancel";
        	this.btnStop.UseVisualStyleBackColor = true;
        	this.btnStop.Visible = false;
        	this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
        	// 
        	// progressbar
        	// 
        	this.progressbar.Location = new System.Drawing.Point(12, 148);
        	this.progressbar.Name = "progressbar";
        	this.progressbar.Size = new System.Drawing.Size(149, 22);
        	this.progressbar.TabIndex = 18;
        	this.progressbar.Visible = false;
        	// 
        	// pnlContent
        	// 
        	this.pnlContent.BackColor = System.Drawing.SystemColors.Control;
        	this.pnlContent.Controls.Add(this.pnlImageOptions);
        	this.pnlContent.Controls.Add(this.brandedTitleBar);
        	this.pnlContent.Controls.Add(this.pnlImageClip);
        	this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.pnlContent.Location = new System.Drawing.Point(0, 0);
        	this.pnlContent.Name = "pnlContent";
        	this.pnlContent.Size = new System.Drawing.Size(418, 358);
        	this.pnlContent.TabIndex = 2;
        	// 
        	// pnlImageOptions
        	// 
        	this.pnlImageOptions.Controls.Add(this.grpImageTables);
        	this.pnlImageOptions.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.pnlImageOptions.Location = new System.Drawing.Point(0, 50);
        	this.pnlImageOptions.Name = "pnlImageOptions";
        	this.pnlImageOptions.Padding = new System.Windows.Forms.Padding(5);
        	this.pnlImageOptions.Size = new System.Drawing.Size(418, 155);
        	this.pnlImageOptions.TabIndex = 5;
        	// 
        	// grpImageTables
        	// 
        	this.grpImageTables.Controls.Add(this.label2);
        	this.grpImageTables.Controls.Add(this.textScaledSize);
        	this.grpImageTables.Controls.Add(this.labelPC);
        	this.grpImageTables.Controls.Add(this.textScale);
        	this.grpImageTables.Controls.Add(this.labelScale);
        	this.grpImageTables.Controls.Add(this.textSize);
        	this.grpImageTables.Controls.Add(this.lstImageTables);
        	this.grpImageTables.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.grpImageTables.Location = new System.Drawing.Point(5, 5);
        	this.grpImageTables.Name = "grpImageTables";
        	this.grpImageTables.Size = new System.Drawing.Size(408, 145);
        	this.grpImageTables.TabIndex = 26;
        	this.grpImageTables.TabStop = false;
        	this.grpImageTables.Text = "Image Table(s)";
        	// 
        	// label2
        	// 
        	this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        	this.label2.AutoSize = true;
        	this.label2.Location = new System.Drawing.Point(203, 120);
        	this.label2.Name = "label2";
        	this.label2.Size = new System.Drawing.Size(27, 13);
        	this.label2.TabIndex = 17;
        	this.label2.Text = "Size";
        	// 
        	// textScaledSize
        	// 
        	this.textScaledSize.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        	this.textScaledSize.Enabled = false;
        	this.textScaledSize.Location = new System.Drawing.Point(236, 117);
        	this.textScaledSize.Name = "textScaledSize";
        	this.textScaledSize.Size = new System.Drawing.Size(120, 20);
        	this.textScaledSize.TabIndex = 16;
        	// 
        	// labelPC
        	// 
        	this.labelPC.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        	this.labelPC.AutoSize = true;
        	this.labelPC.Location = new System.Drawing.Point(167, 120);
        	this.labelPC.Name = "labelPC";
        	this.labelPC.Size = new System.Drawing.Size(15, 13);
        	this.labelPC.TabIndex = 15;
        	this.labelPC.Text = "%";
        	// 
        	// textScale
        	// 
        	this.textScale.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        	this.textScale.Location = new System.Drawing.Point(122, 117);
        	this.textScale.Name = "textScale";
        	this.textScale.Size = new System.Drawing.Size(39, 20);
        	this.textScale.TabIndex = 14;
        	this.textScale.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textScale_KeyPress);
        	this.textScale.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textScale_KeyUp);
        	// 
        	// labelScale
        	// 
        	this.labelScale.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        	this.labelScale.AutoSize = true;
        	this.labelScale.Location = new System.Drawing.Point(35, 120);
        	this.labelScale.Name = "labelScale";
        	this.labelScale.Size = new System.Drawing.Size(81, 13);
        	this.labelScale.TabIndex = 13;
        	this.labelScale.Text = "Resample Input";
        	// 
        	// textSize
        	// 
        	this.textSize.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        	this.textSize.Enabled = false;
        	this.textSize.Location = new System.Drawing.Point(16, 90);
        	this.textSize.Name = "textSize";
        	this.textSize.Size = new System.Drawing.Size(87, 20);
        	this.textSize.TabIndex = 12;
        	this.textSize.Visible = false;
        	// 
        	// lstImageTables
        	// 
        	this.lstImageTables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.lstImageTables.FormattingEnabled = true;
        	this.lstImageTables.Location = new System.Drawing.Point(15, 19);
        	this.lstImageTables.Name = "lstImageTables";
        	this.lstImageTables.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
        	this.lstImageTables.Size = new System.Drawing.Size(373, 95);
        	this.lstImageTables.TabIndex = 0;
        	this.lstImageTables.SelectedIndexChanged += new System.EventHandler(this.lstImageTables_SelectedIndexChanged);
        	// 
        	// brandedTitleBar
        	// 
        	this.brandedTitleBar.AccessibleDescription = "";
        	this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Mapinfo;
        	this.brandedTitleBar.Description = "Reproject registered image(s) into a different coordinate system";
        	this.brandedTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
        	this.brandedTitleBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
        	this.brandedTitleBar.Image = global::ImageUtility.Properties.Resources.ImageReproject2;
        	this.brandedTitleBar.ImageWidth = 51;
        	this.brandedTitleBar.Location = new System.Drawing.Point(0, 0);
        	this.brandedTitleBar.Margin = new System.Windows.Forms.Padding(4);
        	this.brandedTitleBar.Name = "brandedTitleBar";
        	this.brandedTitleBar.Padding = new System.Windows.Forms.Padding(10, 3, 0, 3);
        	this.brandedTitleBar.ShowHelp = true;
        	this.brandedTitleBar.Size = new System.Drawing.Size(418, 50);
        	this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        	this.brandedTitleBar.TabIndex = 4;
        	this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
        	this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
        	this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
        	this.brandedTitleBar.Load += new System.EventHandler(this.brandedTitleBar_Load);
        	// 
        	// pnlImageClip
        	// 
        	this.pnlImageClip.BackColor = System.Drawing.SystemColors.Control;
        	this.pnlImageClip.Controls.Add(this.grpReprojectionOptions);
        	this.pnlImageClip.Controls.Add(this.grpClipOptions);
        	this.pnlImageClip.Dock = System.Windows.Forms.DockStyle.Bottom;
        	this.pnlImageClip.Location = new System.Drawing.Point(0, 205);
        	this.pnlImageClip.Name = "pnlImageClip";
        	this.pnlImageClip.Padding = new System.Windows.Forms.Padding(5);
        	this.pnlImageClip.Size = new System.Drawing.Size(418, 153);
        	this.pnlImageClip.TabIndex = 0;
        	// 
        	// grpReprojectionOptions
        	// 
        	this.grpReprojectionOptions.Controls.Add(this.rbMethodNTv2);
        	this.grpReprojectionOptions.Controls.Add(this.rbMethodDefault);
        	this.grpReprojectionOptions.Controls.Add(this.label3);
        	this.grpReprojectionOptions.Controls.Add(this.btnNullColour);
        	this.grpReprojectionOptions.Controls.Add(this.lblInterpolation);
        	this.grpReprojectionOptions.Controls.Add(this.cmbInterpolation);
        	this.grpReprojectionOptions.Controls.Add(this.projectionLabel);
        	this.grpReprojectionOptions.Controls.Add(this.lblFile);
        	this.grpReprojectionOptions.Controls.Add(this.btnProjection);
        	this.grpReprojectionOptions.Controls.Add(this.lblNullColour);
        	this.grpReprojectionOptions.Controls.Add(this.txtCurrentProjection);
        	this.grpReprojectionOptions.Controls.Add(this.lblCurrentProjection);
        	this.grpReprojectionOptions.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.grpReprojectionOptions.Location = new System.Drawing.Point(5, 5);
        	this.grpReprojectionOptions.Name = "grpReprojectionOptions";
        	this.grpReprojectionOptions.Size = new System.Drawing.Size(408, 143);
        	this.grpReprojectionOptions.TabIndex = 36;
        	this.grpReprojectionOptions.TabStop = false;
        	this.grpReprojectionOptions.Text = "Reprojection Options";
        	this.grpReprojectionOptions.Visible = false;
        	// 
        	// rbMethodNTv2
        	// 
        	this.rbMethodNTv2.AutoSize = true;
        	this.rbMethodNTv2.Enabled = false;
        	this.rbMethodNTv2.Location = new System.Drawing.Point(201, 72);
        	this.rbMethodNTv2.Name = "rbMethodNTv2";
        	this.rbMethodNTv2.Size = new System.Drawing.Size(98, 17);
        	this.rbMethodNTv2.TabIndex = 21;
        	this.rbMethodNTv2.TabStop = true;
        	this.rbMethodNTv2.Text = "NTv2 Grid Shift";
        	this.rbMethodNTv2.UseVisualStyleBackColor = true;
        	// 
        	// rbMethodDefault
        	// 
        	this.rbMethodDefault.AutoSize = true;
        	this.rbMethodDefault.Location = new System.Drawing.Point(114, 72);
        	this.rbMethodDefault.Name = "rbMethodDefault";
        	this.rbMethodDefault.Size = new System.Drawing.Size(68, 17);
        	this.rbMethodDefault.TabIndex = 20;
        	this.rbMethodDefault.TabStop = true;
        	this.rbMethodDefault.Text = "Standard";
        	this.rbMethodDefault.UseVisualStyleBackColor = true;
        	// 
        	// label3
        	// 
        	this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.label3.AutoSize = true;
        	this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.label3.Location = new System.Drawing.Point(6, 73);
        	this.label3.Name = "label3";
        	this.label3.Size = new System.Drawing.Size(93, 13);
        	this.label3.TabIndex = 19;
        	this.label3.Text = "Projection Method";
        	this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        	// 
        	// btnNullColour
        	// 
        	this.btnNullColour.Alpha = "Transparent";
        	this.btnNullColour.Automatic = "";
        	this.btnNullColour.Color = System.Drawing.Color.Transparent;
        	this.btnNullColour.genuineTransparent = false;
        	this.btnNullColour.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.btnNullColour.Location = new System.Drawing.Point(109, 122);
        	this.btnNullColour.MoreColors = "More Colors...";
        	this.btnNullColour.Name = "btnNullColour";
        	this.btnNullColour.Size = new System.Drawing.Size(159, 23);
        	this.btnNullColour.TabIndex = 18;
        	this.btnNullColour.UseVisualStyleBackColor = true;
        	// 
        	// lblInterpolation
        	// 
        	this.lblInterpolation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.lblInterpolation.AutoSize = true;
        	this.lblInterpolation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.lblInterpolation.Location = new System.Drawing.Point(38, 98);
        	this.lblInterpolation.Name = "lblInterpolation";
        	this.lblInterpolation.Size = new System.Drawing.Size(65, 13);
        	this.lblInterpolation.TabIndex = 13;
        	this.lblInterpolation.Text = "Interpolation";
        	this.lblInterpolation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        	// 
        	// cmbInterpolation
        	// 
        	this.cmbInterpolation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.cmbInterpolation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.cmbInterpolation.Items.AddRange(new object[] {
        	"Nearest Neighbour",
        	"Bilinear",
        	"Bicubic"});
        	this.cmbInterpolation.Location = new System.Drawing.Point(109, 95);
        	this.cmbInterpolation.Name = "cmbInterpolation";
        	this.cmbInterpolation.Size = new System.Drawing.Size(247, 21);
        	this.cmbInterpolation.TabIndex = 14;
        	// 
        	// projectionLabel
        	// 
        	this.projectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.projectionLabel.Enabled = false;
        	this.projectionLabel.Location = new System.Drawing.Point(109, 46);
        	this.projectionLabel.Name = "projectionLabel";
        	this.projectionLabel.ReadOnly = true;
        	this.projectionLabel.Size = new System.Drawing.Size(247, 20);
        	this.projectionLabel.TabIndex = 11;
        	// 
        	// lblFile
        	// 
        	this.lblFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.lblFile.AutoSize = true;
        	this.lblFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.lblFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.lblFile.Location = new System.Drawing.Point(20, 49);
        	this.lblFile.Name = "lblFile";
        	this.lblFile.Size = new System.Drawing.Size(79, 13);
        	this.lblFile.TabIndex = 10;
        	this.lblFile.Text = "New Projection";
        	this.lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        	// 
        	// btnProjection
        	// 
        	this.btnProjection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        	this.btnProjection.Image = global::ImageUtility.Properties.Resources.ProjectionIcon;
        	this.btnProjection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.btnProjection.Location = new System.Drawing.Point(362, 44);
        	this.btnProjection.Name = "btnProjection";
        	this.btnProjection.Size = new System.Drawing.Size(26, 25);
        	this.btnProjection.TabIndex = 12;
        	this.btnProjection.Click += new System.EventHandler(this.btnFile_Click);
        	// 
        	// lblNullColour
        	// 
        	this.lblNullColour.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.lblNullColour.AutoSize = true;
        	this.lblNullColour.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.lblNullColour.Location = new System.Drawing.Point(6, 127);
        	this.lblNullColour.Name = "lblNullColour";
        	this.lblNullColour.Size = new System.Drawing.Size(98, 13);
        	this.lblNullColour.TabIndex = 15;
        	this.lblNullColour.Text = "Background Colour";
        	this.lblNullColour.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        	// 
        	// txtCurrentProjection
        	// 
        	this.txtCurrentProjection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.txtCurrentProjection.Enabled = false;
        	this.txtCurrentProjection.Location = new System.Drawing.Point(109, 19);
        	this.txtCurrentProjection.Name = "txtCurrentProjection";
        	this.txtCurrentProjection.ReadOnly = true;
        	this.txtCurrentProjection.Size = new System.Drawing.Size(247, 20);
        	this.txtCurrentProjection.TabIndex = 9;
        	// 
        	// lblCurrentProjection
        	// 
        	this.lblCurrentProjection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.lblCurrentProjection.AutoSize = true;
        	this.lblCurrentProjection.Location = new System.Drawing.Point(12, 22);
        	this.lblCurrentProjection.Name = "lblCurrentProjection";
        	this.lblCurrentProjection.Size = new System.Drawing.Size(91, 13);
        	this.lblCurrentProjection.TabIndex = 1;
        	this.lblCurrentProjection.Text = "Current Projection";
        	// 
        	// grpClipOptions
        	// 
        	this.grpClipOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.grpClipOptions.BackColor = System.Drawing.SystemColors.Control;
        	this.grpClipOptions.Controls.Add(this.labelClipMsg2);
        	this.grpClipOptions.Controls.Add(this.labelClipMsg);
        	this.grpClipOptions.Controls.Add(this.btnClipColour);
        	this.grpClipOptions.Controls.Add(this.lblClipColour);
        	this.grpClipOptions.Controls.Add(this.rbClipInsidePolygon);
        	this.grpClipOptions.Controls.Add(this.rbClipOutsidePolygon);
        	this.grpClipOptions.Controls.Add(this.cmbPolygonTables);
        	this.grpClipOptions.Controls.Add(this.lblPolygonTable);
        	this.grpClipOptions.Location = new System.Drawing.Point(12, 8);
        	this.grpClipOptions.Name = "grpClipOptions";
        	this.grpClipOptions.Size = new System.Drawing.Size(381, 124);
        	this.grpClipOptions.TabIndex = 34;
        	this.grpClipOptions.TabStop = false;
        	this.grpClipOptions.Text = "Clip Options";
        	// 
        	// labelClipMsg2
        	// 
        	this.labelClipMsg2.AutoSize = true;
        	this.labelClipMsg2.Location = new System.Drawing.Point(256, 71);
        	this.labelClipMsg2.Name = "labelClipMsg2";
        	this.labelClipMsg2.Size = new System.Drawing.Size(72, 13);
        	this.labelClipMsg2.TabIndex = 39;
        	this.labelClipMsg2.Text = "labelClipMsg2";
        	this.labelClipMsg2.Visible = false;
        	// 
        	// labelClipMsg
        	// 
        	this.labelClipMsg.AutoSize = true;
        	this.labelClipMsg.Location = new System.Drawing.Point(256, 49);
        	this.labelClipMsg.Name = "labelClipMsg";
        	this.labelClipMsg.Size = new System.Drawing.Size(66, 13);
        	this.labelClipMsg.TabIndex = 38;
        	this.labelClipMsg.Text = "labelClipMsg";
        	this.labelClipMsg.Visible = false;
        	// 
        	// btnClipColour
        	// 
        	this.btnClipColour.Alpha = "Transparent";
        	this.btnClipColour.Automatic = "";
        	this.btnClipColour.Color = System.Drawing.Color.Transparent;
        	this.btnClipColour.genuineTransparent = false;
        	this.btnClipColour.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.btnClipColour.Location = new System.Drawing.Point(106, 92);
        	this.btnClipColour.MoreColors = "More Colors...";
        	this.btnClipColour.Name = "btnClipColour";
        	this.btnClipColour.Size = new System.Drawing.Size(158, 23);
        	this.btnClipColour.TabIndex = 37;
        	this.btnClipColour.UseVisualStyleBackColor = true;
        	// 
        	// lblClipColour
        	// 
        	this.lblClipColour.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.lblClipColour.AutoSize = true;
        	this.lblClipColour.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        	this.lblClipColour.Location = new System.Drawing.Point(5, 95);
        	this.lblClipColour.Name = "lblClipColour";
        	this.lblClipColour.Size = new System.Drawing.Size(98, 13);
        	this.lblClipColour.TabIndex = 13;
        	this.lblClipColour.Text = "Background Colour";
        	this.lblClipColour.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        	// 
        	// rbClipInsidePolygon
        	// 
        	this.rbClipInsidePolygon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.rbClipInsidePolygon.AutoSize = true;
        	this.rbClipInsidePolygon.Location = new System.Drawing.Point(109, 69);
        	this.rbClipInsidePolygon.Name = "rbClipInsidePolygon";
        	this.rbClipInsidePolygon.Size = new System.Drawing.Size(114, 17);
        	this.rbClipInsidePolygon.TabIndex = 12;
        	this.rbClipInsidePolygon.Text = "Clip Inside Polygon";
        	this.rbClipInsidePolygon.UseVisualStyleBackColor = true;
        	// 
        	// rbClipOutsidePolygon
        	// 
        	this.rbClipOutsidePolygon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.rbClipOutsidePolygon.AutoSize = true;
        	this.rbClipOutsidePolygon.Checked = true;
        	this.rbClipOutsidePolygon.Location = new System.Drawing.Point(109, 46);
        	this.rbClipOutsidePolygon.Name = "rbClipOutsidePolygon";
        	this.rbClipOutsidePolygon.Size = new System.Drawing.Size(122, 17);
        	this.rbClipOutsidePolygon.TabIndex = 11;
        	this.rbClipOutsidePolygon.TabStop = true;
        	this.rbClipOutsidePolygon.Text = "Clip Outside Polygon";
        	this.rbClipOutsidePolygon.UseVisualStyleBackColor = true;
        	// 
        	// cmbPolygonTables
        	// 
        	this.cmbPolygonTables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.cmbPolygonTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.cmbPolygonTables.FormattingEnabled = true;
        	this.cmbPolygonTables.Location = new System.Drawing.Point(106, 19);
        	this.cmbPolygonTables.Name = "cmbPolygonTables";
        	this.cmbPolygonTables.Size = new System.Drawing.Size(222, 21);
        	this.cmbPolygonTables.TabIndex = 9;
        	this.cmbPolygonTables.SelectedIndexChanged += new System.EventHandler(this.cmbPolygonTables_SelectedIndexChanged);
        	// 
        	// lblPolygonTable
        	// 
        	this.lblPolygonTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        	this.lblPolygonTable.AutoSize = true;
        	this.lblPolygonTable.Location = new System.Drawing.Point(12, 22);
        	this.lblPolygonTable.Name = "lblPolygonTable";
        	this.lblPolygonTable.Size = new System.Drawing.Size(75, 13);
        	this.lblPolygonTable.TabIndex = 10;
        	this.lblPolygonTable.Text = "Polygon Table";
        	// 
        	// ImageReproject
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.ClientSize = new System.Drawing.Size(418, 540);
        	this.Controls.Add(this.pnlContent);
        	this.Controls.Add(this.pnlOutputOptions);
        	this.Controls.Add(this.pnlBrandedTitleBar);
        	this.MaximizeBox = false;
        	this.MinimizeBox = false;
        	this.MinimumSize = new System.Drawing.Size(434, 570);
        	this.Name = "ImageReproject";
        	this.Text = "Form1";
        	this.Activated += new System.EventHandler(this.ImageReproject_Activated);
        	((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
        	this.pnlOutputOptions.ResumeLayout(false);
        	this.grpOutputOptions.ResumeLayout(false);
        	this.grpOutputOptions.PerformLayout();
        	this.pnlContent.ResumeLayout(false);
        	this.pnlImageOptions.ResumeLayout(false);
        	this.grpImageTables.ResumeLayout(false);
        	this.grpImageTables.PerformLayout();
        	this.pnlImageClip.ResumeLayout(false);
        	this.grpReprojectionOptions.ResumeLayout(false);
        	this.grpReprojectionOptions.PerformLayout();
        	this.grpClipOptions.ResumeLayout(false);
        	this.grpClipOptions.PerformLayout();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Controls created in InitializeComponent and referenced by the handlers above.
        /// </summary>
        private Panel pnlBrandedTitleBar;
        private Panel pnlOutputOptions;
        private Button btnClose;
        private Button btnOK;
        private Panel pnlContent;
        private Panel pnlImageClip;
        private GroupBox grpOutputOptions;
        private TextBox txtFolder;
        private Button btnFolder;
        private RadioButton rbCustomFolder;
        private RadioButton rbImageFolder;
        private Label lblImageSuffix;
        private GroupBox grpClipOptions;
        private Label lblClipColour;
        private RadioButton rbClipInsidePolygon;
        private RadioButton rbClipOutsidePolygon;
        private Label lblPolygonTable;
        private ComboBox cmbPolygonTables;
        private GroupBox grpReprojectionOptions;
        private CheckBox chkBoxGridShift;
        private Label lblInterpolation;
        /// <summary>
        /// The item order Nearest Neighbour, Bilinear, Bicubic fixes the method codes 1, 2 and 3
        /// sent to ImageUtilWarp.
        /// </summary>
        public ComboBox cmbInterpolation;
        private TextBox projectionLabel;
        private Label lblFile;
        private Button btnProjection;
        private Label lblNullColour;
        private TextBox txtCurrentProjection;
        private Label lblCurrentProjection;
        private Panel pnlImageOptions;
        private GroupBox grpImageTables;
        private ListBox lstImageTables;
        private BrandedTitleBar brandedTitleBar;
        private ColorButton btnNullColour;
        private ColorButton btnClipColour;
        private Button btnStop;
        private System.Windows.Forms.ProgressBar progressbar;
        private TextBox textScaledSize;
        private Label labelPC;
        private TextBox textScale;
        private Label labelScale;
        private TextBox textSize;
        private TextBox textSuffix;
        private Label labelSuffix;
        private Label labelClipMsg;
        private Label labelClipMsg2;
        private Label labelProcessing;
        private Label label1;
        private Label label2;
        private RadioButton rbMethodNTv2;
        private RadioButton rbMethodDefault;
        private Label label3;
        /// <summary>
        /// The item order bmp, jpg, png, tif is what the index-to-extension switches assume.
        /// </summary>
        private ComboBox cmbFormat;

        [DllImport("RGBUtilities.dll")]
        static extern int GetRGBUtilitiesVersion();

        /// <summary>
        /// Marshalled as a fixed inline text buffer of 4096 characters; passing it by ref lets
        /// native code fill it and have the text copied back into szText.
        /// </summary>
        public struct STRINGBUFFER
        {
            [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 4096)]
            public string szText;
        }

        /// <summary>
        /// Returns the image's bounds as an origin plus width and height, and writes its projection
        /// text into sProj; validateUserInput uses both for the overlap test.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ImageUtilGetImageBounds(
            string s,
            string sFileTAB,
            ref double dX,
            ref double dY,
            ref double dWidth,
            ref double dHeight,
            ref ImageUtility.UI.ImageReproject.STRINGBUFFER sProj);

        /// <summary>
        /// validateUserInput treats a result of 1 as equal projections and any other value as
        /// different.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int EqualProjection(string sProj1, string sProj2);

        /// <summary>
        /// A positive result enables the NTv2 option in EnableGridShift.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int GridShiftSupported(string sProjSrc, string sProjDst);

        /// <summary>
        /// cmbPolygonTables_SelectedIndexChanged reads the result as 0 for no polygons, 1 for all
        /// polygons, 2 for mixed objects and -1 for an error.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ImageUtilHasPolygons(string sFilePoly);

        /// <summary>
        /// Counterpart of ImageUtilGetImageBounds for polygon tables.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ImageUtilGetPolyBounds(string s, ref double dX, ref double dY, ref double dWidth, ref double dHeight, ref ImageUtility.UI.ImageReproject.STRINGBUFFER sProj);

        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ImageUtilClipECW(
            string sFileIn,
            string sFilePoly,
            string sFileOut,
            string sTempDir,
            int nClip,
            int nNullRGB,
            int nNullOpacity,
            double dFract,
            ProgressCallback callbackFunction);

        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ImageUtilWarpECW(
            string sFileIn,
            string sFileOut,
            string sProjectionOut,
            string sTempDir,
            int nMethod,
            int nGridShift,
            int nNullRGB,
            int nNullOpacity,
            double dFract,
            ProgressCallback callbackFunction);

        public enum InterpolationType { BILINEAR, BICUBIC, NEAREST_NEIGHBOUR };

        /// <summary>
        /// Writes newline-terminated key:value lines into sKVP, from which getKeyValue reads width,
        /// height, supporterr and recterr.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ImageUtilReadHeaderKVP(
            string sFileImg,
            string sFileTAB,
            ref ImageUtility.UI.ImageReproject.STRINGBUFFER sKVP);

        /// <summary>
        /// sFilePoly takes either a polygon table path or inline POLYSTART ... POLYEND text. nClip,
        /// the colour and the opacity come from doProcessing, and dFract is the scale fraction. The
        /// result is 0 on success or one of the negative codes handled in RunWorkerCompleted.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ImageUtilClip(
            /* in */ string sFileIn,
            /* in */ string sFileTAB,
            /* in */ string sFilePoly,
            /* in */ string sFileOut,
            /* in */ string sTempDir,
        /* in */ int nClip,
        /* in */ int nNullRGB,
        /* in */ int nNullOpacity,
            /* in */ double dFract,
            /* in */ ProgressCallback callbackFunction);

        /// <summary>
        /// sProjectionOut is the chooser's string, nMethod is 1 to 3 and nGridShift is 0 or 1; the
        /// result codes follow the same convention as ImageUtilClip.
        /// </summary>
        [DllImport("RGBUtilities.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int ImageUtilWarp(
            /* in */ string sFileIn,
            /* in */ string sFielTAB,
            /* in */ string sFileOut,
            /* in */ string sProjectionOut,
            /* in */ string sTempDir,
            /* in */ int nMethod,
            /* in */ int nGridShift,
        /* in */ int nNullRGB,
        /* in */ int nNullOpacity,
            /* in */ double dFract,
            /* in */ ProgressCallback callbackFunction);

        /// <summary>
        /// Shows the coordinate system chooser and returns a pointer to an ANSI string, read with
        /// PtrToStringAnsi. Category and member come back through the ref buffers.
        /// </summary>
        [DllImport("ETCoordSys.dll", CallingConvention = CallingConvention.Cdecl)]
        extern static IntPtr ETCS_ChooseProjection(ref ImageUtility.UI.ImageReproject.STRINGBUFFER sCategory, ref ImageUtility.UI.ImageReproject.STRINGBUFFER sMember, ref ImageUtility.UI.ImageReproject.STRINGBUFFER psPrompt, int pbRequestedERMapperDialog, int bShowEnter);
	}
}
