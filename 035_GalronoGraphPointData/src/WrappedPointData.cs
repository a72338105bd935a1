using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// Wraps a pointdata already pressent in the master points collection to copy the reference values without copying data
    /// </summary>
    public class WrappedPointData : IPointData
    {

        /// <summary>
        /// Union of all objects interested in changes to this point
        /// </summary>
        private PointChangedHandler _onPointChanged;

        /// <summary>
        /// The parent point that created this wrapper
        /// </summary>
        protected IPointData _pointData;

        /// <summary>
        /// The X Component of this point
        /// </summary>
        protected float _x;

        /// <summary>
        /// The Y Component of this point
        /// </summary>
        protected float _y;

        /// <summary>
        /// All the point data does is say point changed when anythign changes it
        /// </summary>
        public event PointChangedHandler OnPointChanged
        {
            add
            {
                //Thread safe += operator
                PointChangedHandler original;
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

        [XmlIgnore]
        /// <summary>
        /// Whether or not this point is selected
        /// </summary>
        public bool Selected
        {
            get
            {
                return _pointData.Selected;
            }
            set
            {
                _pointData.Selected = value;
            }
        }

        [XmlIgnore]
        /// <summary>
        /// The Color of this point
        /// </summary>
        public Color Color
        {
            get
            {
                return _pointData.Color;
            }
            set
            {
                _pointData.Color = value;
            }
        }

        [XmlIgnore]
        /// <summary>
        /// The texture index used to render this point with
        /// </summary>
        public virtual int TextureIndex
        {
            get
            {
                return _pointData.TextureIndex;
            }
            set
            {
                _pointData.TextureIndex = value;
            }
        }

        [XmlIgnore]
        /// <summary>
        /// The size of this point
        /// </summary>
        public virtual float Size
        {
            get
            {
                return _pointData.Size;
            }
            set
            {
                _pointData.Size = value;
            }
        }

        [XmlIgnore]
        /// <summary>
        /// Property for accessing the data of this point
        /// </summary>
        /// <param name="index">The data column</param>
        /// <returns>The value at the data column</returns>
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    // Unlike RowPointData, only -1 gives NaN here; other negative indices go to
                    // the wrapped point.
                    case -1:
                        return float.NaN;
                    // Columns 0 and 1 come from the wrapper's own copy, never from the wrapped
                    // row.
                    case 0:
                        return _x;
                    case 1:
                        return _y;
                    default:
                        return _pointData[index];
                }
            }
            set
            {
                switch (index)
                {
                    // Writes to X and Y stay in the wrapper and raise no event; other columns
                    // write through to the shared source.
                    case 0:
                        _x = value;
                        break;
                    case 1:
                        _y = value;
                        break;
                    default:
                        _pointData[index] = value;
                        break;
                }
            }
        }

        [XmlIgnore]
        /// <summary>
        /// The Row Accessor interface for retrieving the values for this point
        /// </summary>
        public IRowStore DataSource
        {
            get { return _pointData.DataSource; }
            set { _pointData.DataSource = value; }
        }

        /// <summary>
        /// Default binData for this wrapper pointData
        /// </summary>
        [XmlIgnore]
        public virtual BinData Bin
        {
            get
            {
                return _pointData.Bin;
            }
            set
            {
                _pointData.Bin = value;
            }
        }


        /// <summary>
        /// A primary key to identify this point
        /// </summary>
        public int Key { get { return _pointData.Key; } }

        /// <summary>
        /// The table using this point's unique identifer
        /// </summary>
        [XmlIgnore]
        public int TableIndex { get { return _pointData.TableIndex; } }

        /// <summary>
        /// The X Component of this point
        /// </summary>
        public float X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        /// <summary>
        /// The Y Component of this point
        /// </summary>
        public float Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        /// <summary>
        /// The wrapped point in the master collection
        /// </summary>
        [XmlIgnore]
        public IPointData PointData
        {
            get
            {
                return _pointData;
            }
            set
            {
                // Unhooks the old point before replacing it, so it no longer forwards events to
                // this wrapper or keeps it alive.
                if (_pointData != null)
                {
                    //Get rid of the old one
                    UnHookPoint(_pointData);
                }

                _pointData = value;

                if (_pointData != null)
                {
                    //Setup the new one
                    HookPoint(_pointData);
                }
            }
        }

        /// <summary>
        /// Subscribes to the wrapped point at once, so its changes are passed on as coming from
        /// this wrapper; pointData must not be null.
        /// </summary>
        public WrappedPointData(IPointData pointData)
        {
            _pointData = pointData;
            HookPoint(_pointData);
        }

        /// <summary>
        /// X and Y belong to the wrapper, so the same source point can appear at different
        /// positions in several wrappers.
        /// </summary>
        public WrappedPointData(IPointData pointData, float x, float y)
        {
            _pointData = pointData;
            _x = x;
            _y = y;
            HookPoint(_pointData);
        }

        private void HookPoint(IPointData point)
        {
            point.OnPointChanged += OnPointChangedHandler;
        }

        private void UnHookPoint(IPointData point)
        {
            point.OnPointChanged -= OnPointChangedHandler;
        }

        private void OnPointChangedHandler(object obj, PointChangedEventArgs args)
        {
            // Events are re-raised with this wrapper as sender, so listeners see the wrapper, not
            // the master point.
            if (_onPointChanged != null)
            {
                _onPointChanged(this, args);
            }
        }

        /// <summary>
        /// Call this when the bin changes
        /// </summary>
        public void TriggerPointBinChanged()
        {
            if (_onPointChanged != null)
            {
                _onPointChanged(this, PointChangedEventArgs.BinChanged);
            }
        }

        /// <summary>
        /// This is called when the pointdata is removed from the points list
        /// It can either be clearing the list all togehter or just removing single points
        /// </summary>
        /// <param name="point">The points collection this point was removed from</param>
        public virtual void RemovedFromPoints(Points point)
        {
            // After this, _pointData is null, and most members that read it would throw; the
            // wrapper is not meant to be used again.
            UnHookPoint(_pointData);

            //allow for collection
            _pointData = null;
        }

        public bool InitRowField(int field)
        {
            switch (field)
            {
                // X and Y are held locally, so they always count as initialised and updated.
                case 0:
                    return true;
                case 1:
                    return true;
                default:
                    return _pointData.InitRowField(field);
            }
        }

        public bool NeedInit(int field)
        {
            switch (field)
            {
                case 0:
                    return false;
                case 1:
                    return false;
                default:
                    return _pointData.NeedInit(field);
            }
        }

        public bool UpdateRowFields()
        {
            return _pointData.UpdateRowFields();
        }

        public bool UpdateRowFields(int field)
        {
            switch (field)
            {
                case 0:
                    return true;
                case 1:
                    return true;
                default:
                    return _pointData.UpdateRowFields(field);
            }
        }

        /// <summary>
        /// Reads through _pointData, so this throws once RemovedFromPoints has run.
        /// </summary>
        public override int GetHashCode()
        {
            return _pointData.Key;
        }
    }
}
