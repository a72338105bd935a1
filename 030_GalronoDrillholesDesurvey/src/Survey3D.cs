/*
 * Mutable 3D point that also records a length along a segment and an integer key. It exposes the
 * point interfaces through explicit members that read and write its public fields.
 */
using Galrono.Core.Geometry;

namespace Galrono.Drillholes.Desurvey
{
    public class Survey3D : Galrono.GraphicsStream.IGSPoint3D
    {
        public double X;
        public double Y;
        public double Z;
        public double Length;//The length down the segment that the survey point is
        public int Key;

        /// <summary>
        /// These interface members map straight onto the public fields, so a caller holding an
        /// interface reference changes this same object.
        /// </summary>
        double Galrono.Core.Geometry.IPoint2D.X { get { return X; } set { X = value; } }
        double Galrono.Core.Geometry.IPoint2D.Y { get { return Y; } set { Y = value; } }
        double Galrono.Core.Geometry.IPoint3D.Z { get { return Z; } set { Z = value; } }

        public Survey3D()
        {
            X = 0;
            Y = 0;
            Z = 0;
            Length = 0;
            Key = 0;
        }

        /// <summary>
        /// Copies all five fields, including Length and Key; Copy relies on this constructor.
        /// </summary>
        public Survey3D(Survey3D point)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            Length = point.Length;
            Key = point.Key;
        }

        /// <summary>
        /// Points built from interface points or raw coordinates get Key -1 and Length 0. The
        /// parameterless constructor sets Key to 0 instead.
        /// </summary>
        public Survey3D(Galrono.Core.Geometry.IPoint2D point)
        {
            X = point.X;
            Y = point.Y;
            Z = 0;
            Length = 0;
            Key = -1;
        }

        public Survey3D(Galrono.Core.Geometry.IPoint3D point)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            Length = 0;
            Key = -1;
        }

        public Survey3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
            Length = 0;
            Key = -1;
        }

        public Survey3D(double x, double y, double z, double length, int key)
        {
            X = x;
            Y = y;
            Z = z;
            Length = length;
            Key = key;
        }

        public Survey3D Copy()
        {
            return new Survey3D(this);
        }

    }
}
