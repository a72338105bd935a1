/*
 * Lists the downhole tables of a drillhole project for the user to pick from. When a table is
 * selected, it fetches that table's assay fields and publishes the name and fields through the
 * event aggregator as a SelectedDownholeTable message. OnLoad fills the list from the project
 * model. Clear empties both the selection and the list without publishing anything, because the
 * setter publishes only for non-null values. Dispose passes disposal on to the injected project
 * model.
 */
using Caliburn.Micro;
using LASManager.Models.Common;
using LASManager.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace LASManager.ViewModels.Template
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DrillholeProjectTableViewModel : Screen, IDisposable
    {
        private IEventAggregator _events;
        private IDrillholeProject _drillholeProjectModel;
        private string _selectedDownholeTable;
        public BindableCollection<string> _downholeTables;

        [ImportingConstructor]
        public DrillholeProjectTableViewModel(IEventAggregator events, IDrillholeProject drillholeProjectModel)
        {
            _events = events;
            _drillholeProjectModel = drillholeProjectModel;
        }

        public void OnLoad()
        {
            GetDownholeTables();
        }

        internal void Clear()
        {
            // Setting null still raises the change notification but skips the field lookup and the
            // publish, so clearing sends no message to subscribers.
            SelectedDownholeTable = null;
            DownholeTables = null;
        }
        
        public void GetDownholeTables()
        {
            // Replaces the whole collection rather than updating it in place, and the setter's
            // notification makes the bound list refresh.
            DownholeTables = _drillholeProjectModel.GetDownholeTables().ToBindableCollection();
        }

        public string SelectedDownholeTable
        {
            get { return _selectedDownholeTable; }
            set
            {
                _selectedDownholeTable = value;
                NotifyOfPropertyChange(() => SelectedDownholeTable);
               
                // The notification is raised before this check, so the view also sees a cleared
                // selection. Only a real table name leads to GetAssayTableFields and a publish,
                // and the fields are fetched before the message is built.
                if (value != null)
                {
                    List<string> tableFields = _drillholeProjectModel.GetAssayTableFields(_selectedDownholeTable);
                    var selectedDownholeTable = new SelectedDownholeTable()
                    {
                        TableFields = tableFields,
                        TableName = _selectedDownholeTable
                    };

                    _events.Publish(selectedDownholeTable);
                }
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

        #region IDisposable Members

        /// <summary>
        /// Only the project model is disposed here; the event aggregator is not touched.
        /// </summary>
        public void Dispose()
        {
            if (_drillholeProjectModel != null)
            {
                _drillholeProjectModel.Dispose();
            }
        }


        #endregion
    }

    /// <summary>
    /// Message published on each non-null selection, carrying the table name and the field list the
    /// project model returned for it.
    /// </summary>
    public class SelectedDownholeTable
    {
        public string TableName { get; set; }
        public List<string> TableFields { get; set; }
    }
}
