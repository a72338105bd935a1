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
            // X and Y are reallocated for every part, so only the last part's vertices are kept.
            // With zero parts, both stay null.
            for (int x = 0; x < parts; x++)
            {
                int vertices = MiTab.mitab_mfal_c_get_vertex_count(hFeature, x);
                X = new double[vertices];
                Y = new double[vertices];
                for (int y = 0; y < vertices; y++)
                {
                    X[y] = MiTab.mitab_mfal_c_get_vertex_x(hFeature, x, y);
                    Y[y] = MiTab.mitab_mfal_c_get_vertex_y(hFeature, x, y);
                }
            }
        }
    }
}
