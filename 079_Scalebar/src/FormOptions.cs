/*
 * Implements an options dialog for editing a scale bar's style, units, segment count, colours,
 * font and label position, with a live preview. Each public property reads or writes one or two
 * controls, so callers set the properties before showing the dialog and read them back after it
 * closes. Every change handler calls UpdatePreview, which copies all properties onto the preview
 * ScaleBar in groupBox3. Any exception while doing so hides the preview instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Galrono.Windows.Forms;


namespace Scalebar
{
	public class FormOptions : Form
	{
		private IContainer components;

		private Button okBtn;

		private Button cancelBtn;

		private GroupBox groupBox1;

		private ComboBox comboBoxUnits;

		private Label label2;

		private Label label1;

		private ComboBox comboBoxStyles;

		private GroupBox groupBox2;

		private ColorButton colorButtonForeground;

		private Label label5;

		private FontComboBox fontComboBox;

		private ColorButton colorButtonBackground;

		private Label label4;

		private Label label3;

		private GroupBox groupBox3;

		private ScaleBar scaleBar;

		private NumericUpDown numericUpDownFontSize;

		private NumericUpDown numericUpDownSegments;

		private Label label6;

		private Label label7;

		private RadioButton radioButtonLabelsBelow;

		private RadioButton radioButtonLabelsAbove;


		/// <summary>
		/// The getter maps list positions 0 to 3 to styles and falls back to Single for no
		/// selection (-1). The setter uses the enum's numeric value directly as the list index, so
		/// the list order and the enum order must agree.
		/// </summary>
		public ScaleBar.Style ScaleBarStyle
		{
			get
			{
				switch (this.comboBoxStyles.SelectedIndex)
				{
					case 0:
						return ScaleBar.Style.Single;

					case 1:
						return ScaleBar.Style.SingleAlternating;

					case 2:
						return ScaleBar.Style.Alternating;

					case 3:
						return ScaleBar.Style.Hollow;
				}
				return ScaleBar.Style.Single;
			}
			set
			{
				this.comboBoxStyles.SelectedIndex = (int)value;
			}
		}


		/// <summary>
		/// The getter returns the text between the first '(' and the first ')' of the selected
		/// item, so an item "Metres (m)" yields "m". With nothing selected, SelectedItem is null
		/// and the getter throws.
		/// </summary>
		public string Units
		{
			get
			{
				string item = this.comboBoxUnits.SelectedItem.ToString();
				return item.Substring(item.IndexOf('(') + 1, item.IndexOf(')') - item.IndexOf('(') - 1);
			}
			set
			{
				// The setter selects the first item containing "(value)" at a position greater
				// than zero. If no item matches, the current selection is left unchanged.
				string unitTag = string.Format("({0})", value);
				int index = 0;
				while (index < this.comboBoxUnits.Items.Count)
				{
					if (this.comboBoxUnits.Items[index].ToString().IndexOf(unitTag) <= 0)
					{
						index++;
						continue;
					}
					this.comboBoxUnits.SelectedIndex = index;
					break;
				}
			}
		}


		public Color ForegroundColor
		{
			get
			{
				return this.colorButtonForeground.Color;
			}
			set
			{
				this.colorButtonForeground.Color = value;
			}
		}


		public Color BackgroundColor
		{
			get
			{
				return this.colorButtonBackground.Color;
			}
			set
			{
				this.colorButtonBackground.Color = value;
			}
		}


		public bool LabelsAbove
		{
			get
			{
				return this.radioButtonLabelsAbove.Checked;
			}
			set
			{
				if (value)
				{
					this.radioButtonLabelsAbove.Checked = true;
					return;
				}
				this.radioButtonLabelsBelow.Checked = true;
			}
		}


		public Font ScalebarFont
		{
			get
			{
				// A new Font is built on each read from the selected family name and the spin box
				// size, which is limited to 5 to 15 points.
				return new Font(this.fontComboBox.SelectedItem.ToString(), (float)this.numericUpDownFontSize.Value);
			}
			set
			{
				this.fontComboBox.SelectedItem = value.FontFamily.Name;
				this.numericUpDownFontSize.Value = (decimal)value.SizeInPoints;
			}
		}


		/// <summary>
		/// The value is limited to 2 to 10. Setting a value outside that range throws from the
		/// NumericUpDown.
		/// </summary>
		public int Segements
		{
			get
			{
				return (int)this.numericUpDownSegments.Value;
			}
			set
			{
				this.numericUpDownSegments.Value = value;
			}
		}


		public FormOptions()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent because fontComboBox must already exist before it can
			// be filled.
			this.fontComboBox.Populate(true);
		}



		private void FormOptions_Load(object sender, EventArgs e)
		{
		}


		private void colorButtonForeground_Changed(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}


		private void colorButtonBackground_Changed(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		private void fontComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}


		private void comboBoxFontSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}


		private void comboBoxStyles_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}


		private void comboBoxUnits_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}


		/// <summary>
		/// Pushes every setting to the preview on any change. While the dialog is still loading,
		/// some getters can throw, for example Units before a unit is selected; the catch then
		/// hides the preview until a later change succeeds.
		/// </summary>
		private void UpdatePreview()
		{
			try
			{
				this.scaleBar.ForeColor = this.ForegroundColor;
				this.scaleBar.ScaleBarBackground = this.BackgroundColor;
				this.scaleBar.Font = this.ScalebarFont;
				this.scaleBar.ScaleBarStyle = this.ScaleBarStyle;
				this.scaleBar.Units = this.Units;
				this.scaleBar.Segments = this.Segements;
				this.scaleBar.LabelsAbove = this.LabelsAbove;
				this.scaleBar.Visible = true;
			}
			catch
			{
				this.scaleBar.Visible = false;
			}
		}

		private void numericUpDownFontSize_ValueChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		private void numericUpDownSegments_ValueChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}

		/// <summary>
		/// Also covers the Below button: both buttons share groupBox2, so checking Below unchecks
		/// Above and raises this event.
		/// </summary>
		private void radioButtonLabelsAbove_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdatePreview();
		}



		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}



		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FormOptions));
			this.okBtn = new Button();
			this.cancelBtn = new Button();
			this.groupBox1 = new GroupBox();
			this.label6 = new Label();
			this.numericUpDownSegments = new NumericUpDown();
			this.comboBoxUnits = new ComboBox();
			this.label2 = new Label();
			this.label1 = new Label();
			this.comboBoxStyles = new ComboBox();
			this.groupBox2 = new GroupBox();
			this.label7 = new Label();
			this.radioButtonLabelsBelow = new RadioButton();
			this.radioButtonLabelsAbove = new RadioButton();
			this.numericUpDownFontSize = new NumericUpDown();
			this.label5 = new Label();
			this.fontComboBox = new FontComboBox();
			this.colorButtonBackground = new ColorButton();
			this.label4 = new Label();
			this.label3 = new Label();
			this.colorButtonForeground = new ColorButton();
			this.groupBox3 = new GroupBox();
			this.scaleBar = new ScaleBar();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)this.numericUpDownSegments).BeginInit();
			this.groupBox2.SuspendLayout();
			((ISupportInitialize)this.numericUpDownFontSize).BeginInit();
			this.groupBox3.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.DialogResult = DialogResult.OK;
			this.okBtn.Name = "okBtn";
			this.okBtn.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.DialogResult = DialogResult.Cancel;
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.numericUpDownSegments);
			this.groupBox1.Controls.Add(this.comboBoxUnits);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.comboBoxStyles);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			componentResourceManager.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			componentResourceManager.ApplyResources(this.numericUpDownSegments, "numericUpDownSegments");
			this.numericUpDownSegments.Maximum = new decimal(new int[]
			{
				10,
				0,
				0,
				0
			});
			this.numericUpDownSegments.Minimum = new decimal(new int[]
			{
				2,
				0,
				0,
				0
			});
			this.numericUpDownSegments.Name = "numericUpDownSegments";
			this.numericUpDownSegments.Value = new decimal(new int[]
			{
				9,
				0,
				0,
				0
			});
			this.numericUpDownSegments.ValueChanged += new EventHandler(this.numericUpDownSegments_ValueChanged);
			this.comboBoxUnits.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxUnits.FormattingEnabled = true;
			this.comboBoxUnits.Items.AddRange(new object[]
			{
				componentResourceManager.GetString("comboBoxUnits.Items"),
				componentResourceManager.GetString("comboBoxUnits.Items1"),
				componentResourceManager.GetString("comboBoxUnits.Items2"),
				componentResourceManager.GetString("comboBoxUnits.Items3"),
				componentResourceManager.GetString("comboBoxUnits.Items4"),
				componentResourceManager.GetString("comboBoxUnits.Items5"),
				componentResourceManager.GetString("comboBoxUnits.Items6"),
				componentResourceManager.GetString("comboBoxUnits.Items7"),
				componentResourceManager.GetString("comboBoxUnits.Items8"),
				componentResourceManager.GetString("comboBoxUnits.Items9"),
				componentResourceManager.GetString("comboBoxUnits.Items10"),
				componentResourceManager.GetString("comboBoxUnits.Items11"),
				componentResourceManager.GetString("comboBoxUnits.Items12")
			});
			componentResourceManager.ApplyResources(this.comboBoxUnits, "comboBoxUnits");
			this.comboBoxUnits.Name = "comboBoxUnits";
			this.comboBoxUnits.SelectedIndexChanged += new EventHandler(this.comboBoxUnits_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.comboBoxStyles.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxStyles.FormattingEnabled = true;
			this.comboBoxStyles.Items.AddRange(new object[]
			{
				componentResourceManager.GetString("comboBoxStyles.Items"),
				componentResourceManager.GetString("comboBoxStyles.Items1"),
				componentResourceManager.GetString("comboBoxStyles.Items2"),
				componentResourceManager.GetString("comboBoxStyles.Items3")
			});
			componentResourceManager.ApplyResources(this.comboBoxStyles, "comboBoxStyles");
			this.comboBoxStyles.Name = "comboBoxStyles";
			this.comboBoxStyles.SelectedIndexChanged += new EventHandler(this.comboBoxStyles_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.radioButtonLabelsBelow);
			this.groupBox2.Controls.Add(this.radioButtonLabelsAbove);
			this.groupBox2.Controls.Add(this.numericUpDownFontSize);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.fontComboBox);
			this.groupBox2.Controls.Add(this.colorButtonBackground);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.colorButtonForeground);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			componentResourceManager.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			componentResourceManager.ApplyResources(this.radioButtonLabelsBelow, "radioButtonLabelsBelow");
			this.radioButtonLabelsBelow.Name = "radioButtonLabelsBelow";
			this.radioButtonLabelsBelow.TabStop = true;
			this.radioButtonLabelsBelow.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.radioButtonLabelsAbove, "radioButtonLabelsAbove");
			this.radioButtonLabelsAbove.Name = "radioButtonLabelsAbove";
			this.radioButtonLabelsAbove.TabStop = true;
			this.radioButtonLabelsAbove.UseVisualStyleBackColor = true;
			this.radioButtonLabelsAbove.CheckedChanged += new EventHandler(this.radioButtonLabelsAbove_CheckedChanged);
			componentResourceManager.ApplyResources(this.numericUpDownFontSize, "numericUpDownFontSize");
			this.numericUpDownFontSize.Maximum = new decimal(new int[]
			{
				15,
				0,
				0,
				0
			});
			this.numericUpDownFontSize.Minimum = new decimal(new int[]
			{
				5,
				0,
				0,
				0
			});
			this.numericUpDownFontSize.Name = "numericUpDownFontSize";
			this.numericUpDownFontSize.Value = new decimal(new int[]
			{
				9,
				0,
				0,
				0
			});
			this.numericUpDownFontSize.ValueChanged += new EventHandler(this.numericUpDownFontSize_ValueChanged);
			componentResourceManager.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.fontComboBox.DrawMode = DrawMode.OwnerDrawVariable;
			this.fontComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.fontComboBox.FormattingEnabled = true;
			componentResourceManager.ApplyResources(this.fontComboBox, "fontComboBox");
			this.fontComboBox.Name = "fontComboBox";
			this.fontComboBox.SamplePointSize = 9;
			this.fontComboBox.SampleText = " - Sample";
			this.fontComboBox.SelectedIndexChanged += new EventHandler(this.fontComboBox_SelectedIndexChanged);
			componentResourceManager.ApplyResources(this.colorButtonBackground, "colorButtonBackground");
			this.colorButtonBackground.Color = Color.Transparent;
			this.colorButtonBackground.Name = "colorButtonBackground";
			this.colorButtonBackground.UseVisualStyleBackColor = true;
			this.colorButtonBackground.Changed += new EventHandler(this.colorButtonBackground_Changed);
			componentResourceManager.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			componentResourceManager.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			componentResourceManager.ApplyResources(this.colorButtonForeground, "colorButtonForeground");
			this.colorButtonForeground.Color = Color.Transparent;
			this.colorButtonForeground.Name = "colorButtonForeground";
			this.colorButtonForeground.UseVisualStyleBackColor = true;
			this.colorButtonForeground.Changed += new EventHandler(this.colorButtonForeground_Changed);
			componentResourceManager.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.scaleBar);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			componentResourceManager.ApplyResources(this.scaleBar, "scaleBar");
			this.scaleBar.LabelsAbove = true;
			this.scaleBar.MapPixelWidth = 100;
			this.scaleBar.MapWorldWidth = 1000.0;
			this.scaleBar.Name = "scaleBar";
			this.scaleBar.ScaleBarBackground = Color.White;
			this.scaleBar.ScaleBarStyle = ScaleBar.Style.Single;
			this.scaleBar.Segments = 2;
			this.scaleBar.Units = "m";
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.groupBox3);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.okBtn);
			base.Controls.Add(this.cancelBtn);
			base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			base.Name = "FormOptions";
			base.Load += new EventHandler(this.FormOptions_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)this.numericUpDownSegments).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((ISupportInitialize)this.numericUpDownFontSize).EndInit();
			this.groupBox3.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
