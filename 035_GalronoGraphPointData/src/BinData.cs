/*
 * Groups points that share one colour, size and texture index so they can be styled together. The
 * three values are hashed once in each constructor into _hashCode, which GetHashCode returns and a
 * collection uses as the bin's key. The property setters do not recompute that hash. Points are
 * held in a dictionary keyed by each point's own hash code. Changing colour, size or texture
 * raises OnBinChanged and then calls TriggerPointBinChanged on every held point. Removing the last
 * point, or clearing, raises OnBinEmptied. The description strings are plain labels that affect
 * neither hashing nor events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace Galrono.Graph.PointData
{
    public class BinData
    {
        protected Color _color;
        protected float _size;
        protected int _textureIndex;

        protected string _descriptionColor;
        protected string _descriptionSize;
        protected string _descriptionTexture;

        // binning
        protected int _hashCode;

        // Dictionary makes it much faster to remove points from bins compared to a List
        protected Dictionary<int, IPointData> _points = new Dictionary<int, IPointData>();

        /// <summary>
        /// Raised before the held points are notified, so subscribers see the new value before any
        /// point reacts.
        /// </summary>
        public event BinChangedHandler OnBinChanged;
        public event BinChangedHandler OnBinEmptied;

        #region Properties

        /// <summary>
        /// XML serialization skips this property and stores the colour through ColorString instead.
        /// </summary>
        [XmlIgnore]
        public Color Color
        {
            get { return _color; }
            set
            {
                // Compares ARGB integers rather than Color values, because Color equality also
                // weighs names. A named colour and one built by FromArgb with the same channels
                // therefore count as unchanged here.
                if (_color.ToArgb() != value.ToArgb())
                {
                    _color = value;
                    NotifyPointsOfBinChanged();
                }
            }
        }

        public string ColorString
        {
            // Formats the signed ARGB as eight hex digits, so Color.Blue becomes "0xff0000ff"
            // despite its negative integer value.
            get { return String.Format("0x{0:x8}", _color.ToArgb()); }
            set
            {
                // Parsing in base 16 accepts the "0x" prefix written by the getter. Values above
                // 0x7fffffff wrap to the matching negative int, so the string round-trips.
                // Malformed text throws FormatException.
                Color newColor = Color.FromArgb(Convert.ToInt32(value, 16));
                if (_color.ToArgb() != newColor.ToArgb())
                {
                    _color = newColor;
                    NotifyPointsOfBinChanged();
                }
            }
        }

        public float Size {
            get { return _size; }
            set {
                // Exact float comparison, so any difference at all in the value counts as a change
                // and notifies.
                if (_size != value) {
                    _size = value;
                    NotifyPointsOfBinChanged();
                }
            }
        }

        public int TextureIndex {
            get { return _textureIndex; }
            set {
                if (_textureIndex != value) {
                    _textureIndex = value;
                    NotifyPointsOfBinChanged();
                }
            }
        }

        [XmlIgnore]
        public string DescriptionCombined {
            // Joins the three labels with commas; a null label leaves an empty field, e.g. ",,".
            get { return String.Format("{0},{1},{2}", _descriptionColor, _descriptionSize, _descriptionTexture); }
        }

        public string DescriptionColor {
            get { return _descriptionColor; }
            set { _descriptionColor = value; }
        }

        public string DescriptionSize {
            get { return _descriptionSize; }
            set { _descriptionSize = value; }
        }

        public string DescriptionTexture {
            get { return _descriptionTexture; }
            set { _descriptionTexture = value; }
        }

        /// <summary>
        /// Yields the live dictionary values lazily rather than a copy, so the result reflects the
        /// bin at the time it is enumerated.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<IPointData> Points {
            get {
                foreach (IPointData point in _points.Values) {
                    yield return point;
                }
            }
        }

        [XmlIgnore]
        public int PointCount {
            get { return _points.Count; }
        }

        #endregion

        // constructors
        public BinData(Color color, float size, int textureIndex) {
            _color = color;
            _size = size;
            _textureIndex = textureIndex;

            _hashCode = CreateHash(_color, _size, _textureIndex);
        }

        public BinData(Color color, float size) {
            _color = color;
            _size = size;
            // Texture index -1 is the default shared by this and the two shorter constructors.
            _textureIndex = -1;

            _hashCode = CreateHash(_color, _size, _textureIndex);
        }

        public BinData(Color color) {
            _color = color;
            _size = 1.0f;
            _textureIndex = -1;

            _hashCode = CreateHash(_color, _size, _textureIndex);
        }

        public BinData() {
            _color = Color.Blue;
            _size = 1.0f;
            _textureIndex = -1;

            _hashCode = CreateHash(_color, _size, _textureIndex);
        }

        /// <summary>
        /// With size 1.0 and texture -1 this gives size hash times 43, plus 1, XOR colour hash. The
        /// multiplication wraps silently on overflow. Two different combinations that produce the
        /// same int share one key.
        /// </summary>
        public static int CreateHash(Color color, float size, int textureIndex) {
            // The size's own hash keeps its fraction, so sizes 1.2 and 1.9 give different bins.
            // Then the texture index + 2 is added, and the result XORed with the colour's hash.
            int hash = size.GetHashCode() * 43;
            hash += textureIndex + 2;
            hash ^= color.GetHashCode();

            return hash;
        }

        public override int GetHashCode() {
            return _hashCode;
        }

        public void Remove(IPointData point) {
            // Removing an absent point changes nothing, but the emptied event still fires if the
            // bin is empty afterwards.
            _points.Remove(point.GetHashCode());

            if (_points.Count == 0 && OnBinEmptied != null) OnBinEmptied(this, BinChangedEventArgs.Empty);
        }

        public void Clear() {
            _points.Clear();

            // Fires the emptied event even when the bin was already empty.
            if (OnBinEmptied != null) OnBinEmptied(this, BinChangedEventArgs.Empty);
        }

        public void Add(IPointData point) {
            // Dictionary.Add throws ArgumentException if a point with the same hash code is
            // already held.
            _points.Add(point.GetHashCode(), point);
        }

        public void Add(IEnumerable<IPointData> points) {
            foreach (IPointData point in points) {
                // If a duplicate throws partway through, points added before it stay in the bin.
                _points.Add(point.GetHashCode(), point);
            }
        }

        private void NotifyPointsOfBinChanged() {
            if (OnBinChanged != null) OnBinChanged(this, BinChangedEventArgs.Empty);

            foreach (IPointData point in _points.Values) {
                point.TriggerPointBinChanged();
            }
        }
    }
}
