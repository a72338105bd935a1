using System;
using System.Data;
using System.Drawing;
using XDate = ZedGraph.XDate;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// A IPointData using a DataRow as the source of data
    /// </summary>
    public class RowPointData : IPointData
    {

        #region Variables
        /// <summary>
        /// Default BinData class for this PointData
        /// </summary>
        protected BinData _bin;

        /// <summary>
        /// A primary key used to uniquely identify this Point
        /// </summary>
        protected int _nKey;

        /// <summary>
        /// Whether or not this point is selected
        /// </summary>
        protected bool _bSelected;


        /// <summary>
        /// The table using this point
        /// </summary>
        protected int _tableIndex;

        /// <summary>
        /// Union of all objects interested in changes to this point
        /// </summary>
        private PointChangedHandler _onPointChanged;

        /// <summary>
        /// The row data for this PointData
        /// </summary>
        private IRowStore _boundDataRow;

        #endregion

        #region Events
        /// <summary>
        /// All the point data does is say point changed when anythign changes it
        /// </summary>
        public event PointChangedHandler OnPointChanged
        {
            add
            {
                //Thread safe += operator
                PointChangedHandler original;
                // Lock-free add: Delegate.Combine builds a new delegate, and CompareExchange
                // installs it only if no other thread replaced the field since it was read;
                // otherwise the loop retries with the newer value.
                PointChangedHandler comparitor;
                original = _onPointChanged;
                do
                {
                    comparitor = original;
                    PointChangedHandler newValue = (PointChangedHandler)Delegate.Combine(comparitor, value);
                    original = System.Threading.Interlocked.CompareExchange(ref _onPointChanged, newValue, comparitor);
                }
                while (original != comparitor);
            }
            remove
            {
                //Thread safe -= operator
                PointChangedHandler original;
                // Same compare-and-swap retry as add, using Delegate.Remove; removing a handler
                // that is not subscribed leaves the list unchanged.
                PointChangedHandler comparitor;
                original = _onPointChanged;
                do
                {
                    comparitor = original;
                    PointChangedHandler newValue = (PointChangedHandler)Delegate.Remove(comparitor, value);
                    original = System.Threading.Interlocked.CompareExchange(ref _onPointChanged, newValue, comparitor);
                }
                while (original != comparitor);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// A primary key to identify this point
        /// </summary>
        public int Key { get { return _nKey; } }

        /// <summary>
        /// The table using this point's unique identifer
        /// </summary>
        public int TableIndex { get { return _tableIndex; } }

        /// <summary>
        /// The Color of this point
        /// </summary>
        public virtual Color Color
        {
            get
            {
                return _bin.Color;
            }
            set
            {
                if (_bin.Color != value)
                {
                    // Points never edit a shared bin in place, because other points in the same
                    // group would change too. Instead BinManager is asked for a bin with the new
                    // colour and the current size and texture, and the point moves to it.
                    Bin = BinManager.GetBin(value, _bin.Size, _bin.TextureIndex, _tableIndex, _bin);
                }//else same no need to set
            }
        }

        /// <summary>
        /// The texture index of this point
        /// </summary>
        public virtual int TextureIndex
        {
            get
            {
                return _bin.TextureIndex;
            }
            set
            {
                if (_bin.TextureIndex != value)
                {
                    // Moves the point to a bin that differs only in texture index, so other points
                    // sharing the old bin keep their look.
                    Bin = BinManager.GetBin(_bin.Color, _bin.Size, value, _tableIndex, _bin);
                }//else same no need to set
            }
        }

        /// <summary>
        /// The size of this point
        /// </summary>
        public virtual float Size
        {
            get
            {
                return _bin.Size;
            }
            set
            {
                if (_bin.Size != value)
                {
                    // Moves the point to a bin that differs only in size; the float comparison is
                    // exact, so any tiny difference still causes a lookup.
                    Bin = BinManager.GetBin(_bin.Color, value, _bin.TextureIndex, _tableIndex, _bin);
                }//else same no need to set
            }
        }

        /// <summary>
        /// The bin this point belongs to
        /// </summary>
        public virtual BinData Bin
        {
            get
            {
                return _bin;
            }
            set
            {
                if (_bin != value)
                {
                    // The point leaves its old bin before joining the new one, so it is never
                    // counted in two bins at once.
                    if (_bin != null)
                    {
                        _bin.Remove(this);
                        _bin.OnBinChanged -= new BinChangedHandler(bin_OnBinChanged);
                    }

                    //If any one is listening Let them know the point changed
                    if (_onPointChanged != null)
                    {
                        _bin = value;
                        // Listeners are told only after _bin holds the new value, so a handler
                        // reading Bin sees the new bin.
                        _onPointChanged(this, PointChangedEventArgs.BinChanged);
                    }
                    else
                    {
                        _bin = value;
                    }

                    if (_bin != null)
                    {
                        _bin.Add(this);
                        // A handler is added each time the point joins a bin, and it is removed
                        // when the point leaves that bin.
                        _bin.OnBinChanged += new BinChangedHandler(bin_OnBinChanged);
                    }
                }//else same no need to set
            }
        }


        /// <summary>
        /// Property for accessing the data of this point
        /// </summary>
        /// <param name="index">The data column</param>
        /// <returns>The value at the data column</returns>
        public virtual float this[int index]
        {
            get
            {
                try
                {
                    // Negative indices, including -1, mean no column and give NaN rather than an
                    // exception.
                    if (index < 0)
                    {
                        return float.NaN;
                    }
                    // DateTime values are turned into spreadsheet-style serial day numbers
                    // (XLDate), so dates can be plotted on a numeric axis.
                    if (_boundDataRow[index].GetType() == typeof(DateTime))
                    {
                        double xlDate = XDate.DateTimeToXLDate((DateTime)_boundDataRow[index]);
                        return (float)xlDate;
                    }
                    else
                    {
                        return (float)Convert.ToDouble(_boundDataRow[index]);
                    }


                }
                catch
                {
                    // Any failure, such as DBNull, text that is not a number or a bad index, gives
                    // NaN rather than an exception, so one bad cell does not stop rendering.
                    return float.NaN;
                }
            }
            set
            {
                // Stores the float without any conversion back, and unlike X and Y it raises no
                // change event.
                _boundDataRow[index] = value;
            }
        }

        /// <summary>
        /// The X Component of this point
        /// </summary>
        public virtual float X
        {
            get { return this[0]; }
            set
            {
                // X is column 0 of the row; writing it raises LocationChanged after the row is
                // updated.
                this[0] = value;

                //Let them know the XY changed
                if (_onPointChanged != null)
                {
                    _onPointChanged(this, PointChangedEventArgs.LocationChanged);
                }
            }
        }

        /// <summary>
        /// The Y Component of this point
        /// </summary>
        public virtual float Y
        {
            get { return this[1]; }
            set
            {
                // Y is column 1 of the row.
                this[1] = value;

                //Let them know the XY changed
                if (_onPointChanged != null)
                {
                    _onPointChanged(this, PointChangedEventArgs.LocationChanged);
                }
            }
        }

        /// <summary>
        /// Whether or not this point is selected
        /// </summary>
        public virtual bool Selected
        {
            get
            {
                return _bSelected;
            }
            set
            {
                if (_bSelected != value)
                {
                    _bSelected = value;

                    //Let them know the selection changed
                    if (_onPointChanged != null)
                    {
                        _onPointChanged(this, PointChangedEventArgs.SelectionChanged);
                    }
                }
                //else same no need to set
            }
        }

        /// <summary>
        /// The Row Accessor interface for retrieving the values for this point
        /// </summary>
        public virtual IRowStore DataSource
        {
            get { return _boundDataRow; }
            set { _boundDataRow = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// When no table is given, _tableIndex stays 0. A table's identity is its hash code, so two
        /// tables with the same hash share bins.
        /// </summary>
        public RowPointData(int nKey, DataRow row, ITableStore table = null)
        {
            DataSource = new DataRowBackingStore(row, table);
            _nKey = nKey;
            if (table != null)
            {
                _tableIndex = table.GetHashCode();
            }
            // Every new point starts in the default bin for its table, which also registers it
            // with that bin.
            Bin = BinManager.GetBin(_tableIndex);
        }

        /// <summary>
        /// Takes a table identifier directly; the backing store gets no table.
        /// </summary>
        public RowPointData(int nKey, DataRow row, int tableID)
        {
            DataSource = new DataRowBackingStore(row, null);
            _nKey = nKey;
            _tableIndex = tableID;
            Bin = BinManager.GetBin(_tableIndex);
        }

        #endregion

        #region Methods
        /// <summary>
        /// The key alone gives the hash. Equals is not overridden, so hashed collections still
        /// compare by reference.
        /// </summary>
        public override int GetHashCode()
        {
            return _nKey;
        }

        /// <summary>
        /// For checking whether or not a particular column data is up to date
        /// This is to facilitate dynamic lookups on columns that are somehow derived from other columns
        /// </summary>
        /// <param name="field">The index of the field to check</param>
        /// <returns>Whether or not the state for that field has been created</returns>
        public bool NeedInit(int field)
        {
            // Only string columns count as needing init, since they hold text that must be parsed
            // rather than numbers.
            if (_boundDataRow != null && _boundDataRow.Columns[field].DataType == typeof(string))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// For updating a particular column data in a database
        /// Typically because the lookpup was dynamic and needs to be stored.
        /// </summary>
        /// <param name="field">The field index to update</param>
        /// <returns>true if the field's value parses as a number</returns>
        public bool InitRowField(int field)
        {
            float num;
            // Checks only that the value parses as a float; the row itself is not changed.
            if (Single.TryParse(_boundDataRow[field].ToString(), out num))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true if the data row had to be updated meaning the point state has to be flagged as dirty
        /// </summary>
        /// <returns>true if the pointdata has changed</returns>
        public virtual bool UpdateRowFields(int field)
        {
            // Always reports a change and raises LocationChanged, whatever the field.
            TriggerPointLocationChanged();
            return true;
        }
        public virtual bool UpdateRowFields()
        {
            return true;
        }
        #endregion


        private void bin_OnBinChanged(object obj, BinChangedEventArgs args)
        {
            TriggerPointBinChanged();
        }

        public virtual void RemovedFromPoints(Points point)
        {

        }

        protected void TriggerPointLocationChanged()
        {
            if (_onPointChanged != null)
            {
                _onPointChanged(this, PointChangedEventArgs.LocationChanged);
            }
        }

        protected void TriggerPointSelectionChanged()
        {
            if (_onPointChanged != null)
            {
                _onPointChanged(this, PointChangedEventArgs.SelectionChanged);
            }
        }

        public void TriggerPointBinChanged()
        {
            if (_onPointChanged != null)
            {
                _onPointChanged(this, PointChangedEventArgs.BinChanged);
            }
        }
    }
}
