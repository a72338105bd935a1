/*
 * Edits the line-graph settings of one DownholeLinegraphDisplay in a modal dialog. Load copies the
 * display's values into the controls, converting the maximum gap from metres into the project
 * depth units. Per-field Validating handlers reject text that does not parse. OK reruns those
 * handlers, checks the rules that span fields, then writes every setting back and converts the gap
 * to metres. The display is changed only on that OK path, so Cancel leaves it as it was. The reset
 * menus recompute the min and max boxes from the table field, over either the whole table or the
 * sections selected in FormDownholeData.
 */
using Galrono;
using Galrono.Drillholes.Downhole;
using Galrono.Windows.Forms;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DownholeDataDisplay
{
	public class FormLineOptions : Form
	{
		/// <summary>
		/// Display whose settings are read in FormLineOptions_Load and written only in okBtn_Click.
		/// </summary>
		private DownholeLinegraphDisplay _data;

		/// <summary>
		/// Unit name shown beside the gap box; MaxGap is held in metres on the display and
		/// converted to and from this unit when it enters or leaves the form.
		/// </summary>
		private string _drillholeProjectDepthUnits;

		/// <summary>
		/// Table and field names, passed with the min and max boxes to the reset menus so the
		/// bounds can be recomputed from that data.
		/// </summary>
		private string _table;

		private string _field;

		private IContainer components;

		private GroupBox groupBoxSource;

		private Label labelGapUnit;

		private CheckBox checkBoxMaxGap;

		private TextBox textBoxMaxGap;

		private SplitButton splitButtonResetMax;

		private SplitButton splitButtonResetMin;

		private TextBox textBoxMax;

		private TextBox textBoxMin;

		private CheckBox checkBoxLog;

		private Label labelCapToMin;

		private Label labelCapToMax;

		private Button okBtn;

		private Button cancelBtn;

		private TextBox textBoxDecimation;

		private CheckBox checkBoxDecimation;

		private Button buttonHelp;

		private ContextMenuStrip contextMenuStripResetMin;

		private ToolStripMenuItem toTableMinToolStripMenuItem;

		private ToolStripMenuItem toSelectedSectionMinToolStripMenuItem;

		private ContextMenuStrip contextMenuStripResetMax;

		private ToolStripMenuItem toTableMaxToolStripMenuItem;

		private ToolStripMenuItem toSectionMaxToolStripMenuItem;

		private TextBox numericNullValueText;

		private Label label5;

		private CheckBox checkBoxContinuousLine;

		private CheckBox checkBoxMinCut;

		private CheckBox checkBoxMaxCut;

		private ErrorProvider errorProvider;

		public FormLineOptions(string table, string field, DownholeLinegraphDisplay data, string drillholeProjectDepthUnits)
		{
			this._table = table;
			this._field = field;
			this._data = data;
			this._drillholeProjectDepthUnits = drillholeProjectDepthUnits;
			this.InitializeComponent();
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Continuous line and max gap exclude each other. Checking this box clears and locks the
		/// gap option, and checkBoxMaxGap_CheckedChanged locks this box while a gap is in use.
		/// </summary>
		private void checkBoxContinuousLine_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxContinuousLine.Checked)
			{
				this.checkBoxMaxGap.Enabled = false;
				this.checkBoxMaxGap.Checked = false;
				return;
			}
			this.checkBoxMaxGap.Enabled = true;
		}

		private void checkBoxDecimation_CheckedChanged(object sender, EventArgs e)
		{
			this.textBoxDecimation.Enabled = this.checkBoxDecimation.Checked;
		}

		/// <summary>
		/// A checked cut box means the display's MaxCap flag is false; the label switches between
		/// the cut and cap wording to match.
		/// </summary>
		private void checkBoxMaxCut_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxMaxCut.Checked)
			{
				this.labelCapToMax.Text = Properties.Resources.CutMax;
				return;
			}
			this.labelCapToMax.Text = Properties.Resources.CapMax;
		}

		private void checkBoxMaxGap_CheckedChanged(object sender, EventArgs e)
		{
			this.textBoxMaxGap.Enabled = this.checkBoxMaxGap.Checked;
			this.checkBoxContinuousLine.Enabled = !this.checkBoxMaxGap.Checked;
		}

		/// <summary>
		/// Same as the max handler, for the lower bound and MinCap.
		/// </summary>
		private void checkBoxMinCut_CheckedChanged(object sender, EventArgs e)
		{
			if (this.checkBoxMinCut.Checked)
			{
				this.labelCapToMin.Text = Properties.Resources.CutMin;
				return;
			}
			this.labelCapToMin.Text = Properties.Resources.CapMin;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void FormLineOptions_Load(object sender, EventArgs e)
		{
			this.textBoxMin.Text = this._data.MinDisplayValue.ToString();
			this.textBoxMax.Text = this._data.MaxDisplayValue.ToString();
			this.checkBoxLog.Checked = this._data.LogTransform;
			this.checkBoxMaxGap.Checked = this._data.UseMaxGap;
			this.labelGapUnit.Text = string.Format("({0})", this._drillholeProjectDepthUnits);
			// The gap is stored in metres and shown in project depth units; okBtn_Click converts
			// it back the other way.
			this.textBoxMaxGap.Text = MIConnection.ConvertUnits(this._data.MaxGap, "m", this._drillholeProjectDepthUnits).ToString();
			this.checkBoxDecimation.Checked = this._data.UseDecimation;
			this.textBoxDecimation.Text = this._data.Decimation.ToString();
			// These handlers are called directly because setting Checked to its current value
			// raises no CheckedChanged event. Without these calls, the enabled state of the gap
			// and decimation boxes would not follow the loaded values.
			this.checkBoxMaxGap_CheckedChanged(null, null);
			this.checkBoxDecimation_CheckedChanged(null, null);
			this.numericNullValueText.Text = this._data.NumericNullValue.ToString();
			// This is set after the gap box so that, when ContinuousLine is loaded as true, its
			// handler clears the gap option.
			this.checkBoxContinuousLine.Checked = this._data.ContinuousLine;
			// The values are inverted because the boxes show cutting while the display stores
			// capping.
			this.checkBoxMinCut.Checked = !this._data.MinCap;
			this.checkBoxMaxCut.Checked = !this._data.MaxCap;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLineOptions));
			this.groupBoxSource = new GroupBox();
			this.checkBoxMinCut = new CheckBox();
			this.checkBoxMaxCut = new CheckBox();
			this.checkBoxContinuousLine = new CheckBox();
			this.numericNullValueText = new TextBox();
			this.label5 = new Label();
			this.textBoxDecimation = new TextBox();
			this.checkBoxDecimation = new CheckBox();
			this.labelGapUnit = new Label();
			this.checkBoxMaxGap = new CheckBox();
			this.textBoxMaxGap = new TextBox();
			this.splitButtonResetMax = new SplitButton();
			this.contextMenuStripResetMax = new ContextMenuStrip(this.components);
			this.toTableMaxToolStripMenuItem = new ToolStripMenuItem();
			this.toSectionMaxToolStripMenuItem = new ToolStripMenuItem();
			this.splitButtonResetMin = new SplitButton();
			this.contextMenuStripResetMin = new ContextMenuStrip(this.components);
			this.toTableMinToolStripMenuItem = new ToolStripMenuItem();
			this.toSelectedSectionMinToolStripMenuItem = new ToolStripMenuItem();
			this.textBoxMax = new TextBox();
			this.textBoxMin = new TextBox();
			this.checkBoxLog = new CheckBox();
			this.labelCapToMin = new Label();
			this.labelCapToMax = new Label();
			this.okBtn = new Button();
			this.cancelBtn = new Button();
			this.buttonHelp = new Button();
			this.errorProvider = new ErrorProvider(this.components);
			this.groupBoxSource.SuspendLayout();
			this.contextMenuStripResetMax.SuspendLayout();
			this.contextMenuStripResetMin.SuspendLayout();
			((ISupportInitialize)this.errorProvider).BeginInit();
			base.SuspendLayout();
			resources.ApplyResources(this.groupBoxSource, "groupBoxSource");
			this.groupBoxSource.Controls.Add(this.checkBoxMinCut);
			this.groupBoxSource.Controls.Add(this.checkBoxMaxCut);
			this.groupBoxSource.Controls.Add(this.checkBoxContinuousLine);
			this.groupBoxSource.Controls.Add(this.numericNullValueText);
			this.groupBoxSource.Controls.Add(this.label5);
			this.groupBoxSource.Controls.Add(this.textBoxDecimation);
			this.groupBoxSource.Controls.Add(this.checkBoxDecimation);
			this.groupBoxSource.Controls.Add(this.labelGapUnit);
			this.groupBoxSource.Controls.Add(this.checkBoxMaxGap);
			this.groupBoxSource.Controls.Add(this.textBoxMaxGap);
			this.groupBoxSource.Controls.Add(this.splitButtonResetMax);
			this.groupBoxSource.Controls.Add(this.splitButtonResetMin);
			this.groupBoxSource.Controls.Add(this.textBoxMax);
			this.groupBoxSource.Controls.Add(this.textBoxMin);
			this.groupBoxSource.Controls.Add(this.checkBoxLog);
			this.groupBoxSource.Controls.Add(this.labelCapToMin);
			this.groupBoxSource.Controls.Add(this.labelCapToMax);
			this.groupBoxSource.Name = "groupBoxSource";
			this.groupBoxSource.TabStop = false;
			resources.ApplyResources(this.checkBoxMinCut, "checkBoxMinCut");
			this.checkBoxMinCut.Name = "checkBoxMinCut";
			this.checkBoxMinCut.UseVisualStyleBackColor = true;
			this.checkBoxMinCut.CheckedChanged += new EventHandler(this.checkBoxMinCut_CheckedChanged);
			resources.ApplyResources(this.checkBoxMaxCut, "checkBoxMaxCut");
			this.checkBoxMaxCut.Name = "checkBoxMaxCut";
			this.checkBoxMaxCut.UseVisualStyleBackColor = true;
			this.checkBoxMaxCut.CheckedChanged += new EventHandler(this.checkBoxMaxCut_CheckedChanged);
			resources.ApplyResources(this.checkBoxContinuousLine, "checkBoxContinuousLine");
			this.checkBoxContinuousLine.Name = "checkBoxContinuousLine";
			this.checkBoxContinuousLine.UseVisualStyleBackColor = true;
			this.checkBoxContinuousLine.CheckedChanged += new EventHandler(this.checkBoxContinuousLine_CheckedChanged);
			resources.ApplyResources(this.numericNullValueText, "numericNullValueText");
			this.numericNullValueText.Name = "numericNullValueText";
			this.numericNullValueText.Validating += new CancelEventHandler(this.numericNullValueText_Validating);
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			resources.ApplyResources(this.textBoxDecimation, "textBoxDecimation");
			this.textBoxDecimation.Name = "textBoxDecimation";
			this.textBoxDecimation.Validating += new CancelEventHandler(this.textBoxDecimation_Validating);
			resources.ApplyResources(this.checkBoxDecimation, "checkBoxDecimation");
			this.checkBoxDecimation.Name = "checkBoxDecimation";
			this.checkBoxDecimation.UseVisualStyleBackColor = true;
			this.checkBoxDecimation.CheckedChanged += new EventHandler(this.checkBoxDecimation_CheckedChanged);
			resources.ApplyResources(this.labelGapUnit, "labelGapUnit");
			this.labelGapUnit.Name = "labelGapUnit";
			resources.ApplyResources(this.checkBoxMaxGap, "checkBoxMaxGap");
			this.checkBoxMaxGap.Name = "checkBoxMaxGap";
			this.checkBoxMaxGap.UseVisualStyleBackColor = true;
			this.checkBoxMaxGap.CheckedChanged += new EventHandler(this.checkBoxMaxGap_CheckedChanged);
			resources.ApplyResources(this.textBoxMaxGap, "textBoxMaxGap");
			this.textBoxMaxGap.Name = "textBoxMaxGap";
			this.textBoxMaxGap.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMaxGap_Validating);
			this.splitButtonResetMax.ContextMenuStrip = this.contextMenuStripResetMax;
			this.splitButtonResetMax.Image = Properties.Resources.refresh;
			resources.ApplyResources(this.splitButtonResetMax, "splitButtonResetMax");
			this.splitButtonResetMax.Name = "splitButtonResetMax";
			this.splitButtonResetMax.UseVisualStyleBackColor = true;
			this.splitButtonResetMax.Click += new EventHandler(this.splitButtonResetMax_Click);
			this.contextMenuStripResetMax.Items.AddRange(new ToolStripItem[] { this.toTableMaxToolStripMenuItem, this.toSectionMaxToolStripMenuItem });
			this.contextMenuStripResetMax.Name = "contextMenuStripResetMin";
			resources.ApplyResources(this.contextMenuStripResetMax, "contextMenuStripResetMax");
			this.toTableMaxToolStripMenuItem.Name = "toTableMaxToolStripMenuItem";
			resources.ApplyResources(this.toTableMaxToolStripMenuItem, "toTableMaxToolStripMenuItem");
			this.toTableMaxToolStripMenuItem.Click += new EventHandler(this.toTableMaxToolStripMenuItem_Click);
			this.toSectionMaxToolStripMenuItem.Name = "toSectionMaxToolStripMenuItem";
			resources.ApplyResources(this.toSectionMaxToolStripMenuItem, "toSectionMaxToolStripMenuItem");
			this.toSectionMaxToolStripMenuItem.Click += new EventHandler(this.toSectionMaxToolStripMenuItem_Click);
			this.splitButtonResetMin.ContextMenuStrip = this.contextMenuStripResetMin;
			this.splitButtonResetMin.Image = Properties.Resources.refresh;
			resources.ApplyResources(this.splitButtonResetMin, "splitButtonResetMin");
			this.splitButtonResetMin.Name = "splitButtonResetMin";
			this.splitButtonResetMin.UseVisualStyleBackColor = true;
			this.splitButtonResetMin.Click += new EventHandler(this.splitButtonResetMin_Click);
			this.contextMenuStripResetMin.Items.AddRange(new ToolStripItem[] { this.toTableMinToolStripMenuItem, this.toSelectedSectionMinToolStripMenuItem });
			this.contextMenuStripResetMin.Name = "contextMenuStripResetMin";
			resources.ApplyResources(this.contextMenuStripResetMin, "contextMenuStripResetMin");
			this.toTableMinToolStripMenuItem.Name = "toTableMinToolStripMenuItem";
			resources.ApplyResources(this.toTableMinToolStripMenuItem, "toTableMinToolStripMenuItem");
			this.toTableMinToolStripMenuItem.Click += new EventHandler(this.toTableMinToolStripMenuItem_Click);
			this.toSelectedSectionMinToolStripMenuItem.Name = "toSelectedSectionMinToolStripMenuItem";
			resources.ApplyResources(this.toSelectedSectionMinToolStripMenuItem, "toSelectedSectionMinToolStripMenuItem");
			this.toSelectedSectionMinToolStripMenuItem.Click += new EventHandler(this.toSelectedSectionMinToolStripMenuItem_Click);
			resources.ApplyResources(this.textBoxMax, "textBoxMax");
			this.textBoxMax.Name = "textBoxMax";
			this.textBoxMax.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMax_Validating);
			resources.ApplyResources(this.textBoxMin, "textBoxMin");
			this.textBoxMin.Name = "textBoxMin";
			this.textBoxMin.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMin_Validating);
			resources.ApplyResources(this.checkBoxLog, "checkBoxLog");
			this.checkBoxLog.Name = "checkBoxLog";
			this.checkBoxLog.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.labelCapToMin, "labelCapToMin");
			this.labelCapToMin.Name = "labelCapToMin";
			resources.ApplyResources(this.labelCapToMax, "labelCapToMax");
			this.labelCapToMax.Name = "labelCapToMax";
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.Name = "okBtn";
			this.okBtn.Click += new EventHandler(this.okBtn_Click);
			resources.ApplyResources(this.cancelBtn, "cancelBtn");
			this.cancelBtn.CausesValidation = false;
			this.cancelBtn.DialogResult = DialogResult.Cancel;
			this.cancelBtn.Name = "cancelBtn";
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.FlatAppearance.BorderSize = 0;
			this.buttonHelp.Image = Properties.Resources.Help;
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.buttonHelp);
			base.Controls.Add(this.okBtn);
			base.Controls.Add(this.cancelBtn);
			base.Controls.Add(this.groupBoxSource);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FormLineOptions";
			base.ShowInTaskbar = false;
			base.Load += new EventHandler(this.FormLineOptions_Load);
			this.groupBoxSource.ResumeLayout(false);
			this.groupBoxSource.PerformLayout();
			this.contextMenuStripResetMax.ResumeLayout(false);
			this.contextMenuStripResetMin.ResumeLayout(false);
			((ISupportInitialize)this.errorProvider).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void numericNullValueText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			short nullValue;
			// TryGetNullValue sets the error text on failure, and this line clears it only when
			// the text parses as a short; for example, 70000 is out of range and fails.
			if (!TryGetNullValue(out nullValue))
			{
				e.Cancel = true;
				return;
			}
			this.errorProvider.SetError(this.numericNullValueText, "");
		}

		/// <summary>
		/// Reads the null box; when it does not hold a short, the error is shown and false returned.
		/// </summary>
		private bool TryGetNullValue(out short nullValue)
		{
			if (short.TryParse(this.numericNullValueText.Text, out nullValue))
				return true;
			this.errorProvider.SetError(this.numericNullValueText, Properties.Resources.ValueMustBeANumber);
			return false;
		}

		private void okBtn_Click(object sender, EventArgs e)
		{
			// Runs the Validating handlers, and the Parse calls below rely on the min and max
			// boxes having passed them. Cancel skips this step because its CausesValidation is
			// false.
			if (!this.ValidateChildren())
			{
				return;
			}
			double min = double.Parse(this.textBoxMin.Text);
			double max = double.Parse(this.textBoxMax.Text);
			// Equal bounds are also refused; for example, min 5 with max 5 raises the alert.
			if (min >= max)
			{
				UtilityForm.AlertUser(this, Properties.Resources.MinMustBeSmallerThanMax);
				return;
			}
			short nullValue = short.Parse(this.numericNullValueText.Text);
			// Neither bound may equal the null marker; for example, a null value of -9999 with a
			// min of -9999 is refused.
			if (min == (double)nullValue)
			{
				UtilityForm.AlertUser(this, Properties.Resources.MinCanNotBeNull);
				return;
			}
			if ((double)nullValue == max)
			{
				UtilityForm.AlertUser(this, Properties.Resources.MaxCanNotBeNull);
				return;
			}
			this._data.MinDisplayValue = min;
			this._data.MaxDisplayValue = max;
			this._data.LogTransform = this.checkBoxLog.Checked;
			this._data.UseMaxGap = this.checkBoxMaxGap.Checked;
			// The validator skips a disabled box and clears its error even if its text does not
			// parse. In that case these fallbacks apply: the gap becomes double.MaxValue and the
			// decimation becomes 1.
			this._data.MaxGap = double.MaxValue;
			double maxGap = 0;
			if (double.TryParse(this.textBoxMaxGap.Text, out maxGap))
			{
				// Converts the entered gap from project depth units back to the metres stored on
				// the display.
				this._data.MaxGap = MIConnection.ConvertUnits(maxGap, this._drillholeProjectDepthUnits, "m");
			}
			this._data.UseDecimation = this.checkBoxDecimation.Checked;
			this._data.Decimation = 1;
			int decimation = 0;
			if (int.TryParse(this.textBoxDecimation.Text, out decimation))
			{
				this._data.Decimation = decimation;
			}
			this._data.NumericNullValue = nullValue;
			this._data.ContinuousLine = this.checkBoxContinuousLine.Checked;
			this._data.MinCap = !this.checkBoxMinCut.Checked;
			this._data.MaxCap = !this.checkBoxMaxCut.Checked;
			// Set here because the OK button has no DialogResult of its own, and an early return
			// above must leave the dialog open.
			base.DialogResult = DialogResult.OK;
			base.Close();
		}

		private void splitButtonResetMax_Click(object sender, EventArgs e)
		{
			this.splitButtonResetMax.ShowContextMenuStrip();
		}

		private void splitButtonResetMin_Click(object sender, EventArgs e)
		{
			this.splitButtonResetMin.ShowContextMenuStrip();
		}

		/// <summary>
		/// The box is checked only while enabled, and a disabled box clears any earlier error so
		/// the form can still be accepted. Zero, negative numbers and non-integers such as 2.5 are
		/// refused.
		/// </summary>
		private void textBoxDecimation_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.textBoxDecimation.Enabled)
			{
				int decimation = 0;
				if (!int.TryParse(this.textBoxDecimation.Text, out decimation))
				{
					this.errorProvider.SetError(this.textBoxDecimation, Properties.Resources.ValueMustBeAPositiveInteger);
					e.Cancel = true;
					return;
				}
				if (decimation <= 0)
				{
					this.errorProvider.SetError(this.textBoxDecimation, Properties.Resources.ValueMustBeAPositiveInteger);
					e.Cancel = true;
					return;
				}
			}
			this.errorProvider.SetError(this.textBoxDecimation, "");
		}

		/// <summary>
		/// This handler only parses the text; the order against the min and the clash with the null
		/// value are checked in okBtn_Click.
		/// </summary>
		private void textBoxMax_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double max = 0;
			if (!double.TryParse(this.textBoxMax.Text, out max))
			{
				this.errorProvider.SetError(this.textBoxMax, Properties.Resources.ValueMustBeANumber);
				e.Cancel = true;
				return;
			}
			this.errorProvider.SetError(this.textBoxMax, "");
		}

		/// <summary>
		/// Unlike decimation, zero is allowed here; -1 or text that is not a number fails.
		/// </summary>
		private void textBoxMaxGap_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.textBoxMaxGap.Enabled)
			{
				double maxGap = 0;
				if (!double.TryParse(this.textBoxMaxGap.Text, out maxGap) || maxGap < 0)
				{
					this.errorProvider.SetError(this.textBoxMaxGap, Properties.Resources.ValueMustBeAPositiveNumberOrZero);
					e.Cancel = true;
					return;
				}
			}
			this.errorProvider.SetError(this.textBoxMaxGap, "");
		}

		private void textBoxMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double min = 0;
			if (!double.TryParse(this.textBoxMin.Text, out min))
			{
				this.errorProvider.SetError(this.textBoxMin, Properties.Resources.ValueMustBeANumber);
				e.Cancel = true;
				return;
			}
			this.errorProvider.SetError(this.textBoxMin, "");
		}

		/// <summary>
		/// The reset menus bypass validation, so if the null box does not hold a valid short the
		/// error is shown and nothing is reset. The section variants pass the current section
		/// selection, and the table variants pass null instead.
		/// </summary>
		private void toSectionMaxToolStripMenuItem_Click(object sender, EventArgs e)
		{
			short nullValue;
			if (!TryGetNullValue(out nullValue))
				return;
			Util.SetTableSectionMinMax(FormDownholeData.Instance.SelectedSections, this._table, this._field, this.textBoxMin, this.textBoxMax, false, true, true, nullValue);
		}

		/// <summary>
		/// Same call as the max section item, but with the first two boolean flags swapped.
		/// </summary>
		private void toSelectedSectionMinToolStripMenuItem_Click(object sender, EventArgs e)
		{
			short nullValue;
			if (!TryGetNullValue(out nullValue))
				return;
			Util.SetTableSectionMinMax(FormDownholeData.Instance.SelectedSections, this._table, this._field, this.textBoxMin, this.textBoxMax, true, false, true, nullValue);
		}

		private void toTableMaxToolStripMenuItem_Click(object sender, EventArgs e)
		{
			short nullValue;
			if (!TryGetNullValue(out nullValue))
				return;
			// Passing null instead of the selection makes the reset use the whole table.
			Util.SetTableSectionMinMax(null, this._table, this._field, this.textBoxMin, this.textBoxMax, false, true, true, nullValue);
		}

		private void toTableMinToolStripMenuItem_Click(object sender, EventArgs e)
		{
			short nullValue;
			if (!TryGetNullValue(out nullValue))
				return;
			Util.SetTableSectionMinMax(null, this._table, this._field, this.textBoxMin, this.textBoxMax, true, false, true, nullValue);
		}
	}
}
