/*
 * A point that keeps no values of its own. Each read or write of X, Y or the indexer goes to the
 * shared cached table store, addressed by this point's key and a column number. The point itself
 * holds only its bin and selection flag. Changing Color, Size or TextureIndex asks BinManager for
 * a bin with the new look, passing the store's hash code and the current bin, and then moves the
 * point there through the Bin setter. The Bin setter keeps bin membership in step and raises
 * BinChanged.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;

namespace Galrono.Graph.PointData
{
	public class DirectDBPointData: IPointData
	{
		public event PointChangedHandler OnPointChanged = delegate {};
        private ICachedTableStore _store;
		
		protected BinData _bin;
		protected int _nKey;
		protected bool _bSelected;
        
		public int Key
		{
			get { return this._nKey; }
		}
		public int TableIndex
		{
			// The store's hash code serves as the table identity passed to BinManager.
			get { return this._store.GetHashCode(); }
		}
		public virtual Color Color
		{
			get { return this._bin.Color; }
			set {
                // Colors are compared by ARGB value, so a named color and its ARGB twin count as
                // equal and keep the current bin.
                if (this._bin.Color.ToArgb() != value.ToArgb()) {
                    this.Bin = BinManager.GetBin(value, this._bin.Size, this._bin.TextureIndex, this._store.GetHashCode(), this._bin);
                }
            }
		}
		public virtual int TextureIndex
		{
			get { return this._bin.TextureIndex; }
			set {
				if (this._bin.TextureIndex != value)
                {
					this.Bin = BinManager.GetBin(this._bin.Color, this._bin.Size, value, this._store.GetHashCode(), this._bin);
				}
			}
		}
		public virtual float Size
		{
			get { return this._bin.Size; }
			set {
				if (this._bin.Size != value)
                {
					this.Bin = BinManager.GetBin(this._bin.Color, value, this._bin.TextureIndex, this._store.GetHashCode(), this._bin);
				}
			}
		}
		public virtual BinData Bin
		{
			get { return this._bin; }
			set
			{
				// Nothing happens when the same bin is assigned again. Otherwise the point leaves
				// the old bin, joins the new one (either side may be null), and BinChanged fires
				// once.
				if (this._bin != value)
				{
					if (this._bin != null) {
                        this._bin.Remove(this);
                    }
					this._bin = value;
					if (this._bin != null) {
                        this._bin.Add(this);
                    }

                    this.TriggerPointBinChanged();
				}
			}
		}
		public virtual float this[int index]
		{
			get { return this.GetDataRowAsFloat(index); }
			// Writes through the indexer update the store without raising an event; only X and Y
			// announce location changes.
			set { this.SetDataRow(index, value); }
		}
		public virtual float X
		{
			get { return this.GetDataRowAsFloat(0); }
			set {
				this.SetDataRow(0, value);
                this.OnPointChanged(this, PointChangedEventArgs.LocationChanged);
			}
		}
		public virtual float Y
		{
			get { return this.GetDataRowAsFloat(1); }
			set {
				this.SetDataRow(1, value);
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
			// A new wrapper over the store and key is built on each get, and assigning does
			// nothing.
			get { return new DatabaseCacheRowBackingStore(this._store, this._nKey); }
			set { }
		}
		
		public DirectDBPointData(int nKey, ICachedTableStore store, BinData defaultBinData)
		{
            this._nKey = nKey;
            this._store = store;
			// The default bin is stored directly without calling Add, so the point is placed in a
			// bin's membership only once Bin is later set to a different bin.
			this._bin = defaultBinData;
		}
		public override int GetHashCode()
		{
			return this._nKey;
		}
		public object GetDataRow(int nColumn)
		{
			return this._store.Cache.RetrieveElement(this._nKey, nColumn);
		}
		public float GetDataRowAsFloat(int nColumn)
		{
			return this._store.Cache.RetrieveElementAsFloat(this._nKey, nColumn);
		}
		public void SetDataRow(int nColumn, object value)
		{
			this._store.Cache.SetElement(this._nKey, nColumn, value);
		}
		/// <summary>
		/// True while the store holds no cached data for this column.
		/// </summary>
		public bool NeedInit(int field)
		{
			return !this._store.Cache.HasColumnCache(field);
		}
		/// <summary>
		/// Negative fields are refused. Any other field is only flagged as wanted in the cache, and
		/// nothing is read here.
		/// </summary>
		public bool InitRowField(int field)
		{
			if (field < 0)
			{
				return false;
			}
			this._store.Cache.SetColumnCacheWanted(field);
			return true;
		}
		public virtual bool UpdateRowFields(int field)
		{
			return true;
		}
		public virtual bool UpdateRowFields()
		{
			return true;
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
