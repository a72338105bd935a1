using System.Drawing;
using System.Xml.Serialization;

namespace Galrono.Graph.PointData
{
    /// <summary>
    /// A wrapper that draws the point as a symbol: it has its own texture index, and its size is
    /// never below a minimum.
    /// </summary>
    public class WrappedSymbolPointData : WrappedPointData
    {
        /// <summary>
        /// The texture index override
        /// </summary>
        private int _textureIndex = -1;

        /// <summary>
        /// Min Point size in screen space pixels
        /// </summary>
        private float _minPointSize = 5.0f;

        /// <summary>
        /// The bin override
        /// </summary>
        private BinData _binData = new BinData();

        [XmlIgnore]
        /// <summary>
        /// The minimum point size
        /// </summary>
        public float MinPointSize
        {
            get { return _minPointSize; }
            set { _minPointSize = value; }
        }

        [XmlIgnore]
        /// <summary>
        /// The texture index used to render this point with
        /// </summary>
        public override int TextureIndex
        {
            get
            {
                return _textureIndex;
            }
            set
            {
                _textureIndex = value;
            }
        }

        [XmlIgnore]
        /// <summary>
        /// The size of this point
        /// </summary>
        public override float Size
        {
            get
            {
                // Clamps only when reading. For example, a source size of 2 with a minimum of 5
                // reads as 5, while a size of 8 reads as 8.
                return (_pointData.Size < _minPointSize) ? _minPointSize : _pointData.Size;
            }
            set
            {
                _pointData.Size = value;
            }
        }

        [XmlIgnore]
        /// <summary>
        /// Default binData for this wrapper pointData
        /// </summary>
        public override BinData Bin
        {
            get
            {
                //Lets you set the size independent of the bin which can go rouge during serialization
                _binData.Color = _pointData.Bin.Color;
                _binData.Size = Size;
                _binData.TextureIndex = TextureIndex;
                return _binData;
            }
            set
            {
                // Setting a bin passes through to the source point, so a later read still shows
                // this wrapper's size and texture overrides.
                _pointData.Bin = value;
            }
        }

        /// <summary>
        /// The wrapped point in the master collection
        /// </summary>
        public WrappedSymbolPointData(IPointData pointData)
            : base(pointData)
        {
        }
    }
}
