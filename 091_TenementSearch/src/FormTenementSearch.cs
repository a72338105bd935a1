/*
 * Builds a tenement search dialog that lists configured tenement tables and holder aliases, turns
 * the user's holder, number, date and licence-type choices into a Select statement, and runs it
 * through _mapInfo as a named query table. On load, LoadTenementTableAlias reads alias-to-file
 * pairs from a config file and LoadHolderAlias reads holder alias rows from a table, and both feed
 * combo boxes. Choosing a table opens it, caches its open name in _AliasTableNameDictionary, and
 * enables only the date and type controls whose columns exist. The Search button validates the
 * inputs in turn, stops at the first problem with an alert, and hands a SearchParameters to
 * DoSearch, which builds the query text and shows the result in the chosen ways. The Configure
 * button lets another form edit both alias dictionaries, then rebuilds the lists while keeping the
 * user's choices where it can.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Galrono;
using Galrono.Windows.Forms;
using TenementSearch.Properties;

namespace TenementSearch
{
    /// <summary>
    /// Every table, query and window operation goes through the _mapInfo connection. The loaders
    /// called from the Load handler use it at once, so the constructor must create and connect it
    /// first.
    /// </summary>
    public class FormTenementSearch : UtilityForm
    {
        #region Variables

        /// <summary>
        /// Maps a tenement table alias to the name its .tab file is open under, paired with a flag
        /// that every assignment here sets to true. Entries are added only when a table is chosen
        /// or searched, so a missing key means this form has not opened that table yet.
        /// </summary>
        private Dictionary<string, KeyValuePair<string, bool>> _AliasTableNameDictionary;
        /// <summary>
        /// Maps a tenement table alias, as shown in comboBoxTenementTable, to the full path of its
        /// .tab file. LoadTenementTableAlias builds it, and the whole dictionary is replaced after
        /// the Configure dialog closes.
        /// </summary>
        private Dictionary<string, string> _AliasTabFileDictionary;

        // Holder alias dictionary: key is alias name, value list is holder names.
        private Dictionary<string, List<string>> _HolderAliasDictionary;

        // Last saved values
        private bool _MapSelection;
        /// <summary>
        /// The four display flags are read from the user's registry on load and written back at the
        /// start of each Search click. They are refreshed from the display checkboxes only after
        /// the earlier validation steps pass.
        /// </summary>
        private bool _ZoomSelection;
        private bool _BrowseSelection;
        private bool _StatisticsSelection;

        // Holder alias table values
        int _HolderAliasLimit;
        /// <summary>
        /// _HolderAliasLimit is the number of columns after the first in the holder alias table,
        /// and _HolderAliasTableName is the name that table is open under. Both are passed to the
        /// Configure dialog, and the name is used to close the table when the form closes.
        /// </summary>
        string _HolderAliasTableName;

        // Filenames of the config files
        string _TenementTableConfigFile;
        /// <summary>
        /// _TenementTableConfigFile is the path of exnames.cfg in the config directory.
        /// _TenementDir is the folder read from the ini file, against which short table names in
        /// the config file are resolved.
        /// </summary>
        string _TenementDir;

        #endregion

        #region Control Declarations

        private BrandedTitleBar brandedTitleBar;
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private ComboBox comboBoxTenementTable;
        private ComboBox comboBoxHolderName;
        private ComboBox comboBoxHolder;
        private GroupBox groupBox1;
        private RadioButton radioButtonAliasSearch;
        private RadioButton radioButtonKeywordSearch;
        private GroupBox groupBox2;
        private Label labelHolderColumn;
        private DateTimePicker dateTimePickerTo;
        private DateTimePicker dateTimePickerFrom;
        private Label labelToDate;
        private Label labelFromDate;
        private RadioButton radioButtonIndividual;
        private GroupBox groupBoxLicenceType;
        private GroupBox groupBoxLicenceNumber;
        private CheckBox checkBoxGranted;
        private CheckBox checkBoxApplication;
        private CheckBox checkBoxMoratorium;
        private Label labelTo;
        private TextBox textBoxTo;
        private TextBox textBoxFrom;
        private CheckBox checkBoxTenementNumberRange;
        private GroupBox groupBox5;
        private TextBox textBoxSelectionName;
        private Label label7;
        private GroupBox groupBox6;
        private RadioButton radioButtonNoDate;
        private RadioButton radioButtonExpiryDate;
        private RadioButton radioButtonGrantedDate;
        private RadioButton radioButtonApplicationDate;
        private Button buttonConfig;
        private ComboBox comboBoxAlias;
        private TextBox textBoxKeyword;
        private RadioButton radioButtonNoneHolder;
        private GroupBox groupBox3;
        private CheckBox checkBoxBrowse;
        private CheckBox checkBoxMap;
        private CheckBox checkBoxZoom;
        private CheckBox checkBoxStatistics;

        #endregion

        #region Constructor

        public FormTenementSearch()
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // The controls are built first. The connection is then created and connected, so the
            // Load handler can ask it for directories and tables.
            _mapInfo = new MIConnection();
            ConnectMapInfo(true);
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Order matters here: both alias dictionaries must exist before the loaders fill them, and
        /// the combo boxes can be filled only after both loaders finish. If LoadHolderAlias cannot
        /// open its table, it alerts and adds nothing, which leaves comboBoxAlias empty.
        /// </summary>
        private void FormTenementSearch_Load(object sender, EventArgs e)
        {
            _AliasTabFileDictionary = new Dictionary<string, string>();
            _HolderAliasDictionary = new Dictionary<string, List<string>>();

            LoadTenementTableAlias();
            LoadHolderAlias();

            // Created empty here and filled only as tables are opened through the table combo box
            // or the Search button.
            _AliasTableNameDictionary = new Dictionary<string, KeyValuePair<string, bool>>();

            // Initialise the combo box.
            foreach (string _key in _AliasTabFileDictionary.Keys)
            {
                comboBoxTenementTable.Items.Add(_key);
            }
            foreach (string _key in _HolderAliasDictionary.Keys)
            {
                comboBoxAlias.Items.Add(_key);
            }

			// Load last saved settings.
            _MapSelection = (Application.UserAppDataRegistry.GetValue("MapSelection", "True") as string) == "True";
			// Like the Map line above, each value is stored as the text of a bool, so comparing it
			// with "True" turns it back into a flag. A missing value falls back to the default
			// given, so on first use Map is on and the other three are off.
			_ZoomSelection = (Application.UserAppDataRegistry.GetValue("ZoomSelection", "False") as string) == "True";
			_BrowseSelection = (Application.UserAppDataRegistry.GetValue("BrowseSelection", "False") as string) == "True";
			_StatisticsSelection = (Application.UserAppDataRegistry.GetValue("StatisticsSelection", "False") as string) == "True";
        }

		/// <summary>
		/// Load tenement table alias.
		/// </summary>
		/// <returns>True on success; false otherwise.</returns>
		private bool LoadTenementTableAlias()
		{
			// Looks for Discover.ini in the user's application data folder first, and falls back
			// to the program directory only when that file is absent.
			string _iniPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Galrono\Discover\Discover.ini");
			if (!File.Exists(_iniPath))
			{
				_iniPath = Path.Combine(_mapInfo.GetDiscoverProgramDirectory(), "Discover.ini");
			}
			IniFile _iniFile = new IniFile(_iniPath);
			_TenementDir = _iniFile.ReadValue("Directories", "Discover Tenement Files Directory");

			// Tenement tables configure file.
			_TenementTableConfigFile = Path.Combine(_mapInfo.GetDiscoverConfigDirectory(), "exnames.cfg");
			// A missing config file is not an error: the dictionary stays empty and the method
			// still returns true, as it does on every path.
			if (File.Exists(_TenementTableConfigFile))
			{
				string _alias;
				using (StreamReader _tableReader = File.OpenText(_TenementTableConfigFile))
				{
					while (_tableReader.EndOfStream == false)
					{
						// Each non-blank line is split on commas, with field 0 as a file name or
						// path and field 1 as the alias; further fields are ignored. For the line
						// "tenfile, My Alias", the alias is "My Alias" and the path is "tenfile"
						// if that file exists, otherwise <_TenementDir>\tenfile.tab if that
						// exists. If neither file exists, the line is skipped.
						_alias = _tableReader.ReadLine().Trim();
						if (_alias.Length > 0)
						{
							string[] _tableAlias = _alias.Split(',');
							if (_tableAlias.Length >= 2 && !string.IsNullOrEmpty(_tableAlias[1].Trim()))
							{
								if (File.Exists(_tableAlias[0].Trim()))
								{
									// The indexer overwrites, so a later line with the same alias
									// replaces an earlier one instead of throwing.
									_AliasTabFileDictionary[_tableAlias[1].Trim()] = _tableAlias[0].Trim();
								}
								else if (File.Exists(Path.Combine(_TenementDir, _tableAlias[0].Trim() + ".tab")))
								{
									_AliasTabFileDictionary[_tableAlias[1].Trim()] = Path.Combine(_TenementDir, _tableAlias[0].Trim() + ".tab");
								}
							}
						}
					}//while - ReadLine

					_tableReader.Close();
				}//using - _tableReader
			}//if - File.Exists

			return true;
		}

		/// <summary>
		/// Load "Holder Alias" table and populate the dictionary.
		/// </summary>
		/// <returns>True on success; false otherwise.</returns>
		private bool LoadHolderAlias()
		{
			// If ELNAMEAL.TAB is already open under some name, that name is reused. Otherwise the
			// file is opened, and only in that case are its user access flags set to six false
			// values. Returns false with an alert when the table cannot be opened, and false
			// without an alert when its rows cannot be read.
			String _exonConfigDir = _mapInfo.GetDiscoverConfigDirectory();

			// 1. Open the aliase table and set no access.
			String _tabAliasFile = Path.Combine(_exonConfigDir, @"ELNAMEAL.TAB");
			_HolderAliasTableName = _mapInfo.GetTablePathTableName(_tabAliasFile);
			if (string.IsNullOrEmpty(_HolderAliasTableName))
			{
				_HolderAliasTableName = _mapInfo.OpenTable(_tabAliasFile);
				if (string.IsNullOrEmpty(_HolderAliasTableName))
				{
					AlertUser(string.Format(Resources.CannotOpenTable_1, _tabAliasFile));
					return false;
				}
				_mapInfo.SetTableUserAccess(_HolderAliasTableName, false, false, false, false, false, false);
			}

			// 2. Open the table query and loop table records, build the dictionary.
			DataTable _dataTable = _mapInfo.CreateDataTableBasedOnTable(_HolderAliasTableName);
			// CreateDataTableBasedOnTable gives the DataTable its columns and GetTable fills the
			// rows. A false result returns at once, leaving the dictionary empty.
			if (_mapInfo.GetTable(_HolderAliasTableName, _dataTable))
			{
				int _columnCount = _dataTable.Columns.Count;
				// With 11 columns, for example, the limit is 10: column 0 is the key and up to 10
				// names may follow it.
				_HolderAliasLimit = _columnCount - 1;
				string _holder, _alias;
				List<string> _aliasList;
				int _columnOffset;
				foreach (DataRow _dataRow in _dataTable.Rows)
				{
					// Column 0 becomes the dictionary key. Columns 1 onward are read left to
					// right, and reading stops at the first null or empty cell. A row K, A, B,
					// empty, C therefore gives key K with list [A, B], and C is never read.
					_holder = _dataRow[0] as string;
					_aliasList = new List<string>();
					for (_columnOffset = 1; _columnOffset < _columnCount; _columnOffset++)
					{
						_alias = _dataRow[_columnOffset] as string;
						if (string.IsNullOrEmpty(_alias))
						{
							break;
						}
						else
						{
							_aliasList.Add(_alias);
						}
					}

					// Add throws if two rows share the same column-0 value. It also throws if that
					// cell is not a string, because the as cast then yields a null key.
					_HolderAliasDictionary.Add(_holder, _aliasList);
				}

				return true;
			}
			else
			{
				return false;
			}
		}

        #endregion

        #region Button Events

        /// <summary>
        /// Configure.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonConfig_Click(object sender, EventArgs e)
        {
            // The dialog gets copies of both dictionaries, so its edits do not touch this form's
            // state until the two properties are read back after ShowDialog returns. They are read
            // back however the dialog was closed.
            FormConfigure _formConfig = new FormConfigure();
            _formConfig.Owner = this;
            _formConfig.MapInfo = _mapInfo;
            _formConfig.AliasTableDictionary = new Dictionary<string, string>(_AliasTabFileDictionary);
            _formConfig.HolderAliasDictionary = new Dictionary<string, List<string>>(_HolderAliasDictionary);
            _formConfig.HolderAliasLimit = _HolderAliasLimit;
            _formConfig.HolderAliasTableName = _HolderAliasTableName;
            _formConfig.TenementTableConfigFile = _TenementTableConfigFile;
            _formConfig.TenementDir = _TenementDir;
            _formConfig.Owner = this;
            _formConfig.ShowDialog();

            // From here on, both dictionaries are whatever objects the dialog exposes, and the
            // combo boxes below are rebuilt from them.
            _AliasTabFileDictionary = _formConfig.AliasTableDictionary;
            _HolderAliasDictionary = _formConfig.HolderAliasDictionary;

            // Save current or last saved search parameter values.
            string _tenementTable = comboBoxTenementTable.SelectedItem as string;
            string _holderField = comboBoxHolder.SelectedItem as string;
            string _holderValue = comboBoxHolderName.SelectedItem as string;
            bool _application = checkBoxApplication.Checked;
            bool _granted = checkBoxGranted.Checked;
            bool _moratorium = checkBoxMoratorium.Checked;
            DateSearchType _dateSearchType;
            if (radioButtonApplicationDate.Checked) _dateSearchType = DateSearchType.Application;
            else if (radioButtonGrantedDate.Checked) _dateSearchType = DateSearchType.Granted;
            else if (radioButtonExpiryDate.Checked) _dateSearchType = DateSearchType.Expiry;
            else _dateSearchType = DateSearchType.None;

            // Reflesh the controls values.
			comboBoxTenementTable.Items.Clear();
            foreach (string _key in _AliasTabFileDictionary.Keys)
            {
                comboBoxTenementTable.Items.Add(_key);
            }
            // Selecting the saved table again raises comboBoxTenementTable_SelectedIndexChanged.
            // That handler rebuilds the holder column list (selecting its first item, which
            // reloads the holder names), enables the date and type controls by column, checks No
            // Date and clears the licence boxes. The saved values are applied after this so they
            // survive.
            if (!string.IsNullOrEmpty(_tenementTable) && _AliasTabFileDictionary.ContainsKey(_tenementTable))
            {
				comboBoxTenementTable.SelectedItem = _tenementTable;
            }
			// The holder column and holder name are restored only when the rebuilt lists still
			// contain them. Otherwise whatever the table handler selected stays.
			if (!string.IsNullOrEmpty(_holderField) && comboBoxHolder.Items.Contains(_holderField))
			{
				comboBoxHolder.SelectedItem = _holderField;
			}
			if (!string.IsNullOrEmpty(_holderValue) && comboBoxHolderName.Items.Contains(_holderValue))
			{
				comboBoxHolderName.SelectedItem = _holderValue;
			}

			// The alias selection is captured just before its own list is cleared, because the
			// table handler does not touch it.
			string _holderAlias = comboBoxAlias.SelectedItem as string;
			comboBoxAlias.Items.Clear();
			foreach (string _key in _HolderAliasDictionary.Keys)
			{
				comboBoxAlias.Items.Add(_key);
			}
			if (!string.IsNullOrEmpty(_holderAlias) && comboBoxAlias.Items.Contains(_holderAlias))
			{
				comboBoxAlias.SelectedItem = _holderAlias;
			}

            // Checkbox and date choices are written back only to enabled controls, so a choice the
            // new table cannot support is dropped. A saved date type whose button is now disabled
            // falls back to No Date.
            if (checkBoxApplication.Enabled) checkBoxApplication.Checked = _application;
            if (checkBoxGranted.Enabled) checkBoxGranted.Checked = _granted;
            if (checkBoxMoratorium.Enabled) checkBoxMoratorium.Checked = _moratorium;
            if (_dateSearchType == DateSearchType.Application && radioButtonApplicationDate.Enabled) radioButtonApplicationDate.Checked = true;
            else if (_dateSearchType == DateSearchType.Granted && radioButtonGrantedDate.Enabled) radioButtonGrantedDate.Checked = true;
            else if (_dateSearchType == DateSearchType.Expiry && radioButtonExpiryDate.Enabled) radioButtonExpiryDate.Checked = true;
            else radioButtonNoDate.Checked = true;
        }

        /// <summary>
        /// OK.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
			// Save selecitions
			Application.UserAppDataRegistry.SetValue("MapSelection", _MapSelection);
			// These writes store the flags from load or from the last click that got past the
			// display-choice check, because this click updates them only at the end of validation.
			// SetValue stores each bool as its text, which matches the "True" comparison in the
			// Load handler.
			Application.UserAppDataRegistry.SetValue("ZoomSelection", _ZoomSelection);
			Application.UserAppDataRegistry.SetValue("BrowseSelection", _BrowseSelection);
			Application.UserAppDataRegistry.SetValue("StatisticsSelection", _StatisticsSelection);

			#region Read and check search values.
			// Validation runs in screen order and returns at the first failing check after
			// alerting. The dialog stays open with its entries as typed, except that the selection
			// name is normalised once that step is reached.
			SearchParameters _searchParams = new SearchParameters();

            // Tenement table name.
            if (string.IsNullOrEmpty(comboBoxTenementTable.Text))
            {
                AlertUser(Resources.SelectTenementTable);
                return;
            }
            _searchParams.searchTable = comboBoxTenementTable.Text;
            KeyValuePair<string, bool> _tableEntry;
            // The cached open name is used if this alias was opened before and the table is still
            // open. Otherwise the .tab file is opened again and the new name is cached, so
            // DoSearch can look the alias up.
            string _tableName = _AliasTableNameDictionary.TryGetValue(_searchParams.searchTable, out _tableEntry) ? _tableEntry.Key : null;
            // Only open the table, not in map.
            if (string.IsNullOrEmpty(_tableName) || _mapInfo.GetTableOpen(_tableName) == false)
            {
                string _tabFile = _AliasTabFileDictionary[_searchParams.searchTable];
                _tableName = _mapInfo.OpenTable(_tabFile);
                if(string.IsNullOrEmpty(_tableName))
                {
                    AlertUser(string.Format(Resources.CannotOpenTable_1, _AliasTabFileDictionary[_searchParams.searchTable]));
                    return;
                }
                else
                {
                    _AliasTableNameDictionary[_searchParams.searchTable] = new KeyValuePair<string, bool>(_tableName, true);
                }
            }

            // Holder search field name.
            if (!radioButtonNoneHolder.Checked)
            {
                if (string.IsNullOrEmpty(comboBoxHolder.Text))
                {
                    AlertUser(Resources.SelectHolderField);
                    return;
                }
                // When the column choice is the ALL entry, every other entry of comboBoxHolder
                // (plain column numbers such as "1" and "2") is copied into holderFieldList for
                // DoSearch to OR together.
                _searchParams.searchField = comboBoxHolder.Text;
                if (_searchParams.searchField == Resources.ALL)
                {
                    foreach (string _fieldName in comboBoxHolder.Items)
                    {
                        if (_fieldName != Resources.ALL)
                        {
                            _searchParams.holderFieldList.Add(_fieldName);
                        }
                    }
                }
            }

            // Holder search value or alias.
            if (radioButtonIndividual.Checked)
            {
                // The three holder search radios share one group with the None radio, so at most
                // one of these blocks runs. With None checked, none of them assigns
                // holderSeatchType.
                _searchParams.searchValue = comboBoxHolderName.Text;
                _searchParams.holderSeatchType = HolderSearchType.Value;
            }
            if (radioButtonKeywordSearch.Checked)
            {
                if (string.IsNullOrEmpty(textBoxKeyword.Text))
                {
                    AlertUser(Resources.InputKeywordToSearch);
                    return;
                }
                _searchParams.searchValue = textBoxKeyword.Text;
                _searchParams.holderSeatchType = HolderSearchType.Keyword;
            }
            if (radioButtonAliasSearch.Checked)
            {
                if (string.IsNullOrEmpty(comboBoxAlias.Text))
                {
                    AlertUser(Resources.SelectAliasToSearch);
                    return;
                }
                _searchParams.searchValue = comboBoxAlias.Text;
                _searchParams.holderSeatchType = HolderSearchType.Alias;
            }

            // Tenement number range.
            _searchParams.searchLicenceNumber = checkBoxTenementNumberRange.Checked;
            // Both numbers are trimmed and compared as text with string.Compare, so the order is
            // by characters, not by numeric value: "100" sorts before "99", and that From/To pair
            // passes.
            if (_searchParams.searchLicenceNumber)
            {
                if (string.IsNullOrEmpty(textBoxFrom.Text.Trim()))
                {
                    AlertUser(Resources.MissingFromNo);
                    return;
                }
                _searchParams.licenceNoFrom = textBoxFrom.Text.Trim();
                if (string.IsNullOrEmpty(textBoxTo.Text))
                {
                    AlertUser(Resources.MissingToNo);
                    return;
                }
                _searchParams.licenceNoTo = textBoxTo.Text.Trim();
                if (string.Compare(_searchParams.licenceNoFrom, _searchParams.licenceNoTo) > 0)
                {
                    AlertUser(Resources.ToNoLessThanFromNo);
                    return;
                }
            }

            // Date search.
            if (radioButtonApplicationDate.Checked) _searchParams.dateSearchType = DateSearchType.Application;
            else if (radioButtonGrantedDate.Checked) _searchParams.dateSearchType = DateSearchType.Granted;
            else if (radioButtonExpiryDate.Checked) _searchParams.dateSearchType = DateSearchType.Expiry;
            else _searchParams.dateSearchType = DateSearchType.None;
            // The pickers are read only when a date type is chosen. The comparison uses the full
            // DateTime values, including any time part the pickers hold.
            if (_searchParams.dateSearchType != DateSearchType.None)
            {
                _searchParams.fromDate = dateTimePickerFrom.Value;
                _searchParams.toDate = dateTimePickerTo.Value;
                if (_searchParams.fromDate > _searchParams.toDate)
                {
                    AlertUser(Resources.ToDateLessThanFromDate);
                    return;
                }
            }

            // Licence type.
            if (checkBoxApplication.Checked) _searchParams.licenceType |= LicenceType.Application;
            // Licence types are combined as flags, so any mix of the three boxes becomes one value
            // that DoSearch matches against its seven combinations.
            if (checkBoxGranted.Checked) _searchParams.licenceType |= LicenceType.Granted;
            if (checkBoxMoratorium.Checked) _searchParams.licenceType |= LicenceType.Moratorium;

            // Selection options.
            if (string.IsNullOrEmpty(textBoxSelectionName.Text))
            {
                AlertUser(Resources.MissingSelectionName);
                return;
            }
            // The typed name is normalised into a table name and written back to the text box, so
            // the user sees the name actually used. An open table with that name is rejected
            // unless its type is Result, so an earlier query result's name can be used again as
            // the target.
            _searchParams.selectionName = _mapInfo.TableNameFromFilename(textBoxSelectionName.Text);
            textBoxSelectionName.Text = _searchParams.selectionName;
            if (_mapInfo.GetTableOpen(_searchParams.selectionName) && _mapInfo.GetTableType(_searchParams.selectionName) != TableType.Result)
            {
                  AlertUser(Resources.NameInUse);
                  return;
            }

            // The display flags are stored in the fields before the check below, so they change
            // even if that check fails. At least one of the four displays must be chosen.
            _MapSelection = checkBoxMap.Checked;
            _ZoomSelection = checkBoxZoom.Checked;
            _BrowseSelection = checkBoxBrowse.Checked;
            _StatisticsSelection = checkBoxStatistics.Checked;
            if (!_MapSelection && !_ZoomSelection && !_BrowseSelection && !_StatisticsSelection)
            {
                AlertUser(Resources.MissingSelectionDisplay);
                return;
            }

            _searchParams.mapSelection = _MapSelection;
            _searchParams.zoomSelection = _ZoomSelection;
            _searchParams.browseSelection = _BrowseSelection;
            _searchParams.statisticsSelection = _StatisticsSelection;

            // If no any search condition specified.
            if (_searchParams.holderSeatchType == HolderSearchType.None && !_searchParams.searchLicenceNumber && _searchParams.dateSearchType == DateSearchType.None && _searchParams.licenceType == LicenceType.None)
            {
                // Reached only when no holder search type, number range, date type or licence type
                // is set, so a search with no conditions is refused.
                AlertUser(Resources.NothingToSearch);
                return;
            }

			#endregion

			#region Do search.

            // DoSearch alerts on its own failures, so a false result only ends the handler. The
            // dialog stays open after any search, so another search can be run.
            if (DoSearch(_searchParams) == false)
            {
                return;
            }

			#endregion
        }

		#endregion

		#region Private methods

		/// <summary>
		/// Escape double quotes for use inside a quoted query string literal.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string EscapeQuotes(string value)
		{
			// Doubles each double quote so the value can sit inside a quoted literal: Smith "Jr"
			// becomes Smith ""Jr"". A null value is returned as null.
			return value == null ? value : value.Replace("\"", "\"\"");
		}

		/// <summary>
		/// Get the holders list from holder alias dictionary.
		/// </summary>
		/// <param name="alias"></param>
		/// <returns></returns>
		private string GetHoldersByAlias(string alias)
		{
			// Returns the alias's names, each escaped and wrapped in quotes, joined by commas for
			// an In (...) list; an alias with names A and B gives "A","B". An unknown alias, or
			// one with an empty list, gives an empty string.
			if (_HolderAliasDictionary.ContainsKey(alias))
			{
				List<string> _holderList = new List<string>();

				foreach (string _holder in _HolderAliasDictionary[alias])
				{
					_holderList.Add("\"" + EscapeQuotes(_holder) + "\"");
				}

				return String.Join(",", _holderList.ToArray());
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Do actual search.
		/// </summary>
		/// <param name="paramSearch"></param>
		/// <returns>True if successful; false otherwise.</returns>
		private bool DoSearch(SearchParameters paramSearch)
		{
			#region Build search query.
			// The chosen alias must be in _AliasTableNameDictionary, which buttonOK_Click ensures
			// by opening the table first; otherwise the indexer throws. Conditions go into one
			// builder, joined by AND in a fixed order: holder, number, date, licence type.
			string _tenementTable = _AliasTableNameDictionary[paramSearch.searchTable].Key;
			string _mapInfoQuery = String.Format("Select * From {0} Where ", _tenementTable);

			// Holder condition.
			StringBuilder _mapinfoHolder = new StringBuilder();
			if (paramSearch.holderSeatchType == HolderSearchType.Value)
			{
				// For the ALL column choice, each holder column gets its own comparison and they
				// are ORed inside parentheses. With columns 1 and 2 and value X, the text is
				// (Holder_1 = "X" OR Holder_2 = "X").
				if (paramSearch.searchField == Resources.ALL)
				{
					_mapinfoHolder.Append(" (");
					int _holderCount = paramSearch.holderFieldList.Count;
					for (int _holderOffset = 0; _holderOffset < _holderCount; _holderOffset++)
					{
						if (_holderOffset > 0) _mapinfoHolder.Append(" OR ");
						_mapinfoHolder.Append("Holder_");
						_mapinfoHolder.Append(paramSearch.holderFieldList[_holderOffset]);
						_mapinfoHolder.Append(" = \"");
						_mapinfoHolder.Append(EscapeQuotes(paramSearch.searchValue));
						_mapinfoHolder.Append("\"");
					}
					_mapinfoHolder.Append(") ");
				}
				else
				{
					_mapinfoHolder.Append("Holder_");
					_mapinfoHolder.Append(paramSearch.searchField);
					_mapinfoHolder.Append(" = \"");
					_mapinfoHolder.Append(EscapeQuotes(paramSearch.searchValue));
					_mapinfoHolder.Append("\"");
				}
			}
			else if (paramSearch.holderSeatchType == HolderSearchType.Keyword)
			{
				// Keyword search wraps the escaped value in % wildcards for Like, so the keyword
				// ABC matches any holder text that contains ABC.
				if (paramSearch.searchField == Resources.ALL)
				{
					_mapinfoHolder.Append(" (");
					int _holderCount = paramSearch.holderFieldList.Count;
					for (int _holderOffset = 0; _holderOffset < _holderCount; _holderOffset++)
					{
						if (_holderOffset > 0) _mapinfoHolder.Append(" OR ");
						_mapinfoHolder.Append("Holder_");
						_mapinfoHolder.Append(paramSearch.holderFieldList[_holderOffset]);
						_mapinfoHolder.Append(" Like \"%");
						_mapinfoHolder.Append(EscapeQuotes(paramSearch.searchValue));
						_mapinfoHolder.Append("%\"");
					}
					_mapinfoHolder.Append(") ");
				}
				else
				{
					_mapinfoHolder.Append("Holder_");
					_mapinfoHolder.Append(paramSearch.searchField);
					_mapinfoHolder.Append(" Like \"%");
					_mapinfoHolder.Append(EscapeQuotes(paramSearch.searchValue));
					_mapinfoHolder.Append("%\"");
				}
			}
			else if (paramSearch.holderSeatchType == HolderSearchType.Alias)
			{
				// Alias search puts the alias's holder names into an In list from
				// GetHoldersByAlias, once per column in the ALL case.
				if (paramSearch.searchField == Resources.ALL)
				{
					_mapinfoHolder.Append(" (");
					int _holderCount = paramSearch.holderFieldList.Count;
					for (int _holderOffset = 0; _holderOffset < _holderCount; _holderOffset++)
					{
						if (_holderOffset > 0) _mapinfoHolder.Append(" OR ");
						_mapinfoHolder.Append("Holder_");
						_mapinfoHolder.Append(paramSearch.holderFieldList[_holderOffset]);
						_mapinfoHolder.Append(" In (");
						_mapinfoHolder.Append(GetHoldersByAlias(paramSearch.searchValue));
						_mapinfoHolder.Append(")");
					}
					_mapinfoHolder.Append(") ");
				}
				else
				{
					_mapinfoHolder.Append("Holder_");
					_mapinfoHolder.Append(paramSearch.searchField);
					_mapinfoHolder.Append(" In (");
                    _mapinfoHolder.Append(GetHoldersByAlias(paramSearch.searchValue));
					_mapinfoHolder.Append(")");
				}
			}

			// Tenement number.
			if (paramSearch.searchLicenceNumber)
			{
				// Length > 1 shows whether an earlier condition was written, so AND is added only
				// between conditions. The ALL branches start with " (", so they always count.
				if (_mapinfoHolder.Length > 1) _mapinfoHolder.Append(" AND ");
				// Equal From and To values give a single equality test. Otherwise both bounds are
				// inclusive and are compared as quoted text.
				if (paramSearch.licenceNoFrom == paramSearch.licenceNoTo)
				{
					// Equals.
					_mapinfoHolder.Append("Number = \"");
					_mapinfoHolder.Append(EscapeQuotes(paramSearch.licenceNoFrom));
					_mapinfoHolder.Append("\"");
				}
				else
				{
					// Range.
					_mapinfoHolder.Append("Number >= \"");
					_mapinfoHolder.Append(EscapeQuotes(paramSearch.licenceNoFrom));
					_mapinfoHolder.Append("\" AND Number <= \"");
					_mapinfoHolder.Append(EscapeQuotes(paramSearch.licenceNoTo));
					_mapinfoHolder.Append("\"");
				}
			}

			// Date condition.
			if (paramSearch.dateSearchType != DateSearchType.None)
			{
				// The column names a_date, g_date and e_date are the same names
				// comboBoxTenementTable_SelectedIndexChanged checks before it enables each date
				// button.
				string _field;
				if (paramSearch.dateSearchType == DateSearchType.Application)
				{
					_field = "a_date";
				}
				else if (paramSearch.dateSearchType == DateSearchType.Granted)
				{
					_field = "g_date";
				}
				else if (paramSearch.dateSearchType == DateSearchType.Expiry)
				{
					_field = "e_date";
				}
				else
				{
					throw new Exception("Unknow date search type.");
				}

				if (_mapinfoHolder.Length > 1) _mapinfoHolder.Append(" AND ");
				// Dates become quoted text of year, month and day padded to 4, 2 and 2 digits, so
				// month 3 and day 7 appear as "03" and "07". Equality is tested on the full
				// DateTime values, so two picks on the same day with different times still take
				// the range branch.
				if (paramSearch.fromDate == paramSearch.toDate)
				{
					// Date equals.
					_mapinfoHolder.Append(_field);
					_mapinfoHolder.Append(" = \"");
					_mapinfoHolder.Append(String.Format("{0:D4}{1:D2}{2:D2}", paramSearch.fromDate.Year, paramSearch.fromDate.Month, paramSearch.fromDate.Day));
					_mapinfoHolder.Append("\"");
				}
				else
				{
					// Date range.
					_mapinfoHolder.Append(_field);
					_mapinfoHolder.Append(" >= \"");
					_mapinfoHolder.Append(String.Format("{0:D4}{1:D2}{2:D2}", paramSearch.fromDate.Year, paramSearch.fromDate.Month, paramSearch.fromDate.Day));
					_mapinfoHolder.Append("\" AND ");
					_mapinfoHolder.Append(_field);
					_mapinfoHolder.Append(" <= \"");
					_mapinfoHolder.Append(String.Format("{0:D4}{1:D2}{2:D2}", paramSearch.toDate.Year, paramSearch.toDate.Month, paramSearch.toDate.Day));
					_mapinfoHolder.Append("\"");
				}
			}

			// Licence type.
			if (paramSearch.licenceType != LicenceType.None)
			{
				// Each of the seven non-empty combinations of the three flags has its own text.
				// One type is a single equality, and two or three types are ORed inside
				// parentheses; any other value throws.
				if (_mapinfoHolder.Length > 1) _mapinfoHolder.Append(" AND ");
				if (paramSearch.licenceType == LicenceType.Application)
				{
					_mapinfoHolder.Append(" Type = \"");
					_mapinfoHolder.Append("Application");
					_mapinfoHolder.Append("\"");
				}
				else if (paramSearch.licenceType == LicenceType.Granted)
				{
					_mapinfoHolder.Append(" Type = \"");
					_mapinfoHolder.Append("Granted");
					_mapinfoHolder.Append("\"");
				}
				else if (paramSearch.licenceType == LicenceType.Moratorium)
				{
					_mapinfoHolder.Append(" Type = \"");
					_mapinfoHolder.Append("Moratorium");
					_mapinfoHolder.Append("\"");
				}
				else if (paramSearch.licenceType == (LicenceType.Application | LicenceType.Granted))
				{
					_mapinfoHolder.Append(" (Type = \"");
					_mapinfoHolder.Append("Application");
					_mapinfoHolder.Append("\" OR Type = \"");
					_mapinfoHolder.Append("Granted");
					_mapinfoHolder.Append("\")");
				}
				else if (paramSearch.licenceType == (LicenceType.Application | LicenceType.Moratorium))
				{
					_mapinfoHolder.Append(" (Type = \"");
					_mapinfoHolder.Append("Application");
					_mapinfoHolder.Append("\" OR Type = \"");
					_mapinfoHolder.Append("Moratorium");
					_mapinfoHolder.Append("\")");
				}
				else if (paramSearch.licenceType == (LicenceType.Granted | LicenceType.Moratorium))
				{
					_mapinfoHolder.Append(" (Type = \"");
					_mapinfoHolder.Append("Granted");
					_mapinfoHolder.Append("\" OR Type = \"");
					_mapinfoHolder.Append("Moratorium");
					_mapinfoHolder.Append("\")");
				}
				else if (paramSearch.licenceType == (LicenceType.Application | LicenceType.Granted | LicenceType.Moratorium))
				{
					_mapinfoHolder.Append(" (Type = \"");
					_mapinfoHolder.Append("Application");
					_mapinfoHolder.Append("\" OR Type = \"");
					_mapinfoHolder.Append("Granted");
					_mapinfoHolder.Append("\" OR Type = \"");
					_mapinfoHolder.Append("Moratorium");
					_mapinfoHolder.Append("\")");
				}
				else
				{
					throw new Exception("Unknow licence type.");
				}
			}

			// The builder text is appended straight after "Where ". buttonOK_Click refuses a
			// search when none of the four kinds of condition is set.
			_mapInfoQuery += _mapinfoHolder.ToString();

			#endregion

			#region Do MapInfo search query.
			// The result is created as a query table named by the selection name. When it has no
			// rows, the user is told and true is returned without opening any display.
			if (_mapInfo.CreateTableQuery(_mapInfoQuery, paramSearch.selectionName))
			{
				if (_mapInfo.GetTableRowCount(paramSearch.selectionName) == 0)
				{
					AlertUser(Resources.NothingSelected, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

					return true;
				}
				if (paramSearch.browseSelection)
				{
					_mapInfo.NewBrowser(paramSearch.selectionName);
				}
				if (paramSearch.mapSelection)
				{
					_mapInfo.NewMapper(paramSearch.selectionName);
				}

				if (paramSearch.zoomSelection)
				{
					// Zoom first looks for a map window already showing the selection. Failing
					// that, it uses one showing the tenement table and adds the selection to it as
					// a layer; otherwise it opens a new map of both. The selection is then made
					// current with a Select of all its rows.
					int _mapId = _mapInfo.GetTableMapperID(paramSearch.selectionName);
					if (_mapId != 0)
					{
						_mapInfo.SetMapperZoomEntireLayer(_mapId, paramSearch.selectionName);
					}
					else
					{
						_mapId = _mapInfo.GetTableMapperID(_tenementTable);
						if (_mapId != 0)
						{
							_mapInfo.AddLayerToMapper(paramSearch.selectionName, _mapId);
							_mapInfo.SetMapperZoomEntireLayer(_mapId, paramSearch.selectionName);
						}
						else
						{
							_mapInfo.NewMapper(paramSearch.selectionName, _tenementTable);
							_mapId = _mapInfo.GetTableMapperID(paramSearch.selectionName);
							_mapInfo.SetMapperZoomEntireLayer(_mapId, paramSearch.selectionName);
						}
					}
					_mapInfo.Select("Select * From " + paramSearch.selectionName);
				}
				if (paramSearch.statisticsSelection)
				{
					// Counts the selected rows and takes the sum, minimum and maximum of their
					// object areas in square kilometres, into a separate query table that is
					// opened in a browser.
					_mapInfoQuery = "Select Count(*) \"Number\",\t" +
										"Sum(Area(obj, \"sq km\")) \"Tot_Area\"," +
										"Min(Area(obj, \"sq km\")) \"Min_Area\"," +
										"Max(Area(obj, \"sq km\")) \"Max_Area\"" +
										"From " + paramSearch.selectionName;
					string _statsTable = paramSearch.selectionName;
					// The stats name is capped at 30 characters: a 28-character selection name is
					// cut to 24 and gets _Stats, giving 30, while shorter names simply get _Stats
					// appended.
					if (_statsTable.Length > 24)
					{
						_statsTable = _statsTable.Substring(0, 24) + "_Stats";
					}
					else
					{
						_statsTable += "_Stats";
					}
					_statsTable = _mapInfo.TableNameFromFilename(_statsTable);
					int _offset = 1;
					string statsTableBase = _statsTable;
					// A name is taken only by an open table that has a file path, in which case a
					// counter is appended and the base is trimmed so the total stays within 30.
					// For a 30-character base, the tries are its first 29 characters plus 1, then
					// plus 2, and from 10 on its first 28 characters plus the two digits.
					while (_mapInfo.GetTableOpen(_statsTable) && !string.IsNullOrEmpty(_mapInfo.GetTablePath(_statsTable)))
					{
						if (statsTableBase.Length + _offset.ToString().Length <= 30)
						{
							_statsTable = statsTableBase + _offset.ToString();
						}
						else
						{
							_statsTable = statsTableBase.Substring(0, 30 - _offset.ToString().Length) + _offset.ToString();
						}
						_statsTable = _mapInfo.TableNameFromFilename(_statsTable);
						++_offset;
					}

					if (_mapInfo.CreateTableQuery(_mapInfoQuery, _statsTable))
					{
						_mapInfo.NewBrowser(_statsTable);
					}
				}
			}
			else
			{
				// The failing query text is shown to the user, and false tells buttonOK_Click to
				// stop.
				AlertUser(String.Format(Resources.ErrorRunQuery_1, _mapInfoQuery));

				return false;
			}

			return true;

			#endregion
		}

        /// <summary>
        /// Cancel - Close form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which closes the holder alias table.
            Close();
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Clears the holder column list first, so an empty selection leaves it empty. The table is
        /// then made sure to be open: the cached name is reused if that table is still open,
        /// otherwise the .tab file is opened and the new name cached. A failed open alerts and
        /// leaves the other dependent controls as they were.
        /// </summary>
        private void comboBoxTenementTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset holder field combo box list.
            comboBoxHolder.Items.Clear();

            string _key = comboBoxTenementTable.SelectedItem as string;
            if (string.IsNullOrEmpty(_key))
            {
                return;
            }
            string _tableName;
            // Get the opend table name.
            if (_AliasTableNameDictionary.ContainsKey(_key))
            {
                if (_mapInfo.GetTableOpen(_AliasTableNameDictionary[_key].Key))
                {
                    _tableName = _AliasTableNameDictionary[_key].Key;
                }
                else
                {
                    string _tabFile = _AliasTabFileDictionary[_key];
                    _tableName = _mapInfo.OpenTable(_tabFile);
                    if (string.IsNullOrEmpty(_tableName))
                    {
						AlertUser(String.Format(Resources.CannotOpenTable_1, _AliasTabFileDictionary[_key]));
                        return;
                    }
                    _AliasTableNameDictionary[_key] = new KeyValuePair<string, bool>(_tableName, true);
                }
            }
            else
            {
                string _tabFile = _AliasTabFileDictionary[_key];
                _tableName = _mapInfo.OpenTable(_tabFile);
                if (string.IsNullOrEmpty(_tableName))
                {
                    AlertUser(String.Format(Resources.CannotOpenTable_1, _AliasTabFileDictionary[_key]));
                    return;
                }
                _AliasTableNameDictionary[_key] = new KeyValuePair<string, bool>(_tableName, true);
            }
            // Reload holder names.
            bool _dateApplication = false;
            bool _dateGranted = false;
            bool _dateExpiry = false;
            bool _type = false;
            bool _number = false;
            int _holderNumber;
            // Column names are lowercased and matched. Each holder_<n> column adds its number to
            // the list, and the presence of a_date, g_date, e_date, type and number enables the
            // matching controls below.
            string[] _fieldList = _mapInfo.GetTableFieldArray(_tableName);
            foreach (string _fieldName in _fieldList)
            {
                _key = _fieldName.ToLowerInvariant();
                if (_key.StartsWith("holder_"))
                {
                    // Substring(6) drops "holder" and TrimStart removes the underscores, so
                    // holder_1 gives "1" and Holder__12 gives "12". A column such as holder_name
                    // fails the integer parse and is skipped.
                    _key = _key.Substring(6).TrimStart('_');
                    if (int.TryParse(_key, out _holderNumber))
                    {
						comboBoxHolder.Items.Add(_key);
                    }
                }
                else if (_key == "a_date") _dateApplication = true;
                else if (_key == "g_date") _dateGranted = true;
                else if (_key == "e_date") _dateExpiry = true;
                else if (_key == "type") _type = true;
                else if (_key == "number") _number = true;
            }
            // ALL is offered only when there are at least two holder columns. It is appended after
            // them, so index 0 stays the first real column, and selecting index 0 raises
            // comboBoxHolder_SelectedIndexChanged to fill the holder names.
            if (comboBoxHolder.Items.Count > 1)
            {
                comboBoxHolder.Items.Add(Resources.ALL);
            }
            if (comboBoxHolder.Items.Count > 0)
            {
                comboBoxHolder.SelectedIndex = 0;
            }
            // Check date search type.
            radioButtonApplicationDate.Enabled = _dateApplication;
            radioButtonGrantedDate.Enabled = _dateGranted;
            radioButtonExpiryDate.Enabled = _dateExpiry;
            radioButtonNoDate.Checked = true;
            // Check licence type.
            groupBoxLicenceType.Enabled = _type;
            // Check licence number.
            groupBoxLicenceNumber.Enabled = _number;

            // Reset the checkbox selection.
            checkBoxApplication.Checked = false;
            // All licence type boxes and the number range box are cleared on every table change,
            // so a new table starts with no type or number condition.
            checkBoxGranted.Checked = false;
            checkBoxMoratorium.Checked = false;
            checkBoxTenementNumberRange.Checked = false;
        }

        /// <summary>
        /// Clears the name list, then fills it from the selected table and column. It returns early
        /// with an empty list if no table is selected, if that table is not yet in
        /// _AliasTableNameDictionary, or if no column is selected.
        /// </summary>
        private void comboBoxHolder_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset holder name combo box list.
            comboBoxHolderName.Items.Clear();

            string _tableKey = comboBoxTenementTable.SelectedItem as string;
            if (string.IsNullOrEmpty(_tableKey))
            {
                return;
            }
            // Get the opened table name.
            KeyValuePair<string, bool> _tableEntry;
            string _tableName = _AliasTableNameDictionary.TryGetValue(_tableKey, out _tableEntry) ? _tableEntry.Key : null;
            // Get holder field name which is user selected.
            string _holderKey = comboBoxHolder.SelectedItem as string;
            if (string.IsNullOrEmpty(_tableName) || string.IsNullOrEmpty(_holderKey))
            {
                return;
            }

            // For a single column, the distinct values of Holder_<n> fill the list directly.
            if (_holderKey != Resources.ALL)
            {
                _holderKey = "Holder_" + _holderKey;
                comboBoxHolderName.Items.AddRange(_mapInfo.GetFieldDistinctArray(_tableName, _holderKey, _holderKey));
            }
            else
            {
                // For ALL, the distinct values of every holder column are merged. The dictionary
                // keys drop names that appear in more than one column, and the sorted combo box
                // orders them for display.
                Dictionary<string, string> _holderExisted = new Dictionary<string, string>();
                foreach (string _fieldName in comboBoxHolder.Items)
                {
                    if (_fieldName != Resources.ALL)
                    {
                        string[] _holderList = _mapInfo.GetFieldDistinctArray(_tableName, "Holder_" + _fieldName);
                        foreach (string _holderName in _holderList)
                        {
                            if (_holderExisted.ContainsKey(_holderName) == false)
                            {
                                _holderExisted.Add(_holderName, _holderName);
                            }
                        }
                    }
                }
                foreach (string _key in _holderExisted.Keys)
                {
                    comboBoxHolderName.Items.Add(_key);
                }
            }
        }

        /// <summary>
        /// Enable the field "Search Holder Name" when "Holder Name" is checked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonIndividual_CheckedChanged(object sender, EventArgs e)
        {
            // Only the input for the checked holder search type is enabled. Each radio's handler
            // updates its own control as the radio gains or loses the check.
            if (radioButtonIndividual.Checked)
            {
                comboBoxHolderName.Enabled = true;
            }
            else
            {
                comboBoxHolderName.Enabled = false;
            }
        }

        /// <summary>
        /// Enable the field "Keyword" when keyword is checked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonKeywordSearch_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonKeywordSearch.Checked)
            {
				textBoxKeyword.Enabled = true;
            }
            else
            {
				textBoxKeyword.Enabled = false;
            }
        }

        /// <summary>
        /// Enable the field "Holder Alias Name" when alias is checked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonAliasSearch_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonAliasSearch.Checked)
            {
                comboBoxAlias.Enabled = true;
            }
            else
            {
                comboBoxAlias.Enabled = false;
            }
        }

        /// <summary>
        /// Enable/disable tenement number fields.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxTenementNumberRange_CheckedChanged(object sender, EventArgs e)
        {
            // The From and To boxes and the "to" label are enabled and disabled together with the
            // checkbox.
            if (checkBoxTenementNumberRange.Checked)
            {
                textBoxFrom.Enabled = true;
                textBoxTo.Enabled = true;
                labelTo.Enabled = true;
            }
            else
            {
                textBoxFrom.Enabled = false;
                textBoxTo.Enabled = false;
                labelTo.Enabled = false;
            }
        }

        /// <summary>
        /// Form closing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormTenementSearch_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the holder alias table under the name LoadHolderAlias found or opened.
            _mapInfo.CloseTable(_HolderAliasTableName);
        }

        private void radioButtonNoneHolder_CheckedChanged(object sender, EventArgs e)
        {
            // With None checked, the holder column choice is disabled, and buttonOK_Click skips
            // reading it.
            if (radioButtonNoneHolder.Checked)
            {
                labelHolderColumn.Enabled = false;
                comboBoxHolder.Enabled = false;
            }
            else
            {
                labelHolderColumn.Enabled = true;
                comboBoxHolder.Enabled = true;
            }
        }

        private void brandedTitleBar_HelpClick(object sender, EventArgs e)
        {
            // Opens the help file at the path _mapInfo provides, at a fixed topic id.
            Help.ShowHelp(this, _mapInfo.HelpPath(), HelpNavigator.TopicId, "601056");
        }

        private void radioButtonExpiryDate_CheckedChanged(object sender, EventArgs e)
        {
            // Each of the three date buttons enables the From and To pickers, and only No Date
            // disables them, so moving between date types keeps the pickers active.
            if (radioButtonExpiryDate.Checked)
            {
                labelFromDate.Enabled = true;
                labelToDate.Enabled = true;
                dateTimePickerFrom.Enabled = true;
                dateTimePickerTo.Enabled = true;
            }
        }

        private void radioButtonApplicationDate_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonApplicationDate.Checked)
            {
                labelFromDate.Enabled = true;
                labelToDate.Enabled = true;
                dateTimePickerFrom.Enabled = true;
                dateTimePickerTo.Enabled = true;
            }
        }

        private void radioButtonGrantedDate_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonGrantedDate.Checked)
            {
                labelFromDate.Enabled = true;
                labelToDate.Enabled = true;
                dateTimePickerFrom.Enabled = true;
                dateTimePickerTo.Enabled = true;
            }
        }

        private void radioButtonNoDate_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonNoDate.Checked)
            {
                labelFromDate.Enabled = false;
                labelToDate.Enabled = false;
                dateTimePickerFrom.Enabled = false;
                dateTimePickerTo.Enabled = false;
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not from a finaliser; the
            // base class then releases the form itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormTenementSearch));
            this.brandedTitleBar = new Galrono.Windows.Forms.BrandedTitleBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.comboBoxTenementTable = new System.Windows.Forms.ComboBox();
            this.comboBoxHolderName = new System.Windows.Forms.ComboBox();
            this.comboBoxHolder = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonNoneHolder = new System.Windows.Forms.RadioButton();
            this.comboBoxAlias = new System.Windows.Forms.ComboBox();
            this.textBoxKeyword = new System.Windows.Forms.TextBox();
            this.radioButtonIndividual = new System.Windows.Forms.RadioButton();
            this.labelHolderColumn = new System.Windows.Forms.Label();
            this.radioButtonAliasSearch = new System.Windows.Forms.RadioButton();
            this.radioButtonKeywordSearch = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonNoDate = new System.Windows.Forms.RadioButton();
            this.radioButtonExpiryDate = new System.Windows.Forms.RadioButton();
            this.radioButtonGrantedDate = new System.Windows.Forms.RadioButton();
            this.radioButtonApplicationDate = new System.Windows.Forms.RadioButton();
            this.dateTimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.labelToDate = new System.Windows.Forms.Label();
            this.labelFromDate = new System.Windows.Forms.Label();
            this.groupBoxLicenceType = new System.Windows.Forms.GroupBox();
            this.checkBoxMoratorium = new System.Windows.Forms.CheckBox();
            this.checkBoxGranted = new System.Windows.Forms.CheckBox();
            this.checkBoxApplication = new System.Windows.Forms.CheckBox();
            this.groupBoxLicenceNumber = new System.Windows.Forms.GroupBox();
            this.labelTo = new System.Windows.Forms.Label();
            this.textBoxTo = new System.Windows.Forms.TextBox();
            this.textBoxFrom = new System.Windows.Forms.TextBox();
            this.checkBoxTenementNumberRange = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBoxSelectionName = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.buttonConfig = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBoxBrowse = new System.Windows.Forms.CheckBox();
            this.checkBoxMap = new System.Windows.Forms.CheckBox();
            this.checkBoxZoom = new System.Windows.Forms.CheckBox();
            this.checkBoxStatistics = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxLicenceType.SuspendLayout();
            this.groupBoxLicenceNumber.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // brandedTitleBar
            // 
            this.brandedTitleBar.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Galrono;
            this.brandedTitleBar.Description = "Search Australian tenement data";
            this.brandedTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.brandedTitleBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            this.brandedTitleBar.Image = global::TenementSearch.Properties.Resources.Australian_Tenement_Search;
            this.brandedTitleBar.ImageWidth = 112;
            this.brandedTitleBar.Location = new System.Drawing.Point(0, 0);
            this.brandedTitleBar.Name = "brandedTitleBar";
            this.brandedTitleBar.Padding = new System.Windows.Forms.Padding(0, 2, 0, 5);
            this.brandedTitleBar.ShowHelp = true;
            this.brandedTitleBar.Size = new System.Drawing.Size(544, 78);
            this.brandedTitleBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.brandedTitleBar.TabIndex = 0;
            this.brandedTitleBar.TextColor = System.Drawing.Color.Black;
            this.brandedTitleBar.TextHaloColor = System.Drawing.Color.Transparent;
            this.brandedTitleBar.HelpClick += new System.EventHandler(this.brandedTitleBar_HelpClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Location = new System.Drawing.Point(457, 453);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(376, 453);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 8;
            this.buttonOK.Text = "Search";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // comboBoxTenementTable
            // 
            this.comboBoxTenementTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTenementTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTenementTable.FormattingEnabled = true;
            this.comboBoxTenementTable.Location = new System.Drawing.Point(19, 19);
            this.comboBoxTenementTable.Name = "comboBoxTenementTable";
            this.comboBoxTenementTable.Size = new System.Drawing.Size(293, 21);
            this.comboBoxTenementTable.TabIndex = 0;
            this.comboBoxTenementTable.SelectedIndexChanged += new System.EventHandler(this.comboBoxTenementTable_SelectedIndexChanged);
            // 
            // comboBoxHolderName
            // 
            this.comboBoxHolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxHolderName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHolderName.Enabled = false;
            this.comboBoxHolderName.FormattingEnabled = true;
            this.comboBoxHolderName.Location = new System.Drawing.Point(130, 45);
            this.comboBoxHolderName.Name = "comboBoxHolderName";
            this.comboBoxHolderName.Size = new System.Drawing.Size(182, 21);
            this.comboBoxHolderName.Sorted = true;
            this.comboBoxHolderName.TabIndex = 4;
            // 
            // comboBoxHolder
            // 
            this.comboBoxHolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxHolder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHolder.Enabled = false;
            this.comboBoxHolder.FormattingEnabled = true;
            this.comboBoxHolder.Location = new System.Drawing.Point(209, 18);
            this.comboBoxHolder.Name = "comboBoxHolder";
            this.comboBoxHolder.Size = new System.Drawing.Size(103, 21);
            this.comboBoxHolder.TabIndex = 2;
            this.comboBoxHolder.SelectedIndexChanged += new System.EventHandler(this.comboBoxHolder_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.radioButtonNoneHolder);
            this.groupBox1.Controls.Add(this.comboBoxAlias);
            this.groupBox1.Controls.Add(this.textBoxKeyword);
            this.groupBox1.Controls.Add(this.radioButtonIndividual);
            this.groupBox1.Controls.Add(this.labelHolderColumn);
            this.groupBox1.Controls.Add(this.radioButtonAliasSearch);
            this.groupBox1.Controls.Add(this.radioButtonKeywordSearch);
            this.groupBox1.Controls.Add(this.comboBoxHolder);
            this.groupBox1.Controls.Add(this.comboBoxHolderName);
            this.groupBox1.Location = new System.Drawing.Point(12, 152);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(327, 131);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Holder";
            // 
            // radioButtonNoneHolder
            // 
            this.radioButtonNoneHolder.AutoSize = true;
            this.radioButtonNoneHolder.Checked = true;
            this.radioButtonNoneHolder.Location = new System.Drawing.Point(19, 19);
            this.radioButtonNoneHolder.Name = "radioButtonNoneHolder";
            this.radioButtonNoneHolder.Size = new System.Drawing.Size(51, 17);
            this.radioButtonNoneHolder.TabIndex = 0;
            this.radioButtonNoneHolder.TabStop = true;
            this.radioButtonNoneHolder.Text = "None";
            this.radioButtonNoneHolder.UseVisualStyleBackColor = true;
            this.radioButtonNoneHolder.CheckedChanged += new System.EventHandler(this.radioButtonNoneHolder_CheckedChanged);
            // 
            // comboBoxAlias
            // 
            this.comboBoxAlias.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxAlias.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAlias.Enabled = false;
            this.comboBoxAlias.FormattingEnabled = true;
            this.comboBoxAlias.Location = new System.Drawing.Point(130, 98);
            this.comboBoxAlias.Name = "comboBoxAlias";
            this.comboBoxAlias.Size = new System.Drawing.Size(182, 21);
            this.comboBoxAlias.Sorted = true;
            this.comboBoxAlias.TabIndex = 8;
            // 
            // textBoxKeyword
            // 
            this.textBoxKeyword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxKeyword.Enabled = false;
            this.textBoxKeyword.Location = new System.Drawing.Point(130, 72);
            this.textBoxKeyword.Name = "textBoxKeyword";
            this.textBoxKeyword.Size = new System.Drawing.Size(182, 20);
            this.textBoxKeyword.TabIndex = 6;
            // 
            // radioButtonIndividual
            // 
            this.radioButtonIndividual.AutoSize = true;
            this.radioButtonIndividual.Location = new System.Drawing.Point(19, 46);
            this.radioButtonIndividual.Name = "radioButtonIndividual";
            this.radioButtonIndividual.Size = new System.Drawing.Size(107, 17);
            this.radioButtonIndividual.TabIndex = 3;
            this.radioButtonIndividual.Text = "Individual Search";
            this.radioButtonIndividual.UseVisualStyleBackColor = true;
            this.radioButtonIndividual.CheckedChanged += new System.EventHandler(this.radioButtonIndividual_CheckedChanged);
            // 
            // labelHolderColumn
            // 
            this.labelHolderColumn.AutoSize = true;
            this.labelHolderColumn.Enabled = false;
            this.labelHolderColumn.Location = new System.Drawing.Point(127, 21);
            this.labelHolderColumn.Name = "labelHolderColumn";
            this.labelHolderColumn.Size = new System.Drawing.Size(76, 13);
            this.labelHolderColumn.TabIndex = 1;
            this.labelHolderColumn.Text = "Holder Column";
            // 
            // radioButtonAliasSearch
            // 
            this.radioButtonAliasSearch.AutoSize = true;
            this.radioButtonAliasSearch.Location = new System.Drawing.Point(19, 99);
            this.radioButtonAliasSearch.Name = "radioButtonAliasSearch";
            this.radioButtonAliasSearch.Size = new System.Drawing.Size(84, 17);
            this.radioButtonAliasSearch.TabIndex = 7;
            this.radioButtonAliasSearch.Text = "Alias Search";
            this.radioButtonAliasSearch.UseVisualStyleBackColor = true;
            this.radioButtonAliasSearch.CheckedChanged += new System.EventHandler(this.radioButtonAliasSearch_CheckedChanged);
            // 
            // radioButtonKeywordSearch
            // 
            this.radioButtonKeywordSearch.AutoSize = true;
            this.radioButtonKeywordSearch.Location = new System.Drawing.Point(19, 73);
            this.radioButtonKeywordSearch.Name = "radioButtonKeywordSearch";
            this.radioButtonKeywordSearch.Size = new System.Drawing.Size(103, 17);
            this.radioButtonKeywordSearch.TabIndex = 5;
            this.radioButtonKeywordSearch.Text = "Keyword Search";
            this.radioButtonKeywordSearch.UseVisualStyleBackColor = true;
            this.radioButtonKeywordSearch.CheckedChanged += new System.EventHandler(this.radioButtonKeywordSearch_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.radioButtonNoDate);
            this.groupBox2.Controls.Add(this.radioButtonExpiryDate);
            this.groupBox2.Controls.Add(this.radioButtonGrantedDate);
            this.groupBox2.Controls.Add(this.radioButtonApplicationDate);
            this.groupBox2.Controls.Add(this.dateTimePickerTo);
            this.groupBox2.Controls.Add(this.dateTimePickerFrom);
            this.groupBox2.Controls.Add(this.labelToDate);
            this.groupBox2.Controls.Add(this.labelFromDate);
            this.groupBox2.Location = new System.Drawing.Point(345, 93);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(187, 175);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select Date";
            // 
            // radioButtonNoDate
            // 
            this.radioButtonNoDate.AutoSize = true;
            this.radioButtonNoDate.Checked = true;
            this.radioButtonNoDate.Location = new System.Drawing.Point(17, 89);
            this.radioButtonNoDate.Name = "radioButtonNoDate";
            this.radioButtonNoDate.Size = new System.Drawing.Size(51, 17);
            this.radioButtonNoDate.TabIndex = 3;
            this.radioButtonNoDate.TabStop = true;
            this.radioButtonNoDate.Text = "None";
            this.radioButtonNoDate.UseVisualStyleBackColor = true;
            this.radioButtonNoDate.CheckedChanged += new System.EventHandler(this.radioButtonNoDate_CheckedChanged);
            // 
            // radioButtonExpiryDate
            // 
            this.radioButtonExpiryDate.AutoSize = true;
            this.radioButtonExpiryDate.Location = new System.Drawing.Point(17, 66);
            this.radioButtonExpiryDate.Name = "radioButtonExpiryDate";
            this.radioButtonExpiryDate.Size = new System.Drawing.Size(79, 17);
            this.radioButtonExpiryDate.TabIndex = 2;
            this.radioButtonExpiryDate.Text = "Expiry Date";
            this.radioButtonExpiryDate.UseVisualStyleBackColor = true;
            this.radioButtonExpiryDate.CheckedChanged += new System.EventHandler(this.radioButtonExpiryDate_CheckedChanged);
            // 
            // radioButtonGrantedDate
            // 
            this.radioButtonGrantedDate.AutoSize = true;
            this.radioButtonGrantedDate.Location = new System.Drawing.Point(17, 43);
            this.radioButtonGrantedDate.Name = "radioButtonGrantedDate";
            this.radioButtonGrantedDate.Size = new System.Drawing.Size(89, 17);
            this.radioButtonGrantedDate.TabIndex = 1;
            this.radioButtonGrantedDate.Text = "Granted Date";
            this.radioButtonGrantedDate.UseVisualStyleBackColor = true;
            this.radioButtonGrantedDate.CheckedChanged += new System.EventHandler(this.radioButtonGrantedDate_CheckedChanged);
            // 
            // radioButtonApplicationDate
            // 
            this.radioButtonApplicationDate.AutoSize = true;
            this.radioButtonApplicationDate.Location = new System.Drawing.Point(17, 20);
            this.radioButtonApplicationDate.Name = "radioButtonApplicationDate";
            this.radioButtonApplicationDate.Size = new System.Drawing.Size(103, 17);
            this.radioButtonApplicationDate.TabIndex = 0;
            this.radioButtonApplicationDate.Text = "Application Date";
            this.radioButtonApplicationDate.UseVisualStyleBackColor = true;
            this.radioButtonApplicationDate.CheckedChanged += new System.EventHandler(this.radioButtonApplicationDate_CheckedChanged);
            // 
            // dateTimePickerTo
            // 
            this.dateTimePickerTo.Enabled = false;
            this.dateTimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerTo.Location = new System.Drawing.Point(66, 138);
            this.dateTimePickerTo.Name = "dateTimePickerTo";
            this.dateTimePickerTo.Size = new System.Drawing.Size(110, 20);
            this.dateTimePickerTo.TabIndex = 7;
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.Enabled = false;
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerFrom.Location = new System.Drawing.Point(66, 112);
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.Size = new System.Drawing.Size(110, 20);
            this.dateTimePickerFrom.TabIndex = 5;
            // 
            // labelToDate
            // 
            this.labelToDate.AutoSize = true;
            this.labelToDate.Enabled = false;
            this.labelToDate.Location = new System.Drawing.Point(14, 142);
            this.labelToDate.Name = "labelToDate";
            this.labelToDate.Size = new System.Drawing.Size(23, 13);
            this.labelToDate.TabIndex = 6;
            this.labelToDate.Text = "To:";
            // 
            // labelFromDate
            // 
            this.labelFromDate.AutoSize = true;
            this.labelFromDate.Enabled = false;
            this.labelFromDate.Location = new System.Drawing.Point(14, 116);
            this.labelFromDate.Name = "labelFromDate";
            this.labelFromDate.Size = new System.Drawing.Size(33, 13);
            this.labelFromDate.TabIndex = 4;
            this.labelFromDate.Text = "From:";
            // 
            // groupBoxLicenceType
            // 
            this.groupBoxLicenceType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxLicenceType.Controls.Add(this.checkBoxMoratorium);
            this.groupBoxLicenceType.Controls.Add(this.checkBoxGranted);
            this.groupBoxLicenceType.Controls.Add(this.checkBoxApplication);
            this.groupBoxLicenceType.Location = new System.Drawing.Point(12, 289);
            this.groupBoxLicenceType.Name = "groupBoxLicenceType";
            this.groupBoxLicenceType.Size = new System.Drawing.Size(327, 104);
            this.groupBoxLicenceType.TabIndex = 3;
            this.groupBoxLicenceType.TabStop = false;
            this.groupBoxLicenceType.Text = "Licence Type";
            // 
            // checkBoxMoratorium
            // 
            this.checkBoxMoratorium.AutoSize = true;
            this.checkBoxMoratorium.Location = new System.Drawing.Point(130, 71);
            this.checkBoxMoratorium.Name = "checkBoxMoratorium";
            this.checkBoxMoratorium.Size = new System.Drawing.Size(78, 17);
            this.checkBoxMoratorium.TabIndex = 2;
            this.checkBoxMoratorium.Text = "Moratorium";
            this.checkBoxMoratorium.UseVisualStyleBackColor = true;
            // 
            // checkBoxGranted
            // 
            this.checkBoxGranted.AutoSize = true;
            this.checkBoxGranted.Location = new System.Drawing.Point(130, 48);
            this.checkBoxGranted.Name = "checkBoxGranted";
            this.checkBoxGranted.Size = new System.Drawing.Size(64, 17);
            this.checkBoxGranted.TabIndex = 1;
            this.checkBoxGranted.Text = "Granted";
            this.checkBoxGranted.UseVisualStyleBackColor = true;
            // 
            // checkBoxApplication
            // 
            this.checkBoxApplication.AutoSize = true;
            this.checkBoxApplication.Location = new System.Drawing.Point(130, 25);
            this.checkBoxApplication.Name = "checkBoxApplication";
            this.checkBoxApplication.Size = new System.Drawing.Size(78, 17);
            this.checkBoxApplication.TabIndex = 0;
            this.checkBoxApplication.Text = "Application";
            this.checkBoxApplication.UseVisualStyleBackColor = true;
            // 
            // groupBoxLicenceNumber
            // 
            this.groupBoxLicenceNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxLicenceNumber.Controls.Add(this.labelTo);
            this.groupBoxLicenceNumber.Controls.Add(this.textBoxTo);
            this.groupBoxLicenceNumber.Controls.Add(this.textBoxFrom);
            this.groupBoxLicenceNumber.Controls.Add(this.checkBoxTenementNumberRange);
            this.groupBoxLicenceNumber.Location = new System.Drawing.Point(12, 573);
            this.groupBoxLicenceNumber.Name = "groupBoxLicenceNumber";
            this.groupBoxLicenceNumber.Size = new System.Drawing.Size(327, 87);
            this.groupBoxLicenceNumber.TabIndex = 22;
            this.groupBoxLicenceNumber.TabStop = false;
            this.groupBoxLicenceNumber.Text = "Licence Number";
            this.groupBoxLicenceNumber.Visible = false;
            // 
            // labelTo
            // 
            this.labelTo.AutoSize = true;
            this.labelTo.Enabled = false;
            this.labelTo.Location = new System.Drawing.Point(121, 45);
            this.labelTo.Name = "labelTo";
            this.labelTo.Size = new System.Drawing.Size(16, 13);
            this.labelTo.TabIndex = 23;
            this.labelTo.Text = "to";
            // 
            // textBoxTo
            // 
            this.textBoxTo.Enabled = false;
            this.textBoxTo.Location = new System.Drawing.Point(154, 42);
            this.textBoxTo.MaxLength = 15;
            this.textBoxTo.Name = "textBoxTo";
            this.textBoxTo.Size = new System.Drawing.Size(90, 20);
            this.textBoxTo.TabIndex = 24;
            // 
            // textBoxFrom
            // 
            this.textBoxFrom.Enabled = false;
            this.textBoxFrom.Location = new System.Drawing.Point(19, 42);
            this.textBoxFrom.MaxLength = 15;
            this.textBoxFrom.Name = "textBoxFrom";
            this.textBoxFrom.Size = new System.Drawing.Size(90, 20);
            this.textBoxFrom.TabIndex = 23;
            // 
            // checkBoxTenementNumberRange
            // 
            this.checkBoxTenementNumberRange.AutoSize = true;
            this.checkBoxTenementNumberRange.Location = new System.Drawing.Point(19, 19);
            this.checkBoxTenementNumberRange.Name = "checkBoxTenementNumberRange";
            this.checkBoxTenementNumberRange.Size = new System.Drawing.Size(149, 17);
            this.checkBoxTenementNumberRange.TabIndex = 0;
            this.checkBoxTenementNumberRange.Text = "Tenement Number Range";
            this.checkBoxTenementNumberRange.UseVisualStyleBackColor = true;
            this.checkBoxTenementNumberRange.CheckedChanged += new System.EventHandler(this.checkBoxTenementNumberRange_CheckedChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox5.Controls.Add(this.textBoxSelectionName);
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Location = new System.Drawing.Point(12, 399);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(327, 78);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Select Result";
            // 
            // textBoxSelectionName
            // 
            this.textBoxSelectionName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelectionName.Location = new System.Drawing.Point(17, 42);
            this.textBoxSelectionName.Name = "textBoxSelectionName";
            this.textBoxSelectionName.Size = new System.Drawing.Size(295, 20);
            this.textBoxSelectionName.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.Location = new System.Drawing.Point(17, 26);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(295, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Name Selection";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox6
            // 
            this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox6.Controls.Add(this.comboBoxTenementTable);
            this.groupBox6.Location = new System.Drawing.Point(12, 93);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(327, 53);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Tenement Table";
            // 
            // buttonConfig
            // 
            this.buttonConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConfig.Location = new System.Drawing.Point(398, 415);
            this.buttonConfig.Name = "buttonConfig";
            this.buttonConfig.Size = new System.Drawing.Size(110, 23);
            this.buttonConfig.TabIndex = 7;
            this.buttonConfig.Text = "Configure ...";
            this.buttonConfig.UseVisualStyleBackColor = true;
            this.buttonConfig.Click += new System.EventHandler(this.buttonConfig_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.checkBoxBrowse);
            this.groupBox3.Controls.Add(this.checkBoxMap);
            this.groupBox3.Controls.Add(this.checkBoxZoom);
            this.groupBox3.Controls.Add(this.checkBoxStatistics);
            this.groupBox3.Location = new System.Drawing.Point(345, 274);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(187, 119);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Selection Display";
            // 
            // checkBoxBrowse
            // 
            this.checkBoxBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxBrowse.AutoSize = true;
            this.checkBoxBrowse.Location = new System.Drawing.Point(17, 24);
            this.checkBoxBrowse.Name = "checkBoxBrowse";
            this.checkBoxBrowse.Size = new System.Drawing.Size(108, 17);
            this.checkBoxBrowse.TabIndex = 0;
            this.checkBoxBrowse.Text = "Browse Selection";
            this.checkBoxBrowse.UseVisualStyleBackColor = true;
            // 
            // checkBoxMap
            // 
            this.checkBoxMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxMap.AutoSize = true;
            this.checkBoxMap.Location = new System.Drawing.Point(17, 47);
            this.checkBoxMap.Name = "checkBoxMap";
            this.checkBoxMap.Size = new System.Drawing.Size(94, 17);
            this.checkBoxMap.TabIndex = 1;
            this.checkBoxMap.Text = "Map Selection";
            this.checkBoxMap.UseVisualStyleBackColor = true;
            // 
            // checkBoxZoom
            // 
            this.checkBoxZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxZoom.AutoSize = true;
            this.checkBoxZoom.Location = new System.Drawing.Point(17, 70);
            this.checkBoxZoom.Name = "checkBoxZoom";
            this.checkBoxZoom.Size = new System.Drawing.Size(135, 17);
            this.checkBoxZoom.TabIndex = 2;
            this.checkBoxZoom.Text = "Zoom map to Selection";
            this.checkBoxZoom.UseVisualStyleBackColor = true;
            // 
            // checkBoxStatistics
            // 
            this.checkBoxStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxStatistics.AutoSize = true;
            this.checkBoxStatistics.Location = new System.Drawing.Point(17, 93);
            this.checkBoxStatistics.Name = "checkBoxStatistics";
            this.checkBoxStatistics.Size = new System.Drawing.Size(115, 17);
            this.checkBoxStatistics.TabIndex = 3;
            this.checkBoxStatistics.Text = "Selection Statistics";
            this.checkBoxStatistics.UseVisualStyleBackColor = true;
            // 
            // FormTenementSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 488);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.buttonConfig);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBoxLicenceNumber);
            this.Controls.Add(this.groupBoxLicenceType);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.brandedTitleBar);
            this.Controls.Add(this.groupBox6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(552, 522);
            this.Name = "FormTenementSearch";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Tenement Search";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTenementSearch_FormClosing);
            this.Load += new System.EventHandler(this.FormTenementSearch_Load);
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._warningProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxLicenceType.ResumeLayout(false);
            this.groupBoxLicenceType.PerformLayout();
            this.groupBoxLicenceNumber.ResumeLayout(false);
            this.groupBoxLicenceNumber.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
