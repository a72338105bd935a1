using System;

namespace Galrono.Core.MIController
{
    /// <summary>
    /// Wraps one native feature handle and copies its type, part count and vertex coordinates into
    /// managed fields when constructed.
    /// </summary>
    public class MapInfoNativeFeature
    {
        //features X/Y points are stored in parts. Each part 
        //contains an N number of Points in X/Y setup.
        private IntPtr _featureHandle;
        private MiTab.FeatureType _type;
        private int _numberOfParts;
        private double[] _x;
        private double[] _y;

        /// <summary>
        /// The handle must be valid here, because Load reads from it right away rather than on
        /// first access.
        /// </summary>
        public MapInfoNativeFeature(IntPtr featureHandle)
        {
            _featureHandle = featureHandle;
            Load();
        }

        public MiTab.FeatureType FeatureType
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }        

        public int NumberOfParts
        {
            get
            {
                return _numberOfParts;
            }
            set
            {
                _numberOfParts = value;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so changes made by the caller show up in this object.
        /// </summary>
        public double[] GetX()
        {
            return _x;
        }

        public void SetX(double[] values)
        {
            _x = values;
        }

        public double[] GetY()
        {
            return _y;
        }

        public void SetY(double[] values)
        {
            _y = values;
        }

        private void Load()
        {
            _type = MiTab.mitab_mfal_c_get_type(_featureHandle);
            _numberOfParts = MiTab.mitab_mfal_c_get_parts(_featureHandle);

            int vertexCounter;
            // Part and vertex indexes passed to the native calls are zero-based.
            for (int partIndex = 0; partIndex < NumberOfParts; partIndex++)
            {
                vertexCounter = MiTab.mitab_mfal_c_get_vertex_count(_featureHandle, partIndex); //Returns the number of vertices in this part
                // The arrays grow by this part's vertex count, so every part's vertices are kept in order.
                int offset = _x == null ? 0 : _x.Length;
                Array.Resize(ref _x, offset + vertexCounter);
                Array.Resize(ref _y, offset + vertexCounter);

                for (int index = 0; index < vertexCounter; index++)
                {
                    _x[offset + index] = MiTab.mitab_mfal_c_get_vertex_x(_featureHandle, partIndex, index); //Returns the X value of the vertex specified
                    _y[offset + index] = MiTab.mitab_mfal_c_get_vertex_y(_featureHandle, partIndex, index); //Returns the Y value of the vertex specified
                }
            }
        }
    }
}
