/*
 * Dialog that edits the settings of one downhole line graph: source table and numeric field,
 * scale, display width, map scale, pen, offset and plot side. The constructor clones the passed
 * display object and every control edits that clone. Only an accepted OK copies the clone back
 * onto the caller's object with DeepCopy, so Cancel leaves that object unchanged. Scale per unit
 * and display width are kept in step by UpdateDisplayWidth, where width equals value range times
 * scale, and the _updating flag stops the two linked controls from re-triggering each other. Load
 * fills the controls while _loading is set, so the field handler does not recompute the stored
 * minimum and maximum.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using Galrono ;
using Galrono.Windows.Forms ;
using Galrono.Windows ;
using Galrono.Drillholes.Downhole;
using Galrono.IO.Drillholes;

namespace DownholeDataDisplay
{
	public class FormDownholeLine : System.Windows.Forms.Form
	{
		private MIConnection _mapInfo = MIConnection.Instance;
		
		/// <summary>
		/// Null when the default project is not a MapInfoDrillholeProject; it is read only for its
		/// depth units when the data handling options are opened.
		/// </summary>
		private MapInfoDrillholeProject _drillholeProject = DrillholeProject.DefaultProject as MapInfoDrillholeProject;
		
		private DownholeLinegraphDisplay _data;
		
		/// <summary>
		/// True until Load finishes, so selecting the stored field during load keeps the saved
		/// minimum and maximum instead of reading them again from the table.
		/// </summary>
		private bool _loading = true;
		
		/// <summary>
		/// The caller's object; it is written only by DeepCopy in okBtn_Click.
		/// </summary>
		private DownholeLinegraphDisplay _dataOriginal;
		
		/// <summary>
		/// Working pen whose clause Load replaces with the stored one; the colour button and the
		/// pen dialog edit it, and SaveTo copies its clause back.
		/// </summary>
		private MIPen _pen = new MIPen(1, 3, System.Drawing.Color.Red);
		
		/// <summary>
		/// Re-entrancy guard for UpdateDisplayWidth: setting one linked control raises the other's
		/// change event, and that call returns at once while this is set.
		/// </summary>
		private bool _updating = false;
		
		/// <summary>
		/// Value span that links width and scale. It is max minus min, or the difference of their
		/// log10 values when LogTransform is set: 1 to 1000 gives 3 with log and 999 without. A log
		/// of zero or of a negative value gives infinity or NaN, which is replaced by 0. When
		/// either bound is NaN, the last computed span is returned, initially 100.
		/// </summary>
		public double Range
		{
			get
			{
				double valueMin = _data.MinDisplayValue;
				double valueMax = _data.MaxDisplayValue;
				
				if (!double.IsNaN(valueMin) && !double.IsNaN(valueMax))
				{
					if (_data.LogTransform)
					{
						valueMax = Math.Log10(valueMax);
						valueMin = Math.Log10(valueMin);
						if (double.IsNaN(valueMin) || double.IsInfinity(valueMin))
							valueMin = 0.0;
						if (double.IsNaN(valueMax) || double.IsInfinity(valueMax))
							valueMax = 0.0;
					}
					_range = valueMax - valueMin;
				}
				return _range;
			}
		}
		
		public double DisplayWidth
		{
			get
			{
				return (double) numericUpDownDisplayWidth.Value;
			}
		}
		
		/// <summary>
		/// Parses the scale text box with the current culture and caches a good value; unparsable
		/// text returns the last good value, initially 1.0.
		/// </summary>
		public double ScalePerUnit
		{
			get
			{
				double scale ;
				if (double.TryParse(numericScaleMM.Text, out scale))
				{
					_scalePerUnit = scale ;
					return scale ;
				}
				return _scalePerUnit ;
			}
		}
		
		/// <summary>
		/// Last span computed by Range, returned while the minimum or maximum is NaN.
		/// </summary>
		private double _range = 100.0;
		
		private double _scalePerUnit = 1.0 ;
		
		/// <summary>
		/// _data is assigned before InitializeComponent wires the handlers that read it.
		/// </summary>
		public FormDownholeLine(DownholeLinegraphDisplay data)
		{
			_dataOriginal = data;
			_data = data.Clone() as DownholeLinegraphDisplay;
			InitializeComponent();
		}

		/// <summary>
		/// Order matters here. Setting the table fires comboBoxTable_SelectedIndexChanged, which
		/// fills the field list, so the stored field can then be selected. Setting the scale text
		/// fires its TextChanged handler, which recomputes the display width from Range and the new
		/// scale.
		/// </summary>
		private void FormDownholeLine_Load(object sender, System.EventArgs e)
		{
			// Populate the combobox with table names
			comboBoxTable.Items.AddRange(_mapInfo.GetDrillholeDownholeTableArray());
			
			// Select the right item in combobox
			comboBoxTable.SelectedItem = _data.Table;
			comboBoxField.SelectedItem = _data.Field;
			numericScaleMM.Text = _data.Scale.ToString();
			numericMapScale.Value = (decimal) _data.MapScale;
			checkBoxMapScale.Checked = _data.MapScaleOverride;
			colorButton.Color = System.Drawing.Color.FromArgb(Galrono.MIConnection.Instance.GetPenColor(_data.PenClause));
			_pen.PenClause = _data.PenClause;
			numericOffset.Value = (decimal) _data.Offset;
			if (_data.PlotSide == DownholePlotSide.Hangingwall)
				radioButtonLeft.Checked = true;
			else
				radioButtonRight.Checked = true;

			// Done loading
			_loading = false;
		}
		
		/// <summary>
		/// Rebuilds the field list for the chosen table and skips null names; with no table
		/// selected, the list stays empty.
		/// </summary>
		private void comboBoxTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Populate field combobox
			comboBoxField.Items.Clear();
			
			// Get selected item
			if(comboBoxTable.SelectedItem != null)
			{
				string tableName = comboBoxTable.SelectedItem.ToString();
				// Add all fields of this table
				string[] fieldList = _mapInfo.GetTableFieldArray(tableName); 
				foreach(string fieldName in fieldList)
				{
					if (fieldName != null)
					{
						comboBoxField.Items.Add(fieldName);
					}
				}
			}
		}
		
		/// <summary>
		/// For a non-numeric field the user is warned and the selection is cleared; the second
		/// change event that follows finds no selected item and does nothing. For a numeric field,
		/// the minimum and maximum read by Util.SetTableSectionMinMax with the clone's null value
		/// become the display bounds that Range uses.
		/// </summary>
		private void comboBoxField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!_loading)
			{
				if (comboBoxTable.SelectedItem != null && comboBoxField.SelectedItem != null)
				{
					string tableName = comboBoxTable.SelectedItem.ToString();
					string fieldName = comboBoxField.SelectedItem.ToString();
					
					ColumnType colType = _mapInfo.GetTableFieldType(tableName, fieldName);
					
					if (!MIConnection.IsNumericColumn(colType))
					{
						UtilityForm.AlertUser(this, Properties.Resources.SelectedNoNumericField, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						comboBoxField.SelectedIndex = -1;
						return;
					}
					
					double min, max;
					Util.SetTableSectionMinMax(null, comboBoxTable, comboBoxField, out min, out max, true, (short)_data.NumericNullValue);
					_data.MinDisplayValue = min;
					_data.MaxDisplayValue = max;
				}
			}
		}

		/// <summary>
		/// The OK button's DialogResult would close the form as soon as it is clicked. It is
		/// therefore reset to None and set to OK again only after validation passes and a table and
		/// a field are both selected. ValidateChildren also runs numericScaleMM_Validating.
		/// </summary>
		private void okBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.None;
			if(!this.ValidateChildren())
				return;

			string tableName = (string) comboBoxTable.SelectedItem;
			if (string.IsNullOrEmpty(tableName))
			{
				// Selected nothing
				UtilityForm.AlertUser(this, Properties.Resources.ErrorNoTable);
				return;
			}

			string fieldName = (string) comboBoxField.SelectedItem;
			if (string.IsNullOrEmpty(fieldName))
			{
				// Selected nothing
				UtilityForm.AlertUser(this, Properties.Resources.ErrorNoField);
				return;
			}

			// Save
			SaveTo();
			
			// Copy to original
			_data.DeepCopy(_dataOriginal);
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Copies every control into the clone and marks it dirty. The scale comes from
		/// ScalePerUnit, so unparsable text saves the last valid value. Left maps to Hangingwall
		/// and right to Footwall.
		/// </summary>
		private void SaveTo()
		{
			_data.IsDirty = true;
			_data.Table = (string) comboBoxTable.SelectedItem;
			_data.Field = (string) comboBoxField.SelectedItem;
			
			_data.Scale = ScalePerUnit;
					
			// Other properties
			_data.MapScale = (double) numericMapScale.Value;
			_data.MapScaleOverride = checkBoxMapScale.Checked;
			_data.PenClause = _pen.PenClause;
			_data.Offset = (double) numericOffset.Value;
			
			if (radioButtonLeft.Checked)
				_data.PlotSide = DownholePlotSide.Hangingwall;
			else
				_data.PlotSide = DownholePlotSide.Footwall;
		}

		/// <summary>
		/// Menu item tags hold the offset as text (-5, -1, 1 or 5). Any failure to parse the tag or
		/// to set the value is ignored and leaves the offset unchanged.
		/// </summary>
		private void contextMenuStripOffset_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			try
			{			
				double val = Galrono.Statistics.ToDouble(e.ClickedItem.Tag.ToString());

				// Set value
				numericOffset.Value = (decimal) val;
			}
			catch
			{
			}
		}

		private void splitButtonSetOffset_Click(object sender, System.EventArgs e)
		{
			splitButtonSetOffset.ShowContextMenuStrip();
		}

		/// <summary>
		/// Saves into the clone before previewing, so the preview shows the current settings while
		/// the caller's object stays untouched until OK.
		/// </summary>
		private void buttonUpdatePreview_Click(object sender, System.EventArgs e)
		{
			// Save settting
			SaveTo();
			// Preview
			if (!Util.UpdatePreview(pictureBoxPreview, new IDownholeDisplay[] { _data }))
				UtilityForm.AlertUser(this, Properties.Resources.ErrorSelectCollarAndSectionForPreview);
		}

		private void checkOneToOne_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkOneToOne.Checked)
				pictureBoxPreview.ImageSizeMode = SizeMode.Normal;
			else
				pictureBoxPreview.ImageSizeMode = SizeMode.Zoom;
		}

		/// <summary>
		/// Shows the colour of the clause picked with pickPenButton on the colour button.
		/// </summary>
		private void pickPenButton_PenClauseChanged(object sender, System.EventArgs e)
		{
			colorButton.Color = System.Drawing.Color.FromArgb(Galrono.MIConnection.Instance.GetPenColor(pickPenButton.PenClause));
			colorButton.Refresh();
		}

		/// <summary>
		/// Passes the working clause through SetPenColor with the button's ARGB colour and stores
		/// the result back in _pen.
		/// </summary>
		private void colorButton_Changed(object sender, System.EventArgs e)
		{
			string pen = _pen.PenClause;
			// Update pen
			Galrono.MIConnection.Instance.SetPenColor(ref pen, colorButton.Color.ToArgb());
			_pen.PenClause = pen;
		}
		
		/// <summary>
		/// Selects which side of the width and scale link UpdateDisplayWidth recomputes.
		/// </summary>
		enum UpdateDependency
		{
			UpdateScalePerUnit = 0,
			UpdateDisplayWidth = 1
		}
		
		/// <summary>
		/// Recomputes one linked value from the other: scale is width divided by range, or width is
		/// range times scale. With range 50, a width of 100 gives scale 2, and scale 2 gives width
		/// 100. A NaN or infinite scale, as when the range is 0, leaves the text unchanged. Any
		/// exception is swallowed, for example a width outside the control's 0 to 1000000 range.
		/// The flag is cleared after the catch, so later calls still run.
		/// </summary>
		private void UpdateDisplayWidth(double valueRange, double maxDisplayWidth, double scalePerUnit, UpdateDependency updateWhat)
		{
			if (!_updating)
			{
				_updating = true;
				try
				{
					switch(updateWhat)
					{
						case UpdateDependency.UpdateScalePerUnit:
							// Get new scale per unit
							scalePerUnit = maxDisplayWidth / valueRange;
							// Update display
							if (!double.IsNaN(scalePerUnit) && !double.IsInfinity(scalePerUnit))
								numericScaleMM.Text = scalePerUnit.ToString();
							break;
						
						case UpdateDependency.UpdateDisplayWidth:
							// Update max display width
							maxDisplayWidth = valueRange * scalePerUnit;
							numericUpDownDisplayWidth.Value = (decimal) maxDisplayWidth;
							break;
					}
				}
				catch
				{
				}
				_updating = false;
			}
		}
		
		/// <summary>
		/// Editing the lower bound keeps the scale and recomputes the width.
		/// </summary>
		private void textBoxMin_TextChanged(object sender, System.EventArgs e)
		{
			UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateDisplayWidth);
		}

		/// <summary>
		/// Editing the upper bound keeps the scale and recomputes the width.
		/// </summary>
		private void textBoxMax_TextChanged(object sender, System.EventArgs e)
		{
			UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateDisplayWidth);
		}

		/// <summary>
		/// Editing the width keeps it and recomputes the scale; the designer also wires this
		/// handler to the control's VisibleChanged event.
		/// </summary>
		private void numericUpDownDisplayWidth_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateScalePerUnit);
		}

		/// <summary>
		/// Editing the scale text keeps the scale and recomputes the width.
		/// </summary>
		private void numericScaleMM_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateDisplayWidth);
		}

		/// <summary>
		/// Switching log changes Range, so the scale is refitted to keep the current width.
		/// </summary>
		private void checkBoxLog_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateScalePerUnit);
		}

		/// <summary>
		/// Rewrites the text as the parsed or last valid scale, so unparsable input is replaced
		/// before OK saves it.
		/// </summary>
		private void numericScaleMM_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			double scaleMM = ScalePerUnit ;
			numericScaleMM.Text = scaleMM.ToString() ;
		}

		/// <summary>
		/// When unchecked, the map scale control is disabled and reset to
		/// FormDownholeData.Instance.BaseScale.
		/// </summary>
		private void checkBoxMapScale_CheckedChanged(object sender, System.EventArgs e)
		{
			numericMapScale.Enabled = checkBoxMapScale.Checked;
			if (!numericMapScale.Enabled)
				numericMapScale.Value = (decimal) FormDownholeData.Instance.BaseScale;
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this.Owner, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601034");
		}
		
		private void buttonPen_Click(object sender, EventArgs e)
		{
			// We need to make the current window raw because the dialog will be shown modelessly
			string stringCommand = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Set Application Window {0}", this.FindForm().Handle);
			_mapInfo.DoRaw(stringCommand);

			// Now we can show the pen dialog which will be a child of this form
			_pen.PenClause = Util.PopupPenDialog(_pen.PenClause);

			// We are done with the dialog - put Window into overlapping mode again
			_mapInfo.DoRaw("Set Application Window 0");

			// Update the colour button
			colorButton.Color = System.Drawing.Color.FromArgb(MIConnection.Instance.GetPenColor(_pen.PenClause));
			
			colorButton.Refresh();
		}
		
		/// <summary>
		/// Opens the options dialog modally on the clone rather than on the caller's object, and
		/// disposes it once it closes.
		/// </summary>
		private void buttonDataHandlingOptions_Click(object sender, EventArgs e)
		{
			if (comboBoxTable.SelectedItem != null && comboBoxField.SelectedItem != null)
			{
				string tableName = comboBoxTable.SelectedItem.ToString();
				string fieldName = comboBoxField.SelectedItem.ToString();
							
				FormLineOptions form = new FormLineOptions(tableName, fieldName, _data, _drillholeProject.DepthUnits);
				form.ShowDialog(this);
				form.Dispose();
			}
			else
			{
				UtilityForm.AlertUser(this, Properties.Resources.ErrorNoTableAndFieldForOption);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownholeLine));
			this.groupBoxPreview = new System.Windows.Forms.GroupBox();
			this.checkOneToOne = new System.Windows.Forms.CheckBox();
			this.pictureBoxPreview = new Galrono.Windows.Forms.GalronoPictureBox();
			this.buttonUpdatePreview = new System.Windows.Forms.Button();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.groupBoxScaleColor = new System.Windows.Forms.GroupBox();
			this.checkBoxMapScale = new System.Windows.Forms.CheckBox();
			this.labelUnitScale = new System.Windows.Forms.Label();
			this.labelUnitWidth = new System.Windows.Forms.Label();
			this.numericScaleMM = new System.Windows.Forms.TextBox();
			this.numericUpDownDisplayWidth = new System.Windows.Forms.NumericUpDown();
			this.labelWidthMM = new System.Windows.Forms.Label();
			this.labelScaleMM = new System.Windows.Forms.Label();
			this.numericMapScale = new System.Windows.Forms.NumericUpDown();
			this.labelMapScale = new System.Windows.Forms.Label();
			this.labelPen = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radioButtonRight = new System.Windows.Forms.RadioButton();
			this.radioButtonLeft = new System.Windows.Forms.RadioButton();
			this.labelFacing = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.splitButtonSetOffset = new Galrono.Windows.Forms.SplitButton();
			this.contextMenuStripOffset = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.farLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.nearLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.nearRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.farRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.numericOffset = new System.Windows.Forms.NumericUpDown();
			this.groupBoxSource = new System.Windows.Forms.GroupBox();
			this.buttonDataHandlingOptions = new System.Windows.Forms.Button();
			this.labelField = new System.Windows.Forms.Label();
			this.labelTable = new System.Windows.Forms.Label();
			this.comboBoxField = new System.Windows.Forms.ComboBox();
			this.comboBoxTable = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonPen = new System.Windows.Forms.Button();
			this.pickPenButton = new Galrono.Windows.PickPenButton();
			this.colorButton = new Galrono.Windows.Forms.ColorButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonHelp = new System.Windows.Forms.Button();
			this.groupBoxPreview.SuspendLayout();
			this.groupBoxScaleColor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDisplayWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.contextMenuStripOffset.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericOffset)).BeginInit();
			this.groupBoxSource.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxPreview
			// 
			resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
			this.groupBoxPreview.Controls.Add(this.checkOneToOne);
			this.groupBoxPreview.Controls.Add(this.pictureBoxPreview);
			this.groupBoxPreview.Controls.Add(this.buttonUpdatePreview);
			this.groupBoxPreview.Name = "groupBoxPreview";
			this.groupBoxPreview.TabStop = false;
			// 
			// checkOneToOne
			// 
			resources.ApplyResources(this.checkOneToOne, "checkOneToOne");
			this.checkOneToOne.Name = "checkOneToOne";
			this.checkOneToOne.UseVisualStyleBackColor = true;
			this.checkOneToOne.CheckedChanged += new System.EventHandler(this.checkOneToOne_CheckedChanged);
			// 
			// pictureBoxPreview
			// 
			resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
			this.pictureBoxPreview.BackColor = System.Drawing.Color.White;
			this.pictureBoxPreview.Image = null;
			this.pictureBoxPreview.ImageSizeMode = Galrono.Windows.Forms.SizeMode.Zoom;
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			// 
			// buttonUpdatePreview
			// 
			resources.ApplyResources(this.buttonUpdatePreview, "buttonUpdatePreview");
			this.buttonUpdatePreview.Name = "buttonUpdatePreview";
			this.buttonUpdatePreview.UseVisualStyleBackColor = true;
			this.buttonUpdatePreview.Click += new System.EventHandler(this.buttonUpdatePreview_Click);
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
			// 
			// groupBoxScaleColor
			// 
			resources.ApplyResources(this.groupBoxScaleColor, "groupBoxScaleColor");
			this.groupBoxScaleColor.Controls.Add(this.checkBoxMapScale);
			this.groupBoxScaleColor.Controls.Add(this.labelUnitScale);
			this.groupBoxScaleColor.Controls.Add(this.labelUnitWidth);
			this.groupBoxScaleColor.Controls.Add(this.numericScaleMM);
			this.groupBoxScaleColor.Controls.Add(this.numericUpDownDisplayWidth);
			this.groupBoxScaleColor.Controls.Add(this.labelWidthMM);
			this.groupBoxScaleColor.Controls.Add(this.labelScaleMM);
			this.groupBoxScaleColor.Controls.Add(this.numericMapScale);
			this.groupBoxScaleColor.Controls.Add(this.labelMapScale);
			this.groupBoxScaleColor.Name = "groupBoxScaleColor";
			this.groupBoxScaleColor.TabStop = false;
			// 
			// checkBoxMapScale
			// 
			resources.ApplyResources(this.checkBoxMapScale, "checkBoxMapScale");
			this.checkBoxMapScale.Name = "checkBoxMapScale";
			this.checkBoxMapScale.UseVisualStyleBackColor = true;
			this.checkBoxMapScale.CheckedChanged += new System.EventHandler(this.checkBoxMapScale_CheckedChanged);
			// 
			// labelUnitScale
			// 
			resources.ApplyResources(this.labelUnitScale, "labelUnitScale");
			this.labelUnitScale.Name = "labelUnitScale";
			// 
			// labelUnitWidth
			// 
			resources.ApplyResources(this.labelUnitWidth, "labelUnitWidth");
			this.labelUnitWidth.Name = "labelUnitWidth";
			// 
			// numericScaleMM
			// 
			resources.ApplyResources(this.numericScaleMM, "numericScaleMM");
			this.numericScaleMM.Name = "numericScaleMM";
			this.numericScaleMM.TextChanged += new System.EventHandler(this.numericScaleMM_ValueChanged);
			this.numericScaleMM.Validating += new System.ComponentModel.CancelEventHandler(this.numericScaleMM_Validating);
			// 
			// numericUpDownDisplayWidth
			// 
			resources.ApplyResources(this.numericUpDownDisplayWidth, "numericUpDownDisplayWidth");
			this.numericUpDownDisplayWidth.Maximum = new decimal(new int[] {
																		   1000000,
																		   0,
																		   0,
																		   0});
			this.numericUpDownDisplayWidth.Name = "numericUpDownDisplayWidth";
			this.numericUpDownDisplayWidth.ValueChanged += new System.EventHandler(this.numericUpDownDisplayWidth_ValueChanged);
			this.numericUpDownDisplayWidth.VisibleChanged += new System.EventHandler(this.numericUpDownDisplayWidth_ValueChanged);
			// 
			// labelWidthMM
			// 
			resources.ApplyResources(this.labelWidthMM, "labelWidthMM");
			this.labelWidthMM.Name = "labelWidthMM";
			// 
			// labelScaleMM
			// 
			resources.ApplyResources(this.labelScaleMM, "labelScaleMM");
			this.labelScaleMM.Name = "labelScaleMM";
			// 
			// numericMapScale
			// 
			resources.ApplyResources(this.numericMapScale, "numericMapScale");
			this.numericMapScale.Increment = new decimal(new int[] {
																	   100,
																	   0,
																	   0,
																	   0});
			this.numericMapScale.Maximum = new decimal(new int[] {
																	 99999999,
																	 0,
																	 0,
																	 0});
			this.numericMapScale.Minimum = new decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.numericMapScale.Name = "numericMapScale";
			this.numericMapScale.Value = new decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			// 
			// labelMapScale
			// 
			resources.ApplyResources(this.labelMapScale, "labelMapScale");
			this.labelMapScale.Name = "labelMapScale";
			// 
			// labelPen
			// 
			resources.ApplyResources(this.labelPen, "labelPen");
			this.labelPen.Name = "labelPen";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.radioButtonRight);
			this.groupBox2.Controls.Add(this.radioButtonLeft);
			this.groupBox2.Controls.Add(this.labelFacing);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.splitButtonSetOffset);
			this.groupBox2.Controls.Add(this.numericOffset);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// radioButtonRight
			// 
			resources.ApplyResources(this.radioButtonRight, "radioButtonRight");
			this.radioButtonRight.Image = global::DownholeDataDisplay.Properties.Resources.DownholeLinegraph;
			this.radioButtonRight.Name = "radioButtonRight";
			this.radioButtonRight.TabStop = true;
			this.radioButtonRight.UseVisualStyleBackColor = true;
			// 
			// radioButtonLeft
			// 
			resources.ApplyResources(this.radioButtonLeft, "radioButtonLeft");
			this.radioButtonLeft.Checked = true;
			this.radioButtonLeft.Image = global::DownholeDataDisplay.Properties.Resources.DownholeLinegraphReverse;
			this.radioButtonLeft.Name = "radioButtonLeft";
			this.radioButtonLeft.TabStop = true;
			this.radioButtonLeft.UseVisualStyleBackColor = true;
			// 
			// labelFacing
			// 
			resources.ApplyResources(this.labelFacing, "labelFacing");
			this.labelFacing.Name = "labelFacing";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// splitButtonSetOffset
			// 
			this.splitButtonSetOffset.ContextMenuStrip = this.contextMenuStripOffset;
			resources.ApplyResources(this.splitButtonSetOffset, "splitButtonSetOffset");
			this.splitButtonSetOffset.Name = "splitButtonSetOffset";
			this.splitButtonSetOffset.UseVisualStyleBackColor = true;
			this.splitButtonSetOffset.Click += new System.EventHandler(this.splitButtonSetOffset_Click);
			// 
			// contextMenuStripOffset
			// 
			this.contextMenuStripOffset.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																									this.farLeftToolStripMenuItem,
																									this.nearLeftToolStripMenuItem,
																									this.nearRightToolStripMenuItem,
																									this.farRightToolStripMenuItem});
			this.contextMenuStripOffset.Name = "contextMenuStripOffset";
			resources.ApplyResources(this.contextMenuStripOffset, "contextMenuStripOffset");
			this.contextMenuStripOffset.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripOffset_ItemClicked);
			// 
			// farLeftToolStripMenuItem
			// 
			this.farLeftToolStripMenuItem.Name = "farLeftToolStripMenuItem";
			resources.ApplyResources(this.farLeftToolStripMenuItem, "farLeftToolStripMenuItem");
			this.farLeftToolStripMenuItem.Tag = "-5";
			// 
			// nearLeftToolStripMenuItem
			// 
			this.nearLeftToolStripMenuItem.Name = "nearLeftToolStripMenuItem";
			resources.ApplyResources(this.nearLeftToolStripMenuItem, "nearLeftToolStripMenuItem");
			this.nearLeftToolStripMenuItem.Tag = "-1";
			// 
			// nearRightToolStripMenuItem
			// 
			this.nearRightToolStripMenuItem.Name = "nearRightToolStripMenuItem";
			resources.ApplyResources(this.nearRightToolStripMenuItem, "nearRightToolStripMenuItem");
			this.nearRightToolStripMenuItem.Tag = "1";
			// 
			// farRightToolStripMenuItem
			// 
			this.farRightToolStripMenuItem.Name = "farRightToolStripMenuItem";
			resources.ApplyResources(this.farRightToolStripMenuItem, "farRightToolStripMenuItem");
			this.farRightToolStripMenuItem.Tag = "5";
			// 
			// numericOffset
			// 
			this.numericOffset.DecimalPlaces = 1;
			resources.ApplyResources(this.numericOffset, "numericOffset");
			this.numericOffset.Minimum = new decimal(new int[] {
																   100,
																   0,
																   0,
																   -2147483648});
			this.numericOffset.Name = "numericOffset";
			// 
			// groupBoxSource
			// 
			resources.ApplyResources(this.groupBoxSource, "groupBoxSource");
			this.groupBoxSource.Controls.Add(this.buttonDataHandlingOptions);
			this.groupBoxSource.Controls.Add(this.labelField);
			this.groupBoxSource.Controls.Add(this.labelTable);
			this.groupBoxSource.Controls.Add(this.comboBoxField);
			this.groupBoxSource.Controls.Add(this.comboBoxTable);
			this.groupBoxSource.Name = "groupBoxSource";
			this.groupBoxSource.TabStop = false;
			// 
			// buttonDataHandlingOptions
			// 
			resources.ApplyResources(this.buttonDataHandlingOptions, "buttonDataHandlingOptions");
			this.buttonDataHandlingOptions.Name = "buttonDataHandlingOptions";
			this.buttonDataHandlingOptions.UseVisualStyleBackColor = true;
			this.buttonDataHandlingOptions.Click += new System.EventHandler(this.buttonDataHandlingOptions_Click);
			// 
			// labelField
			// 
			resources.ApplyResources(this.labelField, "labelField");
			this.labelField.Name = "labelField";
			// 
			// labelTable
			// 
			resources.ApplyResources(this.labelTable, "labelTable");
			this.labelTable.Name = "labelTable";
			// 
			// comboBoxField
			// 
			this.comboBoxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxField.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxField, "comboBoxField");
			this.comboBoxField.Name = "comboBoxField";
			this.comboBoxField.SelectedIndexChanged += new System.EventHandler(this.comboBoxField_SelectedIndexChanged);
			// 
			// comboBoxTable
			// 
			this.comboBoxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTable.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxTable, "comboBoxTable");
			this.comboBoxTable.Name = "comboBoxTable";
			this.comboBoxTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxTable_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.buttonPen);
			this.groupBox1.Controls.Add(this.pickPenButton);
			this.groupBox1.Controls.Add(this.labelPen);
			this.groupBox1.Controls.Add(this.colorButton);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// buttonPen
			// 
			resources.ApplyResources(this.buttonPen, "buttonPen");
			this.buttonPen.Name = "buttonPen";
			this.buttonPen.UseVisualStyleBackColor = true;
			this.buttonPen.Click += new System.EventHandler(this.buttonPen_Click);
			// 
			// pickPenButton
			// 
			resources.ApplyResources(this.pickPenButton, "pickPenButton");
			this.pickPenButton.Name = "pickPenButton";
			this.pickPenButton.PenClause = "Pen (1, 2, 0)";
			this.toolTip.SetToolTip(this.pickPenButton, resources.GetString("pickPenButton.ToolTip"));
			this.pickPenButton.PenClauseChanged += new System.EventHandler(this.pickPenButton_PenClauseChanged);
			// 
			// colorButton
			// 
			resources.ApplyResources(this.colorButton, "colorButton");
			this.colorButton.Color = System.Drawing.Color.Transparent;
			this.colorButton.genuineTransparent = false;
			this.colorButton.Name = "colorButton";
			this.toolTip.SetToolTip(this.colorButton, resources.GetString("colorButton.ToolTip"));
			this.colorButton.UseVisualStyleBackColor = true;
			this.colorButton.Changed += new System.EventHandler(this.colorButton_Changed);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.FlatAppearance.BorderSize = 0;
			this.buttonHelp.Image = global::DownholeDataDisplay.Properties.Resources.Help;
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// FormDownholeLine
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.groupBoxSource);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.groupBoxScaleColor);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBoxPreview);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormDownholeLine";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormDownholeLine_Load);
			this.groupBoxPreview.ResumeLayout(false);
			this.groupBoxPreview.PerformLayout();
			this.groupBoxScaleColor.ResumeLayout(false);
			this.groupBoxScaleColor.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDisplayWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.contextMenuStripOffset.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericOffset)).EndInit();
			this.groupBoxSource.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxPreview;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.GroupBox groupBoxScaleColor;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.NumericUpDown numericOffset;
		private System.Windows.Forms.NumericUpDown numericMapScale;
		private System.Windows.Forms.Label labelMapScale;
		private System.Windows.Forms.Label labelScaleMM;
		private System.Windows.Forms.GroupBox groupBoxSource;
		private System.Windows.Forms.Label labelField;
		private System.Windows.Forms.Label labelTable;
		private System.Windows.Forms.ComboBox comboBoxField;
		private System.Windows.Forms.ComboBox comboBoxTable;
		private System.Windows.Forms.Label labelPen;
		private Galrono.Windows.Forms.ColorButton colorButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.NumericUpDown numericUpDownDisplayWidth;
		private System.Windows.Forms.Label labelWidthMM;
		private System.Windows.Forms.Button buttonUpdatePreview;
		private Galrono.Windows.PickPenButton pickPenButton;
		private Galrono.Windows.Forms.SplitButton splitButtonSetOffset;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripOffset;
		private System.Windows.Forms.ToolStripMenuItem farLeftToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem nearLeftToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem nearRightToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem farRightToolStripMenuItem;
		private System.Windows.Forms.Label label4;
		private Galrono.Windows.Forms.GalronoPictureBox pictureBoxPreview;
		private System.Windows.Forms.CheckBox checkOneToOne;
		private System.Windows.Forms.ToolTip toolTip;
		/// <summary>
		/// A TextBox, not a NumericUpDown; ScalePerUnit parses its text.
		/// </summary>
		private System.Windows.Forms.TextBox numericScaleMM;
		private System.Windows.Forms.CheckBox checkBoxMapScale;
		private System.Windows.Forms.Label labelUnitScale;
		private System.Windows.Forms.Label labelUnitWidth;
		private System.Windows.Forms.Label labelFacing;
		private System.Windows.Forms.RadioButton radioButtonRight;
		private System.Windows.Forms.RadioButton radioButtonLeft;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonPen;
		private System.Windows.Forms.Button buttonDataHandlingOptions;
	}
}
