/*
 * Splits one MapInfo table into several output tables, one for each group of values in a chosen
 * field, through a Windows Forms dialog. The user picks a table or the current selection and a
 * split field. The field's distinct values, or its object types when the field is Obj, fill
 * _allUniqueGroupsArray. Either each value becomes its own Group, or the user builds custom Groups
 * in the ItemSelect control. The output path is a template that must contain the group
 * placeholder. On OK, the placeholder is replaced for each group and SaveGroups runs one SELECT
 * query per value through the MIConnection, saving each result as a .tab file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using Galrono.Windows;
using Galrono.Core;

namespace TableSplit
{
    /// <summary>
    /// The class declares no _mapInfo, _errorProvider, _warningProvider, _toolTip, _imageList or
    /// AlertUser, and it is not partial, so all of these come from UtilityForm.
    /// </summary>
    public class TableSplitForm : UtilityForm
    {
        /// <summary>
        /// Full paths of the files that SaveGroups wrote in the last run. SaveGroups clears this
        /// list at its start, and okBtn_Click reads it to offer to open each saved table.
        /// </summary>
        private List<string> _outputTables = new List<string>();
        /// <summary>
        /// Groups to be written on OK. In unique mode this holds one single-value Group per
        /// distinct value. In custom mode it holds whatever AddGroup and RemoveGroup have built,
        /// and it is also the source shown in the selected side of groupSelect.
        /// </summary>
        private List<Group> _groups = new List<Group>();
        /// <summary>
        /// Distinct values of the current split field, or object type names for Obj. It is never
        /// left null after a field change: a null result is replaced by an empty array, so
        /// okBtn_Click can read Length.
        /// </summary>
        private string[] _allUniqueGroupsArray;

        #region // Setup

        /// <summary>
        /// _mapInfo is assigned only after InitializeComponent has built the controls, and
        /// ConnectMapInfo(true) is then called with that connection in place.
        /// </summary>
        public TableSplitForm()
        {
            InitializeComponent();
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

		/// <summary>
		/// This is the usual designer Dispose. The components container is released only on an
		/// explicit dispose, and the base class runs in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #endregion

        /// <summary>
        /// Wired to the Validating events of both splitFieldList and outputFileEdit. IsValid is
        /// called first to refresh every error mark. The overwrite warning is shown only when the
        /// output path has no error. The existence check uses the template with the placeholder
        /// removed, so for a template of roads_ plus the placeholder plus .tab, the file checked is
        /// roads_.tab. e.Cancel is never set, so focus is never held.
        /// </summary>
        private void TableSplitForm_Validating(object sender, CancelEventArgs e)
        {
            IsValid();

            if (_errorProvider.GetError(fileSelectBtn) == "")
            {
                if (System.IO.File.Exists(outputFileEdit.Text.Replace(Resource.GROUP_Placeholder, "")))
                {
                    _warningProvider.SetError(fileSelectBtn, Resource.OverwriteWarning);
                }
                else
                {
                    _warningProvider.SetError(fileSelectBtn, "");
                }
            }
            else
            {
                _warningProvider.SetError(fileSelectBtn, "");
            }
        }

        /// <summary>
        /// Sets or clears one error mark per input and returns false if any input fails. An empty
        /// string clears a mark.
        /// </summary>
        private bool IsValid()
        {
            bool valid = true;

            // tableList
            if (tableList.Text.Length < 1)
            {
                _errorProvider.SetError(tableList, Resource.NoTableWarning);
                valid = false;
            }
            else
            {
                _errorProvider.SetError(tableList, "");
            }

            // comboField
            if (splitFieldList.Text.Length < 1)
            {
                _errorProvider.SetError(splitFieldList, Resource.NoSplitFieldWarning);
                valid = false;
            }
            else
            {
                _errorProvider.SetError(splitFieldList, "");
            }

            // fileSelectBtn
            if (outputFileEdit.Text.Length < 1)
            {
                _errorProvider.SetError(fileSelectBtn, Resource.NoOutputFileWarning);
                valid = false;
            }
            else if (outputFileEdit.Text.IndexOf(Resource.GROUP_Placeholder) < 0)
            {
                _errorProvider.SetError(fileSelectBtn, Resource.GroupMustAppearWarning);
                valid = false;
            }
            else
            {
                _errorProvider.SetError(fileSelectBtn, "");
            }

            return valid;
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        #region // Control Events

        /// <summary>
        /// Reloads the table list each time the form is activated, so tables opened or closed
        /// elsewhere show up. The two calls differ only in the trailing false argument, which is
        /// passed when no table has been chosen yet.
        /// </summary>
        private void TableSplitForm_Activated(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(_strTable)) // changed to fix *Selection* reloading behavior
            {
                InterfaceHelpers.LoadTablesIntoList(_mapInfo, tableList, tableList.Items, 
                         false, false, _strTable, true, false);
            }
            else
            {
                InterfaceHelpers.LoadTablesIntoList(_mapInfo, tableList, tableList.Items, 
                    false, false, _strTable, true);
            }

            // With no tables open, every dependent control and cached value is reset. _strTable is
            // also emptied, so the next selection is not skipped by the same-table check in
            // tableList_SelectedIndexChanged.
            if (tableList.Items.Count == 0)
            {
                tableList.SelectedIndex = -1;
                splitFieldList.Items.Clear();
                splitFieldList.SelectedIndex = -1;
                _allUniqueGroupsArray = new string[0];
                groupSelect.UnSelectedItems = _allUniqueGroupsArray;
                groupSelect.SelectedItems = new object[0];
                _strTable = string.Empty;
                labelSelectField.Visible = true;
                labelSelectTable.Visible = true;
            }
        }

        private void tableList_SelectedIndexChanged(object sender, EventArgs e)
        {
            string strTable = tableList.Text;

            if(String.IsNullOrEmpty(strTable))
            {
                labelSelectTable.Visible = true;
            }
            else
            {
                labelSelectTable.Visible = false;
            }
            // The selection entry is resolved to its current name before the comparison, so
            // _strTable always holds a real table name.
            if (strTable == "* Selection *")
            {
                strTable = _mapInfo.GetSelectionName();
            }
            // Selecting the same table again returns before anything is reset. This keeps the
            // chosen field, the groups and any output path the user edited.
            if (_strTable == strTable)
            {
                return;
            }
            _strTable = strTable;
            _toolTip.SetToolTip(tableList, String.Format(Resource.RecordCountTooltip_0, _mapInfo.GetTableRowCount(strTable)));
            // Clearing the items first resets SelectedIndex to -1. LoadTableFieldsIntoList then
            // sees no previous selection, falls back to the default of -1 and leaves no field
            // selected, so the prompt label is shown.
            splitFieldList.Items.Clear();
            LoadTableFieldsIntoList(_mapInfo, strTable, splitFieldList, splitFieldList.Items, -1);
            labelSelectField.Visible = true;

            string strPath = _mapInfo.GetTablePath(strTable);
            // A table with no file path, such as a query, gets a pseudo path instead, lowercased,
            // so that SetOutputName can still build a template from it.
            if (strPath.Length < 1)
            {
                strPath = _mapInfo.GetQueryPseudoPath(strTable).ToLower();
            }
            SetOutputName(strPath);
        }

        /// <summary>
        /// Fills items with the table's fields and returns the field count, which is 0 if there are
        /// none. Items are cleared in every case. The previous index is kept if it is still in
        /// range. Example: the old index was 5 and the new table has 3 fields with a default of 0,
        /// so index 0 is selected. With a previous index of -1 and a default of -1, nothing is
        /// selected.
        /// </summary>
        public static int LoadTableFieldsIntoList(MIConnection mapInfo, string strTable, ListControl listCtrl, System.Collections.IList items, 
            int nDefaultSelection)
        {
            int oldSelectedIndex, nColumns;
            string[] stringArr;

            // Read before items.Clear below, because clearing resets the control's SelectedIndex.
            oldSelectedIndex = listCtrl.SelectedIndex;

            if (strTable == "* Selection *")
            {
                strTable = mapInfo.GetSelectionBaseTable();
            }

            stringArr = mapInfo.GetTableFieldArray(strTable, true);

            //Maintain previous selected item? Use index.
            if (oldSelectedIndex < 0)
            {
                oldSelectedIndex = nDefaultSelection;
            }

            items.Clear();
            if ((nColumns = stringArr.Length) > 0)
            {
                for (int counter = 0; counter < nColumns; counter++)
                {
                    items.Add(stringArr[counter]);
                }

                if (oldSelectedIndex >= 0 && oldSelectedIndex < items.Count)
                {
                    listCtrl.SelectedIndex = oldSelectedIndex;
                }
                else if (items.Count > 0 && nDefaultSelection >= 0 && nDefaultSelection < items.Count)
                {
                    listCtrl.SelectedIndex = nDefaultSelection;
                }
            }

            return stringArr.Length;
        }

        /// <summary>
        /// A path that already holds the placeholder is used as is. Otherwise the placeholder is
        /// appended to the file name and the extension is forced to .tab. Example:
        /// C:\data\roads.tab becomes C:\data\roads_ plus the placeholder plus .tab, in the same
        /// folder.
        /// </summary>
        private void SetOutputName(string path)
        {
            string strFilename;
            if(path.IndexOf(Resource.GROUP_Placeholder) >= 0)
            {
                strFilename = path;
            }
            else
            {
                strFilename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), string.Format("{0}_{1}.tab",
                    System.IO.Path.GetFileNameWithoutExtension(path), Resource.GROUP_Placeholder));
            }
            outputFileEdit.Text = strFilename;
            // WinForms limits SelectionStart to the text length, so this puts the caret at the end
            // of any path up to 999 characters, where the group part is.
            outputFileEdit.SelectionStart = 999;

            // Runs the Validating handlers, so the error marks and the overwrite warning reflect
            // the new name at once.
            ValidateChildren();
        }

        /// <summary>
        /// The dialog opens on the current template. The chosen file then goes through
        /// SetOutputName, so a plain name gets the placeholder added.
        /// </summary>
        private void fileSelectBtn_Click(object sender, EventArgs e)
        {
            saveFileDialog.FileName = outputFileEdit.Text;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                SetOutputName(saveFileDialog.FileName);
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601059");
        }

        /// <summary>
        /// The steps run in this order: validate; build _groups for unique mode; confirm a large
        /// group count; reject zero groups; list the files that would be overwritten; save; then
        /// offer to open the results. Returning at any step before SaveGroups leaves no files
        /// written.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            int totalGroupsSelected;
            bool customGrouping = radioButtonCustom.Checked; // otherwise, unique grouping

            if (!IsValid())
            {
                return;
            }

            if (customGrouping)
            {
                totalGroupsSelected = _groups.Count;
            }
            else
            {
                // Unique mode rebuilds _groups from every distinct value. Each value becomes a
                // Group whose Groups is null, so SaveGroups builds one simple query per value.
                totalGroupsSelected = _allUniqueGroupsArray.Length;
                _groups.Clear();
                foreach (string str in _allUniqueGroupsArray)
                {
                    _groups.Add(new Group(str));
                }
            }
            // More than 30 groups needs a Yes from the user. This check runs before the zero
            // check, which cannot trigger it.
            if (totalGroupsSelected > 30 && AlertUser(String.Format(Resource.WarningLotsOfGroups_0, totalGroupsSelected), MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            if (totalGroupsSelected == 0)
            {
                AlertUser(String.Format(Resource.ErrorNoGroupSelected));
                return;
            }
            
            int nOverwrite = 0, nIndexOf;
            string strGroupName, strFilename;
            // Each of these characters is replaced by an underscore. The name derivation below
            // mirrors SaveGroups step for step, so the overwrite list names the same files that
            // will be written.
            char[] badCharacters = new char[] { '/', '\\', ':' }; // invalid file characters
            string strPath = outputFileEdit.Text;

            StringBuilder warning = new StringBuilder();
            warning.AppendFormat(Resource.WarningOverwrite);
            
            for (int i = 0; i < _groups.Count; i++)
            {
                strGroupName = _groups[i].Name;
                // Each pass replaces every copy of the first bad character found. Example: A/B:C
                // becomes A_B:C and then A_B_C, and the loop ends when none remain. An empty or
                // null name becomes Null.
                while ((nIndexOf = strGroupName.IndexOfAny(badCharacters)) >= 0)
                {
                    strGroupName = strGroupName.Replace(strGroupName[nIndexOf].ToString(), "_");
                }
                if (String.IsNullOrEmpty(strGroupName))
                {
                    strGroupName = "Null";
                }
                strFilename = strPath.Replace(Resource.GROUP_Placeholder, strGroupName);

                strFilename = _mapInfo.ValidFilename(strFilename);
                if (System.IO.File.Exists(strFilename))
                {
                    nOverwrite++;
                    warning.AppendFormat("\n{0}", System.IO.Path.GetFileName(strFilename));
                }
            }

            // The whole list of existing files is shown at once. Cancel stops the run before any
            // file is written.
            if (nOverwrite > 0)
            {
                if (AlertUser(warning.ToString(), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return;
                }
            }

            string strTable;
            if (tableList.Text == "* Selection *")
            {
                strTable = _mapInfo.GetSelectionName();
            }
            else
            {
                strTable = tableList.Text;
            }
            int nOutputTables = SaveGroups(strTable, _groups, splitFieldList.Text,
                outputFileEdit.Text);

            // Each saved file is opened again, and a browser is shown only when OpenTable returns
            // a non-empty alias.
            if (AlertUser(String.Format(Resource.TablesSaved_0, nOutputTables), MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                string strLastOpen;
                foreach (string strOutputTable in _outputTables)
                {
                    strLastOpen = _mapInfo.OpenTable(strOutputTable);
                    if(strLastOpen.Length > 0)
                    {
                        _mapInfo.NewBrowser(strLastOpen);
                    }
                }
            }
            
            // clear map groups that were used once
            if (!customGrouping)
            {
                _groups.Clear();
            }
            
        }

        /// <summary>
        /// Doubles each embedded double quote so a value can sit inside a double-quoted string
        /// literal in the query. Example: ab"c becomes ab""c. A null value is returned as null.
        /// </summary>
        private static string QuoteValue(string value)
        {
            return value == null ? value : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Writes one .tab file per group and returns how many were saved. Every query result goes
        /// into the temporary table _GroupQuery, which is closed before each group and once more at
        /// the end. A failed group is reported through AlertUser and skipped, and the loop goes on.
        /// The field type is found once, and it picks the form of the WHERE clause.
        /// </summary>
        private int SaveGroups(string strTable, List<Group> groups, string strGroupField, 
            string strBaseFileaname)
        {
            int nSavedTables = 0, nIndexOf;
            bool bCreatedTableSuccessfully;
            string strFilename, strWhereString, strTempTable, strGroupName;
            string strInitSplitTable = "_GroupQuery";
            char[] badCharacters = new char[] { '/', '\\', ':' }; // invalid file characters
            bool isNumericField, isBooleanField, isObjectField;

            progressBar.Visible = true;
            // OK is disabled for the whole run because Application.DoEvents below processes
            // clicks. Without this, a second click could start a second run inside the first.
            okBtn.Enabled = false;
            progressBar.Minimum = 0;
            _outputTables.Clear();
            // Callers return before this point when there are no groups, so the maximum is at
            // least 0. One group gives a range of 0 to 0.
            progressBar.Maximum = groups.Count-1;
            isNumericField = _mapInfo.IsNumericColumn(strTable, strGroupField);
            // A field counts as boolean only if it is numeric and of the Logical column type.
            // Boolean values are then matched against 1 or 0, not against their text.
            isBooleanField = 
                (isNumericField && _mapInfo.GetTableFieldType(strTable, strGroupField) == ColumnType.Logical) ? 
                true : false;

            if (strGroupField == "Obj")
            {
                isObjectField = true;
            }
            else
            {
                isObjectField = false;
            }

            for (int groupIndex = 0; groupIndex < groups.Count; groupIndex++)
            {
                // update progress bar
                bCreatedTableSuccessfully = false;
                Application.DoEvents();
                progressBar.Value = groupIndex;
                
                // create filename and strategically order where clause based on probability
                strGroupName = groups[groupIndex].Name;
                while ((nIndexOf = strGroupName.IndexOfAny(badCharacters)) >= 0)
                {
                    strGroupName = strGroupName.Replace(strGroupName[nIndexOf].ToString(), "_");
                }
                if(String.IsNullOrEmpty(strGroupName))
                {
                    strGroupName = "Null";
                }

                strFilename = strBaseFileaname.Replace(Resource.GROUP_Placeholder, strGroupName);
                strFilename = _mapInfo.ValidFilename(strFilename);
                // The temporary query table is closed before its name is reused, so each group's
                // query starts fresh.
                _mapInfo.CloseTable(strInitSplitTable);


                // A null Groups marks a single-value group, whose value is its Name. A non-null
                // Groups holds the member values, even when there is only one.
                if (groups[groupIndex].Groups == null)
                {
                    // create one specific sql text
                    if (isBooleanField)
                    {
                        // Only T, True and TRUE map to 1. Any other text, such as F or False, maps
                        // to 0.
                        if (groups[groupIndex].Name == "T" || groups[groupIndex].Name == "True" || groups[groupIndex].Name == "TRUE")
                        {
                            strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE {1} = 1",
                                        strTable, strGroupField);
                        }
                        else
                        {
                            strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE {1} = 0",
                                        strTable, strGroupField);
                        }
                    }
                    else if (isObjectField)
                    {
                        // Obj values are object type names, so the object column is compared
                        // through Str$ as text.
                        strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE Str$({1}) = \"{2}\"",
                                        strTable, strGroupField, QuoteValue(groups[groupIndex].Name));
                    }
                    else if (isNumericField)
                    {
                        strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE {1} = {2}",
                                        strTable, strGroupField, groups[groupIndex].Name);
                    }
                    else
                    {
                        strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE {1} = \"{2}\"",
                            strTable, strGroupField, QuoteValue(groups[groupIndex].Name));
                    }

                    _mapInfo.CreateTableQuery(strWhereString, strInitSplitTable);

                    if (_mapInfo.GetTableOpen(strInitSplitTable))
                    {
                        // CloseTabFile is called on the target before SaveTableAs writes to it.
                        // Only a query that opened as a table leads to a save and a success mark.
                        _mapInfo.CloseTabFile(strFilename);
                        if (_mapInfo.SaveTableAs(strInitSplitTable, strFilename, true, strTable))
                        {
                            bCreatedTableSuccessfully = true;
                            _outputTables.Add(strFilename);
                        }
                    }

                }
                else
                {
                    // create more complex sql text
                    string strMultiTable = "";
                    // The first value's result is saved as the new file and opened under the alias
                    // strMultiTable. Each later value's result is inserted into that table and
                    // saved. Example: a group of A, B and C gives one file holding the rows for A,
                    // then B, then C.
                    for (int j = 0; j < groups[groupIndex].Groups.Count; j++)
                    {
                        if (isBooleanField)
                        {
                            if (groups[groupIndex].Groups[j] == "T" || groups[groupIndex].Groups[j] == "True" || groups[groupIndex].Groups[j] == "TRUE")
                            {
                                strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE {1} = 1",
                                            strTable, strGroupField);
                            }
                            else
                            {
                                strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE {1} = 0",
                                            strTable, strGroupField);
                            }
                        }
                        else if (isObjectField)
                        {
                            strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE Str$({1}) = \"{2}\"",
                                            strTable, strGroupField, QuoteValue(groups[groupIndex].Groups[j]));
                        }
                        else if (isNumericField)
                        {
                            strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE {1} = {2}",
                                            strTable, strGroupField, Statistics.ToDouble(groups[groupIndex].Groups[j]));
                        }
                        else
                        {
                            strWhereString = String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0} WHERE {1} = \"{2}\"",
                                strTable, strGroupField, QuoteValue(groups[groupIndex].Groups[j]));
                        }

                        _mapInfo.CreateTableQuery(strWhereString, strInitSplitTable);
                                    
                        // save table
                        if (j == 0)
                        {
                            if (_mapInfo.GetTableOpen(strInitSplitTable))
                            {
                                _mapInfo.CloseTabFile(strFilename);
                                if (_mapInfo.SaveTableAs(strInitSplitTable, strFilename, true, strTable))
                                {
                                    bCreatedTableSuccessfully = true;
                                    _outputTables.Add(strFilename);
                                    strMultiTable = _mapInfo.OpenTable(strFilename);
                                }
                            }
                        }
                        else
                        {
                            _mapInfo.InsertTableQuery(strMultiTable, 
                                String.Format(MIConnection.US_CULTURE, "SELECT * FROM {0}", strInitSplitTable));
                            _mapInfo.SaveTable(strMultiTable);
                        }
                    }
                    // The combined table is closed once all of its values have been added.
                    _mapInfo.CloseTable(strMultiTable);
                }

                // report if table or topics cannot be created
                if (bCreatedTableSuccessfully == false)
                {
                    AlertUser(String.Format(Resource.ErrorSavingGroupFile_0_1, strFilename, _mapInfo.LastErrorDescription()));
                }
                else
                {
                    nSavedTables++;
                    _mapInfo.OpenTable(strFilename); // open workspace table to trick MapInfo or something
                }
                _mapInfo.CloseTabFile(strFilename);	// close file to add data and reduce file lock
            }
            _mapInfo.CloseTable(strInitSplitTable);
            progressBar.Visible = false;
            okBtn.Enabled = true;

            return nSavedTables;
        }

        /// <summary>
        /// Rebuilds the group candidates each time the split field changes, and throws away any
        /// custom groups, since _groups is cleared.
        /// </summary>
        private void splitFieldList_SelectedIndexChanged(object sender, EventArgs e)
        {
            string strGroupField = splitFieldList.Text;

            if(String.IsNullOrEmpty(strGroupField))
            {
                labelSelectField.Visible = true;
            }
            else
            {
                labelSelectField.Visible = false;
            }

            if (strGroupField == "Obj")
            {
                // objCount is indexed by ObjectType. Each type with a non-zero count adds its
                // MapInfo name once, so Obj groups are the object kinds present in the table.
                int[] objCount;
                if (tableList.Text == "* Selection *")
                {
                    _mapInfo.GetTableObjectCount(_mapInfo.GetSelectionName(), out objCount);
                }
                else
                {
                    _mapInfo.GetTableObjectCount(tableList.Text, out objCount);
                }

                List<string> uniqueObjects = new List<string>();

                for (int i = 0; i < objCount.Length; i++)
                {
                    if (objCount[i] > 0)
                    {
                        uniqueObjects.Add(MIConnection.ObjectTypeToMapInfoString((ObjectType)i));
                    }
                }
                
                _allUniqueGroupsArray = uniqueObjects.ToArray();
            }
            else if (tableList.Text == "* Selection *")
            {
                _allUniqueGroupsArray = _mapInfo.GetFieldDistinctArray(_mapInfo.GetSelectionName(),
                        strGroupField, strGroupField);
            }
            else
            {
                _allUniqueGroupsArray = _mapInfo.GetFieldDistinctArray(tableList.Text,
                        strGroupField, strGroupField);
            }

            // A null distinct-value result is shown as an error in the count label and then
            // replaced by an empty array.
            if (_allUniqueGroupsArray != null)
            {
                _totalUniqueGroups = _allUniqueGroupsArray.Length;
                groupCountLabel.Text = String.Format(Resource.GroupCount_0, _allUniqueGroupsArray.Length);
            }
            else
            {
                groupCountLabel.Text = Resource.ErrorUniqueGroups;
            }
            _groups.Clear();

            if (_allUniqueGroupsArray == null)
            {
                _allUniqueGroupsArray = new string[0];
            }
            // Custom mode starts with every value unselected and no groups. Unique mode shows
            // every value already selected as its own group.
            if (radioButtonCustom.Checked)
            {
                groupSelect.UnSelectedItems = _allUniqueGroupsArray;
                groupSelect.SelectedItems = _groups.ToArray();
            }
            else
            {
                // Radio button unique
                CreateAutoGroups();
            }
            IsValid();
            
        }


        #endregion

        #region Groups

        /// <summary>
        /// Turns each distinct value into a single-value Group, puts them all on the selected side
        /// and empties the unselected side. Nothing happens if either collection is null.
        /// </summary>
        private void CreateAutoGroups()
        {
            if (_allUniqueGroupsArray != null && _groups != null)
            {
                _groups.Clear();
                foreach (string str in _allUniqueGroupsArray)
                {
                    _groups.Add(new Group(str));

                }
                groupSelect.UnSelectedItems = new string[0];
                groupSelect.SelectedItems = _groups.ToArray();
            }
        }
        
        private void radioButtonCustom_CheckedChanged(object sender, EventArgs e)
        {
            // The group picker can be used only in custom mode. Its contents still follow
            // CreateAutoGroups in unique mode.
            groupSelect.Enabled = radioButtonCustom.Checked;
        }

        /// <summary>
        /// Double-clicking a chosen group opens its properties. After OK, Sorted is turned off and
        /// on again so the list sorts again under the edited name.
        /// </summary>
        private void groupSelect_ItemSelected_DoubleClick(object sender, AddingNewEventArgs e)
        {
            Group group = e.NewObject as Group;
            if (group != null)
            {
                if (group.ShowProperties())
                {
                    groupSelect.SelectedListBox.Sorted = false;
                    groupSelect.SelectedListBox.Sorted = true;
                }
            }
        }

        /// <summary>
        /// The control's own move is cancelled, and AddGroup moves the items and updates _groups,
        /// so the list and _groups stay matched.
        /// </summary>
        private void groupSelect_ItemSelected(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            AddGroup();
        }

        /// <summary>
        /// The default move is cancelled here too. RemoveGroup takes the groups out of _groups and
        /// puts their values back.
        /// </summary>
        private void groupSelect_ItemUnSelected(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            RemoveGroup();
        }

        private void groupSelect_ItemUnSelected_DoubleClick(object sender, AddingNewEventArgs e)
        {
            AddGroup();
        }

        #endregion

        /// <summary>
        /// Moves the highlighted unselected values into _groups. The items are copied first,
        /// because the unselected list is changed at the end. A double-click with several values
        /// makes one group per value. Any other add makes one group holding all the values, named
        /// from the first one. Example: A, B and C added together give a single group of 3 values,
        /// named by formatting A through FileGroupOutput_0.
        /// </summary>
        private void AddGroup()
        {
            if (groupSelect.UnSelected_SelectedItems.Count < 1)
            {
                return;
            }
            int numItems = groupSelect.UnSelected_SelectedItems.Count;
            Group group = null;

            object[] groupItems = new object[groupSelect.UnSelected_SelectedItems.Count];
            groupSelect.UnSelected_SelectedItems.CopyTo(groupItems, 0);

            // Each group gets a one-element Groups list rather than null. It still counts as one
            // value in ToString and in RemoveGroup.
            if (numItems > 1 && groupSelect.LastOperation == ItemSelect.Operation.DoubleClickUnSelect)
            {
                foreach (string groupItem in groupItems)
                {
                    group = new Group();
                    group.Name = _mapInfo.ValidFilename(groupItem);
                    group.Groups.Add(groupItem);

                    _groups.Add(group);
                }
            }
            else
            {
                foreach (string groupItem in groupItems)
                {
                    if (group == null)
                    {
                        group = new Group();
                        if (numItems > 1)
                        {
                            group.Name = _mapInfo.ValidFilename(String.Format(Resource.FileGroupOutput_0, groupItem));
                        }
                        else
                        {
                            group.Name = _mapInfo.ValidFilename(groupItem);
                        }
                    }
                    group.Groups.Add(groupItem);
                }

                // A group of several values needs OK in its properties dialog. On cancel the
                // highlight is cleared and nothing is added.
                if (group.Groups.Count > 1 && group.ShowProperties() == false)
                {
                    groupSelect.UnSelected_SelectedItems.Clear();
                    return;
                }

                _groups.Add(group);
            }

            // add selected groups
            groupSelect.SelectedListBox.BeginUpdate();
            // The whole selected side is rebuilt from _groups, so it always matches the list that
            // okBtn_Click saves.
            groupSelect.SelectedItems = _groups.ToArray();
            groupSelect.SelectedListBox.EndUpdate();

            // remove unselected group
            groupSelect.UnSelectedListBox.BeginUpdate();
            foreach (string groupItem in groupItems)
                groupSelect.UnSelectedListBox.Items.Remove(groupItem);
            groupSelect.UnSelectedListBox.EndUpdate();
        }

        /// <summary>
        /// Returns the values of each highlighted group to the unselected side. A multi-value group
        /// returns all its members, and a single-value group returns its Name.
        /// </summary>
        private void RemoveGroup()
        {
            if (groupSelect.Selected_SelectedItems.Count < 1)
            {
                return;
            }
            List<string> returnedValues = new List<string>();
            
            foreach (Group group in groupSelect.Selected_SelectedItems)
            {
                if (group.Groups != null)
                {
                    // multiple groups
                    returnedValues.AddRange(group.Groups);
                }
                else
                {
                    // single group
                    returnedValues.Add(group.Name);
                }
                _groups.Remove(group);
            }
            
            groupSelect.SelectedItems = _groups.ToArray();
            groupSelect.UnSelectedListBox.Items.AddRange(returnedValues.ToArray());
        }

        private void TableSplitForm_Load(object sender, EventArgs e)
        {
            // The selected list is sorted from load onward. The double-click handler relies on
            // this when it resorts.
            groupSelect.SelectedListBox.Sorted = true;
        }

        private void radioButtonUnique_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when the button is checked and when it is cleared. So
            // switching to custom mode also resets the groups to one per value.
            CreateAutoGroups();
        }

        private void labelSelectTable_Click(object sender, EventArgs e)
        {
            // The prompt label sits over the empty combo. Clicking it opens the drop-down, just as
            // clicking the combo would.
            tableList.DroppedDown = true;
        }

        private void labelSelectField_Click(object sender, EventArgs e)
        {
            splitFieldList.DroppedDown = true;
        }

        /// <summary>
        /// One output group. Name is used for the file name and the display. Groups holds the
        /// member values, or is null when the group is the single value in Name.
        /// </summary>
        public class Group
        {
            public string Name;
            public List<string> Groups;

            /// <summary>
            /// Custom groups start with an empty, non-null list, so values can be added straight
            /// away.
            /// </summary>
            public Group()
            {
                Groups = new List<string>();
            }

            /// <summary>
            /// Create group where name is a single item
            /// </summary>
            /// <param name="singleItemOnly"></param>
            public Group(string singleItemOnly)
            {
                // Groups is left null. SaveGroups, RemoveGroup and ToString take null to mean the
                // one value in Name.
                Name = singleItemOnly;
            }

            /// <summary>
            /// Opens GroupPropertiesForm on this same instance and returns true only when the
            /// dialog ends with OK.
            /// </summary>
            public bool ShowProperties()
            {
                GroupPropertiesForm properties = new GroupPropertiesForm();
                properties.Group = this;
                if (properties.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return true;
                }
                return false;
            }

            public override string ToString()
            {
                // Null Groups and one-element Groups both use the single-group format with a count
                // of 1. Two or more values use the multi-group format with their count.
                if (Groups == null)
                {
                    return String.Format(Resource.ItemSingleGroupString_0_1, Name, 1);
                }
                else if (Groups.Count == 1)
                {
                    return String.Format(Resource.ItemSingleGroupString_0_1, Name, Groups.Count);
                }
                else
                {
                    return String.Format(Resource.ItemMultiGroupString_0_1, Name, Groups.Count);
                }
            }


        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TableSplitForm));
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SetupGroupBox = new System.Windows.Forms.GroupBox();
            this.labelSelectField = new System.Windows.Forms.Label();
            this.labelSelectTable = new System.Windows.Forms.Label();
            this.groupCountLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.splitFieldList = new System.Windows.Forms.ComboBox();
            this.tableList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.outputFileEdit = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.fileSelectBtn = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.radioButtonUnique = new System.Windows.Forms.RadioButton();
            this.groupSelect = new Galrono.Windows.Forms.ItemSelect();
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.SetupGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // okBtn
            // 
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.Name = "okBtn";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // SetupGroupBox
            // 
            resources.ApplyResources(this.SetupGroupBox, "SetupGroupBox");
            this.SetupGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.SetupGroupBox.Controls.Add(this.labelSelectField);
            this.SetupGroupBox.Controls.Add(this.labelSelectTable);
            this.SetupGroupBox.Controls.Add(this.groupCountLabel);
            this.SetupGroupBox.Controls.Add(this.label2);
            this.SetupGroupBox.Controls.Add(this.splitFieldList);
            this.SetupGroupBox.Controls.Add(this.tableList);
            this.SetupGroupBox.Controls.Add(this.label1);
            this.SetupGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.SetupGroupBox.Name = "SetupGroupBox";
            this.SetupGroupBox.TabStop = false;
            // 
            // labelSelectField
            // 
            resources.ApplyResources(this.labelSelectField, "labelSelectField");
            this.labelSelectField.BackColor = System.Drawing.SystemColors.Window;
            this.labelSelectField.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.labelSelectField.Name = "labelSelectField";
            this.labelSelectField.Click += new System.EventHandler(this.labelSelectField_Click);
            // 
            // labelSelectTable
            // 
            resources.ApplyResources(this.labelSelectTable, "labelSelectTable");
            this.labelSelectTable.BackColor = System.Drawing.SystemColors.Window;
            this.labelSelectTable.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.labelSelectTable.Name = "labelSelectTable";
            this.labelSelectTable.Click += new System.EventHandler(this.labelSelectTable_Click);
            // 
            // groupCountLabel
            // 
            resources.ApplyResources(this.groupCountLabel, "groupCountLabel");
            this.groupCountLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupCountLabel.Name = "groupCountLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // splitFieldList
            // 
            resources.ApplyResources(this.splitFieldList, "splitFieldList");
            this.splitFieldList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.splitFieldList.Name = "splitFieldList";
            this.splitFieldList.Validating += new System.ComponentModel.CancelEventHandler(this.TableSplitForm_Validating);
            this.splitFieldList.SelectedIndexChanged += new System.EventHandler(this.splitFieldList_SelectedIndexChanged);
            // 
            // tableList
            // 
            resources.ApplyResources(this.tableList, "tableList");
            this.tableList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tableList.Name = "tableList";
            this.tableList.Sorted = true;
            this.tableList.SelectedIndexChanged += new System.EventHandler(this.tableList_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.outputFileEdit);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.fileSelectBtn);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Name = "label3";
            // 
            // outputFileEdit
            // 
            resources.ApplyResources(this.outputFileEdit, "outputFileEdit");
            this.outputFileEdit.Name = "outputFileEdit";
            this.outputFileEdit.Validating += new System.ComponentModel.CancelEventHandler(this.TableSplitForm_Validating);
            // 
            // label6
            // 
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // fileSelectBtn
            // 
            resources.ApplyResources(this.fileSelectBtn, "fileSelectBtn");
            this.fileSelectBtn.ImageList = this._imageList;
            this.fileSelectBtn.Name = "fileSelectBtn";
            this.fileSelectBtn.Click += new System.EventHandler(this.fileSelectBtn_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "tab";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.radioButtonCustom);
            this.groupBox2.Controls.Add(this.radioButtonUnique);
            this.groupBox2.Controls.Add(this.groupSelect);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // radioButtonCustom
            // 
            resources.ApplyResources(this.radioButtonCustom, "radioButtonCustom");
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            this.radioButtonCustom.CheckedChanged += new System.EventHandler(this.radioButtonCustom_CheckedChanged);
            // 
            // radioButtonUnique
            // 
            resources.ApplyResources(this.radioButtonUnique, "radioButtonUnique");
            this.radioButtonUnique.Checked = true;
            this.radioButtonUnique.Name = "radioButtonUnique";
            this.radioButtonUnique.TabStop = true;
            this.radioButtonUnique.UseVisualStyleBackColor = true;
            this.radioButtonUnique.CheckedChanged += new System.EventHandler(this.radioButtonUnique_CheckedChanged);
            // 
            // groupSelect
            // 
            resources.ApplyResources(this.groupSelect, "groupSelect");
            this.groupSelect.ItemDisplayMember = "";
            this.groupSelect.Name = "groupSelect";
            this.groupSelect.Selected_SelectedItem = null;
            this.groupSelect.SelectedItems = new object[0];
            this.groupSelect.UnSelected_SelectedItem = null;
            this.groupSelect.UnSelectedItems = new object[0];
            this.groupSelect.ItemUnSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.groupSelect_ItemUnSelected_DoubleClick);
            this.groupSelect.ItemUnSelected += new System.ComponentModel.CancelEventHandler(this.groupSelect_ItemUnSelected);
            this.groupSelect.ItemSelected += new System.ComponentModel.CancelEventHandler(this.groupSelect_ItemSelected);
            this.groupSelect.ItemSelected_DoubleClick += new System.ComponentModel.AddingNewEventHandler(this.groupSelect_ItemSelected_DoubleClick);
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Galrono;
            resources.ApplyResources(this.brandedTitleBar, "brandedTitleBar");
            this.brandedTitleBar.Image = Resource.Split;
            this.brandedTitleBar.ImageWidth = 47;
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.helpBtn_Click);
            // 
            // TableSplitForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.SetupGroupBox);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Name = "TableSplitForm";
            this.Load += new System.EventHandler(this.TableSplitForm_Load);
            this.Activated += new System.EventHandler(this.TableSplitForm_Activated);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.SetupGroupBox.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox SetupGroupBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox outputFileEdit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button fileSelectBtn;
        private System.Windows.Forms.ComboBox tableList;
        private System.Windows.Forms.ComboBox splitFieldList;
        /// <summary>
        /// Name of the table last resolved in tableList_SelectedIndexChanged, with the selection
        /// entry turned into its current name. Emptied when no tables are open.
        /// </summary>
        private string _strTable;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private Label groupCountLabel;
        private Label label4;
        private int _totalUniqueGroups;
        private Label label3;
        private GroupBox groupBox2;
        private ItemSelect groupSelect;
        private RadioButton radioButtonUnique;
        private RadioButton radioButtonCustom;
        private BrandedTitleBar brandedTitleBar;
        private Label labelSelectField;
        private Label labelSelectTable;
        private IContainer components;

    }



}
