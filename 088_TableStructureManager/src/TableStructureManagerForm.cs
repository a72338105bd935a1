using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;

namespace TableStructureManager
{
    /// <summary>
    /// Lists the fields of the ticked tables and adds, deletes, renames, retypes, reorders and
    /// copies them, showing a preview of each change first; and compares the structure of the
    /// ticked tables with a base table.
    /// </summary>
    public class TableStructureManagerForm : UtilityForm
    {
        private const string OpAdd = "Add field", OpDelete = "Delete fields", OpRename = "Rename fields",
            OpType = "Change field types", OpOrder = "Move field", OpCopy = "Copy fields to ticked tables";

        private CheckedListBox tableList;
        private DataGridView fieldGrid;
        private ComboBox operationList, typeEdit, baseTableList;
        private TextBox nameEdit, reportText;
        private NumericUpDown positionEdit;
        private Label previewLabel;
        private Button applyBtn, compareBtn, closeBtn;
        private List<string> _titles;

        public TableStructureManagerForm() : this(new List<string>())
        {
        }

        public TableStructureManagerForm(List<string> titles)
        {
            _titles = titles;
            InitializeComponent();
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        private void TableStructureManagerForm_Load(object sender, EventArgs e)
        {
            foreach (string table in _mapInfo.GetTableArray())
            {
                tableList.Items.Add(table, _titles.Contains(table));
                baseTableList.Items.Add(table);
            }
            // The list shows the fields of the ticked tables once the tick has changed.
            tableList.ItemCheck += new ItemCheckEventHandler(tableList_ItemCheck);
            FillFields();
        }

        private void tableList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            BeginInvoke(new MethodInvoker(FillFields));
        }

        private List<string> CheckedTables()
        {
            List<string> tables = new List<string>();
            foreach (object table in tableList.CheckedItems)
                tables.Add((string)table);
            return tables;
        }

        /// <summary>
        /// One row per field of each ticked table: table, position, name, type.
        /// </summary>
        private void FillFields()
        {
            // A row is selected as it is added, before its cells are set; the preview waits for the list.
            fieldGrid.SelectionChanged -= UpdatePreview;
            fieldGrid.Rows.Clear();
            foreach (string table in CheckedTables())
            {
                string[] fields = _mapInfo.GetTableFieldArray(table);
                for (int i = 0; i < fields.Length; i++)
                    fieldGrid.Rows.Add(table, i + 1, fields[i], _mapInfo.GetTableFieldTypeString(table, fields[i]));
            }
            fieldGrid.SelectionChanged += UpdatePreview;
            UpdatePreview(null, EventArgs.Empty);
        }

        private List<DataGridViewRow> SelectedFields()
        {
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in fieldGrid.Rows)
                if (row.Selected)
                    rows.Add(row);
            return rows;
        }

        /// <summary>
        /// Each step of the chosen operation as (table, preview line, action); an error text
        /// instead when the selection or values do not fit it.
        /// </summary>
        private string GetSteps(List<KeyValuePair<string, Func<bool>>> steps, StringBuilder preview)
        {
            string op = (string)operationList.SelectedItem;
            string name = nameEdit.Text.Trim(), type = typeEdit.Text.Trim();
            List<DataGridViewRow> rows = SelectedFields();
            if (op == OpAdd)
            {
                if (CheckedTables().Count == 0 || name.Length == 0 || type.Length == 0)
                    return Resource.ErrorNeedSelectionAdd;
                foreach (string table in CheckedTables())
                {
                    preview.AppendLine(string.Format(Resource.LabelPreviewAdd_0_1, table, name + " " + type));
                    steps.Add(new KeyValuePair<string, Func<bool>>(table, () => _mapInfo.CreateTableField(table, name, type)));
                }
                return null;
            }
            if (rows.Count == 0)
                return op == OpDelete ? Resource.ErrorNeedSelectionDelete : op == OpRename ? Resource.ErrorNeedSelectionRename :
                    op == OpType ? Resource.ErrorNeedSelectionTypes : op == OpOrder ? Resource.ErrorNeedSelectionOrder : Resource.ErrorNeedSelection;
            if (op == OpOrder && rows.Count != 1)
                return Resource.ErrorNeedOneSelection;
            if ((op == OpRename && name.Length == 0) || (op == OpType && type.Length == 0))
                return Resource.ErrorNeedSelection;
            foreach (DataGridViewRow row in rows)
            {
                string table = (string)row.Cells[0].Value, field = (string)row.Cells[2].Value, fieldType = (string)row.Cells[3].Value;
                if (op == OpDelete)
                {
                    preview.AppendLine(string.Format(Resource.LabelPreviewDelete_0_1, table, field));
                    steps.Add(new KeyValuePair<string, Func<bool>>(table, () => _mapInfo.DeleteTableField(table, field)));
                }
                else if (op == OpRename)
                {
                    preview.AppendLine(string.Format(Resource.LabelPreviewRename_0_1_2, table, field, name));
                    steps.Add(new KeyValuePair<string, Func<bool>>(table, () => _mapInfo.RenameTableField(table, field, name)));
                }
                else if (op == OpType)
                {
                    preview.AppendLine(string.Format(Resource.LabelPreviewTypeChange_0_1_2_3, table, field, fieldType, type));
                    steps.Add(new KeyValuePair<string, Func<bool>>(table, () => _mapInfo.ModifyTableFieldType(table, field, type)));
                }
                else if (op == OpOrder)
                {
                    List<string> fields = new List<string>(_mapInfo.GetTableFieldArray(table));
                    int to = Math.Min((int)positionEdit.Value, fields.Count);
                    preview.AppendLine(string.Format(Resource.LabelPreviewOrder_0_1_2_3, table, field, row.Cells[1].Value, to));
                    fields.Remove(field);
                    fields.Insert(to - 1, field);
                    steps.Add(new KeyValuePair<string, Func<bool>>(table, () => _mapInfo.SetTableFieldOrder(table, fields.ToArray())));
                }
                else if (op == OpCopy)
                {
                    if (CheckedTables().Count < 2)
                        return Resource.ErrorCopyToManyTables;
                    foreach (string target in CheckedTables())
                    {
                        if (target == table)
                            continue;
                        if (_mapInfo.GetTableFieldExist(target, field))
                        {
                            preview.AppendLine(string.Format(Resource.AlertCopyFieldExists, target, field));
                            continue;
                        }
                        preview.AppendLine(string.Format(Resource.LabelPreviewAdd_0_1, target, field + " " + fieldType));
                        steps.Add(new KeyValuePair<string, Func<bool>>(target, () => _mapInfo.CreateTableField(target, field, fieldType)));
                    }
                }
            }
            return null;
        }

