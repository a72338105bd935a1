namespace GridUtilityBatch
{
    partial class OverlayForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonBrowseVectorFile;
        private System.Windows.Forms.TextBox textBoxVectorFile;
        private System.Windows.Forms.Label labelPolygon;
        private System.Windows.Forms.CheckBox checkBoxOpenOutputFile;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonBrowseOutputGrid;
        private System.Windows.Forms.Button buttonBrowseInputGrid;
        private System.Windows.Forms.TextBox textOutputGrid;
        private System.Windows.Forms.TextBox textInputGrid;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBoxOverlayValue;
        private System.Windows.Forms.ComboBox comboBoxBufferZoneUnits;
        private System.Windows.Forms.ComboBox comboBoxBackgroundValue;
        private System.Windows.Forms.TextBox textBoxOverlayValue;
        private System.Windows.Forms.TextBox textBoxBufferZone;
        private System.Windows.Forms.TextBox textBoxBackgroundValue;
        private System.Windows.Forms.ComboBox comboBoxOverlayField;
        private System.Windows.Forms.ComboBox comboBoxOverlapOption;
        private System.Windows.Forms.Label label7;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverlayForm));
            this.buttonBrowseVectorFile = new System.Windows.Forms.Button();
            this.textBoxVectorFile = new System.Windows.Forms.TextBox();
            this.labelPolygon = new System.Windows.Forms.Label();
            this.checkBoxOpenOutputFile = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonBrowseOutputGrid = new System.Windows.Forms.Button();
            this.buttonBrowseInputGrid = new System.Windows.Forms.Button();
            this.textOutputGrid = new System.Windows.Forms.TextBox();
            this.textInputGrid = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxOverlayValue = new System.Windows.Forms.ComboBox();
            this.comboBoxBufferZoneUnits = new System.Windows.Forms.ComboBox();
            this.comboBoxBackgroundValue = new System.Windows.Forms.ComboBox();
            this.textBoxOverlayValue = new System.Windows.Forms.TextBox();
            this.textBoxBufferZone = new System.Windows.Forms.TextBox();
            this.textBoxBackgroundValue = new System.Windows.Forms.TextBox();
            this.comboBoxOverlayField = new System.Windows.Forms.ComboBox();
            this.comboBoxOverlapOption = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonBrowseVectorFile
            // 
            this.buttonBrowseVectorFile.Image = global::GridUtilityBatch.Properties.Resources.Open;
            resources.ApplyResources(this.buttonBrowseVectorFile, "buttonBrowseVectorFile");
            this.buttonBrowseVectorFile.Name = "buttonBrowseVectorFile";
            this.buttonBrowseVectorFile.UseVisualStyleBackColor = true;
            this.buttonBrowseVectorFile.Click += new System.EventHandler(this.buttonBrowseVectorFile_Click);
            // 
            // textBoxVectorFile
            // 
            resources.ApplyResources(this.textBoxVectorFile, "textBoxVectorFile");
            this.textBoxVectorFile.Name = "textBoxVectorFile";
            this.textBoxVectorFile.ReadOnly = true;
            // 
            // labelPolygon
            // 
            resources.ApplyResources(this.labelPolygon, "labelPolygon");
            this.labelPolygon.Name = "labelPolygon";
            // 
            // checkBoxOpenOutputFile
            // 
            resources.ApplyResources(this.checkBoxOpenOutputFile, "checkBoxOpenOutputFile");
            this.checkBoxOpenOutputFile.Name = "checkBoxOpenOutputFile";
            this.checkBoxOpenOutputFile.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonBrowseOutputGrid
            // 
            this.buttonBrowseOutputGrid.Image = global::GridUtilityBatch.Properties.Resources.Save;
            resources.ApplyResources(this.buttonBrowseOutputGrid, "buttonBrowseOutputGrid");
            this.buttonBrowseOutputGrid.Name = "buttonBrowseOutputGrid";
            this.buttonBrowseOutputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseOutputGrid.Click += new System.EventHandler(this.buttonBrowseOutputGrid_Click);
            // 
            // buttonBrowseInputGrid
            // 
            this.buttonBrowseInputGrid.Image = global::GridUtilityBatch.Properties.Resources.Open;
            resources.ApplyResources(this.buttonBrowseInputGrid, "buttonBrowseInputGrid");
            this.buttonBrowseInputGrid.Name = "buttonBrowseInputGrid";
            this.buttonBrowseInputGrid.UseVisualStyleBackColor = true;
            this.buttonBrowseInputGrid.Click += new System.EventHandler(this.buttonBrowseInputGrid_Click);
            // 
            // textOutputGrid
            // 
            resources.ApplyResources(this.textOutputGrid, "textOutputGrid");
            this.textOutputGrid.Name = "textOutputGrid";
            this.textOutputGrid.ReadOnly = true;
            // 
            // textInputGrid
            // 
            resources.ApplyResources(this.textInputGrid, "textInputGrid");
            this.textInputGrid.Name = "textInputGrid";
            this.textInputGrid.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // comboBoxOverlayValue
            // 
            this.comboBoxOverlayValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOverlayValue.FormattingEnabled = true;
            this.comboBoxOverlayValue.Items.AddRange(new object[] {
            resources.GetString("comboBoxOverlayValue.Items"),
            resources.GetString("comboBoxOverlayValue.Items1"),
            resources.GetString("comboBoxOverlayValue.Items2"),
            resources.GetString("comboBoxOverlayValue.Items3")});
            resources.ApplyResources(this.comboBoxOverlayValue, "comboBoxOverlayValue");
            this.comboBoxOverlayValue.Name = "comboBoxOverlayValue";
            this.comboBoxOverlayValue.SelectedIndexChanged += new System.EventHandler(this.comboBoxOverlayValue_SelectedIndexChanged);
            // 
            // comboBoxBufferZoneUnits
            // 
            this.comboBoxBufferZoneUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBufferZoneUnits.FormattingEnabled = true;
            this.comboBoxBufferZoneUnits.Items.AddRange(new object[] {
            resources.GetString("comboBoxBufferZoneUnits.Items"),
            resources.GetString("comboBoxBufferZoneUnits.Items1")});
            resources.ApplyResources(this.comboBoxBufferZoneUnits, "comboBoxBufferZoneUnits");
            this.comboBoxBufferZoneUnits.Name = "comboBoxBufferZoneUnits";
            // 
            // comboBoxBackgroundValue
            // 
            this.comboBoxBackgroundValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBackgroundValue.FormattingEnabled = true;
            this.comboBoxBackgroundValue.Items.AddRange(new object[] {
            resources.GetString("comboBoxBackgroundValue.Items"),
            resources.GetString("comboBoxBackgroundValue.Items1"),
            resources.GetString("comboBoxBackgroundValue.Items2")});
            resources.ApplyResources(this.comboBoxBackgroundValue, "comboBoxBackgroundValue");
            this.comboBoxBackgroundValue.Name = "comboBoxBackgroundValue";
            this.comboBoxBackgroundValue.SelectedIndexChanged += new System.EventHandler(this.comboBoxBackgroundValue_SelectedIndexChanged);
            // 
            // textBoxOverlayValue
            // 
            resources.ApplyResources(this.textBoxOverlayValue, "textBoxOverlayValue");
            this.textBoxOverlayValue.Name = "textBoxOverlayValue";
            // 
            // textBoxBufferZone
            // 
            resources.ApplyResources(this.textBoxBufferZone, "textBoxBufferZone");
            this.textBoxBufferZone.Name = "textBoxBufferZone";
            // 
            // textBoxBackgroundValue
            // 
            resources.ApplyResources(this.textBoxBackgroundValue, "textBoxBackgroundValue");
            this.textBoxBackgroundValue.Name = "textBoxBackgroundValue";
            // 
            // comboBoxOverlayField
            // 
            this.comboBoxOverlayField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOverlayField.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxOverlayField, "comboBoxOverlayField");
            this.comboBoxOverlayField.Name = "comboBoxOverlayField";
            // 
            // comboBoxOverlapOption
            // 
            this.comboBoxOverlapOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOverlapOption.FormattingEnabled = true;
            this.comboBoxOverlapOption.Items.AddRange(new object[] {
            resources.GetString("comboBoxOverlapOption.Items"),
            resources.GetString("comboBoxOverlapOption.Items1"),
            resources.GetString("comboBoxOverlapOption.Items2"),
            resources.GetString("comboBoxOverlapOption.Items3"),
            resources.GetString("comboBoxOverlapOption.Items4"),
            resources.GetString("comboBoxOverlapOption.Items5"),
            resources.GetString("comboBoxOverlapOption.Items6"),
            resources.GetString("comboBoxOverlapOption.Items7")});
            resources.ApplyResources(this.comboBoxOverlapOption, "comboBoxOverlapOption");
            this.comboBoxOverlapOption.Name = "comboBoxOverlapOption";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // OverlayForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxOverlapOption);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.comboBoxOverlayField);
            this.Controls.Add(this.textBoxBackgroundValue);
            this.Controls.Add(this.textBoxBufferZone);
            this.Controls.Add(this.textBoxOverlayValue);
            this.Controls.Add(this.comboBoxBackgroundValue);
            this.Controls.Add(this.comboBoxBufferZoneUnits);
            this.Controls.Add(this.comboBoxOverlayValue);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonBrowseVectorFile);
            this.Controls.Add(this.textBoxVectorFile);
            this.Controls.Add(this.labelPolygon);
            this.Controls.Add(this.checkBoxOpenOutputFile);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowseOutputGrid);
            this.Controls.Add(this.buttonBrowseInputGrid);
            this.Controls.Add(this.textOutputGrid);
            this.Controls.Add(this.textInputGrid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "OverlayForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
