/*
 * A dialog in which the user picks a table and one of its fields, then defines a coloring method
 * that is appended to a shared condition list. MapInfo and LayerList must be set before the form
 * is shown, because Load and both selection handlers call the connection. Choosing a table loads
 * that table's rows into a DataTable and refills the field list. Choosing a field passes its name
 * and type to the coloring control. OK saves the control's method into ConditionList.
 */
using System.Data;
using System.Linq;
using Galrono;
using System.Windows.Forms;
using System.Collections.Generic;

namespace windowAnimator
{
    public partial class FormFieldValueSeries : Form
    {

        private Galrono.MIConnection _mapInfo;

        private DataTable _datatable;

        private IEnumerable<string> _layerList;

          /// <summary>
          /// Name of the table currently loaded; tableList_SelectedIndexChanged compares against it
          /// to skip reloading.
          /// </summary>
          private string _strLayer;

        private string _selectField;

        private ColumnType _selectedFieldType;

        private string _selectedFieldTypeParam;

        private List<FieldGroupQuery> _conditionList;

      public MIConnection MapInfo
        {
            set { _mapInfo = value; }
        }
        
        /// <summary>
        /// The array is kept as a sequence and read only in FormFieldValueSeries_Load.
        /// </summary>
        public string[] LayerList
        {
            set { _layerList = value; }
        }

        public string SelectedLayer
        {
            get { return _strLayer; }
        }

       
        /// <summary>
        /// The caller's list receives the saved entries, so passing in an existing list makes OK
        /// append to it.
        /// </summary>
        public List<FieldGroupQuery> ConditionList
        {
            get { return _conditionList; }
            set { _conditionList = value; }
        }

        public FormFieldValueSeries()
        {
            InitializeComponent();
            _conditionList = new List<FieldGroupQuery>();
        }
       


        private void tableList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string tableName = tableList.Text;

            if (string.IsNullOrEmpty(tableName))
                labelSelectTable.Visible = true;
            else
                labelSelectTable.Visible = false;

            // Picking the same table again keeps the loaded data and the current field choice.
            if (_strLayer == tableName)
                return;

            _strLayer = tableName;
            _selectField = string.Empty;
            // Together with the empty field name, this is the same cleared state SetNewDataTable
            // passes to the coloring control.
            _selectedFieldType = (ColumnType)(-1);
            _selectedFieldTypeParam = null;

            // First a DataTable is built from the table, then it is filled while the progress bar
            // is updated.
            DataTable layerTable = _mapInfo.CreateDataTableBasedOnTable(tableName);
            _mapInfo.GetTable(tableName, layerTable, progressBar);
            SetNewDataTable(layerTable);

            selectFieldList.Items.Clear();
            InterfaceHelpers.LoadTableFieldsIntoList(_mapInfo, _strLayer, selectFieldList, selectFieldList.Items, -1);
            labelSelectField.Visible = true;
        }

        private void SetNewDataTable(DataTable table)
        {
            _datatable = table;
            advancedColoring.DataTable = table;
            // A new table clears any field the control held from the previous table.
            advancedColoring.SetField(string.Empty, (ColumnType)(-1));
        }

        private void selectFieldList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (selectFieldList.SelectedIndex == -1)
                labelSelectField.Visible = true;
            else
                labelSelectField.Visible = false;

            _selectField = selectFieldList.Text;

            // The out arguments write the field's type straight into the fields that
            // okButton_Click later saves.
            _mapInfo.GetTableFieldType(_strLayer, _selectField, out _selectedFieldType, out _selectedFieldTypeParam);
            advancedColoring.SetField(selectFieldList.SelectedItem as string, _selectedFieldType);
        }

        private void FormFieldValueSeries_Load(object sender, System.EventArgs e)
        {
            // Image tables are left out of the table list.
            TableType[] forbiddenTables = { TableType.Image };
            
            foreach (string layer in _layerList)
            {
                TableType tableType = _mapInfo.GetTableType(layer);

                if (!forbiddenTables.Contains(tableType))
                {
                    tableList.Items.Add(layer);
                }
            }
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            var method = advancedColoring.Method;
            var table = advancedColoring.RangeTable;

            // With no method chosen, nothing is saved, but the dialog still returns OK.
            if (method != null)
            {
                var methodWithTable = new LegendCreationMethod(method) { DataTable = table };

                methodWithTable.Save(
                    _conditionList, _strLayer, _selectField, _selectedFieldType,
                    advancedColoring.SubQuery);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelBtn_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The hint label covers the empty combo box, so clicking it opens the list instead.
        /// </summary>
        private void labelSelectTable_Click(object sender, System.EventArgs e)
        {
            tableList.DroppedDown = true;
        }

        private void labelSelectField_Click(object sender, System.EventArgs e)
        {
            selectFieldList.DroppedDown = true;
        }
    }
}
