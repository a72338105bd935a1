namespace Graphing.Dialogs
{
  partial class FormSize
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
      if(disposing && (components != null))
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSize));
      this.applyBtn = new System.Windows.Forms.Button();
      this.cancelBtn = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.numericUpDownSizeStep = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownSizeMin = new System.Windows.Forms.NumericUpDown();
      this.numericUpDownSizeMax = new System.Windows.Forms.NumericUpDown();
      this.buttonRemoveAll = new System.Windows.Forms.Button();
      this.buttonRemove = new System.Windows.Forms.Button();
      this.buttonAdd = new System.Windows.Forms.Button();
      this.dataGridView = new System.Windows.Forms.DataGridView();
      this.label2 = new System.Windows.Forms.Label();
      this.comboBoxMethod = new System.Windows.Forms.ComboBox();
      this.comboBoxColumns = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.buttonLoad = new System.Windows.Forms.Button();
      this.buttonSave = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSizeStep)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSizeMin)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSizeMax)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // applyBtn
      // 
      this.applyBtn.AccessibleDescription = null;
      this.applyBtn.AccessibleName = null;
      resources.ApplyResources(this.applyBtn, "applyBtn");
      this.applyBtn.BackgroundImage = null;
      this.applyBtn.Font = null;
      this.applyBtn.Name = "applyBtn";
      this.toolTip.SetToolTip(this.applyBtn, resources.GetString("applyBtn.ToolTip"));
      this.applyBtn.Click += new System.EventHandler(this.applyBtn_Click);
      // 
      // cancelBtn
      // 
      this.cancelBtn.AccessibleDescription = null;
      this.cancelBtn.AccessibleName = null;
      resources.ApplyResources(this.cancelBtn, "cancelBtn");
      this.cancelBtn.BackgroundImage = null;
      this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelBtn.Font = null;
      this.cancelBtn.Name = "cancelBtn";
      this.toolTip.SetToolTip(this.cancelBtn, resources.GetString("cancelBtn.ToolTip"));
      // 
      // groupBox1
      // 
      this.groupBox1.AccessibleDescription = null;
      this.groupBox1.AccessibleName = null;
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.BackgroundImage = null;
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Controls.Add(this.label4);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.numericUpDownSizeStep);
      this.groupBox1.Controls.Add(this.numericUpDownSizeMin);
      this.groupBox1.Controls.Add(this.numericUpDownSizeMax);
      this.groupBox1.Controls.Add(this.buttonRemoveAll);
      this.groupBox1.Controls.Add(this.buttonRemove);
      this.groupBox1.Controls.Add(this.buttonAdd);
      this.groupBox1.Controls.Add(this.dataGridView);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.comboBoxMethod);
      this.groupBox1.Controls.Add(this.comboBoxColumns);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Font = null;
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      this.toolTip.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
      // 
      // label5
      // 
      this.label5.AccessibleDescription = null;
      this.label5.AccessibleName = null;
      resources.ApplyResources(this.label5, "label5");
      this.label5.Font = null;
      this.label5.Name = "label5";
      this.toolTip.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
      // 
      // label4
      // 
      this.label4.AccessibleDescription = null;
      this.label4.AccessibleName = null;
      resources.ApplyResources(this.label4, "label4");
      this.label4.Font = null;
      this.label4.Name = "label4";
      this.toolTip.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
      // 
      // label3
      // 
      this.label3.AccessibleDescription = null;
      this.label3.AccessibleName = null;
      resources.ApplyResources(this.label3, "label3");
      this.label3.Font = null;
      this.label3.Name = "label3";
      this.toolTip.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
      // 
      // numericUpDownSizeStep
      // 
      this.numericUpDownSizeStep.AccessibleDescription = null;
      this.numericUpDownSizeStep.AccessibleName = null;
      resources.ApplyResources(this.numericUpDownSizeStep, "numericUpDownSizeStep");
      this.numericUpDownSizeStep.Font = null;
      this.numericUpDownSizeStep.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
      this.numericUpDownSizeStep.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownSizeStep.Name = "numericUpDownSizeStep";
      this.toolTip.SetToolTip(this.numericUpDownSizeStep, resources.GetString("numericUpDownSizeStep.ToolTip"));
      this.numericUpDownSizeStep.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownSizeStep.ValueChanged += new System.EventHandler(this.numericUpDownSizeStep_ValueChanged);
      // 
      // numericUpDownSizeMin
      // 
      this.numericUpDownSizeMin.AccessibleDescription = null;
      this.numericUpDownSizeMin.AccessibleName = null;
      resources.ApplyResources(this.numericUpDownSizeMin, "numericUpDownSizeMin");
      this.numericUpDownSizeMin.Font = null;
      this.numericUpDownSizeMin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownSizeMin.Name = "numericUpDownSizeMin";
      this.toolTip.SetToolTip(this.numericUpDownSizeMin, resources.GetString("numericUpDownSizeMin.ToolTip"));
      this.numericUpDownSizeMin.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
      this.numericUpDownSizeMin.ValueChanged += new System.EventHandler(this.numericUpDownSizeMin_ValueChanged);
      // 
      // numericUpDownSizeMax
      // 
      this.numericUpDownSizeMax.AccessibleDescription = null;
      this.numericUpDownSizeMax.AccessibleName = null;
      resources.ApplyResources(this.numericUpDownSizeMax, "numericUpDownSizeMax");
      this.numericUpDownSizeMax.Font = null;
      this.numericUpDownSizeMax.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDownSizeMax.Name = "numericUpDownSizeMax";
      this.toolTip.SetToolTip(this.numericUpDownSizeMax, resources.GetString("numericUpDownSizeMax.ToolTip"));
      this.numericUpDownSizeMax.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.numericUpDownSizeMax.ValueChanged += new System.EventHandler(this.numericUpDownSizeMax_ValueChanged);
      // 
      // buttonRemoveAll
      // 
      this.buttonRemoveAll.AccessibleDescription = null;
      this.buttonRemoveAll.AccessibleName = null;
      resources.ApplyResources(this.buttonRemoveAll, "buttonRemoveAll");
      this.buttonRemoveAll.BackgroundImage = null;
      this.buttonRemoveAll.Font = null;
      this.buttonRemoveAll.Image = global::Graphing.Properties.Resources.PointSizeRemoveAll;
      this.buttonRemoveAll.Name = "buttonRemoveAll";
      this.toolTip.SetToolTip(this.buttonRemoveAll, resources.GetString("buttonRemoveAll.ToolTip"));
      this.buttonRemoveAll.UseVisualStyleBackColor = true;
      this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
      // 
      // buttonRemove
      // 
      this.buttonRemove.AccessibleDescription = null;
      this.buttonRemove.AccessibleName = null;
      resources.ApplyResources(this.buttonRemove, "buttonRemove");
      this.buttonRemove.BackgroundImage = null;
      this.buttonRemove.Font = null;
      this.buttonRemove.Image = global::Graphing.Properties.Resources.PointSizeRemove;
      this.buttonRemove.Name = "buttonRemove";
      this.toolTip.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
      this.buttonRemove.UseVisualStyleBackColor = true;
      this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
      // 
      // buttonAdd
      // 
      this.buttonAdd.AccessibleDescription = null;
      this.buttonAdd.AccessibleName = null;
      resources.ApplyResources(this.buttonAdd, "buttonAdd");
      this.buttonAdd.BackgroundImage = null;
      this.buttonAdd.Font = null;
      this.buttonAdd.Image = global::Graphing.Properties.Resources.PointSizeAdd;
      this.buttonAdd.Name = "buttonAdd";
      this.toolTip.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
      this.buttonAdd.UseVisualStyleBackColor = true;
      this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
      // 
      // dataGridView
      // 
      this.dataGridView.AccessibleDescription = null;
      this.dataGridView.AccessibleName = null;
      this.dataGridView.AllowUserToAddRows = false;
      this.dataGridView.AllowUserToResizeRows = false;
      resources.ApplyResources(this.dataGridView, "dataGridView");
      this.dataGridView.BackgroundImage = null;
      this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.dataGridView.Font = null;
      this.dataGridView.MultiSelect = false;
      this.dataGridView.Name = "dataGridView";
      this.dataGridView.RowHeadersVisible = false;
      this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.toolTip.SetToolTip(this.dataGridView, resources.GetString("dataGridView.ToolTip"));
      this.dataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView_UserDeletingRow);
      this.dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView_UserDeletedRow);
      this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
      // 
      // label2
      // 
      this.label2.AccessibleDescription = null;
      this.label2.AccessibleName = null;
      resources.ApplyResources(this.label2, "label2");
      this.label2.Font = null;
      this.label2.Name = "label2";
      this.toolTip.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
      // 
      // comboBoxMethod
      // 
      this.comboBoxMethod.AccessibleDescription = null;
      this.comboBoxMethod.AccessibleName = null;
      resources.ApplyResources(this.comboBoxMethod, "comboBoxMethod");
      this.comboBoxMethod.BackgroundImage = null;
      this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxMethod.Font = null;
      this.comboBoxMethod.FormattingEnabled = true;
      this.comboBoxMethod.Name = "comboBoxMethod";
      this.toolTip.SetToolTip(this.comboBoxMethod, resources.GetString("comboBoxMethod.ToolTip"));
      this.comboBoxMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxMethod_SelectedIndexChanged);
      // 
      // comboBoxColumns
      // 
      this.comboBoxColumns.AccessibleDescription = null;
      this.comboBoxColumns.AccessibleName = null;
      resources.ApplyResources(this.comboBoxColumns, "comboBoxColumns");
      this.comboBoxColumns.BackgroundImage = null;
      this.comboBoxColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxColumns.Font = null;
      this.comboBoxColumns.FormattingEnabled = true;
      this.comboBoxColumns.Name = "comboBoxColumns";
      this.toolTip.SetToolTip(this.comboBoxColumns, resources.GetString("comboBoxColumns.ToolTip"));
      this.comboBoxColumns.SelectedIndexChanged += new System.EventHandler(this.comboBoxColumns_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.AccessibleDescription = null;
      this.label1.AccessibleName = null;
      resources.ApplyResources(this.label1, "label1");
      this.label1.Font = null;
      this.label1.Name = "label1";
      this.toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
      // 
      // pictureBox
      // 
      this.pictureBox.AccessibleDescription = null;
      this.pictureBox.AccessibleName = null;
      resources.ApplyResources(this.pictureBox, "pictureBox");
      this.pictureBox.BackgroundImage = null;
      this.pictureBox.Font = null;
      this.pictureBox.Image = global::Graphing.Properties.Resources.AdvSizeHeader;
      this.pictureBox.ImageLocation = null;
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.TabStop = false;
      this.toolTip.SetToolTip(this.pictureBox, resources.GetString("pictureBox.ToolTip"));
      // 
      // buttonLoad
      // 
      this.buttonLoad.AccessibleDescription = null;
      this.buttonLoad.AccessibleName = null;
      resources.ApplyResources(this.buttonLoad, "buttonLoad");
      this.buttonLoad.BackgroundImage = null;
      this.buttonLoad.Font = null;
      this.buttonLoad.Image = global::Graphing.Properties.Resources.openHS;
      this.buttonLoad.Name = "buttonLoad";
      this.toolTip.SetToolTip(this.buttonLoad, resources.GetString("buttonLoad.ToolTip"));
      this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
      // 
      // buttonSave
      // 
      this.buttonSave.AccessibleDescription = null;
      this.buttonSave.AccessibleName = null;
      resources.ApplyResources(this.buttonSave, "buttonSave");
      this.buttonSave.BackgroundImage = null;
      this.buttonSave.Font = null;
      this.buttonSave.Image = global::Graphing.Properties.Resources.saveHS;
      this.buttonSave.Name = "buttonSave";
      this.toolTip.SetToolTip(this.buttonSave, resources.GetString("buttonSave.ToolTip"));
      this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
      // 
      // buttonHelp
      // 
      this.buttonHelp.AccessibleDescription = null;
      this.buttonHelp.AccessibleName = null;
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.BackgroundImage = null;
      this.buttonHelp.Font = null;
      this.buttonHelp.Name = "buttonHelp";
      this.toolTip.SetToolTip(this.buttonHelp, resources.GetString("buttonHelp.ToolTip"));
      this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
      // 
      // FormSize
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add(this.buttonSave);
      this.Controls.Add(this.buttonLoad);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.pictureBox);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.applyBtn);
      this.Controls.Add(this.cancelBtn);
      this.Font = null;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = null;
      this.Name = "FormSize";
      this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.Load += new System.EventHandler(this.FormSize_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSizeStep)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSizeMin)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSizeMax)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Button applyBtn;
    private System.Windows.Forms.Button cancelBtn;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.DataGridView dataGridView;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox comboBoxMethod;
    private System.Windows.Forms.ComboBox comboBoxColumns;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown numericUpDownSizeStep;
    private System.Windows.Forms.NumericUpDown numericUpDownSizeMax;
    private System.Windows.Forms.NumericUpDown numericUpDownSizeMin;
    private System.Windows.Forms.Button buttonRemoveAll;
    private System.Windows.Forms.Button buttonRemove;
    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.PictureBox pictureBox;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Button buttonHelp;
    private System.Windows.Forms.Button buttonLoad;
    private System.Windows.Forms.Button buttonSave;
  }
}