        private void UpdatePreview(object sender, EventArgs e)
        {
            StringBuilder preview = new StringBuilder();
            string error = GetSteps(new List<KeyValuePair<string, Func<bool>>>(), preview);
            previewLabel.Text = error ?? preview.ToString();
            applyBtn.Enabled = error == null;
        }

        private void applyBtn_Click(object sender, EventArgs e)
        {
            List<KeyValuePair<string, Func<bool>>> steps = new List<KeyValuePair<string, Func<bool>>>();
            string error = GetSteps(steps, new StringBuilder());
            if (error != null)
            {
                AlertUser(error);
                return;
            }
            if ((string)operationList.SelectedItem == OpType && AlertUser(Resource.ComfirmTypeChange, MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;
            foreach (KeyValuePair<string, Func<bool>> step in steps)
            {
                // The host cannot alter a read-only table or one with unsaved edits.
                if (_mapInfo.GetTableReadOnly(step.Key))
                    error = string.Format(Resource.ErrorReadOnly_0, step.Key);
                else if (_mapInfo.GetTableEdited(step.Key))
                    error = string.Format(Resource.ErrorUnsaved_0, step.Key);
                else if (!step.Value())
                    error = string.Format(Resource.ErrorCouldNotPerformOperation_0_1, operationList.SelectedItem, step.Key);
                if (error != null)
                {
                    AlertUser(error);
                    break;
                }
            }
            FillFields();
        }

        /// <summary>
        /// Writes a report of how each ticked table differs from the base table: missing and
        /// added fields, type and order differences, and field counts.
        /// </summary>
        private void compareBtn_Click(object sender, EventArgs e)
        {
            string baseTable = (string)baseTableList.SelectedItem;
            if (baseTable == null)
            {
                AlertUser(Resource.NoBaseTableError);
                return;
            }
            List<string> tables = CheckedTables();
            tables.Remove(baseTable);
            if (tables.Count == 0)
            {
                AlertUser(CheckedTables().Count == 1 ? Resource.SameTableError : Resource.NoCompareTableError);
                return;
            }
            List<string> baseFields = new List<string>(_mapInfo.GetTableFieldArray(baseTable));
            StringBuilder report = new StringBuilder();
            report.AppendLine(string.Format(Resource.StatusBaseTable_0, baseTable));
            foreach (string table in tables)
            {
                List<string> fields = new List<string>(_mapInfo.GetTableFieldArray(table));
                int errors = 0;
                report.AppendLine(Resource.ReportLine);
                report.AppendLine(string.Format(Resource.StatusComparing_0_1, table, baseTable));
                foreach (string field in baseFields)
                {
                    if (!fields.Contains(field))
                        report.AppendLine(string.Format(Resource.StatusMissing_0, field));
                    else if (_mapInfo.GetTableFieldTypeString(table, field) != _mapInfo.GetTableFieldTypeString(baseTable, field))
                        report.AppendLine(string.Format(Resource.StatusType_0, field));
                    else if (fields.IndexOf(field) != baseFields.IndexOf(field))
                        report.AppendLine(string.Format(Resource.StatusOrder_0, field));
                    else
                        continue;
                    errors++;
                }
                foreach (string field in fields)
                {
                    if (!baseFields.Contains(field))
                    {
                        report.AppendLine(string.Format(Resource.StatusAdded_0, field));
                        errors++;
                    }
                }
                report.AppendLine(string.Format(Resource.ReportFieldCount_0_1_2, table, fields.Count, baseFields.Count));
                if (errors == 0)
                    report.AppendLine(Resource.StatusNoErrors);
            }
            report.AppendLine(Resource.StatusEndReport);
            reportText.Text = report.ToString();
        }

        private void InitializeComponent()
        {
            Label tablesLabel = new Label(), opLabel = new Label(), nameLabel = new Label(), typeLabel = new Label(),
                positionLabel = new Label(), baseLabel = new Label();
            tableList = new CheckedListBox();
            fieldGrid = new DataGridView();
            operationList = new ComboBox(); typeEdit = new ComboBox(); baseTableList = new ComboBox();
            nameEdit = new TextBox(); reportText = new TextBox();
            positionEdit = new NumericUpDown();
            previewLabel = new Label();
            applyBtn = new Button(); compareBtn = new Button(); closeBtn = new Button();
            SuspendLayout();
            tablesLabel.Text = "Tables:"; tablesLabel.SetBounds(12, 12, 160, 18);
            tableList.SetBounds(12, 32, 160, 244);
            tableList.CheckOnClick = true;
            fieldGrid.SetBounds(180, 12, 468, 264);
            fieldGrid.Columns.Add("Table", Resource.ColumnTitleTable);
            fieldGrid.Columns.Add("ColIndex", Resource.ColumnTitleColIndex);
            fieldGrid.Columns.Add("FieldName", Resource.ColumnTitleFieldName);
            fieldGrid.Columns.Add("Type", Resource.ColumnTitleType);
            fieldGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            fieldGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            fieldGrid.ReadOnly = true;
            fieldGrid.AllowUserToAddRows = false;
            fieldGrid.AllowUserToDeleteRows = false;
            fieldGrid.RowHeadersVisible = false;
            fieldGrid.SelectionChanged += new EventHandler(UpdatePreview);
            opLabel.Text = "Operation:"; opLabel.SetBounds(12, 288, 70, 18);
            operationList.SetBounds(84, 285, 200, 21);
            operationList.DropDownStyle = ComboBoxStyle.DropDownList;
            operationList.Items.AddRange(new object[] { OpAdd, OpDelete, OpRename, OpType, OpOrder, OpCopy });
            operationList.SelectedIndex = 0;
            operationList.SelectedIndexChanged += new EventHandler(UpdatePreview);
            nameLabel.Text = Resource.ItemNewFieldName; nameLabel.SetBounds(12, 315, 70, 18);
            nameEdit.SetBounds(84, 312, 200, 20);
            nameEdit.TextChanged += new EventHandler(UpdatePreview);
            typeLabel.Text = "Type:"; typeLabel.SetBounds(12, 342, 70, 18);
            typeEdit.SetBounds(84, 339, 200, 21);
            typeEdit.Items.AddRange(new object[] { "Char(20)", "Integer", "SmallInt", "Float", "Decimal(12,3)", "Date", "Time", "DateTime", "Logical" });
            typeEdit.TextChanged += new EventHandler(UpdatePreview);
            positionLabel.Text = "Position:"; positionLabel.SetBounds(12, 369, 70, 18);
            positionEdit.SetBounds(84, 366, 60, 20);
            positionEdit.Minimum = 1; positionEdit.Maximum = 250;
            positionEdit.ValueChanged += new EventHandler(UpdatePreview);
            previewLabel.SetBounds(292, 285, 356, 80);
            applyBtn.Text = "Apply"; applyBtn.SetBounds(573, 366, 75, 24);
            applyBtn.Image = Resource.Edit; applyBtn.ImageAlign = ContentAlignment.MiddleLeft;
            applyBtn.Click += new EventHandler(applyBtn_Click);
            baseLabel.Text = Resource.ColumnTitleBase; baseLabel.SetBounds(12, 404, 70, 18);
            baseTableList.SetBounds(84, 401, 200, 21);
            baseTableList.DropDownStyle = ComboBoxStyle.DropDownList;
            compareBtn.Text = "Compare"; compareBtn.SetBounds(292, 399, 90, 24);
            compareBtn.Image = Resource.TableTools; compareBtn.ImageAlign = ContentAlignment.MiddleLeft;
            compareBtn.Click += new EventHandler(compareBtn_Click);
            reportText.SetBounds(12, 430, 636, 120);
            reportText.Multiline = true; reportText.ReadOnly = true; reportText.ScrollBars = ScrollBars.Vertical;
            closeBtn.Text = "Close"; closeBtn.SetBounds(573, 558, 75, 24);
            closeBtn.Click += delegate { Close(); };
            ClientSize = new Size(660, 594);
            Controls.AddRange(new Control[] { tablesLabel, tableList, fieldGrid, opLabel, operationList, nameLabel, nameEdit, typeLabel, typeEdit,
                positionLabel, positionEdit, previewLabel, applyBtn, baseLabel, baseTableList, compareBtn, reportText, closeBtn });
            CancelButton = closeBtn;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Table Structure Manager";
            Load += new EventHandler(TableStructureManagerForm_Load);
            ResumeLayout(false);
        }
    }
}
