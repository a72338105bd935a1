using MapInfo;
using System;

namespace Galrono
{
    /// <summary>
    /// Holds a feature's vertex coordinates, read through the MiTab C API from a native feature
    /// handle.
    /// </summary>
    public class MapInfoTableFeature
    {
        public double[] X;
        public double[] Y;
        public MiTab.FeatureType Type;

        public MapInfoTableFeature(IntPtr hFeature)
        {
            Load(hFeature);
        }

        private void Load(IntPtr hFeature)
        {
            int parts = MiTab.mitab_mfal_c_get_parts(hFeature);
            Type = MiTab.mitab_mfal_c_get_type(hFeature);
            // X and Y are grown for every part, so all parts' vertices are kept in order.
            // With zero parts, both stay null.
            for (int x = 0; x < parts; x++)
            {
                int vertices = MiTab.mitab_mfal_c_get_vertex_count(hFeature, x);
                int offset = X == null ? 0 : X.Length;
                Array.Resize(ref X, offset + vertices);
                Array.Resize(ref Y, offset + vertices);
                for (int y = 0; y < vertices; y++)
                {
                    X[offset + y] = MiTab.mitab_mfal_c_get_vertex_x(hFeature, x, y);
                    Y[offset + y] = MiTab.mitab_mfal_c_get_vertex_y(hFeature, x, y);
                }
            }
        }
    }
}
