/*
 * Holds the contents of one LAS reader for display. SetView clears any previous content, then
 * places the reader's version, well, curve, parameter and other sections and its data table into
 * properties that raise change notifications. Assigning the data table also inserts a leading Id
 * column numbered from 1, and CreateColumnsCommand adjusts the grid columns generated from that
 * table. Clear empties each held collection and disposes the table before dropping the references,
 * so it acts on the instances that were assigned from the reader, except Other, which is a copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Galrono.IO.LasReader;
using Galrono.WPF.MVVM;
using LASManager.Properties;
using LASManager.Utilities;

namespace LASManager.ViewModels.Viewer
{
    [Export(typeof(FileDisplayViewModel))]
    public class FileDisplayViewModel : Screen
    {
        private double _width;
        private int _selectedIndex;
        private DataTable _ascii;
        private IList<ILasItem> _version;
        private IList<ILasItem> _curve;
        private BindableCollection<string> _other;
        private IList<ILasItem> _well;
        private IList<ILasItem> _param;
        private ICommand _createColumnsCommand;

        [ImportingConstructor]
        public FileDisplayViewModel()
        {
            // Index 0 is selected before any file is loaded.
            SelectedIndex = 0;
            DisplayName = Resources.LAS_FILE_VIEWER;
        }

        public double Width
        {
            get { return _width; }
            set
            {
                _width = value;
                NotifyOfPropertyChange(() => Width);
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }
   
        /// <summary>
        /// Adds a row Id column to the datatable
        /// </summary>
        private void AddColumnRowId(DataTable table)
        {
            if (table != null)
            {
                // The table must not already contain an Id column, or Columns.Add throws;
                // assigning the same table to Ascii twice would hit this.
                table.Columns.Add("Id", typeof(int));
                table.Columns["Id"].AutoIncrementSeed = 1;
                table.Columns["Id"].AutoIncrement = true;
                // Moving the column to ordinal 0 lets the loop address it as index 0.
                // AutoIncrement only numbers rows added later, so existing rows are filled by
                // hand: three rows get 1, 2 and 3.
                table.Columns["Id"].SetOrdinal(0);
                for (var rec = 0; rec < table.Rows.Count; rec++)
                {
                    table.Rows[rec][0] = rec + 1;
                }
                // Commits the filled values so the rows are not left marked as modified.
                table.AcceptChanges();
            }
        }

        public DataTable Ascii
        {
            get { return _ascii; }
            set
            {
                _ascii = value;
                
                /* Add serial numbers column for easier data viewing */
                AddColumnRowId(_ascii);

                NotifyOfPropertyChange(() => Ascii);
            }
        }

        public IList<ILasItem> Version
        {
            get { return _version; }
            set
            {
                _version = value;
                NotifyOfPropertyChange(() => Version);
            }
        }

        public IList<ILasItem> Curve
        {
            get { return _curve; }
            set
            {
                _curve = value;
                NotifyOfPropertyChange(() => Curve);
            }
        }

        public void Clear()
        {
            if (Version != null)
            {
                // Emptying before nulling affects every holder of the same list instance, not just
                // this view model.
                Version.Clear();
                Version = null;
            }

            if (Ascii != null)
            {
                // The table is disposed and must not be reused; setting Ascii to null makes
                // AddColumnRowId skip its work.
                Ascii.Clear();
                Ascii.Dispose();
                Ascii = null;
            }
            
            if (Curve != null)
            {
                Curve.Clear();
                Curve = null;
            }

            if (Well != null)
            {
                Well.Clear();
                Well = null;
            }

            if (Other != null)
            {
                Other.Clear();
                Other = null;
            }
            
            if (Param != null)
            {
                Param.Clear();
                Param = null;
            }
        }

        public void SetView(ILasReader reader)
        {
            // Clearing first means a null reader leaves every section null instead of showing the
            // previous file.
            Clear();
            if (reader != null)
            {
                Version = reader.VersionInfo.Items;
                Ascii = reader.LasDataset;
                Curve = reader.LasDefinitions;
                Well = reader.WellInfo.Items;
                // Other is copied into a new collection, so Clear later empties only this copy.
                Other = new BindableCollection<string>(reader.Other);
                Param  = reader.LasParams;
            }
        }

        public BindableCollection<string> Other
        {
            get { return _other; }
            set
            {
                _other = value;  
                NotifyOfPropertyChange(() => Other);
            }
        }

        public IList<ILasItem> Well
        {
            get { return _well; }
            set
            {
                _well = value;
                NotifyOfPropertyChange(() => Well);
            }
        }

        public IList<ILasItem> Param
        {
            get { return _param; }
            set
            {
                _param = value;
                NotifyOfPropertyChange(() => Param);
            }
        }

        public ICommand CreateColumnsCommand
        {
            get
            {
                // Created on first access and cached; the predicate always allows execution.
                return _createColumnsCommand ??
                       (_createColumnsCommand =
                        new RelayCommand(param =>
                                           {
                                               // The parameter is expected to be the DataGrid's
                                               // AutoGeneratingColumn event arguments; anything
                                               // else is ignored.
                                               var e = param as DataGridAutoGeneratingColumnEventArgs;
                                               if (e != null)
                                               {
                                                   // The Id column gets a blank but sortable header.
                                                   // After the switch, every header has its underscores
                                                   // doubled: a column DEPT_M gets header DEPT__M,
                                                   // which WPF displays as DEPT_M.
                                                   switch (e.PropertyName)
                                                   {
                                                       case "Id":
                                                           e.Column.Header = string.Empty;
                                                           e.Column.CanUserSort = true;
                                                           break;
                                                   }

                                                   /* Escape underscores so they are not taken as access keys */
                                                   e.Column.Header = e.Column.Header.ToString().Replace("_", "__");
                                                   
                                                   e.Column.CanUserResize = true;
                                               }
                                           }, param => true
                                         ));
            }
        }
    }
}
