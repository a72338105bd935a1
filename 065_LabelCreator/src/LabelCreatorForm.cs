using System;
using System.Drawing;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows;
using Galrono.Windows.Forms;

namespace LabelCreator
{
	/// <summary>
	/// Main label dialog: picks the table (or the selection) and the column to label, where the
	/// labels go and how they look, and runs the engine.
	/// </summary>
	public class LabelCreatorForm : UtilityForm
	{
		private const string Cosmetic = "Cosmetic";
		private LabelCreatorEngine _labelEngine;

		private ComboBox comboBoxSource = new ComboBox();
		private ComboBox comboBoxField = new ComboBox();
		private ComboBox comboBoxOutput = new ComboBox();
		private Button buttonBrowse = new Button();
		private CheckBox checkBoxAppend = new CheckBox();
		private CheckBox checkBoxTextColumn = new CheckBox();
		private TextBox textBoxTextColumn = new TextBox();
		private PickFontButton pickFontButton = new PickFontButton();
		private RadioButton radioButtonFixed = new RadioButton();
		private TextBox textBoxAngle = new TextBox();
		private RadioButton radioButtonParallel = new RadioButton();
		private CheckBox checkBoxAutoScale = new CheckBox();
		private Button buttonAdvanced = new Button();
		private Button buttonCreate = new Button();
		private Button buttonClose = new Button();
		private SaveFileDialog saveFileDialog = new SaveFileDialog();

		public LabelCreatorForm()
		{
			InitializeComponent();

			_mapInfo = new MIConnection();
			ConnectMapInfo(true);

			_labelEngine = new LabelCreatorEngine(_mapInfo);
			// The source list offers the selection under this name.
			// comboBoxSource_SelectedIndexChanged maps it back to a real table.
			_labelEngine.LabelCreatorFormSelectedTable = InterfaceHelpers.strSelectionTableName;
		}

		/// <summary>
		/// Each Add call lays out one 28 px row, so y ends below the last row and sizes the form.
		/// The browse button uses y - 28 to sit on the output row, beside the output box, which is
		/// narrowed to 164 px.
		/// </summary>
		private void InitializeComponent()
		{
			int y = 12;
			Add(new Label { Text = "Label objects in" }, comboBoxSource, ref y);
			Add(new Label { Text = "Label text column" }, comboBoxField, ref y);
			Add(new Label { Text = "Put labels into" }, comboBoxOutput, ref y);
			comboBoxOutput.Width = 164;
			buttonBrowse.Text = "...";
			buttonBrowse.SetBounds(336, y - 28, 30, 23);
			Add(null, checkBoxAppend, ref y);
			checkBoxAppend.Text = "Append to an existing table";
			Add(checkBoxTextColumn, textBoxTextColumn, ref y);
			checkBoxTextColumn.Text = "Also store the text in";
			textBoxTextColumn.Text = "LabelText";
			Add(new Label { Text = "Font" }, pickFontButton, ref y);
			Add(radioButtonFixed, textBoxAngle, ref y);
			radioButtonFixed.Text = "Fixed angle";
			radioButtonFixed.Checked = true;
			Add(null, radioButtonParallel, ref y);
			radioButtonParallel.Text = "Parallel to the object";
			Add(null, checkBoxAutoScale, ref y);
			checkBoxAutoScale.Text = "Size labels to the objects";
			buttonAdvanced.Text = "Advanced...";
			buttonAdvanced.SetBounds(12, y + 8, 90, 25);
			buttonCreate.Text = "Create";
			buttonCreate.SetBounds(210, y + 8, 75, 25);
			buttonClose.Text = "Close";
			buttonClose.SetBounds(291, y + 8, 75, 25);
			comboBoxSource.DropDownStyle = comboBoxField.DropDownStyle = ComboBoxStyle.DropDownList;
			saveFileDialog.Filter = "MapInfo Tables (*.tab)|*.tab";
			Controls.AddRange(new Control[] { buttonBrowse, buttonAdvanced, buttonCreate, buttonClose });

			comboBoxSource.SelectedIndexChanged += new EventHandler(comboBoxSource_SelectedIndexChanged);
			buttonBrowse.Click += new EventHandler(buttonBrowse_Click);
			checkBoxTextColumn.CheckedChanged += delegate { textBoxTextColumn.Enabled = checkBoxTextColumn.Checked; };
			radioButtonFixed.CheckedChanged += delegate { textBoxAngle.Enabled = radioButtonFixed.Checked; };
			pickFontButton.FontClauseChanged += delegate { _labelEngine.LabelFontClause = pickFontButton.FontClause; };
			buttonAdvanced.Click += new EventHandler(buttonAdvanced_Click);
			buttonCreate.Click += new EventHandler(buttonCreate_Click);
			buttonClose.Click += delegate { Close(); };
			Load += new EventHandler(LabelCreatorForm_Load);
			Activated += new EventHandler(LabelCreatorForm_Activated);

			AcceptButton = buttonCreate;
			CancelButton = buttonClose;
			ClientSize = new Size(378, y + 45);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Text = "Label Creator";
		}

