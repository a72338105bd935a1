/*
 * Builds, and keeps in step, a list of open tables the user can pick from. LoadOpenTables runs in
 * the constructor and can be called again to refresh the list. It fetches the current table array
 * from the connection and adds each writable table that is not already listed and is not a result,
 * mappable or system table. It then removes entries whose table is no longer returned. Existing
 * entries are kept rather than rebuilt. Setting SelectedTable raises TableSelected so a listener
 * can react to the user's choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Galrono.Core.MIController;
using Galrono.WPF.MVVM;

namespace SingleRecordEntryDock.ViewModels
{
    public class OpenTablesVM : NotifyPropertyChange
    {
        #region Events

        /// <summary>
        /// Raised with null event args on every SelectedTable assignment, including null or the
        /// same table again.
        /// </summary>
        public event EventHandler TableSelected;

        #endregion

        #region Private Variables

        ObservableCollection<OpenTableVM> _tables;
        OpenTableVM _selectedTable;

        #endregion

        #region Ctor

        public OpenTablesVM()
        {
            LoadOpenTables(); 
        }

        #endregion

        #region Public Methods

        public void LoadOpenTables()
        {
            Galrono.Core.MIController.MITable[] tableArray=null;

            if (Tables == null)
            {
                Tables = new ObservableCollection<OpenTableVM>();                    
            }

            // Any exception from the cast or the fetch is swallowed and leaves tableArray null.
            // That ends the refresh with the current list untouched, so no entries are removed
            // when the fetch fails.
            try
            {
                tableArray = ((Galrono.Core.MIController.MIProConnection)Galrono.Core.MIController.GalronoConnection.Instance).GetTableArray(true, true, false, false, false);
            }
            catch (Exception)
            { }           

            if (tableArray == null)
            {
                return;
            }

            foreach (Galrono.Core.MIController.MITable table in tableArray)
            {
                // Names are compared ordinally, so the check is case-sensitive. A table that is
                // already listed keeps its entry, and its image is not recomputed.
                bool fExists = Tables.Where(x => string.CompareOrdinal(x.Name, table.Name) == 0).Any();

                if (!fExists)
                {
                    bool isReadOnly = table.IsReadOnly;

                    if (!isReadOnly)
                    {
                        bool isResultTable;
                        bool isMappableTable;
                        bool isSystemTable;
                        bool isLockedTable;

                        // If the type query fails, or the table is a result, mappable or system
                        // table, it is treated like a read-only table and skipped. Locked tables
                        // are not excluded.
                        bool fSuccess = table.GetType(out isResultTable, out isMappableTable, out isSystemTable, out isLockedTable);

                        if (!fSuccess ||
                            isResultTable ||
                            isMappableTable ||
                            isSystemTable)
                        {
                            isReadOnly = true;
                        }
                    }

                    // Only writable tables are added, so isReadOnly is false here and only the two
                    // non-read-only branches of GetTableImage can apply.
                    if (!isReadOnly)
                    {
                        bool isValid = GetValidatedTable(table);
                        string image = GetTableImage(isValid, isReadOnly, table.IsMappable);
                        Tables.Add(new OpenTableVM {Name = table.Name,Image = image});
                    }
                }
            }

            // Delete a table from the list if it has been deleted in the grid
            List<OpenTableVM> lst = new List<OpenTableVM>();
            {
                // Stale entries are collected first and removed afterwards, because removing from
                // Tables while this foreach enumerates it would throw.
                foreach (OpenTableVM table in Tables)
                {
                    if (!tableArray.Where(x => x.Name == table.Name).Any())
                    {
                        lst.Add(table);
                    }
                }

                for (int i = lst.Count - 1; i >= 0; i--)
                {
                    Tables.Remove(lst[i]);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A table counts as validated when any metadata key starts with the validation prefix;
        /// null metadata counts as not validated.
        /// </summary>
        bool GetValidatedTable(Galrono.Core.MIController.MITable table)
        {
            Hashtable HashTbl = table.GetAllMetadata();

            if (HashTbl != null)
            {
                 return HashTbl.Cast<DictionaryEntry>().Where(x => x.Key.ToString().StartsWith("\\Discover\\TableValidation\\")).Any();
            }
            return false;
        }

        /// <summary>
        /// Returns one of six fixed names. For example, a writable, non-mappable table that has
        /// validation metadata gets TABLE_VALID, and a mappable read-only table gets
        /// MAPPER_READONLY.
        /// </summary>
        string GetTableImage(bool isValid, bool isReadOnly, bool isMappable)
        {
            string imagePath = "";
            if (isMappable)
            {
                if (!isReadOnly)
                {
                    imagePath = isValid ? "MAPPER_VALID" : "MAPPER";
                }
                else
                {
                    imagePath = "MAPPER_READONLY";
                }
            }
            else if (!isReadOnly)
            {
                imagePath = isValid ? "TABLE_VALID" : "TABLE";
            }
            else
            {
                imagePath = "TABLE_READONLY";
            }
            return imagePath;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// LoadOpenTables creates the collection only when it is null, so a refresh changes the
        /// same collection in place and bound views see item additions and removals.
        /// </summary>
        public ObservableCollection<OpenTableVM> Tables
        {
            get { return _tables; }
            set
            {
                _tables = value;
                OnPropertyChanged("Tables");
            }
        }

        public OpenTableVM SelectedTable
        {
            get { return _selectedTable; }
            set
            {
                _selectedTable = value;
                OnPropertyChanged("SelectedTable");

                // Raise the TableSelected event whenever a new table is selected in the control
                // This is primarily used by the MDB so that it can switch the tables automatically when the
                // user alters the selection
                if (TableSelected != null)
                {
                    TableSelected(this, null);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// One list entry. Each setter raises change notification, so changing a listed entry's name or
    /// image updates the bound view.
    /// </summary>
    public class OpenTableVM : NotifyPropertyChange
    {
        #region Private Members

        private string _name;
        private string _image;
        
        #endregion

        #region Public Properties
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value; OnPropertyChanged("Name");
            }
        }
        public string Image
        {
            get { return _image; }
            set
            {
                _image = value; OnPropertyChanged("Image");
            }
        }
        #endregion
    }
}
