using System;
using System.Drawing;

namespace Profiler
{

    /// <summary>
    /// The holder of an intersection point along a profile line.
    /// </summary>
    public struct Intersection
    {
        /// <summary>
        /// Being a struct, copies taken from a collection are independent; setting Used or other
        /// fields on a copy leaves the stored element unchanged.
        /// </summary>
        public int ID;
        public double X;
        public double Y;
        public double Distance;
        public double ProfileValue;
        public Galrono.ObjectType Type;
        public Color Color;
        public bool Used;
        public bool IsContourTable;
        public string LayerName;
        public string FieldName;
        public string FieldValue;
        /// <summary>
        /// Creates a new intersection.
        /// </summary>
        /// <param name="id">The id of the object.</param>
        /// <param name="x">The x value of the intersection.</param>
        /// <param name="y">The y value of the intersection.</param>
        /// <param name="distance">The distance along the line of the intersection.</param>
        public Intersection(int id, double x, double y, Galrono.ObjectType type, Color color, double distance,
                            double profileValue, bool contourIntersection,
                            string layerName, string fieldName, string fieldValue)
        {
            ID = id;
            X = x;
            Y = y;
            Distance = distance;
            Type = type;
            Color = color;
            // Every new intersection starts unused, whatever the caller passes.
            Used = false;
            ProfileValue = profileValue;
            // True when the crossing comes from a contour table rather than an ordinary layer.
            IsContourTable = contourIntersection;
            LayerName = layerName;
            FieldName = fieldName;
            FieldValue = fieldValue;
        }
    }
}
