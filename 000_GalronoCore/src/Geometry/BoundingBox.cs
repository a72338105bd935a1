using System;

namespace Galrono.Core.Geometry
{
    /// <summary>
    /// An axis-aligned box from Min to Max. An empty box has NaN corners and meets nothing; an
    /// infinite box meets everything. Points without Z (plain IPoint2D) span all of Z.
    /// </summary>
    public class BoundingBox
    {
        public DPoint3D Min { get; set; }
        public DPoint3D Max { get; set; }

        /// <summary>
        /// An empty box, which Add then grows.
        /// </summary>
        public BoundingBox()
        {
            Min = new DPoint3D(double.NaN, double.NaN, double.NaN);
            Max = new DPoint3D(double.NaN, double.NaN, double.NaN);
        }

        /// <summary>
        /// The box around the points.
        /// </summary>
        public BoundingBox(IPoint2D[] points)
            : this()
        {
            foreach (IPoint2D point in points)
            {
                IPoint3D point3D = point as IPoint3D;
                if (point3D != null)
                {
                    Add(new BoundingBox(point.X, point.Y, point3D.Z, point.X, point.Y, point3D.Z));
                }
                else
                {
                    Add(new BoundingBox(point.X, point.Y, double.NegativeInfinity, point.X, point.Y, double.PositiveInfinity));
                }
            }
        }

        BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            Min = new DPoint3D(minX, minY, minZ);
            Max = new DPoint3D(maxX, maxY, maxZ);
        }

        public static BoundingBox CreateEmpty()
        {
            return new BoundingBox();
        }

        public static BoundingBox CreateInfinite()
        {
            return new BoundingBox(double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity,
                                   double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);
        }

        public bool IsEmpty
        {
            get { return double.IsNaN(Min.X) || double.IsNaN(Max.X); }
        }

        /// <summary>
        /// Grows this box to take in the other one; an empty box adds nothing.
        /// </summary>
        public void Add(BoundingBox other)
        {
            if (other == null || other.IsEmpty)
            {
                return;
            }
            if (IsEmpty)
            {
                Min = new DPoint3D(other.Min);
                Max = new DPoint3D(other.Max);
                return;
            }
            Min = new DPoint3D(Math.Min(Min.X, other.Min.X), Math.Min(Min.Y, other.Min.Y), Math.Min(Min.Z, other.Min.Z));
            Max = new DPoint3D(Math.Max(Max.X, other.Max.X), Math.Max(Max.Y, other.Max.Y), Math.Max(Max.Z, other.Max.Z));
        }

        /// <summary>
        /// Widens this box by distance on every side and returns it.
        /// </summary>
        public BoundingBox Buffer(double distance)
        {
            Min = new DPoint3D(Min.X - distance, Min.Y - distance, Min.Z - distance);
            Max = new DPoint3D(Max.X + distance, Max.Y + distance, Max.Z + distance);
            return this;
        }

        /// <summary>
        /// True when the boxes overlap or touch.
        /// </summary>
        public bool Intersects(BoundingBox other)
        {
            return Min.X <= other.Max.X && other.Min.X <= Max.X &&
                   Min.Y <= other.Max.Y && other.Min.Y <= Max.Y &&
                   Min.Z <= other.Max.Z && other.Min.Z <= Max.Z;
        }

        /// <summary>
        /// True when the point lies in the box or on its faces.
        /// </summary>
        public bool Contains(double x, double y, double z)
        {
            return Min.X <= x && x <= Max.X && Min.Y <= y && y <= Max.Y && Min.Z <= z && z <= Max.Z;
        }
    }
}
