/*
 * Lets the user maintain two collections handed in by the caller: tenement aliases mapped to table
 * paths, and holder aliases mapped to lists of holder names. Load fills the two drop-down lists
 * from the dictionaries. The new, edit and delete handlers open FormTenementTable or
 * FormDefineHolderAlias, change the dictionary and the list together, then save at once. Tenement
 * aliases go to a text file that is rewritten whole after a ".bak" copy is taken, and holder
 * aliases go row by row into a MapInfo table through the MIConnection. The dictionaries are
 * changed in place, so the caller sees edits through its own references, and every setter must be
 * assigned before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Galrono.Windows.Forms;
using Galrono;

namespace TenementSearch
{
    public partial class FormConfigure : Form
    {
        private MIConnection _mapInfo;

        /// <summary>
        /// Tenement alias shown in comboBoxtenementTables mapped to its table path; the keys are
        /// kept in step with the list items.
        /// </summary>
        private Dictionary<string, string> _AliasTableDictionary;

        /// <summary>
        /// Holder alias mapped to its holder names, which SaveHolderAlias writes in list order into
        /// Company1, Company2 and so on.
        /// </summary>
        private Dictionary<string, List<string>> _HolderAliasDictionary;

        /// <summary>
        /// Handed on to FormDefineHolderAlias, which rejects more selected holders than this.
        /// </summary>
        private int _HolderAliasLimit;

        private string _HolderAliasTableName;

        private string _TenementTableConfigFile;

        public string TenementTableConfigFile
        {
            set { _TenementTableConfigFile = value; }
        }

        /// <summary>
        /// Path prefix; table paths that start with it are saved as bare file names without their
        /// extension.
        /// </summary>
        private string _TenementDir;

        public string TenementDir
        {
            set { _TenementDir = value; }
        }

        public string HolderAliasTableName
        {
            set { _HolderAliasTableName = value; }
        }

        public int HolderAliasLimit
        {
            set { _HolderAliasLimit = value; }
        }

        public Dictionary<string, List<string>> HolderAliasDictionary
        {
            get { return _HolderAliasDictionary; }
            set { _HolderAliasDictionary = value; }
        }

        public Dictionary<string, string> AliasTableDictionary
        {
            get { return _AliasTableDictionary; }
            set { _AliasTableDictionary = value; }
        }

        public MIConnection MapInfo
        {
            set { _mapInfo = value; }
        }

        public FormConfigure()
        {
            InitializeComponent();
        }

        #region Event Handler

        /// <summary>
        /// An empty Alias opens FormTenementTable for a new entry. On OK the pair is added, listed,
        /// selected and saved; Dictionary.Add throws if the alias is already a key.
        /// </summary>
        private void buttonNewTenement_Click(object sender, EventArgs e)
        {
            var newTenementForm = new FormTenementTable();

            newTenementForm.Alias = String.Empty;
            newTenementForm.AliasTableDictionary = _AliasTableDictionary;

            if (newTenementForm.ShowDialog() == DialogResult.OK)
            {
                string alias = newTenementForm.Alias;
                string tableName = newTenementForm.TableName;

                _AliasTableDictionary.Add(alias, tableName);
                // Items.Add returns the new item's index, so the alias is appended and selected in
                // one step.
                comboBoxtenementTables.SelectedIndex = comboBoxtenementTables.Items.Add(alias);

                this.SaveTenementTableAlias();
            }

            // Disposed here because a form shown with ShowDialog is not disposed when it closes.
            newTenementForm.Dispose();
        }

        private void buttonEditTenement_Click(object sender, EventArgs e)
        {
            // With a DropDownList style, Text is the selected alias, or empty when nothing is
            // selected.
            string alias = comboBoxtenementTables.Text;

            if (alias == String.Empty)
            {
                return;
            }

            var editTenementForm = new FormTenementTable();

            editTenementForm.Alias = alias;
            editTenementForm.AliasTableDictionary = _AliasTableDictionary;

            if (editTenementForm.ShowDialog() == DialogResult.OK)
            {
                string newAlias = editTenementForm.Alias;
                string newTableName = editTenementForm.TableName;

                // Nothing is changed or saved unless the alias or the path differs; a changed
                // entry is removed and re-added, so it moves to the end of the list.
                if (newAlias != alias || newTableName != _AliasTableDictionary[alias])
                {
                    comboBoxtenementTables.Items.Remove(comboBoxtenementTables.SelectedItem);
                    comboBoxtenementTables.SelectedIndex = comboBoxtenementTables.Items.Add(newAlias);
                    _AliasTableDictionary.Remove(alias);
                    _AliasTableDictionary.Add(newAlias, newTableName);

                    this.SaveTenementTableAlias();
                }
            }

            editTenementForm.Dispose();
        }

        private void buttonDeleteTenement_Click(object sender, EventArgs e)
        {
            string alias = comboBoxtenementTables.Text;

            if (alias == String.Empty)
            {
                return;
            }

            if (UtilityForm.AlertUser(this, Properties.Resources.DeleteTenementWarning,
                                       MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }

            _AliasTableDictionary.Remove(alias);

            // After a delete the first remaining item is selected, so Text stays valid for the
            // next edit or delete; an emptied list has no selection.
            comboBoxtenementTables.Items.RemoveAt(comboBoxtenementTables.SelectedIndex);
            if (comboBoxtenementTables.Items.Count > 0)
            {
                comboBoxtenementTables.SelectedIndex = 0;
            }

            this.SaveTenementTableAlias();
        }

        /// <summary>
        /// Writes one "table,alias" line per entry in dictionary order. With _TenementDir "D:\Ten\"
        /// and the entry "North" mapped to "D:\Ten\North.TAB", the line is "North,North"; paths
        /// outside the directory are written in full. A name under the directory must contain a
        /// dot, because LastIndexOf returns -1 otherwise and Substring throws.
        /// </summary>
        private bool SaveTenementTableAlias()
        {
            if (File.Exists(_TenementTableConfigFile))
            {
                // The third argument lets each save overwrite the previous backup.
                File.Copy(_TenementTableConfigFile, _TenementTableConfigFile + ".bak", true);
            }
            using (StreamWriter aliasFileWriter = File.CreateText(_TenementTableConfigFile))
            {
                foreach (string key in _AliasTableDictionary.Keys)
                {
                    if (_AliasTableDictionary[key].StartsWith(_TenementDir))
                    {
                        var fi = new FileInfo(_AliasTableDictionary[key]);
                        aliasFileWriter.WriteLine(fi.Name.Substring(0, fi.Name.LastIndexOf('.')) + "," + key);
                    }
                    else
                    {
                        aliasFileWriter.WriteLine(_AliasTableDictionary[key] + "," + key);
                    }
                }

                aliasFileWriter.Close();
            }

            // Returns true whenever it finishes; a failed copy or write ends in an exception
            // instead.
            return true;
        }

        /// <summary>
        /// Selects the first entry of each list when it has any, so the edit and delete buttons act
        /// on an item straight away.
        /// </summary>
        private void FormConfigure_Load(object sender, EventArgs e)
        {
            foreach (string alias in _AliasTableDictionary.Keys)
            {
                comboBoxtenementTables.Items.Add(alias);
            }

            foreach (string alias in _HolderAliasDictionary.Keys)
            {
                comboBoxHolderAlias.Items.Add(alias);
            }

            if (comboBoxtenementTables.Items.Count > 0)
            {
                comboBoxtenementTables.SelectedIndex = 0;
            }

            if (comboBoxHolderAlias.Items.Count > 0)
            {
                comboBoxHolderAlias.SelectedIndex = 0;
            }
        }

        #endregion

        /// <summary>
        /// An empty HolderAlias puts the dialog in new mode. On OK the alias is added, listed and
        /// selected, and the empty original alias makes SaveHolderAlias skip the row delete and
        /// only insert.
        /// </summary>
        private void buttonNewAlias_Click(object sender, EventArgs e)
        {
            var holderAliasForm = new FormDefineHolderAlias();

            holderAliasForm.MapInfo = _mapInfo;
            holderAliasForm.AliasTableDictionary = _AliasTableDictionary;
            holderAliasForm.HolderAlias = String.Empty;
            holderAliasForm.HolderAliasDictionary = _HolderAliasDictionary;
            holderAliasForm.HolderAliasLimit = _HolderAliasLimit;

            if (holderAliasForm.ShowDialog() == DialogResult.OK)
            {
                string alias = holderAliasForm.HolderAlias;
                List<string> holders = holderAliasForm.HolderNameList;

                _HolderAliasDictionary.Add(alias, holders);
                comboBoxHolderAlias.SelectedIndex = comboBoxHolderAlias.Items.Add(alias);

                SaveHolderAlias(String.Empty, alias, holders);
            }

            holderAliasForm.Dispose();
        }

        private void buttonEditAlias_Click(object sender, EventArgs e)
        {
            string alias = comboBoxHolderAlias.Text;

            if (String.IsNullOrEmpty(alias))
            {
                return;
            }

            var holderAliasForm = new FormDefineHolderAlias();

            holderAliasForm.MapInfo = _mapInfo;
            holderAliasForm.AliasTableDictionary = _AliasTableDictionary;
            holderAliasForm.HolderAlias = alias;
            holderAliasForm.HolderAliasDictionary = _HolderAliasDictionary;
            holderAliasForm.HolderAliasLimit = _HolderAliasLimit;

            if (holderAliasForm.ShowDialog() == DialogResult.OK)
            {
                string newAlias = holderAliasForm.HolderAlias;
                List<string> holders = holderAliasForm.HolderNameList;

                // A rename removes the old key and stores the list under the new one. Otherwise
                // the lists are compared by reference, and the dialog builds a new list in its
                // Load, so the returned list always replaces the stored one.
                if (newAlias != alias)
                {
                    comboBoxHolderAlias.Items.Remove(comboBoxHolderAlias.SelectedItem);
                    comboBoxHolderAlias.SelectedIndex = comboBoxHolderAlias.Items.Add(newAlias);

                    _HolderAliasDictionary.Remove(alias);
                    _HolderAliasDictionary[newAlias] = holders;
                }
                else if (_HolderAliasDictionary[alias] != holders)
                {
                    _HolderAliasDictionary[alias] = holders;
                }

                // Runs after every OK, even with no change: the old alias's rows are deleted and a
                // row for the new alias is inserted.
                this.SaveHolderAlias(alias, newAlias, holders);
            }

            holderAliasForm.Dispose();
        }

        private void buttonDeleteAlias_Click(object sender, EventArgs e)
        {
            string alias = comboBoxHolderAlias.Text;

            if (String.IsNullOrEmpty(alias))
            {
                return;
            }

            if (UtilityForm.AlertUser(this, Properties.Resources.DeleteAliasWarning,
                                       MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }

            // No item is selected afterwards. The empty new alias and null list make
            // SaveHolderAlias only delete, save and pack.
            _HolderAliasDictionary.Remove(alias);
            comboBoxHolderAlias.Items.RemoveAt(comboBoxHolderAlias.SelectedIndex);

            this.SaveHolderAlias(alias, String.Empty, null);
        }

        /// <summary>
        /// Doubles each double quote so the value can sit inside a quoted MapBasic literal: Smith
        /// "Jr" becomes Smith ""Jr"". Null is returned as null.
        /// </summary>
        private static string EscapeMapBasicString(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Deletes the rows whose Alias equals originalAlias, inserts one row for newAlias, then
        /// saves and packs the table. With alias North and holders A and B, the fields are "Alias,
        /// Company1, Company2" and the values are "North","A","B", each quoted. NewHolderList must
        /// be non-null whenever newAlias is non-empty.
        /// </summary>
        private bool SaveHolderAlias(string originalAlias, string newAlias, List<string> NewHolderList)
        {
            if (!String.IsNullOrEmpty(originalAlias))
            {
                _mapInfo.DeleteTableRowsWhere(_HolderAliasTableName, "Alias = \"" + EscapeMapBasicString(originalAlias) + "\"");
            }

            if (!String.IsNullOrEmpty(newAlias))
            {
                int holderCount = NewHolderList.Count;
                var fieldNames = new StringBuilder("Alias");
                var fieldValues = new StringBuilder("\"" + EscapeMapBasicString(newAlias));
                for (int i = 1; i <= holderCount; i++)
                {
                    fieldNames.Append(", Company");
                    fieldNames.Append(i);

                    fieldValues.Append("\",\"" + EscapeMapBasicString(NewHolderList[i - 1]));
                }

                string sFieldValues = fieldValues.ToString() + "\"";

                _mapInfo.InsertTableFieldValue(_HolderAliasTableName, fieldNames.ToString(), sFieldValues);
            }

            // Save and pack run on every call, including delete-only calls.
            _mapInfo.SaveTable(_HolderAliasTableName);
            _mapInfo.PackTable(_HolderAliasTableName);

            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