		// Puts a caption (or null) and a control on one row.
		private void Add(Control caption, Control control, ref int y)
		{
			// Captions go at x 12 and 2 px lower than their control, which is at x 166. For
			// example, the third row's control is at y = 12 + 2 * 28 = 68.
			if (caption != null)
			{
				caption.SetBounds(12, y + 2, 150, 20);
				Controls.Add(caption);
			}
			control.SetBounds(166, y, 200, 23);
			Controls.Add(control);
			y += 28;
		}

		private void LabelCreatorForm_Load(object sender, EventArgs e)
		{
			// The output box keeps its editable style, so it can hold Cosmetic, a typed name or a
			// path from Browse.
			comboBoxOutput.Items.Add(Cosmetic);
			comboBoxOutput.Text = _labelEngine.OutputTable;
			pickFontButton.FontClause = _labelEngine.LabelFontClause;
			textBoxAngle.Text = _labelEngine.FixedAngle.ToString();
			checkBoxAutoScale.Checked = _labelEngine.AutoScale;
			// Matches the unchecked box. CheckedChanged does not fire until the box is first
			// ticked.
			textBoxTextColumn.Enabled = false;
		}

		private void LabelCreatorForm_Activated(object sender, EventArgs e)
		{
			// Tables opened or closed in the host show up each time the form comes to the front.
			InterfaceHelpers.LoadVectorTablesIntoList(_mapInfo, comboBoxSource, comboBoxSource.Items, true, true, _labelEngine.SourceTable);
		}

		private void comboBoxSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			string table = (string)comboBoxSource.SelectedItem;
			// For the selection entry, the columns listed are those of the table the selection is
			// drawn from.
			if (table == _labelEngine.LabelCreatorFormSelectedTable)
				table = _mapInfo.GetSelectionBaseTable();
			InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, table, comboBoxField, comboBoxField.Items);
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				comboBoxOutput.Text = saveFileDialog.FileName;
		}

		private void buttonAdvanced_Click(object sender, EventArgs e)
		{
			using (AdvancedOptionsForm form = new AdvancedOptionsForm(_labelEngine))
				form.ShowDialog(this);
		}

		/// <summary>
		/// Writes the dialog's choices to the engine and has it create the labels; the host's
		/// warnings or error are shown.
		/// </summary>
		private void buttonCreate_Click(object sender, EventArgs e)
		{
			double angle = 0;
			// The angle is parsed only for Fixed angle. With Parallel, angle stays 0 and that 0 is
			// written to FixedAngle. An output of only spaces counts as empty.
			if (comboBoxSource.SelectedIndex < 0 || comboBoxField.SelectedIndex < 0 || comboBoxOutput.Text.Trim() == ""
				|| (radioButtonFixed.Checked && !double.TryParse(textBoxAngle.Text, out angle)))
			{
				AlertUser("Choose a table, a column, an output and a numeric angle.");
				return;
			}
			// Nothing reaches the engine until every check passes, so a rejected click leaves its
			// settings as they were.
			_labelEngine.SourceTable = (string)comboBoxSource.SelectedItem;
			_labelEngine.SourceField = (string)comboBoxField.SelectedItem;
			_labelEngine.OutputTable = comboBoxOutput.Text.Trim();
			_labelEngine.AppendToOutput = checkBoxAppend.Checked;
			_labelEngine.AddTextLabelColumn = checkBoxTextColumn.Checked;
			_labelEngine.TextLabelColumn = textBoxTextColumn.Text;
			_labelEngine.AngleType = radioButtonFixed.Checked ? LabelCreatorEngine.AngleTypes.FixedAngle : LabelCreatorEngine.AngleTypes.Parallel;
			_labelEngine.FixedAngle = angle;
			_labelEngine.AutoScale = checkBoxAutoScale.Checked;
			_labelEngine.WindowID = 0;

			Cursor = Cursors.WaitCursor;
			bool created = _labelEngine.CreateLabels();
			Cursor = Cursors.Default;
			// An error takes the place of any warning. A warning is shown only after success and
			// only when it is not blank.
			if (!created)
				AlertUser(_labelEngine.LastErrorMessage);
			else if (_labelEngine.LastWarningMessage.Trim().Length > 0)
				AlertUser(_labelEngine.LastWarningMessage);
		}
	}
}
