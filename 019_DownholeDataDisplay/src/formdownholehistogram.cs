/*
 * Edits a clone of a downhole histogram display's settings: data source table and field, scale,
 * map scale, colour pattern, pen and brush, offset and plot side. Load copies the clone into the
 * controls. The preview button and OK both call SaveTo to push the controls back into the clone.
 * OK first checks that a table and field are chosen, then passes the original object to the
 * clone's DeepCopy. Scale-per-unit and display width are linked through UpdateDisplayWidth, using
 * a Range derived from the clone's min and max display values. The _updating and _loading flags
 * stop change events from feeding back into each other or overwriting stored values while loading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.Downhole;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.Windows;
using Galrono.Windows.Drillhole;
using Galrono.Windows.Forms;

namespace DownholeDataDisplay
{
    public class FormDownholeHistogram : Form
    {
        /// <summary>
        /// Shared connection used to list drillhole tables, their fields and field types, and to
        /// find the help path.
        /// </summary>
        private MIConnection _mapInfo = MIConnection.Instance;
        private MapInfoDrillholeProject _drillholeProject = (MapInfoDrillholeProject) DrillholeProject.DefaultProject;

        /// <summary>
        /// Working clone that every control edit and SaveTo writes into; the preview and the
        /// options dialog also read this object.
        /// </summary>
        private DownholeHistogramDisplay _data;
        /// <summary>
        /// Object the caller passed in; the form does not touch it until OK passes it to DeepCopy.
        /// </summary>
        private DownholeHistogramDisplay _dataOriginal;

        /// <summary>
        /// Re-entrancy guard: UpdateDisplayWidth sets the scale text or the width value, whose
        /// change events call UpdateDisplayWidth again. Without the guard, the two would keep
        /// recomputing each other.
        /// </summary>
        private bool _updating;
        /// <summary>
        /// Stays true until Load finishes, so that selecting the stored field during Load does not
        /// run the numeric check or replace the stored min and max.
        /// </summary>
        private bool _loading = true;
        /// <summary>
        /// Last computed value range. Range returns it unchanged whenever min or max is NaN.
        /// </summary>
        private double _range = 100;
        /// <summary>
        /// Last scale value that parsed. ScalePerUnit falls back to it when the text box holds
        /// something unparseable.
        /// </summary>
        private double _scalePerUnit = 1;

        /// <summary>
        /// Set while the legend editor is open, so each drop-down of the pattern list reloads it
        /// and picks up new patterns.
        /// </summary>
        private bool _legendEditorShowing;

        /// <summary>
        /// Tells UpdateDisplayWidth which side of the width = range × scale relation to recompute.
        /// </summary>
        private enum UpdateDependency
        {
            UpdateScalePerUnit,
            UpdateDisplayWidth
        }

        #region Constructors

        #region [ FormDownholeHistogram

        /// <summary>
        /// Creates a new instance of the FormDownholeHistogram class.
        /// </summary>
        /// <param name="data">Downhole histogram data to copy.</param>
        public FormDownholeHistogram(DownholeHistogramDisplay data)
        {
            _dataOriginal = data;
            // The form edits the clone, so Cancel leaves the caller's object as it was.
            _data = data.Clone() as DownholeHistogramDisplay;

            InitializeComponent();
        }

        #endregion

        #endregion

        #region Event handlers

        #region Load

        #region [ FormDownholeHistogram_Load

        private void FormDownholeHistogram_Load(object sender, EventArgs e)
        {
            // Populate the combobox which list the pens and brushes.
            Util.LoadPatternList(comboBoxColourPattern);

            // Populate the combobox with a list of available drillhole tables.
            comboBoxTable.Items.AddRange(_mapInfo.GetDrillholeDownholeTableArray());
            // Selecting the table fires comboBoxTable_SelectedIndexChanged, which fills the field
            // list. Only after that can the stored field be selected.
            comboBoxTable.SelectedItem = _data.Table;
            // Select the stored field of the selected drillhole table.
            comboBoxField.SelectedItem = _data.Field;

            // Setting the text fires numericScaleMM_ValueChanged, which recomputes the display
            // width. For example, a range of 50 and a scale of 2 give a width of 100.
            numericScaleMM.Text = _data.Scale.ToString();
            numericMapScale.Value = (decimal) _data.MapScale;
            checkBoxMapScale.Checked = _data.MapScaleOverride;

            // The stored pattern is selected only if the reloaded list still contains it;
            // otherwise the combo keeps its default selection.
            if (_data.ColorPattern != null && comboBoxColourPattern.Items.Contains(_data.ColorPattern))
            {
                comboBoxColourPattern.SelectedItem = _data.ColorPattern;
            }

            pickBrushButton.Brush = _data.BrushClause;
            pickBrushButton.Pen = _data.PenClause;

            numericOffset.Value = (decimal) _data.Offset;

            // Hangingwall maps to the left radio button and any other side to the right one;
            // SaveTo applies the reverse mapping.
            if (_data.PlotSide == DownholePlotSide.Hangingwall)
            {
                radioButtonLeft.Checked = true;
            }
            else
            {
                radioButtonRight.Checked = true;
            }

            // From here on, field changes trigger the numeric check and min/max refresh.
            _loading = false;
        }

        #endregion

        #endregion

        #region Buttons

        #region [ groupBoxColor

        #region [ buttonEditColourPattern_Click

        private void buttonEditColourPattern_Click(object sender, EventArgs e)
        {
            // The editor is launched with a callback, and the flag is set so that drop-downs
            // reload patterns while it is open.
            Util.RunLegendEditor(LegendEditorExited);
            _legendEditorShowing = true;
        }

        /// <summary>
        /// The callback may arrive off the UI thread, so the pattern list is reloaded through
        /// Invoke when required. The flag is cleared either way.
        /// </summary>
        void LegendEditorExited(object sender, EventArgs e)
        {
            _legendEditorShowing = false;
            if (InvokeRequired)
            {
                Invoke((MethodInvoker) (() =>
                                            {
                                                Util.LoadPatternList(comboBoxColourPattern);
                                            }));
                return;
            }
            Util.LoadPatternList(comboBoxColourPattern);
        }

        #endregion

        #endregion

        #region [ comboBoxTable_SelectedIndexChanged

        /// <summary>
        /// Clearing the field list drops any previous field selection. Null field names from the
        /// connection are skipped.
        /// </summary>
        private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clear the combo box and populate it with the list of potential field names from the selected drillhole table.
            this.comboBoxField.Items.Clear();

            if (this.comboBoxTable.SelectedItem != null)
            {
                string selectedTable = this.comboBoxTable.SelectedItem.ToString();
                string[] fields = this._mapInfo.GetTableFieldArray(selectedTable);

                for (int i = 0; i < fields.Length; i++)
                {
                    if (fields[i] != null)
                    {
                        this.comboBoxField.Items.Add(fields[i]);
                    }
                }
            }
        }

        #endregion

        #region [ comboBoxField_SelectedIndexChanged

        private void comboBoxField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped during Load, and when either combo has no selection; this includes the reset
            // to -1 below, which re-enters this handler.
            if (!_loading && comboBoxTable.SelectedItem != null && comboBoxField.SelectedItem != null)
            {
                string table = comboBoxTable.SelectedItem.ToString();
                string field = comboBoxField.SelectedItem.ToString();
                // Get the type of the selected attribute.
                ColumnType attributeType = _mapInfo.GetTableFieldType(table, field);
                // Is the attribute type a string or not an attribute.
                if (!MIConnection.IsNumericColumn(attributeType))
                {
                    UtilityForm.AlertUser(this, Properties.Resources.SelectedNoNumericField,
                                          MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Clears the selection so a non-numeric field cannot stay chosen. The
                    // re-entered handler then exits because SelectedItem is null.
                    comboBoxField.SelectedIndex = -1;
                    return;
                }

                double min;
                double max;

                // Fills min and max for the chosen table and field, which are then stored on the
                // clone and feed Range.
                Util.SetTableSectionMinMax(null, comboBoxTable, comboBoxField, out min, out max, false, -999);

                _data.MinDisplayValue = min;
                _data.MaxDisplayValue = max;
            }
        }

        #endregion

        #endregion

        #region [ groupBoxPreview ]

        #region [ buttonUpdatePreview_Click

        private void buttonUpdatePreview_Click(object sender, EventArgs e)
        {
            // Saves first so the preview reflects the current controls; this also marks the clone
            // dirty.
            SaveTo();

            // UpdatePreview returning false means no preview could be drawn, and the user is told
            // why.
            if (!Util.UpdatePreview(pictureBoxPreview, new IDownholeDisplay[] { _data }))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorSelectCollarAndSectionForPreview);
            }
        }

        #endregion

        #region [ checkOneToOne_CheckedChanged

        private void checkOneToOne_CheckedChanged(object sender, EventArgs e)
        {
            // Checked shows the preview at its natural size; unchecked zooms it to fit.
            if (checkOneToOne.Checked)
            {
                pictureBoxPreview.ImageSizeMode = SizeMode.Normal;
            }
            else
            {
                pictureBoxPreview.ImageSizeMode = SizeMode.Zoom;
            }
        }

        #endregion

        #endregion

        #region [ groupBoxSource ]

        #region [ buttonDataHandlingOptions_Click

        private void buttonDataHandlingOptions_Click(object sender, EventArgs e)
        {
            if (comboBoxTable.SelectedItem != null && comboBoxField.SelectedItem != null)
            {
                string table = comboBoxTable.SelectedItem.ToString();
                string field = comboBoxField.SelectedItem.ToString();

                // The options dialog is given the clone itself, so whatever it changes lands in
                // _data. It is disposed once closed.
                var form = new FormHistogramOptions(table, field, _data);
                form.ShowDialog(this);
                form.Dispose();
            }
            else
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNoTableAndFieldForOption);
            }
        }

        #endregion

        #endregion

        #region [ groupBoxLayout ]

        #region [ contextMenuStripOffset_ItemClicked

        private void contextMenuStripOffset_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // Menu items carry offsets as Tag strings. A missing Tag, an unparseable value or
                // one outside numericOffset's range throws, and the empty catch leaves the offset
                // unchanged.
                var offsetDouble = Statistics.ToDouble(e.ClickedItem.Tag.ToString());
                numericOffset.Value = (decimal) offsetDouble;
            }
            catch
            {
            }
        }

        #endregion

        #region [ splitButtonSetOffset_Click

        private void splitButtonSetOffset_Click(object sender, EventArgs e)
        {
            // A click on the button body also opens the preset-offset menu.
            splitButtonSetOffset.ShowContextMenuStrip();
        }

        #endregion

        #endregion

        #region [ groupBoxScaleColor ]

        #region [ checkBoxLog_CheckedChanged

        private void checkBoxLog_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the current width and recomputes scale-per-unit from Range.
            UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateScalePerUnit);
        }

        #endregion

        #region [ checkBoxMapScale_CheckedChanged

        private void checkBoxMapScale_CheckedChanged(object sender, EventArgs e)
        {
            // The map scale is editable only while the override is checked. Unchecking it resets
            // the value to the base scale of the main FormDownholeData instance.
            numericMapScale.Enabled = checkBoxMapScale.Checked;
            if (!numericMapScale.Enabled)
            {
                numericMapScale.Value = (decimal) FormDownholeData.Instance.BaseScale;
            }
        }

        #endregion

        #endregion

        #region Other Events

        #region [ numericUpDownDisplayWidth_ValueChanged

        private void numericUpDownDisplayWidth_ValueChanged(object sender, EventArgs e)
        {
            // A width edit recomputes the scale: a width of 40 over a range of 20 sets the scale
            // text to 2.
            UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateScalePerUnit);
        }

        #endregion

        #region [ numericScaleMM_ValueChanged

        private void numericScaleMM_ValueChanged(object sender, EventArgs e)
        {
            // A scale edit recomputes the width from Range.
            UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateDisplayWidth);
        }

        private void numericScaleMM_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Rewrites the text with the parsed value or the last good one, so invalid input
            // reverts when focus leaves.
            double f = ScalePerUnit;
            numericScaleMM.Text = f.ToString();
        }

        #endregion

        #region [ textBoxMax_TextChanged

        private void textBoxMax_TextChanged(object sender, EventArgs e)
        {
            UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateDisplayWidth);
        }

        #endregion

        #region [ textBoxMin_TextChanged

        private void textBoxMin_TextChanged(object sender, EventArgs e)
        {
            UpdateDisplayWidth(Range, DisplayWidth, ScalePerUnit, UpdateDependency.UpdateDisplayWidth);
        }

        #endregion

        #endregion

        #endregion

        #region Private methods

        #region UpdateDisplayWidth

        private void UpdateDisplayWidth(double valueRange, double maxDisplayWidth, double scalePerUnit,
                                        UpdateDependency updateWhat)
        {
            // A nested call from a change event this method triggered returns here at once.
            if (_updating) return;

            _updating = true;
            try
            {
                switch (updateWhat)
                {
                    // UpdateScalePerUnit
                    case UpdateDependency.UpdateScalePerUnit:
                        // A zero range gives infinity, or NaN when the width is also zero; the
                        // scale text is then left as it was.
                        scalePerUnit = maxDisplayWidth/valueRange;
                        if (!double.IsNaN(scalePerUnit) && !double.IsInfinity(scalePerUnit))
                        {
                            numericScaleMM.Text = scalePerUnit.ToString();
                        }
                        break;
                        // UpdateMaxDisplayWidth
                    case UpdateDependency.UpdateDisplayWidth:
                        maxDisplayWidth = valueRange*scalePerUnit;
                        // A width above the up-down's limit of 1,000,000, or a negative one,
                        // throws. The empty catch ignores it and the control keeps its old width.
                        numericUpDownDisplayWidth.Value = (decimal) maxDisplayWidth;
                        break;
                }
            }
            catch
            {
            }
            // Reached whether or not the switch threw, so the guard is always released.
            _updating = false;
        }

        #endregion

        #endregion

        #region SaveTo

        private void SaveTo()
        {
            _data.IsDirty = true;
            // The casts yield null when nothing is selected; OK checks for that before calling
            // SaveTo.
            _data.Table = (string) comboBoxTable.SelectedItem;
            _data.Field = (string) comboBoxField.SelectedItem;

            _data.Scale = ScalePerUnit;
            _data.MapScale = (double) numericMapScale.Value;
            _data.MapScaleOverride = checkBoxMapScale.Checked;

            // Index 0 and no selection (-1) both store an empty string; only a later item is
            // stored by name.
            _data.ColorPattern = comboBoxColourPattern.SelectedIndex > 0 ? (string) comboBoxColourPattern.SelectedItem : string.Empty;
            _data.BrushClause = pickBrushButton.Brush;
            _data.PenClause = pickBrushButton.Pen;

            _data.Offset = (double) numericOffset.Value;
            _data.PlotSide = radioButtonLeft.Checked
                                 ? DownholePlotSide.Hangingwall
                                 : DownholePlotSide.Footwall;
        }

        #endregion

        #region OK_Click
        private void okBtn_Click(object sender, EventArgs e)
        {
            // The dialog stays open unless every check below passes.
            DialogResult = DialogResult.None;
            // Runs the Validating handlers, including the scale text clean-up, before any value is
            // read.
            if (!ValidateChildren()) return;

            // Check if table is selected.
            string table = (string)comboBoxTable.SelectedItem;
            if (string.IsNullOrEmpty(table))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNoTable);
                return;
            }

            // Check if field is selected.
            string field = (string)comboBoxField.SelectedItem;
            if (string.IsNullOrEmpty(field))
            {
                UtilityForm.AlertUser(this, Properties.Resources.ErrorNoField);
                return;
            }

            SaveTo();

            // Passes the caller's original object to the clone's DeepCopy once the clone holds
            // every saved control value.
            _data.DeepCopy(_dataOriginal);
            DialogResult = DialogResult.OK;
        }
        #endregion

        #region Design-time properties

        #region [ Range ]

        /// <summary>
        /// Max minus min of the clone's display values, in log10 units when LogTransform is set.
        /// Linear example: min 10 and max 60 give 50. Log example: min 1 and max 1000 give 3 - 0 =
        /// 3. A zero or negative bound gives infinity or NaN under the log and is treated as 0.
        /// </summary>
        public double Range
        {
            get
            {
                double min = _data.MinDisplayValue;
                double max = _data.MaxDisplayValue;
                if (!Double.IsNaN(min) && !Double.IsNaN(max))
                {
                    if (_data.LogTransform)
                    {
                        max = Math.Log10(max);
                        min = Math.Log10(min);

                        if (Double.IsNaN(min) || Double.IsInfinity(min))
                        {
                            min = 0D;
                        }
                        if (Double.IsNaN(max) || Double.IsInfinity(max))
                        {
                            max = 0D;
                        }
                        
                    }
                    // Cached so that later calls with a NaN bound return the last good range.
                    _range = max - min;
                }
                return _range;
            }
        }

        #endregion

        #region [ DisplayWidth ]

        public double DisplayWidth
        {
            get { return (double) numericUpDownDisplayWidth.Value; }
        }

        #endregion

        #region [ ScalePerUnit ]

        /// <summary>
        /// numericScaleMM is a text box, so the scale is parsed from its Text with the current
        /// culture. A successful parse is cached in _scalePerUnit; a failed one returns the cached
        /// value.
        /// </summary>
        public double ScalePerUnit
        {
            get
            {
                double value;
                if (Double.TryParse(numericScaleMM.Text, out value))
                {
                    _scalePerUnit = value;
                    return value;
                }
                return _scalePerUnit;
            }
        }

        #endregion

        #endregion

        #region [ buttonHelp_Click ]

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help file from the connection's help path at a fixed topic id, owned by
            // this form's owner.
            Help.ShowHelp(Owner, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601035");
        }

        #endregion

        #region Dropdown
        private void comboBoxColourPattern_DropDown(object sender, EventArgs e)
        {
            // Reloads only while the legend editor is open, since new patterns can appear then
            // without a restart.
            if (_legendEditorShowing)
            {
                Util.LoadPatternList(comboBoxColourPattern);
            }
            // Widens the drop-down to fit the entries after any reload.
            Util.SetComboBoxDropDownWidth(sender);
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxPreview;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox groupBoxScaleColor;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonEditColourPattern;
        private System.Windows.Forms.ComboBox comboBoxColourPattern;
        private System.Windows.Forms.NumericUpDown numericOffset;
        private System.Windows.Forms.NumericUpDown numericMapScale;
        private System.Windows.Forms.Label labelMapScale;
        private System.Windows.Forms.Label labelScaleMM;
        private System.Windows.Forms.GroupBox groupBoxSource;
        private System.Windows.Forms.Label labelField;
        private System.Windows.Forms.Label labelTable;
        private System.Windows.Forms.ComboBox comboBoxField;
        private System.Windows.Forms.ComboBox comboBoxTable;
        private System.Windows.Forms.GroupBox groupBoxStyle;
        private System.Windows.Forms.NumericUpDown numericUpDownDisplayWidth;
        private System.Windows.Forms.Label labelWidthMM;
        private System.Windows.Forms.Button buttonUpdatePreview;
        private Galrono.Windows.PickBrushButton pickBrushButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripOffset;
        private System.Windows.Forms.ToolStripMenuItem farLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nearLeftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nearRightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem farRightToolStripMenuItem;
        private Galrono.Windows.Forms.SplitButton splitButtonSetOffset;
        private System.Windows.Forms.Label label4;
        private Galrono.Windows.Forms.GalronoPictureBox pictureBoxPreview;
        private System.Windows.Forms.CheckBox checkOneToOne;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.RadioButton radioButtonRight;
        private System.Windows.Forms.RadioButton radioButtonLeft;
        private System.Windows.Forms.TextBox numericScaleMM;
        private System.Windows.Forms.Label labelUnitWidth;
        private System.Windows.Forms.Label labelUnitScale;
        private System.Windows.Forms.CheckBox checkBoxMapScale;
        private System.Windows.Forms.Label labelFacing;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonDataHandlingOptions;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label HSLegend;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls. Note that numericScaleMM's TextChanged calls
        /// numericScaleMM_ValueChanged, and okBtn and cancelBtn carry preset dialog results.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownholeHistogram));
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
            this.buttonEditColourPattern = new System.Windows.Forms.Button();
            this.comboBoxColourPattern = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelFacing = new System.Windows.Forms.Label();
            this.radioButtonRight = new System.Windows.Forms.RadioButton();
            this.radioButtonLeft = new System.Windows.Forms.RadioButton();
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
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBoxStyle = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.HSLegend = new System.Windows.Forms.Label();
            this.pickBrushButton = new Galrono.Windows.PickBrushButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxPreview.SuspendLayout();
            this.groupBoxScaleColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDisplayWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMapScale)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.contextMenuStripOffset.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericOffset)).BeginInit();
            this.groupBoxSource.SuspendLayout();
            this.groupBoxStyle.SuspendLayout();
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
            // buttonEditColourPattern
            // 
            this.buttonEditColourPattern.FlatAppearance.BorderSize = 0;
            this.buttonEditColourPattern.Image = global::DownholeDataDisplay.Properties.Resources.LegendEditor;
            resources.ApplyResources(this.buttonEditColourPattern, "buttonEditColourPattern");
            this.buttonEditColourPattern.Name = "buttonEditColourPattern";
            this.toolTip.SetToolTip(this.buttonEditColourPattern, resources.GetString("buttonEditColourPattern.ToolTip"));
            this.buttonEditColourPattern.UseVisualStyleBackColor = true;
            this.buttonEditColourPattern.Click += new System.EventHandler(this.buttonEditColourPattern_Click);
            // 
            // comboBoxColourPattern
            // 
            this.comboBoxColourPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxColourPattern.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxColourPattern, "comboBoxColourPattern");
            this.comboBoxColourPattern.Name = "comboBoxColourPattern";
            this.comboBoxColourPattern.Sorted = true;
            this.comboBoxColourPattern.DropDown += new System.EventHandler(this.comboBoxColourPattern_DropDown);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.labelFacing);
            this.groupBox2.Controls.Add(this.radioButtonRight);
            this.groupBox2.Controls.Add(this.radioButtonLeft);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.splitButtonSetOffset);
            this.groupBox2.Controls.Add(this.numericOffset);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // labelFacing
            // 
            resources.ApplyResources(this.labelFacing, "labelFacing");
            this.labelFacing.Name = "labelFacing";
            // 
            // radioButtonRight
            // 
            resources.ApplyResources(this.radioButtonRight, "radioButtonRight");
            this.radioButtonRight.Image = global::DownholeDataDisplay.Properties.Resources.DownholeHistogram;
            this.radioButtonRight.Name = "radioButtonRight";
            this.radioButtonRight.TabStop = true;
            this.radioButtonRight.UseVisualStyleBackColor = true;
            // 
            // radioButtonLeft
            // 
            resources.ApplyResources(this.radioButtonLeft, "radioButtonLeft");
            this.radioButtonLeft.Checked = true;
            this.radioButtonLeft.Image = global::DownholeDataDisplay.Properties.Resources.DownholeHistogramMirror;
            this.radioButtonLeft.Name = "radioButtonLeft";
            this.radioButtonLeft.TabStop = true;
            this.radioButtonLeft.UseVisualStyleBackColor = true;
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
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.FlatAppearance.BorderSize = 0;
            this.buttonHelp.Image = global::DownholeDataDisplay.Properties.Resources.Help;
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // groupBoxStyle
            // 
            resources.ApplyResources(this.groupBoxStyle, "groupBoxStyle");
            this.groupBoxStyle.Controls.Add(this.label1);
            this.groupBoxStyle.Controls.Add(this.HSLegend);
            this.groupBoxStyle.Controls.Add(this.pickBrushButton);
            this.groupBoxStyle.Controls.Add(this.comboBoxColourPattern);
            this.groupBoxStyle.Controls.Add(this.buttonEditColourPattern);
            this.groupBoxStyle.Name = "groupBoxStyle";
            this.groupBoxStyle.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // HSLegend
            // 
            resources.ApplyResources(this.HSLegend, "HSLegend");
            this.HSLegend.Name = "HSLegend";
            // 
            // pickBrushButton
            // 
            this.pickBrushButton.Brush = "Brush (2, 16777215, 16777215)";
            resources.ApplyResources(this.pickBrushButton, "pickBrushButton");
            this.pickBrushButton.Name = "pickBrushButton";
            this.pickBrushButton.Pen = "Pen(1, 2, 0)";
            this.pickBrushButton.ShowPenPicker = true;
            this.toolTip.SetToolTip(this.pickBrushButton, resources.GetString("pickBrushButton.ToolTip"));
            // 
            // FormDownholeHistogram
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBoxSource);
            this.Controls.Add(this.groupBoxPreview);
            this.Controls.Add(this.groupBoxScaleColor);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.groupBoxStyle);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cancelBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDownholeHistogram";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormDownholeHistogram_Load);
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
            this.groupBoxStyle.ResumeLayout(false);
            this.groupBoxStyle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
