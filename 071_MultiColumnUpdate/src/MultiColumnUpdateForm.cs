using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace MultiColumnUpdate
{
	/// <summary>
	/// Updates several columns of a target table from a source table, joined on a key field in
	/// each. Fields are paired by hand or by name, and the pairs can be saved to a mapping file.
	/// </summary>
	public class MultiColumnUpdateForm : UtilityForm
	{
		private ComboBox sourceTableList, sourceKeyList, destTableList, destKeyList;
		private DataGridView mappingGrid;
		private DataGridViewComboBoxColumn sourceFieldColumn, destFieldColumn;
		private Button mapByNameBtn, deleteRowBtn, loadBtn, saveBtn, updateBtn, closeBtn;
		private CheckBox allowUndoCheck;
		private Label statusLabel;

		public MultiColumnUpdateForm()
		{
			InitializeComponent();
			_mapInfo = new MIConnection();
			ConnectMapInfo(true);
			// Restores the last undo choice, which is saved on closing.
			allowUndoCheck.Checked = Properties.Settings.Default.AllowUndo;
			_toolTip.SetToolTip(statusLabel, Resource.TooltipCount);
		}

		private void MultiColumnUpdateForm_Load(object sender, EventArgs e)
		{
			string[] tables = _mapInfo.GetTableArray();
			sourceTableList.Items.AddRange(tables);
			destTableList.Items.AddRange(tables);
		}

		private void tableList_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isSource = sender == sourceTableList;
			ComboBox keyList = isSource ? sourceKeyList : destKeyList;
			DataGridViewComboBoxColumn column = isSource ? sourceFieldColumn : destFieldColumn;
			string[] fields = _mapInfo.GetTableFieldArray((string)((ComboBox)sender).SelectedItem);
			keyList.Items.Clear();
			keyList.Items.AddRange(fields);
			// Rows are cleared before the column's items change, so no combo cell is left holding
			// a field the new list lacks. Pairs from the old table are dropped.
			mappingGrid.Rows.Clear();
			column.Items.Clear();
			column.Items.AddRange(fields);
		}

		private void keyList_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool isSource = sender == sourceKeyList;
			string table = (string)(isSource ? sourceTableList : destTableList).SelectedItem;
			string key = (string)((ComboBox)sender).SelectedItem;
			string warning = "";
			// These are warnings only, and an update can still run. Indexing is checked only for
			// native tables.
			if (!_mapInfo.IsNativeTable(_mapInfo.GetTablePath(table)))
				warning = string.Format(Resource.WarningNonNative, isSource ? "Source" : "Target", key);
			else if (!_mapInfo.GetTableFieldIndexed(table, key))
				warning = string.Format(Resource.WarningNotIndexed, isSource ? "Source" : "Target", key);
			_warningProvider.SetError((Control)sender, warning);
		}

		private void mapByNameBtn_Click(object sender, EventArgs e)
		{
			mappingGrid.Rows.Clear();
			foreach (string field in destFieldColumn.Items)
			{
				// The target's own key is the join, so it is never updated.
				if (sourceFieldColumn.Items.Contains(field) && field != (string)destKeyList.SelectedItem)
					mappingGrid.Rows.Add(field, field);
			}
			// The count includes the grid's empty new row, so one or fewer means no pair matched.
			if (mappingGrid.Rows.Count <= 1)
				AlertUser(Resource.ErrorNoMatchingFields);
		}

		private void deleteRowBtn_Click(object sender, EventArgs e)
		{
			// The grid's new row is a placeholder and cannot be removed.
			if (mappingGrid.CurrentRow == null || mappingGrid.CurrentRow.IsNewRow)
				AlertUser(Resource.ErrorCannotDeleteRow);
			else
				mappingGrid.Rows.Remove(mappingGrid.CurrentRow);
		}

		private void saveBtn_Click(object sender, EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = Resource.FileSpecMappings;
			dialog.DefaultExt = Resource.ExtMappings;
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return;
			try
			{
				string[] sourceFields, destFields;
				// One tab-separated pair per line, the format that loading expects. An empty cell
				// is written as an empty name.
				GetMappings(out sourceFields, out destFields);
				using (StreamWriter writer = new StreamWriter(dialog.FileName))
				{
					for (int i = 0; i < sourceFields.Length; i++)
						writer.WriteLine(sourceFields[i] + "\t" + destFields[i]);
				}
			}
			catch (Exception)
			{
				AlertUser(Resource.ErrorSavingMappings);
			}
		}

		private void loadBtn_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = Resource.FileSpecMappings;
			if (dialog.ShowDialog(this) != DialogResult.OK)
				return;
			try
			{
				string report = "";
				// Existing pairs are dropped even if the file then fails to read.
				mappingGrid.Rows.Clear();
				foreach (string line in File.ReadAllLines(dialog.FileName))
				{
					string[] pair = line.Split('\t');
					// Lines without exactly one tab are skipped without a report.
					if (pair.Length != 2)
						continue;
					bool hasSource = sourceFieldColumn.Items.Contains(pair[0]);
					bool hasDest = destFieldColumn.Items.Contains(pair[1]);
					// A pair with one field missing is loaded with that side left empty.
					if (hasSource || hasDest)
						mappingGrid.Rows.Add(hasSource ? pair[0] : null, hasDest ? pair[1] : null);
					// Every pair with a missing field adds one line, and all of them are shown
					// together after the whole file.
					if (!hasSource || !hasDest)
						report += string.Format(hasSource || hasDest ? Resource.ErrorBadMappingPartialLoad_0_1 : Resource.ErrorBadMapping_0_1, pair[0], pair[1]) + Environment.NewLine;
				}
				if (report.Length > 0)
					AlertUser(report);
			}
			catch (Exception)
			{
				AlertUser(Resource.ErrorLoadingMappings);
			}
		}

		private void GetMappings(out string[] sourceFields, out string[] destFields)
		{
			List<string> sources = new List<string>(), dests = new List<string>();
			foreach (DataGridViewRow row in mappingGrid.Rows)
			{
				if (row.IsNewRow)
					continue;
				sources.Add(row.Cells[0].Value as string);
				dests.Add(row.Cells[1].Value as string);
			}
			sourceFields = sources.ToArray();
			destFields = dests.ToArray();
		}

		/// <summary>
		/// Returns the options for one update, or null after telling the user what is wrong.
		/// </summary>
		private UpdateColumnsOptions GetOptions()
		{
			UpdateColumnsOptions options = new UpdateColumnsOptions();
			options.sourceTable = (string)sourceTableList.SelectedItem;
			options.destTable = (string)destTableList.SelectedItem;
			options.sourceKey = (string)sourceKeyList.SelectedItem;
			options.destKey = (string)destKeyList.SelectedItem;
			options.allowUndo = allowUndoCheck.Checked;
			GetMappings(out options.sourceFields, out options.destFields);

			string error = null;
			if (options.sourceTable == null || options.destTable == null)
				error = string.Format(Resource.ErrorNoTableSelected, options.sourceTable == null ? "Source" : "Target");
			else if (options.sourceTable == options.destTable)
				error = Resource.ErrorSourceAndDestTablesMustDiffer;
			else if (options.sourceKey == null || options.destKey == null)
				error = Resource.ErrorNoKeySelected;
			else if (options.sourceFields.Length == 0)
				error = Resource.ErrorNoFieldsMapped;
			else if (_mapInfo.GetTableReadOnly(options.destTable))
				error = string.Format(Resource.ErrorReadonly, "Target");
			// Runs only when the earlier checks passed. The first fault found is the one reported.
			for (int i = 0; error == null && i < options.sourceFields.Length; i++)
			{
				// Empty cells read as null, which covers pairs only half loaded from a file.
				if (options.sourceFields[i] == null || options.destFields[i] == null)
					error = Resource.ErrorNoFieldsMapped;
				else if (Array.IndexOf(options.destFields, options.destFields[i]) != i)
					error = string.Format(Resource.ErrorMappingUsedMultipleTimes_0, "Target");
				else
				{
					ColumnType sourceType = _mapInfo.GetTableFieldType(options.sourceTable, options.sourceFields[i]);
					ColumnType destType = _mapInfo.GetTableFieldType(options.destTable, options.destFields[i]);
					// Field types must match exactly.
					if (sourceType != destType)
						error = string.Format(Resource.ErrorMismatchTypes_0_1_2_3, options.sourceFields[i], sourceType, options.destFields[i], destType);
				}
			}
			if (error != null)
			{
				AlertUser(error);
				return null;
			}
			return options;
		}

		private void updateBtn_Click(object sender, EventArgs e)
		{
			UpdateColumnsOptions options = GetOptions();
			if (options == null)
				return;
			Cursor = Cursors.WaitCursor;
			// Undo is off for the target only during the update and is turned on again after it.
			if (!options.allowUndo)
				_mapInfo.DoRaw(string.Format("Set Table {0} Undo Off", options.destTable));
			// Add Column on an existing column updates it from the joined source rows.
			for (int i = 0; i < options.sourceFields.Length; i++)
				_mapInfo.DoRaw(string.Format("Add Column {0} ({1}) From {2} Set To {3} Where {4} = {5}",
					options.destTable, options.destFields[i], options.sourceTable, options.sourceFields[i], options.destKey, options.sourceKey));
			if (!options.allowUndo)
				_mapInfo.DoRaw(string.Format("Set Table {0} Undo On", options.destTable));
			Cursor = Cursors.Default;
			// Shows the target's total row count, not the number of rows changed.
			statusLabel.Text = string.Format(Resource.StatusRecordCount_0, _mapInfo.GetTableRowCount(options.destTable));
		}

		private void MultiColumnUpdateForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			Properties.Settings.Default.AllowUndo = allowUndoCheck.Checked;
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// The drop-down lists allow only listed tables and fields, so each SelectedItem is one of
		/// them or null.
		/// </summary>
		private void InitializeComponent()
		{
			Label sourceLabel = new Label(), destLabel = new Label(), sourceKeyLabel = new Label(), destKeyLabel = new Label();
			sourceTableList = new ComboBox(); sourceKeyList = new ComboBox();
			destTableList = new ComboBox(); destKeyList = new ComboBox();
			mappingGrid = new DataGridView();
			sourceFieldColumn = new DataGridViewComboBoxColumn();
			destFieldColumn = new DataGridViewComboBoxColumn();
			mapByNameBtn = new Button(); deleteRowBtn = new Button(); loadBtn = new Button(); saveBtn = new Button();
			updateBtn = new Button(); closeBtn = new Button();
			allowUndoCheck = new CheckBox();
			statusLabel = new Label();
			SuspendLayout();
			sourceLabel.Text = "Source table:"; sourceLabel.SetBounds(12, 15, 90, 18);
			sourceTableList.SetBounds(104, 12, 160, 21);
			sourceKeyLabel.Text = "Key:"; sourceKeyLabel.SetBounds(272, 15, 40, 18);
			sourceKeyList.SetBounds(314, 12, 134, 21);
			destLabel.Text = "Target table:"; destLabel.SetBounds(12, 42, 90, 18);
			destTableList.SetBounds(104, 39, 160, 21);
			destKeyLabel.Text = "Key:"; destKeyLabel.SetBounds(272, 42, 40, 18);
			destKeyList.SetBounds(314, 39, 134, 21);
			foreach (ComboBox list in new ComboBox[] { sourceTableList, sourceKeyList, destTableList, destKeyList })
				list.DropDownStyle = ComboBoxStyle.DropDownList;
			sourceTableList.SelectedIndexChanged += new EventHandler(tableList_SelectedIndexChanged);
			destTableList.SelectedIndexChanged += new EventHandler(tableList_SelectedIndexChanged);
			sourceKeyList.SelectedIndexChanged += new EventHandler(keyList_SelectedIndexChanged);
			destKeyList.SelectedIndexChanged += new EventHandler(keyList_SelectedIndexChanged);
			sourceFieldColumn.HeaderText = "Source field";
			destFieldColumn.HeaderText = "Target field";
			mappingGrid.Columns.AddRange(new DataGridViewColumn[] { sourceFieldColumn, destFieldColumn });
			mappingGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			mappingGrid.SetBounds(12, 70, 436, 220);
			mapByNameBtn.Text = "Match by name"; mapByNameBtn.SetBounds(12, 296, 104, 24);
			deleteRowBtn.Text = "Delete row"; deleteRowBtn.SetBounds(122, 296, 84, 24);
			loadBtn.Text = "Load..."; loadBtn.SetBounds(282, 296, 80, 24);
			saveBtn.Text = "Save..."; saveBtn.SetBounds(368, 296, 80, 24);
			mapByNameBtn.Click += new EventHandler(mapByNameBtn_Click);
			deleteRowBtn.Click += new EventHandler(deleteRowBtn_Click);
			loadBtn.Click += new EventHandler(loadBtn_Click);
			saveBtn.Click += new EventHandler(saveBtn_Click);
			allowUndoCheck.Text = "Allow undo"; allowUndoCheck.SetBounds(12, 330, 120, 20);
			statusLabel.SetBounds(12, 362, 200, 18);
			updateBtn.Text = "Update"; updateBtn.SetBounds(292, 358, 75, 26);
			updateBtn.Click += new EventHandler(updateBtn_Click);
			closeBtn.Text = "Close"; closeBtn.SetBounds(373, 358, 75, 26);
			closeBtn.DialogResult = DialogResult.Cancel;
			closeBtn.Click += delegate { Close(); };
			ClientSize = new Size(460, 396);
			Controls.AddRange(new Control[] { sourceLabel, sourceTableList, sourceKeyLabel, sourceKeyList, destLabel, destTableList,
				destKeyLabel, destKeyList, mappingGrid, mapByNameBtn, deleteRowBtn, loadBtn, saveBtn, allowUndoCheck, statusLabel, updateBtn, closeBtn });
			CancelButton = closeBtn;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Multi Column Update";
			Load += new EventHandler(MultiColumnUpdateForm_Load);
			FormClosing += new FormClosingEventHandler(MultiColumnUpdateForm_FormClosing);
			ResumeLayout(false);
		}
	}
}
