using Galrono.IO.Drillholes;

namespace Galrono.Windows.Drillhole
{
    partial class FormLabelEditor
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
            this.expressionText = new Galrono.Windows.Forms.SyntaxHighlightingTextBox();
            this.comboBoxColumns = new System.Windows.Forms.ComboBox();
            this.labelColumn = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxAutoComplete = new System.Windows.Forms.CheckBox();
            this.groupBoxExpression = new System.Windows.Forms.GroupBox();
            this.comboBoxUniversal = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxExpression.SuspendLayout();
            this.SuspendLayout();
            // 
            // expressionText
            // 
            this.expressionText.AlwaysAutoComplete = true;
            this.expressionText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expressionText.CaseSensitive = false;
            this.expressionText.DetectUrls = false;
            this.expressionText.FilterAutoComplete = true;
            this.expressionText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expressionText.Location = new System.Drawing.Point(6, 19);
            this.expressionText.MaxUndoRedoSteps = 50;
            this.expressionText.Name = "expressionText";
            this.expressionText.ShortcutsEnabled = false;
            this.expressionText.Size = new System.Drawing.Size(325, 78);
            this.expressionText.TabIndex = 8;
            this.expressionText.Text = "";
            // 
            // comboBoxColumns
            // 
            this.comboBoxColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColumns.ForeColor = System.Drawing.Color.Green;
            this.comboBoxColumns.FormattingEnabled = true;
            this.comboBoxColumns.Location = new System.Drawing.Point(193, 148);
            this.comboBoxColumns.Name = "comboBoxColumns";
            this.comboBoxColumns.Size = new System.Drawing.Size(156, 21);
            this.comboBoxColumns.TabIndex = 17;
            this.comboBoxColumns.SelectedIndexChanged += new System.EventHandler(this.comboBoxColumns_SelectedIndexChanged);
            // 
            // labelColumn
            // 
            this.labelColumn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelColumn.ForeColor = System.Drawing.Color.Green;
            this.labelColumn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelColumn.Location = new System.Drawing.Point(193, 129);
            this.labelColumn.Name = "labelColumn";
            this.labelColumn.Size = new System.Drawing.Size(156, 16);
            this.labelColumn.TabIndex = 16;
            this.labelColumn.Text = "Project Collar Columns :  {  }";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(193, 175);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 18;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(274, 175);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 19;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoComplete
            // 
            this.checkBoxAutoComplete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxAutoComplete.AutoSize = true;
            this.checkBoxAutoComplete.Checked = true;
            this.checkBoxAutoComplete.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAutoComplete.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxAutoComplete.Location = new System.Drawing.Point(12, 179);
            this.checkBoxAutoComplete.Name = "checkBoxAutoComplete";
            this.checkBoxAutoComplete.Size = new System.Drawing.Size(94, 17);
            this.checkBoxAutoComplete.TabIndex = 20;
            this.checkBoxAutoComplete.Text = "Auto complete";
            this.checkBoxAutoComplete.UseVisualStyleBackColor = true;
            this.checkBoxAutoComplete.CheckedChanged += new System.EventHandler(this.checkBoxAutoComplete_CheckedChanged);
            // 
            // groupBoxExpression
            // 
            this.groupBoxExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxExpression.Controls.Add(this.expressionText);
            this.groupBoxExpression.Location = new System.Drawing.Point(12, 15);
            this.groupBoxExpression.Name = "groupBoxExpression";
            this.groupBoxExpression.Size = new System.Drawing.Size(337, 111);
            this.groupBoxExpression.TabIndex = 21;
            this.groupBoxExpression.TabStop = false;
            this.groupBoxExpression.Text = "Expression";
            // 
            // comboBoxUniversal
            // 
            this.comboBoxUniversal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxUniversal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUniversal.ForeColor = System.Drawing.Color.Blue;
            this.comboBoxUniversal.FormattingEnabled = true;
            this.comboBoxUniversal.Location = new System.Drawing.Point(10, 148);
            this.comboBoxUniversal.Name = "comboBoxUniversal";
            this.comboBoxUniversal.Size = new System.Drawing.Size(156, 21);
            this.comboBoxUniversal.TabIndex = 23;
            this.comboBoxUniversal.SelectedIndexChanged += new System.EventHandler(this.comboBoxUniversal_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(10, 129);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(156, 16);
            this.label1.TabIndex = 22;
            this.label1.Text = "Universal Items :  [  ]";
            // 
            // FormLabelEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 210);
            this.Controls.Add(this.comboBoxUniversal);
            this.Controls.Add(this.checkBoxAutoComplete);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBoxExpression);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.comboBoxColumns);
            this.Controls.Add(this.labelColumn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(377, 248);
            this.Name = "FormLabelEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Label Editor";
            this.Load += new System.EventHandler(this.FormLabelEditor_Load);
            this.groupBoxExpression.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Galrono.Windows.Forms.SyntaxHighlightingTextBox expressionText;
        private System.Windows.Forms.ComboBox comboBoxColumns;
        private System.Windows.Forms.Label labelColumn;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBoxAutoComplete;
        private System.Windows.Forms.GroupBox groupBoxExpression;
        private System.Windows.Forms.ComboBox comboBoxUniversal;
        private System.Windows.Forms.Label label1;


        public string Label
        {
            get { return expressionText.Text.TrimEnd('\n', '\r'); }
            set { expressionText.Text = value; }
        }
        public DrillholeTable CollarTable
        {
            get { return _collarTable; }
            set { _collarTable = value; }
        }
        public DrillholeTable TrenchCollarTable
        {
            get { return _trenchCollarTable; }
            set { _trenchCollarTable = value; }
        }
        public bool IsTrench
        {
            get { return _isTrench; }
            set { _isTrench = value; }
        }
        public bool BottomLabel
        {
            get { return _bottomLabel; }
            set { _bottomLabel = value; }
        }
        #region Constants

        /// <summary>
        /// The template pattern for formatting a collar column.
        /// </summary>
        private string COLUMN_TEMPLATE = "{{{0}}}";

        /// <summary>
        /// The template pattern for formatting a universal column.
        /// </summary>
        private string UNIVERSAL_TEMPLATE = "[{0}]";

        #endregion
    }
}
