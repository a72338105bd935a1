/*
 * Dialog that creates or edits one holder alias: a name plus holder names picked from a table
 * field. Choosing a tenement alias resolves its path to a MapInfo table name, opening the table if
 * no name is found, and caches the result. Choosing a field whose name starts with "holder_" fills
 * the unselected side of the ItemSelect control with that field's distinct values. OK validates
 * the input and exposes HolderAlias and HolderNameList to the caller. Closing by either button
 * closes only the tables this dialog opened. MapInfo, both dictionaries and HolderAliasLimit must
 * be set before the dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Galrono;
using Galrono.Windows.Forms;

namespace TenementSearch
{
    public partial class FormDefineHolderAlias : Form
    {
        /// <summary>
        /// Tenement alias mapped to its MapInfo table name and a flag that is true when this dialog
        /// opened the table and must close it.
        /// </summary>
        private Dictionary<string, KeyValuePair<string,bool>> _AliasTableNameDictionary;

        private int _HolderAliasLimit;

        private MIConnection _mapInfo;
        public MIConnection MapInfo
        {
            set { _mapInfo = value; }
        }

        private Dictionary<string, List<string>> _HolderAliasDictionary;
        public Dictionary<string, string> AliasTableDictionary
        {
            set { _AliasTableDictionary = value; }
        }

        private Dictionary<string, string> _AliasTableDictionary;
        public Dictionary<string, List<string>> HolderAliasDictionary
        {
            set { _HolderAliasDictionary = value; }
        }

        /// <summary>
        /// Null or empty on entry means a new alias; after OK it holds the accepted name.
        /// </summary>
        private string _HolderAlias;
        public string HolderAlias
        {
            get { return _HolderAlias; }
            set { _HolderAlias = value; }
        }

        /// <summary>
        /// Created in Load and filled only by a successful OK.
        /// </summary>
        private List<string> _HolderNameList;
        public List<string> HolderNameList
        {
            get { return _HolderNameList; }
        }

        public int HolderAliasLimit
        {
            set { _HolderAliasLimit = value; }
        }

        public FormDefineHolderAlias()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In edit mode the alias must be a key of the holder dictionary; its name and holders are
        /// prefilled on the selected side.
        /// </summary>
        private void FormDefineHolderAlias_Load(object sender, EventArgs e)
        {
            _AliasTableNameDictionary = new Dictionary<string, KeyValuePair<string,bool>>();
            _HolderNameList = new List<string>();

            foreach (string alias in _AliasTableDictionary.Keys)
            {
                comboBoxTable.Items.Add(alias);
            }

            if (!String.IsNullOrEmpty(_HolderAlias))
            {
                textBoxHolderAlias.Text = _HolderAlias;
                itemSelectHolder.SelectedListBox.Items.AddRange(_HolderAliasDictionary[_HolderAlias].ToArray());
            }
        }

        /// <summary>
        /// Setting SelectedIndex to -1 after a failed open raises this event again, and the guard
        /// below makes that call do nothing.
        /// </summary>
        private void comboBoxTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxTable.SelectedIndex > -1)
            {
                comboBoxFields.Items.Clear();
                string tableName;
                // A cached entry avoids a second lookup and a second open of the same table.
                if (_AliasTableNameDictionary.ContainsKey(comboBoxTable.Text))
                {
                    tableName = _AliasTableNameDictionary[comboBoxTable.Text].Key;
                }
                else
                {
                    string tablePath = _AliasTableDictionary[comboBoxTable.Text];
                    tableName = _mapInfo.GetTablePathTableName(tablePath);

                    bool needCloseTable = false;
                    if (String.IsNullOrEmpty(tableName))
                    {
                        tableName = _mapInfo.OpenTable(tablePath);
                        if (String.IsNullOrEmpty(tableName))
                        {
                            UtilityForm.AlertUser(this, String.Format(Properties.Resources.CannotOpenTable_1, tablePath));
                            comboBoxTable.SelectedIndex = -1;
                            return;
                        }
                        // Set only when the table was opened here, so tables that were already
                        // open stay open when the dialog closes.
                        needCloseTable = true;
                    }

                    _AliasTableNameDictionary.Add(comboBoxTable.Text, new KeyValuePair<string, bool>(tableName, needCloseTable));
                }

                string[] fieldNames = _mapInfo.GetTableFieldArray(tableName);
                foreach (string fieldName in fieldNames)
                {
                    // Matches the prefix in any letter case, so both "Holder_Name" and "HOLDER_ID"
                    // are listed.
                    if (fieldName.ToLowerInvariant().StartsWith("holder_"))
                    {
                        comboBoxFields.Items.Add(fieldName);
                    }
                }

                // Exactly one candidate field is selected automatically, which in turn loads its
                // holder values.
                if (comboBoxFields.Items.Count == 1)
                {
                    comboBoxFields.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Only the unselected side is refilled, so holders already chosen from another table or
        /// field stay selected. The table entry must already be cached by
        /// comboBoxTable_SelectedIndexChanged.
        /// </summary>
        private void comboBoxFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxFields.SelectedIndex > -1)
            {
                itemSelectHolder.UnSelectedListBox.Items.Clear();

                string tableName = _AliasTableNameDictionary[comboBoxTable.Text].Key;
                itemSelectHolder.UnSelectedListBox.Items.AddRange(_mapInfo.GetFieldDistinctArray(tableName, comboBoxFields.Text, comboBoxFields.Text));
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Checks run in order: a name is given, at least one holder is selected, the count is
        /// within the limit (with a limit of 5, six holders are refused), and a changed name is not
        /// already used. Keeping the original name skips the uniqueness check.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {

            if (String.IsNullOrEmpty(textBoxHolderAlias.Text))
            {
                UtilityForm.AlertUser(this, Properties.Resources.InputHolderAlias);
                return;
            }

            if (itemSelectHolder.SelectedItems.Length == 0)
            {
                UtilityForm.AlertUser(this, Properties.Resources.SelectHolderName);
                return;
            }

            if (itemSelectHolder.SelectedItems.Length > _HolderAliasLimit)
            {
                UtilityForm.AlertUser(this, String.Format(Properties.Resources.TooManyHolders_1, _HolderAliasLimit));
                return;
            }

            if (_HolderAlias != textBoxHolderAlias.Text)
            {
                if (_HolderAliasDictionary.ContainsKey(textBoxHolderAlias.Text))
                {
                    UtilityForm.AlertUser(this, Properties.Resources.HolderNameAlreadyExist);
                    return;
                }

                _HolderAlias = textBoxHolderAlias.Text;
            }

            // Reached only once per dialog, because passing validation always closes the form.
            foreach (object item in itemSelectHolder.SelectedItems)
            {
                _HolderNameList.Add(item as string);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Quotes each holder and joins them with commas, so holders A and B give "A","B"; an
        /// unknown alias gives an empty string.
        /// </summary>
        private string GetHoldersByAlias(string alias)
        {
            if (_HolderAliasDictionary.ContainsKey(alias))
            {
                var tempList = new List<string>();
                foreach (string holder in _HolderAliasDictionary[alias])
                {
                    tempList.Add("\"" + holder + "\"");
                }

                return String.Join(",", tempList.ToArray());
            }

            return String.Empty;
        }

        /// <summary>
        /// Runs on OK and on Cancel, and closes only the tables whose flag shows this dialog opened
        /// them.
        /// </summary>
        private void FormDefineHolderAlias_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (string tablePath in _AliasTableNameDictionary.Keys)
            {
                KeyValuePair<string,bool> kv = _AliasTableNameDictionary[tablePath];
                if (kv.Value)
                {
                    _mapInfo.CloseTable(_AliasTableNameDictionary[tablePath].Key);
                }
            }
        }
    }
}
