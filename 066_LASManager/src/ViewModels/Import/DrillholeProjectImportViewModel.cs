/*
 * Lets the user choose where imported LAS data goes in a drillhole project: an existing downhole
 * table (Append) or a new table name. It reads the project name, path, table list and running
 * state from the injected project model. It validates entered values through the IDataErrorInfo
 * indexer, which records each property's result in _validProperties and recomputes IsValid. Clear
 * resets everything and RefreshProject reloads from the model, so OnLoad calls them in that order.
 * ImportViewModel sets Append from the selected template and reads IsValid, the names and the path
 * before importing.
 */
using Caliburn.Micro;
using LASManager.Models.Common;
using LASManager.Properties;
using LASManager.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Text.RegularExpressions;

namespace LASManager.ViewModels.Import
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class DrillholeProjectImportViewModel : Screen, IDisposable, IDataErrorInfo
    {
        private IEventAggregator _events;
        private IDrillholeProject _drillholeProjectModel;
        private bool _append;
        private string _drillholeProjectName;
        private bool _isDrillholeProjectRunning;
        private string _drillholeProjectPath;
        private string _newTableName;
        private string _selectedDownholeTable;
        public BindableCollection<string> _downholeTables;

        [ImportingConstructor]
        public DrillholeProjectImportViewModel(IEventAggregator events, IDrillholeProject drillholeProject)
        {
            _events = events;
            _drillholeProjectModel = drillholeProject;
            // At first the project counts as running only if the module runs and a project name is
            // set; RefreshProject later uses the running check alone.
            _isDrillholeProjectRunning = drillholeProject.IsDrillholeModuleRunning() && !string.IsNullOrEmpty(drillholeProject.DrillholeProjectName);
            _validProperties = new Dictionary<string, bool>();
        }

        private IDrillholeProject DrillholeProject
        {
            get { return _drillholeProjectModel; }
        }

       public void OnLoad()
        {
            Clear();
            RefreshProject();
        }

        public void Clear()
        {
            // Emptying the map and forcing IsValid false means nothing counts as valid until the
            // view queries the indexer again.
            _validProperties.Clear();
            IsValid = false;
            _isDrillholeProjectRunning = false;
            _drillholeProjectName = "";
            DownholeTables = null;
            _drillholeProjectPath = null;
            NewTableName = "";
            SelectedDownholeTable = null;
        }

        public bool Append
        {
            get { return _append; }
            // The setter also notifies NewTableName and SelectedDownholeTable because their
            // validation depends on Append; the notifications make bound views query the indexer
            // again, so switching mode updates both error messages.
            set
            {
                _append = value;
                NotifyOfPropertyChange(() => Append);
                NotifyOfPropertyChange(() => NewTableName);
                NotifyOfPropertyChange(() => SelectedDownholeTable);
            }
        }

        public string DrillholeProjectName
        {
            get { return _drillholeProjectName; }
            set
            {
                _drillholeProjectName = value;
                NotifyOfPropertyChange(() => DrillholeProjectName);
            }
        }

        public void RefreshProject()
        {
            // Clearing the selection first means a refresh always leaves no table selected.
            SelectedDownholeTable = null;
            DownholeTables = _drillholeProjectModel.GetDownholeTables().ToBindableCollection();
            DrillholeProjectName = _drillholeProjectModel.DrillholeProjectName;
            _drillholeProjectPath = _drillholeProjectModel.DrillholeProjectPath;
            NotifyOfPropertyChange(() => DrillholeProjectPath);
            _isDrillholeProjectRunning = _drillholeProjectModel.IsDrillholeModuleRunning();
            NotifyOfPropertyChange(() => IsDrillholeProjectRunning);
        }

        public bool IsDrillholeProjectRunning
        {
            get { return _isDrillholeProjectRunning; }
        }

        public string DrillholeProjectPath
        {
            get { return _drillholeProjectPath; }
        }

        public string NewTableName
        {
            get
            {
                return _newTableName;
            }
            set
            {
                _newTableName = value;
                NotifyOfPropertyChange(() => NewTableName);
            }
        }

        public string SelectedDownholeTable
        {
            get
            {
                return _selectedDownholeTable;
            }
            set
            {
                _selectedDownholeTable = value;
                NotifyOfPropertyChange(() => SelectedDownholeTable);
            }
        }

        public BindableCollection<string> DownholeTables
        {
            get
            {
                return _downholeTables;
            }
            set
            {
                _downholeTables = value;
                NotifyOfPropertyChange(() => DownholeTables);
            }
        }

        /// <summary>
        /// Disposes the injected project model, which this view model treats as its own.
        /// </summary>
        public void Dispose()
        {
            if (_drillholeProjectModel != null) { _drillholeProjectModel.Dispose(); }
        }

        private bool _IsValid;

        public bool IsValid
        {
            get
            {
                return _IsValid;
            }
            set
            {
                _IsValid = value;
                NotifyOfPropertyChange(() => IsValid);
            }
        }

        public string Error { get { return null; } }

        #region ValidateProperties
        /// <summary>
        /// Maps each property name the indexer has checked to whether its last check passed;
        /// properties never queried are absent and do not affect IsValid.
        /// </summary>
        private Dictionary<string, bool> _validProperties;

        /// <summary>
        /// Called by WPF bindings for each property; unknown names give a null error and are
        /// recorded as valid. Each call updates the map and recomputes IsValid, so IsValid reflects
        /// only the properties queried since the last Clear.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string error = null;
                switch (columnName)
                {
                    case "SelectedDownholeTable":
                        {
                            // A missing selection is an error only in Append mode; in New mode any
                            // selection is accepted.
                            error = string.IsNullOrEmpty(SelectedDownholeTable) && Append ? Resources.DRILLHOLE_TABLE_SELECT : "";
                            break;
                        }
                    case "NewTableName":
                        {
                            // In Append mode the new table name is unused, so it always passes.
                            if (Append)
                            {
                                error = "";
                                break;
                            }
                            // The character check runs first, then the emptiness and existence
                            // checks; for example "Holes-2" fails on the hyphen, while "Holes_2"
                            // passes and is then checked against the project's tables.
                            error = ValidTableName(NewTableName);
                            if (string.IsNullOrEmpty(error))
                                error = EvaluateNewTableName(NewTableName);
                            break;
                        }
                    case "DrillholeProjectName":
                        {
                            error = string.IsNullOrEmpty(DrillholeProjectName) ? Resources.DRILLHOLE_PROJECT_NULL : "";
                            break;
                        }
                }
                _validProperties[columnName] = string.IsNullOrEmpty(error);
                ValidateProperties();
                return error;
            }
        }

        /// <summary>
        /// Returns an empty string for valid input; null or empty names pass here and are reported
        /// by EvaluateNewTableName instead. The regex allows only ASCII letters, digits and
        /// underscores, so "Au ppm" fails because of the space.
        /// </summary>
        internal string ValidTableName(string tableName)
        {
            Regex rx = new Regex(@"^[A-Za-z0-9_]*$");

            if(Append)
            {
                return "";
            }
            
            if (string.IsNullOrEmpty(tableName))
            {
                return "";
            }

            if (rx.IsMatch(tableName))
            {
                return "";
            }
            else
            {
                return Resources.INVALID_TABLE_NAME;
            }
        }

        /// <summary>
        /// Tests NewTableName in both modes; ImportViewModel.ValidateInput calls it before
        /// importing.
        /// </summary>
        public bool TableExistsInDrillholeProject()
        {
            return _drillholeProjectModel.TableExistsInDrillholeProject(NewTableName);
        }

        public string EvaluateNewTableName(string newName)
        {
            string error = null;
            // A blank or whitespace-only name is an error only when creating a new table.
            if (string.IsNullOrEmpty(newName) || newName.Trim().Length == 0)
            {
                if (!Append) { error = Resources.DRILLHOLE_TABLE_NAME_CREATE; }
                
            }

            // The existence check runs even for blank names and replaces the blank-name message
            // when the model reports that the name exists.
            if(_drillholeProjectModel.TableExistsInDrillholeProject(newName))
            {
                error = Resources.DRILLHOLE_TABLE_EXISTS_PROJECT;
            }
            return error;
        }

        /// <summary>
        /// IsValid is true only when every recorded result is true; a map holding a single passing
        /// entry also gives true.
        /// </summary>
        private void ValidateProperties()
        {
            foreach (bool b in _validProperties.Values)
            {
                if(!b)
                {
                    IsValid = false;
                    return;
                }
            }

            IsValid = true;
        }      
        #endregion

    }
}
