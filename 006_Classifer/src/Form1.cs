/*
 * Lets the user pick a map table and three fields as red, green and blue channels, set a threshold
 * for each, and run an RGB classification that writes a code per row into a text class field. The
 * result is shown as a theme on the source table, as restyled objects in the source table, or as a
 * new table file. Choosing a channel reads that field's min and max into shared fields.
 * UpdateThresholdLabel and okButton_Click use those ranges to convert threshold text between
 * percent, percentile and raw value. okButton_Click validates the form, loads classifierEngine and
 * runs ClassifyTable, on a worker via BeginInvoke or inline when Ctrl is held. ClassifyTable loads
 * rows into a DataTable, applies the data-handling options through PreProcessInputData,
 * classifies, then saves, styles and builds legends.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;
using Galrono;

namespace Classifer
{
    /// <summary>
    /// _mapInfo, AlertUser, ConnectMapInfo, _imageList and the error providers are used but not
    /// declared in this class, so they come from UtilityForm.
    /// </summary>
    public class Form1 : Galrono.Windows.Forms.UtilityForm
    {
        //Executed asynchronously
        private delegate bool ClassifyDelegate(string strInputTable,string strOutputTable, IProgressCallback progressCallback);
        /// <summary>
        /// Fallback symbol clause passed to ExtrapolateNullSymbols and CreateClassificationLegend.
        /// The point styles dialog replaces it when it returns OK.
        /// </summary>
        private string _nullSymbol = "Symbol(34,0,10,\"MapInfo Symbols\",0,0)";
    	private GroupBox groupBox1;
        private GroupBox headerGroupBox1;
        private GroupBox headerGroupBox2;
        private Label numRecordsLabel;
        private Label tableLabel;
        private ComboBox tableCombo;
        private Label label3;
        private Label label2;
        private Label label1;
        private Label label4;
        private Label label6;
        private Label label7;
        private Label label10;
        private CheckedListBox checkedListBox1;
        private Label label12;
        private TextBox textBox2;
        private Label label13;

		/// <summary>
		/// Holds the settings that okButton_Click writes and ClassifyTable reads back (channels,
		/// class field, legend flags), so a run uses the values set just before it.
		/// </summary>
		private Galrono.ClassifierNEW classifierEngine;
        private Galrono.Statistics statisticsEngine;

        /// <summary>
        /// Field names kept when a new output table is written. A table change resets it to every
        /// field. The new table dialog narrows it, and ClassifyTable drops other columns, always
        /// keeping the class field as well.
        /// </summary>
        private ArrayList _selectedFieldArray = new ArrayList();
        private ComboBox blueChannelCombo;
        private ComboBox greenChannelCombo;
        private ComboBox redChannelCombo;
        private RadioButton radioPercent;
        private RadioButton radioValue;
        /// <summary>
        /// Min and max of each channel field, filled by GetTableFieldRange when a channel is
        /// chosen. They map percent thresholds to values, give the midpoint in value mode, and turn
        /// thresholds back into percentages for the engine.
        /// </summary>
        private double m_dRedChannelMin;
        private double m_dRedChannelMax;
        private double m_dGreenChannelMin;
        private double m_dGreenChannelMax;
        private double m_dBlueChannelMin;
        private double m_dBlueChannelMax;
        /// <summary>
        /// Name of the selected table. It is compared with each new selection, so picking the same
        /// table again does not reload the field lists.
        /// </summary>
        private string m_strCurrentTable;
        private string m_strRedChannel;
        private string m_strGreenChannel;
        private string m_strBlueChannel;
        /// <summary>
        /// Output target: the marker THEME, the source table name, or a generated or entered path
        /// for a new table. It is set by radioOuput_CheckedChanged and by the new table dialog.
        /// </summary>
        private string _strOutputTable;
        private Label redRangeLabel;
        private Label blueRangeLabel;
        private Label greenRangeLabel;
        private ComboBox blueThresholdCombo;
        private ComboBox greenThresholdCombo;
        private ComboBox redThresholdCombo;
        private CheckBox singleThresholdCheck;
        private Button okButton;
        private Label label5;
        private ComboBox classFieldCombo;
        private Timer calcTimer;
        private RadioButton radioNew;
        private RadioButton radioSource;
        private RadioButton radioTheme;
        private RadioButton radioPercentile;
        private Button button1;
        private Button fileOptionsBtn;
        private Button setupPointsBtn;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private GroupBox groupBox2;
        private CheckBox mapInfoLegendCheck;
        private CheckBox customLegendCheck;
        /// <summary>
        /// Symbol clauses handed to the engine, the theme and the legends. The point styles dialog
        /// replaces the whole array on OK.
        /// </summary>
        private String[] _themeSymbols;
        private CheckBox checkBoxClassifyNulls;
        private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar;
        private Label labelSelectTable;
        private Label labelGreenField;
        private Label labelRedField;
        private Label labelBlueField;
        private Galrono.Windows.Forms.ProgressBar progressBar;

        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// The connection must exist before the two engines below, because each is constructed
			// with it.
			_mapInfo = new Galrono.MIConnection();

            classifierEngine = new Galrono.ClassifierNEW(_mapInfo);
            statisticsEngine = new Galrono.Statistics(_mapInfo);

			ConnectMapInfo(true);

            // None of the three mode buttons is checked by the designer. Checking this one raises
            // radioPercent_CheckedChanged, which puts 50 in every threshold combo and refreshes
            // the labels. The ranges are still 0 at this point, so the labels read 0.
            radioPercent.Checked = true;
            // Default symbol clauses in the order they are passed to the engine and the legends.
            _themeSymbols = new string[8];
            _themeSymbols[0] = "Symbol(35,0,4,\"MapInfo Symbols\",0,0)";
            _themeSymbols[1] = "Symbol(35,255,7,\"MapInfo Symbols\",0,0)";
            _themeSymbols[2] = "Symbol(35,65280,7,\"MapInfo Symbols\",0,0)";
            _themeSymbols[3] = "Symbol(35,16711680,7,\"MapInfo Symbols\",0,0)";
            _themeSymbols[4] = "Symbol(35,65535,12,\"MapInfo Symbols\",0,0)";
            _themeSymbols[5] = "Symbol(35,16776960,12,\"MapInfo Symbols\",0,0)";
            _themeSymbols[6] = "Symbol(35,16711935,12,\"MapInfo Symbols\",0,0)";
            _themeSymbols[7] = "Symbol(60,16711680,12,\"MapInfo Symbols\",0,0)";
		}

		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit Dispose. The base call runs in
            // both cases.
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
	        this.components = new System.ComponentModel.Container();
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
	        this.groupBox1 = new System.Windows.Forms.GroupBox();
	        this.labelSelectTable = new System.Windows.Forms.Label();
	        this.numRecordsLabel = new System.Windows.Forms.Label();
	        this.tableLabel = new System.Windows.Forms.Label();
	        this.tableCombo = new System.Windows.Forms.ComboBox();
	        this.headerGroupBox1 = new System.Windows.Forms.GroupBox();
	        this.fileOptionsBtn = new System.Windows.Forms.Button();
	        this.radioTheme = new System.Windows.Forms.RadioButton();
	        this.radioSource = new System.Windows.Forms.RadioButton();
	        this.radioNew = new System.Windows.Forms.RadioButton();
	        this.setupPointsBtn = new System.Windows.Forms.Button();
	        this.label5 = new System.Windows.Forms.Label();
	        this.classFieldCombo = new System.Windows.Forms.ComboBox();
	        this.label13 = new System.Windows.Forms.Label();
	        this.textBox2 = new System.Windows.Forms.TextBox();
	        this.label12 = new System.Windows.Forms.Label();
	        this.label10 = new System.Windows.Forms.Label();
	        this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
	        this.headerGroupBox2 = new System.Windows.Forms.GroupBox();
	        this.labelBlueField = new System.Windows.Forms.Label();
	        this.labelGreenField = new System.Windows.Forms.Label();
	        this.labelRedField = new System.Windows.Forms.Label();
	        this.radioPercentile = new System.Windows.Forms.RadioButton();
	        this.singleThresholdCheck = new System.Windows.Forms.CheckBox();
	        this.blueRangeLabel = new System.Windows.Forms.Label();
	        this.greenRangeLabel = new System.Windows.Forms.Label();
	        this.redRangeLabel = new System.Windows.Forms.Label();
	        this.radioPercent = new System.Windows.Forms.RadioButton();
	        this.radioValue = new System.Windows.Forms.RadioButton();
	        this.label4 = new System.Windows.Forms.Label();
	        this.blueThresholdCombo = new System.Windows.Forms.ComboBox();
	        this.greenThresholdCombo = new System.Windows.Forms.ComboBox();
	        this.redThresholdCombo = new System.Windows.Forms.ComboBox();
	        this.blueChannelCombo = new System.Windows.Forms.ComboBox();
	        this.greenChannelCombo = new System.Windows.Forms.ComboBox();
	        this.redChannelCombo = new System.Windows.Forms.ComboBox();
	        this.label3 = new System.Windows.Forms.Label();
	        this.label2 = new System.Windows.Forms.Label();
	        this.label1 = new System.Windows.Forms.Label();
	        this.label7 = new System.Windows.Forms.Label();
	        this.label6 = new System.Windows.Forms.Label();
	        this.okButton = new System.Windows.Forms.Button();
	        this.calcTimer = new System.Windows.Forms.Timer(this.components);
	        this.button1 = new System.Windows.Forms.Button();
	        this.groupBox2 = new System.Windows.Forms.GroupBox();
	        this.checkBoxClassifyNulls = new System.Windows.Forms.CheckBox();
	        this.customLegendCheck = new System.Windows.Forms.CheckBox();
	        this.mapInfoLegendCheck = new System.Windows.Forms.CheckBox();
	        this.dataHandlingOptionsBtn = new System.Windows.Forms.Button();
	        this.progressBar = new Galrono.Windows.Forms.ProgressBar();
	        this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
	        ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
	        ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
	        this.groupBox1.SuspendLayout();
	        this.headerGroupBox1.SuspendLayout();
	        this.headerGroupBox2.SuspendLayout();
	        this.groupBox2.SuspendLayout();
	        this.SuspendLayout();
	        // 
	        // _imageList
	        // 
	        this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
	        this._imageList.Images.SetKeyName(0, "");
	        this._imageList.Images.SetKeyName(1, "");
	        // 
	        // groupBox1
	        // 
	        resources.ApplyResources(this.groupBox1, "groupBox1");
	        this.groupBox1.Controls.Add(this.labelSelectTable);
	        this.groupBox1.Controls.Add(this.numRecordsLabel);
	        this.groupBox1.Controls.Add(this.tableLabel);
	        this.groupBox1.Controls.Add(this.tableCombo);
	        this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
	        this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.groupBox1.Name = "groupBox1";
	        this.groupBox1.TabStop = false;
	        this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
	        // 
	        // labelSelectTable
	        // 
	        this.labelSelectTable.BackColor = System.Drawing.SystemColors.Window;
	        this.labelSelectTable.ForeColor = System.Drawing.SystemColors.InactiveCaption;
	        resources.ApplyResources(this.labelSelectTable, "labelSelectTable");
	        this.labelSelectTable.Name = "labelSelectTable";
	        this.labelSelectTable.Click += new System.EventHandler(this.labelSelectTable_Click);
	        // 
	        // numRecordsLabel
	        // 
	        resources.ApplyResources(this.numRecordsLabel, "numRecordsLabel");
	        this.numRecordsLabel.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.numRecordsLabel.Name = "numRecordsLabel";
	        // 
	        // tableLabel
	        // 
	        this.tableLabel.ForeColor = System.Drawing.SystemColors.ControlText;
	        resources.ApplyResources(this.tableLabel, "tableLabel");
	        this.tableLabel.Name = "tableLabel";
	        // 
	        // tableCombo
	        // 
	        this.tableCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        this.tableCombo.DropDownWidth = 200;
	        resources.ApplyResources(this.tableCombo, "tableCombo");
	        this.tableCombo.Name = "tableCombo";
	        this.tableCombo.SelectedIndexChanged += new System.EventHandler(this.tableCombo_SelectedIndexChanged);
	        this.tableCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
	        // 
	        // headerGroupBox1
	        // 
	        resources.ApplyResources(this.headerGroupBox1, "headerGroupBox1");
	        this.headerGroupBox1.Controls.Add(this.fileOptionsBtn);
	        this.headerGroupBox1.Controls.Add(this.radioTheme);
	        this.headerGroupBox1.Controls.Add(this.radioSource);
	        this.headerGroupBox1.Controls.Add(this.radioNew);
	        this.headerGroupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
	        this.headerGroupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.headerGroupBox1.Name = "headerGroupBox1";
	        this.headerGroupBox1.TabStop = false;
	        // 
	        // fileOptionsBtn
	        // 
	        resources.ApplyResources(this.fileOptionsBtn, "fileOptionsBtn");
	        this.fileOptionsBtn.Name = "fileOptionsBtn";
	        this.fileOptionsBtn.Click += new System.EventHandler(this.fileOptionsBtn_Click);
	        // 
	        // radioTheme
	        // 
	        resources.ApplyResources(this.radioTheme, "radioTheme");
	        this.radioTheme.Checked = true;
	        this.radioTheme.Name = "radioTheme";
	        this.radioTheme.TabStop = true;
	        this.radioTheme.CheckedChanged += new System.EventHandler(this.radioOuput_CheckedChanged);
	        // 
	        // radioSource
	        // 
	        resources.ApplyResources(this.radioSource, "radioSource");
	        this.radioSource.Name = "radioSource";
	        this.radioSource.CheckedChanged += new System.EventHandler(this.radioOuput_CheckedChanged);
	        // 
	        // radioNew
	        // 
	        resources.ApplyResources(this.radioNew, "radioNew");
	        this.radioNew.Name = "radioNew";
	        this.radioNew.CheckedChanged += new System.EventHandler(this.radioOuput_CheckedChanged);
	        // 
	        // setupPointsBtn
	        // 
	        resources.ApplyResources(this.setupPointsBtn, "setupPointsBtn");
	        this.setupPointsBtn.Name = "setupPointsBtn";
	        this.setupPointsBtn.Click += new System.EventHandler(this.setupPointsBtn_Click);
	        // 
	        // label5
	        // 
	        this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
	        resources.ApplyResources(this.label5, "label5");
	        this.label5.Name = "label5";
	        // 
	        // classFieldCombo
	        // 
	        resources.ApplyResources(this.classFieldCombo, "classFieldCombo");
	        this.classFieldCombo.Name = "classFieldCombo";
	        this.classFieldCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
	        // 
	        // label13
	        // 
	        resources.ApplyResources(this.label13, "label13");
	        this.label13.Name = "label13";
	        // 
	        // textBox2
	        // 
	        resources.ApplyResources(this.textBox2, "textBox2");
	        this.textBox2.Name = "textBox2";
	        // 
	        // label12
	        // 
	        resources.ApplyResources(this.label12, "label12");
	        this.label12.Name = "label12";
	        // 
	        // label10
	        // 
	        resources.ApplyResources(this.label10, "label10");
	        this.label10.Name = "label10";
	        // 
	        // checkedListBox1
	        // 
	        resources.ApplyResources(this.checkedListBox1, "checkedListBox1");
	        this.checkedListBox1.Name = "checkedListBox1";
	        // 
	        // headerGroupBox2
	        // 
	        resources.ApplyResources(this.headerGroupBox2, "headerGroupBox2");
	        this.headerGroupBox2.Controls.Add(this.labelBlueField);
	        this.headerGroupBox2.Controls.Add(this.labelGreenField);
	        this.headerGroupBox2.Controls.Add(this.labelRedField);
	        this.headerGroupBox2.Controls.Add(this.radioPercentile);
	        this.headerGroupBox2.Controls.Add(this.singleThresholdCheck);
	        this.headerGroupBox2.Controls.Add(this.blueRangeLabel);
	        this.headerGroupBox2.Controls.Add(this.greenRangeLabel);
	        this.headerGroupBox2.Controls.Add(this.redRangeLabel);
	        this.headerGroupBox2.Controls.Add(this.radioPercent);
	        this.headerGroupBox2.Controls.Add(this.radioValue);
	        this.headerGroupBox2.Controls.Add(this.label4);
	        this.headerGroupBox2.Controls.Add(this.blueThresholdCombo);
	        this.headerGroupBox2.Controls.Add(this.greenThresholdCombo);
	        this.headerGroupBox2.Controls.Add(this.redThresholdCombo);
	        this.headerGroupBox2.Controls.Add(this.blueChannelCombo);
	        this.headerGroupBox2.Controls.Add(this.greenChannelCombo);
	        this.headerGroupBox2.Controls.Add(this.redChannelCombo);
	        this.headerGroupBox2.Controls.Add(this.label3);
	        this.headerGroupBox2.Controls.Add(this.label2);
	        this.headerGroupBox2.Controls.Add(this.label1);
	        this.headerGroupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
	        this.headerGroupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.headerGroupBox2.Name = "headerGroupBox2";
	        this.headerGroupBox2.TabStop = false;
	        // 
	        // labelBlueField
	        // 
	        this.labelBlueField.BackColor = System.Drawing.SystemColors.Window;
	        this.labelBlueField.ForeColor = System.Drawing.SystemColors.InactiveCaption;
	        resources.ApplyResources(this.labelBlueField, "labelBlueField");
	        this.labelBlueField.Name = "labelBlueField";
	        this.labelBlueField.Click += new System.EventHandler(this.labelBlueField_Click);
	        // 
	        // labelGreenField
	        // 
	        this.labelGreenField.BackColor = System.Drawing.SystemColors.Window;
	        this.labelGreenField.ForeColor = System.Drawing.SystemColors.InactiveCaption;
	        resources.ApplyResources(this.labelGreenField, "labelGreenField");
	        this.labelGreenField.Name = "labelGreenField";
	        this.labelGreenField.Click += new System.EventHandler(this.labelGreenField_Click);
	        // 
	        // labelRedField
	        // 
	        this.labelRedField.BackColor = System.Drawing.SystemColors.Window;
	        this.labelRedField.ForeColor = System.Drawing.SystemColors.InactiveCaption;
	        resources.ApplyResources(this.labelRedField, "labelRedField");
	        this.labelRedField.Name = "labelRedField";
	        this.labelRedField.Click += new System.EventHandler(this.labelRedField_Click);
	        // 
	        // radioPercentile
	        // 
	        resources.ApplyResources(this.radioPercentile, "radioPercentile");
	        this.radioPercentile.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.radioPercentile.Name = "radioPercentile";
	        this.radioPercentile.CheckedChanged += new System.EventHandler(this.radioPercentile_CheckedChanged);
	        // 
	        // singleThresholdCheck
	        // 
	        resources.ApplyResources(this.singleThresholdCheck, "singleThresholdCheck");
	        this.singleThresholdCheck.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.singleThresholdCheck.Name = "singleThresholdCheck";
	        this.singleThresholdCheck.CheckedChanged += new System.EventHandler(this.singleThresholdCheck_CheckedChanged);
	        // 
	        // blueRangeLabel
	        // 
	        resources.ApplyResources(this.blueRangeLabel, "blueRangeLabel");
	        this.blueRangeLabel.ForeColor = System.Drawing.Color.Navy;
	        this.blueRangeLabel.Name = "blueRangeLabel";
	        // 
	        // greenRangeLabel
	        // 
	        resources.ApplyResources(this.greenRangeLabel, "greenRangeLabel");
	        this.greenRangeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
	        this.greenRangeLabel.Name = "greenRangeLabel";
	        // 
	        // redRangeLabel
	        // 
	        resources.ApplyResources(this.redRangeLabel, "redRangeLabel");
	        this.redRangeLabel.ForeColor = System.Drawing.Color.Red;
	        this.redRangeLabel.Name = "redRangeLabel";
	        // 
	        // radioPercent
	        // 
	        resources.ApplyResources(this.radioPercent, "radioPercent");
	        this.radioPercent.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.radioPercent.Name = "radioPercent";
	        this.radioPercent.CheckedChanged += new System.EventHandler(this.radioPercent_CheckedChanged);
	        // 
	        // radioValue
	        // 
	        resources.ApplyResources(this.radioValue, "radioValue");
	        this.radioValue.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.radioValue.Name = "radioValue";
	        this.radioValue.CheckedChanged += new System.EventHandler(this.radioValue_CheckedChanged);
	        // 
	        // label4
	        // 
	        resources.ApplyResources(this.label4, "label4");
	        this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.label4.Name = "label4";
	        // 
	        // blueThresholdCombo
	        // 
	        resources.ApplyResources(this.blueThresholdCombo, "blueThresholdCombo");
	        this.blueThresholdCombo.Name = "blueThresholdCombo";
	        this.blueThresholdCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
	        this.blueThresholdCombo.TextChanged += new System.EventHandler(this.blueThresholdCombo_TextChanged);
	        // 
	        // greenThresholdCombo
	        // 
	        resources.ApplyResources(this.greenThresholdCombo, "greenThresholdCombo");
	        this.greenThresholdCombo.Name = "greenThresholdCombo";
	        this.greenThresholdCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
	        this.greenThresholdCombo.TextChanged += new System.EventHandler(this.greenThresholdCombo_TextChanged);
	        // 
	        // redThresholdCombo
	        // 
	        resources.ApplyResources(this.redThresholdCombo, "redThresholdCombo");
	        this.redThresholdCombo.Name = "redThresholdCombo";
	        this.redThresholdCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
	        this.redThresholdCombo.TextChanged += new System.EventHandler(this.redThresholdCombo_TextChanged);
	        // 
	        // blueChannelCombo
	        // 
	        this.blueChannelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        this.blueChannelCombo.DropDownWidth = 100;
	        resources.ApplyResources(this.blueChannelCombo, "blueChannelCombo");
	        this.blueChannelCombo.Name = "blueChannelCombo";
	        this.blueChannelCombo.SelectedIndexChanged += new System.EventHandler(this.blueChannelCombo_SelectedIndexChanged);
	        this.blueChannelCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
	        // 
	        // greenChannelCombo
	        // 
	        this.greenChannelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        this.greenChannelCombo.DropDownWidth = 100;
	        resources.ApplyResources(this.greenChannelCombo, "greenChannelCombo");
	        this.greenChannelCombo.Name = "greenChannelCombo";
	        this.greenChannelCombo.SelectedIndexChanged += new System.EventHandler(this.greenChannelCombo_SelectedIndexChanged);
	        this.greenChannelCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
	        // 
	        // redChannelCombo
	        // 
	        this.redChannelCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	        this.redChannelCombo.DropDownWidth = 100;
	        resources.ApplyResources(this.redChannelCombo, "redChannelCombo");
	        this.redChannelCombo.Name = "redChannelCombo";
	        this.redChannelCombo.SelectedIndexChanged += new System.EventHandler(this.redChannelCombo_SelectedIndexChanged);
	        this.redChannelCombo.DropDown += new System.EventHandler(this.Combo_DropDown);
	        // 
	        // label3
	        // 
	        this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
	        resources.ApplyResources(this.label3, "label3");
	        this.label3.Name = "label3";
	        // 
	        // label2
	        // 
	        this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
	        resources.ApplyResources(this.label2, "label2");
	        this.label2.Name = "label2";
	        // 
	        // label1
	        // 
	        this.label1.ForeColor = System.Drawing.Color.Red;
	        resources.ApplyResources(this.label1, "label1");
	        this.label1.Name = "label1";
	        // 
	        // label7
	        // 
	        resources.ApplyResources(this.label7, "label7");
	        this.label7.Name = "label7";
	        // 
	        // label6
	        // 
	        resources.ApplyResources(this.label6, "label6");
	        this.label6.Name = "label6";
	        // 
	        // okButton
	        // 
	        resources.ApplyResources(this.okButton, "okButton");
	        this.okButton.BackColor = System.Drawing.SystemColors.Control;
	        this.okButton.Name = "okButton";
	        this.okButton.UseVisualStyleBackColor = false;
	        this.okButton.Click += new System.EventHandler(this.okButton_Click);
	        // 
	        // calcTimer
	        // 
	        this.calcTimer.Tick += new System.EventHandler(this.calcTimer_Tick);
	        // 
	        // button1
	        // 
	        resources.ApplyResources(this.button1, "button1");
	        this.button1.BackColor = System.Drawing.SystemColors.Control;
	        this.button1.Name = "button1";
	        this.button1.UseVisualStyleBackColor = false;
	        this.button1.Click += new System.EventHandler(this.button1_Click);
	        // 
	        // groupBox2
	        // 
	        resources.ApplyResources(this.groupBox2, "groupBox2");
	        this.groupBox2.Controls.Add(this.checkBoxClassifyNulls);
	        this.groupBox2.Controls.Add(this.customLegendCheck);
	        this.groupBox2.Controls.Add(this.mapInfoLegendCheck);
	        this.groupBox2.Controls.Add(this.setupPointsBtn);
	        this.groupBox2.Controls.Add(this.label5);
	        this.groupBox2.Controls.Add(this.classFieldCombo);
	        this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
	        this.groupBox2.Name = "groupBox2";
	        this.groupBox2.TabStop = false;
	        // 
	        // checkBoxClassifyNulls
	        // 
	        this.checkBoxClassifyNulls.Checked = true;
	        this.checkBoxClassifyNulls.CheckState = System.Windows.Forms.CheckState.Checked;
	        resources.ApplyResources(this.checkBoxClassifyNulls, "checkBoxClassifyNulls");
	        this.checkBoxClassifyNulls.Name = "checkBoxClassifyNulls";
	        // 
	        // customLegendCheck
	        // 
	        this.customLegendCheck.Checked = true;
	        this.customLegendCheck.CheckState = System.Windows.Forms.CheckState.Checked;
	        resources.ApplyResources(this.customLegendCheck, "customLegendCheck");
	        this.customLegendCheck.Name = "customLegendCheck";
	        // 
	        // mapInfoLegendCheck
	        // 
	        resources.ApplyResources(this.mapInfoLegendCheck, "mapInfoLegendCheck");
	        this.mapInfoLegendCheck.Name = "mapInfoLegendCheck";
	        // 
	        // dataHandlingOptionsBtn
	        // 
	        resources.ApplyResources(this.dataHandlingOptionsBtn, "dataHandlingOptionsBtn");
	        this.dataHandlingOptionsBtn.Name = "dataHandlingOptionsBtn";
	        this.dataHandlingOptionsBtn.Click += new System.EventHandler(this.dataHandlingOptionsBtn_Click);
	        // 
	        // progressBar
	        // 
	        resources.ApplyResources(this.progressBar, "progressBar");
	        this.progressBar.IsAborting = true;
	        this.progressBar.Name = "progressBar";
	        // 
	        // brandedTitleBar
	        // 
	        this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.MapInfo;
	        resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
	        this.brandedTitleBar.Image = global::Classifer.Resource.classify;
	        this.brandedTitleBar.ImageWidth = 50;
	        this.brandedTitleBar.Name = "brandedTitleBar";
	        this.brandedTitleBar.ShowHelp = true;
	        this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
	        this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
	        this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
	        this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
	        // 
	        // Form1
	        // 
	        resources.ApplyResources(this, "$this");
	        this.Controls.Add(this.brandedTitleBar);
	        this.Controls.Add(this.progressBar);
	        this.Controls.Add(this.dataHandlingOptionsBtn);
	        this.Controls.Add(this.groupBox2);
	        this.Controls.Add(this.button1);
	        this.Controls.Add(this.okButton);
	        this.Controls.Add(this.headerGroupBox2);
	        this.Controls.Add(this.headerGroupBox1);
	        this.Controls.Add(this.groupBox1);
	        this.Name = "Form1";
	        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
	        this.Load += new System.EventHandler(this.Form1_Load);
	        this.Activated += new System.EventHandler(this.Form1_Activated);
	        ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
	        ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
	        this.groupBox1.ResumeLayout(false);
	        this.headerGroupBox1.ResumeLayout(false);
	        this.headerGroupBox2.ResumeLayout(false);
	        this.groupBox2.ResumeLayout(false);
	        this.ResumeLayout(false);
        }

		#endregion

        /// <summary>
        /// Rebuilds the channel and class field lists when a different table is picked. The hint
        /// label is visible only while nothing is selected.
        /// </summary>
        private void tableCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(tableCombo.SelectedIndex == -1)
            {
                labelSelectTable.Visible = true;
            }
            else
            {
                labelSelectTable.Visible = false;
            }
            string strTable = (string)tableCombo.SelectedItem;

            // Picking the table that is already loaded returns here, so the current channel
            // choices and thresholds stay intact.
            if (m_strCurrentTable == strTable)
                return;

            m_strCurrentTable = strTable;
            // An empty name shows the prompt in place of a record count and leaves the field lists
            // as they were.
            if (strTable == "")
            {
                numRecordsLabel.Text = Classifer.Resource.PromptSelectTable;
                return;
            }
            numRecordsLabel.Text = string.Format(Classifer.Resource.StatusRecordCount_0, _mapInfo.GetTableRowCount(strTable));

            // Names and types are read as two arrays and paired by index in the loops below, so
            // both must list the fields in the same order.
            string[] strFieldArray = _mapInfo.GetTableFieldArray(strTable);
            ColumnType[] colTypeArray = _mapInfo.GetTableFieldTypeArray(strTable);
            // Every table change resets the kept-field list to all fields, including types that
            // are not offered as channels.
            _selectedFieldArray.Clear();
            _selectedFieldArray.AddRange(strFieldArray);

            redChannelCombo.Items.Clear();
            greenChannelCombo.Items.Clear();
            blueChannelCombo.Items.Clear();

            //Keep only the supported field types
            List<string> tempFieldList = new List<string>();
            List<ColumnType> tempColList = new List<ColumnType>();
            // Only Char and the four numeric types are kept. For example, fields A (Char), B
            // (Integer) and C of any other type give the channel list [A, B].
            for (int i = 0; i < strFieldArray.Length; i++)
            {
                switch (colTypeArray[i])
                {
                    case ColumnType.Char:
                    case ColumnType.Float:
                    case ColumnType.Decimal:
                    case ColumnType.Integer:
                    case ColumnType.SmallInt:
                        tempFieldList.Add(strFieldArray[i]);
                        tempColList.Add(colTypeArray[i]);
                        break;
                    default:
                        break;
                }
                
            }
            // Both filtered arrays are rebuilt in step, so the Char test below still pairs each
            // name with its own type.
            strFieldArray = tempFieldList.ToArray();
            colTypeArray = tempColList.ToArray();

            redChannelCombo.Items.AddRange(strFieldArray);
            greenChannelCombo.Items.AddRange(strFieldArray);
            blueChannelCombo.Items.AddRange(strFieldArray);

            //Remove non-text fields from the list of possible class fields
            tempFieldList = new List<string>();
            // Class field candidates are the Char fields among those already filtered.
            for (int i = 0; i < strFieldArray.Length; i++)
            {
                ColumnType type = colTypeArray[i];
                if (type == ColumnType.Char)
                {
                    tempFieldList.Add(strFieldArray[i]);
                }
            }
            strFieldArray = tempFieldList.ToArray();

            classFieldCombo.Items.Clear();
            classFieldCombo.Items.AddRange(strFieldArray);
            // The class field combo has no DropDownList style, so it accepts a name that is not in
            // the list. ClassifyTable creates the field when it is missing and the output is the
            // source table or a theme.
            classFieldCombo.Text = "_ClassField";
        }

        /// <summary>
        /// Stores the red field, reads its range from the current table and rebuilds the red
        /// threshold presets.
        /// </summary>
        private void redChannelCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string strRedChannel = (string)((ComboBox)sender).SelectedItem;

            if (string.IsNullOrEmpty(strRedChannel))
            {
                labelRedField.Visible = true;
            }
            else
            {
                labelRedField.Visible = false;
            }
            m_strRedChannel = strRedChannel;
            // The range is re-read on every selection, so the min and max always belong to the
            // last chosen field.
            _mapInfo.GetTableFieldRange(m_strCurrentTable, m_strRedChannel, out m_dRedChannelMin, out m_dRedChannelMax);
            // true also refills the preset list of the red threshold combo for the current mode.
            UpdateThresholdLabel(redRangeLabel, true);
        }

        /// <summary>
        /// Same steps as the red handler, for the green field and its range.
        /// </summary>
        private void greenChannelCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string strGreenChannel = (string)((ComboBox)sender).SelectedItem;

            if (string.IsNullOrEmpty(strGreenChannel))
            {
                labelGreenField.Visible = true;
            }
            else
            {
                labelGreenField.Visible = false;
            }
            m_strGreenChannel = strGreenChannel;
            _mapInfo.GetTableFieldRange(m_strCurrentTable, m_strGreenChannel, out m_dGreenChannelMin, out m_dGreenChannelMax);
            UpdateThresholdLabel(greenRangeLabel, true);
        }

        /// <summary>
        /// Same steps as the red handler, for the blue field and its range.
        /// </summary>
        private void blueChannelCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string strBlueChannel = (string)((ComboBox)sender).SelectedItem;

            if (string.IsNullOrEmpty(strBlueChannel))
            {
                labelBlueField.Visible = true;
            }
            else
            {
                labelBlueField.Visible = false;
            }
            m_strBlueChannel = strBlueChannel;
            _mapInfo.GetTableFieldRange(m_strCurrentTable, m_strBlueChannel, out m_dBlueChannelMin, out m_dBlueChannelMax);
            UpdateThresholdLabel(blueRangeLabel, true);
        }

        /// <summary>
        /// Shows under one channel what its threshold text means. Value mode shows the field's
        /// range, percent mode the linearly mapped value, and percentile mode the value from the
        /// statistics engine. The label passed in selects the channel. With bUpdateCombos the
        /// preset list is rebuilt, and it is left empty in value mode.
        /// </summary>
        private void UpdateThresholdLabel(Label labelCtrl, bool bUpdateCombos)
        {
            double dMinValue;
            double dMaxValue;
            double dValue;
            ComboBox threshCombo;
            string strField;
            // Presets offered in percent and percentile modes. They are kept as text so they can
            // go straight into the combos.
            string[] percentileList = new string[] { "30", "50", "60", "80", "90", "95", "97", "98", "99" };

            if (labelCtrl == redRangeLabel)
            {
                dMinValue = m_dRedChannelMin;
                dMaxValue = m_dRedChannelMax;
                strField = m_strRedChannel;
                // Text that does not parse, empty text included, counts as 0.
                try
                {
                    dValue = Convert.ToDouble(redThresholdCombo.Text);
                }
                catch
                {
                    dValue = 0;
                }
                if (bUpdateCombos)
                {
                    redThresholdCombo.Items.Clear();
                    if(!radioValue.Checked)
                        redThresholdCombo.Items.AddRange(percentileList);
                }

            }
            else if (labelCtrl == greenRangeLabel)
            {
                dMinValue = m_dGreenChannelMin;
                dMaxValue = m_dGreenChannelMax;
                strField = m_strGreenChannel;
                try
                {
                    dValue = Convert.ToDouble(greenThresholdCombo.Text);
                }
                catch
                {
                    dValue = 0;
                }
                if (bUpdateCombos)
                {
                    greenThresholdCombo.Items.Clear();
                    if (!radioValue.Checked)
                        greenThresholdCombo.Items.AddRange(percentileList);
                }
            }
            else if (labelCtrl == blueRangeLabel)
            {
                dMinValue = m_dBlueChannelMin;
                dMaxValue = m_dBlueChannelMax;
                strField = m_strBlueChannel;
                try
                {
                    dValue = Convert.ToDouble(blueThresholdCombo.Text);
                }
                catch
                {
                    dValue = 0;
                }
                if (bUpdateCombos)
                {
                    blueThresholdCombo.Items.Clear();
                    if (!radioValue.Checked)
                        blueThresholdCombo.Items.AddRange(percentileList);
                }
            }
            else
            {
                // A label that matches no channel returns before any text changes.
                return;
            }
            // If none of the three mode buttons is checked, the label is left unchanged.
            if (radioValue.Checked)
            {
                labelCtrl.Text = String.Format(Classifer.Resource.StatusRange_0_1, dMinValue, dMaxValue);
            }
            else if (radioPercent.Checked)
            {
                // Percent maps linearly onto the range. With min 10, max 110 and text 50: 0.5 *
                // 100 + 10 = 60.
                double dValTemp = ((dValue / 100) * (dMaxValue - dMinValue)) + dMinValue;
                labelCtrl.Text = String.Format(Classifer.Resource.StatusValue_0, dValTemp);
            }
            else if (radioPercentile.Checked)
            {
                // The statistics engine is queried on each call, and TextChanged calls this
                // method, so every edit of the threshold text runs a percentile query.
                double dValTemp = statisticsEngine.Percentile(m_strCurrentTable, strField, dValue);
                labelCtrl.Text = String.Format(Classifer.Resource.StatusValue_0, dValTemp);
            }
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// CheckedChanged is raised on both checking and unchecking, so a mode switch also runs the
        /// other mode's handler. This one writes each channel's midpoint; min 10 and max 110 give
        /// 60.
        /// </summary>
        private void radioValue_CheckedChanged(object sender, System.EventArgs e)
        {
            // Setting Text raises each combo's TextChanged, which already refreshes the label. The
            // explicit calls below also rebuild the preset lists.
            redThresholdCombo.Text = string.Format("{0}", m_dRedChannelMin + ((m_dRedChannelMax - m_dRedChannelMin) / 2));
            greenThresholdCombo.Text = string.Format("{0}", m_dGreenChannelMin + ((m_dGreenChannelMax - m_dGreenChannelMin) / 2));
            blueThresholdCombo.Text = string.Format("{0}", m_dBlueChannelMin + ((m_dBlueChannelMax - m_dBlueChannelMin) / 2));
            UpdateThresholdLabel(redRangeLabel, true);
            UpdateThresholdLabel(greenRangeLabel, true);
            UpdateThresholdLabel(blueRangeLabel, true);
        }

        /// <summary>
        /// Percent and percentile modes both reset every threshold to 50, the middle of the range
        /// or the median.
        /// </summary>
        private void radioPercent_CheckedChanged(object sender, System.EventArgs e)
        {
            redThresholdCombo.Text = "50";
            greenThresholdCombo.Text = "50";
            blueThresholdCombo.Text = "50";
            UpdateThresholdLabel(redRangeLabel, true);
            UpdateThresholdLabel(greenRangeLabel, true);
            UpdateThresholdLabel(blueRangeLabel, true);
        }

        private void radioPercentile_CheckedChanged(object sender, System.EventArgs e)
        {
            redThresholdCombo.Text = "50";
            greenThresholdCombo.Text = "50";
            blueThresholdCombo.Text = "50";
            UpdateThresholdLabel(redRangeLabel, true);
            UpdateThresholdLabel(greenRangeLabel, true);
            UpdateThresholdLabel(blueRangeLabel, true);
        }

        /// <summary>
        /// When the single-threshold box is checked, red's text is copied to green and blue, so
        /// those combos follow red.
        /// </summary>
        private void redThresholdCombo_TextChanged(object sender, System.EventArgs e)
        {
            UpdateThresholdLabel(redRangeLabel, false);
            if (singleThresholdCheck.Checked)
            {
                greenThresholdCombo.Text = redThresholdCombo.Text;
                blueThresholdCombo.Text = redThresholdCombo.Text;
                // These calls refresh the labels even when the copied text equals what green or
                // blue already held, because then no TextChanged is raised.
                UpdateThresholdLabel(greenRangeLabel, false);
                UpdateThresholdLabel(blueRangeLabel, false);
            }
        }

        private void greenThresholdCombo_TextChanged(object sender, System.EventArgs e)
        {
            UpdateThresholdLabel(greenRangeLabel, false);
        }

        private void blueThresholdCombo_TextChanged(object sender, System.EventArgs e)
        {
            UpdateThresholdLabel(blueRangeLabel, false);
        }

        /// <summary>
        /// Checking the box only disables green and blue. Their text is synced on the next red
        /// change, not at this moment.
        /// </summary>
        private void singleThresholdCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            if (singleThresholdCheck.Checked)
            {
                greenThresholdCombo.Enabled = false;
                blueThresholdCombo.Enabled = false;
            }
            else
            {
                greenThresholdCombo.Enabled = true;
                blueThresholdCombo.Enabled = true;
            }
        }

        /// <summary>
        /// Returns false only when the table has no coordinate system and the user cancels the
        /// warning. A table with one, or an OK answer, lets the run continue.
        /// </summary>
        private bool CheckNonGraphicTables()
        {
            bool bContinue = true;

            bool bTableHasGraphic = true;
            string strCoordSys;
            // An empty coordinate system result is treated as a table without graphic objects.
            if (_mapInfo.GetTableCoordSys(m_strCurrentTable, out strCoordSys) == "")
            {
                bTableHasGraphic = false;
            }
            if (!bTableHasGraphic)
            {
                if (AlertUser(Resource.ErrorNoGraphicObjects, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
                {
                    bContinue = false;
                }
            }
            return bContinue;
        }

		/// <summary>
		/// Validates the form, converts the threshold text into field values for the current mode,
		/// loads every setting into classifierEngine and starts ClassifyTable. Each failed check
		/// alerts and returns without running.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
            // Recomputes _strOutputTable from the output buttons first. For new-table output with
            // a source path, this replaces any name typed in the new table dialog with the
            // generated path.
            radioOuput_CheckedChanged(null,null);

            double dRedThreshold;
            double dGreenThreshold;
            double dBlueThreshold;
            string strOutputTable;

            bool bError = false;

            if (tableCombo.SelectedItem == null)
            {
                AlertUser(Resource.ErrorSelectTable);
                return;
            }

            if (redChannelCombo.SelectedIndex == -1)
            {
                AlertUser(Resource.ErrorSelectRedChannel);
                return;
            }

            if (blueChannelCombo.SelectedIndex == -1)
            {
                AlertUser(Resource.ErrorSelectBlueChannel);
                return;
            }

            if (greenChannelCombo.SelectedIndex == -1)
            {
                AlertUser(Resource.ErrorSelectGreenChannel);
                return;
            }

            // A channel whose min equals max has no range to map onto. Answering Yes goes on
            // anyway.
            if ((m_dRedChannelMin == m_dRedChannelMax) && (AlertUser(Resource.ErrorBadRed, MessageBoxButtons.YesNo) == DialogResult.No))
            {
                return;
            }

            if ((m_dGreenChannelMin == m_dGreenChannelMax) && (AlertUser(Resource.ErrorBadGreen, MessageBoxButtons.YesNo) == DialogResult.No))
            {
                return;
            }

            if ((m_dBlueChannelMin == m_dBlueChannelMax) && (AlertUser(Resource.ErrorBadBlue, MessageBoxButtons.YesNo) == DialogResult.No))
            {
                return;
            }

            // Source and theme output add the class field to the source table, so that table must
            // be writable.
            if (radioTheme.Checked || radioSource.Checked)
            {
                if (_mapInfo.GetTableReadOnly(m_strCurrentTable))
                {
                    string strTemp = string.Format(Resource.ErrorSourceReadonly_0, m_strCurrentTable);
                    AlertUser(strTemp);
                    return;
                }

            }
            
            // A threshold text that does not convert lands in the catch below and is reported with
            // one general message.
            try
            {
                if (classFieldCombo.Text == "")
                {
                    AlertUser(Resource.ErrorMissingClassField);
                    return;
                }

                if (!CheckNonGraphicTables())
                {
                    return;
                }

                double dRedPercentile;
                double dGreenPercentile;
                double dBluePercentile;

                // In single-threshold mode only the red text is read, so stale green and blue text
                // does not matter.
                if (singleThresholdCheck.Checked)
                {
                    dRedPercentile = Convert.ToDouble(redThresholdCombo.Text);
                    dGreenPercentile = dRedPercentile;
                    dBluePercentile = dRedPercentile;
                }
                else
                {
                    dRedPercentile = Convert.ToDouble(redThresholdCombo.Text);
                    dGreenPercentile = Convert.ToDouble(greenThresholdCombo.Text);
                    dBluePercentile = Convert.ToDouble(blueThresholdCombo.Text);
                }

                // Percent mode example with min 0, max 200 and text 25: 0.25 * 200 + 0 = 50.
                if (radioPercent.Checked)
                {
                    dRedThreshold = ((dRedPercentile / 100) * (m_dRedChannelMax - m_dRedChannelMin)) + m_dRedChannelMin;
                    dGreenThreshold = ((dGreenPercentile / 100) * (m_dGreenChannelMax - m_dGreenChannelMin)) + m_dGreenChannelMin;
                    dBlueThreshold = ((dBluePercentile / 100) * (m_dBlueChannelMax - m_dBlueChannelMin)) + m_dBlueChannelMin;
                }
                else if (radioPercentile.Checked)
                {
                    // Percentile mode takes the field value at that percentile from the statistics
                    // engine.
                    dRedThreshold = statisticsEngine.Percentile(m_strCurrentTable, m_strRedChannel, dRedPercentile);
                    dGreenThreshold = statisticsEngine.Percentile(m_strCurrentTable, m_strGreenChannel, dGreenPercentile);
                    dBlueThreshold = statisticsEngine.Percentile(m_strCurrentTable, m_strBlueChannel, dBluePercentile);

                }
                else
                {
                    // Value mode uses the typed numbers as the thresholds themselves.
                    dRedThreshold = dRedPercentile;
                    dGreenThreshold = dGreenPercentile;
                    dBlueThreshold = dBluePercentile;
                }
                classifierEngine.RedThreshold = dRedThreshold;
                classifierEngine.GreenThreshold = dGreenThreshold;
                classifierEngine.BlueThreshold = dBlueThreshold;
                // The percentage is the threshold's place in the range, whatever the mode. With
                // min 0, max 200 and threshold 50: 100 * 50 / 200 = 25. When min equals max the
                // double division gives infinity or NaN rather than an exception.
                classifierEngine.RedThresholdPercentage = (100.0 * (dRedThreshold - m_dRedChannelMin))
                                                        / (m_dRedChannelMax - m_dRedChannelMin);
                classifierEngine.GreenThresholdPercentage = 100.0 * (dGreenThreshold - m_dGreenChannelMin) / (m_dGreenChannelMax - m_dGreenChannelMin);
                classifierEngine.BlueThresholdPercentage = 100.0 * (dBlueThreshold - m_dBlueChannelMin) / (m_dBlueChannelMax - m_dBlueChannelMin);
                classifierEngine.ThemeSymbols = _themeSymbols;
            }
            catch (Exception)
            {
                bError = true;
            }
            if (bError)
            {
                AlertUser(Resource.ErrorCheckValues);
                return;
            }
            // These settings are copied only after the thresholds converted without error.
            classifierEngine.RedChannel = m_strRedChannel;
            classifierEngine.GreenChannel = m_strGreenChannel;
            classifierEngine.BlueChannel = m_strBlueChannel;
            classifierEngine.ClassField = classFieldCombo.Text;
            classifierEngine.CreateMapInfoLegend = mapInfoLegendCheck.Checked;
            classifierEngine.CreateCustomLegend = customLegendCheck.Checked;
            classifierEngine.ClassifyNulls = checkBoxClassifyNulls.Checked;

            // The literal THEME marks theme output, and ClassifyTable tests for the same literal.
            if (radioTheme.Checked)
            {
                strOutputTable = "THEME";
            }
            else if (radioSource.Checked)
            {
                strOutputTable = m_strCurrentTable;
            }
            else
            {
                // New-table output uses the generated or entered path. It is empty when the source
                // has no path and no name was entered, which the check below reports.
                strOutputTable = _strOutputTable;
            }

            if (string.IsNullOrEmpty(strOutputTable))
            {
                AlertUser(Resource.ErrorNoOutputTable);
                return;
            }

            // Holding Ctrl while clicking runs the classification on the UI thread. Otherwise
            // BeginInvoke runs it on a thread-pool thread.
            bool bAsync = !((ModifierKeys & Keys.Control) == Keys.Control);

            if (bAsync)
            {
                ClassifyDelegate classifyAsync = new ClassifyDelegate(this.ClassifyTable);
                // The delegate is passed as the async state so the callback can call EndInvoke on
                // it. progressBar receives the progress reports.
                classifyAsync.BeginInvoke(m_strCurrentTable, strOutputTable, progressBar, ClassificationFinishedCallback, classifyAsync);
                // OK stays disabled until ClassificationFinishedCallback enables it again, so this
                // button cannot start a second run meanwhile.
                okButton.Enabled = false;
            }
            else
            {
                // On this path the OK button is never disabled, and a false result raises no
                // failure alert.
                ClassifyTable(m_strCurrentTable, strOutputTable, progressBar);
            }
		}

        /// <summary>
        /// Parameterless delegate for the anonymous method that Invoke runs on the UI thread.
        /// </summary>
        private delegate void VoidDelegate();

        /// <summary>
        /// Runs on a worker thread, so the button change is marshalled back with Invoke. An
        /// exception from ClassifyTable, rethrown by EndInvoke, is reported like a failed result.
        /// </summary>
        void ClassificationFinishedCallback(IAsyncResult ar)
        {
            ClassifyDelegate caller = (ClassifyDelegate)ar.AsyncState;
            bool result;
            try
            {
                result = caller.EndInvoke(ar);
            }
            catch (Exception)
            {
                result = false;
            }
            if (!result)
            {
                AlertUser(Resource.ErrorCreatingClassification);
            }
            VoidDelegate enableOk = delegate()  
            {
                okButton.Enabled = true;
            };
            // Invoke blocks this worker thread until the UI thread has enabled the button.
            Invoke(enableOk);
            // Called on the worker thread, after the button is enabled.
            progressBar.End();
        }

        /// <summary>
        /// Runs the whole job. When writing in place it makes sure the class field exists, then
        /// loads the table into a DataTable and preprocesses the three channels. It classifies,
        /// writes and styles the chosen output, then builds the legends. Returns false when field
        /// creation or a save fails. The finally block reports the worker finished on every exit.
        /// </summary>
        bool ClassifyTable(string strTable,string strOutputTable, IProgressCallback progressCallback)
        {
            bool bResult = true;
            // bThemed is fixed before strOutputTable is reassigned below, so the finally block
            // still knows a theme run took place.
            bool bThemed = (strOutputTable == "THEME");
            // The stopwatch is read only after a normal finish, so _timeTaken is not updated by an
            // early return or an exception.
            System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
            timer.Start();
            try
            {
                // Paired with WorkerFinished in finally, early returns included.
                _mapInfo.WorkerStarted();

                if (strOutputTable == strTable || strOutputTable == "THEME")
                {
                    //Need a place to hold the new column
                    if (!_mapInfo.GetTableFieldExist(strTable, classifierEngine.ClassField))
                    {
                        // The field is created as Char (70) and saved at once, before the
                        // DataTable is built from the table, so the loaded rows include it.
                        if (!_mapInfo.CreateTableField(strTable, classifierEngine.ClassField, "Char (70)"))
                        {
                            AlertUser(Resource.ErrorCouldNotCreateClassField);
                            return false;
                        }
                        _mapInfo.SaveTable(strTable);
                    }
                }


                // The schema comes from strTable but rows are loaded from m_strCurrentTable.
                // okButton_Click passes m_strCurrentTable as strTable, so both name the same
                // table.
                DataTable inputDataTable = _mapInfo.CreateDataTableBasedOnTable(strTable);

                if (!_mapInfo.GetTable(m_strCurrentTable, inputDataTable,progressCallback))
                {
                    AlertUser(Resource.ErrorCouldNotLoadTable);
                    return bResult;
                }

                //Pre-process the input values
                PreProcessInputData(inputDataTable, new string[]{
                    classifierEngine.RedChannel,
                    classifierEngine.GreenChannel,
                    classifierEngine.BlueChannel});


                // Input and output are the same DataTable, so the engine writes class codes into
                // the loaded rows.
                classifierEngine.InputTable = inputDataTable;
                classifierEngine.OutputTable = inputDataTable;

                classifierEngine.CreateRGBClassification(progressCallback);

                // Distinct class codes after classification. They define the theme or colour
                // entries and the symbol list built from them.
                string[] strFieldValueArray = DatabaseView.GetFieldDistinctArray(inputDataTable, classifierEngine.ClassField);


                //Assign symbols of null values not in theme symbols
                string[] themeSymbols = classifierEngine.ExtrapolateNullSymbols(strFieldValueArray, 
                    classifierEngine.ClassificationCodes, _themeSymbols, "N", _nullSymbol);

                // Three outputs: a theme on the source table, restyled objects in the source
                // table, or a new table file.
                if (strOutputTable == "THEME")
                {
                    if (bThemed)
                    {
                        // Fast edit is switched on before the class field is written back. The
                        // finally block switches it off and saves.
                        _mapInfo.SaveTable(strTable);
                        _mapInfo.SetTableFastEdit(strTable,true);
                    }

                    // Only the class field column is written back to the source table.
                    _mapInfo.SaveDataTableField(inputDataTable, new string[] { classifierEngine.ClassField }, progressCallback);

                    // A window ID of 0 is treated as no window showing the table, so a new map
                    // window is opened.
                    int win = _mapInfo.GetTableWindowID(strTable);
                    if (win == 0)
                    {
                        _mapInfo.NewMapper(strTable);
                    }

                    classifierEngine.CreateTheme(strTable, classifierEngine.ClassField, strFieldValueArray, themeSymbols);
                    // From here strOutputTable names the source table, so the legend steps find
                    // its window and path.
                    strOutputTable = strTable;

                }
                else if (strOutputTable == strTable) //Apply to a table, but not as a theme
                {                
                    _mapInfo.SaveDataTableField(inputDataTable, new string[] { classifierEngine.ClassField }, progressCallback);

                    classifierEngine.ColorTable(strTable, classifierEngine.ClassField, strFieldValueArray, themeSymbols, progressCallback);

                    int win = _mapInfo.GetTableWindowID(strOutputTable);
                    if (win == 0)
                    {
                        _mapInfo.NewMapper(strOutputTable);
                    }
                }
                else
                {                 
                    // Columns are walked backwards so a removal does not shift the ones still to
                    // visit. The class field and the fields in _selectedFieldArray are kept.
                    for (int j = inputDataTable.Columns.Count - 1; j >= 0; j--)
                    {
                        string name = inputDataTable.Columns[j].ColumnName;
                        if (name != classifierEngine.ClassField
                            && _selectedFieldArray.IndexOf(inputDataTable.Columns[j].ColumnName) < 0)
                        {
                            inputDataTable.Columns.Remove(inputDataTable.Columns[j].ColumnName);
                        }
                    }
                    
                    // If the save fails, the connection's last error text is shown and the run
                    // returns false.
                    if (!_mapInfo.SaveDataTableAs(inputDataTable, strOutputTable, progressCallback))
                    {
                        AlertUser(string.Format(Resource.ErrorSavingFile_0,_mapInfo.LastErrorDescription()));
                        return false;
                    }

                    // The name returned by OpenTable replaces the path and is used for colouring,
                    // the window lookup and the legends.
                    strOutputTable = _mapInfo.OpenTable(strOutputTable); 
                    classifierEngine.ColorTable(strOutputTable, classifierEngine.ClassField, strFieldValueArray, themeSymbols, progressCallback);

                    int win = _mapInfo.GetTableWindowID(strOutputTable);
                    if (win == 0)
                    {
                        _mapInfo.NewMapper(strOutputTable);
                    }
                }

                if (classifierEngine.CreateMapInfoLegend)
                {
                    // The legend goes to the window showing the output table, which was opened
                    // above if none existed.
                    int nWindow = _mapInfo.GetTableWindowID(strOutputTable);
                    _mapInfo.CreateLegend(nWindow);
                }

                if (classifierEngine.CreateCustomLegend)
                {
                    // The legend file name is built from the output table's folder and base name
                    // through the resource format.
                    string strLegendFile = _mapInfo.GetTablePath(strOutputTable);
                    strLegendFile = string.Format(Resource.FileOutputNameLegend_0_1_2, Path.GetDirectoryName(strLegendFile),
                        Path.DirectorySeparatorChar, Path.GetFileNameWithoutExtension(strLegendFile));
                    classifierEngine.CreateClassificationLegend(strOutputTable, strLegendFile, _themeSymbols, _nullSymbol);
                }
            }
            finally
            {
                // Runs on every exit once bThemed is set, early returns included, so fast edit is
                // turned off and the table is saved.
                if (bThemed)
                {
                    _mapInfo.SetTableFastEdit(strTable, false);
                    _mapInfo.SaveTable(strTable);
                }
                _mapInfo.WorkerFinished();
            }
            timer.Stop();
            _timeTaken = timer.ElapsedMilliseconds;
            return bResult;
        }

        /// <summary>
        /// Elapsed milliseconds of the last ClassifyTable run that finished normally.
        /// </summary>
        private double _timeTaken;

		/// <summary>
		/// Enables OK again and stops the timer once the engine no longer reports processing.
		/// </summary>
		private void calcTimer_Tick(object sender, System.EventArgs e)
		{
            if (!classifierEngine.Processing)
            {
                okButton.Enabled = true;
                calcTimer.Enabled = false;
            }
		}

        private void outputTableEdit_TextChanged(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sets _strOutputTable from the output buttons and enables the new table button only for
        /// new-table output. okButton_Click and fileOptionsBtn_Click call it directly with null
        /// arguments, which it does not use.
        /// </summary>
        private void radioOuput_CheckedChanged(object sender, EventArgs e)
        {
            fileOptionsBtn.Enabled = (radioNew.Checked);
            if(radioTheme.Checked)
            {
                _strOutputTable = "THEME";
                return;
            }
            if(radioSource.Checked)
            {
                // Source output stores the current table name, which is null before any table has
                // been chosen.
                _strOutputTable = m_strCurrentTable;
                return;
            }
            
            string strOutput;
	        string strPath;
            int nextTableNumber = 0;
	        // The source table's path is the base for the generated file name.
	        strPath = _mapInfo.GetTablePath(m_strCurrentTable);
            // A table with no path gets no generated name, and _strOutputTable keeps its earlier
            // value unless that value was a theme or source-table choice.
            if (strPath.Length > 0)
            {
                //output to new table
                strOutput = string.Format(Resource.FileOutputNameNormal_0_1, Path.GetDirectoryName(strPath),
                    Path.GetFileNameWithoutExtension(strPath));
                // Tries numbered names until one does not exist. The counter starts at 0 and rises
                // by one for each name already taken.
                while (File.Exists(strOutput))
                {
                    strOutput = string.Format(Resource.FileOutputNameExtended_0_1_2, Path.GetDirectoryName(strPath), 
                        Path.GetFileNameWithoutExtension(strPath),nextTableNumber++);
                }
                _strOutputTable = strOutput;
            }
            else if (_strOutputTable == "THEME" || _strOutputTable == m_strCurrentTable)
            {
                _strOutputTable = "";
            }
        }

        /// <summary>
        /// Opens the new table dialog with the current output path and the kept-field checks filled
        /// in. OK replaces both. Refreshing the output first gives the dialog the generated default
        /// path.
        /// </summary>
        private void fileOptionsBtn_Click(object sender, EventArgs e)
        {
            radioOuput_CheckedChanged(null, null);

            NewTableForm fOutput = new NewTableForm();
            string[] columns = _mapInfo.GetTableFieldArray(m_strCurrentTable);
            // An empty field list shows an error in place of the dialog.
            if (columns.Length > 0)
            {
                fOutput.outputTableEdit.Text = _strOutputTable;
                fOutput.outputTableEdit.SelectionStart = fOutput.outputTableEdit.Text.Length;
                fOutput.fieldList.Items.AddRange(columns);
                // A field is checked when it is in _selectedFieldArray, which holds every field
                // right after a table change.
                for (int j = 0; j < fOutput.fieldList.Items.Count; j++)
                {
                    if (_selectedFieldArray.IndexOf((string)fOutput.fieldList.Items[j]) >= 0)
                    {

                        fOutput.fieldList.SetItemChecked(j, true);
                    }
                    else
                    {
                        fOutput.fieldList.SetItemChecked(j, false);
                    }
                }
                if (fOutput.ShowDialog(this) == DialogResult.OK)
                {

                    _selectedFieldArray.Clear();
                    // CheckedItems replaces the whole kept list, so an unchecked field is left out
                    // of the new table.
                    _selectedFieldArray.AddRange(fOutput.fieldList.CheckedItems);
                    _strOutputTable = fOutput.outputTableEdit.Text;
                }
            }
            else
            {
                AlertUser(Resource.ErrorNoTableLoaded);
            }
        
            
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Passes the current symbols to the point styles dialog and takes them back only on OK, so
        /// Cancel keeps the old ones.
        /// </summary>
        private void setupPointsBtn_Click(object sender, EventArgs e)
        {
           PointStylesForm frmPointStyles = new PointStylesForm(_mapInfo);
           frmPointStyles.ThemeSymbols = _themeSymbols;
           frmPointStyles.NullSymbol = _nullSymbol;
           if (frmPointStyles.ShowDialog(this) == DialogResult.OK)
           {
               _themeSymbols = frmPointStyles.ThemeSymbols;
               _nullSymbol = frmPointStyles.NullSymbol;
           }
        }

        /// <summary>
        /// Data-handling options kept between openings of the options dialog. The flags select
        /// which PreProcessInputData steps run, and the strings hold their replacement values,
        /// where the text Null stands for NaN.
        /// </summary>
        bool _bSetNegitive;
        string _strSetNegative = "Null";
        bool _bMultNegitive;
        /// <summary>
        /// Default scale factor for negatives. It is formatted and later parsed with the current
        /// culture.
        /// </summary>
        string _strMultNegative = Convert.ToString(-0.5);
        bool _bSetNonNumeric;
        string _strSetNonNumeric = "Null";
        bool _bSetZeros;
        string _strSetZeros = "Null";
        bool _bSetCustom;
        string _strSetCustomTable = "";
        string _strSetCustomField = "";
        string _strSetCustomReplace = "";
        string _strSetCustomReplaceWith = "";
        private Button dataHandlingOptionsBtn;
        /// <summary>
        /// Reloads the table list every time the form is activated. When no table is selected, it
        /// also clears the channel lists and shows all hint labels.
        /// </summary>
        private void Form1_Activated(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(m_strCurrentTable))
            {
                // The two calls differ only by one extra trailing argument, which is passed while
                // no table has been chosen.
                InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo, tableCombo, tableCombo.Items, false, false, "", false, false);
            }
            else
            {
                InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo, tableCombo, tableCombo.Items, false, false, "", false);
            }

            if (tableCombo.SelectedIndex == -1)
            {
                redChannelCombo.Items.Clear();
                greenChannelCombo.Items.Clear();
                blueChannelCombo.Items.Clear();
                labelRedField.Visible = true;
                labelGreenField.Visible = true;
                labelBlueField.Visible = true;
                labelSelectTable.Visible = true;
            }
        }

        /// <summary>
        /// Copies the stored options into OptionsForm and back again only on OK, so Cancel leaves
        /// them unchanged.
        /// </summary>
        private void dataHandlingOptionsBtn_Click(object sender, EventArgs e)
        {
            OptionsForm frmOptions = new OptionsForm(_mapInfo);
            frmOptions.setNegativeCheck.Checked = _bSetNegitive;
            frmOptions.setNegativeText.Text = _strSetNegative;
            frmOptions.multNegativeCheck.Checked = _bMultNegitive;
            frmOptions.multNegativeText.Text = _strMultNegative;
            frmOptions.setNonNumericCheck.Checked = _bSetNonNumeric;
            frmOptions.setNonNumericText.Text = _strSetNonNumeric;

            frmOptions.setZerosCheck.Checked = _bSetZeros;
            frmOptions.setZerosText.Text = _strSetZeros;

            frmOptions.setCustomCheck.Checked = _bSetCustom;
            frmOptions.tableCombo.SelectedItem = _strSetCustomTable;
            frmOptions.fieldCombo.SelectedItem = _strSetCustomField;
            frmOptions.replaceCombo.SelectedItem = _strSetCustomReplace;
            frmOptions.replaceWithCombo.SelectedItem = _strSetCustomReplaceWith;

            if (frmOptions.ShowDialog(this) == DialogResult.OK)
            {
                _bSetNegitive = frmOptions.setNegativeCheck.Checked;
                _strSetNegative = frmOptions.setNegativeText.Text;
                _bMultNegitive = frmOptions.multNegativeCheck.Checked;
                _strMultNegative = frmOptions.multNegativeText.Text;
                _bSetNonNumeric = frmOptions.setNonNumericCheck.Checked;
                _strSetNonNumeric = frmOptions.setNonNumericText.Text;
                _bSetZeros = frmOptions.setZerosCheck.Checked;
                _strSetZeros = frmOptions.setZerosText.Text;

                _bSetCustom = frmOptions.setCustomCheck.Checked;
                // SelectedItem is null when nothing is picked in a combo, and the cast then stores
                // null.
                _strSetCustomTable = (string)frmOptions.tableCombo.SelectedItem;
                _strSetCustomField = (string)frmOptions.fieldCombo.SelectedItem;
                _strSetCustomReplace = (string)frmOptions.replaceCombo.SelectedItem;
                _strSetCustomReplaceWith = (string)frmOptions.replaceWithCombo.SelectedItem;
            }

        }

        /// <summary>
        /// Prepares each channel column in place before classification. Integer columns become
        /// double first. Then the enabled options replace negatives, scale negatives, replace
        /// non-numeric values, replace zeros and apply custom lookup pairs, in that order.
        /// </summary>
        void PreProcessInputData(DataTable dataTable, string[] strFields)
        {
            // Name of the temporary query table used by the custom lookup. It is closed once,
            // after all fields.
            string strId = "_tempFieldMatch";
            foreach (string strField in strFields)
            {
                //If the field is an integer, first upsize to double
                if (dataTable.Columns[strField].DataType == typeof(Int32) ||
                    dataTable.Columns[strField].DataType == typeof(Int16))
                {
                    // An Int32 or Int16 column is swapped for a double column of the same name, so
                    // NaN replacements can be stored. For example, 7 becomes 7.0.
                    string strTemp = "DoubleUpsizeColumn";
                    int ordinal = dataTable.Columns.IndexOf(strField);
                    DataColumn dcCopyFrom = dataTable.Columns.Add(strTemp, typeof(double));
                    foreach (DataRow drow in dataTable.Rows)
                    {
                        drow[dcCopyFrom] = Convert.ToDouble(drow[ordinal]);
                    }
                    // The new column was appended at the end. Removing the old one restores the
                    // field's name but not its column position.
                    dataTable.Columns.RemoveAt(ordinal);
                    dcCopyFrom.ColumnName = strField;
                }
                // Commits the rows before the replacement helpers run.
                dataTable.AcceptChanges();
                if (_bSetNegitive)
                {
                    double dTemp;
                    // The option text Null selects NaN. Any other text must parse as a number, or
                    // Convert throws.
                    if (_strSetNegative == "Null")
                    {
                        dTemp = double.NaN;
                    }
                    else
                    {   
                       dTemp = Convert.ToDouble(_strSetNegative);
                    }
                    DatabaseView.DataTableReplaceNegatives(dataTable, strField, dTemp, true);
                }
                if (_bMultNegitive)
                {
                    // The factor is parsed from the option text, -0.5 unless the user changed it.
                    double dTemp = Convert.ToDouble(_strMultNegative);
                    DatabaseView.DataTableScaleNegatives(dataTable, strField, dTemp, true);
                }

                if (_bSetNonNumeric)
                {
                    double dTemp;
                    if (_strSetNonNumeric == "Null")
                    {
                        dTemp = double.NaN;
                    }
                    else
                    {
                        dTemp = Convert.ToDouble(_strSetNonNumeric);
                    }
                    DatabaseView.DataTableReplaceNonNumeric(dataTable, strField, dTemp, true);
                }

                if (_bSetZeros)
                {
                    string strZero = "0";
                    string strNull;
                    if (_strSetZeros == "Null")
                    {
                        // Zeros are replaced by text. For Null that text is NaN formatted with the
                        // current culture.
                        strNull = double.NaN.ToString();
                    }
                    else
                    {
                        strNull = _strSetZeros;
                    }
                    // Zero is matched as the text 0.
                    DatabaseView.DataTableReplaceValue(dataTable, strField, strZero, strNull, true);
                }
                if (_bSetCustom)
                {
                    string strTemp;
                    dataTable.AcceptChanges();
                    // Queries the lookup table for rows whose chosen field equals this channel's
                    // name, with quotes doubled inside the string literal.
                    strTemp = string.Format("SELECT * FROM {0} WHERE {1} = \"{2}\"", _strSetCustomTable, _strSetCustomField, strField.Replace("\"", "\"\""));

                    if (_mapInfo.CreateTableQuery(strTemp, strId))
                    {
                        string[] arrReplace = _mapInfo.GetTableFieldValueArray(strId, _strSetCustomReplace);
                        string[] arrWith = _mapInfo.GetTableFieldValueArray(strId, _strSetCustomReplaceWith);
                        // Replace and replace-with values are paired by index, and each pair is
                        // applied to this channel.
                        for (int i = 0; i < arrReplace.Length; i++)
                        {
                            string strReplace = arrReplace[i];
                            strTemp = arrWith[i];
                            DatabaseView.DataTableReplaceValue(dataTable, strField, strReplace, strTemp, true);
                        }
                    }
                }
            }
            // Closed once after every field, even when no custom lookup ran.
            _mapInfo.CloseTable(strId);
        }

        /// <summary>
        /// Widens the open dropdown to fit its longest item. Several combos share this handler.
        /// </summary>
        private void Combo_DropDown(object sender, EventArgs e)
        {
            InterfaceHelpers.SetComboBoxWidthToLongestItem((ComboBox)sender, 0);
        }

        /// <summary>
        /// Opens the help file from the connection's help path at a fixed topic id.
        /// </summary>
        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, _mapInfo.HelpPath(), System.Windows.Forms.HelpNavigator.TopicId, "601049");
        }

        /// <summary>
        /// Clicking a hint label opens the list of its matching combo. The three channel labels
        /// below do the same for their own combos.
        /// </summary>
        private void labelSelectTable_Click(object sender, EventArgs e)
        {
            tableCombo.DroppedDown = true;
        }

        private void labelRedField_Click(object sender, EventArgs e)
        {
            redChannelCombo.DroppedDown = true;
        }

        private void labelGreenField_Click(object sender, EventArgs e)
        {
            greenChannelCombo.DroppedDown = true;
        }

        private void labelBlueField_Click(object sender, EventArgs e)
        {
            blueChannelCombo.DroppedDown = true;
        }
    }
}
