/*
 * A Windows Forms dialog that loads one raster image table, or a '|'-separated list of them,
 * through the _mapInfo connection and lets the user preview and save processed copies. The
 * full-resolution image lives in the native CxImage handle cxImage, and a resampled copy
 * (cxImagePreviewOrig) feeds the preview. Each preview render copies that into cxImagePreview and
 * runs ProcessImage, which applies enhancements, the ordered filter list, clipping and rotation in
 * that order. Loading and saving run through delegate BeginInvoke on pool threads; Invoke-based
 * helpers marshal UI updates back, and _imageLock guards LoadImage. On OK, CreateResult repeats
 * the pipeline on a full-resolution copy, saves it, re-registers the result as a new table with
 * recomputed control points, then applies transparency and opens it in a map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using Microsoft.VisualBasic.Devices;
using Galrono.Images;


namespace ImageTools
{
	/// <summary>
	/// Holds three native image handles that the form itself must free. FormClosed releases them,
	/// and LoadImage replaces cxImage whenever another image is loaded.
	/// </summary>
	public class ImageToolsForm : UtilityForm
	{
		#region GDI+ imports
		/// <summary>
		/// Used by SetPreviewImage to release the GDI bitmap handle returned by CxImage.MakeBitmap
		/// once Bitmap.FromHbitmap has copied it into a managed Bitmap.
		/// </summary>
		[DllImport("Gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern int DeleteObject(IntPtr hObject);

		/// <summary>
		/// Reads one screen pixel from the preview's device context while colour picking. The
		/// returned COLORREF is turned into a Color with ColorTranslator.FromWin32 in
		/// previewPicture_MouseMove.
		/// </summary>
		[DllImport("Gdi32.dll", EntryPoint = "GetPixel")]
		public static extern int GetPixel(IntPtr hdc, int nXPo, int nYPos);
		#endregion

		#region Data Members
		private System.ComponentModel.Container components;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage enhancePage;
		private System.Windows.Forms.Label contrastLabel;
		private System.Windows.Forms.TrackBar contrastBar;
		private System.Windows.Forms.TextBox contrastText;
		private System.Windows.Forms.TextBox brightnessText;
		private System.Windows.Forms.TrackBar brightnessBar;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox greyScaleCheck;
		private System.Windows.Forms.CheckBox invertCheck;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.CheckBox autoApplyCheck;
		private System.Windows.Forms.TabPage clipPage;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox cRedText;
		private System.Windows.Forms.TrackBar cRedBar;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox cGreenText;
		private System.Windows.Forms.TextBox cBlueText;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TrackBar cGreenBar;
		private System.Windows.Forms.TrackBar cBlueBar;
		private System.Windows.Forms.TextBox gBlueText;
		private System.Windows.Forms.TrackBar gBlueBar;
		private System.Windows.Forms.TextBox gGreenText;
		private System.Windows.Forms.TrackBar gGreenBar;
		private System.Windows.Forms.TextBox gRedText;
		private System.Windows.Forms.TrackBar gRedBar;
		private System.Windows.Forms.Button updatePreviewBtn;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.GroupBox adjustGroup;
		private System.Windows.Forms.CheckBox matchAspectCheck;
		private PictureBox previewPicture;
		private RadioButton clipInsideRadio;
		private RadioButton clipOutsideRadio;
		private System.Windows.Forms.ComboBox clipAgainstList;
		private System.Windows.Forms.TabPage propertiesPage;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox xSizeText;
		private System.Windows.Forms.GroupBox groupBox3;
		private TextBox ySizeText;
		private Label label12;
		private TextBox totalPixelsText;
		private Label label13;
		private GroupBox groupBox4;
		private TextBox formatText;
		private Label formatLabel;
		private GroupBox groupBox5;
		private Label label17;
		private Label label18;
		private Label label19;
		private TextBox maxXText;
		private TextBox minYText;
		private TextBox minXText;
		private TextBox maxYText;
		private Label label14;
		private TextBox coordSysText;
		private TextBox sizeOnDiskText;
		private Label label15;
		private ListBox detailsList;
		private TabPage convertPage;
		private Label label16;
		private GroupBox groupBox6;
		private ComboBox saveAsFormatList;
		private Label qualityLabel;
		private TrackBar qualityBar;
		private TextBox qualityText;
		private Label label20;
		private TabPage filterPage;
		private TabPage rotatePage;
		private Button quickEdgeBtn;
		private Button prewittBtn;
		private Button sobelBtn;
		private Button kirshBtn;
		private Button meanRemoveBtn;
		private Button sharpenBtn;
		private Button smoothBtn;
		private Button blurBtn;
		private ListBox filterOrder;
		private GroupBox groupBox7;
		private Button moveUpBtn;
		private Button moveDownBtn;
		private Button delFilterBtn;
		private GroupBox groupBox8;
		private GroupBox groupBox9;
		private GroupBox groupBox10;
		private TrackBar optionBar;
		private Label optionLabel;
		private TextBox rotateText;
		private TrackBar rotateBar;
		private Label rotationLabel;
		private Label label22;
		private RadioButton noClipRadio;
		private Label previewLoadingLabel;
		/// <summary>
		/// Created on first save and reused for later saves. CloseOnEnd is set false so the form
		/// hides it explicitly through HideProgress.
		/// </summary>
		private ProgressWindow _progressWnd;
		/// <summary>
		/// Points at _progressWnd during a save and is consulted by every Apply step for
		/// cancellation. While it is null, the IsAborting checks are skipped and preview renders
		/// run without progress reporting.
		/// </summary>
		private IProgressCallback _progressCallback;
		/// <summary>
		/// Static, so the lock behind ProcessingImage is shared by every instance of the form, not
		/// just this one.
		/// </summary>
		private static object _processLock = new object();
		private Button horizEdgeBtn;
		private Button vertEdgeBtn;
		private RadioButton rotateCustomRadio;
		private RadioButton rotate90Radio;
		private RadioButton rotate180Radio;
		private RadioButton rotate0Radio;
		private RadioButton clipAgainstCustomRadio;
		private RadioButton clipAgainstTableRadio;
		/// <summary>
		/// Drag start in preview-pixel coordinates. The value (-1,-1) means no drag, because
		/// ClientRectangle.Contains rejects negative points in LoadClipObject.
		/// </summary>
		private Point _previewClickStartPos = new Point(-1, -1);
		private Point _previewClickEndPos = new Point(-1, -1);
		private GroupBox clipOutputGroup;
		private GroupBox clipAgainstGroup;
		private GroupBox groupBox12;
		private Label label10;
		private Label label9;
		private TextBox toleranceText;
		private ColorButton clipColorBtn;
		private GroupBox groupBox13;
		private RadioButton rotate270Radio;
		/// <summary>
		/// Serialises LoadImage. It runs on a pool thread during the first load and on the UI
		/// thread in batch save and batch world-file creation, and it replaces cxImage in both
		/// cases.
		/// </summary>
		private object _imageLock = new object();
		private string _strOptionName = "Option";
		/// <summary>
		/// Width of the loaded full-resolution image. It stays -1 before any load and is set to 0
		/// when loading fails. CreateResult compares the output size against it to decide whether
		/// registration points must be recomputed.
		/// </summary>
		private int _origImageWidth = -1;
		private int _origImageHeight = -1;
		private Boolean _bDrawSelectRect = false;
		private bool _pickColor = false;
		/// <summary>
		/// Full-resolution source image. Preview and save both work on copies of it, so it stays
		/// unmodified between renders.
		/// </summary>
		private IntPtr cxImage = IntPtr.Zero;
		/// <summary>
		/// Scratch copy reused by ProcessImage for each preview render. It is created on first use,
		/// then overwritten with CxImage.Copy.
		/// </summary>
		private IntPtr cxImagePreview = IntPtr.Zero;
		/// <summary>
		/// Source image resampled to the preview box size. It is recreated from cxImage only when
		/// the size or aspect may have changed, which keeps ordinary renders cheap.
		/// </summary>
		private IntPtr cxImagePreviewOrig = IntPtr.Zero;
		/// <summary>
		/// Holds either a single table name or several names joined with '|'. Most methods branch
		/// on IndexOf('|') to choose single-image or batch behaviour.
		/// </summary>
		private string _strTable = string.Empty;
		private string _lastImageError;
		/// <summary>
		/// Collects error text across one OK or world-file run, including errors added by
		/// CreateResult on a pool thread. The collected text is shown joined by newlines at the
		/// end.
		/// </summary>
		private System.Collections.Generic.List<string> _errorList;
		/// <summary>
		/// Result of the last asynchronous LoadImage. RecreatePreview renders nothing while it is
		/// false.
		/// </summary>
		private bool _bValidImageLoaded = false;
		/// <summary>
		/// Re-entry guard. It is set while optionBar_ValueChanged rewrites the selected filter
		/// label, so filterOrder_SelectedIndexChanged does not reset the option bar mid-update.
		/// </summary>
		private bool _bInValueChanged = false;
		private bool _ProcessingImage = false;
		/// <summary>
		/// Set while an asynchronous load is pending, so textboxImageList_TextChanged ignores
		/// further text changes until loadImageCallback clears it.
		/// </summary>
		private bool _loadingImage = false;
		/// <summary>
		/// Map extents of the loaded image, filled by LoadImagePostUpdate. They drive the
		/// map-to-pixel transform in ProjectClipPreviewToImageCoords and the clamping of the clip
		/// bounding rectangle.
		/// </summary>
		private double _dMinX = 0;
		private double _dMinY = 0;
		private double _dMaxX = 0;
		private double _dMaxY = 0;
		/// <summary>
		/// Cell size per pixel from GetImageRego. It stays 0 when the extents came from
		/// GetTableDataExtents instead.
		/// </summary>
		private double _dCellX = 0;
		private double _dCellY = 0;
		private CheckBox checkBoxCreateWorldFile;
		/// <summary>
		/// Clip polygon in map coordinates, whether it was loaded from a table or converted from a
		/// dragged preview rectangle. ApplyClip projects a clone of it into pixel space on every
		/// render.
		/// </summary>
		private PointF[] _clipPreviewPoly = null;
		private Button buttonCreateWorld;
		/// <summary>
		/// Map-coordinate bounds of the kept region after an outside clip. ApplyClip sets it
		/// together with _bUseClipMBR, and CreateResult uses it as the new image's extents.
		/// </summary>
		private RectangleF _clipMBR = new RectangleF();
		/// <summary>
		/// Reset to false at the start of each ApplyClip call, so a bounding rectangle from an
		/// earlier clip never reaches CreateResult unless the current run clipped outside.
		/// </summary>
		private bool _bUseClipMBR = false;
		private BrandedTitleBar brandedTitleBar;
		private TabPage tabPageModify;
		/// <summary>
		/// Percentage written to the saved table by CreateResult when non-zero. okBtn_Click
		/// re-parses it from the text box just before saving.
		/// </summary>
		private int _imageTransparencyPercent = 0;
		private GroupBox transparencyGroup;
		private System.Windows.Forms.Label transLabel2;
		private System.Windows.Forms.Label transLabel1;
		private System.Windows.Forms.Label label8;
		private ColorButton colorButtonTransparentColor;
		/// <summary>
		/// Shared colour for transparency, clip fill and rotation background. Color.Transparent
		/// means no colour has been chosen.
		/// </summary>
		private Color _transparentColor = Color.Transparent;
		private TextBox textBoxTransparency;
		private TrackBar trackBarTransparency;
		private Label label21;
		private GroupBox groupBox11;
		private System.Windows.Forms.Label label23;
		private Label labelRotationBackground;
		private ColorButton colorButtonRotationBackground;
		private CheckBox pickColorBtn;
		private TextBox textBoxSizeInMemory;
		private Label label24;
		private Button buttonSelect;
		private TextBox textboxImageList;
		private FolderBrowserDialog folderBrowserDialog1;
		#endregion

		#region Properties
		/// <summary>
		/// Flag guarded by the static _processLock. ProcessImageFinished clears it after an
		/// asynchronous render completes.
		/// </summary>
		public bool ProcessingImage
		{
			get
			{
				lock (_processLock)
				{
					return _ProcessingImage;
				}
			}
			set
			{
				lock (_processLock)
				{
					_ProcessingImage = value;
				}
			}
		} 
		#endregion

		#region Construction
		/// <summary>
		/// strTable preselects an image table (empty for none), and strTab names the starting page
		/// with a switch such as "-clip" or "-rotate". Any other value opens the enhance page.
		/// </summary>
		public ImageToolsForm(string strTable, string strTab)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Stored before Load runs; ImageToolsForm_Load copies it into textboxImageList, which
			// starts the actual image load.
			this._strTable = strTable;

			// Image formats
			saveAsFormatList.Items.Add(".bmp");
			// These first four entries are fixed. LoadPropertiesPage and the batch branch remove
			// everything from index 4 upward before adding the source formats again.
			saveAsFormatList.Items.Add(".jpeg");
			saveAsFormatList.Items.Add(".png");
			saveAsFormatList.Items.Add(".tif");

			// Connect to MapInfo
			_mapInfo = new MIConnection();
			// The host connection must exist before the next check and before any table lookups in
			// Load and Activated.
			this.ConnectMapInfo(true);

			// hide complex items when being used in CrimeProfiler
			if (_mapInfo.IsMBXRunning("CrimeProfiler.mbx"))
			{
				this.tabControl.TabPages.Remove(this.enhancePage);
				this.tabControl.TabPages.Remove(this.filterPage);
				this.tabControl.TabPages.Remove(this.rotatePage);
			}

			// Maps the command-line style switch to a tab. An unrecognised switch falls through to
			// the enhance page.
			if (strTab == "-clip")
				this.tabControl.SelectedTab = this.clipPage;
			else if (strTab == "-properties")
				this.tabControl.SelectedTab = this.propertiesPage;
			else if (strTab == "-convert")
				this.tabControl.SelectedTab = this.convertPage;
			else if (strTab == "-filter")
				this.tabControl.SelectedTab = this.filterPage;
			else if (strTab == "-rotate")
				this.tabControl.SelectedTab = this.rotatePage;
            else if (strTab == "-modify")
                this.tabControl.SelectedTab = this.tabPageModify;
			else
				this.tabControl.SelectedTab = this.enhancePage;

		}
		#endregion

		#region Event Handlers

		// action based events

		private void ImageToolsForm_Load(object sender, System.EventArgs e)
		{
			// Setting the text raises textboxImageList_TextChanged, which begins the asynchronous
			// load of the preselected table.
			if (!string.IsNullOrEmpty(_strTable))
				textboxImageList.Text = _strTable;
			// Removes the clip page from the tab strip on every load. After this,
			// tabControl.SelectedTab can no longer equal clipPage, which LoadClipObject checks
			// before doing anything.
			tabControl.TabPages.Remove(clipPage);
			// Calls the handler directly so the current tab's setup and a preview refresh run once
			// without a real tab switch.
			tabControl_SelectedIndexChanged(null, null);

		}

		/// <summary>
		/// Refills the clip table list only when the clip page is current, then re-renders the
		/// preview at the existing size.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (tabControl.SelectedTab == this.clipPage)
				InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo, clipAgainstList, clipAgainstList.Items);
			RecreatePreview(false);
		}

		/// <summary>
		/// Can be called from the load worker thread, so it re-enters itself on the UI thread
		/// through Invoke before touching controls.
		/// </summary>
		private void SetImageError()
		{
			if (this.InvokeRequired)
			{
				voidFunctionDelegate d = new voidFunctionDelegate(SetImageError);
				this.Invoke(d);
				return;
			}

			previewPicture.Visible = false;
			previewLoadingLabel.Text = Resource.StatusNoValidImage;
			previewLoadingLabel.Visible = true;
		}
		/// <summary>
		/// Main entry point for a new image selection, reached from Load, Activated and
		/// buttonSelect. An empty text clears everything, one table name starts an asynchronous
		/// load, and a '|' list switches to batch mode with no preview.
		/// </summary>
		private void textboxImageList_TextChanged(object sender, EventArgs e)
		{
			string strTable = textboxImageList.Text;
			if (string.IsNullOrEmpty(strTable))
			{
				this.Text = Resource.ImageToolsTitle;
				previewLoadingLabel.Visible = true;
				previewLoadingLabel.Text = Resource.NoImage;
				previewPicture.Visible = false;
				ClearPropertiesPage();
				this._strTable = string.Empty;
				return;
			}

			// no change will do nothing
			if (cxImage != IntPtr.Zero && strTable == this._strTable)
				return;

			// already loading image
			if (_loadingImage)
				return;

			previewLoadingLabel.Text = Resource.StatusLoading;
			this._strTable = strTable;
			// A single table: reset the adjustment controls and start loading the image behind it.
			if (_strTable.IndexOf('|') == -1)
			{
				this.Text = "Image Tools - " + strTable;
				previewLoadingLabel.Visible = true;
				previewPicture.Visible = false;

				// Bars are reset before their text boxes. When the text changes afterwards,
				// IsValidTextBoxEntry finds the text equal to the bar value, so it does not
				// trigger another preview render.
				brightnessBar.Value = 0;
				contrastBar.Value = 0;
				invertCheck.Checked = false;
				greyScaleCheck.Checked = false;
				cRedBar.Value = 0;
				cGreenBar.Value = 0;
				cBlueBar.Value = 0;
				gRedBar.Value = 0;
				gGreenBar.Value = 0;
				gBlueBar.Value = 0;
				brightnessText.Text = brightnessBar.Value.ToString();
				contrastText.Text = contrastBar.Value.ToString();
				cRedText.Text = cRedBar.Value.ToString();
				cGreenText.Text = cGreenBar.Value.ToString();
				cBlueText.Text = cBlueBar.Value.ToString();
				gRedText.Text = gRedBar.Value.ToString();
				gGreenText.Text = gGreenBar.Value.ToString();
				gBlueText.Text = gBlueBar.Value.ToString();

				// Resolves the table to its image file. FindType returns 0 for extensions the
				// loader does not handle, and that case stops here with OK disabled.
				string strImage = _mapInfo.GetTableImageFile(strTable, true);
				if (this.FindType(Path.GetExtension(strImage)) == 0)
				{
					previewLoadingLabel.Text = Resource.StatusUnsupportedFileType;
					okBtn.Enabled = false;
					return;
				}

				// Always true, so the synchronous else branch is not reached as written.
				bool bAsync = true;
				if (bAsync)
				{
					_bValidImageLoaded = false;
					LoadImageDelegate d = new LoadImageDelegate(LoadImage);
					okBtn.Enabled = false;
					// LoadImage runs on a pool thread. The delegate itself is passed as state so
					// loadImageCallback can call EndInvoke on it, and OK stays disabled until the
					// callback re-enables it.
					d.BeginInvoke(strImage, loadImageCallback, d);
					_loadingImage = true;
					return;
				}
				else
				{
					// load image
					if (!LoadImage(strImage))
						AlertUser(_lastImageError);

					LoadImagePostUpdate();
				}
			}
			else
			{
				// Batch mode: there is no single preview. The save-as list is rebuilt from the
				// four fixed formats plus each source image's extension.
				this.Text = Resource.ImageToolsTitle;
				previewLoadingLabel.Visible = true;
				previewLoadingLabel.Text = Resource.MultipleImages;
				previewPicture.Visible = false;
				ClearPropertiesPage();

				// remove format until we have names...
				while (saveAsFormatList.Items.Count > 4)
					saveAsFormatList.Items.RemoveAt(4);

				// An index greater than 0 means at least one name precedes the separator. A list
				// starting with '|' skips the format rebuild.
				if (_strTable.IndexOf('|') > 0)
				{
					string saveExt = "png";
					// Empty entries from doubled or trailing separators are dropped. Each
					// remaining table's extension is added once, lower-cased to match the fixed
					// entries.
					string[] strTables = _strTable.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < strTables.Length; i++)
					{
						string strFile = _mapInfo.GetTableImageFile(strTables[i], true);
						saveExt = Path.GetExtension(strFile).ToLower();
						if (!saveAsFormatList.Items.Contains(saveExt))
							saveAsFormatList.Items.Add(saveExt);
					}

					// With no format chosen yet, the extension of the last table in the list
					// becomes the default output format.
					if (saveAsFormatList.SelectedIndex < 0)
						saveAsFormatList.SelectedItem = saveExt;
				}

			}
		}
		#endregion

		#region Utility Methods
		/// <summary>
		/// Replaces cxImage with the decoded file and records its dimensions. It returns false with
		/// _lastImageError set when decoding fails, when a dimension is below 1, or when the memory
		/// estimate does not fit.
		/// </summary>
		private bool LoadImage(string strImage)
		{
			bool bRetVal = true;
			try
			{
				// must use lock because we call the Galrono methods from a different thread
				lock (_imageLock)
				{
					// Frees the previous native image before loading, so a failed load leaves
					// cxImage as IntPtr.Zero rather than the old image.
					if (cxImage != IntPtr.Zero)
						cxImage = CxImage.DeleteImage(cxImage);

					int type = this.FindType(Path.GetExtension(strImage));
					cxImage = CxImage.NewImageFromFile(strImage, type);
					if (cxImage == IntPtr.Zero)
					{
						_origImageWidth = 0;
						_origImageHeight = 0;

						bRetVal = false;
					}
					else
					{
						_origImageWidth = CxImage.GetImageWidth(cxImage);
						_origImageHeight = CxImage.GetImageHeight(cxImage);
					}

					// A handle with zero width or height counts as a failure. Its error text is
					// captured before the handle is deleted.
					if (cxImage == IntPtr.Zero || _origImageWidth < 1 || _origImageHeight < 1)
					{
						if (cxImage != IntPtr.Zero)
						{
							_lastImageError = CxImage.GetLastImageError(cxImage);
							if (CxImage.IsValid(cxImage))
								cxImage = CxImage.DeleteImage(cxImage);
							cxImage = IntPtr.Zero;
						}
						bRetVal = false;
					}
					else
					{   // 2 bytes RGB Alignment
						// Estimate of height times width times 4 bytes times 2 copies. For
						// example, 4000 by 3000 pixels gives 96,000,000 bytes, and the load is
						// refused if that reaches the currently available physical memory.
						UInt64 memRequired = (UInt64)_origImageHeight * (UInt64)_origImageWidth * 4 * 2;
						ComputerInfo ci = new Microsoft.VisualBasic.Devices.ComputerInfo();
						if (memRequired >= ci.AvailablePhysicalMemory)
						{
							// Converted to KB only for the message. memRequired is divided by 1024
							// in the same way inside the format call.
							UInt64 memAvail = ci.AvailablePhysicalMemory / 1024;
							UInt64 memTotal = ci.TotalPhysicalMemory / 1024;
							if (CxImage.IsValid(cxImage))
							{
								_lastImageError = String.Format(Resource.ErrorNotEnoughMemory, memRequired / 1024,
									   memAvail, memTotal);
								cxImage = CxImage.DeleteImage(cxImage);
							}
							cxImage = IntPtr.Zero;
							bRetVal = false;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from the native wrapper is reported as a failed load with its
				// message. cxImage may still hold a handle in that case.
				bRetVal = false;
				_lastImageError = ex.Message;
			}
			return bRetVal;
		}
		/// <summary>
		/// Runs after a load on the UI thread (re-invoking itself if needed). It caches the map
		/// extents, builds or refreshes the resampled preview, shows it, and fills the properties
		/// page.
		/// </summary>
		private void LoadImagePostUpdate()
		{
			if (this.InvokeRequired)
			{
				voidFunctionDelegate d = new voidFunctionDelegate(LoadImagePostUpdate);
				this.Invoke(d);
				return;
			}

			if (cxImage == IntPtr.Zero)
				return;

			previewLoadingLabel.Visible = false;
			previewPicture.Visible = true;

			// cache some data members for calculations
			if (Galrono.Grid.GetImageRego(_mapInfo.GetTablePath(_strTable), _origImageHeight, _origImageWidth, ref _dMinX, ref _dMinY, ref _dMaxX, ref _dMaxY, ref _dCellX, ref _dCellY) == 0 &&
				!_mapInfo.GetTableDataExtents(_strTable, out _dMinX, out _dMinY, out _dMaxX, out _dMaxY))
				AlertUser(Resource.ErrorBadImageRego);

			// setup preview
			if (cxImagePreviewOrig == IntPtr.Zero)
				cxImagePreviewOrig = CxImage.NewImageFromImage(cxImage);
			else
				CxImage.Copy(cxImagePreviewOrig, cxImage);
			// Resamples cxImagePreviewOrig in place to fit the preview box. The unprocessed result
			// is shown immediately, before any adjustments are applied.
			if (CreatePreviewImage(cxImagePreviewOrig, matchAspectCheck.Checked))
				SetPreviewImage(cxImagePreviewOrig);

			LoadPropertiesPage();
		}
		/// <summary>
		/// Runs on the pool thread that executed LoadImage. EndInvoke returns LoadImage's result
		/// and rethrows nothing here, because LoadImage catches its own exceptions.
		/// </summary>
		private void loadImageCallback(IAsyncResult ar)
		{
			LoadImageDelegate d = (LoadImageDelegate)ar.AsyncState;
			_bValidImageLoaded = d.EndInvoke(ar);

			// Reports failure only when no image handle survived. UI changes go through
			// SetImageError and LoadImagePostUpdate, which marshal to the UI thread.
			if (!_bValidImageLoaded && cxImage == IntPtr.Zero)
			{
				AlertUser(string.Format(Resource.ErrorImageFormatNotSupported_0, _lastImageError));
				SetImageError();
			}

			LoadImagePostUpdate();
			// Cleared only after the post-update, so text changes arriving mid-load are ignored
			// until the preview and properties are in place.
			_loadingImage = false;
			EnableOK();
		}
		private void ClearPropertiesPage()
		{
			xSizeText.Text = string.Empty;
			ySizeText.Text = string.Empty;
			totalPixelsText.Text = string.Empty;
			textBoxSizeInMemory.Text = string.Empty;
			sizeOnDiskText.Text = string.Empty;
			formatText.Text = string.Empty;
			coordSysText.Text = string.Empty;
			minXText.Text = string.Empty;
			minYText.Text = string.Empty;
			maxXText.Text = string.Empty;
			maxYText.Text = string.Empty;
			detailsList.Items.Clear();
		}
		/// <summary>
		/// Fills the properties page from cxImage and the table metadata. It also makes the source
		/// format selectable and preselected in the save-as list.
		/// </summary>
		private void LoadPropertiesPage()
		{
			string strTable = _mapInfo.GetTablePath(_strTable);
			string strImage = _mapInfo.GetTableImageFile(_strTable, true);
			xSizeText.Text = Galrono.CxImage.GetImageWidth(cxImage).ToString();
			ySizeText.Text = Galrono.CxImage.GetImageHeight(cxImage).ToString();
			totalPixelsText.Text = Convert.ToString(Galrono.CxImage.GetImageWidth(cxImage) * Galrono.CxImage.GetImageHeight(cxImage)) + " pixels";
			// Estimate assuming 4 bytes per pixel. For example, 2000 by 1500 pixels gives
			// 12,000,000 / 1024 = 11,718, shown as "11,718 KB".
			textBoxSizeInMemory.Text = string.Format("{0:#,##0} KB", Galrono.CxImage.GetImageWidth(cxImage) * Galrono.CxImage.GetImageHeight(cxImage) * 4 / 1024); 
			sizeOnDiskText.Text = string.Format("{0:#,##0} KB", new FileInfo(strImage).Length/1024);
			formatText.Text = Path.GetExtension(strImage).ToLower();
			// Drops extensions added for an earlier image, keeps the four fixed formats, then
			// appends this image's extension if it is not already among them.
			while (saveAsFormatList.Items.Count > 4)
				saveAsFormatList.Items.RemoveAt(4);
			if (!saveAsFormatList.Items.Contains(formatText.Text))
				saveAsFormatList.Items.Add(formatText.Text);
			saveAsFormatList.SelectedItem = formatText.Text;


			string strCoordSys, strCoordSysName; 
			strCoordSys = _mapInfo.GetTableCoordSys(_strTable, out strCoordSysName);
			coordSysText.Text = string.Format("{0} ({1})", strCoordSysName, strCoordSys);
			minXText.Text = _dMinX.ToString();
			minYText.Text = _dMinY.ToString();
			maxXText.Text = _dMaxX.ToString();
			maxYText.Text = _dMaxY.ToString();

            // Copies any transparent colour already stored for the table into the shared colour
            // buttons. Color.Transparent from the host means none is set.
            Color color = _mapInfo.GetImageTransparentColor(_strTable);
            if (color != Color.Transparent)
                SetTransparentColor(color);

			// Reads the stored transparency percentage using the table's file path (strTable here)
			// and mirrors it into both the text box and the track bar.
			_imageTransparencyPercent = _mapInfo.GetImageTabTransparentPercent(strTable);
			textBoxTransparency.Text = _imageTransparencyPercent.ToString();
			trackBarTransparency.Value = _imageTransparencyPercent;
		}

		/// <summary>
		/// Resamples baseImage in place to the preview box size. With bPreserveAspect, the longer
		/// image side fills the box. For example, 3000x2000 in a 400x300 box becomes 400x266, and
		/// 1000x2000 becomes 150x300.
		/// </summary>
		private bool CreatePreviewImage(IntPtr baseImage, bool bPreserveAspect)
		{
			bool bRetVal = false;

			if (baseImage == IntPtr.Zero)
				return false;

			int width = previewPicture.Size.Width;
			int height = previewPicture.Size.Height;

			if (bPreserveAspect)
			{
				// The aspect ratio is computed in double, and the derived side is truncated by the
				// int cast.
				double aspect = ((double)Galrono.CxImage.GetImageWidth(baseImage) / (double)Galrono.CxImage.GetImageHeight(baseImage));
				if ((Galrono.CxImage.GetImageWidth(baseImage) > Galrono.CxImage.GetImageHeight(baseImage)))
					height = (int)(width / aspect);
				else
					width = (int)(height * aspect);
			}

			try
			{
				// The resample call is wrapped so that a native failure turns into an alert plus
				// the "no valid image" state instead of an unhandled exception.
				bRetVal = CxImage.Resample(baseImage, width, height, 1);
			}
			catch (Exception ex)
			{
				AlertUser(string.Format(Resource.ErrorCreatingPreview_0, ex.Message));
				SetImageError();
			}
			return bRetVal;
		}
		/// <summary>
		/// Shared by the TextChanged and Validating handlers of the numeric boxes. It accepts
		/// decimals, rounds half up via Floor(d + .5) (2.5 gives 3, -2.5 gives -2), checks the
		/// unrounded value against the bar's range, and pushes the rounded value into the bar.
		/// </summary>
		private bool IsValidTextBoxEntry(TextBox textBox, TrackBar trackBar)
		{
			bool bRetVal = true;
			bool bChanged = true;
			try
			{
				double dNum = Convert.ToDouble(textBox.Text);
				int nNum = (int)(Math.Floor(dNum + .5));
				// Compares against the bar before assigning it. A value already matching the bar,
				// as after a Scroll handler writes the text, therefore does not cause a second
				// preview render.
				if (nNum == trackBar.Value)
					bChanged = false;
				// Because TextChanged handlers also call this method, an out-of-range entry raises
				// the alert on each keystroke as well as on validation.
				if (dNum < trackBar.Minimum || dNum > trackBar.Maximum)
				{
					AlertUser(string.Format(Resource.ErrorEnterValueBetween_0_1, trackBar.Minimum, trackBar.Maximum));
					bRetVal = false;
				}
				else
					trackBar.Value = nNum;
			}
			catch
			{
				// Unparseable text such as an empty box or a lone minus sign fails silently, so
				// the Validating handlers cancel the focus change without an alert.
				bRetVal = false;
			}

			if (bRetVal)
			{
				if (bChanged)
					AutoApplyEnhancements();
			}

			return bRetVal;
		}
		private void contrastText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, contrastBar))
				e.Cancel = true;
		}

		private void contrastText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, contrastBar);
		}

		private void brightnessText_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, brightnessBar))
				e.Cancel = true;
		}

		private void brightnessText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, brightnessBar);
		}
		/// <summary>
		/// Rotates baseImage in place by the degrees in rotateText, filling exposed corners with
		/// the shared transparent colour (White if none was chosen). The text "0" returns the image
		/// untouched, and a failed native rotate returns IntPtr.Zero.
		/// </summary>
		private IntPtr ApplyRotate(IntPtr baseImage, bool bCreateNew)
		{
			try
			{
                if (rotateText.Text == "0")
                    return baseImage;
				double rotate = Convert.ToDouble(rotateText.Text);
				// Choosing White here goes through SetTransparentColor, so all three colour
				// buttons and later saves also pick up White.
				if (_transparentColor == Color.Transparent)
					SetTransparentColor(Color.White);
				if (_transparentColor != Color.Transparent)
				{
					// The three-argument Color.FromArgb takes red, green and blue, so this builds
					// a colour with the red and blue components exchanged before handing it to
					// SetTransColor.
					Color rotBGColor = Color.FromArgb(_transparentColor.B, _transparentColor.G, _transparentColor.R); 
					CxImage.SetTransColor(baseImage, rotBGColor.ToArgb());
				}
				if (CxImage.Rotate(baseImage, (float)rotate, IntPtr.Zero) == 0)
					return IntPtr.Zero;
			}
			catch (Exception ex)
			{
				// Parse or native errors are alerted, and the unrotated image is returned so the
				// rest of the pipeline still produces output.
				AlertUser(ex.Message);
			}

			return baseImage;
		}

		/// <summary>
		/// Single point of truth for the shared colour. It keeps the transparency,
		/// rotation-background and clip-fill buttons in step with _transparentColor, and labels the
		/// transparency button "none" when the colour is Color.Transparent.
		/// </summary>
		private void SetTransparentColor(Color color)
		{
			colorButtonTransparentColor.Color = color;
			colorButtonRotationBackground.Color = color;
			clipColorBtn.Color = color;
			_transparentColor = color;

			if (_transparentColor == Color.Transparent)
				colorButtonTransparentColor.Text = Resource.LabelNone;
			else
				colorButtonTransparentColor.Text = "";
		}
		/// <summary>
		/// Applies each entry of filterOrder in list order to baseImage in place. An entry's filter
		/// is found by the button text its label starts with, and its parameter comes from the
		/// "(n)" suffix. The loop stops at the first failure or on cancellation, both returning
		/// IntPtr.Zero.
		/// </summary>
		private IntPtr ApplyFilters(IntPtr baseImage, bool bCreateNew)
		{
			bool bSuccess = true;
            byte rotate = 10;
			string strFilterName;
			int nVal;

			try
			{
				if (baseImage == IntPtr.Zero)
					return IntPtr.Zero;

				for (int i = 0; i < filterOrder.Items.Count && bSuccess; i++)
				{
					strFilterName = (string)filterOrder.Items[i];
					nVal = GetFilterOptionValue(strFilterName);
					// Entries without a parameter give -1, which the unchecked cast turns into
					// 255. The no-parameter edge filters below do not pass it on.
					rotate = (byte)nVal;

					// The first prefix match wins, so the order of these tests matters if one
					// button's text is a prefix of another's.
					if (strFilterName.IndexOf(smoothBtn.Text) == 0)
						bSuccess = BitmapFilter.Smooth(baseImage, rotate, _progressCallback);
					else if (strFilterName.IndexOf(sharpenBtn.Text) == 0)
						bSuccess = BitmapFilter.Sharpen(baseImage, rotate, _progressCallback);
					else if (strFilterName.IndexOf(blurBtn.Text) == 0)
						bSuccess = BitmapFilter.GaussianBlur(baseImage, rotate, _progressCallback);
					else if (strFilterName.IndexOf(quickEdgeBtn.Text) == 0)
						bSuccess = BitmapFilter.EdgeDetectQuick(baseImage, _progressCallback);
					else if (strFilterName.IndexOf(vertEdgeBtn.Text) == 0)
						bSuccess = BitmapFilter.EdgeDetectVertical(baseImage, _progressCallback);
					else if (strFilterName.IndexOf(horizEdgeBtn.Text) == 0)
						bSuccess = BitmapFilter.EdgeDetectHorizontal(baseImage, _progressCallback);
					else if (strFilterName.IndexOf(sobelBtn.Text) == 0)
						bSuccess = BitmapFilter.EdgeDetectConvolution(baseImage, 3, rotate, _progressCallback);
					else if (strFilterName.IndexOf(prewittBtn.Text) == 0)
						bSuccess = BitmapFilter.EdgeDetectConvolution(baseImage, 2, rotate, _progressCallback);
					else if (strFilterName.IndexOf(kirshBtn.Text) == 0)
						bSuccess = BitmapFilter.EdgeDetectConvolution(baseImage, 1, rotate, _progressCallback);
					else if (strFilterName.IndexOf(meanRemoveBtn.Text) == 0)
						bSuccess = BitmapFilter.MeanRemoval(baseImage, rotate, _progressCallback);
				}

				// did we get cancelled?
				if (_progressCallback != null && _progressCallback.IsAborting)
					return IntPtr.Zero;

				if (!bSuccess)
					return IntPtr.Zero;
			}
			catch
			{ }

			// Exceptions are swallowed, so a filter that throws leaves the image as far as it got
			// and processing continues with the clip step.
			return baseImage;
		}
		/// <summary>
		/// Applies the enhance page to baseImage in place, in the order brightness/contrast,
		/// greyscale, invert, RGB shift, gamma. Cancellation is checked between steps. All text
		/// boxes are parsed first, so unparseable text throws before any change and the image comes
		/// back untouched.
		/// </summary>
		private IntPtr ApplyEnhancements(IntPtr baseImage, bool bCreateNew)
		{
			try
			{
				int bright = Convert.ToInt32(brightnessText.Text);
				int contrast = Convert.ToInt32(contrastText.Text);
				bool greyScale = greyScaleCheck.Checked;
				bool invert = invertCheck.Checked;
				int cRed = Convert.ToInt32(cRedText.Text);
				int cGreen = Convert.ToInt32(cGreenText.Text);
				int cBlue = Convert.ToInt32(cBlueText.Text);
				int gRed = Convert.ToInt32(gRedText.Text);
				int gGreen = Convert.ToInt32(gGreenText.Text);
				int gBlue = Convert.ToInt32(gBlueText.Text);

				if (baseImage == IntPtr.Zero)
					return IntPtr.Zero;
				// Each step runs only when its control differs from neutral, so an all-zero page
				// costs only the parses.
				if (bright != 0 || contrast != 0)
					CxImage.Light(baseImage, bright, contrast);

				// did we get cancelled?
				if (_progressCallback != null && _progressCallback.IsAborting)
					return IntPtr.Zero;
				if (greyScale)
					CxImage.GrayScale(baseImage);

				// did we get cancelled?
				if (_progressCallback != null && _progressCallback.IsAborting)
					return IntPtr.Zero;
				if (invert)
					CxImage.Negative(baseImage);

				// did we get cancelled?
				if (_progressCallback != null && _progressCallback.IsAborting)
					return IntPtr.Zero;
				if (cRed != 0 || cGreen != 0 || cBlue != 0)
					CxImage.ShiftRGB(baseImage, cRed, cGreen, cBlue);

				// did we get cancelled?
				if (_progressCallback != null && _progressCallback.IsAborting)
					return IntPtr.Zero;
				if (gRed != 0 || gGreen != 0 || gBlue != 0)
				{
					// Positive slider values map to 1 + v/100 * 4, so +50 gives 3.0 and +100 gives
					// 5.0, while -100 gives 0.2. A slider at 0 keeps that channel's factor at 1.0.
					double newRed, newGreen, newBlue;
					// For negative values the factor is 1.0 - (value / -100) * 0.8, so -50 gives
					// 0.6.
					if (gRed < 0)
						newRed = (1.0 - ((double)gRed / -100.0 * (1.0 - 0.2)));
					else if (gRed > 0)
						newRed = (1.0 + ((double)gRed / 100.0 * (5.0 - 1.0)));
					else
						newRed = 1.0;

					if (gGreen < 0)
						newGreen = (1.0 - ((double)gGreen / -100.0 * (1.0 - 0.2)));
					else if (gGreen > 0)
						newGreen = (1.0 + ((double)gGreen / 100.0 * (5.0 - 1.0)));
					else
						newGreen = 1.0;

					if (gBlue < 0)
						newBlue = (1.0 - ((double)gBlue / -100.0 * (1.0 - 0.2)));
					else if (gBlue > 0)
						newBlue = (1.0 + ((double)gBlue / 100.0 * (5.0 - 1.0)));
					else
						newBlue = 1.0;

					// One gamma pass handles all three channels, and it is skipped entirely when
					// all three sliders are 0.
					BitmapFilter.Gamma(baseImage, newRed, newGreen, newBlue, _progressCallback);
				}

				// did we get cancelled?
				if (_progressCallback != null && _progressCallback.IsAborting)
					return IntPtr.Zero;
			}
			catch
			{ }

			return baseImage;
		}
		/// <summary>
		/// Single table: asks for an output file and runs CreateResult once on cxImage. Batch: asks
		/// for a folder, loads each listed image in turn and runs CreateResult on each. Both paths
		/// wait modally with DoEvents and finally show all collected errors at once.
		/// </summary>
		private void okBtn_Click(object sender, System.EventArgs e)
		{
			if (string.IsNullOrEmpty(_strTable))
			{
				AlertUser(Resource.SelectImageFileFirst);
				return;
			}

			_errorList = new System.Collections.Generic.List<string>();

			try
			{
				if (_strTable.IndexOf('|') == -1)
				{
					string postFix, strExt;
					int imageOutputType = 0;

					string strFileName = _mapInfo.GetTableImageFile(_strTable, true);
					if (string.IsNullOrEmpty(strFileName))
					{
						AlertUser(Resource.SelectImageFileFirst);
						return;
					}

					// Requires a loaded image and a rendered preview; both are missing while an
					// asynchronous load is still running.
					if (!_bValidImageLoaded && cxImage == IntPtr.Zero)
					{
						AlertUser(Resource.SelectImageFileFirst);
						return;
					}
					if (previewPicture.Image == null)
					{
						AlertUser(Resource.SelectImageFileFirst);
						return;
					}

					// if the user has typed a value eg by tabbing out of the transparency textbox
					// then this may not have propogated into the image tab to be saved, hence
					// lets parse here to make sure the latest value is returned
					if (!Int32.TryParse(textBoxTransparency.Text, out _imageTransparencyPercent))
						_imageTransparencyPercent = 0; 

					// The page the user is on decides the suffix added to the suggested output
					// name.
					if (tabControl.SelectedTab == this.enhancePage)
						postFix = Resource.PostFixEnhance;
					else if (tabControl.SelectedTab == this.clipPage)
						postFix = Resource.PostFixClip;
					else if (tabControl.SelectedTab == this.filterPage)
						postFix = Resource.PostFixFilter;
					else if (tabControl.SelectedTab == this.rotatePage)
						postFix = Resource.PostFixRotate;
                    else if (tabControl.SelectedTab == this.tabPageModify)
                        postFix = Resource.PostFixModify;
					else
						postFix = Resource.PostFixGeneral;

					// When the chosen format equals the source's, the source's own extension
					// spelling is kept (for example ".TIF" rather than ".tif").
					if (((string)saveAsFormatList.SelectedItem) == formatText.Text)
						strExt = Path.GetExtension(strFileName);
					else
						strExt = (string)saveAsFormatList.SelectedItem;
					// Suggests "<dir>\<name>_<postfix><ext>" beside the source. For example,
					// C:\maps\site.tif with a PNG choice becomes C:\maps\site_<postfix>.png.
					saveFileDialog.FileName = Path.Combine(Path.GetDirectoryName(strFileName),
						string.Format("{0}_{1}{2}",
						Path.GetFileNameWithoutExtension(strFileName), postFix, strExt));
					saveFileDialog.DefaultExt = strExt.Replace(".", "");
					saveFileDialog.SupportMultiDottedExtensions = true;
					if (string.IsNullOrEmpty(saveFileDialog.InitialDirectory))
						saveFileDialog.InitialDirectory = _mapInfo.MIProDirectoryPreferences.Tables;
					imageOutputType = FindType(strExt);
					if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
					{
						string strFilename = saveFileDialog.FileName;
						int nQuality = Convert.ToInt32(qualityText.Text);
						bool bCreateWorldFile = checkBoxCreateWorldFile.Checked;

						// The extension typed in the dialog is replaced by the chosen format's
						// extension before the overwrite check.
						strFilename = Path.ChangeExtension(strFilename, strExt);
						// A case-insensitive path comparison prevents the output from replacing
						// the image that is still open as the source.
						if (string.Compare(strFilename, strFileName, true) == 0)
						{
							AlertUser(Resource.ErrorCannotOverwriteSource);
							return;
						}
						if (string.Compare(Path.GetExtension(strFilename), strExt, true) != 0)
						{
							if (AlertUser(string.Format(Resource.SaveImageAs_0, Path.GetExtension(strFilename)),
								MessageBoxButtons.YesNo) == DialogResult.No)
								return;
						}

						// Remembers the folder so the next save dialog opens there.
						saveFileDialog.InitialDirectory = Path.GetDirectoryName(strFilename);

						if (_progressWnd == null)
						{
							_progressWnd = new ProgressWindow();
							_progressWnd.CloseOnEnd = false;
						}

						bool bAsync = true;
						if (bAsync)
						{
							// The progress window is shown modelessly as the cancellation
							// callback. CreateResult receives the full-resolution cxImage and
							// works on its own copy of it.
							CenterModelessFormOnParent(_progressWnd, this);
							_progressWnd.Show(this);
							_progressCallback = _progressWnd;
							CreateResultDelegate d = new CreateResultDelegate(CreateResult);
							IAsyncResult handle = d.BeginInvoke(cxImage, _strTable, strFilename, imageOutputType, nQuality, bCreateWorldFile, new AsyncCallback(CreateResultFinished), d);
							// modal
							while (!handle.IsCompleted)
								Application.DoEvents();
						}
						else
							CreateResult(cxImage, _strTable, strFilename, imageOutputType, nQuality, bCreateWorldFile);
					}
				}
				else
				{
					// generate output folder
					folderBrowserDialog1.ShowNewFolderButton = true;
					folderBrowserDialog1.Description = Resource.SelectFolder;
					if (string.IsNullOrEmpty(folderBrowserDialog1.SelectedPath))
						folderBrowserDialog1.SelectedPath = _mapInfo.MIProDirectoryPreferences.Tables;

					if (folderBrowserDialog1.ShowDialog() == DialogResult.Cancel)
						return;

					string strDir = folderBrowserDialog1.SelectedPath;

					// if the user has typed a value eg by tabbing out of the transparency textbox
					// then this may not have propogated into the image tab to be saved, hence
					// lets parse here to make sure the latest value is returned
					if (!Int32.TryParse(textBoxTransparency.Text, out _imageTransparencyPercent))
						_imageTransparencyPercent = 0; 

					string postFix;
					string strExt;
					int imageExtOutputType;

					if (tabControl.SelectedTab == this.enhancePage)
						postFix = Resource.PostFixEnhance;
					else if (tabControl.SelectedTab == this.clipPage)
						postFix = Resource.PostFixClip;
					else if (tabControl.SelectedTab == this.filterPage)
						postFix = Resource.PostFixFilter;
					else if (tabControl.SelectedTab == this.rotatePage)
						postFix = Resource.PostFixRotate;
                    else if (tabControl.SelectedTab == this.tabPageModify)
                        postFix = Resource.PostFixModify;
					else
						postFix = Resource.PostFixGeneral;

					strExt = (string)saveAsFormatList.SelectedItem;
					imageExtOutputType = FindType(strExt);

					bool bCreateWorldFile = checkBoxCreateWorldFile.Checked;
					int nQuality = Convert.ToInt32(qualityText.Text);
					// A table clip applies only when clipping is on and the table option is
					// chosen; otherwise the name is blanked so no per-image polygon is loaded.
					string strClipObject = clipAgainstList.SelectedItem as string;

					// clear anyway
					_clipPreviewPoly = null;
					if (noClipRadio.Checked || !clipAgainstTableRadio.Checked)
						strClipObject = string.Empty;

					bool bAsync = true;
					string[] strImageTables = _strTable.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < strImageTables.Length; i++)
					{
						string strFileName = _mapInfo.GetTableImageFile(strImageTables[i], true);
						// LoadImage runs synchronously here and replaces cxImage with each batch
						// image in turn. A failure records its error and moves on to the next
						// image.
						if (LoadImage(strFileName))
						{
							// load the clip poly for this image
							if (!string.IsNullOrEmpty(strClipObject))
								_clipPreviewPoly = LoadClipObject(strClipObject, strImageTables[i]);

							string strFilename = Path.Combine(strDir,
								string.Format("{0}_{1}{2}",
								Path.GetFileNameWithoutExtension(strFileName), postFix, strExt));
							if (bAsync)
							{
								if (_progressWnd == null)
								{
									_progressWnd = new ProgressWindow();
									_progressWnd.CloseOnEnd = false;
								}
								else
									_progressWnd.Visible = false;
								CenterModelessFormOnParent(_progressWnd, this);
								_progressWnd.Show(this);
								_progressCallback = _progressWnd;
								CreateResultDelegate d = new CreateResultDelegate(CreateResult);
								IAsyncResult handle = d.BeginInvoke(cxImage, strImageTables[i], strFilename, imageExtOutputType, nQuality, bCreateWorldFile, new AsyncCallback(CreateResultFinished), d);
								// modal
								while (!handle.IsCompleted)
									Application.DoEvents();
							}
							else
								CreateResult(cxImage, strImageTables[i], strFilename, imageExtOutputType, nQuality, bCreateWorldFile);
						}
						else
							_errorList.Add(_lastImageError);
					}
				}

				// show errors
				if (_errorList.Count > 0)
				{
					// Gathers errors from load failures, CreateResult and CreateResultFinished
					// into one message.
					string error = string.Join(Environment.NewLine, _errorList.ToArray());
					_errorList.Clear();
					AlertUser(error);
				}
			}
			catch (Exception ex)
			{
				AlertUser(ex.ToString());
			}
		}

		/// <summary>
		/// Positions pf at the centre of parent. For example, a parent at (100,100) sized 600x400
		/// and a 200x100 window gives (300,250).
		/// </summary>
		private void CenterModelessFormOnParent(Form pf, Form parent)
		{
			pf.Location = new Point(parent.Location.X + ((parent.Width - pf.Width) / 2), parent.Location.Y + ((parent.Height - pf.Height) / 2));
			pf.StartPosition = FormStartPosition.Manual;
		}
		/// <summary>
		/// Every control change funnels through here, so unticking auto apply stops live
		/// re-rendering until updatePreviewBtn is pressed.
		/// </summary>
		private void AutoApplyEnhancements()
		{
			if (autoApplyCheck.Checked)
				RecreatePreview(false);
		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Writing the text raises TextChanged, where IsValidTextBoxEntry finds it equal to the bar
		/// and skips rendering. The explicit call here therefore renders exactly once per scroll.
		/// </summary>
		private void contrastBar_Scroll(object sender, EventArgs e)
		{
			contrastText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		private void brightnessBar_Scroll(object sender, EventArgs e)
		{
			brightnessText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		private void cRedBar_Scroll(object sender, EventArgs e)
		{
			cRedText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		private void cGreenBar_Scroll(object sender, EventArgs e)
		{
			cGreenText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		private void cBlueBar_Scroll(object sender, EventArgs e)
		{
			cBlueText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		private void gRedBar_Scroll(object sender, EventArgs e)
		{
			gRedText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		private void gGreenBar_Scroll(object sender, EventArgs e)
		{
			gGreenText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		private void gBlueBar_Scroll(object sender, EventArgs e)
		{
			gBlueText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		/// <summary>
		/// Cancelling keeps focus in the box until it holds a number within the bar's range.
		/// </summary>
		private void cRedText_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, cRedBar))
				e.Cancel = true;
		}

		private void cGreenText_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, cGreenBar))
				e.Cancel = true;
		}

		private void cBlueText_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, cBlueBar))
				e.Cancel = true;
		}

		private void gRedText_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, gRedBar))
				e.Cancel = true;
		}

		private void gGreenText_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, gGreenBar))
				e.Cancel = true;
		}

		private void gBlueText_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, gBlueBar))
				e.Cancel = true;
		}

		private void greyScaleCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			AutoApplyEnhancements();
		}

		private void invertCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			AutoApplyEnhancements();
		}

		/// <summary>
		/// Passes true so the preview base is rebuilt from cxImage at the current box size before
		/// rendering.
		/// </summary>
		private void updatePreviewBtn_Click(object sender, System.EventArgs e)
		{
			RecreatePreview(true);
		}

		private void autoApplyCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			updatePreviewBtn.Enabled = !autoApplyCheck.Checked;
			AutoApplyEnhancements();
		}

		/// <summary>
		/// A resize may change the preview box, so the resampled base is rebuilt when resizing
		/// ends.
		/// </summary>
		private void ImageToolsForm_ResizeEnd(object sender, EventArgs e)
		{
			RecreatePreview(true);
		}

		private void matchAspectCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			RecreatePreview(true);
		}

		/// <summary>
		/// Runs the full pipeline: enhancements, filters, clip, then rotate. With bNewImage, image
		/// is first copied into the reusable cxImagePreview so the source stays intact; otherwise
		/// image is modified in place, as CreateResult does with its own copy.
		/// </summary>
		private IntPtr ProcessImage(IntPtr image, bool bNewImage)
		{
			IntPtr imageFiltered;
			if (bNewImage)
			{
				if (cxImagePreview == IntPtr.Zero)
					cxImagePreview = CxImage.NewImageFromImage(image);
				else
					CxImage.Copy(cxImagePreview, image);
				imageFiltered = ApplyEnhancements(cxImagePreview, false);
				imageFiltered = ApplyFilters(imageFiltered, false);
				// Enhancements, filters and clip each return IntPtr.Zero when given IntPtr.Zero,
				// so a failure or cancel earlier in the chain carries through.
				imageFiltered = ApplyClip(imageFiltered, _clipPreviewPoly, false);
				imageFiltered = ApplyRotate(imageFiltered, false);
			}
			else
			{
				imageFiltered = ApplyEnhancements(image, false);
				imageFiltered = ApplyFilters(imageFiltered, false);
				imageFiltered = ApplyClip(imageFiltered, _clipPreviewPoly, false);
				imageFiltered = ApplyRotate(imageFiltered, false);
			}
			return imageFiltered;
		}
		/// <summary>
		/// Completion callback for CalcImageDelegate. It shows the result, hides progress and
		/// clears ProcessingImage.
		/// </summary>
		private void ProcessImageFinished(IAsyncResult ar)
		{
			CalcImageDelegate d = (CalcImageDelegate)ar.AsyncState;
			IntPtr imageResult = d.EndInvoke(ar);
			
			SetPreviewImage(imageResult);
			HideProgress();
			this.ProcessingImage = false;
		}

		/// <summary>
		/// This and the following helpers use the same pattern: re-invoke on the UI thread when
		/// called from a worker, then touch the control.
		/// </summary>
		private void EnableOK()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new voidFunctionDelegate(EnableOK));
				return;
			}
			okBtn.Enabled = true;
		}

		private void HideProgress()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new voidFunctionDelegate(HideProgress));
				return;
			}

			_progressWnd.Hide();
		}

		private void CloseDialog()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new voidFunctionDelegate(CloseDialog));
				return;
			}

			this.Close();
		}

		private void ShowMainDialog()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new voidFunctionDelegate(ShowMainDialog));
				return;
			}

			this.Visible = true;
		}

		private void HideDialog()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new voidFunctionDelegate(HideDialog));
				return;
			}

			this.Visible = false;
		}

		/// <summary>
		/// Converts a native image into the preview's Bitmap. MakeBitmap yields a GDI handle,
		/// FromHbitmap copies it, and DeleteObject frees the handle. A zero handle leaves the
		/// preview unchanged.
		/// </summary>
		private void SetPreviewImage(IntPtr bmp)
		{
			if (this.InvokeRequired)
			{
				voidFunctionBMPDelegate d = new voidFunctionBMPDelegate(SetPreviewImage);
				this.Invoke(d, new object[] { bmp });
				return;
			}

			IntPtr newImage;
			if (bmp != IntPtr.Zero)
			{
				newImage = CxImage.MakeBitmap(bmp);
				previewPicture.Image = Bitmap.FromHbitmap(newImage);
				DeleteObject(newImage);
			}
		}

		/// <summary>
		/// Renders nothing until a valid image and preview base exist. When the size may have
		/// changed, the base is recopied from cxImage and resampled first; otherwise the existing
		/// resampled base is reused.
		/// </summary>
		private void RecreatePreview(bool bPossibleSizeChange)
		{
			if (cxImage == IntPtr.Zero || !_bValidImageLoaded ||
				cxImagePreviewOrig == IntPtr.Zero ||
				CxImage.GetImageHeight(cxImagePreviewOrig) < 1 || CxImage.GetImageWidth(cxImagePreviewOrig) < 1)
				return;
			if (bPossibleSizeChange)
			{
				CxImage.Copy(cxImagePreviewOrig, cxImage);
				CreatePreviewImage(cxImagePreviewOrig, matchAspectCheck.Checked);
			}
			SetPreviewImage(ProcessImage(cxImagePreviewOrig, true));
		}

		/// <summary>
		/// Runs on a pool thread. It processes a full-resolution copy, saves it in nOutputType
		/// format, works out four registration control points for the output size, registers it as
		/// a new table, and optionally adds a world file, transparency settings and a map window.
		/// WorkerStarted and WorkerFinished bracket the whole run through the finally block.
		/// </summary>
		private bool CreateResult(IntPtr baseImage, string sourceTabFilename, string strFilename, int nOutputType, int nQuality, bool bCreateWorldFile)
		{
			bool bRetVal = true;
			IntPtr workImage = IntPtr.Zero;
			try
			{
				_mapInfo.WorkerStarted();
				IntPtr resImage = IntPtr.Zero;

				// did we get cancelled?
				if (_progressCallback != null && _progressCallback.IsAborting)
					return false;

				// A copy keeps cxImage unchanged for later previews. ProcessImage then works on it
				// in place, so resImage is this same handle on success.
				workImage = CxImage.NewImageFromImage(baseImage);
				resImage = ProcessImage(workImage, false);

				// did we get cancelled?
				if (_progressCallback != null && _progressCallback.IsAborting)
					resImage = IntPtr.Zero;

				if (resImage != IntPtr.Zero)
				{
					if (_progressCallback != null)
					{
						// Two progress steps, one after saving and one after registering.
						_progressCallback.Begin(0, 2);
						_progressCallback.SetText(Resource.StatusWritingImage);
					}
					try
					{
						// Closes any open table whose .tab file sits at the output path before the
						// image is written next to it.
						string strBackupTab = Path.ChangeExtension(strFilename, "tab");
						_mapInfo.CloseTabFile(strBackupTab);

						if (nOutputType == (int)GalronoTIFFTypes.JPG)
							CxImage.SetJpegQuality(resImage, nQuality);
						if (nOutputType == (int)GalronoTIFFTypes.TIFF)
						{   // compressed (lzw)
							int compFlag = 5;
							CxImage.SetCodecOption(resImage, compFlag, nOutputType);
						}
						bRetVal = CxImage.Save(resImage, strFilename, nOutputType);
						if (!bRetVal)
							_errorList.Add(Galrono.CxImage.GetLastImageError(resImage));
					}
					catch (Exception ex)
					{
						_errorList.Add(ex.ToString());
						bRetVal = false;
					}
					if (bRetVal)
					{
						string strProj;
						string strSourceCoordSys = _mapInfo.GetTableCoordSys(sourceTabFilename, out strProj);
						if (_progressCallback != null)
						{
							_progressCallback.SetText(Resource.StatusImporting);
							_progressCallback.Increment(1);
						}

						// if the image was resampled, we need to recalc the rego points
						int[] pixelX;
						int[] pixelY;
						double[] mapX;
						double[] mapY;

						// nothing changed in dims
						if (CxImage.GetImageWidth(resImage) == _origImageWidth && CxImage.GetImageHeight(resImage) == _origImageHeight)
							Galrono.Grid.GetImageRegoPoints(_mapInfo.GetTablePath(sourceTabFilename), out pixelX, out pixelY, out mapX, out mapY);
						else
						{
							double dMinX = 0, dMinY = 0, dMaxX = 0, dMaxY = 0, dCellX = 0, dCellY = 0;
							bool bGotRego = false;
							// use clipping boundary is set
							if (_bUseClipMBR)
							{
								dMinX = Math.Min(_clipMBR.Left, _clipMBR.Right);
								dMaxX = Math.Max(_clipMBR.Left, _clipMBR.Right);
								dMinY = Math.Min(_clipMBR.Top, _clipMBR.Bottom);
								dMaxY = Math.Max(_clipMBR.Top, _clipMBR.Bottom);
								bGotRego = true;
							}
							else
							{
								// the image was probably resampled, therefore we need to recalculate the bounds based
								// on the new aspect and dimmensions
								bGotRego = (Galrono.Grid.GetImageRego(_mapInfo.GetTablePath(sourceTabFilename), _origImageHeight, _origImageWidth,
									ref dMinX, ref dMinY, ref dMaxX, ref dMaxY, ref dCellX, ref dCellY) != 0);
							}
																	
							if (bGotRego)
							{
								double cellTransX, cellTransY;
								// Half the pixel difference (integer division) times the cell size
								// is added on each side. For example, rotating 1000x600 to
								// 600x1000 gives (600-1000)/2 = -200, narrowing X by 200 cells per
								// side, and +200, widening Y by 200 cells per side.
								cellTransX = dCellX * ((CxImage.GetImageWidth(resImage) - _origImageWidth) / 2);
								cellTransY = dCellY * ((CxImage.GetImageHeight(resImage) - _origImageHeight) / 2);

								pixelX = new int[4];
								pixelY = new int[4];
								mapX = new double[4];
								mapY = new double[4];

								// The four corners pair pixel to map coordinates: top-left (0,0)
								// to (minX,maxY), top-right (w,0) to (maxX,maxY), bottom-left
								// (0,h) to (minX,minY), bottom-right (w,h) to (maxX,minY). Pixel Y
								// grows downward, map Y upward.
								pixelX[0] = 0;
								pixelX[1] = CxImage.GetImageWidth(resImage);
								pixelY[0] = 0;
								pixelY[1] = 0;

								pixelX[2] = 0;
								pixelX[3] = CxImage.GetImageWidth(resImage);
								pixelY[2] = CxImage.GetImageHeight(resImage);
								pixelY[3] = CxImage.GetImageHeight(resImage);

								mapX[0] = dMinX - cellTransX;
								mapX[1] = dMaxX + cellTransX;
								mapY[0] = dMaxY + cellTransY;
								mapY[1] = dMaxY + cellTransY;

								mapX[2] = dMinX - cellTransX;
								mapX[3] = dMaxX + cellTransX;
								mapY[2] = dMinY - cellTransY;
								mapY[3] = dMinY - cellTransY;
							}
							else
								Galrono.Grid.GetImageRegoPoints(_mapInfo.GetTablePath(sourceTabFilename), out pixelX, out pixelY, out mapX, out mapY);
						}

						// Registers the saved file with the source's coordinate system. An empty
						// table name signals failure, with the reason taken from the host.
						string newTable = _mapInfo.RegisterImage(strFilename, strSourceCoordSys, pixelX, pixelY, mapX, mapY);
						if (newTable.Length < 1)
						{
							_errorList.Add(_mapInfo.LastErrorDescription());
							bRetVal = false;
						}
						if (bRetVal)
						{
							// Reads the new table's registration at the output size and writes a
							// world file anchored at the upper-left corner (minX, maxY).
							if (bCreateWorldFile)
							{
								// calc extents
								double minX = 0, maxX = 0, minY = 0, maxY = 0, dCellX = 0, dCellY = 0;
								string newTab = _mapInfo.GetTablePath(newTable);

								Galrono.Grid.GetImageRego(newTab, CxImage.GetImageHeight(resImage), CxImage.GetImageWidth(resImage),
									ref minX, ref minY, ref maxX, ref maxY, ref dCellX, ref dCellY);
								_mapInfo.CreateWorldFile(strFilename, minX, maxY, dCellX, dCellY);
							}
							if (_progressCallback != null)
							{
								_progressCallback.SetText(Resource.StatusTransparencies);
								_progressCallback.Increment(1);
							}
							// Transparency is written into the table file while the table is
							// closed, then the table is reopened, and the name returned by
							// OpenTable replaces newTable.
							if (_transparentColor != Color.Transparent)
							{
								string tab = _mapInfo.GetTablePath(newTable);
								_mapInfo.CloseTable(newTable);
								_mapInfo.SetImageTabTransparentColor(tab, _transparentColor);
								newTable = _mapInfo.OpenTable(tab);
							}

							if (_imageTransparencyPercent != 0)
							{
								string tab = _mapInfo.GetTablePath(newTable);
								_mapInfo.CloseTable(newTable);
								_mapInfo.SetImageTabTransparentPercent(tab, _imageTransparencyPercent);
								newTable = _mapInfo.OpenTable(tab);
							}

							// The result of opening the map window becomes the overall result.
							bRetVal = _mapInfo.NewMapper(newTable);
						}
					}
				}
				else
					bRetVal = false;
			}
			catch (Exception ex)
			{
				_errorList.Add(ex.ToString());
				bRetVal = false;
			}
			finally
			{
				// Frees the working copy, which is also the processed result handle.
				if (workImage != IntPtr.Zero)
					CxImage.DeleteImage(workImage);
				_mapInfo.WorkerFinished();
			}
			return bRetVal;
		}
		/// <summary>
		/// Runs on the pool thread after CreateResult. It hides progress and adds a generic failure
		/// message on top of whatever CreateResult recorded.
		/// </summary>
		private void CreateResultFinished(IAsyncResult ar)
		{
			HideProgress();
			CreateResultDelegate d = (CreateResultDelegate)ar.AsyncState;
			bool bSuccess = d.EndInvoke(ar);

			if (!bSuccess)
				_errorList.Add(Resource.ErrorOpertaionNotPossible);
		}

		/// <summary>
		/// Fills one side of the polygon with the clip colour, within the given tolerance. For an
		/// outside clip it also crops to the polygon's pixel bounding box and records the matching
		/// map-coordinate bounds in _clipMBR.
		/// </summary>
		private IntPtr ApplyClip(IntPtr baseImage, PointF[] polyArray, bool bCreateNew)
		{
			_bUseClipMBR = false;
			if (baseImage == IntPtr.Zero)
				return IntPtr.Zero;

			if (noClipRadio.Checked)
				return baseImage;

			if (polyArray == null)
				return baseImage;

			// The local named cxImage hides the field of that name here; it is a pixel-space clone
			// of the map-coordinate polygon.
			PointF[] cxImage = (PointF[])polyArray.Clone();
 			if (ProjectClipPreviewToImageCoords(baseImage, ref cxImage, false))
			{
				double[] pXs, pYs;
				Point minPoint = new Point();
				Point maxPoint = new Point();
				bool bTransInside = clipInsideRadio.Checked;

				pXs = new double[cxImage.Length];
				pYs = new double[cxImage.Length];
				for (int i = 0; i < cxImage.Length; i++)
				{
					pXs[i] = cxImage[i].X;
					pYs[i] = cxImage[i].Y;
					if (i == 0)
					{
						minPoint.X = (int)cxImage[i].X;
						maxPoint.X = (int)cxImage[i].X;
						minPoint.Y = (int)cxImage[i].Y;
						maxPoint.Y = (int)cxImage[i].Y;
					}
					else
					{
						if (cxImage[i].X < minPoint.X)
							minPoint.X = (int)cxImage[i].X;
						else if (cxImage[i].X > maxPoint.X)
							maxPoint.X = (int)cxImage[i].X;
						if (cxImage[i].Y < minPoint.Y)
							minPoint.Y = (int)cxImage[i].Y;
						else if (cxImage[i].Y > maxPoint.Y)
							maxPoint.Y = (int)cxImage[i].Y;
					}
				}

				// Clamps the pixel box to the image. For example, a box (-20,10)-(530,300) on a
				// 500x400 image becomes (0,10)-(499,300).
				if (minPoint.X < 0)
					minPoint.X = 0;
				if (minPoint.Y < 0)
					minPoint.Y = 0;
				if (maxPoint.X > CxImage.GetImageWidth(baseImage) - 1)
					maxPoint.X = CxImage.GetImageWidth(baseImage) - 1;
				if (maxPoint.Y > CxImage.GetImageHeight(baseImage) - 1)
					maxPoint.Y = CxImage.GetImageHeight(baseImage) - 1;

				// going to ignore the return value, for no good reason
				BitmapFilter.Clip(baseImage, pXs, pYs, bTransInside, this.clipColorBtn.Color,
					Convert.ToDouble(toleranceText.Text), this._progressCallback);

				if (bTransInside == false && baseImage != IntPtr.Zero)
				{
					// crop image (the clip routine just fills the outside region with
					// a backgrouund color)
					CxImage.Crop(baseImage, minPoint.X + 1, minPoint.Y + 1, maxPoint.X + 1, maxPoint.Y + 1, IntPtr.Zero);

					// NOTE: because the preview image might be smaller than the MBR of the polygon, we need to ensure
					// the resulting image rego actually lies within the original image rego of the image. Otherwise
					// the data displayed in a map will be completely black. This would indicate that the preview image
					// is actually larger than the original image.
					PointF min = new PointF();
					PointF max = new PointF();
					
					// The map-coordinate bounds come from the _clipPreviewPoly field, not the
					// polyArray argument, and are then clamped to the image's own extents.
					min.X = this._clipPreviewPoly[0].X;
					min.Y = this._clipPreviewPoly[0].Y;
					max.X = this._clipPreviewPoly[0].X;
					max.Y = this._clipPreviewPoly[0].Y;

					for (int i = 1; i < _clipPreviewPoly.Length; i++)
					{
						if (_clipPreviewPoly[i].X < min.X)
							min.X = _clipPreviewPoly[i].X;
						else if (_clipPreviewPoly[i].X > max.X)
							max.X = _clipPreviewPoly[i].X;
						if (_clipPreviewPoly[i].Y < min.Y)
							min.Y = _clipPreviewPoly[i].Y;
						else if (_clipPreviewPoly[i].Y > max.Y)
							max.Y = _clipPreviewPoly[i].Y;
					}

					// Clamping keeps the new registration inside the source image's extents, as
					// the NOTE above explains.
					if (min.X < this._dMinX)
						min.X = (float)this._dMinX;
					if (min.Y < this._dMinY)
						min.Y = (float)this._dMinY;
					if (max.X > this._dMaxX)
						max.X = (float)this._dMaxX;
					if (max.Y > this._dMaxY)
						max.Y = (float)this._dMaxY;

					this._bUseClipMBR = true;
					this._clipMBR.X = min.X;
					this._clipMBR.Y = min.Y;
					this._clipMBR.Width = max.X-min.X;
					this._clipMBR.Height = max.Y-min.Y;
				
				}
			}
			return baseImage;
		}
		private void clipAgainstList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LoadClipObject();
		}
		/// <summary>
		/// Rebuilds _clipPreviewPoly from the current clip choice and refreshes the preview. It
		/// returns true only when a polygon was produced. Nothing happens unless an image is
		/// loaded, clipping is on and the clip page is the selected tab.
		/// </summary>
		private bool LoadClipObject()
		{
			bool bRetVal = false;
			if (cxImage == IntPtr.Zero)
				return bRetVal;

			if (noClipRadio.Checked)
			{
				// Turning clipping off also forgets any dragged rectangle.
				_previewClickStartPos = new Point(-1, -1);
				_previewClickEndPos = new Point(-1, -1);
				return bRetVal;
			}
			
			if (this.tabControl.SelectedTab != this.clipPage)
				return bRetVal;

			if (this.clipAgainstCustomRadio.Checked == true)
			{
				_errorProvider.SetError(this.clipAgainstList, "");
				_clipPreviewPoly = null;
                _warningProvider.SetError(this.clipAgainstCustomRadio, Resource.StatusDrawRect);
                // Only one of the two drag corners has to lie inside the preview box for the
                // rectangle to be used.
                if (this.previewPicture.ClientRectangle.Contains(this._previewClickStartPos) || 
                    this.previewPicture.ClientRectangle.Contains(this._previewClickEndPos))
				{
					// A closed five-point ring of the dragged rectangle in preview pixels. It is
					// converted to map coordinates against the resampled preview base's size.
					_clipPreviewPoly = new PointF[5];
					_clipPreviewPoly[0].X = _previewClickStartPos.X;
					_clipPreviewPoly[0].Y = _previewClickStartPos.Y;
					_clipPreviewPoly[1].X = _previewClickEndPos.X;
					_clipPreviewPoly[1].Y = _previewClickStartPos.Y;
					_clipPreviewPoly[2].X = _previewClickEndPos.X;
					_clipPreviewPoly[2].Y = _previewClickEndPos.Y;
					_clipPreviewPoly[3].X = _previewClickStartPos.X;
					_clipPreviewPoly[3].Y = _previewClickEndPos.Y;
					_clipPreviewPoly[4].X = _previewClickStartPos.X;
					_clipPreviewPoly[4].Y = _previewClickStartPos.Y;
					ProjectClipPreviewToImageCoords(cxImagePreviewOrig, ref _clipPreviewPoly, true); 
					bRetVal = true;
				}
				this.RecreatePreview(false); 
			}
			else
			{
                string strClipTable = (string)this.clipAgainstList.SelectedItem;
                _warningProvider.SetError(this.clipAgainstCustomRadio, "");
                if (strClipTable == "" || strClipTable == null)
                {
                    _errorProvider.SetError(this.clipAgainstList, Resource.ErrorNoClipObject);
                    return bRetVal;
                }

                _clipPreviewPoly = LoadClipObject(strClipTable, _strTable);
                // Fewer than three points cannot enclose an area, so such a result is reported as
                // not loadable.
                if (_clipPreviewPoly == null || _clipPreviewPoly.Length < 3)
                    _errorProvider.SetError(this.clipAgainstList, Resource.ErrorCantLoadClipObject);
                else
                {
                    _errorProvider.SetError(this.clipAgainstList, "");
                    RecreatePreview(false);
                    bRetVal = true;
                }
			}
			
            previewPicture.Invalidate(); 
			return bRetVal;
		}
		/// <summary>
		/// Collects the vertices of up to 50 rows of strClipTable, in the coordinate system of
		/// sourceImageTable, into one point array. Points from several objects are concatenated
		/// into a single sequence. It returns null when no points were read.
		/// </summary>
		private PointF[] LoadClipObject(string strClipTable, string sourceImageTable)
		{
			string objName = "_clipObj";
			double[] pXs, pYs;
            System.Collections.ArrayList	pts = new System.Collections.ArrayList();

            // This literal entry in the clip list stands for the host's current selection.
            if (strClipTable == @"* Selection *")
                strClipTable = _mapInfo.GetSelectionName();
            
            // Makes the host return object points in the image table's coordinate system, so they
            // match the extents used for projection.
            _mapInfo.SetCoordSysTable(sourceImageTable);

			int count = _mapInfo.GetTableRowCount(strClipTable);
			if (count > 50)
				count = 50;

			for (int i = 0; i < count; i++)
			{
				if (_mapInfo.SetTableCurrentRec(strClipTable, i))
				{
					_mapInfo.LoadObject(objName, strClipTable, false);
					if (_mapInfo.GetObjectPoints(objName, out pXs, out pYs) > 0)
					{
						for (int j = 0; j < pXs.Length; j++)
							pts.Add(new PointF((float)pXs[j], (float)pYs[j]));
					}
				}
			}

			if (pts.Count == 0)
				return null;
			return (PointF[])pts.ToArray(typeof(PointF));
		}
		/// <summary>
		/// Maps points between map coordinates and the pixel grid of image, using the cached
		/// extents. invert=false goes from map to pixel and true from pixel to map. The form's
		/// Graphics serves only to hold the matrix, and the method returns true in every case.
		/// </summary>
		private bool ProjectClipPreviewToImageCoords(IntPtr image, ref PointF[] clipPoly, bool invert)
		{
			using (Graphics g = this.CreateGraphics())
			{
				g.ResetTransform();
				// Example with extents X 1000–2000, Y 5000–5500 on a 500x250 image: both scales
				// are 0.5. Map (1500,5250) becomes (250,125), and the top-left map corner
				// (1000,5500) becomes pixel (0,0) after the flip and the shift by the height.
				g.TranslateTransform((float)-_dMinX, (float)-_dMinY, System.Drawing.Drawing2D.MatrixOrder.Append);
				float scaleX = 1 / (float)((_dMaxX - _dMinX) / CxImage.GetImageWidth(image));
				float scaleY = 1 / (float)((_dMaxY - _dMinY) / CxImage.GetImageHeight(image));
				g.ScaleTransform(scaleX, scaleY, System.Drawing.Drawing2D.MatrixOrder.Append);
				g.ScaleTransform(1, -1, System.Drawing.Drawing2D.MatrixOrder.Append);
				g.TranslateTransform(0, CxImage.GetImageHeight(image), System.Drawing.Drawing2D.MatrixOrder.Append);
				if (invert)
					g.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.World, System.Drawing.Drawing2D.CoordinateSpace.Device, clipPoly);
				else
					g.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, clipPoly);
				g.ResetTransform();
			}
			return true;
		}
		/// <summary>
		/// Outlines clipPoly in red straight onto the preview's surface. Since this is not done in
		/// Paint, the next repaint erases it.
		/// </summary>
		private void DrawClipPreview(PointF[] clipPoly)
		{
			string tableName = (string)clipAgainstList.SelectedItem;
			if (this._clipPreviewPoly == null || this._clipPreviewPoly.Length < 3)
				return;
			using (Graphics g = this.previewPicture.CreateGraphics())
			{
				Pen pen = new Pen(Color.Red, 1);
				g.DrawPolygon(pen, clipPoly);
			}
		}

		/// <summary>
		/// Enables the clip option groups only while clipping is on, then rebuilds or clears the
		/// clip polygon.
		/// </summary>
		private void noClipRadio_CheckedChanged(object sender, EventArgs e)
		{
			RecreatePreview(false);
			this.clipAgainstGroup.Enabled = !this.noClipRadio.Checked;
			this.clipOutputGroup.Enabled = !this.noClipRadio.Checked;
			LoadClipObject();
		}

		private void clipOutsideRadio_CheckedChanged(object sender, EventArgs e)
		{
			RecreatePreview(false);
		}

		private void clipInsideRadio_CheckedChanged(object sender, EventArgs e)
		{
			RecreatePreview(false);
		}

		/// <summary>
		/// The clip fill colour is the shared transparent colour, so changing it also changes
		/// rotation background and saved transparency.
		/// </summary>
		private void clipColorBtn_Changed(object sender, EventArgs e)
		{
			SetTransparentColor(this.clipColorBtn.Color);
			RecreatePreview(false);
		}

		/// <summary>
		/// Accepts any double, re-rendering only when the text parses.
		/// </summary>
		private void toleranceText_Validating(object sender, CancelEventArgs e)
		{
			try { Convert.ToDouble(this.toleranceText.Text); }
			catch { e.Cancel = true; }

			if (!e.Cancel)
				this.RecreatePreview(false); 
		}

		/// <summary>
		/// Empty handlers that the designer wires to minYText.TextChanged and label18.Click.
		/// Removing them also requires removing that wiring in InitializeComponent.
		/// </summary>
		private void textBox5_TextChanged(object sender, EventArgs e)
		{

		}

		private void label18_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Quality applies only to JPEG output. For any other format the controls are disabled and
		/// the value reset to 100.
		/// </summary>
		private void saveAsFormatList_SelectedIndexChanged(object sender, EventArgs e)
		{
			string fmt = (string)saveAsFormatList.SelectedItem; 

			if (fmt == null || fmt == "")
				return;

			bool bEnable = false;
			if (fmt == ".jpg" || fmt == ".jpeg")
				bEnable = true;
			qualityLabel.Enabled = bEnable;
			qualityBar.Enabled = bEnable;
			qualityText.Enabled = bEnable;
			if (!bEnable)
				qualityBar.Value = 100;
		}
		/// <summary>
		/// Linear search of the installed GDI+ encoders by MIME type. It returns null when none
		/// matches.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; ++j)
			{
				if (encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}
		/// <summary>
		/// Same search keyed on the encoder's format GUID.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfoFromGuid(Guid imageFormat)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; ++j)
			{
				if (encoders[j].FormatID == imageFormat)
					return encoders[j];
			}
			return null;
		}

		/// <summary>
		/// Unlike IsValidTextBoxEntry, this accepts only whole numbers, so decimal text is rejected
		/// here.
		/// </summary>
		private void qualityText_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				int quality = Convert.ToInt32(qualityText.Text);
				if (quality < qualityBar.Minimum || quality > qualityBar.Maximum)
				{
					AlertUser(string.Format(Resource.ErrorEnterValueBetween_0_1, qualityBar.Minimum, qualityBar.Maximum));
					e.Cancel = true;
				}
				else
					qualityBar.Value = quality;
			}
			catch
			{
				e.Cancel = true;
			}
		}

		private void qualityBar_ValueChanged(object sender, EventArgs e)
		{
			qualityText.Text = qualityBar.Value.ToString();
		}

		/// <summary>
		/// Appends the clicked filter to filterOrder as "&lt;button text&gt; (&lt;initial
		/// value&gt;)". The edge filters without a parameter get no suffix, so their value parses
		/// as -1. The same filter may be added repeatedly and is then applied once per entry.
		/// </summary>
		private void filterBtn_Click(object sender, EventArgs e)
		{
			int value = -1;

			string strFilterNo = ((Button)sender).Text;

			if (strFilterNo == this.smoothBtn.Text)
				value = 1;
			else if (strFilterNo == this.sharpenBtn.Text)
				value = 11;
			else if (strFilterNo == this.blurBtn.Text)
				value = 4;
			else if (strFilterNo == this.sobelBtn.Text)
				value = 100;
			else if (strFilterNo == this.prewittBtn.Text)
				value = 100;
			else if (strFilterNo == this.kirshBtn.Text)
				value = 100;
			else if (strFilterNo == meanRemoveBtn.Text)
				value = 9;

			int nIndex;
			if (value >= 0)
				nIndex = this.filterOrder.Items.Add(string.Format("{0} ({1})", ((Button)sender).Text, value));
			else
				nIndex = this.filterOrder.Items.Add(((Button)sender).Text);

			this.filterOrder.SelectedIndex = nIndex;
			this.AutoApplyEnhancements();
		}

		/// <summary>
		/// Moves the selected entry up one place and keeps it selected. The top entry stays where
		/// it is.
		/// </summary>
		private void moveUpBtn_Click(object sender, EventArgs e)
		{
			if (filterOrder.SelectedIndex >= 0)
			{
				object item = filterOrder.SelectedItem;
				int index = filterOrder.SelectedIndex;
				if (index > 0)
				{
					filterOrder.Items.RemoveAt(index);
					filterOrder.Items.Insert(index - 1, item);
					filterOrder.SelectedIndex = index - 1;
					AutoApplyEnhancements();
				}
			}
			else
				AlertUser(Resource.SelectFilter);
		}

		private void moveDownBtn_Click(object sender, EventArgs e)
		{
			if (filterOrder.SelectedIndex >= 0)
			{
				object item = filterOrder.SelectedItem;
				int index = filterOrder.SelectedIndex;
				if (index < filterOrder.Items.Count - 1)
				{
					filterOrder.Items.RemoveAt(index);
					filterOrder.Items.Insert(index + 1, item);
					filterOrder.SelectedIndex = index + 1;
					AutoApplyEnhancements();
				}
			}
			else
				AlertUser(Resource.SelectFilter);
		}

		/// <summary>
		/// After a delete, the selection moves to the entry that slid into the same index, or
		/// clears if the last entry was removed.
		/// </summary>
		private void delFilterBtn_Click(object sender, EventArgs e)
		{
			int index = filterOrder.SelectedIndex;
			if (index >= 0)
			{
				filterOrder.Items.RemoveAt(index);
				if (filterOrder.Items.Count > index)
					filterOrder.SelectedIndex = index;

				AutoApplyEnhancements();
			}
			else
				AlertUser(Resource.SelectFilter);
		}
		/// <summary>
		/// Reads the number in parentheses. "Blur (4)" splits into "Blur ", "4" and "" and gives 4,
		/// while a label without '(' gives -1.
		/// </summary>
		private int GetFilterOptionValue(string strFilterLabel)
		{
			int nVal = strFilterLabel.IndexOf("(");
			int nRetVal = -1;
			if (nVal >= 0)
			{
				string[] parts = strFilterLabel.Split(new char[] { '(', ')' });
				if (parts.Length > 2)
					nRetVal = Convert.ToInt32(parts[1]);
			}
			return nRetVal;
		}
		/// <summary>
		/// Replaces or adds the parenthesised value. "Blur (4)" with 7 becomes "Blur (7)", keeping
		/// the space that stays on parts[0]; a label without a value also becomes "&lt;label&gt;
		/// (7)".
		/// </summary>
		private string SetFilterOptionValue(string strFilterLabel, int nValue)
		{
			int nVal = strFilterLabel.IndexOf("(");
			string retVal;
			if (nVal >= 0)
			{
				string[] parts = strFilterLabel.Split(new char[] { '(', ')' });
				if (parts.Length > 2)
					retVal = string.Format("{0}({1})", parts[0], nValue);
				else
					retVal = string.Format("{0} ({1})", strFilterLabel, nValue);
			}
			else
				retVal = string.Format("{0} ({1})", strFilterLabel, nValue);
			return retVal;
		}
		/// <summary>
		/// Configures the option bar for the selected filter: weight 0–20, threshold 0–255, or
		/// disabled for the edge filters without a parameter. Minimum and Maximum are set before
		/// Value so the stored value fits the new range.
		/// </summary>
		private void filterOrder_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_bInValueChanged)
				return;

			if (filterOrder.SelectedIndex >= 0)
			{
				string item = (string)filterOrder.SelectedItem;

				optionLabel.Enabled = true;
				optionBar.Enabled = true;

				if (item.IndexOf(smoothBtn.Text) == 0 || item.IndexOf(sharpenBtn.Text) == 0 ||
					item.IndexOf(blurBtn.Text) == 0 || item.IndexOf(meanRemoveBtn.Text) == 0)
				{
					_strOptionName = Resource.FilterWeight;
					optionBar.Minimum = 0;
					optionBar.Maximum = 20;
					optionBar.SmallChange = 1;
					optionBar.TickFrequency = 1;
					optionBar.Value = GetFilterOptionValue(item);
				}
				else if (item.IndexOf(vertEdgeBtn.Text) == 0 || item.IndexOf(horizEdgeBtn.Text) == 0 ||
					item.IndexOf(quickEdgeBtn.Text) == 0)
				{
					_strOptionName = Resource.FilterNoOption;
					optionLabel.Enabled = false;
					optionBar.Enabled = false;
				}
				else if (item.IndexOf(sobelBtn.Text) == 0 || item.IndexOf(prewittBtn.Text) == 0 ||
					item.IndexOf(kirshBtn.Text) == 0)
				{
					_strOptionName = Resource.FilterThreshold;
					optionBar.Minimum = 0;
					optionBar.Maximum = 255;
					optionBar.SmallChange = 10;
					optionBar.TickFrequency = 25;
					optionBar.Value = GetFilterOptionValue(item);
				}

				optionLabel.Text = string.Format("{0} {1}", item, _strOptionName);
			}
			else
			{
				optionLabel.Text = Resource.FilterNoOptionText;
				optionLabel.Enabled = false;
				optionBar.Enabled = false;
			}
		}

		/// <summary>
		/// Writes the bar value back into the selected label so ApplyFilters picks it up. The guard
		/// flag is set around the item replacement.
		/// </summary>
		private void optionBar_ValueChanged(object sender, EventArgs e)
		{
			_bInValueChanged = true;
			int sel = filterOrder.SelectedIndex;
			if (sel >= 0)
			{
				string strItem = SetFilterOptionValue((string)filterOrder.SelectedItem, optionBar.Value);
				filterOrder.Items[sel] = strItem;
				optionLabel.Text = string.Format("{0} {1}", strItem, _strOptionName);
				AutoApplyEnhancements();
			}
			_bInValueChanged = false;
		}

		private void optionBar_Scroll(object sender, EventArgs e)
		{
		}
		private void rotateText_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, rotateBar))
				e.Cancel = true;
		}

		/// <summary>
		/// Uses ValueChanged rather than Scroll, so the fixed-angle radios that assign Value
		/// programmatically also update the text and the preview.
		/// </summary>
		private void rotateBar_ValueChanged(object sender, EventArgs e)
		{
			rotateText.Text = ((TrackBar)sender).Value.ToString();
			AutoApplyEnhancements();
		}

		/// <summary>
		/// A changed quality value also passes through AutoApplyEnhancements, re-rendering the
		/// preview when auto apply is on.
		/// </summary>
		private void qualityText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, qualityBar);
		}

		private void toleranceText_TextChanged(object sender, EventArgs e)
		{
			bool bValid = true;
			try { Convert.ToDouble(this.toleranceText.Text); }
			catch { bValid = false; }

			if (bValid)
				this.RecreatePreview(false); 
		}

		private void rotateText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, rotateBar);
		}

		private void cRedText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, cRedBar);
		}

		private void cGreenText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, cGreenBar);
		}

		private void cBlueText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, cBlueBar);
		}

		private void gRedText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, gRedBar);
		}

		private void gGreenText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, gGreenBar);
		}

		private void gBlueText_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, gBlueBar);
		}

		/// <summary>
		/// Runs on every activation. With tables already chosen, it drops names the host no longer
		/// has open and rewrites the list. Otherwise it proposes an image table, preferring one
		/// shown in the front window, excluding grid and .ecw tables, and falling back to the first
		/// eligible table found.
		/// </summary>
		private void ImageToolsForm_Activated(object sender, EventArgs e)
		{
			if (_mapInfo == null)
				return;

			string[] tables = _mapInfo.GetTableArray();

			List<string> listTables = new List<string>();
			if (!string.IsNullOrEmpty(_strTable))
			{
				string[] strAlreadySaved = _strTable.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < strAlreadySaved.Length; i++)
				{
					for (int j = 0; j < tables.Length; j++)
					{
						if (strAlreadySaved[i] == tables[j])
						{
							listTables.Add(strAlreadySaved[i]);
							break;
						}
					}
				}
				// An unchanged single name returns early in textboxImageList_TextChanged, so
				// reactivation does not reload the image.
				textboxImageList.Text = string.Join("|", listTables.ToArray());
				return;
			}
			int window = _mapInfo.GetFrontWindowID();
			string strImage = string.Empty;
			if (window != 0)
			{
				foreach (string tab in tables)
				{
					if (_mapInfo.GetTableType(tab) == TableType.Image && !_mapInfo.IsGridTable(tab) &&
						Path.GetExtension(_mapInfo.GetTableImageFile(tab, true).ToLower()) != ".ecw")
					{
						if (string.IsNullOrEmpty(strImage))
							strImage = tab;
						if (_mapInfo.IsTableInWindowID(tab, window))
						{
							// Setting the text makes textboxImageList_TextChanged store _strTable,
							// so the fallback below no longer applies.
							textboxImageList.Text = tab;
							break;
						}
					}
				}
			}
			if (string.IsNullOrEmpty(_strTable))
				textboxImageList.Text = strImage;
		}

		/// <summary>
		/// Opens the help topic matching the current page. Unlisted pages use the last topic id.
		/// </summary>
		private void helpBtn_Click(object sender, System.EventArgs e)
		{
			string strKeySub;
			if (tabControl.SelectedTab == propertiesPage)
				strKeySub = "601017";
			else if (tabControl.SelectedTab == enhancePage)
				strKeySub = "601018";
			else if (tabControl.SelectedTab == filterPage)
				strKeySub = "601019";
			else if (tabControl.SelectedTab == clipPage)
				strKeySub = "601020";
			else if (tabControl.SelectedTab == rotatePage)
				strKeySub = "601021";
            else if (tabControl.SelectedTab == tabPageModify)
                strKeySub = "601023";
			else
				strKeySub = "601022";

			Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, strKeySub); 
		}
		/// <summary>
		/// Maps a file extension, case-insensitively, to the CxImage format code. Unsupported
		/// extensions, including an empty one, return 0, which callers treat as unsupported.
		/// </summary>
		private int FindType(string ext)
		{
			int type = 0;

			ext = ext.ToLower();
			if (ext == ".bmp")
				type = (int)GalronoTIFFTypes.BMP;
			else if (ext == ".gif")
				type = (int)GalronoTIFFTypes.GIF;
			else if (ext == ".jpg" || ext == ".jpeg")
				type = (int)GalronoTIFFTypes.JPG;
			else if (ext == ".png")
				type = (int)GalronoTIFFTypes.PNG;
			else if (ext == ".ico")
				type = (int)GalronoTIFFTypes.ICO;
			else if (ext == ".tiff" || ext == ".tif")
				type = (int)GalronoTIFFTypes.TIFF;
			else if (ext == ".tga")
				type = (int)GalronoTIFFTypes.TGA;
			else if (ext == ".pcx")
				type = (int)GalronoTIFFTypes.PCX;
			else if (ext == ".wbmp")
				type = (int)GalronoTIFFTypes.WBMP;
			else if (ext == ".wmf" || ext == ".emf")
				type = (int)GalronoTIFFTypes.WMF;
			else if (ext == ".jp2" || ext == ".j2k")
				type = (int)GalronoTIFFTypes.JP2;
			else if (ext == ".jpc" || ext == ".j2c")
				type = (int)GalronoTIFFTypes.JPC;
			else if (ext == ".pgx")
				type = (int)GalronoTIFFTypes.PGX;
			else if (ext == ".pnm" || ext == ".pgm" || ext == ".ppm")
				type = (int)GalronoTIFFTypes.PNM;
			else if (ext == ".ras")
				type = (int)GalronoTIFFTypes.RAS;
			else
				type = 0;

			return type;
		}
		/// <summary>
		/// CheckedChanged fires for the radio being unchecked and for the one being checked, so
		/// this runs twice per switch; the last run sees the final state. Custom leaves the bar
		/// where it was and enables manual entry.
		/// </summary>
		private void rotateRadio_CheckedChanged(object sender, EventArgs e)
		{
			rotationLabel.Enabled = rotateCustomRadio.Checked;
			rotateBar.Enabled = rotateCustomRadio.Checked;
			rotateText.Enabled = rotateCustomRadio.Checked;
			colorButtonRotationBackground.Enabled = rotateCustomRadio.Checked;
			labelRotationBackground.Enabled = rotateCustomRadio.Checked;

			if (rotate0Radio.Checked)
				rotateBar.Value = 0;
			else if (rotate90Radio.Checked)
				rotateBar.Value = 90;
			else if (rotate180Radio.Checked)
				rotateBar.Value = 180;
			else if (rotate270Radio.Checked)
				rotateBar.Value = 270;
		}
		private void clipAgainstTableRadio_CheckedChanged(object sender, EventArgs e)
		{
			clipAgainstList.Enabled = clipAgainstTableRadio.Checked;
			LoadClipObject();
		}
		/// <summary>
		/// In picking mode a click ends picking and commits the colour tracked during MouseMove.
		/// Otherwise a left press starts a custom clip rectangle, which is refused while a rotation
		/// is set because the projection does not account for rotation.
		/// </summary>
		private void previewPicture_MouseDown(object sender, MouseEventArgs e)
		{
			if (_pickColor)
			{
				SetColorPicking(false);
				SetTransparentColor(colorButtonTransparentColor.Color);
				AutoApplyEnhancements();
				return;
			}
			if (e.Button == MouseButtons.Left && this.clipAgainstCustomRadio.Checked == true)
			{
				float val;
				if (!float.TryParse(rotateText.Text, out val))
					val = 0;
				if (val != 0)
				{
					AlertUser(Resource.ErrorSelectAfterRotate);
					return;
				}

				this._previewClickStartPos.X = e.X;
				this._previewClickStartPos.Y = e.Y;
				this._bDrawSelectRect = true;
				this.previewPicture.Capture = true;
			}
		}

		/// <summary>
		/// In picking mode this reads the screen pixel under the cursor into the transparency
		/// button. During a custom-clip drag it tracks the end corner and repaints the rubber band.
		/// </summary>
		private void previewPicture_MouseMove(object sender, MouseEventArgs e)
		{
			if (_pickColor)
			{
				using (Graphics g = previewPicture.CreateGraphics())
				{
					IntPtr hdc = g.GetHdc();
					Color pixel = System.Drawing.ColorTranslator.FromWin32(GetPixel(hdc, e.X, e.Y));
					g.ReleaseHdc(hdc);
					this.colorButtonTransparentColor.Color = pixel;
				}
				this.colorButtonTransparentColor.Refresh();
				return;
			}

			if (e.Button == MouseButtons.Left && this.clipAgainstCustomRadio.Checked == true)
			{
				this._previewClickEndPos.X = e.X;
				this._previewClickEndPos.Y = e.Y;
				this.previewPicture.Invalidate();
			}
		}

		/// <summary>
		/// Normalises a drag made up or left into a positive rectangle. For example, start (50,40)
		/// and end (10,70) give X 10, width 40, Y 40, height 30.
		/// </summary>
		private void previewPicture_Paint(object sender, PaintEventArgs e)
		{
			if (_bDrawSelectRect == true)
			{
				Rectangle r = new Rectangle(_previewClickStartPos.X,
					_previewClickStartPos.Y,
					_previewClickEndPos.X - _previewClickStartPos.X,
					_previewClickEndPos.Y - _previewClickStartPos.Y);
				if (r.Width < 0)
				{
					r.X += r.Width;
					r.Width = -r.Width;
				}
				if (r.Height < 0)
				{
					r.Y += r.Height;
					r.Height = -r.Height;
				}
				e.Graphics.DrawRectangle(Pens.Black, r);
			}
		}

		/// <summary>
		/// Ends the drag, releases mouse capture and turns the rectangle into the clip polygon.
		/// </summary>
		private void previewPicture_MouseUp(object sender, MouseEventArgs e)
		{
			if (_bDrawSelectRect)
			{
				this._bDrawSelectRect = false;
				this.previewPicture.Capture = false;
				this.LoadClipObject();
			}
		}

		/// <summary>
		/// Writes a world file for the chosen image, or for each image in batch mode, from its
		/// registration at its original pixel size. The single-image path warns before replacing an
		/// existing world file.
		/// </summary>
		private void buttonCreateWorld_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(_strTable))
				return;

			if (_strTable.IndexOf('|') == -1)
			{
				// calc extents
				double minX = 0, maxX = 0, minY = 0, maxY = 0, dCellX = 0, dCellY = 0;
				string imageTab = _mapInfo.GetTablePath(this._strTable);
				string imageFile = _mapInfo.GetTableImageFile(this._strTable, true);
				if (Galrono.Grid.GetImageRego(imageTab, this._origImageHeight, this._origImageWidth,
					ref minX, ref minY, ref maxX, ref maxY, ref dCellX, ref dCellY) == 0)
				{
					AlertUser(Resource.ErrorSavingWorldFile);
					return;
				}
				string ext = Path.GetExtension(imageFile);
				// The world-file extension is the first and last letters of the image extension
				// plus "w". For example, ".tif" gives ".tfw" and ".jpeg" gives ".jgw".
				string worldFile = Path.Combine(Path.GetDirectoryName(imageFile), string.Format("{0}.{1}{2}w", Path.GetFileNameWithoutExtension(imageFile), ext[1], ext[ext.Length - 1]));
				if (File.Exists(worldFile))
				{
					if (AlertUser(Resource.WarningWorldFileExists, MessageBoxButtons.OKCancel) != DialogResult.OK)
						return;
				}

				if (_mapInfo.CreateWorldFile(imageFile, minX, maxY, dCellX, dCellY))
					AlertUser(Resource.AlertWorldFileCreated);
			}
			else
			{
				// need a list to track erro
				_errorList = new List<string>();
				// calc extents
				double minX = 0, maxX = 0, minY = 0, maxY = 0, dCellX = 0, dCellY = 0;
				string[] files = _strTable.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < files.Length; i++)
				{
					try
					{
						string imageFile = _mapInfo.GetTableImageFile(files[i], true);
						// Each image is loaded only to learn its pixel size, which replaces
						// cxImage with that image.
						if (this.LoadImage(imageFile))
						{
							minX = 0; maxX = 0; minY = 0; maxY = 0; dCellX = 0; dCellY = 0;
							string imageTab = _mapInfo.GetTablePath(files[i]);
							string addMe = this._mapInfo.GetTableImageFile(files[i], true);
							if (Galrono.Grid.GetImageRego(imageTab, this._origImageHeight, this._origImageWidth,
								ref minX, ref minY, ref maxX, ref maxY, ref dCellX, ref dCellY) == 0)
								_errorList.Add(Resource.ErrorSavingWorldFile);
							else
							{
								string ext = Path.GetExtension(addMe);
								// rename worldfile accordingly to the image format for ArcGIS support
								string worldFile = Path.Combine(Path.GetDirectoryName(addMe), string.Format("{0}.{1}{2}w", Path.GetFileNameWithoutExtension(addMe), ext[1], ext[ext.Length - 1]));

								_mapInfo.CreateWorldFile(addMe, minX, maxY, dCellX, dCellY);
							}
						}
						else
							_errorList.Add(_lastImageError);
					}
					catch (Exception ex)
					{
						_errorList.Add(ex.ToString());
					}
					
				}
				if (_errorList.Count == 0)
					AlertUser(Resource.AlertMultipleWorldFileCreated);
				else
				{
					AlertUser(string.Join(Environment.NewLine, _errorList.ToArray()));
					_errorList.Clear();
				}

			}
		}

		/// <summary>
		/// The text change flows into IsValidTextBoxEntry, which finds the bar already equal and
		/// skips rendering.
		/// </summary>
		private void trackBarTransparency_ValueChanged(object sender, EventArgs e)
		{
			this.textBoxTransparency.Text = ((TrackBar)sender).Value.ToString();
		}

		private void textBoxTransparency_TextChanged(object sender, EventArgs e)
		{
			IsValidTextBoxEntry((TextBox)sender, trackBarTransparency);
		}

		private void textBoxTransparency_Validating(object sender, CancelEventArgs e)
		{
			if (!IsValidTextBoxEntry((TextBox)sender, trackBarTransparency))
				e.Cancel = true;
		}

		/// <summary>
		/// Both colour buttons route through SetTransparentColor so all colour consumers stay in
		/// step.
		/// </summary>
		private void colorButtonTransparentColor_Changed(object sender, EventArgs e)
		{
			SetTransparentColor(colorButtonTransparentColor.Color);
			AutoApplyEnhancements();
		}

		private void colorButtonRotationBackground_Changed(object sender, EventArgs e)
		{
			SetTransparentColor(colorButtonRotationBackground.Color);
			AutoApplyEnhancements();
		}

		/// <summary>
		/// pickColorBtn has AutoCheck off, so its checked state is set only here.
		/// </summary>
		private void SetColorPicking(bool pick)
		{
			this._pickColor = pick;
			this.pickColorBtn.Checked = pick;
		}
		private void pickColorBtn_Click(object sender, EventArgs e)
		{
			SetColorPicking(!pickColorBtn.Checked);
		}

        /// <summary>
        /// Releases all three native images. Each handle is zeroed so later code sees them as gone.
        /// </summary>
        private void ImageToolsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (cxImage != IntPtr.Zero)
		    {
			    CxImage.DeleteImage(cxImage);
			    cxImage = IntPtr.Zero;
		    }
		    if (cxImagePreview != IntPtr.Zero)
		    {
			    CxImage.DeleteImage(cxImagePreview);
			    cxImagePreview = IntPtr.Zero;
		    }
		    if (cxImagePreviewOrig != IntPtr.Zero)
		    {
			    CxImage.DeleteImage(cxImagePreviewOrig);
			    cxImagePreviewOrig = IntPtr.Zero;
		    }
        }

		/// <summary>
		/// Round-trips the '|'-joined list through a modal picker. A confirmed change raises
		/// textboxImageList_TextChanged, and the picker is disposed explicitly because a form shown
		/// with ShowDialog is not disposed when it closes.
		/// </summary>
		private void buttonSelect_Click(object sender, EventArgs e)
		{
			SelectImagesForm frm = new SelectImagesForm();
			frm.MapInfo = this._mapInfo;
			frm.SelectedImages = this.textboxImageList.Text;

			if (frm.ShowDialog(this) == DialogResult.OK)
				this.textboxImageList.Text = frm.SelectedImages;

			frm.Dispose();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes designer components only on explicit disposal. The native image handles are
			// freed in FormClosed instead.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageToolsForm));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.propertiesPage = new System.Windows.Forms.TabPage();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.coordSysText = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.minYText = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.minXText = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.maxYText = new System.Windows.Forms.TextBox();
			this.maxXText = new System.Windows.Forms.TextBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.detailsList = new System.Windows.Forms.ListBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.textBoxSizeInMemory = new System.Windows.Forms.TextBox();
			this.label24 = new System.Windows.Forms.Label();
			this.sizeOnDiskText = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.totalPixelsText = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.ySizeText = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.xSizeText = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.formatLabel = new System.Windows.Forms.Label();
			this.formatText = new System.Windows.Forms.TextBox();
			this.enhancePage = new System.Windows.Forms.TabPage();
			this.adjustGroup = new System.Windows.Forms.GroupBox();
			this.greyScaleCheck = new System.Windows.Forms.CheckBox();
			this.brightnessText = new System.Windows.Forms.TextBox();
			this.brightnessBar = new System.Windows.Forms.TrackBar();
			this.label2 = new System.Windows.Forms.Label();
			this.contrastText = new System.Windows.Forms.TextBox();
			this.contrastBar = new System.Windows.Forms.TrackBar();
			this.contrastLabel = new System.Windows.Forms.Label();
			this.invertCheck = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cBlueText = new System.Windows.Forms.TextBox();
			this.cBlueBar = new System.Windows.Forms.TrackBar();
			this.label4 = new System.Windows.Forms.Label();
			this.cGreenText = new System.Windows.Forms.TextBox();
			this.cGreenBar = new System.Windows.Forms.TrackBar();
			this.label3 = new System.Windows.Forms.Label();
			this.cRedText = new System.Windows.Forms.TextBox();
			this.cRedBar = new System.Windows.Forms.TrackBar();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.gBlueText = new System.Windows.Forms.TextBox();
			this.gBlueBar = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this.gGreenText = new System.Windows.Forms.TextBox();
			this.gGreenBar = new System.Windows.Forms.TrackBar();
			this.label6 = new System.Windows.Forms.Label();
			this.gRedText = new System.Windows.Forms.TextBox();
			this.gRedBar = new System.Windows.Forms.TrackBar();
			this.label7 = new System.Windows.Forms.Label();
			this.filterPage = new System.Windows.Forms.TabPage();
			this.groupBox10 = new System.Windows.Forms.GroupBox();
			this.meanRemoveBtn = new System.Windows.Forms.Button();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.smoothBtn = new System.Windows.Forms.Button();
			this.sharpenBtn = new System.Windows.Forms.Button();
			this.blurBtn = new System.Windows.Forms.Button();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.horizEdgeBtn = new System.Windows.Forms.Button();
			this.quickEdgeBtn = new System.Windows.Forms.Button();
			this.vertEdgeBtn = new System.Windows.Forms.Button();
			this.sobelBtn = new System.Windows.Forms.Button();
			this.prewittBtn = new System.Windows.Forms.Button();
			this.kirshBtn = new System.Windows.Forms.Button();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.optionLabel = new System.Windows.Forms.Label();
			this.optionBar = new System.Windows.Forms.TrackBar();
			this.delFilterBtn = new System.Windows.Forms.Button();
			this.moveDownBtn = new System.Windows.Forms.Button();
			this.moveUpBtn = new System.Windows.Forms.Button();
			this.filterOrder = new System.Windows.Forms.ListBox();
			this.clipPage = new System.Windows.Forms.TabPage();
			this.groupBox12 = new System.Windows.Forms.GroupBox();
			this.noClipRadio = new System.Windows.Forms.RadioButton();
			this.clipInsideRadio = new System.Windows.Forms.RadioButton();
			this.clipOutsideRadio = new System.Windows.Forms.RadioButton();
			this.clipOutputGroup = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.toleranceText = new System.Windows.Forms.TextBox();
			this.clipColorBtn = new Galrono.Windows.Forms.ColorButton();
			this.clipAgainstGroup = new System.Windows.Forms.GroupBox();
			this.clipAgainstCustomRadio = new System.Windows.Forms.RadioButton();
			this.clipAgainstList = new System.Windows.Forms.ComboBox();
			this.clipAgainstTableRadio = new System.Windows.Forms.RadioButton();
			this.rotatePage = new System.Windows.Forms.TabPage();
			this.groupBox13 = new System.Windows.Forms.GroupBox();
			this.labelRotationBackground = new System.Windows.Forms.Label();
			this.colorButtonRotationBackground = new Galrono.Windows.Forms.ColorButton();
			this.rotate270Radio = new System.Windows.Forms.RadioButton();
			this.rotate0Radio = new System.Windows.Forms.RadioButton();
			this.rotationLabel = new System.Windows.Forms.Label();
			this.rotateCustomRadio = new System.Windows.Forms.RadioButton();
			this.rotateBar = new System.Windows.Forms.TrackBar();
			this.rotate90Radio = new System.Windows.Forms.RadioButton();
			this.rotateText = new System.Windows.Forms.TextBox();
			this.rotate180Radio = new System.Windows.Forms.RadioButton();
			this.convertPage = new System.Windows.Forms.TabPage();
			this.buttonCreateWorld = new System.Windows.Forms.Button();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.checkBoxCreateWorldFile = new System.Windows.Forms.CheckBox();
			this.label20 = new System.Windows.Forms.Label();
			this.qualityText = new System.Windows.Forms.TextBox();
			this.qualityBar = new System.Windows.Forms.TrackBar();
			this.qualityLabel = new System.Windows.Forms.Label();
			this.saveAsFormatList = new System.Windows.Forms.ComboBox();
			this.label16 = new System.Windows.Forms.Label();
			this.tabPageModify = new System.Windows.Forms.TabPage();
			this.groupBox11 = new System.Windows.Forms.GroupBox();
			this.pickColorBtn = new System.Windows.Forms.CheckBox();
			this.label8 = new System.Windows.Forms.Label();
			this.colorButtonTransparentColor = new Galrono.Windows.Forms.ColorButton();
			this.transparencyGroup = new System.Windows.Forms.GroupBox();
			this.label23 = new System.Windows.Forms.Label();
			this.textBoxTransparency = new System.Windows.Forms.TextBox();
			this.trackBarTransparency = new System.Windows.Forms.TrackBar();
			this.label21 = new System.Windows.Forms.Label();
			this.transLabel2 = new System.Windows.Forms.Label();
			this.transLabel1 = new System.Windows.Forms.Label();
			this.previewPicture = new System.Windows.Forms.PictureBox();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.autoApplyCheck = new System.Windows.Forms.CheckBox();
			this.updatePreviewBtn = new System.Windows.Forms.Button();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.matchAspectCheck = new System.Windows.Forms.CheckBox();
			this.label22 = new System.Windows.Forms.Label();
			this.previewLoadingLabel = new System.Windows.Forms.Label();
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			this.buttonSelect = new System.Windows.Forms.Button();
			this.textboxImageList = new System.Windows.Forms.TextBox();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.tabControl.SuspendLayout();
			this.propertiesPage.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.enhancePage.SuspendLayout();
			this.adjustGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.brightnessBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contrastBar)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cBlueBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cGreenBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cRedBar)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gBlueBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gGreenBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gRedBar)).BeginInit();
			this.filterPage.SuspendLayout();
			this.groupBox10.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.groupBox7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.optionBar)).BeginInit();
			this.clipPage.SuspendLayout();
			this.groupBox12.SuspendLayout();
			this.clipOutputGroup.SuspendLayout();
			this.clipAgainstGroup.SuspendLayout();
			this.rotatePage.SuspendLayout();
			this.groupBox13.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rotateBar)).BeginInit();
			this.convertPage.SuspendLayout();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.qualityBar)).BeginInit();
			this.tabPageModify.SuspendLayout();
			this.groupBox11.SuspendLayout();
			this.transparencyGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTransparency)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.previewPicture)).BeginInit();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			// 
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.propertiesPage);
			this.tabControl.Controls.Add(this.enhancePage);
			this.tabControl.Controls.Add(this.filterPage);
			this.tabControl.Controls.Add(this.clipPage);
			this.tabControl.Controls.Add(this.rotatePage);
			this.tabControl.Controls.Add(this.convertPage);
			this.tabControl.Controls.Add(this.tabPageModify);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// propertiesPage
			// 
			this.propertiesPage.BackColor = System.Drawing.Color.Transparent;
			this.propertiesPage.Controls.Add(this.groupBox5);
			this.propertiesPage.Controls.Add(this.groupBox4);
			this.propertiesPage.Controls.Add(this.groupBox3);
			resources.ApplyResources(this.propertiesPage, "propertiesPage");
			this.propertiesPage.Name = "propertiesPage";
			this.propertiesPage.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.coordSysText);
			this.groupBox5.Controls.Add(this.label14);
			this.groupBox5.Controls.Add(this.label17);
			this.groupBox5.Controls.Add(this.minYText);
			this.groupBox5.Controls.Add(this.label18);
			this.groupBox5.Controls.Add(this.minXText);
			this.groupBox5.Controls.Add(this.label19);
			this.groupBox5.Controls.Add(this.maxYText);
			this.groupBox5.Controls.Add(this.maxXText);
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// coordSysText
			// 
			resources.ApplyResources(this.coordSysText, "coordSysText");
			this.coordSysText.Name = "coordSysText";
			this.coordSysText.ReadOnly = true;
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// minYText
			// 
			resources.ApplyResources(this.minYText, "minYText");
			this.minYText.Name = "minYText";
			this.minYText.ReadOnly = true;
			this.minYText.TextChanged += new System.EventHandler(this.textBox5_TextChanged);
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			this.label18.Click += new System.EventHandler(this.label18_Click);
			// 
			// minXText
			// 
			resources.ApplyResources(this.minXText, "minXText");
			this.minXText.Name = "minXText";
			this.minXText.ReadOnly = true;
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// maxYText
			// 
			resources.ApplyResources(this.maxYText, "maxYText");
			this.maxYText.Name = "maxYText";
			this.maxYText.ReadOnly = true;
			// 
			// maxXText
			// 
			resources.ApplyResources(this.maxXText, "maxXText");
			this.maxXText.Name = "maxXText";
			this.maxXText.ReadOnly = true;
			// 
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.detailsList);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// detailsList
			// 
			resources.ApplyResources(this.detailsList, "detailsList");
			this.detailsList.Name = "detailsList";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.textBoxSizeInMemory);
			this.groupBox3.Controls.Add(this.label24);
			this.groupBox3.Controls.Add(this.sizeOnDiskText);
			this.groupBox3.Controls.Add(this.label15);
			this.groupBox3.Controls.Add(this.totalPixelsText);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Controls.Add(this.ySizeText);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.xSizeText);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.formatLabel);
			this.groupBox3.Controls.Add(this.formatText);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// textBoxSizeInMemory
			// 
			resources.ApplyResources(this.textBoxSizeInMemory, "textBoxSizeInMemory");
			this.textBoxSizeInMemory.Name = "textBoxSizeInMemory";
			this.textBoxSizeInMemory.ReadOnly = true;
			// 
			// label24
			// 
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// sizeOnDiskText
			// 
			resources.ApplyResources(this.sizeOnDiskText, "sizeOnDiskText");
			this.sizeOnDiskText.Name = "sizeOnDiskText";
			this.sizeOnDiskText.ReadOnly = true;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// totalPixelsText
			// 
			resources.ApplyResources(this.totalPixelsText, "totalPixelsText");
			this.totalPixelsText.Name = "totalPixelsText";
			this.totalPixelsText.ReadOnly = true;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// ySizeText
			// 
			resources.ApplyResources(this.ySizeText, "ySizeText");
			this.ySizeText.Name = "ySizeText";
			this.ySizeText.ReadOnly = true;
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// xSizeText
			// 
			resources.ApplyResources(this.xSizeText, "xSizeText");
			this.xSizeText.Name = "xSizeText";
			this.xSizeText.ReadOnly = true;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// formatLabel
			// 
			resources.ApplyResources(this.formatLabel, "formatLabel");
			this.formatLabel.Name = "formatLabel";
			// 
			// formatText
			// 
			resources.ApplyResources(this.formatText, "formatText");
			this.formatText.Name = "formatText";
			this.formatText.ReadOnly = true;
			// 
			// enhancePage
			// 
			this.enhancePage.Controls.Add(this.adjustGroup);
			this.enhancePage.Controls.Add(this.groupBox1);
			this.enhancePage.Controls.Add(this.groupBox2);
			resources.ApplyResources(this.enhancePage, "enhancePage");
			this.enhancePage.Name = "enhancePage";
			this.enhancePage.UseVisualStyleBackColor = true;
			// 
			// adjustGroup
			// 
			this.adjustGroup.Controls.Add(this.greyScaleCheck);
			this.adjustGroup.Controls.Add(this.brightnessText);
			this.adjustGroup.Controls.Add(this.brightnessBar);
			this.adjustGroup.Controls.Add(this.label2);
			this.adjustGroup.Controls.Add(this.contrastText);
			this.adjustGroup.Controls.Add(this.contrastBar);
			this.adjustGroup.Controls.Add(this.contrastLabel);
			this.adjustGroup.Controls.Add(this.invertCheck);
			resources.ApplyResources(this.adjustGroup, "adjustGroup");
			this.adjustGroup.Name = "adjustGroup";
			this.adjustGroup.TabStop = false;
			// 
			// greyScaleCheck
			// 
			resources.ApplyResources(this.greyScaleCheck, "greyScaleCheck");
			this.greyScaleCheck.Name = "greyScaleCheck";
			this.greyScaleCheck.CheckedChanged += new System.EventHandler(this.greyScaleCheck_CheckedChanged);
			// 
			// brightnessText
			// 
			resources.ApplyResources(this.brightnessText, "brightnessText");
			this.brightnessText.Name = "brightnessText";
			this.brightnessText.TextChanged += new System.EventHandler(this.brightnessText_TextChanged);
			this.brightnessText.Validating += new System.ComponentModel.CancelEventHandler(this.brightnessText_Validating);
			// 
			// brightnessBar
			// 
			resources.ApplyResources(this.brightnessBar, "brightnessBar");
			this.brightnessBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.brightnessBar.Maximum = 255;
			this.brightnessBar.Minimum = -255;
			this.brightnessBar.Name = "brightnessBar";
			this.brightnessBar.SmallChange = 10;
			this.brightnessBar.TickFrequency = 25;
			this.brightnessBar.Scroll += new System.EventHandler(this.brightnessBar_Scroll);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// contrastText
			// 
			resources.ApplyResources(this.contrastText, "contrastText");
			this.contrastText.Name = "contrastText";
			this.contrastText.TextChanged += new System.EventHandler(this.contrastText_TextChanged);
			this.contrastText.Validating += new System.ComponentModel.CancelEventHandler(this.contrastText_Validating);
			// 
			// contrastBar
			// 
			resources.ApplyResources(this.contrastBar, "contrastBar");
			this.contrastBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.contrastBar.Maximum = 100;
			this.contrastBar.Minimum = -100;
			this.contrastBar.Name = "contrastBar";
			this.contrastBar.SmallChange = 10;
			this.contrastBar.TickFrequency = 10;
			this.contrastBar.Scroll += new System.EventHandler(this.contrastBar_Scroll);
			// 
			// contrastLabel
			// 
			resources.ApplyResources(this.contrastLabel, "contrastLabel");
			this.contrastLabel.Name = "contrastLabel";
			// 
			// invertCheck
			// 
			resources.ApplyResources(this.invertCheck, "invertCheck");
			this.invertCheck.Name = "invertCheck";
			this.invertCheck.CheckedChanged += new System.EventHandler(this.invertCheck_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cBlueText);
			this.groupBox1.Controls.Add(this.cBlueBar);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.cGreenText);
			this.groupBox1.Controls.Add(this.cGreenBar);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.cRedText);
			this.groupBox1.Controls.Add(this.cRedBar);
			this.groupBox1.Controls.Add(this.label1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cBlueText
			// 
			resources.ApplyResources(this.cBlueText, "cBlueText");
			this.cBlueText.Name = "cBlueText";
			this.cBlueText.TextChanged += new System.EventHandler(this.cBlueText_TextChanged);
			this.cBlueText.Validating += new System.ComponentModel.CancelEventHandler(this.cBlueText_Validating);
			// 
			// cBlueBar
			// 
			resources.ApplyResources(this.cBlueBar, "cBlueBar");
			this.cBlueBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.cBlueBar.Maximum = 255;
			this.cBlueBar.Minimum = -255;
			this.cBlueBar.Name = "cBlueBar";
			this.cBlueBar.SmallChange = 10;
			this.cBlueBar.TickFrequency = 25;
			this.cBlueBar.Scroll += new System.EventHandler(this.cBlueBar_Scroll);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// cGreenText
			// 
			resources.ApplyResources(this.cGreenText, "cGreenText");
			this.cGreenText.Name = "cGreenText";
			this.cGreenText.TextChanged += new System.EventHandler(this.cGreenText_TextChanged);
			this.cGreenText.Validating += new System.ComponentModel.CancelEventHandler(this.cGreenText_Validating);
			// 
			// cGreenBar
			// 
			resources.ApplyResources(this.cGreenBar, "cGreenBar");
			this.cGreenBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.cGreenBar.Maximum = 255;
			this.cGreenBar.Minimum = -255;
			this.cGreenBar.Name = "cGreenBar";
			this.cGreenBar.SmallChange = 10;
			this.cGreenBar.TickFrequency = 25;
			this.cGreenBar.Scroll += new System.EventHandler(this.cGreenBar_Scroll);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cRedText
			// 
			resources.ApplyResources(this.cRedText, "cRedText");
			this.cRedText.Name = "cRedText";
			this.cRedText.TextChanged += new System.EventHandler(this.cRedText_TextChanged);
			this.cRedText.Validating += new System.ComponentModel.CancelEventHandler(this.cRedText_Validating);
			// 
			// cRedBar
			// 
			resources.ApplyResources(this.cRedBar, "cRedBar");
			this.cRedBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.cRedBar.Maximum = 255;
			this.cRedBar.Minimum = -255;
			this.cRedBar.Name = "cRedBar";
			this.cRedBar.SmallChange = 10;
			this.cRedBar.TickFrequency = 25;
			this.cRedBar.Scroll += new System.EventHandler(this.cRedBar_Scroll);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.gBlueText);
			this.groupBox2.Controls.Add(this.gBlueBar);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.gGreenText);
			this.groupBox2.Controls.Add(this.gGreenBar);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.gRedText);
			this.groupBox2.Controls.Add(this.gRedBar);
			this.groupBox2.Controls.Add(this.label7);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// gBlueText
			// 
			resources.ApplyResources(this.gBlueText, "gBlueText");
			this.gBlueText.Name = "gBlueText";
			this.gBlueText.TextChanged += new System.EventHandler(this.gBlueText_TextChanged);
			this.gBlueText.Validating += new System.ComponentModel.CancelEventHandler(this.gBlueText_Validating);
			// 
			// gBlueBar
			// 
			resources.ApplyResources(this.gBlueBar, "gBlueBar");
			this.gBlueBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.gBlueBar.Maximum = 100;
			this.gBlueBar.Minimum = -100;
			this.gBlueBar.Name = "gBlueBar";
			this.gBlueBar.SmallChange = 10;
			this.gBlueBar.TickFrequency = 10;
			this.gBlueBar.Scroll += new System.EventHandler(this.gBlueBar_Scroll);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// gGreenText
			// 
			resources.ApplyResources(this.gGreenText, "gGreenText");
			this.gGreenText.Name = "gGreenText";
			this.gGreenText.TextChanged += new System.EventHandler(this.gGreenText_TextChanged);
			this.gGreenText.Validating += new System.ComponentModel.CancelEventHandler(this.gGreenText_Validating);
			// 
			// gGreenBar
			// 
			resources.ApplyResources(this.gGreenBar, "gGreenBar");
			this.gGreenBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.gGreenBar.Maximum = 100;
			this.gGreenBar.Minimum = -100;
			this.gGreenBar.Name = "gGreenBar";
			this.gGreenBar.SmallChange = 10;
			this.gGreenBar.TickFrequency = 10;
			this.gGreenBar.Scroll += new System.EventHandler(this.gGreenBar_Scroll);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// gRedText
			// 
			resources.ApplyResources(this.gRedText, "gRedText");
			this.gRedText.Name = "gRedText";
			this.gRedText.TextChanged += new System.EventHandler(this.gRedText_TextChanged);
			this.gRedText.Validating += new System.ComponentModel.CancelEventHandler(this.gRedText_Validating);
			// 
			// gRedBar
			// 
			resources.ApplyResources(this.gRedBar, "gRedBar");
			this.gRedBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.gRedBar.Maximum = 100;
			this.gRedBar.Minimum = -100;
			this.gRedBar.Name = "gRedBar";
			this.gRedBar.SmallChange = 10;
			this.gRedBar.TickFrequency = 10;
			this.gRedBar.Scroll += new System.EventHandler(this.gRedBar_Scroll);
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// filterPage
			// 
			this.filterPage.Controls.Add(this.groupBox10);
			this.filterPage.Controls.Add(this.groupBox9);
			this.filterPage.Controls.Add(this.groupBox8);
			this.filterPage.Controls.Add(this.groupBox7);
			resources.ApplyResources(this.filterPage, "filterPage");
			this.filterPage.Name = "filterPage";
			this.filterPage.UseVisualStyleBackColor = true;
			// 
			// groupBox10
			// 
			this.groupBox10.Controls.Add(this.meanRemoveBtn);
			resources.ApplyResources(this.groupBox10, "groupBox10");
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.TabStop = false;
			// 
			// meanRemoveBtn
			// 
			resources.ApplyResources(this.meanRemoveBtn, "meanRemoveBtn");
			this.meanRemoveBtn.Name = "meanRemoveBtn";
			this.meanRemoveBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.smoothBtn);
			this.groupBox9.Controls.Add(this.sharpenBtn);
			this.groupBox9.Controls.Add(this.blurBtn);
			resources.ApplyResources(this.groupBox9, "groupBox9");
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.TabStop = false;
			// 
			// smoothBtn
			// 
			resources.ApplyResources(this.smoothBtn, "smoothBtn");
			this.smoothBtn.Name = "smoothBtn";
			this.smoothBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// sharpenBtn
			// 
			resources.ApplyResources(this.sharpenBtn, "sharpenBtn");
			this.sharpenBtn.Name = "sharpenBtn";
			this.sharpenBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// blurBtn
			// 
			resources.ApplyResources(this.blurBtn, "blurBtn");
			this.blurBtn.Name = "blurBtn";
			this.blurBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.horizEdgeBtn);
			this.groupBox8.Controls.Add(this.quickEdgeBtn);
			this.groupBox8.Controls.Add(this.vertEdgeBtn);
			this.groupBox8.Controls.Add(this.sobelBtn);
			this.groupBox8.Controls.Add(this.prewittBtn);
			this.groupBox8.Controls.Add(this.kirshBtn);
			resources.ApplyResources(this.groupBox8, "groupBox8");
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.TabStop = false;
			// 
			// horizEdgeBtn
			// 
			resources.ApplyResources(this.horizEdgeBtn, "horizEdgeBtn");
			this.horizEdgeBtn.Name = "horizEdgeBtn";
			this.horizEdgeBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// quickEdgeBtn
			// 
			resources.ApplyResources(this.quickEdgeBtn, "quickEdgeBtn");
			this.quickEdgeBtn.Name = "quickEdgeBtn";
			this.quickEdgeBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// vertEdgeBtn
			// 
			resources.ApplyResources(this.vertEdgeBtn, "vertEdgeBtn");
			this.vertEdgeBtn.Name = "vertEdgeBtn";
			this.vertEdgeBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// sobelBtn
			// 
			resources.ApplyResources(this.sobelBtn, "sobelBtn");
			this.sobelBtn.Name = "sobelBtn";
			this.sobelBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// prewittBtn
			// 
			resources.ApplyResources(this.prewittBtn, "prewittBtn");
			this.prewittBtn.Name = "prewittBtn";
			this.prewittBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// kirshBtn
			// 
			resources.ApplyResources(this.kirshBtn, "kirshBtn");
			this.kirshBtn.Name = "kirshBtn";
			this.kirshBtn.Click += new System.EventHandler(this.filterBtn_Click);
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.optionLabel);
			this.groupBox7.Controls.Add(this.optionBar);
			this.groupBox7.Controls.Add(this.delFilterBtn);
			this.groupBox7.Controls.Add(this.moveDownBtn);
			this.groupBox7.Controls.Add(this.moveUpBtn);
			this.groupBox7.Controls.Add(this.filterOrder);
			resources.ApplyResources(this.groupBox7, "groupBox7");
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.TabStop = false;
			// 
			// optionLabel
			// 
			resources.ApplyResources(this.optionLabel, "optionLabel");
			this.optionLabel.Name = "optionLabel";
			// 
			// optionBar
			// 
			resources.ApplyResources(this.optionBar, "optionBar");
			this.optionBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.optionBar.Name = "optionBar";
			this.optionBar.Scroll += new System.EventHandler(this.optionBar_Scroll);
			this.optionBar.ValueChanged += new System.EventHandler(this.optionBar_ValueChanged);
			// 
			// delFilterBtn
			// 
			this.delFilterBtn.Image = Resource.deleteGosford;
			resources.ApplyResources(this.delFilterBtn, "delFilterBtn");
			this.delFilterBtn.Name = "delFilterBtn";
			this.delFilterBtn.Click += new System.EventHandler(this.delFilterBtn_Click);
			// 
			// moveDownBtn
			// 
			this.moveDownBtn.Image = Resource.Next;
			resources.ApplyResources(this.moveDownBtn, "moveDownBtn");
			this.moveDownBtn.Name = "moveDownBtn";
			this.moveDownBtn.Click += new System.EventHandler(this.moveDownBtn_Click);
			// 
			// moveUpBtn
			// 
			resources.ApplyResources(this.moveUpBtn, "moveUpBtn");
			this.moveUpBtn.Name = "moveUpBtn";
			this.moveUpBtn.Click += new System.EventHandler(this.moveUpBtn_Click);
			// 
			// filterOrder
			// 
			resources.ApplyResources(this.filterOrder, "filterOrder");
			this.filterOrder.Name = "filterOrder";
			this.filterOrder.SelectedIndexChanged += new System.EventHandler(this.filterOrder_SelectedIndexChanged);
			// 
			// clipPage
			// 
			this.clipPage.Controls.Add(this.groupBox12);
			this.clipPage.Controls.Add(this.clipOutputGroup);
			this.clipPage.Controls.Add(this.clipAgainstGroup);
			resources.ApplyResources(this.clipPage, "clipPage");
			this.clipPage.Name = "clipPage";
			this.clipPage.UseVisualStyleBackColor = true;
			// 
			// groupBox12
			// 
			this.groupBox12.Controls.Add(this.noClipRadio);
			this.groupBox12.Controls.Add(this.clipInsideRadio);
			this.groupBox12.Controls.Add(this.clipOutsideRadio);
			resources.ApplyResources(this.groupBox12, "groupBox12");
			this.groupBox12.Name = "groupBox12";
			this.groupBox12.TabStop = false;
			// 
			// noClipRadio
			// 
			this.noClipRadio.Checked = true;
			resources.ApplyResources(this.noClipRadio, "noClipRadio");
			this.noClipRadio.Name = "noClipRadio";
			this.noClipRadio.TabStop = true;
			this.noClipRadio.CheckedChanged += new System.EventHandler(this.noClipRadio_CheckedChanged);
			// 
			// clipInsideRadio
			// 
			resources.ApplyResources(this.clipInsideRadio, "clipInsideRadio");
			this.clipInsideRadio.Name = "clipInsideRadio";
			this.clipInsideRadio.CheckedChanged += new System.EventHandler(this.clipInsideRadio_CheckedChanged);
			// 
			// clipOutsideRadio
			// 
			resources.ApplyResources(this.clipOutsideRadio, "clipOutsideRadio");
			this.clipOutsideRadio.Name = "clipOutsideRadio";
			this.clipOutsideRadio.CheckedChanged += new System.EventHandler(this.clipOutsideRadio_CheckedChanged);
			// 
			// clipOutputGroup
			// 
			this.clipOutputGroup.Controls.Add(this.label10);
			this.clipOutputGroup.Controls.Add(this.label9);
			this.clipOutputGroup.Controls.Add(this.toleranceText);
			this.clipOutputGroup.Controls.Add(this.clipColorBtn);
			resources.ApplyResources(this.clipOutputGroup, "clipOutputGroup");
			this.clipOutputGroup.Name = "clipOutputGroup";
			this.clipOutputGroup.TabStop = false;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// toleranceText
			// 
			resources.ApplyResources(this.toleranceText, "toleranceText");
			this.toleranceText.Name = "toleranceText";
			this.toleranceText.TextChanged += new System.EventHandler(this.toleranceText_TextChanged);
			this.toleranceText.Validating += new System.ComponentModel.CancelEventHandler(this.toleranceText_Validating);
			// 
			// clipColorBtn
			// 
			resources.ApplyResources(this.clipColorBtn, "clipColorBtn");
			this.clipColorBtn.Color = System.Drawing.Color.White;
			this.clipColorBtn.genuineTransparent = false;
			this.clipColorBtn.Name = "clipColorBtn";
			this.clipColorBtn.Changed += new System.EventHandler(this.clipColorBtn_Changed);
			// 
			// clipAgainstGroup
			// 
			this.clipAgainstGroup.Controls.Add(this.clipAgainstCustomRadio);
			this.clipAgainstGroup.Controls.Add(this.clipAgainstList);
			this.clipAgainstGroup.Controls.Add(this.clipAgainstTableRadio);
			resources.ApplyResources(this.clipAgainstGroup, "clipAgainstGroup");
			this.clipAgainstGroup.Name = "clipAgainstGroup";
			this.clipAgainstGroup.TabStop = false;
			// 
			// clipAgainstCustomRadio
			// 
			resources.ApplyResources(this.clipAgainstCustomRadio, "clipAgainstCustomRadio");
			this.clipAgainstCustomRadio.Name = "clipAgainstCustomRadio";
			// 
			// clipAgainstList
			// 
			this.clipAgainstList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.clipAgainstList.DropDownWidth = 200;
			resources.ApplyResources(this.clipAgainstList, "clipAgainstList");
			this.clipAgainstList.Name = "clipAgainstList";
			this.clipAgainstList.Sorted = true;
			this.clipAgainstList.SelectedIndexChanged += new System.EventHandler(this.clipAgainstList_SelectedIndexChanged);
			// 
			// clipAgainstTableRadio
			// 
			this.clipAgainstTableRadio.Checked = true;
			resources.ApplyResources(this.clipAgainstTableRadio, "clipAgainstTableRadio");
			this.clipAgainstTableRadio.Name = "clipAgainstTableRadio";
			this.clipAgainstTableRadio.TabStop = true;
			this.clipAgainstTableRadio.CheckedChanged += new System.EventHandler(this.clipAgainstTableRadio_CheckedChanged);
			// 
			// rotatePage
			// 
			this.rotatePage.Controls.Add(this.groupBox13);
			resources.ApplyResources(this.rotatePage, "rotatePage");
			this.rotatePage.Name = "rotatePage";
			this.rotatePage.UseVisualStyleBackColor = true;
			// 
			// groupBox13
			// 
			this.groupBox13.Controls.Add(this.labelRotationBackground);
			this.groupBox13.Controls.Add(this.colorButtonRotationBackground);
			this.groupBox13.Controls.Add(this.rotate270Radio);
			this.groupBox13.Controls.Add(this.rotate0Radio);
			this.groupBox13.Controls.Add(this.rotationLabel);
			this.groupBox13.Controls.Add(this.rotateCustomRadio);
			this.groupBox13.Controls.Add(this.rotateBar);
			this.groupBox13.Controls.Add(this.rotate90Radio);
			this.groupBox13.Controls.Add(this.rotateText);
			this.groupBox13.Controls.Add(this.rotate180Radio);
			resources.ApplyResources(this.groupBox13, "groupBox13");
			this.groupBox13.Name = "groupBox13";
			this.groupBox13.TabStop = false;
			// 
			// labelRotationBackground
			// 
			resources.ApplyResources(this.labelRotationBackground, "labelRotationBackground");
			this.labelRotationBackground.Name = "labelRotationBackground";
			// 
			// colorButtonRotationBackground
			// 
			resources.ApplyResources(this.colorButtonRotationBackground, "colorButtonRotationBackground");
			this.colorButtonRotationBackground.Color = System.Drawing.Color.Transparent;
			this.colorButtonRotationBackground.genuineTransparent = false;
			this.colorButtonRotationBackground.Name = "colorButtonRotationBackground";
			this.colorButtonRotationBackground.Changed += new System.EventHandler(this.colorButtonRotationBackground_Changed);
			// 
			// rotate270Radio
			// 
			resources.ApplyResources(this.rotate270Radio, "rotate270Radio");
			this.rotate270Radio.Name = "rotate270Radio";
			this.rotate270Radio.UseVisualStyleBackColor = true;
			this.rotate270Radio.CheckedChanged += new System.EventHandler(this.rotateRadio_CheckedChanged);
			// 
			// rotate0Radio
			// 
			resources.ApplyResources(this.rotate0Radio, "rotate0Radio");
			this.rotate0Radio.Checked = true;
			this.rotate0Radio.Name = "rotate0Radio";
			this.rotate0Radio.TabStop = true;
			this.rotate0Radio.UseVisualStyleBackColor = true;
			this.rotate0Radio.CheckedChanged += new System.EventHandler(this.rotateRadio_CheckedChanged);
			// 
			// rotationLabel
			// 
			resources.ApplyResources(this.rotationLabel, "rotationLabel");
			this.rotationLabel.Name = "rotationLabel";
			// 
			// rotateCustomRadio
			// 
			resources.ApplyResources(this.rotateCustomRadio, "rotateCustomRadio");
			this.rotateCustomRadio.Name = "rotateCustomRadio";
			this.rotateCustomRadio.UseVisualStyleBackColor = true;
			this.rotateCustomRadio.CheckedChanged += new System.EventHandler(this.rotateRadio_CheckedChanged);
			// 
			// rotateBar
			// 
			resources.ApplyResources(this.rotateBar, "rotateBar");
			this.rotateBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.rotateBar.Maximum = 360;
			this.rotateBar.Name = "rotateBar";
			this.rotateBar.SmallChange = 10;
			this.rotateBar.TickFrequency = 90;
			this.rotateBar.ValueChanged += new System.EventHandler(this.rotateBar_ValueChanged);
			// 
			// rotate90Radio
			// 
			resources.ApplyResources(this.rotate90Radio, "rotate90Radio");
			this.rotate90Radio.Name = "rotate90Radio";
			this.rotate90Radio.UseVisualStyleBackColor = true;
			this.rotate90Radio.CheckedChanged += new System.EventHandler(this.rotateRadio_CheckedChanged);
			// 
			// rotateText
			// 
			resources.ApplyResources(this.rotateText, "rotateText");
			this.rotateText.Name = "rotateText";
			this.rotateText.TextChanged += new System.EventHandler(this.rotateText_TextChanged);
			this.rotateText.Validating += new System.ComponentModel.CancelEventHandler(this.rotateText_Validating);
			// 
			// rotate180Radio
			// 
			resources.ApplyResources(this.rotate180Radio, "rotate180Radio");
			this.rotate180Radio.Name = "rotate180Radio";
			this.rotate180Radio.UseVisualStyleBackColor = true;
			this.rotate180Radio.CheckedChanged += new System.EventHandler(this.rotateRadio_CheckedChanged);
			// 
			// convertPage
			// 
			this.convertPage.Controls.Add(this.buttonCreateWorld);
			this.convertPage.Controls.Add(this.groupBox6);
			resources.ApplyResources(this.convertPage, "convertPage");
			this.convertPage.Name = "convertPage";
			this.convertPage.UseVisualStyleBackColor = true;
			// 
			// buttonCreateWorld
			// 
			resources.ApplyResources(this.buttonCreateWorld, "buttonCreateWorld");
			this.buttonCreateWorld.Name = "buttonCreateWorld";
			this.buttonCreateWorld.Click += new System.EventHandler(this.buttonCreateWorld_Click);
			// 
			// groupBox6
			// 
			this.groupBox6.BackColor = System.Drawing.Color.Transparent;
			this.groupBox6.Controls.Add(this.checkBoxCreateWorldFile);
			this.groupBox6.Controls.Add(this.label20);
			this.groupBox6.Controls.Add(this.qualityText);
			this.groupBox6.Controls.Add(this.qualityBar);
			this.groupBox6.Controls.Add(this.qualityLabel);
			this.groupBox6.Controls.Add(this.saveAsFormatList);
			this.groupBox6.Controls.Add(this.label16);
			resources.ApplyResources(this.groupBox6, "groupBox6");
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.TabStop = false;
			// 
			// checkBoxCreateWorldFile
			// 
			resources.ApplyResources(this.checkBoxCreateWorldFile, "checkBoxCreateWorldFile");
			this.checkBoxCreateWorldFile.Name = "checkBoxCreateWorldFile";
			this.checkBoxCreateWorldFile.UseVisualStyleBackColor = true;
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.Name = "label20";
			// 
			// qualityText
			// 
			resources.ApplyResources(this.qualityText, "qualityText");
			this.qualityText.Name = "qualityText";
			this.qualityText.TextChanged += new System.EventHandler(this.qualityText_TextChanged);
			this.qualityText.Validating += new System.ComponentModel.CancelEventHandler(this.qualityText_Validating);
			// 
			// qualityBar
			// 
			resources.ApplyResources(this.qualityBar, "qualityBar");
			this.qualityBar.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.qualityBar.Maximum = 100;
			this.qualityBar.Name = "qualityBar";
			this.qualityBar.SmallChange = 10;
			this.qualityBar.TickFrequency = 10;
			this.qualityBar.Value = 100;
			this.qualityBar.ValueChanged += new System.EventHandler(this.qualityBar_ValueChanged);
			// 
			// qualityLabel
			// 
			resources.ApplyResources(this.qualityLabel, "qualityLabel");
			this.qualityLabel.Name = "qualityLabel";
			// 
			// saveAsFormatList
			// 
			this.saveAsFormatList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.saveAsFormatList, "saveAsFormatList");
			this.saveAsFormatList.Name = "saveAsFormatList";
			this.saveAsFormatList.SelectedIndexChanged += new System.EventHandler(this.saveAsFormatList_SelectedIndexChanged);
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// tabPageModify
			// 
			this.tabPageModify.Controls.Add(this.groupBox11);
			this.tabPageModify.Controls.Add(this.transparencyGroup);
			resources.ApplyResources(this.tabPageModify, "tabPageModify");
			this.tabPageModify.Name = "tabPageModify";
			this.tabPageModify.UseVisualStyleBackColor = true;
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.pickColorBtn);
			this.groupBox11.Controls.Add(this.label8);
			this.groupBox11.Controls.Add(this.colorButtonTransparentColor);
			resources.ApplyResources(this.groupBox11, "groupBox11");
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.TabStop = false;
			// 
			// pickColorBtn
			// 
			resources.ApplyResources(this.pickColorBtn, "pickColorBtn");
			this.pickColorBtn.AutoCheck = false;
			this.pickColorBtn.Image = Resource.colorPicker;
			this.pickColorBtn.Name = "pickColorBtn";
			this._toolTip.SetToolTip(this.pickColorBtn, resources.GetString("pickColorBtn.ToolTip"));
			this.pickColorBtn.UseVisualStyleBackColor = true;
			this.pickColorBtn.Click += new System.EventHandler(this.pickColorBtn_Click);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// colorButtonTransparentColor
			// 
			resources.ApplyResources(this.colorButtonTransparentColor, "colorButtonTransparentColor");
			this.colorButtonTransparentColor.Color = System.Drawing.Color.Transparent;
			this.colorButtonTransparentColor.genuineTransparent = false;
			this.colorButtonTransparentColor.Name = "colorButtonTransparentColor";
			this.colorButtonTransparentColor.Changed += new System.EventHandler(this.colorButtonTransparentColor_Changed);
			// 
			// transparencyGroup
			// 
			resources.ApplyResources(this.transparencyGroup, "transparencyGroup");
			this.transparencyGroup.Controls.Add(this.label23);
			this.transparencyGroup.Controls.Add(this.textBoxTransparency);
			this.transparencyGroup.Controls.Add(this.trackBarTransparency);
			this.transparencyGroup.Controls.Add(this.label21);
			this.transparencyGroup.Controls.Add(this.transLabel2);
			this.transparencyGroup.Controls.Add(this.transLabel1);
			this.transparencyGroup.Name = "transparencyGroup";
			this.transparencyGroup.TabStop = false;
			// 
			// label23
			// 
			resources.ApplyResources(this.label23, "label23");
			this.label23.Name = "label23";
			// 
			// textBoxTransparency
			// 
			resources.ApplyResources(this.textBoxTransparency, "textBoxTransparency");
			this.textBoxTransparency.Name = "textBoxTransparency";
			this.textBoxTransparency.TextChanged += new System.EventHandler(this.textBoxTransparency_TextChanged);
			this.textBoxTransparency.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTransparency_Validating);
			// 
			// trackBarTransparency
			// 
			resources.ApplyResources(this.trackBarTransparency, "trackBarTransparency");
			this.trackBarTransparency.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.trackBarTransparency.Maximum = 100;
			this.trackBarTransparency.Name = "trackBarTransparency";
			this.trackBarTransparency.SmallChange = 10;
			this.trackBarTransparency.TickFrequency = 10;
			this.trackBarTransparency.ValueChanged += new System.EventHandler(this.trackBarTransparency_ValueChanged);
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// transLabel2
			// 
			resources.ApplyResources(this.transLabel2, "transLabel2");
			this.transLabel2.Name = "transLabel2";
			// 
			// transLabel1
			// 
			resources.ApplyResources(this.transLabel1, "transLabel1");
			this.transLabel1.Name = "transLabel1";
			// 
			// previewPicture
			// 
			resources.ApplyResources(this.previewPicture, "previewPicture");
			this.previewPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.previewPicture.Name = "previewPicture";
			this.previewPicture.TabStop = false;
			this.previewPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.previewPicture_Paint);
			this.previewPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.previewPicture_MouseDown);
			this.previewPicture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.previewPicture_MouseMove);
			this.previewPicture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.previewPicture_MouseUp);
			// 
			// okBtn
			// 
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.Name = "okBtn";
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// autoApplyCheck
			// 
			resources.ApplyResources(this.autoApplyCheck, "autoApplyCheck");
			this.autoApplyCheck.Checked = true;
			this.autoApplyCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.autoApplyCheck.Name = "autoApplyCheck";
			this.autoApplyCheck.CheckedChanged += new System.EventHandler(this.autoApplyCheck_CheckedChanged);
			// 
			// updatePreviewBtn
			// 
			resources.ApplyResources(this.updatePreviewBtn, "updatePreviewBtn");
			this.updatePreviewBtn.Name = "updatePreviewBtn";
			this.updatePreviewBtn.Click += new System.EventHandler(this.updatePreviewBtn_Click);
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "png";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// matchAspectCheck
			// 
			resources.ApplyResources(this.matchAspectCheck, "matchAspectCheck");
			this.matchAspectCheck.Checked = true;
			this.matchAspectCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.matchAspectCheck.Name = "matchAspectCheck";
			this.matchAspectCheck.CheckedChanged += new System.EventHandler(this.matchAspectCheck_CheckedChanged);
			// 
			// label22
			// 
			resources.ApplyResources(this.label22, "label22");
			this.label22.Name = "label22";
			// 
			// previewLoadingLabel
			// 
			resources.ApplyResources(this.previewLoadingLabel, "previewLoadingLabel");
			this.previewLoadingLabel.Name = "previewLoadingLabel";
			// 
			// brandedTitleBar
			// 
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Galrono;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = Resource.ImageTools;
			this.brandedTitleBar.ImageWidth = 47;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
			// 
			// buttonSelect
			// 
			resources.ApplyResources(this.buttonSelect, "buttonSelect");
			this.buttonSelect.Name = "buttonSelect";
			this.buttonSelect.UseVisualStyleBackColor = true;
			this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
			// 
			// textboxImageList
			// 
			resources.ApplyResources(this.textboxImageList, "textboxImageList");
			this.textboxImageList.Name = "textboxImageList";
			this.textboxImageList.ReadOnly = true;
			this.textboxImageList.TextChanged += new System.EventHandler(this.textboxImageList_TextChanged);
			// 
			// ImageToolsForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.textboxImageList);
			this.Controls.Add(this.buttonSelect);
			this.Controls.Add(this.brandedTitleBar);
			this.Controls.Add(this.previewLoadingLabel);
			this.Controls.Add(this.label22);
			this.Controls.Add(this.matchAspectCheck);
			this.Controls.Add(this.autoApplyCheck);
			this.Controls.Add(this.updatePreviewBtn);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.previewPicture);
			this.Name = "ImageToolsForm";
			this.Activated += new System.EventHandler(this.ImageToolsForm_Activated);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImageToolsForm_FormClosed);
			this.Load += new System.EventHandler(this.ImageToolsForm_Load);
			this.ResizeEnd += new System.EventHandler(this.ImageToolsForm_ResizeEnd);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.propertiesPage.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.enhancePage.ResumeLayout(false);
			this.adjustGroup.ResumeLayout(false);
			this.adjustGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.brightnessBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contrastBar)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cBlueBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cGreenBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cRedBar)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gBlueBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gGreenBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gRedBar)).EndInit();
			this.filterPage.ResumeLayout(false);
			this.groupBox10.ResumeLayout(false);
			this.groupBox9.ResumeLayout(false);
			this.groupBox8.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.optionBar)).EndInit();
			this.clipPage.ResumeLayout(false);
			this.groupBox12.ResumeLayout(false);
			this.clipOutputGroup.ResumeLayout(false);
			this.clipOutputGroup.PerformLayout();
			this.clipAgainstGroup.ResumeLayout(false);
			this.rotatePage.ResumeLayout(false);
			this.groupBox13.ResumeLayout(false);
			this.groupBox13.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.rotateBar)).EndInit();
			this.convertPage.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.qualityBar)).EndInit();
			this.tabPageModify.ResumeLayout(false);
			this.groupBox11.ResumeLayout(false);
			this.transparencyGroup.ResumeLayout(false);
			this.transparencyGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTransparency)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.previewPicture)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        #region Nested Types
        /// <summary>
        /// Matches ProcessImage for asynchronous preview rendering.
        /// </summary>
        private delegate IntPtr CalcImageDelegate(IntPtr image, bool bCreateNew); 
        /// <summary>
        /// Matches CreateResult so saves can run through BeginInvoke.
        /// </summary>
        private delegate bool CreateResultDelegate(IntPtr baseImage, string sourceFilename, string strFilename, int nOutputType, int nQuality, bool bCreateWorldFile);
		private delegate bool LoadImageDelegate(string strImageFile);
		/// <summary>
		/// Used by SetPreviewImage to marshal its handle argument onto the UI thread.
		/// </summary>
		private delegate void voidFunctionBMPDelegate(IntPtr image);
		/// <summary>
		/// Used by the parameterless UI helpers to re-invoke themselves on the UI thread.
		/// </summary>
		private delegate void voidFunctionDelegate();
        #endregion

    }
}
