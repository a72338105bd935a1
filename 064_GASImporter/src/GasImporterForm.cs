/*
 * Turns a zipped data archive into a point table with symbols, plus three legend tables. OpenGAS
 * unpacks data.csv into _dataTable and metadata.xml into _metadata, fills the field pickers, and
 * records the loaded path in _strGASOpen. LoadPreviousSettings then restores choices stored in an
 * earlier output table. The OK button or AutoRun checks that the loaded path still matches the
 * input, then calls ImportGasWithLegends. That closes an already open output table, runs ImportGAS
 * to build and save the point table, writes the legends and reopens the result. The only state
 * shared across these steps is the form's fields, so OpenGAS must succeed for the current input
 * path before either import entry point will run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using Galrono;
using Galrono.IO;
using Galrono.IO.Csv;
using ICSharpCode.SharpZipLib.Zip;
using Galrono.Windows.Forms;

namespace GASImporter
{
	/// <summary>
	/// Import dialog hosted on UtilityForm. It can be driven interactively through its controls, or
	/// headless when a non-empty input filename reaches the constructor.
	/// </summary>
	public class GasImporterForm : Galrono.Windows.Forms.UtilityForm
	{
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.TextBox outputFileEdit;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.OpenFileDialog openGASFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button outputFileBtn;
		private System.Windows.Forms.TextBox inputFileEdit;
		private System.Windows.Forms.Button inputFileBtn ;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Full path of the archive now held in _dataTable and _metadata. Set only when OpenGAS
		/// succeeds, reset to "" on failure, and compared with the input box before every import.
		/// </summary>
		string _strGASOpen;
		/// <summary>
		/// Input path for headless mode. GasImporterForm_Load starts AutoRun when this is
		/// non-empty.
		/// </summary>
		string _autoProcessGASFilename;
		string  _autoProcessOutputFilename ;
		/// <summary>
		/// Rows read from the archive's data.csv. Column names have the characters &amp; &lt; &gt;
		/// " , and tab rewritten into two-character escapes.
		/// </summary>
		DataTable _dataTable;
		/// <summary>
		/// Metadata inferred from metadata.xml. The code reads its tables specialColumns, variable,
		/// column, shapeAttribute, sizeAttribute and colourAttribute.
		/// </summary>
		DataSet _metadata;
		/// <summary>
		/// Default coordinate-system clause handed to CreateTableMap. projectionBtn_Click or the
		/// CoordSys value stored in a previous output table can replace it.
		/// </summary>
		string _strProjection = "NonEarth Units \"m\" Bounds (-10000000,-10000000) (10000000,10000000)";
		string _strProjectionNiceName = "Non-Earth (meters)";
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox keyFieldCombo;
		private System.Windows.Forms.ComboBox eastingFieldCombo;
		private System.Windows.Forms.ComboBox northingFieldCombo;
		private System.Windows.Forms.GroupBox outputGroupBox;
		private System.Windows.Forms.Button projectionBtn;
		private System.Windows.Forms.Label projectionLabel;
		private System.Windows.Forms.RadioButton allDataRadio;
		private System.Windows.Forms.RadioButton visibleOnlyRadio;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox nullValueText;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Besides showing progress, its Visible flag tells cancelBtn_Click that an import is
		/// running, so Cancel aborts instead of closing the form.
		/// </summary>
		private Galrono.Windows.Forms.ProgressBar progressBar;
		/// <summary>
		/// Two-list field chooser. Its SelectedItems, minus the key, easting and northing fields,
		/// become the extra columns of the output table.
		/// </summary>
		private Galrono.Windows.Forms.ItemSelect itemSelectDataCol;
		private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar1;
		private System.Windows.Forms.ErrorProvider errorProvider;

		/// <summary>
		/// The connection is built before the filenames are stored. Neither value is used until the
		/// Load event fires.
		/// </summary>
		public GasImporterForm(string inputFilename, string outputFilename)
		{
			InitializeComponent();

			// Construct COM Object
			_mapInfo = new Galrono.MIConnection() ;
			this.ConnectMapInfo(true);
			_autoProcessGASFilename = inputFilename;
			_autoProcessOutputFilename = outputFilename;
		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components created by the designer are disposed only on an explicit dispose; the
			// base class always runs.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GasImporterForm));
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.outputGroupBox = new System.Windows.Forms.GroupBox();
			this.projectionLabel = new System.Windows.Forms.Label();
			this.projectionBtn = new System.Windows.Forms.Button();
			this.outputFileEdit = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.outputFileBtn = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.inputFileEdit = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.inputFileBtn = new System.Windows.Forms.Button();
			this.openGASFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.nullValueText = new System.Windows.Forms.TextBox();
			this.northingFieldCombo = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.eastingFieldCombo = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.keyFieldCombo = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.itemSelectDataCol = new Galrono.Windows.Forms.ItemSelect();
			this.visibleOnlyRadio = new System.Windows.Forms.RadioButton();
			this.allDataRadio = new System.Windows.Forms.RadioButton();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.progressBar = new Galrono.Windows.Forms.ProgressBar();
			this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
			this.outputGroupBox.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			// 
			// cancelBtn
			// 
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// outputGroupBox
			// 
			resources.ApplyResources(this.outputGroupBox, "outputGroupBox");
			this.outputGroupBox.Controls.Add(this.projectionLabel);
			this.outputGroupBox.Controls.Add(this.projectionBtn);
			this.outputGroupBox.Controls.Add(this.outputFileEdit);
			this.outputGroupBox.Controls.Add(this.label6);
			this.outputGroupBox.Controls.Add(this.outputFileBtn);
			this.outputGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.outputGroupBox.Name = "outputGroupBox";
			this.outputGroupBox.TabStop = false;
			// 
			// projectionLabel
			// 
			resources.ApplyResources(this.projectionLabel, "projectionLabel");
			this.projectionLabel.Name = "projectionLabel";
			this.projectionLabel.Click += new System.EventHandler(this.projectionLabel_Click);
			// 
			// projectionBtn
			// 
			resources.ApplyResources(this.projectionBtn, "projectionBtn");
			this.projectionBtn.Name = "projectionBtn";
			this.projectionBtn.Click += new System.EventHandler(this.projectionBtn_Click);
			// 
			// outputFileEdit
			// 
			resources.ApplyResources(this.outputFileEdit, "outputFileEdit");
			this.outputFileEdit.Name = "outputFileEdit";
			this.outputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.outputFileEdit_Validating);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// outputFileBtn
			// 
			resources.ApplyResources(this.outputFileBtn, "outputFileBtn");
			this.outputFileBtn.ImageList = this.imageList;
			this.outputFileBtn.Name = "outputFileBtn";
			this.outputFileBtn.Click += new System.EventHandler(this.outputFileBtn_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Silver;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.inputFileEdit);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.inputFileBtn);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// inputFileEdit
			// 
			resources.ApplyResources(this.inputFileEdit, "inputFileEdit");
			this.inputFileEdit.Name = "inputFileEdit";
			this.inputFileEdit.TextChanged += new System.EventHandler(this.inputFileEdit_TextChanged);
			this.inputFileEdit.Leave += new System.EventHandler(this.inputFileEdit_Leave);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// inputFileBtn
			// 
			resources.ApplyResources(this.inputFileBtn, "inputFileBtn");
			this.inputFileBtn.ImageList = this.imageList;
			this.inputFileBtn.Name = "inputFileBtn";
			this.inputFileBtn.Click += new System.EventHandler(this.inputFileBtn_Click);
			// 
			// openGASFileDialog
			// 
			resources.ApplyResources(this.openGASFileDialog, "openGASFileDialog");
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "TAB";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.nullValueText);
			this.groupBox3.Controls.Add(this.northingFieldCombo);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.eastingFieldCombo);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.keyFieldCombo);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// nullValueText
			// 
			resources.ApplyResources(this.nullValueText, "nullValueText");
			this.nullValueText.Name = "nullValueText";
			this.nullValueText.TextChanged += new System.EventHandler(this.nullValueText_TextChanged);
			this.nullValueText.Validating += new System.ComponentModel.CancelEventHandler(this.nullValueText_Validating);
			// 
			// northingFieldCombo
			// 
			resources.ApplyResources(this.northingFieldCombo, "northingFieldCombo");
			this.northingFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.northingFieldCombo.Name = "northingFieldCombo";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// eastingFieldCombo
			// 
			resources.ApplyResources(this.eastingFieldCombo, "eastingFieldCombo");
			this.eastingFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.eastingFieldCombo.Name = "eastingFieldCombo";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// keyFieldCombo
			// 
			resources.ApplyResources(this.keyFieldCombo, "keyFieldCombo");
			this.keyFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.keyFieldCombo.Name = "keyFieldCombo";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// itemSelectDataCol
			// 
			resources.ApplyResources(this.itemSelectDataCol, "itemSelectDataCol");
			this.itemSelectDataCol.ItemDisplayMember = "";
			this.itemSelectDataCol.Name = "itemSelectDataCol";
			this.itemSelectDataCol.Selected_SelectedItem = null;
			this.itemSelectDataCol.SelectedItems = new object[0];
			this.itemSelectDataCol.UnSelected_SelectedItem = null;
			this.itemSelectDataCol.UnSelectedItems = new object[0];
			this.itemSelectDataCol.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectDataCol_ItemUnSelected_DoubleClick);
			this.itemSelectDataCol.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.itemSelectDataCol_ItemSelected_DoubleClick);
			// 
			// visibleOnlyRadio
			// 
			this.visibleOnlyRadio.Checked = true;
			resources.ApplyResources(this.visibleOnlyRadio, "visibleOnlyRadio");
			this.visibleOnlyRadio.Name = "visibleOnlyRadio";
			this.visibleOnlyRadio.TabStop = true;
			// 
			// allDataRadio
			// 
			resources.ApplyResources(this.allDataRadio, "allDataRadio");
			this.allDataRadio.Name = "allDataRadio";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.itemSelectDataCol);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.allDataRadio);
			this.groupBox4.Controls.Add(this.visibleOnlyRadio);
			this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.IsAborting = true;
			this.progressBar.Name = "progressBar";
			// 
			// brandedTitleBar1
			// 
			this.brandedTitleBar1.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Galrono;
			resources.ApplyResources(this.brandedTitleBar1, "brandedTitleBar1");
			this.brandedTitleBar1.Image = ((System.Drawing.Image)(Resource.ioGas));
			this.brandedTitleBar1.ImageWidth = 43;
			this.brandedTitleBar1.Name = "brandedTitleBar1";
			this.brandedTitleBar1.ShowHelp = true;
			this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
			this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
			this.brandedTitleBar1.HelpClick += new System.EventHandler(this.helpBtn_Click);
			// 
			// GasImporterForm
			// 
			resources.ApplyResources(this, "$this");
            this.Controls.Add(this.brandedTitleBar1);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.outputGroupBox);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okButton);
			this.Name = "GasImporterForm";
			this.Load += new System.EventHandler(this.GasImporterForm_Load);
			this.Activated += new System.EventHandler(this.GasImporterForm_Activated);
			((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
			this.outputGroupBox.ResumeLayout(false);
			this.outputGroupBox.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs both checks every time, so the projection error and the null-value error can appear
		/// together; returns false if either fails.
		/// </summary>
		bool IsValid()
		{
			bool bOk = true;
			if (   (_strProjection == null) 
				|| (_strProjection.Length < 1) )
			{
				errorProvider.SetError(projectionBtn, Resource.ErrorProjectionNotSet);
				bOk = false;
			}

			double dOut;
			if ( double.TryParse(nullValueText.Text, NumberStyles.Float, null, out dOut) )
			{
				errorProvider.SetError(nullValueText, "");
			}
			else
			{
				errorProvider.SetError(nullValueText, Resource.ErrorNullValueMustBeNumber);
				bOk = false;
			}

			return bOk ;
		}

		/// <summary>
		/// Unpacks the archive into a temp folder named after the input file, loads both files,
		/// fills the pickers and preselects fields from the metadata. Returns true only when the
		/// data has rows and the metadata has a specialColumns table.
		/// </summary>
		bool OpenGAS(string strInputFile)
		{
			// For example, C:\data\survey.gas extracts to survey under the temp path. Any two
			// inputs with the same base name share that folder.
			string strTempFolder = Path.Combine(Path.GetTempPath () , Path.GetFileNameWithoutExtension ( strInputFile ) ) ;
			// Reloading is skipped only when the path string matches exactly, so the same file
			// typed with different case is unpacked again.
			if (_strGASOpen == strInputFile)
			{
				return true ; //don't do it again..
			}

			// A missing file returns false without touching _strGASOpen or the current pickers.
			if (!File.Exists(strInputFile))
			{
				return false; //file not there
			}
			
			// Any existing folder is deleted before extraction so that files from an earlier
			// archive cannot mix with this one.
			try
			{
				// remove temp GAS data dir if exists
				if (Directory.Exists(strTempFolder))
					Directory.Delete(strTempFolder, true);
				// Create zip class 
				FastZip fastZip = new FastZip();
				fastZip.ExtractZip(strInputFile,strTempFolder, null);
				
				// The archive is expected to hold data.csv at its root; any failure to open it
				// lands in the catch below.
				string csvFilePath = Path.Combine(strTempFolder, "data.csv");
				_dataTable = new DataTable();
				using (CsvReader reader = new CsvReader(new StreamReader(csvFilePath), true))
				{
					FillFromReaderDataAdapter ada = new FillFromReaderDataAdapter();
					ada.FillFromReader(_dataTable, reader);
				}
				// Escapes characters the output table cannot take in names. For example, Cu<5
				// becomes Cu_l5 and Fe,tot becomes Fe_ctot. FullNormalName reverses these escapes
				// for legend text.
				for (int i = 0; i < _dataTable.Columns.Count; i++)
				{
					_dataTable.Columns[i].ColumnName = _dataTable.Columns[i].ColumnName.Replace("&", "_a");
					_dataTable.Columns[i].ColumnName = _dataTable.Columns[i].ColumnName.Replace("<", "_l");
					_dataTable.Columns[i].ColumnName = _dataTable.Columns[i].ColumnName.Replace(">", "_g");
					_dataTable.Columns[i].ColumnName = _dataTable.Columns[i].ColumnName.Replace("\"", "_q");
					_dataTable.Columns[i].ColumnName = _dataTable.Columns[i].ColumnName.Replace(",", "_c");
					_dataTable.Columns[i].ColumnName = _dataTable.Columns[i].ColumnName.Replace("\t", "_t");
					
				}				

				_metadata = new DataSet();
				string xmlMetaDataPath = Path.Combine(strTempFolder, "metadata.xml");
				XmlReaderSettings xmlSettings = new XmlReaderSettings();
				// With DTDs ignored and no resolver, reading the metadata fetches no external
				// entities or schemas.
				xmlSettings.DtdProcessing = DtdProcessing.Ignore;
				xmlSettings.XmlResolver = null;
				using (XmlReader xmlReader = XmlReader.Create(xmlMetaDataPath, xmlSettings))
				{
					// InferTypedSchema gives inferred columns numeric or boolean types where the
					// text allows, rather than leaving every value as a string.
					_metadata.ReadXml(xmlReader, XmlReadMode.InferTypedSchema);
				}

				// The pickers are cleared before the success check, so a failed load leaves them
				// empty instead of showing columns from the previous file.
				this.keyFieldCombo.Items.Clear();
				this.eastingFieldCombo.Items.Clear();
				this.northingFieldCombo.Items.Clear();
				this.itemSelectDataCol.UnSelectedItems = new object[] {};
				this.itemSelectDataCol.SelectedItems = new object[] {};
				// A file that unpacks but has no data rows or no specialColumns table falls
				// through to the failure return below.
				if ( _dataTable != null &&
					 _metadata != null &&
					 _metadata.Tables.Contains("specialColumns") &&
					_dataTable.Rows.Count > 0)
				{
					_strGASOpen = strInputFile;
					
					string[] strRet = new string[ _dataTable.Columns.Count];
					for (int i = 0; i < _dataTable.Columns.Count; i++)
					{
						strRet[i] =_dataTable.Columns[i].ColumnName;
					}
					this.keyFieldCombo.Items.AddRange(strRet);
					this.eastingFieldCombo.Items.AddRange(strRet);
					this.northingFieldCombo.Items.AddRange(strRet);
					this.itemSelectDataCol.UnSelectedItems = strRet;
					// Key, easting and northing default to the names in the first specialColumns
					// row. Those names go through NormalName so they match the column names in
					// _dataTable.
					if (_metadata.Tables.Contains("specialColumns") && _metadata.Tables["specialColumns"].Rows.Count > 0)
					{
						if (_metadata.Tables["specialColumns"].Columns.Contains("id"))
						{
							this.keyFieldCombo.SelectedItem = NormalName( (string)(_metadata.Tables["specialColumns"].Rows[0]["id"]) );
						}
						if (_metadata.Tables["specialColumns"].Columns.Contains("map_east"))
						{
							this.eastingFieldCombo.SelectedItem = NormalName( (string)(_metadata.Tables["specialColumns"].Rows[0]["map_east"]));
						}
						if (_metadata.Tables["specialColumns"].Columns.Contains("map_north"))
						{
							this.northingFieldCombo.SelectedItem = NormalName( (string)(_metadata.Tables["specialColumns"].Rows[0]["map_north"]));
						}
					}

					if ( _metadata.Tables.Contains("variable") && _metadata.Tables["variable"].Rows.Count > 0)
					{
						// The Max aggregate keeps only the newest selection group. For example,
						// ids 0, 1 and 1 select the two rows whose id is 1, and each of their
						// variables is moved into the selected list.
						DataRow[] drs = _metadata.Tables["variable"].Select("variableSelection_Id = Max(variableSelection_Id)");
						foreach ( DataRow dr in drs )
						{
							this.SelectField( NormalName(dr["variableName"].ToString()));
						}
					}

					return true; // All OK
				}
			}
			catch
			{
				// Any exception during unpacking or parsing turns into a false return, with the
				// loaded path cleared.
				_strGASOpen = "";
			}
			finally
			{
				// If the Control key is held down when the load ends, the extracted folder is left
				// in the temp directory; otherwise it is removed.
				if ( !NativeWIN32.IsKeyDown(Keys.ControlKey) )
				{
					// remove temp GAS data dir if exists
					if (Directory.Exists(strTempFolder))
						Directory.Delete(strTempFolder, true);
				}
			}
			_strGASOpen = "";
			return false; // failed
		}

		/// <summary>
		/// Undoes only the _u escape, so Au_uppm becomes Au_ppm. That is enough to match metadata
		/// names against the column names in _dataTable.
		/// </summary>
		static string NormalName(string excapedName)
		{
			string newName = excapedName;
			newName = newName.Replace("_u", "_");
			return newName;
		}

		/// <summary>
		/// Full reverse of the escapes, used for legend descriptions. _u is handled last, so _ua
		/// becomes _a instead of being read as an escaped ampersand.
		/// </summary>
		static string FullNormalName(string excapedName)
		{
			string newName = excapedName;
			newName = newName.Replace("_a", "&");
			newName = newName.Replace("_l", "<");
			newName = newName.Replace("_g", ">");
			newName = newName.Replace("_q", "\"");
			newName = newName.Replace("_c", ",");
			newName = newName.Replace("_t", "\t");
			newName = newName.Replace("_u", "_");
			return newName;
		}

		/// <summary>
		/// Picks a symbol code from the row's shape and filled values: filled gives 33 plus the
		/// shape, unfilled gives 42 plus the shape. For example, shape 3 unfilled gives 45. Shapes
		/// outside 0 to 8 fall back to the shape 0 codes. The font is the same in every case.
		/// </summary>
		static int GetGASSymbol(DataRow row, out string strFont)
		{
			int symbol ;
			int shape = Convert.ToInt32( row["shape"] );
			bool filled = Convert.ToBoolean( row["filled"] );
			switch(shape)
			{
				case 0:
				{
				if (filled)
				{
						symbol = 33;
				}
				else
				{
						symbol = 42;
				}
				strFont = "ET GAS Symbols";
				break;
				}
				case 1:
				{
					if (filled)
					{
						symbol = 34;
					}
					else
					{
						symbol = 43;
					}
					strFont = "ET GAS Symbols";
					break;
				}
				case 2:
				{
					if (filled)
					{
						symbol = 35;
					}
					else
					{
						symbol = 44;
					}
					strFont = "ET GAS Symbols";
					break;
				}
				case 3:
				{
					if (filled)
					{
						symbol = 36;
					}
					else
					{
						symbol = 45;
					}
					strFont = "ET GAS Symbols";
					break;
				}
				case 4:
				{
					if (filled)
					{
						symbol = 37;
					}
					else
					{
						symbol = 46;
					}
					strFont = "ET GAS Symbols";
					break;
				}
				case 5:
				{
					if (filled)
					{
						symbol = 38;
					}
					else
					{
						symbol = 47;
					}
					strFont = "ET GAS Symbols";
					break;
				}
				case 6:
				{
					if (filled)
					{
						symbol = 39;
					}
					else
					{
						symbol = 48;
					}
					strFont = "ET GAS Symbols";
					break;
				}
				case 7:
				{
					if (filled)
					{
						symbol = 40;
					}
					else
					{
						symbol = 49;
					}
					strFont = "ET GAS Symbols";
					break;
				}
				case 8:
				{
					if (filled)
					{
						symbol = 41;
					}
					else
					{
						symbol = 50;
					}
					strFont = "ET GAS Symbols";
					break;
				}
				default:
					if (filled)
					{
						symbol = 33;
					}
					else
					{
						symbol = 42;
					}
					strFont = "ET GAS Symbols";
					break;
			}
			return symbol;
		}

		/// <summary>
		/// The size column is used unchanged as the point size.
		/// </summary>
		static int GetGASPointSize(DataRow row)
		{
			return Convert.ToInt32( row["size"] );
		}

		/// <summary>
		/// Strips the alpha byte so only the RGB part remains. For example, 0xFF336699 becomes
		/// 0x00336699, which is 3368601.
		/// </summary>
		static int GetGASColor(MIConnection mapInfo, DataRow row)
		{
			Color color = Color.FromArgb(Convert.ToInt32( row["colour"] ));
			return Color.FromArgb(0, color).ToArgb();
		}

		/// <summary>
		/// Checks run in this order: control validation, loaded data, projection and null value,
		/// then whether the input box still names the loaded file.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			string strOutputTab = outputFileEdit.Text;
			string strGASInputFile = inputFileEdit.Text ;
			string strErrMsg = "";
			bool bVisibleOnly = this.visibleOnlyRadio.Checked ;

			// ValidateChildren fires the Validating handlers, including the null-value and
			// output-file checks, and stops the click if any handler cancels.
			if (  !this.ValidateChildren()  ) return ;

			if (  this._dataTable == null  )
			{
				MessageBox.Show(this, Resource.ErrorLoadFileFirst );
				return ;
			}
			if (  !this.IsValid()  )
			{
				return ;
			}
			
			// Catches an input path that was edited without the box losing focus, which is what
			// triggers a reload.
			if (  this._strGASOpen != strGASInputFile  )
			{
				MessageBox.Show(this, Resource.ErrorGASFileHasNotBeenOpened);
				return;
			}

			// IsValid has already confirmed that this text parses in the current culture.
			double nullValue = Convert.ToDouble(nullValueText.Text);

			List<string> strOtherFieldsAList = new List<string>();
			string strField;
			//create a list of fields that are NOT the other selected fields
			string tableEasting = _mapInfo.TableNameFromFilename(eastingFieldCombo.Text) ;
			string tableNorthing = _mapInfo.TableNameFromFilename(northingFieldCombo.Text) ;
			string tableKey = _mapInfo.TableNameFromFilename(keyFieldCombo.Text) ;
			string eastingFieldCombo_Text = eastingFieldCombo.Text;
			string northingFieldCombo_Text = northingFieldCombo.Text;
			string keyFieldCombo_Text = keyFieldCombo.Text;
			for ( int i = 0 ; i < itemSelectDataCol.SelectedItems.Length;i++)
			{
				strField = (string)itemSelectDataCol.SelectedItems[i];
				if (    (strField != eastingFieldCombo_Text)    
						&& (strField != northingFieldCombo_Text)    
						&& (strField != keyFieldCombo_Text)    
						&& (strField != tableEasting)    
						&& (strField != tableNorthing) 
						&& (strField != tableKey) 
					)
				{
					strOtherFieldsAList.Add(strField);
				}
			}
			
			// Disabling OK blocks a second import, and the visible bar turns Cancel into an abort
			// request for the running import.
			okButton.Enabled = false ;
			progressBar.Begin(0, _dataTable.Rows.Count);
			progressBar.Visible = true;

			if ( !GasImporterForm.ImportGasWithLegends( this._mapInfo,
													    this._strProjection, 
													    this._strProjectionNiceName, 
													    strGASInputFile, 
														strOutputTab, 
														keyFieldCombo_Text, 
                                                        eastingFieldCombo_Text, 
                                                        northingFieldCombo_Text, 
														strOtherFieldsAList.ToArray(),
														this._dataTable,
														this._metadata,
														bVisibleOnly,
														nullValue,
														ref strErrMsg,
														progressBar
													  ) )
			{
				// On failure the message comes from ImportGAS through strErrMsg. Either way, the
				// button and the bar are restored afterwards.
				MessageBox.Show(this, strErrMsg, Resource.Error);
			}

			okButton.Enabled = true ;
			progressBar.Visible = false;
			progressBar.End();
		}

		/// <summary>
		/// Imports the data and then writes the symbol, size and colour legends next to the output
		/// file. If the output table was already open, its mapper usage is recorded before closing
		/// it and restored after reopening, so existing map windows keep showing it.
		/// </summary>
		private static bool ImportGasWithLegends( MIConnection mapInfo, 
			                                     string strProjection, 
												 string strProjectionNiceName, 
												 string strInputFile,
												 string strOutputTab,
												 string strKey, 
												 string strEasting, 
												 string strNorthing, 
												 string[] strOtherFields, 
												 DataTable dataTable,
												 DataSet metadata,
												 bool bVisibleOnly,
												 double nullValue,
												 ref string strErrorMsg,
												 IProgressCallback progressCallback
												)
		{
			bool ret = false ;
			bool overWriting;
			int[] usageMapper = null;
			int[] usageWindow = null;
			// The output table must be closed before ImportGAS recreates it at the same path.
			overWriting = mapInfo.GetTablePathOpen(strOutputTab) ;
			if (   overWriting )
			{
				string table = mapInfo.GetTablePathTableName(strOutputTab);
				mapInfo.GetTableMapperUsage(table, out usageMapper, out usageWindow );
				mapInfo.CloseTabFile(strOutputTab);
			}

			if (ImportGAS( mapInfo, 
						   strProjection, 
							strProjectionNiceName,
						   strInputFile,
						   strOutputTab,
						   strKey, 
						   strEasting, 
						   strNorthing, 
						   strOtherFields,
						   dataTable,
						   metadata,
						   bVisibleOnly,
						   nullValue,
						   ref strErrorMsg,
						   progressCallback
						  )
					   )
			{
				string legendPath;

				ArrayList legendRowList = new ArrayList() ;
				ArrayList themeDescriptionList = new ArrayList() ;
				legendRowList.Clear();
				themeDescriptionList.Clear();
					
				string sLegendRow, strFont;
				// Starting values for the shape legend. For each row, GetGASSymbol replaces the
				// symbol and font, while colour stays black and size stays 10.
				int symbol = 34; 
				int color;
				int size = 10; 
				strFont = "MapInfo Symbols";
				color = mapInfo.RGB(0,0, 0);
				// For example, C:\out\rocks.tab gives C:\out\rocks_Symbol_Legend.tab.
				legendPath = Path.Combine(Path.GetDirectoryName(strOutputTab),
									  String.Format("{0}_Symbol_Legend.tab",
														  Path.GetFileNameWithoutExtension(
																		   strOutputTab)));			

				// One legend entry per shapeAttribute row, in table order, matching the indexes
				// that ImportGAS reads from __gas__shape__.
				foreach (DataRow row in metadata.Tables["shapeAttribute"].Rows)
				{
					symbol = GetGASSymbol(row, out strFont);
					sLegendRow = String.Format("Symbol({0},{1},{2},\"{3}\",{4},{5})",
										   symbol,
										   color,
											size,
										   strFont,
										   0,
										   0);					
					legendRowList.Add(sLegendRow);
					themeDescriptionList.Add(FullNormalName(row["name"].ToString()));
				}

				CreateGASLegend(mapInfo, 
					legendPath, 
					//themeDescriptions
					(string[])(themeDescriptionList.ToArray(typeof(string))),
					//themeSymbols
					(string[])(legendRowList.ToArray(typeof(string)))
					);

				legendRowList.Clear();
				themeDescriptionList.Clear();

				symbol = 35; 
				size = 10; 
				strFont = "MapInfo Symbols";
				color = mapInfo.RGB(0,0, 0);
				legendPath = Path.Combine(Path.GetDirectoryName(strOutputTab),
				String.Format("{0}_Size_Legend.tab",
				Path.GetFileNameWithoutExtension(
					strOutputTab)));			

				// In the size legend, symbol, font and colour are fixed, and only the point size
				// changes with each sizeAttribute row.
				foreach (DataRow row in metadata.Tables["sizeAttribute"].Rows)
				{
					size = GetGASPointSize(row);
					sLegendRow = String.Format("Symbol({0},{1},{2},\"{3}\",{4},{5})",
								   symbol,
								   color,
								   size,
								   strFont,
								   0,
								   0);					
					legendRowList.Add(sLegendRow);
					themeDescriptionList.Add(FullNormalName(row["name"].ToString()));
				}

				CreateGASLegend(mapInfo, 
					legendPath, 
					//themeDescriptions
					(string[])(themeDescriptionList.ToArray(typeof(string))),
					//themeSymbols
					(string[])(legendRowList.ToArray(typeof(string)))
					);

				legendRowList.Clear();
				themeDescriptionList.Clear();
					
				symbol = 33; 
				size = 10;
				strFont = "MapInfo Symbols";
				color = mapInfo.RGB(0,0, 0);
				legendPath = Path.Combine(Path.GetDirectoryName(strOutputTab),
					String.Format("{0}_Color_Legend.tab",
					Path.GetFileNameWithoutExtension(
					strOutputTab)));			

				// In the colour legend, symbol and size are fixed, and only the colour changes
				// with each colourAttribute row.
				foreach (DataRow row in metadata.Tables["colourAttribute"].Rows)
				{
					color = GetGASColor(mapInfo, row);
					sLegendRow = String.Format("Symbol({0},{1},{2},\"{3}\",{4},{5})",
								   symbol,
								   color,
								   size,
								   strFont,
								   0,
								   0);					
					legendRowList.Add(sLegendRow);
					themeDescriptionList.Add(FullNormalName(row["name"].ToString()));
				}

				CreateGASLegend(mapInfo, 
					legendPath, 
					//themeDescriptions
					(string[])(themeDescriptionList.ToArray(typeof(string))),
					//themeSymbols
					(string[])(legendRowList.ToArray(typeof(string)))
					);

				// A previously open table goes back into the windows it was in. A new table gets
				// its own mapper, zoomed to the whole of layer 0.
				string table = mapInfo.OpenTable(strOutputTab);
				if (overWriting)
					mapInfo.TableReopen(table, usageMapper, usageWindow);
				else
				{
					// add to mapper
					mapInfo.NewMapper(mapInfo.TableNameFromFilename(strOutputTab));
					// set zoom to layer
					mapInfo.SetMapperZoomEntireLayer(mapInfo.GetFrontWindowID(),0);
				}
				//Set resulting boolean
				ret = true ;
			}
			else
			{
				ret = false;
			}
			return ret ;
		}
									          
		/// <summary>
		/// Builds the output table with a fixed layout: column 0 is the key as text of width 100,
		/// columns 1 and 2 are easting and northing as floats, and the selected extra fields follow
		/// from column 3. It then inserts one symbolised point per kept row, indexes, saves, stores
		/// the import settings as table metadata and closes the table.
		/// </summary>
		private static bool ImportGAS(  MIConnection mapInfo, 
		                                string strProjection, 
		                                string strProjectionNiceName, 
		                                string strInputFile,
		                                string strOutputTab,
		                                string strKey, 
		                                string strEasting, 
		                                string strNorthing, 
		                                string[] strOtherFields, 
		                                DataTable dataTable,
		                                DataSet metadata,
		                                bool bVisibleOnly,
		                                double nullValue,
		                                ref string strErrorMsg , 
		                                IProgressCallback progressCallback
									 )
		{
			ArrayList fieldNames = new ArrayList(strOtherFields.Length + 3);	//cloumn names for new tab table

            ColumnType[] fieldTypes = new ColumnType[strOtherFields.Length + 3];//column types for new tab table
			string[] fieldLengths = new string[strOtherFields.Length + 3];		//column lengths for new tab table, if char type	

			//set up a few useful values
			string strKeyField = strKey; //name for the object id, may be changed in future. Is also column name of tab table
			bool[] isConstantNullValue = new bool[strOtherFields.Length];
			bool[] setFloat = new bool[strOtherFields.Length];
			string strRow = "";
			const int progressBar_BarSize = 400; // change 400 to get different progress resolution
			int progressBar_StepSize = 1;

			try
			{
				// A key that is also the easting or northing field would give two columns with the
				// same name. In that case the key column is called _KEY, but its values are still
				// read from strKey.
				if (strKey == strEasting)
					strKeyField = "_KEY";
				if (strKey == strNorthing)
					strKeyField = "_KEY";
				fieldNames.Add(mapInfo.TableNameFromFilename(strKeyField));//column name for new tab table
				fieldTypes[0] = ColumnType.Char ;    							//column tpye for new tab table
				fieldLengths[0] = "100";

				fieldNames.Add(mapInfo.TableNameFromFilename(strEasting));//column name for new tab table
				fieldTypes[1] = ColumnType.Float ;    							//column tpye for new tab table
				fieldLengths[1] = "";

				fieldNames.Add(mapInfo.TableNameFromFilename(strNorthing));//column name for new tab table
				fieldTypes[2] = ColumnType.Float ;    							//column tpye for new tab table
				fieldLengths[2] = "";

				List<int> charFieldIndex;
				List<string> charFieldNames;
				charFieldIndex = new List<int>();
				charFieldNames= new List<string>();

				//Set up arrays for new table columns based on selected fields
	            for (int i = 0; i < strOtherFields.Length; i++)
	            {

	                string strField = mapInfo.TableNameFromFilename(strOtherFields[i]); // field name from selected list
	                fieldNames.Add(strField);
	                // The table type comes from the first entry that SystemTypeToColumnType
	                // returns for the DataTable column's type.
	                fieldTypes[3 + i] = mapInfo.SystemTypeToColumnType(dataTable.Columns[strOtherFields[i]].DataType)[0]; //type for new tab table
	                //maxLength included only for char fields in new tab table, but ok to set
	                fieldLengths[3 + i] = String.Format("{0}", dataTable.Columns[strOtherFields[i]].MaxLength);
					setFloat[i] = false;
	                // Text columns are kept as text or forced to float. A Text type in the
	                // metadata keeps them as text, and Numeric or Non-plot forces float. Without
	                // either, float is chosen when DatabaseView.GetFieldTypeOnly returns true for
	                // double and DBNull; otherwise they stay text.
	                switch (fieldTypes[3 + i])
	                {
		                case ColumnType.Char:
							Type colType = GetColumnTypeFromMetaData(metadata, strOtherFields[i]) ;
							if (colType == typeof(string))
							{
								charFieldIndex.Add(i);
								charFieldNames.Add(strOtherFields[i]);
							}
							else if ( colType == typeof(double) )
							{
								//Force to FLOAT
								setFloat[ i] = true;
								fieldTypes[ 3 + i] = ColumnType.Float ;
								isConstantNullValue[ i] = true;
							}
							else if (DatabaseView.GetFieldTypeOnly(dataTable, strOtherFields[i], true, typeof(double), typeof(DBNull)))
	                        {
								//Force to FLOAT
			                    setFloat[ i] = true;
	                            fieldTypes[ 3 + i] = ColumnType.Float ;
			                    isConstantNullValue[ i] = true;
							}
							else
							{
								charFieldIndex.Add(i);
								charFieldNames.Add(strOtherFields[i]);
							}
							break;

	                    // Float columns have empty cells replaced with nullValue when rows are
	                    // written.
	                    case ColumnType.Float:
	                    {
							isConstantNullValue[ i] = true ;
	                        break;
	                    }

						// Columns of other types keep DBNull cells as they are.
						default:
						{
							isConstantNullValue[ i] = false ;
							break ;
						}
	                }
	            }

				// Any CHar fields, we need to set the correct width (must be longest in table)
				if (charFieldIndex.Count > 0)
				{
					int[] fieldLength = new int[charFieldIndex.Count] ;
					GetFieldLengthForCharFields( dataTable, charFieldNames, fieldLength);
					for ( int i = 0 ; i < charFieldIndex.Count ; i++)
					{
						fieldLengths[ 3 + charFieldIndex[i] ] = String.Format("{0}", fieldLength[i]);
					}
				}
			
				string tableName = mapInfo.TableNameFromFilename(strOutputTab);
				// CreatePoint stores each point under this name, and the same name fills the final
				// Obj slot of every insert, so the point becomes the row's geometry.
				string strObj = "_strGASObj" ;
	            // Has one more slot than the current field list; Obj is added to that list after
	            // the table is created.
	            object[] fieldValue = new object[fieldNames.Count + 1];
	            string[] strFields =    null;
				bool bRet ;

				// Create the new table, projection bounds and coordsys
				if ( !mapInfo.CreateTable(tableName, strOutputTab, 
	(string[])(fieldNames.ToArray(typeof(string))), fieldTypes, fieldLengths) )
				{
					strErrorMsg = mapInfo.LastErrorDescription ();
					return false ;
				}

				// A failure to set the table's coordinate system aborts with the connection's last
				// error message; the table has already been created at this point.
				if ( !mapInfo.CreateTableMap(tableName, 
											   strProjection
											 )
				   )
				{
					strErrorMsg = mapInfo.LastErrorDescription();
					return false;
				}
				
				mapInfo.SetCoordSysTable(tableName);			

				//fill strFields array for InsertTablefieldValue(...)
				fieldNames.Add("Obj");
				strFields = (string[])(fieldNames.ToArray(typeof(string)));
				fieldValue[fieldValue.Length - 1]= strObj ;

				//Import data and create points
				progressBar_StepSize = dataTable.Rows.Count / progressBar_BarSize;
				if(progressBar_StepSize < 1)
					progressBar_StepSize = 1;

				//Loop through GAS data, symbolise, convert to MapInfo, and export everything
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					// DoEvents lets a Cancel click set IsAborting. An abort returns before the
					// index, save and metadata steps.
					if (i % progressBar_StepSize == 0)
					{
						progressCallback.StepTo(i);
						Application.DoEvents() ;
						if ( progressCallback.IsAborting)
						{
							strErrorMsg = Resource.AlertImportAbortByUser;
							return false;
						}
					}

					// Each data row carries indexes into the three attribute tables, which choose
					// its shape, size and colour.
					int shapeIndex = Convert.ToInt32(dataTable.Rows[i]["__gas__shape__"]) ;
					int sizeIndex = Convert.ToInt32(dataTable.Rows[i]["__gas__size__"]) ;
					int colourIndex = Convert.ToInt32(dataTable.Rows[i]["__gas__color__"]) ;

					//Overflows. GAS does not check this.
					if ( shapeIndex >= metadata.Tables["shapeAttribute"].Rows.Count ) shapeIndex = 0 ;
					if ( sizeIndex >= metadata.Tables["sizeAttribute"].Rows.Count ) sizeIndex = 0 ;
					if ( colourIndex >= metadata.Tables["colourAttribute"].Rows.Count ) colourIndex = 0 ;

					DataRow shapeRow = metadata.Tables["shapeAttribute"].Rows [ shapeIndex ] ;
					DataRow sizeRow = metadata.Tables["sizeAttribute"].Rows [ sizeIndex ] ;
					DataRow colourRow = metadata.Tables["colourAttribute"].Rows [ colourIndex ] ;

					// In visible-only mode, a row is skipped unless its shape, size and colour
					// entries are all marked visible.
					if ( bVisibleOnly )
					{
						bool keep =   Convert.ToBoolean (shapeRow ["visible"])
						              && Convert.ToBoolean(sizeRow ["visible"])
						              && Convert.ToBoolean(colourRow["visible"]);
						if ( !keep ) continue ;
					}

					//Symbol
     	            int symbol;
                    int size;
                    int color;  
					string strFont;

                    // Get Type of point  
					symbol = GetGASSymbol(shapeRow, out strFont);
                    // Point size  
					size = GetGASPointSize(sizeRow);
                    // Point colour
					color = GetGASColor(mapInfo, colourRow);
					// Build up symbol string
					strRow = String.Format("Symbol({0},{1},{2},\"{3}\",{4},{5})",
										   symbol,
										   color,
										   size,
										   strFont,
										   0,
										   0);
					//Insert Create Node with Symbol
					// or points other than 0,0
                    double x;
                    double y;
					// Only rows whose easting and northing both parse as doubles are written. The
					// cells are read as text, so an empty (DBNull) cell counts as not parsing. Rows
					// that fail to parse are skipped
					// silently and get no table record.
					if (   double.TryParse(dataTable.Rows[i][strEasting].ToString(), out x)
					    && double.TryParse(dataTable.Rows[i][strNorthing].ToString(), out y) )
					{
                      	mapInfo.CreatePoint(strObj, x, y, strRow);
                    
	
						// append to table
						fieldValue[0] = dataTable.Rows[i][strKey].ToString();
                        fieldValue[1] = Convert.ToDouble(dataTable.Rows[i][strEasting]);
                        fieldValue[2] = Convert.ToDouble(dataTable.Rows[i][strNorthing]);
						for (int j = 0; j < strOtherFields.Length ; j++)
						{
                            // For forced-float columns, DBNull is kept here and replaced by
                            // nullValue just below. Any value that cannot convert becomes
                            // nullValue directly. For example, 3.2 stays 3.2 and n/a becomes the
                            // null value.
                            if ( setFloat[j] )
                            {
	                            try
	                            {
		                            //If number still returns db.NULL, then just set to nullValue
		                            if ( dataTable.Rows[i][strOtherFields[j]].GetType() == typeof(DBNull))
		                                fieldValue[3 + j] = dataTable.Rows[i][strOtherFields[j]]; 
		                            else
		                                fieldValue[3 + j] = Convert.ToDouble(dataTable.Rows[i][strOtherFields[j]]); 
	                            }
	                            catch
	                            {
	                                fieldValue[3 + j] = nullValue; 
	                            }
                            }
                            else
                            {
                                // Columns that were not forced pass their cell value through
                                // unchanged, DBNull included.
                                fieldValue[3 + j] = dataTable.Rows[i][strOtherFields[j]]; 
                            }
							// For example, an empty cell in a float column with a null value of
							// -9999 is written as -9999.
							if ( isConstantNullValue[ j ] && (fieldValue[3 + j].GetType() == typeof(DBNull) ) )
							{
								fieldValue[3 + j] = nullValue ;
							}
						}

						bRet = mapInfo.InsertTableFieldValue(tableName, strFields, 
							fieldValue);
						if (!bRet)
						{
							// A failed insert shows one message per row and the loop carries on,
							// even in headless runs.
							MessageBox.Show(null, 
								string.Format(Resource.ErrorCouldNotSaveRow_0_1, 
								i, 
								mapInfo.LastErrorDescription())
								, Resource.Error);
						}
					}
					
				}

				// Create index on key column
				mapInfo.CreateTableIndex(tableName, (string)fieldNames[0] ) ;

				// now can save the tab table  safely
				mapInfo.SaveTable(tableName);

				// set some calibration info, in case we want to extract it later
				mapInfo.SetTableMetadata(tableName, @"\Galrono\GASImport\OrigFile", strInputFile);
				mapInfo.SetTableMetadata(tableName, @"\Galrono\GASImport\Key", strKey);
				mapInfo.SetTableMetadata(tableName, @"\Galrono\GASImport\Easting", strEasting);
				mapInfo.SetTableMetadata(tableName, @"\Galrono\GASImport\Northing", strNorthing);
				mapInfo.SetTableMetadata(tableName, @"\Galrono\GASImport\NullValue", nullValue.ToString());
				mapInfo.SetTableMetadata(tableName, @"\Galrono\GASImport\DisplayOptions", bVisibleOnly? "Visible" : "All");
				mapInfo.SetTableMetadata(tableName, @"\Galrono\GASImport\CoordSys", strProjection);
				mapInfo.SetTableMetadata(tableName, @"\Galrono\GASImport\CoordSysNiceName", strProjectionNiceName);

				// close table
                mapInfo.CloseTable(tableName);
			}
			catch ( Exception e )
			{
				strErrorMsg = e.Message;
                return false;
			}

			// Success
			return true ;
		}

		/// <summary>
		/// Finds the metadata row whose original or alias name, after NormalName, matches the
		/// column. The first matching row with a known type wins, rows with other types are passed
		/// over, and text is the default.
		/// </summary>
		static Type GetColumnTypeFromMetaData(DataSet metadata, string columnName)
		{
			foreach (DataRow row in metadata.Tables["column"].Rows)
			{
				if (  
						( NormalName(row["origonalName"].ToString()) == columnName )
					||  
						( NormalName(row["aliasName"].ToString()) == columnName )
					)
				{
					switch (row["type"].ToString())
					{
						case "Non-plot":
							return typeof(double);
						case "Text":
							return typeof(string);
						case "Numeric":
							return typeof(double);
						default:
							break;
					}
				}
			}
			return typeof(string);
		}

		/// <summary>
		/// Creates a legend based on a list of symbols
		/// </summary>
		public static bool CreateGASLegend(MIConnection mapInfo, string strLegendTablePath, string[] themeDescriptions, string[] themeSymbols) 
		{
			// Only the text and title inserts set this value, and the table is shown in a mapper
			// only when it ends up true.
			bool bRet = false;

			string _strObj = "_PntObj";
			string _strfont = "_FontObj";

			string _strText;
			double x, y;
			int ID = 0;

			string strLegend =  mapInfo.TableNameFromFilename(strLegendTablePath);

			// text height       
			float _textHeight = (float).4;

			// Any open legend table at this path is closed first so it can be recreated.
			mapInfo.CloseTabFile(strLegendTablePath);
			if ( 	mapInfo.CreateTable(strLegend, strLegendTablePath,
						new string[1] {"ID"}, 
						new ColumnType[1] {ColumnType.Integer}, 
						new string[1] {"0"}
					  )
				  && mapInfo.CreateTableMap(strLegend, 
					  "Coordsys NonEarth Units \"cm\" Bounds (-100,-100)(100,100)"
						  )
				)
			{
				// create legend                   
				x = .5; y = 10;

				// Symbols start at x 0.5, y 10 and move down 1 per entry, with IDs from 0. Three
				// entries land at y 10, 9 and 8.
				mapInfo.SetCoordSysTable(strLegend);

				// symbols are in third column  
				for( int i = 0; i < themeSymbols.Length; i++)
				{
					mapInfo.CreatePoint(_strObj, x, y, themeSymbols[i]);
					y = y - 1;
					mapInfo.InsertTableFieldValue(strLegend, "ID, Obj", 
						String.Format("{0}, {1}", ID, _strObj));
					ID = ID + 1;
				}
		
				// Descriptions sit at x 2.0, starting at y 9.7, so each line lines up with its
				// symbol, and their IDs start at 10.
				ID = 10;
				x = x + 1.5;
				y = 9.7;
				// text is in fourth column
				_strfont = mapInfo.CreateFont("Arial", 0, 10, mapInfo.RGB(0,0,0), mapInfo.RGB(255,255,255));
				for( int i = 0; i < themeDescriptions.Length; i++)
				{
					_strText = themeDescriptions[i];
					mapInfo.CreateText(_strObj, x, y, x + 5, y + _textHeight, 
						_strText, _strfont, false);
					y = y - 1;
					bRet = mapInfo.InsertTableFieldValue(strLegend, "ID, Obj", 
						String.Format("{0}, {1}", ID, _strObj));
					ID = ID + 1;
				}

				// create titles
				_textHeight = _textHeight * (float)1.2;
				x = 0; y = 11;
				ID = 40;
				_strText = "Symbol";
				_strfont = mapInfo.CreateFont("Arial", 0, 12, mapInfo.RGB(0, 0, 0), mapInfo.RGB(255, 255, 255));
				mapInfo.CreateText(_strObj, x, y,x + 2, y + _textHeight, 
					_strText, _strfont, false);
				bRet = mapInfo.InsertTableFieldValue(strLegend, "ID, Obj", 
					String.Format("{0}, {1}", ID, _strObj));
				ID = ID + 1;
				x = x + 1.7; 
				ID = 50;
				_strText = "Description";
				_strfont = mapInfo.CreateFont("Arial", 0, 12, mapInfo.RGB(0,0,0), mapInfo.RGB(255,255,255));
				mapInfo.CreateText(_strObj, x, y, x + 1, y + _textHeight, 
					_strText, _strfont, true);
				bRet = mapInfo.InsertTableFieldValue(strLegend, "ID, Obj", 
					String.Format("{0}, {1}", ID, _strObj));
				ID = ID + 1;

				// save table
				mapInfo.SaveTable(strLegend);
			}

			// add to mapper
			if(bRet)
			{
				mapInfo.NewMapper(strLegend);
				int[] mapperIDs;
				int[] layerPositions;
				// The first mapper showing the legend is resized to 6 by 10 and zoomed to the
				// legend layer.
				mapInfo.GetTableMapperUsage(strLegend, out mapperIDs, out layerPositions);
				if (mapperIDs.Length > 0)
				{
					mapInfo.SetWindowSize(mapperIDs[0], 6, 10);
                    // set zoom to layer
                    mapInfo.SetMapperZoomEntireLayer(mapperIDs[0], layerPositions[0]);
                }
			}

			return bRet;
		}

		private void helpBtn_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(this, this._mapInfo.HelpPath(), HelpNavigator.TopicId, "601007");
		}
		
		/// <summary>
		/// While an import runs, Cancel only sets the abort flag that the row loop polls; otherwise
		/// it closes the form.
		/// </summary>
		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			if (progressBar.Visible)
			{
				// save file in progress, cancel that instead
				progressBar.IsAborting = true;
				return;
			}
			else
				this.Close();
		}

		/// <summary>
		/// In headless mode the form is hidden, AutoRun runs to completion, and then the whole
		/// application exits.
		/// </summary>
		private void GasImporterForm_Load(object sender, System.EventArgs e)
		{
			this.projectionLabel.Text = this._strProjectionNiceName;

			if (this._autoProcessGASFilename.Length > 0) // Automatic processing
			{
				// Hide our window
				this.Visible = false;

                AutoRun();
				// Kill everything
				Application.Exit();
			}
		}

		/// <summary>
		/// Runs the same steps as okButton_Click without user input. Settings come from the archive
		/// metadata and from any previous output table, and a separate ProgressWindow reports
		/// progress.
		/// </summary>
		private bool AutoRun()
		{
			// Declare our needed variables
			string strOutputTab = this._autoProcessOutputFilename; 
			string strGASInputFile = this._autoProcessGASFilename;
			string strErrMsg = "";
			bool bVisibleOnly;
			bool bRet = false;
			inputFileEdit.Text = this._autoProcessGASFilename;
			outputFileEdit.Text = this._autoProcessOutputFilename;
			if (this.OpenGAS(inputFileEdit.Text))
			{
				// Settings are restored from the output table, which stores the choices made by an
				// earlier import.
				LoadPreviousSettings(outputFileEdit.Text);
			}

			// Retrieve Settings
			bVisibleOnly = this.visibleOnlyRadio.Checked;

			//Validate
			if (this._dataTable == null)
			{
				MessageBox.Show(this, Resource.ErrorUnableToLoadOrigionalGASFile, Resource.Error);
				return false;
			}
			if (!this.IsValid())
			{
				return false;
			}
			
			if (this._strGASOpen != strGASInputFile)
			{
				MessageBox.Show(this, Resource.ErrorUnableToLoadOrigionalGASFile, Resource.Error);
				return false;
			}

			double nullValue = Convert.ToDouble(nullValueText.Text);
			
			List<string> strOtherFields = new List<string>();
			string strField;
			//create a list of fields that are NOT the other selected fields
			string tableEasting = _mapInfo.TableNameFromFilename(eastingFieldCombo.Text) ;
			string tableNorthing = _mapInfo.TableNameFromFilename(northingFieldCombo.Text) ;
			string tableKey = _mapInfo.TableNameFromFilename(keyFieldCombo.Text) ;
			string eastingFieldCombo_Text = eastingFieldCombo.Text;
			string northingFieldCombo_Text = northingFieldCombo.Text;
			string keyFieldCombo_Text = keyFieldCombo.Text;
			for ( int i = 0 ; i < itemSelectDataCol.SelectedItems.Length;i++)
			{
				strField = (string)itemSelectDataCol.SelectedItems[i];
				if (   (strField != eastingFieldCombo_Text)    
					&& (strField != northingFieldCombo_Text)    
					&& (strField != keyFieldCombo_Text)    
					&& (strField != tableEasting)    
					&& (strField != tableNorthing) 
					&& (strField != tableKey) 
					)
				{
					strOtherFields.Add(strField);
				}
			}

			// Display the import status bar
			ProgressWindow fs_progressDlg = new ProgressWindow();
			// The form itself is hidden in this mode, so progress goes to a separate window that
			// also receives the abort checks.
			fs_progressDlg.Show();

			// Start the import tasks
			fs_progressDlg.Begin(0, this._dataTable.Rows.Count);
			fs_progressDlg.SetText(String.Format("Importing {0}",strGASInputFile));

			if (!GasImporterForm.ImportGasWithLegends( this._mapInfo,
													   this._strProjection, 
													   this._strProjectionNiceName, 
													   strGASInputFile, 
													   strOutputTab, 
													   keyFieldCombo_Text, 
													   eastingFieldCombo_Text, 
													   northingFieldCombo_Text, 
													   strOtherFields.ToArray(), 
													   _dataTable,
													   _metadata,
													   bVisibleOnly,
													   nullValue,
													   ref strErrMsg,
													   fs_progressDlg
												    )
			   )
			{
				MessageBox.Show(this, strErrMsg, Resource.Error);
			}
			// End the status bar session
			fs_progressDlg.End();

			return bRet;
		}

		private void inputFileBtn_Click(object sender, System.EventArgs e)
		{
			if (openGASFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.inputFileEdit.Text = openGASFileDialog.FileName;
				this.inputFileEdit.SelectionStart = this.inputFileEdit.Text.Length;
				// The output path defaults to the input path with a .tab extension. For example,
				// survey.gas becomes survey.tab.
				this.outputFileEdit.Text = Path.ChangeExtension(this.inputFileEdit.Text, ".tab");
				this.outputFileEdit.SelectionStart = this.outputFileEdit.Text.Length;
				
				if (this.OpenGAS(this.inputFileEdit.Text))
				{
					LoadPreviousSettings(this.outputFileEdit.Text);
				}
				else
				{
					MessageBox.Show(this,Resource.ErrorNotAValidGASFile);
				}
				// Revalidating updates the null-value, projection and existing-file markers for
				// the newly loaded file.
				this.ValidateChildren();
			}
		}

		/// <summary>
		/// Restores field, null-value, display and projection choices from the metadata of a table
		/// written by ImportGAS. It returns early when that table records a different source file,
		/// compared without regard to case.
		/// </summary>
		private void LoadPreviousSettings(string filename)
		{
			Hashtable tableMetadata_Hash = this._mapInfo.GetTableFileMetadata(filename);
			if (tableMetadata_Hash.Count > 0)
			{
                if (tableMetadata_Hash.ContainsKey(@"\Galrono\GASImport\OrigFile"))
                {
                    string strPrevGASFile = (string) tableMetadata_Hash[@"\Galrono\GASImport\OrigFile"];
                    if (0 != String.Compare(strPrevGASFile, inputFileEdit.Text, true))
                    {
                        return;
                    }
				}
                
                string strKeyField;
				string strEastingField;
				string strNorthingField;
				int index;

				if (tableMetadata_Hash.ContainsKey(@"\Galrono\GASImport\Key"))
				{
                    strKeyField = (string) tableMetadata_Hash[@"\Galrono\GASImport\Key"];
					// A stored name is applied only if it is still an item in the list; otherwise
					// the current selection stays.
					index = this.keyFieldCombo.Items.IndexOf(strKeyField);
					if (index >= 0)
					{
						this.keyFieldCombo.SelectedIndex = index;
					}
				}
				else
					strKeyField = (string)this.keyFieldCombo.SelectedItem;

				if (tableMetadata_Hash.ContainsKey(@"\Galrono\GASImport\Easting"))
				{
                    strEastingField = (string) tableMetadata_Hash[@"\Galrono\GASImport\Easting"];
					index = this.eastingFieldCombo.Items.IndexOf( strEastingField);
					if (index >= 0)
					{
						this.eastingFieldCombo.SelectedIndex = index;
					}
				}
				else
					strEastingField = (string)this.eastingFieldCombo.SelectedItem;

				if (tableMetadata_Hash.ContainsKey(@"\Galrono\GASImport\Northing"))
				{
                    strNorthingField = (string) tableMetadata_Hash[@"\Galrono\GASImport\Northing"];
					index = this.northingFieldCombo.Items.IndexOf( strNorthingField);
					if (index >= 0)
					{
						this.northingFieldCombo.SelectedIndex = index;
					}
				}
				else
					strNorthingField = (string)this.northingFieldCombo.SelectedItem;

				if (tableMetadata_Hash.ContainsKey(@"\Galrono\GASImport\NullValue"))
				{
                    string strValue = (string) tableMetadata_Hash[@"\Galrono\GASImport\NullValue"];
					this.nullValueText.Text = strValue;
				}

				if (tableMetadata_Hash.ContainsKey(@"\Galrono\GASImport\DisplayOptions"))
				{
					string strValue = (string) tableMetadata_Hash[@"\Galrono\GASImport\DisplayOptions"];
					if (strValue =="Visible")
					{
						this.visibleOnlyRadio.Checked = true;
					}
					else
					{
						this.allDataRadio.Checked = true;
					}
                }
                
                if (tableMetadata_Hash.ContainsKey(@"\Galrono\GASImport\CoordSys"))
                {
                    this._strProjection = (string)tableMetadata_Hash[@"\Galrono\GASImport\CoordSys"];
                }
                if (tableMetadata_Hash.ContainsKey(@"\Galrono\GASImport\CoordSysNiceName"))
				{
                    this._strProjectionNiceName = (string)tableMetadata_Hash[@"\Galrono\GASImport\CoordSysNiceName"];
                    this.projectionLabel.Text = this._strProjectionNiceName;
                }

				// lets find out was other fields where selected to view
				string mmInputTable = this._mapInfo.GetTablePathName(filename);
				bool closeTable = false;
				if (mmInputTable.Length < 1)
				{
					mmInputTable = this._mapInfo.OpenTable(filename);
					closeTable = true;
				}
				if (mmInputTable.Length < 1)
				{
					return;
				}

				string[] itemSelectedFileds = this._mapInfo.GetTableFieldArray(  mmInputTable ) ;

				string tableKey = _mapInfo.TableNameFromFilename(strKeyField);
				string tableNorthing = _mapInfo.TableNameFromFilename(strNorthingField);
				string tableEasting = _mapInfo.TableNameFromFilename(strEastingField);
				// Every column of the earlier output, apart from key, easting, northing and _KEY,
				// is moved back into the selected list.
				foreach ( string strName in itemSelectedFileds )
				{
					if (   (strName != strKeyField)    
						  && (strName != strNorthingField)    
						  && (strName != strEastingField)    
						  && (strName != "_KEY")	
						  && (strName != tableEasting)    
						  && (strName != tableNorthing) 
						  && (strName != tableKey) 
						)
					{
						SelectField(strName);
					}
				}
				if (closeTable)
		        	this._mapInfo.CloseTable(mmInputTable);
	        }
        }

		private void outputFileBtn_Click(object sender, System.EventArgs e)
		{
			if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.outputFileEdit.Text = this.saveFileDialog.FileName;
				this.outputFileEdit.SelectionStart = this.outputFileEdit.Text.Length;
			}
		}

		private void inputFileEdit_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Leaving the box reloads only when the path has changed, because OpenGAS returns early
		/// for the path already loaded. An empty or missing path shows the invalid-file message.
		/// </summary>
		private void inputFileEdit_Leave(object sender, System.EventArgs e)
		{
			if (this.OpenGAS(this.inputFileEdit.Text))
			{
                LoadPreviousSettings(this.inputFileEdit.Text);
			}
			else
			{
				MessageBox.Show(this,Resource.ErrorNotAValidGASFile);
			}
		}

		private void projectionBtn_Click(object sender, System.EventArgs e)
		{
			string strOldProj ;
			string strOldProjNiceName ;

			// The projection and its display name change only when GetProjection returns true.
			if (this._mapInfo.GetProjection(out strOldProj, out strOldProjNiceName))
			{
				this._strProjection = strOldProj;
				this._strProjectionNiceName = strOldProjNiceName;

			    this.projectionLabel.Text = this._strProjectionNiceName;
			}
		}

		private void SelectField(string strField)
		{
			itemSelectDataCol.SelectItem(strField );
		}

		/// <summary>
		/// Checking on every change and on Validating keeps the error marker current while typing.
		/// This handler never cancels, so focus can still move.
		/// </summary>
		private void nullValueText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			IsValid();
		}

		private void nullValueText_TextChanged(object sender, System.EventArgs e)
		{
			IsValid();
		}

		private void projectionLabel_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// An existing output file only raises a warning beside the browse button; it does not
		/// cancel validation.
		/// </summary>
		private void outputFileEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Control control = sender as Control;
			if (control == null) return;
			string filename = control.Text;
			if ( File.Exists(filename) )
			{
				this._warningProvider.SetError(this.outputFileBtn, Resource.WarningFileExists);
			}
			else
			{
				this._warningProvider.SetError(this.outputFileBtn, string.Empty);
			}
		}

		/// <summary>
		/// Revalidates whenever the form regains focus, so markers reflect files that changed
		/// outside the form.
		/// </summary>
		private void GasImporterForm_Activated(object sender, System.EventArgs e)
		{
			this.ValidateChildren();			
		}

		/// <summary>
		/// Writes the longest string length of each named column into fieldLength, in the same
		/// order as fieldNames. Non-string cells such as DBNull are ignored. For example, ab, abcd
		/// and an empty cell give 4, and a column with no strings gives 1.
		/// </summary>
		private static void GetFieldLengthForCharFields( DataTable dataTable, List<string> fieldNames, int[] fieldLength )
		{
			//Initialise lengths and char vals
			for ( int i = 0 ; i < fieldLength.Length; i++) fieldLength[ i] = 1 ;

			foreach ( DataRow row in dataTable.Rows)
			{
				int field = 0;
				foreach ( string strField in fieldNames )
				{
					string strVal = row[strField] as string;
					if ( strVal != null)
					{
						int strLen = strVal.Length ;
						if ( fieldLength[ field ] < (strLen) )
						{
							fieldLength[ field ] = strLen ;
						}
					}
					field ++ ;
				}
			}
		}

		/// <summary>
		/// Double-clicking a selected item moves it back to the unselected list.
		/// </summary>
		private void itemSelectDataCol_ItemSelected_DoubleClick(object sender, AddingNewEventArgs e)
		{
			itemSelectDataCol.TriggerUnSelect();
		}

		/// <summary>
		/// Double-clicking an unselected item moves it to the selected list.
		/// </summary>
		private void itemSelectDataCol_ItemUnSelected_DoubleClick(object sender, AddingNewEventArgs e)
		{
			itemSelectDataCol.TriggerSelect();
		}
	}
}
