/*
 * A point bound to one row of a table through an IRowStore. Values are converted to float and
 * cached per column in a dictionary keyed by column index. Callers ask NeedInit, load a missing
 * column with InitRowField, and refresh cached columns with UpdateRowFields. Reading a column that
 * has never been loaded throws. Rebinding the data source empties the cache. Bin choice follows
 * the same pattern as the database-backed point, using the table's hash code as the table ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using System.Drawing;

namespace Galrono.Graph.PointData
{
    public class RowCachedPointData: IPointData
    {
        public event PointChangedHandler OnPointChanged = delegate {};
        /// <summary>
        /// Column index to value; a column is present only after a successful load or write.
        /// </summary>
        protected Dictionary<short, float> _valueArray;

        protected BinData _bin;
        protected int _nKey;
        private IRowStore _boundDataRow;
        protected bool _bSelected;
        protected int _tableID;

        public int Key
        {
            get { return this._nKey; }
        }
        public int TableIndex
        {
            get { return this._tableID; }
        }

        public virtual Color Color
        {
            get { return this._bin.Color; }
            set {
                // Uses Color equality, which for System.Drawing.Color also compares whether the
                // color is named, so the same ARGB under a different name still fetches a bin.
                if (this._bin.Color != value) {
                    this.Bin = BinManager.GetBin(value, this._bin.Size, this._bin.TextureIndex, this._tableID, this._bin);
                }
            }
        }
        public virtual int TextureIndex
        {
            get { return this._bin.TextureIndex; }
            set {
                if (this._bin.TextureIndex != value) {
                    this.Bin = BinManager.GetBin(this._bin.Color, this._bin.Size, value, this._tableID, this._bin);
                }
            }
        }
        public virtual float Size
        {
            get { return this._bin.Size; }
            set {
                if (this._bin.Size != value) {
                    this.Bin = BinManager.GetBin(this._bin.Color, value, this._bin.TextureIndex, this._tableID, this._bin);
                }
            }
        }

        public virtual BinData Bin
        {
            get { return this._bin; }
            set
            {
                if (this._bin != value)
                {
                    // The point leaves the old bin, BinChanged is raised, and only then does the
                    // point join the new bin, so handlers run before it is in the new bin's
                    // membership.
                    if (this._bin != null) {
                        this._bin.Remove(this);
                    }

                    if (this.OnPointChanged != null) {
                        this._bin = value;
                        this.TriggerPointBinChanged();
                    } else {
                        this._bin = value;
                    }
                    
                    if (this._bin != null) {
                        this._bin.Add(this);
                    }
                }
            }
        }

        public virtual float this[int index]
        {
            // A column that is not cached throws KeyNotFoundException; check NeedInit first. The
            // short cast limits column indexes to the short range.
            get { return this._valueArray[(short) index]; }
            set { this._valueArray[(short) index] = value; }
        }
        public virtual float X
        {
            get { return this._valueArray[(short) 0]; }
            set {
                this._valueArray[(short) 0] = value;
                this.OnPointChanged(this, PointChangedEventArgs.LocationChanged);
            }
        }
        public virtual float Y
        {
            get { return this._valueArray[(short) 1]; }
            set {
                this._valueArray[(short) 1] = value;
                this.OnPointChanged(this, PointChangedEventArgs.LocationChanged);
            }
        }
        public virtual bool Selected
        {
            get { return this._bSelected; }
            set
            {
                if (this._bSelected != value) {
                    this._bSelected = value;
                    this.OnPointChanged(this, PointChangedEventArgs.SelectionChanged);
                }
            }
        }
        public virtual IRowStore DataSource
        {
            get { return this._boundDataRow; }
            set
            {
                this._boundDataRow = value;
                // Clearing drops values read from the previous row, so every column must be
                // initialised again.
                this._valueArray.Clear();
            }
        }
        public RowCachedPointData(int nKey, DataRow row, ITableStore table)
        {
            // The dictionary must exist before DataSource is set, because the setter calls Clear
            // on it.
            this._valueArray = new Dictionary<short, float>();

            this.DataSource = new DataRowBackingStore(row, table);
            this._tableID = table.GetHashCode();
            this._nKey = nKey;

            // Assigning through the setter adds the point to its initial bin and raises
            // BinChanged.
            this.Bin = BinManager.GetBin(this._tableID);
        }

        public override int GetHashCode()
        {
            return this._nKey;
        }
        public bool NeedInit(int field)
        {
            return !this._valueArray.ContainsKey((short) field);
        }
        public bool InitRowField(int field)
        {
            if (field < 0) {
                return false;
            }
            try {
                // Add throws on a column that is already cached, so a second InitRowField for the
                // same field returns false. A value that cannot convert, such as DBNull, also
                // returns false and leaves the column uncached.
                this._valueArray.Add((short) field, (float) Convert.ToDouble(this._boundDataRow[field]));
            } catch {
                return false;
            }
            return true;
        }
        public virtual bool UpdateRowFields(int field)
        {
            try {
                // Adds or replaces the column. LocationChanged is raised for any column, not just
                // X or Y.
                this._valueArray[(short) field] = (float) Convert.ToDouble(this._boundDataRow[field]);
                this.OnPointChanged(this, PointChangedEventArgs.LocationChanged);
            } catch {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reloads every column of the bound row and skips any that fail to convert. For example,
        /// with 3 columns where one is DBNull, 2 succeed, one event fires, and the method returns
        /// true. If all fail, it returns false and raises no event.
        /// </summary>
        public virtual bool UpdateRowFields()
        {
            int n = 0;
            for (short i = 0; i < this._boundDataRow.Columns.Count; i++) {
                try {
                    this._valueArray[i] = (float) Convert.ToDouble(this._boundDataRow[i]);
                    n++;
                } catch { }
            }
            if (n > 0)
            {
                this.OnPointChanged(this, PointChangedEventArgs.LocationChanged);
                return true;
            }
            return false;
        }
        private void bin_OnBinChanged(object obj, BinChangedEventArgs args)
        {
            this.TriggerPointBinChanged();
        }

        public virtual void RemovedFromPoints(Points point) { }
        protected void TriggerPointLocationChanged()
        {
            this.OnPointChanged(this, PointChangedEventArgs.LocationChanged);
        }

        protected void TriggerPointSelectionChanged()
        {
            this.OnPointChanged(this, PointChangedEventArgs.SelectionChanged);
        }

        public void TriggerPointBinChanged()
        {
            this.OnPointChanged(this, PointChangedEventArgs.BinChanged);
        }

    }
}
