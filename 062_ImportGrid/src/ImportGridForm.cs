/*
 * Lets a user pick a grid file, fills its registration fields from the file's header, and
 * registers the grid through a MapInfo connection under a chosen projection. The Format property
 * must be set before the form loads, because the Load handler uses it to choose the header reader
 * stored in GetGridHeader, the file filter and the help topic. Choosing a file calls that reader
 * and copies the corner, the cell sizes and the row and column counts into text boxes. The
 * Validating handlers check those boxes, and the OK handler turns them into four corner control
 * points for RegisterGrid. _strProjection is shared state: SetProjection writes it and okBtn_Click
 * reads it when registering.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

namespace ImportGrid
{
	public class ImportGridForm : Galrono.Windows.Forms.UtilityForm
	{
		private bool _nonEarthProjection = true;
		/// <summary>
		/// This is the starting projection until the user picks another. SetProjection and
		/// okBtn_Click detect the non-earth case by looking for the substring "NonEarth" in this
		/// string.
		/// </summary>
		private string _strProjection = "NonEarth Units \"m\" Bounds (-10000000,-10000000) (10000000,10000000)";
		private string _strProjectionNiceName = "Non-Earth (meters)";
		/// <summary>
		/// ImportGridForm_Load replaces this with a format-specific topic id for each known format,
		/// and helpBtn_Click passes it to Help.ShowHelp.
		/// </summary>
		private string _helpPage = Properties.Resources.HelpPage;
		/// <summary>
		/// ImportGridForm_Load reads this value. Any value other than "MINEX" or "ESRI_ASCII"
		/// raises an alert and falls back to the generic header reader.
		/// </summary>
		private string _format = "MINEX";

		/// <summary>
		/// This is assigned only in ImportGridForm_Load, so fileSelectBtn_Click depends on the form
		/// having loaded first.
		/// </summary>
		private GetGridHeaderDelegate GetGridHeader;

		public string Format
		{
			get { return _format; }
			set { _format = value; }
		}
	
		public ImportGridForm()
		{
			// _mapInfo is created here, before Load runs. projectionBtn_Click, okBtn_Click and
			// helpBtn_Click all call into it.
			InitializeComponent();
			_mapInfo = new Galrono.MIConnection();
			ConnectMapInfo(true);
		}

		private void ImportGridForm_Load(object sender, EventArgs e)
		{
			// Each known format sets the title bar text, the open-file filter, the header reader
			// and the help topic together, so the four must stay in step.
			switch (_format)
			{
				case "MINEX":
					brandedTitleBar.Description = Properties.Resources.HelpMinex;
					openFileDialog.Filter = Properties.Resources.FileSpecMinex;
					GetGridHeader = new GetGridHeaderDelegate(GetAnyGridHeader);
					_helpPage = "601015";
					Text = Properties.Resources.LabelMinex;
					break;
				case "ESRI_ASCII":
					brandedTitleBar.Description = Properties.Resources.HelpEsriAscii;
					openFileDialog.Filter = Properties.Resources.FileSpecEsriAscii;
					GetGridHeader = new GetGridHeaderDelegate(GetEsriAsciiHeader);
					_helpPage = "601016";
					Text = Properties.Resources.LabelEsriAscii;
					break;
				default:
					AlertUser(string.Format(Properties.Resources.ErrorUnknownFormat_0, _format));
					GetGridHeader = new GetGridHeaderDelegate(GetAnyGridHeader);
					break;
			}

			// Applying the stored projection updates the projection label and the Y corner label
			// before any file is chosen.
			SetProjection(_strProjection, _strProjectionNiceName);
			projectionLabel.Text = _strProjectionNiceName;
			// Running every Validating handler now makes empty fields show their error icons as
			// soon as the form opens.
			ValidateChildren();
		}

		/// <summary>
		/// Both header readers share this signature. A reader returns false when the header cannot
		/// be read; otherwise it fills the top-left corner, the cell sizes, the column count
		/// (xSize) and the row count (ySize).
		/// </summary>
		public delegate bool GetGridHeaderDelegate(string filename,
			ref double topLeftX, ref double topLeftY, ref double cellSizeX, ref double cellSizeY, ref int xSize, ref int ySize);

		/// <summary>
		/// Reads registration info through the shared grid library. The corners it returns may come
		/// in either order, so Min and Max pick the left X and the top Y, and the counts take the
		/// extents' size.
		/// </summary>
		private bool GetAnyGridHeader(string filename,
			ref double topLeftX, ref double topLeftY, ref double cellSizeX, ref double cellSizeY, ref int xSize, ref int ySize)
		{
			double dogLeftCornerX = 0;
			double dogLeftCornerY = 0;
			double dogRightCornerX = 0;
			double dogRightCornerY = 0;
			double dogCellSizeX = 0;
			double dogCellSizeY = 0;

			// The library takes the corners in the order left X, right X, left Y, right Y, and a
			// zero return means no registration info was obtained.
			if (Galrono.Grid.GetAnyGridRawRegistrationInfo(filename, ref dogLeftCornerX, ref dogRightCornerX,
				ref dogLeftCornerY, ref dogRightCornerY, ref dogCellSizeX, ref dogCellSizeY) != 0)
			{
				topLeftX = Math.Min(dogLeftCornerX, dogRightCornerX);
				topLeftY = Math.Max(dogLeftCornerY, dogRightCornerY);
				cellSizeX = dogCellSizeX;
				cellSizeY = dogCellSizeY;

				// Pull out sizes as well		
				int rows = (int)(Math.Abs(dogRightCornerY - dogLeftCornerY) / dogCellSizeY);
				// Each count is the extent divided by the cell size, truncated by the int cast.
				// For example, X corners 100 and 305 with cell 10 give 20.5, stored as 20 columns;
				// Y corners 500 and 200 with cell 10 give 30 rows.
				int cols = (int)(Math.Abs(dogRightCornerX - dogLeftCornerX) / dogCellSizeX);
				xSize = cols;
				ySize = rows;

				return true;
			}
			return false;
		}

		private bool GetEsriAsciiHeader(string filename,
			ref double topLeftX, ref double topLeftY, ref double cellSizeX, ref double cellSizeY, ref int xSize, ref int ySize)
		{
			bool retVal = false;

			// Any exception, such as a missing or locked file, ends in a false result.
			try
			{
				StreamReader sr = new StreamReader(new FileStream(filename, FileMode.Open), System.Text.Encoding.Default);
				string strBuf = null;
				string input = null;
				int line = 0;
				// Splitting on runs of whitespace turns "ncols 20" into "ncols" and "20". A line
				// with leading whitespace yields an empty first token, which matches no keyword.
				Regex r = new Regex(@"\s+", RegexOptions.None);

				double lowerLeftY = 0;
				double xllcenter = 0;
				double yllcenter = 0;
				bool hasCenters = false;

				// Only the first six lines are parsed. The read that would supply a seventh line
				// ends the loop, and that line is not parsed.
				while ((strBuf = sr.ReadLine()) != null && line < 6)
				{
					// Lowercasing makes the keyword match case-insensitive, so "NCOLS" and "ncols"
					// both match.
					input = strBuf.ToLower();

					string[] substrings = r.Split(input);

					// A line with a single token is skipped but still counts toward the six.
					if (substrings.Length > 1)
					{
						switch (substrings[0])
						{
							case "ncols":
								retVal = Int32.TryParse(substrings[1], NumberStyles.Any, Galrono.MIConnection.US_CULTURE, out xSize);
								break;
							case "nrows":
								retVal = Int32.TryParse(substrings[1], NumberStyles.Any, Galrono.MIConnection.US_CULTURE, out ySize);
								break;
							case "xllcorner":
								// xllcorner is the left edge, so it serves directly as the
								// top-left X.
								retVal = Double.TryParse(substrings[1], NumberStyles.Any, Galrono.MIConnection.US_CULTURE, out topLeftX);
								break;
							case "yllcorner":
								// The lower-left Y is kept locally, and the top Y is derived from
								// it after the loop.
								retVal = Double.TryParse(substrings[1], NumberStyles.Any, Galrono.MIConnection.US_CULTURE, out lowerLeftY);
								break;
							case "xllcenter":
								hasCenters = true;
								retVal = Double.TryParse(substrings[1], NumberStyles.Any, Galrono.MIConnection.US_CULTURE, out xllcenter);
								break;
							case "yllcenter":
								hasCenters = true;
								retVal = Double.TryParse(substrings[1], NumberStyles.Any, Galrono.MIConnection.US_CULTURE, out yllcenter);
								break;
							case "cellsize":
								// The single cellsize value fills both the X and Y sizes, so cells
								// read from this format are square.
								retVal = Double.TryParse(substrings[1], NumberStyles.Any, Galrono.MIConnection.US_CULTURE, out cellSizeX);
								retVal = Double.TryParse(substrings[1], NumberStyles.Any, Galrono.MIConnection.US_CULTURE, out cellSizeY);
								break;
							default:
								break;
						}
					}
					++line;
				}
				sr.Close();

				// Center registration refers to the middle of the lower-left cell, so half a cell
				// is subtracted to reach its corner. For example, xllcenter 100.5 with cellsize 1
				// gives 100.
				if (hasCenters)
				{
					topLeftX = xllcenter - cellSizeX / 2;
					lowerLeftY = yllcenter - cellSizeY / 2;
				}
				// The top edge is the bottom edge plus the grid height. For example, yllcorner 0,
				// cellsize 10 and nrows 30 give a top Y of 300.
				topLeftY = lowerLeftY + cellSizeY * ySize;

				retVal = true;
			}
			catch
			{
				retVal = false;
			}

			return retVal;
		}

		private void fileSelectBtn_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.inputFileEdit.Text = openFileDialog.FileName;
				// This moves the caret past the last character of the path.
				inputFileEdit.SelectionStart = inputFileEdit.Text.Length;

				double topLeftX = 0;
				double topLeftY = 0;
				double cellSizeX = 0;
				double cellSizeY = 0;
				int cols = 0;
				int rows = 0;
				// Calls whichever reader ImportGridForm_Load selected. On failure the text boxes
				// keep their previous contents.
				if (GetGridHeader(openFileDialog.FileName, ref topLeftX, ref topLeftY, ref cellSizeX, ref cellSizeY, ref cols, ref rows))
				{
					// Values are formatted with the current culture, which is also the culture the
					// Validating handlers and okBtn_Click use to parse them back.
					textBoxTopLeftX.Text = topLeftX.ToString();
					textBoxTopLeftY.Text = topLeftY.ToString();
					textBoxCellX.Text = cellSizeX.ToString(); 
					textBoxCellY.Text = cellSizeY.ToString(); 
					textBoxRows.Text = rows.ToString();
					textBoxCols.Text = cols.ToString();
				}
				else
				{
					AlertUser(Properties.Resources.ErrorReadingGrid);
				}
				// Revalidating makes the error icons reflect the newly filled fields.
				ValidateChildren();
			}
		}

		private void projectionBtn_Click(object sender, EventArgs e)
		{
			string strProjection;
			string strProjectionNiceName;
			// When GetProjection returns false, the current projection and labels are left
			// unchanged.
			if (_mapInfo.GetProjection(out strProjection, out strProjectionNiceName))
			{
				SetProjection(strProjection, strProjectionNiceName);
			}
		}

		private void SetProjection(string strProjection, string strProjectionNiceName)
		{
			// The stored string is what okBtn_Click later passes to RegisterGrid.
			_strProjection = strProjection;
			_strProjectionNiceName = strProjectionNiceName;

			projectionLabel.Text = _strProjectionNiceName;

			// Adjust display if Non-Earth
			if (_strProjection.IndexOf("NonEarth") == -1)
			{
				_nonEarthProjection = false;
				labelCornerY.Text = Properties.Resources.LabelYCornerNonEarth;
			}
			else
			{
				_nonEarthProjection = true;
				labelCornerY.Text = Properties.Resources.LabelYCornerNonEarth;
			}
		}

		private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null) return;

			double result;
			if (!Double.TryParse(textBox.Text, out result))
			{
				_errorProvider.SetError(textBox, Properties.Resources.ErrorEnterNumber);
				// Setting Cancel leaves the field invalid. Because AutoValidate is
				// EnableAllowFocusChange, the user can still move focus, but ValidateChildren then
				// returns false and okBtn_Click stops.
				e.Cancel = true;
			}

			if (!e.Cancel)
				_errorProvider.SetError(textBox, "");
		}

		private void positiveTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null) return;

			double result;
			if (!Double.TryParse(textBox.Text, out result))
			{
				_errorProvider.SetError(textBox, Properties.Resources.ErrorEnterNumber);
				e.Cancel = true;
			}
			else if (result <= 0)
			{
				// Zero and negative values are rejected here. InitializeComponent attaches this
				// handler to the X cell size box.
				_errorProvider.SetError(textBox, Properties.Resources.ErrorEnterNumberGreaterThanZero);
				e.Cancel = true;
			}

			if (!e.Cancel)
				_errorProvider.SetError(textBox, "");
		}

		private void inputFileEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Make sure the file exists
			if (!File.Exists(inputFileEdit.Text))
			{
				// The error is shown on the browse button because the path box is read-only and is
				// filled only from the dialog.
				_errorProvider.SetError(fileSelectBtn, Properties.Resources.ErrorFileMustExist);
				e.Cancel = true;
			}

			// Check if tab file exists
			if (File.Exists(Path.ChangeExtension(inputFileEdit.Text, "tab")))
			{
				// A .tab file beside the grid (for example a.tab for a.grd) produces only a
				// warning and does not cancel validation.
				_warningProvider.SetError(fileSelectBtn, Properties.Resources.WarningTabExists);
			}
			else
			{
				_warningProvider.SetError(fileSelectBtn, "");
			}

			if (!e.Cancel)
				_errorProvider.SetError(fileSelectBtn, "");
		}

		private void okBtn_Click(object sender, EventArgs e)
		{
			// Stops here if any field fails validation, including the check that the file exists.
			if (!ValidateChildren())
				return;

			int[] columns = new int[4];
			int[] rows = new int[4];
			double[] X = new double[4];
			double[] Y = new double[4];

			int rowCount = Convert.ToInt32(textBoxRows.Text);
			int colCount = Convert.ToInt32(textBoxCols.Text);
			double topLeftX = Convert.ToDouble(textBoxTopLeftX.Text);
			double topLeftY = Convert.ToDouble(textBoxTopLeftY.Text);
			double cellXSize = Convert.ToDouble(textBoxCellX.Text);
			double cellYSize = Convert.ToDouble(textBoxCellY.Text);

			// Unequal cell sizes only produce a warning; registration continues.
			if (cellXSize != cellYSize)
				AlertUser(Properties.Resources.NonSquareCell, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

			// Close associated tab file if it already exists.
			_mapInfo.CloseTabFile(Path.ChangeExtension(inputFileEdit.Text, "tab"));

			// Create registration info.
			if (_strProjection.IndexOf("NonEarth") == -1)
			{
				// The control points pair the pixel corners with the world corners, clockwise from
				// the top-left, with Y decreasing down the rows. For example, top-left (100,500)
				// with 20 columns, 30 rows and cell 10 gives (100,500), (300,500), (300,200) and
				// (100,200).
				columns[0] = 0; rows[0] = 0; X[0] = topLeftX; Y[0] = topLeftY;
				columns[1] = colCount; rows[1] = 0; X[1] = topLeftX + (colCount * cellXSize); Y[1] = topLeftY;
				columns[2] = colCount; rows[2] = rowCount; X[2] = topLeftX + (colCount * cellXSize); Y[2] = topLeftY - (rowCount * cellYSize);
				columns[3] = 0; rows[3] = rowCount; X[3] = topLeftX; Y[3] = topLeftY - (rowCount * cellYSize);
			}
			else
			{
				columns[0] = 0; rows[0] = 0; X[0] = topLeftX; Y[0] = topLeftY;
				columns[1] = colCount; rows[1] = 0; X[1] = topLeftX + (colCount * cellXSize); Y[1] = topLeftY;
				columns[2] = colCount; rows[2] = rowCount; X[2] = topLeftX + (colCount * cellXSize); Y[2] = topLeftY - (rowCount * cellYSize);
				columns[3] = 0; rows[3] = rowCount; X[3] = topLeftX; Y[3] = topLeftY - (rowCount * cellYSize);
			}

			// The form stays hidden while MapInfo is brought forward, and is shown again only if
			// registration fails.
			Visible = false;
			_mapInfo.SetMapInfoFront();

			 string tabFileName = _mapInfo.RegisterGrid(inputFileEdit.Text, _strProjection, columns, rows, X, Y);

			 // An empty table name signals failure. On success the new table goes to NewMapper and
			 // the form closes.
			 if (tabFileName.Length > 0)
			 {
				 _mapInfo.NewMapper(tabFileName);
				 Close();
			 }
			 else
			 {
				 Visible = true;
				 AlertUser(string.Format(Properties.Resources.ErrorRegisteringGrid_0, _mapInfo.LastErrorDescription()));
			 }
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void helpBtn_Click(object sender, EventArgs e)
		{
			// Opens the topic chosen in ImportGridForm_Load, in the help file whose path the
			// connection supplies.
			Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, _helpPage);
		}

		private System.ComponentModel.IContainer components = null;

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
		/// Besides layout, this wires the Validating handlers: a positive-only check on cell X, a
		/// plain numeric check on cell Y and both corner boxes, and file checks on the path box.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportGridForm));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.textBoxCellY = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.textBoxCellX = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.textBoxTopLeftY = new System.Windows.Forms.TextBox();
			this.labelCornerY = new System.Windows.Forms.Label();
			this.textBoxTopLeftX = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.projectionLabel = new System.Windows.Forms.Label();
			this.projectionBtn = new System.Windows.Forms.Button();
			this.inputFileEdit = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.SetupGroupBox = new System.Windows.Forms.GroupBox();
			this.textBoxCols = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxRows = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.fileSelectBtn = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SetupGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			//
			// _warningProvider
			//
			resources.ApplyResources(this._warningProvider, "_warningProvider");
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.textBoxCellY);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.textBoxCellX);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.textBoxTopLeftY);
			this.groupBox1.Controls.Add(this.labelCornerY);
			this.groupBox1.Controls.Add(this.textBoxTopLeftX);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.projectionLabel);
			this.groupBox1.Controls.Add(this.projectionBtn);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// textBoxCellY
			// 
			resources.ApplyResources(this.textBoxCellY, "textBoxCellY");
			this.textBoxCellY.Name = "textBoxCellY";
			this.textBoxCellY.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			//
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// textBoxCellX
			// 
			resources.ApplyResources(this.textBoxCellX, "textBoxCellX");
			this.textBoxCellX.Name = "textBoxCellX";
			this.textBoxCellX.Validating += new System.ComponentModel.CancelEventHandler(this.positiveTextBox_Validating);
			//
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// textBoxTopLeftY
			// 
			resources.ApplyResources(this.textBoxTopLeftY, "textBoxTopLeftY");
			this.textBoxTopLeftY.Name = "textBoxTopLeftY";
			this.textBoxTopLeftY.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			//
			// labelCornerY
			// 
			resources.ApplyResources(this.labelCornerY, "labelCornerY");
			this.labelCornerY.Name = "labelCornerY";
			// 
			// textBoxTopLeftX
			// 
			resources.ApplyResources(this.textBoxTopLeftX, "textBoxTopLeftX");
			this.textBoxTopLeftX.Name = "textBoxTopLeftX";
			this.textBoxTopLeftX.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_Validating);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// projectionLabel
			// 
			resources.ApplyResources(this.projectionLabel, "projectionLabel");
			this.projectionLabel.Name = "projectionLabel";
			//
			// projectionBtn
			// 
			resources.ApplyResources(this.projectionBtn, "projectionBtn");
			this.projectionBtn.Name = "projectionBtn";
			this.projectionBtn.Click += new System.EventHandler(this.projectionBtn_Click);
			// 
			// inputFileEdit
			// 
			resources.ApplyResources(this.inputFileEdit, "inputFileEdit");
			this.inputFileEdit.Name = "inputFileEdit";
			this.inputFileEdit.ReadOnly = true;
			this.inputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.inputFileEdit_Validating);
			// 
			// label6
			// 
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// SetupGroupBox
			// 
			resources.ApplyResources(this.SetupGroupBox, "SetupGroupBox");
			this.SetupGroupBox.BackColor = System.Drawing.SystemColors.Control;
			this.SetupGroupBox.Controls.Add(this.textBoxCols);
			this.SetupGroupBox.Controls.Add(this.label2);
			this.SetupGroupBox.Controls.Add(this.textBoxRows);
			this.SetupGroupBox.Controls.Add(this.label1);
			this.SetupGroupBox.Controls.Add(this.inputFileEdit);
			this.SetupGroupBox.Controls.Add(this.fileSelectBtn);
			this.SetupGroupBox.Controls.Add(this.label6);
			this.SetupGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.SetupGroupBox.Name = "SetupGroupBox";
			this.SetupGroupBox.TabStop = false;
			// 
			// textBoxCols
			// 
			resources.ApplyResources(this.textBoxCols, "textBoxCols");
			this.textBoxCols.Name = "textBoxCols";
			this.textBoxCols.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxRows
			// 
			resources.ApplyResources(this.textBoxRows, "textBoxRows");
			this.textBoxRows.Name = "textBoxRows";
			this.textBoxRows.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// fileSelectBtn
			// 
			resources.ApplyResources(this.fileSelectBtn, "fileSelectBtn");
			this.fileSelectBtn.ImageList = this._imageList;
			this.fileSelectBtn.Name = "fileSelectBtn";
			this.fileSelectBtn.Click += new System.EventHandler(this.fileSelectBtn_Click);
			// 
			// progressBar
			//
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			//
			// okBtn
			// 
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okBtn.Name = "okBtn";
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			//
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// openFileDialog
			// 
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			//
			// brandedTitleBar
			//
			this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.MapInfo;
			resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
			this.brandedTitleBar.Image = global::ImportGrid.Properties.Resources.Grid;
			this.brandedTitleBar.ImageWidth = 47;
			this.brandedTitleBar.Name = "brandedTitleBar";
			this.brandedTitleBar.ShowHelp = true;
			this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
			// 
			// $this
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.Controls.Add(this.brandedTitleBar);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.SetupGroupBox);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.cancelBtn);
			this.Name = "ImportGridForm";
			this.Load += new System.EventHandler(this.ImportGridForm_Load);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.SetupGroupBox.ResumeLayout(false);
			this.SetupGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox inputFileEdit;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button fileSelectBtn;
		private System.Windows.Forms.GroupBox SetupGroupBox;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Label projectionLabel;
		private System.Windows.Forms.Button projectionBtn;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private TextBox textBoxCols;
		private Label label2;
		private TextBox textBoxRows;
		private Label label1;
		private TextBox textBoxCellY;
		private Label label7;
		private TextBox textBoxCellX;
		private Label label5;
		private TextBox textBoxTopLeftY;
		private Label labelCornerY;
		private TextBox textBoxTopLeftX;
		private Label label3;
		private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
	}
}
