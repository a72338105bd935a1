/*
 * A standalone point whose values sit in its own float array rather than in a table. Index 0 is X
 * and index 1 is Y, and its look comes from a BinData object. Setting X, Y, Selected or Bin raises
 * OnPointChanged, while writing through the indexer does not. It has no data source, and its
 * row-initialisation members report that nothing needs loading.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;

namespace Galrono.Graph.PointData
{
	public class DetachedPointData: IPointData
	{
		protected float[] _valueArray;
		
		protected BinData _bin;
		protected int _key;
		protected bool _selected;
		
		[XmlIgnore]
		public BinData Bin
		{
			get { return this._bin; }
			set
			{
				// BinChanged is raised on every assignment, even when the same bin is assigned
				// again.
				this._bin = value;
				this.TriggerPointBinChanged();
			}
		}
		/// <summary>
		/// Color, TextureIndex and Size write straight into the current BinData object instead of
		/// choosing another bin, so anything else holding that same object sees the change.
		/// </summary>
		public Color Color
		{
			get { return this._bin.Color; }
			set { this._bin.Color = value; }
		}
		public int TextureIndex
		{
			get { return this._bin.TextureIndex; }
			set { this._bin.TextureIndex = value; }
		}
		public float Size
		{
			get { return this._bin.Size; }
			set { this._bin.Size = value; }
		}
		[XmlIgnore]
		public IRowStore DataSource
		{
			get { return null; }
			set { }
		}
		public bool InitRowField(int field)
		{
			// A field is ready only when it falls inside the array; a 2-value point accepts fields
			// 0 and 1.
			if (field < this._valueArray.Length) {
                return true;
            }
			return false;
		}
		public int Key
		{
			get { return this._key; }
			set { this._key = value; }
		}
		public int TableIndex
		{
			get { return -1; }
		}
		public bool NeedInit(int field)
		{
			return false;
		}
		/// <summary>
		/// The empty default handler lets the constructors raise events through the Bin setter
		/// before any subscriber exists.
		/// </summary>
		public event PointChangedHandler OnPointChanged = delegate {};
		public bool Selected
		{
			get { return this._selected; }
			set {
                this._selected = value;
                this.TriggerPointSelectionChanged();
			}
		}
		[XmlIgnore]
		public float this[int index]
		{
			get { return this._valueArray[index]; }
			set { this._valueArray[index] = value; }
		}
		public bool UpdateRowFields() { return true; }
		public bool UpdateRowFields(int field) { return true; }
		public float X
		{
			get { return this._valueArray[0]; }
			set { 
                this._valueArray[0] = value;
                this.OnPointChanged(this, PointChangedEventArgs.LocationChanged);
			}
		}
		public float Y
		{
			get { return this._valueArray[1]; }
			set { 
                this._valueArray[1] = value;
                this.OnPointChanged(this, PointChangedEventArgs.LocationChanged);
			}
		}
		/// <summary>
		/// After removal, the array and bin are gone, so X, Y, the indexer and Color throw.
		/// </summary>
		public void RemovedFromPoints(Points points)
        {
		    this._valueArray = null;
			this._bin = null;
		}
		public DetachedPointData()
        {
			this._key = -1;
			this._valueArray = new float[2];
			this.Bin = BinManager.GetBin(-1);
		}
		public DetachedPointData(int key, float x, float y)
        {
            this._key = key;
            this._valueArray = new float[] { x, y };
            this.Bin = BinManager.GetBin(-1);
		}
		/// <summary>
		/// The values are copied, so later changes to the caller's array do not reach the point.
		/// With fewer than two values, X or Y throw IndexOutOfRangeException.
		/// </summary>
		public DetachedPointData(int key, BinData binData, params float[] values)
        {
            this._key = key;
            this._valueArray = new float[values.Length];
            values.CopyTo(this._valueArray, 0);
            this.Bin = binData;
		}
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
		/// <summary>
		/// Hash code is the key, which SelectedPointsCollection uses as its dictionary key.
		/// </summary>
		public override int GetHashCode() { return this._key; }
	}
}
