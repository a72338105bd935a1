namespace Profiler
{
    partial class FormProfileOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProfileOptions));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contextMenuStripTables = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.buttonSelectLayers = new System.Windows.Forms.Button();
            this.buttonGridSelection = new System.Windows.Forms.Button();
            this.buttonProfileSelection = new System.Windows.Forms.Button();
            this.checkBoxListen = new System.Windows.Forms.CheckBox();
            this.checkBoxLayerIntersections = new System.Windows.Forms.CheckBox();
            this.checkBoxGridX = new System.Windows.Forms.CheckBox();
            this.checkBoxAxisY = new System.Windows.Forms.CheckBox();
            this.checkBoxAxisX = new System.Windows.Forms.CheckBox();
            this.checkBoxZeroLine = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxGridY = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.textBoxLOS = new System.Windows.Forms.TextBox();
            this.labelLOS = new System.Windows.Forms.Label();
            this.radioButtonLOS = new System.Windows.Forms.RadioButton();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.radioButtonIntersection = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.label23 = new System.Windows.Forms.Label();
            this.checkBoxXYAxisScaleMode = new System.Windows.Forms.CheckBox();
            this.textBoxXYAxisScale = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.label19 = new System.Windows.Forms.Label();
            this.pickSymbolButtonPosition = new Galrono.Windows.PickSymbolButton();
            this.label18 = new System.Windows.Forms.Label();
            this.pickSymbolButtonMark = new Galrono.Windows.PickSymbolButton();
            this.label17 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.colorButtonBackground = new Galrono.Windows.Forms.ColorButton();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonMousePositionOnClick = new System.Windows.Forms.RadioButton();
            this.checkBoxShowTooltip = new System.Windows.Forms.CheckBox();
            this.radioButtonMousePositionOnMove = new System.Windows.Forms.RadioButton();
            this.checkBoxShowSelectionInMapInfo = new System.Windows.Forms.CheckBox();
            this.tabPageAxis = new System.Windows.Forms.TabPage();
            this.textBoxHorScaling = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxVertExag = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.textBoxSpacingY = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.checkBoxSpacingY = new System.Windows.Forms.CheckBox();
            this.textBoxMaxX = new System.Windows.Forms.TextBox();
            this.radioButtonLog = new System.Windows.Forms.RadioButton();
            this.textBoxMinX = new System.Windows.Forms.TextBox();
            this.radioButtonLinear = new System.Windows.Forms.RadioButton();
            this.textBoxMaxY = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxMinY = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxSpacingX = new System.Windows.Forms.CheckBox();
            this.checkBoxMinY = new System.Windows.Forms.CheckBox();
            this.checkBoxMinX = new System.Windows.Forms.CheckBox();
            this.checkBoxMaxY = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxMaxX = new System.Windows.Forms.CheckBox();
            this.textBoxSpacingX = new System.Windows.Forms.TextBox();
            this.tabPageLegend = new System.Windows.Forms.TabPage();
            this.dataGridViewLegend = new System.Windows.Forms.DataGridView();
            this.ColumnGridName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnColor = new Galrono.Windows.Forms.DataGridViewColorColumn();
            this.ColumnOptions = new System.Windows.Forms.DataGridViewButtonColumn();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewColorColumn1 = new Galrono.Windows.Forms.DataGridViewColorColumn();
            this.formProfilerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.tabPageAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tabPageLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLegend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formProfilerBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripTables
            // 
            this.contextMenuStripTables.Name = "contextMenuStripTables";
            resources.ApplyResources(this.contextMenuStripTables, "contextMenuStripTables");
            // 
            // buttonSelectLayers
            // 
            resources.ApplyResources(this.buttonSelectLayers, "buttonSelectLayers");
            this.buttonSelectLayers.Image = global::Profiler.Properties.Resources.select;
            this.buttonSelectLayers.Name = "buttonSelectLayers";
            this.toolTip.SetToolTip(this.buttonSelectLayers, resources.GetString("buttonSelectLayers.ToolTip"));
            this.buttonSelectLayers.UseVisualStyleBackColor = true;
            this.buttonSelectLayers.Click += new System.EventHandler(this.buttonSelectLayers_Click);
            // 
            // buttonGridSelection
            // 
            resources.ApplyResources(this.buttonGridSelection, "buttonGridSelection");
            this.buttonGridSelection.Image = global::Profiler.Properties.Resources.grid;
            this.buttonGridSelection.Name = "buttonGridSelection";
            this.toolTip.SetToolTip(this.buttonGridSelection, resources.GetString("buttonGridSelection.ToolTip"));
            this.buttonGridSelection.UseVisualStyleBackColor = true;
            this.buttonGridSelection.Click += new System.EventHandler(this.buttonGridSelection_Click);
            // 
            // buttonProfileSelection
            // 
            resources.ApplyResources(this.buttonProfileSelection, "buttonProfileSelection");
            this.buttonProfileSelection.Image = global::Profiler.Properties.Resources.graphline;
            this.buttonProfileSelection.Name = "buttonProfileSelection";
            this.toolTip.SetToolTip(this.buttonProfileSelection, resources.GetString("buttonProfileSelection.ToolTip"));
            this.buttonProfileSelection.UseVisualStyleBackColor = true;
            this.buttonProfileSelection.Click += new System.EventHandler(this.buttonProfileSelection_Click);
            // 
            // checkBoxListen
            // 
            resources.ApplyResources(this.checkBoxListen, "checkBoxListen");
            this.checkBoxListen.Checked = true;
            this.checkBoxListen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxListen.Name = "checkBoxListen";
            this.checkBoxListen.UseVisualStyleBackColor = true;
            this.checkBoxListen.CheckedChanged += new System.EventHandler(this.checkBoxListen_CheckedChanged);
            // 
            // checkBoxLayerIntersections
            // 
            resources.ApplyResources(this.checkBoxLayerIntersections, "checkBoxLayerIntersections");
            this.checkBoxLayerIntersections.Name = "checkBoxLayerIntersections";
            this.checkBoxLayerIntersections.UseVisualStyleBackColor = true;
            this.checkBoxLayerIntersections.CheckedChanged += new System.EventHandler(this.checkBoxLayerIntersections_CheckedChanged);
            // 
            // checkBoxGridX
            // 
            resources.ApplyResources(this.checkBoxGridX, "checkBoxGridX");
            this.checkBoxGridX.Name = "checkBoxGridX";
            this.checkBoxGridX.UseVisualStyleBackColor = true;
            this.checkBoxGridX.CheckedChanged += new System.EventHandler(this.checkBoxGridX_CheckedChanged);
            // 
            // checkBoxAxisY
            // 
            resources.ApplyResources(this.checkBoxAxisY, "checkBoxAxisY");
            this.checkBoxAxisY.Name = "checkBoxAxisY";
            this.checkBoxAxisY.UseVisualStyleBackColor = true;
            this.checkBoxAxisY.CheckedChanged += new System.EventHandler(this.checkBoxAxisY_CheckedChanged);
            // 
            // checkBoxAxisX
            // 
            resources.ApplyResources(this.checkBoxAxisX, "checkBoxAxisX");
            this.checkBoxAxisX.Name = "checkBoxAxisX";
            this.checkBoxAxisX.UseVisualStyleBackColor = true;
            this.checkBoxAxisX.CheckedChanged += new System.EventHandler(this.checkBoxAxisX_CheckedChanged);
            // 
            // checkBoxZeroLine
            // 
            resources.ApplyResources(this.checkBoxZeroLine, "checkBoxZeroLine");
            this.checkBoxZeroLine.Name = "checkBoxZeroLine";
            this.checkBoxZeroLine.UseVisualStyleBackColor = true;
            this.checkBoxZeroLine.CheckedChanged += new System.EventHandler(this.checkBoxZeroLine_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxGridY
            // 
            resources.ApplyResources(this.checkBoxGridY, "checkBoxGridY");
            this.checkBoxGridY.Name = "checkBoxGridY";
            this.checkBoxGridY.UseVisualStyleBackColor = true;
            this.checkBoxGridY.CheckedChanged += new System.EventHandler(this.checkBoxGridY_CheckedChanged);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Controls.Add(this.tabPageInfo);
            this.tabControl.Controls.Add(this.tabPageAxis);
            this.tabControl.Controls.Add(this.tabPageLegend);
            this.tabControl.MinimumSize = new System.Drawing.Size(224, 351);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.textBoxLOS);
            this.tabPage1.Controls.Add(this.labelLOS);
            this.tabPage1.Controls.Add(this.radioButtonLOS);
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.buttonGridSelection);
            this.tabPage1.Controls.Add(this.buttonSelectLayers);
            this.tabPage1.Controls.Add(this.checkBoxListen);
            this.tabPage1.Controls.Add(this.checkBoxLayerIntersections);
            this.tabPage1.Controls.Add(this.buttonProfileSelection);
            this.tabPage1.Controls.Add(this.radioButtonIntersection);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // textBoxLOS
            // 
            resources.ApplyResources(this.textBoxLOS, "textBoxLOS");
            this.textBoxLOS.Name = "textBoxLOS";
            this.textBoxLOS.TextChanged += new System.EventHandler(this.textBoxLOS_TextChanged);
            this.textBoxLOS.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLOS_Validating);
            // 
            // labelLOS
            // 
            resources.ApplyResources(this.labelLOS, "labelLOS");
            this.labelLOS.Name = "labelLOS";
            // 
            // radioButtonLOS
            // 
            resources.ApplyResources(this.radioButtonLOS, "radioButtonLOS");
            this.radioButtonLOS.ForeColor = System.Drawing.SystemColors.Highlight;
            this.radioButtonLOS.Name = "radioButtonLOS";
            this.radioButtonLOS.UseVisualStyleBackColor = true;
            this.radioButtonLOS.CheckedChanged += new System.EventHandler(this.radioButtonLOS_CheckedChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label14.Name = "label14";
            // 
            // radioButtonIntersection
            // 
            resources.ApplyResources(this.radioButtonIntersection, "radioButtonIntersection");
            this.radioButtonIntersection.Checked = true;
            this.radioButtonIntersection.ForeColor = System.Drawing.SystemColors.Highlight;
            this.radioButtonIntersection.Name = "radioButtonIntersection";
            this.radioButtonIntersection.TabStop = true;
            this.radioButtonIntersection.UseVisualStyleBackColor = true;
            this.radioButtonIntersection.CheckedChanged += new System.EventHandler(this.radioButtonIntersection_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.pictureBox8);
            this.tabPage2.Controls.Add(this.label23);
            this.tabPage2.Controls.Add(this.checkBoxXYAxisScaleMode);
            this.tabPage2.Controls.Add(this.textBoxXYAxisScale);
            this.tabPage2.Controls.Add(this.label16);
            this.tabPage2.Controls.Add(this.pictureBox7);
            this.tabPage2.Controls.Add(this.pictureBox6);
            this.tabPage2.Controls.Add(this.label19);
            this.tabPage2.Controls.Add(this.pickSymbolButtonPosition);
            this.tabPage2.Controls.Add(this.label18);
            this.tabPage2.Controls.Add(this.pickSymbolButtonMark);
            this.tabPage2.Controls.Add(this.label17);
            this.tabPage2.Controls.Add(this.label13);
            this.tabPage2.Controls.Add(this.pictureBox1);
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.checkBoxZeroLine);
            this.tabPage2.Controls.Add(this.checkBoxAxisY);
            this.tabPage2.Controls.Add(this.checkBoxAxisX);
            this.tabPage2.Controls.Add(this.checkBoxGridY);
            this.tabPage2.Controls.Add(this.checkBoxGridX);
            this.tabPage2.Controls.Add(this.colorButtonBackground);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = global::Profiler.Properties.Resources.Scale;
            resources.ApplyResources(this.pictureBox8, "pictureBox8");
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.TabStop = false;
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // checkBoxXYAxisScaleMode
            // 
            resources.ApplyResources(this.checkBoxXYAxisScaleMode, "checkBoxXYAxisScaleMode");
            this.checkBoxXYAxisScaleMode.Checked = true;
            this.checkBoxXYAxisScaleMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxXYAxisScaleMode.Name = "checkBoxXYAxisScaleMode";
            this.checkBoxXYAxisScaleMode.UseVisualStyleBackColor = true;
            this.checkBoxXYAxisScaleMode.CheckedChanged += new System.EventHandler(this.checkBoxXYAxisScaleMode_CheckedChanged);
            // 
            // textBoxXYAxisScale
            // 
            resources.ApplyResources(this.textBoxXYAxisScale, "textBoxXYAxisScale");
            this.textBoxXYAxisScale.Name = "textBoxXYAxisScale";
            this.textBoxXYAxisScale.TextChanged += new System.EventHandler(this.textBoxXYAxisScale_TextChanged);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label16.Name = "label16";
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = global::Profiler.Properties.Resources.bgChart;
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::Profiler.Properties.Resources.symbol;
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label19.Name = "label19";
            // 
            // pickSymbolButtonPosition
            // 
            resources.ApplyResources(this.pickSymbolButtonPosition, "pickSymbolButtonPosition");
            this.pickSymbolButtonPosition.Name = "pickSymbolButtonPosition";
            this.pickSymbolButtonPosition.Symbol = null;
            this.pickSymbolButtonPosition.SymbolChanged += new System.EventHandler(this.pickSymbolButtonPosition_SymbolChanged);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // pickSymbolButtonMark
            // 
            resources.ApplyResources(this.pickSymbolButtonMark, "pickSymbolButtonMark");
            this.pickSymbolButtonMark.Name = "pickSymbolButtonMark";
            this.pickSymbolButtonMark.Symbol = null;
            this.pickSymbolButtonMark.SymbolChanged += new System.EventHandler(this.pickSymbolButtonMark_SymbolChanged);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label13.Name = "label13";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Profiler.Properties.Resources.line;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // colorButtonBackground
            // 
            resources.ApplyResources(this.colorButtonBackground, "colorButtonBackground");
            this.colorButtonBackground.Color = System.Drawing.Color.Transparent;
            this.colorButtonBackground.Name = "colorButtonBackground";
            this.colorButtonBackground.UseVisualStyleBackColor = true;
            this.colorButtonBackground.Changed += new System.EventHandler(this.colorButtonBackground_Changed);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.label11);
            this.tabPageInfo.Controls.Add(this.label12);
            this.tabPageInfo.Controls.Add(this.pictureBox5);
            this.tabPageInfo.Controls.Add(this.pictureBox4);
            this.tabPageInfo.Controls.Add(this.label2);
            this.tabPageInfo.Controls.Add(this.radioButtonMousePositionOnClick);
            this.tabPageInfo.Controls.Add(this.checkBoxShowTooltip);
            this.tabPageInfo.Controls.Add(this.radioButtonMousePositionOnMove);
            this.tabPageInfo.Controls.Add(this.checkBoxShowSelectionInMapInfo);
            resources.ApplyResources(this.tabPageInfo, "tabPageInfo");
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label12.Name = "label12";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = global::Profiler.Properties.Resources.Pointer;
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::Profiler.Properties.Resources.TooTip;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioButtonMousePositionOnClick
            // 
            resources.ApplyResources(this.radioButtonMousePositionOnClick, "radioButtonMousePositionOnClick");
            this.radioButtonMousePositionOnClick.Name = "radioButtonMousePositionOnClick";
            this.radioButtonMousePositionOnClick.TabStop = true;
            this.radioButtonMousePositionOnClick.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowTooltip
            // 
            resources.ApplyResources(this.checkBoxShowTooltip, "checkBoxShowTooltip");
            this.checkBoxShowTooltip.Checked = true;
            this.checkBoxShowTooltip.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowTooltip.Name = "checkBoxShowTooltip";
            this.checkBoxShowTooltip.UseVisualStyleBackColor = true;
            this.checkBoxShowTooltip.CheckedChanged += new System.EventHandler(this.checkBoxShowTooltip_CheckedChanged);
            // 
            // radioButtonMousePositionOnMove
            // 
            resources.ApplyResources(this.radioButtonMousePositionOnMove, "radioButtonMousePositionOnMove");
            this.radioButtonMousePositionOnMove.Name = "radioButtonMousePositionOnMove";
            this.radioButtonMousePositionOnMove.TabStop = true;
            this.radioButtonMousePositionOnMove.UseVisualStyleBackColor = true;
            this.radioButtonMousePositionOnMove.CheckedChanged += new System.EventHandler(this.radioButtonMousePositionOnMove_CheckedChanged);
            // 
            // checkBoxShowSelectionInMapInfo
            // 
            resources.ApplyResources(this.checkBoxShowSelectionInMapInfo, "checkBoxShowSelectionInMapInfo");
            this.checkBoxShowSelectionInMapInfo.Checked = true;
            this.checkBoxShowSelectionInMapInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowSelectionInMapInfo.Name = "checkBoxShowSelectionInMapInfo";
            this.checkBoxShowSelectionInMapInfo.UseVisualStyleBackColor = true;
            this.checkBoxShowSelectionInMapInfo.CheckedChanged += new System.EventHandler(this.checkBoxShowSelectionInMapInfo_CheckedChanged);
            // 
            // tabPageAxis
            // 
            this.tabPageAxis.Controls.Add(this.textBoxHorScaling);
            this.tabPageAxis.Controls.Add(this.label22);
            this.tabPageAxis.Controls.Add(this.textBoxVertExag);
            this.tabPageAxis.Controls.Add(this.label21);
            this.tabPageAxis.Controls.Add(this.label20);
            this.tabPageAxis.Controls.Add(this.comboBoxUnit);
            this.tabPageAxis.Controls.Add(this.label10);
            this.tabPageAxis.Controls.Add(this.pictureBox3);
            this.tabPageAxis.Controls.Add(this.textBoxSpacingY);
            this.tabPageAxis.Controls.Add(this.label9);
            this.tabPageAxis.Controls.Add(this.label5);
            this.tabPageAxis.Controls.Add(this.pictureBox2);
            this.tabPageAxis.Controls.Add(this.checkBoxSpacingY);
            this.tabPageAxis.Controls.Add(this.textBoxMaxX);
            this.tabPageAxis.Controls.Add(this.radioButtonLog);
            this.tabPageAxis.Controls.Add(this.textBoxMinX);
            this.tabPageAxis.Controls.Add(this.radioButtonLinear);
            this.tabPageAxis.Controls.Add(this.textBoxMaxY);
            this.tabPageAxis.Controls.Add(this.label7);
            this.tabPageAxis.Controls.Add(this.textBoxMinY);
            this.tabPageAxis.Controls.Add(this.label4);
            this.tabPageAxis.Controls.Add(this.label8);
            this.tabPageAxis.Controls.Add(this.label3);
            this.tabPageAxis.Controls.Add(this.checkBoxSpacingX);
            this.tabPageAxis.Controls.Add(this.checkBoxMinY);
            this.tabPageAxis.Controls.Add(this.checkBoxMinX);
            this.tabPageAxis.Controls.Add(this.checkBoxMaxY);
            this.tabPageAxis.Controls.Add(this.label6);
            this.tabPageAxis.Controls.Add(this.checkBoxMaxX);
            this.tabPageAxis.Controls.Add(this.textBoxSpacingX);
            resources.ApplyResources(this.tabPageAxis, "tabPageAxis");
            this.tabPageAxis.Name = "tabPageAxis";
            this.tabPageAxis.UseVisualStyleBackColor = true;
            // 
            // textBoxHorScaling
            // 
            resources.ApplyResources(this.textBoxHorScaling, "textBoxHorScaling");
            this.textBoxHorScaling.Name = "textBoxHorScaling";
            this.textBoxHorScaling.TextChanged += new System.EventHandler(this.textBoxHorScaling_TextChanged);
            this.textBoxHorScaling.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxHorScaling_Validating);
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // textBoxVertExag
            // 
            resources.ApplyResources(this.textBoxVertExag, "textBoxVertExag");
            this.textBoxVertExag.Name = "textBoxVertExag";
            this.textBoxVertExag.TextChanged += new System.EventHandler(this.textBoxVertExag_TextChanged);
            this.textBoxVertExag.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxVertExag_Validating);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // comboBoxUnit
            // 
            resources.ApplyResources(this.comboBoxUnit, "comboBoxUnit");
            this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnit_SelectedIndexChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label10.Name = "label10";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::Profiler.Properties.Resources.bgChartY;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // textBoxSpacingY
            // 
            resources.ApplyResources(this.textBoxSpacingY, "textBoxSpacingY");
            this.textBoxSpacingY.Name = "textBoxSpacingY";
            this.textBoxSpacingY.TextChanged += new System.EventHandler(this.textBoxSpacingY_TextChanged);
            this.textBoxSpacingY.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxAxis_Validating);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label9.Name = "label9";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::Profiler.Properties.Resources.bgChartX;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // checkBoxSpacingY
            // 
            resources.ApplyResources(this.checkBoxSpacingY, "checkBoxSpacingY");
            this.checkBoxSpacingY.Name = "checkBoxSpacingY";
            this.checkBoxSpacingY.UseVisualStyleBackColor = true;
            this.checkBoxSpacingY.CheckedChanged += new System.EventHandler(this.checkBoxSpacingY_CheckedChanged);
            // 
            // textBoxMaxX
            // 
            resources.ApplyResources(this.textBoxMaxX, "textBoxMaxX");
            this.textBoxMaxX.Name = "textBoxMaxX";
            this.textBoxMaxX.TextChanged += new System.EventHandler(this.textBoxMaxX_TextChanged);
            this.textBoxMaxX.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxAxis_Validating);
            // 
            // radioButtonLog
            // 
            resources.ApplyResources(this.radioButtonLog, "radioButtonLog");
            this.radioButtonLog.Name = "radioButtonLog";
            this.radioButtonLog.UseVisualStyleBackColor = true;
            this.radioButtonLog.CheckedChanged += new System.EventHandler(this.radioButtonLog_CheckedChanged);
            // 
            // textBoxMinX
            // 
            resources.ApplyResources(this.textBoxMinX, "textBoxMinX");
            this.textBoxMinX.Name = "textBoxMinX";
            this.textBoxMinX.TextChanged += new System.EventHandler(this.textBoxMinX_TextChanged);
            this.textBoxMinX.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxAxis_Validating);
            // 
            // radioButtonLinear
            // 
            resources.ApplyResources(this.radioButtonLinear, "radioButtonLinear");
            this.radioButtonLinear.Checked = true;
            this.radioButtonLinear.Name = "radioButtonLinear";
            this.radioButtonLinear.TabStop = true;
            this.radioButtonLinear.UseVisualStyleBackColor = true;
            this.radioButtonLinear.CheckedChanged += new System.EventHandler(this.radioButtonLinear_CheckedChanged);
            // 
            // textBoxMaxY
            // 
            resources.ApplyResources(this.textBoxMaxY, "textBoxMaxY");
            this.textBoxMaxY.Name = "textBoxMaxY";
            this.textBoxMaxY.TextChanged += new System.EventHandler(this.textBoxMaxY_TextChanged);
            this.textBoxMaxY.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxAxis_Validating);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBoxMinY
            // 
            resources.ApplyResources(this.textBoxMinY, "textBoxMinY");
            this.textBoxMinY.Name = "textBoxMinY";
            this.textBoxMinY.TextChanged += new System.EventHandler(this.textBoxMinY_TextChanged);
            this.textBoxMinY.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxAxis_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkBoxSpacingX
            // 
            resources.ApplyResources(this.checkBoxSpacingX, "checkBoxSpacingX");
            this.checkBoxSpacingX.Name = "checkBoxSpacingX";
            this.checkBoxSpacingX.UseVisualStyleBackColor = true;
            this.checkBoxSpacingX.CheckedChanged += new System.EventHandler(this.checkBoxSpacingX_CheckedChanged);
            // 
            // checkBoxMinY
            // 
            resources.ApplyResources(this.checkBoxMinY, "checkBoxMinY");
            this.checkBoxMinY.Name = "checkBoxMinY";
            this.checkBoxMinY.UseVisualStyleBackColor = true;
            this.checkBoxMinY.CheckedChanged += new System.EventHandler(this.checkBoxMinY_CheckedChanged);
            // 
            // checkBoxMinX
            // 
            resources.ApplyResources(this.checkBoxMinX, "checkBoxMinX");
            this.checkBoxMinX.Name = "checkBoxMinX";
            this.checkBoxMinX.UseVisualStyleBackColor = true;
            this.checkBoxMinX.CheckedChanged += new System.EventHandler(this.checkBoxMinX_CheckedChanged);
            // 
            // checkBoxMaxY
            // 
            resources.ApplyResources(this.checkBoxMaxY, "checkBoxMaxY");
            this.checkBoxMaxY.Name = "checkBoxMaxY";
            this.checkBoxMaxY.UseVisualStyleBackColor = true;
            this.checkBoxMaxY.CheckedChanged += new System.EventHandler(this.checkBoxMaxY_CheckedChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // checkBoxMaxX
            // 
            resources.ApplyResources(this.checkBoxMaxX, "checkBoxMaxX");
            this.checkBoxMaxX.Name = "checkBoxMaxX";
            this.checkBoxMaxX.UseVisualStyleBackColor = true;
            this.checkBoxMaxX.CheckedChanged += new System.EventHandler(this.checkBoxMaxX_CheckedChanged);
            // 
            // textBoxSpacingX
            // 
            resources.ApplyResources(this.textBoxSpacingX, "textBoxSpacingX");
            this.textBoxSpacingX.Name = "textBoxSpacingX";
            this.textBoxSpacingX.TextChanged += new System.EventHandler(this.textBoxSpacingX_TextChanged);
            this.textBoxSpacingX.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxAxis_Validating);
            // 
            // tabPageLegend
            // 
            this.tabPageLegend.Controls.Add(this.dataGridViewLegend);
            resources.ApplyResources(this.tabPageLegend, "tabPageLegend");
            this.tabPageLegend.Name = "tabPageLegend";
            this.tabPageLegend.UseVisualStyleBackColor = true;
            // 
            // dataGridViewLegend
            // 
            this.dataGridViewLegend.AllowUserToAddRows = false;
            this.dataGridViewLegend.AllowUserToDeleteRows = false;
            this.dataGridViewLegend.AllowUserToOrderColumns = true;
            this.dataGridViewLegend.AllowUserToResizeColumns = false;
            this.dataGridViewLegend.AllowUserToResizeRows = false;
            this.dataGridViewLegend.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewLegend.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewLegend.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLegend.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnGridName,
            this.ColumnColor,
            this.ColumnOptions});
            resources.ApplyResources(this.dataGridViewLegend, "dataGridViewLegend");
            this.dataGridViewLegend.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewLegend.EnableHeadersVisualStyles = false;
            this.dataGridViewLegend.MultiSelect = false;
            this.dataGridViewLegend.Name = "dataGridViewLegend";
            this.dataGridViewLegend.RowHeadersVisible = false;
            this.dataGridViewLegend.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewLegend.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLegend_CellClick);
            this.dataGridViewLegend.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLegend_CellEndEdit);
            this.dataGridViewLegend.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewLegend_DataError);
            // 
            // ColumnGridName
            // 
            this.ColumnGridName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnGridName.DataPropertyName = "Name";
            this.ColumnGridName.FillWeight = 90F;
            resources.ApplyResources(this.ColumnGridName, "ColumnGridName");
            this.ColumnGridName.Name = "ColumnGridName";
            this.ColumnGridName.ReadOnly = true;
            // 
            // ColumnColor
            // 
            this.ColumnColor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnColor.DataPropertyName = "Color";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnColor.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColumnColor.FillWeight = 40F;
            resources.ApplyResources(this.ColumnColor, "ColumnColor");
            this.ColumnColor.Name = "ColumnColor";
            this.ColumnColor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnOptions
            // 
            this.ColumnOptions.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.NullValue = "...";
            this.ColumnOptions.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColumnOptions.FillWeight = 20F;
            resources.ApplyResources(this.ColumnOptions, "ColumnOptions");
            this.ColumnOptions.Name = "ColumnOptions";
            this.ColumnOptions.Text = "...";
            this.ColumnOptions.UseColumnTextForButtonValue = true;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "GridTable";
            this.dataGridViewTextBoxColumn1.FillWeight = 90F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewColorColumn1
            // 
            this.dataGridViewColorColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewColorColumn1.DataPropertyName = "Colour";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewColorColumn1.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewColorColumn1.FillWeight = 40F;
            resources.ApplyResources(this.dataGridViewColorColumn1, "dataGridViewColorColumn1");
            this.dataGridViewColorColumn1.Name = "dataGridViewColorColumn1";
            this.dataGridViewColorColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // formProfilerBindingSource
            // 
            this.formProfilerBindingSource.DataSource = typeof(Profiler.FormProfiler);
            // 
            // FormProfileOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FormProfileOptions";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormProfileOptions_FormClosing);
            this.Load += new System.EventHandler(this.FormProfileOptions_Load);
            this.Shown += new System.EventHandler(this.FormProfileOptions_Shown);
            this.tabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.tabPageAxis.ResumeLayout(false);
            this.tabPageAxis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.tabPageLegend.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLegend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formProfilerBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxGridX;
        private System.Windows.Forms.CheckBox checkBoxListen;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTables;
        private System.Windows.Forms.CheckBox checkBoxGridY;
        private System.Windows.Forms.Button buttonProfileSelection;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label label1;
        private Galrono.Windows.Forms.ColorButton colorButtonBackground;
        private System.Windows.Forms.Button buttonSelectLayers;
        private System.Windows.Forms.Button buttonGridSelection;
        private System.Windows.Forms.CheckBox checkBoxZeroLine;
        private System.Windows.Forms.CheckBox checkBoxAxisY;
        private System.Windows.Forms.CheckBox checkBoxAxisX;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox checkBoxLayerIntersections;
        private System.Windows.Forms.CheckBox checkBoxMinY;
        private System.Windows.Forms.CheckBox checkBoxMaxY;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxSpacingY;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox checkBoxSpacingY;
        private System.Windows.Forms.RadioButton radioButtonLog;
        private System.Windows.Forms.RadioButton radioButtonLinear;
        private System.Windows.Forms.TextBox textBoxMaxY;
        private System.Windows.Forms.TextBox textBoxMinY;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TabPage tabPageLegend;
        private System.Windows.Forms.BindingSource formProfilerBindingSource;
        public System.Windows.Forms.DataGridView dataGridViewLegend;
        private System.Windows.Forms.TabPage tabPageInfo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonMousePositionOnClick;
        private System.Windows.Forms.RadioButton radioButtonMousePositionOnMove;
        private System.Windows.Forms.CheckBox checkBoxShowTooltip;
        private System.Windows.Forms.CheckBox checkBoxShowSelectionInMapInfo;
        private System.Windows.Forms.TabPage tabPageAxis;
        private System.Windows.Forms.TextBox textBoxMaxX;
        private System.Windows.Forms.TextBox textBoxMinX;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox checkBoxMinX;
        private System.Windows.Forms.CheckBox checkBoxMaxX;
        private System.Windows.Forms.TextBox textBoxSpacingX;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBoxSpacingX;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private Galrono.Windows.Forms.DataGridViewColorColumn dataGridViewColorColumn1;
        private Galrono.Windows.PickSymbolButton pickSymbolButtonMark;
        private System.Windows.Forms.Label label17;
        private Galrono.Windows.PickSymbolButton pickSymbolButtonPosition;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnGridName;
        private Galrono.Windows.Forms.DataGridViewColorColumn ColumnColor;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnOptions;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox comboBoxUnit;
        private System.Windows.Forms.TextBox textBoxHorScaling;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox textBoxVertExag;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.RadioButton radioButtonIntersection;
        private System.Windows.Forms.RadioButton radioButtonLOS;
        private System.Windows.Forms.TextBox textBoxLOS;
        private System.Windows.Forms.Label labelLOS;
        private System.Windows.Forms.CheckBox checkBoxXYAxisScaleMode;
        private System.Windows.Forms.TextBox textBoxXYAxisScale;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.PictureBox pictureBox8;
    }
}
