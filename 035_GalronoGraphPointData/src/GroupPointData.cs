using System;
using System.Drawing;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// A point that stands for a group of points (a histogram bar, a pie slice, a clock cell).
    /// The members are held in GroupPoints. Selecting the group selects its members, and a change
    /// of the members' selection is passed on as a change of the group.
    /// </summary>
    public class GroupPointData : IPointData
    {
        /// <summary>
        /// Table ID of the shared group bins; a group with an independent bin uses -1, which gives
        /// it a bin of its own. Groups are not counted in the bins' point lists, since their keys
        /// are group indexes that would clash with the keys of table points.
        /// </summary>
        private const int GROUP_TABLE_ID = 0;

        protected int _nKey;
        protected Points _groupPoints;
        protected string _groupDescription;
        protected bool _drawable;
        protected bool _positionDependentOnSubPoints;
        protected int _tableIndex;
        protected BinData _bin;
        protected bool _bSelected;
        protected float _x;
        protected float _y;

        public event PointChangedHandler OnPointChanged = delegate { };

        /// <summary>
        /// The points that make up this group.
        /// </summary>
        public Points GroupPoints { get { return _groupPoints; } }

        /// <summary>
        /// The label of the group, e.g. the grouped value.
        /// </summary>
        public string GroupDescription
        {
            get { return _groupDescription; }
            set { _groupDescription = value; }
        }

        /// <summary>
        /// Whether the group is drawn as a point itself; when false the graphs draw its members.
        /// </summary>
        public bool Drawable { get { return _drawable; } }

        public int Key { get { return _nKey; } }

        public int TableIndex { get { return _tableIndex; } }

        public BinData Bin
        {
            get { return _bin; }
            set
            {
                if (_bin != value)
                {
                    if (_bin != null)
                        _bin.OnBinChanged -= bin_OnBinChanged;
                    _bin = value;
                    if (_bin != null)
                        _bin.OnBinChanged += bin_OnBinChanged;
                    TriggerPointBinChanged();
                }
            }
        }

        public Color Color
        {
            get { return _bin.Color; }
            set
            {
                if (_bin.Color.ToArgb() != value.ToArgb())
                    Bin = BinManager.GetBin(value, _bin.Size, _bin.TextureIndex, _tableIndex, _bin);
            }
        }

        public int TextureIndex
        {
            get { return _bin.TextureIndex; }
            set
            {
                if (_bin.TextureIndex != value)
                    Bin = BinManager.GetBin(_bin.Color, _bin.Size, value, _tableIndex, _bin);
            }
        }

        public float Size
        {
            get { return _bin.Size; }
            set
            {
                if (_bin.Size != value)
                    Bin = BinManager.GetBin(_bin.Color, value, _bin.TextureIndex, _tableIndex, _bin);
            }
        }

        /// <summary>
        /// Setting selects or clears every member of the group.
        /// </summary>
        public bool Selected
        {
            get { return _bSelected; }
            set
            {
                if (_bSelected != value)
                {
                    _bSelected = value;
                    if (value)
                        _groupPoints.SelectAll();
                    else
                        _groupPoints.SelectClear();
                    OnPointChanged(this, PointChangedEventArgs.SelectionChanged);
                }
            }
        }

        /// <summary>
        /// A group has no row of its own.
        /// </summary>
        public IRowStore DataSource
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Columns 0 and 1 are the group's X and Y. When the position depends on the members, every
        /// column is the mean of the members' values.
        /// </summary>
        public float this[int index]
        {
            get
            {
                if (_positionDependentOnSubPoints)
                    return MeanOfMembers(index);
                switch (index)
                {
                    case 0:
                        return _x;
                    case 1:
                        return _y;
                    default:
                        return float.NaN;
                }
            }
            set
            {
                switch (index)
                {
                    case 0:
                        _x = value;
                        break;
                    case 1:
                        _y = value;
                        break;
                }
            }
        }

        public float X
        {
            get { return this[0]; }
            set
            {
                this[0] = value;
                OnPointChanged(this, PointChangedEventArgs.LocationChanged);
            }
        }

        public float Y
        {
            get { return this[1]; }
            set
            {
                this[1] = value;
                OnPointChanged(this, PointChangedEventArgs.LocationChanged);
            }
        }

        public GroupPointData(int nKey, Points groupPoints, string groupDescription, bool drawable, bool positionDependentOnSubPoints, bool independentBin)
        {
            _nKey = nKey;
            _groupPoints = groupPoints;
            _groupDescription = groupDescription;
            _drawable = drawable;
            _positionDependentOnSubPoints = positionDependentOnSubPoints;
            _tableIndex = independentBin ? -1 : GROUP_TABLE_ID;
            Bin = BinManager.GetBin(_tableIndex);
            _groupPoints.OnSelectionChanged += groupPoints_OnSelectionChanged;
        }

        private float MeanOfMembers(int index)
        {
            if (_groupPoints.Count == 0)
                return float.NaN;
            double sum = 0;
            foreach (IPointData point in _groupPoints)
                sum += point[index];
            return (float)(sum / _groupPoints.Count);
        }

        private void bin_OnBinChanged(object obj, BinChangedEventArgs args)
        {
            TriggerPointBinChanged();
        }

        private void groupPoints_OnSelectionChanged(object obj, PointChangedEventArgs args)
        {
            OnPointChanged(this, PointChangedEventArgs.SelectionChanged);
        }

        public bool NeedInit(int field) { return false; }

        public bool InitRowField(int field) { return true; }

        public bool UpdateRowFields(int field) { return true; }

        public bool UpdateRowFields() { return true; }

        public void RemovedFromPoints(Points points)
        {
            _groupPoints.OnSelectionChanged -= groupPoints_OnSelectionChanged;
            Bin = null;
        }

        public void TriggerPointBinChanged()
        {
            OnPointChanged(this, PointChangedEventArgs.BinChanged);
        }

        public override int GetHashCode() { return _nKey; }
    }
}
