using System.Windows.Forms;
using System.Drawing;

namespace LabelCreator
{
	partial class AdvancedOptionsForm
	{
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
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.groupBoxPositioning = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxPerpOffset = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxBreaks = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxCase = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.comboBoxVertPositioning = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxYOffset = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxXOffset = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.checkBoxAllowOverlaps = new System.Windows.Forms.CheckBox();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxSizeFilter = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.textBoxFilterLargeRegions = new System.Windows.Forms.TextBox();
            this.checkBoxFilterLargeRegions = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.textBoxFilterSmallRegions = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxFilterLines = new System.Windows.Forms.TextBox();
            this.checkBoxFilterSmallRegions = new System.Windows.Forms.CheckBox();
            this.checkBoxFilterLines = new System.Windows.Forms.CheckBox();
            this.checkBoxAllowDuplicates = new System.Windows.Forms.CheckBox();
            this.groupBoxDuplicates = new System.Windows.Forms.GroupBox();
            this.groupBoxPositioning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.groupBoxSizeFilter.SuspendLayout();
            this.groupBoxDuplicates.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.Location = new System.Drawing.Point(268, 264);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(81, 23);
            this.buttonOK.TabIndex = 72;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(355, 264);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(81, 23);
            this.buttonClose.TabIndex = 71;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // groupBoxPositioning
            // 
            this.groupBoxPositioning.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.groupBoxPositioning.Controls.Add(this.label2);
            this.groupBoxPositioning.Controls.Add(this.textBoxPerpOffset);
            this.groupBoxPositioning.Controls.Add(this.label3);
            this.groupBoxPositioning.Controls.Add(this.comboBoxBreaks);
            this.groupBoxPositioning.Controls.Add(this.label1);
            this.groupBoxPositioning.Controls.Add(this.comboBoxCase);
            this.groupBoxPositioning.Controls.Add(this.label16);
            this.groupBoxPositioning.Controls.Add(this.comboBoxVertPositioning);
            this.groupBoxPositioning.Controls.Add(this.label17);
            this.groupBoxPositioning.Controls.Add(this.label11);
            this.groupBoxPositioning.Controls.Add(this.label10);
            this.groupBoxPositioning.Controls.Add(this.textBoxYOffset);
            this.groupBoxPositioning.Controls.Add(this.label9);
            this.groupBoxPositioning.Controls.Add(this.textBoxXOffset);
            this.groupBoxPositioning.Controls.Add(this.label8);
            this.groupBoxPositioning.Location = new System.Drawing.Point(12, 12);
            this.groupBoxPositioning.Name = "groupBoxPositioning";
            this.groupBoxPositioning.Size = new System.Drawing.Size(424, 103);
            this.groupBoxPositioning.TabIndex = 79;
            this.groupBoxPositioning.TabStop = false;
            this.groupBoxPositioning.Text = "Label Positioning";
            this.groupBoxPositioning.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxPositioning_Validating);
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(386, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 13);
            this.label2.TabIndex = 113;
            this.label2.Text = "mm";
            // 
            // textBoxPerpOffset
            // 
            this.textBoxPerpOffset.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.textBoxPerpOffset.Location = new System.Drawing.Point(321, 72);
            this.textBoxPerpOffset.Name = "textBoxPerpOffset";
            this.textBoxPerpOffset.Size = new System.Drawing.Size(59, 20);
            this.textBoxPerpOffset.TabIndex = 112;
            // 
            // label3
            // 
            this.label3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(208, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 18);
            this.label3.TabIndex = 111;
            this.label3.Text = "Offset Perpendicular";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxBreaks
            // 
            this.comboBoxBreaks.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.comboBoxBreaks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBreaks.FormattingEnabled = true;
            this.comboBoxBreaks.Items.AddRange(new object[] {
            "No Splitting",
            "Word Splitting",
            "Letter Splitting"});
            this.comboBoxBreaks.Location = new System.Drawing.Point(106, 72);
            this.comboBoxBreaks.Name = "comboBoxBreaks";
            this.comboBoxBreaks.Size = new System.Drawing.Size(96, 21);
            this.comboBoxBreaks.TabIndex = 109;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 75);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 18);
            this.label1.TabIndex = 108;
            this.label1.Text = "Label Splitting";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxCase
            // 
            this.comboBoxCase.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.comboBoxCase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCase.FormattingEnabled = true;
            this.comboBoxCase.Items.AddRange(new object[] {
            "No Change",
            "Proper Names",
            "UPPER CASE",
            "lower case"});
            this.comboBoxCase.Location = new System.Drawing.Point(106, 45);
            this.comboBoxCase.Name = "comboBoxCase";
            this.comboBoxCase.Size = new System.Drawing.Size(96, 21);
            this.comboBoxCase.TabIndex = 107;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(13, 48);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(87, 18);
            this.label16.TabIndex = 106;
            this.label16.Text = "Label Case";
            this.label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxVertPositioning
            // 
            this.comboBoxVertPositioning.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.comboBoxVertPositioning.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVertPositioning.FormattingEnabled = true;
            this.comboBoxVertPositioning.Items.AddRange(new object[] {
            "Above",
            "Centered",
            "Below"});
            this.comboBoxVertPositioning.Location = new System.Drawing.Point(106, 19);
            this.comboBoxVertPositioning.Name = "comboBoxVertPositioning";
            this.comboBoxVertPositioning.Size = new System.Drawing.Size(96, 21);
            this.comboBoxVertPositioning.TabIndex = 105;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(10, 22);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(90, 18);
            this.label17.TabIndex = 104;
            this.label17.Text = "Vertical Position";
            this.label17.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label11
            // 
            this.label11.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(386, 22);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(23, 13);
            this.label11.TabIndex = 95;
            this.label11.Text = "mm";
            // 
            // label10
            // 
            this.label10.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(386, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(23, 13);
            this.label10.TabIndex = 94;
            this.label10.Text = "mm";
            // 
            // textBoxYOffset
            // 
            this.textBoxYOffset.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.textBoxYOffset.Location = new System.Drawing.Point(321, 46);
            this.textBoxYOffset.Name = "textBoxYOffset";
            this.textBoxYOffset.Size = new System.Drawing.Size(59, 20);
            this.textBoxYOffset.TabIndex = 93;
            // 
            // label9
            // 
            this.label9.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label9.Location = new System.Drawing.Point(241, 49);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(74, 18);
            this.label9.TabIndex = 92;
            this.label9.Text = "Offset North";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxXOffset
            // 
            this.textBoxXOffset.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.textBoxXOffset.Location = new System.Drawing.Point(321, 19);
            this.textBoxXOffset.Name = "textBoxXOffset";
            this.textBoxXOffset.Size = new System.Drawing.Size(59, 20);
            this.textBoxXOffset.TabIndex = 91;
            // 
            // label8
            // 
            this.label8.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label8.Location = new System.Drawing.Point(244, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(71, 18);
            this.label8.TabIndex = 90;
            this.label8.Text = "Offset East";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // checkBoxAllowOverlaps
            // 
            this.checkBoxAllowOverlaps.AutoSize = true;
            this.checkBoxAllowOverlaps.Location = new System.Drawing.Point(34, 25);
            this.checkBoxAllowOverlaps.Name = "checkBoxAllowOverlaps";
            this.checkBoxAllowOverlaps.Size = new System.Drawing.Size(145, 17);
            this.checkBoxAllowOverlaps.TabIndex = 110;
            this.checkBoxAllowOverlaps.Text = "Allow Overlapping Labels";
            this.checkBoxAllowOverlaps.UseVisualStyleBackColor = true;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // groupBoxSizeFilter
            // 
            this.groupBoxSizeFilter.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.groupBoxSizeFilter.Controls.Add(this.label21);
            this.groupBoxSizeFilter.Controls.Add(this.label20);
            this.groupBoxSizeFilter.Controls.Add(this.label19);
            this.groupBoxSizeFilter.Controls.Add(this.textBoxFilterLargeRegions);
            this.groupBoxSizeFilter.Controls.Add(this.checkBoxFilterLargeRegions);
            this.groupBoxSizeFilter.Controls.Add(this.label18);
            this.groupBoxSizeFilter.Controls.Add(this.textBoxFilterSmallRegions);
            this.groupBoxSizeFilter.Controls.Add(this.label6);
            this.groupBoxSizeFilter.Controls.Add(this.textBoxFilterLines);
            this.groupBoxSizeFilter.Controls.Add(this.checkBoxFilterSmallRegions);
            this.groupBoxSizeFilter.Controls.Add(this.checkBoxFilterLines);
            this.groupBoxSizeFilter.Location = new System.Drawing.Point(12, 182);
            this.groupBoxSizeFilter.Name = "groupBoxSizeFilter";
            this.groupBoxSizeFilter.Size = new System.Drawing.Size(424, 76);
            this.groupBoxSizeFilter.TabIndex = 82;
            this.groupBoxSizeFilter.TabStop = false;
            this.groupBoxSizeFilter.Text = "Object Size";
            this.groupBoxSizeFilter.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxSizeFilter_Validating);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(16, 45);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(87, 13);
            this.label21.TabIndex = 104;
            this.label21.Text = "Process Regions";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 20);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(73, 13);
            this.label20.TabIndex = 103;
            this.label20.Text = "Process Lines";
            // 
            // label19
            // 
            this.label19.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(386, 46);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(29, 13);
            this.label19.TabIndex = 102;
            this.label19.Text = "sq m";
            // 
            // textBoxFilterLargeRegions
            // 
            this.textBoxFilterLargeRegions.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.textBoxFilterLargeRegions.Enabled = false;
            this.textBoxFilterLargeRegions.Location = new System.Drawing.Point(308, 43);
            this.textBoxFilterLargeRegions.Name = "textBoxFilterLargeRegions";
            this.textBoxFilterLargeRegions.Size = new System.Drawing.Size(72, 20);
            this.textBoxFilterLargeRegions.TabIndex = 101;
            // 
            // checkBoxFilterLargeRegions
            // 
            this.checkBoxFilterLargeRegions.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.checkBoxFilterLargeRegions.AutoSize = true;
            this.checkBoxFilterLargeRegions.Location = new System.Drawing.Point(270, 45);
            this.checkBoxFilterLargeRegions.Name = "checkBoxFilterLargeRegions";
            this.checkBoxFilterLargeRegions.Size = new System.Drawing.Size(32, 17);
            this.checkBoxFilterLargeRegions.TabIndex = 100;
            this.checkBoxFilterLargeRegions.Text = "<";
            this.checkBoxFilterLargeRegions.UseVisualStyleBackColor = true;
            this.checkBoxFilterLargeRegions.CheckedChanged += new System.EventHandler(this.checkBoxFilterLargeRegions_CheckedChanged);
            // 
            // label18
            // 
            this.label18.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(229, 46);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(29, 13);
            this.label18.TabIndex = 99;
            this.label18.Text = "sq m";
            // 
            // textBoxFilterSmallRegions
            // 
            this.textBoxFilterSmallRegions.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.textBoxFilterSmallRegions.Enabled = false;
            this.textBoxFilterSmallRegions.Location = new System.Drawing.Point(151, 43);
            this.textBoxFilterSmallRegions.Name = "textBoxFilterSmallRegions";
            this.textBoxFilterSmallRegions.Size = new System.Drawing.Size(72, 20);
            this.textBoxFilterSmallRegions.TabIndex = 98;
            // 
            // label6
            // 
            this.label6.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(229, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(15, 13);
            this.label6.TabIndex = 97;
            this.label6.Text = "m";
            // 
            // textBoxFilterLines
            // 
            this.textBoxFilterLines.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.textBoxFilterLines.Enabled = false;
            this.textBoxFilterLines.Location = new System.Drawing.Point(151, 17);
            this.textBoxFilterLines.Name = "textBoxFilterLines";
            this.textBoxFilterLines.Size = new System.Drawing.Size(72, 20);
            this.textBoxFilterLines.TabIndex = 96;
            // 
            // checkBoxFilterSmallRegions
            // 
            this.checkBoxFilterSmallRegions.AutoSize = true;
            this.checkBoxFilterSmallRegions.Location = new System.Drawing.Point(114, 45);
            this.checkBoxFilterSmallRegions.Name = "checkBoxFilterSmallRegions";
            this.checkBoxFilterSmallRegions.Size = new System.Drawing.Size(32, 17);
            this.checkBoxFilterSmallRegions.TabIndex = 1;
            this.checkBoxFilterSmallRegions.Text = ">";
            this.checkBoxFilterSmallRegions.UseVisualStyleBackColor = true;
            this.checkBoxFilterSmallRegions.CheckedChanged += new System.EventHandler(this.checkBoxFilterSmallRegions_CheckedChanged);
            // 
            // checkBoxFilterLines
            // 
            this.checkBoxFilterLines.AutoSize = true;
            this.checkBoxFilterLines.Location = new System.Drawing.Point(114, 19);
            this.checkBoxFilterLines.Name = "checkBoxFilterLines";
            this.checkBoxFilterLines.Size = new System.Drawing.Size(32, 17);
            this.checkBoxFilterLines.TabIndex = 0;
            this.checkBoxFilterLines.Text = ">";
            this.checkBoxFilterLines.UseVisualStyleBackColor = true;
            this.checkBoxFilterLines.CheckedChanged += new System.EventHandler(this.checkBoxFilterLines_CheckedChanged);
            // 
            // checkBoxAllowDuplicates
            // 
            this.checkBoxAllowDuplicates.AutoSize = true;
            this.checkBoxAllowDuplicates.Location = new System.Drawing.Point(232, 25);
            this.checkBoxAllowDuplicates.Name = "checkBoxAllowDuplicates";
            this.checkBoxAllowDuplicates.Size = new System.Drawing.Size(174, 17);
            this.checkBoxAllowDuplicates.TabIndex = 114;
            this.checkBoxAllowDuplicates.Text = "Allow Duplicates for joined lines";
            this.checkBoxAllowDuplicates.UseVisualStyleBackColor = true;
            // 
            // groupBoxDuplicates
            // 
            this.groupBoxDuplicates.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.groupBoxDuplicates.Controls.Add(this.checkBoxAllowDuplicates);
            this.groupBoxDuplicates.Controls.Add(this.checkBoxAllowOverlaps);
            this.groupBoxDuplicates.Location = new System.Drawing.Point(12, 121);
            this.groupBoxDuplicates.Name = "groupBoxDuplicates";
            this.groupBoxDuplicates.Size = new System.Drawing.Size(423, 55);
            this.groupBoxDuplicates.TabIndex = 83;
            this.groupBoxDuplicates.TabStop = false;
            this.groupBoxDuplicates.Text = "Label Rules";
            this.groupBoxDuplicates.Validating += new System.ComponentModel.CancelEventHandler(this.groupBoxDuplicates_Validating);
            // 
            // AdvancedOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 299);
            this.Controls.Add(this.groupBoxDuplicates);
            this.Controls.Add(this.groupBoxSizeFilter);
            this.Controls.Add(this.groupBoxPositioning);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonClose);
            this.MinimumSize = new System.Drawing.Size(464, 337);
            this.Name = "AdvancedOptionsForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Options";
            this.Load += new System.EventHandler(this.AdvancedOptionsForm_Load);
            this.groupBoxPositioning.ResumeLayout(false);
            this.groupBoxPositioning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.groupBoxSizeFilter.ResumeLayout(false);
            this.groupBoxSizeFilter.PerformLayout();
            this.groupBoxDuplicates.ResumeLayout(false);
            this.groupBoxDuplicates.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		private LabelCreatorEngine _labelEngine;
		private System.ComponentModel.IContainer components;
		private Button buttonOK;
		private Button buttonClose;
		private GroupBox groupBoxPositioning;
		private ComboBox comboBoxVertPositioning;
		private Label label17;
		private Label label11;
		private Label label10;
		private TextBox textBoxYOffset;
		private Label label9;
		private TextBox textBoxXOffset;
		private Label label8;
		private ErrorProvider _errorProvider;
		private ComboBox comboBoxCase;
		private Label label16;
		private GroupBox groupBoxSizeFilter;
		private Label label21;
		private Label label20;
		private Label label19;
		private TextBox textBoxFilterLargeRegions;
		private CheckBox checkBoxFilterLargeRegions;
		private Label label18;
		private TextBox textBoxFilterSmallRegions;
		private Label label6;
		private TextBox textBoxFilterLines;
		private CheckBox checkBoxFilterSmallRegions;
		private CheckBox checkBoxFilterLines;
		private ComboBox comboBoxBreaks;
		private Label label1;
		private CheckBox checkBoxAllowOverlaps;
		private Label label2;
		private TextBox textBoxPerpOffset;
		private Label label3;
		private CheckBox checkBoxAllowDuplicates;
		private GroupBox groupBoxDuplicates;
	}
}
