using System;
using System.Collections.Generic;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;

namespace C1.FlexMap
{
    /// <summary>
    /// Base class for all geometries.
    /// </summary>
    public abstract class GeoGeometry
    {
        /// <summary>
        /// The geometry type is fixed at construction and cannot change afterwards.
        /// </summary>
        protected GeoGeometry(GeoGeometryType type)
        {
            Type = type;
        }

        /// <summary>
        /// Gets geom
        /// </summary>
        public GeoGeometryType Type { get; private set; }

        /// <summary>
        /// Gets the point that lies at the center of the bounding rectangle.
        /// </summary>
        public virtual Point Center
        {
            get
            {
                // Bounds is read once so that a derived class that computes it on each access only
                // does so once here.
                Rect bounds = Bounds;
                return new Point(bounds.X + bounds.Width / 2.0, bounds.Y + bounds.Height / 2.0);
            }
        }

        /// <summary>
        /// Indicates whether the GeoMetry is empty.
        /// </summary>
        public abstract bool IsEmpty { get; }

        /// <summary>
        /// Indicates whether the GeoMetry has Z dimension.
        /// </summary>
        public abstract bool Is3D { get; }

        /// <summary>
        /// Indicates whether the GeoMetry has measure field.
        /// </summary>
        public abstract bool IsMeasured { get; }

        /// <summary>
        /// Gets a <see cref="Rect"/> that bounds (greatly encloses) the region of this geometric object in two dimensions.
        /// </summary>
        public virtual Rect Bounds => Rect.Empty;

        /// <summary>
        /// Gets amount of points in all this instance.
        /// </summary>
        public abstract int PointsCount { get; }

        /// <summary>
        /// Gets a <see cref="Rect"/> that bounds (greatly encloses) the region of points in `points` in two dimensions.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        protected Rect GetPointsBounds(IEnumerable<GeoPoint> points)
        {
            // Starting at the extreme opposite values lets the first point set both the minimum
            // and the maximum. For points (1,5) and (4,2) the result is X 1, Y 2, width 3, height
            // 3.
            var minX = double.MaxValue;
            var maxX = double.MinValue;
            var minY = double.MaxValue;
            var maxY = double.MinValue;

            foreach (var point in points)
            {
                if (point.X < minX)
                    minX = point.X;
                if (point.X > maxX)
                    maxX = point.X;

                if (point.Y < minY)
                    minY = point.Y;
                if (point.Y > maxY)
                    maxY = point.Y;
            }

            // With no points the minimums stay at double.MaxValue and the maximums at
            // double.MinValue, so an empty input gives a rectangle with a negative width and
            // height rather than Rect.Empty.
            return new Rect((float)minX, (float)minY, (float)(maxX - minX), (float)(maxY - minY));
        }
    }
}
